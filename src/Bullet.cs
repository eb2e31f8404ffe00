using UnityEngine;
using System.Collections;

/// <summary>
/// A pooled bullet (Turret, SimpleSmoothMouseLook): once spawned it flies forward for lifeTime,
/// then leaves its pooled explosion where it is and recycles itself.
/// </summary>
public class Bullet : MonoBehaviour
{
	public FireEffectParticleScript explosionPrefab;

	public float speed = 50.0f;

	public float lifeTime = 1.0f;

	void OnEnable()
	{
		// Spawn places the bullet before switching it on, so it leaves from the gun.
		StartCoroutine("flyRoutine");
	}

	IEnumerator flyRoutine()
	{
		float flown = 0.0f;
		while (flown < lifeTime)
		{
			yield return new WaitForEndOfFrame();
			transform.position += transform.forward * speed * Time.deltaTime;
			flown += Time.deltaTime;
			yield return Methods._sync(this);
		}
		explode();
	}

	void explode()
	{
		// Material id 0: the explosion keeps the first of its materials.
		explosionPrefab.Spawn(transform.position, transform.rotation).fire(transform.eulerAngles, 0);
		this.Recycle<Bullet>();
	}
}
