/*
 * Drives the reputation display. A coroutine polls LevelController.Instance.reputation every 0.1 s
 * and scales repBar to reputation/100. It plays a heart clip when the bar grows and swaps the star
 * sprite around a chapter threshold. FixedUpdate drains reputation separately in chapters above 4.
 */
using UnityEngine;
using System.Collections;
using Edelweiss.Coroutine;

public class HealthController : SingletonMonoBehaviour<HealthController> {

	public GameObject repBar;
	public GameObject repBarCover;
	public GameObject repChangeAnim;
	public GameObject starBar;
	public GameObject goalText;

	bool checkIsRunning = false;
	float currentRep;
	float lastUpdate;
	float depletionRate = 0.1f;

	// Use this for initialization
	void Start () {
		// Chapter 0 starts the comparison at 1.0 and others at 0.5. A first bar scale above that
		// plays the heart animation.
		if(LevelData.Instance.chapter == 0){
			currentRep = 1.0f;
		}
		else{
			currentRep = 0.5f;
		}
		this.StartSafeCoroutine(CheckRep());
		goalText.GetComponent<tk2dTextMesh>().text = LevelData.Instance.levelProfitRequirement[LevelData.Instance.levelIndex].ToString();
		goalText.GetComponent<tk2dTextMesh>().Commit();
		lastUpdate = Time.time;
	}

	void FixedUpdate() {
		// Takes depletionRate × level just over once per second. For example, level 3 loses 0.3
		// per drain.
		if((Time.time - lastUpdate) > 1 && LevelData.Instance.chapter > 4 && LevelController.Instance.gameIsStarted){
			LevelController.Instance.reputation -= depletionRate * LevelData.Instance.level;
			lastUpdate = Time.time;
		}
	}
	
	void OnDisable(){
		checkIsRunning = false;
	}
	
	IEnumerator CheckRep(){
		checkIsRunning = true;
		while(checkIsRunning){
			// At zero or below, the bar still updates once more before the loop ends.
			if(LevelController.Instance.reputation <= 0.0f){
				checkIsRunning = false;
			}
			repBar.transform.localScale = new Vector3(LevelController.Instance.reputation/100.0f, 1, 1);
			if(repBar.transform.localScale.x > currentRep){
				repChangeAnim.SetActive(true);
				repChangeAnim.GetComponent<tk2dAnimatedSprite>().Play("heart_up");
				repChangeAnim.GetComponent<tk2dAnimatedSprite>().animationCompleteDelegate = DoneCompleteDelegate;
			}
			currentRep = repBar.transform.localScale.x;
			// For example, a singleBarLength of 20 earns the star above 80.
			if(LevelController.Instance.reputation > 100.0f - LevelData.Instance.singleBarLength[LevelData.Instance.chapter]){
				LevelController.Instance.repStarAcquired = true;
				starBar.GetComponent<tk2dSprite>().spriteId = starBar.GetComponent<tk2dSprite>().GetSpriteIdByName("star-bar");
			}
			else{
				LevelController.Instance.repStarAcquired = false;
				starBar.GetComponent<tk2dSprite>().spriteId = starBar.GetComponent<tk2dSprite>().GetSpriteIdByName("star-bar2");
			}
			yield return new WaitForSeconds(0.1f);
		}
	}
	
	void DoneCompleteDelegate(tk2dAnimatedSprite sprite, int clipId) {
		repChangeAnim.SetActive(false);
	}
}
