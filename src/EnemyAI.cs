using UnityEngine;
using System.Collections;
using Invector.CharacterController;

//Handles enemy AI and their animations

public class EnemyAI : MonoBehaviour {
	/// <summary>
	/// OnEnable fills this from the player's first five children. ArcherControls on this enemy aims
	/// at them in turn.
	/// </summary>
	public Transform[] playerShotPoints;
	private LevelCompletion levelCompleteComponent;
	private UIAudioManager AudioManagerComponent;
	public enum ENEMY_STATE{ //Enum for all enemy states
		NO,		//Not using states
		IDLE,	//Shown when not near player
		ATTACK,	//Shown when near player
		DEATH,	//Shown when dead
		CHASE	//Shown when moderatly near to player
	};

	//Public Variables
	public ENEMY_STATE states;			//Stores current enemy states
	public NavMeshAgent agent;			//Unity3d NavMesh for AI
	public Animator enemyAnim;			//Stores enemy animations
	public Transform player;			//Player gameobject im scene
	public Transform enemySpine;		//Used only for FPS. Dont use as of currrently
	public Transform thisEnemy;			//This enemy transform
	public GameObject BloodParticles;	//Instantiated when any enemy hit with an arrow
	public GameObject BowCollider;		//Used as ranged weapon for dying effects on player
	[Space(2)]
	public GameObject GameManager;		//Used to access other scripts from mainmenu object itself. No need to look for References by dragging to each levels.

	//Private Variables
	public float DetectRange = 10f;		//Controls the detection range
	private float distance;				//Stores distance between player and enemy
	/// <summary>
	/// These waits are cached so each state pass doesn't allocate a new WaitForSeconds.
	/// </summary>
	private WaitForSeconds highDelay = new WaitForSeconds(5f);		//Waiting period before next states shows
	private WaitForSeconds midDelay = new WaitForSeconds(3f);		//Waiting period before next states shows
	[Space(2)]
	public int totalHealth = 2;			//Total Health of the enemy
	private bool isDead;					//Enemy Dead Status

	void Awake(){
		AudioManagerComponent = GameObject.Find("GameManager").GetComponent<UIAudioManager>();
		levelCompleteComponent = GameManager.GetComponent<LevelCompletion>();
		states = ENEMY_STATE.IDLE;
	}

	void OnEnable (){
		// The player must have at least five children. They become the aim points in child order.
		playerShotPoints = new Transform[5];
		isDead = false;
		distance = 0;
		for(int i = 0;i<5;i++){
			playerShotPoints[i] = player.GetChild(i).transform;
		}
		StartCoroutine(startLooking());
	}

	void Update (){

		distance = Vector3.Distance(transform.position,player.position);

		if(PlayerHealth.isPlayerDead){
			enemyAnim.SetBool("PlayerDead",true);
		}else{
			//Rotate enemy towards player while player is alive
			if(!isDead){
				Vector3 targetDir = player.position - transform.position;
				// Turning is capped at 2 radians per second. At 60 fps that is about 0.033 rad,
				// roughly 1.9 degrees, per frame.
				float step = 2.0f*Time.deltaTime;
				Vector3 newDir = Vector3.RotateTowards(transform.forward,targetDir,step,0.0f);
				thisEnemy.rotation = Quaternion.LookRotation(newDir);
			}

			//Enemy Rotation Controls
			if((distance > 5 && distance < DetectRange) && !isDead){
				states = ENEMY_STATE.ATTACK;
				Vector3 targetDir = player.position - transform.position;
				float step = 2.0f*Time.deltaTime;
				Vector3 newDir = Vector3.RotateTowards(transform.forward,targetDir,step,0.0f);
				thisEnemy.rotation = Quaternion.LookRotation(newDir);
			}else{
				enemyAnim.SetBool("archerAttackIdle",false);
			}
		}
	}
	
	// Coroutine to start states
	IEnumerator startLooking(){
		while(true){
			// This runs the coroutine whose name matches the current state and waits for it. Enum
			// member names must match the IEnumerator method names exactly.
			yield return StartCoroutine(states.ToString());
		}
	}

	//Coroutine for no working states
	IEnumerator NO(){
		// It waits one frame, then the loop checks the state again.
		yield return 0;
	}

	//Coroutine for IDLE states
	IEnumerator IDLE(){
		if((distance > 5 && distance < DetectRange) && !isDead){
		 // From IDLE, an enemy in ranged distance switches to ATTACK after 1.5 s.
		 Invoke("changeState",1.5f);
		}else if(isDead){
			states = ENEMY_STATE.NO;
			enemyAnim.SetBool("archerAttackIdle",false);
			enemyAnim.SetBool("Dead",true);
		}
		yield return 0;
	}

	//Coroutine for CHASE states, Currently unused
	IEnumerator CHASE(){
		while(states == ENEMY_STATE.CHASE){
			agent.speed = 3f;
			agent.Resume();                         
			agent.SetDestination(player.position);
			// Within 1 unit the enemy switches to ATTACK, which does melee at this distance.
			if(distance <= 1f){
				changeState();
			}
			yield return 0;
		}
		yield return 0;
	}

	//Change state to melee attack from ranged
	void changeState(){
		states = ENEMY_STATE.ATTACK;
	}

	//Stop playing both attack animation
	void changeAttack(){
		enemyAnim.SetBool("archerAttackIdle",false);
		enemyAnim.SetBool("MeleeAtack",false);
	}

	//Coroutine for ATTACK state
	IEnumerator ATTACK(){
		//Ranged Atack when distance from player is too high
		if((distance > 5 && distance < DetectRange) && !isDead){	
			enemyAnim.SetBool("archerAttackIdle",true);
			Invoke("changeAttack",1f);
			// A ranged cycle is 1 s of bow animation plus a 5 s pause.
			yield return highDelay;
		}

		//Melee Attack when distance from player is too low
		if(distance <= 1 && !isDead){
			BowCollider.SetActive(true);		//Using bowcollider as melee weapon
			// The agent stops so the melee plays in place. CHASE resumes it.
			agent.Stop();
			enemyAnim.SetBool("MeleeAtack",true);
			Invoke("changeAttack",1f);
			yield return midDelay;
		}

		//Changes states to initial state when distance is very high. Rarely used
		if(distance >= 1 && distance <= 5 && !isDead){
			enemyAnim.SetBool("archerAttackIdle",false);
			states = ENEMY_STATE.CHASE;
		}
		if(distance > DetectRange && !isDead){
			states = ENEMY_STATE.IDLE;
		}
	}

	//Coroutine for death state
	IEnumerator DEATH(){
		enemyAnim.SetBool("MeleeAtack",false);
		enemyAnim.SetBool("archerAttackIdle",false);
		enemyAnim.SetBool("Dead",true);
		thisEnemy.GetComponent<Rigidbody>().isKinematic = true;
		thisEnemy.GetComponent<CapsuleCollider>().isTrigger = true;
		yield return 0;
	}

	void OnTriggerEnter(Collider col){
		//When arrow hits the body of the enemy/archer
		if(col.tag.Equals("PArrow")){
			GameObject temp = Instantiate(BloodParticles) as GameObject;
			temp.transform.position = col.transform.position;
			// Every player arrow costs 1 health. With the default 2, the second arrow kills.
			totalHealth-=1;
		}

		// isDead guards this block, so the enemy count drops only once per enemy. The killing hit
		// spawns a second blood burst.
		if(col.tag.Equals("PArrow") && !isDead && totalHealth<=0){
			GameObject temp = Instantiate(BloodParticles) as GameObject;
			temp.transform.position = col.transform.position;
			Destroy(col.gameObject);
			TotalEnemies.currentEnemies--;
			enemyAnim.SetBool("archerAttackIdle",false);
			enemyAnim.Play("Dead");
			enemyAnim.SetBool("PlayerDead",true);
			thisEnemy.GetComponent<Rigidbody>().isKinematic = true;
			thisEnemy.GetComponent<CapsuleCollider>().enabled = false;
			// The 3 s delay gives the death animation time before the object is removed.
			Invoke("unTaggedEnemy",3f);
			AudioManagerComponent.DeathSound();
			isDead = true;
			states = ENEMY_STATE.NO;
			Invoke("resetTimeScale",0.55f);

			// The last enemy to die triggers level completion.
			if(TotalEnemies.currentEnemies<=0){
				levelCompleteComponent.ActivateLevelCompletePanel();
			}
		}
	}

	//Stops from tagging dead enemy
	void unTaggedEnemy(){
		Destroy(thisEnemy.gameObject);
	}

	void resetTimeScale(){
		FindObjectOfType<vThirdPersonController>().timeScale = 1f;
	}
}
