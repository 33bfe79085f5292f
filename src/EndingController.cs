/*
 * Runs the ending scene: it fills in the localized ending text and picks the main character sprite
 * by stored gender. Any value other than "boy" gets the second sprite.
 */
using UnityEngine;
using Edelweiss.Coroutine;
using SecureMe;

public class EndingController : MonoBehaviour{

#region Instance fields
public GameObject mainChar;
public GameObject endingText;
	private bool canSkipEnding = false;
#endregion

	void Start(){
		endingText.GetComponent<tk2dTextMesh>().text = Localization.Get("EndingText");
		endingText.GetComponent<tk2dTextMesh>().Commit();
		if(GameData.Instance.charGender == "boy"){
			mainChar.GetComponent<tk2dSprite>().spriteId = mainChar.GetComponent<tk2dSprite>().GetSpriteIdByName("ending-main-1");
		}else{
			mainChar.GetComponent<tk2dSprite>().spriteId = mainChar.GetComponent<tk2dSprite>().GetSpriteIdByName("ending-main-2");
		}
	}
	
	void FixedUpdate(){
		// The skip is unlocked five seconds after the scene loads. Before that, OnImageTap does
		// nothing.
		if(Time.timeSinceLevelLoad>5.0){
			canSkipEnding = true;
			endingText.SetActive(true);
		}
	}
	
	void OnImageTap() {
		if(canSkipEnding){
			Application.LoadLevel("RCWorldMap");
		}
	}
}
