using UnityEngine;
using DG.Tweening;

public class SummaryScreenController : MonoBehaviour
{
	public GameObject star1, star2, star3;
	public GameObject bright1, bright2, bright3;
	public GameObject[] scores;
    public GameObject topText;


    int totalStars = 0;

    private float delay = 0;

    private GameObject popupScreen;
    private bool isShowingPopup = false;
    private bool hasReceivedFBBonus = false;
    private bool hasReceivedTwitterBonus = false;
    private bool isFirstPerfect = false;

    public GameObject summaryScreenObject, promptNextLevelScreen, notificationObject;
    public tk2dTextMesh notificationText, descriptionText;

    public GameObject videoButton;

    public int profit;

    #region TrackHandler
    void OnEnable(){
        EventsManager.onPostNotificationE += OnReceivePostNotification;
        EventsManager.onNotificationActionE += OnNotificationAction;
    }

    void OnDisable(){
        EventsManager.onPostNotificationE -= OnReceivePostNotification;
        EventsManager.onNotificationActionE -= OnNotificationAction;
    }
    #endregion

    void Start(){
        Time.timeScale = 1;
        promptNextLevelScreen.SetActive(false);

        tk2dSprite sprite = videoButton.GetComponent<tk2dSprite>();
        tk2dButton button = videoButton.GetComponent<tk2dButton>();

        if(AdsManager.Instance.isUnityAdsReady){
            sprite.SetSprite("twt-button");
            button.enabled = true;
        }else{
            sprite.SetSprite("video-button-lock");
            button.enabled = false;
        }

        GameObject ocha = GameObject.FindGameObjectWithTag("Ocha");
        int ingAmount = ocha.GetComponent<Ocha>().ingredientQuantity;
        if(ingAmount > 10){
            ingAmount = 10;
        }
        // Each leftover ingredient is worth 100, and the count is capped at 10, so the bonus is at
        // most 1000. With 7 ingredients left the bonus is 700.
        int ingSurplus = ingAmount * 100;
        // The fractional part of moneyEarned is truncated here, but it is rounded up for the
        // revenue line below. Profit can therefore differ by one from the displayed figures.
        profit = (int)LevelController.Instance.moneyEarned + ingSurplus;
        
        // Money is granted in Start, so each load of this screen pays the profit once.
        GameData.Instance.AddMoney(profit);
        GameData.Instance.AddAccumulativeMoneyEarned(profit);

        star1.transform.localScale = new Vector3(0,0,1);
        star2.transform.localScale = new Vector3(0,0,1);
        star3.transform.localScale = new Vector3(0,0,1);
        bright1.SetActive(false);
        bright2.SetActive(false);
        bright3.SetActive(false);

        #region CalculateStars
        if(LevelController.Instance.repStarAcquired){
            star1.transform.DOScale(new Vector3(1,1,star1.transform.localScale.z), 0.3f).SetEase(Ease.Linear).SetDelay(delay).OnComplete(()=>{
                DecreaseStarSize(1);
            });
            totalStars++;
            // Each awarded star adds one second of delay, so earned stars pop in one after
            // another. If star 1 is skipped, star 2 starts at zero delay.
            delay++;
        }
        
        // Star 2 is always awarded, so totalStars is never below 1 and the "not_bad" branch covers
        // the lowest result.
        star2.transform.DOScale(new Vector3(1,1,star2.transform.localScale.z), 0.3f).SetEase(Ease.Linear).SetDelay(delay).OnComplete(()=>{
            DecreaseStarSize(2);
        });
        totalStars++;
        delay++;

        // Star 3 needs profit strictly above this level's requirement; a profit equal to the
        // requirement does not earn it.
        if(profit > LevelData.Instance.levelProfitRequirement[LevelData.Instance.levelIndex]){
            star3.transform.DOScale(new Vector3(1,1,star3.transform.localScale.z), 0.3f).SetEase(Ease.Linear).SetDelay(delay).OnComplete(()=>{
                DecreaseStarSize(3);
            });
            totalStars++;
            delay++;
        }

        tk2dSprite textSprite = topText.GetComponent<tk2dSprite>();
        if(totalStars == 1){
            textSprite.spriteId = textSprite.GetSpriteIdByName("not_bad");
        }else if(totalStars == 2){
            textSprite.spriteId = textSprite.GetSpriteIdByName("good_job");
        }else if(totalStars == 3){
            textSprite.spriteId = textSprite.GetSpriteIdByName("perfect");
        }

        // The title slides in only after the last awarded star has started, because it reuses the
        // accumulated delay.
        topText.transform.DOMoveY(590, 0.1f, false).SetDelay(delay).SetEase(Ease.Linear);
        
        // Only an improvement on the stored best adds stars. A replay with 2 stars after an
        // earlier 3 adds nothing, and a first 3 earned over a stored 2 adds 1.
        if(totalStars > GameData.Instance.levelStarCollected[LevelData.Instance.levelIndex]){
            // This is set only when the stored count rises, so the diamond in ShowStarLight(3) is
            // paid once per level. It is not paid on later perfect replays.
            isFirstPerfect = totalStars == 3;
            GameData.Instance.star += (totalStars - GameData.Instance.levelStarCollected[LevelData.Instance.levelIndex]);
            GameData.Instance.levelStarCollected[LevelData.Instance.levelIndex] = totalStars;
        }

        if(profit > GameData.Instance.levelHighScore[LevelData.Instance.levelIndex]){
            GameData.Instance.levelHighScore[LevelData.Instance.levelIndex] = profit;
        }

        int currentEarning = Mathf.CeilToInt(LevelController.Instance.moneyEarned);
        int currentExpense = Mathf.CeilToInt(LevelController.Instance.expenses);
        
        // Expenses are added back to earnings, so revenue is shown as a gross figure. Earnings 900
        // and expenses 150 display as 1050.
        int revenue = currentEarning + currentExpense;
        scores[0].GetComponent<tk2dTextMesh>().text = revenue.ToString();
        scores[1].GetComponent<tk2dTextMesh>().text = "-" + LevelController.Instance.expenses.ToString();
        scores[2].GetComponent<tk2dTextMesh>().text = "+" + ingSurplus.ToString();
        scores[3].GetComponent<tk2dTextMesh>().text = profit.ToString();
        scores[4].GetComponent<tk2dTextMesh>().text = GameData.Instance.levelHighScore[LevelData.Instance.levelIndex].ToString();
        scores[5].GetComponent<tk2dTextMesh>().text = "¥" + GameData.Instance.money.ToString();
        scores[6].GetComponent<tk2dTextMesh>().text = GameData.Instance.diamond.ToString();

        EventsManager.OnAnalyticsCheckProfit((LevelData.Instance.chapter+1), LevelData.Instance.level, profit);
        EventsManager.OnAnalyticsCheckStar((LevelData.Instance.chapter+1), LevelData.Instance.level, totalStars);
        AnalyticsManager.Instance.OnAnalyticsCompleteLevels((LevelData.Instance.chapter+1), LevelData.Instance.level);

        // This has to run before unlockedLevels is set below, otherwise the next level always
        // reads as unlocked and the first finish is never reported. It reads index levelIndex+1,
        // so the array must have an entry past the last level.
        if(!GameData.Instance.unlockedLevels[LevelData.Instance.levelIndex+1]){
            AnalyticsManager.Instance.OnAnalyticsFinishedLevels((LevelData.Instance.chapter+1), LevelData.Instance.level);
        }
        #endregion
        
        #region UnlockContent
        // Level 20 ends a chapter, and the next level is not unlocked from here.
        if(LevelData.Instance.level != 20){
            GameData.Instance.unlockedLevels[LevelData.Instance.levelIndex+1] = true;
        }

        if(LevelData.Instance.level == 10){
            GameData.Instance.unlockedMiniGames[LevelData.Instance.chapter] = true;
        }
        
        if(LevelData.Instance.level == 20){
            AnalyticsManager.Instance.OnAnalyticsCompleteChapters(LevelData.Instance.chapter+1);
            switch(LevelData.Instance.chapter+1){
                case 1 :
                    SocialPlatformController.Instance.TriggerAchievement("CHAPTER_1_END_ACHIEVEMENT_ID");
                    break;
                case 2 :
                    SocialPlatformController.Instance.TriggerAchievement("CHAPTER_2_END_ACHIEVEMENT_ID");
                    break;
                case 3 :
                    SocialPlatformController.Instance.TriggerAchievement("CHAPTER_3_END_ACHIEVEMENT_ID");
                    break;
                case 4 :
                    SocialPlatformController.Instance.TriggerAchievement("CHAPTER_4_END_ACHIEVEMENT_ID");
                    break;
                case 5 :
                    SocialPlatformController.Instance.TriggerAchievement("CHAPTER_5_END_ACHIEVEMENT_ID");
                    break;
            }
        }
        #endregion
        
        // Progress is saved after the stars, high score and unlocks have all been updated, so
        // every change is stored together.
        GameData.Instance.SaveProgress();
    }

    /// <summary>
    /// This runs when a star finishes its grow tween. It plays the sound, shrinks the star to 0.7,
    /// and then shows its glow.
    /// </summary>
    void DecreaseStarSize(int num){
        AudioController.Play("get_star");
        switch(num){
            case 1 :
                star1.transform.DOScale(new Vector3(0.7f,0.7f,star1.transform.localScale.z), 0.1f).SetEase(Ease.Linear).OnComplete(()=>{
                    ShowStarLight(1);
                });
                break;
            case 2 :
                star2.transform.DOScale(new Vector3(0.7f,0.7f,star2.transform.localScale.z), 0.1f).SetEase(Ease.Linear).OnComplete(()=>{
                    ShowStarLight(2);                
                });
                break;
            case 3 :
                star3.transform.DOScale(new Vector3(0.7f,0.7f,star3.transform.localScale.z), 0.1f).SetEase(Ease.Linear).OnComplete(()=>{
                    ShowStarLight(3);
                });
                break;
        }
    }

    /// <summary>
    /// The glow keeps rotating back and forth between its angle and 30 degrees. SetLoops(-1) never
    /// stops it while the object exists.
    /// </summary>
    void ShowStarLight(int num){
        switch(num){
            case 1 :
                bright1.SetActive(true);
                bright1.transform.DORotate(new Vector3(0,0,30),1, RotateMode.Fast).SetEase(Ease.Linear).SetLoops(-1,LoopType.Yoyo);
                break;
            case 2 :
                bright2.SetActive(true);
                bright2.transform.DORotate(new Vector3(0,0,30),1, RotateMode.Fast).SetEase(Ease.Linear).SetLoops(-1,LoopType.Yoyo);
                break;
            case 3 :
                bright3.SetActive(true);
                bright3.transform.DORotate(new Vector3(0,0,30),1, RotateMode.Fast).SetEase(Ease.Linear).SetLoops(-1,LoopType.Yoyo);
                // The diamond is given when the third star's glow appears, not when the stars are
                // calculated in Start.
                if(isFirstPerfect){
                    isFirstPerfect = false;
                    GameData.Instance.diamond++;
                    EventsManager.OnAnalyticsSourceDiamond("3 Stars Level");
                }
                break;
        }
    }

	/* Function touch event */
	void OnReturnMenu(){
        if(!isShowingPopup){
            Time.timeScale = 1;
            if(LevelData.Instance.isCompetition){
                Application.LoadLevel("RCMainMenu");
            }else{
                Application.LoadLevel("RCWorldMap");
            }
        }
    }

    void OnRetry(){
        if(!isShowingPopup){
            Time.timeScale = 1;
            Application.LoadLevel("RCGame");
        }
    }

    #region NextLevel
    /// <summary>
    /// This shows an upgrade hint before going on and sets isShowingPopup, which blocks the menu
    /// and retry buttons.
    /// </summary>
    void OnPromptNextLevel(){
        if(!isShowingPopup){
            summaryScreenObject.SetActive(false);
            // The upper bound of Random.Range for ints is exclusive, so this picks 1 to 4 and the
            // default case is not reached.
            int randNum = Random.Range(1,5);
            switch(randNum){
                case 1:
                    descriptionText.text = "Not enough profit?\nUpgrade your\nshop now!";
                    break;
                case 2:
                    descriptionText.text = "Can't get 3 stars?\nDecorate your\nshop now!";
                    break;
                case 3:
                    descriptionText.text = "Wanna get more money?\nGet some\nupgrades now!";
                    break;
                case 4:
                    descriptionText.text = "Your shop looks boring?\nUpgrade now!";
                    break;
                default :
                    descriptionText.text = "Not enough profit?\nUpgrade your\nshop now!";
                    break;
            }
            promptNextLevelScreen.SetActive(true);
            isShowingPopup = true;
        }
    }

    void OnNextLevel(){
        // levelIndex is incremented before the checks, so the comparison against 2 uses the new
        // index.
        LevelData.Instance.levelIndex++;

        // Level 20 of chapter index 4 is the last level in the game and leads to the ending scene.
        if(LevelData.Instance.chapter == 4 && LevelData.Instance.level == 20){
            Application.LoadLevel("RCEnding");
            Time.timeScale = 1;
        }else if(LevelData.Instance.levelIndex == 2){
            LevelData.Instance.level++;
            Application.LoadLevel("RCCutscene");
            Time.timeScale = 1;
        }else if(LevelData.Instance.level == 20){
            Application.LoadLevel("RCWorldMap");
            Time.timeScale = 1;
        }else if(LevelData.Instance.level == 10){
            Application.LoadLevel("RCDishes");
            Time.timeScale = 1;
        }else{
            LevelData.Instance.level++;
            Application.LoadLevel("RCGame");
            Time.timeScale = 1;
        }
    }

    void OnShopPress(){
        // previousLevel and TargetScene are set before the loading scene is loaded, since that
        // scene uses them to decide where to go.
        LevelData.Instance.previousLevel = "RCGame";
        Time.timeScale = 1;
        LevelData.Instance.TargetScene = "RCIngredientUpgrade";
        Application.LoadLevel("RCLoadingScreen");
    }
    #endregion

    #region SocialButtons
    /// <summary>
    /// Type 0 is a social post, and its bonus is a tenth of this level's profit, given once per
    /// screen. Type 1 is a video ad that pays 1 diamond once. Type 2 only refreshes the wealth
    /// labels.
    /// </summary>
    void OnReceivePostNotification(int type, bool isSuccess){
        notificationObject.SetActive(true);
        if(type == 0){
            if(isSuccess){
                isShowingPopup = true;
                if(!hasReceivedFBBonus){
                    notificationText.text = Localization.Get("popupPostSuccessWithBonus").Replace("\\n", "\n");
                    notificationText.Commit();
                    // Integer division drops the remainder, so a profit of 1234 pays 123.
                    GameData.Instance.AddMoney(profit/10);
                    EventsManager.OnUpdateWealth();
                    scores[5].GetComponent<tk2dTextMesh>().text = "¥"+GameData.Instance.money;
                    scores[5].GetComponent<tk2dTextMesh>().Commit();
                    hasReceivedFBBonus = true;
                }else{
                    notificationText.text = Localization.Get("popupPostSuccess").Replace("\\n", "\n");
                    notificationText.Commit();
                }

            }else{
                isShowingPopup = true;
            }
        }
        if(type == 1){
            if(isSuccess){
                isShowingPopup = true;
                if(!hasReceivedTwitterBonus){
                    notificationText.text = "Thanks for\nwatching video\nYou got 1 diamond";
                    notificationText.Commit();
                    GameData.Instance.AddDiamond(1);

                    EventsManager.OnUpdateWealth();
                    EventsManager.OnAnalyticsSourceDiamond("Video Ads");
                    scores[6].GetComponent<tk2dTextMesh>().text = GameData.Instance.diamond.ToString();
                    scores[6].GetComponent<tk2dTextMesh>().Commit();
                    hasReceivedTwitterBonus = true;

                    // The video button is locked after a successful view, so one screen pays for
                    // at most one video.
                    videoButton.GetComponent<tk2dSprite>().SetSprite("video-button-lock");
                    videoButton.GetComponent<tk2dButton>().enabled = false;
                }else{
                    notificationText.text = "Thanks for\nwatching video";
                      
                    notificationText.Commit();
                    videoButton.GetComponent<tk2dSprite>().SetSprite("video-button-lock");
                    videoButton.GetComponent<tk2dButton>().enabled = false;
                }
            }else{
                isShowingPopup = true;
                notificationText.text = "Video is\nnot available";
                notificationText.Commit();
            }
        }
        if(type == 2){
            notificationText.text = "Purchase success!";
            notificationText.Commit();
            scores[5].GetComponent<tk2dTextMesh>().text = "¥"+GameData.Instance.money;
            scores[5].GetComponent<tk2dTextMesh>().Commit();
            scores[6].GetComponent<tk2dTextMesh>().text = GameData.Instance.diamond.ToString();
            scores[6].GetComponent<tk2dTextMesh>().Commit();
        }
    }

    void OnNotificationAction(string actionName){
        switch(actionName){
            case "closePopup":
                // popupScreen is never assigned here, so this handler only clears the popup flag.
                isShowingPopup = false;
                if(popupScreen != null){
                    Destroy(popupScreen);
                }
                break;
        }
    }

    void OnVideoButton(){
        AdsManager.Instance.ShowVideoAds();
    }
    #endregion

    /// <summary>
    /// Closing the notification clears the flag and lets the menu, retry and next-level prompt work
    /// again.
    /// </summary>
    void OnCloseNotif(){
        notificationObject.SetActive(false);
        isShowingPopup = false;
    }
}
