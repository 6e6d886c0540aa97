// Engine stand-in: coroutines and the yield instructions. A yielded value the loop does not know waits one frame.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class WaitForSeconds
    {
        internal readonly float m_seconds;

        public WaitForSeconds(float seconds)
        {
            m_seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame
    {
    }

    public sealed class Coroutine
    {
        private readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        private float m_resumeAt;
        private Coroutine m_waitFor;
        private AsyncOperation m_waitLoad;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Owner = owner;
            MethodName = methodName;
            StartFrame = Time.frameCount;
            if (routine != null)
            {
                m_stack.Push(routine);
            }
        }

        internal MonoBehaviour Owner { get; }

        internal string MethodName { get; }

        internal int StartFrame { get; }

        internal bool Done { get; set; }

        internal bool WaitsForEndOfFrame { get; private set; }

        /// <summary>Runs the routine up to its next yield, unless what it waits for is not over.</summary>
        internal void Step(bool endOfFrame)
        {
            if (Done || Time.time < m_resumeAt || (m_waitFor != null && !m_waitFor.Done) || (m_waitLoad != null && !m_waitLoad.isDone))
            {
                return;
            }
            m_waitFor = null;
            m_waitLoad = null;
            WaitsForEndOfFrame = false;
            while (m_stack.Count > 0)
            {
                IEnumerator top = m_stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (System.Exception e)
                {
                    Debug.LogException(e);
                    Done = true;
                    return;
                }
                if (!more)
                {
                    m_stack.Pop();
                    continue;
                }
                object current = top.Current;
                if (current is WaitForSeconds wait)
                {
                    m_resumeAt = Time.time + wait.m_seconds;
                }
                else if (current is WaitForEndOfFrame)
                {
                    WaitsForEndOfFrame = true;
                }
                else if (current is Coroutine other)
                {
                    m_waitFor = other;
                }
                else if (current is AsyncOperation load)
                {
                    m_waitLoad = load;
                }
                else if (current is IEnumerator nested)
                {
                    m_stack.Push(nested);
                    continue;
                }
                return;
            }
            Done = true;
        }
    }
}
