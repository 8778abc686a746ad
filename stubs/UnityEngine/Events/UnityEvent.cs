// Stand-in for Unity's UnityEvent and UnityAction: plain, enough for the game's code to run. A listener that is a
// method of a Unity object is kept like an inspector-set call (target and method name), so copies of a prefab call
// their own copies; any other listener is kept as a delegate.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        [Serializable]
        class PersistentCall
        {
            public Object target;
            public string methodName;
        }

        [SerializeField] List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        [NonSerialized] List<UnityAction> runtimeCalls = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            if (call.Target is Object target && target)
                m_PersistentCalls.Add(new PersistentCall { target = target, methodName = call.Method.Name });
            else
                (runtimeCalls ??= new List<UnityAction>()).Add(call);
        }

        public void Invoke()
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            foreach (PersistentCall p in m_PersistentCalls.ToArray())
                for (Type t = p.target ? p.target.GetType() : null; t != null; t = t.BaseType)
                {
                    MethodInfo m = t.GetMethod(p.methodName, flags, null, Type.EmptyTypes, null);
                    if (m != null)
                    {
                        m.Invoke(p.target, null);
                        break;
                    }
                }
            if (runtimeCalls != null)
                foreach (UnityAction call in runtimeCalls.ToArray())
                    call();
        }
    }
}
