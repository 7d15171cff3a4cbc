using UnityEngine;

public class ExplosionControl : MonoBehaviour {

    public GameObject Explosion;
    GameObject E;

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.name == "RollerBall")
        {
            E = Instantiate(Explosion, transform.position, Quaternion.identity) as GameObject;
        }
    }
}
