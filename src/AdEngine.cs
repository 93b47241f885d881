/*
 * Base asset for the ad providers. preLoadVideoAd creates one persistent scene object the first
 * time it runs, so that coroutines have a host. After init finishes, it adds an empty holder for
 * the ad unit and starts a load. It then schedules itself to run again after five seconds for each
 * ad unit, which makes it a repeating poll. Subclasses fill the holder by overriding init and the
 * load, show and banner hooks. readyToShow is true once a holder has a non-null ad.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using NaughtyAttributes;
using Random = UnityEngine.Random;
using System.Collections;

public abstract class AdEngine : ScriptableObject
{
    [SerializeField] protected MonetizationSettings settings;
    protected bool isInitialized = false;
    protected bool bannerLoaded = false;
    /// <summary>
    /// This field is static, so every engine asset shares it. DontDestroyOnLoad keeps it alive
    /// across scene loads, so the scheduled preload coroutines keep running.
    /// </summary>
    protected static AdEngineSceneObject parent = null;

    [SerializeField] string engineName;
    /// <summary>
    /// Maps an ad unit id to its holder. An entry whose ad is null means a load is still pending.
    /// </summary>
    protected Dictionary<string, VideoAdHolder> videoAds = new Dictionary<string, VideoAdHolder>();
    /// <summary>
    /// Holds at most one scheduled preload per ad unit id. DelayedPreLoadVideoAd removes its own
    /// entry before it calls preLoadVideoAd, which lets that call schedule the next one.
    /// </summary>
    protected Dictionary<string, Coroutine> videoAdsCoroutines = new Dictionary<string, Coroutine>();

    public abstract bool isActive { get; }
    public abstract List<string> VideoAdZones { get; }

    protected string debugTag
    {
        get
        {
            return "AdEngine_" + engineName;
        }
    }
    
    /// <summary>
    /// Builds a new list from settings.VideoZones on every get, with each entry labelled by its
    /// zoneName.
    /// </summary>
    public DropdownList<AdZoneArray> zones
    {
        get
        {
            var result = new DropdownList<AdZoneArray>();
            foreach (var zone in settings.VideoZones)
            {
                result.Add(zone.zoneName, zone);
            }
            return result;
        }
    }

    protected virtual void loadVideoAd(string adUnitId, Action<object> result = null)
    { }

    protected virtual void showBannerBase(RectTransform rectTransform, string adUnitId, MonoBehaviour monoBehaviour = null)
    { }


    protected virtual void OnGui()
    { }

    /// <summary>
    /// The base version never invokes afterInitAction. Without an override, preLoadVideoAd adds no
    /// holder and showBanner shows nothing; only the error is logged.
    /// </summary>
    protected virtual void init(Action afterInitAction)
    {
        printPackageNotExist();
    }

    /// <summary>
    /// A non-null result fills the holder that preLoadVideoAd added. A null result removes the
    /// entry, so the next five-second cycle adds the holder again and retries the load.
    /// </summary>
    protected virtual void loadVideoAdBase(string adUnitId)
    {
        loadVideoAd(adUnitId, (result) =>
        {
            if (result != null)
            {
                videoAds[adUnitId].ad = result;
            }
            else
            {
                videoAds.Remove(adUnitId);
            }
        });
    }

    public void preLoadVideoAd(string adUnitId)
    {
        // if parent is not initialized yet.
        if (parent == null)
        {
            var adEngineSceneObject = new GameObject("adEngineSceneObject");
            parent = adEngineSceneObject.AddComponent<AdEngineSceneObject>();
            DontDestroyOnLoad(adEngineSceneObject);
        }

        // if current videoAd is not loaded yet.
        if (!videoAds.ContainsKey(adUnitId))
        {
            // load videoAd
            init(() =>
            {
                videoAds.Add(adUnitId, new VideoAdHolder
                {
                    ad = null,
                });
                Debug.unityLogger.Log(debugTag, ">>>>>> loading video ad(" + adUnitId +")");
                loadVideoAdBase(adUnitId);
            });
        }

        // if preLoadVideoAd is not running yet.
        if (!videoAdsCoroutines.ContainsKey(adUnitId))
        {
            // schedule next self loadVideoAd
            videoAdsCoroutines.Add(adUnitId, parent.StartCoroutine(DelayedPreLoadVideoAd(adUnitId)));
        }
    }

    public virtual bool readyToShow(string adUnitId)
    {
        return videoAds.ContainsKey(adUnitId) && videoAds[adUnitId].ad != null;
    }

    public virtual void showVideoAd(string adUnitId, Action<AdEventArgs> result)
    { }

    public void showBanner(RectTransform rectTransform, string adUnitId, MonoBehaviour monoBehaviour = null)
    {
        init(() =>
        {
            showBannerBase(rectTransform, adUnitId,monoBehaviour);
        });
    }

    /// <summary>
    /// Once the delay has passed, the entry is stopped and removed, then preLoadVideoAd is called,
    /// and it starts a new coroutine. The result is one check per ad unit every delay seconds, five
    /// by default.
    /// </summary>
    private IEnumerator DelayedPreLoadVideoAd(string adUnitId, float delay = 5f)
    {
        yield return new WaitForSeconds(delay);

        parent.StopCoroutine(videoAdsCoroutines[adUnitId]);
        videoAdsCoroutines.Remove(adUnitId);
        preLoadVideoAd(adUnitId);
    }

    private void printPackageNotExist()
    {
        Debug.unityLogger.LogError(debugTag, ">>>>>> Package does not exist!Please import the package!");
    }
}

public class VideoAdHolder
{
    public object ad;
    public bool show;
}
/// <summary>
/// An empty MonoBehaviour whose only use here is to host the engines' coroutines.
/// </summary>
public class AdEngineSceneObject : MonoBehaviour
{ }
