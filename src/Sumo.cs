/*
 * A customer that takes two seats (seatNumber and secondSeat) and is driven by a state machine
 * ticked every 0.15 seconds. It moves from Intro to Waiting, and from Waiting through Menu or
 * through Eating then Done, until it reaches Outro; customer code 11 detours through Smash when
 * its patience runs out. The states talk only through flags and counters on the customer
 * (hasOrdered, selected, orderAmount, the timer values and their running flags), which one-second
 * coroutines count down. Outro fades the customer out, and DestroyThis then reports the earning
 * multiplier and frees both seats.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using Edelweiss.Coroutine;

public class Sumo : CustomerController, ITFSMClient {

	public GameObject handOverlay;
	/// <summary>
	/// Set by Eating when the order balloon has gone but bowls remain; Waiting consumes it to
	/// create the next order indicator.
	/// </summary>
	private bool recreateOrder;
	/// <summary>
	/// Handle kept so Menu can pause the patience countdown; Waiting starts a fresh coroutine on
	/// every entry.
	/// </summary>
	private SafeCoroutine patienceCoroutine;
	private string collidingBowlSize;

	private TFSMState currentState;
	public TFSMState CurrentState {
		get{ return currentState; }
		set { currentState = value; }
	}

	private TFSMState previousState;
	public TFSMState PreviousState {
		get{ return previousState; }
		set { previousState = value; }
	}

	/// <summary>
	/// Installed on the customer's animator by Done; Done polls hasFinishedEatingAnimation, and
	/// hasDoneEating is set only once no bowls remain in orderAmount.
	/// </summary>
	void DoneCompleteDelegate (tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clipId) {
		hasFinishedEatingAnimation = true;
		if (orderAmount == 0) {
			hasDoneEating = true;
		}
	}

	/// <summary>
	/// Installed on the hand overlay's animator by Smash, which polls sumoHasSmashed to move on to
	/// Outro.
	/// </summary>
	void SmashCompleteDelegate (tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clipId) {
		sumoHasSmashed = true;
		EventsManager.OnSumoSmash ();
	}

	public override void Start() {
		base.Start();
		customerSprite = gameObject.GetComponent<tk2dSprite>();
		patienceTime = CustomerData.Instance.customerPatience[customerCode];
		currPatienceTime = patienceTime;

		// Code 11 orders two bowls and hides its hand overlay until Smash shows it; every other
		// code orders three.
		if (customerCode == 11) {
			orderAmount = 2;
			handOverlay.SetActive (false);
		} else {
			orderAmount = 3;
		}

		if (LevelController.Instance.powerupPatience > 0) {
			// Only the current value grows, not patienceTime, so the bar fraction can start above
			// 1 (patienceTime 30 gives 40/30) and the mood thresholds in Waiting are reached
			// later.
			currPatienceTime += 10f;
		}

		eatingOverlay.SetActive (false);
		startFSM();
	}

	void startFSM () {
		TFSM.Instance.RegisterState<Intro> (typeof (Sumo));
		TFSM.Instance.RegisterState<Waiting> (typeof (Sumo));
		TFSM.Instance.RegisterState<Eating> (typeof (Sumo));
		TFSM.Instance.RegisterState<Menu> (typeof (Sumo));
		TFSM.Instance.RegisterState<Done> (typeof (Sumo));
		TFSM.Instance.RegisterState<Smash> (typeof (Sumo));
		TFSM.Instance.RegisterState<Outro> (typeof (Sumo));
		// The initial state must be set before the loop below runs its first Execute.
		TFSM.Instance.SetState (this, typeof (Intro));
		this.StartSafeCoroutine (ExecuteFSM ());
	}

	IEnumerator ExecuteFSM () {
		fsmIsRunning = true;
		while (fsmIsRunning) {
			TFSM.Instance.Execute (this);
			yield return new WaitForSeconds (0.15f);
		}
	}

	/// <summary>
	/// Each second it subtracts timeDeprecationRate and clips the bar to the fraction left:
	/// patienceTime 30, rate 1, after 10 ticks gives 20/30 ≈ 0.67 width. It ends when the flag is
	/// cleared or the time reaches 0.
	/// </summary>
	IEnumerator PatienceTimer () {
		patienceTimerIsRunning = true;
		while (patienceTimerIsRunning && currPatienceTime > 0) {
			currPatienceTime -= timeDeprecationRate;
			PatienceProgress.ClipRect = new Rect (PatienceProgress._clipBottomLeft.x, PatienceProgress._clipBottomLeft.y, currPatienceTime / patienceTime, 1f);
			yield return new WaitForSeconds (1f);
		}
	}

	/// <summary>
	/// Counts eatingTime down by one per second; Eating moves to Done when it hits 0.
	/// </summary>
	IEnumerator EatingTimer () {
		eatingTimerIsRunning = true;
		while (eatingTimerIsRunning && eatingTime > 0) {
			eatingTime--;
			yield return new WaitForSeconds (1f);
		}
	}

	/// <summary>
	/// Counts readingMenuTime down by one per second; Menu returns to Waiting when it hits 0.
	/// </summary>
	IEnumerator MenuTimer () {
		menuTimerIsRunning = true;
		while (menuTimerIsRunning && readingMenuTime > 0) {
			readingMenuTime--;
			yield return new WaitForSeconds (1f);
		}
	}

	/// <summary>
	/// Runs when the Outro fade completes; the current multiplier (0 if patience ran out) is
	/// reported as the reputation change.
	/// </summary>
	void DestroyThis () {
		EventsManager.OnModifyRep (earningMultiplier);
		EventsManager.RemoveCustomerFromSeat (seatNumber);
		EventsManager.RemoveCustomerFromSeat (secondSeat);
		DestroyBaloon ();
		Destroy (gameObject);
	}


	/////////////
	// FSM     //
	/////////////


	public class Intro : TFSMState {
		public override void PrepareToExecute (ITFSMClient obj) {
			Sumo customer = obj as Sumo;
			// Tweens alpha toward 1 over 0.5 seconds, with Fading applying each step; the state
			// itself lasts one tick, so the fade continues into Waiting.
			DOTween.To (() => customer.alphaValue, (float alpha) => customer.alphaValue = alpha, 1, 0.5f).OnUpdate (() => {
				customer.Fading (customer.alphaValue);});
			customer.isFadingIn = true;
			EventsManager.OnSumoEnter (customer.seatNumber, customer.secondSeat);
		}
		public override System.Type ExecuteStateLogic (ITFSMClient obj) {
			return typeof (Waiting);
		}
		public override void ExecutionDone (ITFSMClient obj) {
			Sumo sumo = obj as Sumo;
			sumo.isFadingIn = false;
		}
	}

	public class Waiting : TFSMState {

		public override void PrepareToExecute (ITFSMClient obj) {
			Sumo sumo = obj as Sumo;
			// The IsPaused check applies to the coroutine just started here, not to the one Menu
			// paused.
			sumo.patienceCoroutine = sumo.StartSafeCoroutine (sumo.PatienceTimer ());
			if (sumo.patienceCoroutine.IsPaused) {
				sumo.patienceCoroutine.Resume ();
			}
		}
		public override System.Type ExecuteStateLogic (ITFSMClient obj) {

			Sumo customer = obj as Sumo;
			// A new order appears only when no balloon is showing and Eating asked for one;
			// eatingTime is reset to 4 for the next bowl.
			if (customer.orderBaloon == null || !customer.orderBaloon.gameObject.activeSelf) {
				if (customer.recreateOrder) {
					customer.recreateOrder = false;
					if (customer.orderAmount != 0) {
						customer.eatingTime = 4;
						customer.CreateOrderIndicator ();
					}
				}
			}

			if (customer.orderBaloon) {
				customer.baloonSprite = customer.orderBaloon.GetComponent<tk2dSprite> ();
			}
			// Patience is split into thirds. With patienceTime 30: above 20 the customer is normal
			// and the multiplier is left unchanged, above 10 it is bored with multiplier 2,
			// otherwise it is angry with multiplier 1 and steams.
			if (customer.currPatienceTime > customer.patienceTime / 3 * 2) {
				customer.GetComponent<tk2dSpriteAnimator> ().Play ("idle_normal");
				customer.SteamEffectState (false);
				if (customer.orderBaloon) {
					customer.baloonSprite.spriteId = customer.baloonSprite.GetSpriteIdByName ("baloon1");
				}
			} else if (customer.currPatienceTime > customer.patienceTime / 3 * 1) {
				customer.earningMultiplier = 2;
				customer.SteamEffectState (false);
				customer.GetComponent<tk2dSpriteAnimator> ().Play ("idle_bored");
				if (customer.orderBaloon) {
					customer.baloonSprite.spriteId = customer.baloonSprite.GetSpriteIdByName ("baloon2");
				}
			} else {
				customer.earningMultiplier = 1;
				customer.GetComponent<tk2dSpriteAnimator> ().Play ("idle_angry");
				customer.SteamEffectState (true);
				if (customer.orderBaloon) {
					customer.baloonSprite.spriteId = customer.baloonSprite.GetSpriteIdByName ("baloon3");
				}
			}

			// Leaves once the customer has ordered, no bowls remain and no balloon is showing.
			if (customer.orderBaloon == null || !customer.orderBaloon.gameObject.activeSelf) {
				if (customer.hasOrdered && customer.orderAmount == 0) {
					return typeof (Outro);
				}
			}


			if (customer.hasReceivedMenu && !customer.hasOrdered) {
				return typeof (Menu);
			}

			if (customer.hasDoneEating) {
				if (customer.orderDrink == null || !customer.orderDrink.activeSelf) {
					if (customer.orderAmount == 0) {
						return typeof (Outro);
					}
				}
			}

			// A selected customer with a colliding bowl is being served. Before ordering, this is
			// a wrong action costing half health; after ordering, both the recipe and the bowl
			// size must match.
			if (customer.lastCollidingRamen) {
				if (customer.selected && !customer.hasOrdered) {
					customer.selected = false;
					customer.WrongAction ();
					EventsManager.OnReduceHalfHealth ();
				} else if (customer.selected && customer.hasOrdered && !customer.hasDoneEating) {
					if (customer.customerOrder == customer.bowlOrder && customer.orderBowlSize == customer.lastCollidingRamen.GetComponent<Bowl>().size) {

						customer.selected = false;
						int recipeIndex = customer.ramen.GetComponent<Bowl> ().recipeIndex;
						float amountToPay = RecipeController.Instance.ramenRevenueArray [recipeIndex];
						customer.Pay (amountToPay);
						GameData.Instance.servedCustomerCounter++;
						// Moving to its own x serves only as a 0.5 second delay before the tip
						// bonus is paid.
						customer.transform.DOMoveX (customer.transform.position.x, 0.5f).OnComplete (() => {customer.PayTipsBonus (amountToPay);});
						return typeof (Eating);
					} else {
						customer.selected = false;
						customer.WrongAction ();
						EventsManager.OnReduceHalfHealth ();
					}
				} else if (customer.selected) {
					customer.selected = false;
				}
			}

			customer.CheckDrink ();

			// When patience runs out, the multiplier drops to 0 and the countdown stops; code 11
			// smashes, any other code leaves.
			if (customer.currPatienceTime <= 0) {
				customer.earningMultiplier = 0;
				customer.patienceTimerIsRunning = false;
				if (customer.customerCode == 11) {
					return typeof (Smash);
				} else {
					return typeof (Outro);
				}
			}

			return null;
		}
		public override void ExecutionDone (ITFSMClient obj) {
		}
	}

	public class Eating : TFSMState {

		public override void PrepareToExecute (ITFSMClient obj) {
			Sumo customer = obj as Sumo;
			customer.SteamEffectState (false);
			// The bowl is counted on both seats the customer occupies.
			customer.theSeat.GetComponent<CustomerSeat> ().bowlInSeat++;
			customer.extraSumoSeat.GetComponent<CustomerSeat> ().bowlInSeat++;
			customer.patienceTimerIsRunning = false;
			customer.GetComponent<tk2dSpriteAnimator> ().Play ("eating");
			customer.eatingOverlay.SetActive (true);
			// Scale Ramen
			float newScale = RecipeController.Instance.bowlScale [LevelData.Instance.chapter];
			float offsetY = RecipeController.Instance.bowlOffsetY [LevelData.Instance.chapter];

			customer.ramen.transform.localScale = new Vector3 (newScale, newScale, 1f);
			customer.ramen.transform.position = new Vector3 (customer.transform.position.x, customer.transform.position.y - (offsetY), customer.transform.position.z - 1);

			customer.ramen.GetComponent<Bowl> ().customerSeatNumber = customer.seatNumber;
			customer.ramen.GetComponent<Bowl> ().customerSecondSeat = customer.secondSeat;
			customer.ramen.GetComponent<Bowl> ().ramenOwner = customer.gameObject;
			customer.ramen.GetComponent<Bowl> ().ramenOwnerCode = customer.customerCode;
			// An orderAmount of 1 means this bowl is the final one, since the count is decremented
			// only afterwards.
			if (customer.orderAmount == 1) {
				customer.ramen.GetComponent<Bowl> ().isLastBowl = true;
			}
			customer.orderFood.SetActive (false);
			// orderAmount drops only when both the food and drink indicators are hidden; if a
			// drink is still pending, the balloon stays and the count is unchanged.
			if (!customer.orderFood.activeSelf && !customer.orderDrink.activeSelf) {
				customer.DestroyBaloon ();
				customer.orderAmount--;
			}
			AudioController.Play("slurp_ramen");
			customer.StartSafeCoroutine (customer.EatingTimer ());
		}
		public override System.Type ExecuteStateLogic (ITFSMClient obj) {
			Sumo customer=obj as Sumo;
			// If the balloon has cleared and bowls remain, this asks Waiting to create the next
			// order.
			if (!customer.orderBaloon.gameObject.activeSelf) {
				if (customer.orderAmount > 0) {
					if (!customer.recreateOrder) {
						customer.recreateOrder = true;
					}
				}
			}
			customer.CheckDrink ();
			if (customer.eatingTime <= 0) {
				return typeof (Done);
			}
			return null;
		}
		public override void ExecutionDone (ITFSMClient obj) {
			Sumo customer = obj as Sumo;
			customer.eatingOverlay.SetActive (false);
			customer.hasFinishedEatingAnimation = false;
			customer.eatingTimerIsRunning = false;

		}
	}

	public class Menu : TFSMState {
		public override void PrepareToExecute (ITFSMClient obj) {
			Sumo customer = obj as Sumo;
			// Patience is frozen while reading the menu; the coroutine is paused as well as its
			// loop flag cleared.
			customer.patienceTimerIsRunning = false;
			if (customer.patienceCoroutine.IsRunning) {
				customer.patienceCoroutine.Pause ();
			}
			customer.GetComponent<tk2dSpriteAnimator> ().Play ("menu");
			if (customer.customerGender == "M") {
				AudioController.Play ("menu_boy");
			} else {
				AudioController.Play ("menu_girl");
			}
			customer.StartSafeCoroutine (customer.MenuTimer ());
		}
		public override System.Type ExecuteStateLogic (ITFSMClient obj) {
			Sumo customer = obj as Sumo;
			// Serving a bowl before the order is placed costs half health.
			if (customer.selected && !customer.hasOrdered) {
				customer.selected = false;
				customer.WrongAction ();
				EventsManager.OnReduceHalfHealth ();
			}
			if (customer.readingMenuTime <= 0) {
				return typeof (Waiting);
			}
			return null;
		}
		public override void ExecutionDone (ITFSMClient obj) {
			Sumo customer = obj as Sumo;
			// The order appears only when reading finishes, and hasOrdered stops Waiting from
			// sending the customer back to Menu.
			customer.CreateOrderIndicator ();
			customer.patienceTimerIsRunning = true;
			customer.hasOrdered = true;
		}
	}

	public class Done : TFSMState {
		public override void PrepareToExecute (ITFSMClient obj) {
			Sumo customer = obj as Sumo;
			customer.hasFinishedEatingAnimation = false;
			customer.eatingOverlay.SetActive (false);
			customer.eatingTimerIsRunning = false;
			// Preloads the eating time for the next bowl; Waiting sets it to 4 when it recreates
			// the order.
			customer.eatingTime = 5;
			customer.GetComponent<tk2dSpriteAnimator> ().Play ("done");
			// Done waits for this callback before deciding on the next state.
			customer.GetComponent<tk2dSpriteAnimator> ().AnimationCompleted = customer.DoneCompleteDelegate;
			// The z offset depends on orderAmount, so each finished bowl gets its own depth: 2
			// remaining gives z − 102, 1 gives z − 101.
			customer.ramen.transform.position = new Vector3 (customer.transform.position.x, customer.transform.position.y - 80f, customer.transform.position.z - 100 - customer.orderAmount);
			customer.ramen.GetComponent<Bowl> ().isFinished = true;
			customer.ramen.GetComponent<Bowl> ().MakeDirtyBowl ();
		}
		public override System.Type ExecuteStateLogic (ITFSMClient obj) {
			Sumo customer = obj as Sumo;
			customer.CheckDrink ();
			if (customer.hasFinishedEatingAnimation) {
				if (customer.sumoHasSmashed) {
					return typeof (Outro);
				}
				if (customer.hasDoneEating) {
					if (customer.orderDrink == null || !customer.orderDrink.activeSelf) {
						if (customer.orderAmount == 0) {
							return typeof (Outro);
						}
					}
				}
				// More bowls are due, so the patience flag is restored before returning to
				// Waiting.
				customer.patienceTimerIsRunning = true;
				return typeof (Waiting);
			}
			return null;
		}
		public override void ExecutionDone (ITFSMClient obj) {
		}
	}

	public class Outro : TFSMState {
		public override void PrepareToExecute (ITFSMClient obj) {
			Sumo customer = obj as Sumo;
			// Disabling the collider stops any further serving during the fade.
			customer.collider.enabled = false;
			if (customer.customerCode == 11) {
				customer.handOverlay.SetActive (false);
			}
			// Angry is the default exit pose, replaced by normal when the customer leaves with
			// patience left.
			customer.GetComponent<tk2dSpriteAnimator> ().Play ("idle_angry");
			if (customer.currPatienceTime > 0) {
				customer.GetComponent<tk2dSpriteAnimator> ().Play ("idle_normal");
			}
			DOTween.To (() => customer.alphaValue, (float alpha) => customer.alphaValue = alpha, 0, 0.5f).OnUpdate (() => {
				customer.Fading (customer.alphaValue);
			}).OnComplete(customer.DestroyThis);
			customer.isFadingOut = true;
			EventsManager.OnSumoExit(customer.seatNumber, customer.secondSeat);
		}
		public override System.Type ExecuteStateLogic (ITFSMClient obj) {
			return null;
		}
		public override void ExecutionDone (ITFSMClient obj) {
		}
	}

	public class Smash : TFSMState {
		public override void PrepareToExecute (ITFSMClient obj) {
			Sumo customer = obj as Sumo;
			customer.collider.enabled = false;
			customer.GetComponent<tk2dSpriteAnimator> ().Play ("smash");
			// The hand overlay plays the smash, and its completion callback releases the state to
			// Outro.
			customer.handOverlay.SetActive (true);
			customer.handOverlay.GetComponent<tk2dSpriteAnimator> ().Play ();
			customer.handOverlay.GetComponent<tk2dSpriteAnimator> ().AnimationCompleted = customer.SmashCompleteDelegate;
		}
		public override System.Type ExecuteStateLogic (ITFSMClient obj) {
			Sumo customer = obj as Sumo;
			if (customer.sumoHasSmashed) {
				return typeof (Outro);
			}
			return null;
		}
		public override void ExecutionDone (ITFSMClient obj) {
		}
	}
}
