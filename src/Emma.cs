/*
 * Runs a seated ramen customer through Intro, Waiting, Menu, Eating, Done and Outro states, which
 * Start registers and ExecuteFSM ticks every 0.15 seconds. Patience drains locally by
 * timeDeprecationRate each second, and its thirds set the multiplier and the balloon look. A
 * correct bowl pays twice the recipe revenue. The customer announces arrival and departure for its
 * seat with OnMonkEnter and OnMonkExit. Leaving with patience left sets LevelController's
 * reputation to 100 before the fade-out and DestroyThis.
 */
using System;
using System.Collections;
using DG.Tweening;
using Edelweiss.Coroutine;
using UnityEngine;

public class Emma : CustomerController, ITFSMClient
{
	/// <summary>
	/// Fades alpha to 1 over half a second and moves to Waiting on the first tick, before the fade
	/// ends.
	/// </summary>
	public class Intro : TFSMState
	{
		public override void PrepareToExecute(ITFSMClient obj)
		{
			Emma customer = obj as Emma;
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
			// Raised when the fade-in starts; Outro raises OnMonkExit for the same seat number.
			EventsManager.OnMonkEnter(customer.seatNumber);
			customer.isFadingIn = true;
		}

		public override Type ExecuteStateLogic(ITFSMClient obj)
		{
			return typeof(Emma.Waiting);
		}

		public override void ExecutionDone(ITFSMClient obj)
		{
			Emma customerChar = obj as Emma;
			customerChar.isFadingIn = false;
		}
	}

	public class Waiting : TFSMState
	{
		public override void PrepareToExecute(ITFSMClient obj)
		{
			Emma customer = obj as Emma;
			// The handle is kept so Menu can pause patience while reading.
			customer.patienceCoroutine = customer.StartSafeCoroutine(customer.PatienceTimer());
			if (customer.patienceCoroutine.IsPaused)
			{
				customer.patienceCoroutine.Resume();
			}
		}

		public override Type ExecuteStateLogic(ITFSMClient obj)
		{
			Emma customer = obj as Emma;
			if (customer.orderBaloon)
			{
				customer.baloonSprite = customer.orderBaloon.GetComponent<tk2dSprite>();
			}
			// Thirds of patience pick the look. The top third sets no earningMultiplier, so the
			// field keeps whatever value it held. With patienceTime 30, a value of 15 gives 2 and
			// baloon2, and 8 gives 1 with steam.
			if (customer.currPatienceTime > customer.patienceTime / 3f * 2f)
			{
				customer.GetComponent<tk2dSpriteAnimator>().Play("idle_normal");
				customer.SteamEffectState(false);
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
			// After ordering, a missing or hidden order balloon sends the customer out.
			if ((!customer.orderBaloon || !customer.orderBaloon.gameObject.activeSelf) && customer.hasOrdered)
			{
				return typeof(Emma.Outro);
			}
			if (customer.hasReceivedMenu && !customer.hasOrdered)
			{
				return typeof(Emma.Menu);
			}
			// After eating, the customer leaves unless a drink order is still showing.
			if (customer.hasDoneEating && (!customer.orderDrink || !customer.orderDrink.activeSelf))
			{
				return typeof(Emma.Outro);
			}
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
					// A matching order and size pays double revenue: a recipe worth 40 pays 80,
					// and the delayed tip bonus is based on that doubled sum.
					if (customer.customerOrder == customer.bowlOrder && customer.orderBowlSize == customer.lastCollidingRamen.GetComponent<Bowl>().size)
					{
						customer.selected = false;
						int recipeIndex = customer.ramen.GetComponent<Bowl>().recipeIndex;
						float amountToPay = RecipeController.Instance.ramenRevenueArray[recipeIndex];
						customer.Pay(2f * amountToPay);
						GameData.Instance.servedCustomerCounter++;
						customer.transform.DOMoveX(customer.transform.position.x, 0.5f).OnComplete(delegate
						{
							customer.PayTipsBonus(2f * amountToPay);
						});
						return typeof(Emma.Eating);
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
			// Zero patience zeroes the multiplier reported on destruction and ends the patience
			// loop.
			if (customer.currPatienceTime <= 0f)
			{
				customer.earningMultiplier = 0;
				customer.patienceTimerIsRunning = false;
				return typeof(Emma.Outro);
			}
			return null;
		}

		public override void ExecutionDone(ITFSMClient obj)
		{
		}
	}

	/// <summary>
	/// Sets up the bowl the same way as the other eating customers. The state leaves only when
	/// eatingTime reaches zero and checks drinks meanwhile.
	/// </summary>
	public class Eating : TFSMState
	{
		public override void PrepareToExecute(ITFSMClient obj)
		{
			Emma customer = obj as Emma;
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
			Emma customer = obj as Emma;
			customer.CheckDrink();
			if (customer.eatingTime <= 0)
			{
				return typeof(Emma.Done);
			}
			return null;
		}

		public override void ExecutionDone(ITFSMClient obj)
		{
			Emma customer = obj as Emma;
			customer.eatingOverlay.SetActive(false);
			customer.hasFinishedEatingAnimation = false;
			customer.eatingTimerIsRunning = false;
		}
	}

	public class Menu : TFSMState
	{
		/// <summary>
		/// Pauses patience, plays the menu clip and starts MenuTimer counting readingMenuTime down.
		/// </summary>
		public override void PrepareToExecute(ITFSMClient obj)
		{
			Emma customer = obj as Emma;
			customer.patienceTimerIsRunning = false;
			if (customer.patienceCoroutine.IsRunning)
			{
				customer.patienceCoroutine.Pause();
			}
			customer.GetComponent<tk2dSpriteAnimator>().Play("menu");
			AudioController.Play("menu_girl");
			customer.StartSafeCoroutine(customer.MenuTimer());
		}

		public override Type ExecuteStateLogic(ITFSMClient obj)
		{
			Emma customer = obj as Emma;
			// A bowl dropped while the customer is still reading is a wrong action costing half
			// health.
			if (customer.selected && !customer.hasOrdered)
			{
				customer.selected = false;
				customer.WrongAction();
				EventsManager.OnReduceHalfHealth();
			}
			if (customer.readingMenuTime <= 0)
			{
				return typeof(Emma.Waiting);
			}
			return null;
		}

		public override void ExecutionDone(ITFSMClient obj)
		{
			// Ordering happens on leaving Menu: this creates the indicator, restarts patience and
			// sets hasOrdered.
			Emma customer = obj as Emma;
			customer.CreateOrderIndicator();
			customer.patienceTimerIsRunning = true;
			customer.hasOrdered = true;
		}
	}

	/// <summary>
	/// Waits for the done clip's completion callback. Once it fires, the customer leaves at once if
	/// no drink order is showing. Otherwise patience resumes and the state returns to Waiting until
	/// the drink arrives.
	/// </summary>
	public class Done : TFSMState
	{
		public override void PrepareToExecute(ITFSMClient obj)
		{
			Emma customer = obj as Emma;
			customer.GetComponent<tk2dSpriteAnimator>().Play("done");
			customer.GetComponent<tk2dSpriteAnimator>().AnimationCompleted = customer.DoneCompleteDelegate;
			// Moves the finished bowl 80 units down and 100 lower in z, then marks it finished and
			// dirty.
			customer.ramen.transform.position = new Vector3(customer.transform.position.x, customer.transform.position.y - 80f, customer.transform.position.z - 100f);
			customer.ramen.GetComponent<Bowl>().isFinished = true;
			customer.ramen.GetComponent<Bowl>().MakeDirtyBowl();
		}

		public override Type ExecuteStateLogic(ITFSMClient obj)
		{
			Emma customer = obj as Emma;
			customer.CheckDrink();
			if (customer.hasFinishedEatingAnimation)
			{
				if (customer.hasDoneEating && (!customer.orderDrink || !customer.orderDrink.activeSelf))
				{
					return typeof(Emma.Outro);
				}
				customer.patienceTimerIsRunning = true;
				return typeof(Emma.Waiting);
			}
			return null;
		}

		public override void ExecutionDone(ITFSMClient obj)
		{
		}
	}

	/// <summary>
	/// Disables the collider, fades alpha to 0 over half a second and destroys the customer when
	/// the fade completes.
	/// </summary>
	public class Outro : TFSMState
	{
		public override void PrepareToExecute(ITFSMClient obj)
		{
			Emma customer = obj as Emma;
			customer.collider.enabled = false;
			if (customer.currPatienceTime > 0f)
			{
				// Leaving with patience left sets reputation straight to 100 instead of adjusting
				// it.
				LevelController.Instance.reputation = 100f;
				customer.GetComponent<tk2dSpriteAnimator>().Play("idle_normal");
			}
			EventsManager.OnMonkExit(customer.seatNumber);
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
	/// Runs when the done clip ends and flags both the animation and the meal as finished.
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
		patienceTime = CustomerData.Instance.customerPatience[customerCode];
		currPatienceTime = patienceTime;
		// The powerup adds 10 only to the starting value; patienceTime stays the scale for the bar
		// and the thirds.
		if (LevelController.Instance.powerupPatience > 0f)
		{
			currPatienceTime += 10f;
		}
		eatingOverlay.SetActive(false);
		startFSM();
	}

	private void startFSM()
	{
		// States are registered against the Emma type before SetState puts this instance in Intro.
		TFSM.Instance.RegisterState<Emma.Intro>(typeof(Emma));
		TFSM.Instance.RegisterState<Emma.Waiting>(typeof(Emma));
		TFSM.Instance.RegisterState<Emma.Eating>(typeof(Emma));
		TFSM.Instance.RegisterState<Emma.Menu>(typeof(Emma));
		TFSM.Instance.RegisterState<Emma.Done>(typeof(Emma));
		TFSM.Instance.RegisterState<Emma.Outro>(typeof(Emma));
		TFSM.Instance.SetState(this, typeof(Emma.Intro));
		this.StartSafeCoroutine(ExecuteFSM());
	}

	/// <summary>
	/// Ticks the machine about seven times a second until fsmIsRunning becomes false.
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
	/// Drains timeDeprecationRate each second, so 30 with a rate of 1.5 runs out after 20 ticks.
	/// The bar's clip width is set to the remaining fraction on each tick.
	/// </summary>
	private IEnumerator PatienceTimer()
	{
		patienceTimerIsRunning = true;
		while (patienceTimerIsRunning && currPatienceTime > 0f)
		{
			currPatienceTime -= timeDeprecationRate;
			PatienceProgress.ClipRect = new Rect(PatienceProgress._clipBottomLeft.x, PatienceProgress._clipBottomLeft.y, currPatienceTime / patienceTime, 1f);
			yield return new WaitForSeconds(1f);
		}
	}

	/// <summary>
	/// Counts eatingTime down once a second until it reaches zero or eatingTimerIsRunning is
	/// cleared.
	/// </summary>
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
	/// the object; Outro calls it only after the fade completes.
	/// </summary>
	private void DestroyThis()
	{
		EventsManager.OnModifyRep(earningMultiplier);
		EventsManager.RemoveCustomerFromSeat(seatNumber);
		DestroyBaloon();
		Destroy(gameObject);
	}
}
