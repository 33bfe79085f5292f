/*
 * Keeps a purchase list that starts hidden and is shown or hidden by the open and close handlers.
 * Each purchase method passes one fixed product identifier to PurchaseItem on the
 * UnibillController singleton, which handles the rest of the purchase.
 */
using UnityEngine;

public class IAPPrefabController : MonoBehaviour {
	public GameObject IAPList;
	public GameObject popupScreen;
	// Initialization
	
	void Start () {
		// Hidden at start so the list appears only through OnOpenIAP.
		IAPList.SetActive(false);
	}
	
	// PURCHASE
	
	#region DIAMONDS
	
	void PurchaseIAPDiamonds1(){
		SingletonMonoBehaviour<UnibillController>.Instance.PurchaseItem("com.dorvilor.android.ramencelebrity.diamonds1");
	}
	void PurchaseIAPDiamonds2(){
		SingletonMonoBehaviour<UnibillController>.Instance.PurchaseItem("com.dorvilor.android.ramencelebrity.diamonds2");
	}
	void PurchaseIAPDiamonds3(){
		SingletonMonoBehaviour<UnibillController>.Instance.PurchaseItem("com.dorvilor.android.ramencelebrity.diamonds3");
	}

	#endregion
	
	#region COINS
	
	void PurchaseIAPCoins1(){
		SingletonMonoBehaviour<UnibillController>.Instance.PurchaseItem("com.dorvilor.android.ramencelebrity.coins1");
	}
	void PurchaseIAPCoins2(){
		SingletonMonoBehaviour<UnibillController>.Instance.PurchaseItem("com.dorvilor.android.ramencelebrity.coins2");
	}
	void PurchaseIAPCoins3(){
		SingletonMonoBehaviour<UnibillController>.Instance.PurchaseItem("com.dorvilor.android.ramencelebrity.coins3");
	}

	#endregion
		
	#region OPEN IAP MENU
		
	void OnOpenIAP(){
		IAPList.SetActive(true);
	}
	void OnCloseButton(){
		IAPList.SetActive(false);
	}
	
	#endregion
}
