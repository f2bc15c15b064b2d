// Stand-in for Unity Ads' UnityEngine.Advertisements (Advertisement, ShowOptions, ShowResult) (service stub; every ad plays to the end; not Unity's code).
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
        public string gamerSid { get; set; }
    }

    public static class Advertisement
    {
        public static bool isSupported => true;
        public static bool isInitialized { get; private set; }
        public static bool isShowing => false;
        public static bool testMode { get; private set; }
        public static string gameId { get; private set; }

        public static void Initialize(string gameId, bool testMode = false)
        {
            Advertisement.gameId = gameId;
            Advertisement.testMode = testMode;
            isInitialized = true;
        }

        public static bool IsReady() => isInitialized;
        public static bool IsReady(string placementId) => isInitialized;

        public static void Show() => Show(null, null);
        public static void Show(string placementId) => Show(placementId, null);
        public static void Show(ShowOptions showOptions) => Show(null, showOptions);

        // The ad "plays" at once and reports that it was watched to the end.
        public static void Show(string placementId, ShowOptions showOptions)
        {
            ShowResult result = isInitialized ? ShowResult.Finished : ShowResult.Failed;
            if (!isInitialized) Debug.LogWarning("Advertisement.Show: not initialized");
            showOptions?.resultCallback?.Invoke(result);
        }
    }
}
