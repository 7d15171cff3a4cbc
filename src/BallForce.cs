/*
 * Drives the player's rolling ball. After a two-second delay it pushes the Rigidbody every frame
 * along the input direction, turned into the main camera's frame and flattened onto the ground
 * plane. In timed mode the input steers freely and the on-screen text counts elapsed seconds. In
 * Endless mode the forward push is fixed, thrust grows every two seconds, and the text shows half
 * the distance from the start point. A fall below y -80 reports the run through the camera's Save
 * and Database components and reloads the scene, while the Restart value drives a fade on the
 * touch panel.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityStandardAssets.CrossPlatformInput;

public class BallForce : MonoBehaviour
{

    Rigidbody ball;
    Vector3 Movement;

    public float thrust;

    public bool Endless;

    [HideInInspector]
    public bool StartGame;

    [HideInInspector]
    public float LevelNumber;

    string AnimationName;
    bool Trigger;

    [HideInInspector]
    public float Restart;

    GameObject StartPoint, MainText;

	public float TimerOrDistance;

    public bool Finish, PC_Control;

    public Color Fade;

    GameObject TouchPanel;

    GameObject MainCamera;

	void Start ()
	{
        ball = GetComponent<Rigidbody>();

        // StartGame only becomes true after two seconds, so until then no force is applied and the
        // timer stays at zero.
        StartCoroutine(Control());

		StartCoroutine(ForceIncrease());
        
        TouchPanel = GameObject.Find("TouchPanel");

		MainText = GameObject.Find("Timer");

        StartPoint = GameObject.Find("StartPoint");
	}

    void Awake()
    {
        // The fade starts fully transparent, so the Restart 2 fade-in begins from zero alpha.
        Fade.a = 0;
    }

    IEnumerator Control()
    {
        yield return new WaitForSeconds(2);

        StartGame = true;
    }

    public IEnumerator ForceIncrease()
    {
        // Each call waits two seconds, adds 0.2 and then starts itself again, so thrust rises
        // steadily while the object lives: a thrust of 10 reaches 13 after thirty seconds. Outside
        // Endless the coroutine ends at once.
        if(Endless == true)
        {
			yield return new WaitForSeconds(2);

			thrust = thrust + 0.2f;

			StartCoroutine(ForceIncrease());
        }
    }
        
    public IEnumerator RegisterAttempt()
    {
        if(Endless == false)
        {
            // A timed run only records an attempt while Save.Passed_ is not 1.
            if(MainCamera.GetComponent<Save>().Passed_ != 1)
            {
                StartCoroutine(MainCamera.GetComponent<Save>().Attempt());
            }
        }
        else
        {
            StartCoroutine(MainCamera.GetComponent<Save>().SaveGame());

            StartCoroutine(MainCamera.GetComponent<Database>().EndlessD());
        }

        // The zero wait hands control back for one frame, which lets the coroutines started above
        // send their requests before the scene is reloaded.
        yield return new WaitForSeconds(0);
        Application.LoadLevel(Application.loadedLevel);
    }

    void Update ()
    {
        // The camera is looked up again every frame, before RegisterAttempt or the force code
        // below use it.
        MainCamera = GameObject.Find("MainCamera");

        if (gameObject.transform.position.y < -80 && !Trigger)
        {
            // Trigger latches, so the fall is reported and the reload started only once, not on
            // every frame while the ball keeps dropping.
            Trigger = true;
            StartCoroutine(RegisterAttempt());
        }

        if(StartGame == true)
        {
            if(Endless == false)
            {
                // The timer, stops when game is complete
                if (Finish == false)
                {
                    TimerOrDistance = TimerOrDistance + Time.deltaTime;

                    MainText.GetComponent<Text>().text = TimerOrDistance.ToString("F1") + "s";
                }

                if(PC_Control == false)
                {
					//new Vector3 creates these two vectors up here. keeps the control of the ball to the front of the camera
					Vector3 movement = new Vector3();

					movement.x = CrossPlatformInputManager.GetAxis("Horizontal");

					// Vertical input is negated before the camera-space transform, so its forward
					// sense is reversed relative to the PC branch below.
					movement.z = -CrossPlatformInputManager.GetAxis("Vertical");

					movement = MainCamera.transform.TransformDirection(movement);

					// Removing the vertical part before normalizing keeps the push horizontal with
					// a size of exactly thrust, whatever the camera's pitch. Zero input normalizes
					// to a zero vector, so no force is added.
					movement.y = 0;

					var moveNormal = movement.normalized * thrust;

					ball.AddForce(moveNormal);
                }
                else
                {
					Vector3 movement = new Vector3();

					movement.x = Input.GetAxis("Horizontal");

					movement.z = Input.GetAxis("Vertical");

					movement = MainCamera.transform.TransformDirection(movement);

					movement.y = 0;

					var moveNormal = movement.normalized * thrust;

					ball.AddForce(moveNormal);
                }
            }
            else
            {
                if (Finish == false)
                {
					// Half the straight-line distance from StartPoint is shown as metres: 50 units
					// away displays 25m. Database.EndlessD reads this same field when the run is
					// reported.
					TimerOrDistance = Vector3.Distance(transform.position, StartPoint.transform.position) / 2;

					MainText.GetComponent<Text>().text = TimerOrDistance.ToString("F0") + "m";
                }

				if (PC_Control == false)
				{
					Vector3 movement = new Vector3();

					movement.x = CrossPlatformInputManager.GetAxis("Horizontal");

					// In Endless the forward component is fixed at 1, so the ball keeps advancing
					// along the camera's forward axis and input only steers it sideways.
					movement.z = 1;

					movement = MainCamera.transform.TransformDirection(movement);

					movement.y = 0;

					var moveNormal = movement.normalized * thrust;

					ball.AddForce(moveNormal);
				}
				else
				{
					Vector3 movement = new Vector3();

					movement.x = Input.GetAxis("Horizontal");

					movement.z = 1;

					movement = MainCamera.transform.TransformDirection(movement);

					movement.y = 0;

					var moveNormal = movement.normalized * thrust;

					ball.AddForce(moveNormal);
				}
            }
        }

        // Touch stuff, for restarting
        if (Restart == 1)
        {
            // Each frame alpha moves 2% of the remaining way toward 0, so from 1 it is 0.98 after
            // one frame. The fade speed depends on the frame rate.
            Fade.a = Mathf.Lerp(Fade.a, 0, 0.02f);
			TouchPanel.GetComponent<Image>().color = Fade;
        }
        if(Restart == 2)
        {
            // Each frame alpha moves 4% of the remaining gap toward opaque: starting from 0, it
            // passes 0.9 after about 57 frames, under a second at 60 frames per second.
            Fade.a = Mathf.Lerp(Fade.a, 1, 0.04f);
			TouchPanel.GetComponent<Image>().color = Fade;

            StartCoroutine(RestartLevel());
        }
    }

    IEnumerator RestartLevel()
    {
        Debug.Log("Triggered");

        yield return new WaitForSeconds(1.5f);

        // The level is reloaded only if the fade is nearly opaque when the 1.5-second wait ends.
        if (Fade.a > 0.9f)
        {
            // Restarts the current level
            Application.LoadLevel(Application.loadedLevelName);
        }
    }
}
