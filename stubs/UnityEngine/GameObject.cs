// Stands in for the Unity engine: GameObject, Component, Behaviour and MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        // A prefab asset: not in any scene, gets no messages, is not found (see EngineLoop.CreatePrefab).
        internal bool isPrefabAsset;
        // Made while a scene was loaded: as a prefab asset's part, it goes with that scene (see Life.UnloadScene).
        internal bool madeInScene;
        internal bool keptOnLoad;
        private Transform ownTransform;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false)
        {
        }

        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (Type type in components)
            {
                if (GetComponent(type) == null)
                {
                    AddComponent(type);
                }
            }
        }

        internal GameObject(string name, bool prefabAsset)
        {
            this.name = name;
            isPrefabAsset = prefabAsset;
            // Every object carries a RectTransform, so UI code finds one wherever it looks.
            ownTransform = new RectTransform();
            ownTransform.attachedObject = this;
            components.Add(ownTransform);
            Life.Register(this);
        }

        public Transform transform
        {
            get { return ownTransform; }
        }

        /// <summary>
        /// Any string is taken as a tag in this stub, unlike Unity, whose setter throws for a tag
        /// that is not defined in the project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        /// <summary>
        /// Any int is stored as the layer in this stub, unlike Unity, which logs an error for a
        /// layer outside 0 to 31.
        /// </summary>
        public int layer { get; set; }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && (ownTransform.parent == null || ownTransform.parent.gameObject.activeInHierarchy); }
        }

        // Live: in a scene, active in the hierarchy and not destroyed; only live objects get messages.
        internal bool IsLive
        {
            get { return !isDestroyed && !IsAsset && activeInHierarchy; }
        }

        internal bool IsAsset
        {
            get { return ownTransform.root.gameObject.isPrefabAsset; }
        }

        public void SetActive(bool value)
        {
            if (active == value || isDestroyed)
            {
                return;
            }
            List<KeyValuePair<GameObject, bool>> before = Life.LiveStates(this);
            active = value;
            Life.SendActivation(before);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform) || componentType == typeof(RectTransform))
            {
                return ownTransform;
            }
            Component component = (Component)Activator.CreateInstance(componentType, true);
            Attach(component);
            Serializer.Fill(component);
            Life.ComponentAdded(component);
            return component;
        }

        internal void Attach(Component component)
        {
            component.attachedObject = this;
            components.Add(component);
            foreach (object attribute in component.GetType().GetCustomAttributes(typeof(RequireComponent), true))
            {
                RequireComponent required = (RequireComponent)attribute;
                foreach (Type type in new[] { required.m_Type0, required.m_Type1, required.m_Type2 })
                {
                    if (type != null && GetComponent(type) == null)
                    {
                        AddComponent(type);
                    }
                }
            }
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T found && !c.isDestroyed)
                {
                    return found;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && !c.isDestroyed)
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> result = new List<T>();
            foreach (Component c in components)
            {
                if (c is T found && !c.isDestroyed)
                {
                    result.Add(found);
                }
            }
            return result.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            if (includeInactive || activeInHierarchy)
            {
                T own = GetComponent<T>();
                if (own != null)
                {
                    return own;
                }
            }
            foreach (Transform child in ownTransform.children)
            {
                T found = child.gameObject.GetComponentInChildren<T>(includeInactive);
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> result = new List<T>();
            CollectInChildren(result, includeInactive);
            return result.ToArray();
        }

        private void CollectInChildren<T>(List<T> result, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return;
            }
            result.AddRange(GetComponents<T>());
            foreach (Transform child in ownTransform.children)
            {
                child.gameObject.CollectInChildren(result, includeInactive);
            }
        }

        public T GetComponentInParent<T>(bool includeInactive = false)
        {
            for (Transform t = ownTransform; t != null; t = t.parent)
            {
                if (includeInactive || t.gameObject.activeInHierarchy)
                {
                    T found = t.gameObject.GetComponent<T>();
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return default(T);
        }

        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            List<T> result = new List<T>();
            for (Transform t = ownTransform; t != null; t = t.parent)
            {
                if (includeInactive || t.gameObject.activeInHierarchy)
                {
                    result.AddRange(t.gameObject.GetComponents<T>());
                }
            }
            return result.ToArray();
        }

        public static GameObject FindWithTag(string tag)
        {
            return FindGameObjectWithTag(tag);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that is not defined gives null in this stub, unlike Unity, which throws.
            foreach (GameObject go in Life.SceneObjects())
            {
                if (go.activeInHierarchy && go.tag == tag)
                {
                    return go;
                }
            }
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject attachedObject;

        public GameObject gameObject
        {
            get { return attachedObject; }
        }

        public Transform transform
        {
            get { return attachedObject == null ? null : attachedObject.transform; }
        }

        public override string name
        {
            get { return attachedObject == null ? base.name : attachedObject.name; }
            set
            {
                if (attachedObject == null)
                {
                    base.name = value;
                }
                else
                {
                    attachedObject.name = value;
                }
            }
        }

        public T GetComponent<T>()
        {
            return attachedObject.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return attachedObject.GetComponents<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return attachedObject.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return attachedObject.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>(bool includeInactive = false)
        {
            return attachedObject.GetComponentInParent<T>(includeInactive);
        }

        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            return attachedObject.GetComponentsInParent<T>(includeInactive);
        }
    }

    public class Behaviour : Component
    {
        internal bool isEnabled = true;
        internal bool awoken;
        internal bool enableCalled;
        internal bool started;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value)
                {
                    return;
                }
                isEnabled = value;
                if (attachedObject != null && attachedObject.IsLive && awoken)
                {
                    if (value)
                    {
                        Life.CallOnEnable(this);
                    }
                    else
                    {
                        Life.CallOnDisable(this);
                    }
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return isEnabled && attachedObject != null && attachedObject.IsLive && awoken; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            return Coroutines.Start(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            IEnumerator routine = Messages.CallByName(this, methodName, value) as IEnumerator;
            if (routine == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return Coroutines.Start(this, routine, methodName);
        }

        public void StopCoroutine(Coroutine routine)
        {
            Coroutines.Stop(this, routine);
        }

        public void StopCoroutine(string methodName)
        {
            Coroutines.Stop(this, methodName);
        }

        public void StopAllCoroutines()
        {
            Coroutines.StopAll(this);
        }

        public void Invoke(string methodName, float time)
        {
            Invokes.Add(this, methodName, time, -1f);
        }

        public void CancelInvoke(string methodName)
        {
            Invokes.Cancel(this, methodName);
        }
    }
}
