/*
 * Runs the pause screen. It syncs the music and sound button sprites with the audio state, returns
 * to the menu or world map, and toggles music and sound on or off, saving each choice through
 * GameData.
 */
using UnityEngine;

public class PauseScreenController : MonoBehaviour {
	
	public GameObject soundButton;
	public GameObject musicButton;

	
	void Start(){

		if(GameData.Instance.musicVolume == 0){
			musicButton.GetComponent<tk2dSprite>().spriteId = musicButton.GetComponent<tk2dSprite>().GetSpriteIdByName("music-off-button");
		}
		
		if(GameData.Instance.soundVolume == 0){
			soundButton.GetComponent<tk2dSprite>().spriteId = soundButton.GetComponent<tk2dSprite>().GetSpriteIdByName("sound-off-button");
		}
		
	
		// Overrides the sprites picked from the saved volumes above, so the buttons end up
		// matching the live category volumes.
		if(AudioController.GetCategoryVolume("Music") > 0) {
			musicButton.GetComponent<tk2dSprite>().spriteId = musicButton.GetComponent<tk2dSprite>().GetSpriteIdByName("music-on-button");
		}else {
			musicButton.GetComponent<tk2dSprite>().spriteId = musicButton.GetComponent<tk2dSprite>().GetSpriteIdByName("music-off-button");
		}
		
		if(AudioController.GetCategoryVolume("Sound") > 0) {
			soundButton.GetComponent<tk2dSprite>().spriteId = soundButton.GetComponent<tk2dSprite>().GetSpriteIdByName("sound-on-button");
		}else {
			soundButton.GetComponent<tk2dSprite>().spriteId = soundButton.GetComponent<tk2dSprite>().GetSpriteIdByName("sound-off-button");
		}
		
		
	}
	
	
	void OnReturnMenu() {
		AudioController.Play("button_next");
		// Time scale carries across scene loads, so it is put back to 1 before leaving the pause.
		Time.timeScale = 1;
		// Both branches go through RCLoadingScreen; only the stored target scene differs.
		if(LevelData.Instance.isCompetition){
			
			LevelData.Instance.TargetScene = "RCMainMenu";
			Application.LoadLevel("RCLoadingScreen");
			
		}else{
		
			LevelData.Instance.TargetScene = "RCWorldMap";
			Application.LoadLevel("RCLoadingScreen");
			
		}

	}

	void OnToggleMusic() {
		AudioController.Play("button_select");
		
		float targetVol = 1;
		// Any volume above 0 counts as on, so a partial volume toggles to 0, and 0 toggles to full
		// volume 1.
		if(AudioController.GetCategoryVolume("Music") > 0) {
			targetVol = 0;
			musicButton.GetComponent<tk2dSprite>().spriteId = musicButton.GetComponent<tk2dSprite>().GetSpriteIdByName("music-off-button");
		}else {
			targetVol = 1;
			musicButton.GetComponent<tk2dSprite>().spriteId = musicButton.GetComponent<tk2dSprite>().GetSpriteIdByName("music-on-button");
		}
		
		AudioController.SetCategoryVolume("Music", targetVol);
		GameData.Instance.musicVolume = targetVol;
		GameData.Instance.SaveVolume();

	}
	
	void OnToggleSound() {
		AudioController.Play("button_select");
		
		float targetVol = 1;
		// Voice follows the sound toggle at 0.8 rather than full volume, and only the sound level
		// itself is saved to GameData.
		float voiceVol = 0.8f;
		if(AudioController.GetCategoryVolume("Sound") > 0) {
			targetVol = 0;
			voiceVol = 0;
			soundButton.GetComponent<tk2dSprite>().spriteId = soundButton.GetComponent<tk2dSprite>().GetSpriteIdByName("sound-off-button");
		}else {
			targetVol = 1;
			voiceVol = 0.8f;
			soundButton.GetComponent<tk2dSprite>().spriteId = soundButton.GetComponent<tk2dSprite>().GetSpriteIdByName("sound-on-button");
		}
		
		AudioController.SetCategoryVolume("Sound", targetVol);
		AudioController.SetCategoryVolume("Voice", voiceVol);
		GameData.Instance.soundVolume = targetVol;
		GameData.Instance.SaveVolume();

	}
	
}
