// Stand-in for the Unity engine (not Unity's code): events whose listeners are called in the order added.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public abstract class UnityEventBase<TAction> where TAction : Delegate
    {
        readonly List<TAction> listeners = new List<TAction>();

        public void AddListener(TAction call) => listeners.Add(call);
        public void RemoveListener(TAction call) => listeners.RemoveAll(l => l.Equals(call));

        /// <summary>The listeners when the call began; one added meanwhile waits for the next.</summary>
        protected TAction[] Listeners => listeners.ToArray();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase<UnityAction>
    {
        public void Invoke()
        {
            foreach (var listener in Listeners) listener();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase<UnityAction<T0>>
    {
        public void Invoke(T0 arg0)
        {
            foreach (var listener in Listeners) listener(arg0);
        }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase<UnityAction<T0, T1>>
    {
        public void Invoke(T0 arg0, T1 arg1)
        {
            foreach (var listener in Listeners) listener(arg0, arg1);
        }
    }
}
