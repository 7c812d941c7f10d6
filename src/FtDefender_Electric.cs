/*
 * Lightning tower that spawns its skill's projectile at the tower's center aimed at the current
 * target, passing a zero target position and no skill data. It returns null without a target or a
 * projectile name.
 */
using UnityEngine;

namespace Zensator.DreamTower
{
    /// <summary>
    /// 번개 타워
    /// </summary>
    public class FtDefender_Electric : FtDefender
    {
        protected override FtBulletBase FireBullet()
        {
            if (null == DefenderState.AttackTarget || string.IsNullOrEmpty(AttackData.ProjecTileName))
            {
                return null;
            }

            var newEffect = FtPrefabManager.Instance.NewEffect<FtBulletBase>(AttackData.ProjecTileName);

            var Bullet_SpawnPoint = GetObjectCenterPosition();
            newEffect.Initialize(this, DefenderState.AttackTarget, Vector3.zero, Bullet_SpawnPoint, InGame.EffectRoot, null);
            return newEffect;
        }
    }
}
