// Stands in for the Tapsell ad SDK (TapsellSDK): an ad request answers on a later frame with a test ad; showing it reports it
// watched to the end. Tapsell.FailRequests makes every request answer "no ad available" (no fill), for the error paths.
using System;
using UnityEngine;

namespace TapsellSDK
{
    public class TapsellAd
    {
        public string zoneId;
    }

    public class TapsellError
    {
        public string message;
    }

    public class TapsellAdFinishedResult
    {
        public string zoneId;
        public bool completed;
        public bool rewarded;
    }

    public class TapsellNativeBannerAd
    {
        public string title;
        public string description;
        public Texture2D iconImage;
    }

    public class TapsellShowOptions
    {
        public const int ROTATION_UNLOCKED = 3;

        public bool backDisabled;
        public bool immersiveMode;
        public int rotationMode;
        public bool showDialog;
    }

    public static class Tapsell
    {
        /// <summary>
        /// When true, every ad and banner request answers "no ad available".
        /// </summary>
        public static bool FailRequests;

        private static Action<TapsellAdFinishedResult> rewardListener;

        public static void Initialize(string appKey)
        {
        }

        public static void SetRewardListener(Action<TapsellAdFinishedResult> listener)
        {
            rewardListener = listener;
        }

        public static void RequestAd(string zoneId, bool cached, Action<TapsellAd> onAdAvailable, Action<string> onNoAdAvailable,
            Action<TapsellError> onError, Action<string> onNoNetwork, Action<TapsellAd> onExpiring)
        {
            bool fail = FailRequests;
            UnityEngine.AsyncOperations.Add(() =>
            {
                if (fail)
                {
                    onNoAdAvailable?.Invoke(zoneId);
                }
                else
                {
                    onAdAvailable?.Invoke(new TapsellAd { zoneId = zoneId });
                }
            });
        }

        /// <summary>
        /// The ad plays to its end; the reward listener hears it on a later frame.
        /// </summary>
        public static void ShowAd(TapsellAd ad, string zoneId, TapsellShowOptions showOptions)
        {
            UnityEngine.AsyncOperations.Add(() =>
            {
                rewardListener?.Invoke(new TapsellAdFinishedResult
                {
                    zoneId = zoneId,
                    completed = true,
                    rewarded = true
                });
            });
        }

        public static void RequestNativeBannerAd(MonoBehaviour container, string zoneId, Action<TapsellNativeBannerAd> onAdAvailable,
            Action<string> onNoAdAvailable, Action<TapsellError> onError, Action<string> onNoNetwork)
        {
            bool fail = FailRequests;
            UnityEngine.AsyncOperations.Add(() =>
            {
                if (fail)
                {
                    onNoAdAvailable?.Invoke(zoneId);
                }
                else
                {
                    onAdAvailable?.Invoke(new TapsellNativeBannerAd
                    {
                        title = "Test ad",
                        description = "Test ad description",
                        iconImage = new Texture2D(1, 1)
                    });
                }
            });
        }
    }
}
