using UnityEngine;

//Plays the game's sounds on the GameManager's AudioSource

public class UIAudioManager : MonoBehaviour {
	public AudioClip PlayerShoot;
	public AudioClip Death;
	public AudioClip Gameover;
	public AudioClip LevelComplete;
	public AudioClip ButtonTap;
	public AudioClip LevelSelect;
	public AudioClip OnButton;
	public AudioClip OffButton;
	public AudioClip Hurt;

	private AudioSource audioSource;

	void Awake () {
		audioSource = GetComponent<AudioSource>();
	}

	public void PlayerShootSound(){
		playSound(PlayerShoot);
	}

	public void DeathSound(){
		playSound(Death);
	}

	public void GameoverSound(){
		playSound(Gameover);
	}

	public void LevelCompleteSound(){
		playSound(LevelComplete);
	}

	public void ButtonTapSound(){
		playSound(ButtonTap);
	}

	public void LevelSelectSound(){
		playSound(LevelSelect);
	}

	public void HurtSound(){
		playSound(Hurt);
	}

	//The toggles' own clicks play even while sound is off
	public void OnButtonSound(){
		audioSource.PlayOneShot(OnButton);
	}

	public void OffButtonSound(){
		audioSource.PlayOneShot(OffButton);
	}

	//The game's sounds play only while sound is on
	void playSound(AudioClip clip){
		if(Mainmenu.soundStatus){
			audioSource.PlayOneShot(clip);
		}
	}
}
