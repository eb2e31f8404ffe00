using UnityEngine;
using System.Collections;

/// <summary>
/// The gun of a soldier, commando or copter (EnemyScript): from its spawn it fires at the player
/// every firePeriod seconds while the player is within fireDistance. The first shot calls the
/// enemy's OnStartingFire, every shot its OnGunFired, and each shot deals damage to the player.
/// </summary>
public class GenericCannonScript : MonoBehaviour
{
	public EnemyScript enemy;

	public float firePeriod = 2.0f;

	public float fireDistance;

	public float damage;

	PlayerScript playerScript;

	bool hasStartedFiring;

	void OnEnable()
	{
		// A pool switches the enemy on when it spawns.
		resetCannon();
	}

	/// <summary>
	/// Starts again from the first shot: the enemy is new or back at its spawn point.
	/// </summary>
	public void resetCannon()
	{
		hasStartedFiring = false;
		StopCoroutine("fireRoutine");
		StartCoroutine("fireRoutine");
	}

	public void stopFire()
	{
		StopCoroutine("fireRoutine");
	}

	IEnumerator fireRoutine()
	{
		if (playerScript == null)
			playerScript = Methods.getPlayer().GetComponent<PlayerScript>();

		while (true)
		{
			yield return new WaitForSeconds(firePeriod);
			float distance = Vector3.Distance(playerScript.transform.position, transform.position);
			if (distance <= fireDistance)
			{
				if (!hasStartedFiring)
				{
					hasStartedFiring = true;
					enemy.OnStartingFire();
				}
				enemy.OnGunFired();
				playerScript.setDamage(damage, false);
			}
		}
	}
}
