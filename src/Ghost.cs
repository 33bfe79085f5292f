/*
 * Drives a ghost customer through a timed state machine: it fades in, waits with a draining
 * patience bar, reads a menu, eats up to three bowls one order at a time, then fades out. Start
 * seeds patience and the order count, registers the nested Intro, Waiting, Menu, Eating, Done and
 * Outro states with TFSM, and ticks them from a coroutine every 0.15 seconds. The states share
 * fields inherited from CustomerController, such as selected, hasOrdered, hasDoneEating,
 * eatingTime and readingMenuTime, and separate one-second coroutines count these down. Outro fades
 * the ghost and then calls DestroyThis, which reports the earning multiplier and frees the seat.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

using Edelweiss.Coroutine;

public class Ghost : CustomerController, ITFSMClient {

    /// <summary>
    /// Eating's exit sets this when the balloon is gone but bowls remain, and Waiting consumes it
    /// to show the next order. This is how the three bowls get ordered one after another instead of
    /// all at once.
    /// </summary>
    private bool recreateOrder = false;

    /// <summary>
    /// Holds the PatienceTimer coroutine started on the latest entry into Waiting, so that Menu can
    /// pause it.
    /// </summary>
    private SafeCoroutine patienceCoroutine;

    private string collidingBowlSize;

    #region FSM

    /// <summary>
    /// Backing fields for the ITFSMClient properties, through which TFSM tracks this ghost's
    /// current and previous state.
    /// </summary>
    private TFSMState currentState;
    public TFSMState CurrentState { get { return currentState; } set { currentState = value; } }
    private TFSMState previousState;
    public TFSMState PreviousState { get { return previousState; } set { previousState = value; } }

    #endregion

    public Ghost() {

    }

    /// <summary>
    /// Done assigns this as the animator's completion callback, so it runs when the "done" clip
    /// ends. It always flags the animation as finished for Done's tick. It flags eating as complete
    /// only once orderAmount is 0, so a ghost with bowls still to eat goes back to Waiting instead
    /// of leaving.
    /// </summary>
    private void DoneCompleteDelegate(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clipId)
    {
        hasFinishedEatingAnimation = true;
        if (orderAmount == 0)
        {
            // Finished Eating, can now leave
            hasDoneEating = true;
        }
    }

    public override void Start()
    {
        base.Start();
        customerSprite = gameObject.GetComponent<tk2dSprite>();

        // Patience is looked up per customer code. currPatienceTime is the live value, while
        // patienceTime keeps the full amount for the bar ratio and the mood thresholds.
        patienceTime = CustomerData.Instance.customerPatience[this.customerCode];
        currPatienceTime = patienceTime;

        // The ghost eats three bowls. Eating lowers this by one per bowl, once both the food and
        // drink indicators are hidden.
        orderAmount = 3;

        // Records that a ghost has appeared and saves progress straight away.
        GameData.Instance.GhostIsAppeared = true;
        GameData.Instance.SaveProgress();

        // With the patience power-up active, the ghost starts with 10 units more than
        // patienceTime.
        if (LevelController.Instance.powerupPatience > 0)
        {
            currPatienceTime += 10f;
        }

        eatingOverlay.SetActive(false);
        startFSM();
    }

    /// <summary>
    /// All states are registered for the Ghost type before SetState selects Intro. The tick
    /// coroutine starts last, so its first Execute already has a current state.
    /// </summary>
    private void startFSM()
    {
        TFSM.Instance.RegisterState<Ghost.Intro>(typeof(Ghost));
        TFSM.Instance.RegisterState<Ghost.Waiting>(typeof(Ghost));
        TFSM.Instance.RegisterState<Ghost.Eating>(typeof(Ghost));
        TFSM.Instance.RegisterState<Ghost.Menu>(typeof(Ghost));
        TFSM.Instance.RegisterState<Ghost.Done>(typeof(Ghost));
        TFSM.Instance.RegisterState<Ghost.Outro>(typeof(Ghost));
        TFSM.Instance.SetState(this, typeof(Ghost.Intro));
        this.StartSafeCoroutine(ExecuteFSM());
    }

    /// <summary>
    /// Loops until fsmIsRunning is cleared. Each pass lets TFSM evaluate the current state, so
    /// transitions are picked up up to 0.15 s late.
    /// </summary>
    IEnumerator ExecuteFSM()
    {
        fsmIsRunning = true;

        while (fsmIsRunning) {
            TFSM.Instance.Execute(this);
            yield return new WaitForSeconds(0.15f);
        }
    }

    /// <summary>
    /// Once per second, lowers patience by timeDeprecationRate and shrinks the bar's clip width to
    /// the remaining fraction; 15 of 30 gives a width of 0.5. The loop stops when the flag is
    /// cleared or patience reaches 0, and Waiting's tick then acts on the zero.
    /// </summary>
    IEnumerator PatienceTimer() {
        patienceTimerIsRunning = true;

        while (patienceTimerIsRunning && currPatienceTime > 0) {
            currPatienceTime -= timeDeprecationRate;

            this.PatienceProgress.ClipRect = new Rect(this.PatienceProgress._clipBottomLeft.x, this.PatienceProgress._clipBottomLeft.y, currPatienceTime / patienceTime, 1);
            yield return new WaitForSeconds(1);
        }
    }

    // Countdown timer while customer is eating
    IEnumerator EatingTimer()
    {
        // Started from Eating. Eating's tick moves to Done once eatingTime reaches 0, and Done and
        // Waiting set it back to 4 for the next bowl.
        eatingTimerIsRunning = true;

        while (eatingTimerIsRunning && eatingTime > 0)
        {
            eatingTime--;
            yield return new WaitForSeconds(1);
        }
    }

    /// <summary>
    /// Started from Menu, whose tick returns to Waiting when readingMenuTime reaches 0. Nothing
    /// here resets readingMenuTime.
    /// </summary>
    IEnumerator MenuTimer()
    {
        menuTimerIsRunning = true;

        while (menuTimerIsRunning && readingMenuTime > 0)
        {
            readingMenuTime--;
            yield return new WaitForSeconds(1);
        }
    }

    public class Intro : TFSMState
    {
        public override void PrepareToExecute(ITFSMClient obj)
        {
            Ghost customer = obj as Ghost;

            // Tweens alpha from its current value to 1 over half a second, applying it through
            // Fading on every update.
            DOTween.To(() => customer.alphaValue, alpha => customer.alphaValue = alpha, 1f, 0.5f)
                .OnUpdate(() => { customer.Fading(customer.alphaValue); });

            customer.isFadingIn = true;
        }

        /// <summary>
        /// Moves on at once, so the fade-in is still playing while the ghost is in Waiting.
        /// isFadingIn is cleared on exit.
        /// </summary>
        public override System.Type ExecuteStateLogic(ITFSMClient obj)
        {
            return typeof(Ghost.Waiting);
        }

        public override void ExecutionDone(ITFSMClient obj)
        {
            Ghost customer = obj as Ghost;

            customer.isFadingIn = false;
        }
    }

    public class Waiting : TFSMState
    {
        public override void PrepareToExecute(ITFSMClient obj)
        {
            Ghost customer = obj as Ghost;

            // Every entry into Waiting starts a fresh patience countdown, including returns from
            // Menu and Done.
            customer.patienceCoroutine = customer.StartSafeCoroutine(customer.PatienceTimer());
            if (customer.patienceCoroutine.IsPaused) {
                customer.patienceCoroutine.Resume();
            }
        }

        public override System.Type ExecuteStateLogic(ITFSMClient obj)
        {
            Ghost customer = obj as Ghost;

            // After a bowl, Eating hides the balloon and sets recreateOrder. Here a new order is
            // created only while bowls remain, with eatingTime reset to 4 for it.
            if (customer.orderBaloon == null || !customer.orderBaloon.gameObject.activeSelf)
            {
                if (customer.recreateOrder)
                {
                    customer.recreateOrder = false;
                    if (customer.orderAmount != 0)
                    {
                        customer.eatingTime = 4;
                        customer.CreateOrderIndicator();
                    }
                }
            }

            if (customer.orderBaloon != null)
            {
                // Fetched on every tick because the balloon can be recreated between orders. The
                // mood bands below set its sprite.
                customer.baloonSprite = customer.orderBaloon.GetComponent<tk2dSprite>();

            }
            // Patience bar reduction
            if (customer.currPatienceTime > customer.patienceTime / 3 * 2)
            {
                // Patience is split into thirds. With patienceTime 30, the ghost is normal above
                // 20, bored with multiplier 2 above 10, and angry with multiplier 1 at 10 or
                // below. The normal band leaves earningMultiplier as it was, and the balloon
                // sprite follows the same band.
                customer.GetComponent<tk2dSpriteAnimator>().Play("idle_normal");
                customer.SteamEffectState(false);
                if (customer.orderBaloon != null)
                {
                    customer.baloonSprite.spriteId = customer.baloonSprite.GetSpriteIdByName("baloon1");
                }
            }
            else if (customer.currPatienceTime > customer.patienceTime / 3 * 1)
            {
                customer.earningMultiplier = 2;

                customer.GetComponent<tk2dSpriteAnimator>().Play("idle_bored");
                customer.SteamEffectState(false);
                if (customer.orderBaloon != null)
                {
                    customer.baloonSprite.spriteId = customer.baloonSprite.GetSpriteIdByName("baloon2");
                }
            }
            else
            {
                customer.earningMultiplier = 1;
                customer.GetComponent<tk2dSpriteAnimator>().Play("idle_angry");
                customer.SteamEffectState(true);
                if (customer.orderBaloon != null)
                {
                    customer.baloonSprite.spriteId = customer.baloonSprite.GetSpriteIdByName("baloon3");
                }
            }

            // Leaves once every bowl is eaten and the last balloon has been hidden.
            if (customer.hasOrdered && customer.orderAmount == 0)
            {
                if (!customer.orderBaloon.gameObject.activeSelf || customer.orderBaloon == null)
                {
                    Debug.Log("Leave After Eating");
                    return typeof(Ghost.Outro);
                }
            }

            // Order customer's food
            if (customer.hasReceivedMenu && !customer.hasOrdered)
            {
                // Menu takes over once a menu has been handed over and no order has been placed
                // yet.
                return typeof(Ghost.Menu);
            }

            // Leave after eating
            if (customer.hasDoneEating)
            {
                // A finished ghost leaves only once any drink order is no longer showing and no
                // bowls remain.
                if (customer.orderDrink == null || !customer.orderDrink.activeSelf)
                {
                    if (customer.orderAmount == 0)
                    {
                        Debug.Log("Leave after drink");
                        return typeof(Ghost.Outro);
                    }
                }
            }

            // Place the hit bowl to the respective customer's seat

            if (customer.lastCollidingRamen != null)
            {
                // Selecting the ghost with a bowl collided before it has ordered counts as a wrong
                // action and costs half health.
                if (customer.selected && !customer.hasOrdered)
                {
                    customer.selected = false;
                    customer.WrongAction();
                    EventsManager.OnReduceHalfHealth();
                }
                else if (customer.selected && customer.hasOrdered && !customer.hasDoneEating)
                {
                    // Serve one ramen
                    if (customer.customerOrder == customer.bowlOrder && customer.orderBowlSize == customer.lastCollidingRamen.GetComponent<Bowl>().size)
                    {
                        customer.selected = false;

                        // Payment uses the recipe of the customer's assigned ramen bowl. The tween
                        // moves the ghost to its own x, so it only delays the tip bonus by half a
                        // second.
                        var recipeIndex = customer.ramen.GetComponent<Bowl>().recipeIndex;
                        float amountToPay = RecipeController.Instance.ramenRevenueArray[recipeIndex];
                        customer.Pay(amountToPay);
                        GameData.Instance.servedCustomerCounter++;
                        customer.gameObject.transform.DOMoveX(customer.gameObject.transform.position.x, 0.5f).OnComplete(() => customer.PayTipsBonus(amountToPay));

                        return typeof(Ghost.Eating);
                    }
                    else
                    {
                        // Wrong order, return ramen to counter
                        customer.selected = false;
                        // A mismatch in recipe or in bowl size gets the same penalty as serving
                        // before ordering.
                        customer.WrongAction();
                        EventsManager.OnReduceHalfHealth();
                    }
                }
                else if (customer.selected)
                {
                    // Once eating is done, a selection is simply cleared with no penalty.
                    customer.selected = false;
                }

            }

            // Drink handling runs every tick in Waiting, Eating and Done, whatever happened with
            // the bowl.
            customer.CheckDrink();

            // Customer's patience timeout, leave immediately
            if (customer.currPatienceTime <= 0)
            {
                // On timeout the multiplier is zeroed, so DestroyThis reports 0 for reputation.
                customer.earningMultiplier = 0;
                customer.patienceTimerIsRunning = false;
                return typeof(Ghost.Outro);
            }

            return null;
        }

        public override void ExecutionDone(ITFSMClient obj)
        {
        }
    }

    public class Eating : TFSMState
    {
        public override void PrepareToExecute(ITFSMClient obj)
        {
            Ghost customer = obj as Ghost;

            customer.SteamEffectState(false);

            // Counts one more bowl on this customer's seat for every bowl served.
            customer.theSeat.GetComponent<CustomerSeat>().bowlInSeat += 1;

            customer.patienceTimerIsRunning = false;
            customer.GetComponent<tk2dSpriteAnimator>().Play("eating");

            customer.eatingOverlay.SetActive(true);

            // Bowl scale and vertical offset come from per-chapter tables. The bowl is placed
            // under the customer and offset by -1 in z from it.
            float bowlScale = RecipeController.Instance.bowlScale[LevelData.Instance.chapter];
            float bowlOffsetY = RecipeController.Instance.bowlOffsetY[LevelData.Instance.chapter];

            customer.ramen.transform.localScale = new Vector3(bowlScale, bowlScale, 1f);
            customer.ramen.transform.position = new Vector3(customer.transform.position.x, customer.transform.position.y - bowlOffsetY, customer.transform.position.z - 1f);

            customer.ramen.GetComponent<Bowl>().customerSeatNumber = customer.seatNumber;
            customer.ramen.GetComponent<Bowl>().customerSecondSeat = customer.secondSeat;

            customer.ramen.GetComponent<Bowl>().ramenOwner = customer.gameObject;

            // Checked before the decrement below: with orderAmount 1 this bowl is the last one,
            // and the count then drops to 0.
            if (customer.orderAmount == 1)
            {
                customer.ramen.GetComponent<Bowl>().isLastBowl = true;
            }

            customer.orderFood.SetActive(false);

            if (!customer.orderFood.activeSelf && !customer.orderDrink.activeSelf)
            {
                // The count drops only when food and drink are both hidden, so a pending drink
                // holds the count back.
                customer.DestroyBaloon();
                //reduce ramen order
                customer.orderAmount -= 1;  
            }

            AudioController.Play("slurp_ramen");

            customer.StartSafeCoroutine(customer.EatingTimer());


        }

        public override System.Type ExecuteStateLogic(ITFSMClient obj)
        {
            Ghost customer = obj as Ghost;

            customer.CheckDrink();

            if (customer.eatingTime <= 0)
            {
                return typeof(Ghost.Done);
            }

            return null;
        }

        public override void ExecutionDone(ITFSMClient obj)
        {
            Ghost customer = obj as Ghost;

            // Flags a new order only when this round hid the balloon and bowls remain. Waiting
            // clears the flag when it acts on it.
            if (!customer.orderBaloon.gameObject.activeSelf && customer.orderAmount > 0)
            {
                if (!customer.recreateOrder)
                {
                    customer.recreateOrder = true;
                }
            }
            customer.eatingOverlay.SetActive(false);
            customer.hasFinishedEatingAnimation = false;
            customer.eatingTimerIsRunning = false;
        }
    }

    public class Menu : TFSMState
    {
        public override void PrepareToExecute(ITFSMClient obj)
        {
            Ghost customer = obj as Ghost;

            // Patience stays frozen while the menu is being read.
            customer.patienceTimerIsRunning = false;

            if (customer.patienceCoroutine.IsRunning) {
                customer.patienceCoroutine.Pause();
            }

            customer.GetComponent<tk2dSpriteAnimator>().Play("menu");

            AudioController.Play("menu_girl");


            customer.StartSafeCoroutine(customer.MenuTimer());
        }

        public override System.Type ExecuteStateLogic(ITFSMClient obj)
        {
            Ghost customer = obj as Ghost;

            // Tapping the ghost while it reads the menu is penalized like any other early serve.
            if (customer.selected && !customer.hasOrdered)
            {
                customer.selected = false;
                customer.WrongAction();
                EventsManager.OnReduceHalfHealth();
            }

            if (customer.readingMenuTime <= 0)
            {
                return typeof(Ghost.Waiting);
            }

            return null;

        }

        public override void ExecutionDone(ITFSMClient obj)
        {
            Ghost customer = obj as Ghost;
            // Order Ramen
            customer.CreateOrderIndicator();
            customer.patienceTimerIsRunning = true;
            customer.hasOrdered = true;
        }
    }

    public class Done : TFSMState
    {
        public override void PrepareToExecute(ITFSMClient obj)
        {
            Ghost customer = obj as Ghost;

            // Clears the eating data so the next bowl starts from a 4-second eating time.
            customer.hasFinishedEatingAnimation = false;
            customer.eatingOverlay.SetActive(false);
            customer.eatingTimerIsRunning = false;
            customer.eatingTime = 4;

            customer.GetComponent<tk2dSpriteAnimator>().Play("done");
            // Replaces the completion callback, so DoneCompleteDelegate fires when "done" ends.
            customer.GetComponent<tk2dSpriteAnimator>().AnimationCompleted = customer.DoneCompleteDelegate;

            // Dirty bowls step back in z by the remaining order count. Counts of 2, 1 and 0 give
            // z-102, z-101 and z-100, so each dirty bowl gets its own depth.
            customer.ramen.transform.position = new Vector3(customer.transform.position.x, customer.transform.position.y - 80, customer.transform.position.z - 100 - customer.orderAmount);
            customer.ramen.GetComponent<Bowl>().isFinished = true;
            customer.ramen.GetComponent<Bowl>().MakeDirtyBowl();
        }

        public override System.Type ExecuteStateLogic(ITFSMClient obj)
        {
            Ghost customer = obj as Ghost;
            customer.CheckDrink();

            // Nothing happens until the "done" clip has finished; then the ghost either leaves or
            // resumes waiting with patience running.
            if (customer.hasFinishedEatingAnimation)
            {
                // Finished Eating, can now leave, also checks if got drink before leaving
                if (customer.hasDoneEating)
                {
                    if (customer.orderDrink == null || !customer.orderDrink.activeSelf)
                    {
                        if (customer.orderAmount == 0)
                        {
                            return typeof(Ghost.Outro);
                        }
                    }
                }

                // Start patience timer again
                customer.patienceTimerIsRunning = true;

                return typeof(Ghost.Waiting);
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
            Ghost customer = obj as Ghost;

            // Disabling the collider stops further selections during the fade-out.
            customer.collider.enabled = false;

            // A ghost that timed out keeps its angry animation; only one with patience left
            // switches back to idle_normal.
            if (customer.currPatienceTime > 0)
            {
                customer.GetComponent<tk2dSpriteAnimator>().Play("idle_normal");
            }

            // Fades to 0 over half a second, then destroys the customer.
            DOTween.To(() => customer.alphaValue, alpha => customer.alphaValue = alpha, 0f, 0.5f).OnUpdate(() => { customer.Fading(customer.alphaValue); }).OnComplete(customer.DestroyThis);

            customer.isFadingOut = true;
        }

        public override System.Type ExecuteStateLogic(ITFSMClient obj)
        {
            // Outro never moves on; the tween's completion removes the object.
            return null;
        }

        public override void ExecutionDone(ITFSMClient obj)
        {
        }
    }

    private void DestroyThis()
    {
        // Reputation changes by the final multiplier: 0 after a timeout, otherwise the last value
        // set in Waiting.
        EventsManager.OnModifyRep(earningMultiplier);
        EventsManager.RemoveCustomerFromSeat(seatNumber);
        DestroyBaloon();
        Destroy(this.gameObject);
    }
}
