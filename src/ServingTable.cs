/*
 * Lets the player place an empty bowl on the serving table and then drag it off the table by
 * touch. An empty bowl released while inside the table's trigger snaps to a spot above the table
 * and marks the level's bowl as ready. Touch-down moves the bowl under the finger, and a drag
 * started on it follows that one finger while scaling the bowl by screen height. The trash-can
 * event refunds the bowl's ingredient price and despawns it. OnTriggerEnter must run before
 * OnEmptyBowlDragEnd, since it sets theBowl and tableTriggerEntered, which placement reads.
 */
using PathologicalGames;
using UnityEngine;

public class ServingTable : MonoBehaviour
{
    public GameObject theBowl;
    public GameObject bowlShadow;
    public bool isDraggingBowl;
    /// <summary>
    /// Finger that started the current drag; -1 until a drag begins, so On_Drag and On_DragEnd
    /// ignore other fingers.
    /// </summary>
    private int bowlDragIndex = -1;
    private LevelController lvlController;
    private bool tableTriggerEntered;
    private Vector3 Cursor;
    /// <summary>
    /// Per-chapter size factor indexed by LevelData chapter, so chapter must stay within 0 to 6.
    /// </summary>
    private float[] customerScale = new float[] { 1f, 0.95f, 0.9f, 0.85f, 0.8f, 0.8f, 0.8f };
    private float distanceBowlToCustomer;
    private float newScale;
    private float minScale;

    private void Start()
    {
        this.lvlController = GameObject.FindGameObjectWithTag("GameController").GetComponent<LevelController>();
    }

    private void OnEnable()
    {
        // Every handler added here is removed in OnDisable, so a disabled table ignores touches
        // and game events.
        EasyTouch.On_TouchDown += On_TouchDown;
        EasyTouch.On_TouchUp += On_TouchUp;
        EasyTouch.On_Drag += On_Drag;
        EasyTouch.On_DragStart += On_DragStart;
        EasyTouch.On_DragEnd += On_DragEnd;

        EventsManager.onShowBowlShadowE += OnShowBowlShadow;
        EventsManager.onHideBowlShadowE += OnHideBowlShadow;
        EventsManager.onEmptyBowlDragEndE += OnEmptyBowlDragEnd;
        EventsManager.onBowlDestroyedE += OnBowlDestroyed;
        EventsManager.onTrashCanPressedE += OnTrashCanPressed;
    }

    private void OnDisable()
    {
        EasyTouch.On_TouchDown -= On_TouchDown;
        EasyTouch.On_TouchUp -= On_TouchUp;
        EasyTouch.On_Drag -= On_Drag;
        EasyTouch.On_DragStart -= On_DragStart;
        EasyTouch.On_DragEnd -= On_DragEnd;

        EventsManager.onShowBowlShadowE -= OnShowBowlShadow;
        EventsManager.onHideBowlShadowE -= OnHideBowlShadow;
        EventsManager.onEmptyBowlDragEndE -= OnEmptyBowlDragEnd;
        EventsManager.onBowlDestroyedE -= OnBowlDestroyed;
        EventsManager.onTrashCanPressedE -= OnTrashCanPressed;
    }

    private void OnShowBowlShadow()
    {
        this.bowlShadow.SetActive(true);
    }

    private void OnHideBowlShadow()
    {
        this.bowlShadow.SetActive(false);
    }

    private void On_TouchDown(Gesture gesture)
    {
        if (this.theBowl)
        {
            // In the tutorial, bowl gestures are ignored until the soup step has been dragged;
            // each touch handler repeats this check.
            if (LevelController.Instance.isTutorial && !TutorialController.Instance.soupHasDragged)
            {
                return;
            }
            if (!LevelController.Instance.gameIsPaused && gesture.pickedObject == this.theBowl && this.theBowl.GetComponent<Bowl>().bowlOnTable)
            {
                // The z value of 245 is the distance in front of the camera at which the screen
                // point is placed.
                Vector3 position = Camera.main.ScreenToWorldPoint(new Vector3(gesture.position.x, gesture.position.y, 245f));
                this.theBowl.transform.position = position;
            }
        }
    }

    private void On_TouchUp(Gesture gesture)
    {
        if (gesture.pickedObject == this.theBowl && this.theBowl)
        {
            if (LevelController.Instance.isTutorial && !TutorialController.Instance.soupHasDragged)
            {
                return;
            }
            // A touch released without a drag snaps the bowl back to its stored table spot and
            // marks it ready again.
            if (!this.isDraggingBowl && this.theBowl.GetComponent<Bowl>().bowlOnTable)
            {
                this.theBowl.transform.position = this.theBowl.GetComponent<Bowl>().bowlPositionOnTable;
                this.lvlController.bowlIsReady = true;
                this.bowlShadow.SetActive(true);
            }
        }
    }

    private void On_DragStart(Gesture gesture)
    {
        if (this.theBowl)
        {
            if (LevelController.Instance.isTutorial && !TutorialController.Instance.soupHasDragged)
            {
                return;
            }
            // A drag can begin only while the tray is closed and the game is not paused.
            if (!LevelController.Instance.trayIsOpened && !LevelController.Instance.gameIsPaused && gesture.pickedObject == this.theBowl && this.theBowl.GetComponent<Bowl>().bowlOnTable)
            {
                ObjToCursor(gesture);
                // Records the finger so later drag events from other fingers do not move the bowl.
                bowlDragIndex = gesture.fingerIndex;
                this.isDraggingBowl = true;
                this.bowlShadow.SetActive(false);
            }
        }
    }

    private void On_Drag(Gesture gesture)
    {
        if (gesture.pickedObject == this.theBowl && !LevelController.Instance.gameIsPaused && this.theBowl)
        {
            if (LevelController.Instance.isTutorial && !TutorialController.Instance.soupHasDragged)
            {
                return;
            }
            if (!LevelController.Instance.trayIsOpened && this.isDraggingBowl && gesture.fingerIndex == bowlDragIndex && this.theBowl.GetComponent<Bowl>().bowlOnTable)
            {
                ObjToCursor(gesture);
                ScaleObj(gesture);
            }
        }
    }

    private void On_DragEnd(Gesture gesture)
    {
        if (gesture.pickedObject == this.theBowl && this.theBowl)
        {
            if (LevelController.Instance.isTutorial && !TutorialController.Instance.soupHasDragged)
            {
                return;
            }
            // Only the finger that started the drag can end it and raise the food drag-end event.
            if (isDraggingBowl && gesture.fingerIndex == bowlDragIndex)
            {
                EventsManager.OnFoodDragEnd();
                this.isDraggingBowl = false;
            }
        }
    }

    private void ObjToCursor(Gesture dragInfo)
    {
        Cursor = Camera.main.ScreenToWorldPoint(new Vector3(dragInfo.position.x, dragInfo.position.y, 245f));
        if (this.theBowl != null)
        {
            this.theBowl.transform.position = Cursor;
        }
    }

    /// <summary>
    /// Example: a cursor y of -170 gives a distance of 240 and a growth of 0.5; in chapter 0 the
    /// minimum is 0.5, so the scale is 1.0. At y 70 or above the growth clamps to 0 and the bowl
    /// stays at the chapter minimum.
    /// </summary>
    private void ScaleObj(Gesture dragInfo)
    {
        Cursor = Camera.main.ScreenToWorldPoint(new Vector3(dragInfo.position.x, dragInfo.position.y, 245f));

        this.distanceBowlToCustomer = 70f - Cursor.y;
        this.newScale = (distanceBowlToCustomer / 240f) * 0.5f;
        this.newScale = Mathf.Clamp(newScale, 0f, 0.5f);
        this.minScale = 0.5f * customerScale[LevelData.Instance.chapter];
        this.theBowl.transform.localScale = new Vector3(minScale + newScale, minScale + newScale, 1f);
    }

    private void OnBowlDestroyed()
    {
        // Checks that the level controller still exists before clearing the ready flag.
        if (LevelController.Instance)
        {
            LevelController.Instance.bowlIsReady = false;
        }
    }

    private void OnTrashCanPressed()
    {
        // Acts only on a ready bowl; the flag is cleared first so later presses do nothing until a
        // bowl is placed again.
        if (LevelController.Instance.bowlIsReady && this.theBowl)
        {
            LevelController.Instance.bowlIsReady = false;
            EventsManager.OnGiveRecycleMoney(this.theBowl.GetComponent<Bowl>().ingredientPriceInBowl);
            this.OnHideBowlShadow();
            // Only an active bowl is returned to the "bowls" pool.
            if (this.theBowl.activeSelf)
            {
                PoolManager.Pools["bowls"].Despawn(this.theBowl.transform);
            }
        }
    }

    private void OnEmptyBowlDragEnd()
    {
        // Placement happens only if the bowl's trigger is still inside the table, as tracked by
        // OnTriggerEnter and OnTriggerExit.
        if (tableTriggerEntered)
        {
            lvlController.bowlIsReady = true;
            AudioController.Play("pop_subtle");
            // Stored spot is 40 units above the table and 1 unit lower in z; On_TouchUp later
            // returns the bowl here.
            Vector3 bowlPos = new Vector3(this.transform.position.x, this.transform.position.y + 40f, this.transform.position.z - 1f);
            theBowl.gameObject.GetComponent<Bowl>().bowlPositionOnTable = bowlPos;
            theBowl.gameObject.transform.position = theBowl.gameObject.GetComponent<Bowl>().bowlPositionOnTable;
            theBowl.GetComponent<Bowl>().isUsed = true;
            theBowl.GetComponent<Bowl>().bowlOnTable = true;
            this.lvlController.bowlIsReady = true;
            // Clearing the flag stops a later drag end from placing the bowl again without a new
            // trigger entry.
            this.tableTriggerEntered = false;
            this.bowlShadow.SetActive(true);
            if (LevelData.Instance.levelIndex == 0)
            {
                TutorialController.Instance.bowlHasDragged = true;
            }
        }
    }

    private void OnTriggerEnter(Collider bowl)
    {
        // Ignored while a bowl is ready, so a placed bowl is not swapped for another bowl entering
        // the trigger.
        if (bowl.CompareTag("Bowl") && !this.lvlController.bowlIsReady)
        {
            this.tableTriggerEntered = true;
            theBowl = bowl.gameObject;
        }
    }

    private void OnTriggerExit(Collider bowl)
    {
        Debug.Log("collider exited");
        if (bowl.CompareTag("Bowl") && !this.lvlController.bowlIsReady)
        {
            this.tableTriggerEntered = false;
        }
    }
}
