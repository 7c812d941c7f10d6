/*
 * Projectile that chains on hit. It moves and damages like the base bullet. When it hits an actor,
 * it loads the skill named by SubBulletKey and picks up to three random attackers. It then fires
 * one ownerless projectile of that skill at each of them from the hit position. Ownerless
 * projectiles take their power from the sub skill's MinDamage.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Zensator.DreamTower
{
    public class FtBullet_Electric : FtBulletBase
    {
        #region override
        public override void Update()
        {
            base.Update();
        }
        public override void Initialize(FtActor owner, FtActor target, Vector3 targetPoint, Vector3 startPos, Transform parent = null, FtDataInfo_Skill skillData = null)
        {
            base.Initialize(owner, target, targetPoint, startPos, parent, skillData);

            Data.MySphereCollier = this.gameObject.GetComponent<SphereCollider>();
        }

        /// <summary>
        /// This runs from OnHit before the damage and destroy, while this object's position still
        /// marks the hit.
        /// </summary>
        protected override void EmittedSecondProjectile(FtActor target)
        {
            if (null == target)
                return;

            var nextskillData = FtDataInfoManager.FindSkill(Data.SubBulletKey);
            if (nextskillData == null)
                return;

            var hitActors = FindTarget(target);

            if (hitActors.Length == 0)
                return;

            foreach (var attackTarget in hitActors)
            {
                string _name = nextskillData.ProjectileName;
                // Passing owner null makes InitializeData use the sub skill's MinDamage. The zero
                // target point is replaced by the target's center on the chained bullet's first
                // Update while that target exists.
                FtPrefabManager.Instance.NewEffect<FtBulletBase>(_name).Initialize(
                    owner: null,
                    target: attackTarget,
                    targetPoint: Vector3.zero,
                    startPos: this.transform.position,
                    parent: InGame.EffectRoot,
                    skillData: nextskillData);
            }
        }
        // 스킬 타겟 선정 
        protected FtActor[] FindTarget(FtActor startActor)
        {
            List<FtActor> actors = new List<FtActor>();

            // An attacker qualifies if it lies within AttackEffectArea plus the collider radius,
            // or if it lies under 1000 units away and is not the current target.
            var attackers = FtScene_InGame.Instance.StageActor.Attackers.ToList().FindAll(d => {
                float distance = Vector3.Distance(this.transform.position, d.Position);

                if(distance <= Data.AttackEffectArea + Data.MySphereCollier.radius || (distance < 1000 && d != this.State.AttackTarget))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            });

            if (attackers.Count == 0)
                return actors.ToArray();
                

            bool findIndexLoop = true;

            List<int> pickedIndexes = new List<int>();
            // Distinct random indexes are drawn until three are held or every candidate is taken.
            // For example, 5 candidates yield 3 picks and 2 candidates yield both.
            do
            {
                int randomIndex = JUtil.RandomRange(0, attackers.Count);

                if (!pickedIndexes.Contains(randomIndex))
                {
                    pickedIndexes.Add(randomIndex);
                }

                if(pickedIndexes.Count == attackers.Count || pickedIndexes.Count == 3)
                {
                    findIndexLoop = false;
                }
                
            } while (findIndexLoop);

            foreach(var findIndex in pickedIndexes)
            {
                actors.Add(attackers[findIndex]);
            }

            return actors.ToArray();
        }
        #endregion
    }
}
