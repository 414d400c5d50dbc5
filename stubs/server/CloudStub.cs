// Stand-in for the cloud sync service the client talks to: sign-in, user space, company ids and
// profiles, mobile entries to import into Tally (vouchers, ledgers, and alterations of vouchers and
// ledgers through api/import/modify_object) and their import status, the upload pairs
// (v1/last_insert/* and v1/upload/*) and the update files. Its api/v1/user_valid_period stands in
// for a licence server that always refuses (the seeded validity period has ended).
// JSON over HTTP on 127.0.0.1. State: <data>/state.json, <data>/uploads/<company_id>/<kind>.json
// and log.json, <data>/files/ (served under /files/). A data folder without state.json gets a copy
// of the seed folder (stubs/server/seed).
// Usage: mono CloudStub.exe [port=8090] [datadir=<exe folder>/data]
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CloudStub
{
    static class Program
    {
        // Kinds with a last_insert partner: records replace stored ones by master_id (sno for delete).
        static readonly string[] KeyedKinds = { "ledger", "ledger_group", "voucher_type", "stock_category", "item_group", "stock_item", "voucher", "delete", "godown" };
        // Kinds without a partner: each upload replaces what is stored.
        static readonly string[] WholeKinds = { "godown_stocks", "reports", "voucher_number" };
        static readonly JsonSerializerSettings Plain = new JsonSerializerSettings { DateParseHandling = DateParseHandling.None };
        static readonly UTF8Encoding Utf8 = new UTF8Encoding(false);
        static string dataDir, baseUrl;
        static JObject state;

        static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8090;
            dataDir = Path.GetFullPath(args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data"));
            baseUrl = "http://127.0.0.1:" + port + "/";
            if (!File.Exists(Path.Combine(dataDir, "state.json")))
                CopyDir(FindSeed(), dataDir);
            state = (JObject)Load(Path.Combine(dataDir, "state.json"));
            BuildTcpZip();
            var listener = new HttpListener();
            listener.Prefixes.Add(baseUrl);
            listener.Start();
            Console.WriteLine("cloud stand-in on " + baseUrl + " data " + dataDir);
            while (true)
            {
                var ctx = listener.GetContext();
                try { Handle(ctx); }
                catch (Exception e)
                {
                    Console.WriteLine(e);
                    try { Send(ctx, 500, Fail("server error")); } catch (Exception) { }
                }
            }
        }

        static void Handle(HttpListenerContext ctx)
        {
            string path = ctx.Request.Url.AbsolutePath.TrimStart('/');
            if (path.StartsWith("files/"))
            {
                ServeFile(ctx, path.Substring("files/".Length));
                return;
            }
            if (ctx.Request.HttpMethod != "POST")
            {
                Send(ctx, 405, Fail("POST only"));
                return;
            }
            string text;
            using (var reader = new StreamReader(ctx.Request.InputStream, Utf8))
                text = reader.ReadToEnd();
            JObject body = null;
            try { body = JsonConvert.DeserializeObject<JToken>(text, Plain) as JObject; } catch (JsonException) { }
            if (body == null)
            {
                Send(ctx, 400, Fail("the body must be a JSON object"));
                return;
            }
            JObject reply = Route(path, body);
            if (reply == null)
                Send(ctx, 404, Fail("unknown address /" + path));
            else
                Send(ctx, 200, reply);
        }

        static JObject Route(string path, JObject b)
        {
            switch (path)
            {
                case "v1/auth/login": return Login(b);
                case "v1/upload/put_admin_company": return PutAdminCompany(b);
                case "api/v1/user_valid_period": return ValidPeriod(b);
                case "v1/update/download": return UpdateDownload(b);
                case "v1/company/check": return CompanyCheck(b);
                case "v1/company/update": return CompanyUpdate(b);
                case "v1/company/delete": return CompanyDelete(b);
                case "v1/import_entries/vouchers": return Vouchers(b);
                case "api/import/modify_object": return Vouchers(b);
                case "v1/import_entries/status": return ImportStatus(b);
            }
            if (path.StartsWith("v1/last_insert/"))
                return LastInsert(path.Substring("v1/last_insert/".Length), b);
            if (path.StartsWith("v1/upload/"))
                return Upload(path.Substring("v1/upload/".Length), b);
            return null;
        }

        // ---- sign-in and user space ----

        static JObject Login(JObject b)
        {
            string name = S(b, "username"), password = S(b, "password");
            if (name == "" || password == "")
                return Fail("username and password are required");
            var u = Users().FirstOrDefault(x => string.Equals(S(x, "email"), name, StringComparison.OrdinalIgnoreCase));
            string logStatus = u == null || S(u, "password") != password ? "wrong" : S(u, "log_status");
            if (logStatus != "ok")
                return new JObject { ["status"] = 1, ["msg"] = "Login refused", ["data"] = new JArray(new JObject {
                    ["company"] = "0", ["user_details"] = new JArray(new JObject { ["login_id"] = "0", ["log_status"] = logStatus }) }) };
            return new JObject { ["status"] = 1, ["msg"] = "Login success", ["data"] = new JArray(new JObject {
                ["user_name"] = u["user_name"], ["email"] = u["email"], ["company"] = S(u, "company") == "" ? "0" : S(u, "company"),
                ["user_details"] = new JArray(new JObject {
                    ["login_id"] = u["login_id"], ["log_status"] = "ok", ["access_token"] = u["access_token"], ["def_cnt"] = u["def_cnt"] }) }) };
        }

        static JObject PutAdminCompany(JObject b)
        {
            var u = UserByToken(S(b, "key"));
            if (u == null || !string.Equals(S(u, "email"), S(b, "user"), StringComparison.OrdinalIgnoreCase))
                return Fail("unknown user");
            if (S(u, "space_id") == "")
            {
                u["space_id"] = (Users().Select(x => Num(S(x, "space_id"))).Max() + 1).ToString();
                Save();
            }
            return new JObject { ["status"] = 1, ["data"] = new JArray(new JObject { ["status"] = "inserted", ["c_id"] = u["space_id"] }) };
        }

        // Licence server stand-in: answers with the stored end of the user's validity period, which
        // in the seed has passed, so the client keeps the period expired. Expiry sends atok = login_id.
        static JObject ValidPeriod(JObject b)
        {
            var u = UserByToken(S(b, "atok"));
            if (u == null)
                return Fail("unknown user");
            return new JObject { ["status"] = 1, ["date"] = S(u, "valid_until") };
        }

        static JObject UpdateDownload(JObject b)
        {
            string token = S(b, "Token");
            if (token == "")
                return Fail("Token is required");
            var release = (JObject)state["release"];
            string files = Path.Combine(dataDir, "files");
            if (!File.Exists(Path.Combine(files, S(release, "exe"))) || !File.Exists(Path.Combine(files, "TCP.zip")))
                return Fail("no update available");
            return new JObject { ["status"] = 1, ["token"] = token, ["version"] = release["version"],
                ["exe"] = baseUrl + "files/" + S(release, "exe"), ["tcp"] = baseUrl + "files/TCP.zip" };
        }

        // ---- companies ----

        static JObject CompanyCheck(JObject b)
        {
            var u = UserByToken(S(b, "access_token"));
            if (u == null)
                return Fail("invalid access token");
            string guid = S(b, "guid");
            if (guid == "")
                return Fail("Company not found");
            var c = Companies().FirstOrDefault(x => S(x, "guid") == guid);
            if (c == null)
            {
                c = new JObject { ["id"] = S(state, "next_company_id"), ["guid"] = guid, ["name"] = S(b, "name"),
                    ["master_id"] = S(b, "master_id"), ["owner"] = u["login_id"], ["profile"] = null };
                ((JArray)state["companies"]).Add(c);
                state["next_company_id"] = (Num(S(state, "next_company_id")) + 1).ToString();
                Save();
            }
            else if (S(c, "owner") != S(u, "login_id"))
                return Fail("Company belongs to another user");
            return new JObject { ["status"] = 1, ["data"] = new JObject { ["id"] = c["id"] } };
        }

        static JObject CompanyUpdate(JObject b)
        {
            var c = OwnedCompany(S(b, "access_token"), S(b, "company_id"), null);
            var records = b["params"] as JArray;
            if (c == null)
                return Fail("Company not found");
            if (records == null || records.Count == 0)
                return Fail("params must hold the company profile");
            c["profile"] = records[0].DeepClone();
            Save();
            return new JObject { ["status"] = 1, ["msg"] = "updated" };
        }

        static JObject CompanyDelete(JObject b)
        {
            var c = OwnedCompany(S(b, "access_token"), S(b, "company_id"), null);
            if (c == null)
                return Fail("Company not found");
            c.Remove();
            string dir = Path.Combine(dataDir, "uploads", S(c, "id"));
            if (Directory.Exists(dir))
                Directory.Delete(dir, true);
            Save();
            return new JObject { ["status"] = 1, ["msg"] = "deleted" };
        }

        // ---- mobile entries ----

        static JObject Vouchers(JObject b)
        {
            if (OwnedCompany(S(b, "atok"), S(b, "pid"), S(b, "guid")) == null)
                return Fail("Company not found");
            var data = Entries(S(b, "guid")).Where(e => S(e, "type") == S(b, "type") && !(bool)e["imported"]).Select(e => e["entry"].DeepClone());
            return new JObject { ["status"] = 1, ["msg"] = "ok", ["data"] = new JArray(data) };
        }

        static JObject ImportStatus(JObject b)
        {
            if (OwnedCompany(S(b, "atok"), S(b, "pid"), S(b, "guid")) == null)
                return Fail("Company not found");
            var ids = b["ids"] as JArray;
            if (ids == null)
                return Fail("ids must be an array");
            int updated = 0;
            foreach (var r in ids.OfType<JObject>())
            {
                var e = Entries(S(b, "guid")).FirstOrDefault(x => S(x, "type") == S(b, "type") && S(x["entry"], "id") == S(r, "id"));
                if (e == null)
                    continue;
                e["imported"] = true;
                e["import_status"] = S(r, "status");
                e["tid"] = S(r, "tid");
                e["imported_at"] = Now();
                updated++;
            }
            Save();
            return new JObject { ["status"] = 1, ["msg"] = "ok", ["data"] = new JObject { ["updated"] = updated } };
        }

        // ---- upload pairs ----

        static JObject LastInsert(string kind, JObject b)
        {
            if (!KeyedKinds.Contains(kind))
                return null;
            var c = OwnedCompany(S(b, "access_token"), S(b, "company_id"), null);
            if (c == null)
                return Fail("Company not found");
            string field = kind == "delete" ? "sno" : "alter_id";
            long last = 0, n;
            foreach (var r in StoredUploads(c, kind))
                if (long.TryParse(S(r, field), out n) && n > last)
                    last = n;
            return new JObject { ["status"] = 1, ["data"] = new JObject { ["last_id"] = last.ToString() } };
        }

        static JObject Upload(string kind, JObject b)
        {
            bool keyed = KeyedKinds.Contains(kind);
            if (!keyed && !WholeKinds.Contains(kind))
                return null;
            var c = OwnedCompany(S(b, "access_token"), S(b, "company_id"), null);
            var records = b["params"] as JArray;
            if (c == null)
                return Fail("Company not found");
            if (records == null)
                return Fail("params must be an array");
            JArray stored = keyed ? StoredUploads(c, kind) : new JArray();
            string key = kind == "delete" ? "sno" : "master_id";
            foreach (var r in records)
            {
                string k = S(r, key);
                var old = k == "" ? null : stored.FirstOrDefault(x => S(x, key) == k);
                if (keyed && old != null)
                    old.Replace(r.DeepClone());
                else
                    stored.Add(r.DeepClone());
            }
            string dir = Path.Combine(dataDir, "uploads", S(c, "id"));
            Directory.CreateDirectory(dir);
            Write(Path.Combine(dir, kind + ".json"), stored);
            string logFile = Path.Combine(dir, "log.json");
            var log = File.Exists(logFile) ? (JArray)Load(logFile) : new JArray();
            log.Add(new JObject { ["kind"] = kind, ["count"] = records.Count, ["time"] = Now() });
            Write(logFile, log);
            return new JObject { ["status"] = 1, ["data"] = new JObject { ["count"] = records.Count } };
        }

        static JArray StoredUploads(JObject company, string kind)
        {
            string file = Path.Combine(dataDir, "uploads", S(company, "id"), kind + ".json");
            return File.Exists(file) ? (JArray)Load(file) : new JArray();
        }

        // ---- files (update exe and TCP.zip) ----

        static void ServeFile(HttpListenerContext ctx, string name)
        {
            string file = Path.Combine(dataDir, "files", name);
            if (name == "" || name.Contains("/") || name.Contains("\\") || name.StartsWith(".") || !File.Exists(file))
            {
                Send(ctx, 404, Fail("no such file"));
                return;
            }
            byte[] bytes = File.ReadAllBytes(file);
            ctx.Response.ContentType = "application/octet-stream";
            ctx.Response.ContentLength64 = bytes.Length;
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.OutputStream.Close();
            Console.WriteLine(DateTime.Now.ToString("HH:mm:ss") + " GET /files/" + name + " -> 200");
        }

        // Packs <data>/files/TCP/* into <data>/files/TCP.zip as TCP/<name>.
        static void BuildTcpZip()
        {
            string dir = Path.Combine(dataDir, "files", "TCP"), zip = Path.Combine(dataDir, "files", "TCP.zip");
            if (!Directory.Exists(dir))
                return;
            if (File.Exists(zip))
                File.Delete(zip);
            using (var archive = ZipFile.Open(zip, ZipArchiveMode.Create))
                foreach (string f in Directory.GetFiles(dir))
                    archive.CreateEntryFromFile(f, "TCP/" + Path.GetFileName(f));
        }

        // ---- state helpers ----

        static JArray Users() { return (JArray)state["users"]; }
        static JArray Companies() { return (JArray)state["companies"]; }

        static JArray Entries(string guid)
        {
            var all = (JObject)state["entries"];
            return all[guid] as JArray ?? new JArray();
        }

        // access_token() and admin_access() (login_id) are both accepted as a user's token.
        static JObject UserByToken(string token)
        {
            if (token == "")
                return null;
            return Users().OfType<JObject>().FirstOrDefault(u => S(u, "access_token") == token || S(u, "login_id") == token);
        }

        // The company with the given id (and guid, when given) that belongs to the token's user.
        static JObject OwnedCompany(string token, string id, string guid)
        {
            var u = UserByToken(token);
            if (u == null)
                return null;
            return Companies().OfType<JObject>().FirstOrDefault(c => S(c, "owner") == S(u, "login_id") && S(c, "id") == id && (guid == null || S(c, "guid") == guid));
        }

        static string S(JToken t, string key)
        {
            var o = t as JObject;
            var v = o == null ? null : o[key];
            if (v == null || v.Type == JTokenType.Null)
                return "";
            return v.Type == JTokenType.String ? (string)v : v.ToString(Formatting.None);
        }

        static long Num(string s) { long n; return long.TryParse(s, out n) ? n : 0; }
        static string Now() { return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"); }
        static JObject Fail(string msg) { return new JObject { ["status"] = 0, ["msg"] = msg }; }
        static void Save() { Write(Path.Combine(dataDir, "state.json"), state); }
        static JToken Load(string file) { return JsonConvert.DeserializeObject<JToken>(File.ReadAllText(file, Utf8), Plain); }
        static void Write(string file, JToken t) { File.WriteAllText(file, t.ToString(Formatting.Indented), Utf8); }

        static void Send(HttpListenerContext ctx, int code, JObject reply)
        {
            byte[] bytes = Utf8.GetBytes(reply.ToString(Formatting.None));
            ctx.Response.StatusCode = code;
            ctx.Response.ContentType = "application/json; charset=utf-8";
            ctx.Response.ContentLength64 = bytes.Length;
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.OutputStream.Close();
            Console.WriteLine(DateTime.Now.ToString("HH:mm:ss") + " " + ctx.Request.HttpMethod + " " + ctx.Request.Url.AbsolutePath + " -> " + code + " status " + S(reply, "status"));
        }

        static string FindSeed()
        {
            for (var d = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); d != null; d = d.Parent)
                if (File.Exists(Path.Combine(d.FullName, "seed", "state.json")))
                    return Path.Combine(d.FullName, "seed");
            throw new DirectoryNotFoundException("seed/state.json not found above " + AppDomain.CurrentDomain.BaseDirectory);
        }

        static void CopyDir(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string f in Directory.GetFiles(from))
                File.Copy(f, Path.Combine(to, Path.GetFileName(f)), true);
            foreach (string d in Directory.GetDirectories(from))
                CopyDir(d, Path.Combine(to, Path.GetFileName(d)));
        }
    }
}
