/*
 * On any trigger entry, it freezes the follow camera, marks the ball finished, starts the save and
 * attempt-logging coroutines, and after one second loads the scene named in NL_Name.
 */
using System.Collections;
using UnityEngine;

public class NextLevel : MonoBehaviour 
{
	public string NL_Name;

	void OnTriggerEnter(Collider other)
	{
		StartCoroutine (NL ());
	}

	IEnumerator NL()
	{
		// Loads the next level after game is complete.
		GameObject.Find ("MainCamera").GetComponent<FollowCamera> ().enabled = false;
		GameObject.Find ("RollerBall").GetComponent<BallForce> ().Finish = true;
		StartCoroutine (GameObject.Find ("MainCamera").GetComponent<Save> ().SaveGame ());
		StartCoroutine (GameObject.Find ("MainCamera").GetComponent<Database> ().LevelAttempt ());
		yield return new WaitForSeconds (1.0f);
		Application.LoadLevel (NL_Name);
	}
}
