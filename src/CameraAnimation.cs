/*
 * Zooms the camera's orthographic size and scales the wall, serve table, food and trash can from
 * start to end values over one shared duration, then starts the game. SetScale applies the start
 * values first, except in chapter 0 level 1, where the scene keeps its placed sizes.
 */
using UnityEngine;
using DG.Tweening;

public class CameraAnimation : MonoBehaviour {


	public Camera targetCamera;
	public float startOrthoSizeValue;
	public float endOrthoSizeValue;
	public float duration;

	public GameObject Wall, ServeTable, Food, TrashCan;
	public Vector3 startWallSizeValue;
	public Vector3 endWallSizeValue;
	public Vector3 startTableSizeValue;
	public Vector3 endTableSizeValue;
	public Vector3 startFoodSizeValue;
	public Vector3 endFoodSizeValue;
	public Vector3 startTrashCanSizeValue;
	public Vector3 endTrashCanSizeValue;

	// Use this for initialization
	void Awake () {

		if(targetCamera == null)
		{
			// Without an assigned camera, the main camera is used.
			targetCamera = Camera.main;
		}	
		
	}

	public void SetScale()
	{
		if(LevelData.Instance.chapter != 0 || LevelData.Instance.level != 1)
		{
			targetCamera.orthographicSize = startOrthoSizeValue;
			Wall.transform.localScale = startWallSizeValue;
			ServeTable.transform.localScale = startTableSizeValue;
			Food.transform.localScale = startFoodSizeValue;
			TrashCan.transform.localScale = startTrashCanSizeValue;
		}
	}

	public void StartAnimation()
	{
		DOTween.To(()=> targetCamera.orthographicSize, (float targetSize)=>{
			targetCamera.orthographicSize = targetSize;
		},endOrthoSizeValue,duration);
		Wall.transform.DOScale(endWallSizeValue,duration);
		Food.transform.DOScale(endFoodSizeValue,duration);
		ServeTable.transform.DOScale(endTableSizeValue,duration);
		// Only the trash can tween calls LevelController.StartGame. Since all tweens share the
		// same duration, the game starts as they all finish.
		TrashCan.transform.DOScale(endTrashCanSizeValue,duration).OnComplete(LevelController.Instance.StartGame);
	}
}
