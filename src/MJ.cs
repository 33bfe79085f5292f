/*
 * Runs a customer who orders three bowls in a row (orderAmount starts at 3) through the same TFSM
 * state cycle, ticked every 0.15 s. When a bowl arrives and both indicators are inactive, Eating
 * destroys the balloon and lowers orderAmount. While bowls remain, Eating raises recreateOrder and
 * Waiting then makes a new order indicator. The customer leaves only once orderAmount reaches 0
 * and the drink is done. A correct bowl pays the recipe revenue once, and Start records that this
 * customer has appeared.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Edelweiss.Coroutine;
using DG.Tweening;

public class MJ : CustomerController, ITFSMClient
{
	SafeCoroutine patienceCoroutine;
	/// <summary>
	/// Set by Eating while bowls remain and the balloon is hidden; Waiting consumes it to put up
	/// the next order.
	/// </summary>
	bool recreateOrder = false;

	private string collidingBowlSize;
	
	// FSM Code
	private TFSMState currentState;
	public TFSMState CurrentState {get{ return currentState; } set{currentState=value;}}
	private TFSMState previousState;
	public TFSMState PreviousState {get{ return previousState; } set{previousState=value;}}

	public class Intro : TFSMState
	{ 
		public override void PrepareToExecute (ITFSMClient obj) {
			// Fade In
			MJ customer = obj as MJ;
			// Same 0.5 s fade-in as the other customers, but no enter event is raised here.
			DOTween.To(()=> customer.alphaValue, x=> customer.alphaValue = x, 1f, 0.5f).OnUpdate(()=> {customer.Fading(customer.alphaValue);});
			
			customer.isFadingIn = true;
		}
		
		public override System.Type ExecuteStateLogic (ITFSMClient obj) {
			return (typeof(Waiting));
		}
		
		public override void ExecutionDone (ITFSMClient obj) {
			MJ customer = obj as MJ;
			customer.isFadingIn = false;
		}
	}

	public class Waiting : TFSMState
	{
		public override void PrepareToExecute (ITFSMClient obj) {
			MJ customer = obj as MJ;

			customer.patienceCoroutine = customer.StartSafeCoroutine(customer.PatienceTimer());
			
			if(customer.patienceCoroutine.IsPaused)
			{
				customer.patienceCoroutine.Resume();	
			}
		}
		
		public override System.Type ExecuteStateLogic (ITFSMClient obj) {
			MJ customer = obj as MJ;

			if(!customer.orderBaloon || !customer.orderBaloon.gameObject.activeSelf)
			{
				// The flag is cleared before the order is rebuilt, so a hidden balloon produces
				// only one new indicator.
				if(customer.recreateOrder)
				{
					customer.recreateOrder = false;
					
					if(customer.orderAmount!=0)
					{
						// eatingTime is set back to 4 so the next bowl gets the same eating
						// duration.
						customer.eatingTime = 4;
						customer.CreateOrderIndicator();
					}
				}
			}

			if(customer.orderBaloon)
			{
				customer.baloonSprite = customer.orderBaloon.GetComponent<tk2dSprite>();
			}

		// Same patience thirds as the other customer: above two-thirds is normal, above one-third
		// is bored with multiplier 2, otherwise angry with multiplier 1.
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
		} else {
			customer.earningMultiplier = 1;
			customer.GetComponent<tk2dSpriteAnimator> ().Play ("idle_angry");
			customer.SteamEffectState(true);

			if(customer.orderBaloon)
			{
				customer.baloonSprite.spriteId = customer.baloonSprite.GetSpriteIdByName("baloon3");
			}
			}

			
			// Leaves only after ordering when all bowls are consumed and the balloon is not shown.
			if(customer.hasOrdered && customer.orderAmount==0)
			{
				
				if(!customer.orderBaloon.gameObject.activeSelf || !customer.orderBaloon)
				{
					Debug.Log("Leave After Eating");
					return (typeof(Outro));
				}
			}

			if(customer.hasReceivedMenu && !customer.hasOrdered)
			{
				return (typeof(Menu));
			}

			if(customer.hasDoneEating)
			{
				if(!customer.orderDrink || !customer.orderDrink.activeSelf)
				{
					// After the last bowl and the drink, the remaining orderAmount must also be 0
					// before leaving.
					if(customer.orderAmount==0)
					{
						Debug.Log("Leave after drink");
						return (typeof(Outro));
					}
				}
			}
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
					// A match needs the same order type and the same bowl size as the colliding
					// bowl.
					if(customer.customerOrder==customer.bowlOrder && customer.orderBowlSize==customer.lastCollidingRamen.GetComponent<Bowl>().size)
					{
						customer.selected = false;
						int recipeIndex = customer.ramen.GetComponent<Bowl>().recipeIndex;
						float amountToPay = RecipeController.Instance.ramenRevenueArray[recipeIndex];
						// Pays the recipe revenue once; with revenue 50 this is Pay(50), and the
						// tips bonus follows 0.5 s later.
						customer.Pay(amountToPay);
						GameData.Instance.servedCustomerCounter++;
						customer.transform.DOMoveX(customer.transform.position.x, 0.5f).OnComplete(() => {
							customer.PayTipsBonus(amountToPay);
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

			customer.CheckDrink();

			// Running out of patience ends the visit even with bowls still owed, with multiplier
			// 0.
			if (customer.currPatienceTime <= 0) 
			{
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
			MJ customer = obj as MJ;
			
			customer.SteamEffectState(false);
			// The seat counts one more bowl for each bowl that reaches this state.
			customer.theSeat.GetComponent<CustomerSeat>().bowlInSeat+=1;
			customer.patienceTimerIsRunning = false;
			customer.GetComponent<tk2dSpriteAnimator> ().Play ("eating");
			customer.eatingOverlay.SetActive(true);

            float ramenScale = RecipeController.Instance.bowlScale[LevelData.Instance.chapter];
			float ramenOffset = RecipeController.Instance.bowlOffsetY[LevelData.Instance.chapter];
            customer.ramen.transform.localScale = new Vector3(ramenScale, ramenScale, 1);
            customer.ramen.transform.position= new Vector3(customer.transform.position.x, customer.transform.position.y-ramenOffset, customer.transform.position.z-1);
			customer.ramen.GetComponent<Bowl>().customerSeatNumber = customer.seatNumber;
			// The bowl keeps both seat numbers, since this customer's bowl records a second seat
			// as well.
			customer.ramen.GetComponent<Bowl>().customerSecondSeat = customer.secondSeat;
			customer.ramen.GetComponent<Bowl>().ramenOwner = customer.gameObject;
			// orderAmount is still 1 on the third bowl, before the decrement below, so that bowl
			// is marked as the last.
			if(customer.orderAmount==1)
			{
				customer.ramen.GetComponent<Bowl>().isLastBowl=true;
			}

			customer.orderFood.SetActive(false);

			if(!customer.orderFood.activeSelf && !customer.orderDrink.activeSelf)
			{
				customer.DestroyBaloon();
				// The count falls only when the balloon is destroyed, so a bowl served while the
				// drink indicator is still active does not lower it here.
				customer.orderAmount--;
			}

			AudioController.Play("slurp_ramen");


			customer.StartSafeCoroutine(customer.EatingTimer());


		}
		
		public override System.Type ExecuteStateLogic (ITFSMClient obj) {
			MJ customer = obj as MJ;

			// With bowls still owed and the balloon hidden, this flags Waiting to recreate the
			// order once the customer returns there.
			if(!customer.orderBaloon.gameObject.activeSelf && customer.orderAmount>0 && !customer.recreateOrder)
			{
				customer.recreateOrder = true;
			}

		customer.CheckDrink();

			if(customer.eatingTime<=0)
			{
				return (typeof(Done)); 
			}
			return null;
		}
		
		public override void ExecutionDone (ITFSMClient obj) {
			MJ customer = obj as MJ;
			customer.eatingOverlay.SetActive(false);
			customer.hasFinishedEatingAnimation= false;
			customer.eatingTimerIsRunning=false;
		}
	}

	public class Menu : TFSMState
	{
		public override void PrepareToExecute (ITFSMClient obj) {
			MJ customer = obj as MJ;
			customer.patienceTimerIsRunning = false;
			if(customer.patienceCoroutine.IsRunning)
			{
				customer.patienceCoroutine.Pause();
			}
			customer.GetComponent<tk2dSpriteAnimator> ().Play ("menu");
			AudioController.Play("menu_girl");
			customer.StartSafeCoroutine(customer.MenuTimer());

		}
		
		public override System.Type ExecuteStateLogic (ITFSMClient obj) {
			MJ customer = obj as MJ;


			if(customer.selected&&!customer.hasOrdered)
			{
				customer.selected=false;
				customer.WrongAction();
				EventsManager.OnReduceHalfHealth();
			}

			if(customer.readingMenuTime<=0)
			{
				return (typeof(Waiting)); 
			}
			return null;
		}
		
		public override void ExecutionDone (ITFSMClient obj) {
			MJ customer = obj as MJ;
			customer.CreateOrderIndicator();
			customer.patienceTimerIsRunning = true;
			customer.hasOrdered = true;
		}
	}

	public class Done : TFSMState
	{
		public override void PrepareToExecute (ITFSMClient obj) {
			MJ customer = obj as MJ;
			// Done clears these flags itself and refills eatingTime to 4 for the next bowl.
			customer.hasFinishedEatingAnimation= false;
			customer.eatingOverlay.SetActive(false);
			customer.eatingTimerIsRunning=false;
			customer.eatingTime = 4;
			customer.GetComponent<tk2dSpriteAnimator> ().Play ("done");
			customer.GetComponent<tk2dSpriteAnimator> ().AnimationCompleted = customer.DoneCompleteDelegate;
			// The z offset depends on the remaining count: with orderAmount 2 the bowl sits 102
			// lower in z, with 1 at 101 and with 0 at 100, so stacked bowls get distinct depths.
			customer.ramen.transform.position = new Vector3(customer.transform.position.x,customer.transform.position.y - 80, customer.transform.position.z - 100 - customer.orderAmount);

			customer.ramen.GetComponent<Bowl>().isFinished = true;
			customer.ramen.GetComponent<Bowl>().MakeDirtyBowl();
			// This achievement is triggered every time Done is entered.
			SocialPlatformController.Instance.TriggerAchievement("ACHIEVEMENT_ID_PLACEHOLDER");
		}
		
		public override System.Type ExecuteStateLogic (ITFSMClient obj) {
			MJ customer = obj as MJ;
		customer.CheckDrink();

			if(customer.hasFinishedEatingAnimation)
			{
				if(customer.hasDoneEating)
				{
					if(!customer.orderDrink || !customer.orderDrink.activeSelf)
					{
						// While bowls remain, the customer goes back to Waiting even after the
						// drink, with the patience flag set again.
						if(customer.orderAmount==0)
						{
							return (typeof(Outro));
						}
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
			MJ customer = obj as MJ;

			customer.collider.enabled = false;

			// This Outro only switches animation; it sets no reputation and raises no exit event.
			if(customer.currPatienceTime > 0)
			{
				customer.GetComponent<tk2dSpriteAnimator> ().Play ("idle_normal");
			}

			// Fade Out
			DOTween.To(()=> customer.alphaValue, x=> customer.alphaValue = x, 0f, 0.5f).OnUpdate(()=> {customer.Fading(customer.alphaValue);}).OnComplete(customer.DestroyThis);
			customer.isFadingOut = true;
		}
		
		public override System.Type ExecuteStateLogic (ITFSMClient obj) {
			return null;
		}

		public override void ExecutionDone (ITFSMClient obj) {

		}
	}

    void DoneCompleteDelegate(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clipId)
    {
        hasFinishedEatingAnimation = true;
        // hasDoneEating is set only after the last bowl, so Waiting and Done keep the customer
        // seated while orderAmount is above 0.
        if(orderAmount==0)
        {
		hasDoneEating = true;
        }
    }

	public override void Start()
	{
		base.Start();
		customerSprite = this.gameObject.GetComponent<tk2dSprite>();

		// Patience Time Initialization
		patienceTime = CustomerData.Instance.customerPatience[customerCode];
        currPatienceTime = patienceTime;
		// Three bowls per visit; the Eating, Done and Waiting checks all count down from this
		// value.
		orderAmount = 3;

		GameData.Instance.MJIsAppeared = true;
		// Saves progress right away so the appearance flag persists.
		GameData.Instance.SaveProgress();


		if (LevelController.Instance.powerupPatience> 0)
		{
			// The powerup adds 10 to current patience only, so the bar can start above full width.
			currPatienceTime += 10;
		}
		
		// Reset Eating Overlay
        eatingOverlay.SetActive(false);

		// Start FSM
		startFSM();
	}
	
	void startFSM()
	{
		// All six states are registered under the MJ type before SetState selects Intro.
		TFSM.Instance.RegisterState<Intro>(typeof(MJ));
		TFSM.Instance.RegisterState<Waiting>(typeof(MJ));
		TFSM.Instance.RegisterState<Eating>(typeof(MJ));
		TFSM.Instance.RegisterState<Menu>(typeof(MJ));
		TFSM.Instance.RegisterState<Done>(typeof(MJ));
		TFSM.Instance.RegisterState<Outro>(typeof(MJ));
		
		TFSM.Instance.SetState(this, typeof(Intro));
		this.StartSafeCoroutine(ExecuteFSM());
	}
	
	IEnumerator ExecuteFSM()
	{
		fsmIsRunning = true;
		while(fsmIsRunning)
		{
			TFSM.Instance.Execute(this);
			yield return new WaitForSeconds(0.15f);
		}
	}
	
	IEnumerator PatienceTimer()
	{
		patienceTimerIsRunning = true;
		// Each second removes timeDeprecationRate and redraws the bar as currPatienceTime /
		// patienceTime; the loop stops when the flag is cleared or patience reaches 0.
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
		// Counts eatingTime down by one per second; Eating moves to Done once it reaches 0.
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
		// Reports reputation with the final multiplier, frees the seat, then destroys the balloon
		// and this object, after the Outro fade completes.
		EventsManager.OnModifyRep(earningMultiplier);
		EventsManager.RemoveCustomerFromSeat(seatNumber);
		DestroyBaloon();
		Destroy(gameObject); 
	}
}
