// Engine stand-in: UnityEvent invokes its listeners: those added in code, and the persistent ones a view names.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        internal List<PersistentCall> m_persistent = new List<PersistentCall>();

        [NonSerialized]
        private List<UnityAction> m_calls = new List<UnityAction>();

        internal void AddPersistent(Object target, string methodName)
        {
            m_persistent.Add(new PersistentCall { Target = target, MethodName = methodName });
        }

        public void AddListener(UnityAction call)
        {
            m_calls.Add(call);
        }

        public void Invoke()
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
                    m.Invoke(call.Target, null);
                }
            }
            foreach (UnityAction call in m_calls.ToArray())
            {
                call();
            }
        }
    }

    internal class PersistentCall
    {
        public Object Target;
        public string MethodName;
    }
}
