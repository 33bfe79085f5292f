/*
 * Drives a seated ramen customer through six nested TFSMState classes: Intro, Waiting, Menu,
 * Eating, Done and Outro. Each state's ExecuteStateLogic returns the Type of the next state, or
 * null when it picks no change. Start reads patience data and registers the states, then
 * ExecuteFSM ticks the machine every 0.15 seconds while fsmIsRunning holds. This customer does not
 * count down its own patience: it copies currPatienceTime from the linked idol object's Kardashian
 * component, and it heads out once idol is gone. The states share flags such as selected,
 * hasOrdered and hasBeenServed with one-second coroutines that count down menu, eating and
 * patience times.
 */
using System;
using System.Collections;
using DG.Tweening;
using Edelweiss.Coroutine;
using UnityEngine;

public class Cameraman : CustomerController, ITFSMClient
{
	/// <summary>
	/// Fades alpha from its current value to 1 over half a second, passing each tweened value to
	/// Fading. It moves to Waiting on the first tick without waiting for the tween to end.
	/// </summary>
	public class Intro : TFSMState
	{
		public override void PrepareToExecute(ITFSMClient obj)
		{
			Cameraman customer = obj as Cameraman;
			DOTween.To(() =>
			{
				return customer.alphaValue;
			}, delegate(float alpha)
			{
				customer.alphaValue = alpha;
			}, 1f, 0.5f).OnUpdate(delegate
			{
				customer.Fading(customer.alphaValue);
			});
			// Stays true until ExecutionDone clears it on leaving Intro.
			customer.isFadingIn = true;
		}

		public override Type ExecuteStateLogic(ITFSMClient obj)
		{
			return typeof(Cameraman.Waiting);
		}

		public override void ExecutionDone(ITFSMClient obj)
		{
			Cameraman customerChar = obj as Cameraman;
			customerChar.isFadingIn = false;
		}
	}

	public class Waiting : TFSMState
	{
		public override void PrepareToExecute(ITFSMClient obj)
		{
			Cameraman customer = obj as Cameraman;
			// The handle is kept so Menu can pause this patience coroutine while the menu is being
			// read.
			customer.patienceCoroutine = customer.StartSafeCoroutine(customer.PatienceTimer());
			if (customer.patienceCoroutine.IsPaused)
			{
				customer.patienceCoroutine.Resume();
			}
		}

		public override Type ExecuteStateLogic(ITFSMClient obj)
		{
			Cameraman customer = obj as Cameraman;
			// Once a correct bowl has been served and the order balloon is gone, this branch only
			// polices mistakes. Another bowl dropped on the customer, or any drink other than
			// ocha, costs half health.
			if (customer.hasBeenServed && !customer.orderBaloon)
			{
				if (customer.lastCollidingRamen && customer.selected)
				{
					customer.selected = false;
					customer.WrongAction();
					EventsManager.OnReduceHalfHealth();
				}
				if (customer.receivedDrink)
				{
					// Only a drink named ocha reaches CheckDrink. Any other drink resets
					// receivedDrink and drinkHighlight, so the next drop is judged afresh.
					if (customer.drinkReceivedName == "ocha")
					{
						customer.CheckDrink();
					}
					else
					{
						customer.WrongAction();
						customer.receivedDrink = false;
						customer.drinkHighlight = false;
						EventsManager.OnReduceHalfHealth();
					}
				}
				// Unity's null check makes this true once idol is destroyed or unset, and the
				// served customer fades out.
				if (!customer.idol)
				{
					return typeof(Cameraman.Outro);
				}
			}
			else
			{
				if (customer.orderBaloon)
				{
					customer.baloonSprite = customer.orderBaloon.GetComponent<tk2dSprite>();
				}
				// Patience is split into thirds that set the payout multiplier and the look. With
				// patienceTime 30, a currPatienceTime of 25 gives 3 and baloon1, 15 gives 2 and
				// baloon2, and 8 gives 1 with the angry clip and steam.
				if (customer.currPatienceTime > customer.patienceTime / 3f * 2f)
				{
					customer.earningMultiplier = 3;
					customer.SteamEffectState(false);
					customer.GetComponent<tk2dSpriteAnimator>().Play("idle_normal");
					if (customer.orderBaloon)
					{
						customer.baloonSprite.spriteId = customer.baloonSprite.GetSpriteIdByName("baloon1");
					}
				}
				else if (customer.currPatienceTime > customer.patienceTime / 3f * 1f)
				{
					customer.earningMultiplier = 2;
					customer.SteamEffectState(false);
					customer.GetComponent<tk2dSpriteAnimator>().Play("idle_bored");
					if (customer.orderBaloon)
					{
						customer.baloonSprite.spriteId = customer.baloonSprite.GetSpriteIdByName("baloon2");
					}
				}
				else
				{
					customer.earningMultiplier = 1;
					customer.GetComponent<tk2dSpriteAnimator>().Play("idle_angry");
					customer.SteamEffectState(true);
					if (customer.orderBaloon)
					{
						customer.baloonSprite.spriteId = customer.baloonSprite.GetSpriteIdByName("baloon3");
					}
				}
				if (!customer.idol)
				{
					return typeof(Cameraman.Outro);
				}
				// Handing over the menu before ordering switches to Menu; hasOrdered only becomes
				// true when Menu ends.
				if (customer.hasReceivedMenu && !customer.hasOrdered)
				{
					return typeof(Cameraman.Menu);
				}
				// selected marks a bowl the player dropped on this customer. It is cleared on
				// every path below, so one drop is judged once.
				if (customer.lastCollidingRamen)
				{
					if (customer.selected && !customer.hasOrdered)
					{
						customer.selected = false;
						customer.WrongAction();
						EventsManager.OnReduceHalfHealth();
					}
					else if (customer.selected && customer.hasOrdered && !customer.hasDoneEating)
					{
						// A bowl is accepted only if its order matches customerOrder and its size
						// equals orderBowlSize. Pay comes from the recipe's entry in
						// ramenRevenueArray. The tip bonus is delayed by a half-second tween to
						// the current x, which moves nothing and only waits.
						if (customer.customerOrder == customer.bowlOrder && customer.orderBowlSize == customer.lastCollidingRamen.GetComponent<Bowl>().size)
						{
							customer.selected = false;
							customer.hasBeenServed = true;
							int recipeIndex = customer.ramen.GetComponent<Bowl>().recipeIndex;
							float amountToPay = RecipeController.Instance.ramenRevenueArray[recipeIndex];
							customer.Pay(amountToPay);
							GameData.Instance.servedCustomerCounter++;
							customer.transform.DOMoveX(customer.transform.position.x, 0.5f).OnComplete(delegate
							{
								customer.PayTipsBonus(amountToPay);
							});
							return typeof(Cameraman.Eating);
						}
						customer.selected = false;
						customer.WrongAction();
						EventsManager.OnReduceHalfHealth();
					}
					else if (customer.selected)
					{
						customer.selected = false;
					}
				}
				customer.CheckDrink();
				// Running out of patience zeroes earningMultiplier, which DestroyThis later
				// reports through OnModifyRep. It also ends the patience coroutine's loop.
				if (customer.currPatienceTime <= 0f)
				{
					customer.earningMultiplier = 0;
					customer.patienceTimerIsRunning = false;
					return typeof(Cameraman.Outro);
				}
			}
			return null;
		}

		public override void ExecutionDone(ITFSMClient obj)
		{
		}
	}

	/// <summary>
	/// Counts the bowl on the seat, stops patience and places the bowl under the customer.
	/// Placement uses the chapter's bowlScale and bowlOffsetY and puts the bowl one unit lower in
	/// z.
	/// </summary>
	public class Eating : TFSMState
	{
		public override void PrepareToExecute(ITFSMClient obj)
		{
			Cameraman customer = obj as Cameraman;
			customer.SteamEffectState(false);
			customer.theSeat.GetComponent<CustomerSeat>().bowlInSeat++;
			customer.patienceTimerIsRunning = false;
			customer.GetComponent<tk2dSpriteAnimator>().Play("eating");
			customer.eatingOverlay.SetActive(true);
			float fitScale = RecipeController.Instance.bowlScale[LevelData.Instance.chapter];
			float offsetY = RecipeController.Instance.bowlOffsetY[LevelData.Instance.chapter];
			customer.ramen.transform.localScale = new Vector3(fitScale, fitScale, 1f);
			customer.ramen.transform.position = new Vector3(customer.transform.position.x, customer.transform.position.y - offsetY, customer.transform.position.z - 1f);
			customer.ramen.GetComponent<Bowl>().customerSeatNumber = customer.seatNumber;
			customer.ramen.GetComponent<Bowl>().ramenOwner = customer.gameObject;
			customer.orderFood.SetActive(false);
			// The balloon is removed only when neither the food nor the drink order is still
			// shown.
			if (!customer.orderFood.activeSelf && !customer.orderDrink.activeSelf)
			{
				customer.DestroyBaloon();
			}
			AudioController.Play("slurp_ramen");
			customer.StartSafeCoroutine(customer.EatingTimer());
		}

		public override Type ExecuteStateLogic(ITFSMClient obj)
		{
			Cameraman customer = obj as Cameraman;
			if (!customer.idol)
			{
				return typeof(Cameraman.Done);
			}
			customer.CheckDrink();
			// EatingTimer counts eatingTime down once a second.
			if (customer.eatingTime <= 0)
			{
				return typeof(Cameraman.Done);
			}
			return null;
		}

		public override void ExecutionDone(ITFSMClient obj)
		{
			Cameraman customer = obj as Cameraman;
			customer.eatingOverlay.SetActive(false);
			// Clearing this means Done waits for a fresh completion callback from the done clip.
			customer.hasFinishedEatingAnimation = false;
			customer.eatingTimerIsRunning = false;
		}
	}

	/// <summary>
	/// Pauses patience while the menu clip plays and MenuTimer counts readingMenuTime down. On
	/// leaving, it creates the order indicator, restarts patience and marks the order placed.
	/// </summary>
	public class Menu : TFSMState
	{
		public override void PrepareToExecute(ITFSMClient obj)
		{
			Cameraman customer = obj as Cameraman;
			customer.patienceTimerIsRunning = false;
			if (customer.patienceCoroutine.IsRunning)
			{
				customer.patienceCoroutine.Pause();
			}
			customer.GetComponent<tk2dSpriteAnimator>().Play("menu");
			AudioController.Play("menu_boy");
			customer.StartSafeCoroutine(customer.MenuTimer());
		}

		public override Type ExecuteStateLogic(ITFSMClient obj)
		{
			Cameraman customer = obj as Cameraman;
			if (!customer.idol)
			{
				return typeof(Cameraman.Outro);
			}
			// Dropping a bowl on a customer who is still reading is a wrong action costing half
			// health.
			if (customer.selected && !customer.hasOrdered)
			{
				customer.selected = false;
				customer.WrongAction();
				EventsManager.OnReduceHalfHealth();
			}
			if (customer.readingMenuTime <= 0)
			{
				return typeof(Cameraman.Waiting);
			}
			return null;
		}

		public override void ExecutionDone(ITFSMClient obj)
		{
			Cameraman customer = obj as Cameraman;
			customer.CreateOrderIndicator();
			customer.patienceTimerIsRunning = true;
			customer.hasOrdered = true;
		}
	}

	/// <summary>
	/// Plays the done clip and waits for DoneCompleteDelegate to flag its end. It then returns to
	/// Waiting, where hasBeenServed leads to the post-meal checks.
	/// </summary>
	public class Done : TFSMState
	{
		public override void PrepareToExecute(ITFSMClient obj)
		{
			Cameraman customer = obj as Cameraman;
			customer.GetComponent<tk2dSpriteAnimator>().Play("done");
			customer.GetComponent<tk2dSpriteAnimator>().AnimationCompleted = customer.DoneCompleteDelegate;
			// Shifts the finished bowl 80 units down and 100 lower in z from the customer, then
			// marks it finished and dirty.
			customer.ramen.transform.position = new Vector3(customer.transform.position.x, customer.transform.position.y - 80f, customer.transform.position.z - 100f);
			customer.ramen.GetComponent<Bowl>().isFinished = true;
			customer.ramen.GetComponent<Bowl>().MakeDirtyBowl();
		}

		public override Type ExecuteStateLogic(ITFSMClient obj)
		{
			Cameraman customer = obj as Cameraman;
			if (!customer.idol)
			{
				return typeof(Cameraman.Outro);
			}
			customer.CheckDrink();
			if (customer.hasFinishedEatingAnimation)
			{
				customer.patienceTimerIsRunning = true;
				return typeof(Cameraman.Waiting);
			}
			return null;
		}

		public override void ExecutionDone(ITFSMClient obj)
		{
		}
	}

	/// <summary>
	/// Disables the collider so no more drops register, then fades alpha to 0 and calls DestroyThis
	/// when the tween completes. ExecuteStateLogic returns null, so no further transition is
	/// chosen.
	/// </summary>
	public class Outro : TFSMState
	{
		public override void PrepareToExecute(ITFSMClient obj)
		{
			Cameraman customer = obj as Cameraman;
			customer.collider.enabled = false;
			// The normal idle clip is shown only when leaving with patience left, so an exit at
			// zero patience keeps the angry clip.
			if (customer.currPatienceTime > 0f)
			{
				customer.GetComponent<tk2dSpriteAnimator>().Play("idle_normal");
			}
			DOTween.To(() =>
			{
				return customer.alphaValue;
			}, delegate(float alpha)
			{
				customer.alphaValue = alpha;
			}, 0f, 0.5f).OnUpdate(delegate
			{
				customer.Fading(customer.alphaValue);
			}).OnComplete(customer.DestroyThis);
			customer.isFadingOut = true;
		}

		public override Type ExecuteStateLogic(ITFSMClient obj)
		{
			return null;
		}

		public override void ExecutionDone(ITFSMClient obj)
		{
		}
	}

	/// <summary>
	/// Handle from Waiting's PatienceTimer start, paused by Menu.
	/// </summary>
	private SafeCoroutine patienceCoroutine;

	private string collidingBowlSize;

	/// <summary>
	/// Supplies currPatienceTime through its Kardashian component. When it is gone, Waiting, Menu
	/// and Done go to Outro, and Eating goes to Done.
	/// </summary>
	public GameObject idol;

	public bool hasBeenServed;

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
	/// Assigned as the animator's AnimationCompleted callback in Done, so it runs when the done
	/// clip ends.
	/// </summary>
	private void DoneCompleteDelegate(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clipId)
	{
		hasFinishedEatingAnimation = true;
		hasDoneEating = true;
	}

	public override void Start()
	{
		base.Start();
		customerSprite = gameObject.GetComponent<tk2dSprite>();
		// patienceTime is the full scale for the bar and the thirds. The powerup adds 10 only to
		// the starting currPatienceTime.
		patienceTime = CustomerData.Instance.customerPatience[customerCode];
		currPatienceTime = patienceTime;
		if (LevelController.Instance.powerupPatience > 0f)
		{
			currPatienceTime += 10f;
		}
		eatingOverlay.SetActive(false);
		startFSM();
	}

	private void startFSM()
	{
		// States are registered against the Cameraman type before SetState puts this instance in
		// Intro.
		TFSM.Instance.RegisterState<Cameraman.Intro>(typeof(Cameraman));
		TFSM.Instance.RegisterState<Cameraman.Waiting>(typeof(Cameraman));
		TFSM.Instance.RegisterState<Cameraman.Eating>(typeof(Cameraman));
		TFSM.Instance.RegisterState<Cameraman.Menu>(typeof(Cameraman));
		TFSM.Instance.RegisterState<Cameraman.Done>(typeof(Cameraman));
		TFSM.Instance.RegisterState<Cameraman.Outro>(typeof(Cameraman));
		TFSM.Instance.SetState(this, typeof(Cameraman.Intro));
		this.StartSafeCoroutine(ExecuteFSM());
	}

	/// <summary>
	/// Ticks the machine about seven times a second; setting fsmIsRunning to false ends the loop.
	/// </summary>
	private IEnumerator ExecuteFSM()
	{
		fsmIsRunning = true;
		while (fsmIsRunning)
		{
			TFSM.Instance.Execute(this);
			yield return new WaitForSeconds(0.15f);
		}
	}

	/// <summary>
	/// Each second, copies currPatienceTime from the idol's Kardashian and clips the
	/// PatienceProgress bar to the remaining fraction (for example, 12 of 30 gives 0.4). The loop
	/// ends when stopped, at zero patience, or when idol is gone.
	/// </summary>
	private IEnumerator PatienceTimer()
	{
		patienceTimerIsRunning = true;
		while (patienceTimerIsRunning && currPatienceTime > 0f && idol)
		{
			currPatienceTime = idol.GetComponent<Kardashian>().currPatienceTime;
			PatienceProgress.ClipRect = new Rect(PatienceProgress._clipBottomLeft.x, PatienceProgress._clipBottomLeft.y, currPatienceTime / patienceTime, 1f);
			yield return new WaitForSeconds(1f);
		}
	}

	private IEnumerator EatingTimer()
	{
		eatingTimerIsRunning = true;
		while (eatingTimerIsRunning && eatingTime > 0)
		{
			eatingTime--;
			yield return new WaitForSeconds(1f);
		}
	}

	private IEnumerator MenuTimer()
	{
		menuTimerIsRunning = true;
		while (menuTimerIsRunning && readingMenuTime > 0)
		{
			readingMenuTime--;
			yield return new WaitForSeconds(1f);
		}
	}

	/// <summary>
	/// Reports earningMultiplier to reputation, frees the seat, removes the balloon and destroys
	/// the object. It is called only from Outro's fade completion.
	/// </summary>
	private void DestroyThis()
	{
		EventsManager.OnModifyRep(earningMultiplier);
		EventsManager.RemoveCustomerFromSeat(seatNumber);
		DestroyBaloon();
		Destroy(gameObject);
	}
}
