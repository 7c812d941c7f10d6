/*
 * Base tower that sits on a construction point and shoots attackers within range.
 * Initialize_Defender loads the defender data and default skill. Each Update checks death,
 * refreshes the target, turns toward it and sets the Attack trigger while the target is alive.
 * Firing goes through OnAttack, which returns the state to FindTarget and calls FireBullets;
 * subclasses supply the projectile by overriding FireBullet.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Zensator.DreamTower
{
    public abstract class FtDefender : FtActor
    {
        [Serializable]
        public class NCustomBone
        {
            public Transform Bone_HUD;
        }

        [Serializable]
        public class NAttackData
        {
            public FtDataInfo_Skill SkillData;

            /// <summary>
            /// SkillType and SkillCoolTime read SkillData directly and throw when no skill was
            /// found, while ProjecTileName uses ?. and yields null instead.
            /// </summary>
            public eActorSkillType SkillType => SkillData.SkillType;
            public float SkillCoolTime => SkillData.CoolTime;
            int minDamage => SkillData.MinDamage;
            int maxDamage => SkillData.MaxDamage;
            public float AttackRange;
            public float AttackSpeed;
            public float AttackDamageMul = 1f;
            /// <summary>
            /// Random.Range with ints excludes the maximum, so MinDamage 10, MaxDamage 20 and
            /// AttackDamageMul 1.5 give 15 to 28.5. Equal minimum and maximum return the minimum.
            /// </summary>
            public float AttackPower => Random.Range(minDamage, maxDamage) * AttackDamageMul;
            public string ProjecTileName => SkillData?.ProjectileName;
            public Vector3 SkillLocalStartPos;

            /// <summary>
            /// A missing skill only logs a notice, so the tower is still built without one.
            /// </summary>
            public void InitAttackData(FtDataInfo_Defender di)
            {
                SkillData = FtDataInfoManager.FindSkill(di.DefaultSkillKey);
                AttackRange = di.AttackRange;
                AttackSpeed = di.AttackSpeed;
                if (SkillData == null)
                {
                    FtLogger.ColorWrite(eLoggerColor.GREEN_Notice, $"해당 디펜더의 스킬 데이터가 없습니다.  [ {di.Key} - {di.Name} ]");
                }
            }
        }

        /// <summary>
        /// 디펜더 상태 정보
        /// </summary>
        public class NDefenderState
        {
            public FtConstructPoint MyPoint;         // 자신이 설치되어있는 포인트

            public eDefenderState ActorState;         // 현재 상태

            public FtActor AttackTarget;         // 공격 대상
            public Vector3 AttackPoint;         // 공격 시작 포인트

            public float SkillTimer = 0f;

        }

        public NCustomBone CustomBones = new NCustomBone();
        public NAttackData AttackData = new NAttackData();
        public NDefenderState DefenderState = new NDefenderState();

        public override eActorType ActorType => eActorType.Defender;

        public FtDataInfo_Defender DataInfo_Defender { get => DataInfo.Defender; set => DataInfo.Defender = value; }
        public int Level => DataInfo_Defender.Level; 
        /// <summary>
        /// The offset is added along world axes, so the tower's rotation does not turn it.
        /// </summary>
        public Vector3 SkillStartPos => gameObject.transform.position + AttackData.SkillLocalStartPos;

        public void Initialize_Defender(JDataInfo di, FtConstructPoint constructPoint)
        {
            base.Initialize(di);

            DataInfo_Defender = (FtDataInfo_Defender)di;
            AttackData.InitAttackData(DataInfo_Defender);

            DefenderState.MyPoint = constructPoint;
            DefenderState.ActorState = eDefenderState.FindTarget;

            // Raises HP to at least 10: 0 becomes 10, and 25 stays 25.
            _hp = Mathf.Max(_hp, 10);
            transform.localPosition = constructPoint.Position;

            initBone();
            OnBirth();
        }

        /// <summary>
        /// Keeps a Bone_HUD that is already assigned. Otherwise it takes the first active transform
        /// named RootBone_HUD in this object or its children, and leaves Bone_HUD null when there
        /// is none.
        /// </summary>
        public void initBone()
        {
            FtLogger.ColorWrite(eLoggerColor.GREEN_Notice, "Defender 뼈 셋팅.");

            foreach (var tr in this.GetComponentsInChildren<Transform>())
            {
                if (null != CustomBones.Bone_HUD)
                {
                    break;
                }

                if (tr.gameObject.name == "RootBone_HUD")
                {
                    CustomBones.Bone_HUD = tr;
                    break;
                }
            }
        }

        /// <summary>
        /// Death is checked first, so a dead tower does nothing else; then the target is refreshed,
        /// the tower rotates toward it, and the Attack trigger is set.
        /// </summary>
        public override void Update()
        {
            // 게임 정지일 때 return
            if (FtDataCenter.Instance.Pause)
                return;

            if (_hp <= 0)
            {
                OnDie();
                return;
            }

            FindTarget(DataInfo_Defender.SearchTargetType);
            RotateToward();
            updateImpl_Attack();
        }

        protected void OnAttack()
        {
            DefenderState.ActorState = eDefenderState.FindTarget;
            FireBullets();
        }

        /// <summary>
        /// Sets the Attack trigger every frame while a live target is held; with no target,
        /// FindTarget has already sent AttackStop.
        /// </summary>
        protected void updateImpl_Attack()
        {
            if (null == DefenderState.AttackTarget || DefenderState.AttackTarget.IsLive == false)
                return;

            DefenderState.ActorState = eDefenderState.Attack;
            _animator.SetTrigger("Attack");
        }

        /// <summary>
        /// 공격 대상 초기화
        /// </summary>
        protected void ClearAttackTarget()
        {
            DefenderState.AttackTarget = null;
            DefenderState.ActorState = eDefenderState.FindTarget;
        }

        /// <summary>
        /// Searches only when no target is held and drops a held target that has left AttackRange.
        /// A missing, dead or out-of-range target then triggers AttackStop and is cleared. With
        /// range 5, a target at 5.2 is released this frame and a new search runs next frame.
        /// </summary>
        protected virtual void FindTarget(eSearchTargetType searchType)
        {
            if (null == DefenderState.AttackTarget)
                DefenderState.AttackTarget = StageActor.SearchActor(Position, AttackData.AttackRange, eActorType.Attacker);
            else if (Vector3.Distance(Position, DefenderState.AttackTarget.Position) > AttackData.AttackRange)
                DefenderState.AttackTarget = null;

            if (null == DefenderState.AttackTarget || (null != DefenderState.AttackTarget && (AttackData.AttackRange < Distance(DefenderState.AttackTarget) || !DefenderState.AttackTarget.IsLive)))
            {
                _animator.SetTrigger("AttackStop");
                FtLogger.ColorWrite(eLoggerColor.GREEN_Notice, "타겟없음  - [" + gameObject.name + "]");

                DefenderState.ActorState = eDefenderState.FindTarget;
                DefenderState.AttackTarget = null;
            }
        }

        protected virtual void RotateToward()
        {
            if (null == DefenderState.AttackTarget)
                return;

            LookAt(DefenderState.AttackTarget, true, DataInfo_Defender.RotSpeed);


        }

        /// <summary>
        /// 한발 공격
        /// </summary>
        /// <returns></returns>
        protected virtual FtBulletBase[] FireBullets()
        {
            if (null == DefenderState.AttackTarget)
                return null;

            // A subclass whose FireBullet returns null yields an array holding one null element,
            // not an empty array.
            return new List<FtBulletBase>() { FireBullet() }.ToArray();
        }

        protected virtual FtBulletBase FireBullet()
        {
            return null;
        }
        protected virtual FtBulletBase FireBullet(int fireIndex)
        {
            return null;
        }

        #region 디버그
        void drawCheckTarget()
        {
            if (DefenderState.AttackTarget == null) return;

            Debug.DrawLine(Position, DefenderState.AttackTarget.Position, Color.red);

        }
        #endregion
    }
}
