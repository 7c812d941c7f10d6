/*
 * Effect spawned on a tower to delete it. Once DeleteDelayTime has passed, it unregisters the
 * tower from its construct point and removes the actor. It then waits until none of its particle
 * systems is playing and destroys itself. A null target skips the deletion and goes straight to
 * the fade-out wait.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Zensator.DreamTower
{
    public class FtBullet_BossDeleteTowerHit : MonoBehaviour
    {
        protected FtDefender targetTower;
        protected bool isDeleteTower;
        public float DeleteDelayTimer;

        public void Awake()
        {
            psLst.Clear();
            // The true argument also collects particle systems on inactive children.
            psLst = this.gameObject.GetComponentsInChildren<ParticleSystem>(true).ToList();
        }

        public void Update()
        {
            // checkDie runs first, so self-destruction comes at the earliest one frame after the
            // deletion.
            checkDie();
            checkTowerDelete();
        }

        public void Initialize(FtDefender target)
        {
            // Initialize resets the deletion flag and timer so the countdown starts from zero for
            // this target.
            isDeleteTower = false;
            DeleteDelayTimer = 0;
            targetTower = target;
        }

        private void checkDie()
        {
            if (!isDeleteTower)
                return;

            int playCount = 0;
            psLst.ForEach(ps => {
                if (ps.isPlaying)
                    playCount++;
            });

            if (playCount == 0)
                Destroy(this.gameObject);
        }

        private void checkTowerDelete()
        {
            if (isDeleteTower)
                return;

            if (null == targetTower)
            {
                isDeleteTower = true;
                return;
            }

            DeleteDelayTimer += Time.deltaTime;
            // The comparison is strict: with a 0.8 s delay, deletion happens on the first frame
            // where more than 0.8 s have accumulated.
            if (DeleteDelayTime < DeleteDelayTimer)
            {
                // The tower is freed from its point before the actor is removed.
                targetTower.DefenderState.MyPoint.UnRegisterDefender();
                FtScene_InGame.Instance.StageActor.RemoveActor(targetTower, true);

                isDeleteTower = true;
            }
        }

        protected List<ParticleSystem> psLst = new List<ParticleSystem>();
        public float DeleteDelayTime = 0.8f;
    }
}
