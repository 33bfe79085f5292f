/*
 * A back press and a close both play the back sound, raise the level-dialog close event, then
 * destroy this object.
 */
using UnityEngine;

public class ExtraLevelControllerLocked : MonoBehaviour {

	private void OnPhysicalBackPress() {
		OnDialogClose();
	}
	
	private void OnDialogClose() {
		AudioController.Play("button_back");
		EventsManager.OnLevelDialogClose();
		Destroy(gameObject);
	}
}
