// Stand-in for the Unity engine: MonoBehaviour, coroutines and yield instructions.
// Messages (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy, OnApplicationQuit)
// are found by name through reflection, private ones included, as Unity does; the order is
// Unity's (see Scene).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;
        internal bool m_OnEnabled;
        internal bool m_Started;
        internal bool m_StartQueued;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            if (m_GameObject == null || !m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Coroutines.Start(this, routine);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Coroutines.Stop(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            Coroutines.Stop(routine);
        }

        public void StopAllCoroutines()
        {
            Coroutines.StopAll(this);
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal bool m_Done;
        // what it waits for: null = next frame
        internal object m_Wait;
        internal int m_WaitFrame;
        internal float m_WaitUntil;
        internal readonly List<Coroutine> m_Waiters = new List<Coroutine>();

        internal Coroutine()
        {
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public virtual void Reset()
        {
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> m_Predicate;

        public WaitUntil(Func<bool> predicate)
        {
            m_Predicate = predicate;
        }

        public override bool keepWaiting
        {
            get { return !m_Predicate(); }
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone
        {
            // Always reports done in this stub, so a coroutine yielding it resumes at the next
            // Tick, while Unity's isDone stays false until the operation finishes.
            get { return true; }
        }
    }

    /// <summary>The coroutine scheduler.</summary>
    internal static class Coroutines
    {
        private static readonly List<Coroutine> s_Running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine();
            co.m_Owner = owner;
            co.m_Routine = routine;
            s_Running.Add(co);
            Step(co);
            return co;
        }

        /// <summary>Runs the routine up to its next yield and records what it waits for.</summary>
        private static void Step(Coroutine co)
        {
            if (co.m_Done)
            {
                return;
            }
            bool more;
            try
            {
                more = co.m_Routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (co.m_Done)
            {
                return; // stopped from inside
            }
            if (!more)
            {
                Finish(co);
                return;
            }
            object y = co.m_Routine.Current;
            co.m_WaitFrame = Time.frameCount;
            co.m_Wait = y;
            WaitForSeconds wfs = y as WaitForSeconds;
            if (wfs != null)
            {
                co.m_WaitUntil = Time.time + wfs.m_Seconds;
                return;
            }
            Coroutine other = y as Coroutine;
            if (other != null)
            {
                if (!other.m_Done)
                {
                    other.m_Waiters.Add(co);
                }
                else
                {
                    co.m_Wait = null;
                }
                return;
            }
            IEnumerator nested = y as IEnumerator;
            if (nested != null && !(y is CustomYieldInstruction))
            {
                Coroutine child = Start(co.m_Owner, nested);
                co.m_Wait = child;
                if (!child.m_Done)
                {
                    child.m_Waiters.Add(co);
                }
                else
                {
                    co.m_Wait = null;
                }
            }
        }

        private static void Finish(Coroutine co)
        {
            co.m_Done = true;
            s_Running.Remove(co);
            Coroutine[] waiters = co.m_Waiters.ToArray();
            co.m_Waiters.Clear();
            foreach (Coroutine w in waiters)
            {
                if (!w.m_Done && w.m_Wait == co)
                {
                    Step(w);
                }
            }
        }

        private static void Kill(Coroutine co)
        {
            co.m_Done = true;
            s_Running.Remove(co);
        }

        internal static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine co in s_Running.ToArray())
            {
                if (co.m_Owner == owner && co.m_Routine == routine)
                {
                    Kill(co);
                }
            }
        }

        internal static void Stop(Coroutine co)
        {
            if (co != null)
            {
                Kill(co);
            }
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine co in s_Running.ToArray())
            {
                if (ReferenceEquals(co.m_Owner, owner))
                {
                    Kill(co);
                }
            }
        }

        internal static void Clear()
        {
            s_Running.Clear();
        }

        /// <summary>After Update: next-frame waits, timed waits, custom waits.</summary>
        internal static void Tick()
        {
            foreach (Coroutine co in s_Running.ToArray())
            {
                if (co.m_Done || co.m_WaitFrame >= Time.frameCount)
                {
                    continue;
                }
                object w = co.m_Wait;
                bool ready;
                if (w == null || w is Coroutine && ((Coroutine)w).m_Done)
                {
                    ready = true;
                }
                else if (w is WaitForSeconds)
                {
                    ready = Time.time >= co.m_WaitUntil;
                }
                else if (w is WaitForEndOfFrame || w is Coroutine)
                {
                    ready = false;
                }
                else if (w is CustomYieldInstruction)
                {
                    ready = !Check((CustomYieldInstruction)w);
                }
                else if (w is AsyncOperation)
                {
                    ready = ((AsyncOperation)w).isDone;
                }
                else
                {
                    ready = true; // yield return 0 and the like
                }
                if (ready)
                {
                    Step(co);
                }
            }
        }

        private static bool Check(CustomYieldInstruction c)
        {
            try
            {
                return c.keepWaiting;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return false;
            }
        }

        internal static void EndOfFrame()
        {
            foreach (Coroutine co in s_Running.ToArray())
            {
                if (!co.m_Done && co.m_Wait is WaitForEndOfFrame)
                {
                    Step(co);
                }
            }
        }
    }
}
