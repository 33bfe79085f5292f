/*
 * Holds one player's progress, currencies, unlock grids and settings in a single component, and
 * moves them to and from ES2 storage under string keys. Start runs InitData to fill every field
 * with new-game defaults. LoadGame then overlays whatever keys exist for the current playerIndex,
 * so the defaults must already be in place before any load. Most keys are a name followed by
 * playerIndex, and the shop grid keys put playerIndex first, which gives each save slot its own
 * copy; a few keys carry no index and are shared by every slot. SaveProgress writes the bulk of
 * the state, while money, diamonds, accumulated earnings, volumes, Ocha quantity, served customers
 * and upgrade records also have their own save methods. CheckVersionAndPerformTransfer and
 * TransferFromPreviousData copy unindexed data from older saves into slot 0, while
 * GetDataForSaveScreen and EraseGame read and clear a slot by number without touching the loaded
 * fields.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;
using System.Security.Cryptography;
using System;
using SecureMe;


public class GameData : SingletonMonoBehaviour<GameData> {

	/// <summary>
	/// Written under the shared key "appVersion" by SaveProgress and SaveAppVersion, and read back
	/// only by CheckVersionAndPerformTransfer for the 1.0 comparison; LoadGame does not assign it.
	/// </summary>
	public string appVersion;
	public string charGender; // boy/girl
	/// <summary>
	/// The three slot names are stored under keys without a playerIndex suffix, so every slot loads
	/// and saves all three, and EraseGame maps slot idx to name idx + 1.
	/// </summary>
	public string playerCustomName1;
	public string playerCustomName2;
	public string playerCustomName3;
	/// <summary>
	/// Currencies are SecureInt in memory but are always cast to int before being written, so
	/// storage holds plain ints and loads assign them back from Load&lt;int&gt;.
	/// </summary>
	public SecureInt money = 0;
	/// <summary>
	/// Saved only by AddAccumulativeMoneyEarned, under a key with no playerIndex, so one total is
	/// shared by every slot; SaveProgress does not write it and EraseGame does not remove it.
	/// </summary>
	public SecureInt accumulativeMoneyEarned;
	public SecureInt diamond = 0;
	public SecureInt star = 0;
	public int chapter;
	public int level;
	public float musicVolume;
	public float soundVolume;
	public bool[] unlockedChapters;
	/// <summary>
	/// 140 entries laid out as 7 blocks of 20; InitData unlocks only the first entry of each block.
	/// </summary>
	public bool[] unlockedLevels;
	public bool[] unlockedMiniGames;
	public bool[] purchasedResto;
	/// <summary>
	/// Each of these lists holds eight grids, and the list position becomes the numeric suffix of
	/// the storage key. InitData sets their shape (8x4 for items, 6x4 for ingredients and drinks),
	/// but LoadGame replaces each grid with whatever shape was saved.
	/// </summary>
	public List<bool[,]> unlockedItems;
	public List<bool[,]> purchasedItems;
	public List<bool[,]> unlockedIngredients;
	public List<bool[,]> purchasedIngredients;
	public List<bool[,]> unlockedDrinks;
	public List<bool[,]> purchasedDrinks;
	public bool[] PurchasedArtists;
	/// <summary>
	/// Each flag is stored under a shorter key, for example hasReceivedRateBonus as "hasRateBonus"
	/// + playerIndex, so the key names in SaveProgress, LoadGame and EraseGame must be changed
	/// together.
	/// </summary>
	public bool hasReceivedDailyBonus, hasReceivedFB9GAGBonus, hasReceivedTwitter9GAGBonus, hasReceivedInstagram9GAGBonus,hasReceivedFBFentazaBonus,hasReceivedTwitterFentazaBonus,
		hasReceivedInstagramFentazaBonus, hasReceivedRateBonus, hasInputName;
	public int lastDayReceivedDailyBonus;
	public int[] levelHighScore;
	public int[] levelStarCollected;
	public int[] minigameStarCollected;
	public bool sisHasUnlocked;
	public bool marioHasUnlocked;
	public bool johnHasUnlocked;
	public bool hasRemovedAds;
	public int lastCheckedDay;
	public int lastCheckedMonth;
	public int dailyBonusCounter;
	/// <summary>
	/// LoadGame pads a saved list that is shorter than seven with false entries; isBonusClaimed is
	/// handled the same way.
	/// </summary>
	public bool[] isBonusAvailable;
	public bool[] isBonusClaimed;
	/// <summary>
	/// Stored under "adsCounter" with no slot suffix, so it is shared by all slots and EraseGame
	/// leaves it in place.
	/// </summary>
	public int adsCounter;
	/// <summary>
	/// Saved under the fixed key "CompletedLevelAmount" without a slot suffix, so all slots share
	/// one copy.
	/// </summary>
	public int[] CompletedLevelAmt;
	/// <summary>
	/// Slot number kept as a decimal string because it is concatenated into nearly every key. "0"
	/// gives keys such as "money0" and "0unlockedItems3", while null yields the bare names
	/// ("money", "unlockedItems3") that TransferFromPreviousData reads.
	/// </summary>
	public string playerIndex;
	public int finishedLevelCounter;
	public bool isAlreadyRateUs;
	public bool isBoughtStarterPack1;
	public bool isBoughtStarterPack2;
	public int servedCustomerCounter;
	/// <summary>
	/// Scratch reference for InitData. Each loop assigns a new array before adding it, so every
	/// list entry is a separate grid rather than eight references to one shared grid.
	/// </summary>
	bool[,] InitBoolArray;
	float[] InitFloatArray;
	DateTime?[] InitDateTimeArray;
	public int[] ItemPurchasedPerChapter;
	bool[][] tempBool;
	public bool GhostIsAppeared;
	public bool MJIsAppeared;
	public bool alreadyPurchaseIAP;
	public bool hasTransferredData;

	/// <summary>
	/// Holds the array most recently read by LoadGame; when it is at least as long as the default,
	/// the field is pointed at this same array instead of receiving a copy.
	/// </summary>
	bool[] tempBoolArray;
	int[] tempIntArray;
	
	public float[,] WaitItems = new float[,] { {1f, 5f, 45f, 60f}, {2f, 10f, 60f, 100f}, {3f, 15f, 75f, 140f}, {4f, 20f, 90f, 200f}, {5f, 25f, 105f, 240f}, {6f, 30f, 120f, 280f}, {7f, 35f, 160f, 320f}};
	public float[,] WaitIngredients = new float[,] { {0.5f, 3f, 30f, 60f}, {1.5f, 6f, 40f, 70f}, {2f, 9f, 60f, 80f}, {2.5f, 12f, 70f, 100f}, {3f, 15f, 80f, 120f}, {3.5f, 20f, 90f, 160f}, {4f, 25f, 100f, 200f} };
	public float[,] WaitDrinks = new float[,] { {0.25f, 2f, 15f, 30f}, {0.5f, 4f, 20f, 35f}, {1.0f, 6f, 25f, 40f}, {1.5f, 8f, 30f, 45f}, {2f, 10f, 35f, 50f}, {2.5f, 12f, 40f, 55f}, {3f, 15f, 45f, 60f} };
	public int[] FinishNowPrice = new int[] {1, 1, 2, 3 };

	public bool isPlayingFirstTime = true;
	public bool isOpeningGame = true;
	/// <summary>
	/// Starts at 10 from this initializer. InitData does not reset it, and LoadOcha keeps the
	/// current value when the slot has no saved quantity.
	/// </summary>
	public int OchaQuantity =10;
	/// <summary>
	/// Saved and loaded together by SaveItemRecord and LoadItemRecord; SaveProgress and InitData
	/// never touch either list.
	/// </summary>
	public List<string> UpgradeKeys = new List<string>();
	public List<string> UpgradeTime = new List<string>();

	/// <summary>
	/// The only writer of OchaQuantity; SaveProgress does not store it.
	/// </summary>
	public void SaveOcha()
	{
		try {
			ES2.Save (OchaQuantity, "OchaQuantity" + playerIndex);
		} catch (ES2InvalidDataException ex) {
			Debug.LogError (ex.Message);
		}
	}
	/// <summary>
	/// Unlike the other save methods this has no try/catch, so an ES2InvalidDataException reaches
	/// the caller.
	/// </summary>
	public void SaveServedCustomer()
	{
		ES2.Save (servedCustomerCounter, "servedCustomerCounter" + playerIndex);
	}
	public void LoadOcha()
	{
		if (ES2.Exists ("OchaQuantity" + playerIndex)) {
			OchaQuantity = ES2.Load<int> ("OchaQuantity" + playerIndex);
		}
	}

	/// <summary>
	/// Int view of playerIndex. The getter parses the string, so it throws while playerIndex is
	/// null or not a number; the setter stores value.ToString(), so 2 becomes "2".
	/// </summary>
	public int PlayerIndex {
		get {
			return Int32.Parse(playerIndex);
		}
		
		set {
			playerIndex = value.ToString();
			Debug.Log("PLAYER ID : " + playerIndex);
		}
	}

	/// <summary>
	/// Fills the defaults when the component starts. Any LoadGame call must come after this,
	/// because LoadGame reads the lengths of the default arrays and the Count of the grid lists.
	/// </summary>
	void Start()
	{
		InitData();
	}

	/// <summary>
	/// Resets the in-memory state to a new game without touching storage. Fields not assigned here,
	/// such as hasRemovedAds, adsCounter, isBoughtStarterPack1/2, alreadyPurchaseIAP,
	/// servedCustomerCounter, OchaQuantity, accumulativeMoneyEarned, the upgrade lists, charGender
	/// and the volumes, keep their current values.
	/// </summary>
	public void InitData()
	{
		hasTransferredData = false;
		//Player info stuff
		isPlayingFirstTime = true;
		hasInputName = false;
		chapter = 0;
		level = 0;

		// money, diamond and star
		money = 10000;
		star = 0;
		diamond = 10;

		//unlock resto stuff
		unlockedChapters = new bool[7]{true, false, false, false, false, false, false };
		purchasedResto = new bool[7]{ true, false, false, false, false, false, false };
		//minigame stuff
		unlockedLevels = new bool[7*20];
		// Unlocks index i when i % 20 == 0, so indices 0, 20, 40, …, 120 start open: seven of the
		// 140 entries, each at the start of a block of 20.
		for (int i = 0; i < unlockedLevels.Length; i++) {
			if (i % 20 == 0) {
				unlockedLevels[i] = true;
			}else {
				unlockedLevels[i] = false;
			}
		}

		//Shop stuff
		unlockedMiniGames = new bool[7];
		sisHasUnlocked = false;
		johnHasUnlocked = false;
		marioHasUnlocked = false;

		unlockedItems = new List<bool[,]>(); 
		purchasedItems = new List<bool[,]>();
		//Items
		for (int i = 0; i < 8; i++) {
			// Each of the eight item grids is a new 8x4 array with only column 0 set, so the first
			// column of every row starts unlocked; the purchased grids in the next loop start all
			// false.
			this.InitBoolArray = new bool[8,4];
			InitBoolArray[0,0] = true;
			InitBoolArray[1,0] = true;
			InitBoolArray[2,0] = true;
			InitBoolArray[3,0] = true;
			InitBoolArray[4,0] = true;
			InitBoolArray[5,0] = true;
			InitBoolArray[6,0] = true;
			InitBoolArray[7,0] = true;
			unlockedItems.Add(InitBoolArray);
		}
		
		for (int i = 0; i < 8; i++) {
			this.InitBoolArray = new bool[8,4];
			purchasedItems.Add(InitBoolArray);
		}
		
		//Ingredients 
		unlockedIngredients = new List<bool[,]>();
		purchasedIngredients = new List<bool[,]>();
		for (int i = 0; i < 8; i++) {
			// Ingredient grids follow the same pattern as items, but with 6 rows: column 0 is
			// unlocked and nothing is purchased.
			this.InitBoolArray = new bool[6,4];
			InitBoolArray[0,0] = true;
			InitBoolArray[1,0] = true;
			InitBoolArray[2,0] = true;
			InitBoolArray[3,0] = true;
			InitBoolArray[4,0] = true;
			InitBoolArray[5,0] = true;
			unlockedIngredients.Add(InitBoolArray);
		}
		for (int i = 0; i < 8; i++) {
			this.InitBoolArray = new bool[6,4];
			purchasedIngredients.Add(InitBoolArray);
		}
		
		//Drinks 
		unlockedDrinks = new List<bool[,]>();
		purchasedDrinks = new List<bool[,]>();
		for (int i = 0; i < 8; i++) {
			// Drinks differ from items and ingredients: their unlocked grids open columns 0 and 1,
			// and the purchased grids below already mark column 0 of every row as bought.
			this.InitBoolArray = new bool[6,4]{{true, true, false, false }, {true, true, false, false }, {true, true, false, false },
				{true, true, false, false }, {true, true, false, false }, {true, true, false, false }};
			unlockedDrinks.Add(InitBoolArray);
		}
		for (int i = 0; i < 8; i++) {
			this.InitBoolArray = new bool[6,4];
			InitBoolArray[0,0] = true;
			InitBoolArray[1,0] = true;
			InitBoolArray[2,0] = true;
			InitBoolArray[3,0] = true;
			InitBoolArray[4,0] = true;
			InitBoolArray[5,0] = true;
			purchasedDrinks.Add(InitBoolArray);
		}

		//Items Per Chapter
		this.ItemPurchasedPerChapter = new int[7];
		PurchasedArtists = new bool[7];

		//level data stuff
		CompletedLevelAmt = new int[7];
		for (int i = 0; i < CompletedLevelAmt.Length; i++) {
			CompletedLevelAmt[i] = 0;
		}

		levelHighScore = new int[7*20];
		for (int i = 0; i < levelHighScore.Length; i++) {
			levelHighScore[i] = 0;
		}
		levelStarCollected = new int[7*20];
		for (int i = 0; i < levelStarCollected.Length; i++) {
			levelStarCollected[i] = 0;
		}
		minigameStarCollected = new int[7];
		for (int i = 0; i < minigameStarCollected.Length; i++) {
			minigameStarCollected[i] = 0;
		}

		//bonus and gallery stuff
		hasReceivedDailyBonus = false;
		lastDayReceivedDailyBonus = 0;
		hasReceivedFB9GAGBonus = false;
		hasReceivedTwitter9GAGBonus = false;
		hasReceivedInstagram9GAGBonus = false;
		hasReceivedFBFentazaBonus = false;
		hasReceivedTwitterFentazaBonus = false;
		hasReceivedInstagramFentazaBonus = false;
		hasReceivedRateBonus = false;
		lastCheckedDay = 0;
		lastCheckedMonth = 0;
		dailyBonusCounter = 0;
		isBonusAvailable = new bool[7];
		isBonusClaimed = new bool[7];
		finishedLevelCounter = 0;
		isAlreadyRateUs = false;
		GhostIsAppeared = false;
		MJIsAppeared = false;
	}

	/// <summary>
	/// Only positive amounts count; zero or negative input does nothing. The running total is
	/// submitted to the leaderboard as an int and then saved under the slot-independent key, so it
	/// grows across all slots.
	/// </summary>
	public void AddAccumulativeMoneyEarned(int amount)
	{
		if (amount > 0) {

			accumulativeMoneyEarned += amount;

			Debug.Log("[GameData] accumulativeMoneyEarned = " + accumulativeMoneyEarned);

			SocialPlatformController.Instance.SubmitScoreLeaderboard((int)accumulativeMoneyEarned);

			
			ES2.Save((int)accumulativeMoneyEarned, "accumulativeMoneyEarned");
		}
	}

	/// <summary>
	/// Adds the amount, clamps the result to at most 9,999,999, then writes the slot's money key at
	/// once. For example, 9,999,990 plus 20 gives 10,000,010, which is stored as 9,999,999. A
	/// negative amount subtracts, and only the upper limit is applied.
	/// </summary>
	public void AddMoney(int amount)
	{
		money += amount;
		money = Mathf.Min((int)money, 9999999);
		
		try {
			ES2.Save((int)money, "money"+playerIndex);
		} catch (ES2InvalidDataException ex) {
			Debug.LogError (ex.Message);
		}
	}
	/// <summary>
	/// Same pattern with a ceiling of 1500. Analytics receives the clamped balance before the save,
	/// so 1490 plus 25 both reports and stores 1500.
	/// </summary>
	public void AddDiamond(int amount)
	{
		diamond += amount;
		diamond = Mathf.Min((int)diamond, 1500);
		AnalyticsManager.Instance.OnAnalyticsDiamondsTracking((int)diamond);
		try {
			ES2.Save((int)diamond, "diamond"+playerIndex);
		} catch (ES2InvalidDataException ex) {
			Debug.LogError (ex.Message);
		}
	}

	public void SaveVolume(){

		try {
			ES2.Save(musicVolume, "musicVolume"+playerIndex);
			ES2.Save(soundVolume,"soundVolume"+playerIndex);
		} catch (ES2InvalidDataException ex) {
			Debug.LogError (ex.Message);
		}

	}

	/// <summary>
	/// Sets both volumes to 1 first, so a slot with no saved volume plays at full level instead of
	/// keeping the previous slot's values.
	/// </summary>
	public void LoadVolume(){

		musicVolume = 1f;
		soundVolume = 1f;

		try {
			if(ES2.Exists("musicVolume"+playerIndex)){
				musicVolume = ES2.Load<float>("musicVolume"+playerIndex);
			}
			if(ES2.Exists("soundVolume"+playerIndex)){
				soundVolume = ES2.Load<float>("soundVolume"+playerIndex);
			}
		} catch (ES2InvalidDataException ex) {
			Debug.LogError (ex.Message);
		}

	}

	public void SaveItemRecord()
	{
		try {
			ES2.Save(UpgradeKeys, "UpgradeKeys" + playerIndex);
			ES2.Save(UpgradeTime, "UpgradeTime" + playerIndex);
		} catch (ES2InvalidDataException ex) {
			Debug.LogError (ex.Message);
		}
	}

	/// <summary>
	/// Replaces a list only when its key exists. Otherwise the list already in memory, possibly
	/// left from another slot, stays in place.
	/// </summary>
	public void LoadItemRecord()
	{
		try {
			if( ES2.Exists ("UpgradeKeys"+ playerIndex)){
				UpgradeKeys = ES2.LoadList<string>("UpgradeKeys" + playerIndex);
			}
			if( ES2.Exists ("UpgradeTime" + playerIndex)){
				UpgradeTime = ES2.LoadList<string> ("UpgradeTime" + playerIndex);
			}
		} catch (ES2InvalidDataException ex) {
			Debug.LogError (ex.Message);
		}
	}
	
	/// <summary>
	/// Writes the main state for the current slot inside one try block, so an
	/// ES2InvalidDataException on any write skips every write after it. It does not save
	/// accumulativeMoneyEarned, OchaQuantity, servedCustomerCounter, the volumes or the upgrade
	/// lists, which have their own save methods. appVersion, the three custom names,
	/// CompletedLevelAmount and adsCounter are written without the slot suffix.
	/// </summary>
	public void SaveProgress()
	{
		try {
		ES2.Save(appVersion, "appVersion");
		ES2.Save(charGender, "charGender" + playerIndex);
		ES2.Save(playerCustomName1, "playerCustomName1");
		ES2.Save(playerCustomName2, "playerCustomName2");
		ES2.Save(playerCustomName3, "playerCustomName3");


		ES2.Save(chapter, "chapter" + playerIndex);
		ES2.Save(level, "level" + playerIndex);
	
		/////////////////////////////////////
		// money & diamond & star
		ES2.Save((int)money, "money" + playerIndex);
		ES2.Save((int)diamond, "diamond"+playerIndex);	
		ES2.Save((int)star, "star" + playerIndex);

		//unlock resto
		ES2.Save(purchasedResto, "purchasedResto" + playerIndex);
	
			//daily Bonus Reward
		ES2.Save(hasReceivedDailyBonus, "hasDailyBonus"+playerIndex);
		ES2.Save(lastDayReceivedDailyBonus, "lastDayBonus"+playerIndex);
		
		/////////////////////////////////////////////

		ES2.Save(hasReceivedFB9GAGBonus, "hasFB9GAGBonus"+playerIndex);
		ES2.Save(hasReceivedTwitter9GAGBonus, "hasTwitter9GAGBonus"+playerIndex);
		ES2.Save(hasReceivedInstagram9GAGBonus, "hasInstagram9GAGBonus"+playerIndex);
		ES2.Save(hasReceivedFBFentazaBonus, "hasFBFentazaBonus"+playerIndex);
		ES2.Save(hasReceivedTwitterFentazaBonus, "hasTwitterFentazaBonus"+playerIndex);
		ES2.Save(hasReceivedInstagramFentazaBonus, "hasInstagramFentazaBonus"+playerIndex);
		ES2.Save(hasReceivedRateBonus, "hasRateBonus"+playerIndex);

		ES2.Save (hasInputName, "hasInputName" + playerIndex);

		//minigame stuff
		ES2.Save(unlockedChapters, "unlockedChapters"+playerIndex);
		ES2.Save(unlockedLevels, "unlockedLevels"+playerIndex);
		ES2.Save(unlockedMiniGames, "unlockedMiniGames"+playerIndex);
		ES2.Save(CompletedLevelAmt, "CompletedLevelAmount");
		
			//High Score record
		ES2.Save(levelHighScore, "levelHighScore"+playerIndex);
		ES2.Save(levelStarCollected, "levelStarCollected"+playerIndex);

		ES2.Save(minigameStarCollected, "minigameStarCollected" + playerIndex);

		//Shop Stuff
		ES2.Save(sisHasUnlocked, "sisHasUnlocked"+playerIndex);
		ES2.Save(johnHasUnlocked, "johnHasUnlocked" + playerIndex);
		ES2.Save(marioHasUnlocked, "marioHasUnlocked" + playerIndex);

		// Grid keys put playerIndex in front and the list position at the end; for example, slot
		// "1" with i 3 gives "1unlockedItems3". The loop indexes 0..7, so each list needs at least
		// the eight entries that InitData provides.
		for (int i = 0; i < 8; i++) {
			ES2.Save(unlockedItems[i], this.playerIndex + "unlockedItems"+i);
			ES2.Save(purchasedItems[i],this.playerIndex + "purchasedItems"+i);
		}
		
		for (int i = 0; i < 8; i++) {
			ES2.Save(unlockedIngredients[i],this.playerIndex + "unlockedIngredients"+i);
			ES2.Save(purchasedIngredients[i],this.playerIndex + "purchasedIngredients"+i);
		}
		
		for (int i = 0; i < 8; i++) {
			ES2.Save(unlockedDrinks[i],this.playerIndex + "unlockedDrinks"+i);
			ES2.Save(purchasedDrinks[i],this.playerIndex + "purchasedDrinks"+i);
		}

		ES2.Save (PurchasedArtists, "PurchasedArtists" + playerIndex);
		ES2.Save (this.ItemPurchasedPerChapter, "ItemPurchasedPerChapter"+playerIndex);

			//generic data stuff
		ES2.Save(isPlayingFirstTime, "firstTimePlay"+playerIndex);
		ES2.Save(hasRemovedAds, "removedAds"+playerIndex);
		ES2.Save(lastCheckedDay, "lastCheckedDay"+playerIndex);
		ES2.Save(lastCheckedMonth, "lastCheckedMonth"+playerIndex);
		ES2.Save(dailyBonusCounter, "dailyBonusCounter"+playerIndex);
		ES2.Save(isBonusAvailable, "isBonusAvailable"+playerIndex);
		ES2.Save(isBonusClaimed, "isBonusClaimed"+playerIndex);
		ES2.Save(adsCounter, "adsCounter");
		ES2.Save(finishedLevelCounter, "finishedLevelCounter"+playerIndex);
		ES2.Save(isAlreadyRateUs, "isAlreadyRateUs"+playerIndex);
		ES2.Save (isBoughtStarterPack1, "isBoughtStarterPack1"+playerIndex);
		ES2.Save (isBoughtStarterPack2, "isBoughtStarterPack2"+playerIndex);
		ES2.Save (GhostIsAppeared, "GhostIsAppeared"+playerIndex);
		ES2.Save (MJIsAppeared, "MJIsAppeared"+playerIndex);
		ES2.Save(alreadyPurchaseIAP, "alreadyPurchaseIAP"+playerIndex);

		} catch (ES2InvalidDataException ex) {
			Debug.LogError (ex.Message);
		}

	}

	/// <summary>
	/// Overlays saved values on the current fields and reads each key only if it exists, so
	/// anything missing keeps its InitData default or whatever it held before. One-dimensional
	/// arrays are merged by length: a saved array at least as long as the default replaces it, and
	/// a shorter one is copied into the front of the existing array. Only ES2InvalidDataException
	/// is caught, and it stops the rest of the load.
	/// </summary>
	public void LoadGame()
	{		
		try {

			if (ES2.Exists ("charGender" + playerIndex)) {
				this.charGender = ES2.Load<string> ("charGender" + playerIndex);
			}
			if (ES2.Exists ("playerCustomName1")) {
				this.playerCustomName1 = ES2.Load<string> ("playerCustomName1");
			}
			if (ES2.Exists ("playerCustomName2")) {
				this.playerCustomName2 = ES2.Load<string> ("playerCustomName2");
			}
			if (ES2.Exists ("playerCustomName3")) {
				this.playerCustomName3 = ES2.Load<string> ("playerCustomName3");
			}
			if (ES2.Exists ("chapter" + playerIndex)) {
				this.chapter = ES2.Load<int> ("chapter" + playerIndex);
			}
			if (ES2.Exists ("level" + playerIndex)) {
				this.level = ES2.Load<int> ("level" + playerIndex);
			}
		
			if (ES2.Exists ("money" + playerIndex)) {
				this.money = ES2.Load<int> ("money" + playerIndex);
			} else {
				Debug.Log ("the save : money " + playerIndex + "does not exist.");
			}
			if (ES2.Exists ("accumulativeMoneyEarned")) {
				this.accumulativeMoneyEarned = ES2.Load<int> ("accumulativeMoneyEarned");
			} else {
				Debug.Log ("the save : accumulativeMoneyEarned does not exist.");
			}
			if (ES2.Exists ("diamond" + playerIndex)) {
				this.diamond = ES2.Load<int> ("diamond" + playerIndex);
			}
			if (ES2.Exists ("star" + playerIndex)) {
				this.star = ES2.Load<int> ("star" + playerIndex);
			}
			if (ES2.Exists ("purchasedResto" + playerIndex)) {
				tempBoolArray = ES2.LoadArray<bool> ("purchasedResto" + playerIndex);
				// For a shorter saved array, the whole existing array is cleared before the copy,
				// so entries past the saved length end up false instead of keeping values from the
				// defaults or an earlier load.
				if (tempBoolArray.Length < purchasedResto.Length) {
					for (int i = 0; i < purchasedResto.Length; i++) {
						purchasedResto [i] = false;
					}

					for (int i = 0; i < tempBoolArray.Length; i++) {
						purchasedResto [i] = tempBoolArray [i];
					}
				} else {
					purchasedResto = tempBoolArray;
				}
			}
			if (ES2.Exists ("unlockedChapters" + playerIndex)) {
				tempBoolArray = ES2.LoadArray<bool> ("unlockedChapters" + playerIndex);
				if (tempBoolArray.Length < unlockedChapters.Length) {
					for (int i = 0; i < unlockedChapters.Length; i++) {
						unlockedChapters [i] = false;
					}

					for (int i = 0; i < tempBoolArray.Length; i++) {
						unlockedChapters [i] = tempBoolArray [i];
					}
				} else {
					unlockedChapters = tempBoolArray;
				}
			}
			if (ES2.Exists ("hasDailyBonus" + playerIndex)) {
				this.hasReceivedDailyBonus = ES2.Load<bool> ("hasDailyBonus" + playerIndex);
			}
			if (ES2.Exists ("lastDayBonus" + playerIndex)) {
				this.lastDayReceivedDailyBonus = ES2.Load<int> ("lastDayBonus" + playerIndex);
			}
			if (ES2.Exists ("hasFB9GAGBonus" + playerIndex)) {
				this.hasReceivedFB9GAGBonus = ES2.Load<bool> ("hasFB9GAGBonus" + playerIndex);
			}
			if (ES2.Exists ("hasTwitter9GAGBonus" + playerIndex)) {
				this.hasReceivedTwitter9GAGBonus = ES2.Load<bool> ("hasTwitter9GAGBonus" + playerIndex);
			}
			if (ES2.Exists ("hasInstagram9GAGBonus" + playerIndex)) {
				this.hasReceivedInstagram9GAGBonus = ES2.Load<bool> ("hasInstagram9GAGBonus" + playerIndex);
			}
			if (ES2.Exists ("hasFBFentazaBonus" + playerIndex)) {
				this.hasReceivedFBFentazaBonus = ES2.Load<bool> ("hasFBFentazaBonus" + playerIndex);
			}
			if (ES2.Exists ("hasTwitterFentazaBonus" + playerIndex)) {
				this.hasReceivedTwitterFentazaBonus = ES2.Load<bool> ("hasTwitterFentazaBonus" + playerIndex);
			}
			if (ES2.Exists ("hasInstagramFentazaBonus" + playerIndex)) {
				this.hasReceivedInstagramFentazaBonus = ES2.Load<bool> ("hasInstagramFentazaBonus" + playerIndex);
			}
			if (ES2.Exists ("hasRateBonus" + playerIndex)) {
				this.hasReceivedRateBonus = ES2.Load<bool> ("hasRateBonus" + playerIndex);
			}
			if (ES2.Exists ("hasInputName" + playerIndex)) {
				this.hasInputName = ES2.Load<bool> ("hasInputName" + playerIndex);
			}
			if (ES2.Exists ("unlockedLevels" + playerIndex)) {
				tempBoolArray = ES2.LoadArray<bool> ("unlockedLevels" + playerIndex);
				// Unlike purchasedResto, the remaining entries are not cleared here. A saved
				// 100-entry array overwrites indices 0..99, while 100..139 keep what they held;
				// after InitData, that means 100 and 120 stay unlocked.
				if (tempBoolArray.Length < unlockedLevels.Length) {
					for (int i = 0; i < tempBoolArray.Length; i++) {
						unlockedLevels [i] = tempBoolArray [i];
					}
				} else {
					unlockedLevels = tempBoolArray;
				}
			}
			if (ES2.Exists ("unlockedMiniGames" + playerIndex)) {
				tempBoolArray = ES2.LoadArray<bool> ("unlockedMiniGames" + playerIndex);
				if (tempBoolArray.Length < unlockedMiniGames.Length) {
					for (int i = 0; i < tempBoolArray.Length; i++) {
						unlockedMiniGames [i] = tempBoolArray [i];
					}
				} else {
					unlockedMiniGames = tempBoolArray;
				}
			}
			if (ES2.Exists ("CompletedLevelAmount")) {
				tempIntArray = ES2.LoadArray<int> ("CompletedLevelAmount");
				// Read from the shared key, so every slot loads the same completed-level counts.
				if (tempIntArray.Length < CompletedLevelAmt.Length) {
					for (int i = 0; i < tempIntArray.Length; i++) {
						CompletedLevelAmt [i] = tempIntArray [i];
					}
				} else {
					CompletedLevelAmt = tempIntArray;
				}
			}
			if (ES2.Exists ("levelHighScore" + playerIndex)) {
				tempIntArray = ES2.LoadArray<int> ("levelHighScore" + playerIndex);
				if (tempIntArray.Length < levelHighScore.Length) {
					for (int i = 0; i < tempIntArray.Length; i++) {
						levelHighScore [i] = tempIntArray [i];
					}
				} else {
					levelHighScore = tempIntArray;
				}
			}
			if (ES2.Exists ("levelStarCollected" + playerIndex)) {
				tempIntArray = ES2.LoadArray<int> ("levelStarCollected" + playerIndex);
				if (tempIntArray.Length < levelStarCollected.Length) {
					for (int i = 0; i < tempIntArray.Length; i++) {
						levelStarCollected [i] = tempIntArray [i];
					}
				} else {
					levelStarCollected = tempIntArray;
				}
			}
			if (ES2.Exists ("minigameStarCollected" + playerIndex)) {
				tempIntArray = ES2.LoadArray<int> ("minigameStarCollected" + playerIndex);
				if (tempIntArray.Length < minigameStarCollected.Length) {
					for (int i = 0; i < tempIntArray.Length; i++) {
						minigameStarCollected [i] = tempIntArray [i];
					}
				} else {
					minigameStarCollected = tempIntArray;
				}
			}

			if (ES2.Exists ("sisHasUnlocked" + playerIndex)) {
				this.sisHasUnlocked = ES2.Load<bool> ("sisHasUnlocked" + playerIndex);
			}
			if (ES2.Exists ("johnHasUnlocked" + playerIndex)) {
				this.johnHasUnlocked = ES2.Load<bool> ("johnHasUnlocked" + playerIndex);
			}
			if (ES2.Exists ("marioHasUnlocked" + playerIndex)) {
				this.marioHasUnlocked = ES2.Load<bool> ("marioHasUnlocked" + playerIndex);
			}

			// Each grid is replaced whole, with no check that its shape matches the default. The
			// loop runs over the current list count, which is eight after InitData, and the paired
			// purchased grid uses the same index.
			for (int i = 0; i < unlockedItems.Count; i++) {
				if (ES2.Exists (playerIndex + "unlockedItems" + i)) {
					unlockedItems [i] = ES2.Load2DArray<bool> ("" + playerIndex + "unlockedItems" + i);
				}
				if (ES2.Exists (playerIndex + "purchasedItems" + i)) {
					purchasedItems [i] = ES2.Load2DArray<bool> ("" + playerIndex + "purchasedItems" + i);
				}
			}

			for (int i = 0; i < unlockedIngredients.Count; i++) {
				if (ES2.Exists (playerIndex + "unlockedIngredients" + i)) {
					unlockedIngredients [i] = ES2.Load2DArray<bool> (playerIndex + "unlockedIngredients" + i);
				}
				if (ES2.Exists (playerIndex + "purchasedIngredients" + i)) {
					purchasedIngredients [i] = ES2.Load2DArray<bool> (playerIndex + "purchasedIngredients" + i);
				}
			}


			for (int i = 0; i < unlockedDrinks.Count; i++) {
				if (ES2.Exists (playerIndex + "unlockedDrinks" + i)) {
					unlockedDrinks [i] = ES2.Load2DArray<bool> (playerIndex + "unlockedDrinks" + i);
				}
				if (ES2.Exists (playerIndex + "purchasedDrinks" + i)) {
					purchasedDrinks [i] = ES2.Load2DArray<bool> (playerIndex + "purchasedDrinks" + i);
				}
			}

			if (ES2.Exists ("PurchasedArtists" + playerIndex)) {
				tempBoolArray = ES2.LoadArray<bool> ("PurchasedArtists" + playerIndex);
				// PurchasedArtists and ItemPurchasedPerChapter follow the clear-then-copy rule
				// used for purchasedResto.
				if (tempBoolArray.Length < PurchasedArtists.Length) {
					for (int i = 0; i < PurchasedArtists.Length; i++) {
						PurchasedArtists [i] = false;
					}

					for (int i = 0; i < tempBoolArray.Length; i++) {
						PurchasedArtists [i] = tempBoolArray [i];
					}
				} else {
					PurchasedArtists = tempBoolArray;
				}
			}
			if (ES2.Exists ("ItemPurchasedPerChapter" + playerIndex)) {
				tempIntArray = ES2.LoadArray<int> ("ItemPurchasedPerChapter" + playerIndex);
				if (tempIntArray.Length < ItemPurchasedPerChapter.Length) {
					for (int i = 0; i < ItemPurchasedPerChapter.Length; i++) {
						ItemPurchasedPerChapter [i] = 0;
					}

					for (int i = 0; i < tempIntArray.Length; i++) {
						ItemPurchasedPerChapter [i] = tempIntArray [i];
					}

				} else {
					ItemPurchasedPerChapter = tempIntArray;
				}
			}
		
		
			if (ES2.Exists ("firstTimePlay" + playerIndex)) {
				isPlayingFirstTime = ES2.Load<bool> ("firstTimePlay" + playerIndex);
			}
			if (ES2.Exists ("removedAds" + playerIndex)) {
				hasRemovedAds = ES2.Load<bool> ("removedAds" + playerIndex);
			}
			if (ES2.Exists ("lastCheckedDay" + playerIndex)) {
				lastCheckedDay = ES2.Load<int> ("lastCheckedDay" + playerIndex);
			}
			if (ES2.Exists ("lastCheckedMonth" + playerIndex)) {
				lastCheckedMonth = ES2.Load<int> ("lastCheckedMonth" + playerIndex);
			}
			if (ES2.Exists ("dailyBonusCounter" + playerIndex)) {
				dailyBonusCounter = ES2.Load<int> ("dailyBonusCounter" + playerIndex);
			}
			if (ES2.Exists ("isBonusAvailable" + playerIndex)) {
				this.isBonusAvailable = ES2.LoadArray<bool> ("isBonusAvailable" + playerIndex);
				// Array.Resize fills the new slots with false, so a saved array of length 5 gets
				// indices 5 and 6 set to false.
				if (this.isBonusAvailable.Length < 7) {
					Array.Resize<bool> (ref this.isBonusAvailable, 7);
				}
			}
			if (ES2.Exists ("isBonusClaimed" + playerIndex)) {
				this.isBonusClaimed = ES2.LoadArray<bool> ("isBonusClaimed" + playerIndex);
				if (this.isBonusClaimed.Length < 7) {
					Array.Resize<bool> (ref this.isBonusClaimed, 7);
				}
			}
			if (ES2.Exists ("adsCounter")) {
				adsCounter = ES2.Load<int> ("adsCounter");
			}
			if (ES2.Exists ("finishedLevelCounter" + playerIndex)) {
				finishedLevelCounter = ES2.Load<int> ("finishedLevelCounter" + playerIndex);
			}
			if (ES2.Exists ("isAlreadyRateUs" + playerIndex)) {
				isAlreadyRateUs = ES2.Load<bool> ("isAlreadyRateUs" + playerIndex);
			}
			if (ES2.Exists ("isBoughtStarterPack1" + playerIndex)) {
				this.isBoughtStarterPack1 = ES2.Load<bool> ("isBoughtStarterPack1" + playerIndex); 
			}
			if (ES2.Exists ("isBoughtStarterPack2" + playerIndex)) {
				this.isBoughtStarterPack2 = ES2.Load<bool> ("isBoughtStarterPack2" + playerIndex);
			}
			if (ES2.Exists ("GhostIsAppeared" + playerIndex)) {
				this.GhostIsAppeared = ES2.Load<bool> ("GhostIsAppeared" + playerIndex);
			}
			if (ES2.Exists ("MJIsAppeared" + playerIndex)) {
				this.MJIsAppeared = ES2.Load<bool> ("MJIsAppeared" + playerIndex);
			}

			if(ES2.Exists("alreadyPurchaseIAP" + playerIndex)){
				this.alreadyPurchaseIAP = ES2.Load<bool>("alreadyPurchaseIAP" + playerIndex);
			}
			// servedCustomerCounter is always assigned, from the key when present and otherwise 0,
			// so it never carries over from a previously loaded slot.
			if(ES2.Exists("servedCustomerCounter" + playerIndex))
			{
				this.servedCustomerCounter = ES2.Load<int>("servedCustomerCounter" + playerIndex);
			}
			if( !ES2.Exists("servedCustomerCounter" + playerIndex))
			{
				this.servedCustomerCounter = 0;
			}

		} catch (ES2InvalidDataException ex) {
			Debug.LogError (ex.Message);
		}
	}

	/// <summary>
	/// Runs the legacy copy only when a stored appVersion is 1.0 or lower; "0.9" or "1.0"
	/// transfers, while "1.1" does not. It then always writes the current appVersion, which is the
	/// value a later run compares. With no stored appVersion, no transfer happens and the current
	/// version is just saved. A string that System.Version cannot parse raises an exception that
	/// the ES2 catch does not handle.
	/// </summary>
	public void CheckVersionAndPerformTransfer()
	{
		try{
		if(ES2.Exists ("appVersion"))
		{
			System.Version savedVersion = new System.Version(ES2.Load<string>("appVersion"));

			Debug.Log("Saved appVersion : " + savedVersion);

			System.Version version1 = new System.Version("1.0");

			if(savedVersion.CompareTo(version1) <= 0){
				Debug.Log("The saved version is older or same than ver 1.0.");
				TransferFromPreviousData();
			}else{
				Debug.Log("The current version is newer than ver 1.0. Transfer will not be performed.");
			}

		}

			SaveAppVersion();
		} catch (ES2InvalidDataException ex) {
			Debug.LogError (ex.Message);
		}
	}

	/// <summary>
	/// Copies data saved under bare key names into slot 0. Setting playerIndex to null makes every
	/// key built from it equal to the bare name ("money" + null is "money"), so LoadGame,
	/// LoadItemRecord and LoadOcha read the old keys; switching to "0" before SaveProgress writes
	/// them as slot 0 keys. Whether any old data exists is decided only by the bare "money" key.
	/// </summary>
	public void TransferFromPreviousData()
	{
		Debug.Log("Transferring data.. " );

		if (ES2.Exists("money")) {

			this.playerIndex = null;
			
			LoadGame(); 
			LoadItemRecord(); //load current item information
			LoadOcha();

			this.playerIndex = "0";

			// SaveProgress does not write OchaQuantity or the upgrade lists, so those reach slot 0
			// keys only when SaveOcha and SaveItemRecord run. The bare keys read above are not
			// deleted.
			SaveProgress(); 

			// Records slot 0 as the chosen slot; the PlayerIndex getter parses "0" back to 0 for
			// the save.
			SaveChosenPlayerIndex();

			Debug.Log("Data transfer finished.");

		}else{
			Debug.Log("Data transfer was not performed because there is no previous data on the device.");
		}
	}

	public void SaveAppVersion()
	{
		try {
			Debug.Log ("Saving App Version");		
			ES2.Save (appVersion, "appVersion");
		} catch (ES2InvalidDataException ex) {
			Debug.LogError (ex.Message);
		}

	}

	public void SaveChosenPlayerIndex()
	{
		try {
			Debug.Log("Saving Chosen player");

			ES2.Save(PlayerIndex, "chosenPlayerIndex");
		} catch (ES2InvalidDataException ex) {
			Debug.LogError (ex.Message);
		}
	}

	/// <summary>
	/// Without a stored choice it falls back to "0", assigned directly so the setter's log does not
	/// run. With a stored choice, the setter turns the int back into its string.
	/// </summary>
	public void LoadChosenPlayerIndex()
	{
		try {
			Debug.Log ("Loading Chosen player");
			if (ES2.Exists ("chosenPlayerIndex")) {
				this.PlayerIndex = ES2.Load<int> ("chosenPlayerIndex");
			} else {
				this.playerIndex = "0";
			}
		} catch (ES2InvalidDataException ex) {
			Debug.LogError (ex.Message);
		}
	
	}

	#region New Load Save Game

	/// <summary>
	/// Builds display strings for one slot directly from storage and leaves the loaded fields
	/// alone. The chapter is stored zero-based and shown one-based, so a stored 2 shows "3". Each
	/// missing key shows " - ", and firstTimePlay appears as "True" or "False". Returns null
	/// instead of a partial dictionary if ES2 reports invalid data.
	/// </summary>
	public Dictionary<string, string> GetDataForSaveScreen(int playerID)
	{
		Dictionary<string, string> DataStringValues = new Dictionary<string, string> ();

		try {
			if (ES2.Exists ("chapter" + playerID.ToString ())) {
				DataStringValues.Add ("chapter", (ES2.Load<int> ("chapter" + playerID.ToString ()) + 1).ToString ());
			} else {
				DataStringValues.Add ("chapter", " - ");
			}
			if (ES2.Exists ("money" + playerID.ToString ())) {
				// Money and diamond pass through SecureInt before ToString, while star is
				// formatted straight from the int.
				DataStringValues.Add ("money", ((SecureInt)ES2.Load<int> ("money" + playerID.ToString ())).ToString());
			} else {
				DataStringValues.Add ("money", " - ");
			}
			if (ES2.Exists ("diamond" + playerID.ToString ())) {
				DataStringValues.Add ("diamond", ((SecureInt)ES2.Load<int> ("diamond" + playerID.ToString ())).ToString ());
			} else {
				DataStringValues.Add ("diamond", " - ");
			}

			if (ES2.Exists ("star" + playerID.ToString ())) {
				DataStringValues.Add ("star", ES2.Load<int> ("star" + playerID.ToString ()).ToString ());
			} else {
				DataStringValues.Add ("star", " - ");
			}

			if (ES2.Exists ("firstTimePlay" + playerID.ToString ())) {
				DataStringValues.Add ("firstTimePlay", ES2.Load<bool> ("firstTimePlay" + playerID.ToString ()).ToString ());
			} else {
				DataStringValues.Add ("firstTimePlay", " - ");
			}
	
		} catch (ES2InvalidDataException ex) {
			Debug.LogError (ex.Message);
			return null;
		}
			return DataStringValues;
	}

	/// <summary>
	/// Deletes one slot's keys by number and deletes only keys that exist. It changes no in-memory
	/// fields, so if the erased slot is the loaded one, the fields still hold its data. Shared keys
	/// such as accumulativeMoneyEarned, CompletedLevelAmount, adsCounter and chosenPlayerIndex are
	/// left, as are this slot's isBoughtStarterPack1/2 and alreadyPurchaseIAP keys.
	/// </summary>
	public void EraseGame(int idx)
	{
		Debug.Log ("Erasing progress from Player Index : " + idx);
		try {	
			if (ES2.Exists ("charGender" + idx)) {
				ES2.Delete ("charGender" + idx);
			}
			// Custom names are numbered from 1 and slots from 0, so slot 0 maps to
			// playerCustomName1. An existing name is replaced with the default "Profile N" instead
			// of being left missing.
			if (ES2.Exists ("playerCustomName" + (idx + 1).ToString ())) {
				ES2.Delete ("playerCustomName" + (idx + 1).ToString ());
				switch (idx + 1) {
				case 1:
					ES2.Save ("Profile 1", "playerCustomName1");
					break;
				case 2:
					ES2.Save ("Profile 2", "playerCustomName2");
					break;
				case 3:
					ES2.Save ("Profile 3", "playerCustomName3");
					break;
				}
			}
			if (ES2.Exists ("chapter" + idx)) {
				ES2.Delete ("chapter" + idx);
			}
			if (ES2.Exists ("level" + idx)) {
				ES2.Delete ("level" + idx);
			}
			if (ES2.Exists ("money" + idx)) {
				ES2.Delete ("money" + idx);
			}
			if (ES2.Exists ("diamond" + idx)) {
				ES2.Delete ("diamond" + idx);
			}
			if (ES2.Exists ("star" + idx)) {
				ES2.Delete ("star" + idx);
			}
			if (ES2.Exists ("purchasedResto" + idx)) {
				ES2.Delete ("purchasedResto" + idx);
			}
			if (ES2.Exists ("unlockedChapters" + idx)) {
				ES2.Delete ("unlockedChapters" + idx);
			}
			if (ES2.Exists ("hasDailyBonus" + idx)) {
				ES2.Delete ("hasDailyBonus" + idx);
			}
			if (ES2.Exists ("lastDayBonus" + idx)) {
				ES2.Delete ("lastDayBonus" + idx);
			}
			if (ES2.Exists ("hasFB9GAGBonus" + idx)) {
				ES2.Delete ("hasFB9GAGBonus" + idx);
			}
			if (ES2.Exists ("hasTwitter9GAGBonus" + idx)) {
				ES2.Delete ("hasTwitter9GAGBonus" + idx);
			}
			if (ES2.Exists ("hasInstagram9GAGBonus" + idx)) {
				ES2.Delete ("hasInstagram9GAGBonus" + idx);
			}
			if (ES2.Exists ("hasFBFentazaBonus" + idx)) {
				ES2.Delete ("hasFBFentazaBonus" + idx);
			}
			if (ES2.Exists ("hasTwitterFentazaBonus" + idx)) {
				ES2.Delete ("hasTwitterFentazaBonus" + idx);
			}
			if (ES2.Exists ("hasInstagramFentazaBonus" + idx)) {
				ES2.Delete ("hasInstagramFentazaBonus" + idx);
			}
			if (ES2.Exists ("hasRateBonus" + idx)) {
				ES2.Delete ("hasRateBonus" + idx);
			}
			if (ES2.Exists ("hasInputName" + idx)) {
				ES2.Delete ("hasInputName" + idx);
			}
			if (ES2.Exists ("unlockedLevels" + idx)) {
				ES2.Delete ("unlockedLevels" + idx);
			}
			if (ES2.Exists ("unlockedMiniGames" + idx)) {
				ES2.Delete ("unlockedMiniGames" + idx);
			}
			if (ES2.Exists ("levelHighScore" + idx)) {
				ES2.Delete ("levelHighScore" + idx);
			}
			if (ES2.Exists ("levelStarCollected" + idx)) {
				ES2.Delete ("levelStarCollected" + idx);
			}
			if (ES2.Exists ("minigameStarCollected" + idx)) {
				ES2.Delete ("minigameStarCollected" + idx);
			}

			if (ES2.Exists ("sisHasUnlocked" + idx)) {
				ES2.Delete ("sisHasUnlocked" + idx);
			}
			if (ES2.Exists ("johnHasUnlocked" + idx)) {
				ES2.Delete ("johnHasUnlocked" + idx);
			}
			if (ES2.Exists ("marioHasUnlocked" + idx)) {
				ES2.Delete ("marioHasUnlocked" + idx);
			}

			// One loop clears all six grid kinds, using the item list's count (eight after
			// InitData) as the index range for each, with keys like "2purchasedDrinks5" for slot
			// 2.
			for (int i = 0; i < unlockedItems.Count; i++) {
				if (ES2.Exists (idx + "unlockedItems" + i)) {
					ES2.Delete (idx + "unlockedItems" + i);
				}

				if (ES2.Exists (idx + "purchasedItems" + i)) {
					ES2.Delete (idx + "purchasedItems" + i);
				}

				if (ES2.Exists (idx + "unlockedIngredients" + i)) {
					ES2.Delete (idx + "unlockedIngredients" + i);
				}

				if (ES2.Exists (idx + "purchasedIngredients" + i)) {
					ES2.Delete (idx + "purchasedIngredients" + i);
				}

				if (ES2.Exists (idx + "unlockedDrinks" + i)) {
					ES2.Delete (idx + "unlockedDrinks" + i);
				}

				if (ES2.Exists (idx + "purchasedDrinks" + i)) {
					ES2.Delete (idx + "purchasedDrinks" + i);
				}
			}
			if (ES2.Exists ("PurchasedArtists" + idx)) {
				ES2.Delete ("PurchasedArtists" + idx);
			}
			if (ES2.Exists ("ItemPurchasedPerChapter" + idx)) {
				ES2.Delete ("ItemPurchasedPerChapter" + idx);
			}
			if (ES2.Exists ("firstTimePlay" + idx)) {
				ES2.Delete ("firstTimePlay" + idx);
			}
			if (ES2.Exists ("removedAds" + idx)) {
				ES2.Delete ("removedAds" + idx);
			}
			if (ES2.Exists ("lastCheckedDay" + idx)) {
				ES2.Delete ("lastCheckedDay" + idx);
			}
			if (ES2.Exists ("lastCheckedMonth" + idx)) {
				ES2.Delete ("lastCheckedMonth" + idx);
			}
			if (ES2.Exists ("dailyBonusCounter" + idx)) {
				ES2.Delete ("dailyBonusCounter" + idx);
			}
			if (ES2.Exists ("isBonusAvailable" + idx)) {
				ES2.Delete ("isBonusAvailable" + idx);
			}
			if (ES2.Exists ("isBonusClaimed" + idx)) {
				ES2.Delete ("isBonusClaimed" + idx);
			}
			if (ES2.Exists ("finishedLevelCounter" + idx)) {
				ES2.Delete ("finishedLevelCounter" + idx);
			}
			if (ES2.Exists ("isAlreadyRateUs" + idx)) {
				ES2.Delete ("isAlreadyRateUs" + idx);
			}
			if (ES2.Exists ("GhostIsAppeared" + idx)) {
				ES2.Delete ("GhostIsAppeared" + idx);
			}
			if (ES2.Exists ("MJIsAppeared" + idx)) {
				ES2.Delete ("MJIsAppeared" + idx);
			}
			if (ES2.Exists ("servedCustomerCounter" + idx)) {
				ES2.Delete ("servedCustomerCounter" + idx);
			}
			if (ES2.Exists ("OchaQuantity" + idx)) {
				ES2.Delete ("OchaQuantity" + idx);
			}
			if (ES2.Exists ("UpgradeKeys" + idx)) {
				ES2.Delete ("UpgradeKeys" + idx);
			}
			if (ES2.Exists ("UpgradeTime" + idx)) {
				ES2.Delete ("UpgradeTime" + idx);
			}
			// Keeps the running version, so the next CheckVersionAndPerformTransfer does not copy
			// the old unsuffixed data over profile 0 again.
			if (ES2.Exists ("appVersion")) {
				ES2.Save (appVersion, "appVersion");
			}
			if(ES2.Exists("hasTransferredData")){
				ES2.Delete("hasTransferredData");
			}

		} catch (ES2InvalidDataException ex) {
			Debug.LogError (ex.Message);
		}
	}

	#endregion
}
