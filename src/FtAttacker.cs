/*
 * Drives one enemy that walks a stage path toward the castle. Initialize_Attacker loads stats and
 * skills from the stage data, places the actor on the path start and leaves it in Ready. Each
 * Update then runs, in a fixed order, the intro-animation check, status effects, the death check,
 * the castle attack, the skill cooldown and the path walk. AttackerState.ActorState moves from
 * Ready to Move to Attack, enters Skill from Move when the cooldown elapses, and becomes Die once
 * HP reaches zero. Animator clip names and normalizedTime decide when each phase ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DG.Tweening;

namespace Zensator.DreamTower
{

    public class FtAttacker : FtActor
    {
        /// <summary>
        /// 몬스터 상태 정보
        /// </summary>
        [Serializable]
        public class NAttackerState
        {
            public eAttackerState ActorState;
            public bool IsDeathByShot; // (발사체에 의한 사망여부)
        }

        /// <summary>
        /// 움직임 관련.
        /// </summary>
        [Serializable]
        public class NMovement
        {
            public float MoveSpeed;
            public Vector3 NextPoint;      // 이동할 다음 위치 포인트
            public int NextPointIndex = 0; // 이동할 다음 위치 포인트 인덱스
        }

        [Serializable]
        public class NAttack
        {
            public FtDataInfo_Skill DefaultSkillData;
            /// <summary>
            /// Holds only the skills that InitAttackData found, so it can be shorter than the
            /// configured key list; when it is empty, checkSkillMotion never starts the cooldown.
            /// </summary>
            public FtDataInfo_Skill[] UniqueSkillData = new FtDataInfo_Skill[0];

            /// <summary>
            /// Chosen at random from UniqueSkillData and stays null while there are none, so
            /// SkillCoolTime must not be read in that case.
            /// </summary>
            public FtDataInfo_Skill SelectSkill;
            public FtDestination TargetCastle;
            public FtDefender TargetDefender;
            /// <summary>
            /// Seconds accumulated toward SkillCoolTime; it is reset when a skill starts and on
            /// every RandomSkillAssignment.
            /// </summary>
            public float SkillTimer = 0.0f;
            public float SkillCoolTime => SelectSkill.CoolTime;
            /// <summary>
            /// Takes the castle singleton as its target, so FtDestination must be initialized
            /// before any attacker. Keys whose lookup returns null are dropped: three keys with one
            /// unknown give two unique skills.
            /// </summary>
            public void InitAttackData(FtDataInfo_Attacker di)
            {
                TargetCastle = FtDestination.Instance;

                DefaultSkillData = FtDataInfoManager.FindSkill(di.DefaultSkillKey);

                var skillList = new List<FtDataInfo_Skill>();
                foreach (var itemKey in di.UniqueSkillKeys)
                {
                    var skillData = FtDataInfoManager.FindSkill(itemKey);
                    if(null != skillData)
                    {
                        skillList.Add(skillData);
                    }
                }
                UniqueSkillData = skillList.ToArray();

                RandomSkillAssignment();
            }

            /// <summary>
            /// Picks one unique skill at random and restarts the cooldown. The random value is used
            /// directly as an array index, so it must fall in 0..skillCount-1. With no skills,
            /// nothing changes.
            /// </summary>
            public void RandomSkillAssignment()
            {
                var skillCount = UniqueSkillData.Length;
                if(0 == skillCount)
                {
                    return;
                }


                var ramdom = JUtil.RandomRange(0, skillCount);
                SelectSkill = UniqueSkillData[ramdom];
                SkillTimer = 0f;
            }

        }

        [Serializable]
        public class NProduction
        {
            public List<SkinnedMeshRenderer> LstMatTarget = new List<SkinnedMeshRenderer>();

            public float DeadAlphaTime = 1f;
        }


        public NAttackerState AttackerState = new NAttackerState();
        public NMovement Movement = new NMovement();
        public NAttack AttackData = new NAttack();
        public NProduction Production = new NProduction();
        public override eActorType ActorType => eActorType.Attacker;

        public FtDataInfo_Attacker DataInfo_Attacker => DataInfo.StageAttacker.DataInfo_Attacker;
        public int PathIndex => DataInfo.StageAttacker.UsePathIndex;

        /// <summary>
        /// base.Initialize runs first, then the stage attacker data is stored before anything that
        /// reads DataInfo.StageAttacker, such as DataInfo_Attacker or PathIndex, is used.
        /// </summary>
        public void Initialize_Attacker(JDataInfo di)
        {
            base.Initialize(di);

            AttackerState.IsDeathByShot = false;

            // 몬스터 이동 정보
            DataInfo.StageAttacker = (FtDataInfo_StageAttacker)di;
            Movement.MoveSpeed = DataInfo.StageAttacker.DataInfo_Attacker.MoveSpeed;
            _hp = DataInfo.StageAttacker.DataInfo_Attacker.HP;
            _maxHp = _hp; // MeterBar 설정


            AttackData.InitAttackData(DataInfo_Attacker);

            // 초기 위치 설정
            this.gameObject.transform.position = StageGameMap.GetStartPosition(PathIndex);
            // The actor stands on the path start, so the first point it walks to is index 1;
            // movePosition advances the index as each point is reached.
            Movement.NextPointIndex = 1;
            Movement.NextPoint = StageGameMap.GetPoint(PathIndex, Movement.NextPointIndex);

            LookAt(Movement.NextPoint, false, 1f);


            // Ready keeps the actor still until checkReadyMotion sees the ActionStart clip finish.
            AttackerState.ActorState = eAttackerState.Ready;
            FtHudManager.Instance.CreateHealthBar(this);

            // 타격시 깜빡이는 이펙트를 위한 변수
            Production.LstMatTarget = this.gameObject.GetComponentsInChildren<SkinnedMeshRenderer>(true).ToList();

            OnBirth();
        }

        /// <summary>
        /// Death is tested after UpdateAbnormal and before the attack, skill and movement steps, so
        /// an actor at zero HP skips all three steps in that frame.
        /// </summary>
        public override void Update()
        {
            // 게임 정지일 때 return
            if (FtDataCenter.Instance.Pause)
                return;

            checkReadyMotion();
            // 대기 중이면 리턴
            if (AttackerState.ActorState == eAttackerState.Ready)
                return;

            UpdateAbnormal();

            // While HP stays at or below zero, OnDie runs every frame. The first call starts the
            // death; later calls wait for the Die clip to finish and then remove the actor.
            if (_hp <= 0)
            {
                OnDie();
                return;

            }

            checkAttackMotion();
            checkSkillMotion();
            updateSkillMotion();
            updateMovement();

        }


        protected override void OnDie()
        {
            // Runs only the first time: it counts the kill, adds RewardScore to the stage score,
            // refreshes the top bar, starts the Die animation and drops the actor from tracking.
            // checkAttackMotion ends an attack by zeroing HP, so an attacker that reaches the
            // castle also passes through here and is counted and scored the same way.
            if (false == IsDeadMotion)
            {
                FtScene_InGame.Instance.StageWave.WState.CurDeathAttackerCount++;

                FtDynamicTextManager.Instance.GetDynamicText(eDynamicText.InGameCurKillMonster).SetDynamicValue(FtScene_InGame.Instance.StageWave.WState.CurDeathAttackerCount, false);

                JSingleton<FtWindowManager>.Instance.InGame.Popup.TopUI.SetGlowNotice(FtPopup_InGame_TopBar.eGlowType.Monster);

                // 처치 보상 지급
                var rewardScore = DataInfo_Attacker.RewardScore;

                FtDataCenter.Instance.CurrentStage.Score += rewardScore;
                FtDynamicTextManager.Instance.GetDynamicText(eDynamicText.InGameScore).SetDynamicValue(FtDataCenter.Instance.CurrentStage.Score, true);

                JSingleton<FtWindowManager>.Instance.InGame.Popup.TopUI.SetGlowNotice(FtPopup_InGame_TopBar.eGlowType.Score);


                // 몬스터 죽는 모션으로

                _deadMotion = true;
                _animator.SetTrigger("Die");
                AttackerState.ActorState = eAttackerState.Die;

                // 몬스터 파괴 파티클
                EmitDestroyEffect(GetObjectCenterPosition());

                // 추적 목록에서만 뺀다 (파괴는 죽는 모션이 끝난 뒤)
                StageActor.RemoveActor(this, false);

            }
            else
            {
                // 죽는 모션이 끝나면 제거
                if (updateRemoveAlpha())
                {
                    if (OnRemove == false)
                    {
                        _onRemove = true;
                    }
                }
            }

            // After the Die clip has finished, the total dead count goes up and RemoveActor is
            // called with true, unlike the earlier call with false.
            if (OnRemove)
            {
                StageWave.WState.CurDeadTotalAttakerCount++;

                StageActor.RemoveActor(this, true);
            }


        }

        /// <summary>
        /// 죽는 모션이 끝났는지 확인
        /// </summary>
        public bool updateRemoveAlpha()
        {
            // Returns CheckDeadMotion's result unchanged; no alpha value is touched here.
            if (CheckDeadMotion() == false) return false;

            return true;
        }

        protected override void OnHitSingle()
        {
            if (IsLive == false)
                return;
        }
        protected override void OnHitSplash()
        {
            if (IsLive == false)
                return;
        }
        protected override void OnHitDoT()
        {
            if (IsLive == false)
                return;
        }
        protected override void OnHitRange()
        {
            if (IsLive == false)
                return;
        }
        protected override void OnHitChannel()
        {
            if (IsLive == false)
                return;
        }
        protected override void OnHitChain()
        {
            if (IsLive == false)
                return;
        }

        // 몬스터 기본 공격 시 로드한 이펙트 Bullet 발사
        public virtual void OnAttack()
        {
            // Fires the default skill's projectile from this actor's center to the castle's
            // center. It does nothing if there is no castle or no default skill.
            var targetCastle = AttackData.TargetCastle;

            if (null == targetCastle)
                return;

            var skillData = AttackData.DefaultSkillData;
            if (null == skillData)
            {
                return;
            }

            var projectileEffect = skillData.ProjectileName;
            var newEffect = FtPrefabManager.Instance.NewEffect<FtBulletBase>(projectileEffect);
            var startPositon = GetObjectCenterPosition();
            var targetPosition = targetCastle.GetObjectCenterPosition();
            newEffect.Initialize(this, targetCastle, targetPosition, startPositon, InGame.EffectRoot, null);

        }

        // 보스 스킬 발동
        public virtual void OnSkill()
        {

        }

        /// <summary>
        /// Walks only while in Move and while the current clip name contains "Move". When the next
        /// target is the last path point (index &gt;= count - 1), the actor switches to Attack
        /// instead of moving. With 5 points, it halts on arriving at point 3, when NextPointIndex
        /// becomes 4.
        /// </summary>
        private void updateMovement()
        {
            // Indexing [0] assumes layer 0 is playing a clip; an empty clip-info array would
            // throw.
            var animationClip = _animator.GetCurrentAnimatorClipInfo(0)[0].clip;

            if ((AttackerState.ActorState != eAttackerState.Move) || animationClip.name.Contains("Move") == false)
            {
                return;
            }

            _animator.SetTrigger("Move");

            if (Movement.NextPointIndex >= StageGameMap.GetPointCount(PathIndex) - 1)
            {
                AttackerState.ActorState = eAttackerState.Attack;
                _animator.SetTrigger("MoveStop");
                _animator.SetTrigger("Attack");

                // Clearing the pending Move trigger keeps the animator from going back to the walk
                // after Attack.
                _animator.ResetTrigger("Move");

                return;
            }

            movePosition();
            applyRotation();

        }

        private void movePosition()
        {
            // MoveSpeed and _moveSpeedMul are added together, not multiplied, and then scaled by
            // frame time.
            float moveNextDistance = (Movement.MoveSpeed + _moveSpeedMul) * Time.deltaTime;

            bool checkDist = true;
            // Spends the step across points. For example, a step of 0.3 with 0.1 left to the next
            // point snaps onto that point, advances NextPointIndex and carries 0.2 toward the
            // following point. The loop stops once a partial step fits.
            do
            {
                // The point fetched by index is the same as Movement.NextPoint, because both are
                // updated together below.
                float curDistance = Vector3.Distance(Position, StageGameMap.GetPoint(PathIndex, Movement.NextPointIndex));

                if (curDistance > moveNextDistance)
                {
                    Vector3 direction = (Movement.NextPoint - transform.position).normalized;
                    transform.position += direction * moveNextDistance;

                    LookAt(Movement.NextPoint, true, 10f);

                    checkDist = false;
                }
                else
                {
                    transform.position = Movement.NextPoint;

                    Movement.NextPointIndex++;
                    Movement.NextPoint = StageGameMap.GetPoint(PathIndex, Movement.NextPointIndex);

                    moveNextDistance = moveNextDistance - curDistance;
                }


            }
            while (checkDist);

        }

        private void applyRotation()
        {
        }

        /// <summary>
        /// Leaves Ready once the ActionStart clip has played through once (normalizedTime 1 means
        /// one full play), then triggers ActionStart and Move. Any other clip keeps the actor
        /// waiting.
        /// </summary>
        public void checkReadyMotion()
        {
            if (AttackerState.ActorState != eAttackerState.Ready)
                return;



            var animationClip = _animator.GetCurrentAnimatorClipInfo(0)[0].clip;
            if (animationClip.name.Contains("ActionStart") || animationClip.name.Contains("ActionStart"))
            {
                if (_animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f)
                {
                    AttackerState.ActorState = eAttackerState.Move;
                    _animator.SetTrigger("ActionStart");
                    _animator.SetTrigger("Move");
                }
            }
        }

        /// <summary>
        /// True only when layer 0 is playing a clip whose name contains "Die" and that clip has
        /// reached its end.
        /// </summary>
        public bool CheckDeadMotion()
        {
            if (_animator.GetCurrentAnimatorClipInfo(0)[0].clip.name.Contains("Die"))
            {
                if (_animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Runs only in Attack. Each frame it keeps the Attack trigger set and Move cleared. Once a
        /// clip named with attack or Attack has played fully, HP is set to zero, and the next
        /// Update sends the actor into OnDie.
        /// </summary>
        public void checkAttackMotion()
        {
            if (AttackerState.ActorState != eAttackerState.Attack)
                return;


            _animator.SetTrigger("Attack");
            _animator.ResetTrigger("Move");

            var animationClip = _animator.GetCurrentAnimatorClipInfo(0)[0].clip;
            if (animationClip.name.Contains("attack") || animationClip.name.Contains("Attack"))
            {
                if (_animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f)
                {
                    // 적이 성을 넘보고 있다...
                    _hp = 0f;
                }
            }
        }


        /// <summary>
        /// The cooldown runs only outside Skill and Attack, and not at all without unique skills,
        /// which also keeps SkillCoolTime from reading a null SelectSkill. With a CoolTime of 4 at
        /// 60 fps, Skill starts after about 240 qualifying frames.
        /// </summary>
        public virtual void checkSkillMotion()
        {
            if (AttackerState.ActorState == eAttackerState.Skill || AttackData.UniqueSkillData.Length == 0 || AttackerState.ActorState == eAttackerState.Attack)
                return;

            AttackData.SkillTimer += Time.deltaTime;
            if (AttackData.SkillTimer >= AttackData.SkillCoolTime)
            {
                AttackData.SkillTimer = 0f;
                AttackerState.ActorState = eAttackerState.Skill;
                Animator.SetTrigger("Skill");
            }
        }

        /// <summary>
        /// Sends MoveStop every frame while in Skill; the walk also halts there because
        /// updateMovement requires Move.
        /// </summary>
        public virtual void updateSkillMotion()
        {
            if (AttackerState.ActorState != eAttackerState.Skill)
                return;

            Animator.SetTrigger("MoveStop");
        }

        /// <summary>
        /// 스킬 타겟 지정
        /// 현재 몬스터와 가장 가까운 Defender를 타겟으로 지정
        /// </summary>
        public void FindSkillTargetDefender()
        {
            // Starts from the defender already held in TargetDefender, so a call never swaps it
            // for a farther one. With no defenders and no previous target, TargetDefender stays
            // null.
            var lstDefenders = InGame.StageActor.Defenders.ToList();
            lstDefenders.ForEach(d =>
            {
                if (AttackData.TargetDefender == null)
                {
                    AttackData.TargetDefender = d;
                    return;
                }

                var dist = Vector3.Distance(AttackData.TargetDefender.Position, Position);
                if (Vector3.Distance(d.Position, Position) < dist)
                {
                    AttackData.TargetDefender = d;
                }
            });
        }

    }
}
