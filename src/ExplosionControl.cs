/*
 * Spawns the Explosion prefab at this object's position each time an object named RollerBall
 * collides with it.
 */
using UnityEngine;

public class ExplosionControl : MonoBehaviour {

    public GameObject Explosion;

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.name == "RollerBall")
        {
            Instantiate(Explosion, transform.position, Quaternion.identity);
        }
    }
}
