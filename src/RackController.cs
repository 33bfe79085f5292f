/*
 * Refills the ingredient rack at a given index, either straight away or after about 5 s. Both
 * paths set the rack's IngredientSlots quantity, call checkIngredientAmount and play a delivery
 * sound.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Edelweiss.Coroutine;

public class RackController : MonoBehaviour
{
	public GameObject[] ingredientRacks;
	

	public void ExecuteNormalDelivery(int slotNumber)
	{
		
		this.StartSafeCoroutine (StartNormalDelivery(slotNumber));

	}

	public void ExecuteExpressDelivery(int slotNumber)
	{
		

		// Express delivery refills to the rack's upgradeEffectQuantity, not to a fixed amount.
		ingredientRacks[slotNumber].GetComponent<IngredientSlots>().ingredientQuantity = ingredientRacks[slotNumber].GetComponent<IngredientSlots>().upgradeEffectQuantity;

		ingredientRacks[slotNumber].GetComponent<IngredientSlots>().checkIngredientAmount();
		AudioController.Play("delivery");
		
	}

	IEnumerator StartNormalDelivery (int slotNumber)
	{

		bool normalDeliveryIsRunning = true;
		// Traced: the counter falls 5, 4, 3, 2, 1, with a 1 s wait after each. On the sixth pass
		// it reads 0, so the refill to 10 happens about 5 s in. One more wait follows before the
		// loop ends.
		int deliveryTime = 5;
		
		while (normalDeliveryIsRunning)
		{
			if (deliveryTime <= 0)
			{
				normalDeliveryIsRunning = false;
				ingredientRacks[slotNumber].GetComponent<IngredientSlots>().ingredientQuantity  = 10;

				ingredientRacks[slotNumber].GetComponent<IngredientSlots>().checkIngredientAmount();
				AudioController.Play("delivery");
				
			}
			deliveryTime--;
			yield return new WaitForSeconds(1.0f);

		}


	}
	
	
}
