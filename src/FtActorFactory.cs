/*
 * Builds stage actors from data records: it asks FtPrefabManager for an instance of the named
 * prefab, then runs that type's own initializer on it. The defender and attacker builders return
 * null when the record has no resource name, so callers must handle a missing actor. A new
 * defender is also registered on the construct point it was built for.
 */
using UnityEngine;

namespace Zensator.DreamTower
{
    public class FtActorFactory
    {
        public static void StartStage(int stage)
        {
        }

        public static void EndStage()
        {
        }

        public static FtDefender MakeDefender(FtDataInfo_Defender di_defender, FtConstructPoint point)
        {
            if (string.IsNullOrEmpty(di_defender.ResourceName))
                return null;

            // The defender is spawned at the world origin with identity rotation, and
            // Initialize_Defender runs on it before the point registers it.
            FtDefender ret = FtPrefabManager.Instance.NewDefender(di_defender.ResourceName, Vector3.zero, Quaternion.identity);
            ret.Initialize_Defender(di_defender, point);
            point.RegisterDefender(ret);

            return ret;
        }

        public static FtAttacker MakeAttacker(FtDataInfo_StageAttacker di_attacker)
        {
            if (null == di_attacker.DataInfo_Attacker.ResourceName || "" == di_attacker.DataInfo_Attacker.ResourceName)
                return null;

            FtAttacker ret = FtPrefabManager.Instance.NewAttaker(di_attacker.DataInfo_Attacker.ResourceName);
            ret.Initialize_Attacker(di_attacker);

            return ret;
        }

        public static FtDestination MakeDestination(string resName)
        {
            return FtPrefabManager.Instance.NewDestination(resName);
        }

        public static FtAttacker_BossSummon MakeSummonAttacker(FtDataInfo_StageAttacker di_attacker, int currentPointIndex)
        {
            if (null == di_attacker.DataInfo_Attacker.ResourceName || "" == di_attacker.DataInfo_Attacker.ResourceName)
                return null;

            // The cast throws InvalidCastException unless the named prefab yields an
            // FtAttacker_BossSummon, so summon records must name such a prefab.
            FtAttacker_BossSummon ret = (FtAttacker_BossSummon)FtPrefabManager.Instance.NewAttaker(di_attacker.DataInfo_Attacker.ResourceName);
            ret.Initialize_SummonAttacker(di_attacker, currentPointIndex);

            return ret;
        }
    }
}
