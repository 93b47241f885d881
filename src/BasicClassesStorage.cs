/*
 * Closes the generic serializable dictionaries over concrete types so Unity can serialize fields
 * of those types. Unity does not serialize an array of arrays, so ColorArrayStorage wraps each
 * Color[] value in an object.
 */
using UnityEngine;

[System.Serializable]
public class StringStringDictionary : SerializableDictionary<string, string> { }

[System.Serializable]
public class ObjectColorDictionary : SerializableDictionary<Object, Color> { }

[System.Serializable]
public class ColorArrayStorage : SerializableDictionary.Storage<Color[]> { }

[System.Serializable]
public class StringColorArrayDictionary : SerializableDictionary<string, Color[], ColorArrayStorage> { }

[System.Serializable]
public class MyClass
{
    public int i;
    public string str;
}

[System.Serializable]
public class QuaternionMyClassDictionary : SerializableDictionary<Quaternion, MyClass> { }
