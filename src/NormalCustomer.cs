/*
 * Runs one seated customer through fading in, waiting on a draining patience meter, reading a
 * menu, taking an order, eating ramen, waiting for a drink and fading out. startFSM registers the
 * nested state classes with TFSM, and the ExecuteFSM coroutine calls TFSM.Instance.Execute once
 * per frame. States talk to each other and to the timer coroutines through shared flags such as
 * patienceTimerIsRunning, hasOrdered and hasDoneEating. Orders arrive through the
 * "GetKimJongUnOrder" message, which fills the order fields and the balloon from the "thumbs"
 * pool. Outro's fade ends in DestroyThis, which reports reputation with earningMultiplier, frees
 * the seat and destroys the object.
 */
using UnityEngine;
using DG.Tweening;
using PathologicalGames;
using System.Collections;
using com.ootii.Messages;
using System.Collections.Generic;
using Edelweiss.Coroutine;

public class NormalCustomer : CustomerController, ITFSMClient
{
	/// <summary>
	/// Icon slots shared by ShowEffect and HideEffect; the sprite id a slot holds is what
	/// identifies the effect in it.
	/// </summary>
	public GameObject[] effects;
	/// <summary>
	/// Handle that Menu pauses; Waiting replaces it with a new coroutine each time it is entered.
	/// </summary>
	private SafeCoroutine patienceCoroutine;

	private string collidingBowlSize;
	
	private TFSMState currentState;
	public TFSMState CurrentState
	{
		get { return currentState; }
		set { currentState = value; }
	}
	
	private TFSMState previousState;
	public TFSMState PreviousState
	{
		get { return previousState; }
		set { previousState = value; }
	}
	
	private void DoneCompleteDelegate(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clipId)
	{
		// Both flags are set together, so Done sees the eating animation as finished and eating as
		// done on its next frame.
		hasFinishedEatingAnimation = true;
		hasDoneEating = true;
	}
	
	//============================================================================================================
	// Messages
	//============================================================================================================
	public override void OnEnable()
	{
		base.OnEnable();
		// Registered on enable and removed on disable with the same arguments, so only enabled
		// customers handle order messages.
		MessageDispatcher.AddListener("GetKimJongUnOrder", GetKimJongUnOrder, true);
	}
	public override void OnDisable()
	{
		base.OnDisable();
		MessageDispatcher.RemoveListener("GetKimJongUnOrder", GetKimJongUnOrder, true);
	}
	//============================================================================================================
	public override void Start()
	{
		base.Start();
		customerSprite = gameObject.GetComponent<tk2dSprite>();
		// The current value starts full, and the patience powerup adds 10 on top, so it can start
		// above patienceTime: 60 becomes 70.
		patienceTime = CustomerData.Instance.customerPatience[customerCode];
		currPatienceTime = patienceTime;
	
		if (LevelController.Instance.powerupPatience > 0) currPatienceTime += 10;

		eatingOverlay.SetActive(false);

		// All slots start hidden so ShowEffect treats every one as free.
		for (int i=0; i<effects.Length; i++) effects[i].SetActive(false);

		// Called last so customerSprite and the patience values are set before the Intro state
		// runs.
		startFSM();
	}
	
	//============================================================================================================
	// Events Handlers
	//============================================================================================================
	public void GetKimJongUnOrder(IMessage message)
	{
		// The message carries the order; the patience timer flag is set and the menu timer cleared
		// even when the order itself is ignored below.
		KimJongUn kim = (KimJongUn)message.Data;

		patienceTimerIsRunning = true;
		// A zero reading time makes a running Menu state return Waiting on its next check.
		readingMenuTime = 0;
		menuTimerIsRunning = false;

		// Orders are only applied while patience remains and no fade is in progress.
		if (currPatienceTime > 0  && !isFadingIn && !isFadingOut)
		{
			if (attentionObject != null)
			{
				if(attentionObject.gameObject.activeSelf) PoolManager.Pools["thumbs"].Despawn(attentionObject);
			}
			
			orderIndex        = kim.orderIndex;
			drinkIndex        = kim.drinkIndex;
			orderBowlSize 	  = kim.orderBowlSize;
			drinkOrderName    = RecipeController.Instance.drinkNameArray[drinkIndex];
			customerOrder     = RecipeController.Instance.recipeArray[orderIndex];

			// A balloon is spawned the first time only; later orders reuse it and its food and
			// drink icons.
			if (orderBaloon == null || ! hasOrdered)
			{
				// Placed 85 units above the customer and 10 closer on z so it draws in front.
				Vector3 tempPos  = new Vector3 (transform.position.x, transform.position.y + 85, transform.position.z - 10);
				orderBaloon      = PoolManager.Pools["thumbs"].Spawn("OrderThumb", tempPos, transform.rotation);
				
				baloonObj        = orderBaloon.GetComponent<OrderThumbObject>();
				orderFood        = baloonObj.Food;
				orderDrink       = baloonObj.Drink;
				
				baloonSprite     = orderBaloon.GetComponent<tk2dSprite>();
			}
			
			// Thirds of patience pick the balloon look: with patienceTime 90, above 60 is baloon1,
			// above 30 is baloon2, else baloon3, the same cut points Waiting uses.
			if (currPatienceTime > patienceTime/3*2)      baloonSprite.spriteId = baloonSprite.GetSpriteIdByName("baloon1");
			else if (currPatienceTime > patienceTime/3*1) baloonSprite.spriteId = baloonSprite.GetSpriteIdByName("baloon2");
			else                                          baloonSprite.spriteId = baloonSprite.GetSpriteIdByName("baloon3");


			if (orderFood.activeSelf && orderFood != null)
			{
				// Recipe index 0 means no food is ordered, so the food icon is hidden.
				if (orderIndex == 0)
				{
					orderFood.SetActive(false);
				}
				else
				{
					// Sprite name is "ramen_", then the recipe name, then "_" and the ordered bowl
					// size.
					string recipeName = "ramen_";
					recipeName += RecipeController.Instance.recipeNameArray[orderIndex];
					recipeName += "_" + orderBowlSize;
										
					tk2dSprite foodSprite = orderFood.GetComponent<tk2dSprite>();
					foodSprite.spriteId = foodSprite.GetSpriteIdByName(recipeName);
				}
			}
			
			if (orderDrink.activeSelf && orderDrink != null)
			{
				// Drink index 0 means no drink; other indices are shifted down by one into the
				// purchasedDrinks table for the current chapter.
				if (drinkIndex == 0)
				{
					orderDrink.SetActive(false);
				}
				else
				{
					// Tiers are scanned from 3 down to 0 and the first purchased one wins; if none
					// is purchased the icon keeps its old sprite.
					for (int i=3; i>=0; i--) // check to see the latest unlocked drink
					{
						if (GameData.Instance.purchasedDrinks[LevelData.Instance.chapter][drinkIndex-1, i])
						{
							orderDrink.GetComponent<tk2dSprite>().SetSprite("0_1_"+(drinkIndex-1)+"_"+i);
							break;
						}
					}
				}
			}
		}

		// hasOrdered becomes true even when the order was ignored because patience ran out or a
		// fade was running.
		if (!hasOrdered)
		{
			hasOrdered = true;
		}
	}
	
	//============================================================================================================
	// FSM Helpers
	//============================================================================================================
	private void startFSM()
	{
		// All six nested states are registered under this type before the first SetState.
		TFSM.Instance.RegisterState<Intro>(typeof(NormalCustomer));
		TFSM.Instance.RegisterState<Waiting>(typeof(NormalCustomer));
		TFSM.Instance.RegisterState<Eating>(typeof(NormalCustomer));
		TFSM.Instance.RegisterState<Menu>(typeof(NormalCustomer));
		TFSM.Instance.RegisterState<Done>(typeof(NormalCustomer));
		TFSM.Instance.RegisterState<Outro>(typeof(NormalCustomer));

		TFSM.Instance.SetState(this, typeof(Intro));

		// The state machine runs in this coroutine rather than in Update.
		this.StartSafeCoroutine(ExecuteFSM());
	}
	
	/// <summary>
	/// After one end-of-frame wait, each frame executes the current state, then compares the seat's
	/// flags with cached isNear flags. The rate only changes on a flag edge, so each multiply is
	/// undone by its opposite: rate 1, yakuza arrives to 2, monk arrives to 1, yakuza leaves to
	/// 0.5, monk leaves to 1.
	/// </summary>
	private IEnumerator ExecuteFSM()
	{
		fsmIsRunning = true;
		yield return new WaitForEndOfFrame();
		
		while (fsmIsRunning)
		{
			TFSM.Instance.Execute(this);


			// A nearby yakuza doubles the patience drain and shows "time_down"; leaving halves it
			// back.
			if (theSeat.GetComponent<CustomerSeat>().yakuzaIsNear && !isNearYakuza)
			{
				isNearYakuza = true;
				ShowEffect("time_down");
				timeDeprecationRate *= 2f;
			}
			else if (!theSeat.GetComponent<CustomerSeat>().yakuzaIsNear && isNearYakuza)
			{
				isNearYakuza = false;
				HideEffect("time_down");
				timeDeprecationRate *= 0.5f;
			}


			// Monk and idol both show "time_up", and ShowEffect will not activate a second slot
			// for a sprite already displayed, so one icon stands for both and stays while either
			// is near.
			if (theSeat.GetComponent<CustomerSeat>().monkIsNear && !isNearMonk)
			{
				isNearMonk = true;
				ShowEffect("time_up");
				timeDeprecationRate *= 0.5f;
			}
			else if (!theSeat.GetComponent<CustomerSeat>().monkIsNear && isNearMonk)
			{
				isNearMonk = false;
				if (!isNearIdol) HideEffect("time_up");
				timeDeprecationRate *= 2f;
			}

			// Sumo presence is only tracked here and does not change the drain rate.
			if (theSeat.GetComponent<CustomerSeat>().sumoIsNear && !isNearSumo)
			{
				isNearSumo = true;
			}
			else if (!theSeat.GetComponent<CustomerSeat>().sumoIsNear && isNearSumo)
			{
				isNearSumo = false;
			}


			// The idol only affects customers whose gender is "M"; the check on both edges means
			// other customers never set isNearIdol.
			if (theSeat.GetComponent<CustomerSeat>().idolIsNear && !isNearIdol && customerGender == "M")
			{
				isNearIdol = true;
				ShowEffect("time_up");
				timeDeprecationRate *= 0.5f;
			}
			else if (!theSeat.GetComponent<CustomerSeat>().idolIsNear && isNearIdol && customerGender == "M")
			{
				isNearIdol = false;
				if (!isNearMonk) HideEffect("time_up");
				timeDeprecationRate *= 2f;
			}


			yield return new WaitForEndOfFrame();
		}
	}
	
	/// <summary>
	/// Once per second it subtracts timeDeprecationRate and sets the meter's clip width to the
	/// remaining fraction: patience 60 at rate 2 empties in 30 ticks. The coroutine ends once the
	/// flag is cleared or patience hits zero, and in tutorials the loop never runs, so patience
	/// never drains there.
	/// </summary>
	private IEnumerator PatienceTimer()
	{
		patienceTimerIsRunning = true;
		yield return new WaitForEndOfFrame();
		
		while (patienceTimerIsRunning && currPatienceTime > 0 && !isTutorial)
		{
			currPatienceTime -= timeDeprecationRate;
			PatienceProgress.ClipRect = new Rect(PatienceProgress._clipBottomLeft.x, PatienceProgress._clipBottomLeft.y, currPatienceTime/patienceTime, 1.0f);
			
			yield return new WaitForSeconds(1f);
		}
	}
	/// <summary>
	/// Counts eatingTime down once per second; Eating moves to Done when it reaches zero.
	/// </summary>
	private IEnumerator EatingTimer()
	{
		eatingTimerIsRunning = true;
		yield return new WaitForEndOfFrame();
		
		while (eatingTimerIsRunning && eatingTime > 0)
		{
			eatingTime--;
			
			yield return new WaitForSeconds(1f);
		}
	}
	/// <summary>
	/// Counts readingMenuTime down once per second; Menu returns to Waiting when it reaches zero.
	/// </summary>
	private IEnumerator MenuTimer()
	{
		menuTimerIsRunning = true;
		yield return new WaitForEndOfFrame();
		
		while (menuTimerIsRunning && readingMenuTime > 0)
		{
			readingMenuTime--;

			yield return new WaitForSeconds(1f);
		}
	}
	
	//============================================================================================================
	// Destroy
	//============================================================================================================
	private void DestroyThis()
	{
		// The reputation change uses earningMultiplier as last set: 2 in the middle third of
		// patience, 1 in the last third, 0 on timeout or a sumo smash.
		EventsManager.OnModifyRep(earningMultiplier);
		EventsManager.RemoveCustomerFromSeat(seatNumber);
		
		DestroyBaloon();
		
		Destroy(gameObject);
	}
	
	/// <summary>
	/// The first loop finds whether any shown slot already has this sprite; only if none does is
	/// the first inactive slot used, so the same effect never occupies two slots.
	/// </summary>
	private void ShowEffect(string effectName)
	{
		bool shown = false;
		for (int i=0; i<effects.Length; i++)
		{
			if (effects[i].activeSelf && effects[i].GetComponent<tk2dSprite>().spriteId == effects[i].GetComponent<tk2dSprite>().GetSpriteIdByName(effectName))
			{
				shown = true;
			}
		}

		// Only the first inactive slot is used; when every slot is active the effect is not shown.
		for (int i=0; i<effects.Length; i++)
		{
			if (effects[i].activeSelf == false && !shown)
			{
				effects[i].SetActive(true);
				shown = true;
				effects[i].GetComponent<tk2dSprite>().spriteId = effects[i].GetComponent<tk2dSprite>().GetSpriteIdByName(effectName);
			}
		}
	}

	/// <summary>
	/// Slots are matched by sprite id whether active or not, and every slot holding that sprite is
	/// hidden.
	/// </summary>
	private void HideEffect(string effectName)
	{
		for (int i=0; i<effects.Length; i++)
		{
			if (effects[i].GetComponent<tk2dSprite>().spriteId == effects[i].GetComponent<tk2dSprite>().GetSpriteIdByName(effectName))
			{
				effects[i].SetActive(false);
			}
		}
	}

	//============================================================================================================
	// States
	//============================================================================================================
	public class Intro : TFSMState
	{
		public override void PrepareToExecute(ITFSMClient obj)
		{
			NormalCustomer customer = obj as NormalCustomer;
			// Alpha tweens to 1 over 0.5 s and Fading applies it on each update; isFadingIn makes
			// order messages be ignored meanwhile.
			DOTween.To(()=> customer.alphaValue, x=> customer.alphaValue = x, 1, 0.5f).OnUpdate(()=> customer.Fading(customer.alphaValue)); // in
			customer.isFadingIn = true;
		}
		
		public override System.Type ExecuteStateLogic(ITFSMClient obj)
		{
			// Intro passes straight to Waiting, and the flag is cleared in ExecutionDone when TFSM
			// leaves this state.
			return typeof(Waiting);
		}
		
		public override void ExecutionDone(ITFSMClient obj)
		{
			NormalCustomer customer = obj as NormalCustomer;
			customer.isFadingIn = false;
		}
	}

	public class Waiting : TFSMState
	{	
		public override void PrepareToExecute(ITFSMClient obj)
		{
			NormalCustomer customer = obj as NormalCustomer;

			// start patience timer
			customer.patienceCoroutine = customer.StartSafeCoroutine(customer.PatienceTimer());	
			if (customer.patienceCoroutine != null && customer.patienceCoroutine.IsPaused) customer.patienceCoroutine.Resume();
			
			if (customer.isTutorial) TutorialController.Instance.customerHasEntered = true;
		}

		public override System.Type ExecuteStateLogic(ITFSMClient obj)
		{
			NormalCustomer customer = obj as NormalCustomer;

			// The sprite is fetched again each frame because the balloon can be respawned by an
			// order message.
			if (customer.orderBaloon != null) customer.baloonSprite = customer.orderBaloon.GetComponent<tk2dSprite>();

			// The patience third picks the idle animation, steam and balloon look, and in the
			// lower two thirds lowers earningMultiplier.
			if (customer.currPatienceTime > customer.patienceTime/3*2)
			{
				customer.GetComponent<tk2dSpriteAnimator>().Play("idle_normal");
				customer.SteamEffectState(false);

				if (customer.orderBaloon != null) customer.baloonSprite.spriteId = customer.baloonSprite.GetSpriteIdByName("baloon1");
			}
			else if (customer.currPatienceTime > customer.patienceTime/3*1)
			{
				customer.earningMultiplier = 2;

				customer.GetComponent<tk2dSpriteAnimator>().Play("idle_bored");
				customer.SteamEffectState(false);

				if (customer.orderBaloon != null) customer.baloonSprite.spriteId = customer.baloonSprite.GetSpriteIdByName("baloon2");
			}
			else
			{
				customer.earningMultiplier = 1;

				customer.GetComponent<tk2dSpriteAnimator>().Play("idle_angry");
				customer.SteamEffectState(true);

				if (customer.orderBaloon != null) customer.baloonSprite.spriteId = customer.baloonSprite.GetSpriteIdByName("baloon3");
			}

			// Once ordered, a missing or hidden balloon means the customer leaves; Eating destroys
			// it when both icons are hidden.
			if (customer.orderBaloon == null || ! customer.orderBaloon.gameObject.activeSelf)
			{
				if (customer.hasOrdered) return typeof(Outro);
			}

			if ( customer.sumoHasSmashed ) return typeof(Outro);

			if (customer.hasReceivedMenu && ! customer.hasOrdered) return typeof(Menu);
			// After eating, the customer leaves as soon as the drink icon is hidden.
			if (customer.hasDoneEating && ! customer.orderDrink.activeSelf) return typeof(Outro);

			// dragged (ramen)
			if (customer.lastCollidingRamen != null)
			{
				if (customer.selected && ! customer.hasOrdered)
				{
					customer.selected = false;
					customer.WrongAction();
					EventsManager.OnReduceHalfHealth();
				}
				else if (customer.selected && customer.hasOrdered && ! customer.hasDoneEating)
				{
					// player successfully matches the customer's order
					if (customer.customerOrder == customer.bowlOrder && customer.orderBowlSize == customer.lastCollidingRamen.GetComponent<Bowl>().size)
					{
						if (customer.ramen != null)
						{
							customer.selected = false;
							// The price comes from the bowl's own recipe index in the revenue
							// table.
							int index = customer.ramen.GetComponent<Bowl>().recipeIndex;
							float amountToPay = RecipeController.Instance.ramenRevenueArray[index];
							
							customer.Pay(amountToPay);
							GameData.Instance.servedCustomerCounter++;
							// Moving to its own current x makes this a 0.5 s timer before the tip
							// is paid.
							customer.transform.DOMoveX(customer.transform.position.x, 0.5f).OnComplete(()=> customer.PayTipsBonus(amountToPay)); // wait 0.5f in case the player splash the ramen randmoly and keep paying the customers
							return typeof(Eating);
						}
					}
					else
					{
						customer.selected = false;
						customer.WrongAction();
						EventsManager.OnReduceHalfHealth();
					}
				}
				else if (customer.selected) customer.selected = false;
			}

			// Drinks are checked every frame so one can be served while waiting.
			customer.CheckDrink();
			
			// Running out of patience earns nothing and stops the timer before the customer
			// leaves.
			if (customer.currPatienceTime <= 0)
			{
				customer.earningMultiplier = 0;
				customer.patienceTimerIsRunning = false;
				return typeof(Outro); // order missing
			}

			return null;
		}
		
		public override void ExecutionDone(ITFSMClient obj)
		{
			
		}
	}
	
	public class Eating : TFSMState
	{
		public override void PrepareToExecute(ITFSMClient obj)
		{
			NormalCustomer customer = obj as NormalCustomer;
			customer.SteamEffectState(false);
			
			// tell customer seat, this object is in the customer seat
			customer.theSeat.GetComponent<CustomerSeat>().bowlInSeat ++;
			
			// stop patience timer
			customer.patienceTimerIsRunning = false;

			customer.GetComponent<tk2dSpriteAnimator>().Play("eating");
			customer.eatingOverlay.SetActive(true);
			
			// make the bowl stay on table
			float finalScale = RecipeController.Instance.bowlScale[LevelData.Instance.chapter];
			float finalOffsetY = RecipeController.Instance.bowlOffsetY[LevelData.Instance.chapter];
			
			customer.ramen.transform.localScale = new Vector3(finalScale, finalScale, 1);
			customer.ramen.transform.position = new Vector3(customer.transform.position.x, customer.transform.position.y - finalOffsetY, customer.transform.position.z - 1);

			// The bowl records its seat and owner so it stays tied to this customer.
			customer.ramen.GetComponent<Bowl>().customerSeatNumber = customer.seatNumber;
			customer.ramen.GetComponent<Bowl>().ramenOwner = customer.gameObject;

			// hide food icon
			customer.orderFood.SetActive(false);

			// The balloon is destroyed only when the drink icon is hidden as well; otherwise it
			// stays to show the drink.
			if (! customer.orderFood.activeSelf && ! customer.orderDrink.activeSelf)
			{
				customer.DestroyBaloon();
			}

			AudioController.Play("slurp_ramen");

			if (customer.isTutorial) TutorialController.Instance.ramenHasDragged = true;

			// start eating timer
			customer.StartSafeCoroutine(customer.EatingTimer());
		}
		
		public override System.Type ExecuteStateLogic(ITFSMClient obj)
		{
			NormalCustomer customer = obj as NormalCustomer;

			customer.CheckDrink();

			// in case sumo smash ramen randomly, set the bowl down
			if (customer.sumoHasSmashed)
			{
				// A smash ends the meal early: the bowl is hidden the same way Done hides it and
				// the customer leaves.
				customer.ramen.transform.position = new Vector3(customer.transform.position.x, customer.transform.position.y - 80, customer.transform.position.z - 100); // -80 to make the ramen disappear, -100 to make the ramen on back
				customer.ramen.GetComponent<Bowl>().isFinished = true;
				customer.ramen.GetComponent<Bowl>().MakeDirtyBowl();
				return typeof(Outro);
			}

			// done?
			if (customer.eatingTime <= 0) return typeof(Done); // eating time is up

			return null;
		}
		
		public override void ExecutionDone(ITFSMClient obj)
		{
			NormalCustomer customer = obj as NormalCustomer;
			customer.eatingOverlay.SetActive(false);
			// Resetting the animation flag lets Done wait for its own animation; the eating timer
			// is stopped.
			customer.hasFinishedEatingAnimation = false;
			customer.eatingTimerIsRunning = false;
		}
	}
	
	public class Menu : TFSMState
	{
		public override void PrepareToExecute(ITFSMClient obj)
		{
			NormalCustomer customer = obj as NormalCustomer;
			
			// stop patience timer
			customer.patienceTimerIsRunning = false;
			// Menu is only entered from Waiting, so the handle has been set by then.
			if (customer.patienceCoroutine.IsRunning) customer.patienceCoroutine.Pause();
			
			customer.GetComponent<tk2dSpriteAnimator>().Play("menu");

			if (customer.customerGender == "M")
			{
				AudioController.Play("menu_boy");
			}
			else
			{
				AudioController.Play("menu_girl");
			}

			customer.StartSafeCoroutine(customer.MenuTimer());
		}
		
		public override System.Type ExecuteStateLogic(ITFSMClient obj)
		{
			NormalCustomer customer = obj as NormalCustomer;

			// Handing over a bowl while the menu is being read is a wrong action and costs half
			// health.
			if (customer.selected && ! customer.hasOrdered)
			{
				customer.selected = false;
				customer.WrongAction();
				EventsManager.OnReduceHalfHealth();
			}

			// sumo smash ramen?
			if (customer.sumoHasSmashed) return typeof(Outro);
			
			// read menu done?
			if (customer.readingMenuTime <= 0) return typeof(Waiting);
			
			return null;
		}
		
		public override void ExecutionDone(ITFSMClient obj)
		{
			// Runs on any exit, including a smash, so the order indicator is created and
			// hasOrdered set either way.
			NormalCustomer customer = obj as NormalCustomer;
			if (customer.isTutorial) TutorialController.Instance.customerHasOrdered = true;
			
			customer.CreateOrderIndicator();
			customer.patienceTimerIsRunning = true;
			customer.hasOrdered = true;
		}
	}

	public class Done : TFSMState
	{
		public override void PrepareToExecute(ITFSMClient obj)
		{
			NormalCustomer customer = obj as NormalCustomer;
			customer.GetComponent<tk2dSpriteAnimator>().Play("done");
			// The animator calls DoneCompleteDelegate when the "done" clip completes, which sets
			// the flags checked below.
			customer.GetComponent<tk2dSpriteAnimator>().AnimationCompleted = customer.DoneCompleteDelegate;
			
			customer.ramen.transform.position = new Vector3(customer.transform.position.x, customer.transform.position.y - 80, customer.transform.position.z - 100); // -80 to make the ramen disappear, -100 to make the ramen on back
			customer.ramen.GetComponent<Bowl>().isFinished = true;
			customer.ramen.GetComponent<Bowl>().MakeDirtyBowl();
			// In tutorials the dirty bowl's collider is turned off here and turned back on in
			// Outro.
			if (customer.isTutorial) customer.ramen.collider.enabled = false;
		}
		
		public override System.Type ExecuteStateLogic(ITFSMClient obj)
		{
			NormalCustomer customer = obj as NormalCustomer;

			customer.CheckDrink(); // in case kim delivers a drink during eating. still run the timer

			// After the animation, a smash or a finished meal with no pending drink means leaving;
			// otherwise the customer returns to Waiting with the patience timer flag set.
			if (customer.hasFinishedEatingAnimation)
			{
				if (customer.sumoHasSmashed) return typeof(Outro);
				if (customer.hasDoneEating)
				{
					if (customer.orderDrink == null || ! customer.orderDrink.activeSelf) return typeof(Outro); // still drinking, stay and leave when drink is served
				}

				customer.patienceTimerIsRunning = true;
				return typeof(Waiting); // order more
			}

			return null;
		}
		
		public override void ExecutionDone(ITFSMClient obj)
		{
			
		}
	}
	
	public class Outro : TFSMState
	{
		public override void PrepareToExecute(ITFSMClient obj)
		{
			NormalCustomer customer = obj as NormalCustomer;
			
			// Turning off the collider stops further drops on this customer.
			customer.collider.enabled = false;
			
			if (customer.currPatienceTime > 0)
			{
				customer.GetComponent<tk2dSpriteAnimator>().Play("idle_normal");
			}

			// in case sumo smash ramen 
			if (customer.sumoHasSmashed)
			{
				// A smash earns nothing and shows the angry look even if patience remained.
				customer.earningMultiplier = 0;
				customer.GetComponent<tk2dSpriteAnimator>().Play("idle_angry");
				customer.SteamEffectState(true);
			}

			if (customer.isTutorial) customer.ramen.collider.enabled = true;
			
			// Alpha tweens to 0 over 0.5 s and then DestroyThis runs; Outro's logic returns null,
			// so the customer stays in this state until destroyed.
			DOTween.To(()=> customer.alphaValue, x=> customer.alphaValue = x, 0, 0.5f).OnUpdate(()=> customer.Fading(customer.alphaValue)).OnComplete(customer.DestroyThis); // out
			customer.isFadingOut = true;
		}
		
		public override System.Type ExecuteStateLogic(ITFSMClient obj)
		{
			return null;
		}
		
		public override void ExecutionDone(ITFSMClient obj)
		{
			
		}
	}
}
