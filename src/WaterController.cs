/*
 * While a bowl is in its trigger, the water plays its washing animation and moves 5 units toward
 * smaller z; on exit both are restored.
 */
using UnityEngine;

public class WaterController : MonoBehaviour {
    public GameObject water;
    private tk2dAnimatedSprite waterAnim;
    private Vector3 washingPos, normalPos;

	void Start () {
      waterAnim = water.GetComponent<tk2dAnimatedSprite>();
      normalPos = gameObject.transform.position;
      // Both positions are taken once in Start, so the trigger handlers always move the object
      // between these two fixed points.
      washingPos = new Vector3(normalPos.x, normalPos.y, normalPos.z - 5);
      waterAnim.Play("water_normal");
	}

    void OnTriggerEnter(Collider col){
        if(col.tag == "Bowl"){
            waterAnim.Play("water_washing");
            gameObject.transform.position = washingPos;
        }
    }
    void OnTriggerExit(Collider col){
        if(col.tag == "Bowl"){
            waterAnim.Play("water_normal");
            gameObject.transform.position = normalPos;
        }
    }

}
