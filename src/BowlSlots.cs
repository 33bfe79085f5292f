/*
 * A slot that hands out empty bowls of one size. Touch-down spawns a pooled Bowl under the finger,
 * sets its size and sprites, and plays the slot's refill animation. Letting go without dragging
 * despawns it again. Dragging moves the bowl with the finger that started the drag; drag end
 * raises OnEmptyBowlDragEnd, waits 0.1 s, and despawns the bowl unless it has been marked used by
 * then. bowlIsCreated blocks a second bowl until one cycle ends.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;
using Edelweiss.Coroutine;

public class BowlSlots : MonoBehaviour
{
    public string bowlSize;
    GameObject bowl;
    Transform bowlObj;
    bool bowlIsCreated;
    bool isDraggingBowl;
    bool slotIsPressed;
    /// <summary>
    /// -1 means no finger is dragging a bowl from this slot.
    /// </summary>
    int bowlDragIndex = -1;
    public int minChapter, minLevel;
    private LevelData levelDataInstance;

    // temporary variables
    Ray BowlRay;
    RaycastHit BowlRaycastHit;
    Vector3 BowlPosition;
    Bowl currentBowl;
    tk2dSprite BowlSprite, BowlOverlaySprite;
    tk2dSpriteAnimator BowlSpriteAnimator;

    void Awake ()
    {
        levelDataInstance = LevelData.Instance;
    }

	void Start ()
    {
        // The slot hides before its unlock point. With minChapter 2 and minLevel 3, chapter 1 and
        // chapter 2 level 2 hide it, while chapter 2 level 3 or any chapter 3 keeps it.
        if (levelDataInstance.chapter < minChapter)
        {
            gameObject.SetActive(false);
        }
            
        if (levelDataInstance.level < minLevel && levelDataInstance.chapter == minChapter)
        {
            gameObject.SetActive(false);
        }

        BowlSpriteAnimator = GetComponent<tk2dSpriteAnimator>();
    }

    void OnEnable ()
    {
        EasyTouch.On_TouchDown += On_TouchDown;
        EasyTouch.On_TouchUp += On_TouchUp;
        EasyTouch.On_Drag += On_Drag;
        EasyTouch.On_DragStart += On_DragStart;
        EasyTouch.On_DragEnd += On_DragEnd;
    }
    void OnDisable ()
    {
        EasyTouch.On_TouchDown -= On_TouchDown;
        EasyTouch.On_TouchUp -= On_TouchUp;
        EasyTouch.On_Drag -= On_Drag;
        EasyTouch.On_DragStart -= On_DragStart;
        EasyTouch.On_DragEnd -= On_DragEnd;
    }

    void On_TouchDown(Gesture gesture)
    {        
        // Ignored while a bowl from this slot still exists, while paused, or while the tray is
        // open.
        if (gesture.pickedObject == gameObject && bowlIsCreated == false && !LevelController.Instance.gameIsPaused && !LevelController.Instance.trayIsOpened)
        {
            // Screen position is turned into a world point 249 units from the camera; ObjToCursor
            // uses the same depth.
            BowlPosition = Camera.main.ScreenToWorldPoint(new Vector3(gesture.position.x, gesture.position.y, 249f));
            // create bowl
            bowlObj = PoolManager.Pools["bowls"].Spawn("Bowl", BowlPosition, transform.rotation);
            currentBowl = bowlObj.GetComponent<Bowl>();
            BowlSprite = bowlObj.GetComponent<tk2dSprite>();

            BowlOverlaySprite = currentBowl.bowlOverlay.GetComponent<tk2dSprite>();
            // Size and spriteName are copied onto the bowl; serving compares size with
            // orderBowlSize, and MakeDirtyBowl builds the dirty sprite name from spriteName.
            currentBowl.size = bowlSize;
            string spriteName = "bowl_" + bowlSize;
            BowlSprite.spriteId = BowlSprite.GetSpriteIdByName(spriteName);

            BowlSprite = currentBowl.bowlOverlay.GetComponent<tk2dSprite>();
            // The overlay sprite is the bowl sprite name plus "_overlay".
            BowlOverlaySprite.spriteId = BowlOverlaySprite.GetSpriteIdByName(spriteName + "_overlay");

            currentBowl.spriteName = spriteName;
            bowlIsCreated = true;
            slotIsPressed = true;
            BowlSpriteAnimator.Play(bowlSize + "_refill");
        }
    }

    void On_TouchUp(Gesture gesture)
    {
        // despawn bowl
        if (gesture.pickedObject == gameObject && isDraggingBowl == false && slotIsPressed == true)
        {
            // slotIsPressed is still true only if no drag started, so a plain tap returns the bowl
            // to the pool.
            if (bowlObj.gameObject.activeSelf)
            {
                PoolManager.Pools["bowls"].Despawn(bowlObj);
            }
            bowlIsCreated = false;
        }
    }

    void On_DragStart(Gesture gesture)
    {
        // A drag counts only after a touch-down on this slot; the finger index is saved so other
        // fingers can't move the bowl.
        if (gesture.pickedObject == gameObject && slotIsPressed)
        {
            ObjToCursor(gesture);
            bowlDragIndex = gesture.fingerIndex;
            isDraggingBowl = true;
            slotIsPressed = false;
        }
    }

    void On_Drag(Gesture gesture)
    {
        if (gesture.pickedObject == gameObject && LevelController.Instance.gameIsPaused == false)
        { 
            if (isDraggingBowl && gesture.fingerIndex == bowlDragIndex)
            { 
                ObjToCursor(gesture);
            }
        }
    }

    void On_DragEnd(Gesture gesture)
    {
        if (gesture.pickedObject == gameObject)
        {
            if (isDraggingBowl && gesture.fingerIndex == bowlDragIndex)
            { 
                // The coroutine is started before the flags reset, and bowlIsCreated stays true
                // until it ends.
                this.StartSafeCoroutine(DragEnded());
                isDraggingBowl = false;
                bowlDragIndex = -1;
            }
        }
    }

    void ObjToCursor (Gesture gesture)
    {
        BowlPosition = Camera.main.ScreenToWorldPoint(new Vector3(gesture.position.x, gesture.position.y, 249f));

        if (bowlObj != null)
        {
            bowlObj.transform.position = BowlPosition;
        }
    }

    IEnumerator DragEnded()
    {
        // The event is raised first, and isUsed is read only after the 0.1 s wait; a bowl marked
        // used by then stays in play.
        EventsManager.OnEmptyBowlDragEnd();

        yield return new WaitForSeconds(0.1f);

        if (bowlObj != null)
        {
            if (currentBowl.isUsed == false && bowlObj.gameObject.activeSelf)
            {
                PoolManager.Pools["bowls"].Despawn(bowlObj);
            }
        }

        bowlIsCreated = false;
    }
}
