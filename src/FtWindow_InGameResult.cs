/*
 * Result window shown at the end of a stage. On enable it closes the construct and upgrade menus,
 * hides the block popup, shows the success or fail title with its scale-in animation, and
 * registers every child FtDynamicText with the text manager. On success the star count comes from
 * the stage's answer counts, is recorded for non-guest players, and decides how many stars appear.
 * The lobby button fades the shared panel in before changing scene. The wrong-answer note opens
 * after a fade only when the stage has wrong questions. The rank and next-stage buttons only show
 * the block popup.
 */
namespace Zensator.DreamTower
{
    using System;
    using UnityEngine;
    using UnityEngine.UI;
    using DG.Tweening;
    using TMPro;

    [Serializable]
    public class FtWindow_InGameResult : JWindow_base
    {
        [Serializable]
        public class NMapping
        {
            public GameObject TitleSuccessRoot;
            public RectTransform Success_RibbonR;
            public RectTransform Success_RibbonL;
            public RectTransform Success_StarL;
            public RectTransform Success_StarM;
            public RectTransform Success_StarR;

            public GameObject TitleFailRoot;
            public RectTransform Fail_Glow;
            public RectTransform Fail_SpearL;
            public RectTransform Fail_SpearR;
        }
        /// <summary>
        /// Scene references for both title variants and their animated parts.
        /// </summary>
        public NMapping Mapping = new NMapping();

        [Serializable]
        public class NInnerData
        {
            public bool IsWin = false;
        }
        /// <summary>
        /// IsWin picks the success or fail presentation and must be set before the window is
        /// enabled.
        /// </summary>
        public NInnerData InnerData = new NInnerData();

        public GameObject BlockPopup;
        //--프로퍼티--------------------------------------------------------------
        public bool Result { get { return InnerData.IsWin; } set { InnerData.IsWin = value; } }
        //-----------------------------------------------------------------------

        public enum eText
        {
            Score,
            Answer,
            Error,
            MaxCombo,

            /// <summary>
            /// Max follows the four text kinds, so its int value is 4.
            /// </summary>
            Max,
        }

        //==========================================================
        public override void OnEnable()
        {
            base.OnEnable();
            // The construct and upgrade menus are closed so they do not stay open over the result.
            JSingleton<FtWindowManager>.Instance.CloseUI(eWindowType.ConstructMenu);
            JSingleton<FtWindowManager>.Instance.CloseUI(eWindowType.UpgradeMenu);
            BlockPopup.gameObject.SetActive(false);

            // Runs last, after the block popup is hidden, and reads InnerData.IsWin as it stands
            // at enable time.
            this.initResultUI();
        }
        //==========================================================
        public void OnClick_BackLobby()
        {
            // The panel reaches full opacity over 1 s. The scene change and window close run only
            // in the completion callback, so the switch happens behind an opaque screen.
            JSingleton<FtWindowManager>.Instance.FadeInOutPannel.DOFade(1, 1).SetEase(Ease.OutCubic).OnComplete(() =>
            {
                FtRoot.Instance.ChangeScene(eSceneType.Lobby);
                JSingleton<FtWindowManager>.Instance.CloseUI(eWindowType.GameResult);
            });
        }
        //==========================================================
        public void OnClick_Rank()
        {
            // Only the block popup is shown. OnClick_CloseBlockPopup or the next enable hides it
            // again.
            BlockPopup.gameObject.SetActive(true);
        }
        //==========================================================
        public void OnClick_NextStage()
        {
            // Same as rank: only the block popup is shown.
            BlockPopup.gameObject.SetActive(true);
        }
        //==========================================================
        public void OnClick_CloseBlockPopup()
        {
            BlockPopup.gameObject.SetActive(false);
        }
        //==========================================================
        public void OnClick_OpenQuestNotice()
        {
            FtLogger.ColorWrite(eLoggerColor.CYAN_Test, "오답노트 열기");

            // With no wrong questions nothing happens, not even a fade, so the note window never
            // opens on an empty list.
            if (0 == FtDataCenter.Instance.CurrentStage.WrongQuestLst.Count)
            {
                return;
            }

            var fadePannel = JSingleton<FtWindowManager>.Instance.FadeInOutPannel;
            // The panel is activated and made a raycast target so it blocks input during the 2 s
            // fade. The note window's OnEnable fades it back out and clears the raycast flag.
            fadePannel.gameObject.SetActive(true);
            fadePannel.raycastTarget = true;

            fadePannel.DOFade(1, 2).SetEase(Ease.InCubic).OnComplete(() =>
            {
                JSingleton<FtWindowManager>.Instance.OpenUI(eWindowType.QuestNote);
            });
        }
        //==========================================================
        void initResultUI()
        {
            if (InnerData.IsWin)
            {
                Mapping.TitleSuccessRoot.SetActive(true);
                Mapping.TitleFailRoot.SetActive(false);
                this.Production_Success();
            }
            else
            {
                Mapping.TitleFailRoot.SetActive(true);
                Mapping.TitleSuccessRoot.SetActive(false);
                this.Production_Fail();
            }

            // Passing true includes inactive children, so texts under the hidden title are
            // registered too.
            FtDynamicText[] texts = base.gameObject.GetComponentsInChildren<FtDynamicText>(true);

            foreach (FtDynamicText text in texts)
            {
                FtDynamicTextManager.Instance.RegisterText(text);
                text.FirstReset(0);
            }
        }
        //==========================================================
        #region 연출부분
        //==========================================================
        public void Production_Success()
        {
            DOTween.Kill(this);
            // Ribbons and stars start at zero x and y scale with z kept at 1, so they pop open from nothing.
            Mapping.Success_RibbonL.localScale = new Vector3(0, 0, 1);
            Mapping.Success_RibbonR.localScale = new Vector3(0, 0, 1);
            Mapping.Success_StarL.localScale = new Vector3(0, 0, 1);
            Mapping.Success_StarR.localScale = new Vector3(0, 0, 1);
            Mapping.Success_StarM.localScale = new Vector3(0, 0, 1);
            // The star count comes from the stage's QuestCollectCount and QuestInCollectCount
            // through StarDataManager.
            int resultStar = StarDataManager.CheckStarCount(FtDataCenter.Instance.CurrentStage.QuestCollectCount, FtDataCenter.Instance.CurrentStage.QuestInCollectCount);

            // Guest sessions still see their stars, but no record is checked or saved.
            if (!NetworkManager.isGuestLogin)
            {
                StarDataManager.Instance.CheckNewRecord(NetworkManager.grade, NetworkManager.stageNum, FtDataCenter.Instance.CurrentStage.SubStageIndex, resultStar);
            }
            // Stars appear in the order left, right, middle: a count of 1 shows left only, 2 shows
            // left and right, and 3 or more shows all three.
            Mapping.Success_StarL.gameObject.SetActive(resultStar > 0);
            Mapping.Success_StarM.gameObject.SetActive(resultStar > 2);
            Mapping.Success_StarR.gameObject.SetActive(resultStar > 1);

            // Both ribbons scale in over 0.5 s. When the right ribbon finishes, the stars pop in
            // at 0, 0.1 and 0.2 s delays, left, right, then middle. Hidden stars are still tweened
            // but stay inactive.
            Mapping.Success_RibbonL.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack);
            Mapping.Success_RibbonR.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack).OnComplete(() => {
                Mapping.Success_StarL.DOScale(Vector3.one, 0.15f).SetEase(Ease.OutBack);
                Mapping.Success_StarR.DOScale(Vector3.one, 0.15f).SetEase(Ease.OutBack).SetDelay(0.1f);
                Mapping.Success_StarM.DOScale(Vector3.one, 0.15f).SetEase(Ease.OutBack).SetDelay(0.2f);
            });

        }
        //==========================================================
        public void Production_Fail()
        {
            DOTween.Kill(this);
            Mapping.Fail_SpearL.localScale = new Vector3(0, 0, 1);
            Mapping.Fail_SpearR.localScale = new Vector3(0, 0, 1);
            Mapping.Fail_Glow.localScale = new Vector3(0, 0, 1);

            // The glow scales in over 0.3 s. Both spears start after a 0.15 s delay and take 0.15
            // s, so all three finish together at 0.3 s.
            Mapping.Fail_Glow.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack);
            Mapping.Fail_SpearL.DOScale(Vector3.one, 0.15f).SetEase(Ease.OutBack).SetDelay(0.15f);
            Mapping.Fail_SpearR.DOScale(Vector3.one, 0.15f).SetEase(Ease.OutBack).SetDelay(0.15f);
        }
        //==========================================================
        #endregion
    }

}
