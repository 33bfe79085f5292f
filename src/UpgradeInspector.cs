/*
 * Runs the upgrade shop screen: it switches between the ingredient and furniture tabs, fills the
 * shared detail window for the item a slot button selects, and handles buying it with gold or
 * diamonds. Slot buttons call UpdateItemPrice, which records the item in selectedItem and
 * windowItem; purchases later check against windowItem's type. A finished wait arrives as an
 * UnlockNextItem message. It refreshes the containers and, if the finished item is the one on
 * show, broadcasts TryUpdateItemList so the buttons pick a new selection. The normal and celebrity
 * windows share one open flag and mirror the same buttons and texts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using com.ootii.Messages;

public class UpgradeInspector : SingletonMonoBehaviour<UpgradeInspector>
{
	public GameObject currentUpgradeDetailsWindow;
	public GameObject currentCelebrityUpgradeDetailsWindow;
	/// <summary>
	/// Shared by both the normal and the celebrity window, so while either is open an OPEN request
	/// for the other is ignored.
	/// </summary>
	public bool isWindowOpened = false;

	public GameObject Selector;
	public GameObject GoldPurchaseButton;
	public GameObject DiamondPurchaseButton;
	public GameObject CelebrityGoldPurchaseButton;
	public GameObject CelebrityDiamondPurchaseButton;
	public GameObject NormalFinishNowButton;
	public GameObject CelebrityFinishNowButton;

	public tk2dTextMesh PriceTextGold;
	public tk2dTextMesh PriceTextDiamond;
	public tk2dTextMesh ItemName;
	public tk2dTextMesh ItemDesc;
	
	public tk2dTextMesh PriceTextGoldCelebrity;
	public tk2dTextMesh PriceTextDiamondCelebrity;
	public tk2dTextMesh ItemNameCelebrity;
	public tk2dTextMesh ItemDescCelebrity;
	
	/// <summary>
	/// Slot buttons compare their own item to this by reference to decide which one answers a
	/// purchase broadcast.
	/// </summary>
	public UpgradeItemDetails selectedItem;

	public GameObject FurnitureGroup;
	public GameObject IngredientsGroup;

	public tk2dSprite backgroundDay;
	public tk2dSprite backgroundNight;
	public tk2dSprite pantry;
	public tk2dSprite wall;
	public tk2dSprite rack;
	public tk2dSprite servingtable;
	public tk2dSprite table;
	public tk2dSprite TargetIcon;

	public GameObject NormalLoadingBar;
	public GameObject CelebrityLoadingBar;

	public bool windowOpened = false;

	public tk2dSprite FurnitureButton;
	public tk2dSprite IngredientButton;

	/// <summary>
	/// The item last loaded by UpdateItemPrice. OnLocalize reads its type, and the purchase methods
	/// and OpenNextItem compare against it.
	/// </summary>
	private UpgradeItemDetails windowItem;
	/// <summary>
	/// Set by UnlockNextItem before OpenNextItem reads it, so calling OpenNextItem directly needs
	/// an earlier unlock message.
	/// </summary>
	private UpgradeItemDetails itemWaitCompleted;

	private string value;
	
	void OnEnable() 
	{
		MessageDispatcher.AddListener("UpdateSelectorPosition", OnUpdateSelectorPosition, true);
		MessageDispatcher.AddListener("UpdateWindowState", UpgradeWindowEvent, true);
		MessageDispatcher.AddListener("UpdateCelebrityWindowState", UpgradeCelebrityWindowEvent, true);
		MessageDispatcher.AddListener("UnlockNextItem", UnlockNextItem, true);
	}
	
	void OnDisable() 
	{
		MessageDispatcher.RemoveListener("UpdateSelectorPosition", OnUpdateSelectorPosition, true);
		MessageDispatcher.RemoveListener("UpdateWindowState", UpgradeWindowEvent, true);
		MessageDispatcher.RemoveListener("UpdateCelebrityWindowState", UpgradeCelebrityWindowEvent, true);
		MessageDispatcher.RemoveListener("UnlockNextItem", UnlockNextItem, true);
	}

	void Start() {
		// Chapter is zero-based and sprite names are one-based, so chapter 0 loads "day_1",
		// "night_1" and so on. Pantry and table both use the "table_" sprite.
		backgroundDay.SetSprite("day_"+(LevelData.Instance.chapter+1));
		backgroundNight.SetSprite("night_"+(LevelData.Instance.chapter+1));
		pantry.SetSprite("table_"+(LevelData.Instance.chapter+1));
		wall.SetSprite("wall_"+(LevelData.Instance.chapter+1));
		rack.SetSprite("rack_"+(LevelData.Instance.chapter+1));
		servingtable.SetSprite("servingtable_"+(LevelData.Instance.chapter+1));
		table.SetSprite("table_"+(LevelData.Instance.chapter+1));

		// The screen always starts on the ingredients tab.
		ShowIngredientsScreen();
	}

	public void ShowFurnitureScreen () {
		AudioController.Play ("button_select");
		CloseUpgradeWindow();
		MessageDispatcher.SendMessage(this.gameObject,"UpdateCelebrityWindowState","CLOSE",0f);
		SetBottomSprite(1);
		FurnitureGroup.SetActive(true);
		IngredientsGroup.SetActive(false);
	}

	public void ShowIngredientsScreen () {
		AudioController.Play ("button_select");
		CloseUpgradeWindow();
		MessageDispatcher.SendMessage(this.gameObject,"UpdateCelebrityWindowState","CLOSE",0f);
		SetBottomSprite(0);
		FurnitureGroup.SetActive(false);
		IngredientsGroup.SetActive(true);
	}

	/// <summary>
	/// 0 means the ingredients tab is active; any other value gives the furniture layout. The 1 and
	/// 2 suffixes swap between the two tab buttons.
	/// </summary>
	private void SetBottomSprite (int whichSceneActive) {
		if(whichSceneActive == 0) {
			FurnitureButton.SetSprite("shop-button-decorations1");
			IngredientButton.SetSprite("shop-button-ingredients2");
		} else {
			FurnitureButton.SetSprite("shop-button-decorations2");
			IngredientButton.SetSprite("shop-button-ingredients1");
		}
	}

	public void SetTargetItem (string spriteName) {
		TargetIcon.SetSprite(spriteName);
	}

	public void UpdateItemPrice(int ItemCategory, int ItemType, int itemId)
	{
		// The prices and the waiting state are read once here and drive every button below.
		selectedItem = UpgradeItemData.Instance.GetItemByCategoryAndId(LevelData.Instance.chapter,ItemCategory,ItemType,itemId);

		bool isItemStillWaiting = UpgradeTimeSystem.Instance.CheckIsItemStillWaiting(selectedItem);

		// With no diamond price the diamond buttons hide and gold centres at world x 0. Otherwise
		// gold moves left to -95. Buttons are repositioned even while hidden during a wait, so the
		// layout is right once the wait ends.
		if(selectedItem.itemDiamondPrice <= 0) {
			ToggleButtonDiamond(false);
			GoldPurchaseButton.transform.position = new Vector3(0f, GoldPurchaseButton.transform.position.y, GoldPurchaseButton.transform.position.z);
			CelebrityGoldPurchaseButton.transform.position = new Vector3(0f, CelebrityGoldPurchaseButton.transform.position.y, CelebrityGoldPurchaseButton.transform.position.z);
		} else {
			if(!isItemStillWaiting) {
				ToggleButtonDiamond(true);
			} else {
				ToggleButtonDiamond(false);
			}
			GoldPurchaseButton.transform.position = new Vector3(-95f, GoldPurchaseButton.transform.position.y, GoldPurchaseButton.transform.position.z);
			CelebrityGoldPurchaseButton.transform.position = new Vector3(-95f, CelebrityGoldPurchaseButton.transform.position.y, CelebrityGoldPurchaseButton.transform.position.z);
			setDiamondPriceText(selectedItem.itemDiamondPrice.ToString());
		}

		// Mirrors the diamond logic: no gold price centres diamond at x 0, otherwise diamond sits
		// at x 115. With both prices, gold is at -95 and diamond at 115.
		if(selectedItem.itemGoldPrice <= 0) {
			ToggleButtonGold(false);
			DiamondPurchaseButton.transform.position = new Vector3(0f, DiamondPurchaseButton.transform.position.y, DiamondPurchaseButton.transform.position.z);
			CelebrityDiamondPurchaseButton.transform.position = new Vector3(0f, CelebrityDiamondPurchaseButton.transform.position.y, CelebrityDiamondPurchaseButton.transform.position.z);
		} else {
			if(!isItemStillWaiting) {
				ToggleButtonGold(true);
			} else {
				ToggleButtonGold(false);
			}
			DiamondPurchaseButton.transform.position = new Vector3(115f, DiamondPurchaseButton.transform.position.y, DiamondPurchaseButton.transform.position.z);
			CelebrityDiamondPurchaseButton.transform.position = new Vector3(115f, CelebrityDiamondPurchaseButton.transform.position.y, CelebrityDiamondPurchaseButton.transform.position.z);
			setGoldPriceText(selectedItem.itemGoldPrice.ToString());
		}

		// While an upgrade is still waiting, only the finish-now buttons are offered.
		if(!isItemStillWaiting) {
			NormalFinishNowButton.SetActive(false);
			CelebrityFinishNowButton.SetActive(false);
		} else {
			NormalFinishNowButton.SetActive(true);
			CelebrityFinishNowButton.SetActive(true);
		}

		// Must be assigned before setNameText and setDescText, because OnLocalize reads
		// windowItem's type.
		windowItem = selectedItem;
		setNameText(selectedItem.ItemName);
		setDescText(selectedItem.ItemDesc);

		Debug.Log ("Window Item are : " + windowItem.ItemName);

		MessageDispatcher.SendMessage(this.gameObject,"CheckUpgradeTime",windowItem,0f);
	}

	void ToggleButtonGold(bool value) {
		GoldPurchaseButton.SetActive(value);
		CelebrityGoldPurchaseButton.SetActive(value);
	}

	void ToggleButtonDiamond(bool value) {
		DiamondPurchaseButton.SetActive(value);
		CelebrityDiamondPurchaseButton.SetActive(value);
	}

	public void setGoldPriceText(string textToShow)
	{
		PriceTextGold.text = textToShow;
		PriceTextGoldCelebrity.text = textToShow;
	}

	public void setDiamondPriceText(string textToShow)
	{
		PriceTextDiamond.text = textToShow;
		PriceTextDiamondCelebrity.text = textToShow;
	}

	public void setNameText(string textToShow)
	{
		OnLocalize(ItemName, textToShow);
		OnLocalize(ItemNameCelebrity, textToShow);
	}

	public void setDescText(string textToShow)
	{
		OnLocalize(ItemDesc, textToShow);
		OnLocalize(ItemDescCelebrity, textToShow);
	}
	
	private void OnUpdateSelectorPosition(IMessage nextTransform)
	{
		// Assigning parent keeps the world position, so the tween slides the selector from where
		// it was to the new parent's origin over 0.15 seconds.
		Selector.transform.parent = (Transform)nextTransform.Data;
		Selector.transform.DOLocalMove(new Vector3(0f,0f,0f),0.15f,false);
	}

	void UpgradeWindowEvent(IMessage windowState)
	{
		// The sound plays on every message, even when the flag stops any movement.
		AudioController.Play ("button_next");

		if((string)windowState.Data=="OPEN")
		{
			if(!isWindowOpened)
			{
				isWindowOpened = true;
				// OPEN slides the window down to world y 0, and CLOSE sends it back to 700.
				currentUpgradeDetailsWindow.transform.DOMoveY (0f , 0.5f,false).SetEase(Ease.OutCirc);
			}
		}
		else if((string)windowState.Data=="CLOSE")
		{
			Debug.LogWarning("Close Celebrity Window");
			if(isWindowOpened)
			{
				isWindowOpened = false;
				// CLOSE hides both windows together, because they share isWindowOpened.
				currentCelebrityUpgradeDetailsWindow.transform.DOMoveY (700f , 0.5f,false).SetEase(Ease.OutCirc);
				currentUpgradeDetailsWindow.transform.DOMoveY (700f , 0.5f,false).SetEase(Ease.OutCirc);
			}
		}
	}

	/// <summary>
	/// Acts only on OPEN. Both windows are closed through the UpdateWindowState CLOSE message
	/// instead.
	/// </summary>
	void UpgradeCelebrityWindowEvent(IMessage windowState)
	{
		AudioController.Play ("button_next");
		if((string)windowState.Data=="OPEN")
		{
			if(!isWindowOpened)
			{
				isWindowOpened = true;
				currentCelebrityUpgradeDetailsWindow.transform.DOMoveY (0f , 0.5f,false).SetEase(Ease.OutCirc);
			}
		}
	}

	void CloseUpgradeWindow()
	{
		MessageDispatcher.SendMessage(this.gameObject,"UpdateWindowState","CLOSE",0f);
	}

	void CloseCelebrityUpgradeWindow()
	{
		MessageDispatcher.SendMessage(this.gameObject,"UpdateWindowState","CLOSE",0f);
	}

	public void PurchaseButtonGoldPressed()
	{
		MessageDispatcher.SendMessage("PurchaseItemGold");
	}

	public void PurchaseButtonDiamondPressed()
	{
		MessageDispatcher.SendMessage("PurchaseItemDiamond");
	}

	public void PurchaseItemWithDiamond(UpgradeItemDetails item) {

		// An item still in its wait can't be bought again.
		if(UpgradeTimeSystem.Instance.CheckIsItemStillWaiting(item)) {
			AudioController.Play ("wrong_sound");
			return;
		}

		// Requires a positive balance that covers the price. If the item's type differs from the
		// window's, nothing happens and no sound plays.
		if((int)GameData.Instance.diamond > 0 && (int)GameData.Instance.diamond >= item.itemDiamondPrice) {
			if(item.itemType == windowItem.itemType) {
				AudioController.Play ("money");
				// Currency is deducted before PurchaseItem saves progress, so the save includes
				// the new balance.
				GameData.Instance.AddDiamond(-item.itemDiamondPrice);
				PurchaseItem(item);
				
				if(item.itemType == 0) {
					EventsManager.OnAnalyticsIngredientsUpgrade(item.itemChapter+1, item.ItemName);
				}
				if(item.itemType == 1) {
					EventsManager.OnAnalyticsDrinksUpgrade(item.itemChapter+1, item.ItemName);
				}
				if(item.itemType == 2) {
					// Interior items bought with diamonds and with gold report to different
					// analytics events; the other types share one event.
					EventsManager.OnAnalyticsDiamondsInteriorUpgrade(item.itemChapter+1, item.ItemName);
				}
			}
		} else {
			AudioController.Play ("wrong_sound");
		}
	}

	public void PurchaseItemWithGold(UpgradeItemDetails item) {

		if(UpgradeTimeSystem.Instance.CheckIsItemStillWaiting(item)) {
			AudioController.Play ("wrong_sound");
			return;
		}

		if((int)GameData.Instance.money > 0 && (int)GameData.Instance.money >= item.itemGoldPrice) {
			if(item.itemType == windowItem.itemType) {
				AudioController.Play ("money");
				GameData.Instance.AddMoney(-item.itemGoldPrice);
				PurchaseItem(item);
				
				if(item.itemType == 0) {
					EventsManager.OnAnalyticsIngredientsUpgrade(item.itemChapter+1, item.ItemName);
				}
				if(item.itemType == 1) {
					EventsManager.OnAnalyticsDrinksUpgrade(item.itemChapter+1, item.ItemName);
				}
				if(item.itemType == 2) {
					EventsManager.OnAnalyticsCoinsInteriorUpgrade(item.itemChapter+1, item.ItemName);
				}
			}
		} else {
			AudioController.Play ("wrong_sound");
		}
	}

	/// <summary>
	/// Shared tail of both purchase paths. It swaps the buy buttons for finish-now, saves,
	/// refreshes wealth, then starts the upgrade wait through SetUpgradeTime.
	/// </summary>
	public void PurchaseItem(UpgradeItemDetails item) {

		ToggleButtonGold(false);
		ToggleButtonDiamond(false);
		
		NormalFinishNowButton.SetActive(true);
		CelebrityFinishNowButton.SetActive(true);

		//Save purchased Items
		GameData.Instance.SaveProgress();
		EventsManager.OnUpdateWealth ();

		// Type 99 gets a fixed finish-now price of 1. Every other item indexes FinishNowPrice by
		// its itemID.
		if(item.itemType == 99) {
			MessageDispatcher.SendMessage(this.gameObject,"UpdateFinishNowPriceText","1",0f);
		} else {
			MessageDispatcher.SendMessage(this.gameObject,"UpdateFinishNowPriceText",GameData.Instance.FinishNowPrice[item.itemID].ToString(),0f);
		}

		MessageDispatcher.SendMessage(this.gameObject,"SetUpgradeTime",item,0f);

		Debug.Log("Buy Item " + item.itemCategory + ". Type " + item.itemType + " Checked");
	}

	void FinishItemImmediately() {
		MessageDispatcher.SendMessage("FinishUpgrade");
	}

	void UnlockNextItem (IMessage message) {
		itemWaitCompleted = ((UpgradeItemDetails)message.Data);

		OpenNextItem(itemWaitCompleted.itemID,itemWaitCompleted.itemType,itemWaitCompleted.itemCategory);
	}

	public void OpenNextItem (int id, int type, int category) {

		// RefreshContainer carries {type, category}, while TryUpdateItemList below carries
		// {category, type}. UpgradeItemButton reads index 0 as category.
		MessageDispatcher.SendMessage(this.gameObject,"RefreshContainer",new int[2] {type, category},0f);

		// The item list is re-evaluated only when the finished item is the one shown. It matches
		// by name and chapter, not by reference.
		if(windowItem != null && windowItem.ItemName == itemWaitCompleted.ItemName && windowItem.itemChapter == itemWaitCompleted.itemChapter) {
			StartCoroutine(UpdateItemList(new int[2] {category, type}));
		}
	}

	IEnumerator UpdateItemList(int[] currentItem) {
		// Defers the broadcast to the end of the frame, after RefreshContainer has been sent.
		yield return new WaitForEndOfFrame();

		MessageDispatcher.SendMessage(this.gameObject,"TryUpdateItemList",currentItem,0f);
	}

	public void OnNextLevel () {
		AudioController.Play("button_next");
		
		// Level routing applies only when coming from RCGame. Any other origin goes back to the
		// world map.
		if(LevelData.Instance.previousLevel == "RCGame") {
			LevelData.Instance.levelIndex += 1;

			// Chapter 4 level 20 goes to the ending. A levelIndex of 2 advances the level and
			// plays a cutscene. Level 20 goes to the world map and level 10 to the dishes scene,
			// neither advancing the level. Anything else advances to the next game level. For
			// example, levelIndex 1 becomes 2 and takes the cutscene branch.
			if(LevelData.Instance.chapter == 4 && LevelData.Instance.level == 20) {
				LevelData.Instance.TargetScene = "RCEnding";
				Time.timeScale = 1;
			} else {
				if(LevelData.Instance.levelIndex == 2) {
					LevelData.Instance.level += 1;
					LevelData.Instance.TargetScene = "RCCutscene";
					Time.timeScale = 1;
				} else {
					if(LevelData.Instance.level == 20) {
						LevelData.Instance.TargetScene = "RCWorldMap";
						Time.timeScale = 1;
					} else {
						if(LevelData.Instance.level == 10) {
							LevelData.Instance.TargetScene = "RCDishes";
							Time.timeScale = 1;
						} else {
							LevelData.Instance.TargetScene = "RCGame";
							LevelData.Instance.level += 1;
							Time.timeScale = 1;
						}
					}
				}
			}

			
		} else {
			LevelData.Instance.TargetScene = "RCWorldMap";
		}
		
		// Every branch loads the loading screen; the destination is only stored in TargetScene.
		Application.LoadLevel ("RCLoadingScreen");
	}

	private void OnLocalize (tk2dTextMesh labeltoLocalize, string key)
	{
		// On each call this realigns ItemDesc, whichever label is passed: centred at local x 10
		// for type 2, otherwise left-aligned at -85. The zero-duration tween applies the move at
		// once.
		if(windowItem.itemType == 2) {
			ItemDesc.anchor = TextAnchor.MiddleCenter;
			ItemDesc.transform.DOLocalMoveX(10f, 0f);
		} else {
			ItemDesc.anchor = TextAnchor.MiddleLeft;
			ItemDesc.transform.DOLocalMoveX(-85f, 0f);
		}

		// An empty key falls back to the label's current text as the key. If that is empty too,
		// the label is cleared.
		if (string.IsNullOrEmpty(key) && labeltoLocalize != null) key = labeltoLocalize.text;
		string text = string.IsNullOrEmpty(key) ? string.Empty : Localization.Get(key);

		if (labeltoLocalize != null)
		{
			// Turns literal backslash-n sequences from the localized text into real line breaks.
			labeltoLocalize.text = text.Replace("\\n", "\n");
		}
	}
}
