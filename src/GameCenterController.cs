/*
 * Forwards achievement and leaderboard presses to SocialPlatformController, which signs in first
 * if needed before showing either view.
 */
using UnityEngine;

public class GameCenterController : MonoBehaviour {
	
	void OnButtonAchievement(){
		Debug.Log("OnButtonAchievement");
		SocialPlatformController.Instance.ShowAchievementUI();
	}
	
	void OnButtonLeaderboard(){
		Debug.Log("OnButtonLeaderboard");
		SocialPlatformController.Instance.ShowLeaderboardUI();
	}
}
