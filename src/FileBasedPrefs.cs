/*
 * Keeps every saved value in one in-memory SaveData that is mirrored to two stores. At start, Load
 * fills it from the file or the PlayerPrefs copy, and Read parses each copy and reports how it
 * looked. The Data getter loads on demand if the data is still empty. Each Set call changes a
 * dictionary, then Save writes the whole store as JSON to both places, so the two copies match
 * after any write.
 */
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The game's save: ints, bools and strings by key, kept in a file under
/// Application.persistentDataPath and, as a backup, in PlayerPrefs. Every change writes both.
/// The save is read once per start, before the first scene, or at the first use before that.
/// </summary>
public static class FileBasedPrefs
{
    /// <summary>
    /// NotLoaded, the first value, is what both state properties hold until Load sets them.
    /// </summary>
    public enum SaveState
    {
        NotLoaded,
        Loaded,
        NotFound,
        Empty,
        Corrupted
    }

    private const string fileName = "SaveFile.txt";
    private const string playerPrefsKey = "FileBasedPrefsSave";

    /// <summary>
    /// Each kind of value has its own dictionary, so one key can hold an int, a bool and a string
    /// at once.
    /// </summary>
    private class SaveData
    {
        public Dictionary<string, int> ints = new Dictionary<string, int>();
        public Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public Dictionary<string, string> strings = new Dictionary<string, string>();
    }

    private static SaveData data;

    public static bool LoadFinished { get; private set; }

    public static SaveState FileState { get; private set; }

    public static SaveState PlayerPrefsState { get; private set; }

    private static string FilePath => Path.Combine(Application.persistentDataPath, fileName);

    /// <summary>
    /// Loads on first use when Load has not yet filled the data.
    /// </summary>
    private static SaveData Data
    {
        get
        {
            if (data == null)
            {
                Load();
            }
            return data;
        }
    }

    /// <summary>
    /// The file wins when it can be read; otherwise the PlayerPrefs copy is used, and with neither
    /// the save starts empty. Both states are kept for SaveFileErrorHandler.
    /// </summary>
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
    private static void Load()
    {
        LoadFinished = false;

        string fileText = null;
        if (File.Exists(FilePath))
        {
            fileText = File.ReadAllText(FilePath);
        }
        SaveData fileData = Read(fileText, out SaveState fileState);
        FileState = fileState;

        // HasKey separates a missing copy, passed as null and read as NotFound, from a stored one.
        string playerPrefsText = PlayerPrefs.HasKey(playerPrefsKey) ? PlayerPrefs.GetString(playerPrefsKey, "") : null;
        SaveData playerPrefsData = Read(playerPrefsText, out SaveState playerPrefsState);
        PlayerPrefsState = playerPrefsState;

        // For example, a Corrupted file with a Loaded PlayerPrefs copy uses the PlayerPrefs data.
        // With neither copy readable, the first Set writes a fresh save to both places.
        data = fileData ?? playerPrefsData ?? new SaveData();

        LoadFinished = true;
    }

    private static SaveData Read(string text, out SaveState state)
    {
        if (text == null)
        {
            state = SaveState.NotFound;
            return null;
        }
        // Text made only of whitespace counts as Empty, not Corrupted.
        if (text.Trim().Length == 0)
        {
            state = SaveState.Empty;
            return null;
        }
        try
        {
            SaveData saveData = JsonConvert.DeserializeObject<SaveData>(text);
            // JSON text such as null parses to no object and is treated as Empty.
            if (saveData == null)
            {
                state = SaveState.Empty;
                return null;
            }
            // A save that lacks one of the dictionaries gets an empty one, so the getters and
            // setters need no null checks.
            saveData.ints = saveData.ints ?? new Dictionary<string, int>();
            saveData.bools = saveData.bools ?? new Dictionary<string, bool>();
            saveData.strings = saveData.strings ?? new Dictionary<string, string>();
            state = SaveState.Loaded;
            return saveData;
        }
        catch (JsonException)
        {
            // Unreadable JSON gives Corrupted, and the next Save replaces this copy with the
            // current data.
            state = SaveState.Corrupted;
            return null;
        }
    }

    private static void Save()
    {
        // The whole save is serialized on every change, so each Set call rewrites all keys in both
        // stores.
        string text = JsonConvert.SerializeObject(Data);
        Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
        File.WriteAllText(FilePath, text);
        PlayerPrefs.SetString(playerPrefsKey, text);
    }

    public static int GetInt(string key, int defaultValue = 0)
    {
        // A missing key returns defaultValue without storing it.
        return Data.ints.TryGetValue(key, out int value) ? value : defaultValue;
    }

    public static void SetInt(string key, int value)
    {
        Data.ints[key] = value;
        Save();
    }

    public static bool GetBool(string key, bool defaultValue = false)
    {
        return Data.bools.TryGetValue(key, out bool value) ? value : defaultValue;
    }

    public static void SetBool(string key, bool value)
    {
        Data.bools[key] = value;
        Save();
    }

    public static string GetString(string key, string defaultValue = "")
    {
        return Data.strings.TryGetValue(key, out string value) ? value : defaultValue;
    }

    public static void SetString(string key, string value)
    {
        Data.strings[key] = value;
        Save();
    }
}
