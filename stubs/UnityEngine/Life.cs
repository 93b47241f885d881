// Stands in for the Unity engine: the object life cycle (messages, activation, destruction, finding).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Life
    {
        // Every GameObject not yet destroyed (scene objects, and the prefab assets of the host and of the loaded scene), in creation order.
        internal static readonly List<GameObject> gameObjects = new List<GameObject>();
        // Every MonoBehaviour not yet destroyed, in the order they were added (the Update order).
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        // Every ScriptableObject not yet destroyed (made by CreateInstance or Instantiate).
        internal static readonly List<ScriptableObject> scriptableObjects = new List<ScriptableObject>();
        private static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
        // While building (EngineLoop.Build, scene builders), Awake and OnEnable wait until the build ends.
        internal static int buildDepth;
        private static readonly List<Object> waitingForAwake = new List<Object>();

        internal static void Reset()
        {
            foreach (GameObject go in gameObjects.ToArray())
            {
                if (go.transform.parent == null)
                {
                    DestroyNow(go);
                }
            }
            foreach (ScriptableObject so in scriptableObjects.ToArray())
            {
                DestroyNow(so);
            }
            gameObjects.Clear();
            behaviours.Clear();
            scriptableObjects.Clear();
            pendingDestroys.Clear();
            waitingForAwake.Clear();
            buildDepth = 0;
        }

        internal static void Register(GameObject go)
        {
            go.madeInScene = SceneManagement.SceneManager.GetActiveScene().IsValid();
            gameObjects.Add(go);
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            foreach (GameObject go in gameObjects.ToArray())
            {
                if (!go.isDestroyed && !go.IsAsset)
                {
                    yield return go;
                }
            }
        }

        internal static int RootIndex(GameObject go)
        {
            int index = 0;
            foreach (GameObject other in gameObjects)
            {
                if (other == go)
                {
                    return index;
                }
                if (other.transform.parent == null && !other.IsAsset && other.keptOnLoad == go.keptOnLoad)
                {
                    index++;
                }
            }
            return -1;
        }

        internal static void Build(Action build)
        {
            buildDepth++;
            try
            {
                build();
            }
            finally
            {
                buildDepth--;
            }
            if (buildDepth == 0)
            {
                List<Object> waiting = new List<Object>(waitingForAwake);
                waitingForAwake.Clear();
                foreach (Object o in waiting)
                {
                    if (o is Behaviour b)
                    {
                        AwakeAndEnable(b);
                    }
                    else if (o is ScriptableObject so && !so.isDestroyed)
                    {
                        Messages.Send(so, "Awake");
                        Messages.Send(so, "OnEnable");
                    }
                }
            }
        }

        internal static void ComponentAdded(Component component)
        {
            if (component is MonoBehaviour mb)
            {
                behaviours.Add(mb);
            }
            if (component is Behaviour b && component.gameObject.IsLive)
            {
                AwakeAndEnable(b);
            }
        }

        internal static void ScriptableObjectCreated(ScriptableObject so)
        {
            scriptableObjects.Add(so);
            // Unity calls Awake and OnEnable inside CreateInstance itself, but here, while
            // buildDepth is above zero, both wait until the outermost Build call returns.
            if (buildDepth > 0)
            {
                waitingForAwake.Add(so);
                return;
            }
            Messages.Send(so, "Awake");
            Messages.Send(so, "OnEnable");
        }

        private static void AwakeAndEnable(Behaviour b)
        {
            if (b.isDestroyed || b.awoken || !b.gameObject.IsLive)
            {
                return;
            }
            // Unity sends Awake and OnEnable from inside AddComponent on an active object, but
            // here, while a build runs, the behaviour is queued once and only woken when the
            // outermost Build call finishes.
            if (buildDepth > 0)
            {
                if (!waitingForAwake.Contains(b))
                {
                    waitingForAwake.Add(b);
                }
                return;
            }
            b.awoken = true;
            Messages.Send(b, "Awake");
            if (b.isEnabled && b.gameObject.IsLive)
            {
                CallOnEnable(b);
            }
        }

        internal static void CallOnEnable(Behaviour b)
        {
            if (b.enableCalled || b.isDestroyed)
            {
                return;
            }
            b.enableCalled = true;
            Messages.Send(b, "OnEnable");
        }

        internal static void CallOnDisable(Behaviour b)
        {
            if (!b.enableCalled)
            {
                return;
            }
            b.enableCalled = false;
            Messages.Send(b, "OnDisable");
        }

        // The live state of a hierarchy, read before a change (SetActive, SetParent).
        internal static List<KeyValuePair<GameObject, bool>> LiveStates(GameObject root)
        {
            List<KeyValuePair<GameObject, bool>> states = new List<KeyValuePair<GameObject, bool>>();
            Collect(root.transform, states);
            return states;
        }

        private static void Collect(Transform t, List<KeyValuePair<GameObject, bool>> states)
        {
            states.Add(new KeyValuePair<GameObject, bool>(t.gameObject, t.gameObject.IsLive));
            foreach (Transform child in t.children)
            {
                Collect(child, states);
            }
        }

        // After a change, sends Awake/OnEnable to what became live and OnDisable to what stopped being live.
        internal static void SendActivation(List<KeyValuePair<GameObject, bool>> before)
        {
            foreach (KeyValuePair<GameObject, bool> state in before)
            {
                GameObject go = state.Key;
                if (go.isDestroyed)
                {
                    continue;
                }
                bool now = go.IsLive;
                if (now == state.Value)
                {
                    continue;
                }
                foreach (Component c in go.components.ToArray())
                {
                    if (!(c is Behaviour b) || c.isDestroyed)
                    {
                        continue;
                    }
                    if (now && go.IsLive)
                    {
                        if (!b.awoken)
                        {
                            AwakeAndEnable(b);
                        }
                        else if (b.isEnabled)
                        {
                            CallOnEnable(b);
                        }
                    }
                    else if (!now && !go.IsLive)
                    {
                        CallOnDisable(b);
                        if (b is MonoBehaviour mb)
                        {
                            Coroutines.StopAll(mb);
                            Invokes.Cancel(mb, null);
                        }
                    }
                }
            }
        }

        internal static void Destroy(Object obj, float delay)
        {
            if (obj == null)
            {
                return;
            }
            pendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        // Called at the end of each frame.
        internal static void RunPendingDestroys()
        {
            List<KeyValuePair<Object, float>> due = pendingDestroys.FindAll(p => p.Value <= Time.time);
            pendingDestroys.RemoveAll(p => p.Value <= Time.time);
            foreach (KeyValuePair<Object, float> p in due)
            {
                DestroyNow(p.Key);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            if (obj is GameObject go)
            {
                DestroyGameObject(go);
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            }
            else if (obj is Component c)
            {
                c.gameObject.components.Remove(c);
                DestroyComponent(c, true);
            }
            else if (obj is ScriptableObject so)
            {
                Messages.Send(so, "OnDisable");
                Messages.Send(so, "OnDestroy");
                scriptableObjects.Remove(so);
                so.isDestroyed = true;
            }
            else
            {
                obj.isDestroyed = true;
            }
        }

        private static void DestroyGameObject(GameObject go)
        {
            List<GameObject> all = new List<GameObject>();
            foreach (KeyValuePair<GameObject, bool> state in LiveStates(go))
            {
                all.Add(state.Key);
            }
            foreach (GameObject g in all)
            {
                foreach (Component c in g.components.ToArray())
                {
                    if (c is Behaviour b && !c.isDestroyed)
                    {
                        CallOnDisable(b);
                    }
                }
            }
            foreach (GameObject g in all)
            {
                foreach (Component c in g.components.ToArray())
                {
                    DestroyComponent(c, false);
                }
            }
            Transform parent = go.transform.parent;
            if (parent != null)
            {
                parent.children.Remove(go.transform);
            }
            foreach (GameObject g in all)
            {
                gameObjects.Remove(g);
                g.isDestroyed = true;
            }
        }

        private static void DestroyComponent(Component c, bool disable)
        {
            if (c.isDestroyed)
            {
                return;
            }
            if (c is Behaviour b)
            {
                if (disable)
                {
                    CallOnDisable(b);
                }
                if (b.awoken)
                {
                    Messages.Send(b, "OnDestroy");
                }
                if (b is MonoBehaviour mb)
                {
                    Coroutines.StopAll(mb);
                    Invokes.Cancel(mb, null);
                    behaviours.Remove(mb);
                }
            }
            c.isDestroyed = true;
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (target is Component c)
            {
                go = c.gameObject;
            }
            if (go == null)
            {
                return;
            }
            if (go.transform.parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            go.keptOnLoad = true;
        }

        // Destroys every scene root that is not kept across scene loads, and lets go of the prefab assets that the scene
        // made (its build makes them again): what still holds one can instantiate it, but nothing finds or walks it.
        internal static void UnloadScene()
        {
            RunPendingDestroysNow();
            foreach (GameObject go in gameObjects.ToArray())
            {
                if (!go.isDestroyed && go.transform.parent == null && !go.IsAsset && !go.keptOnLoad)
                {
                    DestroyNow(go);
                }
            }
            gameObjects.RemoveAll(go => go.madeInScene && go.IsAsset);
            behaviours.RemoveAll(mb => mb.gameObject.madeInScene && mb.gameObject.IsAsset);
        }

        private static void RunPendingDestroysNow()
        {
            List<KeyValuePair<Object, float>> due = pendingDestroys.FindAll(p => p.Value <= Time.time);
            pendingDestroys.RemoveAll(p => p.Value <= Time.time);
            foreach (KeyValuePair<Object, float> p in due)
            {
                DestroyNow(p.Key);
            }
        }

        // Live (active, in a scene) components and loaded ScriptableObjects of the type; with all, inactive ones and assets too.
        internal static void Find(Type type, bool all, List<Object> result)
        {
            if (typeof(GameObject).IsAssignableFrom(type) || type == typeof(Object))
            {
                foreach (GameObject go in gameObjects)
                {
                    if (!go.isDestroyed && (all || go.IsLive))
                    {
                        result.Add(go);
                    }
                }
            }
            foreach (GameObject go in gameObjects)
            {
                if (go.isDestroyed || (!all && !go.IsLive))
                {
                    continue;
                }
                foreach (Component c in go.components)
                {
                    if (!c.isDestroyed && type.IsInstanceOfType(c))
                    {
                        result.Add(c);
                    }
                }
            }
            foreach (ScriptableObject so in scriptableObjects)
            {
                if (!so.isDestroyed && type.IsInstanceOfType(so))
                {
                    result.Add(so);
                }
            }
            if (all)
            {
                foreach (Object asset in AssetTable.AllAssets())
                {
                    if (asset != null && type.IsInstanceOfType(asset) && !result.Contains(asset))
                    {
                        result.Add(asset);
                    }
                }
            }
        }
    }

    /// <summary>Finds and calls the engine's messages (Awake, Update, ...) by name, private ones too.</summary>
    internal static class Messages
    {
        private static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> cache = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // The method of that name with no parameter, or else with one (OnApplicationPause(bool), StartCoroutine(name, value)).
        internal static MethodInfo Find(Type type, string name)
        {
            KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, name);
            MethodInfo found;
            if (cache.TryGetValue(key, out found))
            {
                return found;
            }
            for (Type t = type; t != null && t != typeof(object) && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Flags))
                {
                    int count = m.GetParameters().Length;
                    if (m.Name == name && count <= 1 && !m.IsGenericMethodDefinition && (found == null || count == 0))
                    {
                        found = m;
                    }
                }
            }
            cache[key] = found;
            return found;
        }

        /// <summary>Calls the message if the object has it; an exception is logged, as Unity does, and the loop goes on.</summary>
        internal static object Send(object target, string name, object argument = null)
        {
            MethodInfo m = Find(target.GetType(), name);
            if (m == null)
            {
                return null;
            }
            object result = Call(target, m, argument);
            if (name == "Start" && result is System.Collections.IEnumerator routine && target is MonoBehaviour mb)
            {
                Coroutines.Start(mb, routine, null);
            }
            return result;
        }

        internal static object CallByName(object target, string name, object argument)
        {
            MethodInfo m = Find(target.GetType(), name);
            if (m == null)
            {
                return null;
            }
            return Call(target, m, argument);
        }

        internal static object Call(object target, MethodInfo m, object argument)
        {
            ParameterInfo[] parameters = m.GetParameters();
            if (parameters.Length == 1 && argument == null && parameters[0].ParameterType.IsValueType)
            {
                return null;
            }
            object[] args = parameters.Length == 0 ? null : new object[] { argument };
            try
            {
                return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                EngineLoop.ReportException(e);
                return null;
            }
        }
    }
}
