/*
 * Runs a customer who takes up two seats through a timed state machine. It fades in, reads a menu,
 * waits for bowls that match its order's recipe and size, and eats them one at a time. It fades
 * out once nothing is left to serve, or smashes when its patience runs out. Start sets the
 * patience and an order amount of two, registers the seven nested states with TFSM and starts a
 * coroutine that calls TFSM.Instance.Execute every 0.15 seconds. Each ExecuteStateLogic returns
 * the next state type, or null to stay. States talk through customer fields set by coroutine
 * timers and by animation-completion callbacks.
 */
using System;
using System.Collections;
using Edelweiss.Coroutine;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using com.ootii.Messages;

public class KimJongUn : CustomerController, ITFSMClient
{
    #region Variables
    /// <summary>
    /// Shown only by Smash; hidden at Start and again when Outro begins.
    /// </summary>
    public GameObject handOverlay;
    /// <summary>
    /// Set by Eating when the balloon is hidden and bowls are still owed; Waiting clears it and
    /// builds the next order.
    /// </summary>
    bool recreateOrder = false;
    /// <summary>
    /// Handle to the PatienceTimer started by Waiting, which Menu pauses.
    /// </summary>
    SafeCoroutine patienceCoroutine;
    string collidingBowlSize;
    #endregion

    #region States
    public class Intro : TFSMState
    {
        public Intro() { }
        public override void PrepareToExecute(ITFSMClient obj)
        {
            KimJongUn customer = obj as KimJongUn;

            // Tweens alphaValue to 1 over half a second and calls Fading on each update, so the
            // sprite follows the value.
            DOTween.To(()=> customer.alphaValue, (alpha) => customer.alphaValue = alpha, 1f, 0.5f).OnUpdate(()=>{customer.Fading(customer.alphaValue);});            
            customer.isFadingIn = true;
            // Passes both seat numbers, because this customer holds seatNumber and secondSeat
            // together.
            EventsManager.OnSumoEnter(customer.seatNumber, customer.secondSeat);
        }

        public override Type ExecuteStateLogic(ITFSMClient obj)
        {
            // Intro lasts a single FSM tick; Waiting takes over on the next Execute call.
            return typeof(Waiting);
        }

        public override void ExecutionDone(ITFSMClient obj)
        {
            KimJongUn customer = obj as KimJongUn;
            customer.isFadingIn = false;
        }
    }

    public class Waiting : TFSMState
    {
        public Waiting() { }

        public override void PrepareToExecute(ITFSMClient obj)
        {
            KimJongUn customer = obj as KimJongUn;
            // Waiting is entered from Intro, Menu and Done, and each entry starts a PatienceTimer;
            // currPatienceTime lives on the customer, so the countdown carries on from its stored
            // value.
            customer.patienceCoroutine = customer.StartSafeCoroutine(customer.PatienceTimer());
			if (customer.patienceCoroutine.IsPaused)
			{
				customer.patienceCoroutine.Resume();
			}
        }

        public override Type ExecuteStateLogic(ITFSMClient obj)
        {
            KimJongUn customer = obj as KimJongUn;

            // When the balloon is missing or hidden and Eating asked for a new order, an order is
            // rebuilt for the bowls still owed, and eatingTime is set to 4 for the next stint.
            if (!customer.orderBaloon || !customer.orderBaloon.gameObject.activeSelf) {
                if (customer.recreateOrder) {
                    customer.recreateOrder = false;
                    if (customer.orderAmount != 0) {
                        customer.eatingTime = 4;
                        customer.CreateOrderIndicator();
				        MessageDispatcher.SendMessage(customer, "GetKimJongUnOrder", customer, 0f);                        
                    }
                }
            }
            if (customer.orderBaloon) {
                customer.baloonSprite = customer.orderBaloon.GetComponent<tk2dSprite>();
            }
             

            // Patience is split into thirds. With patienceTime 30, a value above 20 plays normal
            // idle with balloon1 and leaves earningMultiplier unchanged. Above 10 gives bored with
            // multiplier 2 and balloon2. Anything lower gives angry, steam and multiplier 1.
            if (customer.currPatienceTime > (customer.patienceTime / 3f) * 2f) {
                customer.GetComponent<tk2dSpriteAnimator>().Play("idle_normal");
                customer.SteamEffectState(false);
                if (customer.orderBaloon) {                    
                    customer.baloonSprite.spriteId = customer.baloonSprite.GetSpriteIdByName("baloon1");
                }
            } else if (customer.currPatienceTime > (customer.patienceTime / 3f) * 1) {
                customer.earningMultiplier = 2;
                customer.GetComponent<tk2dSpriteAnimator>().Play("idle_bored");
                customer.SteamEffectState(false);
                if (customer.orderBaloon) {                    
                    customer.baloonSprite.spriteId = customer.baloonSprite.GetSpriteIdByName("baloon2");
                }
            } else {
                customer.earningMultiplier = 1;
                customer.GetComponent<tk2dSpriteAnimator>().Play("idle_angry");
                customer.SteamEffectState(true);
                if (customer.orderBaloon) {                    
                    customer.baloonSprite.spriteId = customer.baloonSprite.GetSpriteIdByName("baloon3");
                }
            }

            // The customer leaves once it has ordered, no bowls remain and the balloon is gone.
            if (!customer.orderBaloon || !customer.orderBaloon.gameObject.activeSelf) {
                if (customer.hasOrdered && customer.orderAmount == 0)
                    return typeof(Outro);
            }            

            // A customer who has the menu but has not ordered goes to Menu.
            if (customer.hasReceivedMenu && !customer.hasOrdered)
                return typeof(Menu);

            // After the last bowl, it leaves only when no drink order is still showing and
            // orderAmount is zero.
            if (customer.hasDoneEating) {
                if (!customer.orderDrink || !customer.orderDrink.activeSelf) {
                    if (customer.orderAmount == 0)
                        return typeof(Outro);
                }
            }

            // A selection made while a bowl is colliding is judged here. Before ordering it is a
            // wrong action costing half health; after eating it is simply cleared.
            if (customer.lastCollidingRamen) {
                if (customer.selected && !customer.hasOrdered) {
                    customer.selected = false;
                    customer.WrongAction();
                    EventsManager.OnReduceHalfHealth();
                } else if (customer.selected && customer.hasOrdered && !customer.hasDoneEating) {
                    // A match needs customerOrder equal to bowlOrder and orderBowlSize equal to
                    // the colliding bowl's size. The payment, however, reads recipeIndex from the
                    // ramen field.
                    if (customer.customerOrder == customer.bowlOrder && customer.orderBowlSize == customer.lastCollidingRamen.GetComponent<Bowl>().size) {
                        customer.selected = false;
                        int recipeIndex = customer.ramen.GetComponent<Bowl>().recipeIndex;
                        float amountToPay = RecipeController.Instance.ramenRevenueArray[recipeIndex];
                        // Pays three times the recipe revenue; for example, a revenue of 10 pays
                        // 30, and the tip bonus is also based on 30.
                        customer.Pay(3 * amountToPay);
                        GameData.Instance.servedCustomerCounter++;
                        // Moving to the current x is a half-second tween that leaves the position
                        // unchanged, so it only delays PayTipsBonus.
                        customer.transform.DOMoveX(customer.transform.position.x, 0.5f).OnComplete(() => customer.PayTipsBonus(3 * amountToPay));
                        return typeof(Eating);
                    } else {
                        customer.selected = false;
                        customer.WrongAction();
                        EventsManager.OnReduceHalfHealth();
                    }
                } else if (customer.selected) {
                    customer.selected = false;
                }
            }

            customer.CheckDrink();
            
            // When patience reaches zero, earnings are zeroed and the timer loop is stopped before
            // the customer smashes.
            if (customer.currPatienceTime <= 0) {
                customer.earningMultiplier = 0;
                customer.patienceTimerIsRunning = false;
                return typeof(Smash);
            }
            // Returning null keeps the customer in Waiting until the next tick.
            return null;
        }

        public override void ExecutionDone(ITFSMClient obj)
        {
        }
    }

    public class Eating : TFSMState
    {
        public Eating() { }

        public override void PrepareToExecute(ITFSMClient obj)
        {
            KimJongUn customer = obj as KimJongUn;
            customer.SteamEffectState(false);
            // Both seats count the bowl, because the customer sits across seatNumber and
            // extraSumoSeat.
            customer.theSeat.GetComponent<CustomerSeat>().bowlInSeat++;
            customer.extraSumoSeat.GetComponent<CustomerSeat>().bowlInSeat++;

            // Clearing this flag ends the PatienceTimer loop, so patience does not drain while
            // eating.
            customer.patienceTimerIsRunning = false;

            customer.GetComponent<tk2dSpriteAnimator>().Play("eating");
            customer.eatingOverlay.SetActive(true);

            // Bowl scale and vertical offset come from per-chapter arrays indexed by the current
            // chapter; z minus 1 draws the bowl in front of the customer.
            int chapter  = LevelData.Instance.chapter;
            float bowlScale = RecipeController.Instance.bowlScale[chapter];
            float bowlOffsetY = RecipeController.Instance.bowlOffsetY[chapter];
            customer.ramen.transform.localScale = new Vector3(bowlScale, bowlScale, 1);            
            customer.ramen.transform.position = new Vector3(
                customer.transform.position.x,
                customer.transform.position.y - bowlOffsetY,
                customer.transform.position.z-1
            );
            customer.ramen.GetComponent<Bowl>().customerSeatNumber = customer.seatNumber;
            customer.ramen.GetComponent<Bowl>().customerSecondSeat = customer.secondSeat;
            customer.ramen.GetComponent<Bowl>().ramenOwner = customer.gameObject;
            customer.ramen.GetComponent<Bowl>().ramenOwnerCode = customer.customerCode;
            // With one bowl left, the bowl being eaten is marked as the last.
            if (customer.orderAmount == 1) {
                customer.ramen.GetComponent<Bowl>().isLastBowl = true;
            }
            customer.orderFood.SetActive(false);
            // orderFood was just hidden, so the balloon is removed and orderAmount decremented
            // only when no drink is pending. For example, orderAmount goes from 2 to 1 after the
            // first bowl.
            if (!customer.orderFood.activeSelf && !customer.orderDrink.activeSelf) {
                customer.DestroyBaloon();
                customer.orderAmount--;
            }
            AudioController.Play("slurp_ramen");
            customer.StartSafeCoroutine(customer.EatingTimer());
        }

        public override Type ExecuteStateLogic(ITFSMClient obj)
        {
            KimJongUn customer = obj as KimJongUn;
            // After the first bowl, orderAmount is 1 and the balloon is hidden, so recreateOrder
            // is raised for Waiting to build the second order.
            if(!customer.orderBaloon.gameObject.activeSelf && customer.orderAmount > 0 && !customer.recreateOrder)
                customer.recreateOrder = true;
            customer.CheckDrink();
            // EatingTimer lowers eatingTime once a second; when it reaches zero the customer moves
            // to Done.
            if (customer.eatingTime <= 0) {
                return typeof(Done);
            }
            return null;
        }

        public override void ExecutionDone(ITFSMClient obj)
        {
            KimJongUn customer = obj as KimJongUn;
            customer.eatingOverlay.SetActive(false);
            customer.hasFinishedEatingAnimation = false;
            customer.eatingTimerIsRunning = false;
        }
    }

    public class Menu : TFSMState
    {
        public Menu() { }

        public override void PrepareToExecute(ITFSMClient obj)
        {
            KimJongUn customer = obj as KimJongUn;
            // Patience stops while the menu is read, and the coroutine is paused as well.
            customer.patienceTimerIsRunning = false;
			if (customer.patienceCoroutine.IsRunning)
			{
				customer.patienceCoroutine.Pause();
			}            
            customer.GetComponent<tk2dSpriteAnimator>().Play("menu");
            // A customerGender of "M" picks the boy sound; any other value plays the girl sound.
            if(customer.customerGender == "M")
                AudioController.Play("menu_boy");
            else
                AudioController.Play("menu_girl");            

            customer.StartSafeCoroutine(customer.MenuTimer());
        }

        public override Type ExecuteStateLogic(ITFSMClient obj)
        {
            KimJongUn customer = obj as KimJongUn;
            // Selecting the customer while it reads the menu counts as a wrong action.
            if (customer.selected && !customer.hasOrdered) {
                customer.selected = false;
                customer.WrongAction();            
                EventsManager.OnReduceHalfHealth();
            }
            // MenuTimer lowers readingMenuTime each second; at zero the customer returns to
            // Waiting.
            if (customer.readingMenuTime <= 0)
            {
                return typeof(Waiting);
            }
            return null;
        }

        public override void ExecutionDone(ITFSMClient obj)
        {
            KimJongUn customer = obj as KimJongUn;
            // The order is created on leaving the menu. Setting hasOrdered keeps Waiting from
            // sending the customer back to Menu.
            customer.CreateOrderIndicator();
			MessageDispatcher.SendMessage(customer, "GetKimJongUnOrder", customer, 0f);
            customer.patienceTimerIsRunning = true;
            customer.hasOrdered = true; 
        }
    }

    public class Done : TFSMState
    {
        public Done() { }
        public override void PrepareToExecute(ITFSMClient obj)
        {
            KimJongUn customer = obj as KimJongUn;
            customer.hasFinishedEatingAnimation = false;            
            customer.eatingOverlay.SetActive(false);            
            customer.eatingTimerIsRunning = false;
            // Resets eatingTime to 5; Waiting sets it to 4 again if it rebuilds an order.
            customer.eatingTime = 5;            
            customer.GetComponent<tk2dSpriteAnimator>().Play("done");
            // DoneCompleteDelegate runs when the done clip ends, and it raises
            // hasFinishedEatingAnimation.
            customer.GetComponent<tk2dSpriteAnimator>().AnimationCompleted = customer.DoneCompleteDelegate;            
            // Drops the bowl 80 units and pushes it back in depth, offset by orderAmount. With one
            // bowl still owed its z is the customer's minus 101; after the last bowl it is minus
            // 100.
            customer.ramen.transform.position = new Vector3(
                customer.transform.position.x,
                customer.transform.position.y - 80,
                customer.transform.position.z - 100 - customer.orderAmount
            );
           
            customer.ramen.GetComponent<Bowl>().isFinished = true;
            customer.ramen.GetComponent<Bowl>().MakeDirtyBowl(); 
        }
        public override Type ExecuteStateLogic(ITFSMClient obj)
        {
            KimJongUn customer = obj as KimJongUn;
            customer.CheckDrink();
            // Once the animation ends, the customer leaves if it has smashed or has eaten
            // everything with no drink pending. Otherwise patience is re-enabled and it returns to
            // Waiting.
            if (customer.hasFinishedEatingAnimation)
            {
                if (customer.sumoHasSmashed) {
                    return typeof(Outro);
                } else if(customer.hasDoneEating){
                    if (!customer.orderDrink || !customer.orderDrink.activeSelf)
                    {
                        if (customer.orderAmount == 0)
                        {                            
                            return typeof(Outro);
                        }
                    }
                }
                customer.patienceTimerIsRunning = true;
                return typeof(Waiting);
            }
            return null;
        }
        public override void ExecutionDone(ITFSMClient obj) { }
    }

    public class Outro : TFSMState
    {
        public Outro() { }
        public override void PrepareToExecute(ITFSMClient obj)
        {
            KimJongUn customer = obj as KimJongUn;           
            // The collider is disabled so the leaving customer can no longer be selected.
            customer.collider.enabled = false;
            customer.handOverlay.SetActive(false);
            customer.GetComponent<tk2dSpriteAnimator>().Play("idle_angry");
            // Positive patience means the customer leaves content: steam is turned off, reputation
            // is set to 100 and normal idle plays over the angry clip.
            if (customer.currPatienceTime > 0) {
                customer.SteamEffectState(false);
                LevelController.Instance.reputation = 100;                
                customer.GetComponent<tk2dSpriteAnimator>().Play("idle_normal");
            }

            // Fades to alpha 0 over half a second, then DestroyThis frees the seats and removes
            // the object.
            DOTween.To(()=> customer.alphaValue, (alpha) => customer.alphaValue = alpha, 0f, 0.5f).OnUpdate(()=>{customer.Fading(customer.alphaValue);}).OnComplete(customer.DestroyThis);

            customer.isFadingOut = true;
            // Pairs with OnSumoEnter in Intro, again for both seats.
            EventsManager.OnSumoExit(customer.seatNumber, customer.secondSeat);
        }

        public override Type ExecuteStateLogic(ITFSMClient obj)
        {
            // Outro never moves on; the tween's completion destroys the customer.
            return null;
        }

        public override void ExecutionDone(ITFSMClient obj)
        {
        }
    }

    public class Smash : TFSMState
    {
        public Smash() { }
        public override void PrepareToExecute(ITFSMClient obj)
        {
            KimJongUn customer = obj as KimJongUn;
            customer.collider.enabled = false;
            customer.GetComponent<tk2dSpriteAnimator>().Play("smash");
            customer.handOverlay.SetActive(true);
            customer.handOverlay.GetComponent<tk2dSpriteAnimator>().Play();
            // SmashCompleteDelegate raises sumoHasSmashed when the hand clip ends, and
            // ExecuteStateLogic then returns Outro.
            customer.handOverlay.GetComponent<tk2dSpriteAnimator>().AnimationCompleted = customer.SmashCompleteDelegate;
        }

        public override Type ExecuteStateLogic(ITFSMClient obj)
        {
            KimJongUn customer = obj as KimJongUn;
            if (customer.sumoHasSmashed) {
                return typeof(Outro);
            }

            return null;
        }

        public override void ExecutionDone(ITFSMClient obj)
        {
        }
    }
    #endregion


    #region Animation Complete Callback Methods
    /// <summary>
    /// Marks the end of the done animation; hasDoneEating is set only when no bowls remain.
    /// </summary>
    void DoneCompleteDelegate(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clipId)
    {
        hasFinishedEatingAnimation = true;
        if (orderAmount == 0) {
            hasDoneEating = true;
        }
    }

    /// <summary>
    /// Raises the flag that Smash and Done check before moving to Outro.
    /// </summary>
    void SmashCompleteDelegate(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clipId)
    {
        sumoHasSmashed = true;
        EventsManager.OnSumoSmash();        
    }
    #endregion

    public override void Start()
    {        
        base.Start();

        customerSprite = this.gameObject.GetComponent<tk2dSprite>();
        // Patience comes from CustomerData by customerCode. The powerup adds 10 to the current
        // value only, so with patienceTime 30 the bar ratio starts at 40/30.
        patienceTime = CustomerData.Instance.customerPatience[customerCode];
        currPatienceTime = patienceTime;
        // Every visit orders two bowls.
        orderAmount = 2;
        handOverlay.SetActive(false);
        
        if (LevelController.Instance.powerupPatience > 0) {
            currPatienceTime += 10f;
        }
        
        eatingOverlay.SetActive(false);
        startFSM();
    }

    void startFSM()
    {
        TFSM.Instance.RegisterState<Intro>(typeof(KimJongUn));
        TFSM.Instance.RegisterState<Waiting>(typeof(KimJongUn));
        TFSM.Instance.RegisterState<Eating>(typeof(KimJongUn));       
        TFSM.Instance.RegisterState<Menu>(typeof(KimJongUn));
        TFSM.Instance.RegisterState<Done>(typeof(KimJongUn));
        TFSM.Instance.RegisterState<Smash>(typeof(KimJongUn));
        TFSM.Instance.RegisterState<Outro>(typeof(KimJongUn));
        // Intro is set before the loop starts, so the first Execute runs it.
        TFSM.Instance.SetState(this, typeof(Intro));
        {
            this.StartSafeCoroutine(ExecuteFSM());
        }
    }
    /// <summary>
    /// Ticks the state machine every 0.15 seconds while fsmIsRunning stays true.
    /// </summary>
    IEnumerator ExecuteFSM() {
        fsmIsRunning = true;
        while(fsmIsRunning)
        {
            TFSM.Instance.Execute(this);            
            yield return new WaitForSeconds (0.15f);
        }
    }

    IEnumerator PatienceTimer() {
        patienceTimerIsRunning = true;
        // Each second, subtracts timeDeprecationRate and clips the patience bar to the remaining
        // fraction, for example 15/30 gives a width of 0.5. The loop stops when the flag is
        // cleared or patience runs out.
        while(patienceTimerIsRunning && currPatienceTime > 0) {
            currPatienceTime -= timeDeprecationRate;
            PatienceProgress.ClipRect = new Rect(PatienceProgress._clipBottomLeft.x, PatienceProgress._clipBottomLeft.y, (currPatienceTime / patienceTime), 1f);
            yield return new WaitForSeconds(1);
        }
    }

    IEnumerator EatingTimer() {
        eatingTimerIsRunning = true;
        // Counts eatingTime down by one each second until it reaches zero or eatingTimerIsRunning
        // is cleared.
        while(eatingTimerIsRunning && eatingTime > 0) {
            eatingTime--;            
            yield return new WaitForSeconds (1);
        }
    }

    IEnumerator MenuTimer() {
        menuTimerIsRunning = true;
        // Counts readingMenuTime down by one each second until it reaches zero or
        // menuTimerIsRunning is cleared.
        while(menuTimerIsRunning && readingMenuTime > 0) {
            readingMenuTime--;
            yield return new WaitForSeconds (1);
        }
    }

    /// <summary>
    /// Reports earningMultiplier to reputation. That is 0 after a smash, or otherwise whatever
    /// value Waiting last set. It then frees both seats, removes the balloon and destroys the
    /// object.
    /// </summary>
    void DestroyThis() {
        EventsManager.OnModifyRep(earningMultiplier);
        EventsManager.RemoveCustomerFromSeat(seatNumber);
        EventsManager.RemoveCustomerFromSeat(secondSeat);
        DestroyBaloon();
        Destroy(this.gameObject);
    }

    #region ITFSMClient implementation

    /// <summary>
    /// Backing fields for ITFSMClient, read and written by TFSM as it switches states.
    /// </summary>
    private TFSMState	currentState;

    public TFSMState CurrentState
    {
        get { return currentState; }
        set { currentState = value; }
    }

    private TFSMState	previousState;

    public TFSMState PreviousState
    {
        get { return previousState; }
        set { previousState = value; }
    }
    #endregion
}
