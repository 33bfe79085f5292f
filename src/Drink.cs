using UnityEngine;

/// <summary>A pooled drink the player drags from its slot to a customer.</summary>
public class Drink : MonoBehaviour
{
	public string drinkName;
	public GameObject drinkSlot;
}
