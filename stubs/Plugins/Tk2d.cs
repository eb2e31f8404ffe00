// Stand-in for the 2D Toolkit (tk2d) plug-in: tk2dUIItem (the button: OnDown / OnUp / OnClick events
// and its inspector's sendMessageTarget + SendMessageOn...MethodName wiring), tk2dSprite,
// tk2dCamera and tk2dSpriteAnimator. Nothing is drawn and no touch is read: the host and tests
// press a button with SimulateDown / SimulateUp / SimulateClick (a tap is all three in that order).
using System;
using UnityEngine;

public class tk2dUIItem : MonoBehaviour
{
	public GameObject sendMessageTarget = null;
	public string SendMessageOnDownMethodName = "";
	public string SendMessageOnUpMethodName = "";
	public string SendMessageOnClickMethodName = "";

	public event Action OnDown;
	public event Action OnUp;
	public event Action OnClick;

	/// <summary>
	/// A touch reaches the button only while its object is active and its collider (if it has
	/// one) is enabled: scripts block taps by switching the collider off.
	/// </summary>
	public bool IsTouchable
	{
		get
		{
			if (!gameObject.activeInHierarchy)
				return false;
			Collider c = GetComponent<Collider>();
			return c == null || c.enabled;
		}
	}

	/// <summary>Host hook: the finger goes down on the button.</summary>
	public void SimulateDown()
	{
		if (!IsTouchable)
			return;
		raise(OnDown, SendMessageOnDownMethodName);
	}

	/// <summary>Host hook: the finger lifts from the button.</summary>
	public void SimulateUp()
	{
		if (!IsTouchable)
			return;
		raise(OnUp, SendMessageOnUpMethodName);
	}

	/// <summary>Host hook: the button is clicked (down and up on it).</summary>
	public void SimulateClick()
	{
		if (!IsTouchable)
			return;
		raise(OnClick, SendMessageOnClickMethodName);
	}

	// An exception in a handler is printed and the game goes on, as in Unity.
	void raise(Action handlers, string methodName)
	{
		try
		{
			if (handlers != null)
				handlers();
		}
		catch (Exception e)
		{
			Debug.LogException(e);
		}
		if (sendMessageTarget != null && !string.IsNullOrEmpty(methodName))
			sendMessageTarget.SendMessage(methodName, this, SendMessageOptions.DontRequireReceiver);
	}
}

public class tk2dSprite : MonoBehaviour
{
	// Nothing is drawn, so the sprite shown is not kept.
	public void SetSprite(int newSpriteId)
	{
	}
}

public class tk2dCamera : MonoBehaviour
{
}

// The win screen only holds one in a field.
public class tk2dSpriteAnimator : MonoBehaviour
{
}
