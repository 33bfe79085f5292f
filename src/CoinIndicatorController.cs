/*
 * Floats the coin indicator 100 units up over one second with DOTween, then destroys its
 * GameObject once the tween completes.
 */
using UnityEngine;
using DG.Tweening;

public class CoinIndicatorController : MonoBehaviour {

	public GameObject coinAnim;
	public GameObject coinAmount;
	Color textColor;

	// Use this for initialization
	void Start () {
		textColor = coinAmount.GetComponent<tk2dTextMesh>().color;
		transform.DOMoveY(transform.position.y + 100, 1).SetAutoKill(true).OnComplete(RemoveIndicator);
	}

	void RemoveIndicator(){
		Destroy(gameObject);
	}
}
