/*
 * Moves the object in Start to the position listed for the current chapter.
 */
using UnityEngine;

public class FurniturePlacement : MonoBehaviour {

	public Vector3[] itemPlacementPerChapter;	
	 
	void Start () 
	{
		UpdatePlacement();
	}

	void UpdatePlacement()
	{
		transform .position = itemPlacementPerChapter[LevelData.Instance.chapter];
	}
}
