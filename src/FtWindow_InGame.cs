/*
 * Hosts the in-game popups. Awake finds each popup component among the children, including
 * inactive ones, and hides the block, pause, hint and help popups. The intro takes two calls:
 * SetUpFirstStart puts the quiz, top bar and start production in their start states, and
 * StartFirstAnimation plays them, running the start production as a coroutine on this window.
 * Pausing and resuming go through the in-game scene, and every enable registers the window's
 * dynamic texts and seeds them from current stage data.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;
using System.Linq;
namespace Zensator.DreamTower
{
    public class FtWindow_InGame : JWindow_base
    {
        [System.Serializable]
        public class NPopup
        {
            /// <summary>
            /// Awake does not look this one up, so it must be assigned in the scene before Awake
            /// hides it.
            /// </summary>
            public GameObject BlockPopup;
            public FtPopup_InGame_StartProduction StartProduction;
            public FtPopup_InGame_TopBar TopUI;
            public FtPopup_InGame_Quiz Quiz;
            public FtPopup_InGame_Help Help;
            public FtPopup_InGame_Pause Pause;
            public FtPopup_InGame_Hint Hint;
        }
        public NPopup Popup = new NPopup();
        #region JWindow_base Func

        #region In Game Performance

        public void SetUpFirstStart()
        {
            Popup.Quiz.SetUpFirstStart();
            Popup.TopUI.SetUpStart();
            Popup.StartProduction.SetUpStart();
        }

        public void StartFirstAnimation()
        {
            Popup.Quiz.StartFirstAnimation();
            Popup.TopUI.StartAnimation();      
            StartCoroutine(Popup.StartProduction.StartAnimation());

        }

        /// <summary>
        /// Replays only the start production, resetting it first so the coroutine begins from its
        /// start state; the quiz and top bar are left as they are.
        /// </summary>
        public void ReStartWaveDelayAnimation() 
        {           
            Popup.StartProduction.SetUpStart();
            StartCoroutine(Popup.StartProduction.StartAnimation());
        }

        /// <summary>
        /// Entered through Pause(true) and left through Resume in OffGamePause; the top bar's pause
        /// and help buttons call this.
        /// </summary>
        public void OnGamePause()
        {
            FtLogger.ColorWrite(eLoggerColor.GREEN_Notice, "Game Pause Start!");
            FtScene_InGame.Instance.Pause(true);
        }

        public void OffGamePause()
        {
            FtLogger.ColorWrite(eLoggerColor.GREEN_Notice, "Game Pause End!");
            FtScene_InGame.Instance.Resume();
        }

        public void OnClick_BlockPopupClose()
        {
            Popup.BlockPopup.gameObject.SetActive(false);
        }

        #endregion
        #endregion


        public override void Awake()
        {
            /* 데이터 초기화 */

            Popup.StartProduction = gameObject.GetComponentInChildren<FtPopup_InGame_StartProduction>(true);
            // Each lookup passes true so popups that are inactive in the scene are still found; a
            // popup that is not found leaves its field null, and the SetActive calls below then
            // throw.
            Popup.TopUI = gameObject.GetComponentInChildren<FtPopup_InGame_TopBar>(true);
            Popup.Quiz = gameObject.GetComponentInChildren<FtPopup_InGame_Quiz>(true);
            Popup.Help = gameObject.GetComponentInChildren<FtPopup_InGame_Help>(true);
            Popup.Pause = gameObject.GetComponentInChildren<FtPopup_InGame_Pause>(true);
            Popup.Hint = gameObject.GetComponentInChildren<FtPopup_InGame_Hint>(true);

            Popup.BlockPopup.gameObject.SetActive(false);
            Popup.Pause.gameObject.SetActive(false);
            Popup.Hint.gameObject.SetActive(false);
            Popup.Help.gameObject.SetActive(false);
        }

        public override void OnEnable()
        {
            base.OnEnable();
            // Texts are registered and reset on every enable, so the values shown match the stage
            // at that moment.
            setDynamicText();
        }

        public override void OnDisable()
        {
            base.OnDisable();
        }

        private void setDynamicText()
        {
            // Includes inactive children so texts inside closed popups are registered too.
            var texts = gameObject.GetComponentsInChildren<FtDynamicText>(true);

            var manager = FtDynamicTextManager.Instance;
            foreach (var text in texts)
            {
                manager.RegisterText(text);
            }
            // The wave index is zero-based and is shown plus one, so index 0 displays as 1.
            manager.GetDynamicText(eDynamicText.InGameStageLevel).FirstReset(FtScene_InGame.Instance.StageWave.CurrentWaveIndex + 1);
            manager.GetDynamicText(eDynamicText.InGameScore).FirstReset(FtDataCenter.Instance.CurrentStage.Score);
            manager.GetDynamicText(eDynamicText.InGameGold).FirstReset(FtDataCenter.Instance.CurrentStage.Gold);
            // The heart count comes from the first destination; First throws if the stage has no
            // destination.
            manager.GetDynamicText(eDynamicText.InGameHeart).FirstReset(FtScene_InGame.Instance.StageActor.Destination.First().HeartCount);

            // Both kill counters are reset to 0 before SetDynamicValue gives the maximum the
            // wave's attacker death count and the current one the attackers killed so far.
            manager.GetDynamicText(eDynamicText.InGameCurKillMonster).FirstReset(0);
            manager.GetDynamicText(eDynamicText.InGameMaxKillMonster).FirstReset(0);
            manager.GetDynamicText(eDynamicText.InGameMaxKillMonster).SetDynamicValue(FtScene_InGame.Instance.StageWave.WState.WaveAttackerDeathCount, false);
            manager.GetDynamicText(eDynamicText.InGameCurKillMonster).SetDynamicValue(FtScene_InGame.Instance.StageWave.WState.CurDeathAttackerCount, false);
        }



    }
}
