// Stand-in for Unity Ads (UnityEngine.Advertisements): a plain stand-in of the ad service. An ad is
// always ready, shows nothing, and reports that it was watched to its end.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static bool IsReady() => true;

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Debug.Log("Ad shown (stand-in), watched to its end.");
            showOptions?.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
