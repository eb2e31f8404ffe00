/*
 * Keeps an object's world rotation fixed at the value it had on Awake, whatever parents or other
 * scripts do to the object during the frame.
 */
using UnityEngine;

public class FixedRotation : MonoBehaviour
{
	/* ========================================================================================================= */
	// Private Fields ========================================================================================== //
	/* ========================================================================================================= */
	private Quaternion rotation;
	
	/* ========================================================================================================= */
	// Standard Methods ======================================================================================== //
	/* ========================================================================================================= */
	void Awake()
	{
		this.rotation = this.transform.rotation;
	}
	
	void LateUpdate()
	{
		// LateUpdate runs after every Update, so any rotation applied earlier in the frame is
		// overwritten before rendering.
		this.transform.rotation = this.rotation;
	}
}
