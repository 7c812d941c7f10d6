/*
 * Describes one stage row read from a spreadsheet table: stage and level indices, starting money
 * and hearts, and the prefab names the in-game scene loads for map, path, construct points and
 * destination.
 */
using System;
using FlexFramework.Excel;

namespace Zensator.DreamTower {
    [Serializable]
    [Table(0)]
    public class FtDataInfo_Stage : FtDataInfo {
        [Column(1)] public int StageIndex;
        [Column(2)] public int LevelIndex;
        [Column(3)] public int StartMoney;
        [Column(4)] public int StartHeart;

        [Column(5)] public string PrefabName_Map;
        [Column(6)] public string PrefabName_Path;
        [Column(7)] public string PrefabName_ConstructPoint;
        [Column(8)] public string PrefabName_Destination;

        public override eDataInfoType DataInfoType => eDataInfoType.StageInfo;
    }
}
