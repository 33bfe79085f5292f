/*
 * Drives one item slot of a chapter's level shop. It looks up the item's details and draws the
 * slot as locked, unlocked or purchased from GameData. All slots share one selection through
 * EventsManager. Clicking an unlocked slot clears every other slot and selects this one, and a
 * purchase-check event lets only the selected slot raise OnPurchaseItem.
 */
using UnityEngine;

public class ShopItemButton : MonoBehaviour {
	public int category;
	public int itemId;
	
	public GameObject sprite;
	public GameObject icon;
	
	public bool isLocked;
	public bool isSelected;
	
	private ShopItemData.ItemDetails item;
	
	private void OnEnable(){
		EventsManager.onClearItemSelectionE += this.ClearItemSelection;
		EventsManager.onCheckPurchaseSelectionE += this.OnCheckPurchase;
		EventsManager.onUpdateItemButtonE += this.UpdateItemButton;
	}
	
	private void OnDisable(){
		EventsManager.onClearItemSelectionE -= this.ClearItemSelection;
		EventsManager.onCheckPurchaseSelectionE -= this.OnCheckPurchase;
		EventsManager.onUpdateItemButtonE -= this.UpdateItemButton;
	}
	
	private void Start(){		
		// Must run before UpdateItemButton, which reads item.itemSpriteID.
		item = ShopItemData.Instance.GetItemByCategoryAndId(LevelData.Instance.chapter, category, itemId);
		
		// Slot 0,0 starts selected and places the selector and description without clearing the
		// other slots.
		if(category == 0 && itemId == 0){
			EventsManager.OnLevelShopSelector(this.gameObject.transform.position.x, this.gameObject.transform.position.y);
			EventsManager.UpdateShopItemDescription(item.itemName, item.itemDesc, item.itemPrice, true);
			this.isSelected = true;
		}
		
		UpdateItemButton();
	}
	
	private void OnClick(){
		
		AudioController.Play("button_select");
		
		// unlockedItems is indexed by chapter, then by [category, itemId]. A locked slot only
		// plays the click sound.
		if(GameData.Instance.unlockedItems[LevelData.Instance.chapter][category, itemId]){
			EventsManager.OnLevelShopSelector(this.gameObject.transform.position.x, this.gameObject.transform.position.y);
			// The clear is broadcast before this slot sets its own flag; in the other order the
			// broadcast would reset this slot too.
			EventsManager.OnClearItemSelection();
			this.isSelected = true;
			// Any slot with itemId 3, in any category, shows the diamond indicator and passes
			// false as the last argument. All others hide it and pass true.
			if(itemId == 3){
				EventsManager.OnShowDiamond();
				EventsManager.UpdateShopItemDescription(item.itemName, item.itemDesc, item.itemPrice, false);
			} else {
				EventsManager.OnHideDiamond();
				EventsManager.UpdateShopItemDescription(item.itemName, item.itemDesc, item.itemPrice, true);
			}
			
		}
	}
	
	private void OnCheckPurchase(){
		if(this.isSelected){
			EventsManager.OnPurchaseItem(this.category, this.itemId);
		}
	}
	
	private void ClearItemSelection(){
		this.isSelected = false;
	}
	
	private void UpdateItemButton(){
		
		// An unlocked slot gets the open box and a black icon, and a locked slot gets the locked
		// box with the icon hidden. A purchased slot then turns the icon white, which overrides
		// the black.
		if(GameData.Instance.unlockedItems[LevelData.Instance.chapter][category, itemId]){
			this.sprite.GetComponent<tk2dSprite>().spriteId = this.sprite.GetComponent<tk2dSprite>().GetSpriteIdByName("shop_box_item");
			this.icon.SetActive(true);
			this.icon.GetComponent<tk2dSprite>().spriteId = this.icon.GetComponent<tk2dSprite>().GetSpriteIdByName(item.itemSpriteID);
			this.icon.GetComponent<tk2dSprite>().color = Color.black;
			this.isLocked = false;
			
		} else {
			this.sprite.GetComponent<tk2dSprite>().spriteId = this.sprite.GetComponent<tk2dSprite>().GetSpriteIdByName("shop_box_locked");
			this.icon.SetActive(false);
			this.isLocked = true;
		}
		
		if(GameData.Instance.purchasedItems[LevelData.Instance.chapter][category, itemId]){
			this.icon.GetComponent<tk2dSprite>().color = Color.white;
		}
		
	}
}
