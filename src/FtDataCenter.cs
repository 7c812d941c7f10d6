/*
 * Holds the run-time state of the stage in play as a scene singleton. Awake publishes the
 * component through the static Instance, and other code reads and writes its public fields
 * directly. StartStage prepares a new stage by setting the indexes and starting gold on the nested
 * NCurrentStageData. AddWrongQuest collects each distinct wrongly answered quest for that stage.
 * Pause, input and timing flags sit beside the stage data as plain fields with no logic of their
 * own here.
 */
using System;
using System.Collections.Generic;
using MoreLinq;
using UnityEngine;

namespace Zensator.DreamTower
{
    public class FtDataCenter : MonoBehaviour
    {
        public static FtDataCenter Instance;
        /// <summary>
        /// Per-stage counters. Reset zeroes every number and empties the wrong-quest list in place,
        /// keeping the same list object.
        /// </summary>
        [Serializable]
        public class NCurrentStageData
        {
            public int StageIndex;
            public int SubStageIndex;
            public int WaveIndex;
            public int Score;
            public int Gold;
            public int MaxCombo;
            public int Combo;
            public int QuestCollectCount;
            public int QuestInCollectCount;
            public List<FtDataInfo_QuestTable> WrongQuestLst = new List<FtDataInfo_QuestTable>();
            public void Reset()
            {
                StageIndex = 0;
                SubStageIndex = 0;
                WaveIndex = 0;
                Score = 0;
                Gold = 0;
                MaxCombo = 0;
                Combo = 0;
                QuestCollectCount = 0;
                QuestInCollectCount = 0;
                WrongQuestLst.Clear();
            }
        }

        public FtPopup_Lobby_StageSelect stageSelect;
        public FtWindow_Lobby lobby;
        public NCurrentStageData CurrentStage = new NCurrentStageData();
        public bool Pause;
        public float StageTime;
        public float StageDeltaTime;
        public bool UserInputAllowed;
        public float SkillIceTime;
        public FtNetData_User NetUser;
        public Dictionary<int, List<JNetData_Ranking>> NetRankings = new Dictionary<int, List<JNetData_Ranking>>();
        


        public void Awake()
        {
            // Each Awake overwrites Instance, so with two of these components the one awakened
            // last is the one others see.
            Instance = this;
        }


        public void StartStage(int stageIndex, int subStageIndex, FtDataInfo_Stage dataInfo)
        {
            // Only the indexes, gold, Pause and input are set here. Score, combo, wave and quest
            // counters keep their earlier values unless Reset runs first.
            Pause = false;
            CurrentStage.StageIndex = stageIndex;
            CurrentStage.SubStageIndex = subStageIndex;
            UserInputAllowed = true;
            CurrentStage.Gold = dataInfo.StartMoney;
        }

        public static void EndStage()
        {
        }

        public void AddWrongQuest(FtDataInfo_QuestTable data)
        {
            // Duplicates are judged by Key. The whole list is scanned, and the return inside the
            // callback ends only that element's callback, so a match anywhere leaves isNewQuest
            // false and data is not added.
            var isNewQuest = true;
            CurrentStage.WrongQuestLst.ForEach((FtDataInfo_QuestTable d) =>
            {
                if(d.Key == data.Key)
                {
                    isNewQuest = false;
                    return;
                }
            });

            if (isNewQuest)
            {
                CurrentStage.WrongQuestLst.Add(data);
            }
        }

    }
}
