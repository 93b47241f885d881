/*
 * Connects a scene's VideoAd component to the shared AdEvent asset while enabled, supplying its
 * show action and readiness flag and forwarding video results back to the asset.
 */
using UnityEngine;

public class AdEventListener : MonoBehaviour
{
    [SerializeField] VideoAd videoAd;
    [SerializeField] AdEvent adEvent;

    void OnEnable()
    {
        adEvent.Register(ShowVideoAd, IsAdReady);
    }

    void OnDisable()
    {
        // Passing the same method groups makes the delegate removal match what OnEnable added.
        adEvent.Unregister(ShowVideoAd, IsAdReady);
    }

    public bool IsAdReady()
    {
        return videoAd.isReadyToShow;
    }

    void ShowVideoAd()
    {
        videoAd.showVideoAd();
    }

    public void VideoCallback(AdEventArgs result)
    {
        adEvent.VideoCallback(result);
    }
}
