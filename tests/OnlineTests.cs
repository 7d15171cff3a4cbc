/*
 * Exercises the game's online features against a test server: sign-up, leaderboards, level
 * results, reward codes and timed reports. Post fills the server as if from another device by
 * sending form fields straight to the backend. The tests themselves act through Game helpers that
 * click, type, advance time and read UI text. Most checks read the game's own requests through
 * Game.Sent by function type and match the reply code at the end of each logged line. Every test
 * begins from a fresh Menu scene.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class OnlineTests
{
    // Another device's requests, to fill the server.
    static void Post(params string[] fields)
    {
        WWWForm form = new WWWForm();
        // Fields go in as name/value pairs, so an odd count throws at fields[i + 1].
        for (int i = 0; i < fields.Length; i += 2)
        {
            form.AddField(fields[i], fields[i + 1]);
        }
        new WWW("https://game-backend.example/appintegration/functions.php", form);
    }

    // Sign-up saves the name and switches the UI; a taken name and an empty name are refused.
    [Fact]
    public void RegisterUser()
    {
        Game.Start("Menu");
        // An empty name must be refused before any request reaches the server, so the log stays
        // empty.
        Game.Register("");
        Assert.Empty(Game.Server.Log);

        Game.Register("Ann");
        Assert.EndsWith("-> SC001", Assert.Single(Game.Sent("1")));
        Assert.Equal("Ann", PlayerPrefs.GetString("Name"));
        Assert.True(Game.Find("Other").activeSelf);
        Assert.False(Game.Find("RegisterUser").activeSelf);
        Assert.Equal("Level 1", Game.Text("Levels"));

        PlayerPrefs.DeleteAll();
        // Local prefs are wiped while the server still holds Ann, so the second sign-up must be
        // refused and save no name.
        Program.Start("Menu");
        Game.Register("Ann");
        Assert.Equal("USER ALREADY EXISTS", Game.Text("Error"));
        Assert.False(PlayerPrefs.HasKey("Name"));
    }

    // Leaderboard rows fastest first, an unplayed level's message, the endless board.
    [Fact]
    public void Leaderboards()
    {
        Game.Start("Menu");
        // Cy's 20.25 beats Bob's 30.5, so Cy ranks first on level 1, and Cy's distance of 300
        // beats Bob's 120, so Cy also leads the endless board.
        foreach (var (name, time, distance) in new[] { ("Bob", "30.5", "120"), ("Cy", "20.25", "300") })
        {
            Post("functiontype", "1", "player_name", name);
            Post("functiontype", "4", "player_name", name, "level_id", "1", "time", time, "attempts", "1");
            Post("functiontype", "3", "player_name", name, "distance", distance);
        }
        Game.Do("run 0.1", "click MainCamera MenuCamera.Leaderboard", "run 0.1");
        Assert.Equal(new[] { "1", "Cy", "20.25s" }, new[] { Game.Text("Rank"), Game.Text("Name"), Game.Text("Time") });
        // Rows after the first are cloned prefabs whose first three children hold rank, name and
        // time.
        Transform second = GameObject.Find("User1(Clone)").transform;
        Assert.Equal(new[] { "2", "Bob", "30.5s" }, new[] { 0, 1, 2 }.Select(i => second.GetChild(i).gameObject.GetComponent<UnityEngine.UI.Text>().text));
        Assert.False(Game.Find("Message").activeSelf);

        // The clicks around the set re-request the board for level -1, which no post above used,
        // so only the message shows.
        Game.Do("click MainCamera MenuCamera.Leaderboard", "set MainCamera MenuCamera.LevelNumber -1", "run 0.1", "click MainCamera MenuCamera.Leaderboard", "run 0.1");
        Assert.Equal("Nobody has played this level yet!", Game.Text("Message"));
        Assert.True(Game.Find("Message").activeSelf);
        Assert.False(Game.Find("Name").activeSelf);

        // Level 4 shows the distance board, where the distance is printed with the same "s" suffix
        // as a time.
        Game.Do("click MainCamera MenuCamera.Leaderboard", "set MainCamera MenuCamera.LevelNumber 4", "run 0.1", "click MainCamera MenuCamera.Leaderboard", "run 0.1");
        Assert.Equal(new[] { "Cy", "300s" }, new[] { Game.Text("Name"), Game.Text("Time") });
        Assert.Equal("Bob", GameObject.Find("User1(Clone)").transform.GetChild(1).gameObject.GetComponent<UnityEngine.UI.Text>().text);
        // Exactly one object tagged Leaderboard may remain after the board is reopened.
        Assert.Single(GameObject.FindGameObjectsWithTag("Leaderboard"));

        // A failed request leaves an empty board.
        Game.Server.Stop();
        Game.Do("click MainCamera MenuCamera.Leaderboard", "set MainCamera MenuCamera.LevelNumber 1", "run 0.1", "click MainCamera MenuCamera.Leaderboard", "run 0.1");
        Assert.True(Game.Find("Message").activeSelf);
        Assert.False(Game.Find("Name").activeSelf);
    }

    // A finished level sends its time and the saved attempts plus one.
    [Fact]
    public void FinishedLevelSendsTimeAndAttempts()
    {
        Game.Start("Menu");
        Game.Register("Ann");
        // Three saved attempts must be sent as attempts=4.
        PlayerPrefs.SetFloat("Level_1_A", 3);
        Game.Do("load Menu", "run 0.1", "click MainCamera MenuCamera.LoadLevel", "axis Vertical 1", "run 5");

        // The ball's timer is formatted to two decimals to match the text the request carries.
        string time = Game.Find("RollerBall").GetComponent<BallForce>().TimerOrDistance.ToString("F2");
        Assert.Contains("level_id=1 time=" + time + " attempts=4 -> SC004", Assert.Single(Game.Sent("4")));
    }

    // Reward codes add diamonds or remove adverts; a used or unknown code fails.
    [Fact]
    public void RewardCodes()
    {
        Game.Start("Menu");
        Game.Do("run 0.1", "click MainCamera MenuCamera.RewardCode", "type CodeText WELCOME50", "click MainCamera Database.CheckTheRewardCode", "run 0.1");
        Assert.Equal("50", Game.Text("Money"));
        Assert.Equal(50, PlayerPrefs.GetFloat("Diamonds"));
        Assert.Equal("SUCCESSFULLY REDEEMED THE CODE", Game.Text("ErrorCode"));

        // Re-entering WELCOME50 fails and leaves the balance at 50.
        Game.Do("click MainCamera Database.CheckTheRewardCode", "run 0.1");
        Assert.Equal("FAILED TO REDEEME THE CODE", Game.Text("ErrorCode"));
        Assert.Equal("50", Game.Text("Money"));

        Game.Do("type CodeText NOADVERTS", "click MainCamera Database.CheckTheRewardCode", "run 0.1");
        Assert.Equal(1, PlayerPrefs.GetFloat("RemoveAdverts"));
        Assert.Equal("SUCCESSFULLY REDEEMED THE CODE", Game.Text("ErrorCode"));

        Game.Do("type CodeText NOPE", "click MainCamera Database.CheckTheRewardCode", "run 0.1");
        Assert.Equal("FAILED TO REDEEME THE CODE", Game.Text("ErrorCode"));
    }

    // Online at start, time reports at the server's delay, offline at quit.
    [Fact]
    public void TimeReportsOnlineAndOffline()
    {
        Game.Start("Menu", 1);
        Game.Register("Ann");
        Game.Do("load Menu", "run 3.1");
        Assert.All(Game.Sent("5"), line => Assert.EndsWith("SC005", line));
        Assert.Equal(2, Game.Sent("5").Length);
        // Either three or four type 2 reports are accepted, since the count over 3.1 seconds
        // depends on where the reports fall in time.
        Assert.InRange(Game.Sent("2").Length, 3, 4);
        Assert.All(Game.Sent("2"), line => Assert.EndsWith("SC002", line));
        Assert.Empty(Game.Sent("6"));

        // Type 6 must not appear until quit runs.
        Assert.False(Program.Execute("quit"));
        Assert.EndsWith("SC006", Assert.Single(Game.Sent("6")));
    }
}
