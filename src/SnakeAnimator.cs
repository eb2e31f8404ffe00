using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays an enemy's clips on its Animation component by looking up a clip name for each state, as
/// CrocodileAnimator does. The attack clip is the one of attackType.
/// </summary>
public class SnakeAnimator : MonoBehaviour
{
	public enum AnimState
	{
		SWIM,
		ATTACK,
		DEATH,
		KILLSHOTATTACK
	}

	public enum AttackType
	{
		Attack1,
		Attack2,
		Attack3
	}

	// The kill-shot lunge plays at this speed, so it is slow before the slow motion starts too.
	const float KILLSHOT_ANIM_SPEED = 0.5f;

	public Animation anim;

	public AttackType attackType;

	/// <summary>
	/// Set on spawn from the enemy's canFire: a kill-shot enemy that breathes fire.
	/// </summary>
	public bool canFire;

	private Dictionary<AnimState, string> AnimState_Clip_Mapping = new Dictionary<AnimState, string>()
	{
		{AnimState.SWIM, "Swim"},
		{AnimState.DEATH, "Death"},
		{AnimState.KILLSHOTATTACK, "KillShotAttack"}
	};

	AnimState currentAnim = AnimState.SWIM;

	public void playAnimation(AnimState state, bool loop)
	{
		currentAnim = state;
		// The clip names must match clips on the Animation component, or GetClip returns null and
		// the next line throws.
		AnimationClip clip = anim.GetClip(getClipName(state));
		clip.wrapMode = loop ? WrapMode.Loop : WrapMode.Once;
		anim.clip = clip;
		anim.Play();
	}

	public AnimState getCurrentAnim()
	{
		return currentAnim;
	}

	public void changekillshotspeed()
	{
		anim[getClipName(AnimState.KILLSHOTATTACK)].speed = KILLSHOT_ANIM_SPEED;
	}

	string getClipName(AnimState state)
	{
		if (state == AnimState.ATTACK)
			return attackType.ToString();
		return AnimState_Clip_Mapping[state];
	}
}
