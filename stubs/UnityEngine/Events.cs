// Stands in for the Unity engine: UnityEvent and UnityAction.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// <summary>A listener set up as in the Inspector: a target object and a method name; Instantiate re-points the target.</summary>
    [Serializable]
    public class PersistentCall
    {
        [SerializeField] internal Object target;
        [SerializeField] internal string methodName;
        [SerializeField] internal int argumentCount;
        // The argument set in the Inspector for a method of one bool called by an event without arguments.
        [SerializeField] internal bool boolArgument;
        [SerializeField] internal bool hasBoolArgument;

        internal void Invoke(object[] args)
        {
            if (hasBoolArgument)
            {
                args = new object[] { boolArgument };
            }
            if (target == null)
            {
                return;
            }
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == methodName && m.GetParameters().Length == argumentCount)
                    {
                        m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, argumentCount == 0 ? null : args, null);
                        return;
                    }
                }
            }
        }
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] internal List<PersistentCall> persistentCalls = new List<PersistentCall>();
        [NonSerialized] internal readonly List<Delegate> listeners = new List<Delegate>();

        public void RemoveAllListeners()
        {
            listeners.Clear();
        }

        internal PersistentCall AddPersistent(Delegate call, int argumentCount)
        {
            Object target = call.Target as Object;
            if (target == null)
            {
                throw new ArgumentException("A persistent listener must be a method of a UnityEngine.Object.");
            }
            PersistentCall persistent = new PersistentCall();
            persistent.target = target;
            persistent.methodName = call.Method.Name;
            persistent.argumentCount = argumentCount;
            persistentCalls.Add(persistent);
            return persistent;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            listeners.Remove(call);
        }

        public void Invoke()
        {
            foreach (PersistentCall call in persistentCalls.ToArray())
            {
                call.Invoke(null);
            }
            foreach (Delegate listener in listeners.ToArray())
            {
                ((UnityAction)listener)();
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            listeners.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            object[] args = { arg0 };
            foreach (PersistentCall call in persistentCalls.ToArray())
            {
                call.Invoke(args);
            }
            foreach (Delegate listener in listeners.ToArray())
            {
                ((UnityAction<T0>)listener)(arg0);
            }
        }
    }

    /// <summary>
    /// For the host: adds a listener as the Inspector does (kept with the event, re-pointed to the copy by Instantiate).
    /// The call must be a method of a UnityEngine.Object, e.g. <c>AddPersistentListener(e, window.Open)</c>.
    /// </summary>
    public static class UnityEventTools
    {
        public static void AddPersistentListener(UnityEvent unityEvent, UnityAction call)
        {
            unityEvent.AddPersistent(call, 0);
        }

        public static void AddPersistentListener<T0>(UnityEvent<T0> unityEvent, UnityAction<T0> call)
        {
            unityEvent.AddPersistent(call, 1);
        }

        /// <summary>Adds a listener that calls a method of one bool with the argument set in the Inspector.</summary>
        public static void AddBoolPersistentListener(UnityEventBase unityEvent, UnityAction<bool> call, bool argument)
        {
            PersistentCall persistent = unityEvent.AddPersistent(call, 1);
            persistent.boolArgument = argument;
            persistent.hasBoolArgument = true;
        }
    }
}
