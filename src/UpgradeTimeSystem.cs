/*
 * Tracks timed upgrades of shop items, kept in GameData as two parallel lists: UpgradeKeys holds
 * each item's JSON text and UpgradeTime its finish time as a string at the same index.
 * CheckUpgradeTime selects an item and its duration, SetUpgradeTime starts or resumes its timer,
 * and both report progress to the loading bar through messages. FinishUpgrade spends diamonds to
 * complete the selected item at once, and a coroutine completes records whose time has passed.
 */
using System;
using UnityEngine;
using System.Collections;
using com.ootii.Messages;
using Newtonsoft.Json;
using System.Linq;
using System.Collections.Generic;
public class UpgradeTimeSystem : SingletonMonoBehaviour<UpgradeTimeSystem> {

	/// <summary>
	/// Finish time of the selected item; null when it has no pending record. Static, so shared by
	/// every instance.
	/// </summary>
	private static DateTime? remainingTime;

	/// <summary>
	/// Duration of the selected item in minutes; it keeps its last value when the item type matches
	/// no branch in CheckUpgradeTime.
	/// </summary>
	private float UpgradeTimeFromData;
	private TimeSpan RemainingWaitTime;

	public UpgradeItemDetails itemWaitChecked;
	int itemType;
	int itemCategory;
	int itemID;
	int FinishNowPrice;

	void OnEnable(){
		MessageDispatcher.AddListener("CheckUpgradeTime", CheckUpgradeTime, true);
		MessageDispatcher.AddListener("SetUpgradeTime", SetUpgradeTime, true);
		MessageDispatcher.AddListener("FinishUpgrade", FinishUpgrade, true);
	}
	void OnDisable(){
		MessageDispatcher.RemoveListener("CheckUpgradeTime", CheckUpgradeTime, true);
		MessageDispatcher.RemoveListener("SetUpgradeTime", SetUpgradeTime, true);
		MessageDispatcher.RemoveListener("FinishUpgrade", FinishUpgrade, true);
	}

	void Start(){
		StartCoroutine(CheckItemRecord());

	}
	void SetUpgradeTime(IMessage message){
		// Items are matched by their whole JSON text, so every field of UpgradeItemDetails must be
		// equal for a record to match.
		if(GameData.Instance.UpgradeKeys.Contains(JsonConvert.SerializeObject(itemWaitChecked))){
			remainingTime = DateTime.Parse(GameData.Instance.UpgradeTime[GameData.Instance.UpgradeKeys.IndexOf(JsonConvert.SerializeObject(itemWaitChecked))]);

		}
		else{
			// A new record ends UpgradeTimeFromData minutes from now, e.g. 15 gives a finish 900
			// seconds ahead.
			remainingTime = DateTime.Now.AddSeconds(UpgradeTimeFromData * 60);
			GameData.Instance.UpgradeKeys.Add(JsonConvert.SerializeObject(itemWaitChecked));
			GameData.Instance.UpgradeTime.Add(remainingTime.ToString());
		}
		GameData.Instance.SaveItemRecord();
		SetLoadingTime();
	}
	void CheckUpgradeTime(IMessage message){
		// Must be sent before SetUpgradeTime or FinishUpgrade, which act on the item and duration
		// stored here.
		itemWaitChecked = (UpgradeItemDetails)message.Data;
		itemType = itemWaitChecked.itemType;
		itemCategory = itemWaitChecked.itemCategory;
		itemID = itemWaitChecked.itemID;

		if(itemType == 0){
			UpgradeTimeFromData = GameData.Instance.WaitIngredients[itemWaitChecked.itemChapter, itemID];
		}
		else if(itemType == 1){
			UpgradeTimeFromData = GameData.Instance.WaitDrinks[itemWaitChecked.itemChapter, itemID];
		}
		else if(itemType == 2){
			UpgradeTimeFromData = GameData.Instance.WaitItems[itemWaitChecked.itemChapter, itemID];
		}	
		else if(itemType == 99){
			UpgradeTimeFromData = UpgradeItemData.Instance.CelebrityUpgradeTime;
		}
		if(GameData.Instance.UpgradeKeys.Contains(JsonConvert.SerializeObject(itemWaitChecked))){
			remainingTime = DateTime.Parse(GameData.Instance.UpgradeTime[GameData.Instance.UpgradeKeys.IndexOf(JsonConvert.SerializeObject(itemWaitChecked))]);

		}
		else{
			remainingTime = null;
		}
		SetLoadingTime();
	}
	/// <summary>
	/// Returns true if the item has a pending record, and then also sends its finish-now price,
	/// indexed by itemID.
	/// </summary>
	public bool CheckIsItemStillWaiting(UpgradeItemDetails item){
		if(GameData.Instance.UpgradeKeys.Contains(JsonConvert.SerializeObject(item))){
			MessageDispatcher.SendMessage(gameObject, "UpdateFinishNowPriceText", GameData.Instance.FinishNowPrice[item.itemID].ToString(), 0f);

			return true;
		}
		else{
			return false;
		}
	}
	void SetLoadingTime(){
		float fillValue = 0f;
		float remainingToWait = 0f;
		// With no record or an expired one, fill and seconds stay 0, which makes the bar hide
		// itself.
		if(!remainingTime.HasValue || DateTime.Now >=  remainingTime.Value) {
		}
		else{
			if(remainingTime.HasValue){
				RemainingWaitTime = remainingTime.Value - DateTime.Now;
				// Seconds left are whole minutes times 60 plus the seconds part; with 10 minutes
				// total and 4 min 30 s left that is 270 of 600, so fill is 1 - 0.45 = 0.55 and the
				// bar grows from there over 270 seconds.
				remainingToWait = ((int)RemainingWaitTime.TotalMinutes * 60) + RemainingWaitTime.Seconds;
				fillValue = 1f - (remainingToWait/(UpgradeTimeFromData * 60));
			}
		}
		if(remainingTime.HasValue){
			MessageDispatcher.SendMessage(gameObject, "SetLoadingText", remainingTime, 0f);
		}

		MessageDispatcher.SendMessage(gameObject, "SetFillValue", new float[]{fillValue, remainingToWait}, 0f);
	}

	IEnumerator CheckItemRecord(){
		// Checks all records once a second, yielding a frame between records; an expired record is
		// completed only outside the RCGame scene or once its level is closed.
		while(true){
			if(GameData.Instance.UpgradeKeys.Count > 0){
				for(int i = 0; i < GameData.Instance.UpgradeKeys.Count; i++){
					if(DateTime.Now > DateTime.Parse(GameData.Instance.UpgradeTime.ElementAt(i))){
						if(Application.loadedLevelName != "RCGame" || Application.loadedLevelName == "RCGame" && LevelController.Instance.isClosed){
							RemoveRecord(JsonConvert.DeserializeObject<UpgradeItemDetails>(GameData.Instance.UpgradeKeys.ElementAt(i)));
						}
					}
					yield return new WaitForEndOfFrame();
				}
			}
			yield return new WaitForSeconds(1f);
		}
	}
	void RemoveRecord(UpgradeItemDetails itemToRemove){
		if(GameData.Instance.UpgradeKeys.Contains(JsonConvert.SerializeObject(itemToRemove))){
			OpenNextItem(itemToRemove);
		}
	}
	public void OpenNextItem(UpgradeItemDetails itemCompleted){

		// Marks the item purchased and, for ids 0 to 2, unlocks the next id in the same chapter
		// and category; type 99 instead marks the artist at the item's chapter purchased and
		// reports the unlock.
		if(itemCompleted.itemType == 0){
			GameData.Instance.purchasedIngredients[itemCompleted.itemChapter][itemCompleted.itemCategory, itemCompleted.itemID] = true;
			if(itemCompleted.itemID < 3){
				GameData.Instance.unlockedIngredients[itemCompleted.itemChapter][itemCompleted.itemCategory, itemCompleted.itemID + 1] = true;
			}
		}
		else if(itemCompleted.itemType == 1){
			GameData.Instance.purchasedDrinks[itemCompleted.itemChapter][itemCompleted.itemCategory, itemCompleted.itemID] = true;
			if(itemCompleted.itemID < 3){
				GameData.Instance.unlockedDrinks[itemCompleted.itemChapter][itemCompleted.itemCategory, itemCompleted.itemID + 1] = true;
			}
		}
		else if(itemCompleted.itemType == 2){
			GameData.Instance.purchasedItems[itemCompleted.itemChapter][itemCompleted.itemCategory, itemCompleted.itemID] = true;
			if(itemCompleted.itemID < 3){
				GameData.Instance.unlockedItems[itemCompleted.itemChapter][itemCompleted.itemCategory, itemCompleted.itemID + 1] = true;
			}
		}
		else if(itemCompleted.itemType == 99){
			GameData.Instance.PurchasedArtists[itemCompleted.itemChapter] = true;
			switch(itemCompleted.itemChapter + 1){
			case 1:
				EventsManager.OnAnalyticsCelebrityUnlock(LevelData.Instance.level, "1Ramsey");
				break;
			case 2:
				EventsManager.OnAnalyticsCelebrityUnlock(LevelData.Instance.level, "2Emma");
				break;
			case 3:
				EventsManager.OnAnalyticsCelebrityUnlock(LevelData.Instance.level, "3Cage");
				break;
			case 4:
				EventsManager.OnAnalyticsCelebrityUnlock(LevelData.Instance.level, "4KimJongUn");
				break;
			case 5:
				EventsManager.OnAnalyticsCelebrityUnlock(LevelData.Instance.level, "5Leo");
				break;
			case 6:
				EventsManager.OnAnalyticsCelebrityUnlock(LevelData.Instance.level, "6Freddie");
				break;
			case 7:
				EventsManager.OnAnalyticsCelebrityUnlock(LevelData.Instance.level, "7KimKardashian");
				break;

			}
		}
		// The counter is keyed by the current level's chapter from LevelData, not by the item's
		// chapter.
		GameData.Instance.ItemPurchasedPerChapter[LevelData.Instance.chapter] ++;

		if(GameData.Instance.ItemPurchasedPerChapter[LevelData.Instance.chapter] == 97){
		}

		if(Application.loadedLevelName == "RCIngredientUpgrade"){
			MessageDispatcher.SendMessage(gameObject, "UnlockNextItem", itemCompleted, 0f);
		}

		// The time entry is removed first because its index is found through the key, which must
		// still be in the list.
		GameData.Instance.UpgradeTime.RemoveAt(GameData.Instance.UpgradeKeys.IndexOf(JsonConvert.SerializeObject(itemCompleted)));
		GameData.Instance.UpgradeKeys.Remove(JsonConvert.SerializeObject(itemCompleted));
		GameData.Instance.SaveProgress();
		GameData.Instance.SaveItemRecord();

	}

	void FinishUpgrade(IMessage message){
		FinishNowPrice = GameData.Instance.FinishNowPrice[itemWaitChecked.itemID];
		// Finishes only the selected item; it needs at least one diamond and no fewer than its
		// price, otherwise only an error sound plays.
		if(GameData.Instance.diamond > 0 && GameData.Instance.diamond >= FinishNowPrice){
			GameData.Instance.AddDiamond(-FinishNowPrice);
			GameData.Instance.SaveProgress();
			EventsManager.OnUpdateWealth();
			
			RemoveRecord(itemWaitChecked);
		}
		else{
			AudioController.Play("wrong_sound");
		}
	}
}

/// <summary>
/// Doubles as the record key: its JSON form, all fields included, is what the upgrade lists store
/// and compare.
/// </summary>
public class UpgradeItemDetails {
	public int itemChapter;
	public int itemID;
	public int itemCategory;
	public int itemGoldPrice;
	public int itemDiamondPrice;
	public int itemType;
	public string ItemName;
	public string ItemDesc;
	public UpgradeItemDetails(){
		itemChapter = 0;
		itemID = 0;
		itemCategory = 0;
		itemGoldPrice = 0;
		itemDiamondPrice = 0;
		itemType = 0;
		ItemName = string.Empty;
		ItemDesc = string.Empty;
	}
	public UpgradeItemDetails(int chapter, int id, int category, int type, int goldPrice, int diamondPrice, string name, string desc){
		itemChapter = chapter;
		itemID = id;
		itemCategory = category;
		itemType = type;
		itemGoldPrice = goldPrice;
		itemDiamondPrice = diamondPrice;
		ItemName = name;
		ItemDesc = desc;
	}
}
