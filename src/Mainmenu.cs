/*
 * Runs the main menu: it swaps between the main, level-select and exit panels, pages the level
 * buttons and loads the chosen scene. It also toggles sound and music. Start and the toggles show
 * only the on or off icon that matches the static flags.
 */
using UnityEngine;

public class Mainmenu : MonoBehaviour {
	private UIAudioManager AudioManagerComponent;
	private int getCompletedLevels;

	/// <summary>
	/// These flags are static, so they keep their values when scenes load and a return to the menu
	/// shows the last choice.
	/// </summary>
	public static bool soundStatus = true;
	public static bool musicStatus = true;
	public BGMusic BGMusicComponent;
	
	public GameObject LevelSelectPanel;
	public GameObject MainmenuPanel;
	public GameObject ExitPanel;
	
	[Space(3)]
	public GameObject SoundOn;
	public GameObject SoundOff;
	public GameObject MusicOn;
	public GameObject MusicOff;
	
	[Space(3)]
	public GameObject Part1Levels;
	public GameObject Part2Levels;
	
	
	
	void Start () {
		Time.timeScale = 1;
		AudioManagerComponent = GetComponent<UIAudioManager>();
		
		// The icons start from the current flag values rather than from how the scene was saved,
		// so the UI matches the flags on every visit.
		if(soundStatus){
			SoundOff.SetActive(false);
			SoundOn.SetActive(true);
		}else{
			SoundOff.SetActive(true);
			SoundOn.SetActive(false);
		}
		
		// Background music starts here only when the music flag is on.
		if(musicStatus){
			MusicOff.SetActive(false);
			MusicOn.SetActive(true);
			BGMusicComponent.BackgroundMusic();
		}else{
			MusicOff.SetActive(true);
			MusicOn.SetActive(false);
		}
	}
	

//------Level Selection Canvas--------------


	public void NextLevelCanvas(){
		// Part1Levels and Part2Levels are two pages of level buttons, and exactly one is active
		// after either call.
		Part1Levels.SetActive(false);
		Part2Levels.SetActive(true);
	}
	
	public void PreviousLevelCanvas(){
		Part1Levels.SetActive(true);
		Part2Levels.SetActive(false);
	}
	
	
	/// <summary>
	/// levelNo is passed straight to LoadLevel as a scene build index.
	/// </summary>
	public void SelectLevel(int levelNo){
		AudioManagerComponent.LevelSelectSound();
		Application.LoadLevel(levelNo);
	}
	
	//For mainmenu button
	public void LoadMainmenu(){
		AudioManagerComponent.ButtonTapSound();
		LevelSelectPanel.SetActive(false);
		MainmenuPanel.SetActive(true);
		ExitPanel.SetActive(false);
	}
	
	//For level selection button
	public void LoadLevelSelection(){
		AudioManagerComponent.ButtonTapSound();
		LevelSelectPanel.SetActive(true);
		MainmenuPanel.SetActive(false);
		ExitPanel.SetActive(false);
	}
	
	//For exit button
	public void ExitGame(){
		LevelSelectPanel.SetActive(false);
		MainmenuPanel.SetActive(false);
		ExitPanel.SetActive(true);
	}
	
	//For rateIt
	public void rateIt(){
		AudioManagerComponent.ButtonTapSound();
		Application.OpenURL("https://play.google.com/store/apps/developer?id=NorsaZa");
	}
	
	
	//For MoreGames
	public void MoreGames(){
		AudioManagerComponent.ButtonTapSound();
		Application.OpenURL("https://play.google.com/store/apps/developer?id=NorsaZa");
	}


	
	//For Music
	public void Music(){
		// The flag flips before the branch, so the branch and BGMusic.BackgroundMusic both run
		// after the new value is set.
		musicStatus =!musicStatus;
		if(musicStatus){
			AudioManagerComponent.OnButtonSound();
			MusicOff.SetActive(false);
			MusicOn.SetActive(true);
			BGMusicComponent.BackgroundMusic();
		}else{
			MusicOff.SetActive(true);
			MusicOn.SetActive(false);
			AudioManagerComponent.OffButtonSound();
			BGMusicComponent.BackgroundMusic();
		} 
	}
	
	//For Sound
	public void Sound(){
		// The tap sound plays only when sound is being turned on, and the off sound only when it
		// is being turned off.
		soundStatus = !soundStatus;
		if(soundStatus){
			AudioManagerComponent.OnButtonSound();
			SoundOff.SetActive(false);
			SoundOn.SetActive(true);
		}else{
			SoundOff.SetActive(true);
			SoundOn.SetActive(false);
			AudioManagerComponent.OffButtonSound();
		}
	}
}
