/*
 * Row type for quiz quests, read from columns 1 through 15, plus state filled at runtime.
 * DataVerification gathers the four protected Param columns into ProblemItems, drops blank ones,
 * and sets QuestDataValidity only when an answer exists and the remaining choice count suits the
 * quest type. GetEx then reads choices by index from that list, so it returns empty strings until
 * verification has filled it.
 */
using FlexFramework.Excel;
using System;
using System.Collections.Generic;

namespace Zensator.DreamTower
{
    [System.Serializable]
    [TableAttribute(0)]
    public class FtDataInfo_QuestTable : FtDataInfo
    {
        [ColumnAttribute(1)]  
        public int InnerKey;

        [ColumnAttribute(2)]
        public eDataInfoQuestType QuestType;

        [ColumnAttribute(3)]
        public int Grade;

        [ColumnAttribute(4)]
        public int Stage;

        [ColumnAttribute(5)]
        public int SubStage;

        [ColumnAttribute(6)]
        public int RewardGold;

        [ColumnAttribute(7)]
        public int RewardScore;

        [ColumnAttribute(8)]
        public string Description;

        [ColumnAttribute(9)]
        public string Answer;

        [ColumnAttribute(10)]
        protected string Param1;

        [ColumnAttribute(11)]
        protected string Param2;

        [ColumnAttribute(12)]
        protected string Param3;

        [ColumnAttribute(13)]
        protected string Param4;

        [ColumnAttribute(14)]
        public string Explanation;

        [ColumnAttribute(15)]
        public string Hint;
        

        public bool QuestDataValidity = false;
        public List<string> ProblemItems = new List<string>();
        public string SelectAnswer = "";

        public override eDataInfoType DataInfoType => eDataInfoType.QuestTable;

        public void DataVerification()
        {
            // An empty answer fails at once and leaves ProblemItems as it was after any earlier
            // run.
            if (string.IsNullOrEmpty(this.Answer))
            {
                QuestDataValidity = false;
                return;
            }

            ProblemItems.Clear();
            ProblemItems.Add(Param1);
            ProblemItems.Add(Param2);
            ProblemItems.Add(Param3);
            ProblemItems.Add(Param4);
            // Blank Param cells are dropped: for example, Param1=A and Param2=B with Param3 and
            // Param4 empty leave two items.
            ProblemItems.RemoveAll(c => c == null || c == "");

            // A row with no usable choices is logged in red with its type, grade and inner key.
            if (ProblemItems.Contains(null) || ProblemItems.Contains("") || ProblemItems.Count == 0)
            {
                QuestDataValidity = false;
                JLogger.ColorWrite(eLogColor.RED, $"문제있음[{QuestType}]  - [{Grade}학년]-[{InnerKey}]내부키값");
                return;
            }

            // OX quests need exactly two choices and multiple-choice quests exactly four; other
            // quest types pass with any nonzero count.
            if (this.QuestType == eDataInfoQuestType.OX && ProblemItems.Count != 2)
            {
                QuestDataValidity = false;
                JLogger.ColorWrite(eLogColor.RED, $"문제있음[{QuestType}]  - [{Grade}학년]-[{InnerKey}]내부키값");
                return;
            }

            if (this.QuestType == eDataInfoQuestType.MultipleChoice && ProblemItems.Count != 4)
            {
                QuestDataValidity = false;
                JLogger.ColorWrite(eLogColor.RED, $"문제있음[{QuestType}]  - [{Grade}학년]-[{InnerKey}]내부키값");
                return;
            }
            
            QuestDataValidity = true;
        }

        /// <summary>
        /// Indexes past the end return an empty string instead of throwing; for example, index 2
        /// with two OX items gives an empty string.
        /// </summary>
        public string GetEx(int index)
        {
            if (index >= ProblemItems.Count)
            {
                return "";
            }
            return this.ProblemItems[index];
        }

    }//  퀘스트 객관식 ==================
}
