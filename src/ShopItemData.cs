/*
 * Holds a list of ItemDetails records and looks them up by chapter, category and id. Awake creates
 * the list and then runs InitializeItemDetails, so the list exists before any lookup.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopItemData : SingletonMonoBehaviour<ShopItemData>
{
    public List<ItemDetails> items;

    protected override void Awake()
    {
        base.Awake();

        items = new List<ItemDetails>();

        InitializeItemDetails();
    }

    /// <summary>
    /// Does a linear search and returns the first record matching all three keys. If nothing
    /// matches, it returns a record whose chapter, id and category are all -1 and whose strings are
    /// "none", so callers should check itemID against -1 rather than null.
    /// </summary>
    public ItemDetails GetItemByCategoryAndId(int chapter, int cat, int id)
    {
        foreach(ItemDetails itemDetail in items)
        {
            if (itemDetail.itemID == id && itemDetail.itemCategory == cat && itemDetail.itemChapter == chapter) {
                return itemDetail;
            }
        }
        return new ItemDetails (-1, -1, -1, "none", "none", "none");
    }

    public void InitializeItemDetails ()
    {
    }

    public struct ItemDetails {
	
        /// <summary>
        /// Only chapter, id, category, name, description and sprite come from the arguments. Type
        /// and price start at 0, and the product ID and formatted price start empty.
        /// </summary>
        public ItemDetails(int chapter, int id, int category, string name, string desc, string sprite){
            itemChapter = chapter;
            itemID = id;
            itemCategory = category;
            itemName = name;
            itemSpriteID = sprite;
            itemType = 0;
            itemProductID = string.Empty;
            itemPrice = 0;
            itemFormattedPrice = string.Empty;
            itemDesc = desc;
        }
	
        public int itemChapter;
        public int itemID;
        public int itemCategory;
        public int itemType;
        public string itemName;
        public string itemSpriteID;
        public string itemDesc;
        public string itemProductID;
        public int itemPrice;
        public string itemFormattedPrice;
    }
}
