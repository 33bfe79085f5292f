/*
 * Runs the extra-chapter dialog, which has two entries. The chapter-5 entry opens once chapter 4
 * is unlocked, and the New York entry (chapter 6) opens if it is unlocked or otherwise offers an
 * in-app purchase. Popups are spawned from a prefab and filled through
 * EventsManager.OnNotification, and their button actions come back as strings to
 * OnNotificationAction. While popupIsShowing is true, entry presses and closing are ignored.
 * Purchase results arrive through IAP events, which update chapter 6, save progress and show a
 * result popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class ExtraLevelController : MonoBehaviour {

	public GameObject levelNY;
	public GameObject levelSG;
	public GameObject closeButton;
	public GameObject levelNYprice;	
	public GameObject processingPage;
	
	private GameObject levelPrefab;
	private GameObject popupScreen;
	/// <summary>
	/// Set whenever a popup is spawned, and cleared only by the closePopup action.
	/// </summary>
	private bool popupIsShowing = false;
	
	private void OnEnable() {
		EventsManager.onNotificationActionE += OnNotificationAction;
		EventsManager.onIAPSuccessful += OnIAPSuccessful;
		EventsManager.onIAPFail += OnIAPFailed;
		
		EventsManager.onPhysicalBackPressE += OnPhysicalBackPress;
	}

	private void OnDisable() {
		EventsManager.onNotificationActionE -= OnNotificationAction;
		EventsManager.onIAPSuccessful -= OnIAPSuccessful;
		EventsManager.onIAPFail -= OnIAPFailed;
		
		EventsManager.onPhysicalBackPressE -= OnPhysicalBackPress;
	}
	
	private void Start() {
		processingPage.SetActive(false);
		levelPrefab = Resources.Load("WorldMap/LevelDialogNew") as GameObject;
		
		levelNY.GetComponent<tk2dButton>().viewCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
		levelSG.GetComponent<tk2dButton>().viewCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
		closeButton.GetComponent<tk2dButton>().viewCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
		
		// Index 6 is the New York chapter, matching the flags set in OnIAPSuccessful.
		if(GameData.Instance.purchasedResto[6]) {
			levelNYprice.GetComponent<tk2dTextMesh>().text = "Purchased";
			levelNYprice.GetComponent<tk2dTextMesh>().scale = new Vector3(0.8f, 0.8f, 0.8f);
			levelNYprice.GetComponent<tk2dTextMesh>().Commit();
		}
		else {
			levelNYprice.GetComponent<tk2dTextMesh>().text = "USD1.99";
			levelNYprice.GetComponent<tk2dTextMesh>().scale = Vector3.one;
			levelNYprice.GetComponent<tk2dTextMesh>().Commit();
		}
		
		// When the dialog opens with goToLevelShop set, the entry for the current chapter is
		// pressed automatically; for example, chapter 6 runs OnNYPress.
		if(LevelData.Instance.goToLevelShop && LevelData.Instance.chapter == 5) {
			OnSGPress();
		}
		
		if(LevelData.Instance.goToLevelShop && LevelData.Instance.chapter == 6) {
			OnNYPress();
		}
	}
	
	private void OnDialogClose() {

		// Ignored while a popup is showing, so the popup must be dismissed first.
		if(!popupIsShowing) {
			AudioController.Play("button_back");
			EventsManager.OnLevelDialogClose();
			Destroy(gameObject);
		}
	}
	
	private void OnSGPress() {
		
		if(!popupIsShowing) {
			AudioController.Play("button_next");
			// Sets the LevelData chapter before spawning, so the level-select dialog opens on
			// chapter 5.
			if(GameData.Instance.unlockedChapters[4])
			{
				GameData.Instance.unlockedChapters[5] = true;
				LevelData.Instance.chapter = 5;
				Vector3 spawnPosn = new Vector3(0, 25.0f, 100.0f);
				GameObject levelSelect = Instantiate(levelPrefab, spawnPosn, gameObject.transform.rotation) as GameObject;


				Destroy(gameObject);
			}
			else {	//alert user to unlock Tokyo first
				Vector3 spawnPosn = new Vector3(0, 25.0f, 50.0f);
				GameObject obstacle = Resources.Load("UI/PopUpScreen") as GameObject;
				popupScreen = Instantiate(obstacle, spawnPosn, gameObject.transform.rotation) as GameObject;
				Dictionary<string, string> buttonArr = new Dictionary<string, string>();
				buttonArr.Add("OK", "closePopup");
				EventsManager.OnNotification(Localization.Get("SgpLocked"), buttonArr);
				popupIsShowing = true;
			}
		}
		
	}
	
	private void OnNYPress() {
		
		if(!popupIsShowing) {
			
			// Unlike the chapter-5 path, no unlock is granted here; chapter 6 opens only once
			// unlockedChapters[6] is already set, for example by OnIAPSuccessful.
			if(GameData.Instance.unlockedChapters[6]) {
				AudioController.Play("button_next");
				LevelData.Instance.chapter = 6;
				Vector3 spawnPosn = new Vector3(0, 25.0f, 100.0f);
				GameObject levelSelect = Instantiate(levelPrefab, spawnPosn, gameObject.transform.rotation) as GameObject;
				Destroy(gameObject);	

			}
			else {
				AudioController.Play("button_next");
				Vector3 spawnPosn = new Vector3(0, 25.0f, 50.0f);
				GameObject obstacle = Resources.Load("UI/PopUpScreen") as GameObject;
				popupScreen = Instantiate(obstacle, spawnPosn, gameObject.transform.rotation) as GameObject;
				Dictionary<string, string> buttonArr = new Dictionary<string, string>();
				// The values match the action names handled in OnNotificationAction: OK starts the
				// purchase and Close only dismisses the popup.
				buttonArr.Add("OK", "purchaseNewYork");
				buttonArr.Add("Close", "closePopup");				
				// Turns the escaped "\n" sequences in the localized text into real line breaks,
				// then fills [xxx] with the New York name.
				string message = Localization.Get("popupConfirm").Replace("\\n", "\n");
				message = message.Replace("[xxx]", Localization.Get("PremiumNewYork"));
				popupIsShowing = true;
				EventsManager.OnNotification(message, buttonArr);
			}
		}
	}
	
	/// <summary>
	/// A back press dismisses an open popup first, and closes the whole dialog only when no popup
	/// is showing.
	/// </summary>
	private void OnPhysicalBackPress() {
		
		if(popupIsShowing) {
			OnNotificationAction("closePopup");
		}
		else {
			OnDialogClose();
		}
	}
	
	private void OnNotificationAction(string actionName) {
		
		switch(actionName) {
		case "closePopup" :
			if(popupScreen) {
				Destroy(popupScreen);
			}
			popupIsShowing = false;
			break;
		case "purchaseNewYork":
			if(popupScreen) {
				Destroy(popupScreen);
			}
			// popupIsShowing stays true here, so the dialog stays blocked until the IAP result
			// popup is dismissed with closePopup.
			SingletonMonoBehaviour<UnibillController>.Instance.PurchaseItem("com.example.app.newyorkchapter");
			break;
		default:
			break;
		}
	}
	
	private void OnIAPSuccessful(string productID, int productEnum) {
		processingPage.SetActive(false);
		// Any other product still saves progress and shows the success popup, without changing
		// chapter 6.
		if(productEnum == 9){               				//Purchase New York Successful!
			GameData.Instance.unlockedChapters[6] = true;
			GameData.Instance.purchasedResto[6] = true;
			levelNYprice.GetComponent<tk2dTextMesh>().text = "Purchased";
			levelNYprice.GetComponent<tk2dTextMesh>().scale = new Vector3(0.8f, 0.8f, 0.8f);
			levelNYprice.GetComponent<tk2dTextMesh>().Commit();
		}
		GameData.Instance.SaveProgress();
		Vector3 spawnPosn = new Vector3(0, 25.0f, 90.0f);
		GameObject obstacle = Resources.Load("UI/PopUpScreen") as GameObject;
		popupScreen = Instantiate(obstacle, spawnPosn, gameObject.transform.rotation) as GameObject;
		Dictionary<string, string> buttonArr = new Dictionary<string, string>();
		buttonArr.Add("OK", "closePopup");
		popupIsShowing = true;
		EventsManager.OnNotification(Localization.Get("popupIAPSuccess"), buttonArr);
	}
	
	/// <summary>
	/// A failure changes no progress; it only hides the processing page and shows a failure popup,
	/// which closePopup dismisses.
	/// </summary>
	private void OnIAPFailed(string errorMessage) {
		processingPage.SetActive(false);
		Vector3 spawnPosn = new Vector3(0, 25.0f, 90.0f);
		GameObject obstacle = Resources.Load("UI/PopUpScreen") as GameObject;
		popupScreen = Instantiate(obstacle, spawnPosn, gameObject.transform.rotation) as GameObject;
		Dictionary<string, string> buttonArr = new Dictionary<string, string>();
		buttonArr.Add("OK", "closePopup");
		popupIsShowing = true;
		EventsManager.OnNotification(Localization.Get("popupIAPFailed"), buttonArr);
	}
}
