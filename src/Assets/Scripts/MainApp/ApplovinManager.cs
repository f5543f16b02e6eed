// Stand-in for the ad network's manager: only its kinds of ads are used.
public static class ApplovinManager
{
    public enum AdsType { INTERSTITIAL, video, REWARD }
}
