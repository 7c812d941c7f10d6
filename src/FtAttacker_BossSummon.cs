/*
 * Summoned attacker that can start partway along a path. Initialize_SummonAttacker builds it
 * without base.Initialize, places it on an existing path point and leaves it inert. Update does
 * nothing and the stage does not track it until ActiveAttacker is called. Its skill spawns the
 * first unique skill's projectile, as the other bosses do.
 */
using UnityEngine;
using DG.Tweening;
using System.Linq;

namespace Zensator.DreamTower
{
    /// <summary>
    /// 펜텀 소환
    /// </summary>
    public class FtAttacker_BossSummon : FtAttacker
    {
        public bool ActiveUpdate = false;

        /// <summary>
        /// Sets up the animator and a Buffs child transform itself because base.Initialize is not
        /// called, and it never calls OnBirth. A currentPointIndex of 2 places it on point 2,
        /// heading for point 3.
        /// </summary>
        public void Initialize_SummonAttacker(FtDataInfo_StageAttacker di, int currentPointIndex)
        {
            _animator = GetComponentInChildren<Animator>();

            _rootBuff = new GameObject("Buffs").transform;
            _rootBuff.parent = transform;
            _rootBuff.localPosition = Vector3.zero;
            _rootBuff.localRotation = Quaternion.identity;
            _rootBuff.localScale = Vector3.one;

            AttackerState.IsDeathByShot = false;

            DataInfo.StageAttacker = di;
            Movement.MoveSpeed = DataInfo.StageAttacker.DataInfo_Attacker.MoveSpeed;
            _hp = DataInfo.StageAttacker.DataInfo_Attacker.HP;
            _maxHp = _hp; // MeterBar 설정

            AttackData.InitAttackData(DataInfo_Attacker);


            AttackerState.ActorState = eAttackerState.Ready;

            // 현재 경로 포인트 위치에 소환
            this.gameObject.transform.localPosition = StageGameMap.GetPoint(PathIndex, currentPointIndex);
            Movement.NextPointIndex = currentPointIndex + 1;
            Movement.NextPoint = StageGameMap.GetPoint(PathIndex, Movement.NextPointIndex);

            LookAt(Movement.NextPoint, false, 1f);

            FtHudManager.Instance.CreateHealthBar(this);

            // 타격시 깜빡이는 이펙트를 위한 변수
            Production.LstMatTarget = this.gameObject.GetComponentsInChildren<SkinnedMeshRenderer>(true).ToList();
        }

        /// <summary>
        /// Stays completely idle, with no pause check, animation or death handling, until
        /// ActiveUpdate is set.
        /// </summary>
        public override void Update()
        {
            if (ActiveUpdate == false)
            {
                return;
            }

            base.Update();
        }

        /// <summary>
        /// Must follow Initialize_SummonAttacker: it registers with StageActor and then lets Update
        /// run, which begins with the Ready wait for ActionStart.
        /// </summary>
        public void ActiveAttacker()
        {
            StageActor.AddActor(this);

            ActiveUpdate = true;
        }

        public override void OnSkill()
        {
            var skillData = AttackData.UniqueSkillData[0];
            var projectileEffect = skillData.ProjectileName;
            var newEffect = FtPrefabManager.Instance.NewEffect<FtBullet_BossChangeTower>(projectileEffect, Position, Quaternion.identity, InGame.EffectRoot);
            newEffect.Initialize(this, null, Vector3.zero, this.Position, InGame.EffectRoot, skillData);
        }
    }
}
