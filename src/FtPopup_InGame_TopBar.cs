/*
 * Runs the in-game top bar: icons slide from off-screen start positions to their resting
 * positions, stat icons flash a glow, and the buttons go to the lobby, open help or pause. Awake
 * writes fixed start and rest positions into Production. SetUpStart snaps the icons to the start
 * positions and StartAnimation tweens them back, so SetUpStart has to come first for the slide to
 * be seen. IsProductionPlaying is true from StartAnimation until the Gold tween completes.
 * DoTweenKillProduction stops the slide tweens, and the lobby button calls it before fading out.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.DreamTower
{
    public class FtPopup_InGame_TopBar : JWindow_base
    {
        /// <summary>
        /// Picks which glow SetGlowNotice flashes; each value maps to one Glow_ image in NIcon.
        /// </summary>
        public enum eGlowType
        {
            Wave,
            Score,
            Monster,
            Heart,
            Gold
        }
        /// <summary>
        /// Scene-assigned references: the RectTransforms moved by the intro slide and the glow
        /// images flashed by SetGlowNotice.
        /// </summary>
        [System.Serializable]
        public class NIcon
        {
            public RectTransform Exit;
            public RectTransform Pause;
            public RectTransform CutScene;

            public RectTransform Wave;
            public RectTransform Score;
            public RectTransform Monster;
            public RectTransform Heart;
            public RectTransform Gold;

            public Image Glow_Wave;
            public Image Glow_Score;
            public Image Glow_Monster;
            public Image Glow_Heart;
            public Image Glow_Gold;
        }
        /// <summary>
        /// Start and rest anchored positions for each icon, plus tween settings shared by all
        /// slides; setProductionData overwrites every position in Awake, so Inspector values for
        /// them are replaced.
        /// </summary>
        [System.Serializable]
        public class NProduction
        {
            public Vector2 StartPos_Exit;
            public Vector2 StartPos_Pause;
            public Vector2 StartPos_CutScene;

            public Vector2 StartPos_Wave;
            public Vector2 StartPos_Score;
            public Vector2 StartPos_Monster;
            public Vector2 StartPos_Heart;
            public Vector2 StartPos_Gold;

            public Vector2 OriPos_Exit;
            public Vector2 OriPos_Pause;
            public Vector2 OriPos_CutScene;

            public Vector2 OriPos_Wave;
            public Vector2 OriPos_Score;
            public Vector2 OriPos_Monster;
            public Vector2 OriPos_Heart;
            public Vector2 OriPos_Gold;

            /// <summary>
            /// Every slide tween in StartAnimation uses this curve and MoveTime.
            /// </summary>
            public Ease MoveCurve    = Ease.OutCubic;
            public float MoveTime       = 1f;

            /// <summary>
            /// Cleared in the Gold tween's OnComplete; Gold and Wave share the longest delay, so
            /// with MoveTime 1 the flag drops 1.15 s after StartAnimation, when the last icon
            /// lands.
            /// </summary>
            public bool IsProductionPlaying;
        } 

        public NIcon Icon = new NIcon();
        public NProduction Production = new NProduction();
        public GameObject BlockPopup;
        public FtWindow_InGame InGame
        {
            get { return JSingleton<FtWindowManager>.Instance.InGame; }
        }


        public override void Awake()
        {
            setProductionData();
        }

        public override void OnEnable()
        {
            BlockPopup.SetActive(false);
        }

        public override void OnDisable()
        {
            base.OnDisable();
        }

        public void Update()
        {
        }

        #region In Game Performance

        /// <summary>
        /// Stat icons start about 170 units above rest on y (Wave 0 to 170, Heart -3.1 to 167),
        /// while Exit, Pause and CutScene start shifted on x: Exit 116.8 left, Pause 241.3 right,
        /// CutScene 136.6 right.
        /// </summary>
        private void setProductionData()
        {
            Production.OriPos_Exit = new Vector2(14.8f, -2.4f);
            Production.OriPos_Pause = new Vector2(-126.3f, -2.4f);
            Production.OriPos_CutScene = new Vector2(-21.6f, -2.4f);
            Production.OriPos_Wave    = new Vector2(-695.5f, 0f);
            Production.OriPos_Score   = new Vector2(-384f, 0);
            Production.OriPos_Monster = new Vector2(-49.9f, 0);
            Production.OriPos_Heart   = new Vector2(251.2f,-3.1f);
            Production.OriPos_Gold    = new Vector2(553f,-2.8f);

            Production.StartPos_Exit = new Vector2(-102f, -2.4f);
            Production.StartPos_Pause = new Vector2(115f, -2.4f);
            Production.StartPos_CutScene = new Vector2(115f, -2.4f);
            Production.StartPos_Wave    = new Vector2(-695.5f, 170f);
            Production.StartPos_Score   = new Vector2(-384f, 170);
            Production.StartPos_Monster = new Vector2(-49.9f, 170);
            Production.StartPos_Heart   = new Vector2(251.2f, 167f);
            Production.StartPos_Gold    = new Vector2(553f, 167);
        }

        /// <summary>
        /// Places all eight icons at their start positions at once, with no tween, so a following
        /// StartAnimation has a visible distance to cover.
        /// </summary>
        public void SetUpStart()
        {
            Icon.Exit.anchoredPosition = Production.StartPos_Exit;
            Icon.Pause.anchoredPosition = Production.StartPos_Pause;
            Icon.CutScene.anchoredPosition = Production.StartPos_CutScene;

            Icon.Wave.anchoredPosition      = Production.StartPos_Wave;
            Icon.Score.anchoredPosition     = Production.StartPos_Score;
            Icon.Monster.anchoredPosition   = Production.StartPos_Monster;
            Icon.Heart.anchoredPosition     = Production.StartPos_Heart;
            Icon.Gold.anchoredPosition      = Production.StartPos_Gold;
        }

        /// <summary>
        /// Launches all eight slides at once with staggered delays: Exit, Pause, CutScene and
        /// Monster at 0, Score and Heart at 0.05 s, Wave and Gold at 0.15 s.
        /// </summary>
        public void StartAnimation()
        {
            Production.IsProductionPlaying = true;
            Icon.Exit.DOAnchorPos(Production.OriPos_Exit, Production.MoveTime).SetEase(Production.MoveCurve);
            Icon.Pause.DOAnchorPos(Production.OriPos_Pause, Production.MoveTime).SetEase(Production.MoveCurve);
            Icon.CutScene.DOAnchorPos(Production.OriPos_CutScene, Production.MoveTime).SetEase(Production.MoveCurve);
            //---------------------------------------
            Icon.Monster.DOAnchorPos(Production.OriPos_Monster, Production.MoveTime).SetEase(Production.MoveCurve);
            Icon.Score.DOAnchorPos(Production.OriPos_Score, Production.MoveTime).SetDelay(0.05f).SetEase(Production.MoveCurve);
            Icon.Heart.DOAnchorPos(Production.OriPos_Heart, Production.MoveTime).SetDelay(0.05f).SetEase(Production.MoveCurve);
            Icon.Wave.DOAnchorPos(Production.OriPos_Wave, Production.MoveTime).SetDelay(0.15f).SetEase(Production.MoveCurve);
            Icon.Gold.DOAnchorPos(Production.OriPos_Gold, Production.MoveTime)
                  .SetDelay(0.15f)
                  .SetEase(Production.MoveCurve)
                  .OnComplete(() => Production.IsProductionPlaying = false);
        }

        /// <summary>
        /// The two fades start together: the fade-in runs from 0 to 0.25 s and the delayed fade-out
        /// from 0.5 to 0.75 s, leaving the glow fully visible for 0.25 s before it is hidden.
        /// </summary>
        public void SetGlowNotice(eGlowType type)
        {
            Image img = null;
            switch (type)
            {
                case eGlowType.Wave:    img = Icon.Glow_Wave;   break;
                case eGlowType.Score:   img = Icon.Glow_Score;  break;
                case eGlowType.Monster: img = Icon.Glow_Monster;break;
                case eGlowType.Heart:   img = Icon.Glow_Heart;  break;
                case eGlowType.Gold:    img = Icon.Glow_Gold;   break;
            }

            // Returns without effect when the matching Glow_ field is unassigned.
            if(null == img)
            {
                return;
            }

            img.gameObject.SetActive(true);

            // Killing earlier glow tweens without completing them skips their OnComplete, so a
            // repeated notice restarts the flash instead of being hidden midway by the old
            // fade-out.
            DOTween.Kill(img, false);
            // Keeps the colour and zeroes only alpha so the fade-in starts from invisible.
            img.color = new Color(img.color.r, img.color.g, img.color.b, 0);
            img.DOFade(1f, 0.25f).SetEase(Ease.InOutQuint);
            img.DOFade(0f, 0.25f)
                .SetEase(Ease.InOutQuint)
                .SetDelay(0.5f)
                .OnComplete(() =>
                {
                    img.gameObject.SetActive(false);
                });
        }

        /// <summary>
        /// Kills the icon tweens, which target the icons' RectTransforms.
        /// </summary>
        public void DoTweenKillProduction()
        {
            // Kill with complete set to false leaves each icon where it stopped, part way along
            // its slide if the intro was still running.
            foreach (var icon in new[] { Icon.Exit, Icon.Pause, Icon.CutScene, Icon.Monster, Icon.Score, Icon.Heart, Icon.Wave, Icon.Gold })
                DOTween.Kill(icon, false);
        }


        /// <summary>
        /// Stops the slides and clears StartStage, then fades the panel to black over 2 s;
        /// raycastTarget blocks clicks behind the panel while it darkens, and the lobby loads only
        /// when the fade completes.
        /// </summary>
        public void OnClick_BackLobby()
        {
            DoTweenKillProduction();
            FtScene_InGame.Instance.InnerData.StartStage = false;
            Image blackImg = JSingleton<FtWindowManager>.Instance.FadeInOutPannel;
            blackImg.raycastTarget = true;
            blackImg.DOFade(1f, 2f)
                    .SetEase(Ease.OutCubic)
                    .OnComplete(() =>
                    {
                        FtRoot.Instance.ChangeScene(eSceneType.Lobby);
                    });
        }
        /// <summary>
        /// Pauses the game before showing help; Initialize runs after SetActive so the popup is
        /// already active while it sets itself up.
        /// </summary>
        public void OnClick_CutScene()
        {
            InGame.OnGamePause();
            InGame.Popup.Help.gameObject.SetActive(true);
            InGame.Popup.Help.Initialize();
        }

        /// <summary>
        /// Pausing also hides the tower block image if it is showing, and isBlockPause records that
        /// it was visible when the pause began.
        /// </summary>
        public void OnClick_Pause()
        {
            InGame.OnGamePause();
            InGame.Popup.Pause.gameObject.SetActive(true);

            if(JSingleton<FtWindowManager>.Instance.InGameTowerBlockImage.gameObject.activeSelf)
            {
                JSingleton<FtWindowManager>.Instance.isBlockPause = true;
                JSingleton<FtWindowManager>.Instance.InGameTowerBlockImage.gameObject.SetActive(false);
            }
        }
        #endregion
    }
}
