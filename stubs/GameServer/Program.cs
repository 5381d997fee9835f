// Stand-in for the game's servers, on this machine: the HTTP side (version check, server list, announcement page,
// notice pictures, the resource files of Assets/StreamingAssets) and the PNet TCP servers (global login, gateway, chat,
// game server). Frames are PNet's (12-byte header, PNet.SecurityLayer header transform, little-endian bodies). Each
// request gets the reply id the client waits for (request id + 1, or the pairs DefaultMessageIDs names otherwise),
// filled from the seed file: the account's kept totals (after the cost or gain that the request, the seed or the
// config bundle names) and the seed's lists; an action that can't be done (too little money, sold out, unknown id)
// answers its failure result. Replies with nothing to carry are an all-zero body of the smallest length the project's
// own reply class (pNetMessage.GetFromMsgId) parses. What an action changes is kept in memory. No game rules.
// Run: dotnet run --project stubs/GameServer [-- --seed FILE] [--app-version V] [--drop-after S] (default: seed.json beside
// this file; --app-version: the app version the version check answers instead of the seed's app_version; --drop-after: S
// seconds after the first gateway login the session ends, as when a server restarts: the connection is closed and its
// reconnect (13153) refused, until a new global login). It prints the
// addresses it listens on and stops on Ctrl-C or when standard input closes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using PNet;

namespace GameServer
{
    // Little-endian body writer matching the client's BitConverter/Tools.ParseString reads.
    class W
    {
        MemoryStream m = new MemoryStream();
        public W U8(int v) { m.WriteByte((byte)v); return this; }
        public W I16(int v) { m.Write(BitConverter.GetBytes((short)v), 0, 2); return this; }
        public W I32(int v) { m.Write(BitConverter.GetBytes(v), 0, 4); return this; }
        public W Fixed(string s, int n) { byte[] b = new byte[n]; byte[] t = Encoding.UTF8.GetBytes(s ?? ""); Array.Copy(t, b, Math.Min(n, t.Length)); m.Write(b, 0, n); return this; }
        public W LStr(string s) { byte[] t = Encoding.UTF8.GetBytes(s ?? ""); I16(t.Length); m.Write(t, 0, t.Length); return this; }
        public byte[] Bytes() { return m.ToArray(); }
    }

    class Conn
    {
        public string Role; public TcpClient Tcp; public NetworkStream S; public uint Seq;
        // The PVP search under way on this connection (a match request's number; a cancel or the search's end moves it on).
        public int Search;
        public void Send(int id, byte[] body)
        {
            byte[] f = new byte[12 + body.Length];
            BitConverter.GetBytes(body.Length).CopyTo(f, 2);
            BitConverter.GetBytes((ushort)id).CopyTo(f, 10);
            body.CopyTo(f, 12);
            lock (this)
            {
                BitConverter.GetBytes(++Seq).CopyTo(f, 6);
                SecurityLayer.Instance.HeaderEncrypt(f, 12);
                S.Write(f, 0, f.Length);
            }
        }
    }

    public static partial class Program
    {
        static JsonObject seed;
        // The account of the last global login (12001) and its character of the gateway login (10001).
        static JsonObject account, cur;
        static string assetsRoot;
        static readonly object state = new object();
        static readonly List<Conn> chatConns = new List<Conn>();
        static readonly List<TcpListener> listeners = new List<TcpListener>();
        static HttpListener http;
        static readonly Dictionary<int, int> zeroLength = new Dictionary<int, int>();
        static int orderSeq;
        // --drop-after: seconds from the first gateway login to the session's end (0: never); ended until a new global login.
        static int dropAfter;
        static bool sessionEnded;
        // The 21 ints of a BattleConf after its id and name, in wire order.
        static readonly (string, int)[] confParts = { ("user_soldier_ids", 5), ("skills", 3), ("items", 3), ("levels", 5), ("soldier_ids", 5) };
        // Pairs whose reply is not request + 1 (DefaultMessageIDs: ID_DJ_USEITEM_*, ID_PVP_MATCH_ROBOT_*; 10048 logs in like 10001).
        static readonly Dictionary<int, int> replyOf = new Dictionary<int, int> { { (int)DefaultMessageIDs.ID_DJ_USEITEM_REQUEST, (int)DefaultMessageIDs.ID_DJ_USEITEM_RESPONE }, { (int)DefaultMessageIDs.ID_PVP_MATCH_ROBOT_REQUEST, (int)DefaultMessageIDs.ID_PVP_MATCH_ROBOT_RESPONE }, { (int)DefaultMessageIDs.ID_USER_UNITYLOGIN, (int)DefaultMessageIDs.ID_USER_GATEWAY_LOGIN_RESPONE } };

        static int Main(string[] args)
        {
            string seedPath = null, appVersion = null;
            for (int i = 0; i + 1 < args.Length; i++)
                if (args[i] == "--seed") seedPath = args[i + 1];
                else if (args[i] == "--app-version") appVersion = args[i + 1];
                else if (args[i] == "--drop-after") dropAfter = int.Parse(args[i + 1]);
            seedPath = seedPath ?? FindSeed();
            if (seedPath == null || !File.Exists(seedPath)) { Console.Error.WriteLine("seed file not found; use --seed FILE"); return 2; }
            var stop = new ManualResetEventSlim();
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
            try { Start(seedPath, false); if (appVersion != null) seed["app_version"] = appVersion; }
            catch (Exception e) when (e is SocketException || e is HttpListenerException)
            {
                Console.Error.WriteLine("cannot listen: " + e.Message + " (another server running?)");
                return 1;
            }
            // Stops on Ctrl-C or when standard input closes.
            new Thread(() => { while (Console.In.ReadLine() != null) { } stop.Set(); }) { IsBackground = true }.Start();
            stop.Wait();
            Stop();
            return 0;
        }

        // Starts the servers of the seed file; with anyFreePort (for tests) the TCP servers take free ports, which the
        // replies then name, and HTTP is not started.
        public static void Start(string seedPath, bool anyFreePort)
        {
            seed = JsonNode.Parse(File.ReadAllText(seedPath)).AsObject();
            started = Now;
            foreach (JsonNode a in Seed("accounts")) foreach (JsonNode ch in Characters(a)) KeepSoldierIds(ch);
            account = Seed("accounts")[0].AsObject();
            cur = Characters(account)[0].AsObject();
            assetsRoot = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(Path.GetFullPath(seedPath)), S(seed, "streaming_assets")));
            if (!anyFreePort)
            {
                http = new HttpListener();
                string httpPrefix = $"http://{S(seed["http"], "host")}:{I(seed["http"], "port")}/";
                http.Prefixes.Add(httpPrefix);
                http.Start();
                new Thread(() => HttpLoop(http)) { IsBackground = true }.Start();
                Console.WriteLine("http " + httpPrefix + " (files from " + assetsRoot + ")");
            }
            foreach (string role in new[] { "login", "gateway", "chat", "game" })
            {
                JsonNode ep = seed["servers"][role];
                var l = new TcpListener(IPAddress.Parse(S(ep, "host")), anyFreePort ? 0 : I(ep, "port"));
                l.Start();
                ep["port"] = ((IPEndPoint)l.LocalEndpoint).Port;
                listeners.Add(l);
                Console.WriteLine("tcp " + role + " " + l.LocalEndpoint);
                new Thread(() => AcceptLoop(l, role)) { IsBackground = true }.Start();
            }
        }

        public static void Stop()
        {
            http?.Stop();
            foreach (TcpListener l in listeners) l.Stop();
            listeners.Clear();
        }

        public static int Port(string role) { return I(seed["servers"][role], "port"); }

        public static string FindSeed()
        {
            foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
            {
                for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
                {
                    if (File.Exists(Path.Combine(d.FullName, "GameServer.csproj")) && File.Exists(Path.Combine(d.FullName, "seed.json")))
                        return Path.Combine(d.FullName, "seed.json");
                    if (File.Exists(Path.Combine(d.FullName, "stubs", "GameServer", "seed.json")))
                        return Path.Combine(d.FullName, "stubs", "GameServer", "seed.json");
                }
            }
            return null;
        }

        static string S(JsonNode n, string k) { JsonNode v = n?[k]; return v == null ? "" : v.GetValueKind() == JsonValueKind.String ? v.GetValue<string>() : v.ToJsonString(); }
        static int I(JsonNode n, string k) { JsonNode v = n?[k]; return v == null ? 0 : v.GetValueKind() == JsonValueKind.Number ? v.GetValue<int>() : int.TryParse(v.GetValue<string>(), out int r) ? r : 0; }
        // A list of the current character's when the character holds it, else the seed's (the servers' own).
        static JsonArray A(string k) { JsonObject o = cur?[k] is JsonArray ? cur : seed; if (!(o[k] is JsonArray a)) o[k] = a = new JsonArray(); return a; }
        static JsonArray Seed(string k) { if (!(seed[k] is JsonArray a)) seed[k] = a = new JsonArray(); return a; }
        static JsonArray Characters(JsonNode acct) { if (!(acct["characters"] is JsonArray a)) acct["characters"] = a = new JsonArray(); return a; }
        static JsonObject Acc { get { return cur; } }
        static int Now { get { return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds(); } }
        // The stand-in's start: the seed's ages and lasting times count from it.
        static int started;

        // ---------------------------------------------------------------- HTTP
        static void HttpLoop(HttpListener http)
        {
            while (http.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = http.GetContext(); } catch { return; }
                System.Threading.ThreadPool.QueueUserWorkItem(_ => Serve(ctx));
            }
        }

        static void Serve(HttpListenerContext ctx)
        {
            string path = ctx.Request.Url.AbsolutePath;
            byte[] body = null; string type = "application/json";
            string baseUrl = $"http://{ctx.Request.Url.Authority}/";
            if (path.EndsWith("/version_check.php"))
            {
                string tip = Path.Combine(assetsRoot, S(seed, "resource_dir"), "_maintree.tip");
                var o = new JsonObject
                {
                    ["return_code"] = "1", ["return_msg"] = "ok",
                    ["app_version"] = S(seed, "app_version"), ["resource_version"] = S(seed, "resource_version"),
                    ["resource_path"] = baseUrl + S(seed, "resource_dir"),
                    ["tip_md5"] = File.Exists(tip) ? Tools.ComputeMD5StringFromBytes(File.ReadAllBytes(tip)) : ""
                };
                body = Encoding.UTF8.GetBytes(o.ToJsonString());
            }
            else if (path.EndsWith("/server_list"))
            {
                var list = new JsonArray();
                foreach (JsonNode s in Seed("server_list"))
                {
                    var e = s.DeepClone().AsObject();
                    e["server_domain"] = S(seed["servers"]["login"], "host");
                    e["server_port"] = I(seed["servers"]["login"], "port").ToString();
                    list.Add(e);
                }
                var o = new JsonObject { ["return_code"] = "1", ["return_msg"] = "ok", ["total_row"] = list.Count.ToString(), ["server_info"] = list };
                body = Encoding.UTF8.GetBytes(o.ToJsonString());
            }
            else if (path.StartsWith("/notice/"))
            {
                // a notice or activity picture (13239, 13165): one blank pixel, the art not being here
                type = "image/png";
                body = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8BQDwAEhQGAhKmMIQAAAABJRU5ErkJggg==");
            }
            else if (path.EndsWith("/announcement"))
            {
                type = "text/html";
                body = Encoding.UTF8.GetBytes("<html><body>" + WebUtility.HtmlEncode(S(seed, "announcement")) + "</body></html>");
            }
            else
            {
                string file = Path.GetFullPath(Path.Combine(assetsRoot, Uri.UnescapeDataString(path).TrimStart('/')));
                if (file.StartsWith(assetsRoot + Path.DirectorySeparatorChar) && File.Exists(file))
                {
                    body = File.ReadAllBytes(file); type = "application/octet-stream";
                }
            }
            Console.WriteLine("http " + ctx.Request.Url.PathAndQuery + " -> " + (body == null ? 404 : 200));
            try
            {
                ctx.Response.StatusCode = body == null ? 404 : 200;
                ctx.Response.ContentType = type;
                body = body ?? Encoding.UTF8.GetBytes("not found");
                ctx.Response.ContentLength64 = body.Length;
                ctx.Response.OutputStream.Write(body, 0, body.Length);
                ctx.Response.Close();
            }
            catch (Exception) { }
        }

        // ---------------------------------------------------------------- TCP
        static void AcceptLoop(TcpListener l, string role)
        {
            while (true)
            {
                TcpClient t;
                try { t = l.AcceptTcpClient(); } catch { return; }
                var c = new Conn { Role = role, Tcp = t, S = t.GetStream() };
                new Thread(() => ConnLoop(c)) { IsBackground = true }.Start();
            }
        }

        static bool ReadFull(NetworkStream s, byte[] b, int n)
        {
            for (int got = 0; got < n; )
            {
                int r = s.Read(b, got, n - got);
                if (r <= 0) return false;
                got += r;
            }
            return true;
        }

        static void ConnLoop(Conn c)
        {
            Console.WriteLine(c.Role + ": connected " + c.Tcp.Client.RemoteEndPoint);
            if (c.Role == "chat") lock (chatConns) chatConns.Add(c);
            try
            {
                byte[] hdr = new byte[12];
                while (ReadFull(c.S, hdr, 12))
                {
                    SecurityLayer.Instance.HeaderDecrypt(hdr, 12);
                    ushort flag = BitConverter.ToUInt16(hdr, 0);
                    int size = BitConverter.ToInt32(hdr, 2);
                    int id = BitConverter.ToUInt16(hdr, 10);
                    if (size < 0 || size > (1 << 20)) { Console.WriteLine(c.Role + ": bad frame size " + size); break; }
                    byte[] body = new byte[size];
                    if (!ReadFull(c.S, body, size)) break;
                    if ((flag & Packet.SCURITY_PACKET) != 0 && (flag & Packet.SCURITY_DES) != 0)
                    {
                        try { body = SecurityLayer.Instance.DESDecrypt(body, 0, body.Length, GlobalDef.SecurityKey); } catch (Exception) { }
                    }
                    else if ((flag & Packet.SCURITY_PACKET) != 0)
                    {
                        body = new byte[0]; // RSA with the client's own key pair: not readable here.
                    }
                    Console.WriteLine(c.Role + ": recv " + id + " (" + size + " B)");
                    lock (state) { Handle(c, id, body); LevelUp(c); }
                }
            }
            catch (Exception e) { Console.WriteLine(c.Role + ": " + e.GetType().Name + " " + e.Message); }
            if (c.Role == "chat") lock (chatConns) chatConns.Remove(c);
            c.Tcp.Close();
            Console.WriteLine(c.Role + ": closed");
        }

        // A request whose reply took the character's hero_exp to its level's m_HeroGrowUpTemplates m_iExp (a row for the next
        // level there): that level one more, told as the player's level-up (10411 {hero_level i16, hero_exp}), once a level.
        static void LevelUp(Conn c)
        {
            while (cur != null && I(cur, "hero_exp") >= I(ConfFind("m_ConfHeroTemplate", "m_HeroGrowUpTemplates", "m_iLevel", I(cur, "hero_level")), "m_iExp")
                && ConfFind("m_ConfHeroTemplate", "m_HeroGrowUpTemplates", "m_iLevel", I(cur, "hero_level") + 1) != null)
            {
                cur["hero_level"] = I(cur, "hero_level") + 1;
                Reply(c, (int)DefaultMessageIDs.ID_PLAYER_LEVELUP_RESPONE, new W().I16(I(cur, "hero_level")).I32(I(cur, "hero_exp")).Bytes());
            }
        }

        static void Reply(Conn c, int id, byte[] body)
        {
            Check(id, body);
            if (body.Length > 8192) Console.WriteLine("warning: reply " + id + " is over the 8192 bytes the client takes in one frame");
            c.Send(id, body);
            Console.WriteLine(c.Role + ": sent " + id + " (" + body.Length + " B)");
        }

        // Parses a reply body with the project's own class (pNetMessage.GetFromMsgId), its logging silenced;
        // returns what it threw, null when it read the body.
        static Exception Parse(int id, byte[] body)
        {
            byte[] f = new byte[12 + body.Length];
            body.CopyTo(f, 12);
            TextWriter o = Console.Out;
            Console.SetOut(TextWriter.Null);
            try { pNetMessage.GetFromMsgId(id).FromBytes(f, 12); return null; }
            catch (Exception e) { return e; }
            finally { Console.SetOut(o); }
        }

        // Reading past the end: ArgumentException/IndexOutOfRange, or a null string from Tools.ParseString.
        static bool ShortRead(Exception e) { return e is ArgumentException || e is IndexOutOfRangeException || e is NullReferenceException; }

        // A built reply that the client's class cannot read to the end no longer matches its layout.
        static void Check(int id, byte[] body)
        {
            Exception e = Parse(id, body);
            if (e != null && !(e is NullReferenceException) && ShortRead(e))
                Console.WriteLine("warning: reply " + id + " does not match the client's class (" + e.GetType().Name + ")");
        }

        // The reply the client waits for: an explicit pair, else request + 1 when DefaultMessageIDs/MessageID
        // names that id as a reply; 0 when there is none.
        static int ReplyId(int req)
        {
            if (replyOf.TryGetValue(req, out int r)) return r;
            string n = Enum.GetName(typeof(DefaultMessageIDs), req + 1) ?? Enum.GetName(typeof(MessageID), req + 1) ?? "";
            return (n.Contains("RESP") || n.StartsWith("SMSG")) ? req + 1 : 0;
        }

        // Smallest all-zero body the project's reply class reads without running off its end.
        static byte[] ZeroBody(int id)
        {
            if (!zeroLength.TryGetValue(id, out int len))
            {
                for (len = 0; len < 1024; len++)
                {
                    Exception e = Parse(id, new byte[len]);
                    if (e == null || !ShortRead(e)) break;
                }
                zeroLength[id] = len;
            }
            return new byte[len];
        }

        // A failure reply: the zero body with that result in its first field (a byte, or the low byte of a wider one).
        static byte[] Failed(int id, int result)
        {
            byte[] body = (byte[])ZeroBody(id).Clone();
            if (body.Length > 0) body[0] = (byte)result;
            return body;
        }

        static void Handle(Conn c, int id, byte[] b)
        {
            JsonObject acc = Acc;
            if (Money(c, id, b) || Lists(c, id, b) || Rewards(c, id, b)) return;
            if (id >= 40000)    // a battle's event (NetEvent): relayed to the battle's players, here the sender alone (a robot
            {                   // opponent is played on the sender's device)
                Reply(c, id, b);
                return;
            }
            switch (id)
            {
                case (int)DefaultMessageIDs.ID_USER_LOGIN_REQUEST: // global login: {userName char[64], device_id char[64], from_id u8, try_times i16}: the account of that
                {           // name and its characters (an account the seed lacks is kept from now on, with none)
                    string name = b.Length >= 64 ? Tools.ParseString(b, 0, 64).TrimEnd('\0') : "";
                    account = null;
                    foreach (JsonNode a in Seed("accounts")) if (string.Equals(S(a, "name"), name, StringComparison.OrdinalIgnoreCase)) account = a.AsObject();
                    if (account == null)
                    {
                        account = new JsonObject { ["name"] = name, ["session"] = Tools.ComputeMD5StringFromBytes(Encoding.UTF8.GetBytes(name)), ["characters"] = new JsonArray() };
                        Seed("accounts").Add(account);
                    }
                    var w = new W().I32(1).I16(b.Length >= 131 ? BitConverter.ToInt16(b, 129) : 0).I32(0).U8(b.Length > 128 ? b[128] : 0)
                        .Fixed(S(account, "name"), 64).Fixed(S(account, "session"), 32).I16(Characters(account).Count);
                    foreach (JsonNode ch in Characters(account)) w.I32(I(ch, "user_id")).Fixed(S(ch, "nick"), 20);
                    w.I32(1);
                    foreach (string r in new[] { "gateway", "game", "chat" })
                        w.LStr(S(seed["servers"][r], "host")).I16(I(seed["servers"][r], "port"));
                    Reply(c, (int)DefaultMessageIDs.ID_USER_LOGIN_RESPONE, w.Bytes());
                    sessionEnded = false;
                    return;
                }
                case (int)DefaultMessageIDs.ID_USER_GATEWAY_LOGIN_REQUEST: // gateway login {user_id i32, userName char[64], ...}: that character of the account; with an id it
                {           // doesn't hold, its first; with none, a new character (new_character; its invite code its id in hex, its
                            // share code SHR and its id), kept once it has a name
                    JsonObject ch = null;
                    foreach (JsonNode x in Characters(account)) if (I(x, "user_id") == I32(b, 0) || ch == null) ch = x.AsObject();
                    if (ch == null)
                    {
                        int uid = 0;
                        foreach (JsonNode a in Seed("accounts")) foreach (JsonNode x in Characters(a)) uid = Math.Max(uid, I(x, "user_id"));
                        foreach (JsonNode x in Seed("players")) uid = Math.Max(uid, I(x, "user_id"));
                        ch = KeepSoldierIds(seed["new_character"].DeepClone()).AsObject();
                        ch["user_id"] = uid + 1;
                        ch["invite_code"] = (uid + 1).ToString("X6");
                        ch["share_code"] = "SHR" + (uid + 1);
                    }
                    cur = ch;
                    Console.WriteLine(c.Role + ": character " + I(cur, "user_id") + " \"" + S(cur, "nick") + "\" of account " + S(account, "name"));
                    Reply(c, (int)DefaultMessageIDs.ID_USER_GATEWAY_LOGIN_RESPONE, GatewayLogin());
                    if (dropAfter > 0) DropLater(c);
                    return;
                }
                case (int)DefaultMessageIDs.ID_CS_RECONNECT_SOCKET_REQUEST: // reconnect after a drop {user_id, session}: refused (1) once the session has ended, else 0
                    Reply(c, (int)DefaultMessageIDs.ID_SC_RECONNECT_SOCKET_RESPONE, new W().U8(sessionEnded ? 1 : 0).Bytes());
                    return;
                case (int)DefaultMessageIDs.ID_USER_UNITYLOGIN: // login again (its body is RSA, not readable here): the character logged in last
                    Reply(c, (int)DefaultMessageIDs.ID_USER_GATEWAY_LOGIN_RESPONE, GatewayLogin());
                    return;
                case (int)DefaultMessageIDs.ID_CHAT_SERVER_LOGIN_REQUEST: // chat login {user_id}: accepted (0), then what was said before it: the seed's "chat" lines of its players,
                {           // each as a line said (30013)
                    Reply(c, (int)DefaultMessageIDs.ID_CHAT_SERVER_LOGIN_RESPONE, new W().I16(0).Bytes());
                    foreach (JsonNode l in Seed("chat"))
                    {
                        JsonNode p = Player(I(l, "user_id"));
                        Reply(c, (int)DefaultMessageIDs.ID_CS_CHAT_RESPONSE, new W().I32(I(l, "user_id")).Fixed(S(p, "nick"), 20).I32(I(p, "level")).I32(started - I(l, "age")).LStr(S(l, "text")).Bytes());
                    }
                    return;
                }
                case (int)DefaultMessageIDs.ID_GS_LOGIN_REQUEST: Reply(c, (int)DefaultMessageIDs.ID_GS_LOGIN_RESPONE, EliteWindows(new W().U8(0).I32(Now)).Bytes()); return;   // game server login: its time
                case (int)DefaultMessageIDs.ID_GS_MATCH_REQUEST: // PVP match {match_type}: accepted (1); nobody else searches here, so after the seed's "match_search"
                {           // seconds the search ends without a player (16005: 0), unless it is cancelled (16011) first
                    Reply(c, (int)DefaultMessageIDs.ID_GS_MATCH_RESPONE, EliteWindows(new W().U8(1)).Bytes());
                    int search = ++c.Search;
                    System.Threading.Tasks.Task.Delay(1000 * I(seed, "match_search")).ContinueWith(t =>
                    {
                        lock (state) if (c.Search == search) { c.Search++; Reply(c, (int)DefaultMessageIDs.ID_GS_MATCH_RESULT_NOTIFY, new W().U8(0).Bytes()); }
                    });
                    return;
                }
                case (int)DefaultMessageIDs.ID_GS_MATCH_CANCEL_REQUEST: c.Search++; return; // cancel the PVP search
                case (int)DefaultMessageIDs.ID_GS_PVP_PLAYER_LIST_REQUEST: // the players on the match wheel: the seed's "players" {user_id, level i16, nick char[20], head i16,
                {           // honor, vip i16}
                    var w = new W().I16(Seed("players").Count);
                    foreach (JsonNode p in Seed("players"))
                        w.I32(I(p, "user_id")).I16(I(p, "level")).Fixed(S(p, "nick"), 20).I16(I(p, "head_icon")).I32(I(p, "honor")).I16(I(p, "vip_level"));
                    Reply(c, (int)DefaultMessageIDs.ID_GS_PVP_PLAYER_LIST_RESPONE, w.Bytes());
                    return;
                }
                case (int)DefaultMessageIDs.ID_PVP_GAME_RESULT_COMMIT: // a PVP match's result {result i16, match_type i16, rank, spend_time} (a robot match's) or, to the game
                case (int)MessageID.CMSG_NOTIFY_PVP_GAME_END: // server, {result u8}: the match's end (16010) with the seed's "pvp_results" rewards of that result
                {           // (won 1, lost 0) added, the honor among them, and the character's row {id, exp, honor, result, stamina}
                    int result = b.Length >= 1 ? b[0] : 0, honor = 0, exp = 0;
                    JsonArray rewards = Row(Seed("pvp_results"), "result", result)?["rewards"] as JsonArray ?? new JsonArray();
                    foreach (JsonNode r in rewards)
                    {
                        if (I(r, "type") == (int)PRODUCT_TYPE.MONEY_PRESTIGE) honor += I(r, "count");
                        if (I(r, "type") == (int)PRODUCT_TYPE.MONEY_EXP) exp += I(r, "count");
                    }
                    var w = new W().U8(result).I16(1).I32(I(acc, "user_id")).I32(exp).I32(honor).U8(result).I16(I(acc, "strength"))
                        .I16((int)PRODUCT_TYPE.PRODUCT_NONE).I32(0).I32(0).I32(0).I32(0).I32(0);
                    Reply(c, (int)DefaultMessageIDs.ID_SC_GS_PVP_GAME_END_RESPONE, Rewards(w, rewards).Bytes());
                    return;
                }
                case (int)DefaultMessageIDs.ID_GS_USER_SENDSTATE: // a player's state in its room {state i16}: broadcast to the room, here the player alone (20012)
                    Reply(c, (int)DefaultMessageIDs.ID_GS_BROADCASTSTATE, new W().I32(I(acc, "user_id")).I16(b.Length >= 2 ? BitConverter.ToInt16(b, 0) : 0).Bytes());
                    return;
                case (int)DefaultMessageIDs.ID_PING_REQUEST: Reply(c, (int)DefaultMessageIDs.ID_PING_RESPONE, new W().I32(b.Length >= 4 ? BitConverter.ToInt32(b, 0) : Now).Bytes()); return;
                case (int)DefaultMessageIDs.ID_CS_GET_BATTLE_CONF_REQUEST: // battle configurations (squads)
                {
                    var w = new W().I16(A("battle_confs").Count);
                    foreach (JsonNode bc in A("battle_confs")) Conf(w, bc);
                    Reply(c, (int)DefaultMessageIDs.ID_SC_GET_BATTLE_CONF_RESPONE, w.I32(I(acc, "default_conf_id")).I32(I(acc, "offline_defense_id")).Bytes());
                    return;
                }
                case (int)DefaultMessageIDs.ID_SET_BATTLE_CONF_REQUEST: // set a battle configuration {conf 108 B, is_default u8, is_offline_defense u8}: kept and echoed
                {
                    if (b.Length < 110) break;
                    var bc = new JsonObject { ["conf_id"] = BitConverter.ToInt32(b, 0), ["name"] = Tools.ParseString(b, 4, 20) };
                    int at = 24;
                    foreach (var (key, n) in confParts)
                    {
                        var arr = new JsonArray();
                        for (int i = 0; i < n; i++, at += 4) arr.Add(BitConverter.ToInt32(b, at));
                        bc[key] = arr;
                    }
                    JsonArray confs = A("battle_confs");
                    for (int i = confs.Count - 1; i >= 0; i--) if (I(confs[i], "conf_id") == I(bc, "conf_id")) confs.RemoveAt(i);
                    confs.Add(bc);
                    if (b[108] != 0) acc["default_conf_id"] = I(bc, "conf_id");
                    if (b[109] != 0) acc["offline_defense_id"] = I(bc, "conf_id");
                    Reply(c, (int)DefaultMessageIDs.ID_SET_BATTLE_CONF_RESPONE, Conf(new W().U8(0).U8(b[108]).U8(b[109]), bc).Bytes());
                    return;
                }
                case (int)DefaultMessageIDs.ID_SOLDIER_LIST_REQUEST: // soldiers
                {
                    var w = new W().I16(A("soldiers").Count);
                    foreach (JsonNode s in A("soldiers"))
                        w.I32(I(s, "user_soldier_id")).I32(I(s, "soldier_id")).I16(I(s, "level")).I32(I(s, "skill1")).I32(I(s, "skill2"))
                         .I32(0).I32(0).I32(0).I32(0).I32(I(s, "exp")).U8(0).I32(I(s, "position")).U8(0)
                         .I32(Worn(I(s, "user_soldier_id"), "POS_WEAPON")).I32(Worn(I(s, "user_soldier_id"), "POS_ARMOR")).I32(Worn(I(s, "user_soldier_id"), "POS_ACCESSORIES"));
                    Reply(c, (int)DefaultMessageIDs.ID_SOLDIER_LIST_RESPONE, w.Bytes());
                    return;
                }
                case (int)DefaultMessageIDs.ID_DJ_GETUSERITEM_REQUEST: // user items
                {
                    var w = new W().I16(A("items").Count);
                    foreach (JsonNode s in A("items"))
                        w.I32(I(s, "pos")).I32(I(s, "item_id")).I32(I(s, "count")).I32(I(s, "type")).I32(0).I32(0);
                    Reply(c, (int)DefaultMessageIDs.ID_DJ_GETUSERITEM_RESPONE, w.Bytes());
                    return;
                }
                case (int)DefaultMessageIDs.ID_CS_USER_EQUIPMENTS_REQUEST: // equipment page {start i32, num i32}; fewer than num ends the paging
                {
                    var page = Page(A("equipment"), b);
                    var w = new W().I16(page.Count);
                    foreach (JsonNode s in page) w.I32(I(s, "pos")).I32(I(s, "equip_id")).I16(I(s, "level")).I32(I(s, "user_soldier_id"));
                    Reply(c, (int)DefaultMessageIDs.ID_SC_USER_EQUIPMENTS_RESPONE, w.Bytes());
                    return;
                }
                case (int)Dgn.pNetMessageID.msg_id_get_mail_request: // mail page {userid i32, startIdx i32, num i32}: the character's mails; a mail's "attach" is its attachment
                {           // text as the mail type writes it (a system gift, a battle log…); "age" dates it before the start
                    var page = Page(A("mails"), b.Length >= 12 ? b[4..] : b);
                    var w = new W().I16(page.Count);
                    foreach (JsonNode m in page)
                        w.Fixed(S(m, "hash"), 32).U8(I(m, "read")).Fixed(S(m, "from"), 32).I32(I(m, "from_id")).U8(I(m, "type"))
                         .LStr(S(m, "title")).LStr(S(m, "content")).I32(m["age"] != null ? started - I(m, "age") : I(m, "time"))
                         .U8(1).U8(m["attach"] != null ? 1 : 0).LStr(m["attach"] != null ? S(m, "attach") : "");
                    Reply(c, (int)DefaultMessageIDs.ID_SC_GETMAILLIST_RESPONSE, w.Bytes());
                    return;
                }
                case (int)MessageID.CMSG_RETRIEVE_QUEST: // quests
                {
                    var w = new W().I16(A("quests").Count);
                    foreach (JsonNode q in A("quests"))
                        w.I32(I(q, "id")).U8(I(q, "state")).LStr(S(q, "type")).LStr(S(q, "obj")).LStr(S(q, "value"));
                    Reply(c, (int)DefaultMessageIDs.ID_SC_QUEST_RETRIEVE_RESPONE, w.Bytes());
                    return;
                }
                case (int)MessageID.CMSG_ACCEPT_QUEST: // accept a quest {quest_id}: added as being done, its goals from the config bundle at 0
                case (int)MessageID.CMSG_UPDATE_QUEST: // update a quest {quest_id, type char[64], objID char[64], value char[64]}: kept
                case (int)MessageID.CMSG_COMPLETE_QUEST: // complete a quest {quest_id, ...}: finished, the config quest's m_listRewardComplete added; a quest not
                            // held or already finished answers 1
                {
                    int qid = b.Length >= 4 ? BitConverter.ToInt32(b, 0) : 0;
                    JsonNode q = null;
                    foreach (JsonNode x in A("quests")) if (I(x, "id") == qid) q = x;
                    if (id == (int)MessageID.CMSG_COMPLETE_QUEST && (q == null || I(q, "state") == 2))
                    {
                        Reply(c, (int)DefaultMessageIDs.ID_CS_QUEST_COMPLETE_RESPONE, Failed((int)DefaultMessageIDs.ID_CS_QUEST_COMPLETE_RESPONE, 1));
                        return;
                    }
                    if (q == null)
                    {
                        q = new JsonObject { ["id"] = qid, ["state"] = 0, ["type"] = "", ["obj"] = "", ["value"] = "" };
                        JsonNode conf = FindQuestConf(LoadConfig(), qid);
                        if (conf?["m_listCompleteQuest"] is JsonArray goals)
                        {
                            var parts = new List<string>[] { new List<string>(), new List<string>(), new List<string>() };
                            foreach (JsonNode g in goals) { parts[0].Add(S(g, "m_eCompleteType")); parts[1].Add(S(g, "m_iCompleteID")); parts[2].Add("0"); }
                            q["type"] = string.Join(",", parts[0]); q["obj"] = string.Join(",", parts[1]); q["value"] = string.Join(",", parts[2]);
                        }
                        A("quests").Add(q);
                    }
                    if (id == (int)MessageID.CMSG_UPDATE_QUEST && b.Length >= 196)
                    {
                        q["type"] = Tools.ParseString(b, 4, 64); q["obj"] = Tools.ParseString(b, 68, 64); q["value"] = Tools.ParseString(b, 132, 64);
                    }
                    if (id == (int)MessageID.CMSG_COMPLETE_QUEST)
                    {
                        q["state"] = 2;
                        JsonArray rewards = FindQuestConf(LoadConfig(), qid)?["m_listRewardComplete"] as JsonArray ?? new JsonArray();
                        var w = new W().U8(0).I32(qid).I16(rewards.Count);
                        foreach (JsonNode r in rewards) Reward(w, E(r, "m_eRewardType"), I(r, "m_iRewardID"), I(r, "m_iRewardValue"), RewardForm.ByteType);
                        Reply(c, (int)DefaultMessageIDs.ID_CS_QUEST_COMPLETE_RESPONE, w.I16(0).Bytes());
                        return;
                    }
                    Reply(c, id + 1, new W().U8(0).I32(qid).Fixed(S(q, "type"), 64).Fixed(S(q, "obj"), 64).Fixed(S(q, "value"), 64).U8(I(q, "state")).Bytes());
                    return;
                }
                case (int)DefaultMessageIDs.ID_CS_CHANGE_NICKNAME_REQUEST: // nickname {nick char[20]}: kept for the character (a new one now joins its account); a name another
                {           // character or player has answers 1 (taken)
                    string nick = Tools.ParseString(b, 0, Math.Min(20, b.Length)).TrimEnd('\0');
                    bool taken = false;
                    foreach (JsonNode a in Seed("accounts")) foreach (JsonNode x in Characters(a)) taken |= x != cur && S(x, "nick") == nick;
                    foreach (JsonNode x in Seed("players")) taken |= S(x, "nick") == nick;
                    if (!taken)
                    {
                        acc["nick"] = nick;
                        if (!Characters(account).Contains(cur)) Characters(account).Add(cur);
                    }
                    Reply(c, (int)DefaultMessageIDs.ID_SC_CHANGE_NICKNAME_RESPONE, new W().I16(taken ? 1 : 0).Fixed(nick, 20).Bytes());
                    return;
                }
                case (int)DefaultMessageIDs.ID_CS_SET_SHARE_CODE_REQUEST: // invite code at registration {shareCode char[12]}: another player's or character's share code answers
                {           // 0 (no reward here), any other 1
                    string code = Tools.ParseString(b, 0, Math.Min(12, b.Length)).TrimEnd('\0');
                    bool known = false;
                    foreach (JsonNode x in Seed("players")) known |= code.Length > 0 && S(x, "share_code") == code;
                    foreach (JsonNode a in Seed("accounts")) foreach (JsonNode x in Characters(a)) known |= code.Length > 0 && x != cur && S(x, "share_code") == code;
                    Reply(c, (int)DefaultMessageIDs.ID_SC_SET_SHARE_CODE_RESPONE, new W().U8(known ? 0 : 1).U8(0).I32(0).Bytes());
                    return;
                }
                case (int)DefaultMessageIDs.ID_CS_DEVICE_TOKEN_REQUEST: // the device's push token {len i16, token}: kept for the character, answered with the zero reply
                    acc["device_token"] = Encoding.UTF8.GetString(b, 2, Math.Max(0, Math.Min(b.Length >= 2 ? BitConverter.ToInt16(b, 0) : 0, b.Length - 2)));
                    Console.WriteLine(c.Role + ": device token \"" + S(acc, "device_token") + "\" kept");
                    break;
                case (int)DefaultMessageIDs.ID_CS_CHANGE_HEADPIC_REQUEST: // head picture {headPic_id i16}: kept, answered with the zero (success) reply
                    acc["head_icon"] = b.Length >= 2 ? BitConverter.ToInt16(b, 0) : 0;
                    break;
                case (int)DefaultMessageIDs.ID_CS_PROCESSMAIL_REQUEST: // process mail {userid i32, mailType u8, hash char[32], process u8}: read, or gone on the client's DELETE
                {
                    string hash = b.Length >= 37 ? Tools.ParseString(b, 5, 32) : "";
                    int process = b.Length >= 38 ? b[37] : 0;
                    Type op = Type.GetType("MailOperationType, Game");
                    bool delete = op != null && Enum.IsDefined(op, "DELETE") && Convert.ToInt32(Enum.Parse(op, "DELETE")) == process;
                    JsonNode mail = null;
                    foreach (JsonNode m in A("mails")) if (S(m, "hash") == hash) mail = m;
                    if (mail != null) { if (delete) A("mails").Remove(mail); else mail["read"] = 1; }
                    Reply(c, (int)DefaultMessageIDs.ID_SC_PROCESSMAIL_RESPONSE, new W().U8(0).U8(process).LStr(mail == null ? "" : S(mail, "content")).Bytes());
                    return;
                }
                case (int)DefaultMessageIDs.ID_SNIPE_START_GAME_REQUEST: // snipe/revenge start {playerId i32}: the server config's SNIPED_DIMOND_COST diamonds (too few: 1), with
                {           // the target's defence team (its "offline_targets" entry, else the player's own data; an unknown one: 2)
                            // and the diamonds kept
                    JsonNode t = Find("offline_targets", "user_id", I32(b, 0)) ?? Player(I32(b, 0));
                    int result = t == null ? 2 : !Pay((int)PRODUCT_TYPE.MONEY_DIAMOND, ServerConfig("SNIPED_DIMOND_COST")) ? 1 : 0;
                    Reply(c, (int)DefaultMessageIDs.ID_SNIPE_START_GAME_RESPONE, Target(new W().I32(result), t).I32(I(acc, "credits")).Bytes());
                    return;
                }
                case (int)DefaultMessageIDs.ID_SNIPE_GAME_RESULT_REQUEST: // snipe/revenge result {target_user_id, is_win u8 (0 won, 1 lost)}: a win adds the target's reward_honor (its
                {           // "offline_targets" entry) to the character's; the reply: 0, the honor the target loses (SNIPED_HONOR_REMOVE), the
                            // honor gained
                    JsonNode t = Find("offline_targets", "user_id", I32(b, 0));
                    bool won = b.Length >= 5 && b[4] == 0;
                    if (won) acc["prestige"] = I(acc, "prestige") + I(t, "reward_honor");
                    Reply(c, (int)DefaultMessageIDs.ID_SNIPE_GAME_RESULT_RESPONE, new W().U8(0).I32(won ? ServerConfig("SNIPED_HONOR_REMOVE") : 0).I32(won ? I(t, "reward_honor") : 0).Bytes());
                    return;
                }
                case (int)DefaultMessageIDs.ID_CS_WORLD_BOSS_START_BATTLE_REQUEST: // world boss battle {type u8, pos i32}: the world boss's attack_costs[type] star stones used from the bag
                {           // (the request's type and pos echoed); a boss without hit points: 2, too few star stones at pos: 4
                    JsonNode wb = seed["world_boss"], it = Find("items", "pos", I32(b, 1));
                    int type = b.Length >= 1 ? b[0] : 0, cost = wb?["attack_costs"] is JsonArray ac && type < ac.Count ? (int)ac[type] : 1;
                    bool stones = I(it, "item_id") == I(wb, "star_stone_id") && I(it, "count") >= cost;
                    int result = I(wb, "cur_hp") <= 0 ? 2 : !stones ? 4 : 0;
                    if (result == 0) it["count"] = I(it, "count") - cost;
                    Reply(c, (int)DefaultMessageIDs.ID_SC_WORLD_BOSS_START_BATTLE_RESPONE, new W().U8(result).U8(type).I32(I32(b, 1)).Bytes());
                    return;
                }
                case (int)DefaultMessageIDs.ID_WORLD_BOSS_RESULT_REQUEST: // world boss result {pos i32, damage i32, XORed with 140313 as GameController.GetHurt's encrypt path
                {           // gives it}: the damage kept (the character's today and best, the boss's hit points); flag 1 when none left
                    JsonNode wb = seed["world_boss"], d = acc["world_boss_damage"] as JsonObject ?? (JsonObject)(acc["world_boss_damage"] = new JsonObject());
                    int damage = Math.Max(0, I32(b, 4) ^ 140313);
                    d["today"] = I(d, "today") + damage;
                    d["max"] = Math.Max(I(d, "max"), damage);
                    wb["cur_hp"] = Math.Max(0, I(wb, "cur_hp") - damage);
                    Reply(c, (int)DefaultMessageIDs.ID_WORLD_BOSS_RESULT_RESPONE, new W().U8(0).I32(I(wb, "cur_hp") == 0 ? 1 : 0).Bytes());
                    return;
                }
                case (int)DefaultMessageIDs.ID_CS_GET_ORDERID_REQUEST: // real-money order id {shop_item_id i32, channel_id u8}: "serverId_n"; the payment is the billing SDK's
                    Reply(c, (int)DefaultMessageIDs.ID_SC_GET_ORDERID_RESPONE, new W().U8(0).LStr(S(Seed("server_list")[0], "server_id") + "_" + (++orderSeq)).Bytes());
                    return;
                case (int)DefaultMessageIDs.ID_CS_REFRESH_SOULSHOP_REQUEST: // soul shop refresh {position i32, flag u8, shop_type u8}: the character's "soul_shop" goods of every shop
                {           // (each names its own; the client shows those of the shop open); a forced refresh (flag 1) costs the server
                            // config's SOUL_REFRESH_COST diamonds (too few: 1) and offers that shop's goods anew (none sold out); the
                            // next refresh time is kept, the seed's soul_shop_refresh_every seconds on; the reply carries the player's
                            // credits, which the client takes
                    if (b.Length >= 5 && b[4] == 1 && !Pay((int)PRODUCT_TYPE.MONEY_DIAMOND, ServerConfig("SOUL_REFRESH_COST")))
                    {
                        Reply(c, (int)DefaultMessageIDs.ID_SC_REFRESH_SOULSHOP_RESPONE, Failed((int)DefaultMessageIDs.ID_SC_REFRESH_SOULSHOP_RESPONE, 1));
                        return;
                    }
                    if (b.Length >= 6 && b[4] == 1) foreach (JsonNode g in A("soul_shop")) if (I(g, "shop_type") == b[5]) g["is_purchase"] = 0;
                    if (I(acc, "soul_shop_refresh_time") <= Now) acc["soul_shop_refresh_time"] = Now + I(seed, "soul_shop_refresh_every");
                    var w = new W().U8(0).I32(I32(b, 0)).I32(I(acc, "credits")).I32(I(acc, "soul_shop_refresh_time")).I16(A("soul_shop").Count);
                    foreach (JsonNode g in A("soul_shop"))
                        w.U8(I(g, "shop_type")).I32(I(g, "index")).U8(I(g, "obj_type")).I32(I(g, "obj_id")).I32(I(g, "obj_value")).U8(I(g, "quality"))
                         .I32(I(g, "cost_item_id")).I32(I(g, "cost_item_value")).U8(I(g, "cost_type")).U8(I(g, "is_purchase"));
                    Reply(c, (int)DefaultMessageIDs.ID_SC_REFRESH_SOULSHOP_RESPONE, w.Bytes());
                    return;
                }
                case (int)DefaultMessageIDs.ID_CS_SOUL_RECRUIT_REQUEST: // soul shop exchange {obj_type u8, index i32, cost id i32, cost value i32}: the good at that index is bought:
                {           // its price (the seed good's, type 0 golds, 1 credits, 4 the cost item) paid, a soldier or item received
                    JsonNode g = Find("soul_shop", "index", I32(b, 1));
                    int ct = I(g, "cost_type"), price = I(g, "cost_item_value"), costPos = 0, left;
                    JsonNode costItem = ct == 4 ? Find("items", "item_id", I(g, "cost_item_id")) : null;
                    if (ct == 4) { left = I(costItem, "count") - price; costPos = I(costItem, "pos"); }
                    else left = I(acc, ct == 0 ? "golds" : "credits") - price;
                    if (g == null || I(g, "is_purchase") != 0 || left < 0 || (ct == 4 && costItem == null))
                    {
                        Reply(c, (int)DefaultMessageIDs.ID_SC_SOUL_RECRUIT_RESPONE, Failed((int)DefaultMessageIDs.ID_SC_SOUL_RECRUIT_RESPONE, 1));          // sold out, unknown or too dear: MESSAGE_WRONG
                        return;
                    }
                    if (ct == 4) costItem["count"] = left; else acc[ct == 0 ? "golds" : "credits"] = left;
                    if (ct == 1) acc["diamonds_spent"] = I(acc, "diamonds_spent") + price;
                    g["is_purchase"] = 1;
                    int value = I(g, "obj_value"), pos = 0, itemType = 0;
                    if (I(g, "obj_type") == 6)
                    {
                        A("soldiers").Add(new JsonObject { ["user_soldier_id"] = value = NewSoldierId(), ["soldier_id"] = I(g, "obj_id"), ["level"] = 1, ["skill1"] = 1, ["skill2"] = 1, ["exp"] = 0, ["position"] = 0 });
                        pos = 1; itemType = 1;   // the new soldier's skill levels (expire_time, item_type)
                    }
                    else if (I(g, "obj_type") == 4)
                    {
                        JsonNode got = Find("items", "item_id", I(g, "obj_id"));
                        if (got == null) { got = new JsonObject { ["pos"] = NextPos(), ["item_id"] = I(g, "obj_id"), ["count"] = 0, ["type"] = 4 }; A("items").Add(got); }
                        got["count"] = I(got, "count") + value;
                        value = I(got, "count"); pos = I(got, "pos"); itemType = I(got, "type");
                    }
                    var w = new W().U8(0).U8(I(g, "obj_type")).I32(I(g, "obj_id")).I32(value);
                    if (I(g, "obj_type") == 6) w.I32(0).I32(pos).I32(itemType); else w.I32(pos).I32(0).I32(itemType);
                    Reply(c, (int)DefaultMessageIDs.ID_SC_SOUL_RECRUIT_RESPONE, w.I16(1).U8(ct).I32(costPos).I32(left).Bytes());
                    return;
                }
                case (int)DefaultMessageIDs.ID_CS_SERVER_CONFIG_REQUEST: // server config: the seed's "server_config": values by GAME_CONFIG_ID name and the elite match's two
                {           // windows (as 16002 has them), the notice url, then its lists in pNetMsgServerConfigRespone's order
                    JsonNode conf = seed["server_config"];
                    JsonObject values = conf?["values"] as JsonObject ?? new JsonObject();
                    var w = new W().I16(values.Count + 4);
                    foreach (var kv in values) w.I16((short)Enum.Parse(typeof(GAME_CONFIG_ID), kv.Key)).I32((int)kv.Value);
                    w.I16((short)GAME_CONFIG_ID.ELITE_START_TIME).I32(EliteTime(0, false)).I16((short)GAME_CONFIG_ID.ELITE_END_TIME).I32(EliteTime(0, true))
                     .I16((short)GAME_CONFIG_ID.COMMON_START_TIME).I32(EliteTime(1, false)).I16((short)GAME_CONFIG_ID.COMMON_END_TIME).I32(EliteTime(1, true));
                    w.LStr(S(conf, "url"));
                    Func<string, JsonArray> list = k => conf?[k] as JsonArray ?? new JsonArray();
                    w.I16(list("cost_infos").Count);
                    foreach (JsonNode x in list("cost_infos")) w.I16(I(x, "times")).I32(I(x, "cost"));
                    w.I16(0);                                   // module states: none
                    w.I16(list("quality_skill_levels").Count);
                    foreach (JsonNode x in list("quality_skill_levels")) w.U8(I(x, "quality")).I32(I(x, "level"));
                    w.I16(list("summon_infos").Count);
                    foreach (JsonNode x in list("summon_infos")) w.U8(I(x, "type")).I32(I(x, "cost"));
                    w.I16(list("evolution_ten_card_cost_infos").Count);
                    foreach (JsonNode x in list("evolution_ten_card_cost_infos")) w.U8(I(x, "quality")).I32(I(x, "cost"));
                    w.I16(list("fast_buy_gold_cost_infos").Count);
                    foreach (JsonNode x in list("fast_buy_gold_cost_infos")) w.I16(I(x, "times")).I32(I(x, "cost")).I32(I(x, "gold"));
                    w.I16(list("shop_item_infos").Count);
                    foreach (JsonNode x in list("shop_item_infos")) w.I32(I(x, "shop_id")).I32(I(x, "price"));
                    Reply(c, (int)DefaultMessageIDs.ID_SC_SERVER_CONFIG_RESPONE, w.Bytes());
                    return;
                }
                // ---- roster and item actions: the request's fields as its ToBytes writes them; the reply in its class's order,
                // result 0 (success), the ids echoed; what changed is kept in the seed.
                case (int)DefaultMessageIDs.ID_SOLDIER_UPGRADE_REQUEST: // feed soldiers {target i32, n i16, ids i32[n]}: the target's exp up by the fed ones' recycle_exp
                            // (the config's row of their soldier and level), its level the config's row that exp reaches;
                            // the fed ones gone
                case (int)DefaultMessageIDs.ID_SOLDIER_EVOLUTION_REQUEST: // evolve {user_soldier_id i32, n i16, ids i32[n]}: a new soldier of the config's NextSoldierId
                {           // (a new user_soldier_id, the rest and its worn equipment kept) in place of the old one, the used ones gone
                    int target = I32(b, 0), n = b.Length >= 6 ? BitConverter.ToInt16(b, 4) : 0, gained = 0;
                    JsonNode s = Find("soldiers", "user_soldier_id", target);
                    if (s == null) break;
                    var eaten = new List<int>();
                    for (int i = 0; i < n; i++)
                    {
                        int e = I32(b, 6 + 4 * i);
                        JsonNode fed = Find("soldiers", "user_soldier_id", e);
                        eaten.Add(e);
                        gained += I(LevelRow(I(fed, "soldier_id"), I(fed, "level")), "recycle_exp");
                        A("soldiers").Remove(fed);
                    }
                    var w = new W().U8(0);
                    if (id == (int)DefaultMessageIDs.ID_SOLDIER_EVOLUTION_REQUEST)
                    {
                        int next = I(ConfFind("m_ConfSoldierTemplateClass", "m_SoldierBaseAttributes", "ID", I(s, "soldier_id")), "NextSoldierId"), uid = NewSoldierId();
                        if (next != 0) s["soldier_id"] = next;
                        s["user_soldier_id"] = uid;
                        w.I32(uid).I32(I(s, "soldier_id")).I32(I(s, "skill1")).I32(I(s, "skill2")).I32(Worn(target, "POS_WEAPON")).I32(Worn(target, "POS_ARMOR")).I32(Worn(target, "POS_ACCESSORIES")).I16(I(s, "level")).I32(I(s, "exp")).I32(target);
                        foreach (JsonNode e in A("equipment")) if (I(e, "user_soldier_id") == target) e["user_soldier_id"] = uid;   // the pieces it wore go with it
                    }
                    else
                    {
                        s["exp"] = I(s, "exp") + gained;
                        foreach (JsonNode r in ConfList("m_ConfSoldierTemplateClass", "m_SoldierLevelupAttributes"))
                            if (I(r, "ID") == I(s, "soldier_id") && I(r, "needed_exp") <= I(s, "exp") && I(r, "SoldierLevel") > I(s, "level")) s["level"] = I(r, "SoldierLevel");
                        w.I32(target).I16(I(s, "level")).I32(I(s, "exp"));
                    }
                    w.I16(eaten.Count);
                    foreach (int e in eaten) w.I32(e);
                    Reply(c, id + 1, w.Bytes());
                    return;
                }
                case (int)DefaultMessageIDs.ID_SOLDIER_SKILL_UPGRADE_REQUEST: // soldier skill {user_soldier_id, skill_id, trainerType, trainerID}: the skill (the soldier's
                {           // config skill_id_1 or _2) one level up for its level's money_levelup_needed, kept for the next
                            // soldier list (a level without a row priced by level 1's, as the client does); the ids echoed
                            // (too little money: result 1)
                    JsonNode s = Find("soldiers", "user_soldier_id", I32(b, 0));
                    JsonNode t = ConfFind("m_ConfSoldierTemplateClass", "m_SoldierBaseAttributes", "ID", I(s, "soldier_id"));
                    string k = t != null && I(t, "skill_id_1") == I32(b, 4) ? "skill1" : t != null && I(t, "skill_id_2") == I32(b, 4) ? "skill2" : null;
                    if (k == null) break;
                    JsonNode lv = null;
                    foreach (JsonNode r in ConfList("m_ConfSoldierSkillTemplate", "m_soldierSkillTemplates"))
                        if (I(r, "skill_id") == I32(b, 4) && (I(r, "skill_level") == I(s, k) || lv == null && I(r, "skill_level") == 1)) lv = r;
                    if (lv != null && !Pay(E(lv, "money_type_levelup_needed"), I(lv, "money_levelup_needed")))
                    {
                        Reply(c, (int)DefaultMessageIDs.ID_SOLDIER_SKILL_UPGRADE_RESPONE, new W().U8(1).I32(I32(b, 0)).I32(I32(b, 4)).Bytes());
                        return;
                    }
                    s[k] = I(s, k) + 1;
                    Reply(c, (int)DefaultMessageIDs.ID_SOLDIER_SKILL_UPGRADE_RESPONE, new W().U8(0).I32(I32(b, 0)).I32(I32(b, 4)).Bytes());
                    return;
                }
                case (int)DefaultMessageIDs.ID_CS_INSTALL_EQUIPMENTS_REQUEST: // install equipment {user_soldier_id, pos}: worn by the soldier, in place of the piece it wore in that
                case (int)DefaultMessageIDs.ID_CS_UNLOAD_EQUIPMENTS_REQUEST: // slot (the reply's old one); unload equipment {user_soldier_id, euId}: worn by nobody
                {
                    JsonNode e = Find("equipment", "pos", I32(b, 4));
                    int old = e != null && id == (int)DefaultMessageIDs.ID_CS_INSTALL_EQUIPMENTS_REQUEST ? Worn(I32(b, 0), Slot(e)) : 0;
                    if (old != 0) Find("equipment", "pos", old)["user_soldier_id"] = 0;
                    if (e != null) e["user_soldier_id"] = id == (int)DefaultMessageIDs.ID_CS_INSTALL_EQUIPMENTS_REQUEST ? I32(b, 0) : 0;
                    var w = new W().U8(e == null ? 1 : 0).I32(I32(b, 0)).I32(I32(b, 4));
                    Reply(c, id + 1, (id == (int)DefaultMessageIDs.ID_CS_INSTALL_EQUIPMENTS_REQUEST ? w.I32(old) : w).Bytes());
                    return;
                }
                case (int)DefaultMessageIDs.ID_CS_STRENGTHEN_EQUIPMENTS_REQUEST: // strengthen equipment {pos i32, cost_type i16, cost_pos i32}: the config's next enhance row (same
                {           // class, level + 1); golds down by its enhance_need_gold, the cost item by its enhanceGoodsCount
                    JsonNode e = Find("equipment", "pos", I32(b, 0)), item = Find("items", "pos", I32(b, 6));
                    JsonNode cur = ConfFind("m_confEquipTemplate", "m_equipEnhanceTemplates", "equipID", I(e, "equip_id")), next = null;
                    foreach (JsonNode t in ConfList("m_confEquipTemplate", "m_equipEnhanceTemplates"))
                        if (cur != null && I(t, "equipClassID") == I(cur, "equipClassID") && I(t, "equipLevel") == I(cur, "equipLevel") + 1) next = t;
                    if (e == null || next == null) break;
                    e["level"] = I(next, "equipLevel");
                    e["equip_id"] = I(next, "equipID");
                    acc["golds"] = I(acc, "golds") - I(cur, "enhance_need_gold");
                    if (item != null) item["count"] = Math.Max(0, I(item, "count") - I(cur, "enhanceGoodsCount"));
                    Reply(c, (int)DefaultMessageIDs.ID_SC_STRENGTHEN_EQUIPMENTS_RESPONE, new W().U8(0).I32(I(e, "pos")).I16(I(e, "level")).I32(I(e, "equip_id")).I32(I(acc, "golds")).I32(I(acc, "credits"))
                        .I32(I32(b, 6)).I32(I(item, "count")).Bytes());
                    return;
                }
                case (int)DefaultMessageIDs.ID_CS_SELL_EQUIPMENTS_REQUEST: // sell equipment {pos}: gone from the bag; golds up by the config's saleEquipGetGold, sent as the new total
                {
                    JsonNode e = Find("equipment", "pos", I32(b, 0));
                    if (e == null) break;
                    A("equipment").Remove(e);
                    acc["golds"] = I(acc, "golds") + I(ConfFind("m_confEquipTemplate", "m_equipEnhanceTemplates", "equipID", I(e, "equip_id")), "saleEquipGetGold");
                    // the wearer; an unworn piece names the first soldier, since the client looks the soldier up unguarded
                    int wearer = I(e, "user_soldier_id") != 0 ? I(e, "user_soldier_id") : A("soldiers").Count > 0 ? I(A("soldiers")[0], "user_soldier_id") : 0;
                    // the enhance stones its enhances took (the config's lower levels of its class), back as the stones' total
                    JsonNode cur = ConfFind("m_confEquipTemplate", "m_equipEnhanceTemplates", "equipID", I(e, "equip_id")), stone = Find("items", "item_id", 13000201);
                    int back = 0;
                    foreach (JsonNode t in ConfList("m_confEquipTemplate", "m_equipEnhanceTemplates"))
                        if (cur != null && I(t, "equipClassID") == I(cur, "equipClassID") && I(t, "equipLevel") < I(cur, "equipLevel")) back += I(t, "enhanceGoodsCount");
                    if (back == 0) stone = null;
                    if (stone != null) stone["count"] = I(stone, "count") + back;
                    var sold = new W().U8(0).I32(wearer).I32(I(e, "pos")).I16(stone != null ? 2 : 1).I16(0).I32(0).I32(I(acc, "golds")).I32(0).I32(0).I32(0);
                    Reply(c, (int)DefaultMessageIDs.ID_SC_SELL_EQUIPMENTS_RESPONE, (stone != null ? sold.I16(4).I32(13000201).I32(I(stone, "count")).I32(I(stone, "pos")).I32(0).I32(I(stone, "type")) : sold).Bytes());
                    return;
                }
                case (int)DefaultMessageIDs.ID_CS_SELL_ITEMS_REQUEST: // sell items {pos, num}: num fewer; golds up by the config's m_iItemCoinSell each
                {
                    JsonNode it = Find("items", "pos", I32(b, 0));
                    int num = Math.Min(I32(b, 4), I(it, "count"));
                    if (it == null || num <= 0) break;
                    it["count"] = I(it, "count") - num;
                    acc["golds"] = I(acc, "golds") + num * I(ConfFind("m_ConfItemInfoTemplate", "m_ItemInfoTemplates", "m_ID", I(it, "item_id")), "m_iItemCoinSell");
                    Reply(c, (int)DefaultMessageIDs.ID_SC_SELL_ITEMS_RESPONE, new W().U8(0).I32(I(it, "pos")).I32(I(it, "count")).I16(0).I32(I(acc, "golds")).Bytes());
                    return;
                }
                case (int)DefaultMessageIDs.ID_CS_OPEN_CHEST_REQUEST: // open chests {chest_pos, key_pos, num}: num chests and keys used; the chest's seed "reward" items added
                {
                    JsonNode chest = Find("items", "pos", I32(b, 0)), key = Find("items", "pos", I32(b, 4));
                    int num = I32(b, 8);
                    if (chest == null || num <= 0 || I(chest, "count") < num || (key != null && I(key, "count") < num)) break;
                    chest["count"] = I(chest, "count") - num;
                    if (key != null) key["count"] = I(key, "count") - num;
                    var rewards = new List<JsonNode>();
                    if (chest["reward"] is JsonArray ra)
                        foreach (JsonNode r in ra)
                        {
                            JsonNode got = Find("items", "item_id", I(r, "item_id"));
                            if (got == null) { got = new JsonObject { ["pos"] = NextPos(), ["item_id"] = I(r, "item_id"), ["count"] = 0, ["type"] = I(r, "type") }; A("items").Add(got); }
                            got["count"] = I(got, "count") + I(r, "count") * num;
                            rewards.Add(new JsonObject { ["item"] = got.DeepClone(), ["count"] = I(r, "count") * num });
                        }
                    var w = new W().U8(0).I32(I(chest, "pos")).I32(I(chest, "count")).I32(I32(b, 4)).I32(I(key, "count")).I16(rewards.Count);
                    foreach (JsonNode r in rewards)
                        w.I16(4).I32(I(r["item"], "item_id")).I32(I(r, "count")).I32(I(r["item"], "pos")).I32(0).I32(I(r["item"], "type"));
                    Reply(c, (int)DefaultMessageIDs.ID_SC_OPEN_CHEST_RESPONE, w.Bytes());
                    return;
                }
                case (int)DefaultMessageIDs.ID_CS_RECRUIT_REQUEST: // recruit {type u8, pos i32 (the ticket or coupon used, 0 for none)}: the seed's "recruit" soldier of
                {           // that type joins (a new user_soldier_id); one ticket used, or without one free when the type's free
                            // time (RecruitFree) has come, the next one its "free_every" seconds on, else the server config's summon
                            // cost of that type in diamonds (too few: 1)
                    int type = b.Length >= 1 ? b[0] : 0;
                    JsonNode r = Find("recruit", "type", type), ticket = Find("items", "pos", I32(b, 1));
                    int cost = I(Row(seed["server_config"]?["summon_infos"] as JsonArray, "type", type), "cost");
                    bool free = ticket == null && I(r, "free_every") > 0 && RecruitFree(type) <= Now;
                    if (r == null || (ticket == null ? !free && !Pay((int)PRODUCT_TYPE.MONEY_DIAMOND, cost) : I(ticket, "count") < 1))
                    {
                        Reply(c, (int)DefaultMessageIDs.ID_SC_RECRUIT_RESPONE, Failed((int)DefaultMessageIDs.ID_SC_RECRUIT_RESPONE, 1));
                        return;
                    }
                    if (free) ((JsonObject)acc["recruit_free"])[type.ToString()] = Now + I(r, "free_every");
                    int uid = NewSoldierId();
                    var s = new JsonObject { ["user_soldier_id"] = uid, ["soldier_id"] = I(r, "soldier_id"), ["level"] = 1, ["skill1"] = 1, ["skill2"] = 1, ["exp"] = 0, ["position"] = 0 };
                    A("soldiers").Add(s);
                    if (ticket != null) ticket["count"] = I(ticket, "count") - 1;
                    Reply(c, (int)DefaultMessageIDs.ID_SC_RECRUIT_RESPONE, new W().U8(0).U8(type).U8(0).I32(I(acc, "credits")).I32(RecruitFree(type)).U8(6).I32(I(s, "soldier_id")).I32(uid).I32(0)
                        .I32(I(s, "skill1")).I32(I(s, "skill2")).I32(I(s, "soldier_id")).I32(I(ticket, "count")).I32(ticket == null ? 0 : I(ticket, "pos")).Bytes());
                    return;
                }
                case (int)DefaultMessageIDs.ID_DJ_GETUSER_RECIPE_REQUEST: // the player's compound recipes: the seed's
                {
                    var w = new W().I16(A("recipes").Count);
                    foreach (JsonNode r in A("recipes")) w.I32(I(r, "recipe_id")).I32(I(r, "compound_times"));
                    Reply(c, (int)DefaultMessageIDs.ID_DJ_GETUSER_RECIPE_RESPONE, w.Bytes());
                    return;
                }
                case (int)DefaultMessageIDs.ID_DJ_SUBMIT_RECIPE_REQUEST: // submit recipes {n i16, item ids, n i16, recipe ids}: learned, echoed
                {
                    int n = b.Length >= 2 ? BitConverter.ToInt16(b, 0) : 0, at = 2 + 4 * n, m = b.Length >= at + 2 ? BitConverter.ToInt16(b, at) : 0;
                    var w = new W().I16(m);
                    for (int i = 0; i < m; i++)
                    {
                        int rid = I32(b, at + 2 + 4 * i);
                        if (Find("recipes", "recipe_id", rid) == null) A("recipes").Add(new JsonObject { ["recipe_id"] = rid, ["compound_times"] = 0 });
                        w.I32(rid);
                    }
                    Reply(c, (int)DefaultMessageIDs.ID_DJ_SUBMIT_RECIPE_RESPONE, w.Bytes());
                    return;
                }
                case (int)DefaultMessageIDs.ID_DJ_SATRT_MULTY_COMPOUND_REQUEST: // start count compounds {target item id, count, then 13059's lists}: as 13059, count times over (the
                            // materials named, the client's recipe times count); the reply lists each item made (count pieces of
                            // equipment; an item's stack count times, cooling as one compound of count)
                case (int)DefaultMessageIDs.ID_DJ_SATRT_COMPOUND_REQUEST: // start a compound {target item id, n i16 (pos, id, count) materials, two more such lists}: the config recipe
                {           // of that target; the materials named used (too few: 1, nothing used). Equipment is made at once: its
                            // level-1 enhance id joins the equipment list, sent as the reply's item (type 3, its equipment pos). Another
                            // item cools on its bag stack (count as it is) for the recipe's m_CompoundTime, kept as "compounding" (one at
                            // a time) until 13053 collects it. The item's expire field carries the outcome the client reads (1: made;
                            // the recipes' m_SuccessRate is 100)
                    JsonNode recipe = ConfFind("m_ConfRecipeInfoTemplate", "m_RecipeInfoTemplates", "m_targetItemID", I32(b, 0));
                    if (recipe == null || acc["compounding"] is JsonObject) break;
                    int count = id == (int)DefaultMessageIDs.ID_DJ_SATRT_MULTY_COMPOUND_REQUEST ? Math.Max(1, I32(b, 4)) : 1, at = id == (int)DefaultMessageIDs.ID_DJ_SATRT_MULTY_COMPOUND_REQUEST ? 8 : 4;
                    int n = b.Length >= at + 2 ? BitConverter.ToInt16(b, at) : 0;
                    var used = new List<JsonNode>();
                    for (int i = 0; i < n; i++)
                    {
                        JsonNode it = Find("items", "item_id", I32(b, at + 6 + 12 * i));
                        if (I(it, "count") < I32(b, at + 10 + 12 * i))
                        {
                            Reply(c, id + 1, Failed(id + 1, 1));
                            return;
                        }
                        used.Add(it);
                    }
                    for (int i = 0; i < n; i++) used[i]["count"] = I(used[i], "count") - I32(b, at + 10 + 12 * i);
                    bool equip = S(recipe, "m_TargetType") == "IIT_Equipment";
                    int target = I32(b, 0);
                    var made = new List<JsonNode>();
                    if (equip)
                    {
                        foreach (JsonNode t in ConfList("m_confEquipTemplate", "m_equipEnhanceTemplates")) if (I(t, "equipClassID") == target && I(t, "equipLevel") == 1) target = I(t, "equipID");
                        int pos = 0;
                        foreach (JsonNode e in A("equipment")) pos = Math.Max(pos, I(e, "pos"));
                        for (int i = 0; i < count; i++)
                        {
                            A("equipment").Add(new JsonObject { ["pos"] = ++pos, ["equip_id"] = target, ["level"] = 1, ["user_soldier_id"] = 0 });
                            made.Add(new JsonObject { ["pos"] = pos, ["item_id"] = target, ["count"] = 1, ["type"] = 3, ["cd_time"] = 0 });
                        }
                    }
                    else
                    {
                        JsonNode stack = Find("items", "item_id", target);
                        var item = new JsonObject { ["pos"] = stack != null ? I(stack, "pos") : NextPos(), ["item_id"] = target, ["count"] = I(stack, "count"), ["type"] = stack != null ? I(stack, "type")
                            : (int)Enum.Parse(typeof(ITEM_TYPE), S(ConfFind("m_ConfItemInfoTemplate", "m_ItemInfoTemplates", "m_ID", target), "m_ItemType")) };
                        item["cd_time"] = Now + I(recipe, "m_CompoundTime");
                        item["made"] = count;
                        acc["compounding"] = item;
                        for (int i = 0; i < count; i++) made.Add(item);
                    }
                    var w = new W().U8(0).I32(I(acc, "golds")).I32(I(acc, "credits")).I32(I(acc, "power")).I32(I(recipe, "m_ID")).I32(0);
                    if (id == (int)DefaultMessageIDs.ID_DJ_SATRT_MULTY_COMPOUND_REQUEST) w.I16(made.Count);
                    foreach (JsonNode m in id == (int)DefaultMessageIDs.ID_DJ_SATRT_MULTY_COMPOUND_REQUEST ? made : made.GetRange(0, 1))
                        w.I32(I(m, "pos")).I32(target).I32(I(m, "count")).I32(I(m, "type")).I32(I(m, "cd_time")).I32(1);
                    w.I16(used.Count);
                    foreach (JsonNode it in used) w.I32(I(it, "pos")).I32(I(it, "item_id")).I32(I(it, "count"));
                    Reply(c, id + 1, w.I16(0).Bytes());
                    return;
                }
                case (int)DefaultMessageIDs.ID_DJ_UPDATE_COMPOUND_CD_REQUEST: // collect the compound {item_id, item_pos}: the cooled items (its "made" count) join their bag stack (no
                {           // compound, or one still cooling: 1)
                    if (!(acc["compounding"] is JsonObject made) || Now < I(made, "cd_time"))
                    {
                        Reply(c, (int)DefaultMessageIDs.ID_DJ_UPDATE_COMPOUND_CD_RESPONE, Failed((int)DefaultMessageIDs.ID_DJ_UPDATE_COMPOUND_CD_RESPONE, 1));
                        return;
                    }
                    acc.Remove("compounding");
                    JsonNode it = Find("items", "item_id", I(made, "item_id"));
                    if (it == null) A("items").Add(it = new JsonObject { ["pos"] = I(made, "pos"), ["item_id"] = I(made, "item_id"), ["count"] = 0, ["type"] = I(made, "type") });
                    it["count"] = I(it, "count") + Math.Max(1, I(made, "made"));
                    Reply(c, (int)DefaultMessageIDs.ID_DJ_UPDATE_COMPOUND_CD_RESPONE, new W().U8(0).I32(I(it, "pos")).I32(I(it, "item_id")).I32(I(it, "count")).I32(I(it, "type")).I32(0).I32(0)
                        .I32(I(made, "item_id")).I32(I(made, "pos")).Bytes());
                    return;
                }
                case (int)DefaultMessageIDs.ID_CS_CHEST_RELATIONSHIP_REQUEST: // which key opens which chest: the seed's
                {
                    var w = new W().I16(Seed("chest_keys").Count);
                    foreach (JsonNode k in Seed("chest_keys")) w.I32(I(k, "chest_id")).I32(I(k, "key_id"));
                    Reply(c, (int)DefaultMessageIDs.ID_SC_CHEST_RELATIONSHIP_RESPONE, w.Bytes());
                    return;
                }
                case (int)DefaultMessageIDs.ID_MAGIC_LIST_REQUEST: // player magics (gifts): the seed's
                {
                    var w = new W().I16(A("gifts").Count);
                    foreach (JsonNode g in A("gifts")) w.I32(I(g, "id")).I32(I(g, "level")).U8(I(g, "is_learned"));
                    Reply(c, (int)DefaultMessageIDs.ID_MAGIC_LIST_RESPONE, w.Bytes());
                    return;
                }
                case (int)DefaultMessageIDs.ID_MAGIC_UPGRADE_REQUEST: // magic (gift) upgrade {magicID, a skill template ID}: the config's next template (same classID,
                {           // Level + 1) in its place, answered with its ID and level; the current template's money_levelup_needed
                            // paid in its money_type_levelup_needed (RESOURCE_TYPE, numbered as PRODUCT_TYPE; too little: 2), the
                            // reply naming that money and its kept total
                    JsonNode g = Find("gifts", "id", I32(b, 0)), cur = ConfFind("m_ConfPlayerSkillTemplate", "m_PlayerJinengTems", "ID", I32(b, 0)), next = null;
                    foreach (JsonNode t in ConfList("m_ConfPlayerSkillTemplate", "m_PlayerJinengTems"))
                        if (cur != null && I(t, "classID") == I(cur, "classID") && I(t, "Level") == I(cur, "Level") + 1) next = t;
                    if (g == null || next == null) break;
                    int type = (int)Enum.Parse(typeof(RESOURCE_TYPE), S(cur, "money_type_levelup_needed"));
                    if (!Pay(type, I(cur, "money_levelup_needed")))
                    {
                        Reply(c, (int)DefaultMessageIDs.ID_MAGIC_UPGRADE_RESPONE, Failed((int)DefaultMessageIDs.ID_MAGIC_UPGRADE_RESPONE, 2));
                        return;
                    }
                    g["id"] = I(next, "ID");
                    g["level"] = I(next, "Level");
                    Reply(c, (int)DefaultMessageIDs.ID_MAGIC_UPGRADE_RESPONE, new W().U8(0).I32(I(g, "id")).I32(I(g, "level")).U8(type).I32(Total(type)).Bytes());
                    return;
                }
                case (int)DefaultMessageIDs.ID_MAGIC_UNLOCK_REQUEST: // magic unlock {magicID}: learned, at its template's level
                {
                    int magic = I32(b, 0);
                    JsonNode g = Find("gifts", "id", magic);
                    if (g == null) A("gifts").Add(g = new JsonObject { ["id"] = magic, ["level"] = I(ConfFind("m_ConfPlayerSkillTemplate", "m_PlayerJinengTems", "ID", magic), "Level") });
                    g["is_learned"] = 1;
                    Reply(c, (int)DefaultMessageIDs.ID_MAGIC_UNLOCK_RESPONE, new W().U8(0).I32(magic).Bytes());
                    return;
                }
                case (int)DefaultMessageIDs.ID_CHAT_SEND_MSG_REQUEST: // chat {len i16, text}: the sender gets its send's result with the message (30004), every chat
                {           // connection the message with its sender (30013)
                    int n = b.Length >= 2 ? BitConverter.ToInt16(b, 0) : 0;
                    string text = Encoding.UTF8.GetString(b, 2, Math.Max(0, Math.Min(n, b.Length - 2)));
                    Reply(c, (int)DefaultMessageIDs.ID_CHAT_SEND_MSG_RESPONE, new W().U8(0).I32(Now).Fixed(S(acc, "nick"), 20).LStr(text).Bytes());
                    byte[] msg = new W().I32(I(acc, "user_id")).Fixed(S(acc, "nick"), 20).I32(I(acc, "hero_level")).I32(Now).LStr(text).Bytes();
                    lock (chatConns) foreach (Conn cc in chatConns) { try { cc.Send((int)DefaultMessageIDs.ID_CS_CHAT_RESPONSE, msg); } catch (Exception) { } }
                    Console.WriteLine("chat: " + text);
                    return;
                }
                case (int)DefaultMessageIDs.ID_CS_SUBMIT_EVENT_REQUEST: // a notice's event {type u8, relativeID, relativeValue}: taken (0), and every chat connection gets the
                {           // notice with its sender (30009), as a line said
                    Reply(c, (int)DefaultMessageIDs.ID_SC_SUBMIT_EVENT_RESPONE, new W().U8(0).Bytes());
                    byte[] msg = new W().I32(Now).Fixed(S(acc, "nick"), 20).U8(b[0]).I32(I32(b, 1)).I32(I32(b, 5)).Bytes();
                    lock (chatConns) foreach (Conn cc in chatConns) { try { cc.Send((int)DefaultMessageIDs.ID_SC_EVENT_NOTICE_RESPONE, msg); } catch (Exception) { } }
                    Console.WriteLine("chat: notice " + b[0] + " " + I32(b, 1) + " " + I32(b, 5));
                    return;
                }
            }
            int reply = ReplyId(id);
            if (reply != 0)
            {
                Console.WriteLine(c.Role + ": " + id + " has nothing to carry: the zero reply");
                Reply(c, reply, ZeroBody(reply));
            }
            else Console.WriteLine(c.Role + ": no reply for " + id);
        }

        // --drop-after: the session ends that many seconds from now (once): the connection closes.
        static void DropLater(Conn c)
        {
            int seconds = dropAfter;
            dropAfter = 0;
            new Thread(() =>
            {
                Thread.Sleep(seconds * 1000);
                lock (state) sessionEnded = true;
                Console.WriteLine(c.Role + ": the session ends (--drop-after " + seconds + "): connection closed");
                c.Tcp.Close();
            }) { IsBackground = true }.Start();
        }

        static int I32(byte[] b, int at) { return b.Length >= at + 4 ? BitConverter.ToInt32(b, at) : 0; }
        static JsonNode Find(string list, string key, int value) { foreach (JsonNode x in A(list)) if (I(x, key) == value) return x; return null; }
        static JsonArray ConfList(string group, string list) { return LoadConfig()?["assets"]?["gameconf"]?["fields"]?[group]?[list] as JsonArray ?? new JsonArray(); }
        // The config's level row of a soldier (m_SoldierLevelupAttributes: ID and SoldierLevel).
        static JsonNode LevelRow(int soldierId, int level)
        {
            foreach (JsonNode r in ConfList("m_ConfSoldierTemplateClass", "m_SoldierLevelupAttributes")) if (I(r, "ID") == soldierId && I(r, "SoldierLevel") == level) return r;
            return null;
        }
        static JsonNode ConfFind(string group, string list, string key, int value) { foreach (JsonNode x in ConfList(group, list)) if (I(x, key) == value) return x; return null; }
        // Notes a character's highest user_soldier_id, so that ids of soldiers gone are not given again.
        static JsonNode KeepSoldierIds(JsonNode ch)
        {
            int uid = 0;
            foreach (JsonNode x in ch["soldiers"] as JsonArray ?? new JsonArray()) uid = Math.Max(uid, I(x, "user_soldier_id"));
            ch["last_user_soldier_id"] = uid;
            return ch;
        }

        // A user_soldier_id never given before (ids of soldiers gone are not given again).
        static int NewSoldierId()
        {
            int uid = I(cur, "last_user_soldier_id");
            foreach (JsonNode x in A("soldiers")) uid = Math.Max(uid, I(x, "user_soldier_id"));
            cur["last_user_soldier_id"] = ++uid;
            return uid;
        }
        // The config's equipPosition of a piece's class (its equip_id / 100), and the pos of what a soldier wears there (0: none).
        static string Slot(JsonNode e) { return S(ConfFind("m_confEquipTemplate", "m_equipTemplates", "equipClassID", I(e, "equip_id") / 100), "equipPosition"); }
        static int Worn(int uid, string slot) { foreach (JsonNode e in A("equipment")) if (I(e, "user_soldier_id") == uid && Slot(e) == slot) return I(e, "pos"); return 0; }
        // When the character's next free summon of a recruit type comes (0: now), kept in "recruit_free" by type.
        static int RecruitFree(int type)
        {
            if (!(cur["recruit_free"] is JsonObject f)) cur["recruit_free"] = f = new JsonObject();
            return I(f, type.ToString());
        }
        static int NextPos() { int p = 0; foreach (JsonNode x in A("items")) p = Math.Max(p, I(x, "pos")); return p + 1; }

        // The config bundle in its data form (Assets/StreamingAssets), read for the goals of a newly accepted quest.
        static JsonNode config;
        static JsonNode LoadConfig()
        {
            string f = Path.Combine(assetsRoot, S(seed, "resource_dir"), "gameconfig.unity3d");
            try { return config = config ?? JsonNode.Parse(File.ReadAllText(f)); } catch (Exception) { return null; }
        }

        static JsonNode FindQuestConf(JsonNode n, int qid)
        {
            if (n is JsonObject o)
            {
                if (o["m_iQuestID"] != null && I(o, "m_iQuestID") == qid) return o;
                foreach (var kv in o) { JsonNode r = FindQuestConf(kv.Value, qid); if (r != null) return r; }
            }
            else if (n is JsonArray a)
                foreach (JsonNode x in a) { JsonNode r = FindQuestConf(x, qid); if (r != null) return r; }
            return null;
        }

        // An offline target (a defence team) as pNetMsgOfflineChallengeTargetRespone reads one entry.
        static W Target(W w, JsonNode t)
        {
            w.I32(I(t, "user_id")).Fixed(S(t, "nick"), 20).I16(I(t, "head_icon")).I16(I(t, "level")).I16(I(t, "vip_level"));
            for (int i = 0; i < 5; i++)
            {
                JsonNode s = t?["soldiers"] is JsonArray sa && i < sa.Count ? sa[i] : null;
                w.I32(I(s, "soldier_id")).I32(I(s, "level")).I32(0).I32(0).I32(0).I32(0).I32(0);
            }
            return w.I32(I(t, "reward_honor")).U8(I(t, "is_robot")).I32(I(t, "power_can_get")).I32(0).I32(0).I32(0).I32(I(t, "cost_money")).I32(0);
        }

        // The elite PVP match's two daily windows, start then end of each: the seed's "elite_match" (from start_age before
        // the stand-in's start, lasting "lasts").
        static W EliteWindows(W w)
        {
            for (int i = 0; i < 2; i++) w.I32(EliteTime(i, false)).I32(EliteTime(i, true));
            return w;
        }
        static int EliteTime(int i, bool end)
        {
            JsonArray e = seed["elite_match"] as JsonArray ?? new JsonArray();
            return i < e.Count ? started - I(e[i], "start_age") + (end ? I(e[i], "lasts") : 0) : 0;
        }

        // A BattleConf: id, name char[20], then the 21 ints of confParts.
        static W Conf(W w, JsonNode bc)
        {
            w.I32(I(bc, "conf_id")).Fixed(S(bc, "name"), 20);
            foreach (var (key, n) in confParts)
                for (int i = 0; i < n; i++) w.I32(bc[key] is JsonArray arr && i < arr.Count ? (int)arr[i] : 0);
            return w;
        }

        static List<JsonNode> Page(JsonArray all, byte[] b)
        {
            int start = b.Length >= 4 ? BitConverter.ToInt32(b, 0) : 0, num = b.Length >= 8 ? BitConverter.ToInt32(b, 4) : all.Count;
            var r = new List<JsonNode>();
            for (int i = Math.Max(0, start); i < all.Count && r.Count < num; i++) r.Add(all[i]);
            return r;
        }

        // 10002 in the order pNetMsgGateWayLoginRespone.FromBytes reads it.
        static byte[] GatewayLogin()
        {
            JsonObject a = Acc;
            var w = new W().I32(I(a, "user_id")).Fixed(S(a, "session"), 32).U8(0).I32(Now - 86400).I32(0).U8(I(a, "hero_type"))
                .Fixed(S(a, "nick"), 20).I16(I(a, "hero_level")).I32(I(a, "hero_exp")).I16(I(a, "vip_level")).U8(1)
                .I32(I(a, "fight_score")).I32(I(a, "golds")).I32(I(a, "credits")).I32(I(a, "prestige")).I16(I(a, "head_icon"))
                .I16(0).I32(0).I32(0).I32(0).I32(0).I32(0) // online_reward, rank clear/update, pvp win/lose/escape
                .I16(0).I16(0).I32(I(a, "pvp_normal_hasgot")).I32(I(a, "pvp_elite_hasgot")).I16(I(a, "pvp_normal_max_win")).I16(I(a, "pvp_elite_max_win")) // pvp win times, chests taken, max wins
                .I32(I(a, "power")).I32(Now).I16(I(a, "power_spring_level")).Fixed(S(a, "invite_code"), 12)
                .I32(I(a, "protect_time")).I32(0).I32(0).I32(Now).I16(I(a, "strength")).I32(StrengthTime()).I32(0).Fixed(S(a, "share_code"), 12);
            JsonNode g = seed["servers"]["game"], ch = seed["servers"]["chat"];
            w.I32(1).I16(I(g, "port")).I16(0).LStr(S(g, "host"));
            w.I32(1).I16(I(ch, "port")).I16(0).LStr(S(ch, "host"));
            JsonArray stories = a["story_bitmap"] as JsonArray ?? new JsonArray();
            w.I32(I(a, "sign_tag")).I32(I(a, "sign_day")).I16(stories.Count);
            foreach (JsonNode x in stories) w.I32((int)x);
            JsonArray guides = a["tutorial_bitmap"] as JsonArray ?? new JsonArray();
            w.I16(guides.Count);
            foreach (JsonNode x in guides) w.I32((int)x);
            return w.Bytes();
        }
    }
}
