using UnityEngine;

public class Tile : MonoBehaviour
{
	public int idx;

	public void SetTileType(int type)
	{
	}

	public void MoveTo(int index)
	{
	}

	public void TweenMoveTo(int index, bool isLinear)
	{
	}
}
