/*
 * Holds a pooled ingredient's name, source slot and unit price.
 */
using UnityEngine;

public class Ingredients : MonoBehaviour{
    public string ingredientName;
	public GameObject ingredientSlot;
	public float ingredientPrice;
}
