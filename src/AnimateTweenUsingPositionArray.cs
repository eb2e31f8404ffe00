using UnityEngine;

/// <summary>
/// Moves its object to one of the local positions set in the inspector.
/// </summary>
public class AnimateTweenUsingPositionArray : MonoBehaviour {

	public Vector3[] positions;

	/// <summary>
	/// Tweens to positions[index] over the given seconds, or jumps there when instant is true.
	/// </summary>
	public void MoveToPostion(int index, bool instant, float seconds)
	{
		if(positions == null || index < 0 || index >= positions.Length)
		{
			Debug.Log("No position " + index + " on " + name);
			return;
		}
		LeanTween.cancel(gameObject);
		if(instant)
			transform.localPosition = positions[index];
		else
			LeanTween.moveLocal(gameObject, positions[index], seconds);
	}
}
