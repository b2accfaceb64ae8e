/*
 * Pauses and resumes play from the UI. The pause and resume buttons set both Time.timeScale and
 * the character controller's timeScale, to 0 or 1. The other two buttons reload the current scene
 * or load scene 0.
 */
using UnityEngine;
using Invector.CharacterController;


public class PauseGame : MonoBehaviour {
	private UIAudioManager AudioManagerComponent;
	public static bool isPause;
	public GameObject ControlCanvas;
	public GameObject PauseCanvas;

	// Use this for initialization
	void Start () {
		AudioManagerComponent = GetComponent<UIAudioManager>();
		// isPause is static, so it is reset here to stop a pause from an earlier scene carrying
		// over.
		isPause = false;
	}


	public void PauseButton(){
		Time.timeScale = 0;
		FindObjectOfType<vThirdPersonController>().timeScale = 0;
		isPause = true;
		AudioManagerComponent.LevelSelectSound();
		Time.timeScale = 0;
		PauseCanvas.SetActive(true);
	}

	public void ResumeButton(){
		Time.timeScale = 1;
		FindObjectOfType<vThirdPersonController>().timeScale = 1;
		AudioManagerComponent.ButtonTapSound();
		isPause = false;
		Time.timeScale = 1;
		ControlCanvas.SetActive(true);
		PauseCanvas.SetActive(false);
	}

	public void LoadMainmenu(){
		AudioManagerComponent.ButtonTapSound();
		Application.LoadLevel(0);
	}
	
	public void Restart(){
		AudioManagerComponent.ButtonTapSound();
		// Reloads the current scene by its own build index.
		Application.LoadLevel(Application.loadedLevel);
	}
}
