using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

// Starts the game afresh, as a new launch of the app would, beside a new game server stand-in on a
// free port, and drives it through the example's commands.
static class Game
{
    public static GameServer Server;

    public static void Reset(float delay = 30)
    {
        Server?.Stop();
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Server = new GameServer(port, Path.Combine(AppContext.BaseDirectory, "codes.txt"), delay);
        Environment.SetEnvironmentVariable("GAME_BACKEND", "http://127.0.0.1:" + port);
        PlayerPrefs.DeleteAll();
        EngineHost.Axes.Clear();
        EngineHost.Keys.Clear();
        typeof(InAppPurchase).GetField("m_StoreController", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
    }

    public static void Start(string scene, float delay = 30)
    {
        Reset(delay);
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

    // The server's lines for the requests of that functiontype.
    public static string[] Sent(string type)
    {
        lock (Server.Log)
        {
            return Server.Log.Where(line => line.Contains("functiontype=" + type + " ")).ToArray();
        }
    }

    public static void Register(string name)
    {
        Do("run 0.1", "type NameText " + name, "click MainCamera Database.RegisterUser", "run 1");
    }
}
