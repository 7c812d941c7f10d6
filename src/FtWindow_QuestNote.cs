/*
 * Review window that pages through the current stage's wrong questions. Awake prepares every
 * answer slot, and OnEnable fades the shared panel back out from the result window's fade-in, then
 * loads the first question. initUI fills in the question, explanation and counter, then shows
 * either the two OX slots or the four pick slots. Each shown slot gets its option, the correct
 * answer and the player's answer. The back and next buttons wrap around the list, and the return
 * button closes the window behind a fade.
 */
namespace Zensator.DreamTower
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;
    using DG.Tweening;

    public class FtWindow_QuestNote : JWindow_base
    {
        [Serializable]
        public class NMapping
        {
            public Text Tx_Quest;
            public Text Tx_Soulution;
            public Text Tx_QuestNumber;


            /// <summary>
            /// Pick slot i shows option GetEx(i), so all four slots need to be assigned.
            /// </summary>
            public FtItem_QuestNoteAnswer[] PickAnswer = new FtItem_QuestNoteAnswer[4];
            /// <summary>
            /// OX slot 0 takes the first option and slot 1 the second.
            /// </summary>
            public FtItem_QuestNoteAnswer[] OXAnswer = new FtItem_QuestNoteAnswer[2];



        }
        public NMapping Mapping = new NMapping();

        [Serializable]
        public class NData
        {
            public int CurrentQuestIndex;
            public List<FtDataInfo_QuestTable> QuestLst = new List<FtDataInfo_QuestTable>();
        }
        public NData Data = new NData();



        //==========================================================
        //==========================================================
        public override void Awake()
        {
            // Each slot finds its children and hides itself, so it is ready before initUI runs
            // InitAnswer on it.
            foreach (FtItem_QuestNoteAnswer item in Mapping.PickAnswer)
                item.Initialize();
            foreach (FtItem_QuestNoteAnswer item in Mapping.OXAnswer)
                item.Initialize();
        }
        public override void OnEnable()
        {
            base.OnEnable();

            var fadePannel = JSingleton<FtWindowManager>.Instance.FadeInOutPannel;
            fadePannel.DOFade(0, 2).SetEase(Ease.OutCubic).OnComplete(() =>
            {
                // Raycasting is turned off only after the 2 s fade ends, so input stays blocked
                // until then.
                fadePannel.raycastTarget = false;
            });

            this.initNote();
        }
        //==========================================================
        public void initNote()
        {
            Data.QuestLst = null;
            Data.QuestLst = FtDataCenter.Instance.CurrentStage.WrongQuestLst;
            Data.CurrentQuestIndex = 0;

            // Index 0 needs at least one wrong question; the result window opens this note only
            // when the list is not empty.
            this.initUI(Data.QuestLst[Data.CurrentQuestIndex]);
        }
        //==========================================================
        public void initUI(FtDataInfo_QuestTable data)
        {
            // The counter is one-based, e.g. index 0 of 5 questions shows "1/5".
            Mapping.Tx_QuestNumber.text = string.Format("{0}/{1}", Data.CurrentQuestIndex + 1, Data.QuestLst.Count);
            Mapping.Tx_Quest.text = data.Description;
            Mapping.Tx_Soulution.text = data.Explanation;

            var type = data.QuestType;
            // For other question types, the slots keep whatever visibility they had before.
            if(type == eDataInfoQuestType.OX)
            {
                foreach (FtItem_QuestNoteAnswer target in Mapping.PickAnswer)
                    target.gameObject.SetActive(false);
                foreach (FtItem_QuestNoteAnswer target in Mapping.OXAnswer)
                    target.gameObject.SetActive(true);

                Mapping.OXAnswer[0].InitAnswer(type, data.GetEx(0), data.Answer, data.SelectAnswer); // O
                Mapping.OXAnswer[1].InitAnswer(type, data.GetEx(1), data.Answer, data.SelectAnswer);  // X

            }
            else if(type == eDataInfoQuestType.MultipleChoice)
            {
                foreach (FtItem_QuestNoteAnswer target in Mapping.OXAnswer)
                    target.gameObject.SetActive(false);
                foreach (FtItem_QuestNoteAnswer target in Mapping.PickAnswer)
                    target.gameObject.SetActive(true);

                Mapping.PickAnswer[0].InitAnswer(type, data.GetEx(0), data.Answer, data.SelectAnswer);
                Mapping.PickAnswer[1].InitAnswer(type, data.GetEx(1), data.Answer, data.SelectAnswer);
                Mapping.PickAnswer[2].InitAnswer(type, data.GetEx(2), data.Answer, data.SelectAnswer);
                Mapping.PickAnswer[3].InitAnswer(type, data.GetEx(3), data.Answer, data.SelectAnswer);
            }
        }
        //==========================================================
        public void OnClick_BackGameResult()
        {
            var fadePannel = JSingleton<FtWindowManager>.Instance.FadeInOutPannel;
            // The panel fades to opaque over 1 s and the window closes on completion. The second
            // tween, delayed 1.5 s, then fades it clear over 1 s, leaving about 0.5 s fully opaque
            // in between.
            fadePannel.DOFade(1, 1).SetEase(Ease.OutCubic).OnComplete(() =>
            {
                JSingleton<FtWindowManager>.Instance.CloseUI(eWindowType.QuestNote);
            }); 
            fadePannel.DOFade(0, 1).SetDelay(1.5f).SetEase(Ease.OutCubic);
        }
        //==========================================================
        public void OnClick_BackQuest()
        {
            // Going back from the first question wraps to the last, e.g. with 3 questions index 0
            // becomes 2.
            Data.CurrentQuestIndex -= 1;
            if (Data.CurrentQuestIndex < 0)
                Data.CurrentQuestIndex = Data.QuestLst.Count - 1;
            Mapping.Tx_QuestNumber.text = string.Format("{0}/{1}", Data.CurrentQuestIndex + 1, Data.QuestLst.Count);

            this.initUI(Data.QuestLst[Data.CurrentQuestIndex]);
        }
        //==========================================================
        public void OnClick_NextQuest()
        {
            JSoundManager.Instance.PlayEffectSync("QusetNote_Next");
            Data.CurrentQuestIndex += 1;
            // Going forward from the last question wraps to the first, e.g. with 3 questions index
            // 2 becomes 0.
            if (Data.CurrentQuestIndex > Data.QuestLst.Count-1)
                Data.CurrentQuestIndex = 0;

            Mapping.Tx_QuestNumber.text = string.Format("{0}/{1}", Data.CurrentQuestIndex + 1, Data.QuestLst.Count);

            this.initUI(Data.QuestLst[Data.CurrentQuestIndex]);
        }
    }
}
