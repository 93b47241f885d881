/*
 * Relays rewarded-video requests from any caller to whichever scene components have registered a
 * show action and a readiness check, and holds one pending request until the video reports back.
 * ShowAd records the ad name, the remaining count and the completion callback, logs a click, then
 * triggers the show delegates. VideoCallback logs the finish and runs that callback. Only one
 * request is held, so a second ShowAd before the result replaces the first.
 */
using System;
using System.Text;
using UnityEngine;
 
[CreateAssetMenu(menuName = "MainMenu/AdEvent")]
public class AdEvent:ScriptableObject
{
    string adName;
    Action onAdWatched;
    
    /// <summary>
    /// With several checks registered, invoking the multicast Func returns only the last one's
    /// result; with none registered it reports false.
    /// </summary>
    public bool IsAdReady => isAdReady is null ? false : isAdReady.Invoke();
    
    int remainingAds;

    Action showAd;
    Func<bool> isAdReady;

    public void Register(Action showAd, Func<bool> isAdReady)
    {
        this.showAd += showAd;
        this.isAdReady += isAdReady;
    }

    public void Unregister(Action showAd, Func<bool> isAdReady)
    {
        this.showAd -= showAd;
        this.isAdReady -= isAdReady;
    }

    public void ShowAd(Action onAdWatched, string adName, int remainingAds)
    {
        this.adName = adName;
        this.onAdWatched = onAdWatched;
        this.remainingAds = remainingAds;
        
        SendAnalyticEvent(adName, false, remainingAds);
        
        // If nothing is registered no video is shown, but the click event has already been logged.
        showAd?.Invoke();
    }

    public void VideoCallback(AdEventArgs result)
    {
        if (result == AdEventArgs.Finish)
        {
            SendAnalyticEvent(adName, true, remainingAds);
            // Runs the callback stored by the most recent ShowAd; results other than Finish are
            // ignored.
            onAdWatched();
        }
    }

    public static void SendAnalyticEvent(string ad, bool isFinished, int remainingAds)
    {
        var outcome = isFinished ? "Finished" : "Clicked";

        HappyAnalyticEvents.LogEvent($"Ad:{ad}:{outcome}", $"Ad_{ad}_{outcome}", "");

        if (isFinished)
        {
            HappySegment.SegmentControll(SegmentEnum.adWatch);
            
            var builder = new StringBuilder();
            builder.Append($"_L.{PlayerInfo.LevelIndex + 1}");
            builder.Append($"_GR.{LevelResultManager.resultState}");
            builder.Append($"_AP.{ad}");
            // remainingAds is captured at ShowAd, before the watch is counted, so subtracting one
            // gives what is left after this watch: limit 5 with 2 already watched gives RA.2.
            builder.Append($"_RA.{remainingAds -1}");
    
            HappyAnalyticEvents.Firebase_ExtraInfo("AdWatch", builder.ToString());
            HappyAnalyticEvents.AppMetrica_Event("AdWatch");
        }
    }
}
