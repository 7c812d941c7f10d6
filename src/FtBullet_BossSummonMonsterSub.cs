/*
 * Effect placed on a path point for a summoning boss. It stores stage data for a summoned
 * attacker, creates that attacker through the factory after SummonDelayTime, and then marks itself
 * complete once every child particle system has stopped. The owning skill reads IsComplete and
 * SAttacker.
 */
using UnityEngine;

namespace Zensator.DreamTower
{
    public class FtBullet_BossSummonMonsterSub : MonoBehaviour
    {
        public ParticleSystem[] Pss;

        public FtDataInfo_StageAttacker StageAttackerData;

        public FtAttacker_BossSummon SAttacker;
        public int UsePath;
        public int CurrentPointIndex;

        public float SummonDelayTime = 0.15f;
        public float SummonTimer;

        public bool IsSummon;
        public bool IsComplete;

        public void Initialize(int key, int usePath, int currentPointIndex)
        {
            // The record takes the current stage, sub-stage and wave. It uses key as the attacker
            // type and usePath as the path.
            this.StageAttackerData = new FtDataInfo_StageAttacker()
            {
                StageIndex = FtDataCenter.Instance.CurrentStage.StageIndex,
                SubStageIndex = FtDataCenter.Instance.CurrentStage.SubStageIndex,
                WaveIndex = FtScene_InGame.Instance.StageWave.CurrentWaveIndex,
                AttackerType = key,
                UsePathIndex = usePath,
            };


            UsePath = usePath;
            CurrentPointIndex = currentPointIndex;
            Pss = GetComponentsInChildren<ParticleSystem>();
        }

        private void Update()
        {
            SummonMonster();
            checkComplete();
        }

        private void SummonMonster()
        {
            if (IsSummon)
                return;

            SummonTimer += Time.deltaTime;

            // The comparison is strict: with a 0.15 s delay, the attacker is made on the first
            // frame after 0.15 s have accumulated.
            if (SummonTimer > SummonDelayTime)
            {
                SAttacker = FtActorFactory.MakeSummonAttacker(this.StageAttackerData, CurrentPointIndex);
                IsSummon = true;
            }
        }

        private void checkComplete()
        {
            if (!IsSummon)
                return;

            if (IsComplete)
                return;

            // The loop breaks on the first system that has not stopped, so IsComplete becomes true
            // only when every system has stopped.
            foreach (var p in Pss)
            {
                if (!p.isStopped)
                {
                    IsComplete = false;
                    break;
                }

                IsComplete = true;
            }
        }
    }
}
