/*
 * Runs the dish-washing minigame round: a timer-driven state machine steps through Loadout,
 * Tutorial, Intro, Begin and End, and each state polls a flag that a button callback, tween chain
 * or countdown sets. Start reads the chapter's bowl goal, fills the goal texts and disables touch
 * input and the pause button, then starts the machine, which ticks every 0.15 scaled seconds.
 * During play, each clean-bowl event from the sink adds score and stacks a bowl sprite in one of
 * three columns by size. Pause, resume and reset all set Time.timeScale, and a timeScale of 0 also
 * stalls the state machine and the countdown, because both wait in scaled time.
 */
using UnityEngine;
using System.Collections;
using System;
using Edelweiss.Coroutine;
using DG.Tweening;

/// <summary>
/// Singleton that the sponge and sink controllers reach through Instance to read gameIsPaused,
/// bowlInSink and bowlIsClean. As the TFSM client it holds the current and previous state objects.
/// </summary>
public class DishesController : SingletonMonoBehaviour<DishesController>, ITFSMClient
{
    public GameObject objCamera;
    public GameObject objSponge, objPlate;
    public GameObject summaryScreen;
    public GameObject loadout;
    public GameObject pauseScreen;
    public GameObject tutorial;
    public GameObject readyText;
    public GameObject nextButton;
    public GameObject faucetLeft;
    public GameObject water;
    public GameObject minigameText;
    public GameObject cleanText;
    public GameObject textScore;
    public GameObject textScoreBar;
    public GameObject textTime;
    /// <summary>
    /// Seconds left in the round; StartTimer counts it down and shows it as m:ss.
    /// </summary>
    public int gameTime = 60;

    public int cleanBowl;
    public float spawnDelay;
    public Vector3 spawnPosition;
    public float plateSpeed;
    /// <summary>
    /// Shared flags: SpongeController sets bowlIsClean when the bowl in the sink reaches phase 0,
    /// and SinkController clears both flags after a clean bowl is handed in.
    /// </summary>
    public bool bowlInSink;
    public bool bowlIsClean;
    /// <summary>
    /// Also set by Begin and End, and read by the sponge, sink and next-button handlers to ignore
    /// input.
    /// </summary>
    public bool gameIsPaused;
    /// <summary>
    /// Rises by 250 for every clean bowl, whatever its size.
    /// </summary>
    public int score;
    public int cleanBowlNum;

    private float lastSpawn;
    /// <summary>
    /// Each per-size count picks the full or slice sprite, and each matching position is where the
    /// next bowl of that size goes; OnAddCleanBowl advances the position after each placement.
    /// </summary>
    private int cleanBowlSmallNum;
    private int cleanBowlMediumNum;
    private int cleanBowlBigNum;
    private GameObject bowlPrefab;
    private Vector3 cleanBowlSmallPos, cleanBowlMediumPos, cleanBowlBigPos;
    /// <summary>
    /// Bowls to clean per chapter, indexed by the LevelData chapter; a chapter outside 0 to 6 makes
    /// the indexing in Start throw.
    /// </summary>
    private int[] goalAmount;
    private bool timerIsRunning;

    /// <summary>
    /// The nested states read these transition flags; the shown code only ever sets them to true.
    /// </summary>
    private bool fsmIsRunning;
    private bool introHasFinished;
    private bool GameHasFinished;
    private bool loadoutHasClosed;
    private bool tutorialHasShown;

    public GameObject gestureObj;
    public tk2dUIItem pauseButton;

    /// <summary>
    /// Holds the FSM loop's handle until Begin replaces it with the countdown's handle, so OnReset
    /// stops whichever one it holds at that moment.
    /// </summary>
    private SafeCoroutine DishesSafeCoroutine;

    private TFSMState currentState;
    private TFSMState previousState;

    public TFSMState CurrentState {
        get {
            return currentState;
        }
        set {
            currentState = value;
        }
    }

    public TFSMState PreviousState {
        get {
            return previousState;
        }
        set {
            previousState = value;
        }
    }

    /// <summary>
    /// Registers the five states for this controller type and makes Loadout the first state before
    /// the polling loop starts.
    /// </summary>
    private void StartFSM() {
        TFSM.Instance.RegisterState<Loadout>(typeof(DishesController));
        TFSM.Instance.RegisterState<Tutorial>(typeof(DishesController));
        TFSM.Instance.RegisterState<Intro>(typeof(DishesController));
        TFSM.Instance.RegisterState<Begin>(typeof(DishesController));
        TFSM.Instance.RegisterState<End>(typeof(DishesController));
        TFSM.Instance.SetState(this, typeof(Loadout));   

        DishesSafeCoroutine = this.StartSafeCoroutine(ExecuteFSM());
    }

    /// <summary>
    /// Each pass lets TFSM run the current state's logic. WaitForSeconds uses scaled time, so the
    /// loop stalls while timeScale is 0.
    /// </summary>
    IEnumerator ExecuteFSM() {
        fsmIsRunning = true;

        while (fsmIsRunning) {
            TFSM.Instance.Execute(this);
            yield return new WaitForSeconds(0.15f);
        }
    }

    // Event Handling //
    void OnEnable(){
        EventsManager.onAddCleanBowlE += OnAddCleanBowl;
    }

    void OnDisable(){
        EventsManager.onAddCleanBowlE -= OnAddCleanBowl;
    }
    // End Event Handling //

    void OnAddCleanBowl(string size){
        // Count and score rise before the text is rewritten, so the display shows the new total.
        cleanBowlNum++;
        score += 250;
        AudioController.Play("place_bowl");

        textScore.GetComponent<tk2dTextMesh>().text = cleanBowlNum.ToString();
        textScore.GetComponent<tk2dTextMesh>().Commit();
        // The score bar sprite changes only when the count equals the goal exactly, for example on
        // the sixth bowl in chapter 0; later bowls leave it as it is.
        if (cleanBowlNum == goalAmount[LevelData.Instance.chapter]) {
            textScoreBar.GetComponent<tk2dSprite>().spriteId = textScoreBar.GetComponent<tk2dSprite>().GetSpriteIdByName("bowl_number2");         
        }

        // Any size other than "big" or "medium" goes to the small branch. The first bowl in a
        // column uses the full sprite and later ones use a slice sprite. For example, the first
        // big bowl sits at y 0 and moves the next spot to y 60, and the second sits at y 60 and
        // moves it to 95. Each placement also lowers z by one.
        if(size == "big"){
            GameObject CleanBowlB = Instantiate(bowlPrefab, cleanBowlBigPos, this.gameObject.transform.rotation) as GameObject;
            if(cleanBowlBigNum == 0){
                CleanBowlB.GetComponent<tk2dSprite>().spriteId = CleanBowlB.GetComponent<tk2dSprite>().GetSpriteIdByName("bowl" + size);
                cleanBowlBigPos.y += 60;
                cleanBowlBigPos.z -= 1;
            }else{
                CleanBowlB.GetComponent<tk2dSprite>().spriteId = CleanBowlB.GetComponent<tk2dSprite>().GetSpriteIdByName("bowl" + size + "Slice");
                cleanBowlBigPos.y += 35;
                cleanBowlBigPos.z -= 1;
            }
            cleanBowlBigNum++;
        }else if(size == "medium"){
            GameObject CleanBowlM = Instantiate(bowlPrefab, cleanBowlMediumPos, this.gameObject.transform.rotation) as GameObject;
            if(cleanBowlMediumNum == 0){
                CleanBowlM.GetComponent<tk2dSprite>().spriteId = CleanBowlM.GetComponent<tk2dSprite>().GetSpriteIdByName("bowl" + size);
                cleanBowlMediumPos.y += 51;
                cleanBowlMediumPos.z -= 1;
            }else{
                CleanBowlM.GetComponent<tk2dSprite>().spriteId = CleanBowlM.GetComponent<tk2dSprite>().GetSpriteIdByName("bowl" + size + "Slice");
                cleanBowlMediumPos.y += 31;
                cleanBowlMediumPos.z -= 1;
            }
            cleanBowlMediumNum++;
        }else{
            GameObject CleanBowlS = Instantiate(bowlPrefab, cleanBowlSmallPos, this.gameObject.transform.rotation) as GameObject;
            if(cleanBowlSmallNum == 0){
                CleanBowlS.GetComponent<tk2dSprite>().spriteId = CleanBowlS.GetComponent<tk2dSprite>().GetSpriteIdByName("bowl" + size);
                cleanBowlSmallPos.y += 35;
                cleanBowlSmallPos.z -= 1;
            }else{
                CleanBowlS.GetComponent<tk2dSprite>().spriteId = CleanBowlS.GetComponent<tk2dSprite>().GetSpriteIdByName("bowl" + size + "Slice");
                cleanBowlSmallPos.y += 30;
                cleanBowlSmallPos.z -= 1;
            }
            cleanBowlSmallNum++;
        }
    }

    void Start () {
        // Chapter 0 needs 6 bowls, so its summary goal is 6 × 250 = 1500.
        goalAmount = new int[] { 6, 10, 15, 20, 25, 27, 30 };
        summaryScreen.GetComponent<DishesSummaryScreen>().goalScore = goalAmount[LevelData.Instance.chapter]*250;
        // Chapter is zero-based, so chapter 0 is shown as MiniGame 1. The "(xxx)" in the
        // CleanBowls text is replaced by the goal count.
        minigameText.GetComponent<tk2dTextMesh>().text = Localization.Get("MiniGame") + " " + (LevelData.Instance.chapter + 1);
        minigameText.GetComponent<tk2dTextMesh>().Commit();
        cleanText.GetComponent<tk2dTextMesh>().text = Localization.Get("CleanBowls").Replace("(xxx)", goalAmount[LevelData.Instance.chapter].ToString());
        cleanText.GetComponent<tk2dTextMesh>().Commit();
        // Prefab cloned for each stacked clean bowl in OnAddCleanBowl.
        bowlPrefab = Resources.Load ("Dishes/CleanBowl") as GameObject;
        cleanBowlSmallPos = new Vector3 (-500, -200, 360);
        cleanBowlMediumPos = new Vector3 (-490, -100, 380);
        cleanBowlBigPos = new Vector3 (-480, 0, 400);

        spawnPosition = new Vector3(600,-100, 100);

        // Touch gestures and the pause button stay off until RemoveStartText, although Escape and
        // focus loss can still pause before then.
        gestureObj = GameObject.Find("EasyTouch");
        gestureObj.SetActive(false);        

        pauseButton = GameObject.Find("Pause Button").GetComponent<tk2dUIItem>();
        pauseButton.enabled = false;

        StartFSM();
    }

    /// <summary>
    /// Decrements before drawing, so a gameTime of 60 shows 0:59 after the first tick, and 65 would
    /// show 1:04 with the seconds zero-padded. At 0 it sets GameHasFinished, which Begin turns into
    /// End on a later FSM tick.
    /// </summary>
    IEnumerator StartTimer(){
        timerIsRunning = true;

        while (timerIsRunning) {
            gameTime--;
            string minuteString = (gameTime / 60).ToString();
            string secondString;
            if(gameTime%60 < 10){
                secondString = "0" + (gameTime%60).ToString();
            }else{
                secondString = (gameTime%60).ToString();
            }
            textTime.GetComponent<tk2dTextMesh>().text = minuteString + ":" + secondString;
            textTime.GetComponent<tk2dTextMesh>().Commit();
            if(gameTime <= 0){
                timerIsRunning = false;
                GameHasFinished = true;                
            }
            // While paused, this 1-second wait does not advance because timeScale is 0. OnResume
            // sets timerIsRunning back before the wait ends, so the loop continues.
            yield return new WaitForSeconds(1);
        }
    }

    void LateUpdate(){
        if (Input.GetMouseButtonDown(0) && bowlInSink) {
            objSponge.GetComponent<SpongeController>().objCamera = objCamera;
            Vector3 pos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 205)); 
        }        
    }

    void Update(){   
        // The summary keeps the gameIsPaused that End set, so Escape toggles pause only in a round.
        if (Input.GetKeyDown(KeyCode.Escape) && !GameHasFinished) {
            if(!gameIsPaused){
                OnPause();
            }else{
                OnResume();
            }
        }
    }

    /// <summary>
    /// Losing focus pauses the game; regaining focus does nothing here.
    /// </summary>
    void OnApplicationFocus( bool focusStatus ) {
        if(!focusStatus){
            OnPause();
        }
    }

    /// <summary>
    /// Forces normal time so the tween runs. It then slides the ready text to y 0 over 1 second
    /// after a 1 second delay and chains to ShowGoText.
    /// </summary>
    void ShowReadyText(){
        Time.timeScale = 1;
        readyText.transform.DOLocalMoveY(0, 1.0f, false)
            .SetDelay(1)
            .SetEase(Ease.OutQuad)
            .OnComplete(ShowGoText);
    }

    void ShowGoText(){
        readyText.GetComponent<tk2dSprite>().spriteId = readyText.GetComponent<tk2dSprite>().GetSpriteIdByName("start");

        readyText.transform.DOScale(new Vector3(1.5f,1.5f,readyText.transform.localScale.z), 0.5f)
            .SetEase(Ease.OutQuad)
            .OnComplete(RemoveStartText);
    }

    /// <summary>
    /// End of the intro chain: enables gestures and the pause button and sets the flag that Intro
    /// waits for.
    /// </summary>
    void RemoveStartText(){
        readyText.SetActive(false);
        introHasFinished = true;
        gestureObj.SetActive(true);
        pauseButton.enabled = true;
    }

        /// <summary>
        /// The same button closes the loadout on its first press and the tutorial on its second;
        /// the Tutorial state shows the tutorial in between.
        /// </summary>
        void OnNextButtonPressed(){
        if(gameIsPaused){ return; }

        AudioController.Play("button_next");
        if(loadoutHasClosed){
            tutorial.SetActive(false);
            nextButton.SetActive(false);
            tutorialHasShown = true;
        }else{
            loadout.SetActive(false);
            loadoutHasClosed = true;
        }
    }

    /// <summary>
    /// Guarded, so repeated calls do nothing, for example focus loss while already paused or after
    /// End has set gameIsPaused.
    /// </summary>
    void OnPause () {
        if(!gameIsPaused){
            AudioController.Play("button_next");
            timerIsRunning = false;
            Time.timeScale = 0;
            gameIsPaused = true;
            pauseScreen.SetActive(true);
        }
    }

    /// <summary>
    /// Unguarded; it sets timerIsRunning back so that a suspended countdown keeps going once time
    /// resumes.
    /// </summary>
    void OnResume () {
        AudioController.Play("button_next");
        timerIsRunning = true;
        Time.timeScale = 1;
        gameIsPaused = false;
        pauseScreen.SetActive(false);
    }

    /// <summary>
    /// Restores timeScale before reloading, because timeScale carries over into the newly loaded
    /// scene.
    /// </summary>
    void OnReset () {
        AudioController.Play("button_next");
        Time.timeScale = 1;
        DishesSafeCoroutine.Stop();
        Application.LoadLevel("RCDishes");
    }

    /// <summary>
    /// Hides the water on entry, then returns Tutorial once the first next-button press has set
    /// loadoutHasClosed, and null before that.
    /// </summary>
    public class Loadout: TFSMState
    {
        public override void PrepareToExecute(ITFSMClient obj)
        {
            DishesController DC = obj as DishesController;
            DC.water.SetActive(false);
        }

        public override Type ExecuteStateLogic(ITFSMClient obj)
        {
            DishesController DC = obj as DishesController;
            if(DC.loadoutHasClosed == true){
                return typeof(Tutorial);
            }else{
                return null;
            }            
        }

        public override void ExecutionDone(ITFSMClient obj)
        {

        }
    }

    /// <summary>
    /// Shows the tutorial on entry and returns Intro once the second next-button press sets
    /// tutorialHasShown.
    /// </summary>
    public class Tutorial:TFSMState
    {
        public override void PrepareToExecute(ITFSMClient obj)
        {
            DishesController DC = obj as DishesController;
            DC.tutorial.SetActive(true);
        }

        public override Type ExecuteStateLogic(ITFSMClient obj)
        {
            DishesController DC = obj as DishesController;
            if(DC.tutorialHasShown == true){
                return typeof(Intro);
            }else{
                return null;
            }
        }

        public override void ExecutionDone(ITFSMClient obj)
        {

        }
    }

    /// <summary>
    /// Starts the ready/go tween chain and returns Begin after RemoveStartText sets
    /// introHasFinished.
    /// </summary>
    public class Intro:TFSMState
    {
        public override void PrepareToExecute(ITFSMClient obj)
        {
            DishesController DC = obj as DishesController;
            DC.ShowReadyText();
        }

        public override Type ExecuteStateLogic(ITFSMClient obj)
        {
            DishesController DC = obj as DishesController;
            if(DC.introHasFinished == true){
                return typeof(Begin);
            }else{
                return null;
            }
        }

        public override void ExecutionDone(ITFSMClient obj)
        {

        }
    }

    /// <summary>
    /// On entry it clears pause, switches the faucet sprite, shows the water and starts the
    /// countdown. It then returns End once the timer sets GameHasFinished.
    /// </summary>
    public class Begin:TFSMState
    {
        public override void PrepareToExecute(ITFSMClient obj)
        {
            DishesController DC = obj as DishesController;
            DC.gameIsPaused = false;
            DC.faucetLeft.GetComponent<tk2dSprite>().spriteId = DC.faucetLeft.GetComponent<tk2dSprite>().GetSpriteIdByName("tap_1");
            DC.water.SetActive(true);
            AudioController.Play("water-faucet");
            DC.DishesSafeCoroutine = DC.StartSafeCoroutine(DC.StartTimer());
        }

        public override Type ExecuteStateLogic(ITFSMClient obj)
        {
            DishesController DC = obj as DishesController;
            if(DC.GameHasFinished == true){
                return typeof(End);
            }else{
                return null;
            }
        }

        public override void ExecutionDone(ITFSMClient obj)
        {

        }
    }

    /// <summary>
    /// Final state: sets gameIsPaused to block further input, shows the summary and always returns
    /// null, so it never names a next state.
    /// </summary>
    public class End:TFSMState
    {
        public override void PrepareToExecute(ITFSMClient obj)
        {
            DishesController DC = obj as DishesController;
            DC.gameIsPaused = true;
            DC.summaryScreen.SetActive(true);
            AudioController.Play("win_fanfare");
        }

        public override Type ExecuteStateLogic(ITFSMClient obj)
        {
            return null;
        }

        public override void ExecutionDone(ITFSMClient obj)
        {

        }
    }
}
