/*
 * Boss skill that spawns the first unique skill's projectile as an FtBullet_BossChangeTower at the
 * boss, with no target and the skill data passed along. An empty UniqueSkillData makes index 0
 * throw.
 */
using UnityEngine;
using DG.Tweening;

namespace Zensator.DreamTower
{
    /// <summary>
    /// 타워 모두 기절, 1~2 공격 시도 중지
    /// </summary>
    public class FtAttacker_BossSturn : FtAttacker
    {
        public override void OnSkill()
        {
            var skillData = AttackData.UniqueSkillData[0];
            var projectileEffect = skillData.ProjectileName;
            var newEffect = FtPrefabManager.Instance.NewEffect<FtBullet_BossChangeTower>(projectileEffect, Position, Quaternion.identity, InGame.EffectRoot);
            newEffect.Initialize(this, null, Vector3.zero, this.Position, InGame.EffectRoot, skillData);
        }
    }
}
