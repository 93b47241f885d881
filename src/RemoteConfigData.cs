/*
 * Keeps one typed remote-config object per asset: loadData restores it from PlayerPrefs JSON, and
 * updateFromFirebase merges the Firebase Remote Config string for remote_key onto it. A successful
 * update then notifies subscribers and saves the result. defaultValues exposes the current object
 * as a key/value dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MonetizationTools;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Firebase.RemoteConfig;


public class RemoteConfigData<T> : RemoteConfigData//*** save and load dynamicly***
{
    [SerializeField] T remoteObject; //remoteObject is the actual object we deserialize from firebase remote and serialize it
                                     //to an intermediate object, where we can check remote data structure the same as default object

    protected bool isFetched = false;

    /// <summary>
    /// Round-trips the current object through JSON, so each top-level field becomes an entry;
    /// nested objects and arrays come back as JSON tokens, not their typed forms.
    /// </summary>
    public override Dictionary<string, object> defaultValues => JsonConvert.DeserializeObject<Dictionary<string, object>>(
        JObject.FromObject(remoteObject).ToString()
        );

    Action<T> AfterFetchEvent;

    // save object
    string prefsKey => $"remote{remote_key}";

    public override bool updateFromFirebase()
    {
        try
        {
            // Remote values are merged onto a JSON copy of the current object. Fields missing
            // remotely keep their current values, and remote fields T lacks are ignored when
            // deserializing.
            JObject jOriginalData = JObject.FromObject(remoteObject);
            JObject jRemoteData = JObject.Parse(FirebaseRemoteConfig.GetValue(remote_key).StringValue);
            
            Debug.Log(FirebaseRemoteConfig.GetValue(remote_key).StringValue);
            
            // Replace swaps arrays wholesale, e.g. local [1,2] with remote [3] gives [3].
            jOriginalData.Merge(jRemoteData, new JsonMergeSettings
            {
                MergeArrayHandling = MergeArrayHandling.Replace
            });

            // Union adds only remote array items not already present, so after the Replace merge
            // these arrays stay equal to the remote ones.
            jOriginalData.Merge(jRemoteData, new JsonMergeSettings
            {
                MergeArrayHandling = MergeArrayHandling.Union
            });
            
            remoteObject = JsonConvert.DeserializeObject<T>(jOriginalData.ToString()); //convert data to remote object
            isFetched = true;
            // Subscribers run before saving; saveData logs its own errors, so this still returns
            // true if persisting fails.
            AfterFetchEvent?.Invoke(remoteObject);
            saveData();
            return true;
        }
        catch (Exception ex)
        {
            // A parse failure, such as a non-JSON remote string, leaves remoteObject unchanged.
            MTDebug.LogError<MonetizationTools.Firebase>($"item:{remote_key} update failed! error message:{ex.Message}");
            return false;
        }
    }

    public T data => remoteObject;

    /// <summary>
    /// Calls the callback at once with the current object, whether defaults or loaded data. It then
    /// subscribes the callback for later fetches, and the Contains check prevents adding the same
    /// delegate twice.
    /// </summary>
    public void dataAfterFetch(Action<T> AfterFetchEvent)
    {
        if (AfterFetchEvent != null)
            AfterFetchEvent(remoteObject);

        if (this.AfterFetchEvent == null || !this.AfterFetchEvent.GetInvocationList().Contains(AfterFetchEvent))
            this.AfterFetchEvent += AfterFetchEvent;
    }

    public override void loadData()
    {
        try
        {
            // With no saved entry, or a corrupt one that throws, remoteObject keeps its serialized
            // asset value.
            if (PlayerPrefs.HasKey(prefsKey))
                remoteObject = JsonConvert.DeserializeObject<T>(PlayerPrefs.GetString(prefsKey));
        }
        catch (Exception ex)
        {
            Debug.LogError($"*** loading remote data failed:{remote_key} with error:{ex.Message}");
        }
    }

    public override void saveData()
    {
        try
        {
            JObject jData = JObject.FromObject(remoteObject);
            PlayerPrefs.SetString(prefsKey, jData.ToString());
        }
        catch (Exception ex)
        {
            Debug.LogError($"*** saving remote data failed:{remote_key} with error:{ex.Message}");
        }
    }
}
/// <summary>
/// Non-generic base, so configs with different T share one type.
/// </summary>
public abstract class RemoteConfigData : ScriptableObject
{
    public string remote_key;
    public abstract Dictionary<string, object> defaultValues { get; }
    public abstract bool updateFromFirebase();

    public abstract void loadData();//*** save and load from PlayerPrefs
    public abstract void saveData();
}

/// <summary>
/// Same contract as RemoteConfigData, without the PlayerPrefs load and save members.
/// </summary>
public abstract class RemoteConfigDataClass
{
    public string remote_key;
    public abstract Dictionary<string, object> defaultValues { get; }
    public abstract bool updateFromFirebase();
}
