using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using FlexFramework.Excel;

using MoreLinq;
using UnityEngine;

namespace Zensator.DreamTower
{
    [Serializable]
    public class FtDataInfoManager : JDataInfoManager
    {
        public new static FtDataInfoManager Instance => _instance as FtDataInfoManager;
        public static Dictionary<int, FtDataInfo>[] AllDatas => Instance._allDatas;
        protected Dictionary<int, FtDataInfo>[] _allDatas = new Dictionary<int, FtDataInfo>[8];

        protected FtDataInfoManager()
        {
            for (var i = 0; i < 8; ++i)
            {
                _allDatas[i] = new Dictionary<int, FtDataInfo>();
            }
        }

        public override void Clear()
        {
            base.Clear();

            for (var i = 0; i < 8; ++i)
            {
                _allDatas[i] = new Dictionary<int, FtDataInfo>();
            }
        }

        public void CheckDataValidity()
        {
            checkDataValidity(eDataInfoType.StageAttacker);
            checkDataValidity(eDataInfoType.QuestTable);
        }

        private void checkDataValidity(eDataInfoType type)
        {
            var datas = _allDatas[(int)type];
            var delIndexer = new List<int>();
            switch (type)
            {
                case eDataInfoType.Attacker:
                    break;
                case eDataInfoType.Defender:
                    break;
                case eDataInfoType.StageInfo:
                    break;
                case eDataInfoType.StageAttacker:
                    foreach (var data in datas)
                    {
                        var stage_data = (FtDataInfo_StageAttacker)data.Value;
                        if (stage_data.AttackerType == (int)eAttackerType.NORMAL)
                        {
                            delIndexer.Add(data.Key);
                        }
                    }

                    foreach (var delKey in delIndexer)
                    {
                        _allDatas[(int)type].Remove(delKey);
                    }
                    break;
                case eDataInfoType.StageDefender:
                    break;
                case eDataInfoType.Buff:
                    break;
                case eDataInfoType.QuestTable:
                    foreach (var data in datas)
                    {
                        var quest_data = (FtDataInfo_QuestTable)data.Value;
                        quest_data.DataVerification();
                        if (!quest_data.QuestDataValidity)
                        {
                            delIndexer.Add(data.Key);
                        }
                    }

                    foreach (var delKey in delIndexer)
                    {
                        _allDatas[(int)type].Remove(delKey);
                    }
                    break;
            }

        }

        public static void AddDataInfo(eDataInfoType di, FtDataInfo data)
        {
            AllDatas[(int)di].Add(data.Key, data);
        }

        public static FtDataInfo Find(eDataInfoType di, int key)
        {
            return AllDatas[(int)di].GetValue(key);
        }

        public static Dictionary<int, FtDataInfo> GetDataInfos(eDataInfoType di)
        {
            return AllDatas[(int)di];
        }

        public static int GetDataInfoCount(eDataInfoType di)
        {
            return AllDatas[(int)di].Count;
        }

        public static FtDataInfo_Attacker FindAttacker(int key)
        {
            return (FtDataInfo_Attacker)Find(eDataInfoType.Attacker, key);
        }

        public static FtDataInfo_Defender FindDefender(int key)
        {
            return (FtDataInfo_Defender)Find(eDataInfoType.Defender, key);
        }

        public static FtDataInfo_StageDefender FindStageDefender(int defenderGuid)
        {
            return GetDataInfos(eDataInfoType.StageDefender).Values.Cast<FtDataInfo_StageDefender>()
                .FirstOrDefault(di => di.DefenderKey == defenderGuid);
        }

        public static int GetDefenderCount()
        {
            return GetDataInfos(eDataInfoType.Defender).Values.Cast<FtDataInfo_Defender>()
                .Count(di => di.Level == 1);
        }

        public static FtDataInfo_Buff FindBuff(int key)
        {
            return (FtDataInfo_Buff)Find(eDataInfoType.Buff, key);
        }

        public static FtDataInfo_Skill FindSkill(int key)
        {
            return (FtDataInfo_Skill)Find(eDataInfoType.Skill, key);
        }

        public static FtDataInfo_Stage GetStageInfo(int stageIndex, int subStageIndex )
        {
            FtDataInfo_Stage res = null;
            AllDatas[(int)eDataInfoType.StageInfo].ForEach(d =>
            {
                var data = d.Value as FtDataInfo_Stage;
                if (data.StageIndex == stageIndex && data.LevelIndex == subStageIndex)
                {
                    res = data;
                }
            });
            return res;
        }

        public static FtDataInfo_StageAttacker[] CollectStageAttacker(int stageIndex, int subStageIndex)
        {
            return GetDataInfos(eDataInfoType.StageAttacker).Values.OfType<FtDataInfo_StageAttacker>()
                .Where(di => di.StageIndex == stageIndex && di.SubStageIndex == subStageIndex)
                .ToArray();
        }

        public static FtDataInfo_StageDefender[] CollectStageDefender(int stage)
        {
            return GetDataInfos(eDataInfoType.StageDefender).Values.OfType<FtDataInfo_StageDefender>()
                .Where(di => di.Stage == stage)
                .ToArray();
        }

        public static List<FtDataInfo_QuestTable> FindQusetable(int stage)
        {
            var stage_questList = new List<FtDataInfo_QuestTable>();
            foreach (var item in AllDatas[(int) eDataInfoType.QuestTable].Values)
            {
                var data = (FtDataInfo_QuestTable) item;
                if (data.Stage == stage && data.QuestDataValidity)
                {
                    stage_questList.Add(data);
                }
            }

            return stage_questList;
        }

        public static List<FtDataInfo_QuestTable> FindQusetable(int stage, int subStage)
        {
            var stage_questList = new List<FtDataInfo_QuestTable>();
            foreach (var item in AllDatas[(int) eDataInfoType.QuestTable].Values)
            {
                var data = (FtDataInfo_QuestTable) item;
                if (data.Stage == stage && data.SubStage == subStage && data.QuestDataValidity)
                {
                    stage_questList.Add(data);
                }
            }

            return stage_questList;
        }

        public static void LoadAll(TextAsset jsonText)
        {
            var immidiateLoadBinary = 1;
            FtLogger.ColorWrite(eLoggerColor.RED_GameDebug, "jsonText Length:" + jsonText.bytes.Length);
#if UNITY_EDITOR
            immidiateLoadBinary = 0;
#endif
            if (_instance == null)
                _instance = new FtDataInfoManager();
            _instance.Clear();


            if (immidiateLoadBinary != 0)
                _instance?.ReadAllBinaryDataInfos(jsonText.bytes);
            else
                _instance?.ReadAllJsonText(jsonText.text);
        }

        public override void ImportExcelDatas(WorkBook workBook)
        {
            LoadExcelSheet<FtDataInfo_Stage>(workBook, "StageInfo").ForEach(c => {
                _allDatas[(int)eDataInfoType.StageInfo].TryAdd(c.Key, c);
            });
            LoadExcelSheet<FtDataInfo_Defender>(workBook, "Defender").ForEach(c => {
                _allDatas[(int)eDataInfoType.Defender].TryAdd(c.Key, c);
            });
            LoadExcelSheet<FtDataInfo_Attacker>(workBook, "Attacker").ForEach(c => {
                _allDatas[(int)eDataInfoType.Attacker].TryAdd(c.Key, c);
            });
            LoadExcelSheet<FtDataInfo_Skill>(workBook, "Skill").ForEach(c => {
                _allDatas[(int)eDataInfoType.Skill].TryAdd(c.Key, c);
            });
            LoadExcelSheet<FtDataInfo_Buff>(workBook, "Buff").ForEach(c => {
                _allDatas[(int)eDataInfoType.Buff].TryAdd(c.Key, c);
            });
            LoadExcelSheet<FtDataInfo_StageDefender>(workBook, "StageUseDefender").ForEach(c => {
                _allDatas[(int)eDataInfoType.StageDefender].TryAdd(c.Key, c);
            });
            loadWaveData(workBook);
            loadQuestData(workBook);
        }

        private void loadWaveData(WorkBook workBook)
        {
            var monsterLst = new List<FtDataInfo_StageAttacker>();
            LoadExcelSheet<FtDataInfo_StageAttacker>(workBook, "StageWaveData_0").ForEach(c => {
                monsterLst.Add(c);
            });
            LoadExcelSheet<FtDataInfo_StageAttacker>(workBook, "StageWaveData_1").ForEach(c => {
                monsterLst.Add(c);
            });
            LoadExcelSheet<FtDataInfo_StageAttacker>(workBook, "StageWaveData_2").ForEach(c => {
                monsterLst.Add(c);
            });
            LoadExcelSheet<FtDataInfo_StageAttacker>(workBook, "StageWaveData_3").ForEach(c => {
                monsterLst.Add(c);
            });
            LoadExcelSheet<FtDataInfo_StageAttacker>(workBook, "StageWaveData_4").ForEach(c => {
                monsterLst.Add(c);
            });
            LoadExcelSheet<FtDataInfo_StageAttacker>(workBook, "StageWaveData_5").ForEach(c => {
                monsterLst.Add(c);
            });
            var count = 0;
            foreach (var data in monsterLst)
            {
                data.Key = count;
                count++;
                _allDatas[(int)eDataInfoType.StageAttacker].TryAdd(data.Key, data);
            }
        }

        private void loadQuestData(WorkBook workBook)
        {
            var questLst = new List<FtDataInfo_QuestTable>();
            LoadExcelSheet<FtDataInfo_QuestTable>(workBook, "QuestTable_0").ForEach(c => {
                questLst.Add(c);
            });
            LoadExcelSheet<FtDataInfo_QuestTable>(workBook, "QuestTable_1").ForEach(c => {
                questLst.Add(c);
            });
            LoadExcelSheet<FtDataInfo_QuestTable>(workBook, "QuestTable_2").ForEach(c => {
                questLst.Add(c);
            });
            LoadExcelSheet<FtDataInfo_QuestTable>(workBook, "QuestTable_3").ForEach(c => {
                questLst.Add(c);
            });
            LoadExcelSheet<FtDataInfo_QuestTable>(workBook, "QuestTable_4").ForEach(c => {
                questLst.Add(c);
            });
            LoadExcelSheet<FtDataInfo_QuestTable>(workBook, "QuestTable_5").ForEach(c => {
                questLst.Add(c);
            });
            foreach (var data in questLst)
            {
                data.Key = data.InnerKey;
                _allDatas[(int)eDataInfoType.QuestTable].TryAdd(data.Key, data);
            }
        }


        public override void OnLoad()
        {
            foreach (var datas in _allDatas)
            {
                foreach (var data in datas.Values)
                {
                    data.OnDeserialized();
                }
            }
        }

        public override void CloneDataInfos(JDataInfoManager src)
        {
            _allDatas = ((FtDataInfoManager)src)._allDatas;
        }
    }
}
