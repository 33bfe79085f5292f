/*
 * Runs a bodyguard customer as a polling state machine that moves through Intro, Waiting, Menu,
 * Eating, Done and Outro, ticking every 0.15 seconds. Its patience is not counted down here: it is
 * copied each second from the Idol component on the linked idol object, and once that object is
 * gone each state heads for Outro (Eating passes through Done first). The states share flags held
 * on the customer, such as selected, hasOrdered, receivedDrink and the timer running flags, and
 * they read and reset these on each tick. Start fills the patience values and registers the states
 * before Intro is set and the execution coroutine begins.
 */
using UnityEngine;
using System.Collections;
using Edelweiss.Coroutine;
using DG.Tweening;

public class Bodyguard : CustomerController, ITFSMClient
{
    /// <summary>
    /// Handle to the patience coroutine. A new one is started each time Waiting is entered, and it
    /// is paused when Menu is entered.
    /// </summary>
    private SafeCoroutine patienceCoroutine;

    private string collidingBowlSize;

    /// <summary>
    /// The Idol this bodyguard follows. Patience is read from it, and a destroyed idol tests false,
    /// which ends every state toward Outro.
    /// </summary>
    public GameObject idol;
    /// <summary>
    /// Set when correct ramen is served. Together with a missing order balloon, it switches Waiting
    /// to the branch that only penalises later food or drink.
    /// </summary>
    public bool hasBeenServed;

    private TFSMState currentState = null;
    public TFSMState CurrentState
    {
        get { return currentState; }
        set { currentState = value; }
    }

    private TFSMState previousState = null;
    public TFSMState PreviousState
    {
        get { return previousState; }
        set { previousState = value; }
    }

    /// <summary>
    /// Hooked as AnimationCompleted in Done. hasDoneEating stops Waiting from treating later ramen
    /// as a fresh serving, and hasFinishedEatingAnimation lets Done return to Waiting.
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

        // Base patience comes from the table entry for customerCode, and the powerup adds 10, so
        // 30 becomes 40. PatienceTimer later overwrites this with the idol's value.
        patienceTime = CustomerData.Instance.customerPatience[customerCode];
        currPatienceTime = patienceTime;
        if (LevelController.Instance.powerupPatience > 0)
        {
            currPatienceTime += 10;
        }

        eatingOverlay.SetActive(false);

        startFSM();
    }

    private void startFSM()
    {
        // The states must be registered before SetState names Intro by type.
        TFSM.Instance.RegisterState<Intro>(typeof(Bodyguard));
        TFSM.Instance.RegisterState<Waiting>(typeof(Bodyguard));
        TFSM.Instance.RegisterState<Eating>(typeof(Bodyguard));
        TFSM.Instance.RegisterState<Menu>(typeof(Bodyguard));
        TFSM.Instance.RegisterState<Done>(typeof(Bodyguard));
        TFSM.Instance.RegisterState<Outro>(typeof(Bodyguard));

        TFSM.Instance.SetState(this, typeof(Intro));

        this.StartSafeCoroutine(ExecuteFSM());
    }

    /// <summary>
    /// TFSM runs the current state's logic on each tick until fsmIsRunning is cleared. A state
    /// returns the type of the next state, or null to stay.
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
    /// Mirrors the idol's patience once a second and shrinks the bar's clip width to the remaining
    /// share of patienceTime. The loop ends when its flag is cleared, when patience reaches 0, or
    /// when the idol disappears.
    /// </summary>
    private IEnumerator PatienceTimer()
    {
        patienceTimerIsRunning = true;
        while (patienceTimerIsRunning && currPatienceTime > 0 && idol)
        {
            currPatienceTime = idol.GetComponent<Idol>().currPatienceTime;
            PatienceProgress.ClipRect = new Rect(PatienceProgress._clipBottomLeft.x, PatienceProgress._clipBottomLeft.y,
                currPatienceTime / patienceTime, 1);
            yield return new WaitForSeconds(1);
        }
    }

    /// <summary>
    /// Counts eatingTime down once a second. Eating moves to Done when it reaches 0.
    /// </summary>
    private IEnumerator EatingTimer()
    {
        eatingTimerIsRunning = true;
        while (eatingTimerIsRunning && eatingTime > 0)
        {
            eatingTime--;
            yield return new WaitForSeconds(1);
        }
    }

    /// <summary>
    /// Counts readingMenuTime down once a second. Menu returns to Waiting when it reaches 0.
    /// </summary>
    private IEnumerator MenuTimer()
    {
        menuTimerIsRunning = true;
        while (menuTimerIsRunning && readingMenuTime > 0)
        {
            readingMenuTime--;
            yield return new WaitForSeconds(1);
        }
    }

    /// <summary>
    /// Reached only from Outro's fade completion. The current earningMultiplier goes to reputation
    /// before the seat is freed and the balloon removed.
    /// </summary>
    private void DestroyThis()
    {
        EventsManager.OnModifyRep(earningMultiplier);
        EventsManager.RemoveCustomerFromSeat(seatNumber);
        DestroyBaloon();
        Destroy(gameObject);
    }

    public class Intro : TFSMState
    {
        public override void PrepareToExecute(ITFSMClient obj)
        {
            // Fades alpha up to 1 over 0.5 seconds, applying it through Fading on each update.
            // Intro leaves for Waiting on its first tick, so the fade keeps running into Waiting.
            Bodyguard customer = (Bodyguard) obj;
            DOTween.To(() => customer.alphaValue, (alpha) => { customer.alphaValue = alpha; }, 1, 0.5f)
                .OnUpdate(() => { customer.Fading(customer.alphaValue); });
            customer.isFadingIn = true;
        }

        public override System.Type ExecuteStateLogic(ITFSMClient obj)
        {
            return typeof(Waiting);
        }

        public override void ExecutionDone(ITFSMClient obj)
        {
            Bodyguard customer = (Bodyguard) obj;
            customer.isFadingIn = false;
        }
    }

    public class Waiting : TFSMState
    {
        public override void PrepareToExecute(ITFSMClient obj)
        {
            Bodyguard customer = (Bodyguard) obj;
            // If the coroutine reports itself paused, it is resumed so the patience bar keeps
            // updating.
            customer.patienceCoroutine = customer.StartSafeCoroutine(customer.PatienceTimer());
            if (customer.patienceCoroutine.IsPaused)
                customer.patienceCoroutine.Resume();
        }

        public override System.Type ExecuteStateLogic(ITFSMClient obj)
        {
            Bodyguard customer = (Bodyguard) obj;

            // After a correct serving, once the order balloon is gone, the customer only guards
            // against mistakes. Any selected ramen or a drink other than ocha costs half health,
            // and ocha goes through CheckDrink.
            if (customer.hasBeenServed && !customer.orderBaloon)
            {
                //wrong food and drink

                if (customer.lastCollidingRamen && customer.selected)
                {
                    customer.selected = false;
                    customer.WrongAction();
                    EventsManager.OnReduceHalfHealth();
                }

                if (customer.receivedDrink)
                {
                    if (customer.drinkReceivedName == "ocha")
                    {
                        customer.CheckDrink();
                    }
                    else
                    {
                        customer.WrongAction();
                        // Both drink flags are cleared so the same wrong drink is penalised only
                        // once.
                        customer.receivedDrink = false;
                        customer.drinkHighlight = false;
                        EventsManager.OnReduceHalfHealth();
                    }
                }

                if (!customer.idol)
                {
                    return typeof(Outro);
                }
                return null;
            }

            //set baloon sprite
            if (customer.orderBaloon)
            {
                customer.baloonSprite = customer.orderBaloon.GetComponent<tk2dSprite>();
            }

            // > 2/3 patience is normal
            if (customer.currPatienceTime > customer.patienceTime * 2/3)
            {
                customer.earningMultiplier = 3;
                customer.SteamEffectState(false);
                customer.GetComponent<tk2dSpriteAnimator>().Play("idle_normal");

                if (customer.orderBaloon)
                {
                    customer.baloonSprite.spriteId = customer.baloonSprite.GetSpriteIdByName("baloon1");
                }
            }
            // 1/3 - 2/3 Patience is bored
            else if (customer.currPatienceTime > customer.patienceTime * 1/3)
            {
                customer.earningMultiplier = 2;
                customer.SteamEffectState(false);
                customer.GetComponent<tk2dSpriteAnimator>().Play("idle_bored");
                if (customer.orderBaloon)
                {
                    customer.baloonSprite.spriteId = customer.baloonSprite.GetSpriteIdByName("baloon2");
                }
            }
            //< 1/3 patience is angry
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

            // The checks run in order: idol gone, then menu handed over, then ramen dropped, then
            // drink, then patience run out.
            if (!customer.idol)
            {
                return typeof(Outro);
            }
            if (customer.hasReceivedMenu && !customer.hasOrdered)
            {
                return typeof(Menu);
            }

            // lastCollidingRamen with selected marks a bowl dropped on this customer. Before
            // ordering it is a penalty, and after eating it is just cleared.
            if (customer.lastCollidingRamen)
            {
                //ramen served before ordering
                if (customer.selected && !customer.hasOrdered)
                {
                    customer.selected = false;
                    customer.WrongAction();
                    EventsManager.OnReduceHalfHealth();
                }
                //ramen selected and ordered, not done eating
                else if (customer.selected && customer.hasOrdered && !customer.hasDoneEating)
                {
                    //correct
                    if (customer.customerOrder == customer.bowlOrder && customer.orderBowlSize == customer.lastCollidingRamen.GetComponent<Bowl>().size)
                    {
                        customer.selected = false;
                        customer.hasBeenServed = true;
                        int recipeIndex = customer.ramen.GetComponent<Bowl>().recipeIndex;
                        float amountToPay = RecipeController.Instance.ramenRevenueArray[recipeIndex];
                        customer.Pay(amountToPay);
                        GameData.Instance.servedCustomerCounter++;
                        customer.transform.DOMoveX(customer.transform.position.x, 0.5f).OnComplete(() =>
                            customer.PayTipsBonus(amountToPay));

                        return typeof(Eating);
                    }

                    //wrong ramen
                    customer.selected = false;
                    customer.WrongAction();
                    EventsManager.OnReduceHalfHealth();
                }
                else if (customer.selected)
                {
                    customer.selected = false;
                    //do nothing
                }
            }

            // Drinks are handled on every tick in this state, whatever the mood.
            customer.CheckDrink();

            if (customer.currPatienceTime <= 0)
            {
                // A multiplier of 0 means DestroyThis adds nothing to reputation for a customer
                // who ran out of patience.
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
        public override void PrepareToExecute(ITFSMClient obj)
        {
            Bodyguard customer = (Bodyguard) obj;
            customer.SteamEffectState(false);

            // The seat's bowl count rises before the bowl is rescaled and repositioned, using
            // per-chapter values, and tagged with this seat and owner.
            customer.theSeat.GetComponent<CustomerSeat>().bowlInSeat++;

            // Clearing the flag makes the patience loop exit at its next check, freezing patience
            // while eating.
            customer.patienceTimerIsRunning = false;
            customer.GetComponent<tk2dSpriteAnimator>().Play("eating");
            customer.eatingOverlay.SetActive(true);

            var bowlScale = RecipeController.Instance.bowlScale[LevelData.Instance.chapter];
            var bowlOffsetY = RecipeController.Instance.bowlOffsetY[LevelData.Instance.chapter];

            customer.ramen.transform.localScale = new Vector3(bowlScale, bowlScale, 1);
            customer.ramen.transform.position = new Vector3(customer.transform.position.x, customer.transform.position.y - bowlOffsetY, customer.transform.position.z - 1);
            customer.ramen.GetComponent<Bowl>().customerSeatNumber = customer.seatNumber;
            customer.ramen.GetComponent<Bowl>().ramenOwner = customer.gameObject;

            customer.orderFood.SetActive(false);
            // The balloon goes only when the drink icon is also hidden, so a pending drink order
            // stays visible.
            if (!customer.orderFood.activeSelf && !customer.orderDrink.activeSelf)
            {
                customer.DestroyBaloon();
            }

            AudioController.Play("slurp_ramen");
            customer.StartSafeCoroutine(customer.EatingTimer());
        }

        public override System.Type ExecuteStateLogic(ITFSMClient obj)
        {
            Bodyguard customer = (Bodyguard) obj;

            // A missing idol leads to Done rather than Outro, so the bowl is still marked finished
            // and dirty.
            if (!customer.idol)
            {
                return typeof(Done);
            }

            customer.CheckDrink();

            if (customer.eatingTime <= 0)
            {
                return typeof(Done);
            }

            return null;
        }

        public override void ExecutionDone(ITFSMClient obj)
        {
            Bodyguard customer = (Bodyguard) obj;
            // Resets the eating flags so a later Done waits for a fresh animation callback.
            customer.eatingOverlay.SetActive(false);
            customer.hasFinishedEatingAnimation = false;
            customer.eatingTimerIsRunning = false;
        }
    }

    public class Menu : TFSMState
    {
        public override void PrepareToExecute(ITFSMClient obj)
        {
            Bodyguard customer = (Bodyguard) obj;
            // The patience loop flag is cleared and the coroutine paused while reading.
            // Re-entering Waiting starts a new one.
            customer.patienceTimerIsRunning = false;
            if (customer.patienceCoroutine.IsRunning)
                customer.patienceCoroutine.Pause();
            customer.GetComponent<tk2dSpriteAnimator>().Play("menu");
            AudioController.Play("menu_boy");
            customer.StartSafeCoroutine(customer.MenuTimer());
        }

        public override System.Type ExecuteStateLogic(ITFSMClient obj)
        {
            Bodyguard customer = (Bodyguard) obj;

            if (!customer.idol)
            {
                return typeof(Outro);
            }

            // Dropping something on the customer while they read the menu is a penalty.
            if (customer.selected && !customer.hasOrdered)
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

        public override void ExecutionDone(ITFSMClient obj)
        {
            Bodyguard customer = (Bodyguard) obj;
            // Leaving Menu creates the order, and setting hasOrdered stops Waiting from sending
            // the customer back here.
            customer.CreateOrderIndicator();
            customer.patienceTimerIsRunning = true;
            customer.hasOrdered = true;
        }
    }

    public class Done : TFSMState
    {
        public override void PrepareToExecute(ITFSMClient obj)
        {
            Bodyguard customer = (Bodyguard) obj;
            customer.GetComponent<tk2dSpriteAnimator>().Play("done");
            customer.GetComponent<tk2dSpriteAnimator>().AnimationCompleted = customer.DoneCompleteDelegate;
            // Moves the bowl 80 units below the customer and 100 toward the camera on z, then
            // marks it finished and dirty.
            customer.ramen.transform.position = new Vector3(customer.transform.position.x, customer.transform.position.y - 80, customer.transform.position.z - 100);
            customer.ramen.GetComponent<Bowl>().isFinished = true;
            customer.ramen.GetComponent<Bowl>().MakeDirtyBowl();
        }

        public override System.Type ExecuteStateLogic(ITFSMClient obj)
        {
            Bodyguard customer = (Bodyguard) obj;
            if (!customer.idol)
            {
                return typeof(Outro);
            }
            customer.CheckDrink();
            // Waits for DoneCompleteDelegate, then restores the patience flag and returns to
            // Waiting.
            if (customer.hasFinishedEatingAnimation)
            {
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
            Bodyguard customer = (Bodyguard) obj;
            // Disabling the collider stops further drops while the customer fades out.
            customer.collider.enabled = false;

            // The normal idle plays only if patience remains. Otherwise the angry animation stays
            // on.
            if (customer.currPatienceTime > 0)
            {
                customer.GetComponent<tk2dSpriteAnimator>().Play("idle_normal");
            }

            // Fades to 0 over 0.5 seconds, then DestroyThis removes the object. Outro returns null
            // on each tick until that happens.
            DOTween.To(() => customer.alphaValue, (alpha) => { customer.alphaValue = alpha; }, 0, 0.5f)
                .OnUpdate(() => { customer.Fading(customer.alphaValue); })
                .OnComplete(() => { customer.DestroyThis(); });
            customer.isFadingOut = true;
        }

        public override System.Type ExecuteStateLogic(ITFSMClient obj)
        {
            return null;
        }

        public override void ExecutionDone(ITFSMClient obj)
        {
        }
    }
}
