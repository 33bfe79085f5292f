/*
 * Handles one ingredient slot in the shop: Start derives its price and delivery time from the
 * current chapter, and clicks toggle selection while adding or removing the price in
 * ShopController.totalOrder. While enabled it listens to two EventsManager events, one clearing
 * the selection and one starting delivery for selected items.
 */
using UnityEngine;

public class ShopItemController : MonoBehaviour {

	//these are set in inspector
	public GameObject shopController;
	public GameObject image;
	public GameObject nameText;
	public GameObject priceText;
	public GameObject itemHighlight;
	
	//these are set via code
	public int shopItemNumber;
	public int ingredientPrice;
	public bool isSelected;
	public float DeliveryTime;

	void OnEnable() {
		// Subscribing only while enabled, and removing the handlers in OnDisable, keeps disabled
		// or destroyed items from receiving shop events.
		EventsManager.onUnselectShopItemE += UnselectItems;
		EventsManager.onPurchaseIngredientE += OnDeliveryPress;
	}

	void OnDisable() {
		EventsManager.onUnselectShopItemE -= UnselectItems;
		EventsManager.onPurchaseIngredientE -= OnDeliveryPress;
	}
	
	// Use this for initialization
	void Start () {
		// Two lookups: the chapter's ingredient list maps this slot to an ingredient index, which
		// then indexes the price array. RecipeController and LevelData must be ready before this
		// Start runs.
		ingredientPrice = RecipeController.Instance.ingredientPriceArray[RecipeController.Instance.ingredientList[LevelData.Instance.chapter][shopItemNumber]];
		priceText.GetComponent<tk2dTextMesh>().text = "¥" + ingredientPrice.ToString ();
		priceText.GetComponent<tk2dTextMesh>().Commit ();

		// Scans upgrade tiers from highest (3) to lowest (0), and the first purchased tier sets
		// the time. For example, if only tier 1 is bought, tiers 3 and 2 set 5, then tier 1 sets
		// IngredientTime[1] and the loop stops. With no tier bought, it stays at 5.
		for(int i = 3; i >= 0;i--)
		{
			if(GameData.Instance.purchasedIngredients[LevelData.Instance.chapter][shopItemNumber,i] == true)
			{
				DeliveryTime = UpgradeItemData.IngredientTime [i];
				break;
			}
			else
			{
				DeliveryTime = 5f;
			}
		}
	}

	/// <summary>
	/// Every enabled item receives this event, but only selected items spawn a bar, and only for
	/// normal delivery. All items are unselected either way.
	/// </summary>
	void OnDeliveryPress(bool isNormalDelivery){
		if (isNormalDelivery && isSelected) {
			GameObject loadingBarPrefab = Resources.Load ("UI/LoadingBar") as GameObject;
			GameObject loadingBar = (GameObject)Instantiate (loadingBarPrefab, new Vector3 (transform.position.x, transform.position.y + 30, transform.position.z - 30), transform.rotation);
			// Parenting the bar to the item keeps the bar with the item it belongs to.
			loadingBar.transform.parent = this.gameObject.transform;
			loadingBar.GetComponent<LoadingBarController>().StartLoading(DeliveryTime);
		}

		if(itemHighlight){
			itemHighlight.SetActive(false);
		}
		isSelected = false;
	}

	void UnselectItems(){
		if(itemHighlight){
			itemHighlight.SetActive(false);
		}
		isSelected = false;
	}

	void IngredientsClicked() {

		// Clicks are ignored while paused, so neither the selection nor the order total changes.
		if(!LevelController.Instance.gameIsPaused)
		{
			AudioController.Play("button_select");
			
			if(!isSelected) {
				itemHighlight.SetActive(true);
				isSelected = true;
				shopController.GetComponent<ShopController>().totalOrder += ingredientPrice;
			}
			else {
				itemHighlight.SetActive(false);
				isSelected = false;
				shopController.GetComponent<ShopController>().totalOrder -= ingredientPrice;
			}
			
			// Runs after the total has changed, so listeners read the updated amount.
			EventsManager.UpdateTrayOrderAmount();
		}
		
	}
}
