/*
 * Deema engine. init resets bannerLoaded and runs its callback at once, so preLoadVideoAd adds a
 * holder and calls loadVideoAdBase right away. Only the first load builds the single Video object,
 * with four callbacks. The ready callback stores the video in the holder, which makes readyToShow
 * true. The completed, error and dismissed callbacks remove the holder and report through the
 * pending result callback at most once. An error whose message mentions internet sets retry, and
 * the next preload cycle then calls Show again. Any other later load call does nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Deema;

[CreateAssetMenu(menuName = "Monetization/AdEngine/Deema")]
public class DeemaEngine : AdEngine
{
    /// <summary>
    /// A single Video serves every ad unit id; its placement id is the one from the first load
    /// call.
    /// </summary>
    Video video;
    /// <summary>
    /// Set by showVideoAd and cleared after its first report, so each show gets one result.
    /// </summary>
    Action<AdEventArgs> videoShowResult;

    bool retry;

    public override List<string> VideoAdZones
    {
        get
        {
            return settings.deema_videoAds;
        }
    }

    public override bool isActive
    {
        get
        {
            return settings.deemaEngine;
        }
    }

    protected override void init(Action afterInitAction)
    {
        bannerLoaded = false;
        afterInitAction();
    }

    public override void showVideoAd(string adUnitId, Action<AdEventArgs> result)
    {
        (videoAds[adUnitId].ad as Video).Play();
        videoShowResult = result;
    }

    protected override void loadVideoAdBase(string adUnitId)
    {
        if (video == null)
        {
            video = DeemaSDK.Instance.CreateVideo()
            .SetPlacementId(adUnitId)
            .SetBackDisabled(false)//for disabling back button during ad
            .SetVideoCallback(
                completed =>
                {
                    if (videoAds.ContainsKey(adUnitId))
                    {
                        videoAds[adUnitId].ad = null;
                        videoAds.Remove(adUnitId);
                    }

                    Debug.Log("DeemaSDKLog–> OnUnityCallback->OnComplete status: " + completed);
                    
                    if (videoShowResult != null)
                    {
                        // true reports VideoAdWatched and false reports VideoAdSkipped.
                        videoShowResult((completed ? AdEventArgs.VideoAdWatched : AdEventArgs.VideoAdSkipped));
                        videoShowResult = null;
                    }
                },
                error =>
                {
                    if (videoAds.ContainsKey(adUnitId))
                    {
                        videoAds[adUnitId].ad = null;
                        videoAds.Remove(adUnitId);
                    }
                    // The message is lower-cased first, so the check ignores case.
                    if (error.Message.ToLower().Contains("internet"))
                    {
                        retry = true;
                    }
                    Debug.Log("DeemaSDKLog–> OnUnityCallback->OnError: " + error.Message);
                    
                    if (videoShowResult != null)
                    {
                        videoShowResult(AdEventArgs.VideoAdFailed);
                        videoShowResult = null;
                    }
                },
                () =>
                {
                    // The holder is added again when needed, because an earlier completion or
                    // error may have removed it.
                    if (!videoAds.ContainsKey(adUnitId))
                    {
                        videoAds.Add(adUnitId, new VideoAdHolder
                        {
                            ad = null,
                        });
                    }
                    videoAds[adUnitId].ad = video;
                    Debug.Log("DeemaSDKLog–> OnUnityCallback->OnReady");
                },
                 () =>
                 {
                     if (videoAds.ContainsKey(adUnitId))
                     {
                         videoAds[adUnitId].ad = null;
                         videoAds.Remove(adUnitId);
                     }
                     Debug.Log("DeemaSDKLog–> OnUnityCallback->dismissed");

                     if (videoShowResult != null)
                     {
                         videoShowResult(AdEventArgs.VideoAdFailed);
                         videoShowResult = null;
                     }
                 })
            .Build();
            video.Show();
        }   
        else 
        {
            // Once a video exists, the only action here is one Show per internet-related error;
            // retry is cleared after that Show.
            if (retry) {
                video.Show();
                retry = false;
            }
        }     
    }
}
