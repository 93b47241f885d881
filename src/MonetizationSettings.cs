using System;
using System.Collections.Generic;
using System.Linq;
using MonetizationTools;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;

/// <summary>
/// The toolkit's settings, one asset named "Monetization Settings" in Resources: which ad engines
/// run and their video ad units, the video zones, the shopping engine and the remote config datas.
/// </summary>
[CreateAssetMenu(menuName = "Monetization/Settings", fileName = "Monetization Settings")]
public class MonetizationSettings : ScriptableObject
{
    [Header("Tapsell")]
    public bool tapsellEngine;
    public string tapsell_Key;
    public List<string> tapsell_videoAds;

    [Header("Deema")]
    public bool deemaEngine;
    public List<string> deema_videoAds;

    [Header("Tapligh")]
    public bool taplighEngine;
    public List<string> tapligh_videoAds;

    [Header("Unity Ads")]
    public bool unityAdsEngine;
    public string unityAds_Key;
    public List<string> unityAds_videoAds;

    [Header("AdMob")]
    public bool adMobEngine;
    public List<string> adMob_videoAds;

    [Header("Video zones")]
    public List<AdZoneArray> VideoZones;

    [Header("Shopping")]
    public ShoppingEngine shoppingEngine;

    [Header("Remote config")]
    public List<RemoteConfigData> remoteConfigDataHolder;

    /// <summary>
    /// Remote config datas kept as Addressables; once loaded they are in remoteConfigDataHolder_Ref.
    /// </summary>
    [SerializeField] List<AssetReferenceT<RemoteConfigData>> remoteConfigDataRefs;

    [NonSerialized] public List<RemoteConfigData> remoteConfigDataHolder_Ref = new List<RemoteConfigData>();

    [NonSerialized] bool remoteConfigDataRefsRequested;
    [NonSerialized] int remoteConfigDataRefsAnswered;

    /// <summary>
    /// The shop's catalogue is one of the remote config datas; null until it is there, which for
    /// an Addressable one is after its load.
    /// </summary>
    public Shopping_Remote remoteShoppingData =>
        remoteConfigDataHolder.OfType<Shopping_Remote>().FirstOrDefault() ??
        remoteConfigDataHolder_Ref.OfType<Shopping_Remote>().FirstOrDefault();

    /// <summary>
    /// The first read starts loading the Addressable remote config datas; true once every load has
    /// answered. A failed load leaves its data out.
    /// </summary>
    public bool HasLoadedRemoteConfigDataRefs
    {
        get
        {
            if (!remoteConfigDataRefsRequested)
            {
                LoadRemoteConfigDataRefs();
            }
            return remoteConfigDataRefsAnswered >= remoteConfigDataRefs.Count;
        }
    }

    void LoadRemoteConfigDataRefs()
    {
        remoteConfigDataRefsRequested = true;
        foreach (var reference in remoteConfigDataRefs)
        {
            Addressables.LoadAssetAsync<RemoteConfigData>(reference).Completed += handle =>
            {
                if (handle.Status == AsyncOperationStatus.Succeeded)
                {
                    remoteConfigDataHolder_Ref.Add(handle.Result);
                }
                remoteConfigDataRefsAnswered++;
            };
        }
    }
}
