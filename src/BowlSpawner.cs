/*
 * Lets the player pull a bowl out of this slot by touch: a touch on the slot shows the single
 * tagged bowl object at the finger, a drag that began on the slot makes the bowl follow that
 * finger, and release either drops it into the sink or sends it back to the origin hidden. The
 * bowl is never created or destroyed; whether its sprite's MeshRenderer is enabled serves as its
 * shown or hidden state. The sink and dishes singletons are read and written here to hand the
 * placed bowl over.
 */
using UnityEngine;


public class BowlSpawner : MonoBehaviour {

	public GameObject objPlate;
	public GameObject bowl;
	/// <summary>
	/// Finger index of the drag that moves the bowl; -1 while no drag is tracked, so drags by other
	/// fingers are ignored.
	/// </summary>
	private int bowlDragIndex = -1;
	private bool slotIsPressed = false;
	private bool isDraggingBowl = false;
	private bool bowlIsCreated = false;
	private Vector3 touchPosition;

	void Start(){
		bowl = GameObject.FindGameObjectWithTag("Bowl");
	}
	void OnEnable(){
		EasyTouch.On_TouchDown += On_TouchDown;
		EasyTouch.On_TouchUp += On_TouchUp;
		EasyTouch.On_Drag += OnDragging;
		EasyTouch.On_DragStart += OnDraggingStart;
		EasyTouch.On_DragEnd += OnDraggingEnd;
	}

	void OnDisable(){
		EasyTouch.On_TouchDown -= On_TouchDown;
		EasyTouch.On_TouchUp -= On_TouchUp;
		EasyTouch.On_Drag -= OnDragging;
		EasyTouch.On_DragStart -= OnDraggingStart;
		EasyTouch.On_DragEnd -= OnDraggingEnd;
	}

	void On_TouchDown(Gesture gesture){
		if(gesture.pickedObject == gameObject && !DishesController.Instance.gameIsPaused){
			// The point is taken 210 units in front of the camera, the same depth ObjToCursor
			// uses, so the bowl stays at one distance while it moves.
			touchPosition = Camera.main.ScreenToWorldPoint(new Vector3(gesture.position.x, gesture.position.y, 210f));
			slotIsPressed = true;
			bowlIsCreated = true;
			SpawnBowl();
		}
	}
	void On_TouchUp(Gesture gesture){
		// Only the touch that began on this slot ends here; if it ends outside the sink, the bowl
		// goes back to the origin and is hidden.
		if(gesture.pickedObject != gameObject){ return; }
		if(!SinkController.Instance.bowlEnteredSink){
			bowl.transform.position = new Vector3(0f, 0f, 0f);
			bowl.GetComponent<PlateController>().objSprite.GetComponent<MeshRenderer>().enabled = false;
			
		}
		slotIsPressed = false;
		bowlIsCreated = false;
		isDraggingBowl = false;
		bowlDragIndex = -1;
	}


	void OnDraggingStart(Gesture gesture){
		// Only a drag whose touch first pressed the slot picks the bowl up; clearing slotIsPressed
		// stops the same press from starting a second drag.
		if(slotIsPressed && gesture.pickedObject == gameObject){
			ObjToCursor(gesture);
			bowlDragIndex = gesture.fingerIndex;
			isDraggingBowl = true;
			slotIsPressed = false;
		}
	}
	void OnDragging(Gesture gesture){
		if(isDraggingBowl && gesture.fingerIndex == bowlDragIndex ){	
			ObjToCursor(gesture);
		}
	}
	void ObjToCursor(Gesture gesture){
		touchPosition = Camera.main.ScreenToWorldPoint(new Vector3(gesture.position.x, gesture.position.y, 210f));
		if(bowl != null){
			bowl.transform.position = touchPosition;
		}
	}

	void OnDraggingEnd(Gesture gesture){
		if(isDraggingBowl && gesture.fingerIndex == bowlDragIndex ){
			Vector3 posInSink;
			if(SinkController.Instance.bowlEnteredSink){
				// When the sink reports the bowl inside, the bowl snaps to a fixed sink spot and
				// both the sink and dishes controllers are given it.
				posInSink = new Vector3(0f, -80f, 200f);
				bowl.transform.position = posInSink;
				DishesController.Instance.bowlInSink = true;
				SinkController.Instance.bowl = bowl;
				AudioController.Play("place_bowl");
			}
			else{
				posInSink = new Vector3(0f, 0f, 0f);
				bowl.transform.position = posInSink;
				bowl.GetComponent<PlateController>().objSprite.GetComponent<MeshRenderer>().enabled = false;
			}
			isDraggingBowl = false;
			bowlDragIndex = -1;
		}
	}


		
	void SpawnBowl(){
		// Repositions only a hidden bowl, so pressing the slot while the bowl is already shown
		// leaves it where it is.
		if(!bowl.GetComponent<PlateController>().objSprite.GetComponent<MeshRenderer>().enabled){
			bowl.transform.position = touchPosition;
			bowl.GetComponent<PlateController>().objSprite.GetComponent<MeshRenderer>().enabled = true;
		}
	}
	
}
