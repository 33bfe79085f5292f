using UnityEngine; 
using System.Collections;
using com.ootii.Messages;

public class UpgradeCelebrityItemButton : MonoBehaviour {
	
	public GameObject itemBG;						// item bg that will handle the selected states
	tk2dSprite itemBGSprite;
	public GameObject itemIcon;						// image of the item
	tk2dSprite itemIconSprite;
	public int itemId;								// items index
	int thisItemCategory;
	int thisItemType;
	public bool isLocked;							// item locked or not?
	public bool isSelected;							// item builded or not?
	public bool isPurchased;
	UpgradeItemDetails item;
	int[] objectData;
	int currentChapter;
	
	/// <summary>
	/// Tied to enable state, so hidden item buttons ignore purchase and list messages.
	/// </summary>
	void OnEnable()
	{
		MessageDispatcher.AddListener ("PurchaseItemGold", TryPurchaseItemGold, true);
		MessageDispatcher.AddListener ("PurchaseItemDiamond", TryPurchaseItemDiamond, true);
		MessageDispatcher.AddListener ("TryUpdateItemList", UpdateItemList, true);

    }
	
	void OnDisable()
	{
		MessageDispatcher.RemoveListener ("PurchaseItemGold", TryPurchaseItemGold, true);
		MessageDispatcher.RemoveListener ("PurchaseItemDiamond", TryPurchaseItemDiamond, true);
		MessageDispatcher.RemoveListener ("TryUpdateItemList", UpdateItemList, true);
	}


	void Awake () 
	{
		// get the components
		itemBGSprite = itemBG.GetComponent<tk2dSprite>();
		itemIconSprite = itemIcon.GetComponentInParent<tk2dSprite>();
	}

	void Start () 
	{
		currentChapter = LevelData.Instance.chapter;
	}
		
	void UpdateItemList(IMessage Itemvalue)
	{
		objectData = (int[]) Itemvalue.Data;
		// The sender's payload is {ItemIndex, ItemType}, so the category is the button's
		// ItemIndex.
		thisItemCategory =  objectData[0];
		thisItemType =  objectData[1];
		// Selected again by CheckItemSelected only while the new item is an unbought celebrity.
		isSelected = false;

		// gets the item info
		item = UpgradeItemData.Instance.GetItemByCategoryAndId(currentChapter, thisItemCategory, thisItemType, itemId);

		// set the button icon image
		StartCoroutine(SetItemIcon(thisItemType));

		// set the item as bought, locked or selected				
		StartCoroutine(CheckItemSelected(thisItemType));	
	}

	IEnumerator SetItemIcon(int type)
	{
		// Both coroutines read the item field after the wait, so they use the item from the
		// latest TryUpdateItemList.
		yield return new WaitForEndOfFrame();
		// Only itemType 99 is handled; other types leave the icon and flags unchanged.
		switch(item.itemType)
		{
			// if the item is a celebrity
			case 99:
				itemIconSprite.SetSprite(currentChapter+"_"+thisItemType+"_"+thisItemCategory+"_0");
				
				if (GameData.Instance.PurchasedArtists[currentChapter])
				{
					isPurchased = true;
					itemIconSprite.color = Color.white;	//change to the original color
					isLocked = false;
				}
				else
				{
					itemIconSprite.color = Color.black;	//show as a silhouette
					isPurchased = false;					
					isLocked = false;					
				}
			break;
		}
	}

	IEnumerator CheckItemSelected(int type)
	{
		yield return new WaitForEndOfFrame();
		switch(item.itemType)
		{
			// if the item is a celebrity
			case 99:
			
			// The second wait makes this run after SetItemIcon has set isPurchased and isLocked.
			yield return new WaitForEndOfFrame();	
			if (!GameData.Instance.PurchasedArtists[currentChapter] && !isLocked && !isPurchased)
			{
				// Only an unbought celebrity becomes selected, which the purchase handlers
				// require.
				isSelected = true;  
				UpgradeInspector.Instance.UpdateItemPrice(item.itemCategory, item.itemType, itemId);
			}
			else
			if (isPurchased)
			{
				isSelected = false;  
				UpgradeInspector.Instance.UpdateItemPrice(item.itemCategory, item.itemType, itemId);
				// This needs an UpgradeInspector on the root object; a bought celebrity shows no
				// price.
				transform.root.GetComponent<UpgradeInspector>().PriceTextDiamondCelebrity.transform.parent.gameObject.SetActive(false);
				transform.root.GetComponent<UpgradeInspector>().PriceTextGoldCelebrity.transform.parent.gameObject.SetActive(false);
				
			}
			break;
		}
	}

	// Purchase functionality
	void TryPurchaseItemGold(IMessage messageValue)
	{
		// Every enabled item receives this message; only the selected, unlocked one buys.
		if (isSelected && !isLocked)
		{
			UpgradeInspector.Instance.PurchaseItemWithGold(item);
		}
	}

	void TryPurchaseItemDiamond(IMessage messageValue)
	{
		if (isSelected && !isLocked)
		{
			UpgradeInspector.Instance.PurchaseItemWithDiamond(item);
		}
	}
}
