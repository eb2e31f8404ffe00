using UnityEngine;
using System.Collections;

/// <summary>
/// Brings a boss in: it flies through the waypoint children in order, then its SharkMovementScript
/// takes over with the Boss pattern (the only place that pattern starts).
/// </summary>
public class BossAiScript : MonoBehaviour
{
	// A waypoint counts as reached within this distance.
	const float REACH_DISTANCE = 0.5f;

	public BossSharkScript boss;

	/// <summary>
	/// Its Movement must be Boss in the inspector: startMovement restores the inspector pattern.
	/// </summary>
	public SharkMovementScript movementScript;

	public float speed = 10.0f;

	GameObject wayPointParent;

	public void startMovement(GameObject pWayPointParent)
	{
		wayPointParent = pWayPointParent;
		StopCoroutine("wayPointRoutine");
		StartCoroutine("wayPointRoutine");
	}

	IEnumerator wayPointRoutine()
	{
		boss.anim.playAnimation(SnakeAnimator.AnimState.SWIM, true);
		Transform parent = wayPointParent.transform;

		for (int i = 0; i < parent.childCount; i++)
		{
			Transform wayPoint = parent.GetChild(i);

			while (Vector3.Distance(transform.position, wayPoint.position) > REACH_DISTANCE)
			{
				yield return new WaitForEndOfFrame();
				// A boss killed on the way stays where it died.
				if (!boss.sharkAlive())
					yield break;

				transform.LookAt(wayPoint.position);
				float step = speed * Time.deltaTime;
				if (step >= Vector3.Distance(transform.position, wayPoint.position))
					transform.position = wayPoint.position;
				else
					transform.position += transform.forward * step;
				yield return Methods._sync(this);
			}
		}

		Debug.Log("Boss reached the last waypoint");
		movementScript.bossScript = boss;
		movementScript.startMovement(false);
	}
}
