/*
 * Commander enemy driven by an Animator. Once firing starts, it keeps turning toward its target
 * and squashes its gun on each shot, and on death it adds a random kill bonus. OnStartingFire must
 * run before OnGunFired, because it records the gun's rest scale.
 */
using UnityEngine;
using System.Collections;

public class EnemyCommandoScript : EnemyScript
{
	
	private const float speed = 200f;

	public Animator animator;
	public GameObject gunObject;
	private Vector3 baseGunScale;

	public override void OnStartingFire(){
		baseGunScale = gunObject.transform.localScale;
		animator.SetInteger("State",2);
		StartCoroutine("moveHead");
	}

	public override void OnGunFired ()
	{
		base.OnGunFired ();
		// With a rest scale of (1, 1, 1), the gun jumps to (0.7, 1.3, 1) and tweens back over 0.3
		// seconds.
		gunObject.transform.localScale = new Vector3 (baseGunScale.x * 0.7f, baseGunScale.y * 1.3f, baseGunScale.z);
		LeanTween.scale (gunObject, baseGunScale, 0.3f);
	}
	
	public override void playDeathAnimation() {
		Constants.killBonus += Methods.getRandomNumber (STATCONSTANTS.BONUS_COMANDER_MIN, STATCONSTANTS.BONUS_COMANDER_MAX);
		animator.SetInteger("State",3);
	}
	
	IEnumerator moveHead() {
		while (true) {
			yield return new WaitForEndOfFrame();
			
			Quaternion q = Quaternion.LookRotation(getTarget().transform.position - transform.position);
			// Turns at most speed × deltaTime degrees per frame, which is 200 degrees per second,
			// so sudden moves by the target are followed smoothly.
			transform.rotation = Quaternion.RotateTowards(transform.rotation, q, speed*Time.deltaTime);
			yield return Methods._sync(this);
		}

	}
}
