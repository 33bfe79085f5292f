// Stand-in for 2D Toolkit (tk2d): UI items and buttons, pressed by the host instead of a touch, see README.
using System;
using UnityEngine;

/// <summary>
/// A touchable UI item. There is no tk2d UI manager reading touches: a host presses the item with
/// SimulateDown / SimulateUp / SimulateClick. Like tk2d, it raises its events and sends the
/// inspector-wired messages to sendMessageTarget, and a disabled or inactive item takes no press.
/// </summary>
public class tk2dUIItem : MonoBehaviour
{
	/// <summary>The object that receives the messages below (with the item as argument); none when null.</summary>
	public GameObject sendMessageTarget;
	public string SendMessageOnDownMethodName = "";
	public string SendMessageOnUpMethodName = "";
	public string SendMessageOnClickMethodName = "";

	public event Action OnDown;
	public event Action OnUp;
	public event Action OnClick;

	/// <summary>A finger goes down on the item: OnDown. False if the item takes no press (disabled or inactive).</summary>
	public bool SimulateDown()
	{
		if (!isActiveAndEnabled) return false;
		if (OnDown != null) OnDown();
		Send(SendMessageOnDownMethodName);
		return true;
	}

	/// <summary>The finger lifts over the item: OnUp, then OnClick. False if the item takes no press.</summary>
	public bool SimulateUp()
	{
		if (!isActiveAndEnabled) return false;
		if (OnUp != null) OnUp();
		Send(SendMessageOnUpMethodName);
		if (!isActiveAndEnabled) return true;
		if (OnClick != null) OnClick();
		Send(SendMessageOnClickMethodName);
		return true;
	}

	/// <summary>A tap: SimulateDown then SimulateUp.</summary>
	public bool SimulateClick()
	{
		return SimulateDown() && SimulateUp();
	}

	void Send(string methodName)
	{
		if (sendMessageTarget != null && !string.IsNullOrEmpty(methodName))
			sendMessageTarget.SendMessage(methodName, this, SendMessageOptions.RequireReceiver);
	}
}

/// <summary>
/// 2D Toolkit's older button. Its inspector-wired handler is called through GameObject.SendMessage,
/// which a host does itself to press it; the camera is kept.
/// </summary>
public class tk2dButton : MonoBehaviour
{
	/// <summary>The camera that sees the button (touches are read through it in tk2d).</summary>
	public Camera viewCamera;
}
