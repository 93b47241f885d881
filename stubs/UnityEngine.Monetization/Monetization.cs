// Stands in for Unity Ads' Monetization API (UnityEngine.Monetization): a placement asked about is ready from a later frame
// with a test ad; showing it reports it watched to the end. Monetization.FailRequests keeps every placement from ever being
// ready (no fill), for the error paths.
using System;
using System.Collections.Generic;

namespace UnityEngine.Monetization
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public delegate void ShowAdFinishCallback(ShowResult finishState);

    public class PlacementContent
    {
        public PlacementContent(string placementId)
        {
            this.placementId = placementId;
        }

        public string placementId { get; }
    }

    public class ShowAdPlacementContent : PlacementContent
    {
        public ShowAdPlacementContent(string placementId) : base(placementId)
        {
        }

        /// <summary>
        /// Plays the test ad to its end; the callback hears Finished on a later frame.
        /// </summary>
        public void Show(ShowAdFinishCallback finishCallback)
        {
            Monetization.Consume(placementId);
            UnityEngine.AsyncOperations.Add(() => finishCallback?.Invoke(ShowResult.Finished));
        }
    }

    public static class Monetization
    {
        /// <summary>
        /// When true, no placement is ever ready.
        /// </summary>
        public static bool FailRequests;

        // The frame in which each placement was first asked about since its last ad was shown.
        private static readonly Dictionary<string, int> requested = new Dictionary<string, int>();

        public static bool isSupported
        {
            get { return true; }
        }

        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId, bool testMode)
        {
            isInitialized = true;
        }

        public static bool IsReady(string placementId)
        {
            if (FailRequests)
            {
                return false;
            }
            if (!requested.TryGetValue(placementId, out int frame))
            {
                requested[placementId] = Time.frameCount;
                return false;
            }
            return Time.frameCount != frame;
        }

        public static PlacementContent GetPlacementContent(string placementId)
        {
            return IsReady(placementId) ? new ShowAdPlacementContent(placementId) : null;
        }

        internal static void Consume(string placementId)
        {
            requested.Remove(placementId);
        }
    }
}
