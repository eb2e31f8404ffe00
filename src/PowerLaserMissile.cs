/*
 * Prewarms a pool of five missiles and launches one from missileTransform, passing the position
 * used to pick the nearest enemy.
 */
using UnityEngine;

public class PowerLaserMissile : MonoBehaviour {

	public Transform missileTransform;
	public LaserMissile misslesPrefab;

	// Use this for initialization
	void Awake() {
		ObjectPool.CreatePool <LaserMissile> (misslesPrefab, 5);
	}
	
	public void fireMissile (Vector3 pos) {
		var missile = ObjectPool.Spawn <LaserMissile> (misslesPrefab, missileTransform.position);
		missile.fire (pos);
	}
}
