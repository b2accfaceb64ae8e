/*
 * Checks rules that play depends on, using the PlayTests helpers through the static import: ad
 * order and caps, how often interstitials appear, the saved level progress, counting each dead
 * enemy once, and the player being safe after a win.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;
using static PlayTests;

//The rules the game rests on, where a fault would break play unseen
public class RuleTests {

	[Fact]
	public void AdsManagerShowsAtMostFiveInOrderAppLovinChartboostUnityAds () {
		Load(0);
		Advertisement.Initialize("test");
		// Seven calls give only five events, in this order: AppLovin, Chartboost, then Unity Ads
		// for the rest.
		string output = Run(Enumerable.Repeat("call AdsManager ShowInterstitial", 7).ToArray());
		string[] events = Regex.Matches(output, "Analytics event: (\\w+)").Select(m => m.Groups[1].Value).ToArray();
		Assert.Equal(new string[] { "applovin", "chartboost", "UnityAd", "UnityAd", "UnityAd" }, events);
	}

	/// <summary>
	/// Calls the static interstitial method the given number of times and returns what those calls
	/// wrote.
	/// </summary>
	static string ShowInterstial (int calls) {
		return Capture(() => {
			for(int i = 0; i < calls; i++){
				InterstitialIntegration.ShowInterstial();
			}
		});
	}

	[Fact]
	public void IntegrationShowsEveryThirdCallSkipsAppLovinOnAmazonAndStopsWithNoAds () {
		try {
			Load(0);
			// Six calls show the ad twice, once for every third call.
			string shown = ShowInterstial(6);
			Assert.Equal(2, Regex.Matches(shown, "ShowInterstialGameOverSurvival").Count);
			Assert.Contains("Ad: AppLovin interstitial shown", shown);
			Load(0);
			// On Amazon, Chartboost is shown and AppLovin is never used.
			GameModel.IsAmazon = true;
			shown = ShowInterstial(3);
			Assert.Contains("Ad: Chartboost interstitial shown", shown);
			Assert.DoesNotContain("AppLovin", shown);
			GameModel.IsAmazon = false;
			// With NoAds set, opening the menu leaves ReturnedFromGame set, and no call writes
			// anything.
			GameModel.NoAds = true;
			InterstitialIntegration.ReturnedFromGame = true;
			Load(0);
			Assert.True(InterstitialIntegration.ReturnedFromGame);
			Assert.Equal("", ShowInterstial(3));
		} finally {
			// Clears all three static flags so later tests see the defaults.
			GameModel.IsAmazon = GameModel.NoAds = InterstitialIntegration.ReturnedFromGame = false;
		}
	}

	[Fact]
	public void LevelStateNeverGoesDownSceneSixIsNeverStoredAndSixLeadsToTheMenu () {
		// Completing scene 2 keeps a stored progress of 4.
		PlayerPrefs.SetInt("LevelState", 4);
		Load(2, KillBoth);
		Assert.Equal(4, PlayerPrefs.GetInt("LevelState"));
		PlayerPrefs.SetInt("LevelState", 0);
		// Completing scene 6 stores nothing, and going to the next level from it opens scene 0.
		Load(6, KillBoth);
		Assert.Equal(0, PlayerPrefs.GetInt("LevelState"));
		Run("wait 3", "call GameManager LoadNextLevel");
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void ADeadEnemyIsCountedOnce () {
		Load(1, KillEnemy1);
		// Killing Enemy1 a second time still leaves one enemy counted.
		Run(KillEnemy1);
		Assert.Equal(1, TotalEnemies.currentEnemies);
		Assert.False(LevelCompletion.isLevelCompleted);
	}

	[Fact]
	public void OnceTheLevelIsCompleteThePlayerTakesNoDamageAndNoGameOverFollows () {
		Load(1, KillBoth);
		// After the win, arrow hits and a direct call for the game over panel do nothing: there is
		// no Hurt or Gameover sound, and health stays at 3.
		string output = Run(KillPlayer.Concat(new string[] { "call GameManager activateGameoverPanel", "wait 3" }).ToArray());
		Assert.DoesNotContain("Hurt", output);
		Assert.DoesNotContain("Gameover", output);
		Assert.True(Get<PlayerHealth>("Player").totalHealth == 3 && !PlayerHealth.isPlayerDead && !Shown("GameoverPanel"));
	}
}
