/*
 * Reads the name typed into a text mesh and shows a warning when it is empty. Otherwise it stores
 * the name in the slot chosen by PlayerIndex, saves, tells the cutscene to continue and removes
 * this object.
 */
using UnityEngine;

public class InputNameController : MonoBehaviour {

	public GameObject textWarningInputName;
	
	public tk2dTextMesh inputNameText;
	
	private GameData gameData;
	
	void Awake(){
		gameData = GameData.Instance;
	}
	
	// Initialization
	void Start () {
		textWarningInputName.SetActive(false);
	}
	
	// INPUT NAME
	public void OnPlayerInputName() {
		string playerCustomName = inputNameText.text;
		if (string.IsNullOrEmpty(playerCustomName)) {
			textWarningInputName.SetActive(true);	
		}
		else {
			Debug.Log("playerCustomName = " + playerCustomName);
			// Only indexes 0 to 2 store a name, but hasInputName is set and saved for any index.
			switch (gameData.PlayerIndex) {
				case 0: gameData.playerCustomName1 = playerCustomName; break;
				case 1: gameData.playerCustomName2 = playerCustomName; break;
				case 2: gameData.playerCustomName3 = playerCustomName; break;
			}
			gameData.hasInputName = true;
			gameData.SaveProgress();
			
			CutsceneController.Instance.OnFinishPlayerInput();
			Destroy(gameObject);
		}
	}
}
