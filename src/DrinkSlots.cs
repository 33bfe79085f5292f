/*
 * Runs one drink slot on the rack, from locking and upgrade tier through brewing refills to
 * dragging drinks out. Start either locks the slot for the current chapter or reads the highest
 * purchased tier, then starts two loops that poll every 0.1 s. UpdateDrinkQuantity refreshes the
 * labels, and CheckDrinkQueue turns a queued refill into a loading bar plus a BuyDrink timer. A
 * tap queues a refill, and a drag spawns a pooled Drink that follows the finger until release
 * raises the drink drag-end event. OnDisable clears both running flags so the loops exit on their
 * next tick.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using Edelweiss.Coroutine;

public class DrinkSlots : MonoBehaviour {
	
	public GameObject quantityLabel;
	public GameObject queueQuantityLabel;
	public GameObject Lid;
	public tk2dTextMesh quantityTextMesh;
	public bool updateQuantityIsRunning = false;
	public bool checkQueueIsRunning = false;
	
	private GameObject drink;
	private Transform drinkObj;
	public int ingredientQuantity;
	private int MaxQuantity;
	private int drinkProfitBonus;
	public GameObject productImage;
	public bool ingredientIsCreated = false;
	public bool isDraggingIngredient = false;
	public bool slotIsPressed = false;
	public GameObject rackController;
	public int slotNumber;
	private tk2dSprite sprite;
	private string spriteName;
	private string drinkName;
	private bool isCreating = false;
	private int drinkQueueLength = 0;
	private float drinkTime;
	private Vector3 DragPosition;
	private Drink DragDrink;
	private tk2dSprite DragSprite;
	
	private int ingredientDragIndex = -1;
	
	void Start() {
		bool isLocked = false;
		// The cutoff grows one slot per chapter: slots above 3 lock in chapter 0, above 4 in
		// chapter 1 and above 5 in chapter 2, and no slot locks in any other chapter.
		if(slotNumber>3 && LevelData.Instance.chapter == 0){
			isLocked = true;
		}else if(slotNumber>4 && LevelData.Instance.chapter == 1){
			isLocked = true;
		}else if(slotNumber>5 && LevelData.Instance.chapter == 2){
			isLocked = true;
		}
		if(isLocked){
			// A locked slot never starts its loops, so nothing later hides the lid shown here.
			gameObject.collider.enabled = false;
			//Let enabled to show lid
			quantityLabel.SetActive(false);
			queueQuantityLabel.SetActive(false);
			Lid.SetActive(true);
		}else{
			spriteName = "drink_"+RecipeController.Instance.drinkNameArray[slotNumber];
			spriteName = spriteName.ToLower();
			sprite = productImage.GetComponent<tk2dSprite>();
			// Tiers are scanned from 3 down to 0, so the highest purchased tier sets the sprite,
			// capacity, brew time and profit bonus. If no tier is purchased, MaxQuantity stays 0
			// and a tap can never queue a refill.
			for(int i=3;i>=0;i--){
				if(GameData.Instance.purchasedDrinks[LevelData.Instance.chapter][slotNumber-1,i]){
					drinkName = (slotNumber-1)+"_"+i;
					sprite.spriteId = sprite.GetSpriteIdByName(drinkName);
					MaxQuantity = UpgradeItemData.DrinkUpgradeQuantity[i];
					drinkTime = UpgradeItemData.DrinkTime[i];
					drinkProfitBonus = UpgradeItemData.DrinkUpgradeProfit[i];
					break;
				}
			}
			quantityTextMesh = quantityLabel.GetComponent<tk2dTextMesh>();
			this.StartSafeCoroutine(UpdateDrinkQuantity());
			this.StartSafeCoroutine(CheckDrinkQueue());
		}
	}
	
	void OnEnable() {
		//Events
		EasyTouch.On_TouchDown += On_TouchDown;;		
		EasyTouch.On_TouchUp += On_TouchUp;
		EasyTouch.On_Drag += On_Drag;
		EasyTouch.On_DragStart += On_DragStart;
		EasyTouch.On_DragEnd += On_DragEnd;
		EventsManager.onDrinkFinishProcessingE += OnDrinkFinish;
	}
	
	void OnDisable() {
		EasyTouch.On_TouchDown -= On_TouchDown;
		EasyTouch.On_TouchUp -= On_TouchUp;
		EasyTouch.On_Drag -= On_Drag;
		EasyTouch.On_DragStart -= On_DragStart;
		EasyTouch.On_DragEnd -= On_DragEnd;
		EventsManager.onDrinkFinishProcessingE -= OnDrinkFinish;
		
		updateQuantityIsRunning = false;
		checkQueueIsRunning = false;
	}
	
	void On_TouchDown(Gesture gesture) {
		if(gesture.pickedObject == gameObject && !ingredientIsCreated && !LevelController.Instance.gameIsPaused) {
			slotIsPressed = true;
		}
	}
	
	void On_TouchUp(Gesture gesture) {
		// The handler fires only when the queue is empty, so taps while a refill is pending are
		// ignored.
		if(gesture.pickedObject == gameObject && !isDraggingIngredient && slotIsPressed && !LevelController.Instance.gameIsPaused && drinkQueueLength==0){
			ingredientIsCreated = false;
			slotIsPressed = false;
			if(ingredientQuantity<MaxQuantity){
				drinkQueueLength++;
			}
		}
	}
	
	void On_DragStart(Gesture gesture) {
		// A drink can be dragged out only while the slot has stock and is not brewing.
		if(gesture.pickedObject == gameObject && !ingredientIsCreated && ingredientQuantity>0 && !isCreating && !LevelController.Instance.gameIsPaused) {
			//set path and position
			DragPosition = Camera.main.ScreenToWorldPoint(new Vector3(gesture.position.x, gesture.position.y, 175.0F));

			//使用新的 quick item 系统 将image放到物品池
			drinkObj = PathologicalGames.PoolManager.Pools["drinks"].Spawn("Drinks", DragPosition, transform.rotation);
			slotIsPressed = false;
			DragDrink = drinkObj.GetComponent<Drink>();
			DragSprite = drinkObj.GetComponent<tk2dSprite>();
			// The spawned Drink is filled in by SetDrink a frame later, and it gets a
			// back-reference to this slot.
			this.StartSafeCoroutine(SetDrink());
			ingredientIsCreated = true;
			isDraggingIngredient = true;
			ObjToCursor(gesture);
			// The finger index is stored so that drags by other fingers do not move this drink.
			ingredientDragIndex = gesture.fingerIndex;
		}
	}
	
	void On_Drag(Gesture gesture) {
		if(gesture.pickedObject == gameObject && isDraggingIngredient) {
			if(gesture.fingerIndex == ingredientDragIndex) {
				ObjToCursor(gesture);
			}
		}
	}
	
	void On_DragEnd(Gesture gesture) {
		if(gesture.pickedObject == gameObject && isDraggingIngredient) {
			if(gesture.fingerIndex == ingredientDragIndex) {
				this.StartSafeCoroutine(DragEnded());
				isDraggingIngredient = false;
				ingredientDragIndex = -1;
			}
		}
	}
	
	/// <summary>
	/// Shared scratch value that ObjToCursor overwrites on each move, using the same 175 camera
	/// depth as the spawn point.
	/// </summary>
	Vector3 touchPosition;
	void ObjToCursor(Gesture gesture) {
		// Update object position, add a Z offset for a 3D camera
		touchPosition = Camera.main.ScreenToWorldPoint(new Vector3(gesture.position.x, gesture.position.y, 175.0F));
		if(drinkObj != null) {
			drinkObj.transform.position = touchPosition;
		}
	}
	
	IEnumerator DragEnded() {
		EventsManager.OnDrinkDragEnd();
		// ingredientIsCreated stays set for 0.1 s after release, so a touch in that window cannot
		// start a new drag. OnDrinkFinish also clears the flag.
		yield return new WaitForSeconds(0.1f);
		ingredientIsCreated = false;
	}
	
	IEnumerator SetDrink() {
		yield return new WaitForEndOfFrame();
		DragDrink.drinkName = RecipeController.Instance.drinkNameArray[slotNumber];
		DragSprite.spriteId = DragSprite.GetSpriteIdByName(drinkName);
		DragDrink.drinkSlot = gameObject;
	}

	IEnumerator UpdateDrinkQuantity() {
		updateQuantityIsRunning = true;
		while(updateQuantityIsRunning){
			quantityTextMesh.text = ingredientQuantity.ToString();
			quantityTextMesh.Commit();
			queueQuantityLabel.GetComponent<tk2dTextMesh>().text = drinkQueueLength.ToString();
			queueQuantityLabel.GetComponent<tk2dTextMesh>().Commit();
			// The queue label is shown only when more than one refill is waiting. CheckDrinkQueue
			// hides it again in every other case.
			if(drinkQueueLength>1){
				queueQuantityLabel.SetActive(true);
			}
			
			yield return new WaitForSeconds(0.1f);
		}
		
	}
	
	IEnumerator BuyDrink() {
		yield return new WaitForSeconds(drinkTime);
		// The refill sets stock to MaxQuantity instead of adding to it, so a partly full slot ends
		// up full as well.
		ingredientQuantity = MaxQuantity;
		drinkQueueLength--;
		isCreating = false;
		if(LevelData.Instance.levelIndex == 0){
			TutorialController.Instance.drinkHasCreated = true;
		}
	}
	
	void OnDrinkFinish(){
		ingredientIsCreated = false;
	}

	IEnumerator CheckDrinkQueue() {
		checkQueueIsRunning = true;
		while(checkQueueIsRunning){
			// isCreating is set in the same step, so only one BuyDrink runs at a time. Later ticks
			// skip this block until BuyDrink clears the flag after drinkTime.
			if(drinkQueueLength>0 && !isCreating) {
				GameObject loadingBarPrefab = Resources.Load("UI/LoadingBar") as GameObject;
				// The loading bar sits 50 units above the slot and 30 units closer on z, and it is
				// parented to the slot so it moves with it.
				Vector3 loadingBarOffset = new Vector3(transform.position.x, transform.position.y + 50f, transform.position.z - 30f);
			
				var loadingBar = Instantiate(loadingBarPrefab, loadingBarOffset, transform.rotation) as GameObject;
				loadingBar.transform.parent = gameObject.transform;
			
				LoadingBarController loadingBarScript = loadingBar.GetComponent<LoadingBarController>();
			
				loadingBarScript.StartLoading(drinkTime);
				
				isCreating = true;
				Lid.SetActive(true);
				this.StartSafeCoroutine(BuyDrink());
				AudioController.Play("make_drink");
			}
			if(!isCreating || drinkQueueLength==1 || drinkQueueLength==0){
				queueQuantityLabel.SetActive(false);
			}
			// The lid stays closed while a drink brews or a refill is waiting, and it opens only
			// when the slot is idle.
			if(!isCreating && drinkQueueLength==0){
				Lid.SetActive(false);
			}
			
			yield return new WaitForSeconds(0.1f);
		}
	}
}
