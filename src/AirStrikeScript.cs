using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The air strike power: a blast drops on each enemy in turn, then OnAirstrikeComplete lets the HUD
/// offer the power again. The blasts are trigger colliders named "A_Explosion", which
/// BaseSharkScript.OnTriggerEnter takes as air-strike damage.
/// </summary>
public class AirStrikeScript : MonoBehaviour
{
	public static event Action OnAirstrikeComplete;

	const string BLAST_NAME = "A_Explosion";

	public BoxCollider blastPrefab;

	/// <summary>
	/// From launch to the first blast, while the planes come in.
	/// </summary>
	public float dropDelay = 1.0f;

	public float blastInterval = 0.2f;

	/// <summary>
	/// How long the last blasts stay before they go back to the pool.
	/// </summary>
	public float blastTime = 1.0f;

	private int mAirStrikeLevel;

	List<BoxCollider> blasts = new List<BoxCollider>();

	void Awake()
	{
		blastPrefab.CreatePool();
	}

	public void launchStrike()
	{
		setValueDetails();
		StopCoroutine("strikeRoutine");
		StartCoroutine("strikeRoutine");
	}

	private void setValueDetails()
	{
		mAirStrikeLevel = PreferenceManager.getAirStrikeLevel();
		// As LaserMissile does for LASER_DAMAGE: level 4 gives 100 + 4 * 5 = 120.
		Constants.AIRSTRIKE_DAMAGE = 100 + (mAirStrikeLevel * 5);
		Debug.Log("AIRSTRIKE_DAMAGE" + Constants.AIRSTRIKE_DAMAGE);
	}

	IEnumerator strikeRoutine()
	{
		GameObject[] enemies = GameObject.FindGameObjectsWithTag("enemy");
		yield return new WaitForSeconds(dropDelay);

		for (int i = 0; i < enemies.Length; i++)
		{
			// An enemy may have died or been recycled while the planes came in.
			if (!enemies[i].activeInHierarchy || !enemies[i].tag.Equals("enemy"))
				continue;

			dropBlast(enemies[i]);
			yield return new WaitForSeconds(blastInterval);
		}

		yield return new WaitForSeconds(blastTime);

		for (int i = 0; i < blasts.Count; i++)
		{
			blasts[i].Recycle<BoxCollider>();
		}
		blasts.Clear();

		if (OnAirstrikeComplete != null)
		{
			OnAirstrikeComplete();
		}
	}

	void dropBlast(GameObject enemy)
	{
		BoxCollider blast = blastPrefab.Spawn(enemy.transform.position, Quaternion.identity);
		// A pooled copy is named after its prefab with "(Clone)"; the sharks look for the exact
		// name.
		blast.gameObject.name = BLAST_NAME;
		blast.isTrigger = true;
		blasts.Add(blast);

		// Soldiers, commandos and copters have no trigger handler for blasts, so they take the
		// damage here.
		EnemyScript ground = enemy.GetComponent<EnemyScript>();
		if (ground != null)
		{
			ground.setDamage(Constants.AIRSTRIKE_DAMAGE);
		}
	}
}
