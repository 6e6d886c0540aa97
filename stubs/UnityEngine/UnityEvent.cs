// Engine stand-in: UnityEvent invokes its listeners: those added in code, and the persistent ones a view names
// (`Method` or, with the int argument the view gives, `Method(1)`).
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
            string[] call = methodName.Split('(', ')');
            m_persistent.Add(new PersistentCall { Target = target, MethodName = call[0], Arguments = call.Length > 1 ? new object[] { int.Parse(call[1]) } : null });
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
                // Looks the method up by name alone, so an overloaded name throws
                // AmbiguousMatchException here, where Unity also matches the stored argument type.
                MethodInfo m = call.Target.GetType().GetMethod(call.MethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (m != null)
                {
                    m.Invoke(call.Target, call.Arguments);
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
        public object[] Arguments;
    }
}
