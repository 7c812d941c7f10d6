/*
 * Final boss whose skill re-rolls SelectSkill on every cast, which also zeroes the cooldown timer.
 * It then spawns that skill's projectile at the boss with no target and passes the skill data
 * along.
 */
using UnityEngine;
using DG.Tweening;

namespace Zensator.DreamTower
{
    /// <summary>
    /// 최종 보스
    /// </summary>
    public class FtAttacker_BossFinal : FtAttacker
    {
        public override void OnSkill()
        {
            AttackData.RandomSkillAssignment();

            var skillData = AttackData.SelectSkill;
            var projectileEffect = skillData.ProjectileName;
            var newEffect = FtPrefabManager.Instance.NewEffect<FtBulletBase>(projectileEffect, Position, Quaternion.identity, InGame.EffectRoot);
            newEffect.Initialize(this, null, Vector3.zero, this.Position, InGame.EffectRoot, skillData);
        }
    }
}
