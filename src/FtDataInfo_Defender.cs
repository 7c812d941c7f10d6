/*
 * Row type for defenders, extending the actor base with columns 3 through 15: two icon names,
 * level, UpgradeGuid, default and unique skill keys, target search mode, attack speed and range,
 * rotation speed, buy and sell costs and a description.
 */
using FlexFramework.Excel;
using System;

namespace Zensator.DreamTower
{
    [Serializable]
    [TableAttribute(0)]
    public class FtDataInfo_Defender : FtDataInfo_Actor_base
    {
        [ColumnAttribute(3)] 
        public string        CharacterIcon;

        [ColumnAttribute(4)] 
        public string        CharacterIcon2;

        //  캐릭터관련 정보
        [ColumnAttribute(5)] 
        public int           Level;

        [ColumnAttribute(6)]
        public int           UpgradeGuid;        

        [ColumnAttribute(7)] 
        public int           DefaultSkillKey;

        /// <summary>
        /// The field name is singular, but it is an array and can hold several keys from column 8.
        /// </summary>
        [ColumnAttribute(8)] 
        public int[]         UniqueSkillKey;

        [ColumnAttribute(9)] 
        public eSearchTargetType  SearchTargetType;

        [ColumnAttribute(10)] 
        public float         AttackSpeed;

        [ColumnAttribute(11)] 
        public float         AttackRange;

        [ColumnAttribute(12)] 
        public float         RotSpeed;

        [ColumnAttribute(13)] 
        public int           CostBuy;

        [ColumnAttribute(14)] 
        public int           CostSell;

        [ColumnAttribute(15)] 
        public string        Description;

        public override eDataInfoType DataInfoType => eDataInfoType.Defender;

    }//  방어자 =================
}
