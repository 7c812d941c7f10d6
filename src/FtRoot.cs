using System;
using UnityEngine;


namespace Zensator.DreamTower
{
    public class FtRoot : MonoBehaviour
    {
        public static FtRoot Instance = null;

        public FtScene_InGame MainGame => FtScene_InGame.Instance;

        public FtScene_Lobby Lobby => FtScene_Lobby.Instance;

        public FtStageGameMap StageGameMap => MainGame.StageGameMap;
        public FtStageWave StageWave => MainGame.StageWave;
        public FtStageActor StageActor => MainGame.StageActor;
        public FtStageUserInput StageUserInput => MainGame.UserInput;
        
        public FtNetData_User UserData => FtDataCenter.Instance.NetUser;

        // WebGL에서 올 수 있는 정보
        [Serializable]
        public class NWebGL
        {
            public string  URL;         //  View에서 Room에 접속하기 위한 url
            public int     StageIndex;  //  View에서 시작할 스테이지
        }
        public NWebGL WebData = new NWebGL();

         
        // 매니저
        [Serializable]
        public class NManager
        {
            public JSceneManager       SceneManager;
            public JSoundManager         SoundManager;
            public FtFrameChecker        FrameChecker;
            public FtPrefabManager       PrefabManager;
            public FtDataCenter          DataCenter;
        }
        public NManager Managers = new NManager();


        // 내부 설정값
        [Serializable]
        public class NSetting_Inner
        {
            public bool      LogWrite;
            public TextAsset DataInfoJson;
            public Camera    MainCamera;
            public Camera    PostCamera;
            public bool VirtualServer        = true;   // 풀클라 버전
            public bool SoundON              = true;

            public string StartScene             = "FtLogoScene";
            public string LogoScene              = "FtLogoScene";
            public string LobbyScene             = "FtLobbyScene";
            public string MainGameScene          = "FtInGameScene";
        }
        public NSetting_Inner Setting = new NSetting_Inner();


        public void Awake()
        {
            SetWebGLData();

            Application.targetFrameRate = 60;            
            FtLogger.ColorWrite(eLoggerColor.YELLOW_GameLogic, "DreamTower - 게임시작");
            Instance = this;
            
            FtLogger.LogWrite = Setting.LogWrite;
            FtLogger.ColorWrite(eLoggerColor.YELLOW_GameLogic, "DreamTower - 기본 컴포넌트 셋팅");
            initMappingComponent();
            
            // 전역 변수 초기화
            FtBase.Initialize();
            Managers.FrameChecker.gameObject.SetActive(true);
            Setting.SoundON = true;
        }

        public void Start()
        {
            FtLogger.ColorWrite(eLoggerColor.YELLOW_GameLogic, "DreamTower - 데이터 로드");
            FtDataInfoManager.LoadAll(Setting.DataInfoJson);
            FtDataInfoManager.Instance.CheckDataValidity();

            JSoundManager.Instance.PlayEffectSync("FirstGameStart");

            FtLogger.ColorWrite(eLoggerColor.YELLOW_GameLogic, "씬 시작");
            ChangeScene(eSceneType.StartScene);
        }

        
        private void Update()
        {
            updateGameUtil();
        }

        private void initMappingComponent()
        {
            Managers.SceneManager    = gameObject.GetComponentInChildren<JSceneManager>(true);
            Managers.SoundManager    = gameObject.GetComponentInChildren<JSoundManager>(true);
            Managers.FrameChecker    = gameObject.GetComponentInChildren<FtFrameChecker>(true);
            Managers.DataCenter      = gameObject.GetComponentInChildren<FtDataCenter>(true);
            Managers.PrefabManager   = gameObject.GetComponentInChildren<FtPrefabManager>(true);
        }

        private void updateGameUtil()
        {
            if (Input.GetKeyDown(KeyCode.F1))
            {
                if (Managers.FrameChecker.gameObject.activeSelf == true)
                {
                    Managers.FrameChecker.gameObject.SetActive(false);
                }
                else
                {
                    Managers.FrameChecker.gameObject.SetActive(true);
                }
            }
        }

        public void ChangeScene(eSceneType sceneType)
        {
            switch (sceneType)
            {
                case eSceneType.StartScene:
                    Managers.SceneManager.ChangeScene(Setting.StartScene).WrapErrors();
                    break;
                case eSceneType.Logo:
                    Managers.SceneManager.ChangeScene(Setting.LogoScene).WrapErrors();
                    break;
                case eSceneType.Lobby:
                    Managers.SceneManager.ChangeScene(Setting.LobbyScene).WrapErrors();
                    break;
                case eSceneType.MainGame:
                    Managers.SceneManager.ChangeScene(Setting.MainGameScene).WrapErrors();
                    break;
            }
        }

        public void SetWebGLData()
        {
            WebData.StageIndex = -1;
#if UNITY_EDITOR || UNITY_STANDALONE
            WebData.StageIndex = -1;
#elif UNITY_WEBGL
            WebData.StageIndex = GetStageInUrl();             //Web클라 전용 -- URL에서 스테이지번호를 찾는다
#endif
            Debug.Log($"[StageIndex]  :  {WebData.StageIndex}  /  [My URL]  :  {WebData.URL}");
        }

        public static int GetStageInUrl()
        {
            return -1;
        }
    }
}
