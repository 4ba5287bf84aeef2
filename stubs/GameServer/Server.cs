// Stands in for the game's server and the sign-in provider's graph host: HTTP on 127.0.0.1 with real per-player state, answering what GameNetManger sends.
//
// Requests (GET query and POST form fields alike):
//   with api=...  the login server (GameNetManger._url_jalvabex), players keyed by _id:
//     login [_id]                              {"code":0,"data":{"_id","qd_award","isqd"}}  (new player when _id is absent or unknown)
//     savedata _id levelid levelinfos          {"code":0}  levelinfos: [{"level","score"}, ...]
//     updatelevel _id levelid level score      {"code":0}
//     qiandao _id                              {"code":0,"data":{"qd_award","isqd":1}}, or code 1 when already done today
//   else the last path segment, the social server (GameNetManger._url + NAME), accounts keyed by account id:
//     getinfors account                        data: [{"mailid","accountid","friendid","pf_name","type"}] the account's mail
//     sendinfor infors={"infors":[{"account","friend","platform","type"}]}
//                                              data: [mailid, ...]; code 1 when each was already sent today
//     resolveinfor infors=<json list of mail ids>  data: {"resolved"}
//     sendlife account friend                  data: {"mailid"} a type 1 mail (a life) to the friend; code 1 again the same day
//   and the sign-in provider's graph host (GetPlatformFriendlist's me/friends, the pictures), users being accounts that signed in:
//     signin id name                           {"access_token","id","name","picture":{"data":{"url"}}} a new token for that user
//                                              (what the native sign-in side hands to I2UToken and I2UUserInfo)
//     friends access_token                     {"data":[{"id","name","installed":true,"picture":{"data":{"url"}}}]} the other users;
//                                              HTTP 401 for an unknown token
//     picture id                               the user's picture: an SVG of the name's first letter
// Errors are code != 0 with "msg". A day is the server's local date.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace GameServer
{
    public class Player
    {
        public string id;
        public int qd_award;
        public string qd_date = "";
        public int levelid;
        public Dictionary<string, int> scores = new Dictionary<string, int>();
    }

    public class Account
    {
        public string id;
        // "type:friend id" -> the day this account last sent that mail
        public Dictionary<string, string> sent = new Dictionary<string, string>();
        // set by signin: the user's name and last access token
        public string name;
        public string token;
    }

    public class Mail
    {
        public int mailid;
        public string accountid;
        public string friendid;
        public string pf_name;
        public int type;
    }

    public class State
    {
        public int nextMail = 1;
        public Dictionary<string, Player> players = new Dictionary<string, Player>();
        public Dictionary<string, Account> accounts = new Dictionary<string, Account>();
        public List<Mail> mails = new List<Mail>();
    }

    public class Server
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };

        HttpListener listener;
        Thread thread;
        State state = new State();
        Action<string> log;

        public string Url { get; private set; }
        public string StatePath { get; private set; }

        // Port 0 takes a free one. With statePath, the state is read from that file and written back after each change.
        public static Server Start(int port, string statePath = null, Action<string> log = null)
        {
            if (port == 0)
            {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            Server s = new Server();
            s.log = log;
            s.StatePath = string.IsNullOrEmpty(statePath) ? null : statePath;
            if (s.StatePath != null && File.Exists(s.StatePath))
                s.state = JsonSerializer.Deserialize<State>(File.ReadAllText(s.StatePath), options);
            s.Url = "http://127.0.0.1:" + port + "/";
            s.listener = new HttpListener();
            s.listener.Prefixes.Add(s.Url);
            s.listener.Start();
            s.thread = new Thread(s.Loop) { IsBackground = true, Name = "GameServer" };
            s.thread.Start();
            return s;
        }

        public void Stop()
        {
            listener.Close();
            thread.Join();
        }

        void Loop()
        {
            while (true)
            {
                HttpListenerContext ctx;
                try
                {
                    ctx = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    Dictionary<string, string> args = Args(ctx.Request);
                    string name = ctx.Request.Url.AbsolutePath.TrimEnd('/');
                    name = name.Substring(name.LastIndexOf('/') + 1);
                    string reply;
                    lock (state)
                    {
                        reply = args.ContainsKey("api") ? Api(args["api"], args) : Social(name, args);
                        if (StatePath != null)
                            File.WriteAllText(StatePath, JsonSerializer.Serialize(state, options));
                    }
                    if (log != null)
                        log(ctx.Request.HttpMethod + " " + ctx.Request.Url.PathAndQuery + " " + string.Join("&", args.Select(a => a.Key + "=" + a.Value)) + " -> " + reply);
                    Answer(ctx, reply == null ? 404 : 200, reply ?? "no such path");
                }
                catch (Exception e)
                {
                    if (log != null)
                        log("error: " + e.Message);
                    Answer(ctx, e is UnauthorizedAccessException ? 401 : 500, e.Message);
                }
            }
        }

        static void Answer(HttpListenerContext ctx, int status, string text)
        {
            byte[] b = Encoding.UTF8.GetBytes(text);
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = status != 200 ? "text/plain; charset=utf-8" : text.StartsWith("<svg") ? "image/svg+xml" : "application/json; charset=utf-8";
            ctx.Response.ContentLength64 = b.Length;
            ctx.Response.OutputStream.Write(b, 0, b.Length);
            ctx.Response.Close();
        }

        // The query's parameters and, for a form POST, the form's fields.
        static Dictionary<string, string> Args(HttpListenerRequest r)
        {
            Dictionary<string, string> args = new Dictionary<string, string>();
            Parse(r.Url.Query.TrimStart('?'), args);
            if (r.HasEntityBody)
            {
                using (StreamReader sr = new StreamReader(r.InputStream, Encoding.UTF8))
                    Parse(sr.ReadToEnd(), args);
            }
            return args;
        }

        static void Parse(string text, Dictionary<string, string> args)
        {
            foreach (string pair in text.Split('&'))
            {
                if (pair.Length == 0)
                    continue;
                int eq = pair.IndexOf('=');
                string k = eq < 0 ? pair : pair.Substring(0, eq);
                string v = eq < 0 ? "" : pair.Substring(eq + 1);
                args[WebUtility.UrlDecode(k)] = WebUtility.UrlDecode(v);
            }
        }

        static string Today()
        {
            return DateTime.Now.ToString("yyyy-MM-dd");
        }

        static string Ok(object data = null)
        {
            Dictionary<string, object> d = new Dictionary<string, object> { { "code", 0 } };
            if (data != null)
                d.Add("data", data);
            return JsonSerializer.Serialize(d);
        }

        static string Fail(int code, string msg)
        {
            return JsonSerializer.Serialize(new Dictionary<string, object> { { "code", code }, { "msg", msg } });
        }

        static string Get(Dictionary<string, string> args, string key)
        {
            string v;
            return args.TryGetValue(key, out v) ? v : "";
        }

        static int Int(string s)
        {
            int n;
            return int.TryParse(s, out n) ? n : 0;
        }

        // Ids from a JSON object (its keys) or array (its items).
        static List<string> Ids(string json)
        {
            List<string> ids = new List<string>();
            if (string.IsNullOrEmpty(json))
                return ids;
            using (JsonDocument doc = JsonDocument.Parse(json))
            {
                if (doc.RootElement.ValueKind == JsonValueKind.Object)
                    foreach (JsonProperty p in doc.RootElement.EnumerateObject())
                        ids.Add(p.Name);
                else if (doc.RootElement.ValueKind == JsonValueKind.Array)
                    foreach (JsonElement e in doc.RootElement.EnumerateArray())
                        ids.Add(e.ValueKind == JsonValueKind.String ? e.GetString() : e.ToString());
            }
            return ids;
        }

        string Api(string api, Dictionary<string, string> args)
        {
            Player p;
            state.players.TryGetValue(Get(args, "_id"), out p);
            switch (api)
            {
                case "login":
                    if (p == null)
                    {
                        p = new Player { id = Guid.NewGuid().ToString("N") };
                        state.players.Add(p.id, p);
                    }
                    return Ok(new Dictionary<string, object> { { "_id", p.id }, { "qd_award", p.qd_award }, { "isqd", p.qd_date == Today() ? 1 : 0 } });
                case "savedata":
                    if (p == null)
                        return Fail(2, "unknown _id");
                    p.levelid = Int(Get(args, "levelid"));
                    using (JsonDocument doc = JsonDocument.Parse(Get(args, "levelinfos") == "" ? "[]" : Get(args, "levelinfos")))
                        foreach (JsonElement e in doc.RootElement.EnumerateArray())
                            p.scores[e.GetProperty("level").ToString()] = Int(e.GetProperty("score").ToString());
                    return Ok();
                case "updatelevel":
                    if (p == null)
                        return Fail(2, "unknown _id");
                    p.levelid = Math.Max(p.levelid, Int(Get(args, "levelid")));
                    int old;
                    p.scores.TryGetValue(Get(args, "level"), out old);
                    p.scores[Get(args, "level")] = Math.Max(old, Int(Get(args, "score")));
                    return Ok();
                case "qiandao":
                    if (p == null)
                        return Fail(2, "unknown _id");
                    return CheckIn(ref p.qd_award, ref p.qd_date);
            }
            return Fail(9, "unknown api " + api);
        }

        // Once a day; the award counts the days taken in the week, 1..7, a new week after the seventh.
        static string CheckIn(ref int award, ref string date)
        {
            if (date == Today())
                return Fail(1, "already checked in today");
            award = award >= 7 ? 1 : award + 1;
            date = Today();
            return Ok(new Dictionary<string, object> { { "qd_award", award }, { "isqd", 1 } });
        }

        Account Acc(string id)
        {
            Account a;
            if (!state.accounts.TryGetValue(id, out a))
            {
                a = new Account { id = id };
                state.accounts.Add(id, a);
            }
            return a;
        }

        // A mail from one account to another, once a day for each kind and friend; null when already sent.
        Mail Send(string from, string to, int type)
        {
            Account a = Acc(from);
            string key = type + ":" + to;
            string day;
            if (a.sent.TryGetValue(key, out day) && day == Today())
                return null;
            a.sent[key] = Today();
            Acc(to);
            Mail m = new Mail { mailid = state.nextMail++, accountid = to, friendid = from, pf_name = "facebook", type = type };
            state.mails.Add(m);
            return m;
        }

        // A signed-in user as the graph host describes one.
        Dictionary<string, object> User(Account a)
        {
            Dictionary<string, object> url = new Dictionary<string, object> { { "url", Url + "picture?id=" + Uri.EscapeDataString(a.id) } };
            return new Dictionary<string, object> { { "id", a.id }, { "name", a.name }, { "picture", new Dictionary<string, object> { { "data", url } } } };
        }

        string Social(string name, Dictionary<string, string> args)
        {
            string account = Get(args, "account");
            switch (name)
            {
                case "getinfors":
                    Acc(account);
                    return Ok(state.mails.Where(m => m.accountid == account).Select(m => new Dictionary<string, object> {
                        { "mailid", m.mailid }, { "accountid", m.accountid }, { "friendid", m.friendid }, { "pf_name", m.pf_name }, { "type", m.type } }).ToList());
                case "sendinfor":
                {
                    List<int> ids = new List<int>();
                    using (JsonDocument doc = JsonDocument.Parse(Get(args, "infors")))
                        foreach (JsonElement e in doc.RootElement.GetProperty("infors").EnumerateArray())
                        {
                            Mail m = Send(e.GetProperty("friend").ToString(), e.GetProperty("account").ToString(), Int(e.GetProperty("type").ToString()));
                            if (m != null)
                                ids.Add(m.mailid);
                        }
                    return ids.Count > 0 ? Ok(ids) : Fail(1, "already sent today");
                }
                case "resolveinfor":
                {
                    List<string> ids = Ids(Get(args, "infors"));
                    int n = state.mails.RemoveAll(m => ids.Contains(m.mailid.ToString()));
                    return Ok(new Dictionary<string, object> { { "resolved", n } });
                }
                case "sendlife":
                {
                    Mail m = Send(account, Get(args, "friend"), 1);
                    return m != null ? Ok(new Dictionary<string, object> { { "mailid", m.mailid } }) : Fail(1, "already sent today");
                }
                case "signin":
                {
                    if (Get(args, "id") == "")
                        return Fail(2, "id needed");
                    Account a = Acc(Get(args, "id"));
                    a.name = Get(args, "name") != "" ? Get(args, "name") : a.name ?? a.id;
                    a.token = Guid.NewGuid().ToString("N");
                    Dictionary<string, object> user = User(a);
                    user.Add("access_token", a.token);
                    return JsonSerializer.Serialize(user);
                }
                case "friends":
                {
                    string token = Get(args, "access_token");
                    if (token == "" || !state.accounts.Values.Any(a => a.token == token))
                        throw new UnauthorizedAccessException("invalid access token");
                    int limit = Get(args, "limit") == "" ? 5000 : Int(Get(args, "limit"));
                    List<Dictionary<string, object>> list = state.accounts.Values.Where(a => a.token != null && a.token != token)
                        .Skip(Int(Get(args, "offset"))).Take(limit).Select(User).ToList();
                    list.ForEach(f => f.Add("installed", true));
                    return JsonSerializer.Serialize(new Dictionary<string, object> { { "data", list } });
                }
                case "picture":
                {
                    Account a;
                    if (!state.accounts.TryGetValue(Get(args, "id"), out a) || a.name == null)
                        return null;
                    return "<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"50\" height=\"50\"><rect width=\"50\" height=\"50\" fill=\"#888\"/>"
                        + "<text x=\"25\" y=\"33\" font-size=\"24\" text-anchor=\"middle\">" + WebUtility.HtmlEncode(a.name.Substring(0, Math.Min(1, a.name.Length))) + "</text></svg>";
                }
            }
            return null;
        }
    }
}
