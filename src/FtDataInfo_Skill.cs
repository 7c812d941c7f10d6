/*
 * Row type for skills, read from columns 1 through 22: name and type, cooldown, a damage range,
 * attack and damage kinds, projectile speed, a buff key, area size, effect and sound resource
 * names, a sub-bullet key with three string parameters, and a description.
 */
using FlexFramework.Excel;
using System;

namespace Zensator.DreamTower
{
    [Serializable]
    [TableAttribute(0)]
    public class FtDataInfo_Skill : FtDataInfo
    {
        // 기본정보
        [ColumnAttribute(1)] 
        public string            SkillName;

        [ColumnAttribute(2)] 
        public eActorSkillType   SkillType;

        /// <summary>
        /// CoolTime is a float, so cooldowns can be fractional.
        /// </summary>
        [ColumnAttribute(3)] 
        public float             CoolTime;

        /// <summary>
        /// MinDamage and MaxDamage give the damage bounds as whole numbers.
        /// </summary>
        [ColumnAttribute(4)] 
        public int               MinDamage;

        [ColumnAttribute(5)] 
        public int               MaxDamage;

        [ColumnAttribute(6)]
        public eAttackType       AttackType;

        [ColumnAttribute(7)]
        public eDamageType       DamageType;

        [ColumnAttribute(8)]
        public float             ProjectileSpeed;            // 원거리 공격일 경우 투사체 속도

        [ColumnAttribute(9)]
        public int      BuffKey;                             // 버프 Key

        // 광역공격
        [ColumnAttribute(10)]
        public int               AttEffectArea;             // 광역공격의 효과 범위

        // 이펙트명
        [ColumnAttribute(11)] 
        public string            ProjectileName;            // 원거리는 총알 이펙트명

        [ColumnAttribute(12)] 
        public string            BirthEffectName;           // 발사 이펙트명

        [ColumnAttribute(13)]
        public string            DestroyEffectName;         // 파괴 이펙트명

        [ColumnAttribute(14)] 
        public string            HitEffectName;             // 적중 이펙트명

        // 추가 효과
        [ColumnAttribute(15)]
        public int               SubBulletKey;
        /// <summary>
        /// The three SubParam columns are kept as raw strings; this row type does not parse them.
        /// </summary>
        [ColumnAttribute(16)]
        public string            SubParam1;
        [ColumnAttribute(17)]
        public string            SubParam2;
        [ColumnAttribute(18)]
        public string            SubParam3;

        // 사운드
        [ColumnAttribute(19)] 
        public string            BirthSoundName;

        [ColumnAttribute(20)] 
        public string            PlaySoundName;

        [ColumnAttribute(21)] 
        public string            DestroySoundName;

        // 설명
        [ColumnAttribute(22)]
        public string            Desc;        

        /// <summary>
        /// Tags these rows as Skill for code that branches on DataInfoType.
        /// </summary>
        public override eDataInfoType DataInfoType => eDataInfoType.Skill;
    }
}
