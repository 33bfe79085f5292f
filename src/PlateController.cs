/*
 * Tracks the cleaning of one bowl. Sponge and water triggers decide whether a broadcast dirtiness
 * change applies, and the ratio to the starting dirtiness picks a phase from 3 down to 0 along
 * with its sprite. A station trigger at phase 0 marks the bowl finished. ResetPlate restores full
 * dirtiness with a random size so the same object can be reused.
 */
using UnityEngine;

public class PlateController : MonoBehaviour {

    public GameObject objSprite, spawner;
    public int dirtinessStart, dirtiness, dirtinessPhase;
    public bool isSponged, isWatered, isFinished;
    public int[] phaseScores;
    public float speed,endPosition;
    public string bowlSize = string.Empty;

    void Awake () {
        objSprite = transform.FindChild("Sprite").gameObject;
    }

    void OnEnable(){
        EventsManager.onUpdateDirtinessE += OnUpdateDirtiness;
    }
    
    void OnDisable(){
        EventsManager.onUpdateDirtinessE -= OnUpdateDirtiness;
    }

    void Start () {
        ResetPlate();
    }

    /// <summary>
    /// A station counts only once the bowl is fully clean.
    /// </summary>
    void OnTriggerEnter(Collider col){
        if (col.gameObject.CompareTag ("Sponge")) {
            isSponged = true;
        } else if(col.gameObject.CompareTag ("Water")) {
            isWatered = true;
        }else if(col.gameObject.CompareTag ("Station") && dirtinessPhase <= 0){
            isFinished = true;
        }
    }

    void OnTriggerExit(Collider col){
        if (col.gameObject.CompareTag("Sponge")) {
            isSponged = false;
        } else if (col.gameObject.CompareTag("Water")) {
            isWatered = false;
        } else if(col.gameObject.CompareTag ("Station") && dirtinessPhase == 0){
            isFinished = false;
        }
    }

    /// <summary>
    /// Every subscribed plate receives the event, but only one touched by both sponge and water
    /// changes.
    /// </summary>
    void OnUpdateDirtiness(int change){
        if(isSponged && isWatered){
            dirtiness += change;
            if(dirtiness < 0){
                dirtiness = 0;
            }

            // With dirtinessStart 10: dirtiness 7 gives 0.7 and phase 3, 5 gives phase 2, 2 gives
            // phase 1, and 0 gives phase 0 with the completion sound. If dirtinessStart and
            // dirtiness are both 0, the ratio is NaN, every test fails and phase 0 results.
            float dirtyRatio = dirtiness/(float)dirtinessStart;
            if(dirtyRatio > 0.66f){
                dirtinessPhase = 3;
            }else if(dirtyRatio > 0.33f){
                dirtinessPhase = 2;
            }else if(dirtyRatio > 0){
                dirtinessPhase  = 1;
            }else {
                dirtinessPhase  = 0;
                AudioController.Play("ramen_complete");
            }

            // Sprite names follow bowl_<size>_<phase>, for example bowl_small_2.
            objSprite.GetComponent<tk2dSprite>().spriteId = objSprite.GetComponent<tk2dSprite>().GetSpriteIdByName("bowl_" + bowlSize + "_" + dirtinessPhase.ToString());
        }
    }

    public void ResetPlate(){
        isSponged = false;
        isWatered = false;
        isFinished = false;
        dirtiness = dirtinessStart;
        dirtinessPhase = 3;
        int num = 0;
        // The integer Random.Range excludes its upper bound, so num is 0, 1 or 2.
        num = Random.Range(0, 3);
        switch(num){
            case 0:
                objSprite.GetComponent<tk2dSprite>().spriteId = objSprite.GetComponent<tk2dSprite>().GetSpriteIdByName("bowl_big_3");
                bowlSize = "big";
                break;
            case 1:
                objSprite.GetComponent<tk2dSprite>().spriteId = objSprite.GetComponent<tk2dSprite>().GetSpriteIdByName("bowl_medium_3");
                bowlSize = "medium";
                break;
            case 2:
                objSprite.GetComponent<tk2dSprite>().spriteId = objSprite.GetComponent<tk2dSprite>().GetSpriteIdByName("bowl_small_3");
                bowlSize = "small";
                break;
            default:
                break;
        }
    }

}
