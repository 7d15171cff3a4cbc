using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayTests
{
    static BallForce Ball
    {
        get { return Game.Find("RollerBall").GetComponent<BallForce>(); }
    }

    // Play hides the menu, the ball rolls with the held axis and the timer counts.
    [Fact]
    public void PlayFromTheMenu()
    {
        Game.Start("Menu");
        Game.Do("run 0.5", "click MainCamera MenuCamera.LoadLevel", "axis Vertical 1", "run 3");

        Assert.False(Game.Find("Menu").activeSelf);
        Assert.True(Game.Find("TouchPanel").activeSelf);
        Assert.True(Game.Find("RollerBall").transform.position.z > 3);
        Assert.Matches("^[0-9]+\\.[0-9]s$", Game.Text("Timer"));
        Assert.Equal(Ball.TimerOrDistance.ToString("F1") + "s", Game.Text("Timer"));
    }

    // Falling below -80 counts an attempt and reloads the scene.
    [Fact]
    public void FallingCountsAnAttemptAndReloads()
    {
        Game.Start("Menu");
        Game.Do("run 0.1", "click MainCamera MenuCamera.LoadLevel", "run 0.1", "move RollerBall 0 -100 0", "run 0.1");

        Assert.Equal(1, PlayerPrefs.GetFloat("Level_1_A"));
        Assert.Equal(0, Game.Find("RollerBall").transform.position.y);
        Assert.True(Game.Find("Menu").activeSelf);
        Assert.False(Ball.enabled);

        // In endless mode a fall sends the distance once.
        Game.Start("Menu");
        Game.Register("Ann");
        Game.Do("set MainCamera MenuCamera.LevelNumber 4", "run 0.1", "click MainCamera MenuCamera.LoadLevel", "run 0.1", "move RollerBall 0 -100 0", "run 0.1");
        Assert.EndsWith("-> SC003", Assert.Single(Game.Sent("3")));
    }

    // The finish saves the best time and the passed flag, then loads NL_Name; a slower run keeps the best.
    [Fact]
    public void FinishSavesTheBestTime()
    {
        Game.Start("Menu");
        Game.Do("run 0.1", "click MainCamera MenuCamera.LoadLevel", "axis Vertical 1", "run 5");
        Assert.True(Ball.Finish);
        float best = PlayerPrefs.GetFloat("Level_1");
        Assert.InRange(best, 2, 4);
        Assert.Equal(1, PlayerPrefs.GetFloat("Level_1_P"));

        Game.Do("run 1.5");
        Assert.True(Game.Find("Menu").activeSelf);
        Assert.Equal(best.ToString("F2"), Game.Text("Best Time"));

        Game.Do("click MainCamera MenuCamera.LoadLevel", "axis Vertical 0", "run 4", "axis Vertical 1", "run 3.2");
        Assert.True(Ball.Finish);
        Assert.True(Ball.TimerOrDistance > best + 1);
        Assert.Equal(best, PlayerPrefs.GetFloat("Level_1"));
    }

    // Restart 2 fades the touch panel in and reloads the level.
    [Fact]
    public void RestartFadesAndReloads()
    {
        Game.Start("Level_1");
        GameObject ball = Game.Find("RollerBall");
        Game.Do("run 0.1", "set RollerBall BallForce.Restart 2", "run 1");
        Assert.True(Game.Find("TouchPanel").GetComponent<Image>().color.a > 0.8f);
        Assert.Same(ball, Game.Find("RollerBall"));

        Game.Do("run 1");
        Assert.NotSame(ball, Game.Find("RollerBall"));
        Assert.Equal("Level_1", Application.loadedLevelName);
    }

    // A Level_N scene keeps its best time under the scene's name and its finish loads the next.
    [Fact]
    public void LevelSceneFinishLoadsTheNextLevel()
    {
        Game.Start("Level_1");
        Game.Do("axis Vertical 1", "run 6");

        float best = PlayerPrefs.GetFloat("Level_1");
        Assert.InRange(best, 2, 4);
        Assert.Equal(1, PlayerPrefs.GetFloat("Level_1_P"));
        Assert.Equal("Level_2", Application.loadedLevelName);
        Assert.Equal(2, Application.loadedLevel);

        // With no name stored, a slower run keeps the best and a fall counts under the scene's name.
        Game.Do("load Level_1", "axis Vertical 0", "run 4", "axis Vertical 1", "run 6");
        Assert.Equal(best, PlayerPrefs.GetFloat("Level_1"));
        Game.Do("run 0.1", "move RollerBall 0 -100 0", "run 0.1");
        Assert.Equal(1, PlayerPrefs.GetFloat("Level_2_A"));
        Assert.False(PlayerPrefs.HasKey("_P") || PlayerPrefs.HasKey("_A"));
    }

    // The follow camera orbits with Mouse X; in endless mode it stays fixed.
    [Fact]
    public void FollowCameraOrbits()
    {
        Game.Start("Menu");
        Game.Do("run 0.1", "click MainCamera MenuCamera.LoadLevel", "axis Mouse X 1", "run 1");
        FollowCamera follow = Game.Find("MainCamera").GetComponent<FollowCamera>();
        Assert.InRange(follow.x, 85, 95);
        Vector3 offset = follow.transform.position - Game.Find("RollerBall").transform.position;
        Assert.True(offset.x < -10, offset.ToString());

        Game.Start("Menu");
        Game.Do("run 0.1", "set MainCamera MenuCamera.LevelNumber 4", "run 0.1", "click MainCamera MenuCamera.LoadLevel", "axis Mouse X 1", "run 1");
        follow = Game.Find("MainCamera").GetComponent<FollowCamera>();
        Assert.Equal(-180, follow.x);
        Assert.Equal(20, follow.y);
    }

    // Endless places pieces ahead of the ball, shows the distance and raises the thrust.
    [Fact]
    public void EndlessPlacesPiecesAhead()
    {
        Game.Start("Menu");
        Game.Do("run 0.1", "set MainCamera MenuCamera.LevelNumber 4", "run 0.1", "click MainCamera MenuCamera.LoadLevel", "run 5");

        GameObject[] pieces = GameObject.FindGameObjectsWithTag("Object");
        Vector3 ball = Game.Find("RollerBall").transform.position;
        Assert.True(pieces.Length >= 2);
        Assert.True(ball.z < -5);
        Assert.All(pieces, piece => Assert.True(piece.transform.position.z < ball.z - 100));
        Assert.Equal(Math.Round(-ball.z / 2) + "m", Game.Text("Timer"));
        Assert.True(Ball.thrust > 10.2f);
    }

    // The ball touching a bomb makes an explosion.
    [Fact]
    public void BombExplodes()
    {
        Game.Start("Menu");
        Game.Do("run 0.1");
        Assert.Null(GameObject.Find("Explosion(Clone)"));
        Game.Do("move RollerBall 6 0 20", "run 0.1");
        Assert.NotNull(GameObject.Find("Explosion(Clone)"));
    }

    // ClearWithoutName keeps the name; ClearWithName drops it.
    [Fact]
    public void ClearingProgress()
    {
        Game.Reset();
        PlayerPrefs.SetString("Name", "Ann");
        PlayerPrefs.SetFloat("Level_2", 12.5f);
        Program.Start("Menu");
        Game.Do("run 0.1", "click MainCamera Save.ClearWithoutName", "run 0.1");
        Assert.False(PlayerPrefs.HasKey("Level_2"));
        Assert.Equal("Ann", PlayerPrefs.GetString("Name"));
        Assert.Equal("Ann", Game.Find("MainCamera").GetComponent<Save>().Username);

        Game.Do("click MainCamera Save.ClearWithName", "run 0.1");
        Assert.False(PlayerPrefs.HasKey("Name"));
        Assert.Equal("", Game.Find("MainCamera").GetComponent<Save>().Username);
    }
}
