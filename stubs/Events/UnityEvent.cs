// Stand-in for Unity's UnityEngine.Events (UnityAction, UnityEvent) (Unity can't run here).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    // Listeners added at run time; like Unity's, they are not copied by Instantiate.
    [Serializable]
    public abstract class UnityEventBase<D> where D : Delegate
    {
        [NonSerialized] List<D> calls;
        public void AddListener(D call) => (calls ??= new List<D>()).Add(call);
        public void RemoveAllListeners() => calls?.Clear();
        protected D[] Calls => calls?.ToArray() ?? Array.Empty<D>();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase<UnityAction>
    {
        public void Invoke() { foreach (var c in Calls) c(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase<UnityAction<T0>>
    {
        public void Invoke(T0 arg0) { foreach (var c in Calls) c(arg0); }
    }
}
