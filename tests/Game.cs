using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

// Starts the game afresh, as a new launch of the app would, and drives it through the example's commands.
static class Game
{
    public static void Reset()
    {
        PlayerPrefs.DeleteAll();
        EngineHost.Axes.Clear();
        EngineHost.Keys.Clear();
        typeof(InAppPurchase).GetField("m_StoreController", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
    }

    public static void Start(string scene)
    {
        Reset();
        Program.Start(scene);
    }

    public static void Do(params string[] lines)
    {
        foreach (string line in lines)
        {
            Program.Execute(line);
        }
    }

    public static GameObject Find(string name)
    {
        return EngineHost.FindAny(name);
    }

    public static string Text(string name)
    {
        return Find(name).GetComponent<Text>().text;
    }
}
