/*
 * Shows a hint passed to Initialize in an in-game popup; closing it lifts the in-game pause and
 * then hides the popup.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.DreamTower
{
    public class FtPopup_InGame_Hint : JWindow_base
    {
        public string Hint;

        public Text TextHint;


        public FtWindow_InGame InGame { get { return JSingleton<FtWindowManager>.Instance.InGame; } }

        public void Initialize(string hint)
        {
            Hint = hint;

            TextHint.text = Hint;
        }

        #region Button Events
        public void OnClick_Close()
        {
            InGame.OffGamePause();
            base.gameObject.SetActive(false);
        }
        #endregion
    }
}
