using UnityEngine;
using System.Collections;

/// <summary>
/// A pooled burst of fire particles: the guns' fire at the muzzles (PoolHandler.getFireEffect) and
/// the bullets' explosions. It plays once and recycles itself.
/// </summary>
public class FireEffectParticleScript : MonoBehaviour
{
	public ParticleSystem particles;

	/// <summary>
	/// Indexed by the material id: MouseLook passes the gun number (1 to 8), a bullet passes 0. An
	/// id past the end keeps the current material.
	/// </summary>
	public Material[] materials;

	public float lifeTime = 0.5f;

	public void fire(Vector3 eulerAngles, int materialId)
	{
		transform.eulerAngles = eulerAngles;
		if (materials != null && materialId >= 0 && materialId < materials.Length)
		{
			particles.renderer.material = materials[materialId];
		}
		particles.Play();
		StopCoroutine("recycleSelf");
		StartCoroutine("recycleSelf");
	}

	IEnumerator recycleSelf()
	{
		yield return new WaitForSeconds(lifeTime);
		particles.Stop();
		this.Recycle<FireEffectParticleScript>();
	}
}
