// Stand-in for EasyTouch's Gesture (Hedgehog Team, EasyTouch 3): see README.
using UnityEngine;

/// <summary>What an EasyTouch event tells its handlers about one finger.</summary>
public class Gesture
{
	/// <summary>The finger's id (Touch.fingerId).</summary>
	public int fingerIndex;
	/// <summary>Where the finger is, in screen pixels.</summary>
	public Vector2 position;
	/// <summary>The object whose collider was under the finger when it went down, kept for the whole touch; null if none.</summary>
	public GameObject pickedObject;
}
