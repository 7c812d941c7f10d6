/*
 * Sets up global start state: when the root's VirtualServer setting is on, Initialize gives the
 * data center a local user whose LastStageClear is 100.
 */
using UnityEngine;

namespace Zensator.DreamTower
{
    public class FtBase
    {
        public static bool ReleaseVersion = false;
        public static void Initialize()
        {
            if (FtRoot.Instance.Setting.VirtualServer == true)
            {
                InitVirtualServer();
            }
        }

        static private void InitVirtualServer()
        {
            FtRoot.Instance.Managers.DataCenter.NetUser = new FtNetData_User
            {
                LastStageClear = 100
            };
        }
    }
}
