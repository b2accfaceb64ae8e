/*
 * Ends a level after the last enemy dies. ActivateLevelCompletePanel sets isLevelCompleted, saves
 * progress and, 2.8 seconds later, freezes time and shows the panel. LoadNextLevel unfreezes time
 * before changing scene.
 */
using UnityEngine;
using Invector.CharacterController;


public class LevelCompletion : MonoBehaviour {
	public static bool isLevelCompleted;
	private int LevelState;

	private UIAudioManager AudioManagerComponent;
	public GameObject CompletePanel;
	// Use this for initialization
	void Start () {
		AudioManagerComponent = GetComponent<UIAudioManager>();
		isLevelCompleted = false;
	}

	public void ActivateLevelCompletePanel(){
		isLevelCompleted = true;
		AudioManagerComponent.LevelCompleteSound();
		UnlockNextLevel();
		Invoke("activateLevelComplete",2.8f);
	}

	void activateLevelComplete(){
		adsmanager.instance.ShowInterstitial();
		Time.timeScale = 0;
		FindObjectOfType<vThirdPersonController>().timeScale = 0;
		CompletePanel.SetActive(true);
	}

	public void LoadNextLevel(){
		Time.timeScale = 1;
		FindObjectOfType<vThirdPersonController>().timeScale = 1;
		AudioManagerComponent.ButtonTapSound();
		// Scene indices below 6 move on by one, and scene 6 or above goes back to scene 0.
		if(Application.loadedLevel<6){
			Application.LoadLevel(Application.loadedLevel + 1);
		}else{
			Application.LoadLevel(0);
		}
	}

	public void UnlockNextLevel(){
		LevelState = PlayerPrefs.GetInt("LevelState");
		
		// The saved LevelState only rises. With LevelState 2 and scene 4 loaded, the loop stores
		// 4. Scene 6 or above matches no loop value, so nothing is stored.
		if(Application.loadedLevel>LevelState){
			for(int i=LevelState;i<6;i++){
				if(Application.loadedLevel == i){
					PlayerPrefs.SetInt("LevelState",i);
					break;
				}
			}
		}
	}
}
