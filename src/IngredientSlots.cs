/*
 * Runs one ingredient slot. Slots 0 to 5 are rack slots, and slots 6 and up are soup stations.
 * Start hides rack slots that have no ingredient in this chapter and reads the highest purchased
 * tier to set stock and profit. On touch down, a pooled ingredient spawns carrying its unit price.
 * A drag moves it with the finger at depth 240. A plain touch up despawns it. Drag end raises the
 * ingredient event when the bowl is ready, then despawns after 0.1 s and redraws the rack.
 * OnStartGame, fired by game start or the tutorial, raises and fades an active soup lid.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using System;
using SecureMe;
using System.Collections;
using DG.Tweening;
using Edelweiss.Coroutine;

public class IngredientSlots : MonoBehaviour {
	
	public int ingredientID; 
	
	private GameObject levelController;
	private LevelController lvlController;
	private string ingredient;
	private Transform ingredientObj;
	public int ingredientQuantity;
	public int upgradeEffectQuantity;
	public int upgradeEffectProfit;
	
	//For Soup Station
	public GameObject lid;
	public GameObject soupAnim;
		
	private int ingredientDragIndex = -1;
	
	private bool ingredientIsCreated = false;
	private bool isDraggingIngredient = false;
	private bool slotIsPressed = false;
	
	public GameObject rackController;
	public int slotNumber;
	//For new texture
	public tk2dSprite ingredientsSprite; 
	private string spriteName;
	private Vector3 ingredientPressedPos;
	
	private string ingredientName;
	private Ingredients ingredientScript;
	private float unitPrice;
	
	/// <summary>
	/// Tweened from 1 to 0 by OnStartGame, and each step is pushed into the lid's tint by Fading.
	/// </summary>
	private float AlphaValue = 1.0f;
	
	void Awake() {
		levelController = GameObject.FindGameObjectWithTag("GameController");
		lvlController = levelController.GetComponent<LevelController>();
	}
	
	void OnEnable() {
		//Events
		EasyTouch.On_TouchDown += On_TouchDown;;		
		EasyTouch.On_TouchUp += On_TouchUp;
		EasyTouch.On_Drag += On_Drag;
		EasyTouch.On_DragStart += On_DragStart;
		EasyTouch.On_DragEnd += On_DragEnd;
		
		EventsManager.onStartSpawnE += OnStartGame;
		EventsManager.onTutorialStartE += OnStartGame;
	}
	
	void OnDisable() {
		EasyTouch.On_TouchDown -= On_TouchDown;
		EasyTouch.On_TouchUp -= On_TouchUp;
		EasyTouch.On_Drag -= On_Drag;
		EasyTouch.On_DragStart -= On_DragStart;
		EasyTouch.On_DragEnd -= On_DragEnd;
		
		EventsManager.onStartSpawnE -= OnStartGame;
		EventsManager.onTutorialStartE -= OnStartGame;
	}
	
	void On_TouchDown(Gesture gesture) {
		// No ingredient spawns while the game is paused, the tray is open, the stock is zero, or
		// an earlier spawn has not been cleared.
		if(gesture.pickedObject == gameObject && !ingredientIsCreated && !LevelController.Instance.gameIsPaused && ingredientQuantity>0 && !LevelController.Instance.trayIsOpened) {

			//使用新的 quick item 系统 将image放到物品池
			ingredientObj = PathologicalGames.PoolManager.Pools["ingredients"].Spawn(ingredient, Camera.main.ScreenToWorldPoint(new Vector3(gesture.position.x, gesture.position.y, 240.0F)), transform.rotation);
			
			ingredientScript = ingredientObj.GetComponent<Ingredients>();
			ingredientScript.ingredientSlot = gameObject;
			
			// The stored recipe price is divided by ten, so a price of 50 gives a unit price of
			// 5.0.
			unitPrice = RecipeController.Instance.ingredientPriceArray[ingredientID]/10f;
			ingredientScript.ingredientPrice = unitPrice;
			ingredientIsCreated = true;
			slotIsPressed = true;
		}
	}
	
	void On_TouchUp(Gesture gesture) {
		if(gesture.pickedObject == gameObject && !isDraggingIngredient && slotIsPressed) {
			// Touch up after a drag is ignored here. A press with no drag despawns the spawned
			// item at once.
			if(ingredientObj.gameObject.activeSelf){
				PathologicalGames.PoolManager.Pools["ingredients"].Despawn(ingredientObj);
			}
			ingredientIsCreated = false;
		}
	}

	void On_DragStart(Gesture gesture) {
		if(gesture.pickedObject == gameObject && slotIsPressed) {
			//Ingredient pressed pos
			ObjToCursor(gesture);
			ingredientDragIndex = gesture.fingerIndex;
			isDraggingIngredient = true;
			slotIsPressed = false;
		}
	}
	
	void On_Drag(Gesture gesture) {
		//Ingredient drag pos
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
				//Ingredient end
				ingredientPressedPos = Camera.main.ScreenToWorldPoint(new Vector3(gesture.position.x, gesture.position.y, 240.0F));
				if(ingredientObj != null) {
					ingredientObj.transform.position = ingredientPressedPos;
				}
				isDraggingIngredient = false;
				ingredientDragIndex = -1;
			}
		}
	}

	void ObjToCursor(Gesture gesture) {
		// Update object position, add a Z offset for a 3D camera
		ingredientPressedPos = Camera.main.ScreenToWorldPoint(new Vector3(gesture.position.x, gesture.position.y, 240.0F));
		if(ingredientObj != null) {
			ingredientObj.transform.position = ingredientPressedPos;
		}
	}
	
	IEnumerator DragEnded() {
		if(lvlController.bowlIsReady){
			EventsManager.OnIngredientDragEnd();
		}
		// Despawning waits 0.1 s, which gives drag-end listeners time to read the ingredient
		// before it returns to the pool.
		yield return new WaitForSeconds(0.1f);
		if(ingredientObj.gameObject.activeSelf){
			PathologicalGames.PoolManager.Pools["ingredients"].Despawn(ingredientObj);
		}
		ingredientIsCreated = false;
		
		checkIngredientAmount();
	}
	
	
	void OnStartGame(){
		//if is soup station slot
		if(slotNumber>5 && lid && RecipeController.Instance.ingredientList[LevelData.Instance.chapter][slotNumber]!=-1) {
			lid.transform.DOMoveY(50.0f,0.5f);
			// AlphaValue goes from 1 to 0 over 0.5 s, and Fading applies it each update. On
			// completion the lid is deactivated.
			DOTween.To(()=>AlphaValue, alpha=>AlphaValue=alpha, 0.0f, 0.5f).OnUpdate(()=>Fading(AlphaValue)).OnComplete(DeactivateSoupLid);
		}else if(slotNumber>5 && lid && RecipeController.Instance.ingredientList[LevelData.Instance.chapter][slotNumber]==-1){
			gameObject.collider.enabled = false;
		}
	}
	
	void Start() {
		if(slotNumber<6){
			if(RecipeController.Instance.ingredientList[LevelData.Instance.chapter][slotNumber]==-1){
				gameObject.SetActive(false);
			}else{
				ingredientID = RecipeController.Instance.ingredientList[LevelData.Instance.chapter][slotNumber];
				// The else branch runs for each unpurchased tier met before a purchased one,
				// resetting to 6 stock, profit 1 and a hidden renderer. A purchased tier then
				// overrides these and breaks out. For example, if tier 1 is the highest purchased,
				// tiers 3 and 2 set the defaults and tier 1 sets the final values.
				for(int i=3;i>=0;i--){
					if(GameData.Instance.purchasedIngredients[LevelData.Instance.chapter][slotNumber,i]){
						// The sprite name is chapter, 0, slot and tier joined by underscores, so
						// chapter 1, slot 2, tier 3 gives "1_0_2_3".
						GetComponent<tk2dSprite>().SetSprite(LevelData.Instance.chapter+"_"+0+"_"+slotNumber+"_"+i);
						upgradeEffectQuantity = UpgradeItemData.IngredientUpgradeQuantity[i];
						upgradeEffectProfit = UpgradeItemData.IngredientUpgradeProfit[i];
						GetComponent<MeshRenderer>().enabled = true;
						break;
					}else{
						upgradeEffectQuantity = 6;
						upgradeEffectProfit = 1;
						GetComponent<MeshRenderer>().enabled = false;
					}
				}
				ingredientQuantity = upgradeEffectQuantity;
				ingredientName = RecipeController.Instance.ingredientArray[ingredientID].ToLower();
				if(ingredientName=="kobe"){
					ingredientName += "_beef";
				}
				spriteName = "rack_" + (slotNumber+1) + "_" + ingredientName;
				spriteName = spriteName.ToLower();
				// The suffix "10" picks the full-rack image. For example, slot 0 with "kobe" gives
				// "rack_1_kobe_beef10".
				ingredientsSprite.spriteId = ingredientsSprite.GetSpriteIdByName(spriteName+"10");
			}
		}else if(RecipeController.Instance.ingredientList[LevelData.Instance.chapter][slotNumber]==-1 && soupAnim){
				soupAnim.SetActive(false);
				gameObject.collider.enabled = false;
		}else{
			// Soup stations that have an ingredient start with a fixed stock of 10.
			ingredientQuantity = 10;
		}
		
		ingredient = RecipeController.Instance.ingredientArray[ingredientID];
	}
	
	protected void Fading(float newAlpha) {
		lid.GetComponent<tk2dSprite>().color = new Color(1,1,1, Mathf.Clamp01(newAlpha)); 
	}
	
	protected void DeactivateSoupLid() {
		lid.SetActive(false);
	}
	
	public void checkIngredientAmount() {
		if(slotNumber<6){
			// Six or more shows the full image and turns the sprite back on if it was hidden. At
			// zero, slot 0 keeps its bare image while the other slots hide.
			if(ingredientQuantity>=6){
				ingredientsSprite.spriteId = ingredientsSprite.GetSpriteIdByName(spriteName+10);
				if(!ingredientsSprite.gameObject.activeSelf){
					ingredientsSprite.gameObject.SetActive(true);
				}
			}else if(ingredientQuantity == 0){
				if(slotNumber == 0){
					ingredientsSprite.spriteId = ingredientsSprite.GetSpriteIdByName(spriteName);
				}else{
					ingredientsSprite.gameObject.SetActive(false);
				}
			}else if(ingredientQuantity == 7 || ingredientQuantity == 4){
				ingredientsSprite.spriteId = ingredientsSprite.GetSpriteIdByName(spriteName+ingredientQuantity);
			}else if(slotNumber>0 && ingredientQuantity<4){
				ingredientsSprite.spriteId = ingredientsSprite.GetSpriteIdByName(spriteName+ingredientQuantity);
			}
		}
	}
}
