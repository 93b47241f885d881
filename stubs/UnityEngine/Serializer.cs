// Stands in for the Unity engine: what its serializer does to fields (non-null empty values) and how Instantiate copies them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Serializer
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private const int MaxDepth = 10;

        // Engine base classes whose own fields are bookkeeping, not data.
        private static bool IsBase(Type t)
        {
            return t == null || t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour)
                || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject) || t == typeof(Transform) || t == typeof(RectTransform);
        }

        // The stand-ins' own types (this assembly) keep their whole state; the game's types keep their serialized fields.
        private static bool IsEngineSide(Type t)
        {
            return t.Assembly == typeof(Object).Assembly;
        }

        internal static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false))
            {
                return false;
            }
            return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
        }

        internal static List<FieldInfo> Fields(Type type, bool copy)
        {
            List<FieldInfo> result = new List<FieldInfo>();
            for (Type t = type; !IsBase(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Flags))
                {
                    bool engineCopy = copy && IsEngineSide(t) && !f.IsStatic && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute), false);
                    if (engineCopy || IsSerialized(f))
                    {
                        result.Add(f);
                    }
                }
            }
            return result;
        }

        private static bool IsSerializableClass(Type t)
        {
            return t.IsClass && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
                && t != typeof(string) && !t.IsArray && t.IsDefined(typeof(SerializableAttribute), false)
                && !(t.Namespace ?? "").StartsWith("System")
                && !(t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>));
        }

        private static bool IsList(Type t)
        {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }

        private static object New(Type t)
        {
            if (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                return Activator.CreateInstance(t, true);
            }
            return RuntimeHelpers.GetUninitializedObject(t);
        }

        /// <summary>Makes null serialized strings, lists, arrays and [Serializable] class fields empty, as Unity's serializer leaves them.</summary>
        internal static void Fill(object target)
        {
            Fill(target, 0, new HashSet<object>(ReferenceEqualityComparer.Instance));
        }

        private static void Fill(object target, int depth, HashSet<object> visited)
        {
            if (target == null || depth > MaxDepth || !visited.Add(target))
            {
                return;
            }
            foreach (FieldInfo f in Fields(target.GetType(), false))
            {
                Type t = f.FieldType;
                object value = f.GetValue(target);
                if (value == null)
                {
                    if (t == typeof(string))
                    {
                        value = "";
                    }
                    else if (t.IsArray && t.GetArrayRank() == 1)
                    {
                        value = Array.CreateInstance(t.GetElementType(), 0);
                    }
                    else if (IsList(t))
                    {
                        value = Activator.CreateInstance(t);
                    }
                    else if (IsSerializableClass(t) && depth < MaxDepth)
                    {
                        value = New(t);
                    }
                    if (value != null)
                    {
                        f.SetValue(target, value);
                    }
                }
                FillInside(value, depth, visited);
            }
        }

        private static void FillInside(object value, int depth, HashSet<object> visited)
        {
            if (value == null)
            {
                return;
            }
            Type t = value.GetType();
            if (IsSerializableClass(t))
            {
                Fill(value, depth + 1, visited);
            }
            else if (value is IList list && (t.IsArray || IsList(t)))
            {
                Type element = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                if (!IsSerializableClass(element) && element != typeof(string))
                {
                    return;
                }
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i] == null && depth < MaxDepth)
                    {
                        list[i] = element == typeof(string) ? "" : New(element);
                    }
                    if (element != typeof(string))
                    {
                        Fill(list[i], depth + 1, visited);
                    }
                }
            }
        }

        /// <summary>
        /// Copies the fields of one object into another of the same type, as Instantiate does: references to objects that were
        /// cloned (in map) point to their clones, lists and arrays are new, [Serializable] class values are copied.
        /// </summary>
        internal static void Copy(object from, object to, Dictionary<Object, Object> map)
        {
            if (from is ISerializationCallbackReceiver before)
            {
                before.OnBeforeSerialize();
            }
            foreach (FieldInfo f in Fields(from.GetType(), true))
            {
                if (!f.IsInitOnly)
                {
                    f.SetValue(to, Remap(f.GetValue(from), map, 0));
                }
            }
            if (to is ISerializationCallbackReceiver after)
            {
                after.OnAfterDeserialize();
            }
        }

        private static object Remap(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null)
            {
                return null;
            }
            if (value is Object o)
            {
                Object clone;
                return map.TryGetValue(o, out clone) ? clone : o;
            }
            Type t = value.GetType();
            if (t.IsValueType || value is string || depth > MaxDepth)
            {
                return value;
            }
            if (t.IsArray && t.GetArrayRank() == 1)
            {
                Array from = (Array)value;
                Array to = Array.CreateInstance(t.GetElementType(), from.Length);
                for (int i = 0; i < from.Length; i++)
                {
                    to.SetValue(Remap(from.GetValue(i), map, depth + 1), i);
                }
                return to;
            }
            if (IsList(t))
            {
                IList from = (IList)value;
                IList to = (IList)Activator.CreateInstance(t);
                foreach (object item in from)
                {
                    to.Add(Remap(item, map, depth + 1));
                }
                return to;
            }
            if (IsSerializableClass(t))
            {
                // Remap copies by the value's runtime type, so a field declared as a
                // [Serializable] base class that holds a subclass comes back as that subclass;
                // Unity serializes by the declared type, so its clone gets a base-class instance
                // and loses the subclass's data.
                object copy = New(t);
                if (value is ISerializationCallbackReceiver before)
                {
                    before.OnBeforeSerialize();
                }
                foreach (FieldInfo f in Fields(t, true))
                {
                    if (!f.IsInitOnly)
                    {
                        f.SetValue(copy, Remap(f.GetValue(value), map, depth + 1));
                    }
                }
                if (copy is ISerializationCallbackReceiver after)
                {
                    after.OnAfterDeserialize();
                }
                return copy;
            }
            // Any other reference, such as a Dictionary or an instance of a class without
            // [Serializable] in a public field, is returned as is, so original and clone share it;
            // Unity does not serialize such fields, so its clone keeps what its own constructor
            // and field initializers set.
            return value;
        }
    }

    internal static class Cloner
    {
        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            if (original is GameObject go)
            {
                return CloneHierarchy(go, parent, worldPositionStays, position, rotation, null);
            }
            if (original is Component c)
            {
                Component result = null;
                CloneHierarchy(c.gameObject, parent, worldPositionStays, position, rotation, map => result = (Component)map[c]);
                return result;
            }
            if (original is ScriptableObject so)
            {
                ScriptableObject copy = (ScriptableObject)Activator.CreateInstance(so.GetType(), true);
                Dictionary<Object, Object> map = new Dictionary<Object, Object>();
                map[so] = copy;
                Serializer.Copy(so, copy, map);
                copy.name = so.name + "(Clone)";
                copy.hideFlags = so.hideFlags;
                Serializer.Fill(copy);
                Life.ScriptableObjectCreated(copy);
                return copy;
            }
            Object asset = original.CloneObject();
            asset.name = original.name + "(Clone)";
            return asset;
        }

        private static GameObject CloneHierarchy(GameObject original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation, Action<Dictionary<Object, Object>> pick)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = CopyTree(original, map, pairs);
            root.name = original.name + "(Clone)";
            foreach (KeyValuePair<Component, Component> pair in pairs)
            {
                Serializer.Copy(pair.Key, pair.Value, map);
                Serializer.Fill(pair.Value);
            }
            if (pick != null)
            {
                pick(map);
            }
            // The root is built inactive so that placing it sends no messages; its own state is set back after.
            root.active = false;
            if (parent != null)
            {
                root.transform.SetParent(parent, worldPositionStays);
            }
            if (position.HasValue)
            {
                root.transform.position = position.Value;
            }
            if (rotation.HasValue)
            {
                root.transform.rotation = rotation.Value;
            }
            List<KeyValuePair<GameObject, bool>> before = Life.LiveStates(root);
            root.active = original.active;
            foreach (KeyValuePair<Component, Component> pair in pairs)
            {
                if (pair.Value is MonoBehaviour mb)
                {
                    Life.behaviours.Add(mb);
                }
            }
            Life.SendActivation(before);
            return root;
        }

        private static GameObject CopyTree(GameObject original, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject copy = new GameObject(original.name, false);
            copy.active = original.active;
            copy.tag = original.tag;
            copy.layer = original.layer;
            copy.hideFlags = original.hideFlags;
            map[original] = copy;
            Transform from = original.transform;
            Transform to = copy.transform;
            map[from] = to;
            to.localPositionValue = from.localPositionValue;
            to.localRotationValue = from.localRotationValue;
            to.localScaleValue = from.localScaleValue;
            if (from is RectTransform fromRect && to is RectTransform toRect)
            {
                toRect.anchorMinValue = fromRect.anchorMinValue;
                toRect.anchorMaxValue = fromRect.anchorMaxValue;
                toRect.sizeDeltaValue = fromRect.sizeDeltaValue;
                toRect.pivotValue = fromRect.pivotValue;
            }
            foreach (Component c in original.components)
            {
                if (c is Transform || c.isDestroyed)
                {
                    continue;
                }
                Component clone = (Component)Activator.CreateInstance(c.GetType(), true);
                clone.attachedObject = copy;
                clone.hideFlags = c.hideFlags;
                if (c is Behaviour b)
                {
                    ((Behaviour)clone).isEnabled = b.isEnabled;
                }
                copy.components.Add(clone);
                map[c] = clone;
                pairs.Add(new KeyValuePair<Component, Component>(c, clone));
            }
            foreach (Transform child in from.children)
            {
                if (!child.isDestroyed)
                {
                    CopyTree(child.gameObject, map, pairs).transform.AttachRaw(to);
                }
            }
            return copy;
        }
    }
}
