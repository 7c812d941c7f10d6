/*
 * Sets up the lobby window each time it is enabled. It finds its four page components under
 * PopupRoot, links each back to itself, shows only the main page and closes the rank window. When
 * the web data carries a stage index other than -1, it then opens stage select and that stage's
 * sub-stage page straight away. On disable it remembers the current selection as the previous one.
 */
using UnityEngine;

namespace Zensator.DreamTower
{
    public class FtWindow_Lobby : JWindow_base, Interface_FtWindow
    {
        public GameObject PopupRoot;

        public FtPopup_Lobby_Main MainPage;
        public FtPopup_Lobby_StageSelect StageSelectPage;
        public FtPopup_Lobby_SubStageSelect SubStageSelectPage;
        public FtPopup_Lobby_MyInfo MyInfoPage;

        public NInnerData InnerData = new NInnerData();
        [System.Serializable]
        public class NInnerData
        {
            public int StageIndex;
            public int SubStageIndex;
            
            /// <summary>
            /// Both previous indices stay -1 until WindowClear first copies the current ones in.
            /// </summary>
            public int PrevStageIndex = -1;
            public int PrevSubStageIndex = -1;
        }

        public override void OnEnable()
        {
            base.OnEnable();
            WindowInit();
        }
        public override void OnDisable()
        {
            WindowClear();
        }

        #region Window Behavior
        public void WindowInit()
        {
            // The true argument lets GetComponentInChildren also find pages whose objects are
            // inactive.
            MainPage = PopupRoot.GetComponentInChildren<FtPopup_Lobby_Main>(true);
            StageSelectPage = PopupRoot.GetComponentInChildren<FtPopup_Lobby_StageSelect>(true);
            SubStageSelectPage = PopupRoot.GetComponentInChildren<FtPopup_Lobby_SubStageSelect>(true);
            MyInfoPage = PopupRoot.GetComponentInChildren<FtPopup_Lobby_MyInfo>(true);

            MainPage.Lobby = this;
            StageSelectPage.Lobby = this;
            SubStageSelectPage.Lobby = this;
            MyInfoPage.Lobby = this;

            // 일단 전부 비활성화
            StageSelectPage.gameObject.SetActive(false);
            SubStageSelectPage.gameObject.SetActive(false);
            MyInfoPage.gameObject.SetActive(false);

            JSingleton<FtWindowManager>.Instance.CloseUI(eWindowType.Rank);
            MainPage.gameObject.SetActive(true);
            MainPage.StartSetUp();
            int stageIdx = FtRoot.Instance.WebData.StageIndex;
            
            // -1 leaves the lobby on the main page.
            if (stageIdx == -1)
                return;

            FtWindow_Lobby lobby = JSingleton<FtWindowManager>.Instance.Lobby;
            lobby.MainPage.OnClick_PageOpenMainStageSelect();
            // The web index is passed minus one, so StageIndex 3 opens sub-stage select for index
            // 2; resetting it to -1 afterwards makes this jump happen only once.
            lobby.StageSelectPage.OnClick_PageOpenSubStageSelect(stageIdx-1);
            FtRoot.Instance.WebData.StageIndex = -1;
        }

        public void WindowClear()
        {
            InnerData.PrevStageIndex = InnerData.StageIndex;
            InnerData.PrevSubStageIndex = InnerData.SubStageIndex;
        }
        #endregion
    }
}
