/*
 * Runs one seated customer. It spawns a pooled patience bar on wake, picks a random ramen and
 * drink order for the current chapter, and shows that order in a pooled order balloon. When the
 * customer is handed a drink, it pays or applies a penalty. Input arrives as events: a touch on
 * the customer marks the menu as received, and the food and drink drag-end events turn a highlight
 * flag into `selected` or `receivedDrink`, which `CheckDrink` later consumes. A correct drink pays
 * its price, then tip, powerup and tourist bonuses follow one after another on short tween delays.
 * `OnDisable` clears the timer flags.
 */
using System.Collections;
using UnityEngine;
using PathologicalGames;
using DG.Tweening;

public class CustomerController : MonoBehaviour
{
	public GameObject crossSign;//The cross sign vfx
	public int customerCode = 0;//Customer identification number
	public int orderAmount = 0;//How many orders are waiting for the customer
	public float patienceTime = 0.0f;//How much patience the customer has to wait
	public float timeDeprecationRate = 1.0f;//How fast the customer will lose patience
	public string customerOrder = string.Empty;//What the customer has ordered
	public string orderBowlSize = string.Empty;//The bowlsize that the customer ordered
	public string customerGender = string.Empty;
	public int eatingTime = 5;//How long it takes for a customer to eat
	public int readingMenuTime = 5;//How long it takes for a customer to read the menu
	public int seatNumber = 0;//The seat number that the customer is on
	public float alphaValue = 0.0f;
	public GameObject theSeat;//The gameobject version of the customer's seat
	public GameObject extraSumoSeat;
	public int secondSeat = 100;
	public int thirdSeat = 100;
	public GameObject ramen;

	public bool highlighted = false;
	public bool selected = false;
	public bool drinkHighlight = false;
	public bool receivedDrink = false;
	public bool isTutorial = false;
	public string bowlOrder;
	public string drinkReceivedName;
	public int drinkReceivedCode;
	public string drinkOrderName;
	public int orderIndex = 0;
	public int drinkIndex = 0;
	public GameObject lastCollidingRamen;
	public GameObject eatingOverlay;
	public bool hasFinishedEatingAnimation = false;
	public bool hasReceivedMenu = false;
	public bool hasOrdered = false;
	public bool hasDoneEating = false;
	public bool hasPressed = false;

	public bool isNearYakuza, isNearMonk, isNearSumo, isNearIdol;
	public bool fsmIsRunning = false;
	public bool patienceTimerIsRunning = false;
	public bool eatingTimerIsRunning = false;
	public bool menuTimerIsRunning = false;
	public bool sumoHasSmashed = false;

	protected Transform orderBaloon;
	public GameObject orderFood;
	public GameObject orderDrink;
	protected tk2dSprite customerSprite;
	public float currPatienceTime = 0.0f;
	public bool isFadingIn = false;
	public bool isFadingOut = false;
	public Transform newPatienceBar;
	public tk2dClippedSprite PatienceProgress;

	private GameObject orderPrefab;
	private GameObject coinPrefab;
	private GameObject crossPrefab;

	private float drinkUpgradeProfit;

	public GameObject SteamEffect;
	protected Transform attentionObject;
	protected OrderThumbObject baloonObj;
	protected tk2dSprite baloonSprite;

	private LevelData levelDataInstance;
	private GameData gameDataInstance;
	private RecipeController recipeControllerInstance;

	private Targetable customerTargetable;

	private Vector3 crossPos;

	public int earningMultiplier = 3;

	/// <summary>
	/// Falls back to the child objects named "Noodle" and "SteamEffect" when those fields are unset
	/// in the inspector. It then spawns the patience bar 70 units to the right and 10 units nearer
	/// on z, turned 90 degrees about z. `OnDestroy` returns the bar to the pool.
	/// </summary>
	void Awake()
	{
		customerTargetable = GetComponent<Targetable>();

		if(eatingOverlay == null)
		{
			eatingOverlay = transform.FindChild("Noodle").gameObject;
		}

		if(SteamEffect == null)
		{
			SteamEffect = transform.FindChild("SteamEffect").gameObject;
		}

		newPatienceBar =
			PoolManager.Pools["thumbs"].Spawn("PatienceBar",
			                                  new Vector3(transform.position.x + 70.0f,
			            transform.position.y,
			            transform.position.z - 10),
			                                  Quaternion.Euler(new Vector3(0, 0, 90))
		);

		PatienceProgress = newPatienceBar.GetComponentInChildren<tk2dClippedSprite>();
	}

	public virtual void Start()
	{
		// When the `Targetable` stops detecting this customer, `setWhite` runs and drops any
		// highlight.
		customerTargetable.AddOnNotDetectedDelegate(setWhite);
		levelDataInstance = LevelData.Instance;
		gameDataInstance = GameData.Instance;
		recipeControllerInstance = RecipeController.Instance;

		SteamEffectState(false);

		// Starts the delayed tap prompt.
		StartCoroutine(needAttention ());
	}

	/// <summary>
	/// Resets the tint to white, clears the food highlight and empties `bowlOrder`.
	/// </summary>
	void setWhite(TargetTracker source)
	{
		GetComponent<tk2dSprite>().color = Color.white;
		highlighted = false;
		bowlOrder = string.Empty;
	}

	public void SteamEffectState(bool state)
	{
		if(SteamEffect.activeSelf != state)
		{
			SteamEffect.SetActive(state);
		}
	}

	/// <summary>
	/// After three seconds, shows a pooled "Tap" prompt beside the customer. It is skipped if the
	/// menu was already received, a prompt already exists, or this is a tutorial customer.
	/// </summary>
	IEnumerator needAttention()
	{
		yield return new WaitForSeconds(3.0f);

		if(!hasReceivedMenu && attentionObject == null && !isTutorial)
		{
			attentionObject = PoolManager.Pools["thumbs"].Spawn("Tap",
			                                                    new Vector3(transform.position.x + 60.0f,
			                        transform.position.y - 25.0f,
			                        transform.position.z - 15),
			                                                    transform.rotation
			);
		}
	}

	#region Enable/Disable event listener
	public virtual void OnEnable ()
	{
		EasyTouch.On_TouchDown += On_TouchDown;
		EventsManager.onFoodDragEndE += OnFoodDragEnd;
		EventsManager.onDrinkDragEndE += OnDrinkDragEnd;
		EventsManager.onSumoSmashE += OnSumoSmash;
	}

	/// <summary>
	/// Unsubscribes every handler added in `OnEnable` and resets the four running flags to false.
	/// </summary>
	public virtual void OnDisable ()
	{
		EasyTouch.On_TouchDown -= On_TouchDown;
		EventsManager.onFoodDragEndE -= OnFoodDragEnd;
		EventsManager.onDrinkDragEndE -= OnDrinkDragEnd;
		EventsManager.onSumoSmashE -= OnSumoSmash;

		fsmIsRunning = false;
		patienceTimerIsRunning = false;
		menuTimerIsRunning = false;
		eatingTimerIsRunning = false;
	}
	#endregion

	#region Event listeners methods
	/// <summary>
	/// Only customers flagged as sitting next to the sumo record the smash, and this method never
	/// clears the flag.
	/// </summary>
	void OnSumoSmash()
	{
		if(isNearSumo)
		{
			sumoHasSmashed = true;
		}
	}

	/// <summary>
	/// Every enabled customer receives this event, but only the highlighted one turns the highlight
	/// into a selection.
	/// </summary>
	void OnFoodDragEnd()
	{
		if(highlighted)
		{
			highlighted = false;
			selected = true;
		}
	}

	/// <summary>
	/// As with food, only the customer highlighted for a drink marks it as received; `CheckDrink`
	/// decides what happens next.
	/// </summary>
	void OnDrinkDragEnd()
	{
		if(drinkHighlight)
		{
			receivedDrink = true;
			drinkHighlight = false;
		}
	}
	#endregion

	#region Check for input
	/// <summary>
	/// Reacts only to touches on this object while the game is not paused, and removes the tap
	/// prompt if it is showing.
	/// </summary>
	void On_TouchDown (Gesture gesture)
	{
		if(gesture.pickedObject == gameObject)
		{
			if(!LevelController.Instance.gameIsPaused)
			{
				hasReceivedMenu = true;

				if(attentionObject != null && attentionObject.gameObject.activeSelf)
				{
					PoolManager.Pools["thumbs"].Despawn(attentionObject);
				}
			}
		}
	}
	#endregion

	#region Create/Destroy the cutomer's orders baloon.
	/// <summary>
	/// Builds the order. Customer code 10 orders only a drink: `orderIndex` 0 hides the food, and
	/// its drink index starts at 1 so a drink is always shown. Code 14 always orders recipe 18 with
	/// drink 1. All others take a random entry from the chapter's available ramen list and a drink
	/// index where 0 means no drink. Integer `Random.Range` excludes its upper bound, so in chapter
	/// 0 code 10 gets 1 to 3 and others 0 to 3; each later chapter adds one, up to 6 from chapter 3
	/// on.
	/// </summary>
	protected void CreateOrderIndicator()
	{
		hasDoneEating = false;

		if(customerCode == 10)
		{
			orderIndex = 0;

			if(levelDataInstance.chapter == 0)
			{
				drinkIndex = Random.Range(1, 4);
			}
			else if(levelDataInstance.chapter == 1)
			{
				drinkIndex = Random.Range(1, 5);
			}
			else if (levelDataInstance.chapter == 2)
			{
				drinkIndex = Random.Range(1, 6);
			}
			else
			{
				drinkIndex = Random.Range(1, 7);
			}
		}
		else if(customerCode == 14)
		{
			orderIndex = 18;
			drinkIndex = 1;
		}
		else
		{
			orderIndex = recipeControllerInstance.availableRamenArray[levelDataInstance.chapter][Random.Range(0, recipeControllerInstance.availableRamenArray[levelDataInstance.chapter].Length)];

			if(levelDataInstance.chapter == 0)
			{
				drinkIndex = Random.Range(0, 4);
			}
			else if(levelDataInstance.chapter == 1)
			{
				drinkIndex = Random.Range(0, 5);
			}
			else if (levelDataInstance.chapter == 2)
			{
				drinkIndex = Random.Range(0, 6);
			}
			else
			{
				drinkIndex = Random.Range(0, 7);
			}
		}

		// The tutorial overrides the random picks after they are made, so its order is always
		// recipe 1 with drink 3 and the first bowl size.
		if(isTutorial)
		{
			orderIndex = 1;
			drinkIndex = 3;
		}

		drinkOrderName = recipeControllerInstance.drinkNameArray[drinkIndex];
		customerOrder = recipeControllerInstance.recipeArray[orderIndex];

		// Chapter 0 before level 11 offers only the first bowl size, chapter 0 from level 11 the
		// first two, and every other chapter all three.
		if(levelDataInstance.chapter == 0 && levelDataInstance.level < 11)
		{
			orderBowlSize = recipeControllerInstance.bowlSizeArray[0];
		}
		else if(levelDataInstance.chapter == 0 && levelDataInstance.level >= 11)
		{
			orderBowlSize = recipeControllerInstance.bowlSizeArray[Random.Range(0, 2)];
		}
		else
		{
			orderBowlSize = recipeControllerInstance.bowlSizeArray[Random.Range(0, 3)];
		}

		if(isTutorial)
		{
			orderBowlSize = recipeControllerInstance.bowlSizeArray[0];
		}

		Vector3 pos = new Vector3(transform.position.x, transform.position.y + 85.0f, transform.position.z - 10.0f);

		orderBaloon = PoolManager.Pools["thumbs"].Spawn("OrderThumb", pos, transform.rotation);

		baloonObj = orderBaloon.GetComponent<OrderThumbObject>();

		orderFood = baloonObj.Food;
		orderDrink = baloonObj.Drink;
		baloonSprite = orderBaloon.GetComponent<tk2dSprite>();

		// The balloon sprite shows remaining patience in thirds. With `patienceTime` 30, a
		// `currPatienceTime` above 20 gives baloon1, above 10 gives baloon2, and anything else
		// baloon3.
		if(currPatienceTime > (patienceTime / 3 * 2)){
			baloonSprite.spriteId = baloonSprite.GetSpriteIdByName("baloon1");
		}
		else if(currPatienceTime > (patienceTime / 3 * 1)){
			baloonSprite.spriteId = baloonSprite.GetSpriteIdByName("baloon2");
		}
		else {
			baloonSprite.spriteId = baloonSprite.GetSpriteIdByName("baloon3");
		}

		if(orderIndex == 0)
		{
			orderFood.SetActive(false);
		}
		else
		{
			// Sprite names follow "ramen_<recipe name>_<bowl size>".
			var ramenStr = "ramen_";

			ramenStr += recipeControllerInstance.recipeNameArray[orderIndex];
			ramenStr = ramenStr + "_" + orderBowlSize;

			orderFood.GetComponent<tk2dSprite>().SetSprite(ramenStr);
		}

		if(drinkIndex == 0)
		{
			orderDrink.SetActive(false);
		}
		else
		{
			// Shows the highest purchased upgrade tier of the ordered drink, scanning tiers 3 down
			// to 0. The array uses `drinkIndex - 1` because index 0 means no drink. If no tier is
			// purchased, the sprite is left unchanged.
			for (int i = 3; i >= 0; i--)
			{
				if(gameDataInstance.purchasedDrinks[levelDataInstance.chapter][drinkIndex - 1, i])
				{
					orderDrink.GetComponent<tk2dSprite>().SetSprite("0_1_" + (drinkIndex - 1) + "_" + i);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Each pooled object is despawned only while it is still active, so a call after it has gone
	/// does nothing.
	/// </summary>
	public void DestroyBaloon()
	{
		if(orderBaloon != null && orderBaloon.gameObject.activeSelf){
			PoolManager.Pools["thumbs"].Despawn(orderBaloon);
		}

		if(attentionObject != null && attentionObject.gameObject.activeSelf)
		{
			PoolManager.Pools["thumbs"].Despawn(attentionObject);
		}
	}

	void OnDestroy()
	{
		if(newPatienceBar != null && newPatienceBar.gameObject.activeSelf)
		{
			PoolManager.Pools["thumbs"].Despawn(newPatienceBar);
		}
	}
	#endregion

	#region Animation when customer leaving
	/// <summary>
	/// Keeps the tint white and changes only the alpha, clamped to the range 0 to 1.
	/// </summary>
	protected void Fading(float newAlpha)
	{
		customerSprite.color = new Color(1, 1, 1, Mathf.Clamp01(newAlpha));
	}
	#endregion

	#region VFX & SFX when customer is served successfully.
	/// <summary>
	/// The coin boost doubles the amount before it is added to the earnings and shown. The floating
	/// text is gold at multiplier 3, silver at 2 and copper otherwise. For example, 30 with the
	/// boost on adds and shows 60.
	/// </summary>
	protected void Pay(float price)
	{
		AudioController.Play("money");

		if(LevelController.Instance.coinBoostEnabled)
		{
			price *= 2;
		}

		LevelController.Instance.moneyEarned += price;

		string stringPrefabName;

		if(earningMultiplier == 3)
		{
			stringPrefabName = "GoldGain";
		}
		else if(earningMultiplier == 2)
		{
			stringPrefabName = "SilverGain";
		}
		else
		{
			stringPrefabName = "CopperGain";
		}

		coinPrefab = Resources.Load("UI/" + stringPrefabName) as GameObject;

		var coinPos = gameObject.transform.position;
		var coinPosOffset = new Vector3(coinPos.x, coinPos.y + 15.0f, coinPos.z - 20.0f);

		var coinGainObj = Instantiate(coinPrefab, coinPosOffset, gameObject.transform.rotation) as GameObject;
		var coinText = coinGainObj.transform.FindChild("Amount").gameObject.GetComponent<tk2dTextMesh>();
		coinText.text = price.ToString();
		coinText.Commit();
	}

	/// <summary>
	/// Tips are 50% at multiplier 3, 20% at 2, and nothing otherwise; a base of 40 tips 20 or 8.
	/// Each `DOMoveX` to the current x moves nothing and serves as a 0.3-second delay. The powerup
	/// bonus comes first and, for tourist code 15, the tourist bonus follows it; without a powerup,
	/// the tourist bonus comes directly.
	/// </summary>
	protected void PayTipsBonus(float money)
	{
		if(earningMultiplier == 3)
		{
			Pay(money * 0.5f);
		}
		else if(earningMultiplier == 2)
		{
			Pay(money * 0.2f);
		}

		if(LevelController.Instance.powerupProfit > 0.0f)
		{
			transform.DOMoveX(transform.position.x, 0.3f).OnComplete(delegate{PayPowerupBonus(money);}).SetAutoKill();
		}
		else if(customerCode == 15)
		{
			transform.DOMoveX(transform.position.x, 0.3f).OnComplete(delegate{PayTouristBonus(money);}).SetAutoKill();
		}
	}

	/// <summary>
	/// Pays the base times `powerupProfit`, e.g. 40 × 0.25 = 10, and then chains the tourist bonus
	/// for code 15.
	/// </summary>
	protected void PayPowerupBonus(float money)
	{
		Pay(money * LevelController.Instance.powerupProfit);

		if(customerCode == 15)
		{
			transform.DOMoveX(transform.position.x, 0.3f).OnComplete(delegate{PayTouristBonus(money);}).SetAutoKill();
		}
	}

	/// <summary>
	/// The tourist bonus is half the base, e.g. 20 for a base of 40.
	/// </summary>
	protected void PayTouristBonus(float money)
	{
		Pay(money / 2);
	}

	//To check whether the drink given was the one that is ordered or not with some VFX & SFX
	protected void CheckDrink()
	{
		// Ocha is accepted whatever was ordered. It refills patience to full and restores
		// multiplier 3, and for code 14 it does this on the guarded idol rather than on itself.
		if(receivedDrink && drinkReceivedName == "ocha")
		{
			AudioController.Play("slurp_drinks");

			if(customerCode == 14)
			{
				GetComponent<Bodyguard>().idol.GetComponent<Idol>().currPatienceTime = GetComponent<Bodyguard>().idol.GetComponent<Idol>().patienceTime;
				GetComponent<Bodyguard>().idol.GetComponent<Idol>().earningMultiplier = 3;

				receivedDrink = false;
				drinkHighlight = false;
			}
			else
			{
				currPatienceTime = patienceTime;
				earningMultiplier = 3;

				receivedDrink = false;
				drinkHighlight = false;
			}
			return;
		}

		// A drink given before ordering, or when no drink icon is showing, costs half health.
		if(receivedDrink && !hasOrdered)
		{
			WrongAction();
			EventsManager.OnReduceHalfHealth();
			receivedDrink = false;
			drinkHighlight = false;
			return;
		}

		if(receivedDrink)
		{
			if(orderDrink == null || !orderDrink.activeSelf)
			{
				WrongAction();
				EventsManager.OnReduceHalfHealth();
				receivedDrink = false;
				return;
			}
		}

		if(receivedDrink && orderDrink.activeSelf && hasOrdered)
		{

			// Only an exact name match counts; any other drink falls to the penalty branch.
			if(drinkReceivedName == drinkOrderName)
			{
				if(isTutorial)
				{
					TutorialController.Instance.drinkHasServed = true;
				}

				orderDrink.SetActive(false);

				AudioController.Play("slurp_drinks");

				if(drinkIndex != 0)
				{
					// Looks for the highest purchased tier. The fallback of 10 is written after
					// each unpurchased tier, so it stays only when no tier is found. The tier
					// profit is cast to int and divided by 10 as integers: a profit of 25 gives a
					// factor of 2, so a revenue of 30 pays 60.
					for (int i = 3; i >= 0; i--)
					{
						if(gameDataInstance.purchasedDrinks[levelDataInstance.chapter][drinkIndex - 1, i])
						{
							drinkUpgradeProfit = UpgradeItemData.DrinkUpgradeProfit[i];
							break;
						}

						drinkUpgradeProfit = 10.0f;
					}

					var amountToPay = recipeControllerInstance.drinkRevenueArray[drinkIndex] * ((int)drinkUpgradeProfit / 10);
					Pay(amountToPay);

					receivedDrink = false;
					// Tips start half a second after the drink payment.
					transform.DOMoveX(transform.position.x, 0.5f).OnComplete(delegate{PayTipsBonus(amountToPay);}).SetAutoKill();
				}

				// Once both icons are hidden the balloon goes. Codes 11, 12, 16, 19 and 24 order
				// several times: `orderAmount` counts down, and while orders remain `eatingTime`
				// becomes 4. A new balloon appears at once unless the eating timer is running.
				if(!orderFood.activeSelf && !orderDrink.activeSelf)
				{
					DestroyBaloon();

					if(customerCode == 11 || customerCode == 12 || customerCode == 16 || customerCode == 19 || customerCode == 24)
					{
						orderAmount--;

						if(orderAmount != 0)
						{
							eatingTime = 4;

							if(!eatingTimerIsRunning)
							{
								CreateOrderIndicator();
							}
						}
					}
				}
			}
			else
			{
				receivedDrink = false;
				WrongAction();
				EventsManager.OnReduceHalfHealth();
			}

			// Both flags are cleared however the matching branch ended.
			receivedDrink = false;
			drinkHighlight = false;
		}
	}

	/// <summary>
	/// Spawns the pooled cross one unit nearer on z and plays the error sound; callers apply any
	/// health penalty themselves.
	/// </summary>
	protected void WrongAction()
	{
		crossPos = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.z - 1.0f);

		PoolManager.Pools["thumbs"].Spawn("Cross", crossPos, gameObject.transform.rotation);

		AudioController.Play("wrong_sound");
	}
	#endregion
}
