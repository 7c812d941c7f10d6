/*
 * Runs one in-game stage scene. Awake builds the object root hierarchy and the four stage
 * managers. OnEnable, through SceneInit, copies the lobby's chosen stage into FtDataCenter, spawns
 * the background, paths and construct points from the stage row, starts each manager and plays the
 * opening loading and fade animation. Each frame, Update publishes delta time and checks for a
 * loss (destination hearts at zero) or a win (last wave, all attackers dead); either one pauses
 * the game and fades into the result window. OnDisable ends every manager and destroys everything
 * under the root transforms, so a later enable rebuilds the stage from scratch.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

using Random = UnityEngine.Random;

namespace Zensator.DreamTower {
    public class FtScene_InGame : JScene, Interface_FtScene {
        /// <summary>
        /// Static handle to the scene, assigned in Awake; when more than one instance exists, the
        /// most recent Awake wins.
        /// </summary>
        public static FtScene_InGame Instance;

        #region Variable

        /// <summary>
        /// Per-category parent transforms; all of them are null until Awake calls InitRootPrefabs.
        /// </summary>
        public NSetting_RootPrefabs RootPrefabs = new NSetting_RootPrefabs();
        /// <summary>
        /// The managers may arrive through serialized data; initStageManagers creates only the ones
        /// that are still null.
        /// </summary>
        public NStageManagers StageManagers = new NStageManagers();
        public NInnerData InnerData = new NInnerData();
        public NInteraction Interaction = new NInteraction();

        #region Property

        /// <summary>
        /// Null until SceneInit reaches initBackgroundObject.
        /// </summary>
        public FtDataInfo_Stage DataInfo_Stage => InnerData.DataInfo_Stage;

        public FtRoot Root => FtRoot.Instance;
        public FtRoot.NSetting_Inner Setting => Root.Setting;

        public FtStageGameMap StageGameMap {
            get => StageManagers.StageGameMap;
            set => StageManagers.StageGameMap = value;
        }

        public FtStageWave StageWave {
            get => StageManagers.StageWave;
            set => StageManagers.StageWave = value;
        }

        public FtStageActor StageActor {
            get => StageManagers.StageActor;
            set => StageManagers.StageActor = value;
        }

        public FtStageUserInput UserInput {
            get => StageManagers.UserInput;
            set => StageManagers.UserInput = value;
        }

        /// <summary>
        /// These return GetRoot results, so they read null before InitRootPrefabs runs;
        /// AllObjectClear checks for that.
        /// </summary>
        public Transform BackgroundsRoot => RootPrefabs.GetRoot(NSetting_RootPrefabs.RootPrefabsType.Background);
        public Transform PathRoot => RootPrefabs.GetRoot(NSetting_RootPrefabs.RootPrefabsType.Path);
        public Transform DestinationRoot => RootPrefabs.GetRoot(NSetting_RootPrefabs.RootPrefabsType.Destination);
        public Transform ConstructPointRoot => RootPrefabs.GetRoot(NSetting_RootPrefabs.RootPrefabsType.ConstructPoint);
        public Transform DefenderRoot => RootPrefabs.GetRoot(NSetting_RootPrefabs.RootPrefabsType.Defender);
        public Transform AttackerRoot => RootPrefabs.GetRoot(NSetting_RootPrefabs.RootPrefabsType.Attacker);
        public Transform EffectRoot => RootPrefabs.GetRoot(NSetting_RootPrefabs.RootPrefabsType.Effect);

        #endregion

        #region NStruct

        [Serializable]
        public class NSetting_RootPrefabs {
            /// <summary>
            /// Max is a count sentinel with no root of its own; GetRoot maps it to null.
            /// </summary>
            public enum RootPrefabsType {
                Background,
                Path,
                Destination,
                ConstructPoint,

                Defender,
                Attacker,
                Effect,
                Max
            }

            /// <summary>
            /// Scene object found by name, under which every category root is parented; Pause and
            /// Resume scan its children.
            /// </summary>
            public Transform ObjectRoot;
            private Transform _bgRoot, _pathRoot, _desinationRoot, _constructPointRoot;
            private Transform _defenderRoot, _attackerRoot, _effectRoot;

            /// <summary>
            /// GameObject.Find sees only active objects, so a missing or inactive root makes the
            /// .transform access throw. Each call creates a fresh set of seven children, so it must
            /// run once per scene instance, which is how Awake uses it.
            /// </summary>
            public void InitRootPrefabs() {
                ObjectRoot = GameObject.Find("03. InGameObjectRoot").transform;

                _bgRoot = new GameObject("01. Backgrounds").transform;
                _bgRoot.SetParent(ObjectRoot);

                _pathRoot = new GameObject("02. GamePaths").transform;
                _pathRoot.SetParent(ObjectRoot);

                _desinationRoot = new GameObject("03. Destination").transform;
                _desinationRoot.SetParent(ObjectRoot);

                _constructPointRoot = new GameObject("04. ConstructPoints").transform;
                _constructPointRoot.SetParent(ObjectRoot);

                _defenderRoot = new GameObject("05. Defenders").transform;
                _defenderRoot.SetParent(ObjectRoot);

                _attackerRoot = new GameObject("06. Attackers").transform;
                _attackerRoot.SetParent(ObjectRoot);

                _effectRoot = new GameObject("07. Effects").transform;
                _effectRoot.SetParent(ObjectRoot);
            }

            public Transform GetRoot(RootPrefabsType type) {
                switch (type) {
                    case RootPrefabsType.Background: return _bgRoot;
                    case RootPrefabsType.Path: return _pathRoot;
                    case RootPrefabsType.Destination: return _desinationRoot;
                    case RootPrefabsType.ConstructPoint: return _constructPointRoot;
                    case RootPrefabsType.Defender: return _defenderRoot;
                    case RootPrefabsType.Attacker: return _attackerRoot;
                    case RootPrefabsType.Effect: return _effectRoot;
                    // Max and any value outside the enum fall through to null.
                    case RootPrefabsType.Max:
                    default: return null;
                }
            }
        }
        
        [Serializable]
        public class NStageManagers {
            public FtStageGameMap StageGameMap;
            public FtStageWave StageWave;
            public FtStageUserInput UserInput;
            public FtStageActor StageActor;
        }

        [Serializable]
        public class NInnerData {
            public FtDataInfo_Stage DataInfo_Stage;
            /// <summary>
            /// Gates Update: while this is false, no time is published and no win or loss is
            /// checked.
            /// </summary>
            public bool StartStage;
        }

        [Serializable]
        public class NInteraction {
            public FtTowerInteraction RangeUI;
        }

        #endregion

        #endregion
        
        #region Initialization
        
        /// <summary>
        /// Unity runs Awake before the first OnEnable, so the roots and managers already exist when
        /// SceneInit needs them.
        /// </summary>
        public void Awake() {
            Instance = this;
            RootPrefabs.InitRootPrefabs();
            initStageManagers();
        }
        
        public override void OnEnable() {
            FtLogger.ColorWrite(eLoggerColor.YELLOW_GameLogic, "인게임씬 초기화");
            
            base.OnEnable();
            // Every enable rebuilds the stage, which pairs with the SceneClear in OnDisable.
            SceneInit();
        }
        
        public override void OnDisable() {
            base.OnDisable();
            
            // The null-conditional skips closing the window when the window manager singleton is
            // null.
            JSingleton<FtWindowManager>.Instance?.CloseUI(eWindowType.InGame);
            SceneClear();
        }
        
        #endregion

        #region Unity Methods

        public void Update() {
            // Pause sets FtDataCenter.Instance.Pause, so after GameOver or GameClear this returns
            // early and the end condition does not fire again on every frame.
            if (FtDataCenter.Instance.Pause || !InnerData.StartStage) {
                return;
            }
            
            // Stage code reads FtDataCenter.StageDeltaTime, which is filled here from
            // Time.deltaTime only while the stage runs.
            updateGameTime();

            updateGameCondition();
        }
        
        #endregion
        
        #region Gamelogic
        
        public void GameOver() {
            // Pause(false) sets the pause flag without zeroing Time.timeScale or
            // DOTween.timeScale, so the fade tweens below still advance.
            Pause(false);
            JSoundManager.Instance.PlayEffectSync("InGame_Lose", 1f, 0);
            var fadeInOutPannel = JSingleton<FtWindowManager>.Instance.FadeInOutPannel;
            // Makes the panel swallow clicks during the fade; it is reset to false only when the
            // second fade finishes.
            fadeInOutPannel.raycastTarget = true;
            // Fades to opaque over 1.3 s, opens the result window behind the panel with Result
            // false, then fades back out over 1.3 s before filling in the result texts.
            fadeInOutPannel.DOFade(1f, 1.3f)
                .SetEase(Ease.OutCubic)
                .OnComplete(() => {
                    FtWindowManager windowM = JSingleton<FtWindowManager>.Instance;
                    windowM.GameResult.Result = false;
                    windowM.OpenUI(eWindowType.GameResult);
                    fadeInOutPannel.DOFade(0, 1.3f)
                        .SetEase(Ease.OutCubic)
                        .OnComplete(() => {
                            fadeInOutPannel.raycastTarget = false;
                            // The result numbers are pushed only after the panel is transparent
                            // again, and they are read from FtDataCenter.Instance.CurrentStage at
                            // that moment.
                            FtDynamicTextManager.Instance.GetDynamicText(eDynamicText.GameResultScore)
                                .SetDynamicValue(FtDataCenter.Instance.CurrentStage.Score, true);
                            FtDynamicTextManager.Instance.GetDynamicText(eDynamicText.GameResultMaxCombo)
                                .SetDynamicValue(FtDataCenter.Instance.CurrentStage.MaxCombo, true);
                            FtDynamicTextManager.Instance.GetDynamicText(eDynamicText.GameResultAnswerCount)
                                .SetDynamicValue(FtDataCenter.Instance.CurrentStage.QuestCollectCount, true);
                            FtDynamicTextManager.Instance.GetDynamicText(eDynamicText.GameResultErrorCount)
                                .SetDynamicValue(FtDataCenter.Instance.CurrentStage.QuestInCollectCount, true);
                        });
                });
        }

        public void GameClear()
        {
            Pause(false);
            // Guest logins skip the network clear report, but the result window still opens.
            if (!NetworkManager.isGuestLogin)
            {
                NetworkManager.StageClear(NetworkManager.grade, NetworkManager.stageNum, NetworkManager.level);
            }
            FtLogger.ColorWrite(eLoggerColor.YELLOW_GameLogic, "스테이지 클리어");
            JSoundManager.Instance.StopBGM();
            JSoundManager.Instance.PlayEffectSync("InGame_Win", 1f, 0);
            var fadeInoutPannel = JSingleton<FtWindowManager>.Instance.FadeInOutPannel;
            
            fadeInoutPannel.raycastTarget = true;
            // Kills any tween still running on the panel so that an earlier fade does not compete
            // with this one.
            fadeInoutPannel.DOKill();
            // Follows the same two-step sequence as GameOver, but with 1 s fades, the BGM stopped
            // beforehand, and Result set to true.
            fadeInoutPannel.DOFade(1f, 1f).SetEase(Ease.OutCubic)
                .onComplete += () => {
                FtWindowManager windowM = JSingleton<FtWindowManager>.Instance;
                windowM.GameResult.Result = true;
                windowM.OpenUI(eWindowType.GameResult);
                    
                fadeInoutPannel.DOFade(0, 1f).SetEase(Ease.OutCubic)
                    .onComplete += () => {
                        fadeInoutPannel.raycastTarget = false;
                        FtDynamicTextManager.Instance.GetDynamicText(eDynamicText.GameResultScore)
                            .SetDynamicValue(FtDataCenter.Instance.CurrentStage.Score, true);
                        FtDynamicTextManager.Instance.GetDynamicText(eDynamicText.GameResultMaxCombo)
                            .SetDynamicValue(FtDataCenter.Instance.CurrentStage.MaxCombo, true);
                        FtDynamicTextManager.Instance.GetDynamicText(eDynamicText.GameResultAnswerCount)
                            .SetDynamicValue(FtDataCenter.Instance.CurrentStage.QuestCollectCount, true);
                        FtDynamicTextManager.Instance.GetDynamicText(eDynamicText.GameResultErrorCount)
                            .SetDynamicValue(FtDataCenter.Instance.CurrentStage.QuestInCollectCount, true);
                    };
            };
        }

        /// <summary>
        /// With scale false, only the pause flag, the particles and the actor animation speeds
        /// change; with true, Unity and DOTween time also stop.
        /// </summary>
        public void Pause(bool scale = true) {
            FtDataCenter.Instance.Pause = true;
            if (scale) {
                Time.timeScale = 0f;
                DOTween.timeScale = 0f;
            }

            // GetComponentsInChildren without includeInactive reaches only the active objects
            // under ObjectRoot.
            RootPrefabs.ObjectRoot.GetComponentsInChildren<ParticleSystem>()
                .ForEach(p => {
                    p.Pause();
                });
            
            // Each actor stores its current animation speed so that Resume can restore it through
            // LoadCurrentAnimationSpeed.
            RootPrefabs.ObjectRoot.GetComponentsInChildren<FtActor>()
                .ForEach(p => {
                    p.SaveCurrentAnimationSpeed();
                });
        }
        /// <summary>
        /// Always sets both time scales back to 1, whatever they were before Pause.
        /// </summary>
        public void Resume() {
            FtDataCenter.Instance.Pause = false;
            Time.timeScale = 1f;
            DOTween.timeScale = 1f;
            RootPrefabs.ObjectRoot.GetComponentsInChildren<ParticleSystem>()
                .ForEach(p => {
                    // Only systems the pause held are played again; stopped ones stay stopped.
                    if (!p.isStopped) p.Play(false);
                });
            
            RootPrefabs.ObjectRoot.GetComponentsInChildren<FtActor>()
                .ForEach(p => {
                    p.LoadCurrentAnimationSpeed();
                });
        }

        #endregion
        
        #region Methods
        
        private void updateGameTime() {
            FtDataCenter.Instance.StageDeltaTime = Time.deltaTime;
        }

        // Check destination
        private void updateGameCondition() {
            // Loss is tested first, so if the hearts hit zero on the same frame the last wave
            // dies, the result is GameOver. When FtDestination.Instance is null, the loss test is
            // skipped and only the win test runs.
            if (null != FtDestination.Instance && FtDestination.Instance.HeartCount <= 0) {
                GameOver();
            }
            else if(StageWave.IsAllDeathAttaker && StageWave.IsLastWave) {
                GameClear();
            }
        }
        
        /// <summary>
        /// The order matters here. initDefaultSetting writes the stage indices that GetStageInfo
        /// reads, and initBackgroundObject stores the stage row that initStage then hands to
        /// FtDataCenter and StageGameMap.
        /// </summary>
        public void SceneInit() {
            // Keeps Update idle while the stage is rebuilt and the opening animation plays.
            InnerData.StartStage = false;
            // A tower-change skill cut short by the end of the last stage (or paused in it) leaves no block image behind.
            JSingleton<FtWindowManager>.Instance.InGameTowerBlockImage.SetActive(false);
            JSingleton<FtWindowManager>.Instance.isBlockPause = false;

            initDefaultSetting();
            // Looks up the stage row by the indices just copied from the lobby; the same row is
            // then passed into initBackgroundObject.
            var stageInfo = FtDataInfoManager.GetStageInfo(FtDataCenter.Instance.CurrentStage.StageIndex, FtDataCenter.Instance.CurrentStage.SubStageIndex);
            //스테이지 배경, 길, 타워 포인트 생성
            initBackgroundObject(stageInfo);
            
            initStage(FtDataCenter.Instance.CurrentStage.StageIndex,
                FtDataCenter.Instance.CurrentStage.SubStageIndex);
            FtLogger.ColorWrite(eLoggerColor.YELLOW_GameLogic, "씬 초기화 끝");
            JSingleton<FtWindowManager>.Instance.OpenUI(eWindowType.InGame);

            FtLogger.ColorWrite(eLoggerColor.YELLOW_GameLogic, "게임시작 로딩이미지 연출 시작 - 올라감");
            // UpdateLoadingImage returns an enumerator that runs only once it is passed to
            // StartCoroutine below. Its callback hides the loading image, sets up the in-game UI,
            // then fades the panel out over 2 s before StartFirstAnimation.
            var imageCorutine = JSingleton<FtWindowManager>.Instance.UpdateLoadingImage(false, 0.7f,
                eEaseCurveType.EaseOutQuart, () => {
                    FtWindowManager windowM = JSingleton<FtWindowManager>.Instance;
                    windowM.LoadingImage.gameObject.SetActive(false);
                    FtLogger.ColorWrite(eLoggerColor.YELLOW_GameLogic, "게임시작 로딩이미지 연출 끝");

                    windowM.InGame.SetUpFirstStart();

                    FtLogger.ColorWrite(eLoggerColor.YELLOW_GameLogic, "게임시작 페이드아웃 연출 시작");
                    windowM.FadeInOutPannel.DOFade(0f, 2f)
                        .SetEase(Ease.OutCubic)
                        .OnComplete(() => {
                            JSingleton<FtWindowManager>.Instance.InGame.StartFirstAnimation();
                        });
                }, 0.5f);
            StartCoroutine(imageCorutine);
        }

        /// <summary>
        /// The managers end in this order before any object is destroyed; all four must exist,
        /// which Awake guarantees through initStageManagers.
        /// </summary>
        public void SceneClear() {
            StageGameMap.EndStage();
            StageWave.EndStage();
            StageActor.EndStage();
            UserInput.EndStage();
            FtActorFactory.EndStage();
            // Destroyed objects vanish only at the end of the frame, so during this frame the
            // roots still report their children.
            AllObjectClear();
            ClearGroups();
        }
        
        /// <summary>
        /// Each missing manager gets its own child GameObject under this scene object.
        /// </summary>
        private void initStageManagers() {
            FtLogger.ColorWrite(eLoggerColor.YELLOW_GameLogic, "인게임 매니저 생성");
            if (null == StageGameMap) {
                StageGameMap = AddChildObjectComponent<FtStageGameMap>(transform, "StageGameMap");
            }
            
            if (null == StageWave) {
                StageWave = AddChildObjectComponent<FtStageWave>(transform, "StageWave");
            }

            if (null == StageActor) {
                StageActor = AddChildObjectComponent<FtStageActor>(transform, "StageActor");
            }

            if (null == UserInput) {
                UserInput = AddChildObjectComponent<FtStageUserInput>(transform, "UserInput");
            }
        }

        private void initDefaultSetting() {
            // Reset runs before the indices are assigned, so the new indices are not wiped by it.
            FtDataCenter.Instance.CurrentStage.Reset();
            
            // The stage to play comes from the lobby window's selection, not from an argument.
            FtDataCenter.Instance.CurrentStage.StageIndex = JSingleton<FtWindowManager>.Instance.Lobby.InnerData.StageIndex;
            FtDataCenter.Instance.CurrentStage.SubStageIndex = JSingleton<FtWindowManager>.Instance.Lobby.InnerData.SubStageIndex;
            FtLogger.ColorWrite(eLoggerColor.YELLOW_GameLogic
                , string.Format("스테이지 내부 데이터 초기화 [{0} - {1}]"
                     , FtDataCenter.Instance.CurrentStage.StageIndex
                     , FtDataCenter.Instance.CurrentStage.SubStageIndex));
        }

        ///<summary> 스테이지 배경,길,타워 생성 </summary>
        private void initBackgroundObject(FtDataInfo_Stage stageInfo) {
            FtLogger.ColorWrite(eLoggerColor.YELLOW_GameLogic, "스테이지 데이터 셋팅");
            // Stored before anything is spawned, so initStage receives the row even when some
            // prefabs are missing.
            InnerData.DataInfo_Stage = stageInfo;
            
            FtLogger.ColorWrite(eLoggerColor.YELLOW_GameLogic, "스테이지 배경/ 길 오브젝트 생성");
            // Background
            GameObject imageObject = FtPrefabManager.Instance.NewBackground(stageInfo.PrefabName_Map, Vector3.zero,
                Quaternion.identity, BackgroundsRoot);
            
            //스테이지 전환 시 카메라는 Hard하게 고정됨...
            if (null == imageObject) {
                FtLogger.ColorWrite(eLoggerColor.GREEN_Notice, string.Format("배경 없음.[{0} - {1}]", stageInfo.StageIndex
                    , stageInfo.LevelIndex));
            }
            else {
                // Includes inactive children; if several children are named StageCameraPosition,
                // the last one visited sets the cameras.
                foreach (Transform child in imageObject.GetComponentsInChildren<Transform>(true)) {
                    if (child.name == "StageCameraPosition") {
                        FtLogger.ColorWrite(eLoggerColor.YELLOW_GameLogic, "카메라 포지션 셋팅.");
                        Component component = Setting.MainCamera;
                        // MainCamera and PostCamera receive the same position and rotation, so the
                        // two stay aligned.
                        component.transform.localPosition = child.position;
                        component.transform.localRotation = child.rotation;
                        
                        component = Setting.PostCamera;
                        component.transform.localPosition = child.position;
                        component.transform.localRotation = child.rotation;
                    }
                }
            }
            FtLogger.ColorWrite(eLoggerColor.YELLOW_GameLogic, "배경 오브젝트 셋팅 완료");

            List<FtGamePath> paths 
                = FtPrefabManager.Instance.NewPath(stageInfo.PrefabName_Path, Vector3.zero, Quaternion.identity, PathRoot);
            // A null or empty path list is only logged, and StageGameMap then receives no paths
            // from this call.
            if (null == paths || paths.Count == 0) {
                FtLogger.ColorWrite(eLoggerColor.GREEN_Notice
                    , string.Format("길 없음.[{0} - {1}]"
                        , FtDataCenter.Instance.CurrentStage.StageIndex
                        , FtDataCenter.Instance.CurrentStage.SubStageIndex));
            }
            else {
                // Each path is initialised before the array is handed to StageGameMap.
                foreach (FtGamePath p in paths) {
                    p.InitPath();
                }

                StageGameMap.SetPaths(paths.ToArray());
            }
            FtLogger.ColorWrite(eLoggerColor.YELLOW_GameLogic, "몬스터 이동경로 생성 완료");

            // Construct Point
            List<FtConstructPoint> constructPointList = FtPrefabManager.Instance.NewConstructPoint(stageInfo.PrefabName_ConstructPoint, ConstructPointRoot);
            if (null == constructPointList || constructPointList.Count == 0) {
                FtLogger.ColorWrite(eLoggerColor.GREEN_Notice
                    , string.Format("포인트 없음.[{0} - {1}]"
                        , FtDataCenter.Instance.CurrentStage.StageIndex
                        , FtDataCenter.Instance.CurrentStage.SubStageIndex));
            }
            else {
                // Unlike the paths, the list reaches StageGameMap before each point's Initialize
                // runs.
                StageGameMap.SetConstructPoint(constructPointList);
                foreach (FtConstructPoint p in constructPointList) {
                    p.Initialize();
                }
            }
            FtLogger.ColorWrite(eLoggerColor.YELLOW_GameLogic, "타워 생성 위치 생성 완료");
        }

        /// <summary>
        /// FtDataCenter starts first, followed by the wave, actor, input and map managers in that
        /// order; UserInput gets only the stage index and StageGameMap only the stage row.
        /// </summary>
        private void initStage(int stageIndex, int subStageIndex) {
            FtDataCenter.Instance.StartStage(stageIndex, subStageIndex, InnerData.DataInfo_Stage);
            StageWave.StartStage(stageIndex, subStageIndex);
            StageActor.StartStage(stageIndex, subStageIndex);
            UserInput.StartStage(stageIndex);
            StageGameMap.StartStage(InnerData.DataInfo_Stage);
        }
         
        /// <summary>
        /// Creates an empty child GameObject under parent, attaches a T to it and names the object
        /// setName.
        /// </summary>
        public T AddChildObjectComponent<T>(Transform parent, string setName) where T : FtObject {
            GameObject obj = new GameObject();
            obj.transform.SetParent(parent);

            T t = obj.GetComponent<T>();
            if (null == t) {
                t = obj.AddComponent<T>();
                obj.name = setName;
            }

            return t;
        }

        /// <summary>
        /// Destroys every child of each of the seven category roots, keeping the roots themselves
        /// for the next SceneInit.
        /// </summary>
        public void AllObjectClear() {
            {
                if (BackgroundsRoot != null) {
                    // Destroy is deferred to the end of the frame, so childCount and the child
                    // indices stay stable while this loop and the ones below iterate forward.
                    for (int i = 0; i < BackgroundsRoot.childCount; i++) {
                        GameObject obj = BackgroundsRoot.GetChild(i).gameObject;
                        if (obj != null) {
                            Destroy(obj);
                        }
                    }
                }
            }

            {
                if (PathRoot != null) {
                    for (int i = 0; i < PathRoot.childCount; i++) {
                        GameObject obj = PathRoot.GetChild(i).gameObject;
                        if (obj != null) {
                            Destroy(obj);
                        }
                    }
                }
            }

            {
                if (DestinationRoot != null) {
                    for (int i = 0; i < DestinationRoot.childCount; i++) {
                        GameObject obj = DestinationRoot.GetChild(i).gameObject;
                        if (obj != null) {
                            Destroy(obj);
                        }
                    }
                }
            }

            {
                if (ConstructPointRoot != null) {
                    for (int i = 0; i < ConstructPointRoot.childCount; i++) {
                        GameObject obj = ConstructPointRoot.GetChild(i).gameObject;
                        if (obj != null) {
                            Destroy(obj);
                        }
                    }
                }
            }

            {
                if (DefenderRoot != null) {
                    for (int i = 0; i < DefenderRoot.childCount; i++) {
                        GameObject obj = DefenderRoot.GetChild(i).gameObject;
                        if (obj != null) {
                            Destroy(obj);
                        }
                    }
                }
            }

            {
                if (AttackerRoot != null) {
                    for (int i = 0; i < AttackerRoot.childCount; i++) {
                        GameObject obj = AttackerRoot.GetChild(i).gameObject;
                        if (obj != null) {
                            Destroy(obj);
                        }
                    }
                }
            }

            {
                if (EffectRoot != null) {
                    for (int i = 0; i < EffectRoot.childCount; i++) {
                        GameObject obj = EffectRoot.GetChild(i).gameObject;
                        if (obj != null) {
                            Destroy(obj);
                        }
                    }
                }
            }
        }

        #endregion
    }
}
