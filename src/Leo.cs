/*
 * Runs one restaurant customer as a state machine. Start reads its patience, registers six nested
 * states with the shared TFSM singleton, sets Intro and starts a loop that calls Execute every
 * 0.15 s. Each state's ExecuteStateLogic returns the type of the next state, or null when it picks
 * no transition. Countdown coroutines lower patience, eating and menu-reading fields once per
 * second, and the states read these fields, plus the flags that DoneCompleteDelegate sets, to
 * choose transitions. A correct bowl pays double the recipe revenue, and Outro fades the customer
 * out before DestroyThis reports reputation and frees the seat.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Edelweiss.Coroutine;
using DG.Tweening;

public class Leo : CustomerController, ITFSMClient
{
	/// <summary>
	/// Handle to the current PatienceTimer run, so Menu can pause it; Waiting replaces it on every
	/// entry.
	/// </summary>
	SafeCoroutine patienceCoroutine;

	private string collidingBowlSize;
	
	// FSM Code
	private TFSMState currentState;
	/// <summary>
	/// Current and previous state live on the customer, so the registered state classes keep no
	/// per-customer data.
	/// </summary>
	public TFSMState CurrentState {get{ return currentState; } set{currentState=value;}}
	private TFSMState previousState;
	public TFSMState PreviousState {get{ return previousState; } set{previousState=value;}}

	public class Intro : TFSMState
	{ 
		public override void PrepareToExecute (ITFSMClient obj) {
			// Fade In
			Leo customer = obj as Leo;
			// Tweens alphaValue to 1 over 0.5 s, and OnUpdate passes each value to Fading so the
			// sprite follows the field.
			DOTween.To(()=> customer.alphaValue, x=> customer.alphaValue = x, 1f, 0.5f).OnUpdate(()=> {customer.Fading(customer.alphaValue);});
			
			EventsManager.OnMonkEnter(customer.seatNumber);
			
			customer.isFadingIn = true;
		}
		
		public override System.Type ExecuteStateLogic (ITFSMClient obj) {
			// Intro leaves at its first evaluation, while the fade tween runs on by itself.
			return (typeof(Waiting));
		}
		
		public override void ExecutionDone (ITFSMClient obj) {
			Leo customer = obj as Leo;
			// isFadingIn is cleared when Intro is left, which can come before the 0.5 s tween
			// ends.
			customer.isFadingIn = false;
		}
	}

	public class Waiting : TFSMState
	{
		public override void PrepareToExecute (ITFSMClient obj) {
			Leo customer = obj as Leo;

			// PatienceTimer sets patienceTimerIsRunning itself, so re-entering Waiting after Menu
			// or Done starts counting again.
			customer.patienceCoroutine = customer.StartSafeCoroutine(customer.PatienceTimer());
			
			if(customer.patienceCoroutine.IsPaused)
			{
				customer.patienceCoroutine.Resume();	
			}
		}
		
		public override System.Type ExecuteStateLogic (ITFSMClient obj) {
			Leo customer = obj as Leo;

			if(customer.orderBaloon)
			{
				customer.baloonSprite = customer.orderBaloon.GetComponent<tk2dSprite>();
			}

			// Patience is split into thirds of patienceTime. With patienceTime 30: above 20 is
			// normal, above 10 is bored with multiplier 2, and 10 or less is angry with multiplier
			// 1 and steam. The first branch leaves earningMultiplier unchanged.
			if (customer.currPatienceTime > (customer.patienceTime / 3) * 2) 
				{
					customer.GetComponent<tk2dSpriteAnimator> ().Play ("idle_normal");
				customer.SteamEffectState(false);

				if(customer.orderBaloon)
				{
					customer.baloonSprite.spriteId = customer.baloonSprite.GetSpriteIdByName("baloon1");
				}
			}
				else if (customer.currPatienceTime > (customer.patienceTime / 3) * 1) 
				{
					customer.earningMultiplier = 2;
					customer.GetComponent<tk2dSpriteAnimator> ().Play ("idle_bored");
				customer.SteamEffectState(false);

				if(customer.orderBaloon)
				{
					customer.baloonSprite.spriteId = customer.baloonSprite.GetSpriteIdByName("baloon2");
				}
			} 
			else 
			{
				customer.earningMultiplier = 1;
					customer.GetComponent<tk2dSpriteAnimator> ().Play ("idle_angry");
				customer.SteamEffectState(true);

				if(customer.orderBaloon)
				{
					customer.baloonSprite.spriteId = customer.baloonSprite.GetSpriteIdByName("baloon3");
				}
			}

		
			// Once an order exists and the order balloon is missing or hidden, the customer
			// leaves.
			if(!customer.orderBaloon || !customer.orderBaloon.gameObject.activeSelf)
			{

				if(customer.hasOrdered)
				{
					return (typeof(Outro));

				}
			}

			// A menu has been handed over but no order placed yet, so the customer switches to
			// reading it.
			if(customer.hasReceivedMenu && !customer.hasOrdered)
			{

				return (typeof(Menu));
			}

			// hasDoneEating comes from DoneCompleteDelegate; the customer stays until the drink
			// indicator is also gone or hidden.
			if(customer.hasDoneEating)
			{
				if(!customer.orderDrink || !customer.orderDrink.activeSelf)
				{
					return (typeof(Outro));
				}
			}

			// Three cases: selected before ordering is a wrong action with a half-health penalty,
			// selected after ordering but before eating is checked against the order, and any
			// other selection is just cleared.
			if(customer.lastCollidingRamen)
			{
				if(customer.selected&&!customer.hasOrdered)
				{
					customer.selected = false;
					customer.WrongAction();
					EventsManager.OnReduceHalfHealth();
				}
				else if(customer.selected&&customer.hasOrdered && !customer.hasDoneEating)
				{
					// The order type must match bowlOrder and the ordered size must match the
					// colliding bowl's size; any mismatch takes the penalty branch.
					if(customer.customerOrder==customer.bowlOrder && customer.orderBowlSize==customer.lastCollidingRamen.GetComponent<Bowl>().size)
					{
						customer.selected = false;
						int recipeIndex = customer.ramen.GetComponent<Bowl>().recipeIndex;
						float amountToPay = RecipeController.Instance.ramenRevenueArray[recipeIndex];
						// Pays twice the recipe revenue; with revenue 50 this is Pay(100), and the
						// tips bonus is also based on 100.
						customer.Pay(2*amountToPay);
						GameData.Instance.servedCustomerCounter++;
						// Moving to the current x changes nothing, so the tween only acts as a 0.5
						// s delay before the tips bonus.
						customer.transform.DOMoveX(customer.transform.position.x, 0.5f).OnComplete(() => {
							customer.PayTipsBonus(2*amountToPay);
						});

						return (typeof (Eating));
					}
					else
					{
						customer.selected = false;
						customer.WrongAction();
						EventsManager.OnReduceHalfHealth();
					}
				}
				else if(customer.selected)
				{
					customer.selected = false;
				}
			}

			// The drink is checked on every tick that did not already return, in this state as
			// well as in Eating and Done.
			customer.CheckDrink();

			if (customer.currPatienceTime <= 0) 
			{
				// A multiplier of 0 is what DestroyThis later passes to OnModifyRep for a customer
				// who ran out of patience.
				customer.earningMultiplier = 0;
				customer.patienceTimerIsRunning = false;

				return(typeof(Outro));
			}
			return null;

		}

		public override void ExecutionDone (ITFSMClient obj) {

		}
	}

	public class Eating : TFSMState
	{
		
		public override void PrepareToExecute (ITFSMClient obj) {
			Leo customer = obj as Leo;
			
			customer.SteamEffectState(false);
			// Clearing the flag ends PatienceTimer at its next loop check, so patience stops
			// falling while eating.
			customer.patienceTimerIsRunning = false;
			customer.GetComponent<tk2dSpriteAnimator> ().Play ("eating");
			customer.eatingOverlay.SetActive(true);

            // Bowl scale and vertical offset are chosen per chapter from RecipeController's
            // arrays.
            float ramenScale = RecipeController.Instance.bowlScale[LevelData.Instance.chapter];
			float ramenOffset = RecipeController.Instance.bowlOffsetY[LevelData.Instance.chapter];
            customer.ramen.transform.localScale = new Vector3(ramenScale, ramenScale, 1);
            // Puts the bowl ramenOffset below the customer and one unit lower in z.
            customer.ramen.transform.position= new Vector3(customer.transform.position.x, customer.transform.position.y-ramenOffset, customer.transform.position.z-1);
			customer.ramen.GetComponent<Bowl>().customerSeatNumber = customer.seatNumber;
			customer.ramen.GetComponent<Bowl>().ramenOwner = customer.gameObject;

			customer.orderFood.SetActive(false);

			// orderFood was just deactivated, so the balloon is destroyed only if the drink
			// indicator is also inactive.
			if(!customer.orderFood.activeSelf && !customer.orderDrink.activeSelf)
			{
				customer.DestroyBaloon();
			}

			AudioController.Play("slurp_ramen");

			// EatingTimer lowers eatingTime by one each second; this state does not reset
			// eatingTime itself.
			customer.StartSafeCoroutine(customer.EatingTimer());


		}
		
		public override System.Type ExecuteStateLogic (ITFSMClient obj) {
			Leo customer = obj as Leo;

		
		customer.CheckDrink();

			// With eatingTime 4 the customer eats for about four seconds before Done.
			if(customer.eatingTime<=0)
			{
				return (typeof(Done)); 
			}
			return null;
		}
		
		public override void ExecutionDone (ITFSMClient obj) {
			Leo customer = obj as Leo;
			customer.eatingOverlay.SetActive(false);
			// Resetting the flag makes Done wait for a fresh completion callback from the "done"
			// clip.
			customer.hasFinishedEatingAnimation= false;
			customer.eatingTimerIsRunning=false;
		}
	}

	public class Menu : TFSMState
	{
		public override void PrepareToExecute (ITFSMClient obj) {
			Leo customer = obj as Leo;
			// Patience is stopped through both the flag and Pause, so no time is lost while
			// reading.
			customer.patienceTimerIsRunning = false;
			if(customer.patienceCoroutine.IsRunning)
			{
				customer.patienceCoroutine.Pause();
			}
			customer.GetComponent<tk2dSpriteAnimator> ().Play ("menu");
			AudioController.Play("menu_boy");
			customer.StartSafeCoroutine(customer.MenuTimer());

		}
		
		public override System.Type ExecuteStateLogic (ITFSMClient obj) {
			Leo customer = obj as Leo;


			// Selecting the customer while the menu is being read counts as a wrong action.
			if(customer.selected&&!customer.hasOrdered)
			{
				customer.selected=false;
				customer.WrongAction();
				EventsManager.OnReduceHalfHealth();
			}

			if(customer.readingMenuTime<=0)
			{
				// On leaving, ExecutionDone below sets hasOrdered, so Waiting's Menu check cannot
				// fire again.
				return (typeof(Waiting)); 
			}
			return null;
		}
		
		public override void ExecutionDone (ITFSMClient obj) {
			Leo customer = obj as Leo;
			customer.CreateOrderIndicator();
			customer.patienceTimerIsRunning = true;
			customer.hasOrdered = true;
		}
	}

	public class Done : TFSMState
	{
		public override void PrepareToExecute (ITFSMClient obj) {
			Leo customer = obj as Leo;
			customer.GetComponent<tk2dSpriteAnimator> ().Play ("done");
			// Plain assignment replaces any handler already on AnimationCompleted rather than
			// adding to it.
			customer.GetComponent<tk2dSpriteAnimator> ().AnimationCompleted = customer.DoneCompleteDelegate;
			// Moves the eaten bowl 80 units below the customer and 100 lower in z before it is
			// marked finished and dirty.
			customer.ramen.transform.position = new Vector3(customer.transform.position.x,customer.transform.position.y - 80, customer.transform.position.z - 100);

			customer.ramen.GetComponent<Bowl>().isFinished = true;
			customer.ramen.GetComponent<Bowl>().MakeDirtyBowl();
		}
		
		public override System.Type ExecuteStateLogic (ITFSMClient obj) {
			Leo customer = obj as Leo;
			customer.CheckDrink();

			// Nothing happens until the clip callback fires. The customer leaves if the drink is
			// done; otherwise it returns to Waiting with patience restarted.
			if(customer.hasFinishedEatingAnimation)
			{
				if(customer.hasDoneEating)
				{
					if(!customer.orderDrink || !customer.orderDrink.activeSelf)
					{
						return (typeof(Outro));
					}
				}

				customer.patienceTimerIsRunning = true;
				return (typeof(Waiting)); 
			}
			return null;
		}
		
		public override void ExecutionDone (ITFSMClient obj) {

		}
	}

	public class Outro : TFSMState
	{
		
		public override void PrepareToExecute (ITFSMClient obj) {
			Leo customer = obj as Leo;

			// Disabling the collider stops further interaction during the fade.
			customer.collider.enabled = false;

			if(customer.currPatienceTime > 0)
			{
				// Any customer leaving with patience left sets the level reputation to 100.
				LevelController.Instance.reputation = 100;
				customer.SteamEffectState(false);
				customer.GetComponent<tk2dSpriteAnimator> ().Play ("idle_normal");
			}
			EventsManager.OnMonkExit(customer.seatNumber);

			// Fade Out
			DOTween.To(()=> customer.alphaValue, x=> customer.alphaValue = x, 0f, 0.5f).OnUpdate(()=> {customer.Fading(customer.alphaValue);}).OnComplete(customer.DestroyThis);
			// The tween's OnComplete calls DestroyThis, so Outro needs no exit transition of its
			// own.
			customer.isFadingOut = true;
		}
		
		public override System.Type ExecuteStateLogic (ITFSMClient obj) {
			return null;
		}

		public override void ExecutionDone (ITFSMClient obj) {

		}
	}

    /// <summary>
    /// Completion handler for the "done" clip; both flags are set together, and Done reads them on
    /// its next tick.
    /// </summary>
    void DoneCompleteDelegate(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clipId)
    {
        hasFinishedEatingAnimation = true;
		hasDoneEating = true;
    }

	public override void Start()
	{
		base.Start();
		customerSprite = this.gameObject.GetComponent<tk2dSprite>();

		// Patience Time Initialization
		patienceTime = CustomerData.Instance.customerPatience[customerCode];
        currPatienceTime = patienceTime;

		if (LevelController.Instance.powerupPatience> 0)
		{
			currPatienceTime += 10;
		}
		
		// Reset Eating Overlay
        eatingOverlay.SetActive(false);

		// Start FSM
		startFSM();
	}
	
	void startFSM()
	{
		// All six states are registered under the Leo type before SetState, which needs Intro to
		// be known.
		TFSM.Instance.RegisterState<Intro>(typeof(Leo));
		TFSM.Instance.RegisterState<Waiting>(typeof(Leo));
		TFSM.Instance.RegisterState<Eating>(typeof(Leo));
		TFSM.Instance.RegisterState<Menu>(typeof(Leo));
		TFSM.Instance.RegisterState<Done>(typeof(Leo));
		TFSM.Instance.RegisterState<Outro>(typeof(Leo));
		
		TFSM.Instance.SetState(this, typeof(Intro));
		this.StartSafeCoroutine(ExecuteFSM());
	}
	
	IEnumerator ExecuteFSM()
	{
		fsmIsRunning = true;
		// Ticks every 0.15 s until fsmIsRunning is cleared.
		while(fsmIsRunning)
		{
			TFSM.Instance.Execute(this);
			yield return new WaitForSeconds(0.15f);
		}
	}

	

	IEnumerator PatienceTimer()
	{
		patienceTimerIsRunning = true;
		// Each second subtracts timeDeprecationRate and sets the bar width to the remaining
		// fraction. With patienceTime 30 and rate 1, after 12 s the value is 18 and the width is
		// 0.6. The value can go below 0 if the rate does not divide it evenly.
		while(patienceTimerIsRunning && currPatienceTime > 0)
		{   
			currPatienceTime -= timeDeprecationRate;
			PatienceProgress.ClipRect = new Rect(PatienceProgress._clipBottomLeft.x, 
			                                     PatienceProgress._clipBottomLeft.y, 
			                                     currPatienceTime/patienceTime, 
			                                     1);
			
			yield return new WaitForSeconds(1);
		}
	}

	IEnumerator EatingTimer()
	{
		eatingTimerIsRunning = true;
		while(eatingTimerIsRunning && eatingTime > 0)
		{   
			eatingTime--;
			
			yield return new WaitForSeconds(1);
		}
	}

	IEnumerator MenuTimer()
	{
		menuTimerIsRunning = true;
		while(menuTimerIsRunning && readingMenuTime > 0)
		{   
			readingMenuTime--;
			
			yield return new WaitForSeconds(1);
		}
	}

	void DestroyThis()
	{
		// Reputation changes by the last earningMultiplier before the seat is freed and the
		// balloon and object are destroyed.
		EventsManager.OnModifyRep(earningMultiplier);
		EventsManager.RemoveCustomerFromSeat(seatNumber);
		DestroyBaloon();
		Destroy(gameObject); 
	}

}
