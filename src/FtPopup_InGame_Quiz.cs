/*
 * Runs the in-stage quiz popup. Awake caches the designed layout. StartFirstAnimation loads the
 * stage's questions, picks the first one and slides the board in. SetQuestUI fills the answer
 * buttons, and OpenQuestButton reveals them. OnClick_Answer grades the chosen button through
 * nextQuest, which updates the shared FtDataCenter stage counters and at once draws the next
 * question into Data.CurrentQeustData. CloseQuestButton then hides the old buttons and reopens
 * them for that new question. QuestBlocker and Production.QuestStartComplete track whether the
 * buttons are open and idle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Linq;
using System;


namespace Zensator.DreamTower
{
    using Zensator.DreamTower;

    /// <summary>
    /// 스테이지 화면의 퀴즈, 점수, 골드를 표시
    /// </summary>
    public class FtPopup_InGame_Quiz : JWindow_base
    {
        /// <summary>
        /// Question state for one stage. QuestLst is the pool loaded for the stage, PrevQuestLst is
        /// the history randomQuestSet checks to avoid repeats, and CurrentQeustData is the question
        /// the buttons show.
        /// </summary>
        [Serializable]
        public class NData
        {
            public FtDataInfo_QuestTable CurrentQeustData;
            public List<FtDataInfo_QuestTable> QuestLst = new List<FtDataInfo_QuestTable>();
            public List<FtDataInfo_QuestTable> WrongQuestLst = new List<FtDataInfo_QuestTable>();
            public List<FtDataInfo_QuestTable> PrevQuestLst = new List<FtDataInfo_QuestTable>();

            public string QuestStringData;
            /// <summary>
            /// True only after randomQuestSet has picked a question; nextQuest refuses to grade
            /// while it is false.
            /// </summary>
            public bool QuestSettingComplete;
            public string[] QuestAnswerStringData = new string[4]; //퀘스트 정보를 담을 배열
        }

        /// <summary>
        /// Scene references for the popup. Awake indexes Pick4_Answer up to 4 entries and OX_Answer
        /// up to 2, following the Production arrays, so each array needs at least that many
        /// buttons.
        /// </summary>
        [Serializable]
        public class NIcon
        {
            public RectTransform Background;
            public CanvasGroup BgCanvasgroup;
            public Text Quiz_Description;
            public FtButton_QuizUI[] Pick4_Answer = new FtButton_QuizUI[4];//해당 버튼에 퀘스트의 답안지 정보를 전달
            public FtButton_QuizUI[] OX_Answer = new FtButton_QuizUI[2];
            /// <summary>
            /// Turned on by OnClick_Answer and off by OpenQuestButton once every button has
            /// finished opening, so it stays up from a click until the next set of buttons is idle.
            /// </summary>
            public GameObject QuestBlocker;
        }

        [Serializable]
        public class NProduction
        {
            //애니메이션 수행전에 퀘스트 버튼이 제자리에 있도록 원래 위치값을 저장하는 변수
            public Vector2 OriAnchorPos_Background;
            /// <summary>
            /// Filled in Awake; the lengths 4 and 2 decide how many buttons Awake reads.
            /// </summary>
            public Vector2[] OriAnchorPos_Pick4Button = new Vector2[4];
            public Vector2[] OriAnchorPos_OXButton = new Vector2[2];

            /// <summary>
            /// Both sizes are read from element 0 of each button set only.
            /// </summary>
            public Vector2 OriSize_OXButton;
            public Vector2 OriSize_Pick4Button;

            //퀴즈 배경이 하늘에서 내려오는 시작위치
            public Vector2 StartPos_Background = new Vector2(0, -200);

            //퀴즈배경과 퀴즈버튼 애니메이션 관련 변수
            public Ease Cureve_BackgroundMove = Ease.OutBack;
            public Ease Cureve_ButtonMove = Ease.OutBack;
            public float BackgroundMoveTime = 0.5f;
            public float ButtonSizeMoveTime;

            /// <summary>
            /// True only while the answer buttons are fully open and idle; StartFirstAnimation,
            /// OnClick_Answer and the waiting loop in OpenQuestButton clear it.
            /// </summary>
            public bool QuestStartComplete;



        }
        [Serializable]
        public class NCombo
        {
            public RectTransform ComboEffect;
            /// <summary>
            /// One pair per digit count: index 0 for combos below 10, 1 for 10 to 99, 2 for 100 and
            /// up. Key is the Text on a child of ComboEffect, and Value is the Text on that child's
            /// first child.
            /// </summary>
            public KeyValuePair<Text, Text>[] ComboTexts = new KeyValuePair<Text, Text>[3];

            /// <summary>
            /// Reads the first three children of ComboEffect in order, so each must carry a Text
            /// and have a child with a Text. The effect starts hidden.
            /// </summary>
            public void InitializeComboEffect()
            {
                for(int i = 0; i < 3; i++)
                {
                    var outer_text = ComboEffect.gameObject.transform.GetChild(i);
                    var main_text = outer_text.GetChild(0);

                    ComboTexts[i] = new KeyValuePair<Text, Text>(
                        outer_text.gameObject.GetComponent<Text>(), 
                        main_text.gameObject.GetComponent<Text>()
                        );

                }

                ComboEffect.gameObject.SetActive(false);
            }

            /// <summary>
            /// Shows only the pair that matches the digit count and hides the other two. Combo 7
            /// gives 7/10 = 0, so pair 0 is used. Combo 42 gives 42/10 = 4 and 42/100 = 0, so pair
            /// 1 is used. Combo 150 gives 150/100 = 1, so pair 2 is used. Zero and negative values
            /// below -9 fall into the first branch.
            /// </summary>
            public void SetUpComboText(int combo)
            {
                string ComboText = combo.ToString();
                if(combo / 10 == 0)
                {
                    ComboTexts[0].Key.text = ComboText;
                    ComboTexts[0].Value.text = ComboText;
                    ComboTexts[0].Key.gameObject.SetActive(true);
                    ComboTexts[0].Value.gameObject.SetActive(true);
                    ComboTexts[1].Key.gameObject.SetActive(false);
                    ComboTexts[1].Value.gameObject.SetActive(false);
                    ComboTexts[2].Key.gameObject.SetActive(false);
                    ComboTexts[2].Value.gameObject.SetActive(false);
                }
                else if(combo / 10 > 0 && combo / 100 == 0)
                {
                    ComboTexts[1].Key.text = ComboText;
                    ComboTexts[1].Value.text = ComboText;
                    ComboTexts[1].Key.gameObject.SetActive(true);
                    ComboTexts[1].Value.gameObject.SetActive(true);
                    ComboTexts[0].Key.gameObject.SetActive(false);
                    ComboTexts[0].Value.gameObject.SetActive(false);
                    ComboTexts[2].Key.gameObject.SetActive(false);
                    ComboTexts[2].Value.gameObject.SetActive(false);

                }
                else if(combo / 100 > 0)
                {
                    ComboTexts[2].Key.text = ComboText;
                    ComboTexts[2].Value.text = ComboText;
                    ComboTexts[2].Key.gameObject.SetActive(true);
                    ComboTexts[2].Value.gameObject.SetActive(true);
                    ComboTexts[0].Key.gameObject.SetActive(false);
                    ComboTexts[0].Value.gameObject.SetActive(false);
                    ComboTexts[1].Key.gameObject.SetActive(false);
                    ComboTexts[1].Value.gameObject.SetActive(false);
                }

            }

        }

        public NData Data = new NData();
        public NIcon Icon = new NIcon();
        public NCombo Combo = new NCombo();
        public NProduction Production = new NProduction();

        /// <summary>
        /// Looked up from the window manager singleton on every access, not cached.
        /// </summary>
        public FtWindow_InGame InGame
        {
            get { return JSingleton<FtWindowManager>.Instance.InGame; }
        }

        public bool QuestStartComplete { get { return Production.QuestStartComplete; } }

        /// <summary>
        /// Caches the combo texts and the layout before anything moves. StartFirstAnimation later
        /// tweens the background back to OriAnchorPos_Background, so this must run while the
        /// background still sits at its layout position.
        /// </summary>
        public override void Awake()
        {
            Combo.InitializeComboEffect();

            //초기화
            Production.QuestStartComplete = false;

            //UI 버튼들의 크기와 위치값을 저장
            Production.OriAnchorPos_Background = Icon.Background.anchoredPosition;

            // The bound comes from the Production array, not from Icon.Pick4_Answer.
            for (int i = 0; i < Production.OriAnchorPos_Pick4Button.Length; i++)
            {
                Production.OriAnchorPos_Pick4Button[i] = Icon.Pick4_Answer[i].GetRectTransform().anchoredPosition;
            }
            for (int i = 0; i < Production.OriAnchorPos_OXButton.Length; i++)
            {
                Production.OriAnchorPos_OXButton[i] = Icon.OX_Answer[i].GetRectTransform().anchoredPosition;
            }

            Production.OriSize_OXButton = Icon.OX_Answer[0].GetRectTransform().sizeDelta;
            Production.OriSize_Pick4Button = Icon.Pick4_Answer[0].GetRectTransform().sizeDelta;

            // Starts lowered so the first set of buttons can be clicked once opened.
            Icon.QuestBlocker.SetActive(false);
        }

        /// <summary>
        /// 퀴즈를 다시 시작할 때 사용 (메모리는 계속 사용중이므로 그것을 리셋해주기위한 함수)
        /// </summary>
        public void SetUpFirstStart()
        {
            // Parks the board at its start position and blanks the text. Unlike
            // StartFirstAnimation, it leaves the question data and buttons untouched.
            Production.QuestStartComplete = false;
            Icon.Background.anchoredPosition = Production.StartPos_Background;
            Icon.Quiz_Description.text = "";
        }

        /// <summary>
        /// Starts a quiz round. It hides every answer button, reloads the pool and picks the first
        /// question. It then slides the background from StartPos_Background to its cached position
        /// over BackgroundMoveTime. The buttons are filled and opened only in the tween's
        /// completion callback.
        /// </summary>
        public void StartFirstAnimation()
        {
            Production.QuestStartComplete = false;

            foreach (var item in Icon.OX_Answer)
            {
                item.gameObject.SetActive(false);
            }

            foreach (var item in Icon.Pick4_Answer)
            {
                item.gameObject.SetActive(false);
            }

            firstInitQuestData();


            //애니메이션 수행전에 배경판을 정해진 시작위치로 이동.
            Icon.Background.anchoredPosition = Production.StartPos_Background;

            // Clicks on the board are ignored while it slides in; the completion callback restores
            // them.
            Icon.BgCanvasgroup.blocksRaycasts = false;

            Icon.Background.DOAnchorPos(Production.OriAnchorPos_Background, Production.BackgroundMoveTime)
                .SetEase(Production.Cureve_BackgroundMove)
                .OnComplete(
                () =>
                {

                    Icon.BgCanvasgroup.blocksRaycasts = true;
                    // SetQuestUI runs before the coroutine starts, so the description begins
                    // typing while the buttons open.
                    StartCoroutine(OpenQuestButton(SetQuestUI()));

                });
        }

        /// <summary>
        /// Resets selection state and loads questions for the current stage index. The list
        /// returned by FindQusetable replaces QuestLst, so the Clear before it only empties the
        /// previous list object. With an empty pool, randomQuestSet returns null and
        /// CurrentQeustData stays null.
        /// </summary>
        private void firstInitQuestData()
        {
            Data.QuestSettingComplete = false;
            Data.QuestLst.Clear();
            Data.WrongQuestLst.Clear();
            Data.PrevQuestLst.Clear();
            Data.CurrentQeustData = null;
            Data.QuestLst = FtDataInfoManager.FindQusetable(FtDataCenter.Instance.CurrentStage.StageIndex);

            if (Data.QuestLst.Count == 0)
            {
                // Only logs; the method continues with an empty pool.
                FtLogger.ColorWrite(eLoggerColor.RED_GameDebug, "문제 데이터가 없음!");
            }

            Icon.Quiz_Description.text = "";

            randomQuestSet(); //첫번째 퀘스트를 선택한다.
        }

        /// <summary>
        /// Draws random indexes until it finds a question whose Key is not in PrevQuestLst. It sets
        /// that question as CurrentQeustData and appends it to the history. After 1000 failed draws
        /// it returns null, leaving CurrentQeustData null and QuestSettingComplete false.
        /// </summary>
        private FtDataInfo_QuestTable randomQuestSet()
        {
            if (Data.QuestLst.Count == 0)
            {
                return null;
            }

            Data.QuestSettingComplete = false;

            int limiter = 0;

            do
            {
                bool duplication;
                // Once every question has been shown, the history is cut down to only the last
                // question shown. The pool can then repeat, but never the same question twice in a
                // row, except for a pool of 1, whose history is emptied.
                if (Data.QuestLst.Count == Data.PrevQuestLst.Count)
                {
                    var lastData = Data.PrevQuestLst[Data.PrevQuestLst.Count - 1];
                    // A pool of 3 with history [A, B, C] becomes [C], so the next draw lands on A
                    // or B. A pool of 1 with history [A] becomes empty, so A is allowed again.
                    Data.PrevQuestLst.RemoveAll(d => d.Key != lastData.Key || 1 == Data.QuestLst.Count);
                    Data.PrevQuestLst.TrimExcess();
                }

                ++limiter;

                int randResult = JUtil.RandomRange(0, Data.QuestLst.Count);

                var current_Question = Data.QuestLst[randResult];
                // Cleared on every attempt, so a run that never finds a question ends with null
                // rather than the previous question.
                Data.CurrentQeustData = null;


                // A null entry in the pool just uses up one of the 1000 attempts.
                if (current_Question != null)
                {
                    duplication = false;
                    // Repeats are judged by Key, not by object reference.
                    Data.PrevQuestLst.ForEach(d =>
                    {
                        if (d.Key == current_Question.Key)
                        {
                            duplication = true;
                        }
                    });

                    if (duplication == false)
                    {
                        Data.CurrentQeustData = current_Question;
                        Data.PrevQuestLst.Add(current_Question);
                        Data.QuestSettingComplete = true;
                        limiter = 1000;
                        break;
                    }

                }

            } while (limiter < 1000);


            return Data.CurrentQeustData;

        }

        /// <summary>
        /// Grades the button at index by comparing its option text from GetEx(index) with Answer as
        /// plain strings. It updates the stage's combo, counters, gold and score, then draws the
        /// next question. It returns false without touching anything when no question is set.
        /// </summary>
        public bool nextQuest(int index)
        {
            bool IsCorrect = false;

            var origin_quest = Data.CurrentQeustData;

            if (Data.QuestSettingComplete == false || origin_quest == null)
            {
                return false;
            }

            string correct_answer_data = origin_quest.Answer;
            string current_answer_data = origin_quest.GetEx(index);

            var data_center = FtDataCenter.Instance;


            if (correct_answer_data == current_answer_data)
            {
                JSoundManager.Instance.PlayEffectSync("InGame_QuestCollect", 1.0f);
                data_center.CurrentStage.Combo++;
                data_center.CurrentStage.QuestCollectCount++;
                // Uses <=, so MaxCombo is also rewritten when it equals the new combo; the value
                // stays the same.
                if (data_center.CurrentStage.MaxCombo <= data_center.CurrentStage.Combo)
                {
                    data_center.CurrentStage.MaxCombo = data_center.CurrentStage.Combo;
                }
                data_center.CurrentStage.Gold += origin_quest.RewardGold;
                data_center.CurrentStage.Score += origin_quest.RewardScore;

                // Pushes the new totals to the on-screen counters and makes the score and gold
                // areas of the top bar glow.
                FtDynamicTextManager.Instance.GetDynamicText(eDynamicText.InGameScore).SetDynamicValue(FtDataCenter.Instance.CurrentStage.Score);
                FtDynamicTextManager.Instance.GetDynamicText(eDynamicText.InGameGold).SetDynamicValue(FtDataCenter.Instance.CurrentStage.Gold);

                JSingleton<FtWindowManager>.Instance.InGame.Popup.TopUI.SetGlowNotice(FtPopup_InGame_TopBar.eGlowType.Score);
                JSingleton<FtWindowManager>.Instance.InGame.Popup.TopUI.SetGlowNotice(FtPopup_InGame_TopBar.eGlowType.Gold);

                IsCorrect = true;
            }
            else
            {
                JSoundManager.Instance.PlayEffectSync("InGame_QuestWrong", 1.0f);
                data_center.CurrentStage.Combo = 0;
                data_center.CurrentStage.QuestInCollectCount++;
                // Writes the player's choice onto the question object itself before handing it to
                // AddWrongQuest, so the object keeps what was picked.
                Data.CurrentQeustData.SelectAnswer = current_answer_data;
                data_center.AddWrongQuest(Data.CurrentQeustData);
                
                FtLogger.ColorWrite(eLoggerColor.RED_GameDebug, "오답");
                IsCorrect = false;
            }

            // From here CurrentQeustData is already the next question, so later readers such as
            // SetQuestUI and OnClick_Hint see the new one.
            randomQuestSet();

            return IsCorrect;
        }

        /// <summary>
        /// Fills the buttons for the current question and returns them in display order. A question
        /// type that is neither OX nor MultipleChoice returns an empty list, and OpenQuestButton then
        /// exits without lifting QuestBlocker.
        /// </summary>
        public List<FtButton_QuizUI> SetQuestUI()
        {
            List<FtButton_QuizUI> resultLst = new List<FtButton_QuizUI>();

            //퀘스트를 DB에서 받아온후 퀘스트가 보이지 않도록 하는 코드
            Icon.Quiz_Description.text = "";
            // Alpha is forced to 1 so the text shows even after a fade. DOText then types the
            // description in over one second.
            var prev_color = Icon.Quiz_Description.color;
            Icon.Quiz_Description.color = new Color(prev_color.r, prev_color.g, prev_color.b, 1);
            Icon.Quiz_Description.DOText(Data.CurrentQeustData.Description, 1);

            if (Data.CurrentQeustData.QuestType == eDataInfoQuestType.OX)
            {
                // Button i shows GetEx(i), the same index that nextQuest grades when that button
                // is clicked.
                for (int i = 0; i < Icon.OX_Answer.Length; i++)
                {
                    var current_quiz = Icon.OX_Answer[i];

                    string quiz_str = Data.CurrentQeustData.GetEx(i);

                    current_quiz.Initialize(FtButton_QuizUI.eButtonType.OX, quiz_str);

                    resultLst.Add(current_quiz);
                }
            }
            else if (Data.CurrentQeustData.QuestType == eDataInfoQuestType.MultipleChoice)
            {
                for (int i = 0; i < Icon.Pick4_Answer.Length; i++)
                {
                    var current_quiz = Icon.Pick4_Answer[i];

                    string quiz_str = Data.CurrentQeustData.GetEx(i);

                    current_quiz.Initialize(FtButton_QuizUI.eButtonType.Pick4, quiz_str);

                    resultLst.Add(current_quiz);
                }
            }




            return resultLst;
        }

        /// <summary>
        /// 퀘스트 버튼을 클릭했을때 수행할 함수
        /// </summary>
        /// <param name="index"> 버튼에 대응하는 인덱스 값</param>
        public void OnClick_Answer(int index)
        {
            //-----------------------------------------
            //키입력으로 넘어가는 문제 제거.
            if(Input.GetKey(KeyCode.Space) || Input.GetKey(KeyCode.Return))
            {
                return;
            }
            //-----------------------------------------

            Icon.QuestBlocker.SetActive(true);

            // Raising the blocker and clearing the flag keep a second answer from being taken
            // until OpenQuestButton finishes with the next set.
            Production.QuestStartComplete = false;

            FtButton_QuizUI click_quiz_button = null;

            // The button set is chosen from the question that was answered. nextQuest below
            // replaces CurrentQeustData, so this lookup must come first.
            var current_quest_type = Data.CurrentQeustData.QuestType;

            List<FtButton_QuizUI> target_button_lst = new List<FtButton_QuizUI>();

            if (current_quest_type == eDataInfoQuestType.OX)
            {
                click_quiz_button = Icon.OX_Answer[index];
                target_button_lst = Icon.OX_Answer.ToList();
            }
            else if (current_quest_type == eDataInfoQuestType.MultipleChoice)
            {
                click_quiz_button = Icon.Pick4_Answer[index];
                target_button_lst = Icon.Pick4_Answer.ToList();
            }

            var result = nextQuest(index);

            if(result == true)
            {
                // Shown only for a correct answer. The effect shakes 10 units sideways for 0.7
                // seconds and then hides itself.
                Combo.ComboEffect.gameObject.SetActive(true);
                Combo.SetUpComboText(FtDataCenter.Instance.CurrentStage.Combo);
                Combo.ComboEffect.DOPunchAnchorPos(new Vector2(10, 0), 0.7f, 10, 1.0f)
                    .OnComplete(() =>
                    {
                        Combo.ComboEffect.gameObject.SetActive(false);
                    });
            }

            // MarkerOn receives the whole button set along with the result, not just the clicked
            // button.
            click_quiz_button.MarkerOn(result, target_button_lst);// 테두리 이펙트가 들어있는 함수.
        }

        public void OnClick_Hint()
        {
            // Pauses the game before the hint popup shows the current question's Hint.
            var in_game = InGame;
            in_game.OnGamePause();
            FtPopup_InGame_Hint popup = in_game.Popup.Hint;

            popup.gameObject.SetActive(true);

            popup.Initialize(Data.CurrentQeustData.Hint);
        }

        /// <summary>
        /// 버튼( 퀘스트 버튼 )을 애니메이션에 맞춰 트윈을 수행하고, 퀘스트 종료를 알려주는 코루틴
        /// 일정 딜레이후에 트윈을 수행하게 만들었음.
        /// </summary>
        /// <returns></returns>
        public IEnumerator OpenQuestButton(List<FtButton_QuizUI> lst)
        {
            if (lst == null || lst.Count == 0)
            {
                yield break;
            }

            // Delays grow by 0.1 seconds per button, so four buttons open at 0.1, 0.2, 0.3 and 0.4
            // seconds.
            int delayIndex = 1;
            foreach (var item in lst)
            {
                item.gameObject.SetActive(true);
                item.OpenButton(0.1f * delayIndex);
                ++delayIndex;
            }


            bool check = true;

            while (check)
            {
                // Polls once per frame and finishes only when no button reports
                // IsAnimationPlaying. At that point it marks the quiz ready and lowers the
                // blocker.
                if (lst.FindAll(d => d.Production.IsAnimationPlaying == false).Count == lst.Count)
                {                    
                    Production.QuestStartComplete = true;
                    Icon.QuestBlocker.SetActive(false);
                    yield break;
                }
                else
                {
                    Production.QuestStartComplete = false;
                    yield return null;
                }
            }

            yield return null;
        }

        /// <summary>
        /// Closes the given buttons with the same 0.1-second stagger and waits each frame until
        /// none is animating. It then hides them and opens the buttons filled for CurrentQeustData.
        /// </summary>
        public IEnumerator CloseQuestButton(List<FtButton_QuizUI> lst)
        {
            if (lst == null || lst.Count == 0)
            {
                yield break;
            }

            int delayIndex = 1;
            foreach (var item in lst)
            {
                // Activated first so the closing animation can play even on a button that was
                // hidden.
                item.gameObject.SetActive(true);
                item.CloseButton(0.1f * delayIndex);
                ++delayIndex;
            }

            bool isClosing = true;

            while (isClosing)
            {
                var tempLst = lst.FindAll(d => d.Production.IsAnimationPlaying == false);

                if (tempLst.Count == lst.Count)
                {
                    isClosing = false;
                    foreach (var item in tempLst)
                    {
                        item.gameObject.SetActive(false);
                    }
                }
                else
                {
                    isClosing = true;
                    yield return null;
                }
            }

            // The next question may be of the other type, so the set opened here can differ from
            // the set just closed.
            StartCoroutine(OpenQuestButton(SetQuestUI()));
            yield break;

        }


    }
}
