// Stand-in for 2D Toolkit (tk2d): blank placeholder sprites, see README.
// There is no sprite collection: any sprite name gets an id on first use, from one name table shared
// by every sprite, and nothing is drawn. What the scripts set (sprite, colour, scale, flip, clip
// rectangle) is kept for them and for hosts to read back.
using System.Collections.Generic;
using UnityEngine;

/// <summary>What every tk2d sprite has: the current sprite (by id or name), colour and scale.</summary>
public abstract class tk2dBaseSprite : MonoBehaviour
{
	static readonly Dictionary<string, int> idsByName = new Dictionary<string, int>();
	static readonly List<string> namesById = new List<string>();

	static tk2dBaseSprite()
	{
		EngineHost.Resetting += () => { idsByName.Clear(); namesById.Clear(); };
	}

	/// <summary>Id 0 is the blank sprite a new tk2dSprite shows; named sprites are numbered from 1.</summary>
	[SerializeField] int _spriteId;
	[SerializeField] Color _color = Color.white;
	[SerializeField] Vector3 _scale = Vector3.one;

	/// <summary>The id of a sprite name, given on its first use; -1 for no name.</summary>
	public int GetSpriteIdByName(string name)
	{
		if (string.IsNullOrEmpty(name)) return -1;
		int id;
		if (!idsByName.TryGetValue(name, out id))
		{
			id = namesById.Count + 1;
			idsByName[name] = id;
			namesById.Add(name);
		}
		return id;
	}

	/// <summary>Shows the named sprite (spriteId becomes its id); false, and no change, for no name.</summary>
	public bool SetSprite(string spriteName)
	{
		int id = GetSpriteIdByName(spriteName);
		if (id < 0)
		{
			Debug.LogError("tk2dBaseSprite.SetSprite: no sprite name given on " + name);
			return false;
		}
		spriteId = id;
		return true;
	}

	/// <summary>The id of the sprite shown; setting it changes the sprite.</summary>
	public int spriteId
	{
		get { return _spriteId; }
		set { _spriteId = value; }
	}

	/// <summary>The name of the sprite shown (null for the blank sprite or an id never given to a name). Not in tk2d: for hosts and tests.</summary>
	public string CurrentSpriteName
	{
		get { return _spriteId >= 1 && _spriteId <= namesById.Count ? namesById[_spriteId - 1] : null; }
	}

	public Color color
	{
		get { return _color; }
		set { _color = value; }
	}

	/// <summary>The sprite's own scale (apart from the transform's); a negative x mirrors it.</summary>
	public Vector3 scale
	{
		get { return _scale; }
		set { _scale = value; }
	}

	/// <summary>Mirrored horizontally: kept as the sign of scale.x (setting it negates scale.x when it changes).</summary>
	public bool FlipX
	{
		get { return _scale.x < 0f; }
		set { if (value != FlipX) _scale.x = -_scale.x; }
	}
}

public class tk2dSprite : tk2dBaseSprite
{
}

/// <summary>A sprite drawn only inside a clip rectangle, in the sprite's own 0..1 space.</summary>
public class tk2dClippedSprite : tk2dBaseSprite
{
	public Vector2 _clipBottomLeft = new Vector2(0f, 0f);
	public Vector2 _clipTopRight = new Vector2(1f, 1f);

	/// <summary>x and y are _clipBottomLeft; width and height reach to _clipTopRight.</summary>
	public Rect ClipRect
	{
		get { return new Rect(_clipBottomLeft.x, _clipBottomLeft.y, _clipTopRight.x - _clipBottomLeft.x, _clipTopRight.y - _clipBottomLeft.y); }
		set
		{
			_clipBottomLeft = new Vector2(value.x, value.y);
			_clipTopRight = new Vector2(value.x + value.width, value.y + value.height);
		}
	}
}
