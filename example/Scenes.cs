/*
 * Builds scenes in code: index 0 is the menu and every other index the same level. Load makes
 * Build the engine's scene builder and queues the level. Settle then calls Build with the engine
 * in its building state, so scripts added here wake only after the whole scene exists, and every
 * field assigned after AddComponent is set before any Awake.
 */
using System.Collections.Generic;
using System.Reflection;
using Invector.CharacterController;
using UnityEngine;
using UnityEngine.UI;

//Builds the scenes in code as the scene files would: the objects, their scripts and the fields a scene sets

public static class Scenes {

	public static void Load (int level) {
		Engine.BuildScene = Build;
		Application.LoadLevel(level);
		// LoadLevel only queues the index; this Settle builds the scene and runs Awake and Start.
		Engine.Settle();
	}

	static void Build (int level) {
		if(level == 0){
			BuildMenu();
		}else{
			BuildLevel();
		}
	}

	/// <summary>
	/// The parent is set before localPosition, so position is relative to the parent. Scripts on an
	/// object made inactive here are not woken when the build ends.
	/// </summary>
	static GameObject Make (string name, bool active = true, Transform parent = null, Vector3 position = default(Vector3)) {
		GameObject made = new GameObject(name);
		made.transform.parent = parent;
		made.transform.localPosition = position;
		made.SetActive(active);
		return made;
	}

	//The sound player and its source; each clip is a blank placeholder named after its sound
	static void AddAudio (GameObject manager) {
		manager.AddComponent<AudioSource>();
		UIAudioManager audio = manager.AddComponent<UIAudioManager>();
		// DeclaredOnly keeps inherited public fields, such as Behaviour's bool enabled, out of the
		// loop, so each field set here takes an AudioClip.
		foreach(FieldInfo clip in typeof(UIAudioManager).GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)){
			clip.SetValue(audio, new AudioClip(clip.Name));
		}
	}

	static void BuildMenu () {
		GameObject manager = Make("GameManager");
		Mainmenu menu = manager.AddComponent<Mainmenu>();
		AddAudio(manager);
		manager.AddComponent<InterstitialIntegration>();
		Make("AdsManager").AddComponent<adsmanager>();
		GameObject music = Make("BGMusic");
		// The source takes the object's name, so its lines read "Sound BGMusic: plays Music".
		music.AddComponent<AudioSource>().clip = new AudioClip("Music");
		menu.BGMusicComponent = music.AddComponent<BGMusic>();
		menu.MainmenuPanel = Make("MainmenuPanel");
		menu.LevelSelectPanel = Make("LevelSelectPanel", false);
		menu.ExitPanel = Make("ExitPanel", false);
		menu.SoundOn = Make("SoundOn");
		menu.SoundOff = Make("SoundOff");
		menu.MusicOn = Make("MusicOn");
		menu.MusicOff = Make("MusicOff");
		menu.Part1Levels = Make("Part1Levels");
		menu.Part2Levels = Make("Part2Levels", false);
	}

	static GameObject Arrow (string tag) {
		// A template is kept out of Engine.objects and its scripts are not registered, so commands
		// can't name it and the Arrow or ArrowE script on it never runs. Only its Instantiate
		// clones, which copy tag, rigidbody and collider, are in play.
		GameObject arrow = Engine.Prefab(tag);
		arrow.tag = tag;
		arrow.AddComponent<Rigidbody>();
		arrow.AddComponent<BoxCollider>();
		return arrow;
	}

	static void BuildLevel () {
		GameObject manager = Make("GameManager");
		AddAudio(manager);
		LevelCompletion completion = manager.AddComponent<LevelCompletion>();
		Gameover gameover = manager.AddComponent<Gameover>();
		PauseGame pause = manager.AddComponent<PauseGame>();
		manager.AddComponent<TotalEnemies>().totalEnemies = 2;
		pause.ControlCanvas = Make("ControlCanvas");
		pause.PauseCanvas = Make("PauseCanvas", false);
		completion.CompletePanel = Make("CompletePanel", false);
		gameover.gameoverPanel = Make("GameoverPanel", false);

		GameObject blood = Engine.Prefab("Blood");
		GameObject playerArrow = Arrow("PArrow");
		playerArrow.AddComponent<Arrow>();
		GameObject enemyArrow = Arrow("EArrow");
		enemyArrow.AddComponent<ArrowE>();
		GameObject ground = Make("Ground");
		ground.tag = "Ground";
		ground.AddComponent<BoxCollider>();
		Make("Wall", true, null, new Vector3(0, 0, -20)).AddComponent<BoxCollider>();

		GameObject player = Make("Player");
		player.tag = "Player";
		player.AddComponent<Animator>();
		player.AddComponent<vThirdPersonController>();
		ArcherControls controls = player.AddComponent<ArcherControls>();
		PlayerHealth health = player.AddComponent<PlayerHealth>();
		for(int i = 1; i <= 5; i++){
			// Five shot points, 0.3 apart, from 0.3 to 1.5 above the player.
			Make("ShotPoint" + i, true, player.transform, new Vector3(0, 0.3f * i, 0));
		}
		controls.arrowPos = Make("PlayerArrowPos", true, player.transform, new Vector3(0, 1.5f, 0.5f)).transform;
		controls.BowCollider = Make("PlayerBow", true, player.transform);
		controls.arrow = playerArrow;
		health.gameoverComponent = gameover;
		health.BloodParticles = blood;
		// HealthBar and the three buttons are children of ControlCanvas, so hiding that canvas
		// hides them too.
		health.healthSlider = Make("HealthBar", true, pause.ControlCanvas.transform).AddComponent<Image>();
		health.UIButtons = new List<GameObject>();
		foreach(string button in new string[] { "ShootButton", "AimButton", "PauseButton" }){
			health.UIButtons.Add(Make(button, true, pause.ControlCanvas.transform));
		}

		for(int n = 1; n <= 2; n++){
			GameObject enemy = Make("Enemy" + n, true, null, n == 1 ? new Vector3(0, 0, 8) : new Vector3(8, 0, 0));
			enemy.tag = "Enemy";
			Animator animator = enemy.AddComponent<Animator>();
			enemy.AddComponent<Rigidbody>();
			enemy.AddComponent<CapsuleCollider>();
			NavMeshAgent agent = enemy.AddComponent<NavMeshAgent>();
			ArcherControls archer = enemy.AddComponent<ArcherControls>();
			archer.arrowPos = Make("Enemy" + n + "ArrowPos", true, enemy.transform, new Vector3(0, 1.5f, 0.5f)).transform;
			// EnemyAI sits on the trigger body, not on the root, so a message sent to Enemy1
			// itself misses it; the AI is given the root's agent, animator and transform instead.
			GameObject body = Make("Enemy" + n + "Body", true, enemy.transform);
			body.AddComponent<BoxCollider>().isTrigger = true;
			// The bow starts inactive, so "hit" with it as the second object reports no collider
			// until it is activated.
			GameObject bow = Make("Enemy" + n + "Bow", false, enemy.transform);
			bow.tag = "BowC";
			bow.AddComponent<BoxCollider>();
			archer.arrow = enemyArrow;
			archer.BowCollider = bow;
			EnemyAI ai = body.AddComponent<EnemyAI>();
			ai.agent = agent;
			ai.enemyAnim = animator;
			ai.player = player.transform;
			ai.thisEnemy = enemy.transform;
			ai.BloodParticles = blood;
			ai.BowCollider = bow;
			ai.GameManager = manager;
		}

		//agenta is marked as not used by the game; this follower is where it runs
		GameObject follower = Make("Follower", true, null, new Vector3(-12, 0, 0));
		follower.AddComponent<NavMeshAgent>();
		follower.AddComponent<agenta>().target = player.transform;
	}
}
