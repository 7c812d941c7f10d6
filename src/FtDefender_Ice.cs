/*
 * Tower whose FireBullet always returns null, so FireBullets yields one null element.
 */
using UnityEngine;

namespace Zensator.DreamTower
{
    /// <summary>
    /// 냉기 타워
    /// </summary>
    public class FtDefender_Ice : FtDefender
    {
        protected override FtBulletBase FireBullet()
        {
            return null;
        }
    }
}
