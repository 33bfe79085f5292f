/*
 * Runs after each sort of the area tracker's targets. The first target's balloon turns yellow if
 * its customer has no ramen and white otherwise, the bowl is assigned to that customer, and all
 * other targets turn white.
 */
using UnityEngine;
using PathologicalGames;

public class BowlTracker : MonoBehaviour {

	AreaTargetTracker bowlTargetTracker;
	Bowl bowlObj;
	Target currentTarget;

	
	void Awake (){
		bowlTargetTracker = GetComponent<AreaTargetTracker>();
		bowlObj = GetComponent<Bowl>();
	}

	void Start () 
	{
		bowlTargetTracker.AddOnPostSortDelegate( sortTarget );
	}

	void sortTarget( TargetTracker source, TargetList targets )
	{
		CustomerController order = targets[0].transform.GetComponent<CustomerController>();
		tk2dSprite baloon = targets[0].transform.GetComponent<tk2dSprite>();
		// A first target that is fading in or out stops the whole pass, leaving all colors and the
		// bowl's customer unchanged.
		if(order.isFadingIn || order.isFadingOut)
		{
			return;
		}

		if(order.ramen == null)
		{
			baloon.color = Color.yellow;
		}
		else
			baloon.color = Color.white;

		bowlObj.SetBowlCustomer(targets[0].gameObject);


		if(targets.Count - 1 > 0)
		{
			for(int i = 1; i < targets.Count; i++)
				targets[i].transform.GetComponent<tk2dSprite>().color = Color.white;
		}
	}
}
