/*
 * Base class for projectiles that fly to a target actor or point and strike it on arrival.
 * Initialize fills State (owner, target, aim point) before Data, because Data reads State.Owner to
 * pick the skill and attack power. It then places the bullet and spawns the birth effect. While
 * not paused or already hit, each Update re-aims at a live target and steps toward the aim point.
 * Arrival calls OnHit, which applies the buff roll, hit effect, secondary projectiles and damage,
 * then marks the bullet hit and destroys it. Subclasses must set Data.MySphereCollier, since the
 * arrival test reads its radius.
 */
using System;
using System.Linq;
using UnityEngine;
using DG.Tweening;

namespace Zensator.DreamTower
{
    public abstract class FtBulletBase : FtObject
        {
        public virtual void Initialize(FtActor owner, FtActor target, Vector3 targetPoint, Vector3 startPos, Transform parent = null, FtDataInfo_Skill skillData = null)
        {
            // This must run before InitializeData, which takes the owner from State rather than
            // from the parameter.
            this.State.InitializeState(owner, target, targetPoint);
            this.Data.InitializeData(this.State.Owner, skillData);

            // With no parent given, the bullet keeps its current parent.
            if (parent != null)
                this.gameObject.transform.parent = parent;

            // The parent is set first so that startPos is read in the new parent's local space.
            this.transform.localPosition = startPos;

            // This runs after positioning, so the birth effect appears at the bullet's start
            // position.
            OnCreated();

            // 음향 재생
            if (Data.SkillData != null && !string.IsNullOrEmpty(Data.SkillData.BirthSoundName))
            {
                JSoundManager.Instance.PlayEffectSync(Data.SkillData.BirthSoundName, 0.7f, 0);
            }
        }

        #region Update
        public virtual void Update()
        {
            // Once Hitted is set, the bullet neither re-aims nor moves.
            if (FtDataCenter.Instance.Pause || State.Hitted)
                return;

            // Refreshing the point each frame lets the bullet home on a moving target. If the
            // target is gone, the point keeps its last value.
            if (null != State.AttackTarget)
            {
                State.AttackTargetPoint = State.AttackTarget.GetObjectCenterPosition();
            }

            // 적이 사망하여 null 이 되었어도 이동은 하도록 한다
            moveTarget();
        }
        #endregion

        #region Override
        protected virtual void OnCreated()
        {
            EmittedBirthEffect(this.Position);
        }

        /// <summary>
        /// The Hitted check makes the hit sequence run at most once per bullet.
        /// </summary>
        protected virtual void OnHit(FtActor hitActor, Vector3 hitPoint)
        {
            if (State.Hitted)
                return;

            // The buff, the effects and the secondary projectiles all run before damage is applied
            // and before the object is destroyed. hitActor is null when the bullet had only a
            // point to reach.
            EmittedBuff(hitActor);
            EmittedHitEffect(hitPoint);
            EmittedSecondProjectile(hitActor);

            DamageToActor(hitActor, this.Data.AttackPower, this.Data.DamageType);

            State.Hitted = true;

            UnityEngine.Object.Destroy(this.gameObject);
        }

        #endregion

        #region 사용 함수
        protected void DamageToActor(FtActor target, float damage, eDamageType damageType)
        {
            StageActor.DamageToActor(State.Owner, target, damage, damageType);
        }

        /// <summary>
        /// With a collider radius of 0.5, the bullet counts as arrived within 0.6 of the aim. A
        /// live target is measured at its current center, not at the cached point.
        /// </summary>
        protected bool IsArrivedTarget()
        {
            // 안 맞는 경우가 발생하여 반경 증가
            float _maxDis = 0.1f + Data.MySphereCollier.radius;

            if (null != State.AttackTarget)
            {
                return Vector3.Distance(State.AttackTarget.GetObjectCenterPosition(), this.gameObject.transform.position) <= _maxDis;
            }

            return Vector3.Distance(State.AttackTargetPoint, this.gameObject.transform.position) <= _maxDis;
        }

        protected FtActor[] GetActorsInArea()
        {
            // Collects the actors within AttackEffectArea of the bullet's position, as found by
            // StageActor.SearchActors.
            return StageActor.SearchActors(this.Position, Data.AttackEffectArea).ToArray();
        }

        public virtual void moveTarget()
        {
            // Arrival is tested before moving, so a bullet that starts within reach hits on its
            // first Update without moving.
            if (IsArrivedTarget())
            {
                OnHit(State.AttackTarget, this.transform.position);
                return;
            }

            LookAt(State.AttackTargetPoint, true, 15f);

            // MoveSpeed is per second. At speed 10 and a 0.016 s frame, the step is 0.16.
            float _speed = Time.deltaTime * Data.MoveSpeed;
            MoveTowardsXZ(State.AttackTargetPoint, _speed, false, 0.1f);
        }
        #endregion

        #region method
        /// <summary>
        /// Nothing spawns if the prefab manager does not know the effect name. Play(true) also
        /// starts child particle systems, and the null-conditional skips prefabs that have no
        /// particle system.
        /// </summary>
        protected virtual void EmittedBirthEffect(Vector3 worldPos)
        {
            string _name = Data.BirthEffectName;
            if (!FtPrefabManager.Instance.FindEffect(_name))
                return;

            GameObject _effect = FtPrefabManager.Instance.NewEffect(_name, worldPos, Quaternion.identity, InGame.EffectRoot);
            _effect.SetActive(true);

            _effect.GetComponentInChildren<ParticleSystem>()?.Play(true);
        }

        /// <summary>
        /// This uses the same spawn pattern as the birth effect, but with the skill's hit effect
        /// name and the hit point.
        /// </summary>
        protected virtual void EmittedHitEffect(Vector3 worldPos)
        {
            string _name = Data.HitEffectName;
            if (!FtPrefabManager.Instance.FindEffect(_name))
                return;

            GameObject _effect = FtPrefabManager.Instance.NewEffect(_name, worldPos, Quaternion.identity, InGame.EffectRoot);
            _effect.SetActive(true);

            _effect.GetComponentInChildren<ParticleSystem>()?.Play(true);
        }

        /// <summary>
        /// This is an empty hook that subclasses override to spawn follow-up projectiles on hit.
        /// </summary>
        protected virtual void EmittedSecondProjectile(FtActor target)
        {
        }

        protected void EmittedBuff(FtActor target)
        {
            // A BuffKey of -1 means the skill has no buff. A null or dead target also skips the
            // roll.
            if (Data.BuffKey == -1 || null == target || (target != null && !target.IsLive))
                return;

            // rand lies in 1..100, so a probability of 30 lets the rolls 1 through 30 pass.
            int rand = UnityEngine.Random.Range(0, 100) + 1;

            var prob = (int)Data.BuffProbability;

            if (rand > prob)
                return;
        }
        #endregion

        #region member
        /// <summary>
        /// This holds skill-derived values. Most properties read straight through SkillData (or
        /// BuffData), so they require InitializeData to have run first.
        /// </summary>
        [Serializable]
        public class NData
        {
            public eActorType OwnerType;             // 공격자의 타입
            public FtDataInfo_Skill SkillData;      // 총알
            public FtDataInfo_Buff BuffData;        //적용할 버프

            public UnityEngine.SphereCollider MySphereCollier;

            public float AttackPower;            // 실 데미지

            /// <summary>
            /// 총알 속도
            /// </summary>
            public float MoveSpeed { get { return SkillData.ProjectileSpeed; } }

            public float AttackEffectArea { get { return SkillData.AttEffectArea; } }
            public eAttackType AttackType { get { return SkillData.AttackType; } }
            public eDamageType DamageType { get { return SkillData.DamageType; } }

            public int BuffKey { get { return SkillData.BuffKey; } }
            public float BuffProbability { get { return BuffData.OccurrenceProbability; } }

            public string BirthEffectName { get { return SkillData.BirthEffectName; } }
            public string DestroyEffectName { get { return SkillData.DestroyEffectName; } }
            public string HitEffectName { get { return SkillData.HitEffectName; } }

            public int SubBulletKey { get { return SkillData.SubBulletKey; } }

            /// <summary>
            /// With no owner, di must be given and the power is its MinDamage. A defender owner
            /// uses di or its default skill, with the power taken from its AttackData. An attacker
            /// owner uses di or its default skill, with the power taken from the skill's MinDamage.
            /// Any other owner type leaves SkillData and AttackPower unchanged.
            /// </summary>
            public void InitializeData(FtActor owner, FtDataInfo_Skill di)
            {
                if(owner == null)
                {
                    SkillData = di;
                    AttackPower = di.MinDamage;
                }
                else
                {
                    OwnerType = owner.ActorType;

                    if (OwnerType == eActorType.Defender)
                    {
                        if (di != null)
                        {
                            SkillData = di;
                        }
                        else
                        {
                            SkillData = FtDataInfoManager.FindSkill(((FtDefender)owner).DataInfo_Defender.DefaultSkillKey);
                        }

                        AttackPower = ((FtDefender)owner).AttackData.AttackPower;
                    }
                    else if (OwnerType == eActorType.Attacker)
                    {
                        if (di != null)
                        {
                            SkillData = di;
                        }
                        else
                        {
                            SkillData = FtDataInfoManager.FindSkill(((FtAttacker)owner).DataInfo_Attacker.DefaultSkillKey);
                        }

                        AttackPower = SkillData.MinDamage;
                    }
                }

                // This lookup runs in every branch, so BuffData always follows the chosen skill's
                // BuffKey.
                BuffData = FtDataInfoManager.FindBuff(SkillData.BuffKey);
            }
        }

        [Serializable]
        public class NState
        {
            public bool Hitted;
            public FtActor Owner;               // 발사자
            public FtActor AttackTarget;        // 목표
            public Vector3 AttackTargetPoint;   // 목표 지점

            /// <summary>
            /// This only stores the three references. Update later overwrites AttackTargetPoint
            /// while the target exists.
            /// </summary>
            public void InitializeState(FtActor owner, FtActor attackTarget, Vector3 attackTargetPoint)
            {
                this.Owner = owner;
                this.AttackTarget = attackTarget;
                this.AttackTargetPoint = attackTargetPoint;
            }
        }

        #endregion

        /// <summary>
        /// Both holders are created with the object, so Initialize only fills them.
        /// </summary>
        public NState State = new NState();
        public NData Data = new NData();
    }
}
