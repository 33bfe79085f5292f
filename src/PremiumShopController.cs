/*
 * Runs the premium shop screen. The player can buy diamond, coin and ad-removal products, restore
 * purchases, rate the game for a one-time diamond, and convert diamonds into money. Every paid
 * product first opens a confirmation popup whose buttons carry action names. Those names come back
 * through OnNotificationAction, which starts the purchase with UnibillController and shows the
 * processing page. Store results arrive as EventsManager events: the handlers grant rewards in
 * GameData, save, and show a result popup. The disableAllButtons flag works as a modal lock that
 * each popup or window opener sets and the close actions clear.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;

public class PremiumShopController : UnityEngine.MonoBehaviour {

	/// <summary>
	/// Store page opened by OnRatePress through Application.OpenURL on every press, whether or not
	/// the bonus is still available.
	/// </summary>
	public const string STOREURL = "market://details?id=com.Fentaza.RamenChain";
	
	public UnityEngine.GameObject rotatingLight;
	public UnityEngine.GameObject rotatingLight2;

	/// <summary>
	/// Diamond-to-money panel: Start hides it, OnConvertDiamond opens it and OnNoConvert closes it.
	/// </summary>
	public UnityEngine.GameObject converterWindow;
	
	public UnityEngine.GameObject backButton;
	/// <summary>
	/// Shown while a purchase or restore is in flight. Each store result handler and each close
	/// action hide it again.
	/// </summary>
	public UnityEngine.GameObject processingPage;
	
	public UnityEngine.GameObject convertText;
	
	/// <summary>
	/// Set only in Start, from GameData.hasRemovedAds, so it reflects the ad state at the moment
	/// the shop opened.
	/// </summary>
	public UnityEngine.GameObject purchasedOverlay;
	
	public UnityEngine.GameObject[] shopItems;
	public UnityEngine.GameObject[] priceTexts;
	
	/// <summary>
	/// Holds the current confirmation, result or rate-bonus popup. Unity's object test on it is
	/// false once it has been destroyed, and OnPhysicalBackPress depends on that.
	/// </summary>
	private UnityEngine.GameObject popupScreen;
	/// <summary>
	/// Separate slot used only by the restore-finished popup, which is dismissed through the
	/// closePopupRestore action.
	/// </summary>
	private UnityEngine.GameObject popupScreenRestore;

	/// <summary>
	/// Modal lock. It is true while a popup, the converter or a restore is open, and every button
	/// handler except OnYesConvert, OnNoConvert and OnBackButtonPress returns early while it is
	/// set.
	/// </summary>
	private bool disableAllButtons;
	
	/// <summary>
	/// Price strings that UpdateIAPPrice copies into priceTexts. Start creates the list empty.
	/// </summary>
	private List<string> iapItems;
	
	/// <summary>
	/// Handlers are attached on enable and detached on disable, so a disabled or destroyed shop
	/// receives no popup actions, store results or back presses.
	/// </summary>
	private void OnEnable(){
		EventsManager.onNotificationActionE += this.OnNotificationAction;
		EventsManager.onIAPSuccessful += this.OnIAPSuccessful;
		EventsManager.onIAPFail += this.OnIAPFailed;
		EventsManager.onRestoreFail += this.OnPurchaseRestoreFailed;
		EventsManager.onRestoreFinished += this.OnPurchaseRestoreFinished;
		EventsManager.onPhysicalBackPressE += this.OnPhysicalBackPress;
	}
	
	private void OnDisable(){
		EventsManager.onNotificationActionE -= this.OnNotificationAction;
		EventsManager.onIAPSuccessful -= this.OnIAPSuccessful;
		EventsManager.onIAPFail -= this.OnIAPFailed;
		EventsManager.onRestoreFail -= this.OnPurchaseRestoreFailed;
		EventsManager.onRestoreFinished -= this.OnPurchaseRestoreFinished;
		EventsManager.onPhysicalBackPressE -= this.OnPhysicalBackPress;
	}
	
	private void OnDestroy(){
	}
	
	private void Start(){
		
		// Reports the money balance to analytics at most once per Start. The bands do not overlap
		// and each covers 10,000 from its threshold, so 255,000 reports "250k" while 270,000
		// reports nothing.
		long money = (long) SingletonMonoBehaviour<GameData>.Instance.money;
		
		if(money >= 100000 && money <= 110000){
			EventsManager.OnAnalyticsCheckSoftCurrency("100k");
		}

		if(money >= 250000 && money <= 260000){
			EventsManager.OnAnalyticsCheckSoftCurrency("250k");
		}
		
		if(money >= 500000 && money <= 510000){
			EventsManager.OnAnalyticsCheckSoftCurrency("500k");
		}

		if(money >= 750000 && money <= 760000){
			EventsManager.OnAnalyticsCheckSoftCurrency("750k");
		}
		
		if(money >= 1000000 && money <= 1010000){
			EventsManager.OnAnalyticsCheckSoftCurrency("1M");
		}
		
		if(money >= 1250000 && money <= 1260000){
			EventsManager.OnAnalyticsCheckSoftCurrency("1,25M");
		}
		
		if(money >= 1500000 && money <= 1510000){
			EventsManager.OnAnalyticsCheckSoftCurrency("1,5M");
		}

		if(money >= 2000000 && money <= 2010000){
			EventsManager.OnAnalyticsCheckSoftCurrency("2M");
		}
		
		if(money >= 2500000 && money <= 2510000){
			EventsManager.OnAnalyticsCheckSoftCurrency("2,5M");
		}

		if(money >= 3000000 && money <= 3010000){
			EventsManager.OnAnalyticsCheckSoftCurrency("more than 3M");
		}
		
		// Covers the ad-removal item when ads were already removed.
		if(SingletonMonoBehaviour<GameData>.Instance.hasRemovedAds){
			this.purchasedOverlay.SetActive(true);
			
		} else {
			this.purchasedOverlay.SetActive(false);
		}
		
		// Both panels start hidden, whatever their state in the scene.
		this.processingPage.SetActive(false);
		this.converterWindow.SetActive(false);
		
		// Each light spins linearly around z with infinite (-1) incremental loops, so each
		// 3-second cycle continues from where the previous one ended instead of snapping back. The
		// two lights differ only in the angle they gain per cycle.
		this.rotatingLight.transform.DORotate(new UnityEngine.Vector3(0,0,1), 3, RotateMode.Fast).SetEase(Ease.Linear).SetLoops(-1, LoopType.Incremental);
		this.rotatingLight2.transform.DORotate(new UnityEngine.Vector3(0,0,69), 3, RotateMode.Fast).SetEase(Ease.Linear).SetLoops(-1, LoopType.Incremental);
		
		// The localized text holds the yen escape and "\n" as literal characters, so both are
		// substituted by hand. Commit then makes tk2d rebuild the displayed mesh.
		string convertTextString = Localization.Get("popupConvertDiamond").Replace("\\u00A5", "¥");
		convertTextString = convertTextString.Replace("\\n", "\n");
		
		this.convertText.GetComponent<tk2dTextMesh>().text = convertTextString;
		this.convertText.GetComponent<tk2dTextMesh>().Commit();
		
		this.iapItems = new List<string>();
		
	}
	
	/// <summary>
	/// Writes entry i of iapItems into priceTexts[i], so priceTexts must have at least as many
	/// elements as iapItems. With the empty list from Start the loop writes nothing.
	/// </summary>
	private void UpdateIAPPrice(){
		for (int i=0; i<this.iapItems.Count; i++){
			this.priceTexts[i].GetComponent<tk2dTextMesh>().text = this.iapItems[i];
			this.priceTexts[i].GetComponent<tk2dTextMesh>().Commit();
		}
	}
	
	/// <summary>
	/// Receives the action name of whichever popup button was pressed. Close actions destroy the
	/// popups, show the back button, release the lock and hide the processing page. Purchase
	/// actions destroy the confirmation popup, start the store purchase and show the processing
	/// page, but they leave the lock set. The shop therefore stays blocked until the success or
	/// failure popup is dismissed with closePopup.
	/// </summary>
	private void OnNotificationAction(string actionName){
		switch(actionName){
			
			case "closePopup":
			
				if(this.popupScreen){
					Destroy(this.popupScreen);
				}
				
				if(this.popupScreenRestore){
					UnityEngine.Object.Destroy(this.popupScreenRestore);
				}
			
				this.backButton.SetActive(true);
				this.disableAllButtons = false;
				this.processingPage.SetActive(false);
				
			break;
			
			// Same reset as closePopup, sent by the restore-finished popup held in
			// popupScreenRestore.
			case "closePopupRestore":
				
				if(this.popupScreen){
					UnityEngine.Object.Destroy(this.popupScreen);
				}
				
				if(this.popupScreenRestore){
					UnityEngine.Object.Destroy(this.popupScreenRestore);
				}
				
				UnityEngine.Object.Destroy(this.popupScreenRestore);
			
				this.backButton.SetActive(true);
				this.disableAllButtons = false;
				this.processingPage.SetActive(false);
				
			break;
			
			// Each purchase case maps one action name to one store product ID. The reward is
			// chosen later in OnIAPSuccessful from the productEnum that the store event supplies,
			// not from this ID string.
			case "purchaseDiamonds1":
				UnityEngine.Object.Destroy(this.popupScreen);
			
				UnibillController.Instance.PurchaseItem("com.dorvilor.android.ramencelebrity.diamonds1");
				this.processingPage.SetActive(true);
			break;
			case "purchaseDiamonds2":
				UnityEngine.Object.Destroy(this.popupScreen);
			
				UnibillController.Instance.PurchaseItem("com.dorvilor.android.ramencelebrity.diamonds2");
				this.processingPage.SetActive(true);
			break;
			case "purchaseDiamonds3":
				UnityEngine.Object.Destroy(this.popupScreen);
			
				UnibillController.Instance.PurchaseItem("com.dorvilor.android.ramencelebrity.diamonds3");
				this.processingPage.SetActive(true);
			break;
			
			case "purchaseCoins1":
				UnityEngine.Object.Destroy(this.popupScreen);
			
				UnibillController.Instance.PurchaseItem("com.dorvilor.android.ramencelebrity.coins1");
				this.processingPage.SetActive(true);
			break;
			case "purchaseCoins2":
				UnityEngine.Object.Destroy(this.popupScreen);
			
				UnibillController.Instance.PurchaseItem("com.dorvilor.android.ramencelebrity.coins2");
				this.processingPage.SetActive(true);
			break;
			case "purchaseCoins3":
				UnityEngine.Object.Destroy(this.popupScreen);
			
				UnibillController.Instance.PurchaseItem("com.dorvilor.android.ramencelebrity.coins3");
				this.processingPage.SetActive(true);
			break;
			
			case "removeAds":
				UnityEngine.Object.Destroy(this.popupScreen);
			
				UnibillController.Instance.PurchaseItem("com.dorvilor.android.ramencelebrity.removeads");
				this.processingPage.SetActive(true);
			break;
		}
	}
	
	/// <summary>
	/// Grants by productEnum: 1 to 3 give diamonds (50/100/300), 4 to 6 give coins
	/// (100,000/300,000/500,000), 10 removes the ads. Any other value grants nothing but still
	/// saves and shows the success popup.
	/// </summary>
	private void OnIAPSuccessful(string productID, int productEnum){
		UnityEngine.Debug.Log("IAP Success");
		
		// Hides the processing page that the purchase action showed.
		this.processingPage.SetActive(false);
		
		if(productEnum == 1){
			// 50 diamonds
			SingletonMonoBehaviour<GameData>.Instance.AddDiamond(50);
			
		} else if(productEnum == 2){
			// 100 diamond
			SingletonMonoBehaviour<GameData>.Instance.AddDiamond(100);
			
		} else if(productEnum == 3){
			// 300 diamond
			SingletonMonoBehaviour<GameData>.Instance.AddDiamond(300);
			
		} else if(productEnum == 4){
			// 100,000 coin
			SingletonMonoBehaviour<GameData>.Instance.AddMoney(100000);
			
		} else if(productEnum == 5){
			// 300,000 coin
			SingletonMonoBehaviour<GameData>.Instance.AddMoney(300000);
			
		} else if(productEnum == 6){
			// 500,000 coin
			SingletonMonoBehaviour<GameData>.Instance.AddMoney(500000);
			
		} else if(productEnum == 10){
			// Remove ads
			SingletonMonoBehaviour<GameData>.Instance.hasRemovedAds = true;
		}
		
		// Saves once after whichever grant ran, so the reward is persisted before the result popup
		// appears.
		SingletonMonoBehaviour<GameData>.Instance.SaveProgress();
		
		UnityEngine.Vector3 popupScreenPosition = new UnityEngine.Vector3(0, 0, -5);
		UnityEngine.GameObject popupObj = UnityEngine.Resources.Load("UI/PopUpScreen") as UnityEngine.GameObject;
		// Kept in popupScreen so that the closePopup action and the physical back key can find and
		// destroy it.
		this.popupScreen = UnityEngine.Object.Instantiate(popupObj, popupScreenPosition, this.gameObject.transform.rotation) as UnityEngine.GameObject;
		
		Dictionary<string, string> buttonDictionary = new Dictionary<string, string>();
		// OK sends closePopup, which releases the lock taken when the purchase was confirmed and
		// shows the back button again.
		buttonDictionary.Add("OK", "closePopup");
		EventsManager.OnNotification(
			Localization.Get("popupIAPSuccess"),
			buttonDictionary
		);
	}
	
	/// <summary>
	/// A restore failure reuses the popupScreen slot and the closePopup action, unlike the finished
	/// case below.
	/// </summary>
	private void OnPurchaseRestoreFailed(string message){
		this.processingPage.SetActive(false);
		
		UnityEngine.Vector3 popupScreenPosition = new UnityEngine.Vector3(0, 0, -5);
		UnityEngine.GameObject popupObj = UnityEngine.Resources.Load("UI/PopUpScreen") as UnityEngine.GameObject;
		this.popupScreen = UnityEngine.Object.Instantiate(popupObj, popupScreenPosition, this.gameObject.transform.rotation) as UnityEngine.GameObject;
		
		Dictionary<string, string> buttonDictionary = new Dictionary<string, string>();
		buttonDictionary.Add("OK", "closePopup");
		EventsManager.OnNotification(
			Localization.Get("popupRestoreFailed"),
			buttonDictionary
		);
	}
	
	/// <summary>
	/// A finished restore grants nothing here. It shows a popup in popupScreenRestore whose OK
	/// sends closePopupRestore, and that action releases the lock taken in OnRestorePurchase.
	/// </summary>
	private void OnPurchaseRestoreFinished(string message){
		this.processingPage.SetActive(false);
		
		UnityEngine.Vector3 popupScreenPosition = new UnityEngine.Vector3(0, 0, -5);
		UnityEngine.GameObject popupObj = UnityEngine.Resources.Load("UI/PopUpScreen") as UnityEngine.GameObject;
		this.popupScreenRestore = UnityEngine.Object.Instantiate(popupObj, popupScreenPosition, this.gameObject.transform.rotation) as UnityEngine.GameObject;
		
		Dictionary<string, string> buttonDictionary = new Dictionary<string, string>();
		buttonDictionary.Add("OK", "closePopupRestore");
		EventsManager.OnNotification(
			Localization.Get("popupRestoreFinished"),
			buttonDictionary
		);
	}
	
	/// <summary>
	/// A failed purchase grants nothing. Dismissing the popup releases the lock taken when the
	/// purchase was confirmed.
	/// </summary>
	private void OnIAPFailed(string errorMessage){
		this.processingPage.SetActive(false);
		
		UnityEngine.Vector3 popupScreenPosition = new UnityEngine.Vector3(0, 0, -5);
		UnityEngine.GameObject popupObj = UnityEngine.Resources.Load("UI/PopUpScreen") as UnityEngine.GameObject;
		this.popupScreen = UnityEngine.Object.Instantiate(popupObj, popupScreenPosition, this.gameObject.transform.rotation) as UnityEngine.GameObject;
		
		Dictionary<string, string> buttonDictionary = new Dictionary<string, string>();
		buttonDictionary.Add("OK", "closePopup");
		EventsManager.OnNotification(
			Localization.Get("popupIAPFailed"),
			buttonDictionary
		);
	}
	
	/// <summary>
	/// The device back key dismisses a live popupScreen through closePopup. Otherwise it behaves
	/// like the on-screen back button and closes the shop. It looks only at popupScreen.
	/// </summary>
	private void OnPhysicalBackPress(){
		if(this.popupScreen){
			this.OnNotificationAction("closePopup");
			
		} else {
			this.OnBackButtonPress();
		}
	}
	
	/// <summary>
	/// The one-diamond bonus and its popup happen once per save: hasReceivedRateBonus is set and
	/// saved right after the grant. The lock is taken only when that popup is shown, so later
	/// presses just open the store page.
	/// </summary>
	private void OnRatePress(){
		if(!this.disableAllButtons){
			
			UnityEngine.Application.OpenURL(STOREURL);
			
			// Give user Diamond if never received bonus
			if(!SingletonMonoBehaviour<GameData>.Instance.hasReceivedRateBonus){
				SingletonMonoBehaviour<GameData>.Instance.AddDiamond(1);
				
				UnityEngine.Vector3 popupScreenPosition = new UnityEngine.Vector3(0, 0, -5);
				UnityEngine.GameObject popupObj = UnityEngine.Resources.Load("UI/PopUpScreen") as UnityEngine.GameObject;
				this.popupScreen = UnityEngine.Object.Instantiate(popupObj, popupScreenPosition, this.gameObject.transform.rotation) as UnityEngine.GameObject;
				
				Dictionary<string, string> buttonDictionary = new Dictionary<string, string>();
				buttonDictionary.Add("Close", "closePopup");
				EventsManager.OnNotification(
					Localization.Get("popupReceiveBonusDiamond"),
					buttonDictionary
				);
				
				this.backButton.SetActive(false);
				this.disableAllButtons = true;
				
				SingletonMonoBehaviour<GameData>.Instance.hasReceivedRateBonus = true;
				SingletonMonoBehaviour<GameData>.Instance.SaveProgress();
			}
		}
	}
	
	/// <summary>
	/// Raises the shop-close event, hands over to the main menu's daily reward, then destroys this
	/// shop.
	/// </summary>
	private void OnDailyBonusPress(){
		if(!this.disableAllButtons){
			EventsManager.OnPremiumShopClose();
			SingletonMonoBehaviour<MainMenuController>.Instance.OnDailyReward();
			Destroy(this.gameObject);
		}
	}
	
	/// <summary>
	/// Confirmation for the first diamond pack. OK sends purchaseDiamonds1 and Close sends
	/// closePopup. The text is popupConfirm with line breaks restored and [xxx] replaced by the
	/// localized product name, and the lock holds until one of those actions runs.
	/// </summary>
	private void OnBuyIAP1(){
		if(!this.disableAllButtons){
			
			UnityEngine.Vector3 popupScreenPosition = new UnityEngine.Vector3(0, 0, -5);
			UnityEngine.GameObject popupObj = UnityEngine.Resources.Load("UI/PopUpScreen") as UnityEngine.GameObject;
			this.popupScreen = UnityEngine.Object.Instantiate(popupObj, popupScreenPosition, this.gameObject.transform.rotation) as UnityEngine.GameObject;
			
			Dictionary<string, string> buttonDictionary = new Dictionary<string, string>();
			buttonDictionary.Add("OK", "purchaseDiamonds1");
			buttonDictionary.Add("Close", "closePopup");
			string purchaseString = Localization.Get("popupConfirm").Replace("\\n", "\n");
			purchaseString = purchaseString.Replace("[xxx]", Localization.Get("PremiumInApp1"));
			EventsManager.OnNotification(
				purchaseString,
				buttonDictionary
			);
			
			this.backButton.SetActive(false);
			this.disableAllButtons = true;
		}
	}
	
	/// <summary>
	/// Same confirmation flow as OnBuyIAP1, leading to purchaseDiamonds2 with the PremiumInApp2
	/// name.
	/// </summary>
	private void OnBuyIAP2(){
		if(!this.disableAllButtons){
			
			UnityEngine.Vector3 popupScreenPosition = new UnityEngine.Vector3(0, 0, -5);
			UnityEngine.GameObject popupObj = UnityEngine.Resources.Load("UI/PopUpScreen") as UnityEngine.GameObject;
			this.popupScreen = UnityEngine.Object.Instantiate(popupObj, popupScreenPosition, this.gameObject.transform.rotation) as UnityEngine.GameObject;
			
			Dictionary<string, string> buttonDictionary = new Dictionary<string, string>();
			buttonDictionary.Add("OK", "purchaseDiamonds2");
			buttonDictionary.Add("Close", "closePopup");
			string purchaseString = Localization.Get("popupConfirm").Replace("\\n", "\n");
			purchaseString = purchaseString.Replace("[xxx]", Localization.Get("PremiumInApp2"));
			EventsManager.OnNotification(
				purchaseString,
				buttonDictionary
			);
			
			this.backButton.SetActive(false);
			this.disableAllButtons = true;
		}
	}
	/// <summary>
	/// Same confirmation flow, leading to purchaseDiamonds3 with the PremiumInApp3 name.
	/// </summary>
	private void OnBuyIAP3(){
		if(!this.disableAllButtons){
			
			UnityEngine.Vector3 popupScreenPosition = new UnityEngine.Vector3(0, 0, -5);
			UnityEngine.GameObject popupObj = UnityEngine.Resources.Load("UI/PopUpScreen") as UnityEngine.GameObject;
			this.popupScreen = UnityEngine.Object.Instantiate(popupObj, popupScreenPosition, this.gameObject.transform.rotation) as UnityEngine.GameObject;
			
			Dictionary<string, string> buttonDictionary = new Dictionary<string, string>();
			buttonDictionary.Add("OK", "purchaseDiamonds3");
			buttonDictionary.Add("Close", "closePopup");
			string purchaseString = Localization.Get ("popupConfirm").Replace("\\n", "\n");
			purchaseString = purchaseString.Replace("[xxx]", Localization.Get("PremiumInApp3"));
			EventsManager.OnNotification(
				purchaseString,
				buttonDictionary
			);
			
			this.backButton.SetActive(false);
			this.disableAllButtons = true;
		}
	}
	
	/// <summary>
	/// Same confirmation flow, leading to purchaseCoins1; the coin products are shop entries 4 to
	/// 6.
	/// </summary>
	private void OnBuyIAP4(){
		if(!this.disableAllButtons){
			
			UnityEngine.Vector3 popupScreenPosition = new UnityEngine.Vector3(0, 0, -5);
			UnityEngine.GameObject popupObj = UnityEngine.Resources.Load("UI/PopUpScreen") as UnityEngine.GameObject;
			this.popupScreen = UnityEngine.Object.Instantiate(popupObj, popupScreenPosition, this.gameObject.transform.rotation) as UnityEngine.GameObject;
			
			Dictionary<string, string> buttonDictionary = new Dictionary<string, string>();
			buttonDictionary.Add("OK", "purchaseCoins1");
			buttonDictionary.Add("Close", "closePopup");
			string purchaseString = Localization.Get("popupConfirm").Replace("\\n", "\n");
			purchaseString = purchaseString.Replace("[xxx]", Localization.Get("PremiumInApp4"));
			EventsManager.OnNotification(
				purchaseString,
				buttonDictionary
			);
			
			this.backButton.SetActive(false);
			this.disableAllButtons = true;
		}
	}
	/// <summary>
	/// Same confirmation flow, leading to purchaseCoins2 with the PremiumInApp5 name.
	/// </summary>
	private void OnBuyIAP5(){
		if(!this.disableAllButtons){
			
			UnityEngine.Vector3 popupScreenPosition = new UnityEngine.Vector3(0, 0, -5);
			UnityEngine.GameObject popupObj = UnityEngine.Resources.Load("UI/PopUpScreen") as UnityEngine.GameObject;
			this.popupScreen = UnityEngine.Object.Instantiate(popupObj, popupScreenPosition, this.gameObject.transform.rotation) as UnityEngine.GameObject;
			
			Dictionary<string, string> buttonDictionary = new Dictionary<string, string>();
			buttonDictionary.Add("OK", "purchaseCoins2");
			buttonDictionary.Add("Close", "closePopup");
			string purchaseString = Localization.Get("popupConfirm").Replace("\\n", "\n");
			purchaseString = purchaseString.Replace("[xxx]", Localization.Get("PremiumInApp5"));
			EventsManager.OnNotification(
				purchaseString,
				buttonDictionary
			);
			
			this.backButton.SetActive(false);
			this.disableAllButtons = true;
		}
	}
	/// <summary>
	/// Same confirmation flow, leading to purchaseCoins3 with the PremiumInApp6 name.
	/// </summary>
	private void OnBuyIAP6(){
		if(!this.disableAllButtons){
			
			UnityEngine.Vector3 popupScreenPosition = new UnityEngine.Vector3(0, 0, -5);
			UnityEngine.GameObject popupObj = UnityEngine.Resources.Load("UI/PopUpScreen") as UnityEngine.GameObject;
			this.popupScreen = UnityEngine.Object.Instantiate(popupObj, popupScreenPosition, this.gameObject.transform.rotation) as UnityEngine.GameObject;
			
			Dictionary<string, string> buttonDictionary = new Dictionary<string, string>();
			buttonDictionary.Add("OK", "purchaseCoins3");
			buttonDictionary.Add("Close", "closePopup");
			string purchaseString = Localization.Get("popupConfirm").Replace("\\n", "\n");
			purchaseString = purchaseString.Replace("[xxx]", Localization.Get("PremiumInApp6"));
			EventsManager.OnNotification(
				purchaseString,
				buttonDictionary
			);
			
			this.backButton.SetActive(false);
			this.disableAllButtons = true;
		}
	}
	
	/// <summary>
	/// Does nothing when ads are already removed. No popup opens and the lock is not taken.
	/// </summary>
	private void OnRemoveAds(){
		if(!this.disableAllButtons){
			
			if(!SingletonMonoBehaviour<GameData>.Instance.hasRemovedAds){
				UnityEngine.Vector3 popupScreenPosition = new UnityEngine.Vector3(0, 0, -5);
				UnityEngine.GameObject popupObj = UnityEngine.Resources.Load("UI/PopUpScreen") as UnityEngine.GameObject;
				this.popupScreen = UnityEngine.Object.Instantiate(popupObj, popupScreenPosition, this.gameObject.transform.rotation) as UnityEngine.GameObject;
				
				Dictionary<string, string> buttonDictionary = new Dictionary<string, string>();
				buttonDictionary.Add("OK", "removeAds");
				buttonDictionary.Add("Close", "closePopup");
				string purchaseString = Localization.Get("popupConfirm").Replace("\\n", "\n");
				purchaseString = purchaseString.Replace("[xxx]", Localization.Get("PremiumRemoveAds"));
				EventsManager.OnNotification(
					purchaseString,
					buttonDictionary
				);
				
				this.backButton.SetActive(false);
				this.disableAllButtons = true;
			}
		}
	}
	
	/// <summary>
	/// The log line runs before the lock check. When unlocked, the method hands over to the main
	/// menu's free-stuff screen and destroys the shop.
	/// </summary>
	private void OnFreeStuff(){
		
		UnityEngine.Debug.Log("OnFreeStuff");
		if(!this.disableAllButtons){
			SingletonMonoBehaviour<MainMenuController>.Instance.OnFreeStuff();
			Destroy(this.gameObject);
		}
	}
	
	/// <summary>
	/// Takes the lock and shows the processing page until the store answers through onRestoreFail
	/// or onRestoreFinished. Both handlers hide the page, and the lock is released when their popup
	/// is dismissed.
	/// </summary>
	private void OnRestorePurchase(){
		if(!this.disableAllButtons){
			
			UnityEngine.Debug.Log("restoring purchase");
			
			UnibillController.Instance.RestorePurchase();
			
			this.disableAllButtons = true;
			this.backButton.SetActive(false);
			this.processingPage.SetActive(true);
		}
	}
	
	/// <summary>
	/// Opens the converter and takes the lock until OnNoConvert. Raising OnUpdateWealth refreshes
	/// the balance shown alongside it.
	/// </summary>
	private void OnConvertDiamond(){
		if(!this.disableAllButtons){
			this.backButton.SetActive(false);
			this.converterWindow.SetActive(true);
			EventsManager.OnUpdateWealth();
			
			this.disableAllButtons = true;
		}
	}
	
	/// <summary>
	/// Each press converts exactly one diamond into 6,000 money and saves. For example, 2 diamonds
	/// and 10,000 money become 0 diamonds and 22,000 money after two presses, and a third press
	/// only plays the wrong sound.
	/// </summary>
	private void OnYesConvert(){
		
		if(SingletonMonoBehaviour<GameData>.Instance.diamond > 0){

			AudioController.Play("money");
			SingletonMonoBehaviour<GameData>.Instance.diamond -= 1;
			SingletonMonoBehaviour<GameData>.Instance.money += 6000;
			EventsManager.OnUpdateWealth();
			SingletonMonoBehaviour<GameData>.Instance.SaveProgress();
			
		} else {
			AudioController.Play("wrong_sound");
		}
		
	}
	
	/// <summary>
	/// Closes the converter and releases the lock taken in OnConvertDiamond.
	/// </summary>
	private void OnNoConvert(){
		this.converterWindow.SetActive(false);
		this.backButton.SetActive(true);
		
		this.disableAllButtons = false;
	}
	
	/// <summary>
	/// Also the fallback of the device back key. Destroying the object disables it first, so
	/// OnDisable detaches all the event handlers.
	/// </summary>
	private void OnBackButtonPress(){
		AudioController.Play("button_back");
		EventsManager.OnPremiumShopClose();
		Destroy(this.gameObject);
	}
}
