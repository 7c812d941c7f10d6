/*
 * Drives the in-game pause popup: continue, replay, exit to lobby and a sound toggle. The toggle
 * icon is brought in line with the stored SoundON setting each time the popup opens.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.DreamTower
{
    public class FtPopup_InGame_Pause : JWindow_base
    {
        public Image MuteIcon;
        public Sprite MuteOff;
        public Sprite MuteOn;

        public FtWindow_InGame InGame { get { return JSingleton<FtWindowManager>.Instance.InGame; } }

        public override void OnEnable()
        {
            // The icon follows SoundON, so a SoundON value of true shows MuteOn.
            SetMuteIcon(FtRoot.Instance.Setting.SoundON);
        }

        public void SetMuteIcon(bool soundOn)
        {
            if (soundOn)
            {
                MuteIcon.sprite = MuteOn;
            }
            else
            {
                MuteIcon.sprite = MuteOff;
            }
        }

        #region Button Event
        public void OnClick_Continue()
        {
            InGame.OffGamePause();
            base.gameObject.SetActive(false);
            // When the window manager's isBlockPause flag is set, continuing also clears it and
            // reactivates InGameTowerBlockImage.
            if (JSingleton<FtWindowManager>.Instance.isBlockPause)
            {
                JSingleton<FtWindowManager>.Instance.isBlockPause = false;
                JSingleton<FtWindowManager>.Instance.InGameTowerBlockImage.gameObject.SetActive(true);
            }
        }
        public void OnClick_Replay()
        {
            // Only opens the block popup; this popup stays open and the game stays paused.
            InGame.Popup.BlockPopup.gameObject.SetActive(true);
        }
        public void OnClick_Exit()
        {
            InGame.OffGamePause();
            InGame.Popup.TopUI.OnClick_BackLobby();
            base.gameObject.SetActive(false);
        }
        public void OnClick_Mute()
        {
            // Flips the stored setting, then passes the new value to MuteSound and to the icon, so
            // all three stay in agreement.
            bool soundOn = FtRoot.Instance.Setting.SoundON ? false : true;
            FtRoot.Instance.Setting.SoundON = soundOn;
            JSoundManager.Instance.MuteSound(soundOn);
            SetMuteIcon(soundOn);
        }
        #endregion
    }
}
