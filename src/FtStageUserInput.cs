using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Zensator.DreamTower
{
    public class FtStageUserInput : FtObject
    {
        public class NSelection
        {
            public FtConstructPoint SelectPoint = null;
            public FtDefender SelectDefender = null;
            public FtActor SelectActor = null;
        }

        public class NState
        {
            public List<FtDataInfo_StageDefender> StageDefenders = null;
            public eInputState InputState = eInputState.Normal;
        }

        public NSelection Selection = new NSelection();
        public NState State = new NState();

        public int ConstructMenuCount
        {
            get { return State.StageDefenders.Count; }
        }

        public void StartStage(int stage)
        {
            State.StageDefenders = FtDataInfoManager.CollectStageDefender(stage).Where(d => d.Defender.Level == 1).ToList();

            Selection.SelectPoint = null;
            Selection.SelectActor = null;
            Selection.SelectDefender = null;
            State.InputState = eInputState.Normal;
        }

        public void EndStage()
        {
            Selection.SelectActor = null;
            Selection.SelectDefender = null;
            Selection.SelectPoint = null;
            State.StageDefenders.Clear();
            State.InputState = eInputState.Normal;
        }

        public virtual void Update()
        {
            switch (State.InputState)
            {
                case eInputState.Normal:
                    updateState_Normal();
                    break;
                case eInputState.Construct:
                    updateState_Construct();
                    break;
                case eInputState.Upgrade:
                    updateState_Upgrade();
                    break;
            }
        }

        public void ChangeState(eInputState state)
        {
            State.InputState = state;
            FtLogger.ColorWrite(eLoggerColor.GREEN_Notice, "[유저입력] 상태 변경: " + state.ToString());

            FtWindow_ConstructMenu constructMenu = JSingleton<FtWindowManager>.Instance.ConstructMenu;
            FtWindow_UpgradeMenu upgradeMenu = JSingleton<FtWindowManager>.Instance.UpgradeMenu;
            Canvas mainCanvas = JSingleton<FtWindowManager>.Instance.MainCanvas;
            Camera gameSceneCamera = FtRoot.Instance.Setting.MainCamera;
            var renderMode = mainCanvas.renderMode;

            switch (State.InputState)
            {
                case eInputState.Normal:
                    {
                        constructMenu.Close();
                        upgradeMenu.Close();
                        FtScene_InGame.Instance.Interaction.RangeUI.gameObject.SetActive(false);
                    }
                    break;
                case eInputState.Construct:
                    {
                        if(renderMode == RenderMode.ScreenSpaceOverlay)
                        {
                            Vector2 finalPos;
                            JUtil.ScreenToRectTransform(mainCanvas.GetComponent<RectTransform>(),
                                gameSceneCamera.WorldToScreenPoint(Selection.SelectPoint.Position), out finalPos);
                            constructMenu.RectTransform.localPosition = finalPos;
                        }
                        else if(renderMode == RenderMode.ScreenSpaceCamera)
                        {
                            Vector2 finalPos;
                            JUtil.WorldToCanvasPosition(mainCanvas, Selection.SelectPoint.Position, out finalPos, gameSceneCamera);
                            constructMenu.RectTransform.localPosition = finalPos;
                            constructMenu.RectTransform.anchoredPosition = finalPos;
                        }
                        
                        JSingleton<FtWindowManager>.Instance.OpenUI(eWindowType.ConstructMenu);
                    }
                    break;
                case eInputState.Upgrade:
                    {
                        if (renderMode == RenderMode.ScreenSpaceOverlay)
                        {
                            Vector2 finalPos;
                            JUtil.ScreenToRectTransform(mainCanvas.GetComponent<RectTransform>(),
                                gameSceneCamera.WorldToScreenPoint(Selection.SelectActor.Position), out finalPos);
                            upgradeMenu.RectTransform.localPosition = finalPos;
                        }
                        else if (renderMode == RenderMode.ScreenSpaceCamera)
                        {
                            Vector2 finalPos;
                            JUtil.WorldToCanvasPosition(mainCanvas, Selection.SelectActor.Position, out finalPos, gameSceneCamera);
                            upgradeMenu.RectTransform.localPosition = finalPos;
                        }
                       
                        
                        JSingleton<FtWindowManager>.Instance.OpenUI(eWindowType.UpgradeMenu);

                        var towerInteraction = FtScene_InGame.Instance.Interaction.RangeUI;
                        towerInteraction.gameObject.SetActive(true);
                        towerInteraction.Init(Selection.SelectDefender);
                    }
                    break;
            }

        }

        private void updateState_Normal()
        {
            if (false == GetTouchDown())
                return;

            Vector3 touchPos = GetTouchPosition();

            Selection.SelectActor = StageGameMap.PickDefender(touchPos);
            if (null != Selection.SelectActor)
            {
                if (eActorType.Defender == Selection.SelectActor.ActorType)
                {
                    FtLogger.ColorWrite(eLoggerColor.GREEN_Notice, "타워선택 -> 업그레이드");

                    Selection.SelectDefender = (Selection.SelectActor as FtDefender);
                    Selection.SelectPoint = Selection.SelectDefender.DefenderState.MyPoint;
                    ChangeState(eInputState.Upgrade);
                    JSoundManager.Instance.PlayEffectSync("TowerButton_Open");
                }
            }
            else
            {
                Selection.SelectPoint = StageGameMap.PickConstructPoint(touchPos);
                Selection.SelectActor = null;
                Selection.SelectDefender = null;

                if (null != Selection.SelectPoint)
                {
                    if (null == Selection.SelectPoint.MyDefender)
                    {
                        FtLogger.ColorWrite(eLoggerColor.GREEN_Notice, "타일선택 -> 디펜더 생성");
                        ChangeState(eInputState.Construct);
                        JSoundManager.Instance.PlayEffectSync("TowerButton_Open");
                    }
                }
            }
        }

        private void updateState_Construct()
        {
            if(GetTouchDown())
            {
                ChangeState(eInputState.Normal);
            }
        }

        private void updateState_Upgrade()
        {
            if(GetTouchDown())
            {
                ChangeState(eInputState.Normal);
            }
        }

        public void OnMenu_Construct(FtDataInfo_Defender data)
        {
            int cost = data.CostBuy;
            if (FtDataCenter.Instance.CurrentStage.Gold >= cost)
            {
                FtLogger.ColorWrite(eLoggerColor.GREEN_Notice, $"디펜더 설치:[{data.Name}] -  비용:[{cost}]");

                FtDefender defender = FtActorFactory.MakeDefender(data, Selection.SelectPoint);
                FtHudManager.Instance.CreateTowerLevelFont(defender, $"{defender.DataInfo_Defender.Level}");
                FtDataCenter.Instance.CurrentStage.Gold -= cost;
                FtHudManager.Instance.CreateGoldFont(Selection.SelectPoint.Position, $"-{cost}");
                FtDynamicTextManager.Instance.GetDynamicText(eDynamicText.InGameGold).SetDynamicValue(FtDataCenter.Instance.CurrentStage.Gold);
            }
            else
            {
                FtLogger.ColorWrite(eLoggerColor.GREEN_Notice, "디펜더 설치 실패:[" + data.Name + "] -  비용부족");

                FtHudManager.Instance.CreateNoticeKoreaFont(Selection.SelectPoint.Position, "골드가 부족해요...", null);
            }

            ChangeState(eInputState.Normal);
        }

        public void OnMenu_Upgrade(int menuIdx)
        {
            if(menuIdx < 0)
            {
                return;
            }

            if (menuIdx == 0) // Upgrade
            {
                FtDataInfo_StageDefender nextInfo = FtDataInfoManager.FindStageDefender(Selection.SelectDefender.DataInfo_Defender.UpgradeGuid);
                if (null == nextInfo)
                {
                    FtHudManager.Instance.CreateNoticeKoreaFont(Selection.SelectPoint.Position, "타워가 최대 레벨입니다!", null);
                }
                else
                {
                    int cost = nextInfo.Defender.CostBuy;
                    FtLogger.ColorWrite(eLoggerColor.GREEN_Notice, $"디펜더 업그레이드:{nextInfo.Defender.Name} 비용: {cost}");

                    if (FtDataCenter.Instance.CurrentStage.Gold >= cost && null != Selection.SelectDefender.DefenderState.MyPoint)
                    {
                        FtDataCenter.Instance.CurrentStage.Gold -= cost;
                        FtHudManager.Instance.CreateGoldFont(Selection.SelectDefender.Position, $"-{cost}");
                        FtDynamicTextManager.Instance.GetDynamicText(eDynamicText.InGameGold).SetDynamicValue(FtDataCenter.Instance.CurrentStage.Gold);

                        UpgradeDefender(Selection.SelectDefender);
                    }
                    else if (FtDataCenter.Instance.CurrentStage.Gold <= cost)
                    {
                        FtHudManager.Instance.CreateNoticeKoreaFont(Selection.SelectPoint.Position, "골드가 부족해요...", null);
                    }
                }
                ChangeState(eInputState.Normal);
            }
            else if (menuIdx == 1) // Sell
            {
                FtDataCenter.Instance.CurrentStage.Gold += Selection.SelectDefender.DataInfo_Defender.CostSell;
                FtHudManager.Instance.CreateGoldFont(Selection.SelectDefender.Position, $"+{Selection.SelectDefender.DataInfo_Defender.CostSell}");
                FtLogger.ColorWrite(eLoggerColor.GREEN_Notice, "디펜더 제거");
                StageActor.RemoveActor(Selection.SelectDefender, true);
                Selection.SelectPoint.UnRegisterDefender();
                FtDynamicTextManager.Instance.GetDynamicText(eDynamicText.InGameGold).SetDynamicValue(FtDataCenter.Instance.CurrentStage.Gold);
                ChangeState(eInputState.Normal);
            }
        }

        public FtDataInfo_StageDefender FindConstructDefenderInfo(int index)
        {
            foreach (FtDataInfo_StageDefender defender in State.StageDefenders)
            {
                if (index == 0)
                {
                    return defender;
                }
                index--;
            }
            return null;
        }

        public void UpgradeDefender(FtDefender defender)
        {
            Selection.SelectDefender = defender;

            FtDataInfo_StageDefender nextInfo = FtDataInfoManager.FindStageDefender(defender.DataInfo_Defender.UpgradeGuid);
            FtDefender constructDefender = FtActorFactory.MakeDefender(nextInfo.Defender, Selection.SelectPoint);
            StageActor.RemoveActor(defender, true);
        }

        public bool GetTouchDown()
        {
            return Input.GetMouseButtonDown(0) && FtDataCenter.Instance.UserInputAllowed && !JUtil.IsPointerOverUI();
        }

        public Vector3 GetTouchPosition()
        {
#if UNITY_EDITOR
            return Input.mousePosition;

#elif UNITY_ANDROID
		return Input.mousePosition;
#else
		return Input.mousePosition;
#endif
        }
    }
}
