/*
 * Opens the extra-level dialog when the world-map airport is clicked, and ignores clicks while a
 * level dialog is open. The flag follows the EventsManager open and close events only while this
 * component is enabled.
 */
using UnityEngine;


public class AirportController : MonoBehaviour {
	
	private bool dialogIsShowing = false;
	private bool buttonIsPressed = false;
	
	
	private void OnEnable() { 	
		EventsManager.onLevelDialogOpenE += OnDialogOpen;
		EventsManager.onLevelDialogCloseE += OnDialogClose;
	}

	private void OnDisable() {		
		EventsManager.onLevelDialogOpenE -= OnDialogOpen;
		EventsManager.onLevelDialogCloseE -= OnDialogClose;
	}
	
	private void OnDialogOpen() {
		dialogIsShowing = true;
	}
	
	private void OnDialogClose() {
		dialogIsShowing = false;
	}
	
	private void AirportClicked() {		
		if(dialogIsShowing)	{
			return;
		}
		AudioController.Play("button_next");
		GameObject dialogPrefab = Resources.Load("WorldMap/ExtraLevelDialog") as GameObject;		
		
		Vector3 pos = new Vector3(0, 0, 100.0f);
		Instantiate(dialogPrefab, pos, gameObject.transform.rotation);		
		buttonIsPressed = false;
		// Raising the open event here also sets dialogIsShowing through OnDialogOpen, so repeat
		// clicks are ignored until a close event arrives.
		EventsManager.OnLevelDialogOpen();
	}
}
