/*
 * Shows the game-over panel after the player dies, unless LevelCompletion.isLevelCompleted is
 * already set.
 */
using UnityEngine;
using Invector.CharacterController;


public class Gameover : MonoBehaviour {
	private UIAudioManager AudioManagerComponent;

	public GameObject gameoverPanel;

	void Start(){
		Time.timeScale = 1;
		FindObjectOfType<vThirdPersonController>().timeScale = 1;
		AudioManagerComponent = GetComponent<UIAudioManager>();
	}

	public void activateGameoverPanel(){
		if(!LevelCompletion.isLevelCompleted){
			AudioManagerComponent.GameoverSound();
			Invoke("loadGameoverPanel",2.8f);
		}
	}

	void loadGameoverPanel(){
		adsmanager.instance.ShowInterstitial();
		gameoverPanel.SetActive(true);
		// Setting Unity's Time.timeScale to 0 pauses the game, and the character controller's own
		// timeScale is zeroed too so the character also stops.
		Time.timeScale = 0;
		FindObjectOfType<vThirdPersonController>().timeScale = 0;
	}
}
