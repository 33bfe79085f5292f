/*
 * Drives one seated customer through a timed state machine covering the fade-in, waiting for a
 * menu, reading it, waiting for a ramen bowl, eating, finishing, and fading out. Start fills the
 * patience values and registers the six nested state classes with TFSM. It then sets Intro and
 * starts a coroutine that calls TFSM.Instance.Execute on this customer every 0.15 seconds. Each
 * state reads and writes the shared CustomerController fields (selected, hasOrdered,
 * hasDoneEating, the patience, eating and menu counters, earningMultiplier), while separate
 * one-second coroutines count those timers down. Outro fades the sprite out and then calls
 * DestroyThis.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;
using Edelweiss.Coroutine;
using System;

public class Freddie : CustomerController, ITFSMClient
{
	/// <summary>
	/// Handle to the running PatienceTimer coroutine; Waiting assigns it on every entry and Menu
	/// pauses it.
	/// </summary>
	SafeCoroutine patienceCoroutine;
	
	string collidingBowlSize;
	
	TFSMState currentState;
	TFSMState previousState;
	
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
	/// Attached by Done as the animator's AnimationCompleted callback, so both flags become true
	/// only when a clip finishes after Done has started.
	/// </summary>
	void DoneCompleteDelegate(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clipId)
	{
		hasFinishedEatingAnimation = true;
		hasDoneEating = true;
	}
	
	/// <summary>
	/// base.Start runs first so the inherited fields used below are set up before the patience
	/// values are read and the state machine starts.
	/// </summary>
	public override void Start()
	{
		base.Start();
		
		customerSprite = this.gameObject.GetComponent<tk2dSprite>();
		patienceTime = CustomerData.Instance.customerPatience[customerCode];
		currPatienceTime = patienceTime;
		// The 10-second bonus goes only into currPatienceTime, not patienceTime, so the bar ratio
		// starts above 1 (for example 40/30) and the customer stays longer in the calm band.
		if (LevelController.Instance.powerupPatience > 0)
		{
			currPatienceTime += 10;
		}
		
		eatingOverlay.SetActive(false);
		
		startFSM();
	}
	
	/// <summary>
	/// States must be registered for this type before SetState can select Intro, and the state must
	/// be set before the execute loop takes its first tick.
	/// </summary>
	void startFSM()
	{
		TFSM.Instance.RegisterState<Intro>(typeof(Freddie));
		TFSM.Instance.RegisterState<Waiting>(typeof(Freddie));
		TFSM.Instance.RegisterState<Eating>(typeof(Freddie));
		TFSM.Instance.RegisterState<Menu>(typeof(Freddie));
		TFSM.Instance.RegisterState<Done>(typeof(Freddie));
		TFSM.Instance.RegisterState<Outro>(typeof(Freddie));
		
		TFSM.Instance.SetState(this, typeof(Intro));
		
		this.StartSafeCoroutine(ExecuteFSM());
	}
	
	/// <summary>
	/// State logic is polled every 0.15 s, so flags set by the one-second timers or by input are
	/// picked up within one tick; the loop ends only when fsmIsRunning is cleared.
	/// </summary>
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
	/// Counts patience down once per second by timeDeprecationRate and shrinks the patience bar to
	/// match.
	/// </summary>
	IEnumerator PatienceTimer()
	{
		patienceTimerIsRunning = true;
		
		// Clearing patienceTimerIsRunning ends this loop at its next check, and in the tutorial it
		// never runs, so patience does not drop there.
		while (patienceTimerIsRunning && currPatienceTime > 0 && !isTutorial)
		{
			currPatienceTime -= timeDeprecationRate;
			
			// The clip width is the fraction of patience left; with patienceTime 30 and
			// currPatienceTime 15 it is 0.5.
			PatienceProgress.ClipRect = new Rect(
				PatienceProgress._clipBottomLeft.x, 
				PatienceProgress._clipBottomLeft.y, 
				currPatienceTime / patienceTime,
				1.0f);
			yield return new WaitForSeconds(1.0f);
		}
	}
	
	/// <summary>
	/// Counts eatingTime down by one per second; Eating moves to Done once it reaches 0.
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
	/// Counts readingMenuTime down by one per second; Menu moves back to Waiting once it reaches 0.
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
	/// Called when the Outro fade completes. It reports the final earningMultiplier as reputation,
	/// frees the seat, removes the order balloon and destroys the customer object.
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
			Freddie customer = (Freddie) obj;
			
			// Tweens alphaValue from its current value to 1 over 0.5 s and reapplies it to the
			// sprite on every tween update.
			DOTween.To(()=> customer.alphaValue, x=> customer.alphaValue = x, 1.0f, 0.5f ).OnUpdate(() =>
				{
					customer.Fading(customer.alphaValue);
				});
			
			customer.isFadingIn = true;
		}
		
		/// <summary>
		/// Leaves for Waiting on the first tick and does not wait for the fade to finish;
		/// ExecutionDone then clears isFadingIn.
		/// </summary>
		public override Type ExecuteStateLogic(ITFSMClient obj)
		{
			return typeof(Waiting);
		}
		
		public override void ExecutionDone(ITFSMClient obj)
		{
			Freddie customer = (Freddie) obj;
			
			customer.isFadingIn = false;
		}
	}
	
	public class Waiting : TFSMState
	{	
		/// <summary>
		/// Starts a new patience countdown on every entry, including the returns from Menu and
		/// Done.
		/// </summary>
		public override void PrepareToExecute(ITFSMClient obj)
		{
			Freddie customer = (Freddie) obj;
			
			customer.patienceCoroutine = customer.StartSafeCoroutine(customer.PatienceTimer());
			if (customer.patienceCoroutine.IsPaused)
			{
				customer.patienceCoroutine.Resume();
			}
			
			if(customer.isTutorial)
			{
				TutorialController.Instance.customerHasEntered = true;
			}
		}
		
		/// <summary>
		/// Each tick, this updates the mood visuals from the patience left and then checks the
		/// exits in a fixed order. The exits are a vanished balloon after ordering, a smash, a
		/// received menu, finished eating, a dropped bowl, and finally patience running out.
		/// </summary>
		public override Type ExecuteStateLogic(ITFSMClient obj)
		{
			Freddie customer = (Freddie) obj;
			
			if(customer.orderBaloon)
			{customer.baloonSprite = customer.orderBaloon.GetComponent<tk2dSprite>();}
			
			// Three bands by remaining patience: with patienceTime 30, above 20 is calm, above 10
			// is bored, and 10 or less is angry. Each band sets the animation, the steam effect
			// and the balloon sprite.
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
				// The calm band leaves earningMultiplier unchanged; the bored and angry bands
				// lower it to 2 and 1, and running out of patience sets it to 0 before DestroyThis
				// reports it.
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
			
			// An order balloon that no longer exists after ordering ends the visit.
			if(!customer.orderBaloon && customer.hasOrdered)
			{
				return typeof(Outro);
			}
			
			if(customer.sumoHasSmashed)
			{
				return typeof(Outro);
			}
			
			if (customer.hasReceivedMenu && !customer.hasOrdered)
			{
				return typeof(Menu);
			}

			// This reads orderDrink.activeSelf directly, so orderDrink must be assigned here.
			if (customer.hasDoneEating && !customer.orderDrink.activeSelf)
			{
				return typeof(Outro);
			}
			
			// A selected, colliding bowl is treated as a drop on this customer. Clearing selected
			// in each branch makes every drop count once.
			if (customer.lastCollidingRamen)
			{
				// A bowl given before the customer has ordered is a wrong action and costs half
				// health.
				if(customer.selected && !customer.hasOrdered)
				{
					customer.selected = false;
					customer.WrongAction();
					EventsManager.OnReduceHalfHealth();
				}
				else if (customer.selected && customer.hasOrdered && !customer.hasDoneEating)
				{
					// A bowl is accepted only when both the order and the bowl size match.
					if(customer.customerOrder == customer.bowlOrder && customer.orderBowlSize == customer.lastCollidingRamen.GetComponent<Bowl>().size)
					{
						customer.selected = false;
						
						int currentRecipe = customer.ramen.GetComponent<Bowl>().recipeIndex;
						float amountToPay = RecipeController.Instance.ramenRevenueArray[currentRecipe];
						// The payment is three times the revenue of the recipe of the bowl held in
						// ramen.
						customer.Pay(3.0f*amountToPay);
						GameData.Instance.servedCustomerCounter++;
						// Tweening to the current x changes nothing and only gives a 0.5 s delay
						// before the tip bonus, which uses the same tripled amount.
						customer.transform.DOMoveX(customer.transform.position.x, 0.5f).OnComplete(()=>
							{
								customer.PayTipsBonus(3.0f*amountToPay);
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
				
			// The drink check runs before the timeout, so the timeout is only tested on ticks
			// where no earlier exit was taken.
			customer.CheckDrink();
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
		/// On entry, the customer counts the bowl on the seat, stops the patience loop and starts
		/// eating. The bowl is placed under the customer using the chapter's scale and Y offset,
		/// and ownership is passed to the bowl.
		/// </summary>
		public override void PrepareToExecute(ITFSMClient obj)
		{
			Freddie customer = (Freddie) obj;
			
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
			
			// The food icon has just been hidden, so the balloon is removed only when the drink
			// icon is hidden as well.
			if(customer.orderFood.activeSelf == false && customer.orderDrink.activeSelf == false)
			{
				customer.DestroyBaloon();
			}
			
			AudioController.Play("slurp_ramen");
			
			if(customer.isTutorial)
			{
				TutorialController.Instance.ramenHasDragged = true;
			}
			
			customer.StartSafeCoroutine(customer.EatingTimer());
		}
		
		/// <summary>
		/// A smash during eating drops the bowl as a finished, dirty bowl and ends the visit;
		/// otherwise Done follows once eatingTime reaches 0.
		/// </summary>
		public override Type ExecuteStateLogic(ITFSMClient obj)
		{
			Freddie customer = (Freddie) obj;
			
			customer.CheckDrink();
			if(customer.sumoHasSmashed)
			{
				// Moves the bowl 80 units down and 100 units back in z relative to the customer,
				// matching the placement used in Done.
				customer.ramen.transform.position = new Vector3(customer.transform.position.x, customer.transform.position.y-80, customer.transform.position.z-100);
				customer.ramen.GetComponent<Bowl>().isFinished = true;
				customer.ramen.GetComponent<Bowl>().MakeDirtyBowl();
				return typeof(Outro);
			}
			
			if (customer.eatingTime <= 0)
			{
				return typeof(Done);
			}
			
			return null;
		}
		
		/// <summary>
		/// Resetting hasFinishedEatingAnimation makes Done wait for its own completion callback and
		/// not for an earlier one.
		/// </summary>
		public override void ExecutionDone(ITFSMClient obj) 
		{
			Freddie customer = (Freddie) obj;
			
			customer.eatingOverlay.SetActive(false);
			customer.hasFinishedEatingAnimation = false;
			customer.eatingTimerIsRunning = false;
		}
	}
	
	public class Menu : TFSMState
	{
		/// <summary>
		/// Pausing patience means reading the menu costs no patience; ExecutionDone sets the
		/// running flag again when reading ends.
		/// </summary>
		public override void PrepareToExecute(ITFSMClient obj)
		{
			Freddie customer = (Freddie) obj;
			
			customer.patienceTimerIsRunning = false;
			if (customer.patienceCoroutine.IsRunning)
			{
				customer.patienceCoroutine.Pause();
			}
			
			customer.gameObject.GetComponent<tk2dSpriteAnimator>().Play("menu");
			// customerGender "M" plays the boy sound; any other value plays the girl sound.
			if(customer.customerGender == "M")
			{
				AudioController.Play("menu_boy");
			}
			else
			{
				AudioController.Play("menu_girl");
			}
			
			customer.StartSafeCoroutine(customer.MenuTimer());
		}
		
		public override Type ExecuteStateLogic(ITFSMClient obj)
		{
			Freddie customer = (Freddie) obj;
			
			// Dropping a bowl while the customer is still reading is penalised in the same way as
			// in Waiting.
			if(customer.selected && !customer.hasOrdered)
			{
				customer.selected = false;
				customer.WrongAction();
				EventsManager.OnReduceHalfHealth();
			}
			
			
			if(customer.sumoHasSmashed)
			{
				return typeof(Outro);
			}

			if (customer.readingMenuTime <= 0)
			{
				return typeof(Waiting);
			}
			
			return null;
		}
		
		/// <summary>
		/// Leaving Menu places the order by creating the order indicator and setting hasOrdered.
		/// Waiting therefore does not send the customer back here, and later bowls are checked
		/// against the order.
		/// </summary>
		public override void ExecutionDone(ITFSMClient obj) 
		{
			Freddie customer = (Freddie) obj;

			if(customer.isTutorial)
			{
				TutorialController.Instance.customerHasOrdered = true;
			}
			
			customer.CreateOrderIndicator();
			customer.patienceTimerIsRunning = true;
			customer.hasOrdered = true;
		}
	}
	
	public class Done : TFSMState
	{
		/// <summary>
		/// Plays the done clip and registers the completion callback, then turns the served bowl
		/// into a finished, dirty bowl placed below the customer.
		/// </summary>
		public override void PrepareToExecute(ITFSMClient obj)
		{
			Freddie customer = (Freddie) obj;
			
			customer.gameObject.GetComponent<tk2dSpriteAnimator>().Play("done");
			customer.gameObject.GetComponent<tk2dSpriteAnimator>().AnimationCompleted = customer.DoneCompleteDelegate;
			
			customer.ramen.transform.position = new Vector3(customer.transform.position.x, customer.transform.position.y-80.0f, customer.transform.position.z-100.0f);
			customer.ramen.GetComponent<Bowl>().isFinished = true;
			customer.ramen.GetComponent<Bowl>().MakeDirtyBowl();
			
			if(customer.isTutorial)
			{
				// In the tutorial the bowl's collider stays off until Outro turns it on again.
				customer.ramen.collider.enabled = false;
			}
		}
		
		public override Type ExecuteStateLogic(ITFSMClient obj)
		{
			Freddie customer = (Freddie) obj;
			
			customer.CheckDrink();
			
			// Nothing happens until the done clip has finished. After that, a smash or finished
			// eating with no visible drink ends the visit; otherwise patience resumes and the
			// customer waits again.
			if(customer.hasFinishedEatingAnimation)
			{
				if(customer.sumoHasSmashed)
				{
					return typeof(Outro);
				}
				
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
			Freddie customer = (Freddie) obj;
			
			// Turning off the customer's collider stops further bowl drops on a leaving customer.
			customer.collider.enabled = false;
			
			if(customer.currPatienceTime > 0)
			{
				customer.gameObject.GetComponent<tk2dSpriteAnimator>().Play("idle_normal");
			}
			
			// A smash sets earningMultiplier to 0 and overrides the calm animation with the angry
			// one and steam.
			if(customer.sumoHasSmashed)
			{
				customer.earningMultiplier = 0;
				
				customer.gameObject.GetComponent<tk2dSpriteAnimator>().Play("idle_angry");
				customer.SteamEffectState(true);
			}
			
			if(customer.isTutorial)
			{
				customer.ramen.collider.enabled = true;
			}
			
			// Fades alpha to 0 over 0.5 s; only the tween's completion calls DestroyThis, which
			// ends the object.
			DOTween.To(()=> customer.alphaValue, x=> customer.alphaValue = x, 0.0f, 0.5f ).OnUpdate(() =>
				{
					customer.Fading(customer.alphaValue);
				}).OnComplete(customer.DestroyThis);
			
			customer.isFadingOut = true;
		}
		
		/// <summary>
		/// Returns null on every tick, so the state logic never leaves Outro; the fade completion
		/// removes the customer.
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
