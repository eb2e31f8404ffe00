/*
 * Turns the turret toward the point under the mouse on a horizontal plane through the turret, and
 * fires a pooled bullet from the gun on each left click.
 */
using UnityEngine;

public class Turret : MonoBehaviour
{
	public Bullet bulletPrefab;
	public Transform gun;

	// Use this for initialization
	void Start ()
    {
        // Pools for the bullet and its explosion are created up front so that Spawn can reuse
        // instances.
        bulletPrefab.CreatePool();
        bulletPrefab.explosionPrefab.CreatePool();
	}
	
	// Update is called once per frame
	void Update ()
    {
        Plane floor = new Plane(new Vector3(0.0f, 1.0f, 0.0f), transform.position);
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        float distance = 0.0f;
        if (floor.Raycast(ray, out distance))
        {
            Vector3 target = ray.GetPoint(distance);
            Vector3 direction = (target - transform.position).normalized;
            Quaternion look = Quaternion.LookRotation(direction);

            // Eases toward the aim by a factor of 10·deltaTime, about 0.17 per frame at 60 fps,
            // which closes roughly 60% of the gap in five frames.
            transform.rotation = Quaternion.Lerp(transform.rotation, look, 10.0f * Time.deltaTime);

            // Clicks count only while the mouse ray hits the floor plane.
            if (Input.GetMouseButtonDown(0))
            {
                bulletPrefab.Spawn(gun.position, gun.rotation);
            }
        }
	}
}
