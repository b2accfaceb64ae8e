/*
 * Drives the game through a scripted engine: each test opens the menu, and a level if asked, with
 * Load, then feeds text commands through Run. Afterwards it checks the captured console output,
 * the objects in the scene and the static flags. Load, Run and Capture each point Console output
 * at a fresh StringWriter, so each returns only what its own call wrote. Static game state (time
 * scale, sound flags, PlayerPrefs, level flags) outlives a test. Parallel test runs are turned off
 * for the assembly, and some tests set that state before loading or restore it in a finally block.
 */
using System;
using System.IO;
using System.Linq;
using ChartboostSDK;
using Invector.CharacterController;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

//One test for each thing the game does, each through the scenes and commands of the example
public class PlayTests {

	//Opens the menu, then the scene if it is a level, as a player would; runs the commands.
	//Each opening starts afresh: no object kept from an earlier one.
	internal static string Load (int scene, params string[] commands) {
		// The result joins the setup's output with the commands' output. The engine's objects are
		// copied with ToList before each one is destroyed, so the loop runs over a fixed list.
		// Scene 0 is always loaded first, so a level is reached the way a player reaches it;
		// Load(0) opens the menu alone.
		return Capture(() => {
			Engine.objects.ToList().ForEach(UnityEngine.Object.Destroy);
			Scenes.Load(0);
			if(scene > 0) Scenes.Load(scene);
		}) + Run(commands);
	}

	//Runs the commands; what they wrote
	internal static string Run (params string[] commands) {
		return Capture(() => {
			foreach(string command in commands){
				Commands.Run(command);
			}
		});
	}

	//What the game writes to the console while it plays
	internal static string Capture (Action play) {
		// Each call replaces the console writer, so text from an earlier Capture is not included.
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		play();
		return output.ToString();
	}

	/// <summary>
	/// GameObject.Find returns null when no active object has that name, so asking for a missing or
	/// hidden object throws instead of returning null.
	/// </summary>
	internal static T Get<T> (string name) {
		return GameObject.Find(name).GetComponent<T>();
	}

	/// <summary>
	/// GameObject.Find skips inactive objects, so a disabled panel or a destroyed arrow counts as
	/// not shown.
	/// </summary>
	internal static bool Shown (string name) {
		return GameObject.Find(name) != null;
	}

	/// <summary>
	/// Tests read this value to see slow motion (0.4), pause (0) and normal play (1).
	/// </summary>
	internal static float Controller () {
		return UnityEngine.Object.FindObjectOfType<vThirdPersonController>().timeScale;
	}

	/// <summary>
	/// Passes when the two points are less than 0.01 apart, which allows for rounding in aim and
	/// force.
	/// </summary>
	internal static void Near (Vector3 expected, Vector3 actual) {
		Assert.True(Vector3.Distance(expected, actual) < 0.01f, "expected " + expected + ", was " + actual);
	}

	/// <summary>
	/// Unit vector pointing from the first named object towards the second; tests compare facing
	/// and force directions with it.
	/// </summary>
	internal static Vector3 Towards (string from, string to) {
		return (GameObject.Find(to).transform.position - GameObject.Find(from).transform.position).normalized;
	}

	/// <summary>
	/// One shot followed by two hits; EnemiesAreHitAndDie shows that one hit leaves Enemy1 at
	/// health 1, so the second hit kills it.
	/// </summary>
	internal static readonly string[] KillEnemy1 = { "call Player shootArrow", "hit Enemy1Body PArrow(Clone)", "hit Enemy1Body PArrow(Clone)" };
	/// <summary>
	/// Six commands, three per enemy, so Skip(3) leaves only the commands that kill Enemy2.
	/// </summary>
	internal static readonly string[] KillBoth = KillEnemy1.Concat(new string[] { "call Player shootArrow", "hit Enemy2Body PArrow(Clone)", "hit Enemy2Body PArrow(Clone)" }).ToArray();
	internal static readonly string[] ShootPlayer = { "call Enemy1 shootArrow", "hit Player EArrow(Clone)" };
	/// <summary>
	/// Three enemy shots that hit the player; the first leaves health at 2 and the third kills.
	/// </summary>
	internal static readonly string[] KillPlayer = ShootPlayer.Concat(ShootPlayer).Concat(ShootPlayer).ToArray();

	[Fact]
	public void TheMenuOpens () {
		// Setting the time scale to 0 first proves that opening the menu puts it back to 1.
		Time.timeScale = 0;
		string output = Load(0);
		Assert.Equal(1, Time.timeScale);
		Assert.True(Shown("SoundOn") && !Shown("SoundOff") && Shown("MusicOn") && !Shown("MusicOff"));
		Assert.Contains("Sound BGMusic: plays Music", output);
		Assert.True(AppLovin.HasPreloadedInterstitial() && Chartboost.hasInterstitial(CBLocation.Default));
	}

	[Fact]
	public void MenuNavigationAndLinks () {
		Assert.Contains("Sound GameManager: ButtonTap", Load(0, "call GameManager LoadLevelSelection"));
		Assert.True(Shown("LevelSelectPanel") && !Shown("MainmenuPanel") && !Shown("ExitPanel"));
		Run("call GameManager NextLevelCanvas");
		Assert.True(Shown("Part2Levels") && !Shown("Part1Levels"));
		Run("call GameManager PreviousLevelCanvas");
		Assert.True(Shown("Part1Levels") && !Shown("Part2Levels"));
		Run("call GameManager ExitGame");
		Assert.True(Shown("ExitPanel") && !Shown("MainmenuPanel") && !Shown("LevelSelectPanel"));
		Run("call GameManager LoadMainmenu");
		Assert.True(Shown("MainmenuPanel") && !Shown("ExitPanel") && !Shown("LevelSelectPanel"));
		Assert.Contains("Open URL https://play.google.com/store/apps/developer?id=NorsaZa", Run("call GameManager rateIt", "call GameManager MoreGames"));
	}

	[Fact]
	public void SoundAndMusicSettings () {
		try {
			Assert.Contains("Sound GameManager: OffButton", Load(0, "call GameManager Sound"));
			Assert.True(!Mainmenu.soundStatus && Shown("SoundOff") && !Shown("SoundOn"));
			Assert.Contains("Sound BGMusic: stops Music", Run("call GameManager Music"));
			Assert.True(!Mainmenu.musicStatus && Shown("MusicOff") && !Shown("MusicOn"));
			// A level is played with sound off to check that no GameManager sound is written there
			// either.
			string silent = Run("call GameManager SelectLevel 1", "call Player shootArrow");
			Assert.True(!Mainmenu.soundStatus && !Mainmenu.musicStatus);
			Assert.DoesNotContain("Sound GameManager", silent);
			// The flags are static, so they are still off after reloading; the Music command turns
			// music back on.
			Assert.Contains("Sound BGMusic: plays Music", Load(0, "call GameManager Music"));
			Assert.Contains("Sound GameManager: OnButton", Run("call GameManager Sound"));
			Assert.True(Mainmenu.soundStatus && Shown("SoundOn") && Shown("MusicOn"));
		} finally {
			// Turns both settings back on so later tests start with sound and music.
			Mainmenu.soundStatus = Mainmenu.musicStatus = true;
		}
	}

	[Fact]
	public void ChoosingALevel () {
		Load(0);
		// Stale flags and a zero enemy count are set on purpose; selecting level 3 must clear them
		// and reset the count to 2.
		LevelCompletion.isLevelCompleted = PlayerHealth.isPlayerDead = PauseGame.isPause = true;
		TotalEnemies.currentEnemies = 0;
		Assert.Contains("Sound GameManager: LevelSelect", Run("call GameManager SelectLevel 3"));
		Assert.Equal(3, Application.loadedLevel);
		Assert.Equal(2, TotalEnemies.currentEnemies);
		Assert.False(LevelCompletion.isLevelCompleted || PlayerHealth.isPlayerDead || PauseGame.isPause);
		Transform player = GameObject.Find("Player").transform;
		// Enemy2's shot points must be the Player's first five children, in child order.
		Assert.Equal(Enumerable.Range(0, 5).Select(player.GetChild), Get<EnemyAI>("Enemy2Body").playerShotPoints);
	}

	[Fact]
	public void ThePlayerAimsAndShoots () {
		Load(1, "aim Enemy1", "call Player startLooking", "wait 0.1");
		Near(Towards("PlayerArrowPos", "Enemy1"), GameObject.Find("PlayerArrowPos").transform.forward);
		Run("call Player startLooking", "wait 0.1");
		Near(GameObject.Find("Player").transform.forward, GameObject.Find("PlayerArrowPos").transform.forward);
		Assert.Contains("Sound GameManager: PlayerShoot", Run("call Player shootArrow"));
		GameObject arrow = GameObject.Find("PArrow(Clone)");
		Near(GameObject.Find("PlayerArrowPos").transform.position, arrow.transform.position);
		// The arrow gets a force of 1500 along the player's forward.
		Near(GameObject.Find("Player").transform.forward * 1500, arrow.GetComponent<Rigidbody>().force);
		Run("wait 0.05");
		// 0.05 s after the shot the controller runs at 0.4; 0.55 s after it, it is back at 1.
		Assert.Equal(0.4f, Controller());
		Run("wait 0.5");
		Assert.Equal(1, Controller());
	}

	[Fact]
	public void EnemyArchersFight () {
		// Within half a second Enemy1 enters ATTACK and starts its idle attack animation.
		Load(1, "wait 0.5");
		Assert.Equal(EnemyAI.ENEMY_STATE.ATTACK, Get<EnemyAI>("Enemy1Body").states);
		Assert.True(Get<Animator>("Enemy1").GetBool("archerAttackIdle"));
		Run("wait 1");
		Assert.False(Get<Animator>("Enemy1").GetBool("archerAttackIdle"));
		Assert.True(Get<Transform>("Enemy1").forward.z < -0.9f);
		Near(Towards("Enemy1ArrowPos", "ShotPoint1"), GameObject.Find("Enemy1ArrowPos").transform.forward);
		Run("call Enemy1 shootArrow");
		Near(Towards("Enemy1ArrowPos", "ShotPoint1") * 1500, Get<Rigidbody>("EArrow(Clone)").force);
		Run("wait 2");
		Near(Towards("Enemy1ArrowPos", "ShotPoint2"), GameObject.Find("Enemy1ArrowPos").transform.forward);
		// Enemy1 is brought close and Enemy2 is sent far away: Enemy1 stops and turns to melee,
		// while Enemy2 stays IDLE.
		Run("move Enemy1 0 0 3", "move Enemy2 0 0 20", "wait 3");
		NavMeshAgent agent = Get<NavMeshAgent>("Enemy1");
		Assert.True(agent.speed == 3 && agent.isStopped && agent.transform.position.z <= 1);
		Assert.True(Shown("Enemy1Bow") && Get<Animator>("Enemy1").GetBool("MeleeAtack"));
		Assert.Equal(EnemyAI.ENEMY_STATE.IDLE, Get<EnemyAI>("Enemy2Body").states);
		// Three bow hits kill the player. Stopping the melee attack removes the bow, and Enemy2
		// sees the death through its PlayerDead flag.
		Run("hit Player Enemy1Bow", "hit Player Enemy1Bow", "hit Player Enemy1Bow", "call Enemy1 stopMeleeAttack", "wait 0.1");
		Assert.False(Shown("Enemy1Bow"));
		Assert.True(PlayerHealth.isPlayerDead && Get<Animator>("Enemy2").GetBool("PlayerDead"));
	}

	[Fact]
	public void EnemiesAreHitAndDie () {
		Load(1, "call Player shootArrow", "hit Enemy1Body PArrow(Clone)");
		// After the first hit the enemy is at health 1, blood appears and the arrow stays in the
		// scene.
		Assert.True(Get<EnemyAI>("Enemy1Body").totalHealth == 1 && Shown("Blood(Clone)") && Shown("PArrow(Clone)"));
		Assert.Contains("Sound GameManager: Death", Run("hit Enemy1Body PArrow(Clone)"));
		Assert.True(TotalEnemies.currentEnemies == 1 && !Shown("PArrow(Clone)"));
		Assert.Equal("Dead", Get<Animator>("Enemy1").playedState);
		Assert.False(Get<CapsuleCollider>("Enemy1").enabled);
		// The dead enemy is still present 2.9 s after death and gone by 3.1 s.
		Run("wait 2.9");
		Assert.True(Shown("Enemy1"));
		Run("wait 0.2");
		Assert.False(Shown("Enemy1"));
		Assert.False(LevelCompletion.isLevelCompleted);
		// Only Enemy2's commands are run here, since Enemy1 is already dead.
		Run(KillBoth.Skip(3).ToArray());
		Assert.True(TotalEnemies.currentEnemies == 0 && LevelCompletion.isLevelCompleted);
	}

	[Fact]
	public void ArrowsLand () {
		// Landing on Ground keeps the PArrow tag and the slow motion.
		Load(1, "call Player shootArrow", "wait 0.05", "land PArrow(Clone) Ground");
		Assert.True(Get<Arrow>("PArrow(Clone)").tag == "PArrow" && Controller() == 0.4f);
		// Landing on a Wall untags the arrow. The later hit then leaves Enemy1 at health 2, so it
		// did no damage.
		Run("land PArrow(Clone) Wall", "wait 0.05", "hit Enemy1Body PArrow(Clone)");
		Assert.True(Get<Arrow>("PArrow(Clone)").tag == "Untagged" && Controller() == 1);
		Assert.Equal(2, Get<EnemyAI>("Enemy1Body").totalHealth);
		// An enemy arrow that lands on a Wall keeps its physics and collider; only landing on
		// Ground freezes it and turns its collider off.
		Run("call Enemy1 shootArrow", "land EArrow(Clone) Wall");
		Assert.True(!Get<Rigidbody>("EArrow(Clone)").isKinematic && Get<BoxCollider>("EArrow(Clone)").enabled);
		Run("land EArrow(Clone) Ground");
		Assert.True(Get<Rigidbody>("EArrow(Clone)").isKinematic && !Get<BoxCollider>("EArrow(Clone)").enabled);
	}

	[Fact]
	public void ThePlayerIsHurtAndDies () {
		// After the enemy arrow hits the player, an extra hit from Ground is run; the health of 2
		// checked below shows that one hit was counted.
		string output = Load(1, ShootPlayer.Concat(new string[] { "hit Player Ground" }).ToArray());
		Assert.Contains("Sound GameManager: Hurt", output);
		Assert.True(Get<PlayerHealth>("Player").totalHealth == 2 && !Shown("EArrow(Clone)") && Shown("Blood(Clone)"));
		// One hit leaves the health bar at 0.65, compared to three decimal places.
		Assert.Equal(0.65f, Get<Image>("HealthBar").fillAmount, 3);
		Assert.Contains("Sound GameManager: Gameover", Run(ShootPlayer.Concat(ShootPlayer).ToArray()));
		Assert.True(PlayerHealth.isPlayerDead && !Shown("ShootButton") && !Shown("PauseButton"));
		Assert.Equal("Dead", Get<Animator>("Player").playedState);
		Assert.Equal(0, Get<Image>("HealthBar").fillAmount);
	}

	[Fact]
	public void GameOver () {
		Load(1, KillPlayer);
		// The game over panel and its analytics event arrive between 2.7 s and 2.9 s after death;
		// the game then pauses fully.
		Assert.DoesNotContain("Analytics", Run("wait 2.7"));
		Assert.False(Shown("GameoverPanel"));
		Assert.Contains("Analytics event: applovin", Run("wait 0.2"));
		Assert.True(Shown("GameoverPanel") && Time.timeScale == 0 && Controller() == 0);
	}

	[Fact]
	public void LevelCompleteAndNextLevel () {
		// LevelState is reset so that completing scene 2 can be seen to raise it to 2.
		PlayerPrefs.SetInt("LevelState", 0);
		Assert.Contains("Sound GameManager: LevelComplete", Load(2, KillBoth));
		Assert.Equal(2, PlayerPrefs.GetInt("LevelState"));
		Assert.Contains("Analytics event: applovin", Run("wait 2.9"));
		Assert.True(Shown("CompletePanel") && Time.timeScale == 0);
		Assert.Contains("Sound GameManager: ButtonTap", Run("call GameManager LoadNextLevel"));
		Assert.True(Application.loadedLevel == 3 && Time.timeScale == 1 && Controller() == 1);
	}

	[Fact]
	public void PauseMenu () {
		// The pause button plays the LevelSelect sound.
		Assert.Contains("Sound GameManager: LevelSelect", Load(1, "call GameManager PauseButton"));
		Assert.True(Time.timeScale == 0 && Controller() == 0 && Shown("PauseCanvas"));
		Run("call GameManager ResumeButton");
		Assert.True(Time.timeScale == 1 && Controller() == 1 && !Shown("PauseCanvas") && Shown("ControlCanvas"));
		Run(KillEnemy1);
		// Restarting after one kill reloads level 1 with both enemies counted again.
		Run("call GameManager Restart");
		Assert.True(Application.loadedLevel == 1 && TotalEnemies.currentEnemies == 2);
		Run("call GameManager LoadMainmenu");
		Assert.True(Application.loadedLevel == 0 && Shown("MainmenuPanel"));
	}

	[Fact]
	public void InterstitialsOfTheAdsManager () {
		Load(0);
		adsmanager manager = adsmanager.instance;
		Run("call GameManager SelectLevel 1", "call GameManager LoadMainmenu");
		// The ads manager stays one single instance across scene loads.
		Assert.True(adsmanager.instance == manager && manager);
		Assert.Single(Engine.objects, o => o.name == "AdsManager");
		Assert.Contains("Ad: AppLovin interstitial shown", Run("call AdsManager showApplovinInterstitial"));
		Assert.Contains("Ad: Chartboost interstitial shown", Run("call AdsManager ShowChartboostInterstitial"));
		// A second show call writes nothing, because each interstitial is used up until it is
		// cached again.
		Assert.Equal("", Run("call AdsManager showApplovinInterstitial", "call AdsManager ShowChartboostInterstitial"));
		// Unity Ads has to be initialised before the admob call shows a Unity Ads interstitial.
		Advertisement.Initialize("test");
		Assert.Contains("Ad: Unity Ads interstitial shown", Run("call AdsManager showadmobinterstitial"));
	}

	[Fact]
	public void TheInterstitialIntegration () {
		Assert.Contains("Ad: AppLovin interstitial shown", Load(0, "call GameManager ShowApplovin", "call GameManager ShowChartboost"));
		Assert.False(Chartboost.hasInterstitial(CBLocation.Default));
		// When the flag is set, opening the menu skips initialisation, loads the ads again and
		// then clears the flag.
		InterstitialIntegration.ReturnedFromGame = true;
		string output = Load(0);
		Assert.DoesNotContain("ADS inited", output);
		Assert.True(AppLovin.HasPreloadedInterstitial() && Chartboost.hasInterstitial(CBLocation.Default));
		// Either text passes, so the assertion does not depend on whether this call is one that
		// shows an ad.
		Assert.True(output.Contains("ShowInterstialGameOverSurvival") || output.Contains("Don't display"));
		Assert.False(InterstitialIntegration.ReturnedFromGame);
		Assert.Contains("Ad: Chartboost interstitial shown", Run("call GameManager ShowInterstitialChartboost1"));
		// Caching again makes the next Chartboost call show an ad.
		Run("call GameManager CacheInterstitialChartboost");
		Assert.Contains("Ad: Chartboost interstitial shown", Run("call GameManager ShowChartboost"));
	}

	[Fact]
	public void TheFollowerHeadsForItsTarget () {
		Load(1, "wait 1");
		// After one second the follower stands at (-8.5, 0, 0).
		Near(new Vector3(-8.5f, 0, 0), GameObject.Find("Follower").transform.position);
		Run("move Player 0 0 4", "wait 0.1");
		// Its destination follows the player to the player's new position.
		Near(new Vector3(0, 0, 4), Get<NavMeshAgent>("Follower").destination);
	}
}
