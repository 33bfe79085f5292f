/*
 * Runs one pooled ramen bowl from being filled on the table through serving and clearing.
 * OnTriggerEnter remembers the ingredient under the bowl, and the shared ingredient drag-end event
 * then adds it. Each addition bumps a counter character in ramenOrder, until a topping completes
 * the bowl and the whole string is matched against the recipe list. Customers the bowl touches
 * gather in collidingCustomers; on a food drag end the bowl goes to the selected customer only if
 * order string and size match, otherwise it snaps back to its table spot. Init runs on Start,
 * spawn and despawn, so every reused bowl starts empty, and a tap on a finished bowl frees its
 * seats and returns it to the pool.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;
using Edelweiss.Coroutine;
using System.Text;

public class Bowl : MonoBehaviour
{
    public bool isUsed, isFinished;
    public GameObject[] bowlIngredients;
    public GameObject ramenAnimation, bowlOverlay, ramenPoofAnimation,ramenSmoke;
	public GameObject noodle;
    public int customerSeatNumber, customerSecondSeat;
    public string size;
    public int ramenOwnerCode;
    /// <summary>
    /// Holds one character per entry of ingredientList, each used as a count that goes up by one
    /// per added ingredient; Init replaces this initial value.
    /// </summary>
    public string ramenOrder = "0000000000000";
    public int recipeIndex;
    public string spriteName;
    public bool bowlOnTable, bowlTrashed;
    public Vector3 bowlPositionOnTable;
    public bool isDraggingBowlCooked;
    public GameObject selectedCustomer;
    /// <summary>
    /// Customers whose triggers currently overlap the bowl; a non-empty list is one of the
    /// conditions for serving in OnFoodDragEnd.
    /// </summary>
    public List<GameObject> collidingCustomers;

    private GameObject levelController;
    public bool ramenIsMade;
    private LevelController lvlController;
    public string[] ingredientList;
    public bool bowlTriggerEntered;
    public GameObject ingredientObj, ramenOwner;
    /// <summary>
    /// Running sum of the prices of non-topping drops handled by OnIngredientDragEnd; reset to zero
    /// by Init.
    /// </summary>
    public float ingredientPriceInBowl;
    public bool isLastBowl;

    private tk2dAnimatedSprite anim;
    private BoxCollider bowlCollider;

    // coroutines
    SafeCoroutine BowlCoroutine;

    // temporary variables
    GameObject tmpGO;
    float closestDistance, customerDistance;
    GameObject closestCustomerToBowl;
    CustomerController tmpGoController, selectedCustomerController, closestCustomerController;
    Transform attentionObject;

    void Awake ()
    {
        // Needs a scene object tagged GameController carrying a LevelController. ingredientList
        // comes from RecipeController, so character positions in ramenOrder line up with that
        // array.
        levelController = GameObject.FindGameObjectWithTag ("GameController");
        lvlController = levelController.GetComponent<LevelController>();
        ingredientList = RecipeController.Instance.ingredientArray;
        bowlCollider = GetComponent<BoxCollider>();
    }

    void Start ()
    {
        Init();
    }

    /// <summary>
    /// Shared reset for first use and pool reuse; every flag, counter and the order string go back
    /// to their empty values here.
    /// </summary>
    void Init ()
    {
        disableBowlIngredient();
        disableRamenAnimation();
        transform.localScale = Vector3.one;
        // Collider depth and center are set to the same fixed values each time, so changes made
        // while in use never carry over to the next spawn.
        bowlCollider.size = new Vector3(bowlCollider.size.x, bowlCollider.size.y, 600f);
        bowlCollider.center = new Vector3(1.5f, 2.5f, 250f);
        // Fifteen '0' characters, so any ingredient index used in OnIngredientDragEnd must be
        // below 15.
        ramenOrder = "000000000000000";
        isUsed = false;
        isFinished = false;
        customerSeatNumber = 0;
        customerSecondSeat = 0;
        ramenOwnerCode = 0;
        recipeIndex = 0;
        bowlOnTable = false;
        bowlTrashed = false;
        bowlPositionOnTable = Vector3.zero;
        isDraggingBowlCooked = false;
        selectedCustomer = null;
        ramenIsMade = false;
        bowlTriggerEntered = false;
        ramenOwner = null;
        ingredientPriceInBowl = 0f;
        isLastBowl = false;
        // The animated sprite is cached here, so OnIngredientDragEnd can only play clips after
        // Init has run.
        anim = ramenAnimation.GetComponent<tk2dAnimatedSprite>();

        // In the tutorial, once soup has been dragged, a freshly reset bowl shows the fail clip
        // straight away.
        if (LevelController.Instance.isTutorial)
        {
            if (TutorialController.Instance.soupHasDragged == true)
            {
                ramenAnimation.SetActive(true);
                anim.Play("fail");
            }
        }
    }

    void OnSpawned ()
    {
        // collidingCustomers is created here and nowhere else in the class, so code that walks the
        // list expects a spawn to have happened first.
        collidingCustomers = new List<GameObject>();
        tmpGO = null;
        closestCustomerToBowl = null;
        tmpGoController = null;
        selectedCustomerController = null;
        closestCustomerController = null;
        Init();
    }

    void OnDespawned ()
    {
        // A bowl dropped while used but not finished reports its loss through EventsManager; this
        // is skipped when no LevelController instance exists.
        if (isUsed && !isFinished && LevelController.Instance != null)
        {
            EventsManager.OnBowlDestroyed();
        }

        // Stopping the dirty-bowl coroutine keeps it from spawning a Tap marker after the bowl is
        // back in the pool.
        if (BowlCoroutine != null && BowlCoroutine.IsRunning)
        {
            BowlCoroutine.Stop();
        }

        // Returns a still-active Tap marker to the thumbs pool so it doesn't stay behind at the
        // old position.
        if (attentionObject != null && attentionObject.gameObject.activeSelf == true)
        {
            PoolManager.Pools["thumbs"].Despawn(attentionObject);
        }

        Init();
    }

    void disableBowlIngredient ()
    {
        for (int i = 0; i < bowlIngredients.Length; i++)
        {
            bowlIngredients[i].SetActive(false);
        }
    }

    /// <summary>
    /// Hides the cooked ramen, smoke and noodle, but leaves the overlay on.
    /// </summary>
    void disableRamenAnimation ()
    {
        ramenAnimation.SetActive(false);
        bowlOverlay.SetActive(true);
        ramenSmoke.SetActive (false);
		noodle.SetActive (false);
	}

    /// <summary>
    /// Subscriptions are paired with OnDisable, so these handlers run only while the bowl is
    /// enabled.
    /// </summary>
    void OnEnable ()
    {
        EventsManager.onRemoveCustomerE += OnCustomerLeaving;
        EventsManager.onFoodDragEndE += OnFoodDragEnd;
        EventsManager.onIngredientDragEndE += OnIngredientDragEnd;

        EasyTouch.On_TouchDown += On_TouchDown;
    }

    void OnDisable ()
    {
        EventsManager.onRemoveCustomerE -= OnCustomerLeaving;
        EventsManager.onFoodDragEndE -= OnFoodDragEnd;
        EventsManager.onIngredientDragEndE -= OnIngredientDragEnd;

        for (int i = 0 ; i < collidingCustomers.Count ; i++)
        {
            tmpGO = collidingCustomers[i];
        }

        EasyTouch.On_TouchDown -= On_TouchDown;
    }

    void On_TouchDown (Gesture gesture)
    {
        // Reacts only to a tap on this bowl, after it is finished and while the game is not
        // paused.
        if (gesture.pickedObject == gameObject && isFinished && !LevelController.Instance.gameIsPaused)
        {
            if (LevelData.Instance.levelIndex == 0)
            {
               TutorialController.Instance.tableHasCleaned = true;
            }

            bowlOnTable = false;

            // Owner codes 11 and 19 free both customerSeatNumber and customerSecondSeat. Every
            // other code, including the separate 12 and 24 branch, frees only the first seat.
            if (ramenOwnerCode == 11 || ramenOwnerCode == 19)
            {
                EventsManager.RemoveBowlFromSeat(customerSeatNumber);
                EventsManager.RemoveBowlFromSeat(customerSecondSeat);
            }
            else if (ramenOwnerCode == 12 || ramenOwnerCode == 24)
            {
                EventsManager.RemoveBowlFromSeat(customerSeatNumber);
            }
            else
            {
                EventsManager.RemoveBowlFromSeat(customerSeatNumber);
            }

            // The despawn is skipped when the bowl is already inactive.
            if (gameObject.activeSelf)
            {
                PoolManager.Pools["bowls"].Despawn(transform);
            }
        }
    }

    void OnIngredientDragEnd ()
    {
        // Every enabled bowl gets this event. Only one that has an ingredient in its trigger, is
        // on the table and is not yet made goes on.
        if (bowlTriggerEntered && ingredientObj && !ramenIsMade && bowlOnTable)
        {
            // Clearing the flag first means a later drag end won't add the same contact again
            // unless a new trigger enter happens.
            bowlTriggerEntered = false;
            int currentIngredientIndex;

            // put ingredient in bowl
            int spriteID = ingredientObj.gameObject.GetComponent<tk2dSprite>().spriteId;
            string ingredientName = ingredientObj.gameObject.GetComponent<Ingredients>().ingredientName;
            // The ingredient's position in ingredientList is its character index in ramenOrder, so
            // the name must be in the list.
            int ingredientIndex = System.Array.IndexOf(ingredientList, ingredientName);

            // handling toppings
            if (ingredientIndex > 11)
            {
                // update ramenOrder
                StringBuilder builder = new StringBuilder(ramenOrder);
                // Indices above 11 are toppings and finish the bowl at once. Adding one to the
                // character code turns '0' into '1', and a second add of the same item gives '2'.
                currentIngredientIndex = builder[ingredientIndex];
                currentIngredientIndex += 1;
                builder[ingredientIndex] = (char) currentIngredientIndex;
                ramenOrder = builder.ToString();
                
                Debug.Log (ramenOrder);

                if (LevelData.Instance.levelIndex == 0)
                {
                    TutorialController.Instance.soupHasDragged = true;
                }

				// Needs an exact string match. One extra or missing count anywhere gives -1, which
				// takes the fail path below.
				recipeIndex = System.Array.IndexOf(RecipeController.Instance.recipeArray, ramenOrder);

				// The failed bowl is also marked as made, so it takes no more ingredients.
				if (recipeIndex < 0)
				{
					disableBowlIngredient ();
					ramenAnimation.SetActive(true);
					bowlOverlay.SetActive(true);
					ramenIsMade = true;

					anim.Play ("fail");
					AudioController.Play ("wrong_ramen");
				}
				else
				{
					// recipeNameArray is read at the same index as recipeArray, and its entry is
					// the clip name that plays.
					var animName = RecipeController.Instance.recipeNameArray [recipeIndex];

					disableBowlIngredient();
					ramenAnimation.SetActive(true);
					bowlOverlay.SetActive(true);
					ramenSmoke.SetActive(true);
					ramenIsMade = true;

					anim.Play(animName);
					AudioController.Play("ramen_complete");
				}
            }
            else // handling ingredients
            {
                // A noodle goes into the separate noodle object, not an ingredient slot. Its sound
                // plays on every noodle drop.
                if (ingredientObj.GetComponent<Ingredients>().ingredientName == "Noodle")
                {
	                AudioController.Play("pop_subtle");

                    if (LevelData.Instance.levelIndex == 0)
                    {
                        TutorialController.Instance.noodleHasDragged = true;
                    }

                    // Only the first noodle is counted: once the noodle object is active, stock
                    // and ramenOrder stay unchanged.
                    if (!noodle.activeSelf)
                    {
                        noodle.SetActive(true);
                        // Takes one unit from the stock of the slot the ingredient was dragged
                        // from.
                        ingredientObj.GetComponent<Ingredients>().ingredientSlot.GetComponent<IngredientSlots>().ingredientQuantity--;

                        // update ramenOrder
                        StringBuilder builder = new StringBuilder(ramenOrder);
                        currentIngredientIndex = builder[ingredientIndex];
                        currentIngredientIndex += 1;
                        builder[ingredientIndex] = (char) currentIngredientIndex;
                        ramenOrder = builder.ToString();
						
						Debug.Log (ramenOrder);
                    }
                }

                // Puts the drop into the first inactive slot and then breaks, so one drop fills
                // one slot. If all slots are active, the order and stock stay unchanged.
                for (int i = 0; i < bowlIngredients.Length; i++)
                {
                    if(!bowlIngredients[i].activeSelf && ingredientObj.GetComponent<Ingredients>().ingredientName != "Noodle")
                    {
                        AudioController.Play ("pop_subtle");
						
                        bowlIngredients[i].SetActive(true);
                        bowlIngredients[i].GetComponent<tk2dSprite>().spriteId = spriteID;
                        ingredientObj.GetComponent<Ingredients>().ingredientSlot.GetComponent<IngredientSlots>().ingredientQuantity--;

                        // update ramenOrder
                        StringBuilder builder = new StringBuilder(ramenOrder);
                        currentIngredientIndex = builder[ingredientIndex];
                        currentIngredientIndex += 1;
                        builder[ingredientIndex] = (char) currentIngredientIndex;
                        ramenOrder = builder.ToString();
						
						// The tutorial beef step counts as done only when slots 0 and 1 both show
						// the ingredients_beef sprite.
						if (LevelData.Instance.levelIndex == 0 && bowlIngredients[0].GetComponent<tk2dSprite>().spriteId == bowlIngredients[0].GetComponent<tk2dSprite>().GetSpriteIdByName("ingredients_beef") && bowlIngredients[1].GetComponent<tk2dSprite>().spriteId == bowlIngredients[1].GetComponent<tk2dSprite>().GetSpriteIdByName("ingredients_beef"))
						{
							TutorialController.Instance.beefHasDragged = true;
						}
						
						break;
                    }
                }

                // Added on every drop that reaches the non-topping branch.
                ingredientPriceInBowl += ingredientObj.GetComponent<Ingredients>().ingredientPrice;
            }
        }
    }

    /// <summary>
    /// Drops entries whose seatNumber equals the leaving seat, and entries whose object no longer
    /// exists, which Unity treats as null.
    /// </summary>
    void OnCustomerLeaving (int seatNumber)
    {
        GameObject customerOb = null;

        for (int i = 0 ; i < collidingCustomers.Count ; i++)
        {
            customerOb = collidingCustomers[i];

            if (customerOb)
            {
                if (customerOb.GetComponent<CustomerController>().seatNumber == seatNumber && collidingCustomers.Contains(customerOb))
                {
                    collidingCustomers.Remove(customerOb);
                }
            }
            else
            {
                if (collidingCustomers.Contains(customerOb))
                {
                    collidingCustomers.Remove(customerOb);
                }
            }
        }
    }

    public void SetBowlCustomer (GameObject target)
    {
        // A finished bowl can no longer be assigned to anyone.
        if (isFinished) return;

        CustomerController customerController = target.GetComponent<CustomerController>();

        if (target.GetComponent<CustomerController>().patienceTimerIsRunning == false ||
            target.GetComponent<CustomerController>().isFadingIn && target.GetComponent<CustomerController>().isFadingOut)
        { return; }

        // Needs the customer's order object to exist and be active before the customer can be
        // selected.
        if (customerController.orderFood == null) return;
        if (!customerController.orderFood.activeSelf) return;

        // Highlights the customer and gives it the current ramenOrder in bowlOrder for its own
        // comparison.
        selectedCustomer = target;
        selectedCustomerController = target.GetComponent<CustomerController>();
        selectedCustomerController.highlighted = true;
        selectedCustomerController.bowlOrder = ramenOrder;
    }

    public void RemoveBowlCustomer (GameObject target)
    {
        if (collidingCustomers.Contains(target))
        {
            collidingCustomers.Remove(target);
        }

        // Clears the selection whichever customer left, and resets that customer's highlight,
        // selection and link back to this bowl.
        selectedCustomer = null;

        CustomerController cuscon = target.GetComponent<CustomerController>();
        cuscon.highlighted = false;
        cuscon.selected = false;
        cuscon.lastCollidingRamen = null;
    }

    void OnFoodDragEnd ()
    {
        // Serving needs all of these: at least one colliding customer, a selected customer with a
        // nonzero earningMultiplier, customerOrder equal to ramenOrder, orderBowlSize equal to
        // size, and a customer who is neither done nor eating.
        if (((collidingCustomers.Count != 0) && selectedCustomer != null && selectedCustomerController != null
             && selectedCustomerController.earningMultiplier != 0 && selectedCustomerController.customerOrder == ramenOrder
             && selectedCustomerController.orderBowlSize == size && !selectedCustomerController.hasDoneEating
             && !selectedCustomerController.eatingTimerIsRunning))
        {
            collidingCustomers.Clear();
            // The customer now holds this bowl; the bowl leaves the table but stays spawned.
            selectedCustomerController.ramen = gameObject;
            LevelController.Instance.bowlIsReady = false;
            bowlOnTable = false;

            selectedCustomer.GetComponent<tk2dSprite>().color = Color.white;
        }
        else if (bowlOnTable)
        {
            LevelController.Instance.bowlIsReady = true;
            collidingCustomers.Clear();
            selectedCustomer = null;
            transform.position = bowlPositionOnTable;
            transform.localScale = new Vector3(1f, 1f, 1f);

            if (!bowlTrashed)
            {
                // The shadow is shown again only if the bowl was not trashed.
                EventsManager.ShowBowlShadow();
            }
        }
    }

    void OnTriggerEnter(Collider col)
    {
        // Only the most recent ingredient contact is kept; OnIngredientDragEnd reads it when the
        // drag ends.
        if (col.gameObject.CompareTag("Ingredient"))
        {
            bowlTriggerEntered = true;
            ingredientObj = col.gameObject;
        }
        else if (col.gameObject.CompareTag("Customer") && (collidingCustomers.Contains(col.gameObject) == false))
        {
            collidingCustomers.Add(col.gameObject);
            CustomerController cuscon = col.GetComponent<CustomerController>();
            cuscon.lastCollidingRamen = gameObject;
        }
    }

    void OnTriggerExit (Collider col)
    {
        // Clears only the flag; ingredientObj keeps its old reference until the next contact.
        if (col.gameObject.CompareTag ("Ingredient"))
        {
            bowlTriggerEntered = false;
        }
        else if (col.gameObject.CompareTag ("Customer"))
        {
            RemoveBowlCustomer (col.gameObject);
        }
    }

    /// <summary>
    /// Hides all food visuals and swaps the bowl sprite to spriteName plus "_dirty", for example
    /// bowl_small_dirty when spriteName is bowl_small.
    /// </summary>
    public void MakeDirtyBowl ()
    {
        ramenAnimation.SetActive (false);
        bowlOverlay.SetActive (false);
        noodle.SetActive (false); 
        ramenSmoke.SetActive (false);


        tk2dSprite ramenSprite = gameObject.GetComponent<tk2dSprite> ();
        ramenSprite.spriteId = ramenSprite.GetSpriteIdByName (spriteName + "_dirty");
        // The handle is kept so OnDespawned can stop the coroutine.
        BowlCoroutine = this.StartSafeCoroutine (DirtyBowlAttention ());
    }

    IEnumerator DirtyBowlAttention ()
    {
        // Waits 3 seconds before asking the player to clear the bowl.
        yield return new WaitForSeconds(3f);
        
        // Unity's bool conversion treats a null or destroyed marker as false, so a new marker
        // spawns unless one is already active.
        if (attentionObject == false || attentionObject.gameObject.activeSelf == false)
        {
            if (gameObject.activeSelf && LevelController.Instance.isTutorial == false)
            {
                // The marker is placed 50 units right, 40 down and 10 nearer in z than the bowl;
                // none is spawned in the tutorial or for an inactive bowl.
                attentionObject = PoolManager.Pools["thumbs"].Spawn("Tap", new Vector3(transform.position.x + 50f, transform.position.y - 40f, transform.position.z - 10f), transform.rotation);
            } 
        }
    }
}
