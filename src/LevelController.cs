/*
 * Runs one restaurant level. At startup it reads the chapter and level from LevelData to choose
 * backgrounds, starting reputation, the time limit and the purchased upgrade props. Play then
 * moves through a nested five-state machine (Loadout, Intro, Begin, Closing, End), which a
 * coroutine steps once per frame. Reputation is a 0–100 value changed by customer events, and
 * reaching 0 by any path calls OnGameOver, which freezes time and shows the game-over screen. A
 * countdown started in Begin ends service, Closing waits for the remaining customers, and End
 * saves stats and opens the summary, offer and rating screens. Pause, resume, reset and menu
 * handlers toggle Time.timeScale, while a self-restarting coroutine sends decorative cars across
 * the background.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Edelweiss.Coroutine;
using DG.Tweening;

// #===================================================================================
// # CLASS: LevelController
// #
// # This is the one of the main class for this game, contains :
// # - Initialize level
// # - Timer 
// # - Reputation management
// #
// #===================================================================================

public class LevelController : SingletonMonoBehaviour<LevelController>, ITFSMClient
{   
    //Level param
    public int gameTimeInSecond;
    /// <summary>
    /// Each handler that changes this value clamps it to 0–100. Start sets it to 100 for chapter 0
    /// and 50 for every other chapter, and any value of 0 or less ends the game.
    /// </summary>
    public float reputation;
    /// <summary>
    /// Scene objects whose sprites Start swaps by chapter number; wall and pantry also become the
    /// parents of the upgrade props.
    /// </summary>
    public GameObject backgroundDay, backgroundNight, carDay, carNight, pantry, wall, rack, table, heart, starBar, loadout;   
    
    //Status
    public float moneyEarned;
    public float expenses;
    /// <summary>
    /// loadoutIsClosed gates Escape, focus-loss pausing and the Loadout state. gameIsStarted is set
    /// when the start banner finishes and moves Intro to Begin. isClosed is set by OnGameOver and
    /// End and blocks OnPause. This class never writes restaurantIsEmpty; Begin and Closing only
    /// read it.
    /// </summary>
    public bool bowlIsReady, loadoutIsClosed, gameIsStarted, gameIsPaused, isClosing, isClosed, trayIsOpened, restaurantIsEmpty, timerIsRunning, repStarAcquired, isTutorial;
    
    //Screens object    
    public GameObject pauseScreen, gameOverScreen, summaryScreen, starterPackScreen, rateUsScreen, readyText, lastOrderText, goButton;
    /// <summary>
    /// Loop condition of ExecuteFSM; OnGameOver clears it so the loop exits after its current
    /// frame.
    /// </summary>
    private bool fsmIsRunning;
    
    //Restaurant Upgrade
    private bool[,] itemArray;
    /// <summary>
    /// Each field holds the last prop instantiated for its upgrade row; UpdateRestaurantUpgrade
    /// creates at most one Fan, Special and Manekineko, and one or two lamps.
    /// </summary>
    private GameObject powerupPrefab, Lamp1, Lamp2, Fan, Special, Manekineko;
    private Vector3 itemPos;
    /// <summary>
    /// Effect values set by UpdateRestaurantUpgrade from the highest purchased tier of each item
    /// row. A row with no purchase leaves its field at whatever value it already had.
    /// </summary>
    public float powerupPatience, powerupProfit, powerupReputation, powerupRespawn, powerupRecycle;

    //Lane
    public CameraAnimation cameraAnim;
    /// <summary>
    /// Turned on when play begins or resumes, and off whenever the game pauses, ends or reaches the
    /// summary.
    /// </summary>
    public GameObject gestureObj;
    /// <summary>
    /// Found by name in Start and kept disabled until StartGame runs, so pausing isn't possible
    /// during the loadout.
    /// </summary>
    public tk2dUIItem pauseButton;

    //Other object
    public GameObject CelebrityProps;

    //Newspaper
    private GameObject newspaperPrefab;
    /// <summary>
    /// Created once in Awake; Intro either shows it with a level-specific sprite or deactivates it.
    /// </summary>
    private GameObject newspaperObj;
    private Vector3 newspaperPos;

    //Summary
    private GameObject summaryScreenPrefab;
    /// <summary>
    /// Set to the purchased recycling tier plus one (1–4); stays at its existing value when nothing
    /// in that row is bought.
    /// </summary>
    public int trashcanLevel;

    //Rate us
    private GameObject rateUsPrefab;

    //Powerup
    [HideInInspector]
    public bool repBoostEnabled, coinBoostEnabled, ochaBoostEnabled;

    //Car
    private int[] targetCarPos = new int[2] { 750, -750 };
    /// <summary>
    /// Paired with targetCarPos by index: side 0 is local x 750 with y rotation 180, and side 1 is
    /// x -750 with rotation 0, so each start side gets its own facing.
    /// </summary>
    private int[] carYrot = new int[2] { 180, 0 };
    private tk2dSprite sprite;
    /// <summary>
    /// Car pass state shared between runs of ShowCar; targetPosindex in particular keeps its value
    /// from the previous pass.
    /// </summary>
    private int carPosIndex, targetPosindex, carIndex, carSpeed;
    /// <summary>
    /// One handle reused by ShowCar, ExecuteFSM and StartTimer. Each start overwrites it, so the
    /// IsRunning and Stop calls in OnGameOver and OnReset act only on whichever of these was
    /// started last.
    /// </summary>
    private SafeCoroutine LevelControllerSafeCoroutine;

    //FSM
    private TFSMState currentState;
    private TFSMState previousState;

    /// <summary>
    /// Storage the state machine reads and writes through this client; LevelController itself never
    /// assigns these fields.
    /// </summary>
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

    #region -= MONO BEHAVIOUR METHODS =-
    /// <summary>
    /// Loads the newspaper, summary and rate-us prefabs once, so Intro and End can instantiate them
    /// later. It also turns off two-finger gestures and spawns the newspaper at y 1000; Intro snaps
    /// it to local y 0 on levels that show it.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        //load prefab needed   
        newspaperPrefab = Resources.Load("UI/Newspaper") as GameObject;
        summaryScreenPrefab = Resources.Load("UI/SummaryScreen") as GameObject;
        rateUsPrefab = Resources.Load("UI/Prefab_RateUs") as GameObject;

        EasyTouch.SetEnable2FingersGesture(false);
        //instantiate prefab needed
        newspaperObj = Instantiate(newspaperPrefab, new Vector3(0, 1000, 25), transform.rotation) as GameObject;
    }

    /// <summary>
    /// First link of the start-banner chain ShowReadyText → ShowGoText → RemoveStartText. It resets
    /// Time.timeScale to 1 because DOTween tweens run on scaled time by default and would not
    /// advance at 0.
    /// </summary>
    void ShowReadyText()
    {
        Time.timeScale = 1;
        // After a one-second delay the banner drops to local y 0 over one second with a bounce,
        // then ShowGoText takes over.
        readyText.transform.DOLocalMoveY(0, 1).SetDelay(1f).SetEase(Ease.OutBounce).OnComplete(ShowGoText);   
    }

    void ShowGoText()
    {
        // Swaps the same sprite to its "start" frame, then scales it up before the banner is
        // removed.
        readyText.GetComponent<tk2dSprite>().spriteId = readyText.GetComponent<tk2dSprite>().GetSpriteIdByName("start");
        readyText.transform.DOScale(new Vector3(1.5f, 1.5f, readyText.transform.position.z), 1f).SetEase(Ease.OutBounce).OnComplete(RemoveStartText);
    }

    void RemoveLastOrderText()
    {
        // Called when Closing's drop-in finishes; moves the last-order banner to world y 500 over
        // one second.
        lastOrderText.transform.DOMoveY(500, 1);
    }

    void RemoveStartText()
    {
        // Setting gameIsStarted here is what Intro.ExecuteStateLogic waits for before moving to
        // Begin, so the level only starts its timer after the banner is gone.
        readyText.SetActive(false);
        gameIsStarted = true;
        AudioController.Play("boiling_soup");
    }

    void OnEnable()
    {
        // The four subscriptions mirror OnDisable. onTutorialEndE is the path that starts the
        // state machine on the first level, where Start does not call StartFSM.
        EventsManager.onStartGameE += ShowReadyText;
        EventsManager.onTutorialEndE += StartFSM;
        EventsManager.onReduceHalfHealthE += OnReduceHalfHealth;
        EventsManager.onModifyCustomerRepE += OnCustomerRepModify;
    }

    void OnDisable()
    {
        EventsManager.onStartGameE -= ShowReadyText;
        EventsManager.onTutorialEndE -= StartFSM;
        EventsManager.onReduceHalfHealthE -= OnReduceHalfHealth;
        EventsManager.onModifyCustomerRepE -= OnCustomerRepModify;
    }

    void Start()
    {
        gestureObj.SetActive(false);

        // The car loop begins immediately and runs independently of the level's state machine.
        LevelControllerSafeCoroutine = this.StartSafeCoroutine(ShowCar());

        // Chapter 0 starts at full reputation (100); every later chapter starts at half (50).
        if (LevelData.Instance.chapter == 0)
        {
            reputation = 100;
        }
        else {
            reputation = 50;
        }
        
        // Chapter 6 gets 180 seconds and every other chapter 120, which StartTimer counts down
        // once Begin is entered.
        if (LevelData.Instance.chapter == 6)
        {
            gameTimeInSecond = 180;
        }
        else {
            gameTimeInSecond = 120;
        }

        //set day background
        sprite = backgroundDay.GetComponent<tk2dSprite>();
        // Sprite names are built from chapter + 1; for chapter 2 this gives "day_3", "night_3",
        // "table_3", "wall_3", "rack_3" and "servingtable_3".
        sprite.SetSprite("day_"+ (LevelData.Instance.chapter+1));

        //set night background
        sprite = backgroundNight.GetComponent<tk2dSprite>();
        sprite.SetSprite("night_"+(LevelData.Instance.chapter+1));

        //change the restaurant pictures
        sprite = pantry.GetComponent<tk2dSprite>();
        sprite.SetSprite("table_"+(LevelData.Instance.chapter+1));
        sprite = wall.GetComponent<tk2dSprite>();
        sprite.SetSprite("wall_"+(LevelData.Instance.chapter+1));
        sprite = rack.GetComponent<tk2dSprite>();
        sprite.SetSprite("rack_"+(LevelData.Instance.chapter+1));
        sprite = table.GetComponent<tk2dSprite>();
        sprite.SetSprite("servingtable_"+(LevelData.Instance.chapter+1));

        //Hearts
        sprite = heart.GetComponent<tk2dSprite>();
        Vector3 barPos = starBar.transform.position;
        // Chapters 0–1 use the three-heart top sprite, 2–3 the four-heart one and all later
        // chapters the five-heart one; the star bar's world x is shifted to match each variant.
        if (LevelData.Instance.chapter == 0 || LevelData.Instance.chapter == 1)
        {
            sprite.SetSprite("heart-top-3");
            barPos.x = 2225;
        }
        else if (LevelData.Instance.chapter == 2 || LevelData.Instance.chapter == 3)
        {
            sprite.SetSprite("heart-top-4");
            barPos.x = 2232;
        }
        else {
            sprite.SetSprite("heart-top-5");
            barPos.x = 2238;
        }
        starBar.transform.position = barPos;

        // Places purchased props and sets the powerup values before any state runs, so every later
        // reputation or timer calculation already sees them.
        UpdateRestaurantUpgrade();

        pauseButton = GameObject.Find("Pause Button").GetComponent("tk2dUIItem") as tk2dUIItem;
        pauseButton.enabled = false;

        // There are three start paths. On levelIndex 0 the loadout is skipped and marked closed,
        // but the machine is left for onTutorialEndE to start. A competition level does the same
        // and starts the machine at once, so Loadout passes straight to Intro on its first step.
        // Any other level starts the machine and stays in Loadout until StartGame runs.
        if (LevelData.Instance.levelIndex == 0)
        {
            gestureObj.SetActive(true);
            OnGoPress();
            StartGame();
        }
        else if(LevelData.Instance.isCompetition)
        {            
            OnGoPress();
            StartGame();
            StartFSM();
        }
        else {
            StartFSM();                        
        }
    }

    /// <summary>
    /// Each pass waits, picks a start side, a car model and a speed, then tweens the day and night
    /// cars together to the opposite side. The day tween's completion starts a fresh ShowCar, so
    /// each pass schedules the next.
    /// </summary>
    IEnumerator ShowCar()
    {
        if (isClosed)
        {
            yield return true;
        }

        // Integer Random.Range excludes its upper bound, so the wait is 4 to 9 whole seconds;
        // while Time.timeScale is 0 the wait doesn't elapse.
        yield return new WaitForSeconds(UnityEngine.Random.Range(4, 10));

        carPosIndex = UnityEngine.Random.Range(0, 2);

        // The loop rerolls targetPosindex only when it equals the start side, and with only two
        // sides it always ends on the other one. Example: start 1 (x -750, rotation 0) gives
        // target 0, so the car drives to x 750.
        while (targetPosindex == carPosIndex)
        {
            targetPosindex = UnityEngine.Random.Range(0, 2);
        }

        carIndex = UnityEngine.Random.Range(0, 3);

        // Used as the tween duration in seconds, 3 to 5, so a larger value means a slower pass.
        carSpeed = UnityEngine.Random.Range(3, 6);

        carDay.GetComponent<tk2dSprite>().SetSprite("car" + carIndex + "-day");
        carNight.GetComponent<tk2dSprite>().SetSprite("car" + carIndex + "-nite");

        // Only x comes from the chosen side; y and z are copied from the car's world position into
        // its local position.
        carDay.transform.localPosition = new Vector3(targetCarPos[carPosIndex], carDay.transform.position.y, carDay.transform.position.z);
        carDay.transform.localEulerAngles = new Vector3(0, carYrot[carPosIndex], 0);

        carNight.transform.localPosition = new Vector3(targetCarPos[carPosIndex], carNight.transform.position.y, carNight.transform.position.z);
        carNight.transform.localEulerAngles = new Vector3(0, carYrot[carPosIndex], 0);

        carNight.transform.DOLocalMoveX(targetCarPos[targetPosindex], carSpeed);
        // Both cars get the same target and duration so the day and night versions stay aligned;
        // only the day tween's callback restarts the loop, so the next pass is scheduled once.
        carDay.transform.DOLocalMoveX(targetCarPos[targetPosindex], carSpeed).OnComplete(() =>
            {
                LevelControllerSafeCoroutine = this.StartSafeCoroutine(ShowCar());
                return;
            }
        );

        // The clip named "car" plus the model index plays 1 or 2 seconds into the pass.
        yield return new WaitForSeconds(UnityEngine.Random.Range(1, 3));
        AudioController.Play("car" + carIndex);
    }

    void Update()
    {
        // Escape toggles pause only after the loadout has closed and while the game-over screen is
        // hidden; OnPause applies its own further checks.
        if (Input.GetKeyDown(KeyCode.Escape) && !gameOverScreen.activeSelf && loadoutIsClosed)
        {
            if (!gameIsPaused)
            {
                OnPause();
            }
            else
            {
                OnResume();
            }
        }
    }
    #endregion
    //------------------------------------
    
    #region -= MONO BEHAVIOUR METHODS =-
    private void UpdateRestaurantUpgrade()
    {
        // Rows of this per-chapter grid are item types and columns are tiers 0–3; true marks a
        // purchased tier. The props are spawned from one shared prefab and told which animation to
        // play.
        itemArray = GameData.Instance.purchasedItems[LevelData.Instance.chapter];
        powerupPrefab = Resources.Load("Shop/powerup") as GameObject;

        // For each of the five rows, the inner loop walks tiers from 3 down to 0 and breaks at the
        // first purchased one, so only the highest tier is applied. Example: row 1 with tiers 0–2
        // bought: j=3 is false, j=2 is true, so the prop plays "fan_3" (or "ac_3") and
        // powerupPatience becomes 6.
        for(int i = 0; i < 5; i ++ )
        {
            for(int j = 3; j > -1; j--)
            {
                if(itemArray[i,j])
                {
                    // Row 0 is wall lighting. Chapters 0 and 1 get two lamps at mirrored x
                    // positions; later chapters get one ambient piece whose animation includes
                    // chapter+1 and tier+1, e.g. chapter 4 tier 2 gives "ambient_5_3".
                    if(i == 0)
                    {
                        if (LevelData.Instance.chapter == 0)
                        {
                            itemPos = new Vector3(-265, 205, 800);
                            Lamp1 = Instantiate(powerupPrefab, itemPos, gameObject.transform.rotation) as GameObject;
                            Lamp1.GetComponent<tk2dSpriteAnimator>().Play("lantern_" + (j + 1));
                            Lamp1.transform.parent = wall.transform;

                            itemPos = new Vector3(385, 205, 800);
                            Lamp2 = Instantiate(powerupPrefab, itemPos, gameObject.transform.rotation) as GameObject;
                            Lamp2.GetComponent<tk2dSpriteAnimator>().Play("lantern_" + (j + 1));
                            Lamp2.transform.parent = wall.transform;
                        }
                        else if (LevelData.Instance.chapter == 1)
                        {
                            itemPos = new Vector3(-155, 275, 800);
                            Lamp1 = Instantiate(powerupPrefab, itemPos, gameObject.transform.rotation) as GameObject;
                            Lamp1.GetComponent<tk2dSpriteAnimator>().Play("lamp_" + (j + 1));
                            Lamp1.transform.parent = wall.transform;

                            itemPos = new Vector3(155, 275, 800);
                            Lamp2 = Instantiate(powerupPrefab, itemPos, gameObject.transform.rotation) as GameObject;
                            Lamp2.GetComponent<tk2dSpriteAnimator>().Play("lamp_" + (j + 1));
                            Lamp2.transform.parent = wall.transform;
                        }
                        else if (LevelData.Instance.chapter == 2)
                        {
                            itemPos = new Vector3(0, 286, 800);
                            Lamp1 = Instantiate(powerupPrefab, itemPos, gameObject.transform.rotation) as GameObject;
                            Lamp1.GetComponent<tk2dSpriteAnimator>().Play("ambient_" + (LevelData.Instance.chapter + 1) + "_" + (j + 1));
                            Lamp1.transform.parent = wall.transform;
                        }
                        else if (LevelData.Instance.chapter == 3)
                        {
                            itemPos = new Vector3(0, 286, 800);
                            Lamp1 = Instantiate(powerupPrefab, itemPos, gameObject.transform.rotation) as GameObject;
                            Lamp1.GetComponent<tk2dSpriteAnimator>().Play("ambient_" + (LevelData.Instance.chapter + 1) + "_" + (j + 1));
                            Lamp1.transform.parent = wall.transform;
                        }
                        else if (LevelData.Instance.chapter == 4)
                        {
                            itemPos = new Vector3(0, 253, 800);
                            Lamp1 = Instantiate(powerupPrefab, itemPos, gameObject.transform.rotation) as GameObject;
                            Lamp1.GetComponent<tk2dSpriteAnimator>().Play("ambient_" + (LevelData.Instance.chapter + 1) + "_" + (j + 1));
                            Lamp1.transform.parent = wall.transform;
                        }
                        else if (LevelData.Instance.chapter == 5)
                        {
                            itemPos = new Vector3(0, 253, 800);
                            Lamp1 = Instantiate(powerupPrefab, itemPos, gameObject.transform.rotation) as GameObject;
                            Lamp1.GetComponent<tk2dSpriteAnimator>().Play("ambient_" + (LevelData.Instance.chapter + 1) + "_" + (j + 1));
                            Lamp1.transform.parent = wall.transform;
                        }
                        else{
                            itemPos = new Vector3(0, 253, 800);
                            Lamp1 = Instantiate(powerupPrefab, itemPos, gameObject.transform.rotation) as GameObject;
                            Lamp1.GetComponent<tk2dSpriteAnimator>().Play("ambient_" + (LevelData.Instance.chapter + 1) + "_" + (j + 1));
                            Lamp1.transform.parent = wall.transform;
                        }

                        // Profit bonus by tier: 0.1, 0.2, 0.3 and 0.5.
                        if(j == 0)
                        {
                            powerupProfit = 0.1f;
                        }
                        else if(j == 1)
                        {
                            powerupProfit = 0.2f;
                        }
                        else if(j == 2)
                        {
                            powerupProfit = 0.3f;
                        }
                        else if(j == 3)
                        {
                            powerupProfit = 0.5f;
                        }
                    }
                    else if(i == 1)
                    {
                        // Row 1 is cooling; chapters 0–2 use "fan_" animations and later chapters
                        // "ac_", each at its own wall position.
                        if (LevelData.Instance.chapter == 0)
                        {
                            itemPos = new Vector3(-400, 120, 810);
                            Fan = Instantiate(powerupPrefab, itemPos, gameObject.transform.rotation) as GameObject;
                            Fan.GetComponent<tk2dSpriteAnimator>().Play("fan_" + (j + 1));
                            Fan.transform.parent = wall.transform;
                        }
                        else if (LevelData.Instance.chapter == 1)
                        {
                            itemPos = new Vector3(-370, 120, 810);
                            Fan = Instantiate(powerupPrefab, itemPos, gameObject.transform.rotation) as GameObject;
                            Fan.GetComponent<tk2dSpriteAnimator>().Play("fan_" + (j + 1));
                            Fan.transform.parent = wall.transform;
                        }
                        else if (LevelData.Instance.chapter == 2)
                        {
                            itemPos = new Vector3(-375, 120, 810);
                            Fan = Instantiate(powerupPrefab, itemPos, gameObject.transform.rotation) as GameObject;
                            Fan.GetComponent<tk2dSpriteAnimator>().Play("fan_" + (j + 1));
                            Fan.transform.parent = wall.transform;
                        }
                        else if (LevelData.Instance.chapter == 3)
                        {
                            itemPos = new Vector3(-165, 220, 810);
                            Fan = Instantiate(powerupPrefab, itemPos, gameObject.transform.rotation) as GameObject;
                            Fan.GetComponent<tk2dSpriteAnimator>().Play("ac_" + (j + 1));
                            Fan.transform.parent = wall.transform;
                        }
                        else if (LevelData.Instance.chapter == 4)
                        {
                            itemPos = new Vector3(0, 245, 810);
                            Fan = Instantiate(powerupPrefab, itemPos, gameObject.transform.rotation) as GameObject;
                            Fan.GetComponent<tk2dSpriteAnimator>().Play("ac_" + (j + 1));
                            Fan.transform.parent = wall.transform;
                        }
                        else if (LevelData.Instance.chapter == 5)
                        {
                            itemPos = new Vector3(-200, 230, 810);
                            Fan = Instantiate(powerupPrefab, itemPos, gameObject.transform.rotation) as GameObject;
                            Fan.GetComponent<tk2dSpriteAnimator>().Play("ac_" + (j + 1));
                            Fan.transform.parent = wall.transform;
                        }
                        else
                        {
                            itemPos = new Vector3(0, 245, 810);
                            Fan = Instantiate(powerupPrefab, itemPos, gameObject.transform.rotation) as GameObject;
                            Fan.GetComponent<tk2dSpriteAnimator>().Play("ac_" + (j + 1));
                            Fan.transform.parent = wall.transform;
                        }
                        // The horizontal flip is applied after creation, whichever chapter branch
                        // placed the prop.
                        Fan.GetComponent<tk2dSprite>().FlipX = true;

                        // Patience bonus by tier: 2, 4, 6 and 10.
                        if(j == 0)
                        {
                            powerupPatience = 2;
                        }
                        else if(j == 1)
                        {
                            powerupPatience = 4;
                        }
                        else if(j == 2)
                        {
                            powerupPatience = 6;
                        }
                        else if(j == 3)
                        {
                            powerupPatience = 10;
                        }
                    }
                    else if(i == 2)
                    {
                        //wall 
                        if (LevelData.Instance.chapter == 0)
                        {
                            itemPos = new Vector3(-325, 75, 810);
                            Special = Instantiate(powerupPrefab, itemPos, gameObject.transform.rotation) as GameObject;
                            Special.GetComponent<tk2dSpriteAnimator>().Play("bookshelves_" + (j + 1));
                            Special.transform.parent = wall.transform;
                        }
                        else if (LevelData.Instance.chapter == 1)
                        {
                            itemPos = new Vector3(382, 175, 810);
                            Special = Instantiate(powerupPrefab, itemPos, gameObject.transform.rotation) as GameObject;
                            Special.GetComponent<tk2dSpriteAnimator>().Play("painting_" + (j + 1));
                            Special.transform.parent = wall.transform;
                        }
                        else if (LevelData.Instance.chapter == 2)
                        {
                            itemPos = new Vector3(165, 95, 810);
                            Special = Instantiate(powerupPrefab, itemPos, gameObject.transform.rotation) as GameObject;
                            Special.GetComponent<tk2dSpriteAnimator>().Play("aquarium_" + (j + 1));
                            Special.transform.parent = wall.transform;
                        }
                        else if (LevelData.Instance.chapter == 3)
                        {
                            itemPos = new Vector3(115, 130, 810);
                            Special = Instantiate(powerupPrefab, itemPos, gameObject.transform.rotation) as GameObject;
                            Special.GetComponent<tk2dSpriteAnimator>().Play("poster_" + (j + 1));
                            Special.transform.parent = wall.transform;
                        }
                        else if (LevelData.Instance.chapter == 4)
                        {
                            itemPos = new Vector3(-250, 105, 810);
                            Special = Instantiate(powerupPrefab, itemPos, gameObject.transform.rotation) as GameObject;
                            Special.GetComponent<tk2dSpriteAnimator>().Play("jukebox_" + (j + 1));
                            Special.transform.parent = wall.transform;
                        }
                        else if (LevelData.Instance.chapter == 5)
                        {
                            itemPos = new Vector3(-175, 130, 810);
                            Special = Instantiate(powerupPrefab, itemPos, gameObject.transform.rotation) as GameObject;
                            Special.GetComponent<tk2dSpriteAnimator>().Play("fountain_" + (j + 1));
                            Special.transform.parent = wall.transform;
                        }
                        else{
                            itemPos = new Vector3(0, 150, 810);
                            Special = Instantiate(powerupPrefab, itemPos, gameObject.transform.rotation) as GameObject;
                            Special.GetComponent<tk2dSpriteAnimator>().Play("tv_" + (j + 1));
                            Special.transform.parent = wall.transform;
                        }

                        // Reputation multiplier by tier: 0.2, 0.4, 0.6 and 1. AddReputationBonus
                        // multiplies a customer's base gain by it, so tier 3 doubles that gain.
                        if(j == 0)
                        {
                            powerupReputation = 0.2f;
                        }
                        else if(j == 1)
                        {
                            powerupReputation = 0.4f;
                        }
                        else if(j == 2)
                        {
                            powerupReputation = 0.6f;
                        }
                        else if(j == 3)
                        {
                            powerupReputation = 1f;
                        }
                    }
                    else if(i == 3)
                    {
                        //table special
                        if (LevelData.Instance.chapter == 5)
                        {
                            itemPos = new Vector3(390, 95, 250);
                        }
                        else {
                            itemPos = new Vector3(390, 75, 250);
                        }
                        // Row 3 places one prop on the pantry, slightly higher in chapter 5.
                        // Respawn tiers give 1, 2, 3 and 5, and the "cat_" animation starts after
                        // the value is set.
                        Manekineko = Instantiate(powerupPrefab, itemPos, gameObject.transform.rotation) as GameObject;
                        Manekineko.transform.parent = pantry.transform;

                        if(j == 0)
                        {
                            powerupRespawn = 1;
                        }
                        else if(j == 1)
                        {
                            powerupRespawn = 2;
                        }
                        else if(j == 2)
                        {
                            powerupRespawn = 3;
                        }
                        else if(j == 3)
                        {
                            powerupRespawn = 5;
                        }

                        Manekineko.GetComponent<tk2dSpriteAnimator>().Play("cat_" + (j + 1));
                    }
                    else if(i == 4)
                    {
                        // Row 4 spawns no prop; it only sets the recycle value (0.2, 0.4, 0.6, 1)
                        // and trashcanLevel as tier + 1.
                        if(j == 0)
                        {   
                            powerupRecycle = 0.2f;
                            trashcanLevel = 1;
                        }
                        else if(j == 1)
                        {
                            powerupRecycle = 0.4f;
                            trashcanLevel = 2;
                        }
                        else if(j == 2)
                        {
                            powerupRecycle = 0.6f;
                            trashcanLevel = 3;
                        }
                        else if(j == 3)
                        {
                            powerupRecycle = 1;
                            trashcanLevel = 4;
                        }
                    }
                    else if(i == 5)
                    {
                        if(j == 0)
                        {   
                            powerupRespawn += 1;;
                        }
                        else if(j == 1)
                        {
                            powerupRespawn += 2;
                        }
                        else if(j == 2)
                        {
                            powerupRespawn += 3;
                        }
                        else if(j == 3)
                        {
                            powerupRespawn += 4;
                        }
                    }
                    else if(i == 6)
                    {
                        if(j == 0)
                        {   
                            powerupPatience += 1;;
                        }
                        else if(j == 1)
                        {
                            powerupPatience += 2;
                        }
                        else if(j == 2)
                        {
                            powerupPatience += 3;
                        }
                        else if(j == 3)
                        {
                            powerupPatience += 5;
                        }
                    }
                    else if(i == 7)
                    {
                        if(j == 0)
                        {
                            powerupProfit += 0.1f;
                        }
                        else if(j == 1)
                        {
                            powerupProfit += 0.2f;
                        }
                        else if(j == 2)
                        {
                            powerupProfit += 0.3f;
                        }
                        else if(j == 3)
                        {
                            powerupProfit += 0.5f;
                        }
                    }

                    break;
                }
            }
        }

        //Celebrity
        if (!GameData.Instance.PurchasedArtists[LevelData.Instance.chapter])
        {
            // Celebrity props show only when the chapter's artist was bought; the sprite name then
            // begins with the chapter number, e.g. "3_..." for chapter 3.
            CelebrityProps.SetActive(false);
        }
        else {
            CelebrityProps.GetComponent<tk2dSprite>().SetSprite(LevelData.Instance.chapter + "_99_0_1");
        }

        // Every level except the first gets its camera scale set here; OnGoPress starts the camera
        // animation under a similar rule.
        if (LevelData.Instance.levelIndex != 0)
        {
            cameraAnim.SetScale();
        }
    }
    #endregion
    //------------------------------------

    #region -= NORMAL METHODS =-
    private void StartFSM()
    {
        // Registers the five nested states and enters Loadout before the stepping coroutine
        // starts, so the first Execute already has a current state.
        TFSM.Instance.RegisterState<Loadout>(typeof(LevelController));
        TFSM.Instance.RegisterState<Intro>(typeof(LevelController));
        TFSM.Instance.RegisterState<Begin>(typeof(LevelController));
        TFSM.Instance.RegisterState<Closing>(typeof(LevelController));
        TFSM.Instance.RegisterState<End>(typeof(LevelController));
        TFSM.Instance.SetState(this, typeof(Loadout));        
        LevelControllerSafeCoroutine = this.StartSafeCoroutine(ExecuteFSM());
    }

    /// <summary>
    /// Runs one state step per frame. Reputation is also checked here after each frame as a
    /// backstop to the checks inside the reputation handlers, unless one of them already ended
    /// the game during that frame.
    /// </summary>
    private IEnumerator ExecuteFSM()
    {
        fsmIsRunning = true;
        while (fsmIsRunning)
        {
            TFSM.Instance.Execute(this);
            yield return new WaitForEndOfFrame();
            if (fsmIsRunning && reputation <= 0)
            {
                Debug.Log("FSM - GameOver");
                OnGameOver();
            }
        }
    }

    /// <summary>
    /// Freezes time and clears fsmIsRunning so ExecuteFSM exits after its current wait. It then
    /// reports analytics with chapter + 1 and the level number, saves the served-customer count and
    /// checks the 100 and 500 customer thresholds.
    /// </summary>
    private void OnGameOver()
    {   
        Debug.Log("OnGameOver");

        Time.timeScale = 0;
        fsmIsRunning = false;
        gestureObj.SetActive(false);

        EventsManager.OnAnalyticsCheckGameover(LevelData.Instance.chapter + 1, LevelData.Instance.level);
        
        GameData.Instance.SaveServedCustomer();
        
        if (GameData.Instance.servedCustomerCounter >= 100)
        {
            SocialPlatformController.Instance.TriggerAchievement("ACHIEVEMENT_ID_CUSTOMERS_SERVED_1");
        }

        if (GameData.Instance.servedCustomerCounter >= 500)
        {
            SocialPlatformController.Instance.TriggerAchievement("ACHIEVEMENT_ID_CUSTOMERS_SERVED_2");
        }
        
        // isClosed stops OnPause from opening the pause screen over the game-over screen;
        // gameIsPaused keeps the pause flags consistent with the frozen time.
        gameIsPaused = true;
        isClosed = true;

        // Counts losses across replays; in this class only OnReturnMenu resets it to 0.
        LevelData.Instance.numGameover++;
        // Only the coroutine most recently stored in the shared handle is stopped.
        if (LevelControllerSafeCoroutine.IsRunning)
        {
            LevelControllerSafeCoroutine.Stop();
        }

        // Unity's null check on a GameObject field skips the screen when none is assigned.
        if(gameOverScreen)
        {
            gameOverScreen.SetActive (true);
        }
    }

    /// <summary>
    /// Removes one full bar for the chapter. Example: bar length 30 at reputation 25 gives -5,
    /// which is clamped to 0 and ends the game.
    /// </summary>
    void OnReduceHealth()
    {
        reputation -= LevelData.Instance.singleBarLength[LevelData.Instance.chapter];
        reputation = Mathf.Clamp(reputation, 0, 100);

        if (reputation <= 0)
        {
            Debug.Log("OnReduceHealth - GameOver");
            OnGameOver();
        }
    }

    void OnReduceHalfHealth()
    {
        // Half a bar. Example: bar 30 at reputation 10 gives -5, clamped to 0, so OnGameOver runs.
        reputation -= LevelData.Instance.singleBarLength[LevelData.Instance.chapter]/2;
        reputation = Mathf.Clamp(reputation, 0, 100);

        if (reputation <= 0)
        {
            Debug.Log("OnReduceHalfHealth - GameOver");
            OnGameOver();
        }
    }

    void OnCustomerRepModify(int customerState)
    {
        // States map to gains of 1/2 (state 3), 1/3 (state 2) and 1/6 (state 1) of the chapter's
        // bar length; state 0 is a loss of one full bar. Any other state leaves repAddition at 0
        // and changes nothing.
        float repAddition = 0;

        switch (customerState)
        {
            case 3:
                repAddition = LevelData.Instance.singleBarLength[LevelData.Instance.chapter]/2;
                break;
            case 2:
                repAddition = LevelData.Instance.singleBarLength[LevelData.Instance.chapter]/3;
                break;
            case 1:
                repAddition = LevelData.Instance.singleBarLength[LevelData.Instance.chapter]/6;
                break;
            case 0:
                repAddition = LevelData.Instance.singleBarLength[LevelData.Instance.chapter];
                break;
            default:
                break;
        }

        if (customerState != 0)
        {
            // The reputation boost raises the immediate gain by half. Example: bar 30, state 3
            // gives 15, boosted to 22.5, so 50 becomes 72.5.
            if (LevelController.Instance.repBoostEnabled)
            {
                reputation += repAddition * 1.5f;
            }
            else {
                reputation += repAddition;
            }

            if (LevelController.Instance.powerupReputation > 0)
            {
                // A 0.3-second tween that moves the object to its current x works as a timer, so
                // the bonus lands after the clamp below. The bonus uses the unboosted repAddition:
                // 15 × 0.4 = 6, so 72.5 becomes 78.5.
                transform.DOMoveX(transform.position.x, 0.3f).OnComplete(() =>
                    {
                        AddReputationBonus(repAddition); 
                    }
                );
            }
        }
        else {
            reputation -= repAddition;
        }

        // The clamp runs before the delayed bonus lands, so AddReputationBonus clamps again.
        reputation = Mathf.Clamp(reputation, 0, 100);

        if (reputation <= 0)
        {
            Debug.Log("OnCustomerRepModify - GameOver");
            OnGameOver();
        }
    }

    /// <summary>
    /// Re-reads powerupReputation when the delayed call fires and clamps again, since the bonus
    /// arrives after OnCustomerRepModify's own clamp.
    /// </summary>
    void AddReputationBonus(float bonus)
    {
        if (LevelController.Instance.powerupReputation > 0)
        {
            reputation += bonus * LevelController.Instance.powerupReputation;
            reputation = Mathf.Clamp(reputation, 0, 100);
        }
    }

    /// <summary>
    /// Losing focus pauses only once the loadout has closed, using the same guarded path as Escape.
    /// </summary>
    void OnApplicationFocus(bool focusStatus)
    {
        if (!focusStatus && loadoutIsClosed)
        {
            OnPause();         
        }
    }
    #endregion
    //------------------------------------
    
    #region -= EVENTS =-
    void OnPause()
    {
        // Pauses only when no summary screen exists, the game isn't already paused and the level
        // isn't closed. Clearing timerIsRunning ends StartTimer unless OnResume sets it back
        // before the frozen wait finishes.
        if(!summaryScreen && !gameIsPaused && !isClosed)
        {
            AudioController.Play ("button_next");
            gestureObj.SetActive(false);
            timerIsRunning = false;
            Time.timeScale = 0;
            gameIsPaused = true;
            pauseScreen.SetActive (true);
        }
    }

    void OnReturnMenu()
    {
        AudioController.Play ("button_next");
        LevelData.Instance.numGameover = 0;
        // Time.timeScale is global and survives a scene load, so it is restored before leaving, in
        // case it was frozen by pause, game over or End.
        Time.timeScale = 1;
        Application.LoadLevel ("RCWorldMap");
    }

    void OnReset()
    {
        AudioController.Play("button_next");
        EventsManager.OnAnalyticsCheckReplay(LevelData.Instance.chapter+1, LevelData.Instance.level);

        Debug.Log("OnReset");
        Time.timeScale = 1;
        // Stops the last stored coroutine before reloading the game scene with timeScale restored.
        if (LevelControllerSafeCoroutine.IsRunning)
        {
            LevelControllerSafeCoroutine.Stop();
        }
        Application.LoadLevel("RCGame");
    }

    void OnResume()
    {
        AudioController.Play ("button_next");
        // Restores timerIsRunning while StartTimer is still held in its one-second wait by
        // timeScale 0, so the countdown loop carries on instead of ending.
        timerIsRunning = true;
        Time.timeScale = 1;
        gameIsPaused = false;

        // Gestures return only if play had started or the tutorial is running, so resuming during
        // the start banner leaves them off.
        if (gameIsStarted || isTutorial)
        {
            gestureObj.SetActive(true);
        }

        pauseScreen.SetActive (false);
    }

    void OnGoPress()
    {
        AudioController.Play("button_next");
        // Destroys the loadout panel and the Go button, then sends one analytics event for each
        // enabled boost.
        Destroy(loadout);
        goButton.SetActive(false);

        EventsManager.UpdateOcha();

        if (coinBoostEnabled)
        {
            EventsManager.OnAnalyticsCheckPowerUp(LevelData.Instance.chapter+1, LevelData.Instance.level, "Revenue");
        }
        if (ochaBoostEnabled)
        {
            EventsManager.OnAnalyticsCheckPowerUp(LevelData.Instance.chapter+1, LevelData.Instance.level, "Ocha");
        }
        if (repBoostEnabled)
        {
            EventsManager.OnAnalyticsCheckPowerUp(LevelData.Instance.chapter+1, LevelData.Instance.level, "Reputation");
        }

        // The camera animation plays only on normal levels, not on the first level or in
        // competitions.
        if (LevelData.Instance.levelIndex != 0 && !LevelData.Instance.isCompetition)
        {
            cameraAnim.StartAnimation();
        }
    }

    /// <summary>
    /// Setting loadoutIsClosed is what moves the Loadout state on, and it also unlocks Escape and
    /// focus-loss pausing.
    /// </summary>
    public void StartGame()
    {
        loadoutIsClosed = true;
        pauseButton.enabled = true;
    }

    /// <summary>
    /// Decrements once per second of scaled time, with the first decrement immediate: 120 becomes
    /// 119 at once and reaches 0 after 120 decrements, ending the loop. Begin watches
    /// gameTimeInSecond reaching 0.
    /// </summary>
    IEnumerator StartTimer()
    {
        timerIsRunning = true;

        while (timerIsRunning)
        {
            gameTimeInSecond -= 1;

            if (gameTimeInSecond <= 0)
            {
                timerIsRunning = false;
            }

            yield return new WaitForSeconds(1.0f);
        }

        yield break;
    }

    public void ButtonVideoAds()
    {
        AdsManager.Instance.ShowVideoAds();
    }

    public void OnVoiceLastOrder()
    {
        // Integer Random.Range excludes its upper bound, so the clip suffix is 1 to 3, prefixed by
        // the character gender.
        AudioController.Play(GameData.Instance.charGender + "_lastorder_" + UnityEngine.Random.Range(1, 4).ToString());
    }

    public void OnVoiceResult()
    {
        // Result clip suffix is 1 or 2; the DelayTime coroutine started after it only logs and
        // waits five seconds.
        AudioController.Play(GameData.Instance.charGender + "_result_" + UnityEngine.Random.Range(1, 3).ToString());
        this.StartSafeCoroutine(DelayTime(5f));
    }

    private IEnumerator DelayTime(float time)
    {
        Debug.Log("Coroutine DelayTime " + time);
        yield return new WaitForSeconds(time);
        yield break;
    }
    #endregion

    #region -= HELPER CLASSES =-

    #region -= STATES =-
    /// <summary>
    /// Waits, doing nothing else, until loadoutIsClosed becomes true, then hands over to Intro.
    /// </summary>
    public class Loadout : TFSMState
    {
        public override void PrepareToExecute(ITFSMClient obj)
        {
        }

        public override Type ExecuteStateLogic(ITFSMClient obj)
        {
            LevelController thisObj = obj as LevelController;
            if (thisObj.loadoutIsClosed)
            {
                return typeof(Intro);
            }
            return null;
        }

        public override void ExecutionDone(ITFSMClient obj)
        {

        }
    }

    /// <summary>
    /// On specific chapter and level pairs it shows a matching newspaper sprite with a sound.
    /// Otherwise it hides the newspaper and starts the ready banner itself; on newspaper levels the
    /// banner only starts when onStartGameE fires.
    /// </summary>
    public class Intro : TFSMState
    {
        public override void PrepareToExecute(ITFSMClient obj)
        {
            LevelController thisObj = obj as LevelController;
            // A zero-duration tween places the newspaper at local y 0 immediately.
            thisObj.newspaperObj.transform.DOLocalMoveY(0, 0);

            if (LevelData.Instance.chapter == 0 && LevelData.Instance.level == 2)
            {
                thisObj.newspaperObj.GetComponent<tk2dSprite>().spriteId = thisObj.newspaperObj.GetComponent<tk2dSprite>().GetSpriteIdByName("gamsey-newspaper");
                AudioController.Play("newspaper-crunching");
            }
            else if (LevelData.Instance.chapter == 0 && LevelData.Instance.level == 11)
            {
                thisObj.newspaperObj.GetComponent<tk2dSprite>().spriteId = thisObj.newspaperObj.GetComponent<tk2dSprite>().GetSpriteIdByName("monk-newspaper");
                AudioController.Play("newspaper-crunching");
            }
            else if (LevelData.Instance.chapter == 1 && LevelData.Instance.level == 1)
            {
                thisObj.newspaperObj.GetComponent<tk2dSprite>().spriteId = thisObj.newspaperObj.GetComponent<tk2dSprite>().GetSpriteIdByName("germione-newspaper");
                AudioController.Play("newspaper-crunching");
            }
            else if (LevelData.Instance.chapter == 1 && LevelData.Instance.level == 4)
            {
                thisObj.newspaperObj.GetComponent<tk2dSprite>().spriteId = thisObj.newspaperObj.GetComponent<tk2dSprite>().GetSpriteIdByName("bule-newspaper");
                AudioController.Play("newspaper-crunching");
            }
            else if(LevelData.Instance.chapter == 2 && LevelData.Instance.level == 1)
            {
                thisObj.newspaperObj.GetComponent<tk2dSprite>().spriteId = thisObj.newspaperObj.GetComponent<tk2dSprite>().GetSpriteIdByName("chinolas-newspaper");
                AudioController.Play("newspaper-crunching");
            }
            else if(LevelData.Instance.chapter == 2 && LevelData.Instance.level == 2)
            {
                thisObj.newspaperObj.GetComponent<tk2dSprite>().spriteId = thisObj.newspaperObj.GetComponent<tk2dSprite>().GetSpriteIdByName("sadako-newspaper");
                AudioController.Play("newspaper-crunching");
            }
            else if(LevelData.Instance.chapter == 2 && LevelData.Instance.level == 4)
            {
                thisObj.newspaperObj.GetComponent<tk2dSprite>().spriteId = thisObj.newspaperObj.GetComponent<tk2dSprite>().GetSpriteIdByName("yakuza-newspaper");
                AudioController.Play("newspaper-crunching");
            }
            else if(LevelData.Instance.chapter == 3 && LevelData.Instance.level == 1)
            {
                thisObj.newspaperObj.GetComponent<tk2dSprite>().spriteId = thisObj.newspaperObj.GetComponent<tk2dSprite>().GetSpriteIdByName("jimjunong-newspaper");
                AudioController.Play("newspaper-crunching");
            }
            else if(LevelData.Instance.chapter == 3 && LevelData.Instance.level == 4)
            {
                thisObj.newspaperObj.GetComponent<tk2dSprite>().spriteId = thisObj.newspaperObj.GetComponent<tk2dSprite>().GetSpriteIdByName("sumo-newspaper");
                AudioController.Play("newspaper-crunching");
            }
            else if(LevelData.Instance.chapter == 4 && LevelData.Instance.level == 1)
            {
                thisObj.newspaperObj.GetComponent<tk2dSprite>().spriteId = thisObj.newspaperObj.GetComponent<tk2dSprite>().GetSpriteIdByName("deolicaprio-newspaper");
                AudioController.Play("newspaper-crunching");
            }
            else if(LevelData.Instance.chapter == 4 && LevelData.Instance.level == 4)
            {
                thisObj.newspaperObj.GetComponent<tk2dSprite>().spriteId = thisObj.newspaperObj.GetComponent<tk2dSprite>().GetSpriteIdByName("idol-newspaper");
                AudioController.Play("newspaper-crunching");
            }
            else if(LevelData.Instance.chapter == 5 && LevelData.Instance.level == 1)
            {
                thisObj.newspaperObj.GetComponent<tk2dSprite>().spriteId = thisObj.newspaperObj.GetComponent<tk2dSprite>().GetSpriteIdByName("chong-newspaper");
                AudioController.Play("newspaper-crunching");
            }
            else if(LevelData.Instance.chapter == 5 && LevelData.Instance.level == 2)
            {
                thisObj.newspaperObj.GetComponent<tk2dSprite>().spriteId = thisObj.newspaperObj.GetComponent<tk2dSprite>().GetSpriteIdByName("freddy-newspaper");
                AudioController.Play("newspaper-crunching");
            }
            else if(LevelData.Instance.chapter == 6 && LevelData.Instance.level == 1)
            {
                thisObj.newspaperObj.GetComponent<tk2dSprite>().spriteId = thisObj.newspaperObj.GetComponent<tk2dSprite>().GetSpriteIdByName("hobo-newspaper");
                AudioController.Play("newspaper-crunching");
            }
            else if(LevelData.Instance.chapter == 6 && LevelData.Instance.level == 2)
            {
                thisObj.newspaperObj.GetComponent<tk2dSprite>().spriteId = thisObj.newspaperObj.GetComponent<tk2dSprite>().GetSpriteIdByName("kimmy-newspaper");
                AudioController.Play("newspaper-crunching");
            }
            else
            {
                thisObj.newspaperObj.SetActive(false);
                thisObj.ShowReadyText();
            }
        }

        public override Type ExecuteStateLogic(ITFSMClient obj)
        {
            // Stays in Intro until RemoveStartText sets gameIsStarted at the end of the banner
            // chain.
            LevelController thisObj = obj as LevelController;
            if (thisObj.gameIsStarted)
            {
                return typeof(Begin);
            }
            return null;
        }

        public override void ExecutionDone(ITFSMClient obj)
        {

        }
    }

    public class Begin : TFSMState
    {
        public override void PrepareToExecute(ITFSMClient obj)
        {
            LevelController thisObj = obj as LevelController;

            // Achievements for starting play between 11:00 and 13:59 or 19:00 and 21:59 local
            // time, since the checks are on whole hours.
            if (DateTime.Now.Hour >= 11)
            {
                if (DateTime.Now.Hour <= 13)
                {
                    SocialPlatformController.Instance.TriggerAchievement("ACHIEVEMENT_ID_GAME_TIME_1");
                }
            }

            if (DateTime.Now.Hour >= 19)
            {
                if (DateTime.Now.Hour <= 21)
                {
                    SocialPlatformController.Instance.TriggerAchievement("ACHIEVEMENT_ID_GAME_TIME_2");
                }
            }

            thisObj.gestureObj.SetActive(true);
            thisObj.isTutorial = false;
            // Customer spawning and the countdown both start here; starting the timer overwrites
            // the shared coroutine handle that ExecuteFSM was stored in.
            EventsManager.OnStartSpawn();
            thisObj.gameIsPaused = false;
            thisObj.LevelControllerSafeCoroutine = thisObj.StartSafeCoroutine(thisObj.StartTimer());
        }

        public override Type ExecuteStateLogic(ITFSMClient obj)
        {
            LevelController thisObj = obj as LevelController;
            // When time runs out, Closing is chosen if customers remain, otherwise End is entered
            // directly.
            if (thisObj.gameTimeInSecond <= 0 && !thisObj.restaurantIsEmpty)
            {
                return typeof(Closing);
            }
            else if (thisObj.gameTimeInSecond <= 0 && thisObj.restaurantIsEmpty)
            {
                return typeof(End);
            }

            return null;
        }

        public override void ExecutionDone(ITFSMClient obj)
        {

        }
    }

    public class Closing : TFSMState
    {
        public override void PrepareToExecute(ITFSMClient obj)
        {
            LevelController thisObj = obj as LevelController;
            // isClosing and the closing event tell other parts to stop taking new orders; the
            // last-order voice and banner play only if customers are still present.
            thisObj.isClosing = true;
            EventsManager.OnClosingTime();

            if (!thisObj.restaurantIsEmpty)
            {
                thisObj.OnVoiceLastOrder();
                thisObj.lastOrderText.transform.DOLocalMoveY(0, 1).SetEase(Ease.OutBounce).OnComplete(thisObj.RemoveLastOrderText);
            }
        }

        public override Type ExecuteStateLogic(ITFSMClient obj)
        {
            LevelController thisObj = obj as LevelController;
            // Closing lasts until restaurantIsEmpty becomes true.
            if (thisObj.restaurantIsEmpty)
            {
                return typeof(End);
            }
            return null;
        }

        public override void ExecutionDone(ITFSMClient obj)
        {
        }
    }

    public class End : TFSMState
    {
        public override void PrepareToExecute(ITFSMClient obj)
        {
            // Saves the served-customer count, checks the same 100/500 thresholds as OnGameOver,
            // shows an interstitial ad and counts the finished level.
            LevelController thisObj = obj as LevelController;
            thisObj.gestureObj.SetActive(false);
            Debug.Log("End - LevelController");

            GameData.Instance.SaveServedCustomer();
            Debug.Log("[Game Data] servedCustomerCounter = " + GameData.Instance.servedCustomerCounter);
            
            if (GameData.Instance.servedCustomerCounter >= 100)
            {
                SocialPlatformController.Instance.TriggerAchievement("ACHIEVEMENT_ID_CUSTOMERS_SERVED_1");
            }

            if (GameData.Instance.servedCustomerCounter >= 500)
            {
                SocialPlatformController.Instance.TriggerAchievement("ACHIEVEMENT_ID_CUSTOMERS_SERVED_2");
            }

            AdsManager.Instance.ShowIntersitialAds();

            GameData.Instance.finishedLevelCounter ++;

            AudioController.Play("win_fanfare");
            thisObj.OnVoiceResult();

            Vector3 tempPos;
            Vector3 tempPos2;
            Vector3 tempPos3 = new Vector3(20, 0, 100);
            
            // The summary screen is created only when reputation is above 0; OnPause then refuses
            // to open while it exists.
            if (thisObj.reputation > 0)
            {
                tempPos = new Vector3(2415, 375, 50);
                thisObj.summaryScreen = Instantiate(thisObj.summaryScreenPrefab, tempPos, thisObj.gameObject.transform.rotation) as GameObject;
            }

            // The starter-pack offer appears at levelIndex 6 or level 20 if the matching pack
            // hasn't been bought, both placed in front of the summary by a smaller z.
            if (LevelData.Instance.levelIndex == 6 && !GameData.Instance.isBoughtStarterPack1 && thisObj.reputation > 0)
            {
                GameObject starterPack = Resources.Load("UI/StarterPack") as GameObject;

                tempPos2 = new Vector3(2415, 375, 40);
                thisObj.starterPackScreen = Instantiate(starterPack, tempPos2, thisObj.gameObject.transform.rotation) as GameObject;
            }

            if (LevelData.Instance.level == 20 && !GameData.Instance.isBoughtStarterPack2 && thisObj.reputation > 0)
            {
                GameObject starterPack = Resources.Load("UI/StarterPack") as GameObject;

                tempPos2 = new Vector3(2415, 375, 40);
                thisObj.starterPackScreen = Instantiate(starterPack, tempPos2, thisObj.gameObject.transform.rotation) as GameObject;
            }

            // The rate-us prompt needs at least five finished levels, a level that isn't one of
            // the offer levels, no earlier rating and positive reputation. Showing it resets the
            // counter to 0.
            if (GameData.Instance.finishedLevelCounter >= 5 && LevelData.Instance.levelIndex != 6 && LevelData.Instance.level != 20 && !GameData.Instance.isAlreadyRateUs && thisObj.reputation > 0)
            {
                thisObj.rateUsScreen = Instantiate(thisObj.rateUsPrefab, tempPos3, thisObj.gameObject.transform.rotation) as GameObject;
                GameData.Instance.finishedLevelCounter = 0;
            }

            // isClosed blocks pausing, and timeScale 0 freezes gameplay. WaitForEndOfFrame ignores
            // timeScale, so ExecuteFSM keeps stepping End, which stays put because its logic
            // returns null.
            thisObj.isClosed = true;
            Time.timeScale = 0;
            thisObj.gameIsPaused = false;
        }

        public override Type ExecuteStateLogic(ITFSMClient obj)
        {
            // Returning null keeps the machine in End for the rest of the scene.
            return null;
        }

        public override void ExecutionDone(ITFSMClient obj)
        {
        }
    }
    #endregion

    #endregion
}
