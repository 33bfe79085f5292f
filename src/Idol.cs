/*
 * Drives an idol customer through the same timed state machine as the other customers, but for a
 * single bowl: fade in, wait with draining patience, read the menu, eat once, then fade out. Start
 * seeds patience, registers the nested Intro, Waiting, Menu, Eating, Done and Outro states with
 * TFSM, and ticks them every 0.15 seconds. The states share fields inherited from
 * CustomerController, which one-second coroutines count down. Intro raises an idol-enter event and
 * Outro an idol-exit event. After the fade-out, DestroyThis reports the earning multiplier and
 * frees the seat.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Edelweiss.Coroutine;

public class Idol : CustomerController, ITFSMClient {

    /// <summary>
    /// Holds the PatienceTimer coroutine started on the latest entry into Waiting, so that Menu can
    /// pause it.
    /// </summary>
    private SafeCoroutine patienceCoroutine;

    private string collidingBowlSize;

    public GameObject bodyguard1;
    public GameObject bodyguard2;

    /// <summary>
    /// Set in Waiting when a correct bowl is accepted.
    /// </summary>
    public bool hasBeenServed;

    #region FSM

    /// <summary>
    /// Backing fields for the ITFSMClient properties, through which TFSM tracks this idol's current
    /// and previous state.
    /// </summary>
    private TFSMState currentState;
    public TFSMState CurrentState { get { return currentState;} set { currentState = value;} }
    private TFSMState previousState;
    public TFSMState PreviousState { get { return previousState; } set { previousState = value; } }

    #endregion

    public Idol()
    {

    }

    /// <summary>
    /// Done installs this as the "done" clip's completion callback. With only one bowl, eating is
    /// marked complete as soon as the clip ends.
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

        // Patience is looked up per customer code. currPatienceTime drains, while patienceTime
        // keeps the full amount for the bar and the mood bands.
        patienceTime = CustomerData.Instance.customerPatience[this.customerCode];
        currPatienceTime = patienceTime;

        // The patience power-up adds 10 units on top of patienceTime.
        if (LevelController.Instance.powerupPatience > 0)
        {
            currPatienceTime += 10f;
        }

        eatingOverlay.SetActive(false);
        startFSM();
    }

    /// <summary>
    /// States are registered for the Idol type before Intro is set, and ticking starts last so the
    /// first Execute has a state.
    /// </summary>
    private void startFSM()
    {
        TFSM.Instance.RegisterState<Idol.Intro>(typeof(Idol));
        TFSM.Instance.RegisterState<Idol.Waiting>(typeof(Idol));
        TFSM.Instance.RegisterState<Idol.Eating>(typeof(Idol));
        TFSM.Instance.RegisterState<Idol.Menu>(typeof(Idol));
        TFSM.Instance.RegisterState<Idol.Done>(typeof(Idol));
        TFSM.Instance.RegisterState<Idol.Outro>(typeof(Idol));
        TFSM.Instance.SetState(this, typeof(Idol.Intro));
        this.StartSafeCoroutine(ExecuteFSM());
    }

    /// <summary>
    /// Loops until fsmIsRunning is cleared, letting TFSM evaluate the current state every 0.15 s.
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
    /// Once per second, subtracts timeDeprecationRate and sets the bar's clip width to the
    /// remaining fraction; 10 of 40 gives 0.25. The loop stops on the cleared flag or at zero
    /// patience.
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

        // Eating's tick moves to Done when eatingTime reaches 0. Nothing in this class resets
        // eatingTime afterwards.
        eatingTimerIsRunning = true;

        while (eatingTimerIsRunning && eatingTime > 0)
        {
            eatingTime--;
            yield return new WaitForSeconds(1);
        }
    }

    IEnumerator MenuTimer()
    {

        // Menu returns to Waiting when readingMenuTime reaches 0.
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

            Idol customer = obj as Idol;

            // Fades alpha up to 1 over half a second through Fading. The enter event fires at the
            // same moment.
            DOTween.To(() => customer.alphaValue, alpha => customer.alphaValue = alpha, 1f, 0.5f)
                .OnUpdate(() => { customer.Fading(customer.alphaValue); });

            customer.isFadingIn = true;
            EventsManager.OnIdolEnter();
        }

        public override System.Type ExecuteStateLogic(ITFSMClient obj)
        {
            // Moves on at once, so Waiting begins while the fade-in is still playing.
            return typeof(Idol.Waiting);
        }

        public override void ExecutionDone(ITFSMClient obj)
        {
            Idol customer = obj as Idol;

            customer.isFadingIn = false;
        }
    }

    public class Waiting : TFSMState
    {
        public override void PrepareToExecute(ITFSMClient obj)
        {
            Idol customer = obj as Idol;

            // A fresh patience countdown starts on every entry, including returns from Menu and
            // Done.
            customer.patienceCoroutine = customer.StartSafeCoroutine(customer.PatienceTimer());
            if (customer.patienceCoroutine.IsPaused) {
                customer.patienceCoroutine.Resume();
            }
        }

        public override System.Type ExecuteStateLogic(ITFSMClient obj)
        {
            Idol customer = obj as Idol;

            if (customer.orderBaloon != null)
            {
                // Re-read on every tick so the mood sprite below applies to whatever balloon is
                // current.
                customer.baloonSprite = customer.orderBaloon.GetComponent<tk2dSprite>();

            }
            // Patience bar reduction
            if (customer.currPatienceTime > customer.patienceTime / 3 * 2)
            {
                // Patience is split into thirds. With patienceTime 30, the idol is normal above
                // 20, bored with multiplier 2 above 10, and angry with multiplier 1 otherwise. The
                // normal band leaves the multiplier unchanged.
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

            if ((customer.orderBaloon == null || !customer.orderBaloon.gameObject.activeSelf) && (customer.hasOrdered))
            {
                // Once the order has been placed, losing the balloon ends the visit. Eating
                // destroys it after the bowl when no drink is pending.
                return typeof(Idol.Outro);
            }

            // Order customer's food
            if (customer.hasReceivedMenu && !customer.hasOrdered)
            {
                // A handed-over menu with no order yet leads to Menu.
                return typeof(Idol.Menu);
            }

            // Leave after eating
            if (customer.hasDoneEating)
            {
                if (customer.orderDrink == null || !customer.orderDrink.activeSelf)
                {
                    // After eating, the idol leaves as soon as no drink order is showing.
                    return typeof(Idol.Outro);
                }
            }

            // Place the hit bowl to the respective customer's seat

            if (customer.lastCollidingRamen != null)
            {
                if (customer.selected && !customer.hasOrdered)
                {
                    // A selection with a collided bowl before ordering is a wrong action that
                    // costs half health.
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
                        customer.hasBeenServed = true;
                        // Revenue is looked up from the recipe of the customer's assigned ramen.
                        // The tween to the idol's own x only delays the tip bonus by half a
                        // second.
                        var recipeIndex = customer.ramen.GetComponent<Bowl>().recipeIndex;
                        float amountToPay = RecipeController.Instance.ramenRevenueArray[recipeIndex];
                        customer.Pay(amountToPay);
                        GameData.Instance.servedCustomerCounter++;
                        customer.gameObject.transform.DOMoveX(customer.gameObject.transform.position.x, 0.5f).OnComplete(() => customer.PayTipsBonus(amountToPay));

                        return typeof(Idol.Eating);
                    }
                    else
                    {
                        // Wrong order, return ramen to counter
                        customer.selected = false;
                        // A wrong recipe or bowl size gets the same half-health penalty.
                        customer.WrongAction();
                        EventsManager.OnReduceHalfHealth();
                    }
                }
                else if (customer.selected)
                {
                    // After eating, a stray selection is cleared with no penalty.
                    customer.selected = false;
                }



            }

            // Drink handling runs every tick here, in Eating and in Done.
            customer.CheckDrink();

            // Customer's patience timeout, leave immediately
            if (customer.currPatienceTime <= 0)
            {
                // A timeout zeroes the multiplier that DestroyThis reports as reputation.
                customer.earningMultiplier = 0;
                customer.patienceTimerIsRunning = false;
                return typeof(Idol.Outro);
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
            Idol customer = obj as Idol;

            customer.SteamEffectState(false);

            // Marks one more bowl on this customer's seat and freezes patience while eating.
            customer.theSeat.GetComponent<CustomerSeat>().bowlInSeat += 1;
            customer.patienceTimerIsRunning = false;
            customer.GetComponent<tk2dSpriteAnimator>().Play("eating");

            customer.eatingOverlay.SetActive(true);

            // Scale and vertical offset come from per-chapter tables. The bowl sits under the idol
            // and is offset by -1 in z from it.
            float bowlScale = RecipeController.Instance.bowlScale[LevelData.Instance.chapter];
            float bowlOffsetY = RecipeController.Instance.bowlOffsetY[LevelData.Instance.chapter];
            customer.ramen.transform.localScale = new Vector3(bowlScale, bowlScale, 1f);
            customer.ramen.transform.position = new Vector3(customer.transform.position.x, customer.transform.position.y - bowlOffsetY, customer.transform.position.z - 1f);

            customer.ramen.GetComponent<Bowl>().customerSeatNumber = customer.seatNumber;
            customer.ramen.GetComponent<Bowl>().ramenOwner = customer.gameObject;

            customer.orderFood.SetActive(false);

            // The balloon is removed only when no drink is still pending. A missing drink
            // indicator counts as not pending.
            if (!customer.orderFood.activeSelf && (customer.orderDrink == null || !customer.orderDrink.activeSelf))
            {
                customer.DestroyBaloon();
            }

            AudioController.Play("slurp_ramen");

            customer.StartSafeCoroutine(customer.EatingTimer());
        }

        public override System.Type ExecuteStateLogic(ITFSMClient obj)
        {
            Idol customer = obj as Idol;

            // The drink can still be resolved while the idol eats.
            customer.CheckDrink();

            if (customer.eatingTime <= 0)
            {
                return typeof(Idol.Done);
            }

            return null;
        }

        public override void ExecutionDone(ITFSMClient obj)
        {
            Idol customer = obj as Idol;

            // Clears the eating overlay and flags so Done starts clean.
            customer.eatingOverlay.SetActive(false);
            customer.hasFinishedEatingAnimation = false;
            customer.eatingTimerIsRunning = false;
        }
    }

    public class Menu : TFSMState
    {
        public override void PrepareToExecute(ITFSMClient obj)
        {
            Idol customer = obj as Idol;

            // Patience freezes for the menu, and the running countdown is paused as well.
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
            Idol customer = obj as Idol;

            // Serving while the idol reads the menu is penalized.
            if (customer.selected && !customer.hasOrdered)
            {
                customer.selected = false;
                customer.WrongAction();
                EventsManager.OnReduceHalfHealth();
            }

            if (customer.readingMenuTime <= 0)
            {
                return typeof(Idol.Waiting);
            }

            return null;

        }

        public override void ExecutionDone(ITFSMClient obj)
        {
            Idol customer = obj as Idol;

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
            Idol customer = obj as Idol;

            customer.GetComponent<tk2dSpriteAnimator>().Play("done");
            // DoneCompleteDelegate fires when the "done" clip ends and sets both flags checked
            // below.
            customer.GetComponent<tk2dSpriteAnimator>().AnimationCompleted = customer.DoneCompleteDelegate;

            // The dirty bowl is pushed down 80 units and back 100 in z from the idol.
            customer.ramen.transform.position = new Vector3(customer.transform.position.x, customer.transform.position.y - 80, customer.transform.position.z - 100);
            customer.ramen.GetComponent<Bowl>().isFinished = true;
            customer.ramen.GetComponent<Bowl>().MakeDirtyBowl();
        }

        public override System.Type ExecuteStateLogic(ITFSMClient obj)
        {
            Idol customer = obj as Idol;

            customer.CheckDrink();

            // Once the clip ends, the idol leaves unless a drink is still showing. In that case
            // patience resumes, and Waiting lets it leave when the drink clears.
            if (customer.hasFinishedEatingAnimation)
            {
                // Finished Eating, can now leave, also checks if got drink before leaving
                if (customer.hasDoneEating)
                {
                    if (customer.orderDrink == null || !customer.orderDrink.activeSelf)
                    {
                        return typeof(Idol.Outro);
                    }
                }

                customer.patienceTimerIsRunning = true;
                return typeof(Idol.Waiting);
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
            Idol customer = obj as Idol;

            // The collider is disabled so the idol can't be selected during the fade-out.
            customer.collider.enabled = false;

            // A timed-out idol keeps its angry look; otherwise it switches back to idle_normal.
            if (customer.currPatienceTime > 0)
            {
                customer.GetComponent<tk2dSpriteAnimator>().Play("idle_normal");
            }

            // Fades out over half a second, then destroys the idol. The exit event fires right
            // away, not when the fade ends.
            DOTween.To(() => customer.alphaValue, alpha => customer.alphaValue = alpha, 0f, 0.5f).OnUpdate(() => { customer.Fading(customer.alphaValue); }).OnComplete(customer.DestroyThis);

            customer.isFadingOut = true;

            EventsManager.OnIdolExit();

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
        // Reports the final earning multiplier to reputation, then frees the seat and the balloon
        // before destroying the object.
        EventsManager.OnModifyRep(earningMultiplier);
        EventsManager.RemoveCustomerFromSeat(seatNumber);
        DestroyBaloon();
        Destroy(this.gameObject);
    }
}
