/*
 * Castle that attackers march to; its HP serves as the heart count. Each call to
 * Initialize_Destination makes that instance the static Instance that attackers target.
 */
using UnityEngine;

namespace Zensator.DreamTower
{
    /// <summary>
    /// 목적지 성
    /// </summary>
    public class FtDestination : FtActor
    {
        public static FtDestination Instance;
        public override eActorType ActorType => eActorType.Destination;

        /// <summary>
        /// The float HP is truncated, so 2.7 reads as 2 hearts.
        /// </summary>
        public int HeartCount { get { return (int)_hp; } set { _hp = value; } }
        public void Initialize_Destination(JDataInfo di, Vector3 startPos)
        {
            Instance = this;

            base.Initialize(di);
            this.gameObject.transform.localPosition = startPos;

            _maxHp = _hp = InGame.DataInfo_Stage.StartHeart;
        }
    }


}
