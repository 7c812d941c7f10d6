/*
 * Standard projectile that uses the base homing and hit logic unchanged and only caches its
 * SphereCollider after base initialization, because the arrival check reads that collider's
 * radius.
 */
namespace Zensator.DreamTower
{
    public class FtBullet_AttackerDefault : FtBulletBase
    {
        #region 오버라이딩 : 상속 한번더
        public override void Update()
        {
            base.Update();
        }
        #endregion

        #region 오버라이딩 : BaseFtBullet

        public override void Initialize(FtActor owner, FtActor target, UnityEngine.Vector3 targetPoint, UnityEngine.Vector3 startPos, UnityEngine.Transform parent = null, FtDataInfo_Skill skillData = null)
        {
            base.Initialize(owner, target, targetPoint, startPos, parent, skillData);

            // The collider must be set before the first Update, since IsArrivedTarget reads its
            // radius.
            Data.MySphereCollier = this.gameObject.GetComponent<UnityEngine.SphereCollider>();
        }
        #endregion
    }
}
