/*
 * Keeps scenes found among its children in a name-keyed dictionary and switches between them by
 * toggling GameObjects. Awake collects the scenes and hides all but StartScene; Start then changes
 * to StartScene if one is set. The ChangeScene overloads resolve a name, or a type name, to a
 * scene and end in the JScene overload, which deactivates JScene.Current, activates the target and
 * calls the callback.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;

namespace Zensator
{
    public class JSceneManager : MonoBehaviour
    {
        public static JSceneManager Instance = null;
        public IDictionary<string, JScene> Scenes => _scenes;
        public JScene ActiveScene 
        { 
            get => JScene.Current;
            set => JScene.Current = value;
        }
        protected JScene _startScene     = null;
        public JScene StartScene => _startScene;

        public void Awake()
        {
            Instance = this;
            collect_scenes();
        }

        public virtual void Start()
        {
            if (StartScene != null)
            {
                ChangeScene(StartScene).WrapErrors();
            }
        }

        public void AddScene(JScene scene)
        {
            // Duplicate names overwrite, so the last scene added under a name wins.
            _scenes[scene.Name] = scene;
        }
        public void RemoveScene(JScene scene)
        {
            if (null == scene)
            {
                return;
            }
            _scenes.TryRemove(scene.Name);
            Destroy(scene.gameObject);
        }

        public JScene FindScene(string key)
        {
            // An unknown key gives null, which ChangeScene logs as an error and answers with
            // false.
            _scenes.TryGetValue(key, out JScene scene);
            return scene;
        }

        public JScene GetFirstScene()
        {
            return _scenes.Values.FirstOrDefault();
        }

        protected void collect_scenes()
        {
            // The true argument includes inactive children, so disabled scenes are collected too.
            var scenes = GetComponentsInChildren<JScene>(true);
            foreach(var scene in scenes)
            {
                AddScene(scene);
            }
            foreach(var scene in _scenes.Values)
            {
                if (StartScene != scene)
                {
                    scene.gameObject.SetActive(false);
                }
            }
        }

        public async Task<bool> ChangeScene(string scene_name, System.Action fun_changed = null, System.Action<float> fun_progress = null, bool use_fade = false)
        {
            return await ChangeScene(FindScene(scene_name), fun_changed, fun_progress, use_fade);
        }

        /// <summary>
        /// The type name must match a scene's GameObject name, because lookup goes through
        /// FindScene.
        /// </summary>
        public async Task<bool> ChangeScene<T>(System.Action fun_changed = null, System.Action<float> fun_progress = null, bool use_fade = false) where T:JScene
        {
            return await ChangeScene(typeof(T).Name, fun_changed, fun_progress, use_fade);
        }

        public async Task<bool> ChangeScene(JScene scene, System.Action fun_changed = null, System.Action<float> fun_progress = null, bool use_fade = false)
        {
            if (null == scene)
            {
                JLogger.WriteError("NULL scene");
                return false;
            }

            // 바뀌려는 scene와 현재 scene이 같으면 활성화만 한다.
            if (ActiveScene == scene)
            {
                // Choosing the active scene again only re-enables it and returns false, with no
                // callback.
                ActiveScene.gameObject.SetActive(true);
                return false;
            }

            // 현재 scene이 있으면 비활성화.
            if (ActiveScene != null)
            {
                ActiveScene.gameObject.SetActive(false);
            }
            // Current is set before activation; the scene's OnEnable then assigns the same value
            // again.
            ActiveScene = scene;
            if (scene != null)
            {
                ActiveScene.gameObject.SetActive(true);
            }
            fun_changed?.Invoke();
            // True only when a switch to a different scene happened.
            return true;
         }

        public IDictionary<string, JScene> _scenes        = new Dictionary<string, JScene>();
    }
}
