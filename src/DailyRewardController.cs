/*
 * Shows a seven-day daily reward panel backed by GameData: a counter of days visited decides how
 * many day slots can be claimed, claimed flags decide which show a check mark, and claiming a slot
 * grants money or diamonds and saves. Start runs its steps in order one frame apart: hide every
 * slot, show claim buttons for available days, advance the counter if the calendar date changed
 * since the last check, then overlay claimed state. Once all seven days are claimed and the
 * counter is at 7, a new date restarts the cycle at day 1.
 */
using UnityEngine;
using System.Collections;

public class DailyRewardController : MonoBehaviour {

	public int todayDay;
	public int todayMonth;
	public	GameObject[] claimButton;
	public	GameObject[] frameBlack;
	public	GameObject[] checkList;
	public	GameObject[] textClaim;
	GameData gameData;

	void OnEnable(){
		EventsManager.onPhysicalBackPressE += new EventsManager.PhysicalBackHandler(OnPhysicalBackPress);
	}
	void OnDisable(){
		EventsManager.onPhysicalBackPressE -= new EventsManager.PhysicalBackHandler(OnPhysicalBackPress);
		
	}
	/// <summary>
	/// Subscribed only while enabled; closing destroys the whole panel object rather than hiding
	/// it.
	/// </summary>
	public void OnPhysicalBackPress(){
		AudioController.Play("button_back");
		EventsManager.OnPremiumShopClose();
		Destroy(gameObject);
	}
	void Awake(){
		gameData = GameData.Instance;
	}
	/// <summary>
	/// UpdateView has to run after the availability checks, since CheckAvailableBonus turns claim
	/// buttons back on for every available day, claimed or not.
	/// </summary>
	IEnumerator Start () {
		todayDay = System.DateTime.Now.Day;
		todayMonth = System.DateTime.Now.Month;

		InitView();
		yield return new WaitForEndOfFrame();
		CheckAvailableBonus();
		yield return new WaitForEndOfFrame();
		CheckAccumulativeDays();
		yield return new WaitForEndOfFrame();
		UpdateView();
		EventsManager.OnUpdateWealth();
	}

	void InitView(){
		// The panel has seven slots, so each of the four arrays needs at least seven entries.
		for(int i=0;i<7;i++){
			claimButton[i].SetActive(false);
			frameBlack [i].SetActive (true);
			checkList [i].SetActive (false);
		}
	}
	void UpdateView(){
		for(int i=0;i<7;i++){
			if(gameData.isBonusClaimed[i] == true){
				checkList[i].SetActive(true);
				textClaim[i].SetActive(false);
				claimButton[i].SetActive(false);
			}
		}
	}


	void CheckAvailableBonus(){
		int count = gameData.dailyBonusCounter;
		// A counter of n marks the first n days available, e.g. 3 sets indices 0, 1 and 2; values
		// outside 1 to 7 add nothing, and flags already true stay true because none are cleared
		// here.
		switch(count){
		case 1:
			gameData.isBonusAvailable[0] = true;
			break;
		case 2:
			gameData.isBonusAvailable[0] = true;
			gameData.isBonusAvailable[1] = true;
			break;
		case 3:
			gameData.isBonusAvailable[0] = true;
			gameData.isBonusAvailable[1] = true;
			gameData.isBonusAvailable[2] = true;
			break;
		case 4:
			gameData.isBonusAvailable[0] = true;
			gameData.isBonusAvailable[1] = true;
			gameData.isBonusAvailable[2] = true;
			gameData.isBonusAvailable[3] = true;
			break;
		case 5:
			gameData.isBonusAvailable[0] = true;
			gameData.isBonusAvailable[1] = true;
			gameData.isBonusAvailable[2] = true;
			gameData.isBonusAvailable[3] = true;
			gameData.isBonusAvailable[4] = true;
			break;
		case 6:
			gameData.isBonusAvailable[0] = true;
			gameData.isBonusAvailable[1] = true;
			gameData.isBonusAvailable[2] = true;
			gameData.isBonusAvailable[3] = true;
			gameData.isBonusAvailable[4] = true;
			gameData.isBonusAvailable[5] = true;
			break;
		case 7:
			gameData.isBonusAvailable[0] = true;
			gameData.isBonusAvailable[1] = true;
			gameData.isBonusAvailable[2] = true;
			gameData.isBonusAvailable[3] = true;
			gameData.isBonusAvailable[4] = true;
			gameData.isBonusAvailable[5] = true;
			gameData.isBonusAvailable[6] = true;
			break;
		}
		// The buttons follow every stored flag, not only those the switch above just set.
		for(int i=0;i<7;i++){
			if(gameData.isBonusAvailable[i] == true){
				claimButton[i].SetActive(true);
				frameBlack[i].SetActive(false);
			}
			else{
				claimButton[i].SetActive(false);
				frameBlack[i].SetActive(true);
			}
		}
	}

	void CheckAccumulativeDays(){
		// Only day and month are compared, so any change of calendar date counts as a new visit.
		if(gameData.lastCheckedDay != todayDay || gameData.lastCheckedMonth != todayMonth){
			if(gameData.dailyBonusCounter <7){
				gameData.dailyBonusCounter ++;
				gameData.SaveProgress();
				CheckAvailableBonus();
			}
			else if(gameData.dailyBonusCounter >= 7 
			        && gameData.isBonusClaimed[0] == true && gameData.isBonusClaimed[1] == true && gameData.isBonusClaimed[2] == true && gameData.isBonusClaimed[3] == true
			        && gameData.isBonusClaimed[4] == true && gameData.isBonusClaimed[5] == true && gameData.isBonusClaimed[6] == true){
				//reset count to 1
				gameData.dailyBonusCounter = 1;
				// A new cycle clears every claimed and available flag, then reopens day 1 alone.
				for(int i=0;i<7;i++){
					gameData.isBonusClaimed[i] = false;
					gameData.isBonusAvailable[i] = false;
				}
				gameData.isBonusAvailable[0] = true;
				gameData.SaveProgress();
				CheckAvailableBonus();
			}
			// Reached on every new date, including when the counter is 7 with a day still
			// unclaimed, where only the recorded date changes.
			EventsManager.OnAnalyticsDailyReward(gameData.dailyBonusCounter.ToString());
			SetNewCheckDate();
		}
		else{
			//Not today yet
		}
	}

	void SetNewCheckDate(){
		gameData.lastCheckedDay = todayDay;
		gameData.lastCheckedMonth = todayMonth;
		gameData.SaveProgress();
	}

	public void OnBackButtonPress(){
		AudioController.Play("button_back");
		Application.LoadLevel("RCSplashScreen");
	}

	public void OnNextButtonPress(){
		AudioController.Play("button_next");
		Application.LoadLevel("RCMainMenu");
	}


	/// <summary>
	/// bonusNum is the day from 1 to 7 and is stored at index bonusNum - 1; days 3, 5 and 7 give
	/// diamonds, the others money that grows through the week.
	/// </summary>
	public void OnButtonClaim(int bonusNum){
		AudioController.Play("button_select");
		switch(bonusNum){
		case 1:
			gameData.money += 10000;
			break;
		case 2:
			gameData.money += 30000;
			break;
		case 3:
			gameData.diamond += 1;
			EventsManager.OnAnalyticsSourceDiamond("Daily Reward Day 3");
			break;
		case 4:
			gameData.money += 50000;
			break;
		case 5:
			gameData.diamond += 3;
			EventsManager.OnAnalyticsSourceDiamond("Daily Reward Day 5");
			break;
		case 6:
			gameData.money += 100000;
			break;
		case 7:
			gameData.diamond += 5;
			EventsManager.OnAnalyticsSourceDiamond("Daily Reward Day 7");
			break;
		default:
			break;
		}
		gameData.isBonusClaimed[bonusNum -1] = true;
		gameData.SaveProgress();
		EventsManager.OnUpdateWealth();
		UpdateView();
	}




}
