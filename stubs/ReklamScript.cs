// Stand-in for the ad service (ReklamScript): no real ad is shown; each call prints that the banner or
// the interstitial ad is shown.
using UnityEngine;

public static class ReklamScript
{
    public static void BannerGoster() => Debug.Log("banner ad shown");
    public static void InsterstitialGoster() => Debug.Log("interstitial ad shown");
}
