/*
 * Row type for attackers, extending the actor base with columns 3 through 9: level, hit points,
 * skill keys, move speed, reward score and description.
 */
using FlexFramework.Excel;

namespace Zensator.DreamTower
{
    [System.Serializable]
    [TableAttribute(0)]
    public class FtDataInfo_Attacker : FtDataInfo_Actor_base
    {
        [ColumnAttribute(3)]
        public int Level;

        [ColumnAttribute(4)]
        public int HP;

        [ColumnAttribute(5)]
        public int DefaultSkillKey;

        /// <summary>
        /// One column maps to an array of unique skill keys, next to the single DefaultSkillKey.
        /// </summary>
        [ColumnAttribute(6)]
        public int[] UniqueSkillKeys;

        [ColumnAttribute(7)]
        public float MoveSpeed;

        [ColumnAttribute(8)]
        public int RewardScore;
        
        [ColumnAttribute(9)]
        public string Desc;

        public override eDataInfoType DataInfoType => eDataInfoType.Attacker;

    }//  공격자 ==================
}
