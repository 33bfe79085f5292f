/*
 * Runs one drink slot. The player drags drinks out of a limited stock, the slot shows how many are
 * left, and diamonds buy a refill when the stock runs out. Awake loads the saved count. Start
 * picks the slot's sprite from its drink name, copies the count and starts a loop that repaints
 * the label. A drag spawns a pooled drink that follows the finger which started it. When the drag
 * ends, a drag-end event is raised and the slot is released for the next spawn. ReduceOchaQuantity
 * and UpdateOcha keep the count in step with game data, except while the boost is on.
 */
using UnityEngine;
using System;
using System.Collections;
using PathologicalGames;
using Edelweiss.Coroutine;

public class Ocha : MonoBehaviour
{
	/// <summary>
	/// Live stock count that the label shows. It is copied into GameData.OchaQuantity except while
	/// the boost is on, when UpdateOcha sets it to 99999.
	/// </summary>
	public int ingredientQuantity;
	/// <summary>
	/// Blocks a second spawn while a dragged drink is still pending. It is cleared by DragEnded
	/// after 0.1 s or by the drink-finish event.
	/// </summary>
	public bool ingredientIsCreated = false;
	public bool isDraggingIngredient = false;
	public bool slotIsPressed = false;
	public GameObject rackController;
	public int slotNumber;
	
	private tk2dSprite sprite;
	private string spriteName;
	private bool isCreating = false;
	private int drinkQueueLength;
	public GameObject quantityLabel;
	public tk2dTextMesh quantityTextMesh;
	public bool updateQuantityIsRunning = false;	
	public bool checkQueueIsRunning = false;
	private GameObject drink;
	private Transform drinkObj;
	public GameObject productImage;
	/// <summary>
	/// Finger index of the current drag, or -1 when there is none. Drag and drag-end events from
	/// any other finger are ignored.
	/// </summary>
	private int ingredientDragIndex = -1;
	/// <summary>
	/// Diamonds charged by BuyOcha for a refill to 10.
	/// </summary>
	private int OchaPrice = 2;	
	public GameObject BuyButton;
	public GameObject PopUpOchaScreen;
	
	Ray DragRay;
	RaycastHit DragHit;
	Vector3 DragPosition;
	Drink DragDrink;
	tk2dSprite DragSprite;

	void Awake()
	{
		// Awake runs before Start, so the saved count is already loaded when Start copies it.
		GameData.Instance.LoadOcha ();
        if (GameData.Instance.OchaQuantity > 0)
        {
            BuyButton.SetActive(false);
        }
	}

	void Start () 
	{	

		// The drink name at slotNumber gets a prefix and is lowercased, e.g. "Ocha" becomes
		// "drink_ocha". Every spawned drink reuses this sprite name.
		spriteName = "drink_" + RecipeController.Instance.drinkNameArray [slotNumber];

		spriteName = spriteName.ToLower ();

		sprite = productImage.GetComponent<tk2dSprite> ();

		sprite.spriteId = sprite.GetSpriteIdByName (spriteName);

		quantityTextMesh = quantityLabel.GetComponent<tk2dTextMesh> ();

		ingredientQuantity = GameData.Instance.OchaQuantity;

		this.StartSafeCoroutine (UpdateDrinkQuantity ());


	}

	void OnEnable()
	{
		EasyTouch.On_Drag += On_Drag;
		EasyTouch.On_DragStart += On_DragStart;
		EasyTouch.On_DragEnd += On_DragEnd;
		EventsManager.onUpdateOchaE += UpdateOcha;
        EventsManager.onDrinkFinishProcessingE += OnDrinkFinish;

		// OnDisable stops the label loop; Start runs only once, so a re-enabled slot starts it here.
		if (quantityTextMesh != null)
			this.StartSafeCoroutine (UpdateDrinkQuantity ());
	}

	void OnDisable()
	{
		EasyTouch.On_Drag -= On_Drag;
		EasyTouch.On_DragStart -= On_DragStart;
		EasyTouch.On_DragEnd -= On_DragEnd;
		EventsManager.onUpdateOchaE -= UpdateOcha;
        EventsManager.onDrinkFinishProcessingE -= OnDrinkFinish;

		updateQuantityIsRunning = false;
	}

	void On_DragStart (Gesture gesture)
	{
		if(gesture.pickedObject == gameObject)
		{
			// Stock is not decremented here. A spawn needs no pending drink, stock above zero and
			// an unpaused game.
			if (!ingredientIsCreated && ingredientQuantity > 0 && !LevelController.Instance.gameIsPaused)
			{
				// Places the drink at a fixed distance of 175 from the main camera, the same depth
				// that ObjToCursor uses.
				DragPosition = Camera.main.ScreenToWorldPoint (new Vector3 (gesture.position.x, gesture.position.y, 175f));

				drinkObj = PoolManager.Pools["drinks"].Spawn("Drinks", DragPosition, transform.rotation);
				DragDrink = drinkObj.GetComponent<Drink>();
				DragSprite = drinkObj.GetComponent<tk2dSprite>();
				
				DragDrink.drinkName = RecipeController.Instance.drinkNameArray [slotNumber];

				DragSprite.spriteId = DragSprite.GetSpriteIdByName(spriteName);

				DragDrink.drinkSlot = gameObject;
				
				ingredientIsCreated = true;

			}

			// Runs even when no drink was spawned; ObjToCursor skips the move while drinkObj is
			// null, as it is again once a drag ends.
			ObjToCursor (gesture);

			ingredientDragIndex = gesture.fingerIndex;

			isDraggingIngredient = true;

			slotIsPressed = false;

		}
	}

	void On_Drag (Gesture gesture)
	{

			if(gesture.pickedObject == gameObject && isDraggingIngredient && gesture.fingerIndex == ingredientDragIndex)
			{
				ObjToCursor (gesture);
			}
		
	}

	private void ObjToCursor(Gesture gesture)
	{
		Vector3 newPos = Camera.main.ScreenToWorldPoint (new Vector3 (gesture.position.x, gesture.position.y, 175f));
		if (drinkObj != null)
		{
			drinkObj.transform.position = newPos;
		}
	}
	void On_DragEnd (Gesture gesture)
	{
		if(gesture.pickedObject == gameObject && isDraggingIngredient && gesture.fingerIndex == ingredientDragIndex)
		{
				// The fields reset straight away so drag events stop moving the drink.
				// ingredientIsCreated stays set for 0.1 s, so a new drag in that window cannot
				// spawn a second drink.
				this.StartSafeCoroutine (DragEnded ());
				isDraggingIngredient = false;
				ingredientDragIndex = -1;
				drinkObj = null;
		}

	}
	
	IEnumerator DragEnded()
	{
		EventsManager.OnDrinkDragEnd ();

		yield return new WaitForSeconds(0.1f);

		ingredientIsCreated = false;
	}

	//update the ingredient's quantity every 0.1 sec 

	IEnumerator UpdateDrinkQuantity()
	{
		// The loop runs until OnDisable clears the flag, so the label can lag the count by up to
		// 0.1 s.
		updateQuantityIsRunning = true;

		while(updateQuantityIsRunning)
		{
			quantityTextMesh.text = ingredientQuantity.ToString ();
			quantityTextMesh.Commit();
			yield return new WaitForSeconds (0.1f);
		}
		
	}

	private void OchaClicked()
	{
		// Opens the refill popup and pauses only when the stock is empty and a started game is not
		// already paused. The pause then blocks drag starts.
		if (ingredientQuantity <= 0 && !LevelController.Instance.gameIsPaused && LevelController.Instance.gameIsStarted)
		{
			LevelController.Instance.gameIsPaused = true;
			PopUpOchaScreen.SetActive(true);
		}
	}
	
	private void CloseOchaScreen()
	{

		PopUpOchaScreen.SetActive(false);
		LevelController.Instance.gameIsPaused = false;
	}
	
	private void BuyOcha()
	{
		
		// A refill sets the stock to exactly 10, whatever the current value, e.g. -1 becomes 10.
		// With too few diamonds only a sound plays and the popup stays open.
		if (ingredientQuantity <= 0)
		{
			if ((int)GameData.Instance.diamond >= OchaPrice)
			{	
				AudioController.Play("money");
				
				ingredientQuantity = 10;
				
				GameData.Instance.OchaQuantity = 10;
				
				GameData.Instance.AddDiamond(-OchaPrice);
				BuyButton.SetActive(false);

				// While the boost is on, the purchase is not saved.
				if(!LevelController.Instance.ochaBoostEnabled)
				GameData.Instance.SaveOcha();
				
				PopUpOchaScreen.SetActive(false);
				LevelController.Instance.gameIsPaused = false;
			}
			
			else
				AudioController.Play("wrong_sound");
			
			
		}
		
	}

    /// <summary>
    /// Decrements with no lower bound; the buy button reappears once the count reaches 0 or below.
    /// The boost's unlimited stock is kept out of game data.
    /// </summary>
    public void ReduceOchaQuantity()
    {
        ingredientQuantity--;
		// While the boost is on, neither the in-memory game data nor the saved value changes, so
		// the real stock survives the boost.
		if(!LevelController.Instance.ochaBoostEnabled)
        	GameData.Instance.OchaQuantity = ingredientQuantity;

        if (ingredientQuantity <= 0)
        {
            BuyButton.SetActive(true);
        }
		
		if(!LevelController.Instance.ochaBoostEnabled)
        	GameData.Instance.SaveOcha();
    }

    void OnDrinkFinish()
    {
        // Frees the slot for a new spawn without waiting for the end of a drag.
        ingredientIsCreated = false;
    }
	
	void UpdateOcha()
	{
		
		if(LevelController.Instance.ochaBoostEnabled)
		{
			sprite.spriteId = sprite.GetSpriteIdByName ("unlimited_ocha");
			// A large count keeps the spawn check true. The label is hidden instead of showing the
			// number.
			ingredientQuantity = 99999;
			quantityLabel.SetActive(false);
		}
		else
		{
			// Without the boost, the count is reloaded from game data.
			ingredientQuantity = GameData.Instance.OchaQuantity;
		}
		
	}

}
