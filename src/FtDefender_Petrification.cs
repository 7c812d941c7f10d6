/*
 * Tower whose FireBullet always returns null, so FireBullets yields one null element.
 */
using UnityEngine;

namespace Zensator.DreamTower
{
    /// <summary>
    /// 석화 타워
    /// </summary>
    public class FtDefender_Petrification : FtDefender
    {
        protected override FtBulletBase FireBullet()
        {
            return null;
        }
    }
}
