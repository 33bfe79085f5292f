/*
 * Drives one shop slot. On a TryUpdateItemList broadcast it takes the category and type from the
 * message and looks up its item for the current chapter. At the end of the frame it then draws its
 * locked, unlocked or purchased look and decides whether to become the selected slot. Selecting a
 * slot loads the inspector's detail window and moves the selector. Only a selected, unlocked slot
 * whose item is the inspector's selectedItem passes purchase broadcasts to the inspector.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using com.ootii.Messages;

public class UpgradeItemButton : MonoBehaviour
{
	public GameObject itemBG;
	tk2dSprite itemBGSprite;

	public GameObject itemIcon;
	tk2dSprite itemIconSprite;

	public int itemId;
	int thisItemCategory;
	int thisItemType;

	public bool isLocked = false;
	public bool isSelected = false;
	public bool isPurchased = false;

	private UpgradeItemDetails item;
	private UpgradeItemData upgradeItemDataObject;
	private UpgradeInspector upgradeInspectorObject;
	private GameData gameDataObject;
	private int[] objectData;

	int currentChapter;
	
	void OnEnable() {
		MessageDispatcher.AddListener("PurchaseItemGold", TryPurchaseItemGold, true);
		MessageDispatcher.AddListener("PurchaseItemDiamond", TryPurchaseItemDiamond, true);
		MessageDispatcher.AddListener("TryUpdateItemList", UpdateItemList, true);
	}
	
	void OnDisable() {
		MessageDispatcher.RemoveListener("PurchaseItemGold", TryPurchaseItemGold, true);
		MessageDispatcher.RemoveListener("PurchaseItemDiamond", TryPurchaseItemDiamond, true);
		MessageDispatcher.RemoveListener("TryUpdateItemList", UpdateItemList, true);
	}

	void Awake() {
		itemBGSprite = itemBG.GetComponent<tk2dSprite>();
		// GetComponentInParent checks itemIcon itself first, then its parents.
		itemIconSprite = itemIcon.GetComponentInParent<tk2dSprite>();
	}

	/// <summary>
	/// Singletons and the chapter are cached here, so broadcasts arriving before Start would find
	/// them unset.
	/// </summary>
	void Start() {
		currentChapter = LevelData.Instance.chapter;
		upgradeItemDataObject = UpgradeItemData.Instance;
		upgradeInspectorObject = UpgradeInspector.Instance;
		gameDataObject = GameData.Instance;
	}

	void UpdateItemList(IMessage Itemvalue) {
		objectData = (int[])Itemvalue.Data;

		// Index 0 is category and index 1 is type, matching the array UpgradeInspector sends.
		this.thisItemCategory = objectData[0];
		this.thisItemType = objectData[1];

		item = upgradeItemDataObject.GetItemByCategoryAndId(currentChapter,thisItemCategory, thisItemType, itemId);

		// Both coroutines wait for the end of the frame, so they run after item is set.
		// Both need a non-null lookup result.
		StartCoroutine(SetItemIcon(thisItemCategory));

		StartCoroutine(CheckItemSelected(thisItemType, itemId));
	}

	private void UpdateIcon (List<bool[,]> unlockData, List<bool[,]> purchaseData, int Prefix) {
		// Each chapter has a grid indexed [category, itemID]. Unlocked icons are named
		// prefix_type_category_id, for example chapter 2, type 0, category 1, id 3 gives
		// "2_0_1_3". They are tinted black until purchased.
		if(unlockData[currentChapter][item.itemCategory, item.itemID]) {
			itemBGSprite.SetSprite("shop_box_item");
			itemIcon.SetActive(true);
			itemIconSprite.SetSprite(Prefix+"_"+thisItemType+"_"+thisItemCategory+ "_" + itemId);
			itemIconSprite.color = Color.black;

			isLocked = false;
		} else {
			itemBGSprite.SetSprite("shop_box_locked");
			itemIcon.SetActive(false);

			isLocked = true;
		}

		// Runs even for locked slots, and the white tint overrides the black one.
		if(purchaseData[currentChapter][item.itemCategory, item.itemID]) {
			isPurchased = true;
			itemIconSprite.color = Color.white;
		} else {
			isPurchased = false;
		}
	}
	
	IEnumerator SetItemIcon (int type) {
		yield return new WaitForEndOfFrame();

		// Drinks pass prefix 0, so their icon names do not depend on the chapter. Types other than
		// 0 to 2 leave the slot unchanged.
		switch(item.itemType) {
			case 0:
			UpdateIcon(gameDataObject.unlockedIngredients, gameDataObject.purchasedIngredients, currentChapter);
			break;
			case 1:
			UpdateIcon(gameDataObject.unlockedDrinks, gameDataObject.purchasedDrinks, 0);
			break;
			case 2:
			UpdateIcon(gameDataObject.unlockedItems, gameDataObject.purchasedItems, currentChapter);
			break;
		}
	}

	private void DoCheckItem (List<bool[,]> purchaseData, int Prefix) {
		// The first unlocked, unpurchased slot selects itself. If several qualify, each sends a
		// selection, and the last to run decides what the window shows and which one buys.
		if(!purchaseData[currentChapter][item.itemCategory, item.itemID] && !isLocked && !isPurchased) {
			isSelected = true;
			MessageDispatcher.SendMessage(this.gameObject,"UpdateSelectorPosition",itemIconSprite.transform,0f);
			upgradeInspectorObject.SetTargetItem(Prefix+"_"+thisItemType+"_"+item.itemCategory+ "_" + itemId);
			upgradeInspectorObject.UpdateItemPrice(item.itemCategory, item.itemType, itemId);
		} else if(isPurchased) {
			isSelected = false;
			// A purchased slot with itemId 3 still loads the detail window and the selector but
			// hides the normal buy buttons. Because isSelected stays false, it ignores purchase
			// broadcasts.
			if(itemId==3)
			{
				upgradeInspectorObject.UpdateItemPrice(item.itemCategory, item.itemType, itemId);
				upgradeInspectorObject.SetTargetItem(Prefix+"_"+thisItemType+"_"+item.itemCategory+ "_" + itemId);
				MessageDispatcher.SendMessage(this.gameObject,"UpdateSelectorPosition",itemIconSprite.transform,0f);
				upgradeInspectorObject.DiamondPurchaseButton.SetActive(false);
				upgradeInspectorObject.GoldPurchaseButton.SetActive(false);

			}
		}
	}

	IEnumerator CheckItemSelected (int type, int id) {
		yield return new WaitForEndOfFrame();

		// Drinks again use prefix 0 for the target icon name.
		if(id == itemId) {
			switch(item.itemType) {
				case 0:
				DoCheckItem(gameDataObject.purchasedIngredients, currentChapter);
				Debug.Log("Ingredients Check");
				break;
				case 1:
				DoCheckItem(gameDataObject.purchasedDrinks, 0);
				break;
				case 2:
				DoCheckItem(gameDataObject.purchasedItems, currentChapter);
				break;
			}
		}
	}

	void TryPurchaseItemGold(IMessage messageValue) {
		// The reference check means only the slot whose item object is the inspector's current
		// selectedItem buys, even when several slots are marked selected.
		if(isSelected == true && isLocked == false && item == upgradeInspectorObject.selectedItem) {
			UpgradeInspector.Instance.PurchaseItemWithGold(item);
		}
	}

	void TryPurchaseItemDiamond(IMessage messageValue) {
		if(isSelected == true && isLocked == false && item == upgradeInspectorObject.selectedItem) {
			UpgradeInspector.Instance.PurchaseItemWithDiamond(item);
		}
	}
}
