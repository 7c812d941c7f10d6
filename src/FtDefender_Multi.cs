/*
 * Tower whose FireBullet always returns null, so FireBullets yields one null element.
 */
using UnityEngine;

namespace Zensator.DreamTower
{
    /// <summary>
    /// 멀티타워
    /// </summary>
    public class FtDefender_Multi : FtDefender
    {
        protected override FtBulletBase FireBullet()
        {
            return null;
        }
    }
}
