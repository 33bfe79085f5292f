/*
 * Sets up one recipe button and shows its details on click. Start decides from the index and the
 * unlocked chapters whether the recipe is locked and darkens locked thumbnails. It picks a bowl
 * size from index mod 3 and loads the thumbnail sprite; the button at index 1 also fills the
 * shared detail view at start. OnClick moves the shared selector onto this button and redraws the
 * shared bowl, ramen and overlay. They are drawn black with a "Locked" description when locked,
 * otherwise white with the localized name and description.
 */
using UnityEngine;
using DG.Tweening;

public class RamenRecipeButton : MonoBehaviour {

	public int index;
	public GameObject thumbnail;
	public GameObject selector;
	public GameObject bowl;
	public GameObject ramen;
	public GameObject overlay;
	public GameObject textName;
	public GameObject textDescription;
	private string bowlSize = "";
	bool isLocked = true;
	
	void Start () {

		// Indexes 0–3 are always unlocked. Chapters 1–5 unlock indexes below 7, 13, 18, 24 and 27
		// in turn, and chapter 6 unlocks every index. For example, index 15 unlocks once chapter
		// 3, 4, 5 or 6 is flagged, but chapter 2 alone is not enough. unlockedChapters needs at
		// least seven entries.
		if(index < 4 || (GameData.Instance.unlockedChapters[1] && index < 7) || (GameData.Instance.unlockedChapters[2] && index < 13) || (GameData.Instance.unlockedChapters[3] && index < 18) || (GameData.Instance.unlockedChapters[4] && index < 24) || (GameData.Instance.unlockedChapters[5] && index < 27) || GameData.Instance.unlockedChapters[6]){
			isLocked = false;
		}

		if (isLocked) {
			thumbnail.GetComponent<tk2dSprite>().color = Color.black;
		}

		// Sizes repeat in groups of three: index 4 gives 1, which is small, and index 5 gives 2,
		// which is medium.
		int getBowl = index%3;
		switch(getBowl)
		{
			case 0: bowlSize = "large";break;
			case 1: bowlSize = "small";break;
			case 2: bowlSize = "medium";break;
		}
		
		// Builds names like "ramen_<recipe>_large"; recipeNameArray must have an entry for this
		// index.
		string getCharThumbnail = "ramen_"+RecipeController.Instance.recipeNameArray[index]+"_"+bowlSize;
		tk2dSprite ts = thumbnail.GetComponent<tk2dSprite>();
		ts.spriteId = ts.GetSpriteIdByName(getCharThumbnail);
		
		// Index 1 is below 4 and so always unlocked; it fills the detail view in its unlocked
		// style so the screen opens with a recipe shown.
		if(index == 1)
		{
			bowl.GetComponent<tk2dSprite>().color = Color.white;
			ramen.GetComponent<tk2dSprite>().color = Color.white;
			overlay.GetComponent<tk2dSprite>().color = Color.white;
			textName.SetActive(true);
			
			tk2dSprite ws = bowl.GetComponent<tk2dSprite>();
			ws.spriteId = ws.GetSpriteIdByName("bowl_"+bowlSize);
			ws = overlay.GetComponent<tk2dSprite>();
			ws.spriteId = ws.GetSpriteIdByName("bowl_"+bowlSize+"_overlay");

			// The recipe name doubles as the animation clip name on the shared ramen sprite.
			ramen.GetComponent<tk2dAnimatedSprite>().Play(RecipeController.Instance.recipeNameArray[index]);

			textName.GetComponent<tk2dTextMesh>().text = Localization.Get("ramen"+index+"Name").Replace("\\n","\n");
			textName.GetComponent<tk2dTextMesh>().Commit();
			textDescription.GetComponent<tk2dTextMesh>().text = Localization.Get("ramen"+index+"Desc").Replace("\\n","\n");
			textDescription.GetComponent<tk2dTextMesh>().Commit();
		}
	}

	void OnClick () {
		AudioController.Play("button_select");

		// The locked view still plays this recipe's bowl and ramen but tints them black and hides
		// the name. Only the description changes, to the "Locked" text.
		if (isLocked) {
			bowl.GetComponent<tk2dSprite>().color = Color.black;
			ramen.GetComponent<tk2dSprite>().color = Color.black;
			overlay.GetComponent<tk2dSprite>().color = Color.black;
			textName.SetActive(false);
			
			tk2dSprite ws = bowl.GetComponent<tk2dSprite>();
			ws.spriteId = ws.GetSpriteIdByName("bowl_"+bowlSize);
			ws = overlay.GetComponent<tk2dSprite>();
			ws.spriteId = ws.GetSpriteIdByName("bowl_"+bowlSize+"_overlay");

			ramen.GetComponent<tk2dAnimatedSprite>().Play(RecipeController.Instance.recipeNameArray[index]);

			// Keeps the selector's z and tweens it to this button's x and y over 0.25 seconds.
			selector.transform.DOMove(new Vector3(transform.position.x,transform.position.y,selector.transform.position.z),0.25f);
			textDescription.GetComponent<tk2dTextMesh>().text = Localization.Get("Locked").Replace("\\n","\n");
			textDescription.GetComponent<tk2dTextMesh>().Commit();
		} else {
			bowl.GetComponent<tk2dSprite>().color = Color.white;
			ramen.GetComponent<tk2dSprite>().color = Color.white;
			overlay.GetComponent<tk2dSprite>().color = Color.white;
			textName.SetActive(true);
			
			tk2dSprite ws = bowl.GetComponent<tk2dSprite>();
			ws.spriteId = ws.GetSpriteIdByName("bowl_"+bowlSize);
			ws = overlay.GetComponent<tk2dSprite>();
			ws.spriteId = ws.GetSpriteIdByName("bowl_"+bowlSize+"_overlay");

			ramen.GetComponent<tk2dAnimatedSprite>().Play(RecipeController.Instance.recipeNameArray[index]);

			selector.transform.DOMove(new Vector3(transform.position.x,transform.position.y,selector.transform.position.z),0.25f);
			// Localization keys are built from the index, such as "ramen5Name" and "ramen5Desc".
			textName.GetComponent<tk2dTextMesh>().text = Localization.Get("ramen"+index+"Name").Replace("\\n","\n");
			textName.GetComponent<tk2dTextMesh>().Commit();
			textDescription.GetComponent<tk2dTextMesh>().text = Localization.Get("ramen"+index+"Desc").Replace("\\n","\n");
			textDescription.GetComponent<tk2dTextMesh>().Commit();
		}
	}
}
