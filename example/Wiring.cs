/*
 * Sets and reads fields by name through reflection, builds game objects with components, and links
 * empty references. Fill visits each MonoBehaviour under a root. For each one, FillComponent goes
 * through its serialized fields, and MakeFor picks a value for each empty one: an asset, an
 * existing component, or a new child object. Those new children are picked up on Fill's next pass.
 * ClipEvent stands apart and adds a timed animation event to an animator's controller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part of Unity's loader: sets serialized fields by reflection, as a scene or prefab file would.
/// Fill links every reference that a builder left empty, like a prefab whose references are all linked: a UI part
/// (text, image, button, child object) gets a new child that holds it, an asset comes from GameAssets, a game
/// component is the one of that type in the object being built, else a new child that holds it.
/// </summary>
public static class Wiring
{
    private const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

    public static FieldInfo Field(Type type, string name)
    {
        // Walks up the base types because DeclaredOnly only looks at one type at a time. This lets
        // a private field declared in a base class be found through a derived type.
        for (Type t = type; t != null; t = t.BaseType)
        {
            FieldInfo field = t.GetField(name, Fields);
            if (field != null)
            {
                return field;
            }
        }
        throw new MissingFieldException(type.Name, name);
    }

    public static T Set<T>(T target, string name, object value)
    {
        Field(target.GetType(), name).SetValue(target, value);
        return target;
    }

    public static T Get<T>(object target, string name)
    {
        return (T)Field(target.GetType(), name).GetValue(target);
    }

    /// <summary>Sets several fields: name, value, name, value...</summary>
    public static T With<T>(T target, params object[] namesAndValues)
    {
        // Arguments come in pairs. Each even index must be a string field name and is followed by
        // its value.
        for (int i = 0; i < namesAndValues.Length; i += 2)
        {
            Set(target, (string)namesAndValues[i], namesAndValues[i + 1]);
        }
        return target;
    }

    public static IEnumerable<FieldInfo> SerializedFields(Type type)
    {
        // Stops at MonoBehaviour, ScriptableObject and object, so engine base fields are never
        // touched. With DeclaredOnly, each level reports its own fields, so no field is reported
        // twice.
        for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
        {
            foreach (FieldInfo field in t.GetFields(Fields))
            {
                // Keeps instance fields that are public or marked SerializeField and are not
                // marked NonSerialized, which is Unity's rule for what a scene file saves.
                if (!field.IsNotSerialized && !field.IsStatic && (field.IsPublic || field.GetCustomAttribute<SerializeField>() != null))
                {
                    yield return field;
                }
            }
        }
    }

    /// <summary>A new object with the given components, under parent.</summary>
    public static GameObject Make(string name, Transform parent, params Type[] components)
    {
        GameObject gameObject = new GameObject(name);
        if (parent != null)
        {
            gameObject.transform.SetParent(parent, false);
        }
        foreach (Type type in components)
        {
            // A Button gets an Image before it, so it has a graphic to show and to catch taps.
            if (type == typeof(Button))
            {
                gameObject.AddComponent<Image>();
            }
            gameObject.AddComponent(type);
        }
        return gameObject;
    }

    public static T Make<T>(Transform parent, string name = null) where T : Component
    {
        return Make(name ?? typeof(T).Name, parent, typeof(T)).GetComponent<T>();
    }

    /// <summary>Links every empty reference of every component under root, inactive ones too.</summary>
    public static void Fill(GameObject root)
    {
        HashSet<Component> done = new HashSet<Component>();
        bool more = true;
        // Repeats because filling creates child objects whose own components need filling too. The
        // done set fills each component once, so a pass that finds no new MonoBehaviour ends the
        // loop. Engine components such as Image are skipped.
        while (more)
        {
            more = false;
            foreach (Component component in root.GetComponentsInChildren<Component>(true))
            {
                if (component is MonoBehaviour && done.Add(component))
                {
                    FillComponent(component, root, Depth(component.transform, root.transform));
                    more = true;
                }
            }
        }
    }

    private static int Depth(Transform transform, Transform root)
    {
        int depth = 0;
        // Counts parent steps up to root, so root is 0 and its child is 1. An object outside root
        // counts up to its scene top.
        for (Transform t = transform; t != null && t != root; t = t.parent)
        {
            depth++;
        }
        return depth;
    }

    private static void FillComponent(Component component, GameObject root, int depth)
    {
        foreach (FieldInfo field in SerializedFields(component.GetType()))
        {
            object value = field.GetValue(component);
            // Unity's overloaded != treats a missing or destroyed object as null, so such a field
            // counts as empty and is filled.
            if (value is UnityEngine.Object existing && existing != null)
            {
                continue;
            }
            // A non-null value that is not a Unity object, such as a boxed number, a list or a
            // struct, is left as it is.
            if (value != null && !(value is UnityEngine.Object))
            {
                continue;
            }
            object made = MakeFor(field.FieldType, field.Name, component, root, depth);
            if (made != null)
            {
                field.SetValue(component, made);
            }
        }
    }

    private static object MakeFor(Type type, string name, Component owner, GameObject root, int depth)
    {
        if (typeof(ScriptableObject).IsAssignableFrom(type))
        {
            return GameAssets.Get(type, name);
        }
        if (type == typeof(Sprite) || type == typeof(AudioClip) || type == typeof(Texture2D) || type == typeof(Material))
        {
            return GameAssets.Placeholder(type, name);
        }
        // A part stands in a group of its own, as in a prefab, so that its parent is not its owner.
        Transform group = Make(name + " group", owner.transform).transform;
        if (type == typeof(GameObject))
        {
            return Make(name, group);
        }
        if (type == typeof(Transform) || type == typeof(RectTransform))
        {
            return Make(name, group).GetComponent(type);
        }
        if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
        {
            return null;
        }
        // && binds before ||, so engine types always get a new object. So do namespaced types from
        // an assembly other than the owner's, such as library components.
        if (type.Assembly == typeof(Component).Assembly || type.Namespace != null && type.Assembly != owner.GetType().Assembly)
        {
            return Make(name, group, type).GetComponent(type);
        }
        // A game component is first looked for on the owner's own object and its parents, then
        // anywhere under root. That way, a component can link to its sibling or its parent rather
        // than to a copy.
        Component inScene = InParent(owner.transform, type) ?? root.GetComponentInChildren(type, true);
        if (inScene != null)
        {
            return inScene;
        }
        foreach (GameObject kept in SceneObjects())
        {
            Component found = kept.GetComponentInChildren(type, true);
            if (found != null)
            {
                return found;
            }
        }
        // A made component sits two levels below its owner: first the group, then its own object.
        // An owner at depth 3 gets one at depth 5. Once owners sit at depth 8 or more, no more
        // components are made, so a type that refers to itself cannot nest forever.
        return depth < 8 ? Make(name, group, type).GetComponent(type) : null;
    }

    private static IEnumerable<GameObject> SceneObjects()
    {
        // FindObjectsOfType returns active objects only, so inactive scene roots are not searched.
        foreach (Component component in UnityEngine.Object.FindObjectsOfType<Transform>())
        {
            if (component.transform.parent == null)
            {
                yield return component.gameObject;
            }
        }
    }

    private static Component InParent(Transform transform, Type type)
    {
        for (Transform t = transform; t != null; t = t.parent)
        {
            // IsInstanceOfType also matches subclasses, so a field of a base type links to a
            // derived component.
            Component found = Array.Find(t.GetComponents<Component>(), type.IsInstanceOfType);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    private static Component GetComponentInChildren(this GameObject gameObject, Type type, bool includeInactive)
    {
        // Returns the first match in GetComponentsInChildren order, which starts with the object
        // itself.
        foreach (Component component in gameObject.GetComponentsInChildren<Component>(includeInactive))
        {
            if (type.IsInstanceOfType(component))
            {
                return component;
            }
        }
        return null;
    }

    /// <summary>The clip of an animation state with an event at its end, as the scene's animator controller holds it.</summary>
    public static void ClipEvent(Animator animator, string state, string function, float time = 0.5f)
    {
        // Clip length and event time are the same, so the event fires as the clip ends, by default
        // after 0.5 seconds.
        AnimationClip clip = new AnimationClip { name = state, length = time };
        clip.AddEvent(new AnimationEvent { functionName = function, time = time });
        RuntimeAnimatorController controller = animator.runtimeAnimatorController ?? new RuntimeAnimatorController();
        // Appends the clip, so clips added earlier for other states stay on the controller.
        controller.animationClips = controller.animationClips.Concat(new[] { clip }).ToArray();
        animator.runtimeAnimatorController = controller;
    }
}
