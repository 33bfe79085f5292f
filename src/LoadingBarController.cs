/*
 * Scales loadingBar's x to 1 linearly over loadTime seconds, then destroys this whole object.
 */
using UnityEngine;
using DG.Tweening;

public class LoadingBarController : MonoBehaviour {
	public GameObject loadingBar;

	public void StartLoading(float loadTime){
		loadingBar.transform.DOScaleX(1, loadTime).SetEase(Ease.Linear).OnComplete(OnLoadComplete);
	}

	void OnLoadComplete(){
		Destroy(gameObject);
	}
}
