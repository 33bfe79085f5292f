/*
 * Moves the sponge to touches while an uncleaned bowl is in the sink, and turns drag motion over
 * the bowl into scrubs that lower its dirtiness through the dirtiness event. On touch up, a bowl
 * at phase 0 is marked clean in DishesController, which lets SinkController drag it out, and the
 * sponge is moved away.
 */
using UnityEngine;

public class SpongeController : MonoBehaviour {
    public GameObject objCamera;
    /// <summary>
    /// Minimum screen distance in pixels between consecutive drag events for a move to count as a
    /// scrub.
    /// </summary>
    public float minDelta = 60f;

    bool isHittingBowl;
    Vector2 lastPos;
    Vector3 spongePosition;

    void OnEnable () {
        EasyTouch.On_Drag += On_Drag;
        EasyTouch.On_DragStart += On_DragStart;

        EasyTouch.On_TouchDown += On_TouchDown;
        EasyTouch.On_TouchUp += On_TouchUp;
    }

    void OnDisable () {
        EasyTouch.On_Drag -= On_Drag;
        EasyTouch.On_DragStart -= On_DragStart;

        EasyTouch.On_TouchDown -= On_TouchDown;
        EasyTouch.On_TouchUp -= On_TouchUp;
    }

    void On_DragStart(Gesture gesture) {
        lastPos = gesture.position;
    }

    void On_Drag(Gesture gesture) {
        // lastPos is updated on every drag event, so the distance is measured per event, not
        // summed. A slow drag made of many small steps may never pass 60 pixels.
        if(isHittingBowl && Vector2.Distance(gesture.position, lastPos) > minDelta){
            // No event is sent at phase 0, but the scrub sound still plays.
            if(SinkController.Instance.bowl.GetComponent<PlateController>().dirtinessPhase > 0){
            EventsManager.OnUpdateDirtiness(-1);
            }
            AudioController.Play("scrub_bowl");
        }
        lastPos = gesture.position;
    }

    void On_TouchDown(Gesture gesture) {
        if (DishesController.Instance.gameIsPaused) { return; }

        if(DishesController.Instance.bowlInSink && !DishesController.Instance.bowlIsClean){
            spongePosition = Camera.main.ScreenToWorldPoint(new Vector3(gesture.position.x, gesture.position.y, 205));
            transform.position = spongePosition; 
        }
    }

    void On_TouchUp(Gesture gesture) {
        if (DishesController.Instance.gameIsPaused) { return; }

        if(DishesController.Instance.bowlInSink){
	        if (SinkController.Instance.bowl.GetComponent<PlateController>().dirtinessPhase == 0) {
	            DishesController.Instance.bowlIsClean = true;
	        }
	        gameObject.GetComponent<TrailRenderer>().enabled = false;
	        // Moves the sponge to screen height 1000 at depth 205; the trail is switched off first
	        // so the jump leaves no streak.
	        spongePosition = Camera.main.ScreenToWorldPoint(new Vector3(gesture.position.x, 1000, 205));
            transform.position = spongePosition;
        }
    }

    void OnTriggerEnter(Collider col){
        if(col.gameObject.CompareTag("Bowl")){
            isHittingBowl = true;
        }
    }

    void OnTriggerExit(Collider col){
        if(col.gameObject.CompareTag("Bowl")){
            isHittingBowl = false;
        }
    }   
}
