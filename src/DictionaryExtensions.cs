using System.Collections.Generic;

public static class DictionaryExtensions
{
    /// <summary>
    /// Sets the value under the key, adding the key when it is missing.
    /// </summary>
    public static void AddOrUpdate<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey key, TValue value)
    {
        dictionary[key] = value;
    }
}
