using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The host's part: the project's assets, which Unity would load from its asset files, made in code with small data.
/// An asset of a type the game holds once (PlayerInfo, Energy, the remote config data...) is shared by every field of that
/// type; an asset of a type the game holds many of (events, currencies, boosters, sounds, levels...) is shared by name,
/// the name being the field's name. A new asset has its own empty references linked the same way.
/// </summary>
public static class GameAssets
{
    private static readonly Dictionary<string, ScriptableObject> assets = new Dictionary<string, ScriptableObject>();

    private static readonly Type[] named =
    {
        typeof(GameEvent), typeof(Currency), typeof(AudioEvent), typeof(Achievement), typeof(DailyTask), typeof(AdReward),
        typeof(Level), typeof(SubLevel), typeof(KitchenInfo), typeof(Upgradable), typeof(CustomerData), typeof(CustomerList),
        typeof(WorldItemInfo), typeof(LevelList)
    };

    /// <summary>Field names that stand for the same asset under another name.</summary>
    private static readonly Dictionary<string, string> aliases = new Dictionary<string, string>
    {
        { "coins", "coin" }, { "gems", "gem" }, { "cupcakes", "cupcake" }, { "cupcakebooster", "cupcake" }, { "onlevelbuttonclicked", "openlevelwindowevent" },
        { "onchestrewardcollectedevent", "onchestrewardcollected" }, { "onsomthingpurchased", "onsomethingpurchased" }
    };

    public static void Clear()
    {
        assets.Clear();
    }

    public static bool IsNamed(Type type)
    {
        return Array.Exists(named, t => t.IsAssignableFrom(type));
    }

    public static string Key(Type type, string name)
    {
        if (!IsNamed(type))
        {
            return type.FullName;
        }
        string key = name.Replace("_", "").ToLowerInvariant();
        string alias;
        return aliases.TryGetValue(key, out alias) ? alias : key;
    }

    public static T Get<T>(string name = null) where T : ScriptableObject
    {
        return (T)Get(typeof(T), name ?? typeof(T).Name);
    }

    /// <summary>The asset for a field of this type and name, made (with its references linked) on first use.</summary>
    public static ScriptableObject Get(Type type, string name)
    {
        string key = Key(type, name);
        ScriptableObject asset;
        if (assets.TryGetValue(key, out asset) && type.IsInstanceOfType(asset))
        {
            return asset;
        }
        if (asset != null)
        {
            key = type.FullName + "/" + key;
            if (assets.TryGetValue(key, out asset))
            {
                return asset;
            }
        }
        Type concrete = Concrete(type);
        if (concrete == null)
        {
            return null;
        }
        asset = ScriptableObject.CreateInstance(concrete);
        asset.name = name;
        assets[key] = asset;
        Fill(asset);
        return asset;
    }

    /// <summary>Puts an asset made by hand under a name, for the fields that ask for that name.</summary>
    public static T Add<T>(T asset, string name) where T : ScriptableObject
    {
        asset.name = name;
        assets[Key(asset.GetType(), name)] = asset;
        return asset;
    }

    /// <summary>Makes an asset of a type under a name, sets its fields (name, value, ...) then links the rest.</summary>
    public static T Make<T>(string name, params object[] namesAndValues) where T : ScriptableObject
    {
        T asset = ScriptableObject.CreateInstance<T>();
        Add(asset, name);
        Wiring.With(asset, namesAndValues);
        Fill(asset);
        return asset;
    }

    private static Type Concrete(Type type)
    {
        if (!type.IsAbstract && !type.ContainsGenericParameters)
        {
            return type;
        }
        if (type == typeof(AudioEvent))
        {
            return typeof(SimpleAudioEvent);
        }
        if (type == typeof(IngredientParameters))
        {
            return typeof(SideDishIngredientParameters);
        }
        return null;
    }

    /// <summary>Links the empty references of an asset: other assets, and blank art.</summary>
    public static void Fill(ScriptableObject asset)
    {
        foreach (System.Reflection.FieldInfo field in Wiring.SerializedFields(asset.GetType()))
        {
            object value = field.GetValue(asset);
            if (value is UnityEngine.Object existing && existing != null)
            {
                continue;
            }
            if (typeof(ScriptableObject).IsAssignableFrom(field.FieldType))
            {
                field.SetValue(asset, Get(field.FieldType, field.Name));
            }
            else if (field.FieldType == typeof(Sprite) || field.FieldType == typeof(AudioClip))
            {
                field.SetValue(asset, Placeholder(field.FieldType, field.Name));
            }
        }
    }

    /// <summary>Blank art or sound, as for a missing file.</summary>
    public static UnityEngine.Object Placeholder(Type type, string name)
    {
        if (type == typeof(Material))
        {
            return new Material((Shader)null) { name = name };
        }
        return Resources.Load("Art/" + name, type);
    }
}
