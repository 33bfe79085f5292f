// Stand-in for EasyTouch (Hedgehog Team, EasyTouch 3 static events): see README.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The component a scene holds to turn the engine's touches into gesture events, raised from its
/// Update. While a finger is down, On_TouchDown comes every frame. The object under the finger when
/// it goes down (the enabled collider hit through Camera.main) is the gesture's pickedObject until
/// the finger lifts. The first frame the finger moves raises On_DragStart, each later frame it moves
/// On_Drag; when it lifts, On_DragEnd (if it dragged) and then On_TouchUp. Only one EasyTouch works at
/// a time. No two-finger gesture is recognised, so every finger gives these one-finger events.
/// </summary>
public class EasyTouch : MonoBehaviour
{
	public delegate void TouchDownHandler(Gesture gesture);
	public delegate void TouchUpHandler(Gesture gesture);
	public delegate void DragStartHandler(Gesture gesture);
	public delegate void DragHandler(Gesture gesture);
	public delegate void DragEndHandler(Gesture gesture);

	public static event TouchDownHandler On_TouchDown;
	public static event TouchUpHandler On_TouchUp;
	public static event DragStartHandler On_DragStart;
	public static event DragHandler On_Drag;
	public static event DragEndHandler On_DragEnd;

	static EasyTouch active;
	static bool enable2FingersGesture = true;

	sealed class Finger
	{
		public int id;
		public GameObject pickedObject;
		public bool dragging;
	}

	readonly Dictionary<int, Finger> fingers = new Dictionary<int, Finger>();

	static EasyTouch()
	{
		EngineHost.Resetting += Clear;
	}

	static void Clear()
	{
		On_TouchDown = null;
		On_TouchUp = null;
		On_DragStart = null;
		On_Drag = null;
		On_DragEnd = null;
		active = null;
		enable2FingersGesture = true;
	}

	/// <summary>Kept as set; this stand-in recognises no two-finger gesture either way.</summary>
	public static void SetEnable2FingersGesture(bool enable)
	{
		enable2FingersGesture = enable;
	}

	void OnEnable()
	{
		if (active == null) active = this;
	}

	void OnDisable()
	{
		fingers.Clear();
		if (active == this) active = null;
	}

	void Update()
	{
		if (active == null) active = this;
		if (active != this) return;

		List<int> present = new List<int>();
		for (int i = 0; i < Input.touchCount; i++)
		{
			Touch touch = Input.GetTouch(i);
			present.Add(touch.fingerId);
			Finger finger;
			bool isNew = !fingers.TryGetValue(touch.fingerId, out finger);
			if (isNew)
			{
				// A finger put down and moved before this frame went down where it started.
				Vector2 down = touch.phase == TouchPhase.Began ? touch.position : touch.position - touch.deltaPosition;
				finger = new Finger { id = touch.fingerId, pickedObject = Pick(down) };
				fingers[touch.fingerId] = finger;
			}

			if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
			{
				fingers.Remove(touch.fingerId);
				// A finger put down and lifted before this frame still touched down once.
				if (isNew && On_TouchDown != null) On_TouchDown(MakeGesture(finger, touch));
				if (finger.dragging && On_DragEnd != null) On_DragEnd(MakeGesture(finger, touch));
				if (On_TouchUp != null) On_TouchUp(MakeGesture(finger, touch));
				continue;
			}

			if (On_TouchDown != null) On_TouchDown(MakeGesture(finger, touch));
			if (touch.phase != TouchPhase.Moved || !fingers.ContainsKey(touch.fingerId)) continue;
			if (!finger.dragging)
			{
				finger.dragging = true;
				if (On_DragStart != null) On_DragStart(MakeGesture(finger, touch));
			}
			else if (On_Drag != null) On_Drag(MakeGesture(finger, touch));
		}

		// Fingers the engine no longer reports (its input was cleared) are dropped without events.
		foreach (int id in new List<int>(fingers.Keys))
			if (!present.Contains(id)) fingers.Remove(id);
	}

	static Gesture MakeGesture(Finger finger, Touch touch)
	{
		return new Gesture { fingerIndex = finger.id, position = touch.position, pickedObject = finger.pickedObject };
	}

	/// <summary>The object whose enabled collider lies under the screen point, seen through Camera.main.</summary>
	static GameObject Pick(Vector2 screenPosition)
	{
		Camera camera = Camera.main;
		if (camera == null) return null;
		RaycastHit hit;
		if (Physics.Raycast(camera.ScreenPointToRay(screenPosition), out hit)) return hit.collider.gameObject;
		return null;
	}
}
