/*
 * Drives the main-menu camera and panels: it picks the starting level from saved keys, shows only
 * that level, moves the camera toward a preset position and orbits it around the level until Play
 * is pressed. Awake collects the tagged levels and UI objects, and Start hides the panels, lays
 * out the UI and starts the intro rotation. UI buttons call the toggle methods, and whatever
 * changes LevelNumber relies on Update to wrap it and on LevelSwap to redraw. LoadLevel hands
 * control to FollowCamera and BallForce and disables this component.
 */
using UnityEngine;
using System.Collections;

public class MenuCamera : MonoBehaviour 
{
	/// <summary>
	/// Rotate and Update dereference this each time they look at it, and LevelSwap replaces it with
	/// the shown level, or with RollerBall in endless mode.
	/// </summary>
	public GameObject Centre; // Level to look at.
	/// <summary>
	/// Update reads this every frame to choose between the padlock and the Play button.
	/// </summary>
	public bool LevelLocked;
	[HideInInspector]
	public GameObject[] Levels; // The array of Levels in the array.
	[HideInInspector]
	public float LevelNumber = 1; // Current level loaded.
	[HideInInspector]
	public GameObject Menu;
	[HideInInspector]
	public GameObject Endless;
	/// <summary>
	/// StartRotation turns the orbit in Update on and off. Once becomes true only after the intro
	/// Rotate finishes, so LevelSwap does not restart the orbit before then.
	/// </summary>
	bool StartRotation;
	bool Once;

	private GameObject CameraControl;
	private GameObject Other;
	private GameObject Padlock;
	private GameObject Play;
	private GameObject Leaderboard_;
	private GameObject Shop_;
	private GameObject DiamondStore;
	private GameObject Settings;
	private GameObject ClearCheck;
	private GameObject ComingSoon;
	private GameObject RewardPanel;
	private GameObject ErrorCode;
	/// <summary>
	/// These are target camera positions that LevelSwap picks from according to LevelNumber.
	/// </summary>
	public Vector3 Short;
	public Vector3 Normal;
	public Vector3 Far;
	public Vector3 Extreme;

	void Awake ()
	{
		// This must run before the loop below, because FindGameObjectsWithTag only returns active
		// objects.
		Levels = GameObject.FindGameObjectsWithTag ("Level"); // Find all gameobjects that are tagged Level.

		foreach (GameObject Level in Levels) {
			Level.SetActive (false); // Turn them all off.
		}

		// This runs LevelSwap synchronously up to its first yield. Its value is never 0, so the
		// Play and ComingSoon branch, which would touch fields not yet assigned, is skipped.
		CheckLastPlayedLevel ();

		// Find the gameobjects in the scene.
		CameraControl = GameObject.Find ("TouchPanel");
		// The reference is kept because GameObject.Find cannot locate this panel again while it is
		// inactive. LoadLevel reactivates it through this field.
		CameraControl.SetActive (false);
		Padlock = GameObject.Find ("Padlock");
		Play = GameObject.Find ("Play");
		Other = GameObject.Find ("Other");
		Leaderboard_ = GameObject.Find ("LeaderboardPanel");
		Shop_ = GameObject.Find ("ShopPanel");
		DiamondStore = GameObject.Find ("BuyDiamonds");
		Settings = GameObject.Find ("SettingsPanel");
		ClearCheck = GameObject.Find ("Check");
		RewardPanel = GameObject.Find ("RewardPanel");
		ErrorCode = GameObject.Find ("ErrorCode");
		ComingSoon = GameObject.Find ("ComingSoon");
	}

	void Start ()
	{
		// Adjust Ui according to the phone screen resolution.
		if (Screen.width == 2048 || Screen.width == 1668 || Screen.width == 1536 || Screen.width == 768) {
			GameObject.Find ("RegisterUser").GetComponent<RectTransform> ().anchoredPosition = new Vector3 (0, 137, 0);
			GameObject.Find ("Icons").GetComponent<RectTransform> ().anchoredPosition = new Vector3 (0, 165, 0);
			GameObject.Find ("Play").GetComponent<RectTransform> ().anchoredPosition = new Vector3 (0, -150, 0);
			GameObject.Find ("Padlock").GetComponent<RectTransform> ().anchoredPosition = new Vector3 (0, -150, 0);
			GameObject.Find ("Tittle").GetComponent<RectTransform> ().anchoredPosition = new Vector3 (0, 440, 0);
			GameObject.Find ("Levels").GetComponent<RectTransform> ().anchoredPosition = new Vector3 (0, 330, 0);
			GameObject.Find ("Best Time").GetComponent<RectTransform> ().anchoredPosition = new Vector3 (0, 250, 0);
			GameObject.Find ("LeaderboardText").GetComponent<RectTransform> ().anchoredPosition = new Vector3 (0, 460, 0);
			GameObject.Find ("LeaderboardClose").GetComponent<RectTransform> ().anchoredPosition = new Vector3 (0, -460, 0);
			GameObject.Find ("ShopText").GetComponent<RectTransform> ().anchoredPosition = new Vector3 (215, 450, 0);
			GameObject.Find ("Money").GetComponent<RectTransform> ().anchoredPosition = new Vector3 (-170, 450, 0);
			GameObject.Find ("ShopClose").GetComponent<RectTransform> ().anchoredPosition = new Vector3 (0, -460, 0);
			GameObject.Find ("DiamondText").GetComponent<RectTransform> ().anchoredPosition = new Vector3 (0, 470, 0);
			GameObject.Find ("DiamondClose").GetComponent<RectTransform> ().anchoredPosition = new Vector3 (0, -460, 0);
			GameObject.Find ("SettingsText").GetComponent<RectTransform> ().anchoredPosition = new Vector3 (0, 470, 0);
			GameObject.Find ("SettingsClose").GetComponent<RectTransform> ().anchoredPosition = new Vector3 (0, -460, 0);
			GameObject.Find ("Check").GetComponent<RectTransform> ().anchoredPosition = new Vector3 (0, 65, 0);
		}

		// Turn off all the menus.
		Leaderboard_.SetActive (false);
		Shop_.SetActive (false);
		DiamondStore.SetActive (false);
		Settings.SetActive (false);
		ClearCheck.SetActive (false);
		RewardPanel.SetActive (false);
		ErrorCode.SetActive (false);
		ComingSoon.SetActive (false);

		// If user has a username active show the Username UI.
		if (gameObject.GetComponent<Save> ().Username == string.Empty) {
			Other.SetActive (false);
		} else {
			Other.SetActive (true);
			GameObject.Find ("RegisterUser").SetActive (false);

		}

		StartCoroutine (Rotate ()); // Start the intro rotation for main menu.
		// The server check runs as a coroutine on the Database component on this same object.
		StartCoroutine (gameObject.GetComponent<Database> ().Online ()); // Call to server for connection.
	 }

	public void SetUI()
	{
		// Set the Username UI for if a new user registers their account.
		Other.SetActive (true);
		GameObject.Find ("RegisterUser").SetActive (false);
	}

	public void LoadLevel ()
	{
		// Hide the Main Menu.
		Menu.SetActive (false);
		// Disabling this component stops Update, so the orbit, the level wrapping and the padlock
		// checks all end here.
		gameObject.GetComponent<MenuCamera> ().enabled = false;
		gameObject.GetComponent<FollowCamera> ().enabled = true;
		GameObject.Find ("RollerBall").GetComponent<BallForce> ().enabled = true;

		// Start the endless script, able to control camera better.
		if (LevelNumber == 0) {
			gameObject.GetComponent<Generator> ().enabled = true;
			gameObject.GetComponent<FollowCamera> ().Endless = true;
			GameObject.Find ("RollerBall").GetComponent<BallForce> ().Endless = true;
		}

		// Enable input after selecting play.
		CameraControl.SetActive (true);

		if (Screen.width == 2048 || Screen.width == 1668 || Screen.width == 1536 || Screen.width == 768) {
			// Finding the panel by name works here only because CameraControl was reactivated just
			// above.
			GameObject.Find ("TouchPanel").GetComponent<RectTransform> ().anchoredPosition = new Vector3 (0, -190, 0);
		}
	}

	public IEnumerator Rotate()
	{
		// Even a zero wait yields, so LookAt runs no earlier than the next frame. The orbit flags
		// are set one second later.
		yield return new WaitForSeconds (0); // Rotate the camera to look at the level.
		transform.LookAt (Centre.transform);
		yield return new WaitForSeconds (1);
		StartRotation = true;
		Once = true;
	}

	public void GraphicsSettings()
	{
		// Cycle the graphics between Simple, Nice and Beautiful.
		if (GameObject.Find ("GraphicsText").GetComponent<UnityEngine.UI.Text> ().text == "GRAPHICS: BEAUTIFUL") {
			GameObject.Find ("GraphicsText").GetComponent<UnityEngine.UI.Text> ().text = "GRAPHICS: SIMPLE";
			QualitySettings.SetQualityLevel (0);
		} else if (GameObject.Find ("GraphicsText").GetComponent<UnityEngine.UI.Text> ().text == "GRAPHICS: NICE") {
			GameObject.Find ("GraphicsText").GetComponent<UnityEngine.UI.Text> ().text = "GRAPHICS: BEAUTIFUL";
			QualitySettings.SetQualityLevel (2);
		} else if (GameObject.Find ("GraphicsText").GetComponent<UnityEngine.UI.Text> ().text == "GRAPHICS: SIMPLE") {
			GameObject.Find ("GraphicsText").GetComponent<UnityEngine.UI.Text> ().text = "GRAPHICS: NICE";
			QualitySettings.SetQualityLevel (1);
		}
	}

	public void RewardCode()
	{
		// Open Reward code UI.
		if (!RewardPanel.active) {
			RewardPanel.SetActive (true);
		} else {
			RewardPanel.SetActive (false);
			ErrorCode.SetActive (false);
		}
	}

	public void SuccessfulRedeemCode()
	{
		// Display the success message.
		ErrorCode.GetComponent<UnityEngine.UI.Text> ().color = Color.green;
		// ErrorCode shows both outcomes, and the text colour tells success (green) from failure
		// (red).
		ErrorCode.GetComponent<UnityEngine.UI.Text> ().text = "SUCCESSFULLY REDEEMED THE CODE";
		ErrorCode.SetActive (true);
	}

	public void FailedRedeemCode()
	{
		// Display the error message.
		ErrorCode.GetComponent<UnityEngine.UI.Text> ().color = Color.red;
		ErrorCode.GetComponent<UnityEngine.UI.Text> ().text = "FAILED TO REDEEME THE CODE";
		ErrorCode.SetActive (true);
	}

	public void ClearCheck_()
	{
		// Open or close the clear check panel.
		if (ClearCheck.active == false) {
			ClearCheck.SetActive (true);
		}
		else 
		{
			ClearCheck.SetActive (false);
		}
	}

	public void Settings_()
	{
		// Open or close the settings panel.
		if (Settings.active == false) {
			Settings.SetActive (true);
		}
		else 
		{
			// Closing settings clears the restore message and also closes the clear-check panel
			// opened from within it.
			GameObject.Find ("RestoreErrorCode").GetComponent<UnityEngine.UI.Text>().text = string.Empty;
			Settings.SetActive (false);
			ClearCheck.SetActive (false);
		}
	}

	public void DiamondStore_()
	{
		// Turn the diamond store ui on or off.
		if (DiamondStore.active == false) {
			DiamondStore.SetActive (true);
		}
		else 
		{
			// Closing the store clears its last error message.
			GameObject.Find ("StoreErrorCode").GetComponent<UnityEngine.UI.Text> ().text = string.Empty;
			DiamondStore.SetActive (false);
		}
	}

	public void Leaderboard()
	{
		// Open leaderboard, and if endless update using the correct method.
		if (Leaderboard_.active == false) {
			Leaderboard_.SetActive (true);
			// A LevelNumber of 0 asks the server for the endless leaderboard, and any other value
			// asks for the level leaderboard.
			if (LevelNumber != 0) {
				StartCoroutine (gameObject.GetComponent<Database> ().Leaderboard ());
			} else {
				StartCoroutine (gameObject.GetComponent<Database> ().LeaderboardEndless ());
			}
		} 
		else 
		{
			Leaderboard_.SetActive (false);
		}
	}

	public void Shop()
	{
		// Open or close the shop.
		if (Shop_.active == false) {
			Shop_.SetActive (true);
		}
		else 
		{
			Shop_.SetActive (false);
		}
	}

	public IEnumerator LevelSwap() // Swap the level in the scene.
	{
		// The best time and UI are refreshed for the new LevelNumber, and the orbit is paused
		// while the camera is moved.
		gameObject.GetComponent<Save> ().SetBestTime ();
		gameObject.GetComponent<Save> ().SetUI ();
		StartRotation = false;

		if (LevelNumber == 0) {
			// Endless shows ComingSoon instead of Play. Update only re-shows Play when LevelNumber
			// is not 0, so this holds until the level changes.
			Play.SetActive (false);
			ComingSoon.SetActive (true);
		}

		// Change the position of the camera depending on the level.
		if (LevelNumber == 0 || LevelNumber == 1 || LevelNumber == 2) {
			gameObject.transform.position = Vector3.Lerp (transform.position, Short, 0.8f); // Lerp the position smoothing out the movement.
		}

		if (LevelNumber > 2 && LevelNumber < 6) {
			gameObject.transform.position = Vector3.Lerp (transform.position, Normal, 0.8f);
		}

		if (LevelNumber > 5 && LevelNumber < 21) {
			gameObject.transform.position = Vector3.Lerp (transform.position, Far, 0.8f);
		}

		if (LevelNumber > 20 && LevelNumber < 42) {
			gameObject.transform.position = Vector3.Lerp (transform.position, Normal, 0.8f);
		}

		if (LevelNumber > 41) {
			gameObject.transform.position = Vector3.Lerp (transform.position, Short, 0.8f);
		}

		if (LevelNumber == 11 || LevelNumber == 25) {
			gameObject.transform.position = Vector3.Lerp (transform.position, Extreme, 0.8f);
		}

		if (LevelNumber == 39 || LevelNumber == 40 || LevelNumber == 28 || LevelNumber == 26) {
			gameObject.transform.position = Vector3.Lerp (transform.position, Short, 0.8f);
		}

		// The camera move happens in the frame of the call, and the level swap happens after this
		// yield.
		yield return new WaitForSeconds (0);
		if (LevelNumber != 0) {
			foreach (GameObject Level in Levels) {
				// Each level object must be named "Level " plus the number, for example "Level 7"
				// for 7. Every other tagged object, Endless included, is deactivated.
				if (Level.name == "Level " + LevelNumber) {
					Level.SetActive (true);
					Centre = Level; // The Centre of rotation will be the level itself.

					if (gameObject.GetComponent<Save> ().Username != string.Empty) {
						GameObject.Find ("Levels").GetComponent<UnityEngine.UI.Text> ().text = Level.name; // Update UI accordingly.
					}

				} else {
					Level.SetActive (false);
				}
			}
		} else {
			foreach (GameObject g in Levels) {
				if (g.name == "Endless") {
					g.SetActive (true);
					// In endless mode the camera orbits the ball rather than the level object.
					Centre = GameObject.Find ("RollerBall");

					if (gameObject.GetComponent<Save> ().Username != string.Empty) {
						GameObject.Find ("Levels").GetComponent<UnityEngine.UI.Text> ().text = "Endless";
					}
				} else {
					g.SetActive (false);
				}
			}
		}

		// Start the rotation for level.
		if (Once) {
			StartRotation = true;
		}
	}

	void Update()
	{
		if (StartRotation) {
			// Looking at Centre and then stepping sideways at 5 units a second makes the camera
			// circle around Centre.
			transform.LookAt (Centre.transform);
			transform.Translate(Vector3.right * Time.deltaTime * 5);
		}

		// With N tagged objects, LevelNumber wraps within 0 to N-1. For N = 51, going to -1 gives
		// 50, and going to 51 gives 0 (endless). Both cases redraw and restart the intro rotation.
		if (LevelNumber < 0) {
			LevelNumber = Levels.Length -1; // So when below level 0, it will goto the last level.
			StartCoroutine (LevelSwap ());
			StartCoroutine (Rotate ());
		}
		if (LevelNumber > Levels.Length -1) {
			LevelNumber = 0;
			StartCoroutine (LevelSwap ());
			StartCoroutine (Rotate ());
		}

		// This runs every frame, so it overrides any Play or ComingSoon changes made elsewhere
		// while LevelLocked is set.
		if (LevelLocked) {
			Padlock.SetActive (true);
			Play.SetActive (false);
			ComingSoon.SetActive (false);
		} else {
			Padlock.SetActive (false);
			if (LevelNumber != 0) {
				Play.SetActive (true);
				ComingSoon.SetActive (false);
			}
		}
		
    }
		
	public void CheckLastPlayedLevel() // Load the last level the player played.
	{
		// Every key is checked in rising order, so the highest saved level wins. With Level_2 and
		// Level_7 saved, the result is 7, whatever the gaps between them.
		if (PlayerPrefs.HasKey ("Level_2")) {
			LevelNumber = 2;
		}
		if (PlayerPrefs.HasKey ("Level_3")) {
			LevelNumber = 3;
		}
		if (PlayerPrefs.HasKey ("Level_4")) {
			LevelNumber = 4;
		}
		if (PlayerPrefs.HasKey ("Level_5")) {
			LevelNumber = 5;
		}
		if (PlayerPrefs.HasKey ("Level_6")) {
			LevelNumber = 6;
		}
		if (PlayerPrefs.HasKey ("Level_7")) {
			LevelNumber = 7;
		}
		if (PlayerPrefs.HasKey ("Level_8")) {
			LevelNumber = 8;
		}
		if (PlayerPrefs.HasKey ("Level_9")) {
			LevelNumber = 9;
		}
		if (PlayerPrefs.HasKey ("Level_10")) {
			LevelNumber = 10;
		}
		if (PlayerPrefs.HasKey ("Level_11")) {
			LevelNumber = 11;
		}
		if (PlayerPrefs.HasKey ("Level_12")) {
			LevelNumber = 12;
		}
		if (PlayerPrefs.HasKey ("Level_13")) {
			LevelNumber = 13;
		}
		if (PlayerPrefs.HasKey ("Level_14")) {
			LevelNumber = 14;
		}
		if (PlayerPrefs.HasKey ("Level_15")) {
			LevelNumber = 15;
		}
		if (PlayerPrefs.HasKey ("Level_16")) {
			LevelNumber = 16;
		}
		if (PlayerPrefs.HasKey ("Level_17")) {
			LevelNumber = 17;
		}
		if (PlayerPrefs.HasKey ("Level_18")) {
			LevelNumber = 18;
		}
		if (PlayerPrefs.HasKey ("Level_19")) {
			LevelNumber = 19;
		}
		if (PlayerPrefs.HasKey ("Level_20")) {
			LevelNumber = 20;
		}
		if (PlayerPrefs.HasKey ("Level_21")) {
			LevelNumber = 21;
		}
		if (PlayerPrefs.HasKey ("Level_22")) {
			LevelNumber = 22;
		}
		if (PlayerPrefs.HasKey ("Level_23")) {
			LevelNumber = 23;
		}
		if (PlayerPrefs.HasKey ("Level_24")) {
			LevelNumber = 24;
		}
		if (PlayerPrefs.HasKey ("Level_25")) {
			LevelNumber = 25;
		}
		if (PlayerPrefs.HasKey ("Level_26")) {
			LevelNumber = 26;
		}
		if (PlayerPrefs.HasKey ("Level_27")) {
			LevelNumber = 27;
		}
		if (PlayerPrefs.HasKey ("Level_28")) {
			LevelNumber = 28;
		}
		if (PlayerPrefs.HasKey ("Level_29")) {
			LevelNumber = 29;
		}
		if (PlayerPrefs.HasKey ("Level_30")) {
			LevelNumber = 30;
		}
		if (PlayerPrefs.HasKey ("Level_31")) {
			LevelNumber = 31;
		}
		if (PlayerPrefs.HasKey ("Level_32")) {
			LevelNumber = 32;
		}
		if (PlayerPrefs.HasKey ("Level_33")) {
			LevelNumber = 33;
		}
		if (PlayerPrefs.HasKey ("Level_34")) {
			LevelNumber = 34;
		}
		if (PlayerPrefs.HasKey ("Level_35")) {
			LevelNumber = 35;
		}
		if (PlayerPrefs.HasKey ("Level_36")) {
			LevelNumber = 36;
		}
		if (PlayerPrefs.HasKey ("Level_37")) {
			LevelNumber = 37;
		}
		if (PlayerPrefs.HasKey ("Level_38")) {
			LevelNumber = 38;
		}
		if (PlayerPrefs.HasKey ("Level_39")) {
			LevelNumber = 39;
		}
		if (PlayerPrefs.HasKey ("Level_40")) {
			LevelNumber = 40;
		}
		if (PlayerPrefs.HasKey ("Level_41")) {
			LevelNumber = 41;
		}
		if (PlayerPrefs.HasKey ("Level_42")) {
			LevelNumber = 42;
		}
		if (PlayerPrefs.HasKey ("Level_43")) {
			LevelNumber = 43;
		}
		if (PlayerPrefs.HasKey ("Level_44")) {
			LevelNumber = 44;
		}
		if (PlayerPrefs.HasKey ("Level_45")) {
			LevelNumber = 45;
		}
		if (PlayerPrefs.HasKey ("Level_46")) {
			LevelNumber = 46;
		}
		if (PlayerPrefs.HasKey ("Level_47")) {
			LevelNumber = 47;
		}
		if (PlayerPrefs.HasKey ("Level_48")) {
			LevelNumber = 48;
		}
		if (PlayerPrefs.HasKey ("Level_49")) {
			LevelNumber = 49;
		}
		if (PlayerPrefs.HasKey ("Level_50")) {
			LevelNumber = 50;
		}

		// This redraws the menu for the chosen level. Awake calls this method, so it runs before
		// Start.
		StartCoroutine (LevelSwap ());
	}
}
