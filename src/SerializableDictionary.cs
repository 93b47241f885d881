using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using UnityEngine;

#pragma warning disable 0414

/// <summary>
/// Unity serializes two parallel key and value arrays. At runtime the entries live in the base
/// Dictionary.
/// </summary>
public abstract class SerializableDictionaryBase<TKey, TValue, TValueStorage> : Dictionary<TKey, TValue>, ISerializationCallbackReceiver
{
    [SerializeField]
    private TKey[] m_keys;
    [SerializeField]
    private TValueStorage[] m_values;

    protected abstract void SetValue(TValueStorage[] storage, int i, TValue value);
    protected abstract TValue GetValue(TValueStorage[] storage, int i);

    public SerializableDictionaryBase() : base() { }
    public SerializableDictionaryBase(IDictionary<TKey, TValue> dict) : base(dict.Count)
    {
        foreach (var kvp in dict)
        {
            this[kvp.Key] = kvp.Value;
        }
    }
    protected SerializableDictionaryBase(SerializationInfo info, StreamingContext context) : base(info, context) { }

    /// <summary>
    /// Replaces all current contents with the entries of dict.
    /// </summary>
    public void CopyFrom(IDictionary<TKey, TValue> dict)
    {
        Clear();
        foreach (var kvp in dict)
        {
            this[kvp.Key] = kvp.Value;
        }
    }

    /// <summary>
    /// Rebuilds only when both arrays exist and have equal length, otherwise current contents are
    /// kept. With a duplicate key the later value wins, because the indexer overwrites.
    /// </summary>
    public void OnAfterDeserialize()
    {
        if (m_keys != null && m_values != null && m_keys.Length == m_values.Length)
        {
            Clear();
            int n = m_keys.Length;
            for (int i = 0; i < n; ++i)
            {
                this[m_keys[i]] = GetValue(m_values, i);
            }

            // The arrays are dropped after loading, and OnBeforeSerialize rebuilds them from the
            // dictionary.
            m_keys = null;
            m_values = null;
        }
    }

    /// <summary>
    /// Snapshot in enumeration order, where m_keys[i] always pairs with m_values[i].
    /// </summary>
    public void OnBeforeSerialize()
    {
        int n = Count;
        m_keys = new TKey[n];
        m_values = new TValueStorage[n];

        int i = 0;
        foreach (var kvp in this)
        {
            m_keys[i] = kvp.Key;
            SetValue(m_values, i, kvp.Value);
            ++i;
        }
    }
}

public static class SerializableDictionary
{
    /// <summary>
    /// Wrapper that Unity can serialize around a value it cannot serialize directly.
    /// </summary>
    [Serializable]
    public class Storage<T>
    {
        public T data;
    }
}

/// <summary>
/// Generic implementation of a serializable dictionary.
/// This class implements ISerializationCallbackReceiver, which means you can serialize it with Unity's serialization system.
/// Otherwise, it behaves like a normal dictionary.
/// </summary>
/// <typeparam name="TKey">The type of the dictionary's keys.
/// Must be the same type you use when declaring your variable, so you can't declare a SerializableDictionary{Object, int} and assign a SerializableDictionary{ItemData, int} instance to it.
/// In that case, Unity would throw a serialization exception in the console.
/// </typeparam>
/// <typeparam name="TValue">The type of the dictionary's values. Follows the same rules as TKey.</typeparam>
public class SerializableDictionary<TKey, TValue> : SerializableDictionaryBase<TKey, TValue, TValue>
{
    public SerializableDictionary() : base() { }
    public SerializableDictionary(IDictionary<TKey, TValue> dict) : base(dict) { }
    protected SerializableDictionary(SerializationInfo info, StreamingContext context) : base(info, context) { }
    protected override TValue GetValue(TValue[] storage, int i)
    {
        return storage[i];
    }

    protected override void SetValue(TValue[] storage, int i, TValue value)
    {
        storage[i] = value;
    }
}

/// <summary>
/// Generic implementation of a serializable dictionary, with a custom type for value storage.
/// Extends SerializableDictionary, in case TValue contains references, which Unity can't serialize properly.
/// Using special storage objects to wrap the values allows Unity to serialize them.
/// For more information, <see cref="SerializableDictionary{TKey, TValue}"/>
/// </summary>
/// <typeparam name="TKey">The type of the dictionary's keys. Has the same restrictions as a normal SerializableDictionary.</typeparam>
/// <typeparam name="TValue">The type of the dictionary's values. Has the same restrictions as a normal SerializableDictionary.</typeparam>
/// <typeparam name="TValueStorage">The type of the object used to wrap the TValue. Declaration is similar to TKey and TValue.
/// You can derive from SerializableDictionary.Storage to create a simple storage object.</typeparam>
public class SerializableDictionary<TKey, TValue, TValueStorage> : SerializableDictionaryBase<TKey, TValue, TValueStorage>
    where TValueStorage : SerializableDictionary.Storage<TValue>, new()
{
    public SerializableDictionary() : base() { }
    public SerializableDictionary(IDictionary<TKey, TValue> dict) : base(dict) { }
    protected SerializableDictionary(SerializationInfo info, StreamingContext context) : base(info, context) { }

    protected override TValue GetValue(TValueStorage[] storage, int i)
    {
        return storage[i].data;
    }

    protected override void SetValue(TValueStorage[] storage, int i, TValue value)
    {
        // Each entry gets a fresh wrapper, so a snapshot shares no storage objects with an earlier
        // one.
        storage[i] = new TValueStorage();
        storage[i].data = value;
    }
}
