/*
 * Shows the end-of-round results: it reads the score and cleaned-bowl count from DishesController,
 * works out 0 to 3 stars against goalScore, records any new stars and adds the score as money in
 * GameData, then saves. A coroutine fills the score bar in 100-point steps and pops in each star
 * it passes, and the top banner slides in when the bar stops. Events from EventsManager report
 * share and video results, paying each bonus once per screen. While a notification is shown,
 * isShowingPopup blocks the menu, retry and next-level handlers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using DG.Tweening;

public class DishesSummaryScreen : MonoBehaviour
{
    public GameObject star1;
    public GameObject star2;
    public GameObject star3;

    public GameObject bright1;
    public GameObject bright2;
    public GameObject bright3;

    public GameObject score1;
    public GameObject score2;

    public GameObject totalMoney;
    public GameObject totalDiamond;

    public GameObject scoreBar;
    public GameObject starBar;

    public GameObject topText;

    /// <summary>
    /// totalStars is overwritten in Start, so its inspector value is not used for scoring.
    /// goalScore must be set in the inspector, because every star threshold and the bar width come
    /// from it.
    /// </summary>
    public int totalStars = 0;
    public int goalScore = 0;

    /// <summary>
    /// Each flag makes sure its star animates only once, even though the bar loop checks thresholds
    /// on every step.
    /// </summary>
    private bool star1HasReached = false;
    private bool star2HasReached = false;
    private bool star3HasReached = false;

    /// <summary>
    /// Set whenever a share or video result is shown, and cleared by OnCloseNotif or the
    /// "closePopup" action; while true, the navigation handlers do nothing.
    /// </summary>
    private bool isShowingPopup = false;
    private GameObject popupScreen;
    /// <summary>
    /// Seconds that the star pop-in tweens and the top-text slide wait before starting.
    /// </summary>
    private float delay = 0.5f;

    /// <summary>
    /// These guard the one-time rewards, so repeated share or video results on this screen pay out
    /// only the first time.
    /// </summary>
    private bool hasReceivedFBBonus = false;
    private bool hasReceivedTwitterBonus = false;

    public GameObject videoButton;

    public GameObject notificationObject;
    public tk2dTextMesh notificationText;

    void OnEnable()
    {
        // Handlers are added on enable and removed on disable in matching pairs, so a disabled
        // screen stops reacting to notifications.
        EventsManager.onPostNotificationE += OnReceivePostNotification;
        EventsManager.onNotificationActionE += OnNotificationAction;
    }

    void OnDisable()
    {
        EventsManager.onPostNotificationE -= OnReceivePostNotification;
        EventsManager.onNotificationActionE -= OnNotificationAction;
    }

    void Start()
    {
        // Resets time scale to normal, because the bar coroutine's WaitForSeconds and the DOTween
        // tweens run on scaled time and would stall at zero.
        Time.timeScale = 1.0f;

        // The video button is unlocked only if an ad is ready when the screen opens; a finished
        // video locks it again later.
        if (AdsManager.Instance.isUnityAdsReady)
        {
            videoButton.GetComponent<tk2dSprite>().SetSprite("twt-button");
            videoButton.GetComponent<tk2dButton>().enabled = true;
        }

        else
        {
            videoButton.GetComponent<tk2dSprite>().SetSprite("video-button-lock");
            videoButton.GetComponent<tk2dButton>().enabled = false;
        }

        // Stars start at zero scale so the bar coroutine can pop them up to full size.
        star1.transform.localScale = new Vector3(0, 0, 1);
        star2.transform.localScale = new Vector3(0, 0, 1);
        star3.transform.localScale = new Vector3(0, 0, 1);

        bright1.SetActive(false);
        bright2.SetActive(false);
        bright3.SetActive(false);

        // Start the score and star bar.
        StartCoroutine(StartScoreBar());

        // Update score.
        score1.GetComponent<tk2dTextMesh>().text = DishesController.Instance.score.ToString();
        score1.GetComponent<tk2dTextMesh>().Commit();

        // Update cleaned bowl number.
        score2.GetComponent<tk2dTextMesh>().text = DishesController.Instance.cleanBowlNum.ToString();
        score2.GetComponent<tk2dTextMesh>().Commit();

        // Determine total number of stars.
        if (DishesController.Instance.score >= (float)goalScore) totalStars = 3;
        else if (DishesController.Instance.score > ((float)goalScore / 3) * 2) totalStars = 2;
        else if (DishesController.Instance.score > ((float)goalScore / 3)) totalStars = 1;
        else totalStars = 0;

        // Only an improvement on this chapter's best counts. A previous best of 1 and a new result
        // of 3 adds 2 to the star total, and a lower result changes nothing.
        if (totalStars > GameData.Instance.minigameStarCollected[LevelData.Instance.chapter])
        {
            GameData.Instance.star += totalStars - GameData.Instance.minigameStarCollected[LevelData.Instance.chapter];
            GameData.Instance.minigameStarCollected[LevelData.Instance.chapter] = totalStars;
        }

        // The whole score becomes money, and the save runs after both the star update and the
        // money update.
        GameData.Instance.AddMoney(DishesController.Instance.score);
        GameData.Instance.SaveProgress();

        // Update total money and diamond.
        totalMoney.GetComponent<tk2dTextMesh>().text = "¥" + GameData.Instance.money;
        totalMoney.GetComponent<tk2dTextMesh>().Commit();

        totalDiamond.GetComponent<tk2dTextMesh>().text = GameData.Instance.diamond.ToString();
        totalDiamond.GetComponent<tk2dTextMesh>().Commit();
    }


    /// <summary>
    /// Second stage of the star animation: plays the sound, shrinks the star from full size to 0.7
    /// in 0.1 seconds, then turns on its glow. Numbers other than 1 to 3 only play the sound.
    /// </summary>
    private void DecreaseStarSize(int num)
    {
        AudioController.Play("get_star");
        switch (num)
        {
            case 1:
                star1.transform.DOScale(new Vector3(0.7f, 0.7f, star1.transform.localScale.z), 0.1f).SetEase(Ease.Linear).OnComplete(()=> 
                    {
                        this.ShowStarLight(num);
                    });
                break;
            case 2:
                star2.transform.DOScale(new Vector3(0.7f, 0.7f, star1.transform.localScale.z), 0.1f).SetEase(Ease.Linear).OnComplete(()=> 
                    {
                        this.ShowStarLight(num);
                    });
                break;
            case 3:
                star3.transform.DOScale(new Vector3(0.7f, 0.7f, star1.transform.localScale.z), 0.1f).SetEase(Ease.Linear).OnComplete(()=> 
                    {
                        this.ShowStarLight(num);
                    });
                break;
        }
    }

    /// <summary>
    /// Shows the glow behind the given star and rotates it toward 30 degrees on z over 150 seconds,
    /// looping back and forth forever.
    /// </summary>
    private void ShowStarLight(int num)
    {
        switch (num)
        {
            case 1:
                bright1.SetActive(true);
                bright1.transform.DOLocalRotate(new Vector3(bright1.transform.rotation.x, bright1.transform.rotation.y, 30), 150, RotateMode.Fast).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
                break;
            case 2:
                bright2.SetActive(true);
                bright2.transform.DOLocalRotate(new Vector3(bright2.transform.rotation.x, bright2.transform.rotation.y, 30), 150, RotateMode.Fast).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
                break;
            case 3:
                bright3.SetActive(true);
                bright3.transform.DOLocalRotate(new Vector3(bright3.transform.rotation.x, bright3.transform.rotation.y, 30), 150, RotateMode.Fast).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
                break;
        }
    }

    /// <summary>
    /// Trace with score 250 and goal 900: the first step gives 100 and a bar width of 0.11. On the
    /// next step 200 plus 100 overshoots 250, so the value snaps to 250, width 0.28. No third of
    /// the goal (300) was passed, so no star appears, and the loop ends at the score.
    /// </summary>
    IEnumerator StartScoreBar()
    {
        int currentScore = 0;

        // Stops once the displayed value reaches either the player's score or the goal, so the bar
        // never runs past full.
        while (currentScore < DishesController.Instance.score && currentScore < goalScore)
        {
            currentScore += 100;

            // The value snaps to the score as soon as the next step would overshoot it. Otherwise
            // it is capped at the goal, so the last step lands exactly on the final value.
            if (currentScore + 100 > DishesController.Instance.score)
            {
                currentScore = DishesController.Instance.score;
            }

            else if (currentScore > goalScore)
            {
                currentScore = goalScore;
            }

            // Update star.
            if (currentScore >= goalScore && !star3HasReached)
            {
                // The else-if chain fires at most one star per step, highest first. With goal 150
                // and score 150, the first step snaps straight to 150, so only star 3 animates
                // before the loop ends.
                starBar.GetComponent<tk2dSprite>().spriteId = starBar.GetComponent<tk2dSprite>().GetSpriteIdByName("bar3");
                // The star grows to full size over 0.3 seconds after the delay, and its completion
                // hands off to DecreaseStarSize for the shrink and glow.
                star3.transform.DOScale(new Vector3(1, 1, star3.transform.localScale.z), 0.3f).SetDelay(delay).SetEase(Ease.Linear).OnComplete(()=> 
                    {
                        this.DecreaseStarSize(3);
                    });
                star3HasReached = true;
            }

            else if (currentScore > ((float)goalScore / 3) * 2 && !star2HasReached)
            {
                starBar.GetComponent<tk2dSprite>().spriteId = starBar.GetComponent<tk2dSprite>().GetSpriteIdByName("bar4");
                star2.transform.DOScale(new Vector3(1, 1, star2.transform.localScale.z), 0.3f).SetDelay(delay).SetEase(Ease.Linear).OnComplete(()=> 
                    {
                        this.DecreaseStarSize(2);
                    });
                star2HasReached = true;
            }

            else if (currentScore > ((float)goalScore / 3) && !star1HasReached)
            {
                starBar.GetComponent<tk2dSprite>().spriteId = starBar.GetComponent<tk2dSprite>().GetSpriteIdByName("bar5");
                star1.transform.DOScale(new Vector3(1, 1, star1.transform.localScale.z), 0.3f).SetDelay(delay).SetEase(Ease.Linear).OnComplete(()=> 
                    {
                        this.DecreaseStarSize(1);
                    });
                star1HasReached = true;
            }

            // Scale score bar.
            float barScale = (float)currentScore / goalScore;
            barScale = Mathf.Clamp01(barScale);
            scoreBar.transform.localScale = new Vector3(barScale, 1, 1);

            // One step every 0.05 seconds, so 900 points take about nine steps.
            yield return new WaitForSeconds(0.05f);
        }

        // With a zero score the loop never runs and the bar would keep its authored scale, so it
        // is set to nearly zero width here.
        if (DishesController.Instance.score == 0) scoreBar.transform.localScale = new Vector3(0.0000000001f, 1, 1);

        ShowTopText();
    }

    /// <summary>
    /// Picks the banner by totalStars, with 0 and 1 sharing the same sprite; any other value leaves
    /// the sprite as it was. It then slides the banner to world y 575.
    /// </summary>
    private void ShowTopText()
    {
        Debug.Log("masuk sini");
        tk2dSprite topTextSprite = topText.GetComponent<tk2dSprite>();

        switch (totalStars)
        {
            case 0:
                topTextSprite.spriteId = topTextSprite.GetSpriteIdByName("not_bad");
                break;
            case 1:
                topTextSprite.spriteId = topTextSprite.GetSpriteIdByName("not_bad");
                break;
            case 2:
                topTextSprite.spriteId = topTextSprite.GetSpriteIdByName("good_job");
                break;
            case 3:
                topTextSprite.spriteId = topTextSprite.GetSpriteIdByName("perfect");
                break;
        }


        topText.transform.DOMoveY(575, 0.1f, false).SetDelay(delay).SetEase(Ease.Linear);

    }

    /// <summary>
    /// Like the other navigation handlers, this is ignored while a notification is open and
    /// restores normal time before loading the scene.
    /// </summary>
    void OnReturnMenu()
    {
        if (isShowingPopup == false)
        {
            Time.timeScale = 1.0f;
            Application.LoadLevel("RCWorldMap");
        }
    }

    void OnRetry()
    {
        if (isShowingPopup == false)
        {
            Time.timeScale = 1.0f;
            Application.LoadLevel("RCDishes");
        }
    }

    void OnNextLevel()
    {
        if (isShowingPopup == false)
        {
            // Always jumps to level 11, with the index computed as chapter × 20 + 10. For example,
            // chapter 2 gives index 50.
            LevelData.Instance.level = 11;
            LevelData.Instance.levelIndex = LevelData.Instance.chapter * 20 + (LevelData.Instance.level - 1);
            Application.LoadLevel("RCGame");
            Time.timeScale = 1.0f;
        }
    }

    /// <summary>
    /// Type 0 is treated as a share result and any other type as a video result. Every branch shows
    /// the notification and sets isShowingPopup, which blocks navigation until it is closed.
    /// </summary>
    private void OnReceivePostNotification(int type, bool isSuccess)
    {
        // Show notification in-game
        notificationObject.SetActive(true);

        if (type == 0)
        {
            if (isSuccess == true)
            {
                isShowingPopup = true;

                if (hasReceivedFBBonus == false)
                {
                    Debug.Log("Bonus sharing");

                    // The localized text stores line breaks as a literal backslash-n, so they are
                    // turned into real newlines before display.
                    notificationText.text = Localization.Get("popupPostSuccessWithBonus").Replace("\\n", "\n");
                    notificationText.Commit();

                    // The bonus is a tenth of the score using integer division, so a score of 1234
                    // pays 123.
                    GameData.Instance.AddMoney(DishesController.Instance.score / 10);
                    EventsManager.OnUpdateWealth();

                    // Update total money.
                    totalMoney.GetComponent<tk2dTextMesh>().text = "¥" + GameData.Instance.money;
                    totalMoney.GetComponent<tk2dTextMesh>().Commit();

                    hasReceivedFBBonus = true;
                }

                else
                {
                    notificationText.text = Localization.Get("popupPostSuccess").Replace("\\n", "\n");
                    notificationText.Commit();
                }
            }

            else
            {
                isShowingPopup = true;

                notificationText.text = Localization.Get("popupPostFailed");
                notificationText.Commit();
            }
        }

        else
        {
            if (isSuccess == true)
            {
                isShowingPopup = true;

                if (hasReceivedTwitterBonus == false)
                {
                    // The first successful video pays one diamond, refreshes the displayed total
                    // and reports the source. Both success branches then lock the video button.
                    notificationText.text = "Thanks for\nwatching video\n" + "You got 1 diamond";
                    notificationText.Commit();

                    GameData.Instance.AddDiamond(1);

                    EventsManager.OnUpdateWealth();
                    EventsManager.OnAnalyticsSourceDiamond ("Video Ads");

                    totalDiamond.GetComponent<tk2dTextMesh>().text = GameData.Instance.diamond.ToString();
                    totalDiamond.GetComponent<tk2dTextMesh>().Commit();

                    hasReceivedTwitterBonus = true;

                    videoButton.GetComponent<tk2dSprite>().SetSprite("video-button-lock");
                    videoButton.GetComponent<tk2dButton>().enabled = false;
                }

                else
                {
                    notificationText.text = "Thanks for\nwatching video";
                    notificationText.Commit();

                    videoButton.GetComponent<tk2dSprite>().SetSprite("video-button-lock");
                    videoButton.GetComponent<tk2dButton>().enabled = false;
                }
            }

            else
            {
                isShowingPopup = true;

                notificationText.text = "Video is\nnot available";
                notificationText.Commit();
            }
        }
    }

    /// <summary>
    /// Only asks AdsManager to play a video; any result is handled in OnReceivePostNotification
    /// when that event arrives.
    /// </summary>
    void OnVideoButton()
    {
        Debug.Log("OnVideoButton");

        AdsManager.Instance.ShowVideoAds();
    }

    /// <summary>
    /// "closePopup" clears the blocking flag and destroys popupScreen if one is set; other action
    /// names are ignored.
    /// </summary>
    void OnNotificationAction(string actionName)
    {
        switch (actionName)
        {
            case "closePopup":
                isShowingPopup = false;
                if (popupScreen != null) Destroy(popupScreen);
                break;
        }
    }

    /// <summary>
    /// Hides the notification and clears the flag, which lets the navigation buttons work again.
    /// </summary>
    void OnCloseNotif()
    {
        notificationObject.SetActive(false);

        isShowingPopup = false;
    }
}
