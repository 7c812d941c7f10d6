/*
 * One spreadsheet row that places an attacker type in a stage, sub-stage and wave, along with the
 * path index it uses. DataInfo_Attacker resolves AttackerType through FtDataInfoManager on every
 * read, with no caching.
 */
using System;
using FlexFramework.Excel;

namespace Zensator.DreamTower {
    [Serializable]
    [Table(0)]
    public class FtDataInfo_StageAttacker : FtDataInfo {
        [Column(1)] public int StageIndex;
        [Column(2)] public int SubStageIndex;
        [Column(3)] public int WaveIndex;
        [Column(4)] public int AttackerType;
        [Column(5)] public int UsePathIndex;

        public override eDataInfoType DataInfoType => eDataInfoType.StageAttacker;

        public FtDataInfo_Attacker DataInfo_Attacker => FtDataInfoManager.FindAttacker(AttackerType);
    }
}
