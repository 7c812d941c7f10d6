/*
 * Scene object that becomes the static Current whenever it is enabled and owns named child group
 * objects kept in a dictionary. AddGroupGameObject creates and parents a group, AttachToGroup
 * moves an object under it, and ClearGroups destroys them all.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Zensator
{
    public class JScene : MonoBehaviour
    {
        public static JScene Current = null;
        public string Name
        {
            // Name is the GameObject name, and a scene manager keys scenes by it when they are
            // added.
            get => gameObject.name;
            set => gameObject.name = value;
        }
        public virtual void OnEnable()
        {
            // The most recently enabled scene becomes Current.
            Current = this;       
        }

        public virtual void OnDisable()
        {}

        public void AddGroupGameObject(string groupName)
        {
            GameObject group = new GameObject(groupName);
            group.transform.parent = this.transform;
            // Adding an existing name replaces the dictionary entry but does not destroy the
            // earlier group.
            _groupGameObjects[groupName] = group;
        }
        public GameObject GetGroupGameObject(string groupName)
        {
            return _groupGameObjects.ContainsKey(groupName) ? _groupGameObjects[groupName] : null;
        }
        public void AttachToGroup(string groupName, GameObject go)
        {
            GameObject group = GetGroupGameObject(groupName);
            go.transform.parent = group.transform;
        }
        public void ClearGroups()
        {
            foreach(var go in _groupGameObjects.Values)
            {
                Destroy(go);
            }
            // The dictionary is emptied after the loop, so the Values enumeration is not changed
            // while it runs.
            _groupGameObjects.Clear();
        }

        protected Dictionary<string, GameObject> _groupGameObjects      = new Dictionary<string, GameObject>();
    }
}
