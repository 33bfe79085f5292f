/*
 * Loads saved data for the splash screen over several frames, then applies the saved volumes to
 * the audio categories. OnStartGame marks the game as just opened and switches to the main menu.
 */
using UnityEngine;
using System.Collections;

public class SplashScreenController : MonoBehaviour
{
	public void OnStartGame()
	{
		GameData.Instance.isOpeningGame = true;
		Application.LoadLevel ("RCMainMenu");
	}

	IEnumerator Start()
	{
		AnalyticsManager.Instance.OnAnalyticsSessionTime(System.DateTime.Now.Hour);

		GameData.Instance.appVersion = "v1.0.8";
		GameData.Instance.SaveAppVersion();

		// Each yield moves the next group of loads to a later frame. The chosen player index is
		// loaded before LoadGame.
		yield return new WaitForEndOfFrame();

		GameData.Instance.LoadChosenPlayerIndex();
		yield return new WaitForEndOfFrame();
		
		GameData.Instance.LoadGame();
		GameData.Instance.LoadItemRecord();
		GameData.Instance.LoadOcha();
		GameData.Instance.LoadVolume ();
		yield return new WaitForEndOfFrame();
		
		// Must run after LoadVolume. The Voice category reuses the sound volume.
		AudioController.SetCategoryVolume("Music", GameData.Instance.musicVolume);
		AudioController.SetCategoryVolume("Sound", GameData.Instance.soundVolume);
		AudioController.SetCategoryVolume("Voice", GameData.Instance.soundVolume);
	}
}
