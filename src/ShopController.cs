/*
 * Runs the ingredient shop panel. Start sets the localized labels and each item's name and image
 * for the current chapter. The shop button slides the panel in or out and keeps LevelController's
 * trayIsOpened in step. The delivery buttons charge totalOrder, normally or at 1.5 times the
 * price, and pass each selected item's number to RackController. This class only resets
 * totalOrder; the tray-order event repaints its label.
 */
using UnityEngine;
using System;
using DG.Tweening;


public class ShopController : MonoBehaviour
{
	public bool isShowing;
	public int totalOrder;
	public GameObject normalDeliveryText;
	public GameObject expressDeliveryText;
	public GameObject trayText;
	public GameObject[] shopItems;
	public GameObject[] shopLids;
	public GameObject totalOrderText;
	public GameObject rackController;
	
	private void OnEnable()
    {
        EventsManager.onUpdateTrayOrderAmountE += UpdateOrderText;
    }

    private void OnDisable()
    {
        EventsManager.onUpdateTrayOrderAmountE -= UpdateOrderText;
    }

	private void UpdateOrderText()
	{
		totalOrderText.GetComponent<tk2dTextMesh>().text = totalOrder.ToString();
		totalOrderText.GetComponent<tk2dTextMesh>().Commit();
	}
	
	private void Start()
	{
		normalDeliveryText.GetComponent<tk2dTextMesh>().text = Localization.Get("NormalDelivery");
		normalDeliveryText.GetComponent<tk2dTextMesh>().Commit();
		
		expressDeliveryText.GetComponent<tk2dTextMesh>().text = Localization.Get("ExpressDelivery");
		expressDeliveryText.GetComponent<tk2dTextMesh>().Commit();
		
		trayText.GetComponent<tk2dTextMesh>().text = Localization.Get("StockTray");
		trayText.GetComponent<tk2dTextMesh>().Commit();

		int count;

		foreach(GameObject item in shopItems)
		{
			// shopItemNumber is used three ways: as the column in the chapter's ingredient list,
			// as the index into shopLids, and as the rack index at delivery.
			count = item.GetComponent<ShopItemController>().shopItemNumber;
		
			// A value of -1 marks a slot with no ingredient in this chapter. The item is hidden
			// and its lid is shown.
			if(RecipeController.Instance.ingredientList[LevelData.Instance.chapter][count] == -1)
			{
				item.SetActive(false);
				shopLids[count].SetActive(true);
			}
			
			else
			{
				string spriteName = "shop_";

				int index = RecipeController.Instance.ingredientList[LevelData.Instance.chapter][count];

				// For example, the ingredient "Egg" gives sprite "shop_egg". The localization key
				// is the name without lowercasing.
				spriteName += RecipeController.Instance.ingredientArray[index];

				spriteName = spriteName.ToLower();
				
				item.GetComponent<ShopItemController>().nameText.GetComponent<tk2dTextMesh>().text = Localization.Get(RecipeController.Instance.ingredientArray[index]);

				item.GetComponent<ShopItemController>().nameText.GetComponent<tk2dTextMesh>().Commit();

				tk2dSprite imageSprite = item.GetComponent<ShopItemController>().image.GetComponent<tk2dSprite>();
				
				imageSprite.spriteId = imageSprite.GetSpriteIdByName (spriteName);
			}

		}
		
	}
	
	private void OnShopButtonPress()
	{
		// Opening needs no other open tray and an unpaused game, while closing only needs an
		// unpaused game. TrashCanController also reads trayIsOpened and ignores presses while it
		// is set.
		if(!isShowing && !LevelController.Instance.trayIsOpened && !LevelController.Instance.gameIsPaused)
		{
			AudioController.Play("button_next");
			
			// The world x is passed as a local x. The open position is y -151 and z 180; the
			// closed position is y -485 and z 200.
			transform.DOLocalMove(new Vector3(transform.position.x, -151f, 180f), 0.1f).SetEase(Ease.Linear);
			
			isShowing = true;
			
			LevelController.Instance.trayIsOpened = true;
		}
		
		else if(isShowing && !LevelController.Instance.gameIsPaused)
		{
			AudioController.Play("button_next");
			
			transform.DOLocalMove(new Vector3(transform.position.x, -485f, 200f), 0.1f).SetEase(Ease.Linear);
			
			isShowing = false;
			
			LevelController.Instance.trayIsOpened = false;
			
		}
		
	}

	private void OnNormalDeliveryPress()
	{

		// A total of 0 passes this check and still starts deliveries for any selected items, at no
		// cost.
		if (LevelController.Instance.moneyEarned >= totalOrder && !LevelController.Instance.gameIsPaused)
		{
			AudioController.Play("button_next");

			foreach (GameObject item in shopItems)
			{
				if(item.GetComponent<ShopItemController>().isSelected)
				{
					rackController.GetComponent<RackController>().ExecuteNormalDelivery(item.GetComponent<ShopItemController>().shopItemNumber);	
				}
			}	

			LevelController.Instance.moneyEarned -= totalOrder;
			LevelController.Instance.expenses += totalOrder;
			EventsManager.OnPurchaseIngredient (true);
		}
		
		else if (!LevelController.Instance.gameIsPaused)
		{
			AudioController.Play ("wrong_sound");
			// A failed purchase unselects the shop items through an event.
			EventsManager.OnUnselectShopItem ();
		}

		// The order total is reset whether or not the purchase went through; a press while the
		// game is paused leaves the order as it is.
		if (!LevelController.Instance.gameIsPaused)
		{
			totalOrder = 0;
			UpdateOrderText ();
		}
	}

	private void OnExpressDeliveryPress()
	{
		// Express costs 1.5 times the total, e.g. a total of 10 needs 15 money and deducts 15.
		if (LevelController.Instance.moneyEarned >= totalOrder * 1.5f && !LevelController.Instance.gameIsPaused)
		{
			AudioController.Play("button_next");

			foreach (GameObject item in shopItems)
			{
				if(item.GetComponent<ShopItemController>().isSelected)
				{
					rackController.GetComponent<RackController>().ExecuteExpressDelivery(item.GetComponent<ShopItemController>().shopItemNumber);	
				}
			}
			
			LevelController.Instance.moneyEarned -= totalOrder * 1.5f;
			LevelController.Instance.expenses += totalOrder * 1.5f;
			EventsManager.OnPurchaseIngredient (false);
		}
		
		else if (!LevelController.Instance.gameIsPaused)
		{
			AudioController.Play ("wrong_sound");
			EventsManager.OnUnselectShopItem ();
		}

		if (!LevelController.Instance.gameIsPaused)
		{
			totalOrder = 0;
			UpdateOrderText ();
		}
	}
	

}
