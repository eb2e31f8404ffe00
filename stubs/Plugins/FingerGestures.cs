// Stand-in for the FingerGestures plug-in: DragRecognizer (OnGesture), DragGesture (DeltaMove)
// and FingerGestures.SwipeDirection. No finger is read: the host and tests drag with
// DragRecognizer.SimulateDrag(deltaMove).
using System;
using UnityEngine;

public class FingerGestures
{
	// MouseLook only declares a field of this type.
	public enum SwipeDirection
	{
	}
}

public class DragGesture
{
	public Vector2 DeltaMove;
}

public class DragRecognizer : MonoBehaviour
{
	public delegate void GestureEventHandler(DragGesture gesture);
	public event GestureEventHandler OnGesture;

	/// <summary>
	/// Host hook: one drag step that moved the finger by deltaMove pixels; raises OnGesture while
	/// the recognizer is enabled on an active object.
	/// </summary>
	public void SimulateDrag(Vector2 deltaMove)
	{
		if (!enabled || !gameObject.activeInHierarchy || OnGesture == null)
			return;
		DragGesture gesture = new DragGesture();
		gesture.DeltaMove = deltaMove;
		try
		{
			OnGesture(gesture);
		}
		catch (Exception e)
		{
			Debug.LogException(e);
		}
	}
}
