/*
 * Boss skill that removes one random tower. After emmitDelayTime it spawns, once, a hit effect at
 * a randomly chosen defender's point, and that effect deletes the tower. The bullet itself lives
 * only as long as its own particle systems play. When none is playing, it sets the owning attacker
 * back to Move and destroys itself. A missing owner destroys it at once.
 */
using System.Linq;
using UnityEngine;

namespace Zensator.DreamTower
{
    public class FtBullet_BossDeleteTower : FtBulletBase
    {
        public override void Initialize(FtActor owner, FtActor target, Vector3 targetPoint, Vector3 startPos, Transform parent = null, FtDataInfo_Skill skillData = null)
        {
            base.Initialize(owner, target, targetPoint, startPos, parent, skillData);

            Data.MySphereCollier = this.gameObject.GetComponent<SphereCollider>();

            emmitTimer = 0;
            // These particle systems decide the bullet's lifetime through CheckDie.
            pss = this.gameObject.GetComponentsInChildren<ParticleSystem>();
        }

        /// <summary>
        /// The base Update is not called, so this bullet does not move or hit on arrival.
        /// </summary>
        public override void Update()
        {
            if (FtDataCenter.Instance.Pause || this.State.Hitted)
                return;


            if (null == State.Owner)
            {
                UnityEngine.Object.Destroy(this.gameObject);
                return;
            }

            if (CheckDie())
            {
                FtAttacker owner = (FtAttacker)State.Owner;
                owner.Animator.SetTrigger("Move");
                owner.AttackerState.ActorState = eAttackerState.Move;

                UnityEngine.Object.Destroy(this.gameObject);
            }
            else
            {
                // IsEmmit limits the effect to one spawn per bullet.
                if (!IsEmmit)
                {
                    emmitTimer += Time.deltaTime;

                    if (emmitDelayTime <= emmitTimer)
                    {
                        emittedTargetPointEffect();
                        IsEmmit = true;
                    }
                }
            }
        }

        /// <summary>
        /// Returns true as soon as no particle system is playing, and also returns true for an
        /// empty array.
        /// </summary>
        protected bool CheckDie()
        {
            bool isFinished = true;
            foreach (var ps in pss)
            {
                if (ps.isPlaying)
                {
                    isFinished = false;
                    break;
                }
            }

            return isFinished;
        }

        // 타겟이 되는 타워 이펙트 생성
        protected void emittedTargetPointEffect()
        {
            var targetTower = findTargetTower();

            // If no defender exists, no effect spawns and only the particle timeout ends the
            // skill.
            if (null == targetTower)
                return;

            Vector3 effectPos = targetTower.DefenderState.MyPoint.Position;
            var effect = FtPrefabManager.Instance.NewEffect<FtBullet_BossDeleteTowerHit>(this.Data.SkillData.HitEffectName, effectPos, Quaternion.identity, InGame.EffectRoot);
            // The spawned effect takes over the deletion of this tower.
            effect.Initialize(targetTower);
        }

        protected FtDefender findTargetTower()
        {
            var _towers = FtScene_InGame.Instance.StageActor.Defenders.ToList();
            if (_towers == null || _towers.Count == 0)
                return null;

            // RandomRange(0, Count) is used as an index into the list, so it is assumed to stay
            // below Count.
            int index = JUtil.RandomRange(0, _towers.Count);
            return _towers[index];
        }

        protected UnityEngine.ParticleSystem[] pss;
        public bool IsEmmit;
        public float emmitTimer;
        public float emmitDelayTime = 0.5f;
    }
}
