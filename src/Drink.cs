using UnityEngine;
using PathologicalGames;

/// <summary>
/// A drink dragged from a DrinkSlots or the Ocha slot (pool "drinks"). While it is over a customer
/// it marks that customer as the one to receive it; when it is dropped (OnDrinkDragEnd) a marked
/// customer takes it and the slot's stock goes down (the tea boost's stock is unlimited), then it
/// goes back to its pool.
/// </summary>
public class Drink : MonoBehaviour
{
	public string drinkName;
	public GameObject drinkSlot;

	private CustomerController customer;

	void OnEnable()
	{
		EventsManager.onDrinkDragEndE += OnDrinkDragEnd;
	}

	void OnDisable()
	{
		EventsManager.onDrinkDragEndE -= OnDrinkDragEnd;
		customer = null;
	}

	void OnTriggerEnter(Collider col)
	{
		if (col.gameObject.CompareTag("Customer"))
		{
			customer = col.GetComponent<CustomerController>();
			customer.drinkHighlight = true;
			customer.drinkReceivedName = drinkName;
			customer.drinkReceivedCode = System.Array.IndexOf(RecipeController.Instance.drinkNameArray, drinkName);
		}
	}

	void OnTriggerExit(Collider col)
	{
		if (col.gameObject.CompareTag("Customer") && col.GetComponent<CustomerController>() == customer)
		{
			customer.drinkHighlight = false;
			customer = null;
		}
	}

	void OnDrinkDragEnd()
	{
		if (customer != null)
		{
			if (drinkSlot.GetComponent<Ocha>() != null)
			{
				drinkSlot.GetComponent<Ocha>().ReduceOchaQuantity();
			}
			else
			{
				drinkSlot.GetComponent<DrinkSlots>().ingredientQuantity--;
			}
		}

		EventsManager.OnDrinkFinishProcessing();

		if (gameObject.activeSelf)
		{
			PoolManager.Pools["drinks"].Despawn(transform);
		}
	}
}
