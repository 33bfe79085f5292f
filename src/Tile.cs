using DG.Tweening;
using UnityEngine;

/// <summary>
/// One symbol on a slot machine Line: idx is its slot on the line, slot n sitting n tile heights
/// up, and its sprite shows its type (0 to PayData.totalSymbols - 1).
/// </summary>
public class Tile : MonoBehaviour
{
	public int idx;
	public int type;
	public float height = 1f;
	public float moveTime = 0.05f;

	public void SetTileType(int type)
	{
		this.type = type;
		GetComponent<tk2dSprite>().SetSprite("slot-symbol-" + type);
	}

	public void MoveTo(int index)
	{
		transform.localPosition = new Vector3(transform.localPosition.x, index * height, transform.localPosition.z);
	}

	/// <summary>
	/// A linear move while the line spins, an eased one for its last roll.
	/// </summary>
	public void TweenMoveTo(int index, bool isLinear)
	{
		transform.DOLocalMoveY(index * height, moveTime).SetEase(isLinear ? Ease.Linear : Ease.OutQuad);
	}
}
