// Stand-in for the Yomob (Together) ad SDK: each call is logged and no ad is shown.
using UnityEngine;

namespace Together
{
    public static class TGSDK
    {
        public static void Initialize(string appID) => Debug.Log("TGSDK.Initialize " + appID);
        public static void PreloadAd() => Debug.Log("TGSDK.PreloadAd");
        public static void ShowAd(string sceneID) => Debug.Log("TGSDK.ShowAd " + sceneID);
        public static void ShowTestView(string sceneID) => Debug.Log("TGSDK.ShowTestView " + sceneID);
    }
}
