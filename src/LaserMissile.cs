/*
 * Homing missile. fire picks the enemy nearest the given position, fireRoutine steers toward it
 * each frame, and explodeRoutine shows the blast with the collider on before returning the missile
 * to its pool. If no object is tagged "enemy", an object tagged "misc" becomes the target.
 */
using UnityEngine;
using System.Collections;

public class LaserMissile : MonoBehaviour {

	protected GameObject target;

	public float rotationSpeed;
	public float movementSpeed;
	public float blastTime;
	public MeshRenderer meshRenderer;
	public BoxCollider collider;
	public ParticleSystem blast;
	public ParticleSystem Thrust;

	private int mLaserLevel;

	private Vector3 playerPos;

	public void fire(Vector3 startPos) {
		playerPos = startPos;
		meshRenderer.enabled = true;
		// The collider stays off in flight and is turned on only during the blast.
		collider.enabled = false;
		blast.Stop ();
		setValueDetails ();
		target = getTarget ();
		if (target == null) {
			target = GameObject.FindGameObjectWithTag ("misc");
		}
		StartCoroutine ("fireRoutine");
	}

	private GameObject getTarget() {
		GameObject[] all_enemies = GameObject.FindGameObjectsWithTag ("enemy");
		if(all_enemies.Length == 0) {
			return null;
		}
		GameObject shortestEnemy = all_enemies[0];
		// Ties keep the earlier enemy, because only a strictly shorter distance replaces it. For
		// example, distances 8, 5 and 5 pick the second enemy.
		float minDistance = Vector3.Distance(playerPos, all_enemies[0].transform.position);
		for(int i=0; i<all_enemies.Length; i++) {
			float distance = Vector3.Distance(playerPos, all_enemies[i].transform.position);
			if(distance < minDistance) {
				minDistance = distance;
				shortestEnemy = all_enemies[i];
			}
		}
		return shortestEnemy;
	}

	private void setValueDetails() {
		mLaserLevel = PreferenceManager.getLaserLevel ();
		// Sets the shared damage value on each launch; for example, laser level 3 gives 100 + 15 =
		// 115.
		Constants.LASER_DAMAGE = 100 + (mLaserLevel * 5);
		Debug.Log ("LASER_DAMAGE" + Constants.LASER_DAMAGE);
	}

	IEnumerator explodeRoutine() {
		Methods.playSound (audio);
		StopCoroutine ("fireRoutine");
		meshRenderer.enabled = false;
		collider.enabled = true;
		Thrust.Stop ();
		blast.Play();
		yield return new WaitForSeconds (blastTime);
		this.Recycle<LaserMissile> ();
	}

	public void explode() {
		StartCoroutine ("explodeRoutine");
	}

	IEnumerator fireRoutine() {
		while(true) {
			yield return new WaitForEndOfFrame();
			if(target == null) {
				explode ();
				yield break;
			}
			// An inactive target, such as a recycled enemy, is replaced by the nearest remaining
			// enemy. If none is left, the missile explodes.
			if(target != null && !target.activeSelf) {
				target = getTarget();
				if(target == null) {
					explode();
					yield break;
				}
			}
			Vector3 targetPos = target.transform.position;
			Vector3 newRotation = Quaternion.LookRotation (targetPos - transform.position).eulerAngles;
			transform.rotation = Quaternion.Slerp (transform.rotation, Quaternion.Euler (newRotation), rotationSpeed * Time.deltaTime);
			transform.position += transform.forward * movementSpeed*Time.deltaTime;
			
			// Explodes within 2 units; explodeRoutine then stops this coroutine.
			if(Vector3.Distance(transform.position, targetPos) <= 2) {
				explode();
			}
			yield return Methods._sync(this);
		}
	}
}
