// Stand-in for the FingerGestures plug-in: DragRecognizer (OnGesture), DragGesture (DeltaMove)
// and FingerGestures.SwipeDirection. No finger is read: the host and tests drag with
// DragRecognizer.SimulateDrag(deltaMove).
using System;
using UnityEngine;

public class FingerGestures
{
	[Flags]
	public enum SwipeDirection
	{
		None = 0,
		Right = 1 << 0,
		Left = 1 << 1,
		Up = 1 << 2,
		Down = 1 << 3,
		UpperLeftDiagonal = 1 << 4,
		UpperRightDiagonal = 1 << 5,
		LowerRightDiagonal = 1 << 6,
		LowerLeftDiagonal = 1 << 7,
		Horizontal = Left | Right,
		Vertical = Up | Down,
		Cross = Horizontal | Vertical,
		All = Cross | UpperLeftDiagonal | UpperRightDiagonal | LowerRightDiagonal | LowerLeftDiagonal
	}
}

public enum GestureRecognitionState { Ready, Started, InProgress, Failed, Ended }

public class DragGesture
{
	public GestureRecognitionState State;
	public Vector2 Position;
	public Vector2 DeltaMove;
	public Vector2 TotalMove;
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
		gesture.State = GestureRecognitionState.InProgress;
		gesture.DeltaMove = deltaMove;
		gesture.TotalMove = deltaMove;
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
