/*
 * Runs a rewards screen where two decorative lights spin without end and six social buttons each
 * grant one diamond the first time they are pressed. Each button has its own flag in GameData,
 * which is set and saved at once. Every press, rewarded or not, spawns a popup prefab, posts a
 * notification whose Close button sends the "closePopup" action, hides the back button and then
 * opens the matching social page. The handlers share the popupScreen field: closing destroys it,
 * and the back paths check it to choose between dismissing the popup and leaving for the shop
 * through MainMenuController.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class FreeStuffController : MonoBehaviour {
	
	public GameObject rotatingLight;
	public GameObject rotatingLight2;
	public GameObject backButton;
	public GameObject processingPage;
	
	/// <summary>
	/// Holds the popup spawned by the latest social button press. It is null until the first press
	/// and tests as false once destroyed, which is what OnPhysicalBackPress relies on.
	/// </summary>
	private GameObject popupScreen;
	
	// Initialization
	void Start () {
		// Incremental loops add the same delta each cycle, so this light turns a further 1 degree
		// on Z every 3 seconds, while the second light turns 69 degrees per cycle (from a zero
		// start: 69, 138, 207...). Linear ease keeps the speed even across loop seams.
		rotatingLight.transform.DORotate(new Vector3(0,0,1),3f,RotateMode.Fast).SetEase(Ease.Linear).SetLoops(-1,LoopType.Incremental);
		rotatingLight2.transform.DORotate(new Vector3(0,0,69),3f,RotateMode.Fast).SetEase(Ease.Linear).SetLoops(-1,LoopType.Incremental);
	}
	
	// SUBSCRIBE TO EVENT MANAGER
	void OnEnable(){
		// Subscribing here and removing the handlers in OnDisable keeps the static events from
		// calling into this object once it is disabled or destroyed.
		EventsManager.onNotificationActionE += OnNotificationAction;
		EventsManager.onPhysicalBackPressE += OnPhysicalBackPress;
	}
	
	// UNSUBSCRIBE TO EVENT MANAGER
	void OnDisable(){
		EventsManager.onNotificationActionE -= OnNotificationAction;
		EventsManager.onPhysicalBackPressE -= OnPhysicalBackPress;
	}
	
	/// <summary>
	/// Handles actions sent back by notifications. Only "closePopup" is acted on, and any other
	/// name is ignored. Closing destroys the popup if it still exists, restores the back button
	/// hidden while the popup was open, and hides the processing page.
	/// </summary>
	void OnNotificationAction(string actionName){
		switch(actionName){
			case "closePopup":
			if(popupScreen){
				Destroy(popupScreen);
				}
			backButton.SetActive(true);
			processingPage.SetActive(false);
			break;
		}
	}
	
	/// <summary>
	/// Leaves for the premium shop and destroys this screen only when no popup is showing. If
	/// popupScreen was never set or was already destroyed, reading activeSelf throws, and the catch
	/// runs the same exit. An active popup makes the call do nothing.
	/// </summary>
	void GoToShop(){
		try{
			if(!popupScreen.activeSelf){
				Debug.Log("GoToShop");
				MainMenuController.Instance.OnPremium();
				Destroy(gameObject);
			}
		}
		catch{
			Debug.Log("GoToShop");
			MainMenuController.Instance.OnPremium();
			Destroy(gameObject);
		}
	}
	
	void OnFacebook9GAGPress(){
		Debug.Log("OnFacebook9GAGPress");
		// Grants the diamond only while the flag is unset. The flag and SaveProgress are in the
		// same branch, so the reward and its record persist together and later presses take the
		// else branch.
		if(!GameData.Instance.hasReceivedFB9GAGBonus){
			GameData.Instance.AddDiamond(1);
			// Reports the diamond's source to analytics under a label per button, and each handler
			// passes its own label.
			EventsManager.OnAnalyticsSourceDiamond("Facebook MELMENIA");
			// Pop Up Reward
			Vector3 position = new Vector3(0,0,-5);	// popup screen position
			// Loads the popup prefab from Resources and spawns it at z = -5 with this object's
			// rotation. The reference is kept so closePopup and the back paths can find it.
			GameObject originalObject = Resources.Load("UI/PopUpScreen") as GameObject;
			popupScreen = GameObject.Instantiate(originalObject, position, gameObject.transform.rotation) as GameObject;
			
			var input = new Dictionary<string,string>();
			// The key is the button caption and the value is the action name returned through
			// onNotificationActionE, which OnNotificationAction matches.
			input.Add("Close","closePopup");
			EventsManager.OnNotification(Localization.Get("popupReceiveBonusDiamond"),input);
			// The back button stays hidden until closePopup, so while a popup is open only its
			// Close button or the physical back key dismisses it.
			backButton.SetActive(false);
			GameData.Instance.hasReceivedFB9GAGBonus = true;
			GameData.Instance.SaveProgress();
		}
		else{
			// Pop Up Already Reward
			Vector3 position = new Vector3(0,0,-5);	// popup screen position
			// For an already-rewarded button this is the same popup flow with a different message,
			// with no diamond and no save, since nothing changed.
			GameObject originalObject = Resources.Load("UI/PopUpScreen") as GameObject;
			popupScreen = GameObject.Instantiate(originalObject, position, gameObject.transform.rotation) as GameObject;
			
			var input = new Dictionary<string,string>();
			input.Add("Close","closePopup");
			EventsManager.OnNotification(Localization.Get("popupAlreadyReceiveBonus"),input);
			backButton.SetActive(false);
		}
		
		// Tries the Facebook app link first, and then also opens the web page when no more than
		// one second of level time has passed since the stamp taken just before.
		float stamp = Time.timeSinceLevelLoad;
		Application.OpenURL("fb://page/1000000000000001");
		if(Time.timeSinceLevelLoad - stamp <= 1){
			Application.OpenURL("https://www.facebook.com/examplepublishergame");
		}
	}
	
	/// <summary>
	/// Same flow as OnFacebook9GAGPress, with its own bonus flag, analytics label and page.
	/// </summary>
	void OnFacebookFentazaPress(){
		Debug.Log("OnFacebookFentazaPress");
		if(!GameData.Instance.hasReceivedFBFentazaBonus){
			GameData.Instance.AddDiamond(1);
			EventsManager.OnAnalyticsSourceDiamond("Facebook Fentaza");
			// Pop Up Reward
			Vector3 position = new Vector3(0,0,-5);	// popup screen position
			GameObject originalObject = Resources.Load("UI/PopUpScreen") as GameObject;
			popupScreen = GameObject.Instantiate(originalObject, position, gameObject.transform.rotation) as GameObject;
			
			var input = new Dictionary<string,string>();
			input.Add("Close","closePopup");
			EventsManager.OnNotification(Localization.Get("popupReceiveBonusDiamond"),input);
			backButton.SetActive(false);
			GameData.Instance.hasReceivedFBFentazaBonus = true;
			GameData.Instance.SaveProgress();
		}
		else{
			// Pop Up Already Reward
			Vector3 position = new Vector3(0,0,-5);	// popup screen position
			GameObject originalObject = Resources.Load("UI/PopUpScreen") as GameObject;
			popupScreen = GameObject.Instantiate(originalObject, position, gameObject.transform.rotation) as GameObject;
			
			var input = new Dictionary<string,string>();
			input.Add("Close","closePopup");
			EventsManager.OnNotification(Localization.Get("popupAlreadyReceiveBonus"),input);
			backButton.SetActive(false);
		}
		
		float stamp = Time.timeSinceLevelLoad;
		Application.OpenURL("fb://page/1000000000000002");
		if(Time.timeSinceLevelLoad - stamp <= 1){
			Application.OpenURL("https://www.facebook.com/examplestudiogames");
		}
	}
	
	/// <summary>
	/// Same reward and popup flow as the Facebook handlers, but it opens a single web address, with
	/// no app link and no timing check.
	/// </summary>
	void OnTwitter9GAGPress(){
		Debug.Log("OnTwitter9GAGPress");
		if(!GameData.Instance.hasReceivedTwitter9GAGBonus){
			GameData.Instance.AddDiamond(1);
			EventsManager.OnAnalyticsSourceDiamond("Twitter MELMENIA");
			// Pop Up Reward
			Vector3 position = new Vector3(0,0,-5);	// popup screen position
			GameObject originalObject = Resources.Load("UI/PopUpScreen") as GameObject;
			popupScreen = GameObject.Instantiate(originalObject, position, gameObject.transform.rotation) as GameObject;
			
			var input = new Dictionary<string,string>();
			input.Add("Close","closePopup");
			EventsManager.OnNotification(Localization.Get("popupReceiveBonusDiamond"),input);
			backButton.SetActive(false);
			GameData.Instance.hasReceivedTwitter9GAGBonus = true;
			GameData.Instance.SaveProgress();
		}
		else{
			// Pop Up Already Reward
			Vector3 position = new Vector3(0,0,-5);	// popup screen position
			GameObject originalObject = Resources.Load("UI/PopUpScreen") as GameObject;
			popupScreen = GameObject.Instantiate(originalObject, position, gameObject.transform.rotation) as GameObject;
			
			var input = new Dictionary<string,string>();
			input.Add("Close","closePopup");
			EventsManager.OnNotification(Localization.Get("popupAlreadyReceiveBonus"),input);
			backButton.SetActive(false);
		}
		Application.OpenURL("https://twitter.com/examplepublishergame");
	}
	
	/// <summary>
	/// Same flow as OnTwitter9GAGPress, with its own flag, label and address.
	/// </summary>
	void OnTwitterFentazaPress(){
		Debug.Log("OnTwitterFentazaPress");
		if(!GameData.Instance.hasReceivedTwitterFentazaBonus){
			GameData.Instance.AddDiamond(1);
			EventsManager.OnAnalyticsSourceDiamond("Twitter Fentaza");
			// Pop Up Reward
			Vector3 position = new Vector3(0,0,-5);	// popup screen position
			GameObject originalObject = Resources.Load("UI/PopUpScreen") as GameObject;
			popupScreen = GameObject.Instantiate(originalObject, position, gameObject.transform.rotation) as GameObject;
			
			var input = new Dictionary<string,string>();
			input.Add("Close","closePopup");
			EventsManager.OnNotification(Localization.Get("popupReceiveBonusDiamond"),input);
			backButton.SetActive(false);
			GameData.Instance.hasReceivedTwitterFentazaBonus = true;
			GameData.Instance.SaveProgress();
		}
		else{
			// Pop Up Already Reward
			Vector3 position = new Vector3(0,0,-5);	// popup screen position
			GameObject originalObject = Resources.Load("UI/PopUpScreen") as GameObject;
			popupScreen = GameObject.Instantiate(originalObject, position, gameObject.transform.rotation) as GameObject;
			
			var input = new Dictionary<string,string>();
			input.Add("Close","closePopup");
			EventsManager.OnNotification(Localization.Get("popupAlreadyReceiveBonus"),input);
			backButton.SetActive(false);
		}
		Application.OpenURL("https://twitter.com/examplestudiogames");
	}
	
	/// <summary>
	/// Same flow again, with its own flag, label and address.
	/// </summary>
	void OnInstagram9GAGPress(){
		Debug.Log("OnInstagram9GAGPress");
		if(!GameData.Instance.hasReceivedInstagram9GAGBonus){
			GameData.Instance.AddDiamond(1);
			EventsManager.OnAnalyticsSourceDiamond("Instagram MELMENIA");
			// Pop Up Reward
			Vector3 position = new Vector3(0,0,-5);	// popup screen position
			GameObject originalObject = Resources.Load("UI/PopUpScreen") as GameObject;
			popupScreen = GameObject.Instantiate(originalObject, position, gameObject.transform.rotation) as GameObject;
			
			var input = new Dictionary<string,string>();
			input.Add("Close","closePopup");
			EventsManager.OnNotification(Localization.Get("popupReceiveBonusDiamond"),input);
			backButton.SetActive(false);
			GameData.Instance.hasReceivedInstagram9GAGBonus = true;
			GameData.Instance.SaveProgress();
		}
		else{
			// Pop Up Already Reward
			Vector3 position = new Vector3(0,0,-5);	// popup screen position
			GameObject originalObject = Resources.Load("UI/PopUpScreen") as GameObject;
			popupScreen = GameObject.Instantiate(originalObject, position, gameObject.transform.rotation) as GameObject;
			
			var input = new Dictionary<string,string>();
			input.Add("Close","closePopup");
			EventsManager.OnNotification(Localization.Get("popupAlreadyReceiveBonus"),input);
			backButton.SetActive(false);
		}
		Application.OpenURL("http://instagram.com/examplepublishergame/");
	}
	
	/// <summary>
	/// Same flow, with its own flag, label and address.
	/// </summary>
	void OnInstagramFentazaPress(){
		Debug.Log("OnInstagramFentazaPress");
		if(!GameData.Instance.hasReceivedInstagramFentazaBonus){
			GameData.Instance.AddDiamond(1);
			EventsManager.OnAnalyticsSourceDiamond("Instagram Fentaza");
			// Pop Up Reward
			Vector3 position = new Vector3(0,0,-5);	// popup screen position
			GameObject originalObject = Resources.Load("UI/PopUpScreen") as GameObject;
			popupScreen = GameObject.Instantiate(originalObject, position, gameObject.transform.rotation) as GameObject;
			
			var input = new Dictionary<string,string>();
			input.Add("Close","closePopup");
			EventsManager.OnNotification(Localization.Get("popupReceiveBonusDiamond"),input);
			backButton.SetActive(false);
			GameData.Instance.hasReceivedInstagramFentazaBonus = true;
			GameData.Instance.SaveProgress();
		}
		else{
			// Pop Up Already Reward
			Vector3 position = new Vector3(0,0,-5);	// popup screen position
			GameObject originalObject = Resources.Load("UI/PopUpScreen") as GameObject;
			popupScreen = GameObject.Instantiate(originalObject, position, gameObject.transform.rotation) as GameObject;
			
			var input = new Dictionary<string,string>();
			input.Add("Close","closePopup");
			EventsManager.OnNotification(Localization.Get("popupAlreadyReceiveBonus"),input);
			backButton.SetActive(false);
		}
		Application.OpenURL("http://instagram.com/examplestudiogames");
	}
	
	/// <summary>
	/// Plays the back sound before GoToShop, because GoToShop may destroy this object.
	/// </summary>
	void OnBackButtonPress(){
		AudioController.Play("button_back");
		GoToShop();
	}
	
	#region PHYSICAL BUTTONS
	/// <summary>
	/// A physical back press first closes an open popup, exactly as its Close button would. Only
	/// when there is no popup does it leave the screen, so one press never both dismisses and
	/// navigates.
	/// </summary>
	void OnPhysicalBackPress(){
		if(popupScreen){
			OnNotificationAction("closePopup");
		}
		else{
			OnBackButtonPress();
		}
	}
	#endregion
}
