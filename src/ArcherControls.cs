using UnityEngine;
using Invector.CharacterController;
using UnityEngine.UI;


//Handles Archer Controls in first and third mode

public class ArcherControls : MonoBehaviour {
	//Public Variables
	public Transform arrowPos;				//Arrow shooting location
	public GameObject arrow;				//Actual arrow to shoot
	public GameObject BowCollider;
	public static Transform taggedEnemy;	//The enemy which is being looked at
	[Space(2)]
	public float throwForce = 1500f;		//Force with which the arrow is being thrown

	//Private Variables

	private UIAudioManager AudioManagerComponent;
	private bool isLooking;
	private GameObject tempGB;				//Holds arrow prefabs as they spawn.

	/// <summary>
	/// shotPointIndex steps 0 to 4 and wraps, so an enemy aims at the player's five shot points in
	/// turn, one new point each cycle.
	/// </summary>
	private int shotPointIndex;
	private EnemyAI AIComponent;
	private Transform getPlayerPoint;
	private bool isExecuted;
	// Use this for initialization
	void Start () {
		isLooking = false;							//To show whether bow is in targetting mode or not
		// Starting true keeps an enemy from picking an aim point until changeExecutedState clears
		// the flag one second later.
		isExecuted = true;
		arrowPos.transform.position = arrowPos.transform.position;
		arrowPos.transform.rotation = transform.rotation;
		AudioManagerComponent = GameObject.Find("GameManager").GetComponent<UIAudioManager>();
		AIComponent = transform.GetChild(1).GetComponent<EnemyAI>();
		Invoke("changeExecutedState",1f);
	}
	
	// Update is called once per frame
	void Update () {
		//Player UserControls
		if(isLooking && tag.Equals("Player")){
			arrowPos.LookAt(taggedEnemy);			//Aiming towards the tagged Enemy
		}else{
			arrowPos.transform.position = arrowPos.transform.position;	//Resetting bow to initial position
			arrowPos.transform.rotation = transform.rotation;			//Resetting bow to initial position
		}
		//UserControls End

		//Enemy AI controls
		if(tag.Equals("Enemy")){
			if(!isExecuted){
				isExecuted = true;
				if(shotPointIndex == 0){
					shotPointIndex++;
					getPlayerPoint = AIComponent.playerShotPoints[0];
				}else if(shotPointIndex == 1){
					shotPointIndex++;
					getPlayerPoint = AIComponent.playerShotPoints[1];
				}else if(shotPointIndex == 2){
					shotPointIndex++;
					getPlayerPoint = AIComponent.playerShotPoints[2];
				}else if(shotPointIndex == 3){
					shotPointIndex++;
					getPlayerPoint = AIComponent.playerShotPoints[3];
				}else if(shotPointIndex == 4){
					shotPointIndex = 0;
					getPlayerPoint = AIComponent.playerShotPoints[4];
				}
				// The flag re-arms after 2 seconds, so the aim moves to the next point every 2 s
				// and all five take 10 s.
				Invoke("changeExecutedState",2f);
			}
			if(getPlayerPoint != null){
				arrowPos.LookAt(getPlayerPoint);			//Aiming towards the player
			}
		}
		
	}

	void changeExecutedState(){
		isExecuted = false;
	}

	/// <summary>
	/// This is called from an animation event, so the arrow leaves at that frame of the clip.
	/// </summary>
	public void shootArrow(){		//This function is called from the animation of the buttom controls
		AudioManagerComponent.PlayerShootSound();

		if(tag.Equals("Player")){
			// Only player shots slow the controller to 0.4. The reset below runs for every
			// shooter, so an enemy shot also restores normal speed.
			Invoke("slowTime",0.01f);
		}

		tempGB = Instantiate(arrow,arrowPos.transform.position,arrowPos.transform.rotation) as GameObject;		//Instantiates arrow prefabs
		tempGB.GetComponent<Rigidbody>().AddForce(arrowPos.transform.forward*throwForce);						//Adds forces to the new instantiated prefabs
		Invoke("resetTimeScale",0.55f);
	}

	void resetTimeScale(){
		FindObjectOfType<vThirdPersonController>().timeScale = 1f;
	}

	void slowTime(){
		FindObjectOfType<vThirdPersonController>().timeScale = 0.4f;
	}

	public void startLooking(){
		// This toggles, so each call flips between aiming at taggedEnemy and facing forward.
		isLooking = !isLooking;
	}

	public void stopMeleeAttack(){
		BowCollider.SetActive(false);
	}
}
