/*
 * Shows full-screen interstitial ads from Chartboost and AppLovin, with all state kept in static
 * fields shared by every instance. Each Start does nothing when GameModel.NoAds is set. On the
 * first Start of the process it fills the active ids from one fixed set, creates the Chartboost
 * session and, except on Amazon builds, sets up AppLovin. Every Start then requests an ad from
 * each network and, if ReturnedFromGame is set, makes one show attempt. ShowInterstial lets only
 * every third call through, preferring AppLovin and falling back to Chartboost.
 */
using UnityEngine;

public class InterstitialIntegration : MonoBehaviour 
{

	#region Chartboost
	private const string CHARTBOOST_INTERSTITIAL_UNIT_ID_TELVOTRO = "YOUR_CHARTBOOST_INTERSTITIAL_UNIT_ID_1";
	private const string CHARTBOOST_APP_ID_TELVOTRO = "YOUR_CHARTBOOST_APP_ID_1";
	private const string CHARTBOOST_APP_SIGNATURE_TELVOTRO = "YOUR_CHARTBOOST_APP_SIGNATURE_1";

	private const string CHARTBOOST_INTERSTITIAL_UNIT_ID_PARTNER = "YOUR_CHARTBOOST_INTERSTITIAL_UNIT_ID_2";
	private const string CHARTBOOST_APP_ID_PARTNER = "YOUR_CHARTBOOST_APP_ID_2";
	private const string CHARTBOOST_APP_SIGNATURE_PARTNER = "YOUR_CHARTBOOST_APP_SIGNATURE_2";

	
	private const string CHARTBOOST_INTERSTITIAL_UNIT_ID_TELVOTRO_AMAZON = "";
	private const string CHARTBOOST_APP_ID_TELVOTRO_AMAZON = "YOUR_CHARTBOOST_APP_ID_3";
	private const string CHARTBOOST_APP_SIGNATURE_TELVOTRO_AMAZON = "YOUR_CHARTBOOST_APP_SIGNATURE_3";
	
	private const string CHARTBOOST_INTERSTITIAL_UNIT_ID_PARTNER_AMAZON = "YOUR_CHARTBOOST_INTERSTITIAL_UNIT_ID_4";
	private const string CHARTBOOST_APP_ID_PARTNER_AMAZON = "YOUR_CHARTBOOST_APP_ID_4";
	private const string CHARTBOOST_APP_SIGNATURE_PARTNER_AMAZON = "YOUR_CHARTBOOST_APP_SIGNATURE_4";
	#endregion

	#region Unity_Ads
	private const string UNITY_ADS_ID_TELVOTRO = "";
	private const string UNITY_ADS_ID_OBTERO = "";
	#endregion Unity_Ads

	#region Applovin_Ads
	private const string APPLOVIN_ADS_ID_TELVOTRO = "YOUR_APPLOVIN_SDK_KEY_1";
	private const string APPLOVIN_ADS_ID_PARTNER = "YOUR_APPLOVIN_SDK_KEY_2";
	#endregion Applovin_Ads

	private static string 	APPLOVIN_APP_ID = string.Empty;
	private static string 	UNITY_ADS_ID = string.Empty;
	private static string 	NAME = string.Empty;

	private static string 	CHARTBOOST_INTERSTITIAL_UNIT_ID = string.Empty;
	private static string 	CHARTBOOST_APP_ID = string.Empty;
	private static string 	CHARTBOOST_APP_SIGNATURE = string.Empty;

	public static bool ReturnedFromGame = false;
	public static bool ShowingInterstitial = false;
	private static bool _inited = false;

	static int _adCounter = 0;
	static int _adCounterGameStart=0;

	void Start () 
	{
		if(GameModel.NoAds)
			return;
		// The static flag keeps SDK setup to once per process even when this component is created
		// again in later scenes, while the caching below runs on every Start.
		if(!_inited)
		{
			
			CHARTBOOST_INTERSTITIAL_UNIT_ID = CHARTBOOST_INTERSTITIAL_UNIT_ID_TELVOTRO;
			CHARTBOOST_APP_ID = CHARTBOOST_APP_ID_TELVOTRO;
			CHARTBOOST_APP_SIGNATURE = CHARTBOOST_APP_SIGNATURE_TELVOTRO;
			UNITY_ADS_ID = UNITY_ADS_ID_TELVOTRO;
			// NAME is used only in log lines.
			NAME = "Example Publisher GooglePlay";
			APPLOVIN_APP_ID = APPLOVIN_ADS_ID_TELVOTRO;
			
			
			ChartboostSDK.Chartboost.CreateWithAppId(CHARTBOOST_APP_ID, CHARTBOOST_APP_SIGNATURE);
			
			_inited = true;
			
			// Amazon builds never start AppLovin, and the show path checks IsAmazon again before
			// touching it.
			if(!GameModel.IsAmazon )
			{
				AppLovin.InitializeSdk();
				AppLovin.SetSdkKey(APPLOVIN_APP_ID);
			}
			
			
			Debug.Log("ADS inited " + NAME);
		}
		ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.Default);

		if(!GameModel.IsAmazon )
		{
		AppLovin.PreloadInterstitial();
		}
		// The ad was only just requested, so this attempt can find nothing loaded. Clearing the
		// flag gives one attempt per return.
		if(ReturnedFromGame)
		{
			ShowInterstial();
			ReturnedFromGame = false;
		}
	}

	public void CacheInterstitialApplovin()
	{
		AppLovin.PreloadInterstitial();
	}

	public void CacheInterstitialChartboost()
	{
		ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.Default);
	}

	public void ShowInterstitialChartboost1()
	{
		ShowAdChartboost();
	}

	/// <summary>
	/// Worked count: calls 1 and 2 raise the counter to 1 and 2 and return. Call 3 raises it to 3,
	/// resets it to 0 and goes on. So one call in three reaches the networks. With NoAds set, the
	/// counter and ShowingInterstitial are left untouched.
	/// </summary>
	public static void ShowInterstial()
	{
		if(GameModel.NoAds)
			return;

		_adCounter++;
		if(_adCounter>2)
		{
			_adCounter = 0;
		}
		else
		{
			Debug.Log("ADS Don't display Interstitial" );
			ShowingInterstitial = false;
			return;
		}
		
		ShowingInterstitial = true;
		Debug.Log ("ShowInterstialGameOverSurvival");

		bool hasCachedChartboost = ChartboostSDK.Chartboost.hasInterstitial(ChartboostSDK.CBLocation.Default);
		
		Debug.Log ("hasCachedChartboost = " + hasCachedChartboost);
	
		bool hasCachedApplovin = false;
		if(!GameModel.IsAmazon)
		{
			hasCachedApplovin	= AppLovin.HasPreloadedInterstitial();
		}
		Debug.Log ("hasCachedApplovin = " + hasCachedApplovin);
		// AppLovin wins whenever it has an ad loaded. If neither network has one, nothing is
		// shown, yet ShowingInterstitial stays true and the counter has already been reset.
		if(hasCachedApplovin && !GameModel.IsAmazon )
		{
			ShowApplovinAds();
		}
		else if(hasCachedChartboost)
		{
			
			ShowAdChartboost();
			
		}
	}

	public void ShowApplovin()
	{
		ShowApplovinAds();
	}
	public void ShowChartboost()
	{
		ShowAdChartboost();
	}

	private static void ShowApplovinAds()
	{
		if(GameModel.IsAmazon)
		{
			return;
		}

		Debug.Log ("ADS Show " + NAME + " Applovin ad!");
		// In the editor the show is only logged, but a new load is still requested.
		if(!Application.isEditor)
		{
			AppLovin.ShowInterstitial();
		}
		
		// Asks for the next ad right after showing. This is the only place on the show path that
		// reloads.
		AppLovin.PreloadInterstitial();
	}

	/// <summary>
	/// Does not recache. A new Chartboost ad comes only from Start or CacheInterstitialChartboost.
	/// </summary>
	private static void ShowAdChartboost()
	{
		Debug.Log ("ADS Show " + NAME + " ChartboostAndroid!");
		
		if(!Application.isEditor)
		{
			ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.Default);
		}

	}
}
