/*
 * Builds an endless track by spawning randomly chosen prefab segments ahead along z. Update
 * decides when to spawn by comparing this object's world position with the last spawned segment R,
 * and Generate places the next segment. The flag G, set in one frame, is acted on at the start of
 * the next, so each spawn lags its decision by one frame. Position keeps growing across calls, so
 * every segment lands 199.9 units further along than the one before.
 */
using UnityEngine;

public class Generator : MonoBehaviour
{
    /// <summary>
    /// The twelve prefabs that Generate picks from, matched by Number 1 to 12.
    /// </summary>
    public GameObject Obj1;
    public GameObject Obj2;
    public GameObject Obj3;
    public GameObject Obj4;
    public GameObject Obj5;
    public GameObject Obj6;
    public GameObject Obj7;
    public GameObject Obj8;
    public GameObject Obj9;
    public GameObject Obj10;
    public GameObject Obj11;
    public GameObject Obj12;
    /// <summary>
    /// The most recently spawned segment; Update measures distance to it.
    /// </summary>
    public GameObject R;
    private float Distance;
    public bool Once;
    public float Number;
    /// <summary>
    /// The next spawn offset, in the local space of the object named "Endless", because
    /// localPosition is set to it after parenting.
    /// </summary>
    public Vector3 Position;
    public bool G;
    public void Generate()
    {
        // Advances before spawning, so the first segment sits 199.9 beyond the starting z.
        Position.z = Position.z + 199.9f;
        // With int arguments the upper bound is exclusive, so Number is a whole value from 1 to 12
        // and exactly one branch below matches.
        Number = Random.Range(1, 13);
            if (Number == 1)
            {
                R = Instantiate(Obj1, Position, Quaternion.identity);
                // Looks up "Endless" by name on every spawn; that object must exist in the scene.
                R.transform.SetParent(GameObject.Find("Endless").transform);
                R.transform.localRotation = Quaternion.Euler(-90, 0, 180);
                // SetParent keeps the world position from Instantiate, so this line re-applies
                // Position as an offset relative to "Endless".
                R.transform.localPosition = Position;
                // Tags each spawned segment "Object".
                R.tag = "Object";
            }
            if (Number == 2)
            {
                R = Instantiate(Obj2, Position, Quaternion.identity);
                R.transform.SetParent(GameObject.Find("Endless").transform);
                R.transform.localRotation = Quaternion.Euler(-90, 0, 180);
                R.transform.localPosition = Position;
                R.tag = "Object";
            }
            if (Number == 3)
            {
                R = Instantiate(Obj3, Position, Quaternion.identity);
                R.transform.SetParent(GameObject.Find("Endless").transform);
                R.transform.localRotation = Quaternion.Euler(-90, 0, 180);
                R.transform.localPosition = Position;
                R.tag = "Object";
            }
            if (Number == 4)
            {
                R = Instantiate(Obj4, Position, Quaternion.identity);
                R.transform.SetParent(GameObject.Find("Endless").transform);
                R.transform.localRotation = Quaternion.Euler(-90, 0, 180);
                R.transform.localPosition = Position;
                R.tag = "Object";
            }
            if (Number == 5)
            {
                R = Instantiate(Obj5, Position, Quaternion.identity);
                R.transform.SetParent(GameObject.Find("Endless").transform);
                R.transform.localRotation = Quaternion.Euler(-90, 0, 180);
                R.transform.localPosition = Position;
                R.tag = "Object";
            }
            if (Number == 6)
            {
                R = Instantiate(Obj6, Position, Quaternion.identity);
                R.transform.SetParent(GameObject.Find("Endless").transform);
                R.transform.localRotation = Quaternion.Euler(-90, 0, 180);
                R.transform.localPosition = Position;
                R.tag = "Object";
            }
            if (Number == 7)
            {
                R = Instantiate(Obj7, Position, Quaternion.identity);
                R.transform.SetParent(GameObject.Find("Endless").transform);
                R.transform.localRotation = Quaternion.Euler(-90, 0, 180);
                R.transform.localPosition = Position;
                R.tag = "Object";
            }
            if (Number == 8)
            {
                R = Instantiate(Obj8, Position, Quaternion.identity);
                R.transform.SetParent(GameObject.Find("Endless").transform);
                R.transform.localRotation = Quaternion.Euler(-90, 0, 180);
                R.transform.localPosition = Position;
                R.tag = "Object";
            }
            if (Number == 9)
            {
                R = Instantiate(Obj9, Position, Quaternion.identity);
                R.transform.SetParent(GameObject.Find("Endless").transform);
                R.transform.localRotation = Quaternion.Euler(-90, 0, 180);
                R.transform.localPosition = Position;
                R.tag = "Object";
            }
            if (Number == 10)
            {
                R = Instantiate(Obj10, Position, Quaternion.identity);
                R.transform.SetParent(GameObject.Find("Endless").transform);
                R.transform.localRotation = Quaternion.Euler(-90, 0, 180);
                R.transform.localPosition = Position;
                R.tag = "Object";
            }
            if (Number == 11)
            {
                R = Instantiate(Obj11, Position, Quaternion.identity);
                R.transform.SetParent(GameObject.Find("Endless").transform);
                R.transform.localRotation = Quaternion.Euler(-90, 0, 180);
                R.transform.localPosition = Position;
                R.tag = "Object";
            }
            if (Number == 12)
            {
                R = Instantiate(Obj12, Position, Quaternion.identity);
                R.transform.SetParent(GameObject.Find("Endless").transform);
                R.transform.localRotation = Quaternion.Euler(-90, 0, 180);
                R.transform.localPosition = Position;
                R.tag = "Object";
            }
        }
    void Update()
    {
        // Runs before the distance check, so a request made last frame is served now.
        if (G == true)
        {
            Generate();
        }
        // On the first frame only G is set, so the first segment appears on the second frame,
        // before R is first read.
        if (Once == false)
        {
            G = true;
            Once = true;
        }
        else
        {
            Distance = Vector3.Distance(gameObject.transform.position, R.transform.position);

            // Example with this object and Endless at the origin, unrotated, starting z 0: the
            // first segment at z 199.9 is within 300, so another spawns at 399.8, which is 399.8
            // away, so spawning pauses until this object moves closer.
            if (Distance < 300)
            {
                G = true;
            }
            else
            {
                G = false;
            }
        }
    }
}
