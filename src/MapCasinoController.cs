/*
 * Opens the casino dialog from the map's casino item. A shared flag is set on click or by the
 * level-dialog open event, and cleared by the close event, so only one dialog is spawned at a
 * time.
 */
using UnityEngine;

public class MapCasinoController : MonoBehaviour {

	public tk2dUIItem UIitem;

	public GameObject CasinoDialog;
	public GameObject currentCasinoDialog;
	bool dialogIsShowing;
	
	private void OnEnable() {
		UIitem.OnClick += CasinoClicked;
		EventsManager.onLevelDialogOpenE += OnDialogOpen;
		EventsManager.onLevelDialogCloseE += OnDialogClose;
	}

	private void OnDisable() {
		UIitem.OnClick -= CasinoClicked;
		EventsManager.onLevelDialogOpenE -= OnDialogOpen;
		EventsManager.onLevelDialogCloseE -= OnDialogClose;
	}

	private void OnDialogOpen() {
		dialogIsShowing = true;
	}

	private void OnDialogClose() {
		dialogIsShowing = false;
	}

	void CasinoClicked(){
		if(!dialogIsShowing){
			dialogIsShowing = true;
			AudioController.Play("button_next");
			// The instance is kept in currentCasinoDialog and placed at the world origin, taking
			// this object's rotation.
			currentCasinoDialog = Instantiate(CasinoDialog, Vector3.zero, gameObject.transform.rotation) as GameObject;
			EventsManager.OnLevelDialogOpen();
		}
	}
}
