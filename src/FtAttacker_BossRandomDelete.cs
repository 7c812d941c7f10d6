/*
 * Boss skill that spawns the first unique skill's FtBullet_BossDeleteTower at the body center with
 * no target, while Initialize receives Position as the start. An empty UniqueSkillData makes index
 * 0 throw.
 */
using UnityEngine;
using DG.Tweening;

namespace Zensator.DreamTower
{
    /// <summary>
    /// 타워 파괴
    /// </summary>
    public class FtAttacker_BossRandomDelete : FtAttacker
    {
        public override void OnSkill()
        {
            var skillData = AttackData.UniqueSkillData[0];
            var projectileEffect = skillData.ProjectileName;
            var newEffect = FtPrefabManager.Instance.NewEffect<FtBullet_BossDeleteTower>(projectileEffect, GetObjectCenterPosition(), Quaternion.identity, InGame.EffectRoot);
            newEffect.Initialize(this, null, Vector3.zero, this.Position, InGame.EffectRoot, skillData);
        }
    }
}
