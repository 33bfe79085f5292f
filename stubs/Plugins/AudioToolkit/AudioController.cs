// Stand-in for the Audio Toolkit's AudioController: volumes per category are kept, every play is
// recorded, and nothing is heard (there is no audio device), see README.
using System.Collections.Generic;
using UnityEngine;

public class AudioObject : MonoBehaviour { }

public class AudioController : MonoBehaviour
{
	static readonly Dictionary<string, float> categoryVolumes = new Dictionary<string, float>();

	/// <summary>The audio IDs played since the last reset, oldest first.</summary>
	public static readonly List<string> Played = new List<string>();

	static AudioController()
	{
		EngineHost.Resetting += () => { categoryVolumes.Clear(); Played.Clear(); };
	}

	public static AudioObject Play(string audioID)
	{
		Played.Add(audioID);
		return null;
	}

	/// <summary>A category never set plays at full volume.</summary>
	public static float GetCategoryVolume(string name)
	{
		float volume;
		return categoryVolumes.TryGetValue(name, out volume) ? volume : 1f;
	}

	public static void SetCategoryVolume(string name, float volume) { categoryVolumes[name] = volume; }
}
