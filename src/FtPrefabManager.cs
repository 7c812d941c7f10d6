/*
 * Creates scene objects from prefabs stored under Unity Resources folders. Awake publishes the
 * component through the static Instance and fills the folder prefixes. Each New method joins a
 * prefix with a resource name, loads the prefab with Resources.Load and instantiates a copy. A
 * missing prefab makes these methods return null or default(T) without instantiating anything.
 * Clones are switched active before the requested component or list is taken from them, except in
 * NewDestination. NewSprite loads a sprite without instantiating it.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

namespace Zensator.DreamTower
{
    public class FtPrefabManager : MonoBehaviour
    {

        public static FtPrefabManager Instance;

        ////////////////////////////////////////////////////////////////////////////////////

        public string ResourcePath_Background;      //앱 내 배경 프리팹
        /// <summary>
        /// The prefixes are set in initPath during Awake, so values entered in the Inspector are
        /// overwritten when Awake runs.
        /// </summary>
        public string ResourcePath_ConstructPoint;
        public string ResourcePath_Load;
        public string ResourcePath_Destination;
        public string ResourcePath_Actor_Defender;
        public string ResourcePath_Actor_Attacker;
        public string ResourcePath_Effect;          // 이펙트
        public string ResourcePath_Sprite;          // 스프라이트


        ////////////////////////////////////////////////////////////////////////////////////
        public List<string> EnableResourceName = new List<string>();





        ////////////////////////////////////////////////////////////////////////////////////
        public void Awake()
        {
            // The last FtPrefabManager to wake is the one Instance points to.
            Instance = this;

            EnableResourceName.Clear();

            initPath();
        }

        void initPath()
        {

            ResourcePath_Background = "00. Background/00. Maps/";
            ResourcePath_ConstructPoint = "00. Background/01. ConstructPoint/";
            ResourcePath_Load = "00. Background/02. Load/";
            ResourcePath_Destination = "00. Background/03. Destination/";
            ResourcePath_Actor_Defender = "01. Actor_Defender/";
            ResourcePath_Actor_Attacker = "02. Actor_Attacker/";
            ResourcePath_Effect = "03. Effect/";
            ResourcePath_Sprite = "04. Sprite/";

        }

        public FtDefender NewDefender(string defenderName, Vector3 position, Quaternion rotate)
        {
            // Each call loads the prefab and makes a new instance. GetComponent returns null when
            // the prefab root has no FtDefender, even though the clone already exists in the
            // scene.
            var objDefender = Resources.Load<GameObject>(ResourcePath_Actor_Defender + defenderName);

            if (objDefender == null)
                return null;

            var reObj = Instantiate(objDefender, position, rotate);
            reObj.gameObject.SetActive(true);
            return reObj.GetComponent<FtDefender>();
        }
        public FtAttacker NewAttaker(string attackerName)
        {
            var objAtacker = Resources.Load<GameObject>(ResourcePath_Actor_Attacker + attackerName);
            
            if (objAtacker == null)
                return null;

            var reObj = Instantiate(objAtacker);
            reObj.gameObject.SetActive(true);
            return reObj.GetComponent<FtAttacker>();
        }

        public GameObject NewBackground(string resName, Vector3 position, Quaternion rotate, Transform parent)
        {
            var objBackground = Resources.Load<GameObject>(ResourcePath_Background + resName);
            
            if (objBackground == null)
                return null;

            var reObj = Instantiate(objBackground, position, rotate, parent);
            reObj.gameObject.SetActive(true);
            return reObj;
        }

        public GameObject NewEffect(string effectName)
        {
            var objEffect = Resources.Load<GameObject>(ResourcePath_Effect + effectName);
            
            if (objEffect == null)
                return null;

            var reObj = Instantiate(objEffect);
            reObj.gameObject.SetActive(true);
            return reObj;
        }
        /// <summary>
        /// T is unconstrained, so it may be a component class or an interface on the effect's root.
        /// A root without it yields null from GetComponent while the clone stays in the scene.
        /// </summary>
        public T NewEffect<T>(string effectName)
        {
            var objEffect = Resources.Load<GameObject>(ResourcePath_Effect + effectName);
            
            if (objEffect == null)
                return default(T);

            var reObj = Instantiate(objEffect);
            reObj.gameObject.SetActive(true);
            return reObj.GetComponent<T>();
        }

        /// <summary>
        /// Position and rotation are world space, and the clone is parented while keeping that
        /// world pose.
        /// </summary>
        public GameObject NewEffect(string effectName, Vector3 position, Quaternion rotate, Transform parent)
        {
            var objEffect = Resources.Load<GameObject>(ResourcePath_Effect + effectName);
            
            if (objEffect == null)
                return null;

            var reObj = Instantiate(objEffect, position, rotate, parent);
            reObj.gameObject.SetActive(true);
            return reObj;
        }

        public T NewEffect<T>(string effectName, Vector3 position, Quaternion rotate, Transform parent)
        {
            var objEffect = Resources.Load<GameObject>(ResourcePath_Effect + effectName);
            
            if (objEffect == null)
                return default(T);

            var reObj = Instantiate(objEffect, position, rotate, parent);
            reObj.gameObject.SetActive(true);
            return reObj.GetComponent<T>();
        }

        public FtDestination NewDestination(string resName)
        {
            var objDestination = Resources.Load<GameObject>(ResourcePath_Destination + resName);
            if (objDestination == null)
                return null;

            // The clone is not explicitly activated here, so it keeps the active state saved on
            // the prefab.
            var obj = Instantiate(objDestination);
            var destComponet = obj.GetComponent<FtDestination>();
            
            if (null != destComponet)
                return destComponet;

            return null;
        }

        public List<FtGamePath> NewPath(string resName, Vector3 position, Quaternion rotate, Transform parent)
        {
            var objPath = Resources.Load<GameObject>(ResourcePath_Load + resName);
            
            if (objPath == null)
                return null;

            var reObj = Instantiate(objPath, position, rotate, parent);
            reObj.SetActive(true);
            // Passing true includes inactive children. The loop then activates each path object,
            // so paths disabled in the prefab are returned usable.
            var pathComponentArr = reObj.GetComponentsInChildren<FtGamePath>(true);
            var pathComponentList = new List<FtGamePath>();
            
            foreach (var pathComponent in pathComponentArr)
            {
                pathComponent.gameObject.SetActive(true);
                pathComponentList.Add(pathComponent);
            }

            return pathComponentList;
        }

        public List<FtConstructPoint> NewConstructPoint(string resName, Transform parent)
        {
            var objPath = Resources.Load<GameObject>(ResourcePath_ConstructPoint + resName);
            
            if (objPath == null)
                return null;

            var reObj = Instantiate(objPath, Vector3.zero, Quaternion.identity, parent);
            reObj.SetActive(true);
            // The default overload skips construct points on inactive objects, so only points
            // active in the clone are returned.
            return reObj.GetComponentsInChildren<FtConstructPoint>().ToList();
        }
        public Sprite NewSprite(string strKey)
        {
            // Returns null when no sprite exists at the path. Nothing is instantiated.
            return Resources.Load<Sprite>(ResourcePath_Sprite + strKey);
        }

        /// <summary>
        /// Reports whether an effect prefab exists by loading it. A null name is mapped to an empty
        /// name before the path is built.
        /// </summary>
        public bool FindEffect(string name)
        {
            if (name == null)
                name = "";
            return Resources.Load<GameObject>(ResourcePath_Effect + name) != null;
        }
    }
}
