// Stand-in for 2D Toolkit (tk2d): text meshes that keep their text and look but draw nothing, see README.
using UnityEngine;

/// <summary>A line of text: text, colour, scale and anchor are kept for the scripts and hosts to read.</summary>
public class tk2dTextMesh : MonoBehaviour
{
	[SerializeField] string _text = "";
	[SerializeField] Color _color = Color.white;
	[SerializeField] Vector3 _scale = Vector3.one;
	[SerializeField] TextAnchor _anchor = TextAnchor.LowerLeft;

	public string text
	{
		get { return _text; }
		set { _text = value; }
	}

	public Color color
	{
		get { return _color; }
		set { _color = value; }
	}

	public Vector3 scale
	{
		get { return _scale; }
		set { _scale = value; }
	}

	public TextAnchor anchor
	{
		get { return _anchor; }
		set { _anchor = value; }
	}

	/// <summary>Builds the mesh from the values set; there is no mesh here, so nothing changes.</summary>
	public void Commit()
	{
	}
}
