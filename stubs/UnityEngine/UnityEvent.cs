// Engine stand-in: UnityEvent invokes its listeners: those added in code, and the persistent ones a view names.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal List<PersistentCall> m_persistent = new List<PersistentCall>();

        internal void AddPersistent(Object target, string methodName)
        {
            m_persistent.Add(new PersistentCall { Target = target, MethodName = methodName });
        }

        protected void InvokePersistent(object[] args)
        {
            foreach (PersistentCall call in m_persistent)
            {
                if (!call.Target)
                {
                    continue;
                }
                MethodInfo m = call.Target.GetType().GetMethod(call.MethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (m != null)
                {
                    m.Invoke(call.Target, m.GetParameters().Length == 0 ? null : args);
                }
            }
        }

    }

    internal class PersistentCall
    {
        public Object Target;
        public string MethodName;
    }

    public class UnityEvent : UnityEventBase
    {
        [NonSerialized]
        private List<UnityAction> m_calls = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            m_calls.Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            m_calls.Remove(call);
        }

        public void Invoke()
        {
            InvokePersistent(null);
            foreach (UnityAction call in m_calls.ToArray())
            {
                call();
            }
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        [NonSerialized]
        private List<UnityAction<T0>> m_calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            m_calls.Add(call);
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            m_calls.Remove(call);
        }

        public void Invoke(T0 arg0)
        {
            InvokePersistent(new object[] { arg0 });
            foreach (UnityAction<T0> call in m_calls.ToArray())
            {
                call(arg0);
            }
        }
    }
}
