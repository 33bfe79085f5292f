/*
 * Drives one restaurant customer through a tick-based state machine registered with TFSM: Intro
 * fades in, Waiting runs the patience countdown and reacts to served bowls and the menu, Menu
 * pauses patience while reading, Eating and Done consume a bowl, and Outro fades out and removes
 * the customer. ExecuteFSM ticks TFSM every 0.15 s, while separate one-second coroutines count
 * down patience, eating and menu time. States share only fields on the customer, such as
 * orderAmount, hasOrdered, recreateOrder, selected and the timer-running flags.
 */
using DG.Tweening;
using Edelweiss.Coroutine;
using System.Collections;
using UnityEngine;

public class Ramsey : CustomerController, ITFSMClient
{
	//State
	private bool recreateOrder;
	/// <summary>
	/// Kept so Menu can pause the patience countdown; Waiting replaces it with a new coroutine on
	/// each entry.
	/// </summary>
	private SafeCoroutine patienceCoroutine;

    //Collider
    string collidingBowlSize;

    private TFSMState currentState;
    private TFSMState previousState;

    public TFSMState CurrentState
    {
        get 
        { 
            return currentState;
        }
        set
        { 
            currentState = value;
        }
    }

    public TFSMState PreviousState
    {
        get 
        { 
            return previousState; 
        }
        set 
        { 
            previousState = value;
        }
    }

	/// <summary>
	/// Hooked to the animator by Done; the flag lets Done move on, and hasDoneEating is set only
	/// once no orders remain.
	/// </summary>
	private void DoneCompleteDelegate(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clipId)
	{
		hasFinishedEatingAnimation = true;
		if(orderAmount == 0)
		{
			hasDoneEating = true;
		}
	}

	public override void Start ()
	{
		base.Start();
		customerSprite = gameObject.GetComponent<tk2dSprite>();
		
		patienceTime = CustomerData.Instance.customerPatience[customerCode];
		currPatienceTime = patienceTime;
		
		// Each customer orders two bowls; Eating decrements this once both food and drink icons
		// are gone.
		orderAmount = 2;
		
		if(LevelController.Instance.powerupPatience > 0)
		{
			// Only the current time grows, so the bar can start above full: patienceTime 30 gives
			// 40 / 30.
			currPatienceTime += 10f;
		}
		
		eatingOverlay.SetActive(false);
		
		startFSM();
		
		
	}
	
	void startFSM() 
	{
		// All six states are registered for this type before SetState enters Intro.
		TFSM.Instance.RegisterState<Intro>(typeof(Ramsey));
		TFSM.Instance.RegisterState<Waiting>(typeof(Ramsey));
		TFSM.Instance.RegisterState<Eating>(typeof(Ramsey));
		TFSM.Instance.RegisterState<Menu>(typeof(Ramsey));
		TFSM.Instance.RegisterState<Done>(typeof(Ramsey));
		TFSM.Instance.RegisterState<Outro>(typeof(Ramsey));
		
		TFSM.Instance.SetState(this, typeof(Intro));
		
		this.StartSafeCoroutine(ExecuteFSM());
	}
	
	IEnumerator ExecuteFSM()
	{
		fsmIsRunning = true;
		while(fsmIsRunning)
		{
			// Each tick runs the current state's logic, which returns a state type to move on or
			// null to stay.
			TFSM.Instance.Execute(this); 
			yield return new WaitForSeconds(0.15f);
		}
	}
	
	IEnumerator PatienceTimer()
	{
		patienceTimerIsRunning = true;
		// Drops by timeDeprecationRate each second and redraws the bar width as the remaining
		// fraction, e.g. 15 of 30 gives a half-wide clip; clearing the flag ends the loop, so
		// resuming needs a new coroutine.
		while(patienceTimerIsRunning && currPatienceTime > 0f)
		{
			currPatienceTime -= timeDeprecationRate;
			PatienceProgress.ClipRect = new Rect(PatienceProgress._clipBottomLeft.x,PatienceProgress._clipBottomLeft.y,currPatienceTime / patienceTime,1);
			yield return new WaitForSeconds(1f);
		}
	}
	IEnumerator EatingTimer()
	{
		eatingTimerIsRunning = true;
		// Eating and menu timers count whole seconds; the states poll the remaining value instead
		// of waiting on the coroutine.
		while(eatingTimerIsRunning && eatingTime > 0)
		{
			eatingTime -= 1;
			yield return new WaitForSeconds(1f);
		}
	}
	
	
	IEnumerator MenuTimer()
	{
		menuTimerIsRunning = true;
		while(menuTimerIsRunning && readingMenuTime > 0)
		{
			readingMenuTime -= 1;
			yield return new WaitForSeconds(1f);
		}
	}

	void DestroyThis()
	{
		 // The reputation change uses earningMultiplier, which Waiting lowers to 2, 1 or 0 as
		 // patience runs down.
		 EventsManager.OnModifyRep(earningMultiplier);
         EventsManager.RemoveCustomerFromSeat(seatNumber);
         DestroyBaloon();
         Destroy(this.gameObject);
    }

	#region StateMachine

	public class Intro:TFSMState
	{
		public override void PrepareToExecute (ITFSMClient obj)
		{
			Ramsey customer = obj as Ramsey;
			// Tweens alpha to 1 over 0.5 s, redrawing through Fading on each update; the logic
			// below moves on at the first tick, so the fade finishes during Waiting.
			DOTween.To(()=> customer.alphaValue, alpha => customer.alphaValue = alpha, 1, 0.5f).OnUpdate(()=> customer.Fading(customer.alphaValue));
            customer.isFadingIn = true;
		}
		
		public override System.Type ExecuteStateLogic (ITFSMClient obj)
		{
			return typeof(Waiting);
		}
		
		public override void ExecutionDone (ITFSMClient obj)
		{
			Ramsey customer = obj as Ramsey;
			customer.isFadingIn = false;
		}
	}
	
	public class Waiting:TFSMState
	{
		public override void PrepareToExecute (ITFSMClient obj)
		{
			Ramsey customer = obj as Ramsey;

            // Starts a new patience countdown on every entry, including returns from Menu and
            // Done.
            customer.patienceCoroutine = customer.StartSafeCoroutine(customer.PatienceTimer());

            if (customer.patienceCoroutine.IsPaused)
            {
                customer.patienceCoroutine.Resume();
            }
		}
		
		public override System.Type ExecuteStateLogic (ITFSMClient obj)
		{
			Ramsey customer = obj as Ramsey;
			//Check Patience Level
			if(!customer.orderBaloon || !customer.orderBaloon.gameObject.activeSelf)
			{
				// Set by Eating when the balloon is gone and orders remain; once the balloon is
				// hidden here, a fresh order appears with eatingTime 4.
				if(customer.recreateOrder)
				{
					customer.recreateOrder = false;
					if(customer.orderAmount != 0)
					{
						customer.eatingTime = 4;
						customer.CreateOrderIndicator();
					}
				}
			}
            if(customer.orderBaloon)
            {
                customer.baloonSprite = customer.orderBaloon.GetComponent<tk2dSprite>();
            }
			
			// Patience is split into thirds: with patienceTime 30, above 20 is normal, above 10 is
			// bored with multiplier 2, and the rest is angry with multiplier 1 and steam.
			if(customer.currPatienceTime > customer.patienceTime / 3 * 2)
			{
				customer.GetComponent<tk2dSpriteAnimator>().Play("idle_normal");
				customer.SteamEffectState(false);
				if(customer.orderBaloon)
				{
					customer.baloonSprite.spriteId = customer.baloonSprite.GetSpriteIdByName("baloon1");
				}
			}
			else if(customer.currPatienceTime > customer.patienceTime / 3 * 1)
			{
				customer.earningMultiplier = 2;
				customer.GetComponent<tk2dSpriteAnimator>().Play("idle_bored");
				customer.SteamEffectState(false);
				if(customer.orderBaloon)
				{
					customer.baloonSprite.spriteId = customer.baloonSprite.GetSpriteIdByName("baloon2");
				}
			}
			else
			{
				customer.earningMultiplier = 1;
				customer.GetComponent<tk2dSpriteAnimator>().Play("idle_angry");
				customer.SteamEffectState(true);
				if(customer.orderBaloon)
				{
					customer.baloonSprite.spriteId = customer.baloonSprite.GetSpriteIdByName("baloon3");
				}
			}

            // Leaves once the last order is served and its balloon is gone.
            if (customer.hasOrdered && customer.orderAmount == 0)
            {
				if(!customer.orderBaloon || !customer.orderBaloon.gameObject.activeSelf)
				{
					Debug.Log("Leave After Eating");
					return typeof(Outro);
				}
            }
			
			// A menu handed over before ordering switches to reading it.
			if(customer.hasReceivedMenu && !customer.hasOrdered)
			{
				return typeof(Menu);
			}
			
			if(customer.hasDoneEating)
			{
                if (!customer.orderDrink || !customer.orderDrink.activeSelf)
                {
					if(customer.orderAmount == 0)
					{
						Debug.Log("Leave after drink");
						return typeof(Outro);
					}
				}
			}
			
			
			//Action
			
            if (customer.lastCollidingRamen)
            {
                //Reading menu
				if(customer.selected && !customer.hasOrdered)
				{
					// A bowl given to a customer who hasn't ordered yet is a wrong action and
					// costs half health.
					customer.selected = false;
					customer.WrongAction();
            	    EventsManager.OnReduceHalfHealth();
				}
                else if(customer.selected && customer.hasOrdered && !customer.hasDoneEating)
                {
                    //Eating Action
                    if (customer.customerOrder == customer.bowlOrder && customer.orderBowlSize == customer.lastCollidingRamen.GetComponent<Bowl>().size)
                    {
                        // Both the recipe and the bowl size must match. Payment is twice the
                        // revenue of the recipe on the customer's ramen, so a 50 revenue recipe
                        // pays 100, and PayTipsBonus gets the same doubled amount later.
                        customer.selected = false;

                        int index = customer.ramen.GetComponent<Bowl>().recipeIndex;
                        float amountToPay = RecipeController.Instance.ramenRevenueArray[index];
                        customer.Pay(amountToPay * 2);
                        GameData.Instance.servedCustomerCounter++;

                        // Moving to its own x acts as a 0.5 s delay before the tip.
                        customer.transform.DOMoveX(customer.transform.position.x, 0.5f).OnComplete(() => customer.PayTipsBonus(amountToPay * 2));

                        return typeof(Eating);
                    }
                    else
                    {

                        // A wrong recipe or size is also a wrong action.
                        customer.selected = false;
						customer.WrongAction();
						EventsManager.OnReduceHalfHealth();
						
                    }
                }
                else
                {
                    //Not ordered
                    if (customer.selected)
                    {
                        customer.selected = false;
                    }
                }
            }
			
			customer.CheckDrink();

            if (customer.currPatienceTime <= 0f)
            {
				// Running out of patience earns a 0 multiplier, stops the timer and leaves.
				customer.earningMultiplier = 0;
				customer.patienceTimerIsRunning = false;
				return typeof(Outro);
            }
			return null;
		}
		
		public override void ExecutionDone (ITFSMClient obj)
		{
			
		}
	}
	
	public class Eating:TFSMState
	{
		public override void PrepareToExecute (ITFSMClient obj)
		{
			Ramsey customer = obj as Ramsey;
			customer.SteamEffectState(false);
			// Counts the bowl on the seat and stops the patience countdown while eating.
			customer.theSeat.GetComponent<CustomerSeat>().bowlInSeat += 1;
			
			customer.patienceTimerIsRunning = false;

			customer.GetComponent<tk2dSpriteAnimator>().Play("eating");
			
			customer.eatingOverlay.SetActive(true);
			
			// Bowl scale and vertical offset are looked up per chapter; the bowl sits below the
			// customer and 1 unit lower in z.
			float bowlScale = RecipeController.Instance.bowlScale[LevelData.Instance.chapter];
			float bowlOffset = RecipeController.Instance.bowlOffsetY[LevelData.Instance.chapter];
			customer.ramen.transform.localScale = new Vector3(bowlScale,bowlScale,1f);
			
			customer.ramen.transform.position = new Vector3(customer.transform.position.x,customer.transform.position.y - bowlOffset, customer.transform.position.z - 1f);
			
			// Copies seat and owner details onto the bowl; with one order left it is flagged as
			// the last bowl.
			customer.ramen.GetComponent<Bowl>().customerSeatNumber = customer.seatNumber;
			customer.ramen.GetComponent<Bowl>().customerSecondSeat = customer.secondSeat;
			//assign the bowl to this customer
			customer.ramen.GetComponent<Bowl>().ramenOwner = customer.gameObject;
			customer.ramen.GetComponent<Bowl>().ramenOwnerCode = customer.customerCode;
			if(customer.orderAmount == 1)
			{
				customer.ramen.GetComponent<Bowl>().isLastBowl = true;
			}

            customer.orderFood.SetActive(false);
            // An order counts as served only when both food and drink icons are hidden: then the
            // balloon is destroyed and orderAmount drops by one.
            if(!customer.orderFood.activeSelf && !customer.orderDrink.activeSelf)
            {
                customer.DestroyBaloon();

                customer.orderAmount -= 1;
			}

			AudioController.Play("slurp_ramen");

			// EatingTimer counts eatingTime down; the logic below moves to Done at 0.
			customer.StartSafeCoroutine(customer.EatingTimer());
		}
		
		public override System.Type ExecuteStateLogic (ITFSMClient obj)
		{
			Ramsey customer = obj as Ramsey;
			
			if(!customer.orderBaloon.gameObject.activeSelf && customer.orderAmount > 0 && !customer.recreateOrder)
			{
				// Tells Waiting to create the next order once this balloon is hidden.
				customer.recreateOrder = true;
			}
			
			customer.CheckDrink();

            if (customer.eatingTime <= 0)
            {
                return typeof(Done);
            }
			return null;
		}
		
		public override void ExecutionDone (ITFSMClient obj)
		{
			Ramsey customer = obj as Ramsey;
			customer.eatingOverlay.SetActive(false);
			customer.hasFinishedEatingAnimation = false;
			customer.eatingTimerIsRunning = false;
		}
	}
	
	public class Menu:TFSMState
	{
		public override void PrepareToExecute (ITFSMClient obj)
		{
			Ramsey customer = obj as Ramsey;
			
			// Patience freezes while reading: the flag is cleared and the coroutine paused.
			customer.patienceTimerIsRunning = false;
			if(customer.patienceCoroutine.IsRunning)
			{
				customer.patienceCoroutine.Pause();
			}
			
			//Animate
			customer.GetComponent<tk2dSpriteAnimator>().Play("menu");
			if(customer.customerGender == "M")
			{
				AudioController.Play("menu_boy");
			}
			else
			{
				AudioController.Play("menu_girl");
			}
			// Counts readingMenuTime down; the logic returns to Waiting at 0.
			customer.StartSafeCoroutine(customer.MenuTimer());
			
		}
		
		public override System.Type ExecuteStateLogic (ITFSMClient obj)
		{
			Ramsey customer = obj as Ramsey;
			
			//Action
			if(customer.selected && !customer.hasOrdered)
			{
				// Serving before the order is placed is a wrong action.
				customer.selected = false;
				customer.WrongAction();
            	EventsManager.OnReduceHalfHealth();
			}
			
			//Check when reading menu time finish
            if (customer.readingMenuTime <= 0)
            {
                return typeof(Waiting);
            }
			return null;
		}
		
		public override void ExecutionDone (ITFSMClient obj)
		{
			Ramsey customer = obj as Ramsey;
			// Leaving the menu places the order, sets the patience flag and sets hasOrdered, which
			// keeps Waiting from re-entering Menu.
			customer.CreateOrderIndicator();
			customer.patienceTimerIsRunning = true;
			customer.hasOrdered = true;
		}
	}
	
	public class Done:TFSMState
	{
		public override void PrepareToExecute (ITFSMClient obj)
		{
			Ramsey customer = obj as Ramsey;
			customer.hasFinishedEatingAnimation = false;
			customer.eatingOverlay.SetActive(false);
			customer.eatingTimerIsRunning = false;
			// Resets eatingTime for a later Eating; Waiting's reorder path sets it to 4 instead.
			customer.eatingTime = 5;
			customer.GetComponent<tk2dSpriteAnimator>().Play("done");
			// The done clip's completion sets hasFinishedEatingAnimation, which the logic below
			// waits for.
			customer.GetComponent<tk2dSpriteAnimator>().AnimationCompleted = customer.DoneCompleteDelegate;
			
			// Depth is offset by orderAmount so dirty bowls don't share a z: orderAmount 1 gives z
			// − 101, 0 gives z − 100.
			customer.ramen.transform.position = new Vector3(customer.transform.position.x,customer.transform.position.y - 80f, customer.transform.position.z - 100f - customer.orderAmount);
			customer.ramen.GetComponent<Bowl>().isFinished = true;
			customer.ramen.GetComponent<Bowl>().MakeDirtyBowl();
		}
		
		public override System.Type ExecuteStateLogic (ITFSMClient obj)
		{
			Ramsey customer = obj as Ramsey;
			customer.CheckDrink();
			// After the clip, leaves only when all orders and the drink are done; otherwise
			// returns to Waiting with patience running.
			if(customer.hasFinishedEatingAnimation)
			{
				if(customer.hasDoneEating)
				{
                    if (!customer.orderDrink || !customer.orderDrink.activeSelf)
                    {
						if(customer.orderAmount == 0)
						{
							return typeof(Outro);
						}
   					}
				}
				customer.patienceTimerIsRunning = true;
				return typeof(Waiting);
			}
			return null;
		}
		
		public override void ExecutionDone (ITFSMClient obj)
		{
		}
	}
	
	public class Outro:TFSMState
	{
		public override void PrepareToExecute (ITFSMClient obj)
		{
			Ramsey customer = obj as Ramsey;

            // Disabling the collider means nothing more can collide with the customer during the
            // fade.
            customer.collider.enabled = false;

			// A customer who leaves with patience left sets reputation to 100 and shows the normal
			// idle.
			if(customer.currPatienceTime > 0f)
			{
				
				LevelController.Instance.reputation = 100f;
				
				customer.GetComponent<tk2dSpriteAnimator>().Play("idle_normal");
			}
			// Fades to 0 over 0.5 s, then DestroyThis applies reputation and removes the customer.
			DOTween.To(()=> customer.alphaValue, alpha => customer.alphaValue = alpha, 0f, 0.5f).OnUpdate(()=> customer.Fading(customer.alphaValue)).OnComplete(customer.DestroyThis);
			customer.isFadingOut = true;
		}
		
		public override System.Type ExecuteStateLogic (ITFSMClient obj)
		{
			// Stays here until the fade's completion destroys the object.
			return null;
		}
		
		public override void ExecutionDone (ITFSMClient obj)
		{
		}
	}

	#endregion
}
