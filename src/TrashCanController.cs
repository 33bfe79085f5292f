/*
 * Runs the trash can. Tapping it opens and closes the lid and raises a trash-can-pressed event. A
 * bowl on the table that moves over the can is remembered through its trigger, and when a food
 * drag ends that bowl is despawned and recycle money is paid. Sprite names are built from
 * trashcanLevel, e.g. level 2 gives "trashcan_2_open" and "trashcan_2_close". OnGiveRecycleMoney
 * also answers a recycle-money event.
 */
using UnityEngine;

public class TrashCanController : MonoBehaviour 
{
	private bool trashCanTouchedDown = false;
	private GameObject trashedItem;
	private tk2dSprite trashCanSprite;

	
	void Start () 
	{
		trashCanSprite = GetComponent<tk2dSprite>();
		trashCanSprite.spriteId = trashCanSprite.GetSpriteIdByName("trashcan_" + LevelController.Instance.trashcanLevel + "_close");
	}
	
	void OnEnable()
	{
		EventsManager.onFoodDragEndE += OnFoodDragEnd;
		EasyTouch.On_TouchDown += On_TouchDown;
		EasyTouch.On_TouchUp += On_TouchUp;
		EasyTouch.On_DragStart += On_DragStart;
		EventsManager.onRecycleMoneyE += OnGiveRecycleMoney;
	}
	
	void OnDisable()
	{
		EventsManager.onFoodDragEndE -= OnFoodDragEnd;
		EasyTouch.On_TouchDown -= On_TouchDown;
		EasyTouch.On_TouchUp -= On_TouchUp;
		EasyTouch.On_DragStart -= On_DragStart;
		EventsManager.onRecycleMoneyE -= OnGiveRecycleMoney;
	}
	
	void OnFoodDragEnd()
	{
			// Pays out and despawns only when a bowl is over the can at drag end. The stored bowl
			// reference is cleared either way: the pool hands the despawned bowl out again.
			if(trashedItem && trashedItem.activeSelf)
			{
				AudioController.Play("newspaper-crunching");
				// Pays the bowl's ingredient price, scaled by OnGiveRecycleMoney.
				OnGiveRecycleMoney(trashedItem.GetComponent<Bowl>().ingredientPriceInBowl);
				if (trashedItem.activeSelf)
				{
					PathologicalGames.PoolManager.Pools["bowls"].Despawn(trashedItem.transform);
				}
				trashCanSprite.spriteId = trashCanSprite.GetSpriteIdByName("trashcan_" + LevelController.Instance.trashcanLevel + "_close");
				// Clears bowlIsReady, hides the bowl shadow and, in the tutorial, marks the trash
				// step as shown.
				LevelController.Instance.bowlIsReady = false;

				if(LevelController.Instance.isTutorial)
				{
					TutorialController.Instance.trashHasShown = true;
				}

				EventsManager.HideBowlShadow();
				trashedItem = null;
			}

		else
			trashedItem = null;
	}

	void On_TouchDown (Gesture gesture)
	{
		// A press counts only when the game is not paused and no tray is open.
		if (gesture.pickedObject == gameObject && !LevelController.Instance.gameIsPaused && !LevelController.Instance.trayIsOpened)
		{
			trashCanTouchedDown = true;
			trashCanSprite.spriteId = trashCanSprite.GetSpriteIdByName("trashcan_" + LevelController.Instance.trashcanLevel + "_open");
		}
	}

	void On_TouchUp (Gesture gesture)
	{
		
		// Touch up fires the event only after a touch down on the can that no drag has cancelled.
		if (gesture.pickedObject == gameObject && !LevelController.Instance.gameIsPaused && trashCanTouchedDown)
		{
			AudioController.Play("newspaper-crunching");
			trashCanSprite.spriteId = trashCanSprite.GetSpriteIdByName("trashcan_" + LevelController.Instance.trashcanLevel + "_close");
			
			trashCanTouchedDown = false;
			EventsManager.OnTrashCanPressed();
			
			if(LevelController.Instance.isTutorial)
			{
				TutorialController.Instance.trashHasShown = true;
			}
		}
	}

	void On_DragStart (Gesture gesture)
	{
		// Starting a drag on the can cancels the press, so the following touch up does nothing.
		if(gesture.pickedObject == gameObject && trashCanTouchedDown)
		{
			
			trashCanTouchedDown = false;
			trashCanSprite.spriteId = trashCanSprite.GetSpriteIdByName("trashcan_" + LevelController.Instance.trashcanLevel + "_close");
		}
	}
	
	void OnTriggerEnter(Collider bowl)
	{
		// Only bowls flagged bowlOnTable are taken, and each new one replaces any earlier
		// trashedItem.
		if (bowl.CompareTag("Bowl") && bowl.GetComponent<Bowl>().bowlOnTable)
		{
			trashedItem = bowl.gameObject;
			bowl.GetComponent<Bowl>().bowlTrashed = true;
			trashCanSprite.spriteId = trashCanSprite.GetSpriteIdByName("trashcan_" + 
			                                                           LevelController.Instance.trashcanLevel + "_open");
		}
	}
	
	void OnTriggerExit(Collider bowl)
	{
		if (bowl.CompareTag("Bowl"))
		{
			// Any bowl leaving clears trashedItem, even when a different bowl is the one stored.
			trashedItem = null;
			bowl.GetComponent<Bowl>().bowlTrashed = false;
			trashCanSprite.spriteId = trashCanSprite.GetSpriteIdByName("trashcan_" + 
			                                                           LevelController.Instance.trashcanLevel + "_close");
		}
	}

	void OnGiveRecycleMoney(float recycleMoney)
	{
		// The amount is floored after scaling, e.g. 7.5 × 1.5 = 11.25 pays 11. A powerupRecycle of
		// zero or below pays nothing and shows no gold display.
		recycleMoney = Mathf.Floor(recycleMoney * LevelController.Instance.powerupRecycle);
		if (LevelController.Instance.powerupRecycle > 0)
		{
			LevelController.Instance.moneyEarned += recycleMoney;
			
			GameObject goldDisplay = Resources.Load("UI/GoldGain") as GameObject;
			Vector3 GoldPos = gameObject.transform.position;
			
			// The gold display appears 50 units above the can and 20 units lower in z.
			Vector3 GoldDisplayPos = new Vector3(GoldPos.x, GoldPos.y + 50f, GoldPos.z - 20f);
			GameObject goldDisplayClone = Instantiate (goldDisplay, GoldDisplayPos, gameObject.transform.rotation) as GameObject;
			
			tk2dTextMesh amountText = goldDisplayClone.transform.FindChild("Amount").gameObject.GetComponent<tk2dTextMesh>();
			
			amountText.text = recycleMoney.ToString();
			
			amountText.Commit();
		}
	}
}
