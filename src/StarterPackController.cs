/*
 * Shows a starter-pack offer whose pack depends on the current level. It starts the purchase
 * through UnibillController and grants the pack's rewards when EventsManager reports a successful
 * purchase.
 */
using UnityEngine;

public class StarterPackController : MonoBehaviour
{
	
	StarterPackType currentType ;
	
	public tk2dSprite currentSprite ;
	
	// Use this for initialization
	void Start ()
	{
		// Only levels 7 and 20 choose a pack. On any other level, currentType stays at its
		// default, appetizer, and the sprite is left unchanged.
		if(LevelData.Instance.level == 7){
			currentType = StarterPackType.appetizer;
			currentSprite.SetSprite("StarterPack-1");
		}
		if(LevelData.Instance.level == 20){
			currentType = StarterPackType.maincourse;
			currentSprite.SetSprite("StarterPack-2");
		}
	}
	
	
	#region EVENT_LISTENER
	
	void OnEnable()
	{
		EventsManager.onIAPSuccessful += OnIAPSuccessful;
	}
	
	void OnDisable()
	{
		EventsManager.onIAPSuccessful -= OnIAPSuccessful;
	}
	
	#endregion
	
	void OnGetStarterPack ()
	{
		if(currentType == StarterPackType.appetizer)
		{
			UnibillController.Instance.PurchaseItem("com.dorvilor.android.ramencelebrity.pack1");
		}
		
		if(currentType == StarterPackType.maincourse)
		{
			UnibillController.Instance.PurchaseItem("com.dorvilor.android.ramencelebrity.pack2");
		}
		
	}
	
	void OnCloseButton ()
	{
		Debug.Log("OnCloseButton");
		DestroyObject(gameObject) ;
	}
	
	/// <summary>
	/// Rewards depend on the product ID in the event, not on currentType. Saving, the notification
	/// and destroying the offer happen for any ID the event carries.
	/// </summary>
	void OnIAPSuccessful (string productID, int productEnum)
	{
		if(productID == "com.dorvilor.android.ramencelebrity.pack1" ){
			GameData.Instance.OchaQuantity += 10;
			GameData.Instance.diamond += 30 ;
			GameData.Instance.money+=200000 ;
			GameData.Instance.isBoughtStarterPack1 = true;
		}
		
		if(productID == "com.dorvilor.android.ramencelebrity.pack2" ){
			GameData.Instance.OchaQuantity += 10;
			GameData.Instance.diamond += 100 ;
			GameData.Instance.money+=500000 ;
			GameData.Instance.isBoughtStarterPack2 = true;
		}
		
		// Both saves run after the rewards are added, so the new currency and pack flags are
		// stored together.
		GameData.Instance.SaveProgress() ;
		GameData.Instance.SaveOcha() ;
		
		EventsManager.PostNotification(2,true) ;
		
		DestroyObject (gameObject) ;
		
	}
	
	enum StarterPackType
	{
		appetizer,
		maincourse
	}
}
