using UnityEngine;
using System.Collections;
using UnityStandardAssets.CrossPlatformInput;

public class FollowCamera : MonoBehaviour {
	
	public Transform target;
	public float distance = 15.0f;
	// Vars for rotation
	private float xSpeed = 90.0f;
	private float ySpeed = 90.0f;
	/// <summary>
	/// The names are swapped: yMinLimit is the upper bound and yMaxLimit the lower, so y stays
	/// within 1 to 180.
	/// </summary>
	private float yMinLimit = 180f;
	private float yMaxLimit = 1f;

	Vector3 position;

	Quaternion rotation;

	public float y, x;

	public bool Endless, AtStart;
	
	void Start () 
	{
		target = GameObject.Find ("RollerBall").transform;

		StartCoroutine(LateStart());
	}

	IEnumerator LateStart()
	{
		yield return new WaitForSeconds(2);

		AtStart = true;
	}

	void FixedUpdate()
	{
		// Co-ordinates for rotating
		if(Endless == false)
		{
			// Axis 1 at speed 90 turns the camera 1.8 degrees per fixed step.
			x += CrossPlatformInputManager.GetAxis("Mouse X") * xSpeed * 0.02f;

			y -= CrossPlatformInputManager.GetAxis("Mouse Y") * ySpeed * 0.02f;

			if (y <= yMaxLimit)
			{
				y = yMaxLimit;
			}

			if (y >= yMinLimit)
			{
				y = yMinLimit;
			}
		}
		else
		{
			// Just setting a constant rotation so we don't need to finger rotate it
			x = -180;

			y = 20;
		}

		//Constant rotation values
		rotation = Quaternion.Euler(y, x, 0);
		//Constant position values
		Vector3 negativeDistance = new Vector3(0.0f, 0.0f, -distance);
		//Position constants * rotation values + target position
		position = rotation * negativeDistance + target.position;

		// For the first 2 seconds the camera eases 10% toward its pose per fixed step, then snaps
		// to it exactly.
		if(AtStart == false)
		{
	        transform.rotation = Quaternion.Lerp(transform.rotation, rotation, 0.1f);

	        transform.position = Vector3.Lerp(transform.position, position, 0.1f);
    	}
    	else
    	{
    		transform.rotation = rotation;

	        transform.position = position;
    	}
	}
}
