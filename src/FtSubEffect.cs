/*
 * Self-cleaning effect: on Awake it starts every child particle system, including inactive ones,
 * and it destroys its object on the first Update in which none is playing, which includes the case
 * where it has no particle systems at all.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Zensator.DreamTower
{
    public class FtSubEffect : MonoBehaviour
    {
        public List<ParticleSystem> PsLst = new List<ParticleSystem>();
        public void Awake()
        {
            PsLst.Clear();
            PsLst = this.gameObject.GetComponentsInChildren<ParticleSystem>(true).ToList();
            foreach (ParticleSystem ps in PsLst)
            {
                ps.Play();
            }
        }

        public void Update()
        {
            int playCount = 0;
            PsLst.ForEach(ps => {
                if (ps.isPlaying)
                    playCount++;
            });

            if (playCount == 0)
                Destroy(this.gameObject);
        }
    }
}
