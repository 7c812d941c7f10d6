using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Zensator.DreamTower;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DreamTower.Tests
{
    public class DataTests
    {
        static void LoadWorkbook()
        {
            Engine.Reset();
            var bytes = File.ReadAllBytes(Path.Combine(System.AppContext.BaseDirectory, FtConstValue.ExcelPath));
            FtDataInfoManager.LoadAll(new TextAsset(bytes));
            FtDataInfoManager.Instance.CheckDataValidity();
        }

        [Fact]
        public void EveryStageHasValidQuestionsAfterTheChecks()
        {
            LoadWorkbook();
            var quests = FtDataInfoManager.AllDatas[(int)eDataInfoType.QuestTable].Values.Cast<FtDataInfo_QuestTable>().ToList();
            Assert.All(quests, q => Assert.True(q.QuestDataValidity));
            for (int stage = 0; stage < 6; stage++)
                Assert.True(quests.Count(q => q.Stage == stage) >= 2);
        }
    }
}
