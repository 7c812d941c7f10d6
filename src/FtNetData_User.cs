/*
 * Holds one user's network-side record: sign-up details, overall game data, per-stage info keyed
 * by an int, the last login time and the last cleared stage. VirtualDataInit fills the join and
 * game sections from its arguments in a single call. It leaves StageInfos, LastLoginedTime and
 * LastStageClear untouched.
 */
using System;
using System.Collections.Generic;

namespace Zensator.DreamTower
{
    [Serializable]
    public class FtNetData_User : JNetData
    {
        public NJoinData JoinData = new NJoinData();
        public NGameData GameData = new NGameData();
        public Dictionary<int, JNetData_StageInfo> StageInfos = new Dictionary<int, JNetData_StageInfo>();
        public long LastLoginedTime;
        public int LastStageClear;

        /// <summary>
        /// Overwrites every JoinData field and two GameData fields; ScoreLst keeps whatever entries
        /// it already had.
        /// </summary>
        public void VirtualDataInit(string id, string pw, string school,
            int grade, int myClass, string name, int number,
            int score, int difficulty)
        {
            JoinData.UserId = id;
            JoinData.Password = pw;
            JoinData.School = school;
            JoinData.Grade = grade;
            JoinData.Class = myClass;
            JoinData.Name = name;
            JoinData.Number = number;

            GameData.Score = score;
            GameData.TopDifficulty = difficulty;
        }

        public class NJoinData
        {
            public string UserId = "";
            public string Password = "";

            public string Name = "";
            public string School = "";
            /// <summary>
            /// These defaults stay in place until VirtualDataInit overwrites them; Class and Number
            /// start at -1.
            /// </summary>
            public int Grade = 3;
            public int Class = -1;
            public int Number = -1;
        }

        public class NGameData
        {
            public int Score;
            /// <summary>
            /// Set here only by VirtualDataInit, from its difficulty argument.
            /// </summary>
            public int TopDifficulty;
            // StageIndex, Cleared, Score
            public Dictionary<int, KeyValuePair<int, int>> ScoreLst =
                new Dictionary<int, KeyValuePair<int, int>>();
        }
    }
}
