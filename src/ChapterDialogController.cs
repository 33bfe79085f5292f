/*
 * Shows a chapter unlock dialog. Start picks the chapter's building and postcard sprites, and it
 * shows the buy button only when the player's stars reach that chapter's threshold. Buying slides
 * the box away; when the slide finishes, the purchase is recorded and saved, the level-select
 * dialog is spawned and this one is destroyed. Closing raises the level-dialog close event
 * instead.
 */
using UnityEngine;
using DG.Tweening;

public class ChapterDialogController : MonoBehaviour {
	
	public GameObject box;
	public GameObject postcard;
	public GameObject closeButton;
	public GameObject selectedHouse;
	public GameObject buyButton;
	public GameObject unlockText;
	public GameObject requiredStarObj;
	public GameObject requiredStarText;

	public int chapterNum;
	
	private GameObject levelSelectPrefab;
	private GameObject levelSelectObj;
	private tk2dSprite houseSprite;
	private tk2dSprite postcardSprite;
	private int[] requiredStar;
	
	private void OnPurchaseResto() {
		AudioController.Play("button_next");
		EventsManager.OnUnlockChapter(chapterNum);
		postcard.SetActive(false);
		closeButton.SetActive(false);
		// ActivateLevelSelection runs only after the half-second slide finishes, so this dialog
		// stays alive until then.
		box.transform.DOLocalMoveX(-225.0f, .5f).SetEase(Ease.InOutExpo).OnComplete(ActivateLevelSelection);
	}
	
	private void ActivateLevelSelection() {
		// The saved chapter only moves forward; buying an earlier chapter leaves it unchanged.
		if(chapterNum > GameData.Instance.chapter) {
			GameData.Instance.chapter = chapterNum;
		}
		GameData.Instance.purchasedResto[chapterNum] = true;
		GameData.Instance.unlockedChapters[chapterNum] = true;
		GameData.Instance.SaveProgress();
		levelSelectPrefab = Resources.Load("WorldMap/LevelDialogNew") as GameObject;
		Vector3 spawnPosn = new Vector3(0, 25.0f, 100.0f); 
		levelSelectObj = Instantiate(levelSelectPrefab, spawnPosn, gameObject.transform.rotation) as GameObject;
		Destroy(gameObject);
	}
	
	private void Start () {
		// Star thresholds are indexed by the LevelData chapter, which must be 0 to 4. For example,
		// chapter 2 needs 75 stars, so a player with 74 sees the required-star text instead of the
		// buy button.
		requiredStar = new int[5] {0, 31, 75, 132, 201};
		Debug.Log(requiredStar[LevelData.Instance.chapter]);
		
		if(GameData.Instance.star < requiredStar[LevelData.Instance.chapter]) {
			buyButton.SetActive(false);
			requiredStarText.GetComponent<tk2dTextMesh>().text = Localization.Get("RequiredStar").Replace("(stars)", requiredStar[LevelData.Instance.chapter].ToString());
			requiredStarText.GetComponent<tk2dTextMesh>().Commit();
		}
		else {
			buyButton.SetActive(true);
			requiredStarObj.SetActive(false);
		}
		closeButton.GetComponent<tk2dButton>().viewCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
		buyButton.GetComponent<tk2dButton>().viewCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
		// chapterNum is overwritten from LevelData, so the purchase and the sprite choice use the
		// same chapter as the threshold check above.
		chapterNum = LevelData.Instance.chapter;
		string spriteName = string.Empty;
		
		switch(chapterNum) {
		case 0:
			//Hakodate
			spriteName = "hakodate";
			break;
		case 1:
			//Kitakata
			spriteName = "kitakata";
			break;
		case 2:
			//Fukuoka
			spriteName = "fukuoka";
			break;
		case 3:
			//Sapporo
			spriteName = "sapporo";
			break;
		case 4:
			//Tokyo
			spriteName = "tokyo";
			break;
		}
		selectedHouse.GetComponent<tk2dSprite>().spriteId = selectedHouse.GetComponent<tk2dSprite>().GetSpriteIdByName("building_" + spriteName);
		// The postcard id is looked up through the house sprite, so both sprite names must exist
		// in that sprite's collection.
		postcard.GetComponent<tk2dSprite>().spriteId = selectedHouse.GetComponent<tk2dSprite>().GetSpriteIdByName("postcard_" + spriteName);
		unlockText.GetComponent<tk2dTextMesh>().text = Localization.Get("Unlock");
	}

	private void OnCloseDialog() {
		AudioController.Play("button_back");
		EventsManager.OnLevelDialogClose();
		Destroy(gameObject);
	}
}
