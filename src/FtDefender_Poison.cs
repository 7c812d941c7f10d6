/*
 * Tower whose FireBullet always returns null, so FireBullets yields one null element.
 */
using UnityEngine;

namespace Zensator.DreamTower
{
    /// <summary>
    /// 독타워
    /// </summary>
    public class FtDefender_Poison : FtDefender
    {
        protected override FtBulletBase FireBullet()
        {
            return null;
        }
    }
}
