// Replaces PlayerPrefsX: bools and string arrays stored over UnityEngine.PlayerPrefs.
using System.Text.Json;
using UnityEngine;

public static class PlayerPrefsX
{
    public static bool SetBool(string name, bool value)
    {
        PlayerPrefs.SetInt(name, value ? 1 : 0);
        return true;
    }

    public static bool GetBool(string name)
    {
        return PlayerPrefs.GetInt(name, 0) == 1;
    }

    public static bool GetBool(string name, bool defaultValue)
    {
        if (!PlayerPrefs.HasKey(name))
        {
            return defaultValue;
        }
        return GetBool(name);
    }

    /// <summary>
    /// The array is kept as one JSON string under the key.
    /// </summary>
    public static bool SetStringArray(string key, string[] stringArray)
    {
        PlayerPrefs.SetString(key, JsonSerializer.Serialize(stringArray ?? new string[0]));
        return true;
    }

    /// <summary>
    /// A missing or unreadable key gives an empty array.
    /// </summary>
    public static string[] GetStringArray(string key)
    {
        string stored = PlayerPrefs.GetString(key, string.Empty);
        if (string.IsNullOrEmpty(stored))
        {
            return new string[0];
        }
        try
        {
            return JsonSerializer.Deserialize<string[]>(stored) ?? new string[0];
        }
        catch (JsonException)
        {
            return new string[0];
        }
    }
}
