/*
 * Spins the object about z each physics step at a speed starting at 30 degrees. It slows by 1,
 * then 0.75 below 30, then 0.01 below 5, and stops at 0.
 */
using UnityEngine;
using DG.Tweening;

public class WindmillController : MonoBehaviour {

	public Vector3 rotateAmount;
	
	void Start () {
		rotateAmount = new Vector3(0f,0f,30f);
	}
	
	void FixedUpdate () {
		if(rotateAmount.z <= 0){
			rotateAmount.z = 0;
		} else if (rotateAmount.z < 5){
			rotateAmount.z -= 0.01f;
		} else if (rotateAmount.z < 30){
			rotateAmount.z -= 0.75f;
		} else {
			rotateAmount.z -= 1f;
		}
		gameObject.transform.Rotate(rotateAmount);	
	}

	void OnClick(){
	}
}
