// Stand-in for the game's online server: ping.php and connection.php as ConnectAPI calls them, kept in memory, loopback only.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;

public static class GameServer
{
    // Opponents per answer: one for each MMRBattleUnitUI slot of TabForgottenTowerMMRBattle.
    const int Slots = 5;
    const int REGISTER_USER_EXIST = 1002, REGISTER_SUCCESS = 1003, REGISTER_FAILED = 1004, LOGIN_SUCCESS = 1005,
        LOGIN_FAIL = 1006, EXECUTE_SUCCESS = 1007, EXECUTE_FAIL = 1008, REFUSE_ACTION = 1009;

    class Player { public int uid, level = 1, win, total, mmr; public string name, pass, inv = ""; public long update; }

    static readonly List<Player> players = new List<Player>();
    static Random rng;
    static readonly JsonSerializerOptions json = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    public static void Main(string[] args)
    {
        int port = 0;
        if (args.Length < 1 || !int.TryParse(args[0], out port))
        {
            Console.Error.WriteLine("usage: dotnet run --project stubs/Server -- PORT");
            Environment.Exit(1);
        }
        Start(port);
        Console.WriteLine("Server listening on http://127.0.0.1:{0}/", port);
        Thread.Sleep(Timeout.Infinite);
    }

    /// <summary>Seeds a fresh world and serves it on a background thread until the listener is stopped.</summary>
    public static HttpListener Start(int port)
    {
        Seed();
        var listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        new Thread(() =>
        {
            while (listener.IsListening)
            {
                try { Serve(listener.GetContext()); }
                catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException) { }
            }
        }) { IsBackground = true }.Start();
        return listener;
    }

    // Sample heroes as the game's Test.SampleHero makes them: hero_i at level 10 + 0.6 i, no password (no login).
    static void Seed()
    {
        players.Clear();
        rng = new Random(1);
        for (int i = 0; i < 100; i += 9)
        {
            int level = (int)(10f + 0.6f * i), power = (level - 1) * 16;
            players.Add(new Player { uid = players.Count + 1, name = "hero_" + i, level = level, mmr = power,
                total = power / 6, win = power / 12, inv = "|||||||", update = Now() });
        }
    }

    static long Now() { return DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }

    static void Serve(HttpListenerContext ctx)
    {
        string path = ctx.Request.Url.AbsolutePath, body = null, type = "application/json";
        if (path.EndsWith("ping.php"))
        {
            body = "1";
            type = "text/plain";
        }
        else if (path.EndsWith("connection.php"))
        {
            using (var reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8))
                body = Handle(HttpUtility.ParseQueryString(reader.ReadToEnd()));
        }
        else
        {
            ctx.Response.StatusCode = 404;
        }
        byte[] bytes = Encoding.UTF8.GetBytes(body ?? "");
        ctx.Response.ContentType = type;
        ctx.Response.ContentLength64 = bytes.Length;
        ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
        ctx.Response.Close();
    }

    static string Reply(int rs, string msg) { return JsonSerializer.Serialize(new { rs, msg }, json); }

    static string Json(object o) { return JsonSerializer.Serialize(o, json); }

    static Player Find(string uid)
    {
        int id;
        return int.TryParse(uid, out id) ? players.Find(p => p.uid == id) : null;
    }

    static List<Player> Ranked() { return players.OrderByDescending(p => p.mmr).ThenBy(p => p.uid).ToList(); }

    static string Handle(NameValueCollection f)
    {
        Player me = Find(f["uid"]);
        switch (f["act"] + "/" + (f["act"] == "acc" ? f["med"] : f["type"]))
        {
            case "acc/reg":
                return Register(f["un"], f["pw"]);
            case "acc/log":
                Player user = players.Find(p => p.pass != null && string.Equals(p.name, f["un"], StringComparison.OrdinalIgnoreCase) && p.pass == f["pw"]);
                return user == null ? Reply(LOGIN_FAIL, "Wrong username or password") : Reply(LOGIN_SUCCESS, user.uid.ToString());
            case "data/udata":
                if (me == null) break;
                return Reply(EXECUTE_SUCCESS, Json(new { me.name, me.update, me.total, me.win, me.mmr, rank = Ranked().IndexOf(me) + 1 }));
            case "data/top10":
                return Reply(EXECUTE_SUCCESS, Json(new { datas = Ranked().Take(10).Select(p => new { p.uid, p.name, p.mmr }) }));
            case "data/mmr":
                if (me == null) break;
                var opps = players.Where(p => p != me).OrderBy(p => p.pass == null).ThenBy(p => Math.Abs(p.mmr - me.mmr)).ThenBy(p => p.uid).Take(Slots);
                return Reply(EXECUTE_SUCCESS, Json(new { datas = opps.Select(p => new { p.uid, p.mmr, p.name, p.level, p.win, p.total }) }));
            case "updata/hdata":
                int level;
                if (me == null || !int.TryParse(f["lvl"], out level) || level < 1 || f["inv"] == null || f["inv"].Split('|').Length != 8) break;
                me.level = level;
                me.inv = f["inv"];
                me.update = Now();
                return Reply(EXECUTE_SUCCESS, "Hero data updated");
            case "match/mmr":
                Player op = Find(f["opid"]);
                if (me == null || op == null || op == me) break;
                return Reply(EXECUTE_SUCCESS, Json(Fight(me, op)));
            default:
                return Reply(REFUSE_ACTION, "Unknown action");
        }
        return Reply(EXECUTE_FAIL, "Execute failed");
    }

    // Same rules as TabForgottenTowerLogin.Register: 5 to 15 letters or digits, the name starting with a letter.
    static string Register(string un, string pw)
    {
        if (un == null || pw == null || !Regex.IsMatch(un, "^[a-zA-Z][0-9a-zA-Z]{4,14}$") || !Regex.IsMatch(pw, "^[0-9a-zA-Z]{5,15}$"))
            return Reply(REGISTER_FAILED, "Invalid username or password");
        if (players.Exists(p => string.Equals(p.name, un, StringComparison.OrdinalIgnoreCase)))
            return Reply(REGISTER_USER_EXIST, "Username exists");
        players.Add(new Player { uid = players.Count + 1, name = un, pass = pw, inv = "|||||||", update = Now() });
        return Reply(REGISTER_SUCCESS, "Register success");
    }

    // LeaderboardCombat.UnitStat order: minDamage, maxDamage, defense, hp, attackRating, attackSpeed, criticalChance.
    static int[] Stats(int l) { return new[] { 5 + 2 * l, 10 + 3 * l, l, 50 + 10 * l, 100 + 10 * l, 100 + l, 5 }; }

    // Plain fight of the stored levels; side 1 is the challenger, side 2 the opponent; 10 ints a turn as CombatTurn reads them.
    static object Fight(Player me, Player op)
    {
        int[][] st = { Stats(me.level), Stats(op.level) };
        int[] hp = { st[0][3], st[1][3] }, lv = { me.level, op.level };
        var cb = new List<int>();
        int killed = 0;
        for (int turn = 0; killed == 0 && turn < 100; turn++)
        {
            int a = turn % 2, d = 1 - a;
            // A second action (isTurnDouble, no regen) comes at attackSpeed per mille.
            for (int dbl = 0; dbl < 2 && killed == 0 && (dbl == 0 || rng.Next(1000) < st[a][5]); dbl++)
            {
                int regen = dbl == 0 ? st[a][3] / 50 : 0;
                if (st[a][3] - hp[a] >= regen) hp[a] += regen; else regen = 0;
                bool hit = rng.NextDouble() < Math.Clamp(0.8 + (lv[a] - lv[d]) * 0.01, 0.05, 0.95);
                bool crit = hit && rng.Next(100) < st[a][6];
                int raw = hit ? rng.Next(st[a][0], st[a][1] + 1) * (crit ? 2 : 1) : 0;
                int reduce = Math.Min(st[d][2], raw / 2), damage = raw - reduce;
                hp[d] -= damage;
                if (hp[d] <= 0) killed = d + 1;
                cb.AddRange(new[] { a + 1, d + 1, turn, dbl, regen, hit ? 1 : 0, crit ? 1 : 0, damage, reduce, killed });
            }
        }
        bool win = killed == 2;
        Player winner = win ? me : op, loser = win ? op : me;
        int gain = Math.Clamp(15 + (loser.mmr - winner.mmr) / 25, 5, 30), loss = Math.Min(gain, loser.mmr);
        winner.mmr += gain;
        loser.mmr -= loss;
        winner.win++;
        me.total++;
        op.total++;
        return new
        {
            atk = new { hname = me.name, ilvl = me.level, inf = st[0] },
            def = new { hname = op.name, ilvl = op.level, inf = st[1] },
            cb,
            mymmr = win ? gain : -loss,
            opmmr = win ? -loss : gain
        };
    }
}
