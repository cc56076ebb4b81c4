// Stand-in for the AdMediator ad plugin: no ads, calls are logged.
using UnityEngine;

public static class AdMediator
{
	public enum NetworkKeys { CHARTBOOST }

	public static void initAdNetworksWithKey(NetworkKeys key, bool testMode) { Debug.Log("Ads " + key); }
	public static void showInterstitial() { Debug.Log("Interstitial ad"); }
	public static void showVideo() { Debug.Log("Video ad"); }
}
