using UnityEngine;

/// <summary>
/// The casino dialog MapCasinoController opens on the world map: enter goes to the slot machine
/// through the loading screen, close lets the map open dialogs again.
/// </summary>
public class CasinoDialogController : MonoBehaviour {

	private void OnEnterCasino() {
		AudioController.Play("button_next");
		LevelData.Instance.TargetScene = "RCSlotMachine";
		Application.LoadLevel("RCLoadingScreen");
	}

	private void OnCloseDialog() {
		AudioController.Play("button_back");
		EventsManager.OnLevelDialogClose();
		Destroy(gameObject);
	}
}
