/*
 * Keeps each level's best time, attempt count and passed flag in PlayerPrefs. In a level scene the
 * keys are built from the scene name; in the menu they are "Level_" plus the MenuCamera level
 * number. Awake hands the stored name to Database and starts Load, which reads these values after
 * a zero-second wait. Attempt and SaveGame later write them back. SetUI uses the saved best times
 * to decide whether a level is locked.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Save : MonoBehaviour
{
	private GameObject RollerBall;
	public bool Restart;
	public float Attempts;

	public float Passed_;

	public float BestTime;
	
	private string LevelName;
	public string Username;
	/// <summary>
	/// Set by the first Attempt call, so Attempts is counted and stored at most once for this
	/// component.
	/// </summary>
	private bool Once;

	public void RestartScene()
	{
		Application.LoadLevel (Application.loadedLevelName);
	}
	public void BackToMenu()
	{
		Application.LoadLevel("Menu");
	}

	private void Awake()
	{
		Username = PlayerPrefs.GetString("Name");

		gameObject.GetComponent<Database>().PlayersName = Username;
		StartCoroutine(Load());

	}

	void Start ()
	{	
		if(Restart)
		{
			Restart=false;
			// Deletes every key, including the saved name; the flag is cleared first so this
			// happens only once per instance.
			PlayerPrefs.DeleteAll();
		}

		if(Application.loadedLevelName.Contains("Level"))
		{
			// Only these exact widths move the TouchPanel down by 190 units; every other width
			// keeps its layout position.
			if(Screen.width == 2048 || Screen.width == 1668 || Screen.width == 1536 || Screen.width == 768)
			{
				GameObject.Find("TouchPanel").GetComponent<RectTransform>().anchoredPosition = new Vector3(0, -190, 0);
				
			}
		}
	}
	public void ClearWithoutName()
	{
		PlayerPrefs.DeleteAll();
		// Writes the name back after DeleteAll, so only progress is lost.
		PlayerPrefs.SetString("Name",Username);
		
		Application.LoadLevel(Application.loadedLevelName);
	}	

	public void ClearWithName()
	{
		PlayerPrefs.DeleteAll();
		StartCoroutine(gameObject.GetComponent<Database>().Offline());
		Application.LoadLevel(Application.loadedLevelName);
	}

	public void SetUI()
	{	//this first if statement checks if the particular level is the first on the list while the else is checking if the current level is passed and if yes, then the next one is to be unlocked
		if(gameObject.GetComponent<MenuCamera>().LevelNumber != 1
		&& gameObject.GetComponent<MenuCamera>().LevelNumber != 0)
		{
			// GetFloat returns 0 for a missing key, so a level stays locked until the level before
			// it has a saved best time. For example, level 3 checks "Level_2".
			if(PlayerPrefs.GetFloat("Level_" + (gameObject.GetComponent<MenuCamera>().LevelNumber-1)) == 0)
			{
				gameObject.GetComponent<MenuCamera>().LevelLocked = true;
			}
			else
			{
				gameObject.GetComponent<MenuCamera>().LevelLocked = false;
			}
		}
		else
		{
			gameObject.GetComponent<MenuCamera>().LevelLocked = false;

		}
	}

	public void RegisterName()
	{
		//sends the username that the player typed in
		Username = gameObject.GetComponent<Database>().PlayersName;
		//and saves it to the player's device
		PlayerPrefs.SetString("Name",Username);
	}
	
	public IEnumerator Attempt()
	{
		yield return new WaitForSeconds(0f);
		if(!Once)
		{
			Attempts +=1f;
			
			if(Application.loadedLevelName.Contains("Menu"))
			{
				// Level 2 in the menu writes "Level_2_A", the same key that Load reads back.
				PlayerPrefs.SetFloat("Level_" + gameObject.GetComponent<MenuCamera>().LevelNumber+"_A",Attempts);
			}
			else 
			{
				PlayerPrefs.SetFloat(LevelName + "_A",Attempts);
			} 
				Debug.Log(""+Attempts); 
				Once = true;
		}
	}
	public IEnumerator Load()
	{
		yield return new WaitForSeconds(0f);
		if(Application.loadedLevelName.Contains("Menu"))
		{
			SetBestTime();
			Attempts = PlayerPrefs.GetFloat("Level_" + gameObject.GetComponent<MenuCamera>().LevelNumber+"_A");
			Passed_ = PlayerPrefs.GetFloat("Level_" + gameObject.GetComponent<MenuCamera>().LevelNumber+"_P");
		}
		else 
		{
			LevelName = Application.loadedLevelName;
			// The best time is stored under the bare scene name with no suffix, unlike the "_A"
			// and "_P" keys.
			BestTime = PlayerPrefs.GetFloat(Application.loadedLevelName);
			Attempts = PlayerPrefs.GetFloat(LevelName + "_A");
			Passed_ = PlayerPrefs.GetFloat(LevelName + "_P");
		} 
		gameObject.GetComponent<Database>().Attempts = ""+Attempts;
	}
	public void SetBestTime()
	{
		GameObject.Find("Best Time").GetComponent<Text>().text = PlayerPrefs.GetFloat("Level_" + gameObject.GetComponent<MenuCamera>().LevelNumber).ToString("F2");
		BestTime =  PlayerPrefs.GetFloat("Level_" + gameObject.GetComponent<MenuCamera>().LevelNumber);
	}

	public IEnumerator SaveGame()
	{
		yield return new WaitForSeconds(0f);
		RollerBall = GameObject.Find("RollerBall");
		//if best time is higher than the one from the ball or it is zero, assign timer 
		if(BestTime > RollerBall.GetComponent<BallForce>().TimerOrDistance || BestTime == 0)
		{
			if(Application.loadedLevelName.Contains("Menu"))
			{
				PlayerPrefs.SetFloat("Level_" + gameObject.GetComponent<MenuCamera>().LevelNumber,RollerBall.GetComponent<BallForce>().TimerOrDistance);
	
				// The passed flag is set to 1 only when a new best time is saved.
				PlayerPrefs.SetFloat("Level_" + gameObject.GetComponent<MenuCamera>().LevelNumber+"_P",1);
			}
			else 
			{
				PlayerPrefs.SetFloat(Application.loadedLevelName,RollerBall.GetComponent<BallForce>().TimerOrDistance);

				PlayerPrefs.SetFloat(LevelName + "_P",1);
			} 
		}
	}

}
