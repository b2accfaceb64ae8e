// Stand-ins for the ad networks (Chartboost, AppLovin, Unity Ads) and Unity Analytics, services that
// are not rebuilt here. No network: each keeps the state its callers read and writes one line for
// what it would show or send.
using UnityEngine;

namespace ChartboostSDK {

	public class CBLocation {
		public static readonly CBLocation Default = new CBLocation();
	}

	/// <summary>An interstitial is ready only after CreateWithAppId and cacheInterstitial.</summary>
	public static class Chartboost {
		static bool created;
		static bool cached;

		public static void CreateWithAppId (string appId, string appSignature) {
			created = true;
		}

		public static void cacheInterstitial (CBLocation location) {
			cached = created;
		}

		public static bool hasInterstitial (CBLocation location) {
			return cached;
		}

		public static void showInterstitial (CBLocation location) {
			Debug.Log(cached ? "Ad: Chartboost interstitial shown" : "Ad: Chartboost has no interstitial");
			cached = false;
		}
	}
}

/// <summary>An interstitial is ready only after InitializeSdk, SetSdkKey and PreloadInterstitial.</summary>
public static class AppLovin {
	static bool initialized;
	static bool keyed;
	static bool preloaded;

	public static void InitializeSdk () {
		initialized = true;
	}

	public static void SetSdkKey (string key) {
		keyed = true;
	}

	public static void PreloadInterstitial () {
		preloaded = initialized && keyed;
	}

	public static bool HasPreloadedInterstitial () {
		return preloaded;
	}

	public static void ShowInterstitial () {
		Debug.Log(preloaded ? "Ad: AppLovin interstitial shown" : "Ad: AppLovin has no interstitial");
		preloaded = false;
	}
}

namespace UnityEngine.Advertisements {

	/// <summary>Ready once Initialize ran, and it stays ready.</summary>
	public static class Advertisement {
		static bool initialized;

		public static void Initialize (string gameId) {
			initialized = true;
		}

		public static bool IsReady () {
			return initialized;
		}

		public static void Show () {
			Debug.Log(initialized ? "Ad: Unity Ads interstitial shown" : "Ad: Unity Ads is not ready");
		}
	}
}

namespace UnityEngine.Analytics {

	public static class Analytics {
		public static void CustomEvent (string eventName) {
			Debug.Log("Analytics event: " + eventName);
		}
	}
}
