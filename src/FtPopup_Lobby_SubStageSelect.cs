/*
 * Animates a sub-stage picker that unfolds from a thin strip and folds back, and starts the chosen
 * sub-stage. StartSetUp and EndSetUp tween Background's size between BgStartSize and BgOrizineSize
 * with DOTween. Meanwhile Update compares the live height with CutHeight_Line1 to show or hide the
 * three sub-stage buttons mid-animation. The IsOpenning and IsClosing flags pick which check runs,
 * and each tween's completion callback clears them. Clicks stay blocked until opening completes;
 * choosing a button records the level, fades the screen and loads the game scene.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.DreamTower
{
    // 스테이지 서브(챕터) 선택창
    public class FtPopup_Lobby_SubStageSelect : JWindow_base
    {
        /// <summary>
        /// Back-reference assigned by FtWindow_Lobby.WindowInit; used to store the chosen sub-stage
        /// index.
        /// </summary>
        public FtWindow_Lobby Lobby;
        public RectTransform Background;
        protected CanvasGroup canvasGroup;

        public bool IsClosing = false;
        private void Update()
        {
            update_Openning();

            update_Closing();
        }

        // WindowManager에서 팝업으로 생성될때
        public void StartSetUp()
        {
            // 처음에 버튼 이벤트 트리 안되게
            canvasGroup = Background.GetComponent<CanvasGroup>();
            // Blocks clicks on the buttons while the background animates; the open tween's
            // completion turns them back on.
            canvasGroup.blocksRaycasts = false;

            // 카드를 클릭하면 Background의 사이즈 X로 바꾸고
            Background.sizeDelta = BgStartSize;

            // Icon 전부 비활성화
            Icon.All_InActive();          

            // Arms the per-frame check in update_Openning; the completion callback clears it
            // again.
            IsOpenning = true;
            IsClosing = false;

            // 다시 BackGround의 사이즈를 원래 사이즈로 돌린다.
            Background.DOSizeDelta(BgOrizineSize, ProductionTime).SetEase(OpenCurveType).OnComplete(() => {
                Icon.All_Active();
                Background.sizeDelta = BgOrizineSize;
                canvasGroup.blocksRaycasts = true;
                IsOpenning = false;
            });
        }

        // 팝업이 끄질때
        public void EndSetUp()
        {
            // 처음에 버튼 이벤트 트리 안되게
            canvasGroup = Background.GetComponent<CanvasGroup>();
            canvasGroup.blocksRaycasts = false;

            // Snaps to full size so the shrink always starts from a height of 320.
            Background.sizeDelta = BgOrizineSize;

            Icon.All_Active();


            IsOpenning = false;
            IsClosing = true;

            // BackGround의 사이즈를 시작 사이즈로 줄인다.
            Background.DOSizeDelta(BgStartSize, ProductionTime).SetEase(CloseCurveType).OnComplete(() => {
                Icon.All_InActive();
                Background.sizeDelta = BgStartSize;
                canvasGroup.blocksRaycasts = false;
                IsClosing = false;
                // The popup deactivates itself only after the fold finishes.
                this.gameObject.SetActive(false);
            });
        }

        private void update_Openning()
        {
            if (!IsOpenning)
                return;

            // Fires once per opening: the tween grows the height from 70 to 320, and the first
            // frame above 270 while Sub1 is still hidden shows the row. After that Sub1 is active
            // and the test fails.
            if (CutHeight_Line1 < Background.sizeDelta.y && !Icon.Sub1.gameObject.activeSelf)
            {
                Icon.Line_Active();
            }
        }

        private void update_Closing()
        {
            if (!IsClosing)
                return;

            // Mirror of the opening check: the first frame the height falls below 270 while Sub1
            // is still shown hides the row.
            if (CutHeight_Line1 > Background.sizeDelta.y && Icon.Sub1.gameObject.activeSelf)
            {
                Icon.Line_InActive();
            }
        }

        public Ease OpenCurveType = Ease.InOutCirc;
        public Ease CloseCurveType = Ease.InOutCirc;
        public bool IsOpenning = true;

        // 카드를 오픈하는 시간
        public float ProductionTime = 0.3f;

        // Background의 최초 Size
        public Vector2 BgOrizineSize = new Vector2(1000f, 320f);

        // 카드를 최초 하면 변하는 Background의 Size
        public Vector2 BgStartSize = new Vector2(1000f, 70f);

        // Icon이 노출되그 시작하는 BackGround의 Height 값
        public float CutHeight_Line1 = 270f;
        public float CutHeight_Line2 = 460f;

        // Icon을 한번에 묶음
        public NIcon Icon = new NIcon();
        /// <summary>
        /// Serializable so the three buttons can be assigned in the Inspector.
        /// </summary>
        [System.Serializable]
        public class NIcon
        {
            // 실제 이미지가 출력되는 버튼
            public FtButton_SubStageSelect Sub1;
            public FtButton_SubStageSelect Sub2;
            public FtButton_SubStageSelect Sub3;

            public void All_Active()
            {
                Sub1.gameObject.SetActive(true);
                Sub2.gameObject.SetActive(true);
                Sub3.gameObject.SetActive(true);
            }

            public void All_InActive()
            {
                Sub1.gameObject.SetActive(false);
                Sub2.gameObject.SetActive(false);
                Sub3.gameObject.SetActive(false);
            }

            /// <summary>
            /// Unlike All_Active, this also calls Initialize on each button with rising values 0.5,
            /// 0.55 and 0.6.
            /// </summary>
            public void Line_Active()
            {
                Sub1.gameObject.SetActive(true);
                Sub1.Initialize(0.5f);
                Sub2.gameObject.SetActive(true);
                Sub2.Initialize(0.55f);
                Sub3.gameObject.SetActive(true);
                Sub3.Initialize(0.6f);
            }

            public void Line_InActive()
            {
                Sub1.gameObject.SetActive(false);
                Sub2.gameObject.SetActive(false);
                Sub3.gameObject.SetActive(false);
            }
        }

        public void OnClick_EnterStage(FtButton_SubStageSelect bt)
        {
            if (!bt.IsEventActive)
                return;

            NetworkManager.level = bt.MySubStageIndex + 1; //그냥은 보내주는 주차다. 1임, +1을 해줘야함 .

            Lobby.InnerData.SubStageIndex = bt.MySubStageIndex;

            Image img = JSingleton<FtWindowManager>.Instance.FadeInOutPannel;
            img.gameObject.SetActive(true);
            // The fade panel takes raycasts, so nothing underneath can be clicked during the
            // two-second fade to opaque.
            img.raycastTarget = true;
            img.DOFade(1,2).SetEase(Ease.OutCubic).OnComplete(()=>
            {
                JSoundManager.Instance.StopBGM();
                JSoundManager.Instance.PlayEffectSync("Lobby_StageEnter");
                // The audio changes and the scene switch wait for the fade to finish; the scene
                // change itself runs in the loading-image coroutine's callback.
                StartCoroutine(JSingleton<FtWindowManager>.Instance.UpdateLoadingImage(true, 0.7f, eEaseCurveType.EaseOutBounce, () => {
                    // 로비 ui를 비 활성화 후
                    if (FtDataCenter.Instance.lobby.gameObject.activeSelf)
                    {
                        FtDataCenter.Instance.lobby.gameObject.SetActive(false);
                    }
                    // 게임씬으로 진입한다.
                    FtRoot.Instance.ChangeScene(eSceneType.MainGame);

                    FtLogger.ColorWrite(eLoggerColor.GREEN_Notice, string.Format("게임 씬 진입[{0} - {1}]", FtDataCenter.Instance.CurrentStage.StageIndex, FtDataCenter.Instance.CurrentStage.SubStageIndex));

                    // The BGM follows the CurrentStage stage index read after the scene change.
                    PlayStageBGM(FtDataCenter.Instance.CurrentStage.StageIndex);

                }));
            });

           
        }

        #region Button Envent
        // 닫기
        public void OnClick_Close()
        {
            // Closing goes through the fold animation, which deactivates the popup when it ends.
            EndSetUp();
        }
        #endregion
        public void PlayStageBGM(int stage)
        {
            string bgmName = "";
            // Stages 0 to 5 map to StageBGM_0 to StageBGM_5; any other value leaves bgmName empty
            // when it reaches PlayBGM.
            switch(stage)
            {
                case 0: bgmName = "StageBGM_0"; break;
                case 1: bgmName = "StageBGM_1"; break;
                case 2: bgmName = "StageBGM_2"; break;
                case 3: bgmName = "StageBGM_3"; break;
                case 4: bgmName = "StageBGM_4"; break;
                case 5: bgmName = "StageBGM_5"; break;
            }
            JSoundManager.Instance.PlayBGM(bgmName);
        }
    }
}
