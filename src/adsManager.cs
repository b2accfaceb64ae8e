/*
 * Keeps one ad manager alive across scene loads and draws one random value in Awake that fixes
 * which networks start and which account keys they use. Values up to 0.7 start Unity Ads and
 * AppLovin. Higher values start AppLovin and Chartboost, and the keys differ between the 0.7–0.85
 * and 0.85–1 bands. ShowInterstitial tries AppLovin, then Chartboost, then Unity Ads. It sends an
 * Analytics event for the network that showed and counts shown ads toward a cap.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.Analytics;

public class adsmanager : MonoBehaviour {
	
	public static adsmanager instance;

	//-------------Admob Ids---------
	private string admobbannerid="YOUR_ADMOB_BANNER_ID";
	private string admobInterstitialid="YOUR_ADMOB_INTERSTITIAL_ID";

	//-----------Applovin Ids-------------
	private string applovin_peanutbutter="YOUR_APPLOVIN_SDK_KEY_3";
	private string applovin_norsaza="YOUR_APPLOVIN_SDK_KEY_2";
	private string applovin_Renrivo="YOUR_APPLOVIN_SDK_KEY_1";
	//-------------Chartbost Ids-----------
	private string cb_appId_peanutbutter="YOUR_CHARTBOOST_APP_ID_5";
	private string cb_appSignature_peanutbutter="YOUR_CHARTBOOST_APP_SIGNATURE_5";
	private string cb_appId_norsaza="YOUR_CHARTBOOST_APP_ID_6";
	private string cb_appSignature_norsaza="YOUR_CHARTBOOST_APP_SIGNATURE_6";
	private string cb_appId_renrivo="YOUR_CHARTBOOST_APP_ID_7";
	private string cb_appSignature_renrivo="YOUR_CHARTBOOST_APP_SIGNATURE_7";



	private int adcounter=0;
	private float rnd;
	public Text showrnd;
	private int maxAd=4;
	void Awake()
	{
		// A manager kept from an earlier load stays the only one, with its draw and ad count.
		if (instance) {
			Destroy (gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(instance);
		// Random.value lies in 0 to 1 inclusive and is drawn once, so the choice of networks and
		// keys holds for the app's lifetime.
		rnd= Random.value;
		if (showrnd) {
			showrnd.text = rnd.ToString ();
		}
		cacheAds ();
	}
	private void cacheAds(){

		if (rnd <= 0.7f) {
			cacheAdmobInterstitial ();
			CacheApplovinInterstitial ();
		} else  {
			CacheApplovinInterstitial ();
			cacheChartboostInterstitial ();
		}

	}

	/// <summary>
	/// Starts Unity Ads with a game id; showadmobinterstitial shows through Unity Ads as well.
	/// </summary>
	private void cacheAdmobInterstitial(){
		Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID");


	}
	private void cacheChartboostInterstitial(){
		if (rnd <= 0.7f) {
			
		} else if (rnd <= 0.85f && rnd > 0.7f) {
			ChartboostSDK.Chartboost.CreateWithAppId (cb_appId_norsaza, cb_appSignature_norsaza);
		} else if (rnd <= 1f && rnd > 0.85f) {
			ChartboostSDK.Chartboost.CreateWithAppId (cb_appId_renrivo, 	cb_appSignature_renrivo);
		}
		// Requests an ad only after the session above has been created.
		ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.Default);
	}


	public void ShowInterstitial()
	{
		// Counts 0 to 3 always pass. At 4 an ad can show and the count becomes 5. From then on
		// every call returns here, because the count no longer changes.
		if (adcounter >= maxAd && adcounter %2==1) {
			return;
		}
		// The count rises only when a network actually shows, so a call with nothing loaded leaves
		// the cap unchanged.
		if (AppLovin.HasPreloadedInterstitial ()) {

			AppLovin.ShowInterstitial ();
			adcounter++;
			Analytics.CustomEvent ("applovin"); 
		} else if (ChartboostSDK.Chartboost.hasInterstitial (ChartboostSDK.CBLocation.Default)) {
			Analytics.CustomEvent ("chartboost"); 
			ChartboostSDK.Chartboost.showInterstitial (ChartboostSDK.CBLocation.Default);
			adcounter++;
		} else if (Advertisement.IsReady ()) {
			showadmobinterstitial ();
			Analytics.CustomEvent("UnityAd"); 
			adcounter++;
		}
	}
		
	/// <summary>
	/// The three direct show methods below neither count toward the cap nor send Analytics events.
	/// </summary>
	public void ShowChartboostInterstitial()
	{
		if(ChartboostSDK.Chartboost.hasInterstitial(ChartboostSDK.CBLocation.Default))
		{
			ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.Default);
		}
	}
	
	public void showApplovinInterstitial(){
		if (AppLovin.HasPreloadedInterstitial()) {
			AppLovin.ShowInterstitial ();
		}
	}
	public void showadmobinterstitial(){
		if (Advertisement.IsReady ()) {
			Advertisement.Show ();
		}

	}
	private void CacheApplovinInterstitial()
	{
		// The SDK is initialized before the key is set. Example: rnd 0.9 selects the third key,
		// and rnd 0.5 the first.
		AppLovin.InitializeSdk ();
		if (rnd <= 0.7f) {
			AppLovin.SetSdkKey (applovin_peanutbutter);
		} else if (rnd <= 0.85f && rnd > 0.7f) {
			AppLovin.SetSdkKey (applovin_norsaza);
		} else if (rnd <= 1f && rnd > 0.85f) {
			AppLovin.SetSdkKey (applovin_Renrivo);
		}
		AppLovin.PreloadInterstitial ();	
	}

}
