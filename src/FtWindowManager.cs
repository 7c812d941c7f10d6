/*
 * Holds scene references for a main and a post canvas, the game's windows and several full-screen
 * overlay images, and exposes each through a read-only property. Awake must run first: it fills
 * the canvas RectTransforms and hides the overlays. After that, OpenUI and CloseUI switch a
 * window's GameObject on or off by enum, and SetParentCanvas moves a window under either canvas.
 * UpdateLoadingImage is a coroutine that slides the screen-sized loading image over a set time,
 * optionally after a delay, and then calls a callback.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.DreamTower
{

    public class FtWindowManager : JSingleton<FtWindowManager>
    {
        /// <summary>
		/// 블럭 상태에서 퍼즈 관련 동작 막기
		/// </summary>
		public bool isBlockPause;

        /// <summary>
        /// RtMain and RtPost are overwritten in Awake from the two canvases, so values set for them
        /// in the inspector are replaced whenever both canvases are assigned.
        /// </summary>
        [System.Serializable]
        public class NCanvas
        {
            public Canvas MainCanvas;
            public Canvas PostCanvas;

            public RectTransform RtMain;
            public RectTransform RtPost;
        }
        public NCanvas CanvasUI = new NCanvas();

        /// <summary>
        /// One slot per window that OpenUI and CloseUI can toggle; OpenUI throws for any slot left
        /// empty.
        /// </summary>
        [System.Serializable]
        public class NWindows
        {
            public FtWindow_Logo Logo;
            public FtWindow_Lobby Lobby;
            public FtWindow_InGame InGame;
            public FtWindow_InGameResult GameResult;
            public FtWindow_ConstructMenu ConstructMenu;
            public FtWindow_UpgradeMenu UpgradeMenu;
            public FtWindow_QuestNote QuestNote;
            public FtWindow_Rank Rank;
        }
        public NWindows WindowsUI = new NWindows();

        /// <summary>
        /// Awake hides FadeInOutPannel, LoadingImage and InGameTowerBlockImage. LoadingImageRt is
        /// the transform that UpdateLoadingImage animates alongside LoadingImage.
        /// </summary>
        [System.Serializable]
        public class NProduction
        {
            public Image FadeInOutPannel;
            public Image LoadingImage;
            public RectTransform LoadingImageRt;
            public GameObject InGameTowerBlockImage;
        }
        public NProduction Production = new NProduction();

        /// <summary>
        /// These properties read the grouped fields each time they are accessed, so a reassigned
        /// inspector slot is picked up without any cache.
        /// </summary>
        public Canvas MainCanvas { get { return CanvasUI.MainCanvas; } }
        public Canvas PostCanvas { get { return CanvasUI.PostCanvas; } }
        public RectTransform RtMain { get { return CanvasUI.RtMain; } }
        public RectTransform RtPost { get { return CanvasUI.RtPost; } }

        public FtWindow_Logo Logo { get { return WindowsUI.Logo; } }
        public FtWindow_Lobby Lobby { get { return WindowsUI.Lobby; } }
        public FtWindow_InGame InGame { get { return WindowsUI.InGame; } }
        public FtWindow_InGameResult GameResult { get { return WindowsUI.GameResult; } }
        public FtWindow_ConstructMenu ConstructMenu { get { return WindowsUI.ConstructMenu; } }
        public FtWindow_UpgradeMenu UpgradeMenu { get { return WindowsUI.UpgradeMenu; } }
        public FtWindow_QuestNote QuestNote { get { return WindowsUI.QuestNote; } }
        public FtWindow_Rank Rank { get { return WindowsUI.Rank; } }

        public Image FadeInOutPannel { get { return Production.FadeInOutPannel; } }
        public Image LoadingImage { get { return Production.LoadingImage; } }
        public RectTransform LoadingImageRt { get { return Production.LoadingImageRt; } }
        public GameObject InGameTowerBlockImage { get { return Production.InGameTowerBlockImage; } }

        public void Awake()
        {
            // If either canvas is missing, Awake logs and stops early, leaving RtMain and RtPost
            // unset and every overlay in its scene state.
            if (null == MainCanvas || null == PostCanvas)
            {
                JLogger.WriteError("캔버스가 셋팅되지 않았습니다.");
                return;
            }

            CanvasUI.RtMain = MainCanvas.GetComponent<RectTransform>();
            CanvasUI.RtPost = PostCanvas.GetComponent<RectTransform>();

            // Overlays start hidden. Any unassigned overlay reference throws here.
            FadeInOutPannel.gameObject.SetActive(false);
            LoadingImage.gameObject.SetActive(false);
            InGameTowerBlockImage.gameObject.SetActive(false);
        }

        /// <summary>
        /// 윈도우 오픈
        /// </summary>
        public void OpenUI(eWindowType type)
        {
            // An enum value without a case here is ignored.
            switch (type)
            {
                case eWindowType.Logo: WindowsUI.Logo.gameObject.SetActive(true); break;
                case eWindowType.Lobby: WindowsUI.Lobby.gameObject.SetActive(true); break;
                case eWindowType.InGame: WindowsUI.InGame.gameObject.SetActive(true); break;
                case eWindowType.ConstructMenu: WindowsUI.ConstructMenu.gameObject.SetActive(true); break;
                case eWindowType.UpgradeMenu: WindowsUI.UpgradeMenu.gameObject.SetActive(true); break;
                case eWindowType.GameResult: WindowsUI.GameResult.gameObject.SetActive(true); break;
                case eWindowType.QuestNote: WindowsUI.QuestNote.gameObject.SetActive(true); break;
                case eWindowType.Rank: WindowsUI.Rank.gameObject.SetActive(true); break;
            }
        }

        /// <summary>
        /// 윈도우 클로즈 처리
        /// </summary>
        public void CloseUI(eWindowType type)
        {
            switch (type)
            {
                // The ?. guards let closing Logo, Lobby, ConstructMenu or UpgradeMenu pass when
                // that slot is empty.
                case eWindowType.Logo: WindowsUI.Logo?.gameObject?.SetActive(false); break;
                case eWindowType.Lobby: WindowsUI.Lobby?.gameObject?.SetActive(false); break;
                // InGame, GameResult, QuestNote and Rank have no null guard, so an empty slot
                // throws when it is closed.
                case eWindowType.InGame: WindowsUI.InGame.gameObject.SetActive(false); break;
                case eWindowType.ConstructMenu: WindowsUI.ConstructMenu?.gameObject?.SetActive(false); break;
                case eWindowType.UpgradeMenu: WindowsUI.UpgradeMenu?.gameObject?.SetActive(false); break;
                case eWindowType.GameResult: WindowsUI.GameResult.gameObject.SetActive(false); break;
                case eWindowType.QuestNote: WindowsUI.QuestNote.gameObject.SetActive(false); break;
                case eWindowType.Rank: WindowsUI.Rank.gameObject.SetActive(false); break;
            }
        }


        /// <summary>
        /// 패널이 사용하는 캔버스 셋팅
        /// </summary>
        public void SetParentCanvas(JWindow_base target, bool mainCanvas = true)
        {
            GameObject go = target.gameObject;

            // Assigning transform.parent directly keeps the object's world position, as SetParent
            // with worldPositionStays true does.
            if (mainCanvas == true)
                go.transform.parent = MainCanvas.transform;
            else
                go.transform.parent = PostCanvas.transform;
        }

        /// <summary>
        /// 로딩용 우물정 모니터 표현
        /// </summary>
        public IEnumerator UpdateLoadingImage(bool down, float maxTime, eEaseCurveType curveType, System.Action action = null, float delayMaxTime = 0f)
        {
            // Waits whole frames, adding deltaTime, until delayMaxTime is reached. The check comes
            // before the first yield, so a delay of 0 starts the slide in the same frame.
            float curdelayTime = 0;

            bool delay = true;
            while (delay)
            {
                if (curdelayTime >= delayMaxTime)
                    delay = false;
                else
                {
                    curdelayTime += Time.deltaTime;
                    yield return null;
                }
            }

            float curTime = 0;
            // This starting value is never read; each loop reloads scrSize from the image's
            // sizeDelta before comparing.
            Vector2 scrSize = new Vector2(Screen.width, Screen.height);
            Vector2 prevAnchorPos = Vector2.zero;

            // With down set, the image starts one screen height up and slides to 0, covering the
            // screen; otherwise it starts at 0 and slides up by one screen height.
            if (down)
            {
                LoadingImage.gameObject.SetActive(true);
                LoadingImageRt.sizeDelta = new Vector2(Screen.width, Screen.height);
                LoadingImageRt.localScale = new Vector3(1f, 1f, 1f);
                LoadingImageRt.anchoredPosition = new Vector2(0, Screen.height);

                while (true)
                {
                    // val is elapsed time over maxTime. For example, with maxTime 0.5 and steady
                    // 0.1 s frames, val goes 0.2, 0.4 and so on, and the fifth frame reaches 1.0
                    // and finishes.
                    curTime += Time.deltaTime;

                    float val = curTime / maxTime;
                    Vector2 curScrSize = new Vector2(Screen.width, Screen.height);

                    // On completion the final size, position and scale are snapped exactly, action
                    // runs once, and the coroutine ends.
                    if (val >= 1f)
                    {
                        LoadingImageRt.sizeDelta = curScrSize;
                        LoadingImageRt.anchoredPosition = Vector2.zero;
                        LoadingImageRt.localScale = Vector3.one;
                        action?.Invoke();
                        yield break;
                    }
                    else
                    {
                        scrSize = LoadingImageRt.sizeDelta;
                        prevAnchorPos = LoadingImageRt.anchoredPosition;

                        // Screen size is compared with the image size from the previous frame. If
                        // they differ, the image is resized to fill the screen and its position is
                        // scaled by the same ratio. For example, a height change from 1080 to 2160
                        // turns y 540 into 1080.
                        if (curScrSize != scrSize)
                        {
                            LoadingImageRt.sizeDelta = new Vector2(Screen.width, Screen.height);
                            Vector2 rateScrSize = curScrSize / scrSize;
                            LoadingImageRt.anchoredPosition = prevAnchorPos * rateScrSize;
                        }

                        // The height follows the current screen. If the ease curve returns 0.25 on
                        // a 1080-high screen, y is 1080 × 0.75 = 810.
                        LoadingImageRt.anchoredPosition = new Vector2(0f, curScrSize.y * (1 - JUtil.GetEaseCurveValue(curveType, val, 1f, 0f)));
                        yield return null;
                    }
                }
            }
            else
            {
                // Same setup as the down branch, but starting at position 0 so the image begins
                // covering the screen.
                LoadingImage.gameObject.SetActive(true);
                LoadingImageRt.sizeDelta = new Vector2(Screen.width, Screen.height);
                LoadingImageRt.localScale = new Vector3(1f, 1f, 1f);
                LoadingImageRt.anchoredPosition = new Vector2(0, 0);

                while (true)
                {
                    curTime += Time.deltaTime;

                    float val = curTime / maxTime;
                    Vector2 curScrSize = new Vector2(Screen.width, Screen.height);

                    if (val >= 1f)
                    {
                        LoadingImageRt.sizeDelta = curScrSize;
                        // Ends one screen height up, the same place the down branch starts from.
                        LoadingImageRt.anchoredPosition = new Vector2(0, curScrSize.y);
                        LoadingImageRt.localScale = Vector3.one;
                        action?.Invoke();
                        yield break;
                    }
                    else
                    {
                        // Same resize handling as the down branch.
                        scrSize = LoadingImageRt.sizeDelta;
                        prevAnchorPos = LoadingImageRt.anchoredPosition;

                        if (curScrSize != scrSize)
                        {
                            LoadingImageRt.sizeDelta = new Vector2(Screen.width, Screen.height);
                            Vector2 rateScrSize = curScrSize / scrSize;
                            LoadingImageRt.anchoredPosition = prevAnchorPos * rateScrSize;
                        }

                        // The mirror of the down formula: y is the eased value times the screen
                        // height, so an eased value of 0.25 on a 1080-high screen gives y 270.
                        LoadingImageRt.anchoredPosition = new Vector2(0, curScrSize.y * JUtil.GetEaseCurveValue(curveType, val, 1f, 0f));
                        yield return null;
                    }
                }
            }

        }

    }

}
