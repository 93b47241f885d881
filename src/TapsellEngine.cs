/*
 * Connects the Tapsell SDK to the AdEngine framework for zone-based rewarded videos and native
 * banners. init runs once and installs a single reward listener. showVideoAd stores the caller's
 * callback under the zone id. The listener later looks that callback up, reports done or declined,
 * and drops both the callback and the cached ad, so the zone must load again. loadVideoAd hands
 * the loaded ad, or null on any other outcome, back to the base class.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TapsellEngine : AdEngine
{
    [SerializeField]TapsellNativeBannerPrefab tapsellNativeBannerPrefab;

    
    public override List<string> VideoAdZones => settings.tapsell_videoAds;



    public override bool isActive => settings.tapsellEngine;

    TapsellSDK.TapsellShowOptions options;


    protected override void init(Action afterInitAction)
    {
        bannerLoaded = false;
        // Repeat calls skip SDK setup but still run the callback, so callers can chain on init
        // either way.
        if (isInitialized)
        {
            afterInitAction();
            return;
        }
        TapsellSDK.Tapsell.Initialize(settings.tapsell_Key);

        TapsellSDK.Tapsell.SetRewardListener((result) =>
        {
            Debug.Log(String.Format(">>>>>>>> Reward Listener parameters: complete={0},rewarded={1}", result.completed, result.rewarded));
            if(result.completed)
                Debug.Log("Tapsell show complete");

            
            if(videoShowResult.ContainsKey(result.zoneId)){
                videoShowResult[result.zoneId](result.completed ? AdEventArgs.VideoAdDone:AdEventArgs.VideoAdDeclined);
                // The entry is used once; a later result for this zone without a new show finds
                // nothing to call.
                videoShowResult[result.zoneId] = null;
                videoShowResult.Remove(result.zoneId);
            }
            videoAds.Remove(result.zoneId);
        });



        isInitialized = true;
        afterInitAction();
    }

    protected override void loadVideoAd(string adUnitId, Action<object> result = null)
    {
        // Only the first callback delivers an ad; each of the other four passes null, so every
        // other outcome reaches result as null.
        TapsellSDK.Tapsell.RequestAd(adUnitId,true,(TapsellSDK.TapsellAd resultAd) => { if(result!=null) result(resultAd); }, (string zoneId) => { if (result != null) result(null); }, (TapsellSDK.TapsellError error) => { if (result != null) result(null); } , (string zoneId) => { if (result != null) result(null); }, (TapsellSDK.TapsellAd resultAd) => { if (result != null) result(null); });
    }

    protected Dictionary<string,Action<AdEventArgs>> videoShowResult = new Dictionary<string, Action<AdEventArgs>>();
    public override void showVideoAd(string adUnitId, Action<AdEventArgs> result)
    {
        // Show options are built on the first show and reused afterwards.
        if(options == null){
            options = new TapsellSDK.TapsellShowOptions();
            options.backDisabled = false;
            options.immersiveMode = false;
            options.rotationMode = TapsellSDK.TapsellShowOptions.ROTATION_UNLOCKED;
            options.showDialog = false;
        }
        videoShowResult.AddOrUpdate(adUnitId, result);


        // Expects a loaded entry in videoAds; VideoAd calls this only after readyToShow returned
        // true for the zone.
        TapsellSDK.Tapsell.ShowAd((videoAds[adUnitId].ad as TapsellSDK.TapsellAd),adUnitId,options);
    }

    protected override void showBannerBase(RectTransform rectTransform, string adUnitId, MonoBehaviour monoBehaviour = null)
    {
        
        // Reuses a banner already under the target, so repeated calls do not stack copies, and
        // hides it until content arrives.
        TapsellNativeBannerPrefab prefab = rectTransform.gameObject.GetComponentInChildren<TapsellNativeBannerPrefab>();
        if(prefab == null)
            prefab = Instantiate(tapsellNativeBannerPrefab,rectTransform.transform);

        prefab.gameObject.SetActive(false);

        TapsellSDK.Tapsell.RequestNativeBannerAd(monoBehaviour, adUnitId, (TapsellSDK.TapsellNativeBannerAd result) =>
        {
            Debug.Log("on Ad Available");
            
            prefab.setContent(result.iconImage,result.title,result.description);
            prefab.gameObject.SetActive(true);
        }, delegate(string zoneId){
            Debug.Log("no Ad Available");
            
        }, delegate(TapsellSDK.TapsellError error){
            Debug.Log(error.message);
        }, delegate(string zoneId){
            Debug.Log("no Network");
            
        });
    }

    public static TapsellSDK.TapsellNativeBannerAd nativeAd;
}
