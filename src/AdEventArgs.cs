/// <summary>
/// What became of a video ad request. The engines and listeners were written at different times
/// and name the same outcomes differently: an ad watched to the end is VideoAdDone (Tapsell, Unity
/// Ads), VideoAdWatched (Deema), VideoAdCompleted (FailMenu) and Finish (AdEvent); an ad left
/// before its end is VideoAdDeclined or VideoAdSkipped. Those names share one value each.
/// </summary>
public enum AdEventArgs
{
    VideoAdTryingToShow,
    VideoAdDone,
    VideoAdWatched = VideoAdDone,
    VideoAdCompleted = VideoAdDone,
    Finish = VideoAdDone,
    VideoAdDeclined,
    VideoAdSkipped = VideoAdDeclined,
    VideoAdFailed,
    VideoAdLoadTimeOut,
    ConnectionProblem
}
