// Stands in for the Deema ad SDK (Deema): Show requests a test ad, ready on a later frame; Play plays it to its end, then the
// SDK requests the next ad itself.
// DeemaSDK.FailRequests makes every request fail with a "no internet connection" error, for the error paths.
using System;
using UnityEngine;

namespace Deema
{
    public class DeemaSDK
    {
        /// <summary>
        /// When true, every ad request fails with an internet error.
        /// </summary>
        public static bool FailRequests;

        private static readonly DeemaSDK instance = new DeemaSDK();

        public static DeemaSDK Instance
        {
            get { return instance; }
        }

        public Video.Builder CreateVideo()
        {
            return new Video.Builder();
        }
    }

    public class DeemaError
    {
        public DeemaError(string message)
        {
            Message = message;
        }

        public string Message { get; }
    }

    public class Video
    {
        private string placementId;
        private bool backDisabled;
        private Action<bool> onComplete;
        private Action<DeemaError> onError;
        private Action onReady;
        private Action onDismiss;

        private Video()
        {
        }

        /// <summary>
        /// Requests an ad for the placement: ready, or an error, on a later frame.
        /// </summary>
        public void Show()
        {
            bool fail = DeemaSDK.FailRequests;
            UnityEngine.AsyncOperations.Add(() =>
            {
                if (fail)
                {
                    onError?.Invoke(new DeemaError("No internet connection"));
                }
                else
                {
                    onReady?.Invoke();
                }
            });
        }

        /// <summary>
        /// Plays the loaded ad to its end; completion is reported on a later frame, and the next ad is requested.
        /// </summary>
        public void Play()
        {
            UnityEngine.AsyncOperations.Add(() =>
            {
                onComplete?.Invoke(true);
                Show();
            });
        }

        public class Builder
        {
            private readonly Video video = new Video();

            public Builder SetPlacementId(string placementId)
            {
                video.placementId = placementId;
                return this;
            }

            public Builder SetBackDisabled(bool backDisabled)
            {
                video.backDisabled = backDisabled;
                return this;
            }

            public Builder SetVideoCallback(Action<bool> onComplete, Action<DeemaError> onError, Action onReady, Action onDismiss)
            {
                video.onComplete = onComplete;
                video.onError = onError;
                video.onReady = onReady;
                video.onDismiss = onDismiss;
                return this;
            }

            public Video Build()
            {
                return video;
            }
        }
    }
}
