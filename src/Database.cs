/*
 * Client for a single PHP backend. Each request posts a form whose functiontype field picks the
 * server action, together with values such as the player name, OS code and level id taken from
 * shared fields. Awake sets the OS code and polls connectivity, and Start asks the server for a
 * reporting interval, after which TimeTrigger keeps posting the accumulated open time.
 * Registration, reward codes, purchases, leaderboard fetches and run results are started from
 * other components, and they update Save, Shop, Adverts and MenuCamera on the same object.
 * Leaderboard replies are pipe-separated name and value pairs, which SetLeaderboard lays out row
 * by row through recursion.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Database : MonoBehaviour
{
    // Easier to mark what phone was being played on
    public string DeviceOS;

    // The players name
    public string PlayersName;

    // Key sent as functiontype
    string FunctionType;

    /// <summary>
    /// Seconds between open-time reports, as received from the server. It stays 0 until then, and
    /// at 0 TimeTrigger falls back to 5 seconds.
    /// </summary>
    float TimeDelay;
    /// <summary>
    /// Seconds gathered since the last accepted TimeSpent report. Update adds to it every frame,
    /// and it goes back to 0 only when the reply is neither empty nor ER004.
    /// </summary>
    float TimeOpen;
    float EndlessDistance;

    /// <summary>
    /// Must be set before RegisterPurchase is started, because it is sent unchanged.
    /// </summary>
    public string ProductCode;

    // Level name
    string LevelName, LevelTime;
    public string Attempts;

    // String to split and override texts
    string[] SplitString;

    /// <summary>
    /// Index in SplitString of the next name to lay out. Each entry uses two slots, a name and then
    /// its value.
    /// </summary>
    int StringNumber;
    /// <summary>
    /// Rank printed on the next row. A value of 0 tells SetLeaderboard to put the top entry into
    /// UserPanel itself.
    /// </summary>
    float PlayerNumber;

    // Keeping everything to a certain place / In other words clean up
    GameObject[] AllLeaderboardUsers;

    public GameObject UserPanel, Content;

    /// <summary>
    /// Anchored position for the next cloned row. The first call of SetLeaderboard resets it to y
    /// 590, and each row moves it down by 110.
    /// </summary>
    public Vector3 PanelPosition;

    public bool InternetConnection;

    void Awake()
    {
        // Different devices
        if (SystemInfo.operatingSystem.Contains("iOS"))
        {
            // The checks run in sequence, so a later match overwrites an earlier one. A system
            // string that matches none of them leaves DeviceOS unchanged.
            DeviceOS = "1";
        }
        if (SystemInfo.operatingSystem.Contains("Android"))
        {
            DeviceOS = "0";
        }
        if (SystemInfo.operatingSystem.Contains("Mac"))
        {
            DeviceOS = "1";
        }

        //Here the coroutine is started for an Internet Connection Status
        StartCoroutine(CheckInternetConnection());
    }

    void Start()
    {
        StartCoroutine(UpdateTimeDelay());
    }

    void Update()
    {
        TimeOpen += Time.deltaTime;

        if (Application.loadedLevelName.Contains("Menu"))
        {
            // In menu scenes the level id is MenuCamera's selected level. In play scenes it is the
            // scene name without the Level_ prefix, so Level_3 gives 3. It is worked out again
            // every frame, so requests always use the current scene.
            LevelName = gameObject.GetComponent<MenuCamera>().LevelNumber.ToString();
        }
        else
        {
            LevelName = Application.loadedLevelName.Replace("Level_", string.Empty);
        }
    }

    IEnumerator CheckInternetConnection()
    {
        // Polls every half second while offline and stops at the first reachable result, so losing
        // the connection later does not set the flag back to false.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            InternetConnection = false;
            yield return new WaitForSeconds(0.5f);
            StartCoroutine(CheckInternetConnection());
        }
        else
        {
            InternetConnection = true;
        }
    }

    public void CheckTheRewardCode()
    {
        StartCoroutine(RewardCode());
    }

    public IEnumerator RewardCode()
    {
        FunctionType = "9";

        WWWForm Form = new WWWForm();

        Form.AddField("functiontype", FunctionType);

        // The code is read from the CodeText UI object at the moment of the call.
        Form.AddField("code", GameObject.Find("CodeText").GetComponent<Text>().text);

        Form.AddField("player_name", PlayersName);

        WWW w = new WWW("https://game-backend.example/appintegration/functions.php", Form);

        yield return w;

        Debug.Log(w.text);

        // The reply is matched by substring in this order: a "D," reply carries a diamond amount
        // after the first comma, so "D,50" adds 50 to Shop.Diamonds and saves. Failing that, any
        // reply containing "A" turns adverts off. Anything else counts as a failed redemption. If
        // the amount cannot be parsed as a number, float.Parse throws and the coroutine stops.
        if(w.text.Contains("D,"))
        {
            var items = w.text.Split(new string[] {","}, System.StringSplitOptions.None); 

            gameObject.GetComponent<Shop>().Diamonds += float.Parse(items[1]);

            gameObject.GetComponent<Shop>().Save();

            gameObject.GetComponent<MenuCamera>().SuccessfulRedeemCode();
        }
        else if(w.text.Contains("A"))
        {
            gameObject.GetComponent<Adverts>().SetRemoveAdverts();

            gameObject.GetComponent<MenuCamera>().SuccessfulRedeemCode();
        }
        else if(w.text.Contains("Failed") || w.text.Contains("used"))
        {
            gameObject.GetComponent<MenuCamera>().FailedRedeemCode();
        }
        else
        {
            gameObject.GetComponent<MenuCamera>().FailedRedeemCode();
        }
    }

    public IEnumerator RegisterPurchase()
    {
        FunctionType = "10";

        WWWForm Form = new WWWForm();

        Form.AddField("functiontype", FunctionType);

        Form.AddField("product_code", ProductCode);

        Form.AddField("player_name", PlayersName);

        WWW w = new WWW("https://game-backend.example/appintegration/functions.php", Form);

        // The reply is never inspected; the coroutine only waits for the request to finish.
        yield return w;
    }

    //Here  our fuctions will be sent to the database for processing
    public IEnumerator Leaderboard()
    {
        FunctionType = "7";

        WWWForm Form = new WWWForm();

        Form.AddField("functiontype", FunctionType);

        Form.AddField("level_id", LevelName);

        WWW w = new WWW("https://game-backend.example/appintegration/functions.php", Form);

        yield return w;

        Debug.Log(w.text);

        // The exact no-scores message or an empty reply hides the rank, name and value fields and
        // shows the reply text in the fourth child instead.
        if (w.text != "Nobody has played this level yet!" && w.text != string.Empty)
        {
            SplitString = w.text.Split(new string[] { "|" }, System.StringSplitOptions.None);

            // Rows cloned by an earlier fetch are tagged Leaderboard and destroyed before the list
            // is rebuilt. The presence check looks for User1(Clone), the name Unity gives to a
            // clone of an object called User1.
            if (GameObject.Find("User1(Clone)") != null)
            {
                AllLeaderboardUsers = GameObject.FindGameObjectsWithTag("Leaderboard");

                for (int i = 0; i < AllLeaderboardUsers.Length; i++)
                {
                    Destroy(AllLeaderboardUsers[i]);
                }
            }

            // Resetting to 0 makes SetLeaderboard begin again from the top entry. It then resets
            // StringNumber and PanelPosition itself.
            PlayerNumber = 0;
            UserPanel.transform.GetChild(3).gameObject.SetActive(false);

            SetLeaderboard();
        }
        else
        {
            UserPanel.transform.GetChild(0).gameObject.SetActive(false);
            UserPanel.transform.GetChild(1).gameObject.SetActive(false);
            UserPanel.transform.GetChild(2).gameObject.SetActive(false);

            UserPanel.transform.GetChild(3).GetComponent<Text>().text = w.text;
            UserPanel.transform.GetChild(3).gameObject.SetActive(true);
        }
    }

    // Same as leaderboard
    public IEnumerator LeaderboardEndless()
    {
        FunctionType = "11";

        WWWForm Form = new WWWForm();

        Form.AddField("functiontype", FunctionType);

        Form.AddField("level_id", LevelName);

        WWW w = new WWW("https://game-backend.example/appintegration/functions.php", Form);

        yield return w;

        Debug.Log(w.text);

        // Endless values still get an "s" suffix, because SetLeaderboard formats both boards the
        // same way.
        if (w.text != "Nobody has attempted endless yet!" && w.text != string.Empty)
        {
            SplitString = w.text.Split(new string[] { "|" }, System.StringSplitOptions.None);

            if (GameObject.Find("User1(Clone)") != null)
            {
                AllLeaderboardUsers = GameObject.FindGameObjectsWithTag("Leaderboard");

                for (int i = 0; i < AllLeaderboardUsers.Length; i++)
                {
                    Destroy(AllLeaderboardUsers[i]);
                }
            }

            PlayerNumber = 0;
            UserPanel.transform.GetChild(3).gameObject.SetActive(false);

            SetLeaderboard();
        }
        else
        {
            UserPanel.transform.GetChild(0).gameObject.SetActive(false);
            UserPanel.transform.GetChild(1).gameObject.SetActive(false);
            UserPanel.transform.GetChild(2).gameObject.SetActive(false);

            UserPanel.transform.GetChild(3).GetComponent<Text>().text = w.text;
            UserPanel.transform.GetChild(3).gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Lays out SplitString as name|value pairs through recursion. The first call writes entry 0
    /// into UserPanel and sets the next rank to 2, the index to 2 and the position to y 590. Each
    /// later call clones UserPanel for one pair and calls itself again. For the reply
    /// a|10|b|12|c|15, "a 10s" fills the panel, b becomes rank 2 at y 590, c becomes rank 3 at y
    /// 480, and index 6 stops the recursion.
    /// </summary>
    public void SetLeaderboard()
    {
        if (PlayerNumber != 0)
        {
            // A row is made only when both name and value exist, so a trailing separator's empty
            // element, or an unpaired last name, is left out.
            if (StringNumber < SplitString.Length - 1)
            {
                // Essentially a copy of the user panel
                var CurrentUser = Instantiate(UserPanel, new Vector3(0, 0, 0), Quaternion.identity);

                CurrentUser.transform.SetParent(Content.transform);
                // SetParent keeps the world transform by default, so scale, anchored position and
                // rotation are reset here to place the row at PanelPosition inside Content.
                CurrentUser.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                CurrentUser.GetComponent<RectTransform>().anchoredPosition3D = PanelPosition;
                CurrentUser.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0, 0, 0);

                CurrentUser.tag = "Leaderboard";

                PanelPosition = new Vector3(0, PanelPosition.y - 110);

                CurrentUser.transform.GetChild(0).GetComponent<Text>().text = PlayerNumber.ToString();
                CurrentUser.transform.GetChild(1).GetComponent<Text>().text = SplitString[StringNumber];
                CurrentUser.transform.GetChild(2).GetComponent<Text>().text = SplitString[StringNumber + 1] + "s";

                PlayerNumber++;

                // Skipping a number
                StringNumber = StringNumber + 2;

                SetLeaderboard();
            }
        }
        else
        {
            UserPanel.transform.GetChild(1).gameObject.GetComponent<Text>().text = SplitString[0];
            UserPanel.transform.GetChild(2).GetComponent<Text>().text = SplitString[1] + "s";

            UserPanel.transform.GetChild(0).gameObject.SetActive(true);
            UserPanel.transform.GetChild(1).gameObject.SetActive(true);
            UserPanel.transform.GetChild(2).gameObject.SetActive(true);

            PanelPosition = new Vector3(0, 590);

            PlayerNumber = 2;
            StringNumber = 2;

            SetLeaderboard();
        }
    }

    // Send the time after a certain time
    public IEnumerator TimeTrigger()
    {
        // Each run waits, starts one TimeSpent report and then starts a new TimeTrigger before
        // ending. Reports therefore repeat every TimeDelay seconds, or every 5 while TimeDelay is
        // 0, for as long as the object lives. The log line runs once the next cycle is queued, not
        // when the report has been answered.
        if (TimeDelay != 0)
        {
            yield return new WaitForSeconds(TimeDelay);
            StartCoroutine(TimeSpent());

            StartCoroutine(TimeTrigger());
        }
        else
        {
            // If no timedelay is sent to we revert to default which is 5
            yield return new WaitForSeconds(5);
            StartCoroutine(TimeSpent());

            StartCoroutine(TimeTrigger());
        }

        Debug.Log("Time has been sent!");
    }

    // The default time, used for time spent mainly
    public IEnumerator UpdateTimeDelay()
    {
        // Only a player with a non-empty Save.Username asks for the interval. The reply must be a
        // bare number for float.Parse, and an empty reply means the timed reports never start.
        if(gameObject.GetComponent<Save>().Username != string.Empty)
        {
            FunctionType = "8";

            WWWForm Form = new WWWForm();

            Form.AddField("functiontype", FunctionType);

            WWW w = new WWW("https://game-backend.example/appintegration/functions.php", Form);

            yield return w;
            Debug.Log(w.text);

            if (w.text != string.Empty)
            {
                TimeDelay = float.Parse(w.text);

                StartCoroutine(TimeTrigger());
            }
        }
    }

    public void RegisterUser()
    {
        StartCoroutine(UserRegister());
    }

    public IEnumerator UserRegister()
    {
        yield return new WaitForSeconds(0.5f);

        if (InternetConnection == true)
        {
            PlayersName = GameObject.Find("NameText").GetComponent<Text>().text;

            // Checking if the user actually entered something and if the name has already been saved on this phone
            if ((PlayersName != string.Empty) && (gameObject.GetComponent<Save>().Username == string.Empty))
            {
                FunctionType = "1";

                WWWForm Form = new WWWForm();

                Form.AddField("player_name", PlayersName);

                Form.AddField("os", DeviceOS);

                Form.AddField("functiontype", FunctionType);

                WWW w = new WWW("https://game-backend.example/appintegration/functions.php", Form);

                yield return w;

                Debug.Log(w.text);

                // SC001 counts as success: the name is stored through Save, the menu moves on, and
                // interval polling and the online report start. Both of those check Save.Username
                // first.
                if(w.text == "SC001")
                {
                    gameObject.GetComponent<Save>().RegisterName();
                    StartCoroutine(gameObject.GetComponent<MenuCamera>().LevelSwap());
                    gameObject.GetComponent<MenuCamera>().SetUI();

                    StartCoroutine(UpdateTimeDelay());
                    StartCoroutine(Online());
                }
                else if(w.text == "ER001" || w.text == "ER003")
                {
                    GameObject.Find("Error").GetComponent<Text>().text = "FAILED TO ADD NAME";
                }
                else if (w.text == "ER002")
                {
                    GameObject.Find("Error").GetComponent<Text>().text = "USER ALREADY EXISTS";
                }
            }
        }
        else
        {
            GameObject.Find("Error").GetComponent<Text>().text = "THERE IS NO INTERNET CONNECTION";
        }
    }

    // Time at which the player spent on the app
    public IEnumerator TimeSpent()
    {
        // TimeOpen is sent as text. On an accepted reply it restarts from 0; otherwise time keeps
        // adding up and goes into the next report. With TimeDelay 60, one rejected send means the
        // next report carries about 120.
        if(gameObject.GetComponent<Save>().Username != string.Empty)
        {
            FunctionType = "2";

            WWWForm Form = new WWWForm();

            Form.AddField("player_name", PlayersName);

            Form.AddField("os", DeviceOS);

            Form.AddField("functiontype", FunctionType);

            Form.AddField("time_open", TimeOpen.ToString());

            WWW w = new WWW("https://game-backend.example/appintegration/functions.php", Form);

            yield return w;

            Debug.Log(TimeOpen.ToString());

            Debug.Log(PlayersName);

            Debug.Log(w.text);

            if (w.text != "ER004" && w.text != string.Empty)
            {
                TimeOpen = 0;
            }
        }
    }

    public IEnumerator EndlessD()
    {
        if (gameObject.GetComponent<Save>().Username != string.Empty)
        {
            FunctionType = "3";

            // BallForce starts this coroutine just before reloading the scene. The distance is
            // read during StartCoroutine, before the first yield, while RollerBall still exists.
            EndlessDistance = GameObject.Find("RollerBall").GetComponent<BallForce>().TimerOrDistance;

            WWWForm Form = new WWWForm();

            Form.AddField("player_name", PlayersName);

            Form.AddField("os", DeviceOS);

            Form.AddField("functiontype", FunctionType);

            Form.AddField("distance", EndlessDistance.ToString("F0"));

            WWW w = new WWW("https://game-backend.example/appintegration/functions.php", Form);

            yield return w;

            Debug.Log(w.text);
        }
    }

    public IEnumerator LevelAttempt()
    {
        Debug.Log("Triggered");
        if (gameObject.GetComponent<Save>().Username != string.Empty)
        {
            FunctionType = "4";

            // The time is sent with two decimals, from the same field the ball's timer text shows.
            LevelTime = GameObject.Find("RollerBall").GetComponent<BallForce>().TimerOrDistance.ToString("F2");

            if(gameObject.GetComponent<Save>().Passed_ != 1)
            {
                // Attempts is stored as a string and incremented by parsing it, so "3" becomes
                // "4". Once Passed_ is 1 the count stays fixed, but the time is still sent.
                Attempts = (System.Convert.ToSingle(Attempts) + 1).ToString();
            }

            WWWForm Form = new WWWForm();

            Form.AddField("player_name", PlayersName);

            Form.AddField("os", DeviceOS);

            Form.AddField("functiontype", FunctionType);

            Form.AddField("level_id", LevelName);

            Form.AddField("time", LevelTime);

            Form.AddField("attempts", Attempts);

            WWW w = new WWW("https://game-backend.example/appintegration/functions.php", Form);

            yield return w;

            Debug.Log(w.text);
        }
    }
    // When the player is on the game
    public IEnumerator Online()
    {
        // Like the other reports, it is skipped until the player has a saved username, so
        // unregistered players send no presence updates.
        if (gameObject.GetComponent<Save>().Username != string.Empty)
        {
            FunctionType = "5";

            WWWForm Form = new WWWForm();

            Form.AddField("player_name", PlayersName);

            Form.AddField("os", DeviceOS);

            Form.AddField("functiontype", FunctionType);

            WWW w = new WWW("https://game-backend.example/appintegration/functions.php", Form);

            yield return w;

            Debug.Log(w.text);
        }
    }

    // And offline
    public IEnumerator Offline()
    {
        if (gameObject.GetComponent<Save>().Username != string.Empty)
        {
            FunctionType = "6";

            WWWForm Form = new WWWForm();

            Form.AddField("player_name", PlayersName);

            Form.AddField("os", DeviceOS);

            Form.AddField("functiontype", FunctionType);

            WWW w = new WWW("https://game-backend.example/appintegration/functions.php", Form);

            yield return w;
            Debug.Log(w.text);
        }
    }

	void OnApplicationQuit()
	{
        StartCoroutine(Offline());
    }

    /// <summary>
    /// Offline is sent on quit and whenever the app pauses, and Online when it gets focus back, so
    /// a pause and resume reports offline and then online.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            StartCoroutine(Offline());
        }
    }

    void OnApplicationFocus(bool hasFocus)
    {
        if (hasFocus)
        {
            StartCoroutine(Online());
        }
    }
}
