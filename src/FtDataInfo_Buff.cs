/*
 * Row type for buffs and abnormal states, read from columns 1 through 13: the abnormal kind and
 * how its parameters apply, level, stacking, lifetime, damage, plus and minus values, tick
 * interval and chance.
 */
using FlexFramework.Excel;

namespace Zensator.DreamTower
{
    [System.Serializable]
    [TableAttribute(0)]
    public class FtDataInfo_Buff : FtDataInfo
    {
        [ColumnAttribute(1)] 
        public string Name;

        [ColumnAttribute(2)] 
        public eAbnormalType AbnormalType;

        [ColumnAttribute(3)] 
        public eAbnormalParamApplyType ApplyType;

        [ColumnAttribute(4)] 
        public int AbnormalLevel;

        /// <summary>
        /// Stacking flag, paired with the stack cap in the next column.
        /// </summary>
        [ColumnAttribute(5)] 
        public bool IsOverap;

        [ColumnAttribute(6)] 
        public int MaxOverapCount;

        [ColumnAttribute(7)] 
        public float LifeTime;

        [ColumnAttribute(8)] 
        public float Damage;

        [ColumnAttribute(9)] 
        public float PlusParam;

        [ColumnAttribute(10)] 
        public float MinusParam;

        [ColumnAttribute(11)] 
        public float DotApplyTime;

        [ColumnAttribute(12)] 
        public float OccurrenceProbability;

        [ColumnAttribute(13)] 
        public string Desc;

        public override eDataInfoType DataInfoType => eDataInfoType.Buff;

    }//  버프 ==================
}
