/*
 * Holds the stage's path and construct-point arrays and turns screen taps into a picked defender,
 * attacker or free construct point. SetPaths and SetConstructPoint fill the arrays, the getters
 * read them and EndStage drops them, so the setters must run each stage before StartStage or any
 * getter. Picking casts a ray from the main camera through the screen position and takes the first
 * hit that carries the wanted component on itself, a child or a parent.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Zensator.DreamTower
{
    public class FtStageGameMap : FtObject
    {
        protected FtGamePath[] _gamePath = null;
        protected FtConstructPoint[] _constructPoint = null;

        public void StartStage(FtDataInfo_Stage stageInfo)
        {
            // 목적지 세팅..
            if (null != _gamePath[0])
            {
                // Only path 0 decides whether a destination is made, and its DestinationPoint
                // places it whatever the path count.
                FtDestination ft_destination = FtActorFactory.MakeDestination(stageInfo.PrefabName_Destination);
                if (null == ft_destination)
                {
                    FtLogger.ColorWrite(eLoggerColor.GREEN_Notice, $"목적지 없음. [ {stageInfo.StageIndex} - {stageInfo.LevelIndex}]");
                    // Logs the stage and level index and leaves the stage without a destination.
                    return;
                }

                ft_destination.Initialize_Destination(null, GetDestinationPoint());
                ft_destination.gameObject.SetActive(true);
            }
        }

        public void EndStage()
        {
            // After these resets, the position getters and GetEmptyPoints throw until SetPaths and
            // SetConstructPoint are called again.
            _gamePath = null;
            _constructPoint = null;
        }

        public Vector3 GetStartPosition(int pathIndex)
        {
            // Path and point indices are not range-checked, so an out-of-range index throws.
            return _gamePath[pathIndex].StartPoint;
        }

        public Vector3 GetEndPosition(int pathIndex)
        {
            return _gamePath[pathIndex].MoveEndPoint;
        }

        public Vector3 GetDestinationPoint()
        {
            return _gamePath[0].DestinationPoint;
        }

        public Vector3 GetPoint(int pathIndex, int pointIndex)
        {
            return _gamePath[pathIndex].Points[pointIndex];
        }

        public int GetPointCount(int pathIndex)
        {
            return _gamePath[pathIndex].Points.Count;
        }

        public List<FtConstructPoint> GetEmptyPoints
        {
            get
            {
                // Builds a new list on each read, holding the points with no defender in array
                // order.
                return _constructPoint.ToList().FindAll(d => d.MyDefender == null);
            }
        }

        public FtConstructPoint[] GetConstructPoints
        {
            get { return _constructPoint; }
        }

        public FtGamePath[] AllPath
        {
            get { return _gamePath; }
        }

        public void SetPaths(FtGamePath[] paths)
        {
            _gamePath = paths;
        }

        public void SetPaths(List<FtGamePath> paths)
        {
            // The List overloads copy into a new array, so later edits to the list are not seen.
            // The array overloads keep the caller's array.
            _gamePath = paths.ToArray();
        }

        public void SetConstructPoint(FtConstructPoint[] points)
        {
            _constructPoint = points;
        }

        public void SetConstructPoint(List<FtConstructPoint> points)
        {
            _constructPoint = points.ToArray();
        }

        public virtual FtDefender PickDefender(Vector3 scnPos)
        {
            FtDefender ret = PickGameObject<FtDefender>(scnPos);
            if (null != ret)
            {
                FtLogger.ColorWrite(eLoggerColor.GREEN_Notice, "선택 디펜더 " + ret.gameObject.name);
            }
            return ret;
        }

        public virtual FtAttacker PickAttacker(Vector3 scnPos)
        {
            FtAttacker ret = PickGameObject<FtAttacker>(scnPos);
            if (null != ret)
            {
                FtLogger.ColorWrite(eLoggerColor.GREEN_Notice, "선택 어태커 " + ret.gameObject.name);
            }
            return ret;
        }

        public virtual FtConstructPoint PickConstructPoint(Vector3 scnPos)
        {
            FtConstructPoint ret = null;
            Ray ray = FtRoot.Instance.Setting.MainCamera.ScreenPointToRay(scnPos);
            // RaycastAll returns every hit along the ray in no guaranteed order, so the point
            // chosen below is not necessarily the closest.
            RaycastHit[] raycastHits = Physics.RaycastAll(ray, 9999999f);
            if (null == raycastHits || raycastHits.Length == 0)
                return null;

            FtConstructPoint point = null;
            for (int i = 0; i < raycastHits.Length; ++i)
            {
                RaycastHit hit = raycastHits[i];                
                // Looks on the hit object and its children first, then up its parents, so a
                // collider anywhere in a point's hierarchy counts.
                point = hit.transform.GetComponentInChildren<FtConstructPoint>();
                if(point == null)
                {
                    point = hit.transform.GetComponentInParent<FtConstructPoint>();
                }

                // Occupied points are skipped and the loop moves to the next hit, so a tap through
                // a built tower can still find another free point on the ray.
                if (null != point && point.MyDefender == null)
                {
                    ret = point;
                    break;
                }
            }

            if (null != ret)
            {
                FtLogger.ColorWrite(eLoggerColor.GREEN_Notice, "선택 건설 포인트 " + ret.gameObject.name);
            }
            return ret;
        }

        public virtual T PickGameObject<T>(Vector3 scnPos)
        {
            Ray ray = FtRoot.Instance.Setting.MainCamera.ScreenPointToRay(scnPos);
            RaycastHit[] raycastHits = Physics.RaycastAll(ray, 9999999f);
            // Returns default(T) when the ray hits nothing; the loop below also leaves default(T)
            // when no hit yields a T.
            if (null == raycastHits || raycastHits.Length == 0)
                return default(T);

            T ret = default(T);
            for (int i = 0; i < raycastHits.Length; ++i)
            {
                RaycastHit hit = raycastHits[i];
                ret = hit.transform.GetComponentInChildren<T>();
                if (ret == null)
                {
                    ret = hit.transform.GetComponentInParent<T>();
                }

                if (null != ret)
                    break;
            }

            return ret;
        }
    }
}
