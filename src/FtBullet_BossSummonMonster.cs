/*
 * Boss skill that summons attackers onto path points. Once, it gathers every path point except the
 * start, move-end and destination points, then keeps either all of them or a random distinct
 * subset of the size given by the skill's SubParam1. Every EmmitTime it spawns a sub effect at the
 * next chosen point, and each sub effect creates an attacker of the type given by SubParam2. After
 * the last spawn the summoned count is added to the wave and total death counts. When every sub
 * effect reports complete, the attackers are activated, the owner returns to Move and everything
 * is destroyed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Zensator.DreamTower
{
    public class FtBullet_BossSummonMonster : FtBulletBase
    {
        /// <summary>
        /// Each entry is a running serial number paired with a (path index, point index) pair. The
        /// serial keeps every entry distinct.
        /// </summary>
        public List<KeyValuePair<int, KeyValuePair<int, int>>> SummonPoints = new List<KeyValuePair<int, KeyValuePair<int, int>>>();
        public List<FtBullet_BossSummonMonsterSub> SubEffects = new List<FtBullet_BossSummonMonsterSub>();

        /// <summary>
        /// The maximum is parsed from the skill's SubParam1, so that value must be an integer
        /// string.
        /// </summary>
        public int SummonMonsterMaxCount;
        public int SummonMonsterCount;

        public bool IsFindTarget;
        public float EmmitTimer;
        public float EmmitTime = 0.1f;

        public override void Initialize(FtActor owner, FtActor target, Vector3 targetPoint, Vector3 startPos, Transform parent = null, FtDataInfo_Skill skillData = null)
        {
            base.Initialize(owner, target, targetPoint, startPos, parent, skillData);

            Data.MySphereCollier = this.gameObject.GetComponent<SphereCollider>();

            SummonMonsterCount = 0;
            SummonMonsterMaxCount = int.Parse(skillData.SubParam1);
            SubEffects.Clear();
        }

        public override void Update()
        {
            if (FtDataCenter.Instance.Pause || this.State.Hitted)
                return;

            // The three steps run each frame in this order. findPoint does work only on its first
            // call.
            findPoint();
            emmitSummonPoint();

            ActiveSummonMonster();
        }

        private void findPoint()
        {
            if (IsFindTarget)
                return;

            IsFindTarget = true;

            SummonPoints.Clear();

            List<KeyValuePair<int, KeyValuePair<int, int>>> allPoints = new List<KeyValuePair<int, KeyValuePair<int, int>>>();

            var allPaths = StageGameMap.AllPath;

            int count = 0;
            for (int pathIndex = 0; pathIndex < allPaths.Length; pathIndex++)
            {
                for (int pointIndex = 0; pointIndex < allPaths[pathIndex].Points.Count; pointIndex++)
                {
                    var path = allPaths[pathIndex];
                    var _point = path.Points[pointIndex];

                    if (_point == path.StartPoint || _point == path.MoveEndPoint || _point == path.DestinationPoint)
                        continue;

                    // count numbers the eligible points across all paths. For example, paths with
                    // 3 and 2 eligible points give serials 0..4.
                    allPoints.Add(new KeyValuePair<int, KeyValuePair<int, int>>(count, new KeyValuePair<int, int>(pathIndex, pointIndex)));
                    count++;
                }
            }

            // When there are more eligible points than the maximum, distinct entries are drawn at
            // random until the maximum is reached. Otherwise every eligible point is used.
            if(allPoints.Count > SummonMonsterMaxCount)
            {
                bool findLoop = true;

                while (findLoop)
                {
                    int randInx = JUtil.RandomRange(0, allPoints.Count);
                    var _point = allPoints[randInx];
                    if(!SummonPoints.Contains(_point))
                    {
                        SummonPoints.Add(_point);
                    }

                    if (SummonPoints.Count >= SummonMonsterMaxCount)
                        findLoop = false;
                }
            }
            else
            {
                SummonPoints = allPoints;
            }
        }

        private void emmitSummonPoint()
        {
            if (SummonMonsterCount >= SummonMonsterMaxCount)
                return;

            EmmitTimer += Time.deltaTime;

            // Spawns are spaced at least EmmitTime apart. With 0.1 s and 4 points, spawns come at
            // about 0.1, 0.2, 0.3 and 0.4 s.
            if (EmmitTime > EmmitTimer)
                return;

            string _effName = Data.HitEffectName; //FtBullet_Boss_Summon_Monster_Sub 프리팹

            int usePathIndex = SummonPoints[SummonMonsterCount].Value.Key;
            int currentPointIndex = SummonPoints[SummonMonsterCount].Value.Value;

            Vector3 worldPos = StageGameMap.GetPoint(usePathIndex, currentPointIndex);
            var effect = FtPrefabManager.Instance.NewEffect<FtBullet_BossSummonMonsterSub>(_effName, worldPos, Quaternion.identity, InGame.EffectRoot);
            // SubParam2 is parsed as the attacker type key of the summoned monsters.
            int key = int.Parse(Data.SkillData.SubParam2);
            effect.Initialize(key, usePathIndex, currentPointIndex);
            SubEffects.Add(effect);
            EmmitTimer = 0;
            SummonMonsterCount++;

            // Once every chosen point has a spawn, the count is raised to the maximum to stop
            // further spawns, and the number of points is added to both death counters. For
            // example, a maximum of 5 with only 3 eligible points adds 3.
            if(SummonMonsterCount == SummonPoints.Count)
            {
                SummonMonsterCount = SummonMonsterMaxCount;
                StageWave.WState.WaveAttackerDeathCount += SummonPoints.Count;        // 스테이지 누적 처치 수 갱신
                StageWave.WState.TotalAttackerDeathCount += SummonPoints.Count;        // 스테이지 누적 처치 수 갱신
                FtDynamicTextManager.Instance.GetDynamicText(eDynamicText.InGameMaxKillMonster).SetDynamicValue(StageWave.WState.WaveAttackerDeathCount, true);
            }
            else
            {
                // Otherwise the counters grow by the maximum when the count reaches it.
                if (SummonMonsterCount == SummonMonsterMaxCount)
                {
                    StageWave.WState.WaveAttackerDeathCount += SummonMonsterMaxCount;        // 스테이지 누적 처치 수 갱신
                    StageWave.WState.TotalAttackerDeathCount += SummonMonsterMaxCount;        // 스테이지 누적 처치 수 갱신
                    FtDynamicTextManager.Instance.GetDynamicText(eDynamicText.InGameMaxKillMonster).SetDynamicValue(StageWave.WState.WaveAttackerDeathCount, true);
                }
            }
        }

        private void ActiveSummonMonster()
        {
            // The empty check keeps the skill from finishing before the first sub effect exists.
            if (SubEffects.Count == 0)
                return;

            var completeSubEffect = SubEffects.FindAll(e => e.IsComplete);

            // Nothing happens until every spawned sub effect reports IsComplete.
            if (SubEffects.Count != completeSubEffect.Count)
                return;

            SubEffects.ForEach(d => {
                // Each summoned attacker is activated before its sub effect object is destroyed.
                d.SAttacker.ActiveAttacker();
                Destroy(d.gameObject);
            });

            FtAttacker _owner = (FtAttacker)this.State.Owner;
            _owner.Animator.SetTrigger(eStateInfo.Move.ToString());
            _owner.AttackerState.ActorState = eAttackerState.Move;
            Destroy(this.gameObject);
        }
    }
}
