// Stand-in for the game's server, which is not rebuilt here: a plain program on 127.0.0.1 that keeps
// the players, their best times and distances and the used codes in memory, and answers the POSTs to
// /appintegration/functions.php that Database.cs sends, by their field functiontype. It prints one
// line per request: its fields and its answer.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Web;

public class GameServer
{
    class Player
    {
        public float? Distance;
        public readonly Dictionary<string, float> Times = new Dictionary<string, float>();
    }

    // Every line printed, for the tests.
    public readonly List<string> Log = new List<string>();

    readonly HttpListener listener = new HttpListener();
    readonly Dictionary<string, Player> players = new Dictionary<string, Player>();
    readonly Dictionary<string, string> rewards = new Dictionary<string, string>();
    readonly HashSet<string> used = new HashSet<string>();
    readonly float delay;

    // Listens on 127.0.0.1:port at once; codesFile holds lines "CODE REWARD".
    public GameServer(int port, string codesFile, float delay)
    {
        this.delay = delay;
        foreach (string line in File.ReadAllLines(codesFile).Where(l => l.Trim() != ""))
        {
            string[] words = line.Trim().Split(' ', 2);
            rewards[words[0]] = words[1].Trim();
        }
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        new Thread(Serve) { IsBackground = true }.Start();
    }

    public static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 8099;
        string codes = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "codes.txt");
        float delay = args.Length > 2 ? float.Parse(args[2], CultureInfo.InvariantCulture) : 30;
        new GameServer(port, codes, delay);
        Console.WriteLine("Game server stand-in on http://127.0.0.1:" + port);
        Thread.Sleep(Timeout.Infinite);
    }

    public void Stop()
    {
        listener.Close();
    }

    void Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try
            {
                context = listener.GetContext();
            }
            catch (HttpListenerException)
            {
                return;
            }
            catch (ObjectDisposedException)
            {
                return;
            }
            string body = new StreamReader(context.Request.InputStream).ReadToEnd();
            var fields = HttpUtility.ParseQueryString(body);
            string answer = context.Request.Url.AbsolutePath == "/appintegration/functions.php" ? Answer(fields) : "";
            string line = string.Join(" ", fields.AllKeys.Select(k => k + "=" + fields[k])) + " -> " + answer;
            lock (Log)
            {
                Log.Add(line);
            }
            Console.WriteLine(line);
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(answer);
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }

    string Answer(System.Collections.Specialized.NameValueCollection fields)
    {
        string type = fields["functiontype"] ?? "", name = fields["player_name"] ?? "";
        switch (type)
        {
            case "1":
                if (name == "")
                    return "ER001";
                if (players.ContainsKey(name))
                    return "ER002";
                players[name] = new Player();
                return "SC001";
            case "7":
                var times = players.Where(p => p.Value.Times.ContainsKey(fields["level_id"] ?? "")).OrderBy(p => p.Value.Times[fields["level_id"]]);
                return times.Any() ? string.Concat(times.Select(p => p.Key + "|" + Number(p.Value.Times[fields["level_id"]]) + "|")) : "Nobody has played this level yet!";
            case "8":
                return Number(delay);
            case "9":
                string code = fields["code"] ?? "";
                if (!rewards.ContainsKey(code))
                    return "Failed";
                return used.Add(code + "\n" + name) ? rewards[code] : "used";
            case "11":
                var distances = players.Where(p => p.Value.Distance != null).OrderByDescending(p => p.Value.Distance);
                return distances.Any() ? string.Concat(distances.Select(p => p.Key + "|" + Number(p.Value.Distance.Value) + "|")) : "Nobody has attempted endless yet!";
        }
        if (!players.TryGetValue(name, out Player player) || !new[] { "2", "3", "4", "5", "6", "10" }.Contains(type))
            return "ER004";
        switch (type)
        {
            case "3":
                player.Distance = Math.Max(player.Distance ?? 0, Parse(fields["distance"]));
                break;
            case "4":
                string level = fields["level_id"] ?? "";
                float time = Parse(fields["time"]);
                if (!player.Times.ContainsKey(level) || time < player.Times[level])
                    player.Times[level] = time;
                break;
        }
        return "SC" + type.PadLeft(3, '0');
    }

    static float Parse(string value)
    {
        return float.Parse(value ?? "0", CultureInfo.InvariantCulture);
    }

    static string Number(float value)
    {
        return value.ToString(CultureInfo.InvariantCulture);
    }
}
