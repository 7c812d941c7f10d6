/*
 * One spreadsheet row that links a defender key to a stage. The Defender property resolves that
 * key through FtDataInfoManager and caches the result in _defender_buf.
 */
using System;
using FlexFramework.Excel;

namespace Zensator.DreamTower {
    [Serializable]
    [Table(0)]
    public class FtDataInfo_StageDefender : FtDataInfo {
        [Column(1)] public int DefenderKey;
        [Column(2)] public int Stage;

        private FtDataInfo_Defender _defender_buf;

        public override eDataInfoType DataInfoType => eDataInfoType.StageDefender;

        public FtDataInfo_Defender Defender {
            get {
                // A null lookup result is not cached, so a missing key is looked up again on every
                // read.
                if (_defender_buf == null) {
                    _defender_buf = FtDataInfoManager.FindDefender(DefenderKey);
                }

                return _defender_buf;
            }
        }
    }
}
