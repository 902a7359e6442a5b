// Stand-in for the Unity engine (UnityEngine.Events): UnityAction delegates and UnityEvent with runtime listeners.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        // Serialized so that Instantiate copies the listeners (pointing them at the clone's objects).
        [SerializeField] private List<Delegate> m_Listeners = new List<Delegate>();

        protected void Add(Delegate call) => m_Listeners.Add(call);
        protected void Remove(Delegate call) => m_Listeners.RemoveAll(d => d.Equals(call));
        // Listeners run in the order added; a listener added or removed during Invoke takes effect next time.
        protected Delegate[] Listeners() => m_Listeners.ToArray();
        public void RemoveAllListeners() => m_Listeners.Clear();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);
        public void RemoveListener(UnityAction call) => Remove(call);
        public void Invoke() { foreach (UnityAction a in Listeners()) a(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);
        public void RemoveListener(UnityAction<T0> call) => Remove(call);
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in Listeners()) a(arg0); }
    }
}
