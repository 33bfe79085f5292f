/*
 * Drives one seated customer through a timed state machine: Intro fades in, Waiting tracks
 * patience and handles the menu, bowl and drink, Menu pauses patience while reading, Eating and
 * Done run the meal, and Outro fades out and destroys the object. ExecuteFSM ticks the shared TFSM
 * every 0.15 seconds, and each state reads and sets flags inherited from CustomerController, such
 * as hasOrdered, selected and hasDoneEating. Separate coroutines count patience, eating and menu
 * time down once per second, and the states poll those counters. Start must load patience before
 * startFSM runs, because Waiting compares against those values on its first tick.
 */
using UnityEngine;
using System.Collections;
using Edelweiss.Coroutine;
using DG.Tweening;
using System;

public class Monk : CustomerController, ITFSMClient
{
	private SafeCoroutine patienceCoroutine;
	private string collidingBowlSize;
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
	/// Hooked onto the animator by Done, so finishing the "done" clip raises both flags that Done's
	/// logic polls to leave the meal states.
	/// </summary>
	void DoneCompleteDelegate(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clipId)
	{
		hasFinishedEatingAnimation = true;
		hasDoneEating = true;
	}
	
	/// <summary>
	/// Patience comes from the per-customer table. The powerup adds 10 to the current value only,
	/// so with patienceTime 30 the customer starts at 40: the bar begins past full and the calm
	/// mood lasts longer.
	/// </summary>
	public override void Start()
	{
		base.Start();
		customerSprite = gameObject.GetComponent<tk2dSprite>();
		patienceTime = CustomerData.Instance.customerPatience[customerCode];
		currPatienceTime = patienceTime;
		if (LevelController.Instance.powerupPatience > 0) {
			currPatienceTime += 10f;
		}
		eatingOverlay.SetActive(false);
		startFSM ();
	}
	
	public class Intro : TFSMState
	{
		public Intro()
		{
		}
		
		public override void PrepareToExecute(ITFSMClient obj)
		{
			Monk customer = obj as Monk;
			
			DOTween.To(()=>customer.alphaValue, (float alpha) => customer.alphaValue = alpha, 1f, 0.5f)
				.OnUpdate(()=>customer.Fading(customer.alphaValue));
			
			EventsManager.OnMonkEnter(customer.seatNumber);
			customer.isFadingIn = true;
		}
		
		/// <summary>
		/// Asks for Waiting unconditionally, so the 0.5 second fade keeps running in its tween
		/// after the state has moved on.
		/// </summary>
		public override Type ExecuteStateLogic(ITFSMClient obj)
		{
			return typeof(Monk.Waiting);
		}
				
		public override void ExecutionDone(ITFSMClient obj)
		{
			Monk customer = obj as Monk;
			customer.isFadingIn = false;
		}
	}
	
	public class Waiting : TFSMState
	{
		public Waiting()
		{
		}
		
		public override void PrepareToExecute(ITFSMClient obj)
		{
			Monk customer = obj as Monk;
			// Each entry into Waiting starts a fresh PatienceTimer and stores its handle in
			// patienceCoroutine, which Menu pauses.
			customer.patienceCoroutine = customer.StartSafeCoroutine(customer.PatienceTimer());
			
			if(customer.patienceCoroutine.IsPaused)
			{
				customer.patienceCoroutine.Resume();
			}		
		}
	
		public override Type ExecuteStateLogic(ITFSMClient obj)
		{
			Monk customer = obj as Monk;
			if (customer.orderBaloon)
				customer.baloonSprite = customer.orderBaloon.GetComponent<tk2dSprite>();
			// Mood bands are thirds of the full patience. With patienceTime 30, above 20 is
			// normal, above 10 is bored with multiplier 2, and the rest is angry with multiplier
			// 1. The normal band leaves earningMultiplier as set elsewhere.
			if (customer.currPatienceTime > customer.patienceTime / 3 * 2) {
				customer.GetComponent<tk2dSpriteAnimator>().Play("idle_normal");
				customer.SteamEffectState(false);
				if (customer.orderBaloon)
					customer.baloonSprite.spriteId = customer.baloonSprite.GetSpriteIdByName("baloon1");
			}
			else if (customer.currPatienceTime > customer.patienceTime / 3 * 1) {
				customer.earningMultiplier = 2;
				customer.SteamEffectState(false);
				customer.GetComponent<tk2dSpriteAnimator>().Play("idle_bored");
				if (customer.orderBaloon)
					customer.baloonSprite.spriteId = customer.baloonSprite.GetSpriteIdByName("baloon2");
			}
			else {
				customer.earningMultiplier = 1;
				customer.GetComponent<tk2dSpriteAnimator>().Play("idle_angry");
				customer.SteamEffectState(true);
				if (customer.orderBaloon)
					customer.baloonSprite.spriteId = customer.baloonSprite.GetSpriteIdByName("baloon3");
			}
			
			// transition to Outro state
			if (!customer.orderBaloon || !customer.orderBaloon.gameObject.activeSelf) {
				if (customer.hasOrdered) {
					return typeof(Monk.Outro);
				}
			}

			// Ordering is recorded only when Menu finishes, so this sends a customer to Menu once
			// per menu delivery.
			if (customer.hasReceivedMenu && !customer.hasOrdered) {
				return typeof(Monk.Menu);
			}

			if (customer.hasDoneEating) {
				if (!customer.orderDrink || !customer.orderDrink.activeSelf) {
					return typeof(Monk.Outro);
				}
			}

			// A bowl dropped here is paid for and eaten when it is the ordered recipe and size;
			// any other drop is a wrong service. Clearing selected first keeps the penalty from
			// repeating on the next FSM tick.
			if (customer.lastCollidingRamen && customer.selected) {
				customer.selected = false;
				// Payment uses the recipe of ramen, but the size check uses the bowl that last
				// collided.
				if (customer.hasOrdered && customer.ramen && customer.customerOrder == customer.bowlOrder && customer.orderBowlSize == customer.lastCollidingRamen.GetComponent<Bowl>().size) {
					float amountToPay = RecipeController.Instance.ramenRevenueArray[customer.ramen.GetComponent<Bowl>().recipeIndex];
					customer.Pay(amountToPay);
					GameData.Instance.servedCustomerCounter++;
					// Moving to the current x changes nothing and only delays the tip by 0.5
					// seconds.
					customer.transform.DOMoveX(customer.transform.position.x, 0.5f).OnComplete(() => customer.PayTipsBonus(amountToPay));
					return typeof(Monk.Eating);
				}
				customer.WrongAction();

				EventsManager.OnReduceHalfHealth();
			}
			
			customer.CheckDrink();

			// transition to Outro state
			if (customer.currPatienceTime <= 0f)
			{
				customer.earningMultiplier = 0;
				customer.patienceTimerIsRunning = false;
				return typeof(Monk.Outro);
			}

			return null;
		}
		
		public override void ExecutionDone(ITFSMClient obj)
		{
		}
	}
	
	public class Eating : TFSMState
	{
		public Eating()
		{
		}
		
		public override void PrepareToExecute(ITFSMClient obj)
		{
			Monk customer = obj as Monk;
			customer.SteamEffectState(false);
			customer.patienceTimerIsRunning = false;			
			customer.GetComponent<tk2dSpriteAnimator>().Play("eating");
			customer.eatingOverlay.SetActive(true);

			// Bowl scale and vertical offset are looked up per chapter, and the bowl is tagged
			// with this seat and owner.
			float newScale = RecipeController.Instance.bowlScale[LevelData.Instance.chapter];
			float offsetY = RecipeController.Instance.bowlOffsetY[LevelData.Instance.chapter];
			customer.ramen.transform.localScale = new Vector3(newScale, newScale, 1f);
			customer.ramen.transform.position = new Vector3(customer.transform.position.x, customer.transform.position.y - offsetY, customer.transform.position.z - 1f);
			customer.ramen.GetComponent<Bowl>().customerSeatNumber = customer.seatNumber;
			customer.ramen.GetComponent<Bowl>().ramenOwner = customer.gameObject;

			customer.orderFood.SetActive(false);
			// The balloon goes only when both the food and drink orders are hidden.
			if (!customer.orderFood.activeSelf && !customer.orderDrink.activeSelf) {
				customer.DestroyBaloon();
			}


			AudioController.Play("slurp_ramen");
			customer.StartSafeCoroutine(customer.EatingTimer());
		}

		public override Type ExecuteStateLogic(ITFSMClient obj)
		{
			Monk customer = obj as Monk;
			customer.CheckDrink();

			// EatingTimer removes one unit per second, so an eatingTime of 3 reaches Done about 3
			// seconds in, plus up to one 0.15 second tick.
			if (customer.eatingTime <= 0)
			{
				return typeof(Monk.Done);
			}
			
			return null;
		}
				
		public override void ExecutionDone(ITFSMClient obj)
		{
			Monk customer = obj as Monk;
			customer.eatingOverlay.SetActive(false);
			customer.hasFinishedEatingAnimation = false;
			customer.eatingTimerIsRunning = false;
		}
	}
	
	public class Menu : TFSMState
	{
		public Menu()
		{
		}
		
		public override void PrepareToExecute(ITFSMClient obj)
		{		
			Monk customer = obj as Monk;		
			// Clearing the flag and pausing the coroutine freezes patience while the menu is read.
			customer.patienceTimerIsRunning = false;
			if(customer.patienceCoroutine.IsRunning)
			{
				customer.patienceCoroutine.Pause();
			}
			customer.GetComponent<tk2dSpriteAnimator>().Play("menu");
			AudioController.Play("menu_boy");
			customer.StartSafeCoroutine(customer.MenuTimer());
		}
	
		public override Type ExecuteStateLogic(ITFSMClient obj)
		{
			Monk customer = obj as Monk;

			// Any service before the order exists counts as a wrong action and costs half health,
			// each time selected is set.
			if (customer.selected && !customer.hasOrdered) {
				customer.selected = false;
				customer.WrongAction();
				EventsManager.OnReduceHalfHealth();
			}

			if (customer.readingMenuTime <= 0)
			{
				return typeof(Monk.Waiting);
			}
			
			return null;
		}
				
		public override void ExecutionDone(ITFSMClient obj)
		{
			Monk customer = obj as Monk;
			// Runs on the way back to Waiting: it shows the order, restarts patience counting and
			// marks the order so Menu is not entered again.
			customer.CreateOrderIndicator();
			customer.patienceTimerIsRunning = true;
			customer.hasOrdered = true;
		}
	}
	
	public class Done : TFSMState
	{
		public Done()
		{
		}
		
		public override void PrepareToExecute(ITFSMClient obj)
		{
			Monk customer = obj as Monk;
			customer.GetComponent<tk2dSpriteAnimator>().Play("done");
			customer.GetComponent<tk2dSpriteAnimator>().AnimationCompleted = customer.DoneCompleteDelegate;

			// Moves the bowl below the customer and far along z, then marks it finished and dirty.
			customer.ramen.transform.position = new Vector3(customer.transform.position.x, customer.transform.position.y - 80f, customer.transform.position.z - 100f);

			customer.ramen.GetComponent<Bowl>().isFinished = true;
			customer.ramen.GetComponent<Bowl>().MakeDirtyBowl();
		}
	
		public override Type ExecuteStateLogic(ITFSMClient obj)
		{
			Monk customer = obj as Monk;
			customer.CheckDrink();

			// When a drink is still pending, the customer returns to Waiting with patience running
			// again. Otherwise the meal ends the visit.
			if (customer.hasFinishedEatingAnimation)
			{
				if (customer.hasDoneEating) {
					if (!customer.orderDrink || !customer.orderDrink.activeSelf) {
						return typeof(Monk.Outro);
					}
				}
				customer.patienceTimerIsRunning = true;
				return typeof(Monk.Waiting);
			}
			
			return null;
		}
				
		public override void ExecutionDone(ITFSMClient obj)
		{
		}
	}
	
	public class Outro : TFSMState
	{
		public Outro()
		{
		}
		
		public override void PrepareToExecute(ITFSMClient obj)
		{
			Monk customer = obj as Monk;
	
			// Disabling the collider stops further drops while fading. An angry customer whose
			// patience is spent keeps the angry clip.
			customer.collider.enabled = false;
			if (customer.currPatienceTime > 0f)
				customer.GetComponent<tk2dSpriteAnimator>().Play("idle_normal");
			
			EventsManager.OnMonkExit(customer.seatNumber);			
			DOTween.To(()=> customer.alphaValue, (float alpha) => customer.alphaValue = alpha, 0f, 0.5f)
				.OnUpdate(()=>customer.Fading(customer.alphaValue))
					.OnComplete(()=>customer.DestroyThis());
			
			customer.isFadingOut = true;
		}
	
		/// <summary>
		/// Returns no next state, so Outro ends the sequence, and DestroyThis runs when the
		/// fade-out tween completes.
		/// </summary>
		public override Type ExecuteStateLogic(ITFSMClient obj)
		{
			return null;
		}
				
		public override void ExecutionDone(ITFSMClient obj)
		{
		}
	}

	void startFSM()
	{
		// All six states are registered under the Monk type before Intro is set and the tick loop
		// starts.
		TFSM.Instance.RegisterState<Monk.Intro>(typeof(Monk));
		TFSM.Instance.RegisterState<Monk.Waiting>(typeof(Monk));
		TFSM.Instance.RegisterState<Monk.Eating>(typeof(Monk));
		TFSM.Instance.RegisterState<Monk.Menu>(typeof(Monk));
		TFSM.Instance.RegisterState<Monk.Done>(typeof(Monk));
		TFSM.Instance.RegisterState<Monk.Outro>(typeof(Monk));
		
		TFSM.Instance.SetState(this, typeof(Monk.Intro));
		this.StartSafeCoroutine (this.ExecuteFSM ());
	}
	
	IEnumerator ExecuteFSM()
	{
		fsmIsRunning = true;
		while (fsmIsRunning) {
			TFSM.Instance.Execute (this);
			yield return new WaitForSeconds (0.15f);
		}
	}

	/// <summary>
	/// Uses timeDeprecationRate units per second of patience and clips the bar to the remaining
	/// fraction: at rate 1 and patienceTime 30, the bar is half wide after 15 seconds. The loop
	/// ends when Menu or Eating clears the flag or time runs out, and Waiting restarts it.
	/// </summary>
	IEnumerator PatienceTimer()
	{
		patienceTimerIsRunning = true;
		
		while(patienceTimerIsRunning && currPatienceTime > 0.0f)
		{			
			currPatienceTime -= timeDeprecationRate;
			PatienceProgress.ClipRect = new Rect(PatienceProgress._clipBottomLeft.x, PatienceProgress._clipBottomLeft.y, currPatienceTime / patienceTime, 1);
			yield return new WaitForSeconds(1f);
		}
	}
	
	IEnumerator EatingTimer()
	{
		eatingTimerIsRunning = true;
		
		while(eatingTimerIsRunning && eatingTime > 0)
		{
			eatingTime-=1;
			yield return new WaitForSeconds(1);
		}
	}
	
	IEnumerator MenuTimer()
	{
		menuTimerIsRunning = true;
		
		// MenuTimer ends when readingMenuTime reaches 0, which Menu's logic polls to return to
		// Waiting.
		while(menuTimerIsRunning && readingMenuTime > 0)
		{
			readingMenuTime-=1;
			yield return new WaitForSeconds(1);
		}
	}	

	void DestroyThis()
	{
		// Reports the last earningMultiplier to reputation and frees the seat before the object is
		// destroyed.
		EventsManager.OnModifyRep(earningMultiplier);
		EventsManager.RemoveCustomerFromSeat(seatNumber);
		DestroyBaloon();
		Destroy(gameObject);
	}
}
