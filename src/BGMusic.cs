using UnityEngine;

//Plays the menu's background music while the music setting is on

public class BGMusic : MonoBehaviour {
	private AudioSource musicSource;

	void Awake () {
		musicSource = GetComponent<AudioSource>();
	}

	public void BackgroundMusic(){
		if(Mainmenu.musicStatus){
			if(!musicSource.isPlaying){
				musicSource.Play();
			}
		}else{
			musicSource.Stop();
		}
	}
}
