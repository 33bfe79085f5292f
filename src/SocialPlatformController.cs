/*
 * Sets up Google Play Games as the backend for Unity's Social API and signs the user in at Start.
 * Every sign-in result passes through the Handle methods into SetLoginText, which refreshes
 * GPGUIController's buttons only when the RCMainMenu scene is loaded. Achievement and score
 * reports are skipped when no one is signed in, while the two UI methods first try to sign in and
 * then show their view on success.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class SocialPlatformController : SingletonMonoBehaviour<SocialPlatformController> {

	// Use this for initialization
	private void Start () 
	{
		PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
		// The configuration must be applied before Activate. Once activated, the Social.* calls in
		// this class go to Play Games.
		PlayGamesPlatform.InitializeInstance(config);
		// recommended for debugging:
		PlayGamesPlatform.DebugLogEnabled = true;
		// Activate the Google Play Games platform
		PlayGamesPlatform.Activate();
		
		// Authenticate is asynchronous, so the button state is updated later in the callback, not
		// here.
		if(!Social.localUser.authenticated)
		{
			Debug.Log("Login Social Platform");
			Social.localUser.Authenticate((bool result) => {
				if(result) {
					HandleOnUserLoggedIn();
				}
				else {		
					HandleOnUserFailedToLogIn();
				}
			});
		}
	}

	private void HandleOnAchievementUnlocked(string achievementId) {
		Debug.Log("Trigger AchievementId " + achievementId + " success");
	}
	
	private void HandleOnScoreSubmitted(string leaderboardId) {
		Debug.Log("Submit score to Leaderboard success: " + leaderboardId);
	}
	
	private void SetLoginText(bool loggedIn) {
		if(loggedIn){
			Debug.Log("Login = True");
			// The scene check keeps the UI call to the main menu only. Sign-in results in other
			// scenes are just logged.
			if (Application.loadedLevelName == "RCMainMenu"){
				GPGUIController.Instance.SetButtonLogin(true);
			}
		} else {
			Debug.Log("Login = False");
			if (Application.loadedLevelName == "RCMainMenu"){
				GPGUIController.Instance.SetButtonLogin(false);
			}
		}
	}

	private void HandleOnUserLoggedIn() {
		Debug.Log("SocialLogin: Successfully authenticated");
		SetLoginText(true);
	}
	
	private void HandleOnUserLoggedOut() {
		Debug.Log("SocialLogin: Logged out");
		SetLoginText(false);
	}
	
	private void HandleOnUserFailedToLogIn() {
		Debug.Log("SocialLogin: Authentication failed");
		SetLoginText(false);
	}

	//------------------ MANUAL TRIGGER --------------------
	//
	//------------------------------------------------------
	public void TriggerAchievement(string achievementId){
		Debug.Log("SocialPlatformController: Triggering achievement = " + achievementId + " , login status " + Social.localUser.authenticated);

		if (Social.localUser.authenticated) {
			Debug.Log ("SocialPlatformController: Achievement " + achievementId);
			
			// Reporting 100 progress marks the achievement as fully unlocked. The callback only
			// logs the result.
			Social.ReportProgress(achievementId, 100.0f, (bool result) => {
				Debug.Log("SocialPlatformController: Achievement reported, status " + result);
			});
		}
	}
	
	public void SubmitScoreLeaderboard(int score){
		Debug.Log("SocialPlatformController: Submit score, login status " + Social.localUser.authenticated);

		if (Social.localUser.authenticated) {
			Debug.Log ("SocialPlatformController: Score " + score);
			
			Social.ReportScore (score, "YOUR_LEADERBOARD_ID", (bool result) => {
				Debug.Log ("SocialPlatformController: Score submitted, status " + result);
			});
		}
	}
	
	//------------------ UI --------------------
	//
	//------------------------------------------
	public void ShowAchievementUI(){
		Debug.Log("ShowAchievementUI");

		// When not signed in, the view opens only after a successful sign-in, inside the callback.
		// If sign-in fails, the view is never shown.
		if(Social.localUser.authenticated) {
			Debug.Log("Show Achievements");
			Social.ShowAchievementsUI();
		} else {
			Debug.Log("Login SocialPlatform");
			Social.localUser.Authenticate((bool result) => {
				if(result) {
					HandleOnUserLoggedIn();
					Debug.Log("Show Achievements");
					Social.ShowAchievementsUI();
				}
				else {		
					HandleOnUserFailedToLogIn();
				}
			});
		}
	}

	public void ShowLeaderboardUI(){
		Debug.Log("ShowLeaderboardUI");

		if (Social.localUser.authenticated) {
			Debug.Log ("Show Leaderboard");
			Social.ShowLeaderboardUI ();
		} else {
			Debug.Log("Login SocialPlatform");
			Social.localUser.Authenticate((bool result) => {
				if(result) {
					HandleOnUserLoggedIn();
					Debug.Log("Show Leaderboard");
					Social.ShowLeaderboardUI();
				}
				else {		
					HandleOnUserFailedToLogIn();
				}
			});
		}
	}

	public void OnLogin() {
		Debug.Log("OnLogin");

		if(!Social.localUser.authenticated)
		{
			Debug.Log("Login Social Platform");
			Social.localUser.Authenticate((bool result) => {
				if(result) {
					HandleOnUserLoggedIn();
				}
				else {		
					HandleOnUserFailedToLogIn();
				}
			});
		}
	}

	/// <summary>
	/// The button state is reset right after SignOut, without waiting for any confirmation.
	/// </summary>
	public void OnLogout() {
		Debug.Log("OnLogout");
		PlayGamesPlatform.Instance.SignOut();
		HandleOnUserLoggedOut();
	}

	public bool CheckLoginStatus(){
		Debug.Log("CheckLoginStatus");
		return Social.localUser.authenticated;
	}
}
