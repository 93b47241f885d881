/*
 * Limits how many rewarded videos a zone may show per refill window. The watched count and the
 * window's start time are kept in PlayerPrefs under keys prefixed by zoneId, so they survive
 * restarts. A completed ad raises the count, and the first one starts the window. Update shows
 * either nothing or a countdown, and reading deltaMinutes there is what clears the count once
 * refillTime minutes have passed.
 */
using System;
using System.Globalization;
using UnityEngine;

using RTLTMPro;
using NaughtyAttributes;
using UnityEngine.Events;

public class LimitedVideoAd : VideoAd
{
    int seenAdsCount
    {
        // Defaults to 0 when the key is absent, so a new zone starts with its full allowance.
        get => PlayerPrefs.GetInt(zoneId + "_seenAdsCount", 0);
        set => PlayerPrefs.SetInt(zoneId + "_seenAdsCount",value);
    }

    public int refillTime;
    public int limitCount;
    [SerializeField] private UnityEngine.UI.Text timerText;

    [SerializeField] private RTLTextMeshPro counterText;
    
    [SerializeField]
    public UnityEvent AdsExistActions;
    [SerializeField]
    public UnityEvent AdsFinishedActions;

    [SerializeField]
    private UnityEvent OnAdCompleted;
    double deltaMinutes {

        get {
            double totalMinutes = (DateTime.Now - lastTime).TotalMinutes;
            // Reading this property has a side effect: once the window has run out and ads were
            // watched, it restarts the window at now and zeroes the count, so the caller sees 0
            // elapsed minutes.
            if (totalMinutes >= refillTime && seenAdsCount > 0)
            {
                lastTime = DateTime.Now;
                seenAdsCount = 0;
                totalMinutes = 0;
            }

            return totalMinutes;
        } 
    }

    DateTime lastTime
    {
        get
        {
            // On the first read the current time is stored, so a window that was never set counts
            // as just started.
            if (!PlayerPrefs.HasKey(zoneId + "_Ads_LastTime"))
            {
                PlayerPrefs.SetString(zoneId + "_Ads_LastTime", DateTime.Now.ToString(CultureInfo.InvariantCulture));
            }

            // Stored in the invariant culture's DateTime format, so a changed device culture still
            // parses it.
            return DateTime.Parse(
                PlayerPrefs.GetString(zoneId + "_Ads_LastTime", DateTime.Now.ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture
                );
        }
        set => PlayerPrefs.SetString(zoneId + "_Ads_LastTime", value.ToString(CultureInfo.InvariantCulture));
    }

    public override void showVideoAd()
    {
        if (seenAdsCount < limitCount)
        {
            base.showVideoAd();
        }
    }


    /// <summary>
    /// Called on enable and after every ad result, so the two events track whether any allowance is
    /// left.
    /// </summary>
    void ActionsManager() 
    {
        if (seenAdsCount < limitCount)
        {
            AdsExistActions.Invoke();
        }
        else
        {
            AdsFinishedActions.Invoke();
        }
    }

    public override void OnEnable()
    {
        base.OnEnable();
        ActionsManager();
    }

    protected override void Update()
    {
        base.Update();
        if (seenAdsCount < limitCount)
        {
            timerText.text = "";
        }
        else
        {
            // With refillTime 60 and 15 minutes elapsed, timeLeft is 45 minutes and the text reads
            // "0 : 45 : 0".
            TimeSpan timeLeft = TimeSpan.FromMinutes(refillTime - deltaMinutes);

            timerText.text =
                ((int)timeLeft.TotalHours).ToString() + " : " +
                timeLeft.Minutes + " : " +     
                timeLeft.Seconds;
        }

        counterText.text = (limitCount - seenAdsCount).ToString();
    }


    protected override void OnShowResult(AdEventArgs result)
    {
        base.OnShowResult(result);
        if (result == AdEventArgs.VideoAdDone)
        {
            seenAdsCount++;

            if (seenAdsCount > limitCount)
            {
                seenAdsCount = limitCount;
            }
            // Only the first completed ad of a window stamps its start, so later ads do not push
            // the refill back.
            if (seenAdsCount == 1)
            {
                lastTime = DateTime.Now;
            }



            OnAdCompleted.Invoke();
        }
        ActionsManager();

    }
    
}
