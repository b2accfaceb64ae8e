using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

//Used to control player health and death mechanism
public class PlayerHealth : MonoBehaviour {
	/// <summary>
	/// This is static and reset in Start, because static values survive scene loads.
	/// </summary>
	public static bool isPlayerDead = false;	//Used by the enemy script to match animations of archer

	[Space(2)]
	public List<GameObject> UIButtons;	//UI buttons hidden when the player dies

	//PRIVATE VARIABLES
	private Animator playerAnim;
	private UIAudioManager AudioManagerComponent;

	//PUBLIC VARIABLES
	public Gameover gameoverComponent;				//Navigated to activate gameover
	public InvectorJoystick joystickComponent;		//Navigated to make joystick anchored again
	public int totalHealth = 3;						//Total health of the player
	public GameObject MobileUI_Panel;				//Panel of the accelerometer
	public Image healthSlider;						//Image sprite of the health icon
	public GameObject BloodParticles;				//Instantiated on player when shot


	void Start () {
		isPlayerDead = false;
		AudioManagerComponent = GameObject.Find("GameManager").GetComponent<UIAudioManager>();
		playerAnim = GetComponent<Animator>();
	}

	void OnTriggerEnter(Collider col){
		//When enemy shoots the arrow
		if((col.tag.Equals("EArrow") || col.tag.Equals("BowC")) && !LevelCompletion.isLevelCompleted && !isPlayerDead){
			GameObject temp = Instantiate(BloodParticles) as GameObject;
			temp.transform.position = col.transform.position;
			// Health above 1 means this hit isn't fatal. With the default 3, the third hit kills.
			if(totalHealth > 1){
				AudioManagerComponent.HurtSound();
				if(col.tag.Equals("EArrow")){
					// Only arrows are destroyed, because the bow collider belongs to the enemy.
					Destroy(col.gameObject);
				}
				// Each hit removes 0.35 of the bar. Three hits total 1.05, and Image clamps
				// fillAmount at 0.
				healthSlider.fillAmount-=0.35f;
				totalHealth--;
			}else{
				//When player dies
				if(col.tag.Equals("EArrow")){
					Destroy(col.gameObject);
				}
				healthSlider.fillAmount-=0.35f;
				totalHealth--;
				// The buttons are hidden so the player can't act after death.
				for(int i=0;i<UIButtons.Count;i++){
					UIButtons[i].gameObject.SetActive(false);
				}
				playerAnim.Play("Dead");
				isPlayerDead = true;
				gameoverComponent.activateGameoverPanel();
			}
		}
	}
}
