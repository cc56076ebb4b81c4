// Stand-in for the AdMediator ad plugin: no ads, calls are logged.
using UnityEngine;

public static class AdMediator
{
	public enum NetworkKeys { CHARTBOOST }
	public static int shown;

	public static void initAdNetworksWithKey(NetworkKeys key, bool testMode) { Debug.Log("Ads " + key); }
	public static void showInterstitial() { shown++; Debug.Log("Interstitial ad"); }
	public static void showVideo() { shown++; Debug.Log("Video ad"); }
}
