/*
 * Slides the drink tray between an open and a closed position whenever onCloseDrinkTrayE fires,
 * and keeps LevelController.Instance.trayIsOpened in step so only one tray counts as open.
 */
using UnityEngine;
using DG.Tweening;

public class DrinkController : MonoBehaviour {
	public GameObject trayText;
	
	public bool isShowing;

	void OnEnable() {
		EventsManager.onCloseDrinkTrayE += OnDrinkButtonPress;
	}
	
	void OnDisable() {
		EventsManager.onCloseDrinkTrayE -= OnDrinkButtonPress;
	}
	
	void Start(){
		trayText.GetComponent<tk2dTextMesh>().text = Localization.Get("DrinkTray");
		trayText.GetComponent<tk2dTextMesh>().Commit();
	}
	
	/// <summary>
	/// Toggles the tray rather than only closing it. It opens only if no tray is open and the game
	/// is unpaused, and it keeps the world x. In level 0, opening also sets the tutorial's
	/// trayHasOpened flag.
	/// </summary>
	void OnDrinkButtonPress() {
		if(!isShowing && !LevelController.Instance.trayIsOpened && !LevelController.Instance.gameIsPaused){
			AudioController.Play("button_next");
			if(LevelData.Instance.levelIndex == 0){
				TutorialController.Instance.trayHasOpened = true;
			}
			transform.DOLocalMove (new Vector3(transform.position.x,-151,180), 0.1f).SetEase(Ease.Linear);
			isShowing = true;
			LevelController.Instance.trayIsOpened = true;
		}
		else if(isShowing && !LevelController.Instance.gameIsPaused){
			AudioController.Play("button_next");
			transform.DOLocalMove (new Vector3(transform.position.x,-485,200), 0.1f).SetEase(Ease.Linear);
			isShowing = false;
			LevelController.Instance.trayIsOpened = false;
		}
	}
	
	void OnTestPressed(){
		gameObject.SetActive(false);
	}
}
