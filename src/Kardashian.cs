/*
 * Drives a seated idol customer through the same Intro, Waiting, Menu, Eating, Done and Outro
 * state machine, ticked every 0.15 s by a coroutine. One-second coroutines count down patience,
 * eating and menu time. The differences here are events raised on entry and exit, a patience timer
 * that ignores tutorial mode, no smash exits, and a payment of one times the recipe revenue. State
 * classes share the customer's inherited flags, and the Outro fade ends in DestroyThis.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;
using Edelweiss.Coroutine;
using System;

public class Kardashian : CustomerController, ITFSMClient
{
	/// <summary>
	/// Handle to the latest PatienceTimer coroutine, assigned when Waiting is entered and paused
	/// when Menu is entered.
	/// </summary>
	SafeCoroutine patienceCoroutine;
	
	string collidingBowlSize;
	
	TFSMState currentState;
	TFSMState previousState;
	
	public GameObject cameraman1;
	public GameObject cameraman2;
	
	public TFSMState CurrentState
	{
		get { return currentState; }
		set { currentState = value; }
	}

	public TFSMState PreviousState
	{
		get { return previousState; }
		set { previousState = value; }
	}
	
	/// <summary>
	/// Set as the animator's AnimationCompleted callback in Done; Done leaves only after this sets
	/// both flags.
	/// </summary>
	void DoneCompleteDelegate(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clipId)
	{
		hasFinishedEatingAnimation = true;
		hasDoneEating = true;
	}
	
	/// <summary>
	/// Set to true when a matching bowl is accepted in Waiting.
	/// </summary>
	public bool hasBeenServed = false;
	
	public override void Start()
	{
		base.Start();
		
		customerSprite = this.gameObject.GetComponent<tk2dSprite>();
		patienceTime = CustomerData.Instance.customerPatience[customerCode];
		currPatienceTime = patienceTime;
		// The bonus raises only currPatienceTime, so the remaining-patience ratio can begin above
		// 1.
		if (LevelController.Instance.powerupPatience > 0)
		{
			currPatienceTime += 10;
		}
		
		eatingOverlay.SetActive(false);
		
		startFSM();
	}
	
	/// <summary>
	/// Registration must come before SetState, and SetState before the first Execute tick.
	/// </summary>
	void startFSM()
	{
		TFSM.Instance.RegisterState<Intro>(typeof(Kardashian));
		TFSM.Instance.RegisterState<Waiting>(typeof(Kardashian));
		TFSM.Instance.RegisterState<Eating>(typeof(Kardashian));
		TFSM.Instance.RegisterState<Menu>(typeof(Kardashian));
		TFSM.Instance.RegisterState<Done>(typeof(Kardashian));
		TFSM.Instance.RegisterState<Outro>(typeof(Kardashian));
		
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
	
	/// <summary>
	/// Unlike Freddie, this loop has no tutorial check, so patience always drains while the flag is
	/// set and time remains; the bar width is the remaining fraction.
	/// </summary>
	IEnumerator PatienceTimer()
	{
		patienceTimerIsRunning = true;
		
		while (patienceTimerIsRunning && currPatienceTime > 0)
		{
			currPatienceTime -= timeDeprecationRate;
			
			PatienceProgress.ClipRect = new Rect(
				PatienceProgress._clipBottomLeft.x, 
				PatienceProgress._clipBottomLeft.y, 
				currPatienceTime / patienceTime,
				1.0f);
			yield return new WaitForSeconds(1.0f);
		}
	}
	
	/// <summary>
	/// Lowers eatingTime once per second until it reaches 0 or the running flag is cleared.
	/// </summary>
	IEnumerator EatingTimer()
	{
		eatingTimerIsRunning = true;
		
		while (eatingTimerIsRunning && eatingTime > 0)
		{
			eatingTime--;
			yield return new WaitForSeconds(1.0f);
		}
	}
	
	/// <summary>
	/// Lowers readingMenuTime once per second; Menu waits for it to reach 0.
	/// </summary>
	IEnumerator MenuTimer()
	{
		menuTimerIsRunning = true;
		
		while (menuTimerIsRunning && readingMenuTime > 0)
		{
			readingMenuTime--;
			yield return new WaitForSeconds(1.0f);
		}
	}
	
	/// <summary>
	/// Runs when the Outro fade completes: it reports reputation using earningMultiplier, frees the
	/// seat, removes the balloon and destroys the object.
	/// </summary>
	void DestroyThis()
	{
		EventsManager.OnModifyRep(earningMultiplier);
		EventsManager.RemoveCustomerFromSeat(seatNumber);
		DestroyBaloon();
		Destroy(this.gameObject);
	}
	
	public class Intro : TFSMState
	{
		public override void PrepareToExecute(ITFSMClient obj)
		{
			Kardashian customer = (Kardashian) obj;
			
			// Fades alpha up to 1 over 0.5 s while raising the idol-enter event; the next tick
			// moves straight to Waiting.
			DOTween.To(()=> customer.alphaValue, x=> customer.alphaValue = x, 1.0f, 0.5f ).OnUpdate(() =>
				{
					customer.Fading(customer.alphaValue);
				});
			
			customer.isFadingIn = true;
			
			EventsManager.OnIdolEnter();
		}
		
		public override Type ExecuteStateLogic(ITFSMClient obj)
		{
			return typeof(Waiting);
		}
		
		public override void ExecutionDone(ITFSMClient obj)
		{
			Kardashian customer = (Kardashian) obj;
			
			customer.isFadingIn = false;
		}
	}
	
	public class Waiting : TFSMState
	{	
		/// <summary>
		/// Each entry starts a fresh patience countdown.
		/// </summary>
		public override void PrepareToExecute(ITFSMClient obj)
		{
			Kardashian customer = (Kardashian) obj;
			
			customer.patienceCoroutine = customer.StartSafeCoroutine(customer.PatienceTimer());
			if (customer.patienceCoroutine.IsPaused)
			{
				customer.patienceCoroutine.Resume();
			}
		}
		
		public override Type ExecuteStateLogic(ITFSMClient obj)
		{
			Kardashian customer = (Kardashian) obj;
			
			if(customer.orderBaloon)
			{customer.baloonSprite = customer.orderBaloon.GetComponent<tk2dSprite>();}
			
			// Mood bands as in Freddie: with patienceTime 30, above 20 is calm, above 10 is bored
			// with multiplier 2, and otherwise angry with multiplier 1.
			if(customer.currPatienceTime > customer.patienceTime/3*2)
			{
				customer.gameObject.GetComponent<tk2dSpriteAnimator>().Play("idle_normal");
				customer.SteamEffectState(false);
				if(customer.orderBaloon)
				{
					customer.baloonSprite.spriteId = customer.baloonSprite.GetSpriteIdByName("baloon1");
				}
			}
			else if(customer.currPatienceTime > customer.patienceTime/3*1)
			{
				customer.earningMultiplier = 2;
				
				customer.gameObject.GetComponent<tk2dSpriteAnimator>().Play("idle_bored");
				customer.SteamEffectState(false);
				if(customer.orderBaloon)
				{
					customer.baloonSprite.spriteId = customer.baloonSprite.GetSpriteIdByName("baloon2");
				}
			}
			else
			{
				customer.earningMultiplier = 1;
				
				customer.gameObject.GetComponent<tk2dSpriteAnimator>().Play("idle_angry");
				customer.SteamEffectState(true);
				if(customer.orderBaloon)
				{
					customer.baloonSprite.spriteId = customer.baloonSprite.GetSpriteIdByName("baloon3");
				}
			}
			
			// After ordering, a balloon that is missing or inactive ends the visit.
			if(!customer.orderBaloon || !customer.orderBaloon.gameObject.activeSelf)
			{
				if(customer.hasOrdered)
				{
					return typeof(Outro);
				}
			}
			
			if (customer.hasReceivedMenu && !customer.hasOrdered)
			{
				return typeof(Menu);
			}

			if (customer.hasDoneEating)
			{
				// A missing or hidden drink icon means no drink is still pending.
				if(!customer.orderDrink || !customer.orderDrink.activeSelf)
				{
					return typeof(Outro);
				}
			}
			
			// A selected, colliding bowl counts as a drop. Before ordering it is a wrong action;
			// after ordering only a matching order and size is accepted; after eating it only
			// clears the selection.
			if (customer.lastCollidingRamen)
			{
				if(customer.selected && !customer.hasOrdered)
				{
					customer.selected = false;
					customer.WrongAction();
					EventsManager.OnReduceHalfHealth();
				}
				else if (customer.selected && customer.hasOrdered && !customer.hasDoneEating)
				{
					if(customer.customerOrder == customer.bowlOrder && customer.orderBowlSize == customer.lastCollidingRamen.GetComponent<Bowl>().size)
					{
						customer.selected = false;
						customer.hasBeenServed = true;
						
						int currentRecipe = customer.ramen.GetComponent<Bowl>().recipeIndex;
						float amountToPay = RecipeController.Instance.ramenRevenueArray[currentRecipe];
						// The payment is one times the recipe revenue, and the tip bonus follows
						// after a 0.5 s no-op tween.
						customer.Pay(amountToPay);
						GameData.Instance.servedCustomerCounter++;
						customer.transform.DOMoveX(customer.transform.position.x, 0.5f).OnComplete(()=>
							{
								customer.PayTipsBonus(amountToPay);
							});
						return typeof(Eating);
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
			// Running out of patience zeroes the reputation multiplier and stops the timer before
			// leaving.
			if (customer.currPatienceTime <= 0)
			{
				customer.earningMultiplier = 0;
				customer.patienceTimerIsRunning = false;
				return typeof(Outro);
			}
			return null;
		}
		
		public override void ExecutionDone(ITFSMClient obj) 
		{
		}
	}
	
	public class Eating : TFSMState
	{
		/// <summary>
		/// Stops patience, starts the eating clip and timer, places the bowl using the chapter's
		/// scale and offset, and hands the bowl to this customer; the balloon goes once both icons
		/// are hidden.
		/// </summary>
		public override void PrepareToExecute(ITFSMClient obj)
		{
			Kardashian customer = (Kardashian) obj;
			
			customer.SteamEffectState(false);
			customer.theSeat.GetComponent<CustomerSeat>().bowlInSeat++;
			customer.patienceTimerIsRunning = false;
			customer.gameObject.GetComponent<tk2dSpriteAnimator>().Play("eating");
			
			
			customer.eatingOverlay.SetActive(true);
			
			int chapter = LevelData.Instance.chapter;
			float bowlScale = RecipeController.Instance.bowlScale[chapter];
			float bowlOffsetY = RecipeController.Instance.bowlOffsetY[chapter];
			
			customer.ramen.transform.localScale = new Vector3(bowlScale, bowlScale, 1);
			customer.ramen.transform.position = new Vector3(customer.transform.position.x, customer.transform.position.y-bowlOffsetY, customer.transform.position.z-1);
			
			customer.ramen.GetComponent<Bowl>().customerSeatNumber = customer.seatNumber;
			customer.ramen.GetComponent<Bowl>().ramenOwner = customer.gameObject;
			customer.orderFood.SetActive(false);
			
			if(customer.orderFood.activeSelf == false && customer.orderDrink.activeSelf == false)
			{
				customer.DestroyBaloon();
			}
			
			AudioController.Play("slurp_ramen");
			
			customer.StartSafeCoroutine(customer.EatingTimer());
		}
		
		/// <summary>
		/// There is no smash check here; the only exit is eatingTime reaching 0.
		/// </summary>
		public override Type ExecuteStateLogic(ITFSMClient obj)
		{
			Kardashian customer = (Kardashian) obj;
			
			customer.CheckDrink();

			if (customer.eatingTime <= 0)
			{
				return typeof(Done);
			}
			
			return null;
		}
		
		/// <summary>
		/// Clears the animation flag so Done waits for its own clip to complete.
		/// </summary>
		public override void ExecutionDone(ITFSMClient obj) 
		{
			Kardashian customer = (Kardashian) obj;
			
			customer.eatingOverlay.SetActive(false);
			customer.hasFinishedEatingAnimation = false;
			customer.eatingTimerIsRunning = false;
		}
	}
	
	public class Menu : TFSMState
	{
		/// <summary>
		/// Pauses patience while reading; this customer always plays the girl menu sound.
		/// </summary>
		public override void PrepareToExecute(ITFSMClient obj)
		{
			Kardashian customer = (Kardashian) obj;
			
			customer.patienceTimerIsRunning = false;
			if (customer.patienceCoroutine.IsRunning)
			{
				customer.patienceCoroutine.Pause();
			}
			
			customer.gameObject.GetComponent<tk2dSpriteAnimator>().Play("menu");
			AudioController.Play("menu_girl");
			
			customer.StartSafeCoroutine(customer.MenuTimer());
		}
		
		/// <summary>
		/// Dropping a bowl during reading costs half health. Leaving depends only on the menu
		/// timer.
		/// </summary>
		public override Type ExecuteStateLogic(ITFSMClient obj)
		{
			Kardashian customer = (Kardashian) obj;
			
			if(customer.selected && !customer.hasOrdered)
			{
				customer.selected = false;
				customer.WrongAction();
				EventsManager.OnReduceHalfHealth();
			}

			if (customer.readingMenuTime <= 0)
			{
				return typeof(Waiting);
			}
			
			return null;
		}
		
		/// <summary>
		/// Places the order and restarts the patience flag, so the next Waiting entry checks bowls
		/// against the order.
		/// </summary>
		public override void ExecutionDone(ITFSMClient obj) 
		{
			Kardashian customer = (Kardashian) obj;
			
			customer.CreateOrderIndicator();
			customer.patienceTimerIsRunning = true;
			customer.hasOrdered = true;
		}
	}
	
	public class Done : TFSMState
	{
		/// <summary>
		/// Plays the done clip with the completion callback, then turns the bowl into a finished,
		/// dirty bowl below the customer.
		/// </summary>
		public override void PrepareToExecute(ITFSMClient obj)
		{
			Kardashian customer = (Kardashian) obj;
			
			customer.gameObject.GetComponent<tk2dSpriteAnimator>().Play("done");
			customer.gameObject.GetComponent<tk2dSpriteAnimator>().AnimationCompleted = customer.DoneCompleteDelegate;
			
			customer.ramen.transform.position = new Vector3(customer.transform.position.x, customer.transform.position.y-80.0f, customer.transform.position.z-100.0f);
			customer.ramen.GetComponent<Bowl>().isFinished = true;
			customer.ramen.GetComponent<Bowl>().MakeDirtyBowl();
		}
		
		public override Type ExecuteStateLogic(ITFSMClient obj)
		{
			Kardashian customer = (Kardashian) obj;

			customer.CheckDrink();
			
			// After the clip finishes, the visit ends if eating is done and no drink is pending;
			// otherwise patience resumes in Waiting.
			if( customer.hasFinishedEatingAnimation)
			{
				if(customer.hasDoneEating)
				{
					if(!customer.orderDrink || customer.orderDrink.activeSelf == false)
					{
						return typeof(Outro);
					}
				}
				
				customer.patienceTimerIsRunning = true;
				return typeof(Waiting);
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
			Kardashian customer = (Kardashian) obj;
			
			// Turning off the collider ignores further drops during the fade-out.
			customer.collider.enabled = false;
			
			if(customer.currPatienceTime > 0)
			{
				customer.gameObject.GetComponent<tk2dSpriteAnimator>().Play("idle_normal");
			}
			
			// Fades alpha to 0 over 0.5 s and then calls DestroyThis; the idol-exit event is
			// raised right away and does not wait for the fade.
			DOTween.To(()=> customer.alphaValue, x=> customer.alphaValue = x, 0.0f, 0.5f ).OnUpdate(() =>
				{
					customer.Fading(customer.alphaValue);
				}).OnComplete(customer.DestroyThis);
			
			customer.isFadingOut = true;
			EventsManager.OnIdolExit();
		}
		
		/// <summary>
		/// Returns null on every tick; the object is removed by the fade's completion and not by a
		/// state change.
		/// </summary>
		public override Type ExecuteStateLogic(ITFSMClient obj)
		{
			return null;
		}
		
		public override void ExecutionDone(ITFSMClient obj) 
		{
		}
	}
}
