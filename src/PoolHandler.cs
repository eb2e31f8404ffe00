using UnityEngine;
using System.Collections;

/// <summary>
/// Pooled effects shared by the guns and the enemies: blood where an enemy dies, the guns' fire and
/// the spit that flies at the player. Each effect goes back to its pool when it is done.
/// </summary>
public class PoolHandler : SingeltonBase<PoolHandler>
{
	public ParticleSystem bloodEffectPrefab;

	public FireEffectParticleScript fireEffectPrefab;

	public ParticleSystem spitPrefab;

	public float bloodTime = 1.0f;

	public float spitTime = 0.4f;

	public override void Awake()
	{
		base.Awake();
		createPools();
	}

	/// <summary>
	/// Pools live in the scene while this object outlives it (SingeltonBase), so they are made
	/// again, if missing, before each spawn; CreatePool keeps a pool that exists.
	/// </summary>
	void createPools()
	{
		bloodEffectPrefab.CreatePool();
		fireEffectPrefab.CreatePool();
		spitPrefab.CreatePool();
	}

	public void animateBloodEffect(Vector3 pos)
	{
		createPools();
		ParticleSystem blood = bloodEffectPrefab.Spawn(pos);
		blood.Play();
		StartCoroutine(recycleBlood(blood));
	}

	IEnumerator recycleBlood(ParticleSystem blood)
	{
		yield return new WaitForSeconds(bloodTime);
		// A new scene may have destroyed it with its pool while this object lived on.
		if (blood == null)
			yield break;
		blood.Stop();
		blood.Recycle<ParticleSystem>();
	}

	/// <summary>
	/// The caller sets it off with fire(eulerAngles, materialId); it recycles itself.
	/// </summary>
	public FireEffectParticleScript getFireEffect(Vector3 pos)
	{
		createPools();
		return fireEffectPrefab.Spawn(pos);
	}

	/// <summary>
	/// A spit flies from the enemy's mouth to the player in spitTime. A kill shot's spit runs on
	/// real time, so it keeps its speed in the slow motion.
	/// </summary>
	public void spit(Vector3 from, Vector3 to, bool isKillShot)
	{
		createPools();
		ParticleSystem spitEffect = spitPrefab.Spawn(from);
		spitEffect.Play();
		LeanTween.move(spitEffect.gameObject, to, spitTime).setUseEstimatedTime(isKillShot).setOnComplete(() => onSpitComplete(spitEffect));
	}

	void onSpitComplete(ParticleSystem spitEffect)
	{
		if (spitEffect == null)
			return;
		spitEffect.Stop();
		spitEffect.Recycle<ParticleSystem>();
	}
}
