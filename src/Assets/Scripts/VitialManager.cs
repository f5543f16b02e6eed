// Stand-in for the ad network's ad views: each request is logged and no ad is created.
using UnityEngine;

public static class VitialManager
{
    public static void CreateVitialAd(ApplovinManager.AdsType type)
    {
        Debug.Log("[SDK] CreateVitialAd " + type + ": not shown");
    }
}
