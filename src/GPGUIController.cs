/*
 * Drives the main-menu sign-in buttons: on Start it reads the sign-in state from
 * SocialPlatformController and shows the matching button, and SocialPlatformController calls
 * SetButtonLogin again after each sign-in result. The button handlers only forward to that
 * controller, so the sign-in logic lives there.
 */
using UnityEngine;

public class GPGUIController : SingletonMonoBehaviour<GPGUIController> {
	
	public GameObject buttonLogin;
	public GameObject buttonLogout;
	public GameObject buttonAchievement;
	public GameObject buttonLeaderboard;
	public bool isLogin;

	// Use this for initialization
	private void Start () {
		isLogin = SocialPlatformController.Instance.CheckLoginStatus();
		SetButtonLogin(isLogin);
	}

	/// <summary>
	/// Login and logout are always opposite, so exactly one of the two buttons is visible.
	/// </summary>
	public void SetButtonLogin(bool loginStatus){
		if(loginStatus){
			buttonLogin.SetActive(false);
			buttonLogout.SetActive(true);
		} else {
			buttonLogin.SetActive(true);
			buttonLogout.SetActive(false);
		}
	}

	void OnButtonLogin(){
		Debug.Log("OnButtonLogin");
		SocialPlatformController.Instance.OnLogin();
	}

	void OnButtonLogout(){
		Debug.Log("OnButtonLogout");
		SocialPlatformController.Instance.OnLogout();
	}

	void OnButtonAchievement(){
		Debug.Log("OnButtonAchievement");
		SocialPlatformController.Instance.ShowAchievementUI();
	}

	void OnButtonLeaderboard(){
		Debug.Log("OnButtonLeaderboard");
		SocialPlatformController.Instance.ShowLeaderboardUI();
	}
}
