// Stand-in for Unity Ads (UnityEngine.Advertisements). No ad network is reachable: a show ends Failed, unless a
// test's own call to SetNextShowResult has set the result of the next show.
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public interface IUnityAdsListener
    {
        void OnUnityAdsReady(string placementId);
        void OnUnityAdsDidError(string message);
        void OnUnityAdsDidStart(string placementId);
        void OnUnityAdsDidFinish(string placementId, ShowResult showResult);
    }

    public static class Advertisement
    {
        static readonly List<IUnityAdsListener> listeners = new List<IUnityAdsListener>();
        static ShowResult? nextResult;

        public static bool isInitialized { get; private set; }

        public static void AddListener(IUnityAdsListener listener) => listeners.Add(listener);

        public static void Initialize(string gameId, bool testMode) => isInitialized = true;

        public static void Show(string placementId)
        {
            ShowResult result = nextResult ?? ShowResult.Failed;
            nextResult = null;
            foreach (IUnityAdsListener listener in listeners.ToArray())
            {
                listener.OnUnityAdsDidFinish(placementId, result);
            }
        }

        /// <summary>For tests only: the result the next show ends with.</summary>
        public static void SetNextShowResult(ShowResult result) => nextResult = result;

        internal static void Reset()
        {
            listeners.Clear();
            nextResult = null;
            isInitialized = false;
        }
    }
}
