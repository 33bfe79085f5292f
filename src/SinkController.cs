/*
 * Lets the player drag the cleaned bowl out of the sink with EasyTouch. A drag starts only while
 * DishesController reports the bowl clean and a press on the sink is pending, and it then follows
 * one finger. Released over the station, the bowl is hidden, reported through the clean-bowl event
 * and reset for reuse; anywhere else it snaps back.
 */
using UnityEngine;

public class SinkController : SingletonMonoBehaviour<SinkController> {
    /// <summary>
    /// Starts true, so the first drag needs no earlier touch down on the sink.
    /// </summary>
    private bool slotIsPressed = true, bowlIsCreated = true;
    private bool isDraggingBowl;
    public bool bowlEnteredSink;
    /// <summary>
    /// Finger that started the drag; -1 means none, so drag events from other fingers are ignored.
    /// </summary>
    private int bowlDragIndex = -1;
    public GameObject bowl;

    void OnTriggerEnter(Collider col){
        if(col.CompareTag("Bowl")){
            bowlEnteredSink = true;
        }
    }

    void OnTriggerExit(Collider col){
        if(col.CompareTag("Bowl")){
            bowlEnteredSink = false;
        }
    }

    void OnEnable () {
        EasyTouch.On_TouchDown += On_TouchDown;
        EasyTouch.On_TouchUp += On_TouchUp;
        EasyTouch.On_Drag += On_Drag;
        EasyTouch.On_DragStart += On_DragStart;
        EasyTouch.On_DragEnd += On_DragEnd;
    }

    void OnDisable () {
        EasyTouch.On_TouchDown -= On_TouchDown;
        EasyTouch.On_TouchUp -= On_TouchUp;
        EasyTouch.On_Drag -= On_Drag;
        EasyTouch.On_DragStart -= On_DragStart;
        EasyTouch.On_DragEnd -= On_DragEnd;
    }

    void On_TouchDown(Gesture gesture) {
        if ((gesture.pickedObject == gameObject) && (!DishesController.Instance.gameIsPaused)) {
            slotIsPressed = true;
        }
    }

    void On_TouchUp(Gesture gesture) {
        if ((gesture.pickedObject == gameObject) && slotIsPressed) {
            slotIsPressed = false;
        }
    }

    void On_DragStart(Gesture gesture) {
        // Clearing slotIsPressed means any later drag needs a fresh touch down on the sink.
        if (slotIsPressed && (DishesController.Instance.bowlIsClean)) {
            ObjToCursor(gesture);
            bowlDragIndex = gesture.fingerIndex;
            isDraggingBowl = true;
            slotIsPressed = false;
        }
    }

    void On_Drag(Gesture gesture) {
        if (isDraggingBowl && (gesture.fingerIndex == bowlDragIndex) && DishesController.Instance.bowlIsClean) {
            ObjToCursor(gesture);
        }
    }
    
    void ObjToCursor(Gesture dragInfo) {
        // Depth 150 keeps the bowl at a fixed distance from the camera while it follows the
        // finger.
        Vector3 pos = Camera.main.ScreenToWorldPoint(new Vector3(dragInfo.position.x, dragInfo.position.y, 150));
        if (bowl != null) {
            bowl.transform.position = pos;
        }
    }

    void On_DragEnd(Gesture gesture){
        if(isDraggingBowl && gesture.fingerIndex == bowlDragIndex && DishesController.Instance.bowlIsClean){
            // isFinished is set only by the station trigger at phase 0. The event lets
            // DishesController score and stack a bowl, and ResetPlate gives the same object a new
            // size and full dirtiness.
            if(bowl.GetComponent<PlateController>().isFinished){
                bowl.GetComponent<PlateController>().objSprite.GetComponent<MeshRenderer>().enabled = false;
                EventsManager.OnAddCleanBowl(bowl.GetComponent<PlateController>().bowlSize);
                DishesController.Instance.bowlInSink = false;
                DishesController.Instance.bowlIsClean = false;
                bowl.GetComponent<PlateController>().ResetPlate();
            }else{
                // Released anywhere else, the bowl returns to a fixed sink position.
                bowl.transform.position = new Vector3(0, -80, 200);
            }
            isDraggingBowl = false;
            bowlDragIndex = -1;
        }
    }
}
