// Stand-in for the Unity engine: UnityEvent and UnityAction (UnityEngine.Events).
// Listeners run in the order added; a listener added while the event runs waits for the next call.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        /// <summary>
        /// Only runtime listeners are kept; persistent ones set in the Inspector do not exist here.
        /// </summary>
        internal readonly List<Delegate> m_Calls = new List<Delegate>();

        protected void Add(Delegate call)
        {
            if (call != null)
            {
                m_Calls.Add(call);
            }
        }

        protected void Remove(Delegate call)
        {
            // Only the last matching copy is removed, while Unity removes every runtime listener
            // with the same target and method.
            int i = m_Calls.LastIndexOf(call);
            if (i >= 0)
            {
                m_Calls.RemoveAt(i);
            }
        }

        protected Delegate[] Calls()
        {
            return m_Calls.ToArray();
        }

        public void RemoveAllListeners()
        {
            m_Calls.Clear();
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            Remove(call);
        }

        public void Invoke()
        {
            foreach (Delegate d in Calls())
            {
                ((UnityAction)d)();
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            Add(call);
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            Remove(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (Delegate d in Calls())
            {
                ((UnityAction<T0>)d)(arg0);
            }
        }
    }
}
