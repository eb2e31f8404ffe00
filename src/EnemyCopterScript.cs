/*
 * Copter enemy that spins while it falls on death and lights its particles late. onCopterSpawn
 * spawns it through the base setup and then turns those particles off.
 */
using UnityEngine;
using System.Collections;

public class EnemyCopterScript : EnemyScript
{
	
	public override void playDeathAnimation() {
		base.playDeathAnimation ();
		Constants.killBonus += Methods.getRandomNumber (STATCONSTANTS.BONUS_COPTER_MIN, STATCONSTANTS.BONUS_COPTER_MAX);
		StopCoroutine("rotateAroundPlayer");
		// The fall below replaces the base death's drop.
		LeanTween.cancel(gameObject);
		
		// 1080 degrees is three full turns, made over the same 3 seconds as the drop to y -10.
		LeanTween.rotateY (gameObject, 1080, 3f);
		LeanTween.moveY (gameObject, -10f, 3f);
		StartCoroutine("showParticles");
	}
	
	IEnumerator showParticles() {
		yield return new WaitForSeconds(2);
		Methods.playSound (deathSound);
		particles.emit = true;
	}

	public override void OnStartingFire(){
	}
	
	public void onCopterSpawn( float pHealth, float pStopDistace) {
		
		onSpawn (pHealth, pStopDistace);
		// Turned off after onSpawn so a reused copter does not keep emitting from its last death.
		particles.emit = false;
		  
	}

}
