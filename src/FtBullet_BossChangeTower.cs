/*
 * Boss skill that moves towers to other construct points. Update ignores the base homing and
 * instead runs timed stages, with each stage's flag switching on the next. First comes a start
 * delay. Then up to MaxChangeCount defenders are chosen and each is given a new point. Next, a
 * targeting effect is spawned on one chosen tower per interval. After a final delay every tower is
 * moved, the owning attacker returns to Move, the tower block image is hidden, input goes back to
 * Normal and the object destroys itself. If no towers are found, it ends early after restoring the
 * owner and the image.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Zensator.DreamTower
{
    public class FtBullet_BossChangeTower : FtBulletBase
    {
        #region 멤버
        public NSubEffect SubEffect = new NSubEffect();
        public NTime Times = new NTime();

        /// <summary>
        /// These are parallel lists: ChangeTargets[i] moves to ChangePoints[i].
        /// </summary>
        public List<FtDefender> ChangeTargets = new List<FtDefender>();
        public List<FtConstructPoint> ChangePoints = new List<FtConstructPoint>();

        public int MaxChangeCount = 7;
        bool updateStartDelay = true;
        #endregion

        #region 이펙트 관련
        /// <summary>
        /// Index of the next chosen tower to receive a targeting effect.
        /// </summary>
        public int emmitTargetTowerEffectIndex = 0;

        private bool emmitTargetPointEffect = false;
        private bool changeTower = false;
        private bool findTarget = false;
        #endregion

        #region override
        public override void Initialize(FtActor owner, FtActor target, Vector3 targetPoint, Vector3 startPos, Transform parent = null, FtDataInfo_Skill skillData = null)
        {
            base.Initialize(owner, target, targetPoint, startPos, parent, skillData);

            Data.MySphereCollier = this.gameObject.GetComponent<SphereCollider>();
            // Both lists are emptied so that the target search starts fresh.
            ChangeTargets.Clear();
            ChangePoints.Clear();
        }

        public override void Update()
        {
            // The base Update is not called, so this bullet never moves toward or hits anything.
            if (FtDataCenter.Instance.Pause || this.State.Hitted)
                return;

            // The stages run in this order within a frame, so the frame that ends the delay also
            // starts the target search and the first timer tick.
            updateStartDelayTime();
            emittedTargetPointEffect();
            changeTargetTower();
        }

        public void updateStartDelayTime()
        {
            if (!updateStartDelay)
                return;

            Times.StartDelayTimer += Time.deltaTime;

            // With StartDelayTime 0.5, the next stage begins on the first frame after 0.5 s have
            // accumulated.
            if (Times.StartDelayTimer > Times.StartDelayTime)
            {
                emmitTargetPointEffect = true;
                updateStartDelay = false;
                findTarget = true;
            }
        }

        // 타겟이 되는 타워 이펙트 생성
        protected void emittedTargetPointEffect()
        {
            if (!emmitTargetPointEffect)
                return;

            // 바뀌 타워를 찾는다
            findTargetTower();

            // 탐색 없을 시 - 제거
            if (ChangeTargets.Count == 0)
            {
                emmitTargetPointEffect = false;
                findTarget = false;
                changeTower = false;

                // The cast assumes the owner is an FtAttacker.
                FtAttacker _owner = (FtAttacker)this.State.Owner;
                _owner.AttackerState.ActorState = eAttackerState.Move;
                _owner.Animator.SetTrigger(eStateInfo.Move.ToString());
                JSingleton<FtWindowManager>.Instance.InGameTowerBlockImage.gameObject.SetActive(false);

                Object.Destroy(this.gameObject);
                return;
            }

            // findTargetTower resets this timer, so the first effect comes one full interval after
            // targeting. With 3 targets and a 0.1 s interval, effects appear about 0.1, 0.2 and
            // 0.3 s in, and the move follows 1 s after the last.
            Times.TargetingProductionTimer += Time.deltaTime;
            if (Times.TargetingProductionTime <= Times.TargetingProductionTimer)
            {
                Times.TargetingProductionTimer = 0f;

                var pos = ChangeTargets[emmitTargetTowerEffectIndex].Position;

                //타겟 이펙트
                FtPrefabManager.Instance.NewEffect(SubEffect.TargetPointEffectName, pos, Quaternion.identity, InGame.EffectRoot);

                emmitTargetTowerEffectIndex++;

                if (emmitTargetTowerEffectIndex >= ChangeTargets.Count)
                {
                    // The move delay counts from the frame of the last targeting effect.
                    Times.ChangeTowerDelayTimer = 0;
                    emmitTargetPointEffect = false;
                    changeTower = true;
                }
            }
        }

        protected void findTargetTower()
        {
            if (!findTarget)
                return;

            var _towers = FtScene_InGame.Instance.StageActor.Defenders.ToList();

            // If there are no defenders, findTarget stays set and ChangeTargets stays empty, so
            // the caller ends the skill.
            if (_towers.Count == 0)
                return;

            //// 찾을 타워를 설정
            if (_towers.Count <= this.MaxChangeCount)
            {
                ChangeTargets = _towers;
            }
            else
            {
                int tryCount = 0;
                bool findLoop = true;
                var tempList = new List<FtDefender>();

                do
                {
                    int randIndex = JUtil.RandomRange(0, _towers.Count);
                    if (!tempList.Contains(_towers[randIndex]))
                    {
                        tempList.Add(_towers[randIndex]);
                    }

                    if (tempList.Count == this.MaxChangeCount)
                    {
                        findLoop = false;
                        ChangeTargets = tempList;
                    }

                    tryCount++;
                    // If the 1000-try cap is reached first, ChangeTargets is not replaced.
                    if (tryCount > 1000)
                    {
                        findLoop = false;
                    }

                } while (findLoop);
            }


            //// 설치 가능한 공간 중 타겟을 가질 수 있는곳을 설정

            FtConstructPoint[] _points = FtScene_InGame.Instance.StageGameMap.GetConstructPoints;
            // The candidates are the empty points plus the points held by the chosen towers, so
            // towers move only into empty places or into each other's spots. For example, 2 empty
            // points and 3 chosen towers give 5 candidates.
            var _changeablePoints = new List<FtConstructPoint>();

            for (int i = 0; i < _points.Length; i++)
            {
                FtConstructPoint point = _points[i];

                if (point.MyDefender == null)
                {
                    _changeablePoints.Add(point);
                    continue;
                }

                foreach (var defender in ChangeTargets)
                {
                    if (defender == point.MyDefender)
                    {
                        _changeablePoints.Add(point);
                        break;
                    }
                }
            }

            // Each target gets a distinct point other than its own. The pick is capped at 1000
            // tries; a target that finds none keeps its own point, so ChangePoints pairs with ChangeTargets.
            var _targetPois = new List<int>();
            foreach (FtDefender target in this.ChangeTargets)
            {
                int tryCount = 0;
                var _targetPoi = target.DefenderState.MyPoint;

                // This is the target's own point within the candidates, used to exclude it from
                // the draw.
                int nowPointInx = _changeablePoints.FindIndex(p => p == _targetPoi);

                bool findLoop = true;

                do
                {
                    tryCount++;

                    int randIndex = JUtil.RandomRange(0, _changeablePoints.Count);

                    // Chosen indexes stay distinct, so no two towers are sent to the same point.
                    if (randIndex != nowPointInx && !_targetPois.Contains(randIndex))
                    {
                        findLoop = false;
                        _targetPois.Add(randIndex);
                    }
                    else if (tryCount > 1000)
                    {
                        findLoop = false;
                        _targetPois.Add(nowPointInx);
                    }

                } while (findLoop);
            }

            // ChangePoints is rebuilt in target order, matching ChangeTargets index for index.
            ChangePoints.Clear();
            foreach (var index in _targetPois)
            {
                ChangePoints.Add(_changeablePoints[index]);
            }

            // Clearing the flag stops the search from repeating on later frames.
            findTarget = false;
            Times.TargetingProductionTimer = 0;
        }

        // 타워 변경
        protected void changeTargetTower()
        {
            if (!changeTower)
                return;

            Times.ChangeTowerDelayTimer += Time.deltaTime;
            if (Times.ChangeTowerDelayTime <= Times.ChangeTowerDelayTimer)
            {
                // The loop reads ChangePoints[i] for each target, relying on the two lists having
                // the same length.
                for (int i = 0; i < ChangeTargets.Count; i++)
                {
                    var target = ChangeTargets[i];
                    var changePoint = ChangePoints[i];

                    //사라진 타워 이펙트 생성
                    FtPrefabManager.Instance.NewEffect(SubEffect.TargetChangeEffectName, target.Position, Quaternion.identity, InGame.EffectRoot);
                    // The tower's local position is set to the new point's position.
                    target.transform.localPosition = changePoint.Position;

                    // The tower leaves its old point before it registers at the new one, unless a tower
                    // moved earlier in this loop already stands there.
                    if (target.DefenderState.MyPoint.MyDefender == target)
                        target.DefenderState.MyPoint.UnRegisterDefender();
                    target.DefenderState.MyPoint = changePoint;
                    changePoint.RegisterDefender(target);

                    //옮겨진 타워 이펙트 생성
                    FtPrefabManager.Instance.NewEffect(SubEffect.TargetChangeEffectName, changePoint.Position, Quaternion.identity, InGame.EffectRoot);

                }

                //이동으로 다시 이동
                FtAttacker _attacker = ((FtAttacker)this.State.Owner);
                // The casted owner is null-checked here before it is set back to Move.
                if (null != _attacker)
                {
                    _attacker.AttackerState.ActorState = eAttackerState.Move;
                    _attacker.Animator.SetTrigger(eStateInfo.Move.ToString());
                }

                JSingleton<FtWindowManager>.Instance.InGameTowerBlockImage.gameObject.SetActive(false);

                // 기본 상태로 변경
                FtScene_InGame.Instance.UserInput.ChangeState(eInputState.Normal);

                changeTower = false;

                Object.Destroy(this.gameObject);
            }
        }
        #endregion

        #region member
        [System.Serializable]
        public class NSubEffect
        {
            public string TargetPointEffectName;
            public string TargetChangeEffectName;
        }

        [System.Serializable]
        public class NTime
        {
            public float StartDelayTimer;
            public float TargetingProductionTimer; //타겟 이펙트
            public float ChangeTowerDelayTimer;

            public float StartDelayTime = 0.5f;
            public float TargetingProductionTime = 0.1f;
            public float ChangeTowerDelayTime = 1f;
        }
        #endregion
    }
}
