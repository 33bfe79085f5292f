/*
 * Fills three profile buttons from saved data and handles choosing or erasing a profile. A clear
 * request loads a popup prefab, keeps it in popupScreen and raises a notification whose OK button
 * maps to a per-slot action name. When that name comes back through the notification-action event,
 * the slot is erased, a choose-profile event is raised for it, all three buttons are refreshed and
 * the popup is destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

public class ProfileController : SingletonMonoBehaviour<ProfileController> {
	
	public GameObject[] btnProfile;
	GameObject popupScreen;

	void Start () {
		InitializeProfiles();
	}

	private void OnEnable() {
		EventsManager.onNotificationActionE += OnNotificationAction;
	}

	private void OnDisable() {
		EventsManager.onNotificationActionE -= OnNotificationAction;
	}

	/// <summary>
	/// "clearData" stands for slot 0, and "clearData1" and "clearData2" for slots 1 and 2.
	/// "closePopup" and any unknown name fall through to the popup cleanup only.
	/// </summary>
	private void OnNotificationAction(string actionName) {
		switch(actionName){
			case "clearData":
			GameData.Instance.EraseGame(0);
			EventsManager.OnChooseProfile(0);

			ProfileController.Instance.InitializeProfiles();
			break;

		case "clearData1":
			GameData.Instance.EraseGame(1);
			EventsManager.OnChooseProfile(1);

			ProfileController.Instance.InitializeProfiles();
			break;

		case "clearData2":
			GameData.Instance.EraseGame(2);
			EventsManager.OnChooseProfile(2);
			
			ProfileController.Instance.InitializeProfiles();
			break;

		case "closePopup":
			break;
		default:
		break;
		}

		// Unity's overloaded bool check makes a destroyed or never-set object test false, so a
		// repeat action after the popup is gone skips Destroy.
		if(popupScreen) {
			Destroy(popupScreen);  
		}
	}

	/// <summary>
	/// Loops over exactly three slots, so btnProfile needs at least three elements, each with a
	/// Profile component. The id is set first because SetText uses it to find its text objects.
	/// </summary>
	public void InitializeProfiles(){
		for(int i = 0; i< 3; i++){
			btnProfile[i].GetComponent<Profile>().id = i;
			
			// The dictionary must hold the keys "chapter", "money", "diamond" and "star", or the
			// lookups below throw KeyNotFoundException.
			Dictionary<string,string> datas = GameData.Instance.GetDataForSaveScreen(i);
			
			btnProfile[i].GetComponent<Profile>().chapter = datas["chapter"];
			btnProfile[i].GetComponent<Profile>().money = datas["money"];
			btnProfile[i].GetComponent<Profile>().diamond = datas["diamond"];
			btnProfile[i].GetComponent<Profile>().star = datas["star"];
			btnProfile[i].GetComponent<Profile>().SetText();
		}
	}

	void OnProfile0(){
		EventsManager.OnChooseProfile(0);
	}
	
	void OnProfile1(){
		EventsManager.OnChooseProfile(1);
	}

	void OnProfile2(){
		EventsManager.OnChooseProfile(2);
	}

	void OnClearDataProfile0(){
		Debug.Log("OnClearDataProfile0");
		Vector3 pos= new Vector3(0f,0f,-5f);
		GameObject prefab = Resources.Load("UI/PopUpScreen") as GameObject;
		// The popup is placed at z -5, and its reference replaces any earlier one in popupScreen,
		// so only the newest popup is destroyed by the action handler.
		popupScreen = Instantiate(prefab,pos,gameObject.transform.rotation) as GameObject;
		
		// Keys are button labels and values are the action names that come back to
		// OnNotificationAction; Add throws if a label repeats.
		Dictionary<string,string> buttonNames = new Dictionary<string, string>();
		buttonNames.Add("OK","clearData");
		buttonNames.Add("Close","closePopup");
		
		EventsManager.OnNotification("Are you sure?",buttonNames);
	}

	void OnClearDataProfile1(){
		Debug.Log("OnClearDataProfile1");
		Vector3 pos= new Vector3(0f,0f,-5f);
		GameObject prefab = Resources.Load("UI/PopUpScreen") as GameObject;
		popupScreen = Instantiate(prefab,pos,gameObject.transform.rotation) as GameObject;
		
		Dictionary<string,string> buttonNames = new Dictionary<string, string>();
		buttonNames.Add("OK","clearData1");
		buttonNames.Add("Close","closePopup");
		
		EventsManager.OnNotification("Are you sure?",buttonNames);
	}

	void OnClearDataProfile2(){
		Debug.Log("OnClearDataProfile2");
		Vector3 pos= new Vector3(0f,0f,-5f);
		GameObject prefab = Resources.Load("UI/PopUpScreen") as GameObject;
		popupScreen = Instantiate(prefab,pos,gameObject.transform.rotation) as GameObject;
		
		Dictionary<string,string> buttonNames = new Dictionary<string, string>();
		buttonNames.Add("OK","clearData2");
		buttonNames.Add("Close","closePopup");
		
		EventsManager.OnNotification("Are you sure?",buttonNames);
	}
}
