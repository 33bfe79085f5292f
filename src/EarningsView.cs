using UnityEngine;
using System.Collections;
using Edelweiss.Coroutine;

public class EarningsView : MonoBehaviour {

	private const int SECONDSINAMINUTE = 60;
	private bool timerIsRunning = false;
	tk2dTextMesh timeText;

	// Use this for initialization
	void Start () {
		timeText = GetComponent<tk2dTextMesh>();
		timeText.text = "0";
		timeText.Commit();
		this.StartSafeCoroutine(StartEarningCheck());
	}
	
	void OnDisable(){
		timerIsRunning = false;
	}

	/// <summary>
	/// Refreshes the earnings text every 0.5 s. It does one last refresh after the level closes and
	/// then stops.
	/// </summary>
	IEnumerator StartEarningCheck(){
		timerIsRunning = true;
		while(timerIsRunning){
			if(LevelController.Instance.isClosed){
				timerIsRunning = false;
			}
			timeText.text = LevelController.Instance.moneyEarned.ToString();
			timeText.Commit();
			yield return new WaitForSeconds(0.5f);
		}
	}
}
