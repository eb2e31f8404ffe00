/*
 * Plays clips on the attached Animation component, chosen by an enum state through a name map.
 * Each clip is set to loop or play once, and the last requested state is recorded. The component
 * is fetched in OnEnable, so PlayAnimation and StopAnimation need the object to have been enabled
 * first.
 */
using UnityEngine;
using System.Collections.Generic;

public class CrocodileAnimator : MonoBehaviour {

	private Animation _Animation;
	private AnimationClip _AnimationClip;
	
	public  enum AnimationState 
	{
		BITE_ATTACK,
		DIE,
		IDLE,
		SWIM,
		WALK
	}

	private Dictionary<AnimationState,string> AnimationState_AnimationClip_Mapping = new Dictionary<AnimationState,string>()
	{
		{AnimationState.BITE_ATTACK, "Bite_Attack"},
		{AnimationState.DIE, "Die"},
		{AnimationState.IDLE, "Idle"},
		{AnimationState.SWIM, "Swim"},
		{AnimationState.WALK, "Walk"}
	};

	public AnimationState CurrentAnimationState { get; set; }

	void OnEnable () 
	{
		_Animation = GetComponent<Animation>();
	}
	
	public void PlayAnimation (AnimationState state, bool looping) 
	{
		CurrentAnimationState = state;
		_AnimationClip = _Animation.GetClip(AnimationState_AnimationClip_Mapping[state]);
		// The wrap mode is set on the clip itself before Play. For example, PlayAnimation(SWIM,
		// true) makes the Swim clip repeat until another state or StopAnimation replaces it.
		_AnimationClip.wrapMode = (looping)?(WrapMode.Loop):(WrapMode.Once);
		_Animation.Play(AnimationState_AnimationClip_Mapping[state]);
	}
	
	public void StopAnimation () 
	{
		_Animation.Stop();
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
