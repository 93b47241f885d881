using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Monetization;

[CreateAssetMenu(menuName="AdEngines/UnityAds")]
public class UnityAdsEngine : AdEngine
{
    public override List<string> VideoAdZones
    {
        get { return settings.unityAds_videoAds; }
    }


    public override bool isActive => settings.unityAdsEngine;

    protected override void init(Action afterInitAction)
    {
        bannerLoaded = false;

        if (isInitialized)
        {
            afterInitAction();
            return;
        }

    if (Monetization.isSupported)
    {

#if UNITY_ANDROID
        Debug.Log(">>> UnityAdsEngine android _Key:"+settings.unityAds_Key);
        Monetization.Initialize (settings.unityAds_Key, false);
#endif

        isInitialized = true;

        afterInitAction();
    }
    else
    {
        Debug.LogError (">>> Error - unity monetization NOT supported");
    }



    }

    public override void showVideoAd(string adUnitId, Action<AdEventArgs> result)
    {

        ((ShowAdPlacementContent)videoAds[adUnitId].ad).Show(showResult =>
        {
            Debug.Log(">>> UnityAd - ShowResult: " + showResult);

            if (videoAds.ContainsKey(adUnitId))
            {
                videoAds[adUnitId].ad = null;
                videoAds.Remove(adUnitId);
            }

            
            result(showResult == ShowResult.Finished ? AdEventArgs.VideoAdDone : AdEventArgs.VideoAdDeclined);
        });
    }

    protected override void loadVideoAd(string adUnitId, Action<object> result = null)
    {
        Debug.LogWarning(">>>>>>>>>>Loading Video Ad");
        parent.StartCoroutine(WaitForAd(adUnitId,result));
    }

    IEnumerator WaitForAd(string adUnitId, Action<object> result)
    {
        while (!Monetization.IsReady(adUnitId))
        {
            Debug.Log(">>> UnityAd monetization - NOT ready: "+adUnitId);
            yield return null;
        }

        Debug.Log(">>> UnityAd monetization - READY: " + adUnitId);
        ShowAdPlacementContent unityLoadedAd = null;
        unityLoadedAd = Monetization.GetPlacementContent (adUnitId) as ShowAdPlacementContent;
        result(unityLoadedAd);
    }




    protected override void showBannerBase(RectTransform rectTransform, string adUnitId,MonoBehaviour monoBehaviour=null)
    {
        
    }
}
