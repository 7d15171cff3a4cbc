/*
 * Checks the menu scene: each test starts the game afresh through Game, lets the scene run with
 * the "run" command, drives it with "set" and "click" commands, and reads the result back from
 * scene objects found by name, from the MenuCamera on MainCamera and from QualitySettings.
 * PlayerPrefs, input and the store controller are static and are cleared by Game.Reset, which
 * every test calls directly or through Game.Start.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
    static MenuCamera Menu
    {
        // Looked up on every use rather than cached, so it reads the MenuCamera of the scene that
        // the current test started.
        get { return Game.Find("MainCamera").GetComponent<MenuCamera>(); }
    }

    // The menu opens on the last played level with its best time, panels hidden.
    [Fact]
    public void MenuOpensOnTheLastPlayedLevel()
    {
        // Reset comes before the time is written and Program.Start after it, because Game.Start
        // would run Reset, and its PlayerPrefs.DeleteAll, after the key was set.
        Game.Reset();
        PlayerPrefs.SetFloat("Level_2", 12.5f);
        Program.Start("Menu");
        Game.Do("run 0.1");

        Assert.Equal(2, Menu.LevelNumber);
        Assert.True(Game.Find("Level 2").activeSelf);
        Assert.False(Game.Find("Level 1").activeSelf || Game.Find("Level 3").activeSelf || Game.Find("Endless").activeSelf);
        Assert.Equal("12.50", Game.Text("Best Time"));
        foreach (string panel in new[] { "LeaderboardPanel", "ShopPanel", "BuyDiamonds", "SettingsPanel", "RewardPanel", "ComingSoon", "TouchPanel" })
        {
            // The panel name is passed as the assertion's message, so a failure says which panel
            // was left open.
            Assert.False(Game.Find(panel).activeSelf, panel);
        }
    }

    // A level whose previous level has no time is locked.
    [Fact]
    public void LevelWithoutThePreviousTimeIsLocked()
    {
        Game.Reset();
        // Only Level_3 has a time, so the menu opens on level 3 while Level_2, its previous level,
        // has none.
        PlayerPrefs.SetFloat("Level_3", 20);
        Program.Start("Menu");
        Game.Do("run 0.1");

        Assert.Equal(3, Menu.LevelNumber);
        Assert.True(Menu.LevelLocked);
        Assert.True(Game.Find("Padlock").activeSelf);
        Assert.False(Game.Find("Play").activeSelf);
    }

    // Browsing below the first level gives the last, past the last gives endless.
    [Fact]
    public void BrowsingWrapsAround()
    {
        Game.Start("Menu");
        Game.Do("run 0.1", "set MainCamera MenuCamera.LevelNumber -1", "run 0.1");
        Assert.Equal(3, Menu.LevelNumber);
        Assert.True(Game.Find("Level 3").activeSelf);
        Assert.Same(Game.Find("Level 3"), Menu.Centre);

        Game.Do("set MainCamera MenuCamera.LevelNumber 4", "run 0.1");
        Assert.Equal(0, Menu.LevelNumber);
        Assert.True(Game.Find("Endless").activeSelf);
        Assert.False(Game.Find("Level 3").activeSelf);
        Assert.True(Game.Find("ComingSoon").activeSelf);
        Assert.False(Game.Find("Play").activeSelf);
        Assert.False(Game.Find("Padlock").activeSelf);
    }

    // Each panel opens and closes; closing settings closes the clear check too.
    [Fact]
    public void PanelsOpenAndClose()
    {
        Game.Start("Menu");
        Game.Do("run 0.1");
        foreach (var (method, panel) in new[] { ("Shop", "ShopPanel"), ("DiamondStore_", "BuyDiamonds"), ("RewardCode", "RewardPanel"), ("Settings_", "SettingsPanel") })
        {
            Game.Do("click MainCamera MenuCamera." + method);
            Assert.True(Game.Find(panel).activeSelf, panel);
            if (panel == "SettingsPanel")
            {
                Game.Do("click MainCamera MenuCamera.ClearCheck_");
                Assert.True(Game.Find("Check").activeSelf);
            }
            Game.Do("click MainCamera MenuCamera." + method);
            Assert.False(Game.Find(panel).activeSelf, panel);
        }
        Assert.False(Game.Find("Check").activeSelf);
    }

    // The graphics setting cycles NICE, BEAUTIFUL, SIMPLE, NICE.
    [Fact]
    public void GraphicsCycle()
    {
        Game.Start("Menu");
        Game.Do("run 0.1", "click MainCamera MenuCamera.Settings_");
        // Each pair is the label expected after one more click and the quality index it sets:
        // BEAUTIFUL 2, SIMPLE 0, NICE 1.
        foreach (var (text, level) in new[] { ("BEAUTIFUL", 2), ("SIMPLE", 0), ("NICE", 1) })
        {
            Game.Do("click MainCamera MenuCamera.GraphicsSettings");
            Assert.Equal("GRAPHICS: " + text, Game.Text("GraphicsText"));
            Assert.Equal(level, QualitySettings.GetQualityLevel());
        }
    }
}
