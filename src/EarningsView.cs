/*
 * Shows LevelController.Instance.moneyEarned, starting at "0", refreshing every half second.
 */
using UnityEngine;
using System.Collections;
using Edelweiss.Coroutine;

public class EarningsView : MonoBehaviour {

	private const int SECONDSINAMINUTE = 60;
	private bool timerIsRunning = false;
	tk2dTextMesh earningsText;

	// Use this for initialization
	void Start () {
		earningsText = GetComponent<tk2dTextMesh>();
		earningsText.text = "0";
		earningsText.Commit();
		this.StartSafeCoroutine(StartEarningCheck());
	}
	
	void OnDisable(){
		timerIsRunning = false;
	}

	/// <summary>
	/// When the level closes, the flag drops but the text still updates once more before the loop
	/// exits. OnDisable ends the loop after the current wait.
	/// </summary>
	IEnumerator StartEarningCheck(){
		timerIsRunning = true;
		while(timerIsRunning){
			if(LevelController.Instance.isClosed){
				timerIsRunning = false;
			}
			earningsText.text = LevelController.Instance.moneyEarned.ToString();
			earningsText.Commit();
			yield return new WaitForSeconds(0.5f);
		}
	}
}
