/*
 * Soldier enemy animated with legacy Animation clips. onSpawn plays the run clip and
 * OnStartingFire switches to firing. Each shot plays a sound and squashes the gun, and death plays
 * a fall clip and disables the head area.
 */
using UnityEngine;

public class EnemySoldierScript : EnemyScript
{
	public Animation anim;
	
	private AnimationClip clip;

	public GameObject gunObject;
	private Vector3 baseGunScale;

	public AudioSource fireSound;

	public AudioSource stepsSound;

	public GameObject HeadArea;

	public void playStepSound() {
		Methods.playSound (stepsSound);
	}

	/// <summary>
	/// This overload takes no arguments and does not call the base onSpawn(float, float). It sets
	/// only the fire sound, the head area and the run animation.
	/// </summary>
	public void onSpawn() {
		fireSound.Stop ();
		HeadArea.SetActive (true);
		clip = anim.GetClip ("soldierRun");
		anim.clip = clip;
		anim.Play ();
	}

	public override void OnStartingFire(){
		stepsSound.Stop ();

		baseGunScale = gunObject.transform.localScale;
		clip = anim.GetClip ("soldierFiring");
		anim.clip = clip;
		anim.Play ();
	}

	public override void OnGunFired ()
	{
		base.OnGunFired ();
		Methods.playSound (fireSound);
		gunObject.transform.localScale = new Vector3 (baseGunScale.x * 0.7f, baseGunScale.y * 1.3f, baseGunScale.z);
		LeanTween.scale (gunObject, baseGunScale, 0.3f);
	}
	
	public override void playDeathAnimation() {
		// Stops any fire sound before the base death plays the death sound.
		fireSound.Stop ();
		base.playDeathAnimation ();
		HeadArea.SetActive (false);
		Constants.killBonus += Methods.getRandomNumber (STATCONSTANTS.BONUS_SOLDIER_MIN, STATCONSTANTS.BONUS_SOLDIER_MAX);
		clip = anim.GetClip ("soldierDieFront");
		anim.clip = clip;
		anim.Play ();
	}
	
	
}
