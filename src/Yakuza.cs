/*
 * Drives one seated customer through a state machine. Intro fades it in, and Waiting counts
 * patience down and judges bowls it is served. Menu has it read the menu before ordering, Eating
 * runs an eating timer, Done plays the finish animation, and Outro fades it out and destroys it.
 * The nested states are registered with TFSM in startFSM, and ExecuteFSM calls TFSM.Execute every
 * 0.15 seconds. There, each ExecuteStateLogic returns the next state's type, or null when no
 * transition is chosen. The states share flags and timers from the CustomerController base class,
 * which the coroutines PatienceTimer, EatingTimer and MenuTimer count down once per second.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Edelweiss.Coroutine;

public class Yakuza : CustomerController, ITFSMClient {
    /// <summary>
    /// Handle to the running patience timer, so Menu can pause it.
    /// </summary>
    SafeCoroutine patienceCoroutine;
    string collidingBowlSize;

    public class Intro : TFSMState {
        public override void PrepareToExecute(ITFSMClient obj) {
            Yakuza customer = obj as Yakuza;

            // Tweens alpha to 1 over 0.5 seconds and applies it on every update. ExecuteStateLogic
            // moves straight on to Waiting, and the tween keeps running.
            DOTween.To(() => customer.alphaValue, alpha => customer.alphaValue = alpha, 1f, 0.5f).OnUpdate(() => {
                customer.Fading(customer.alphaValue);
            });

            EventsManager.OnYakuzaEnter(customer.seatNumber);

            customer.isFadingIn = true;

        }

        public override System.Type ExecuteStateLogic(ITFSMClient obj) {
            return typeof(Yakuza.Waiting);
        }

        public override void ExecutionDone(ITFSMClient obj) {
            Yakuza customer = obj as Yakuza;
            customer.isFadingIn = false;
        }
    }

    public class Waiting : TFSMState {
        public override void PrepareToExecute(ITFSMClient obj) {
            Yakuza yakuza = obj as Yakuza;
            // Each entry into Waiting starts a new PatienceTimer, which continues from the current
            // currPatienceTime.
            yakuza.patienceCoroutine = yakuza.StartSafeCoroutine(yakuza.PatienceTimer());
            if (yakuza.patienceCoroutine.IsPaused)
                yakuza.patienceCoroutine.Resume();
        }
        
        public override System.Type ExecuteStateLogic(ITFSMClient obj) {
            Yakuza customer = obj as Yakuza;

            if(customer.orderBaloon)
                customer.baloonSprite = customer.orderBaloon.GetComponent<tk2dSprite>();

            // Patience is split into thirds. With patienceTime 30, above 20 the customer is normal
            // and the multiplier is unchanged. Above 10 it is bored with multiplier 2, and below
            // that it is angry with multiplier 1 and steam.
            if(customer.currPatienceTime > customer.patienceTime / 3f * 2f) {
                customer.gameObject.GetComponent<tk2dSpriteAnimator>().Play("idle_normal");
                customer.SteamEffectState(false);
                if(customer.orderBaloon)
                    customer.baloonSprite.spriteId = customer.baloonSprite.GetSpriteIdByName("baloon1");
            }
            else if(customer.currPatienceTime > customer.patienceTime / 3f * 1f) {
                customer.earningMultiplier = 2;
                customer.SteamEffectState(false);
                customer.gameObject.GetComponent<tk2dSpriteAnimator>().Play("idle_bored");
                if(customer.orderBaloon)
                    customer.baloonSprite.spriteId = customer.baloonSprite.GetSpriteIdByName("baloon2");
            }
            else {
                customer.earningMultiplier = 1;
                customer.gameObject.GetComponent<tk2dSpriteAnimator>().Play("idle_angry");
                customer.SteamEffectState(true);
                if(customer.orderBaloon)
                    customer.baloonSprite.spriteId = customer.baloonSprite.GetSpriteIdByName("baloon3");
            }

            // A customer that has ordered and whose order balloon is gone or hidden leaves.
            if(!customer.orderBaloon || !customer.orderBaloon.gameObject.activeSelf)
                if(customer.hasOrdered)
                    return typeof(Yakuza.Outro);

            if(customer.hasReceivedMenu && !customer.hasOrdered) {
                return typeof(Yakuza.Menu);
            }

            if(customer.hasDoneEating) {
                if(!customer.orderDrink || !customer.orderDrink.activeSelf) {
                    return typeof(Yakuza.Outro);
                }
            }

            // A selected customer hit by a bowl before ordering counts as a wrong action and costs
            // half health. After ordering, the order and bowl size must both match, or the same
            // penalty applies.
            if(customer.lastCollidingRamen) {
                if(customer.selected && !customer.hasOrdered) {
                    customer.selected = false;
                    customer.WrongAction();
                    EventsManager.OnReduceHalfHealth();
                }
                else if(customer.selected && customer.hasOrdered && !customer.hasDoneEating) {
                    // A match pays the revenue listed for the bowl's recipe index and counts one
                    // served customer.
                    if(customer.customerOrder == customer.bowlOrder && customer.orderBowlSize == customer.lastCollidingRamen.GetComponent<Bowl>().size) {
                        customer.selected = false;
                        
                        int bowlRecipe = customer.ramen.GetComponent<Bowl>().recipeIndex;
                        float amountToPay = RecipeController.Instance.ramenRevenueArray[bowlRecipe];

                        customer.Pay(amountToPay);
                        GameData.Instance.servedCustomerCounter++;
                                                
                        // Moving to its own x changes nothing on screen; it only delays the tip
                        // payment by 0.5 seconds.
                        customer.transform.DOMoveX(customer.transform.position.x, 0.5f).OnComplete(() => {
                            customer.PayTipsBonus(amountToPay);
                        });
                        
                        return typeof(Yakuza.Eating);
                    }
                    else {
                        customer.selected = false;
                        customer.WrongAction();
                        EventsManager.OnReduceHalfHealth();
                    }
                }
                else if(customer.selected) {
                    customer.selected = false;
                }
            }

            customer.CheckDrink();

            // Running out of patience sets the multiplier to 0, which DestroyThis passes on to the
            // reputation change, and stops the timer.
            if(customer.currPatienceTime <= 0) {
                customer.earningMultiplier = 0;
                customer.patienceTimerIsRunning = false;

                return typeof(Yakuza.Outro);
            }

            return null;
        }

        public override void ExecutionDone(ITFSMClient obj) {
        }
    }

    public class Eating : TFSMState {
        public override void PrepareToExecute(ITFSMClient obj) {
            Yakuza customer = obj as Yakuza;

            customer.SteamEffectState(false);

            // Adds one bowl to this seat's count and stops patience while eating.
            customer.theSeat.GetComponent<CustomerSeat>().bowlInSeat += 1;
            customer.patienceTimerIsRunning = false;

            customer.GetComponent<tk2dSpriteAnimator>().Play("eating");
            customer.eatingOverlay.SetActive(true);

            // Per-chapter scale and Y offset place the bowl below the customer and one unit closer
            // on z.
            float bowlScale     = RecipeController.Instance.bowlScale[LevelData.Instance.chapter];
            float bowlOffsetY   = RecipeController.Instance.bowlOffsetY[LevelData.Instance.chapter];

            customer.ramen.transform.localScale = new Vector3(bowlScale, bowlScale, 1);
            customer.ramen.transform.position   = new Vector3(customer.transform.position.x, customer.transform.position.y - bowlOffsetY, customer.transform.position.z - 1f);
            customer.ramen.GetComponent<Bowl>().customerSeatNumber = customer.seatNumber;
            customer.ramen.GetComponent<Bowl>().ramenOwner = customer.gameObject;

            customer.orderFood.SetActive(false);

            // The balloon is removed only once neither the food nor the drink indicator is active.
            if(!customer.orderFood.activeSelf && !customer.orderDrink.activeSelf)
                customer.DestroyBaloon();

            AudioController.Play("slurp_ramen");

            // EatingTimer lowers eatingTime once per second; reaching 0 moves the customer to
            // Done.
            customer.StartSafeCoroutine(customer.EatingTimer());
        }

        public override System.Type ExecuteStateLogic(ITFSMClient obj) {
            Yakuza customer = obj as Yakuza;

            customer.CheckDrink();

            if(customer.eatingTime <= 0) {
                return typeof(Yakuza.Done);
            }

            return null;
        }

        public override void ExecutionDone(ITFSMClient obj) {
            Yakuza customer = obj as Yakuza;
            
            customer.eatingOverlay.SetActive(false);
            customer.hasFinishedEatingAnimation = false;
            customer.eatingTimerIsRunning = false;
        }
    }

    public class Menu : TFSMState {
        public override void PrepareToExecute(ITFSMClient obj) {
            Yakuza customer = obj as Yakuza;

            // Patience is paused while the menu is read and turned back on in ExecutionDone.
            customer.patienceTimerIsRunning = false;
            
            if(customer.patienceCoroutine.IsRunning) {
                customer.patienceCoroutine.Pause();
            }

            customer.GetComponent<tk2dSpriteAnimator>().Play("menu");
            AudioController.Play("menu_boy");

            customer.StartSafeCoroutine(customer.MenuTimer());
        }

        public override System.Type ExecuteStateLogic(ITFSMClient obj) {
            Yakuza customer = obj as Yakuza;

            // Selecting the customer while it reads the menu costs half health.
            if(customer.selected && !customer.hasOrdered) {
                customer.selected = false;
                customer.WrongAction();
                EventsManager.OnReduceHalfHealth();
            }

            if(customer.readingMenuTime <= 0) {
                return typeof(Yakuza.Waiting);
            }
            return null;
        }

        /// <summary>
        /// Leaving Menu creates the order indicator and sets hasOrdered, so Waiting no longer sends
        /// the customer back to Menu.
        /// </summary>
        public override void ExecutionDone(ITFSMClient obj) {
            Yakuza customer = obj as Yakuza;

            customer.CreateOrderIndicator();
            customer.patienceTimerIsRunning = true;
            customer.hasOrdered = true;
        }
    }

    public class Done : TFSMState {
        public override void PrepareToExecute(ITFSMClient obj) {
            Yakuza customer = obj as Yakuza;
            customer.GetComponent<tk2dSpriteAnimator>().Play("done");
            // When the done animation ends, DoneCompleteDelegate sets hasFinishedEatingAnimation
            // and hasDoneEating together.
            customer.GetComponent<tk2dSpriteAnimator>().AnimationCompleted = customer.DoneCompleteDelegate;
            customer.ramen.transform.position = new Vector3(customer.transform.position.x, customer.transform.position.y - 80, customer.transform.position.z - 100);
            customer.ramen.GetComponent<Bowl>().isFinished = true;
            customer.ramen.GetComponent<Bowl>().MakeDirtyBowl();
        }
        
        public override System.Type ExecuteStateLogic(ITFSMClient obj) {
            Yakuza customer = obj as Yakuza;

            customer.CheckDrink();

            // Since both flags are set together, this leaves via Outro whenever no drink order is
            // active. Otherwise the customer waits again with patience running.
            if(customer.hasFinishedEatingAnimation) {
                if(customer.hasDoneEating) {
                    if(!customer.orderDrink || !customer.orderDrink.activeSelf) {
                        return typeof(Yakuza.Outro);
                    }
                }
                customer.patienceTimerIsRunning = true;
                return typeof(Yakuza.Waiting);
            }

            return null;
        }

        public override void ExecutionDone(ITFSMClient obj) {

        }
    }

    public class Outro : TFSMState {
        public override void PrepareToExecute(ITFSMClient obj) {
            Yakuza customer = obj as Yakuza;
            // The collider is switched off before the fade-out starts.
            customer.collider.enabled = false;

            // Only a customer with patience left switches to the normal idle; one that ran out
            // keeps its angry animation.
            if(customer.currPatienceTime > 0)
                customer.gameObject.GetComponent<tk2dSpriteAnimator>().Play("idle_normal");

            EventsManager.OnYakuzaExit(customer.seatNumber);

            // Fades to 0 over 0.5 seconds and calls DestroyThis when done.
            DOTween.To(() => customer.alphaValue, alpha => customer.alphaValue = alpha, 0f, 0.5f).OnUpdate(() => {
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

    #region FSM/STATE
    /// <summary>
    /// Held for TFSM through the ITFSMClient properties below.
    /// </summary>
    TFSMState currentState;
    TFSMState previousState;

    public Yakuza() : base() { }

    public TFSMState CurrentState {
        get { return currentState; }
        set { currentState = value; }
    }

    public TFSMState PreviousState {
        get { return previousState; }
        set { previousState = value; }
    }
    #endregion

    void DoneCompleteDelegate(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clipId) {
        hasFinishedEatingAnimation = true;
        hasDoneEating = true;
    }

    public override void Start() {
        base.Start();
        customerSprite = gameObject.GetComponent<tk2dSprite>();

        // The powerup adds 10 seconds to the current patience only. A base of 30 starts at 40, so
        // the progress bar fraction starts at 40/30.
        patienceTime = CustomerData.Instance.customerPatience[customerCode];
        currPatienceTime = patienceTime;

        if(LevelController.Instance.powerupPatience > 0f)
            currPatienceTime += 10f;
        
        eatingOverlay.SetActive(false);

        startFSM();
    }

    void startFSM() {
        TFSM.Instance.RegisterState<Intro>(typeof(Yakuza));
        TFSM.Instance.RegisterState<Waiting>(typeof(Yakuza));
        TFSM.Instance.RegisterState<Eating>(typeof(Yakuza));
        TFSM.Instance.RegisterState<Menu>(typeof(Yakuza));
        TFSM.Instance.RegisterState<Done>(typeof(Yakuza));
        TFSM.Instance.RegisterState<Outro>(typeof(Yakuza));

        // Every customer starts in Intro.
        TFSM.Instance.SetState(this, typeof(Intro));
        this.StartSafeCoroutine(ExecuteFSM());
    }

    IEnumerator ExecuteFSM() {
        fsmIsRunning = true;
        // Runs until fsmIsRunning is cleared.
        while(fsmIsRunning) {
            TFSM.Instance.Execute(this);
            yield return new WaitForSeconds(0.15f);
        }
    }

    IEnumerator PatienceTimer() {
        patienceTimerIsRunning = true;
        while(patienceTimerIsRunning && currPatienceTime > 0) {
            // Each second removes timeDeprecationRate and sets the bar width to the remaining
            // fraction; 15 of 30 gives 0.5.
            currPatienceTime -= timeDeprecationRate;

            PatienceProgress.ClipRect = new Rect(
                PatienceProgress._clipBottomLeft.x,
                PatienceProgress._clipBottomLeft.y,
                currPatienceTime / patienceTime,
                1f
            );

            yield return new WaitForSeconds(1f);
        }        
    }

    IEnumerator EatingTimer() {
        eatingTimerIsRunning = true;
        // Stops early when eatingTimerIsRunning is cleared, as Eating.ExecutionDone does.
        while(eatingTimerIsRunning && eatingTime > 0) {
            eatingTime --;
            yield return new WaitForSeconds(1f);
        }   
    }

    IEnumerator MenuTimer() {
        menuTimerIsRunning = true;
        // Counts readingMenuTime down once per second; Menu returns to Waiting at 0.
        while(menuTimerIsRunning && readingMenuTime > 0) {
            readingMenuTime --;
            yield return new WaitForSeconds(1f);
        }   
    }

    void DestroyThis() {
        // Changes reputation by the earningMultiplier, which is 0 on timeout. Then it frees the
        // seat, removes the balloon and destroys the object.
        EventsManager.OnModifyRep(earningMultiplier);
        EventsManager.RemoveCustomerFromSeat(seatNumber);
        DestroyBaloon();

        Destroy(gameObject);
    }

}
