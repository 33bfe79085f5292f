/*
 * Drives a seated customer through a timed state machine. Intro fades it in, Waiting tracks
 * patience and judges dropped bowls, Menu reads the menu and places the order, Eating and Done
 * consume the bowl, and Outro fades it out and destroys it. Each nested state works on the Cage
 * passed in as the client, reading and writing flags and timers from CustomerController. The TFSM
 * is ticked every 0.15 seconds, while separate one-second coroutines count down patience, eating
 * and menu time, so states see those counters change between ticks.
 */
using UnityEngine;
using System;
using System.Collections;
using DG.Tweening;
using PathologicalGames;
using Edelweiss.Coroutine;

public class Cage : CustomerController, ITFSMClient {

	private SafeCoroutine patienceCoroutine;
	private string collidingBowlSize;

	// Use this for initialization
	public override void Start () {
		base.Start();

		customerSprite = gameObject.GetComponent<tk2dSprite>();

		// The powerup adds 10 only to the current value, so with a patience of 60 the bar fraction
		// starts at 70/60.
		patienceTime = CustomerData.Instance.customerPatience[customerCode];
		currPatienceTime = patienceTime;
		if(LevelController.Instance.powerupPatience > 0)
			currPatienceTime += 10;
		eatingOverlay.SetActive(false);
		startFSM();
	}

	// ITFSM
	public TFSMState CurrentState { get; set; }
	public TFSMState PreviousState { get; set; }

	private void startFSM()
	{
		TFSM.Instance.RegisterState<Intro>(typeof(Cage));
		TFSM.Instance.RegisterState<Waiting>(typeof(Cage));
		TFSM.Instance.RegisterState<Eating>(typeof(Cage));
		TFSM.Instance.RegisterState<Menu>(typeof(Cage));
		TFSM.Instance.RegisterState<Done>(typeof(Cage));
		TFSM.Instance.RegisterState<Outro>(typeof(Cage));
		
		// The states are registered for the Cage type before SetState selects Intro.
		TFSM.Instance.SetState(this, typeof(Intro));
		
		this.StartSafeCoroutine(ExecuteFSM());
	}
	
	private IEnumerator ExecuteFSM()
	{
		fsmIsRunning = true;
		
		while(fsmIsRunning)
		{
			TFSM.Instance.Execute(this);
			yield return new WaitForSeconds(0.15f); // the speed at which the CharacterClient is able to update the App Logic
		}
	}


	// timers
	private IEnumerator PatienceTimer(){
		patienceTimerIsRunning = true;
		while(patienceTimerIsRunning && currPatienceTime > 0)
		{
			// Each second removes timeDeprecationRate and sets the clip width to the remaining
			// fraction, so 45 of 90 gives a half-width bar. The loop also stops once
			// patienceTimerIsRunning is cleared.
			currPatienceTime -= timeDeprecationRate;
			PatienceProgress.ClipRect = new Rect( PatienceProgress._clipBottomLeft.x,PatienceProgress._clipBottomLeft.y,(currPatienceTime/patienceTime),1f);
			yield return new WaitForSeconds(1);
		}
	}

	private IEnumerator EatingTimer(){
		eatingTimerIsRunning = true;
		while(eatingTimerIsRunning && eatingTime>0)
		{
			// Counts down whole seconds; Eating and Menu leave their states when their counter
			// reaches 0.
			eatingTime -= 1;
			yield return new WaitForSeconds(1);
		}
	}

	private IEnumerator MenuTimer(){
		menuTimerIsRunning = true;
		while(menuTimerIsRunning && readingMenuTime>0)
		{
			readingMenuTime -= 1;
			yield return new WaitForSeconds(1);
		}
	}

	// animator handling
	private void DoneCompleteDelegate(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip){
		// Both flags are set together, which lets Done move on and later makes Waiting send the
		// customer to Outro.
		hasFinishedEatingAnimation = true;
		hasDoneEating = true;
	}

	// destroy
	private void DestroyThis(){
		// Reputation changes by the last earningMultiplier set in Waiting: 2 or 1 by mood, or 0
		// when patience ran out.
		EventsManager.OnModifyRep(earningMultiplier);
		EventsManager.RemoveCustomerFromSeat(seatNumber);
		DestroyBaloon();
		Destroy(this.gameObject);
	}

	//=====================
	// The States
	//=====================
	public class Intro : TFSMState {
		public override void PrepareToExecute(ITFSMClient obj) {
			Cage customer = obj as Cage;
			// Fades alpha to 1 over 0.5 seconds, applying Fading on each update. BowlTracker
			// ignores this customer while isFadingIn is set.
			DOTween.To(()=> customer.alphaValue, (float alpha)=>{
				customer.alphaValue = alpha;
			}, 1, 0.5f).OnUpdate(()=>{
				customer.Fading(customer.alphaValue);
			});
			EventsManager.OnYakuzaEnter(customer.seatNumber);
			customer.isFadingIn = true;
		}
		
		public override System.Type ExecuteStateLogic(ITFSMClient obj) {
			// Intro hands over to Waiting on its first execution, and the fade keeps running on
			// its own.
			return typeof(Waiting);	       
		}
		
		public override void ExecutionDone(ITFSMClient obj) {
			Cage customer = obj as Cage;
			customer.isFadingIn = false;
		}
		
	}


	public class Waiting : TFSMState {
		public override void PrepareToExecute(ITFSMClient obj) {
			Cage customer = obj as Cage;

			// Each entry into Waiting starts a new PatienceTimer and stores it so Menu can pause
			// it.
			customer.patienceCoroutine = customer.StartSafeCoroutine(customer.PatienceTimer());
			if(customer.patienceCoroutine.IsPaused)
				customer.patienceCoroutine.Resume();

		}
		
		public override System.Type ExecuteStateLogic(ITFSMClient obj) {
			Cage customer = obj as Cage;

			if(customer.orderBaloon){
					customer.baloonSprite = customer.orderBaloon.GetComponent<tk2dSprite>();
			}		


			// With patienceTime 90, above 60 is normal, above 30 is bored with multiplier 2, and
			// 30 or less is angry with multiplier 1 and steam.
			if(customer.currPatienceTime > customer.patienceTime/3*2)
			{
				customer.GetComponent<tk2dSpriteAnimator>().Play("idle_normal");
				customer.SteamEffectState(false);
				
				if(customer.orderBaloon){
					customer.baloonSprite.spriteId = customer.baloonSprite.GetSpriteIdByName("baloon1");
				}
			}
			else if(customer.currPatienceTime > customer.patienceTime/3*1)
			{
				customer.earningMultiplier = 2;
				customer.GetComponent<tk2dSpriteAnimator>().Play("idle_bored");
				customer.SteamEffectState(false);
				if(customer.orderBaloon){
					customer.baloonSprite.spriteId = customer.baloonSprite.GetSpriteIdByName("baloon2");
				}
			}
			else
			{
				customer.earningMultiplier = 1;
				customer.GetComponent<tk2dSpriteAnimator>().Play("idle_angry");
				customer.SteamEffectState(true);
				
				if(customer.orderBaloon){
					customer.baloonSprite.spriteId = customer.baloonSprite.GetSpriteIdByName("baloon3");
				}
			}

			// The exits are tested in order: a hidden or missing balloon after ordering, then an
			// unread menu, then finished eating. A dropped bowl is judged only if none of these
			// applies.
			if((customer.orderBaloon && !customer.orderBaloon.gameObject.activeSelf) || customer.orderBaloon == null){
				if(customer.hasOrdered){
					return typeof(Outro);
				}
			}

			if(customer.hasReceivedMenu && !customer.hasOrdered){
				return typeof(Menu);
			}

			if(customer.hasDoneEating){
				if(customer.orderDrink == null || !customer.orderDrink.activeSelf)
				return typeof(Outro);
			}


			if(customer.lastCollidingRamen)
			{
				// selected is cleared in every branch, so one drop is judged once. A bowl dropped
				// before ordering costs half health.
				if(customer.selected && !customer.hasOrdered)
				{
					customer.selected = false;
					customer.WrongAction();
					EventsManager.OnReduceHalfHealth();
				}
				else if(customer.selected && customer.hasOrdered && !customer.hasDoneEating)
				{
					// A correct serve needs both the order and the bowl size to match. It pays
					// twice the recipe revenue, so revenue 15 pays 30, and a 0.5 second move to
					// the current x acts as a delay before the tip bonus.
					if(customer.customerOrder == customer.bowlOrder && customer.orderBowlSize == customer.lastCollidingRamen.GetComponent<Bowl>().size){
						
						customer.selected = false;
						int recipeIndex = customer.ramen.GetComponent<Bowl>().recipeIndex;
						float amountToPay = RecipeController.Instance.ramenRevenueArray[recipeIndex];
						customer.Pay(2*amountToPay);
						GameData.Instance.servedCustomerCounter++;
						customer.transform.DOMoveX(customer.transform.position.x,0.5f).OnComplete(() => customer.PayTipsBonus(2*amountToPay));
						return typeof(Eating);
					} else {
						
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

			
			// Running out of patience zeroes the multiplier and stops the timer before leaving.
			if(customer.currPatienceTime <= 0)
			{
				customer.earningMultiplier = 0;
				customer.patienceTimerIsRunning = false;
				return typeof(Outro);
			}
			
			return null;
		}
		
		public override void ExecutionDone(ITFSMClient obj) {

		}
	}

	public class Eating : TFSMState {
		public override void PrepareToExecute(ITFSMClient obj) {
			Cage customer = obj as Cage;
			
			customer.SteamEffectState(false);
			// Counts the bowl at the seat and stops patience. The bowl is then scaled and placed
			// under the customer by chapter offset, at a z one less than the customer's.
			customer.theSeat.GetComponent<CustomerSeat>().bowlInSeat++;
			customer.patienceTimerIsRunning = false;
			customer.GetComponent<tk2dSpriteAnimator>().Play("eating");
			customer.eatingOverlay.SetActive(true);
			
			float bowlEatingScale = RecipeController.Instance.bowlScale[LevelData.Instance.chapter];
			float eatingOffsetY = RecipeController.Instance.bowlOffsetY[LevelData.Instance.chapter];
			
			customer.ramen.transform.localScale = new Vector3(bowlEatingScale,bowlEatingScale,1);
			
			customer.ramen.transform.position = new Vector3(customer.transform.position.x, customer.transform.position.y-eatingOffsetY, customer.transform.position.z-1);
			
			customer.ramen.GetComponent<Bowl>().customerSeatNumber = customer.seatNumber;
			
			customer.ramen.GetComponent<Bowl>().ramenOwner = customer.gameObject;
			
			customer.orderFood.SetActive(false);

			// The balloon is destroyed only when neither the food nor the drink order is still
			// shown.
			if(!customer.orderFood.activeSelf && !customer.orderDrink.activeSelf)
				customer.DestroyBaloon();
			AudioController.Play("slurp_ramen");
			
			customer.StartSafeCoroutine(customer.EatingTimer());
		}
		
		public override System.Type ExecuteStateLogic(ITFSMClient obj) {
			Cage customer = obj as Cage;

			customer.CheckDrink();

			if(customer.eatingTime <= 0)
			{
				return typeof(Done);
			}
			return null;
		}
		
		public override void ExecutionDone(ITFSMClient obj) {
			Cage customer = obj as Cage;
			customer.eatingOverlay.SetActive(false);
			customer.hasFinishedEatingAnimation = false;
			customer.eatingTimerIsRunning = false;
			
		}
	}

	public class Menu : TFSMState {
		public override void PrepareToExecute(ITFSMClient obj) {
			Cage customer = obj as Cage;
			// Patience is held both by clearing the flag and by pausing the stored coroutine.
			customer.patienceTimerIsRunning = false;
			if(customer.patienceCoroutine.IsRunning){
				customer.patienceCoroutine.Pause();
			}
			customer.GetComponent<tk2dSpriteAnimator>().Play("menu");
			AudioController.Play("menu_boy");
			customer.StartSafeCoroutine(customer.MenuTimer());
		}
		
		public override System.Type ExecuteStateLogic(ITFSMClient obj) {
			Cage customer = obj as Cage;
			
			// Serving during the menu counts as a wrong action and costs half health.
			if(customer.selected && !customer.hasOrdered)
			{
				customer.selected = false;
				customer.WrongAction();
				EventsManager.OnReduceHalfHealth();
			}
			
			if(customer.readingMenuTime <= 0)
			{
				return typeof(Waiting);
			}
			return null;
		}
		
		public override void ExecutionDone(ITFSMClient obj) {
			Cage customer = obj as Cage;
			
			// Leaving Menu shows the order and sets hasOrdered, which Waiting needs before it
			// accepts a bowl.
			customer.CreateOrderIndicator();
			customer.patienceTimerIsRunning = true;
			customer.hasOrdered = true;
			
		}
	}

	public class Done : TFSMState {
		public override void PrepareToExecute(ITFSMClient obj) {
			Cage customer = obj as Cage;
			
			customer.GetComponent<tk2dSpriteAnimator>().Play("done");
			customer.GetComponent<tk2dSpriteAnimator>().AnimationCompleted = customer.DoneCompleteDelegate;
			
			// The bowl moves 80 units below the customer and 100 nearer in z, then is marked
			// finished and made dirty.
			customer.ramen.transform.position = new Vector3(customer.transform.position.x,customer.transform.position.y-80, customer.transform.position.z-100);
			
			customer.ramen.GetComponent<Bowl>().isFinished = true;
			customer.ramen.GetComponent<Bowl>().MakeDirtyBowl();
			
			
		}
		
		public override System.Type ExecuteStateLogic(ITFSMClient obj) {
			Cage customer = obj as Cage;

			customer.CheckDrink();

			// Since DoneCompleteDelegate sets both flags, the Waiting path is taken only while a
			// drink order is still shown; Waiting leaves for Outro once that drink hides.
			if(customer.hasFinishedEatingAnimation)
			{
				if(customer.hasDoneEating){
					if(customer.orderDrink == null || !customer.orderDrink.activeSelf)
					return typeof(Outro);
				}
				customer.patienceTimerIsRunning = true;
				return typeof(Waiting);
			}
			return null;
		}
		
		public override void ExecutionDone(ITFSMClient obj) {
			
		}
	}

	public class Outro : TFSMState {
		public override void PrepareToExecute(ITFSMClient obj) {
			Cage customer = obj as Cage;
			
			// Disabling the collider stops further drops. A customer leaving with patience left
			// sets reputation to 100.
			customer.collider.enabled = false;
			
			if(customer.currPatienceTime > 0){
				LevelController.Instance.reputation = 100;
				customer.GetComponent<tk2dSpriteAnimator>().Play("idle_normal");
			}
			
			EventsManager.OnYakuzaExit(customer.seatNumber);
			DOTween.To(()=> customer.alphaValue, (float alpha)=>{
				customer.alphaValue = alpha;
			}, 0, 0.5f).OnUpdate(()=>{
				customer.Fading(customer.alphaValue);
			}).OnComplete(customer.DestroyThis);
			customer.isFadingOut = true;
		}
		
		public override System.Type ExecuteStateLogic(ITFSMClient obj) {
			return null;
		}
		
		public override void ExecutionDone(ITFSMClient obj) {
			
		}
	}
}
