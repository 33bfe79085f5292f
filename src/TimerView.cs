/*
 * Shows LevelController's remaining seconds as m:ss, refreshing every 0.5 s. It starts in Start
 * and stops once the time reaches zero or the component is disabled.
 */
using UnityEngine;
using System.Collections;
using Edelweiss.Coroutine;

public class TimerView : MonoBehaviour 
{
	private const int SECONDSINAMINUTE = 60;
	private bool timerIsRunning;
	private string minuteString;
	private string secondString;
	private tk2dTextMesh timeText;

	void Start () 
	{
		timeText = GetComponent<tk2dTextMesh>();

		//initialize text
		
		timeText.text = "2:00";

		timeText.Commit();
		
		this.StartSafeCoroutine(StartTimer());
	}
	
	void OnDisable()
	{
		// Start runs only once, so after a disable the timer stays stopped when the object is
		// enabled again.
		timerIsRunning = false;
	}
	
	IEnumerator StartTimer()
	{
		timerIsRunning = true;
		

		while(timerIsRunning)
		{
		
			// The flag is cleared before formatting, so the final zero time is still drawn once
			// before the loop exits.
			if (LevelController.Instance.gameTimeInSecond <= 0)
			{
				timerIsRunning = false;
			}
			
			
			minuteString = (LevelController.Instance.gameTimeInSecond/SECONDSINAMINUTE).ToString();
			
			// Seconds below 10 are padded, e.g. 125 s shows as "2:05".
			if (LevelController.Instance.gameTimeInSecond%SECONDSINAMINUTE < 10)
				secondString = "0" + (LevelController.Instance.gameTimeInSecond%SECONDSINAMINUTE).ToString();
			
			else
				secondString = (LevelController.Instance.gameTimeInSecond%SECONDSINAMINUTE).ToString();
			
			timeText.text = minuteString + ":" + secondString;

			timeText.Commit();
			
			yield return new WaitForSeconds(.5f);
		}
	}
}
