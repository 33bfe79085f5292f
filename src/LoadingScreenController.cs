/*
 * Loads the scene named in LevelData in the background while showing a random hint and a bar
 * scaled by load progress. Once progress reaches 0.8, the bar fills and activation is allowed
 * after half a second.
 */
using UnityEngine;
using System.Collections;

public class LoadingScreenController : MonoBehaviour {
	
	public GameObject LoadingBar;
	public GameObject HintText;
	
	private float progress = 0;
	private AsyncOperation async;
	private int hintNumber;
	private Vector3 newScale;
	
	// Initialization
	IEnumerator Start(){
		if (LevelData.Instance.TargetScene == "RCSlotMachine") {
			// Integer Range excludes its max, so this scene gets hint 22 or 23 and any other scene
			// gets a hint from 1 to 23.
			hintNumber = Random.Range(22,24);
		}
		else {
			hintNumber = Random.Range(1,24);
		}
		HintText.GetComponent<tk2dTextMesh>().text = Localization.Get("hint" + hintNumber).Replace("\\n", "\n");
		Application.backgroundLoadingPriority = ThreadPriority.High;
		async = Application.LoadLevelAsync(LevelData.Instance.TargetScene);
		async.allowSceneActivation = false;
		yield return async;
	}
	
	// ASYNC LOADING
	void Update() {
		progress = async.progress;	
	}
	
	// Tween the progress bar
	void LateUpdate(){
		if (async.progress >= 0.8f) {
			progress = 1;
			StartCoroutine(ChangeSceneImmediately());
		}
		newScale = new Vector3(progress,1f,1f);
		LoadingBar.transform.localScale = newScale;
	}
	
	// Accelerate the loading process
	bool changeScene;
	IEnumerator ChangeSceneImmediately(){
		// LateUpdate starts this coroutine every frame past the threshold, and the flag lets only
		// the first run wait and activate the scene.
		if (!changeScene) {
			changeScene = true;
			yield return new WaitForSeconds(0.5f);
			async.allowSceneActivation = true;
		}
	}
}
