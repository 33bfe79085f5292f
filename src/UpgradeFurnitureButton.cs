/*
 * Sets the furniture sprite, at the end of the frame Start runs in, to the highest bought level of
 * its category in this chapter, where level x maps to suffix x+1.
 */
using UnityEngine;
using System.Collections;

public class UpgradeFurnitureButton : MonoBehaviour {

	public int furnitureCategory;
	tk2dSprite thisObjectSprite;

	void Awake()
	{
		thisObjectSprite = GetComponent<tk2dSprite>();
	}

	// Use this for initialization
	void Start () 
	{
		StartCoroutine(CheckSprite());
	}
	
	IEnumerator CheckSprite()
	{	
		yield return new WaitForEndOfFrame();

		for (int x = 3; x >=0; x--)
		{
			if (GameData.Instance.purchasedItems[LevelData.Instance.chapter][furnitureCategory,x])
			{
				thisObjectSprite.SetSprite(LevelData.Instance.chapter+"_"+furnitureCategory+"_"+(x+1));
				break;
			}


		}

	}
	
}
