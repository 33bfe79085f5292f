using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Every event in this hub is static, so a subscription outlives scene loads and the subscribing
/// object itself. A component that adds a handler should remove it with -= in OnDisable or
/// OnDestroy. Otherwise the event keeps a reference to it and later raises call into a destroyed
/// object. Nothing here needs an instance of this MonoBehaviour; all raising and subscribing goes
/// through the type.
/// </summary>
public class EventsManager : MonoBehaviour 
{
	//This is a delegate
	// Player Pressed on Physical Back
	public delegate void PhysicalBackHandler();
	//This is an event property of type event 
	public static event PhysicalBackHandler onPhysicalBackPressE;
	//This function uses the event and calls all the subscribers
	public static void OnPhysicalBackPress()
	{
		//Making sure that the listeners are still there
		if (onPhysicalBackPressE != null)
		{
			//Calling the delegates
			onPhysicalBackPressE();
		}
	}

	// Analytics
	public delegate void AnalyticsCheckProfitHandler (int chapter, int day, int profit);
	/// <summary>
	/// Handlers run in the order they were added with +=. Adding the same handler twice makes it
	/// run twice per raise, and one -= removes only the last copy.
	/// </summary>
	public static event AnalyticsCheckProfitHandler onAnalyticsCheckProfitE;
	/// <summary>
	/// Raises the profit analytics event with the values exactly as given; no range is checked, so
	/// a zero or negative profit reaches subscribers unchanged.
	/// </summary>
	public static void OnAnalyticsCheckProfit(int chapter, int day, int profit)
	{
		// With no subscribers the event field is null, and invoking it would throw
		// NullReferenceException, so raising with nobody listening is a silent no-op.
		if (onAnalyticsCheckProfitE != null)
        {
            // If one handler throws, the exception leaves this method and the handlers after it in
            // the list are not called for this raise.
            onAnalyticsCheckProfitE (chapter, day, profit);
        }
	}

	/// <summary>
	/// Same shape as the profit event; star is passed through unchecked, so subscribers must cope
	/// with any int, including zero or negative.
	/// </summary>
	public delegate void AnalyticsCheckStarGainedHandler (int chapter, int day, int star);
	/// <summary>
	/// Static event; subscribers must unsubscribe before they are destroyed, as with every event in
	/// this class.
	/// </summary>
	public static event AnalyticsCheckStarGainedHandler onAnalyticsCheckStarE;
	/// <summary>
	/// Raises the star analytics event for the given chapter and day.
	/// </summary>
	public static void OnAnalyticsCheckStar(int chapter, int day, int star)
	{
		// Skips the call when nobody is subscribed, which avoids a NullReferenceException on a
		// null delegate.
		if (onAnalyticsCheckStarE != null)
        {
            // Handlers run synchronously on the caller's thread before this method returns.
            onAnalyticsCheckStarE (chapter, day, star);
        }
	}
	
	/// <summary>
	/// upgradeName is a plain string with no check, so a null or empty name is delivered to
	/// subscribers as it is.
	/// </summary>
	public delegate void AnalyticsCheckUpgradePurchaseHandler (int chapter, int day, string upgradeName);
	/// <summary>
	/// Raised by OnAnalyticsCheckUpgrade; the event name and the raising method's name differ, so
	/// search for both when tracing it.
	/// </summary>
	public static event AnalyticsCheckUpgradePurchaseHandler onAnalyticsCheckUpgradePurchaseE;
	/// <summary>
	/// Raises the upgrade-purchase analytics event; nothing is recorded here, only forwarded.
	/// </summary>
	public static void OnAnalyticsCheckUpgrade(int chapter, int day, string upgradeName)
	{
		// No subscribers means nothing happens and no error is raised.
		if (onAnalyticsCheckUpgradePurchaseE != null)
        {
            // A throwing handler stops the rest of the invocation list for this call.
            onAnalyticsCheckUpgradePurchaseE (chapter, day, upgradeName);
        }
	}
	
	/// <summary>
	/// price is a float, so fractional prices are carried with float precision only; subscribers
	/// that need exact money values must round themselves.
	/// </summary>
	public delegate void AnalyticsCheckIAPPurchaseHandler (string iapName, float price);
	/// <summary>
	/// Raised by OnAnalyticsCheckIAP, whose name differs from the event's.
	/// </summary>
	public static event AnalyticsCheckIAPPurchaseHandler onAnalyticsCheckIAPPurchaseE;
	/// <summary>
	/// Forwards the in-app purchase name and price unchanged; a null iapName is passed through.
	/// </summary>
	public static void OnAnalyticsCheckIAP (string iapName, float price)
	{
		// Guard against invoking a null delegate when no listener is attached.
		if (onAnalyticsCheckIAPPurchaseE != null)
        {
            // Handlers run one after another in subscription order.
            onAnalyticsCheckIAPPurchaseE(iapName, price);
        }
	}
	
	/// <summary>
	/// Carries only chapter and day; the count implied by the name has to be kept by subscribers.
	/// </summary>
	public delegate void AnalyticsCheckGameoverAmountHandler (int chapter, int day);
	/// <summary>
	/// Raised by OnAnalyticsCheckGameover.
	/// </summary>
	public static event AnalyticsCheckGameoverAmountHandler onAnalyticsCheckGameoverAmountE;
	/// <summary>
	/// Raises the game-over analytics event once per call; calling it twice for one game over
	/// reports it twice.
	/// </summary>
	public static void OnAnalyticsCheckGameover (int chapter, int day)
	{
		// Nothing happens without subscribers.
		if (onAnalyticsCheckGameoverAmountE != null)
        {
            // Synchronous call; the caller waits for every handler to finish.
            onAnalyticsCheckGameoverAmountE(chapter, day);
        }
	}
	
	/// <summary>
	/// The gender is a free-form string; no set of allowed values is enforced here.
	/// </summary>
	public delegate void AnalyticsCheckCharacterGender (string charGender);
	/// <summary>
	/// Static event; unsubscribe before the listener is destroyed.
	/// </summary>
	public static event AnalyticsCheckCharacterGender onAnalyticsCheckCharacterGenderE;
	/// <summary>
	/// Forwards charGender unchanged, including null or an empty string.
	/// </summary>
	public static void OnAnalyticsCheckCharacterGender (string charGender)
	{
		// Skips the raise when nobody listens, avoiding a NullReferenceException.
		if (onAnalyticsCheckCharacterGenderE != null)
		{
			// An exception from one handler prevents later handlers from running.
			onAnalyticsCheckCharacterGenderE(charGender);
		}
	}
	
	/// <summary>
	/// powerUpName is passed as given, so spelling must match what subscribers expect.
	/// </summary>
	public delegate void AnalyticsCheckPowerUp (int chapter, int day, string powerUpName);
	/// <summary>
	/// Static event shared by the whole game.
	/// </summary>
	public static event AnalyticsCheckPowerUp onAnalyticsCheckPowerUpE;
	/// <summary>
	/// Raises the power-up analytics event for the given chapter and day.
	/// </summary>
	public static void OnAnalyticsCheckPowerUp (int chapter, int day, string powerUpName)
	{
		// No-op when there are no subscribers.
		if (onAnalyticsCheckPowerUpE != null)
		{
			// Handlers run in the order they subscribed.
			onAnalyticsCheckPowerUpE(chapter, day, powerUpName);
		}
	}

    /// <summary>
    /// Same two values as the game-over event; subscribers tell a replay from a game over only by
    /// which event they hear.
    /// </summary>
    public delegate void AnalyticsCheckReplay(int chapter, int day);
    /// <summary>
    /// Static event; a handler added twice runs twice.
    /// </summary>
    public static event AnalyticsCheckReplay onAnalyticsCheckReplayE;
    /// <summary>
    /// Raises the replay analytics event.
    /// </summary>
    public static void OnAnalyticsCheckReplay(int chapter, int day)
    {
        // Guard against a null delegate.
        if (onAnalyticsCheckReplayE != null)
        {
            // Synchronous invocation on the calling thread.
            onAnalyticsCheckReplayE(chapter, day);
        }
    }
    /// <summary>
    /// Carries the chapter but no day, unlike most analytics events here.
    /// </summary>
    public delegate void AnalyticsProgressBuyIAP (int chapter, string IAPName);
	/// <summary>
	/// Static event shared by all subscribers.
	/// </summary>
	public static event AnalyticsProgressBuyIAP onAnalyticsProgressBuyIAPE;
	/// <summary>
	/// Forwards the chapter and purchase name unchanged; IAPName may be null.
	/// </summary>
	public static void OnAnalyticsProgressBuyIAP (int chapter, string IAPName)
	{
		// Nothing is raised without subscribers.
		if (onAnalyticsProgressBuyIAPE != null)
		{
			// A throwing handler stops the handlers after it.
			onAnalyticsProgressBuyIAPE(chapter, IAPName);
		}
	}

    /// <summary>
    /// Carries a day but no chapter.
    /// </summary>
    public delegate void AnalyticsCelebrityUnlock(int day, string CelebrityName);
    /// <summary>
    /// Static event; unsubscribe in OnDestroy to avoid calls into destroyed objects.
    /// </summary>
    public static event AnalyticsCelebrityUnlock onAnalyticsCelebrityUnlockE;
    /// <summary>
    /// Raises the celebrity unlock analytics event with the name as given.
    /// </summary>
    public static void OnAnalyticsCelebrityUnlock(int day, string CelebrityName)
    {
        // No subscribers means no call and no error.
        if (onAnalyticsCelebrityUnlockE != null)
        {
            // Handlers run one by one in subscription order.
            onAnalyticsCelebrityUnlockE(day, CelebrityName);
        }
    }

    /// <summary>
    /// The amount arrives as a string, so any number formatting is decided by the caller and
    /// reaches subscribers untouched.
    /// </summary>
    public delegate void AnalyticsCheckSoftCurrency(string currentMoney);
    /// <summary>
    /// Static event.
    /// </summary>
    public static event AnalyticsCheckSoftCurrency onAnalyticsCheckSoftCurrencyE;
    /// <summary>
    /// Forwards currentMoney unchanged; an empty or non-numeric string is not rejected.
    /// </summary>
    public static void OnAnalyticsCheckSoftCurrency(string currentMoney)
    {
        // Guard against a null delegate.
        if (onAnalyticsCheckSoftCurrencyE != null)
        {
            // Synchronous call to every subscriber.
            onAnalyticsCheckSoftCurrencyE(currentMoney);
        }
    }

    /// <summary>
    /// The source is a free-form string; no fixed set of values is enforced.
    /// </summary>
    public delegate void AnalyticsSourceDiamond(string sourceDiamond);
    /// <summary>
    /// Static event shared game-wide.
    /// </summary>
    public static event AnalyticsSourceDiamond onAnalyticsSourceDiamondE;
    /// <summary>
    /// Raises the diamond source analytics event.
    /// </summary>
    public static void OnAnalyticsSourceDiamond(string sourceDiamond)
    {
        // No-op without listeners.
        if (onAnalyticsSourceDiamondE != null)
        {
            // An exception in one handler stops the remaining ones for this raise.
            onAnalyticsSourceDiamondE(sourceDiamond);
        }
    }

    /// <summary>
    /// Has the same signature as the coins interior event; only the event chosen tells subscribers
    /// which currency paid.
    /// </summary>
    public delegate void AnalyticsDiamondsInteriorUpgrade(int chapter, string interiorName);
    /// <summary>
    /// Static event.
    /// </summary>
    public static event AnalyticsDiamondsInteriorUpgrade onAnalyticsDiamondsInteriorUpgradeE;
    /// <summary>
    /// Forwards chapter and interior name unchanged.
    /// </summary>
    public static void OnAnalyticsDiamondsInteriorUpgrade(int chapter, string interiorName)
    {
        // Skips the raise when nobody is subscribed.
        if (onAnalyticsDiamondsInteriorUpgradeE != null)
        {
            // Handlers run in subscription order.
            onAnalyticsDiamondsInteriorUpgradeE(chapter, interiorName);
        }
    }

    /// <summary>
    /// Carries only a character name string.
    /// </summary>
    public delegate void Analytics9GAGChar(string charName);
    /// <summary>
    /// Static event; a duplicate subscription doubles every call.
    /// </summary>
    public static event Analytics9GAGChar onAnalytics9GAGCharE;
    /// <summary>
    /// Forwards charName unchanged, including null.
    /// </summary>
    public static void OnAnalytics9GAGChar(string charName)
    {
        // Guard against invoking a null delegate.
        if (onAnalytics9GAGCharE != null)
        {
            // Synchronous invocation.
            onAnalytics9GAGCharE(charName);
        }
    }

    /// <summary>
    /// The result is a string whose format is set by the caller; nothing here checks it.
    /// </summary>
    public delegate void AnalyticsCasinoWinLosePossibility(string result);
    /// <summary>
    /// Separate from the win-only event below, though both take the same single string.
    /// </summary>
    public static event AnalyticsCasinoWinLosePossibility onAnalyticsCasinoWinLosePossibilityE;
    /// <summary>
    /// Raises the win-or-lose analytics event.
    /// </summary>
    public static void OnAnalyticsCasinoWinLosePossibility(string result)
    {
        // No-op without subscribers.
        if (onAnalyticsCasinoWinLosePossibilityE != null)
        {
            // A throwing handler stops the ones after it.
            onAnalyticsCasinoWinLosePossibilityE(result);
        }
    }

    /// <summary>
    /// Same signature as the win-or-lose event; subscribers must pick the right one of the two.
    /// </summary>
    public delegate void AnalyticsCasinoWinPossibility(string result);
    /// <summary>
    /// Static event.
    /// </summary>
    public static event AnalyticsCasinoWinPossibility onAnalyticsCasinoWinPossibilityE;
    /// <summary>
    /// Raises the win analytics event with the result as given.
    /// </summary>
    public static void OnAnalyticsCasinoWinPossibility(string result)
    {
        // Guard against a null delegate.
        if (onAnalyticsCasinoWinPossibilityE != null)
        {
            // Handlers run in subscription order.
            onAnalyticsCasinoWinPossibilityE(result);
        }
    }

    /// <summary>
    /// An int total of diamonds, not a change; negative values are not rejected.
    /// </summary>
    public delegate void AnalyticsDiamondsTracking(int currentDiamonds);
    /// <summary>
    /// Static event shared game-wide.
    /// </summary>
    public static event AnalyticsDiamondsTracking onAnalyticsDiamondsTrackingE;
    /// <summary>
    /// Forwards the current diamond count unchanged.
    /// </summary>
    public static void OnAnalyticsDiamondsTracking(int currentDiamonds)
    {
        // Nothing is raised without listeners.
        if (onAnalyticsDiamondsTrackingE != null)
        {
            // Synchronous call to each handler.
            onAnalyticsDiamondsTrackingE(currentDiamonds);
        }
    }

    /// <summary>
    /// The day number is a string, so the caller chooses its format, for example a 1-based or
    /// 0-based count.
    /// </summary>
    public delegate void AnalyticsDailyReward(string dayNum);
    /// <summary>
    /// Static event.
    /// </summary>
    public static event AnalyticsDailyReward onAnalyticsDailyRewardE;
    /// <summary>
    /// Raises the daily reward analytics event.
    /// </summary>
    public static void OnAnalyticsDailyReward(string dayNum)
    {
        // Guard against a null delegate.
        if (onAnalyticsDailyRewardE != null)
        {
            // An exception from one handler skips the rest.
            onAnalyticsDailyRewardE(dayNum);
        }
    }

    /// <summary>
    /// Counterpart of the diamonds interior event for purchases made with coins.
    /// </summary>
    public delegate void AnalyticsCoinsInteriorUpgrade(int chapter, string interiorName);
    /// <summary>
    /// Static event.
    /// </summary>
    public static event AnalyticsCoinsInteriorUpgrade onAnalyticsCoinsInteriorUpgradeE;
    /// <summary>
    /// Forwards chapter and interior name unchanged.
    /// </summary>
    public static void OnAnalyticsCoinsInteriorUpgrade(int chapter, string interiorName)
    {
        // No-op without subscribers.
        if (onAnalyticsCoinsInteriorUpgradeE != null)
        {
            // Handlers run in subscription order.
            onAnalyticsCoinsInteriorUpgradeE(chapter, interiorName);
        }
    }

    /// <summary>
    /// ingredientName is a plain string passed as given.
    /// </summary>
    public delegate void AnalyticsIngredientsUpgrade(int chapter, string ingredientName);
    /// <summary>
    /// Static event.
    /// </summary>
    public static event AnalyticsIngredientsUpgrade onAnalyticsIngredientsUpgradeE;
    /// <summary>
    /// Raises the ingredient upgrade analytics event.
    /// </summary>
    public static void OnAnalyticsIngredientsUpgrade(int chapter, string ingredientName)
    {
        // Guard against a null delegate.
        if (onAnalyticsIngredientsUpgradeE != null)
        {
            // Synchronous call on the caller's thread.
            onAnalyticsIngredientsUpgradeE(chapter, ingredientName);
        }
    }

    /// <summary>
    /// drinkName is a plain string passed as given.
    /// </summary>
    public delegate void AnalyticsDrinksUpgrade(int chapter, string drinkName);
    /// <summary>
    /// Static event.
    /// </summary>
    public static event AnalyticsDrinksUpgrade onAnalyticsDrinksUpgradeE;
    /// <summary>
    /// Raises the drink upgrade analytics event.
    /// </summary>
    public static void OnAnalyticsDrinksUpgrade(int chapter, string drinkName)
    {
        // No-op without listeners.
        if (onAnalyticsDrinksUpgradeE != null)
        {
            // A throwing handler stops the rest of the list.
            onAnalyticsDrinksUpgradeE(chapter, drinkName);
        }
    }

    /// <summary>
    /// The date arrives as three separate ints with no validation. A call such as (31, 2, 2020) is
    /// forwarded as it is, and subscribers must decide what a date that cannot exist means.
    /// </summary>
    public delegate void AnalyticsDailyPayingUser(int currentDay, int currentMonth, int currentYear);
    /// <summary>
    /// Static event.
    /// </summary>
    public static event AnalyticsDailyPayingUser onAnalyticsDailyPayingUserE;
    /// <summary>
    /// Forwards the day, month and year in that order; swapping the day and month arguments is not
    /// detected.
    /// </summary>
    public static void OnAnalyticsDailyPayingUser(int currentDay, int currentMonth, int currentYear)
    {
        // Guard against a null delegate.
        if (onAnalyticsDailyPayingUserE != null)
        {
            // Handlers run synchronously in subscription order.
            onAnalyticsDailyPayingUserE(currentDay, currentMonth, currentYear);
        }
    }

    //This is a delegate
    // IAP Successful
    public delegate void IAPSuccessfulHandler (string productID, int productEnum);
	//This is an event property of type event 
	public static event IAPSuccessfulHandler onIAPSuccessful;
	//This function uses the event and calls all the subscribers
	public static void IAPSuccessful (string productID, int productEnum)
	{
		//Making sure that the listeners are still there
		if (onIAPSuccessful != null)
		{
			//Calling the delegates
			onIAPSuccessful (productID, productEnum);
		}
	}

	//This is a delegate
	// IAP Fail
	public delegate void IAPFailHandler (string errorMessage);
	//This is an event property of type event
	public static event IAPFailHandler onIAPFail;
	//This function uses the event and calls all the subscribers
	public static void IAPFail (string errorMessage)
	{
		//Making sure that the listeners are still there
		if (onIAPFail != null)
		{
			//Calling the delegates
			onIAPFail (errorMessage);
		}
	}

	//This is a delegate
	// IAP Restore Finished
	public delegate void IAPRestoreFinishedHandler(string message);
	//This is an event property of type event 
	public static event IAPRestoreFinishedHandler onRestoreFinished;
	//This function uses the event and calls all the subscribers
	public static void RestoreFinished (string message)
	{
		//Making sure that the listeners are still there
		if (onRestoreFinished != null)
		{
			//Calling the delegates
			onRestoreFinished (message);
		}
	}

	//This is a delegate
	// IAP Restore Failed
	public delegate void IAPRestoreFailHandler(string message);
	//This is an event property of type event 
	public static event IAPRestoreFailHandler onRestoreFail;
	//This function uses the event and calls all the subscribers
	public static void RestoreFail (string message)
	{
		//Making sure that the listeners are still there
		if (onRestoreFail != null)
		{
			//Calling the delegates
			onRestoreFail (message);
		}
	}

	//This is a delegate
	// Notification
	public delegate void NotificationHandler(string text, Dictionary<string,string> notifParams);
	//This is an event property of type event 
	public static event NotificationHandler onNotificationE;
	//This function uses the event and calls all the subscribers
	public static void OnNotification (string text, Dictionary<string,string> notifParams)
	{
		//Making sure that the listeners are still there
		if (onNotificationE != null)
		{
			//Calling the delegates
			onNotificationE(text, notifParams);
		}
	}

	// Notification Actions
	public delegate void NotificationActionHandler(string actionName);
	//This is an event property of type event 
	public static event NotificationActionHandler onNotificationActionE;
	//This function uses the event and calls all the subscribers
	public static void OnNotificationAction (string actionName)
	{
		//Making sure that the listeners are still there
		if (onNotificationActionE != null)
		{
			//Calling the delegates
			onNotificationActionE(actionName);
		}
	}

	//This is a delegate
	// On Return From Pause
	public delegate void ReturnFromPauseHandler();
	//This is an event property of type event 
	public static event ReturnFromPauseHandler onReturnFromPauseE;
	//This function uses the event and calls all the subscribers
	public static void OnReturnFromPause()
	{
		//Making sure that the listeners are still there
		if (onReturnFromPauseE != null)
		{
			//Calling the delegates
			onReturnFromPauseE();
		}
	}

	//This is a delegate
	// On Photobook Selection Cleared
	public delegate void ClearPhotobookSelectionHandler();
	//This is an event property of type event 
	public static event ClearPhotobookSelectionHandler onClearPhotobookSelectionE;
	//This function uses the event and calls all the subscribers
	public static void ClearPhotobookSelection()
	{
		//Making sure that the listeners are still there
		if (onClearPhotobookSelectionE != null)
		{
			//Calling the delegates
			onClearPhotobookSelectionE();
		}
	}
	
	//This is a delegate
	// On Photobook Selection
	public delegate void PhotobookSelectionHandler(string categoryName);
	//This is an event property of type event 
	public static event PhotobookSelectionHandler onPhotobookSelectionE;
	//This function uses the event and calls all the subscribers
	public static void OnPhotobookSelection(string categoryName)
	{
		//Making sure that the listeners are still there
		if (onPhotobookSelectionE != null)
		{
			//Calling the delegates
			onPhotobookSelectionE(categoryName);
		}
	}
	
	//This is a delegate
	// On Profile Choose 
	public delegate void ProfileChooseHandler(int index);
	//This is an event property of type event 
	public static event ProfileChooseHandler onChooseProfileE;
	//This function uses the event and calls all the subscribers
	public static void OnChooseProfile(int index)
	{
		//Making sure that the listeners are still there
		if (onChooseProfileE != null)
		{
			//Calling the delegates
			onChooseProfileE(index);
		}
	}

	//This is a delegate
	// On Level Shop Open
	public delegate void LevelShopOpenHandler();
	//This is an event property of type event 
	public static event LevelShopOpenHandler onLevelShopOpenE;
	//This function uses the event and calls all the subscribers
	public static void OnLevelShopOpen()
	{
		//Making sure that the listeners are still there
		if (onLevelShopOpenE != null)
		{
			//Calling the delegates
			onLevelShopOpenE();
		}
	}

	//This is a delegate
	// On Level Shop Close
	public delegate void LevelShopCloseHandler();
	//This is an event property of type event 
	public static event LevelShopCloseHandler onLevelShopCloseE;
	//This function uses the event and calls all the subscribers
	public static void OnLevelShopClose()
	{
		//Making sure that the listeners are still there
		if (onLevelShopCloseE != null)
		{
			//Calling the delegates
			onLevelShopCloseE();
		}
	}

	//This is a delegate
	// On Level Dialog Open
	public delegate void LevelDialogOpenHandler();
	//This is an event property of type event 
	public static event LevelDialogOpenHandler onLevelDialogOpenE;
	//This function uses the event and calls all the subscribers
	public static void OnLevelDialogOpen()
	{
		//Making sure that the listeners are still there
		if (onLevelDialogOpenE != null)
		{
			//Calling the delegates
			onLevelDialogOpenE();
		}
	}

	//This is a delegate
	// On Level Dialog Close
	public delegate void LevelDialogCloseHandler();
	//This is an event property of type event 
	public static event LevelDialogCloseHandler onLevelDialogCloseE;
	//This function uses the event and calls all the subscribers
	public static void OnLevelDialogClose()
	{
		//Making sure that the listeners are still there
		if (onLevelDialogCloseE != null)
		{
			//Calling the delegates
			onLevelDialogCloseE();
		}
	}

	//This is a delegate
	// On Level Casino Open
	public delegate void LevelCasinoOpenHandler();
	//This is an event property of type event 
	public static event LevelCasinoOpenHandler onLevelCasinoOpenE;
	//This function uses the event and calls all the subscribers
	public static void OnLevelCasinoOpen()
	{
		//Making sure that the listeners are still there
		if (onLevelCasinoOpenE != null)
		{
			//Calling the delegates
			onLevelCasinoOpenE();
		}
	}

	//This is a delegate
	// On Level Casino Close
	public delegate void LevelCasinoCloseHandler();
	//This is an event property of type event 
	public static event LevelCasinoCloseHandler onLevelCasinoCloseE;
	//This function uses the event and calls all the subscribers
	public static void OnLevelCasinoClose()
	{
		//Making sure that the listeners are still there
		if (onLevelCasinoCloseE != null)
		{
			//Calling the delegates
			onLevelCasinoCloseE();
		}
	}

	//This is a delegate
	// On World Map Back Press 
	public delegate void WorldMapBackHandler();
	//This is an event property of type event 
	public static event WorldMapBackHandler onWorldMapBackE;
	//This function uses the event and calls all the subscribers
	public static void OnWorldMapBackPress()
	{
		//Making sure that the listeners are still there
		if (onWorldMapBackE != null)
		{
			//Calling the delegates
			onWorldMapBackE();
		}
	}

	//This is a delegate
	// On Level Shop Selector
	public delegate void LevelShopSelectorHandler(float x, float y);
	//This is an event property of type event 
	public static event LevelShopSelectorHandler onLevelShopSelectorE;
	//This function uses the event and calls all the subscribers
	public static void OnLevelShopSelector(float x, float y)
	{
		//Making sure that the listeners are still there
		if (onLevelShopSelectorE != null)
		{
			//Calling the delegates
			onLevelShopSelectorE(x, y);
		}
	}

	//This is a delegate
	// Update Shop Item Description 
	public delegate void UpdateShopItemDescriptionHandler(string name, string desc, int price, bool showYen);
	//This is an event property of type event 
	public static event UpdateShopItemDescriptionHandler onUpdateShopItemDescriptionE;
	//This function uses the event and calls all the subscribers
	public static void UpdateShopItemDescription(string name, string desc, int price, bool showYen = false)
	{
		//Making sure that the listeners are still there
		if (onUpdateShopItemDescriptionE != null)
		{
			//Calling the delegates
			onUpdateShopItemDescriptionE(name, desc, price, showYen);
		}
	}

	//This is a delegate
	// Clear Item Selection
	public delegate void ClearItemSelectionHandler();
	//This is an event property of type event 
	public static event ClearItemSelectionHandler onClearItemSelectionE;
	//This function uses the event and calls all the subscribers
	public static void OnClearItemSelection()
	{
		//Making sure that the listeners are still there
		if (onClearItemSelectionE != null)
		{
			//Calling the delegates
			onClearItemSelectionE();
		}
	}

	//This is a delegate
	// Purchase Item Handler 
	public delegate void PurchaseItemHandler(int category, int itemId);
	//This is an event property of type event 
	public static event PurchaseItemHandler onPurchaseItemHandlerE;
	//This function uses the event and calls all the subscribers
	public static void OnPurchaseItem(int category, int itemId)
	{
		//Making sure that the listeners are still there
		if (onPurchaseItemHandlerE != null)
		{
			//Calling the delegates
			onPurchaseItemHandlerE(category, itemId);
		}
	}

	//This is a delegate
	// Update Current Selection In Shop
	public delegate void CheckPurchaseSelectionHandler();
	//This is an event property of type event 
	public static event CheckPurchaseSelectionHandler onCheckPurchaseSelectionE;
	//This function uses the event and calls all the subscribers
	public static void OnCheckPurchaseSelection()
	{
		//Making sure that the listeners are still there
		if (onCheckPurchaseSelectionE != null)
		{
			//Calling the delegates
			onCheckPurchaseSelectionE();
		}
	}

	//This is a delegate
	// On Update Item Button
	public delegate void UpdateItemButtonHandler();
	//This is an event property of type event 
	public static event UpdateItemButtonHandler onUpdateItemButtonE;
	//This function uses the event and calls all the subscribers
	public static void OnUpdateItemButton()
	{
		//Making sure that the listeners are still there
		if (onUpdateItemButtonE != null)
		{
			//Calling the delegates
			onUpdateItemButtonE();
		}
	}

	//This is a delegate
	// On Unlock Chapter
	public delegate void UnlockChapterHandler(int chapterIndex);
	//This is an event property of type event 
	public static event UnlockChapterHandler onUnlockChapterE;
	//This function uses the event and calls all the subscribers
	public static void OnUnlockChapter(int chapterIndex)
	{
		//Making sure that the listeners are still there
		if (onUnlockChapterE != null)
		{
			//Calling the delegates
			onUnlockChapterE(chapterIndex);
		}
	}

	//This is a delegate
	// On Show Diamond
	public delegate void ShowDiamondHandler();
	//This is an event property of type event 
	public static event ShowDiamondHandler onShowDiamondE;
	//This function uses the event and calls all the subscribers
	public static void OnShowDiamond()
	{
		//Making sure that the listeners are still there
		if (onShowDiamondE != null)
		{
			//Calling the delegates
			onShowDiamondE();
		}
	}

	//This is a delegate
	// On Hide Diamond
	public delegate void HideDiamondHandler();
	//This is an event property of type event 
	public static event HideDiamondHandler onHideDiamondE;
	//This function uses the event and calls all the subscribers
	public static void OnHideDiamond()
	{
		//Making sure that the listeners are still there
		if (onHideDiamondE != null)
		{
			//Calling the delegates
			onHideDiamondE();
		}
	}

	//This is a delegate
	// On Unselect Shop Item
	public delegate void UnselectShopItemHandler();
	//This is an event property of type event 
	public static event UnselectShopItemHandler onUnselectShopItemE;
	//This function uses the event and calls all the subscribers
	public static void OnUnselectShopItem()
	{
		//Making sure that the listeners are still there
		if (onUnselectShopItemE != null)
		{
			//Calling the delegates
			onUnselectShopItemE();
		}
	}

	//This is a delegate
	// On Purchase Ingredient
	public delegate void PurchaseIngredientHandler(bool isNormalDelivery);
	//This is an event property of type event 
	public static event PurchaseIngredientHandler onPurchaseIngredientE;
	//This function uses the event and calls all the subscribers
	public static void OnPurchaseIngredient(bool isNormalDelivery)
	{
		//Making sure that the listeners are still there
		if (onPurchaseIngredientE != null)
		{
			//Calling the delegates
			onPurchaseIngredientE(isNormalDelivery);
		}
	}

	//This is a delegate
	// On Selector Update Complete
	public delegate void SelectorUpdateCompleteHandler();
	//This is an event property of type event 
	public static event SelectorUpdateCompleteHandler onSelectorUpdateCompleteE;
	//This function uses the event and calls all the subscribers
	public static void OnSelectorUpdateComplete()
	{
		//Making sure that the listeners are still there
		if (onSelectorUpdateCompleteE != null)
		{
			//Calling the delegates
			onSelectorUpdateCompleteE();
		}
	}

	//This is a delegate
	// On Start Tutorial
	public delegate void TutorialStartHandler();
	//This is an event property of type event 
	public static event TutorialStartHandler onTutorialStartE;
	//This function uses the event and calls all the subscribers
	public static void OnTutorialStart()
	{
		//Making sure that the listeners are still there
		if (onTutorialStartE != null)
		{
			//Calling the delegates
			onTutorialStartE();
		}
	}

	//This is a delegate
	// On Close Drink Tray
	public delegate void CloseTrayDrinkHandler();
	//This is an event property of type event 
	public static event CloseTrayDrinkHandler onCloseDrinkTrayE;
	//This function uses the event and calls all the subscribers
	public static void OnCloseDrinkTray()
	{
		//Making sure that the listeners are still there
		if (onCloseDrinkTrayE != null)
		{
			//Calling the delegates
			onCloseDrinkTrayE();
		}
	}

	//This is a delegate
	// On End Tutorial
	public delegate void TutorialEndHandler();
	//This is an event property of type event 
	public static event TutorialEndHandler onTutorialEndE;
	//This function uses the event and calls all the subscribers
	public static void OnTutorialEnd()
	{
		//Making sure that the listeners are still there
		if (onTutorialEndE != null)
		{
			//Calling the delegates
			onTutorialEndE();
		}
	}

	//This is a delegate
	// Recycle Money
	public delegate void RecycleMoneyHandler(float money);
	//This is an event property of type event 
	public static event RecycleMoneyHandler onRecycleMoneyE;
	//This function uses the event and calls all the subscribers
	public static void OnGiveRecycleMoney(float money)
	{
		//Making sure that the listeners are still there
		if (onRecycleMoneyE != null)
		{
			//Calling the delegates
			onRecycleMoneyE(money);
		}
	}

	//This is a delegate
	// On Start Game
	public delegate void StartGameHandler();
	//This is an event property of type event 
	public static event StartGameHandler onStartGameE;
	//This function uses the event and calls all the subscribers
	public static void OnStartGame()
	{
		//Making sure that the listeners are still there
		if (onStartGameE != null)
		{
			//Calling the delegates
			onStartGameE();
		}
	}

	//This is a delegate
	// On Start Spawn
	public delegate void StartSpawnHandler();
	//This is an event property of type event 
	public static event StartSpawnHandler onStartSpawnE;
	//This function uses the event and calls all the subscribers
	public static void OnStartSpawn()
	{
		//Making sure that the listeners are still there
		if (onStartSpawnE != null)
		{
			//Calling the delegates
			onStartSpawnE();
		}
	}

	//This is a delegate
	// On Closing time
	public delegate void ClosingTimeHandler();
	//This is an event property of type event 
	public static event ClosingTimeHandler onClosingTimeE;
	//This function uses the event and calls all the subscribers
	public static void OnClosingTime()
	{
		//Making sure that the listeners are still there
		if (onClosingTimeE != null)
		{
			//Calling the delegates
			onClosingTimeE();
		}
	}

	//This is a delegate
	// Update Tray OrderAmount
	public delegate void UpdateTrayOrderAmountHandler();
	//This is an event property of type event 
	public static event UpdateTrayOrderAmountHandler onUpdateTrayOrderAmountE;
	//This function uses the event and calls all the subscribers
	public static void UpdateTrayOrderAmount()
	{
		//Making sure that the listeners are still there
		if (onUpdateTrayOrderAmountE != null)
		{
			//Calling the delegates
			onUpdateTrayOrderAmountE();
		}
	}

	//This is a delegate
	// Show Bowl Shadow
	public delegate void ShowBowlShadowHandler();
	//This is an event property of type event 
	public static event ShowBowlShadowHandler onShowBowlShadowE;
	//This function uses the event and calls all the subscribers
	public static void ShowBowlShadow()
	{
		//Making sure that the listeners are still there
		if (onShowBowlShadowE != null)
		{
			//Calling the delegates
			onShowBowlShadowE();
		}
	}

	//This is a delegate
	// Hide Bowl Shadow
	public delegate void HideBowlShadowHandler();
	//This is an event property of type event 
	public static event HideBowlShadowHandler onHideBowlShadowE;
	//This function uses the event and calls all the subscribers
	public static void HideBowlShadow()
	{
		//Making sure that the listeners are still there
		if (onHideBowlShadowE != null)
		{
			//Calling the delegates
			onHideBowlShadowE();
		}
	}

	//This is a delegate
	//On sumo smash
	public delegate void OnSumoSmashHandler ();
	//This is an event property of type event 
	public static event OnSumoSmashHandler onSumoSmashE;
	//This function uses the event and calls all the subscribers
	public static void OnSumoSmash ()
	{
		//Making sure that the listeners are still there
		if (onSumoSmashE != null)
		{
			//Calling the delegates
			onSumoSmashE ();
		}
	}
	
	//This is a delegate
	//for sumo enter
	public delegate void OnSumoEnterHandler (int firstSeat, int secondSeat);
	//This is an event property of type event 
	public static event OnSumoEnterHandler onSumoEnterE;
	//This is method/function that the above is an event of
	public static void OnSumoEnter (int firstSeat, int secondSeat)
	{
		//Making sure that the listeners are still there
		if (onSumoEnterE != null) 
		{
			//Calling the delegates
			onSumoEnterE (firstSeat, secondSeat);
		}
	}
	
	//This is a delegate
	//for sumo exit
	public delegate void OnSumoExitHandler (int firstSeat, int secondSeat);
	//This is an event property of type event 
	public static event OnSumoExitHandler onSumoExitE;
	//This is method/function that the above is an event of
	public static void OnSumoExit (int firstSeat, int secondSeat)
	{
		//Making sure that the listeners are still there
		if (onSumoExitE != null) 
		{
			//Calling the delegates
			onSumoExitE (firstSeat, secondSeat);
		}
	}

	//This is a delegate
	//for yakuza enter
	public delegate void OnYakuzaEnterHandler (int seat);
	//This is an event property of type event 
	public static event OnYakuzaEnterHandler onYakuzaEnterE;
	//This is method/function that the above is an event of
	public static void OnYakuzaEnter (int seat)
	{
		//Making sure that the listeners are still there
		if (onYakuzaEnterE != null) 
		{
			//Calling the delegates
			onYakuzaEnterE (seat);
		}
	}

	//This is a delegate
	//for yakuza exit
	public delegate void OnYakuzaExitHandler (int seat);
	//This is an event property of type event 
	public static event OnYakuzaExitHandler onYakuzaExitE;
	//This is method/function that the above is an event of
	public static void OnYakuzaExit (int seat)
	{
		//Making sure that the listeners are still there
		if (onYakuzaExitE != null) 
		{
			//Calling the delegates
			onYakuzaExitE (seat);
		}
	}

	//This is a delegate
	//for monk enter
	public delegate void OnMonkEnterHandler (int seat);
	//This is an event property of type event 
	public static event OnMonkEnterHandler onMonkEnterE;
	//This is method/function that the above is an event of
	public static void OnMonkEnter (int seat)
	{
		//Making sure that the listeners are still there
		if (onMonkEnterE != null) 
		{
			//Calling the delegates
			onMonkEnterE (seat);
		}
	}
	
	//This is a delegate
	//for monk exit
	public delegate void OnMonkExitHandler (int seat);
	//This is an event property of type event 
	public static event OnMonkExitHandler onMonkExitE;
	//This is method/function that the above is an event of
	public static void OnMonkExit (int seat)
	{
		//Making sure that the listeners are still there
		if (onMonkExitE != null) 
		{
			//Calling the delegates
			onMonkExitE (seat);
		}
	}

	//This is a delegate
	//for idol enter
	public delegate void OnIdolEnterHandler ();
	//This is an event property of type event 
	public static event OnIdolEnterHandler onIdolEnterE;
	//This is method/function that the above is an event of
	public static void OnIdolEnter ()
	{
		//Making sure that the listeners are still there
		if (onIdolEnterE != null) 
		{
			//Calling the delegates
			onIdolEnterE ();
		}
	}
	
	//This is a delegate
	//for idol exit
	public delegate void OnIdolExitHandler ();
	//This is an event property of type event 
	public static event OnIdolExitHandler onIdolExitE;
	//This is method/function that the above is an event of
	public static void OnIdolExit ()
	{
		//Making sure that the listeners are still there
		if (onIdolExitE != null) 
		{
			//Calling the delegates
			onIdolExitE ();
		}
	}

	//This is a delegate
	//for update Ocha
	public delegate void UpdateOchaHandler ();
	//This is an event property of type event 
	public static event UpdateOchaHandler onUpdateOchaE;
	//This is method/function that the above is an event of
	public static void UpdateOcha ()
	{
		//Making sure that the listeners are still there
		if (onUpdateOchaE != null) 
		{
			//Calling the delegates
			onUpdateOchaE ();
		}
	}
	
	//This is a delegate
	//for bowl removal
	public delegate void RemoveBowlHandler (int seat);
	//This is an event property of type event 
	public static event RemoveBowlHandler onRemoveBowlE;
	//This is method/function that the above is an event of
	public static void RemoveBowlFromSeat (int seatNumber)
	{
		//Making sure that the listeners are still there
		if (onRemoveBowlE != null) 
		{
			//Calling the delegates
			onRemoveBowlE (seatNumber);
		}
	}
	
	//This is a delegate
	//for customer removal
	public delegate void RemoveCustomerHandler (int seat);
	//This is an event property of type event 
	public static event RemoveCustomerHandler onRemoveCustomerE;
	//This is method/function that the above is an event of
	public static void RemoveCustomerFromSeat (int seatNumber)
	{
		//Making sure that the listeners are still there
		if (onRemoveCustomerE != null) 
		{
			//Calling the delegates
			onRemoveCustomerE (seatNumber);
		}
	}

	//This is a delegate
	//for half health reduce
	public delegate void ReduceHalfHealthHandler ();
	//This is an event property of type event 
	public static event ReduceHalfHealthHandler onReduceHalfHealthE;
	//This is method/function that the above is an event of
	public static void OnReduceHalfHealth ()
	{
		//Making sure that the listeners are still there
		if (onReduceHalfHealthE != null) 
		{
			//Calling the delegates
			onReduceHalfHealthE ();
		}
	}
	
	//This is a delegate
	//for customer rep change
	public delegate void ModifyCustomerRepHandler (int val);
	//This is an event property of type event 
	public static event ModifyCustomerRepHandler onModifyCustomerRepE;
	//This is method/function that the above is an event of
	public static void OnModifyRep (int val)
	{
		//Making sure that the listeners are still there
		if (onModifyCustomerRepE != null) 
		{
			//Calling the delegates
			onModifyCustomerRepE (val);
		}
	}

	//This is a delegate
	//for food drag
	public delegate void FoodDragEndHandler ();
	//This is an event property of type event 
	public static event FoodDragEndHandler onFoodDragEndE;
	//This is method/function that the above is an event of
	public static void OnFoodDragEnd ()
	{
		//Making sure that the listeners are still there
		if (onFoodDragEndE != null) 
		{
			//Calling the delegates
			onFoodDragEndE ();
		}
	}

	//This is a delegate
	//for drink drag
	public delegate void DrinkDragEndHandler ();
	//This is an event property of type event 
	public static event DrinkDragEndHandler onDrinkDragEndE;
	//This is method/function that the above is an event of
	public static void OnDrinkDragEnd ()
	{
		//Making sure that the listeners are still there
		if (onDrinkDragEndE != null) 
		{
			//Calling the delegates
			onDrinkDragEndE ();
		}
	}

	//This is a delegate
	//for drink finish processing
	public delegate void DrinkFinishProcessingHandler ();
	//This is an event property of type event 
	public static event DrinkFinishProcessingHandler onDrinkFinishProcessingE;
	//This is method/function that the above is an event of
	public static void OnDrinkFinishProcessing ()
	{
		//Making sure that the listeners are still there
		if (onDrinkFinishProcessingE != null) 
		{
			//Calling the delegates
			onDrinkFinishProcessingE ();
		}
	}
	
	//This is a delegate
	//for ingredient drag
	public delegate void IngredientDragEndHandler ();
	//This is an event property of type event 
	public static event IngredientDragEndHandler onIngredientDragEndE;
	//This is method/function that the above is an event of
	public static void OnIngredientDragEnd ()
	{
		//Making sure that the listeners are still there
		if (onIngredientDragEndE != null) 
		{
			//Calling the delegates
			onIngredientDragEndE ();
		}
	}
	
	//This is a delegate
	//for empty bowl drag
	public delegate void EmptyBowlDragHandler ();
	//This is an event property of type event 
	public static event EmptyBowlDragHandler onEmptyBowlDragEndE;
	//This is method/function that the above is an event of
	public static void OnEmptyBowlDragEnd ()
	{
		//Making sure that the listeners are still there
		if (onEmptyBowlDragEndE != null) 
		{
			//Calling the delegates
			onEmptyBowlDragEndE ();
		}
	}
	
	//This is a delegate
	//for bowl destroyed
	public delegate void BowlDestroyedHandler ();
	//This is an event property of type event 
	public static event BowlDestroyedHandler onBowlDestroyedE;
	//This is method/function that the above is an event of
	public static void OnBowlDestroyed ()
	{
		//Making sure that the listeners are still there
		if (onBowlDestroyedE != null) 
		{
			//Calling the delegates
			onBowlDestroyedE ();
		}
	}
	
	//This is a delegate
	//for trash can pressed
	public delegate void TrashCanPressedHandler ();
	//This is an event property of type event 
	public static event TrashCanPressedHandler onTrashCanPressedE;
	//This is method/function that the above is an event of
	public static void OnTrashCanPressed ()
	{
		//Making sure that the listeners are still there
		if (onTrashCanPressedE != null) 
		{
			//Calling the delegates
			onTrashCanPressedE ();
		}
	}
	
	//This is a delegate
	//for adding new clean bowl 
	public delegate void AddCleanBowlHandler (string size);
	//This is an event property of type event 
	public static event AddCleanBowlHandler onAddCleanBowlE;
	//This is method/function that the above is an event of
	public static void OnAddCleanBowl (string size)
	{
		//Making sure that the listeners are still there
		if (onAddCleanBowlE != null) 
		{
			//Calling the delegates
			onAddCleanBowlE (size);
		}
	}
	
	//This is a delegate
	//for dirtiness/cleanliness change
	public delegate void UpdateDirtinessHandler (int change);
	//This is an event property of type event 
	public static event UpdateDirtinessHandler onUpdateDirtinessE;
	//This is method/function that the above is an event of
	public static void OnUpdateDirtiness (int change)
	{
		//Making sure that the listeners are still there
		if (onUpdateDirtinessE != null) 
		{
			//Calling the delegates
			onUpdateDirtinessE (change);
		}
	}
	
	//This is a delegate
	//for wealth changes
	public delegate void UpdateWealthHandler ();
	//This is an event property of type event 
	public static event UpdateWealthHandler onUpdateWealthE;
	//This is method/function that the above is an event of
	public static void OnUpdateWealth ()
	{
		//Making sure that the listeners are still there
		if (onUpdateWealthE != null) 
		{
			//Calling the delegates
			onUpdateWealthE ();
		}
	}

	//This is a delegate
	//for premium shop open
	public delegate void PremiumShopOpenHandler ();
	//This is an event property of type event 
	public static event PremiumShopOpenHandler onPremiumShopOpenE;
	//This is method/function that the above is an event of
	public static void OnPremiumShopOpen ()
	{
		//Making sure that the listeners are still there
		if (onPremiumShopOpenE != null) 
		{
			//Calling the delegates
			onPremiumShopOpenE ();
		}
	}

	//This is a delegate
	//for premium shop close
	public delegate void PremiumShopCloseHandler ();
	//This is an event property of type event 
	public static event PremiumShopCloseHandler onPremiumShopCloseE;
	//This is method/function that the above is an event of
	public static void OnPremiumShopClose ()
	{
		//Making sure that the listeners are still there
		if (onPremiumShopCloseE != null) 
		{
			//Calling the delegates
			onPremiumShopCloseE ();
		}
	}

	//This is a delegate
	//for posted notifications
	public delegate void PostNotificationHandler (int type, bool isSuccess);
	//This is an event property of type event 
	public static event PostNotificationHandler onPostNotificationE;
	//This is method/function that the above is an event of
	public static void PostNotification (int type, bool isSuccess)
	{
		//Making sure that the listeners are still there
		if (onPostNotificationE != null) 
		{
			//Calling the delegates
			onPostNotificationE (type, isSuccess);
		}
	}
}
