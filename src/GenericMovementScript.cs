using UnityEngine;
using System.Collections;

/// <summary>
/// Moves a soldier, commando or copter (EnemyScript): it turns toward the player at the enemy's
/// rotationSpeed (degrees a second) and moves forward at its moveSpeed until stopDistance from the
/// player, where it stays and its cannon fires.
/// </summary>
public class GenericMovementScript : MonoBehaviour
{
	public EnemyScript enemy;

	public float stopDistance;

	GameObject player;

	public void startMovement()
	{
		if (player == null)
			player = Methods.getPlayer();
		StopCoroutine("moveRoutine");
		StartCoroutine("moveRoutine");
	}

	/// <summary>
	/// Called before a pooled enemy starts again: the last life's movement stops.
	/// </summary>
	public void resetMovement()
	{
		StopCoroutine("moveRoutine");
	}

	/// <summary>
	/// After a "bound" trigger has put the enemy back at its spawn point: it sets off again from
	/// there.
	/// </summary>
	public void resetWrapSettings()
	{
		startMovement();
	}

	IEnumerator moveRoutine()
	{
		while (true)
		{
			yield return new WaitForEndOfFrame();
			// EnemyScript switches its collider off when it dies; the body stays where it fell.
			if (!enemy.collider.enabled)
				yield break;

			// Only the yaw turns, so the enemy stays level.
			Vector3 target = new Vector3(player.transform.position.x, transform.position.y, player.transform.position.z);
			float distance = Vector3.Distance(target, transform.position);
			if (distance > 0.01f)
			{
				Quaternion look = Quaternion.LookRotation(target - transform.position);
				transform.rotation = Quaternion.RotateTowards(transform.rotation, look, enemy.rotationSpeed * Time.deltaTime);
			}
			if (distance > stopDistance)
			{
				transform.position += transform.forward * enemy.moveSpeed * Time.deltaTime;
			}
			yield return Methods._sync(this);
		}
	}
}
