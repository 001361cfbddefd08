// Stands in for the web game server (server.php): accounts, shop and scores over HTTP on 127.0.0.1.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

/// <summary>
/// Answers the POST that network.New builds (fields data and secure_key) with "result:" and the value the
/// client casts the answer to, or "error:" and the reason. Players live in memory, keyed by the request's uid.
/// </summary>
public class GameServer
{
    class Player
    {
        public string uid;
        public int gold = 5000, platinum = 50, kills, deaths, wins, score, logins, day, enemy = 1;
        public DateTime lastLogin;
        // Tank id -> upgrade levels 0..4 of reload, max, min, guard, speed, hp.
        public SortedDictionary<int, int[]> tanks = new SortedDictionary<int, int[]> { { 0, new int[6] } };
        // Consumables by type: 0 hp, 1 guard, 2 expl, 3 speed.
        public int[] rashod = new int[4];
        public List<string> mail = new List<string>();
    }

    const int TANKS = 4;
    static readonly int[] RASHOD_PRICES = { 5, 5, 8, 8 };
    static readonly string[] COLUMNS = { "id", "reload", "max", "min", "guard", "speed", "hp" };

    public int Port { get; private set; }

    HttpListener listener;
    Dictionary<string, Player> players = new Dictionary<string, Player>();
    network_serializer serializer = new network_serializer();

    public GameServer(int port)
    {
        if (port == 0)
        {
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
        }
        Port = port;
    }

    public void Start()
    {
        listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
        listener.Start();
        new Thread(Listen) { IsBackground = true }.Start();
    }

    public void Stop()
    {
        listener.Close();
    }

    void Listen()
    {
        try
        {
            while (true)
                ThreadPool.QueueUserWorkItem(Answer, listener.GetContext());
        }
        catch (Exception)
        {
            // Stopped.
        }
    }

    void Answer(object state)
    {
        HttpListenerContext context = (HttpListenerContext)state;
        Hashtable request = null;
        string answer;
        try
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            foreach (string pair in new StreamReader(context.Request.InputStream).ReadToEnd().Split('&'))
            {
                int i = pair.IndexOf('=');
                if (i > 0)
                    form[WebUtility.UrlDecode(pair.Substring(0, i))] = WebUtility.UrlDecode(pair.Substring(i + 1));
            }
            string data, secureKey;
            form.TryGetValue("data", out data);
            form.TryGetValue("secure_key", out secureKey);
            request = data == null ? null : serializer.Unserialize(data) as Hashtable;
            if (request == null)
                answer = "error:bad data";
            else
            {
                // The key as network.New computes it.
                string key = core.MD5(data + "_" + data.Length + "_" + request.Count + "_" + request["auth_key"]);
                key = core.MD5(key + (key.Length + 108) + request["version"]);
                if (key != secureKey)
                    answer = "error:bad secure_key";
                else
                {
                    object result;
                    lock (players)
                        result = Act("" + request["action"], Get("" + request["uid"]), request);
                    answer = result == null ? "error:unknown action" : "result:" + Write(result);
                }
            }
        }
        catch (Exception e)
        {
            answer = "error:bad data: " + e.Message;
        }
        Console.WriteLine((request == null ? "-" : request["action"] + " " + request["uid"]) + " " + (answer.Length > 100 ? answer.Substring(0, 100) + "..." : answer));
        try
        {
            byte[] bytes = Encoding.UTF8.GetBytes(answer);
            context.Response.ContentType = "text/plain; charset=utf-8";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
        catch (Exception)
        {
            // The request was already answered (411 for a POST without a length) or the client left.
        }
    }

    object Act(string action, Player p, Hashtable d)
    {
        switch (action)
        {
            case "0":
                return PlayerInfo(p, (bool)d["login"]);
            case "59":
                return Weapons(p);
            case "57":
                ArrayList ids = new ArrayList();
                for (int i = 0; i < TANKS; i++)
                    ids.Add(i.ToString());
                return new Hashtable { { "id", ids } };
            case "58":
                if (p.tanks.ContainsKey(I(d, "weapon_id")) || !Pay(p, I(d, "price"), (bool)d["isPlatinum"]))
                    return false;
                p.tanks[I(d, "weapon_id")] = new int[6];
                return true;
            case "69":
                int[] levels;
                if (!p.tanks.TryGetValue(I(d, "weapon_id"), out levels) || levels[I(d, "upgrade")] >= 4 || !Pay(p, I(d, "price"), (bool)d["isPlatinum"]))
                    return false;
                levels[I(d, "upgrade")]++;
                return true;
            case "67":
                if (!Pay(p, RASHOD_PRICES[I(d, "artifact_id")], true))
                    return false;
                p.rashod[I(d, "artifact_id")]++;
                return true;
            case "68":
                if (p.rashod[I(d, "artifact_id") - 1] == 0)
                    return false;
                p.rashod[I(d, "artifact_id") - 1]--;
                return true;
            case "66":
                return new Hashtable { { 0, p.rashod[0].ToString() }, { 1, p.rashod[1].ToString() }, { 2, p.rashod[2].ToString() }, { 3, p.rashod[3].ToString() } };
            case "1":
                Player u = Get(((string)d["uids"]).Split(',')[0]);
                return new Hashtable { { "uid", u.uid }, { "score", u.score.ToString() }, { "kill", u.kills.ToString() }, { "death", u.deaths.ToString() } };
            case "62":
                p.enemy = Math.Min(p.enemy + 1, 100);
                return p.enemy.ToString();
            case "63":
                p.gold += 100;
                return 100;
            case "55":
                p.kills += I(d, "kill");
                p.deaths += I(d, "death");
                p.wins += I(d, "win");
                p.gold += I(d, "kill") * 10;
                p.score += I(d, "kill") * 10;
                return true;
            case "65":
                p.mail.Add((string)d["massage"]);
                return true;
            case "64":
                // Payments are never made here.
                return false;
        }
        return null;
    }

    Hashtable PlayerInfo(Player p, bool login)
    {
        string prize = "0";
        DateTime today = DateTime.UtcNow.Date;
        if (login && p.lastLogin != today)
        {
            // A run of days goes on from yesterday's login, up to the sixth day; else it starts again.
            p.day = p.lastLogin == today.AddDays(-1) ? Math.Min(p.day + 1, 5) : 0;
            p.lastLogin = today;
            for (int i = 0; i < 4; i++)
                p.rashod[i] += p.day + 1;
            prize = string.Format("1.{0}.{0}.{0}.{0}", p.day + 1);
        }
        Hashtable info = new Hashtable
        {
            { "gold", p.gold.ToString() }, { "platinum", p.platinum.ToString() }, { "uid", p.uid }, { "enemy", p.enemy.ToString() },
            { "exp", "0" }, { "logins", p.logins.ToString() }, { "tournament_date", today.AddDays(7).ToString("dd.MM.yyyy") },
            { "dailyprize", prize }, { "day", p.day.ToString() },
            { "tournament_prizes", L(50, 25, 15, 10, 5) },
            { "sapi_prices", L(1, 5, 10, 25, 50) },
            { "sapi_golds", L(1000, 5000, 10000, 25000, 50000) },
            { "rashod_prices", L(RASHOD_PRICES[0], RASHOD_PRICES[1], RASHOD_PRICES[2], RASHOD_PRICES[3]) },
            // Slots 0-4 buy baks, 5-9 platinum; the price lists below pair with them in each network's currency.
            { "PRICE_COUNT", L(1000, 5000, 10000, 25000, 50000, 10, 50, 100, 250, 500) },
            { "VK_PRICE", L(1, 5, 10, 25, 50, 1, 5, 10, 25, 50) },
            { "OK_PRICE", L(7, 35, 70, 175, 350, 7, 35, 70, 175, 350) },
            { "MM_PRICE", L(7, 35, 70, 175, 350, 7, 35, 70, 175, 350) },
            { "ANDR_PRICE", L(1, 4, 8, 18, 35, 1, 4, 8, 18, 35) }
        };
        if (login)
            p.logins++;
        return info;
    }

    /// <summary>One column per tank field; a single owned tank gives single strings instead of lists.</summary>
    Hashtable Weapons(Player p)
    {
        Hashtable table = new Hashtable();
        foreach (string column in COLUMNS)
            table[column] = new ArrayList();
        foreach (KeyValuePair<int, int[]> tank in p.tanks)
        {
            ((ArrayList)table["id"]).Add(tank.Key.ToString());
            for (int i = 0; i < 6; i++)
                ((ArrayList)table[COLUMNS[i + 1]]).Add(tank.Value[i].ToString());
        }
        if (p.tanks.Count == 1)
            foreach (string column in COLUMNS)
                table[column] = ((ArrayList)table[column])[0];
        return table;
    }

    /// <summary>
    /// A uid seen for the first time gets a new player with the starting values, and players are
    /// kept only while this process runs, so nothing is stored between runs.
    /// </summary>
    Player Get(string uid)
    {
        Player p;
        if (!players.TryGetValue(uid, out p))
            players[uid] = p = new Player { uid = uid };
        return p;
    }

    static bool Pay(Player p, int price, bool platinum)
    {
        if ((platinum ? p.platinum : p.gold) < price)
            return false;
        if (platinum)
            p.platinum -= price;
        else
            p.gold -= price;
        return true;
    }

    static int I(Hashtable d, string key)
    {
        return Convert.ToInt32(d[key]);
    }

    static ArrayList L(params int[] values)
    {
        ArrayList list = new ArrayList();
        foreach (int v in values)
            list.Add(v.ToString());
        return list;
    }

    /// <summary>Any value in the client's format: the serializer writes Hashtables, so wrap it in one and cut the wrapper.</summary>
    string Write(object value)
    {
        string s = serializer.Serialize(new Hashtable { { "v", value } });
        return s.Substring(5, s.Length - 6);
    }
}
