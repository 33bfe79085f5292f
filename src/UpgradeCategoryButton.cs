/*
 * Draws the upgrade container for one item slot, chosen by ItemType and ItemIndex, at the highest
 * level bought in the current chapter, and opens the upgrade window when pressed. Start sets the
 * container and, for ingredients, the rack sprite. A RefreshContainer message naming this type and
 * index redraws the container. Types 0 and 1 hide the object when the chapter's ingredient list
 * holds -1 for the slot.
 */
using UnityEngine;
using com.ootii.Messages;

public class UpgradeCategoryButton : MonoBehaviour
{
	public int ItemIndex;
	public int ItemType;
	public tk2dSprite ContainerSprite;
	int currentChapter;
	string spriteName;
	public tk2dSprite IngredientsSprite;
	int ingredientID;
	int[] objectData;

	void OnDestroy() 
	{
		MessageDispatcher.RemoveListener ("RefreshContainer", RefreshContainer, true);
	}

	void Awake() 
	{
		MessageDispatcher.AddListener ("RefreshContainer", RefreshContainer, true);
		if (ContainerSprite == null)
		{
			ContainerSprite = GetComponent<tk2dSprite>();
		}						
		
	}
	
	// Use this for initialization
	void Start () 
	{			
		currentChapter = LevelData.Instance.chapter;
		
		CheckContainerLevel();
		SetIngredientSprite();
	}

	void SetIngredientSprite()
	{
		// Set the ingredients sprite that we can have if its of type ingredients
		if (ItemType != 0)
			return;

		// A -1 entry means the slot has no ingredient, so the sprite is left alone.
		if (RecipeController.Instance.ingredientList [LevelData.Instance.chapter][ItemIndex] == -1)
			return;

		ingredientID = RecipeController.Instance.ingredientList [LevelData.Instance.chapter][ItemIndex];

		string sp = RecipeController.Instance.ingredientArray [ingredientID].ToLower();
		if(sp == "kobe")
			sp += "_beef";
		// Slot 0 with ingredient "Kobe" gives "rack_1_kobe_beef", and then "10" is appended for
		// the lookup.
		spriteName = "rack_" + (ItemIndex+1) + "_" + sp;

		spriteName = spriteName.ToLower();
			IngredientsSprite.spriteId = IngredientsSprite.GetSpriteIdByName(spriteName + "10");
	}

	void RefreshContainer(IMessage objValue)
	{
		objectData = (int[]) objValue.Data;
		if (objectData[0] == ItemType && objectData[1] == ItemIndex)
		{
			CheckContainerLevel(); 
		}
	}
	
	void CheckContainerLevel() 
	{
		if (ItemType == 0 || ItemType == 1)
		{
			if (RecipeController.Instance.ingredientList [currentChapter][ItemIndex] == -1)
			{
				if (gameObject.activeSelf)
				{
					gameObject.SetActive(false);
				}

				return;
			}
		}


		// Levels are scanned from 3 down to 0, so the first bought level found is the highest.
		for (int i = 3; i >= 0; i--)
		{					   
			if (ItemType == 0)
			{
				if (GameData.Instance.purchasedIngredients[currentChapter][ItemIndex,i])
				{
					ContainerSprite.GetComponent<MeshRenderer>().enabled = true;
					ContainerSprite.SetSprite(currentChapter+"_"+ItemType+"_"+ItemIndex+"_"+i);
					break; 
				}
				else
				{
					// The container stays hidden unless some level turns out to be bought.
					ContainerSprite.GetComponent<MeshRenderer>().enabled = false;
				}
			}
			else if (ItemType == 1)
			{
				if (GameData.Instance.purchasedDrinks[currentChapter][ItemIndex,i])
				{
					// Drink sprite names leave out the chapter and type.
					ContainerSprite.SetSprite(ItemIndex+"_"+i);
					break; 
				}
			}
			else if (ItemType == 2) 
			{
				if (GameData.Instance.purchasedItems[currentChapter][ItemIndex,i])
				{
					ContainerSprite.SetSprite(currentChapter+"_"+ItemType+"_"+ItemIndex+"_"+(i+1));  
					break; 
				}
				else
				{
					// Bought levels use suffixes 1 to 4, so this level-0 sprite stays when no
					// level is bought.
					ContainerSprite.SetSprite(currentChapter+"_"+ItemType+"_"+ItemIndex+"_0");   
				}
			}
		}
	}

	public void IngredientsButtonPressed()
	{
        if(!UpgradeInspector.Instance.isWindowOpened)
        {
		    MessageDispatcher.SendMessage(gameObject,"UpdateWindowState","OPEN",0.0f);
		    MessageDispatcher.SendMessage(gameObject,"TryUpdateItemList",new int[]{ItemIndex,ItemType},0.0f);
        }
	}
}
