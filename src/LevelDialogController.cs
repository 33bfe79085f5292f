using UnityEngine;

/// <summary>
/// The day-select dialog of a chapter (prefab WorldMap/LevelDialogNew): each of the twenty days
/// shows its lock or the stars won on it; an unlocked day, or the dish-washing game once the
/// chapter has unlocked it, is played through the loading screen.
/// </summary>
public class LevelDialogController : MonoBehaviour {

	public tk2dUIItem[] levelButtons;
	public tk2dSprite miniGameButton;

	private int chapter;

	private void Start() {
		chapter = LevelData.Instance.chapter;
		for(int i = 0; i < levelButtons.Length; i++) {
			int index = chapter * 20 + i;
			if(GameData.Instance.unlockedLevels[index]) {
				levelButtons[i].GetComponent<tk2dSprite>().SetSprite("level-star-" + GameData.Instance.levelStarCollected[index]);
			}
			else {
				levelButtons[i].GetComponent<tk2dSprite>().SetSprite("level-lock");
			}
		}
		miniGameButton.SetSprite(GameData.Instance.unlockedMiniGames[chapter] ? "minigame" : "minigame-lock");
	}

	/// <summary>
	/// Sent by a day's button with the button itself.
	/// </summary>
	private void OnLevelPress(tk2dUIItem button) {
		int day = System.Array.IndexOf(levelButtons, button) + 1;
		int index = chapter * 20 + day - 1;
		if(!GameData.Instance.unlockedLevels[index]) {
			return;
		}
		AudioController.Play("button_next");
		LevelData.Instance.chapter = chapter;
		LevelData.Instance.level = day;
		LevelData.Instance.levelIndex = index;
		LevelData.Instance.TargetScene = "RCGame";
		Application.LoadLevel("RCLoadingScreen");
	}

	private void OnMiniGamePress() {
		if(!GameData.Instance.unlockedMiniGames[chapter]) {
			return;
		}
		AudioController.Play("button_next");
		LevelData.Instance.chapter = chapter;
		LevelData.Instance.TargetScene = "RCDishes";
		Application.LoadLevel("RCLoadingScreen");
	}

	private void OnCloseDialog() {
		AudioController.Play("button_back");
		EventsManager.OnLevelDialogClose();
		Destroy(gameObject);
	}
}
