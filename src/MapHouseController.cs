using UnityEngine;

/// <summary>
/// A chapter's house on the map: opens the chapter dialog for its chapter unless another level
/// dialog is already showing.
/// </summary>
public class MapHouseController : MonoBehaviour {

	public tk2dUIItem UIitem;

	public GameObject ChapterDialog;
	public int chapter;
	bool dialogIsShowing;

	private void OnEnable() {
		UIitem.OnClick += HouseClicked;
		EventsManager.onLevelDialogOpenE += OnDialogOpen;
		EventsManager.onLevelDialogCloseE += OnDialogClose;
	}

	private void OnDisable() {
		UIitem.OnClick -= HouseClicked;
		EventsManager.onLevelDialogOpenE -= OnDialogOpen;
		EventsManager.onLevelDialogCloseE -= OnDialogClose;
	}

	private void OnDialogOpen() {
		dialogIsShowing = true;
	}

	private void OnDialogClose() {
		dialogIsShowing = false;
	}

	/// <summary>
	/// The chapter dialog reads its chapter from LevelData when it starts, so it is set first.
	/// </summary>
	void HouseClicked(){
		if(!dialogIsShowing){
			dialogIsShowing = true;
			AudioController.Play("button_next");
			LevelData.Instance.chapter = chapter;
			Instantiate(ChapterDialog, new Vector3(0, 0, 100.0f), gameObject.transform.rotation);
			EventsManager.OnLevelDialogOpen();
		}
	}
}
