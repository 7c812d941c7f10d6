/*
 * Loads the game's Excel workbook through FtDataInfoManager and checks the tables it yields. The
 * tests check that cross-table keys resolve, that question validation keeps and drops rows as
 * expected, and that CheckDataValidity removes rejected wave rows. They also check that lookups
 * give rows or null, and that loading the same sheets as JSON text gives identical tables. The
 * manager keeps its tables in static state that tests change in place, so the assembly attribute
 * turns off parallel runs and most tests start from LoadWorkbook, which resets the engine first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FlexFramework.Excel;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;
using Zensator.DreamTower;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DreamTower.Tests
{
    public class DataTests
    {
        /// <summary>
        /// Read from disk on every use, so each load starts from the unchanged workbook found under
        /// the test run's base directory.
        /// </summary>
        static byte[] Workbook => File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, FtConstValue.ExcelPath));

        /// <summary>
        /// Reset, load, then validate: CheckDataValidity runs last so the tests see the tables
        /// after the rows it rejects are gone, as the later tests show it doing.
        /// </summary>
        static void LoadWorkbook()
        {
            Engine.Reset();
            FtDataInfoManager.LoadAll(new TextAsset(Workbook));
            FtDataInfoManager.Instance.CheckDataValidity();
        }

        /// <summary>
        /// Casts every row of one table to T; a type that does not match the table's rows throws
        /// once enumerated.
        /// </summary>
        static IEnumerable<T> All<T>(eDataInfoType type) => FtDataInfoManager.GetDataInfos(type).Values.Cast<T>();

        [Fact]
        public void EveryKeyTheWorkbookLinksResolves()
        {
            LoadWorkbook();
            // Each stage defender row needs its defender, that defender's default skill, and an
            // upgrade target that is offered in the same stage, with -1 meaning no upgrade.
            foreach (var sd in All<FtDataInfo_StageDefender>(eDataInfoType.StageDefender))
            {
                var d = FtDataInfoManager.FindDefender(sd.DefenderKey);
                Assert.NotNull(d);
                Assert.NotNull(FtDataInfoManager.FindSkill(d.DefaultSkillKey));
                Assert.True(d.UpgradeGuid == -1 || FtDataInfoManager.CollectStageDefender(sd.Stage).Any(u => u.DefenderKey == d.UpgradeGuid), $"upgrade of {d.Key} in stage {sd.Stage}");
            }
            foreach (var s in All<FtDataInfo_Skill>(eDataInfoType.Skill))
            {
                // A key of -1 means no link; any other key must find a row.
                Assert.True(s.BuffKey == -1 || FtDataInfoManager.FindBuff(s.BuffKey) != null, $"buff of skill {s.Key}");
                Assert.True(s.SubBulletKey == -1 || FtDataInfoManager.FindSkill(s.SubBulletKey) != null, $"sub bullet of skill {s.Key}");
            }
            foreach (var a in All<FtDataInfo_Attacker>(eDataInfoType.Attacker))
                Assert.All(a.UniqueSkillKeys.Append(a.DefaultSkillKey), k => Assert.NotNull(FtDataInfoManager.FindSkill(k)));
            Assert.All(All<FtDataInfo_StageAttacker>(eDataInfoType.StageAttacker), w => Assert.NotNull(w.DataInfo_Attacker));
            // Stages 0 to 5 each need at least three level-1 defenders and two questions.
            // Sub-stages 0 to 2 of each need stage info and at least one wave row.
            for (int stage = 0; stage < 6; stage++)
            {
                Assert.True(FtDataInfoManager.CollectStageDefender(stage).Count(d => d.Defender.Level == 1) >= 3);
                Assert.True(FtDataInfoManager.FindQusetable(stage).Count >= 2);
                for (int sub = 0; sub < 3; sub++)
                {
                    Assert.NotNull(FtDataInfoManager.GetStageInfo(stage, sub));
                    Assert.NotEmpty(FtDataInfoManager.CollectStageAttacker(stage, sub));
                }
            }
        }

        /// <summary>
        /// Each case overwrites a loaded question's type and answer: question 1 is valid as OX with
        /// "O" but not as multiple choice, question 5 is valid as multiple choice with "14" but not
        /// as OX, and an empty answer is not valid.
        /// </summary>
        [Theory]
        [InlineData(1, eDataInfoQuestType.OX, "O", true)]
        [InlineData(1, eDataInfoQuestType.MultipleChoice, "O", false)]
        [InlineData(5, eDataInfoQuestType.MultipleChoice, "14", true)]
        [InlineData(5, eDataInfoQuestType.OX, "14", false)]
        [InlineData(5, eDataInfoQuestType.MultipleChoice, "", false)]
        public void QuestionsNeedAnAnswerAndTheirTypesOptionCount(int key, eDataInfoQuestType type, string answer, bool valid)
        {
            LoadWorkbook();
            var q = (FtDataInfo_QuestTable)FtDataInfoManager.Find(eDataInfoType.QuestTable, key);
            (q.QuestType, q.Answer) = (type, answer);
            // Validation reruns on the changed row; a valid OX question then has 2 options and a
            // valid multiple-choice one 4, and only a valid question stays in its stage and
            // sub-stage quiz lookup.
            q.DataVerification();
            Assert.Equal(valid, q.QuestDataValidity);
            if (valid) Assert.Equal(type == eDataInfoQuestType.OX ? 2 : 4, q.ProblemItems.Count);
            Assert.Equal(valid, FtDataInfoManager.FindQusetable(q.Stage, q.SubStage).Contains(q));
            // A second full check removes the invalid question from the table itself, so Find then
            // gives null for its key.
            FtDataInfoManager.Instance.CheckDataValidity();
            Assert.Equal(valid, FtDataInfoManager.Find(eDataInfoType.QuestTable, key) != null);
        }

        [Fact]
        public void CheckDataValidityDropsNormalWaveRows()
        {
            LoadWorkbook();
            // rows is taken before the check; after its third row is marked NORMAL, the fresh list
            // must equal rows without index 2, in the same order, so that row alone is dropped.
            var rows = FtDataInfoManager.CollectStageAttacker(0, 1);
            rows[2].AttackerType = (int)eAttackerType.NORMAL;
            FtDataInfoManager.Instance.CheckDataValidity();
            Assert.Equal(rows.Where((r, i) => i != 2), FtDataInfoManager.CollectStageAttacker(0, 1));
        }

        [Fact]
        public void LookupsFindRowsAndGiveNullForMissingKeys()
        {
            LoadWorkbook();
            // Keys are per table: 1001 is a defender but not an attacker, and -1 finds nothing in
            // any table.
            Assert.Equal("Default_Lv1", FtDataInfoManager.FindDefender(1001).Name);
            Assert.Null(FtDataInfoManager.FindDefender(1));
            Assert.Null(FtDataInfoManager.FindAttacker(1001));
            Assert.Null(FtDataInfoManager.FindSkill(-1));
            Assert.Null(FtDataInfoManager.FindBuff(-1));
            Assert.Null(FtDataInfoManager.FindStageDefender(-1));
            Assert.Equal(1002, FtDataInfoManager.FindStageDefender(1002).Defender.Key);
            // Stage 1, sub-stage 1 maps to StageInfo key 5; stage 6 lies past the last stage, so
            // it gives null.
            Assert.Equal(5, FtDataInfoManager.GetStageInfo(1, 1).Key);
            Assert.Null(FtDataInfoManager.GetStageInfo(6, 0));
            Assert.Equal(6, FtDataInfoManager.GetDefenderCount());
            Assert.All(FtDataInfoManager.FindQusetable(1), q => Assert.Equal(1, q.Stage));
            Assert.All(FtDataInfoManager.FindQusetable(1, 2), q => Assert.Equal((1, 2), (q.Stage, q.SubStage)));
            Assert.NotEmpty(FtDataInfoManager.FindQusetable(1, 2));
            // A stage with no questions gives an empty collection, not null.
            Assert.Empty(FtDataInfoManager.FindQusetable(6));
        }

        [Fact]
        public void JsonTextGivesTheSameTablesAsTheWorkbook()
        {
            // No Engine.Reset or CheckDataValidity here, so both loads are compared before any
            // rows are dropped.
            FtDataInfoManager.LoadAll(new TextAsset(Workbook));
            var fromWorkbook = JsonConvert.SerializeObject(FtDataInfoManager.AllDatas);
            var book = new WorkBook(Workbook);
            // Six shared sheets plus a wave sheet and a quiz sheet for each of stages 0 to 5, 18
            // names in all, each mapped to its sheet.
            var names = new[] { "StageInfo", "Defender", "Attacker", "Skill", "Buff", "StageUseDefender" }
                .Concat(Enumerable.Range(0, 6).SelectMany(i => new[] { "StageWaveData_" + i, "QuestTable_" + i }));
            // Clear empties the tables, so everything compared afterwards comes from the JSON text
            // alone.
            FtDataInfoManager.Instance.Clear();
            FtDataInfoManager.Instance.ReadAllJsonText(JsonConvert.SerializeObject(names.ToDictionary(n => n, n => book[n])));
            Assert.Equal(18, FtDataInfoManager.GetDataInfoCount(eDataInfoType.StageInfo));
            // Comparing the two serialized strings checks every field of every table at once.
            Assert.Equal(fromWorkbook, JsonConvert.SerializeObject(FtDataInfoManager.AllDatas));
        }
    }
}
