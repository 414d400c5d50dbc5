// Stands in for Tally: HTTP server of the Tally stand-in. It answers the XML requests the program
// posts to Tally (collections, reports, functions, imports) from the TallyUser MariaDB database,
// which it reaches through ODBC (DSN TallyODBC64_<port>, the same DSN the program uses).
// Usage: mono TallyStub.exe [port] [dsn]
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;

namespace TallyStub
{
    static class Program
    {
        static int Main(string[] args)
        {
            string port = args.Length > 0 ? args[0] : "9000";
            var db = new Db("DSN=" + (args.Length > 1 ? args[1] : "TallyODBC64_" + port));
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Prefixes.Add("http://localhost:" + port + "/"); // same 127.0.0.1 socket, for a Host: localhost header
            listener.Start();
            Console.WriteLine("Tally stand-in listening on 127.0.0.1:" + port);
            while (true)
            {
                var ctx = listener.GetContext();
                string reply;
                try { using (var r = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) reply = Handle(db, r.ReadToEnd()); }
                catch (Exception e) { Console.Error.WriteLine(e); db.Reset(); reply = X.EmptyCollection(); }
                // No Content-Length and the connection closed after each reply: only then does Mono's
                // HttpWebRequest free its connection slot when the caller never closes the response (the
                // program never does), so more than two requests in a row can be made.
                try
                {
                    var bytes = new UTF8Encoding(false).GetBytes(reply);
                    ctx.Response.StatusCode = 200;
                    ctx.Response.ProtocolVersion = HttpVersion.Version10;
                    ctx.Response.KeepAlive = false;
                    ctx.Response.ContentType = "text/xml; charset=utf-8";
                    ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    ctx.Response.Close();
                }
                catch (Exception e) { Console.Error.WriteLine("reply not sent: " + e.Message); }
            }
        }

        // Dispatch as tally.md §0: imports, then functions, then ID, then REPORTNAME.
        static string Handle(Db db, string body)
        {
            var q = Req.Parse(body);
            if (q == null)
                return Regex.IsMatch(body, @"<TALLYREQUEST>\s*Import", RegexOptions.IgnoreCase)
                    ? X.Ser(new XElement("RESPONSE", X.F("LINEERROR", "The import request is not readable XML", "CREATED", "0", "LASTVCHID", "0", "ERRORS", "1")))
                    : X.EmptyCollection();
            if (q.Header("TALLYREQUEST").IndexOf("Import", StringComparison.OrdinalIgnoreCase) >= 0) return Imports.Run(db, q);
            string id = q.Header("ID"), key = id != "" ? id : q.Text("REPORTNAME");
            if (q.Header("TYPE").Equals("FUNCTION", StringComparison.OrdinalIgnoreCase))
                return key == "$$LicenseInfo" ? Exports.LicenseFunction(Book.Load(db), q) : X.EmptyCollection();
            if (key == "TSReset") return "<ENVELOPE></ENVELOPE>";
            return Exports.Run(Book.Load(db), q, key);
        }
    }

    /// <summary>A request body parsed leniently (prologue, "&lt;/ TAG &gt;", "xmlns: UDF" and UDF: prefixes are tolerated).</summary>
    class Req
    {
        public XmlDocument Doc;

        public static Req Parse(string body)
        {
            string s = Regex.Replace(body, @"<\?xml[^>]*\?>", "");
            s = Regex.Replace(s, @"<\s*/\s*([\w.:]+)\s*>", "</$1>");
            s = Regex.Replace(s, @"xmlns\s*:\s*UDF\s*=\s*""[^""]*""", "").Replace("UDF:", "");
            var doc = new XmlDocument();
            try
            {
                using (var xr = XmlReader.Create(new StringReader(s.Trim()), new XmlReaderSettings { CheckCharacters = false, DtdProcessing = DtdProcessing.Ignore }))
                    doc.Load(xr);
            }
            catch (XmlException e) { Console.Error.WriteLine("unreadable request: " + e.Message); return null; }
            return new Req { Doc = doc };
        }

        public IEnumerable<XmlElement> All(string tag) =>
            Doc.GetElementsByTagName("*").OfType<XmlElement>().Where(e => e.Name.Equals(tag, StringComparison.OrdinalIgnoreCase));

        public string Text(string tag) => X.Trim(All(tag).FirstOrDefault()?.InnerText);

        public string Header(string tag)
        {
            var h = All("HEADER").FirstOrDefault();
            return h == null ? "" : X.Trim(X.Child(h, tag)?.InnerText);
        }

        public string Company => Text("SVCURRENTCOMPANY");

        public DateTime? Date(string tag)
        {
            DateTime d;
            return DateTime.TryParseExact(Text(tag), "yyyyMMdd", X.Inv, DateTimeStyles.None, out d) ? d : (DateTime?)null;
        }

        /// <summary>Text of the TDL formula with this NAME.</summary>
        public string Formula(string name) =>
            X.Trim(All("SYSTEM").FirstOrDefault(e => e.GetAttribute("NAME").Trim().Equals(name, StringComparison.OrdinalIgnoreCase))?.InnerText);

        /// <summary>Conditions "$Field op value" of the formulas named in FILTER / Filters.</summary>
        public List<Cond> Conditions()
        {
            var list = new List<Cond>();
            foreach (var f in All("FILTER").Concat(All("FILTERS")))
                foreach (var name in f.InnerText.Split(','))
                    foreach (Match m in Regex.Matches(Formula(name.Trim()), @"\$(\w+)\s*(>=|<=|=|>|<)\s*(?:""([^""]*)""|'([^']*)'|(-?[\d.]+))"))
                        list.Add(new Cond { Field = m.Groups[1].Value, Op = m.Groups[2].Value, Value = m.Groups[3].Success ? m.Groups[3].Value : m.Groups[4].Success ? m.Groups[4].Value : m.Groups[5].Value });
            return list;
        }
    }

    class Cond
    {
        public string Field, Op, Value;

        /// <summary>Tests a collection row: "Name" is the row's NAME attribute, other fields are its child elements.</summary>
        public bool Test(XElement row)
        {
            string v = Field.Equals("Name", StringComparison.OrdinalIgnoreCase) ? (string)row.Attribute("NAME") : row.Element(Field.ToUpperInvariant())?.Value;
            if (v == null) return false;
            decimal a, b;
            int c = decimal.TryParse(v, NumberStyles.Any, X.Inv, out a) && decimal.TryParse(Value, NumberStyles.Any, X.Inv, out b)
                ? a.CompareTo(b) : string.Compare(v.Trim(), Value.Trim(), StringComparison.OrdinalIgnoreCase);
            switch (Op) { case "=": return c == 0; case ">": return c > 0; case "<": return c < 0; case ">=": return c >= 0; default: return c <= 0; }
        }
    }

    /// <summary>One database row, column names case-insensitive.</summary>
    class Row : Dictionary<string, object>
    {
        public Row() : base(StringComparer.OrdinalIgnoreCase) { }
        public string S(string k) { object v; return TryGetValue(k, out v) && v != null && v != DBNull.Value ? Convert.ToString(v, X.Inv) : ""; }
        public decimal D(string k) { var s = S(k); return s == "" ? 0 : decimal.Parse(s, NumberStyles.Any, X.Inv); }
        public int I(string k) => (int)D(k);
        public DateTime? T(string k) { object v; return TryGetValue(k, out v) && v is DateTime ? (DateTime)v : (DateTime?)null; }
    }

    class Db
    {
        readonly string cs;
        OdbcConnection con;
        OdbcTransaction tx;
        public Db(string cs) { this.cs = cs; }

        OdbcConnection C()
        {
            if (con == null || con.State != ConnectionState.Open) { con = new OdbcConnection(cs); con.Open(); }
            return con;
        }

        public void Reset() { try { con?.Dispose(); } catch { } con = null; tx = null; }

        OdbcCommand Cmd(string sql, object[] ps)
        {
            var c = C().CreateCommand();
            c.CommandText = sql;
            c.Transaction = tx;
            foreach (var p in ps)
                c.Parameters.AddWithValue("p", p == null ? (object)DBNull.Value : p is DateTime ? ((DateTime)p).ToString("yyyy-MM-dd") : Convert.ToString(p, X.Inv));
            return c;
        }

        public List<Row> Rows(string sql, params object[] ps)
        {
            var list = new List<Row>();
            using (var c = Cmd(sql, ps))
            using (var r = c.ExecuteReader())
                while (r.Read())
                {
                    var row = new Row();
                    for (int i = 0; i < r.FieldCount; i++) row[r.GetName(i)] = r.GetValue(i);
                    list.Add(row);
                }
            return list;
        }

        public int Exec(string sql, params object[] ps) { using (var c = Cmd(sql, ps)) return c.ExecuteNonQuery(); }

        public int Scalar(string sql) { var r = Rows(sql)[0]; return r.I(r.Keys.First()); }

        public int Insert(string table, Dictionary<string, object> v)
        {
            Exec("INSERT INTO " + table + " (" + string.Join(",", v.Keys) + ") VALUES (" + string.Join(",", v.Keys.Select(k => "?")) + ")", v.Values.ToArray());
            return Scalar("SELECT LAST_INSERT_ID()");
        }

        public void Begin() { tx = C().BeginTransaction(); }
        public void Commit() { tx.Commit(); tx = null; }
        public void Rollback() { try { tx?.Rollback(); } catch { } tx = null; }
    }

    /// <summary>XML and value formatting helpers.</summary>
    static class X
    {
        public static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        public const string Primary = "\u0004 Primary";

        public static string Trim(string s) => (s ?? "").Trim();
        public static XmlElement Child(XmlNode n, string tag) =>
            n.ChildNodes.OfType<XmlElement>().FirstOrDefault(e => e.Name.Equals(tag, StringComparison.OrdinalIgnoreCase));
        public static string ChildText(XmlNode n, string tag) => Trim(Child(n, tag)?.InnerText);
        public static IEnumerable<XmlElement> Children(XmlNode n, string tag) =>
            n.ChildNodes.OfType<XmlElement>().Where(e => e.Name.Equals(tag, StringComparison.OrdinalIgnoreCase));

        public static string Amt(decimal d) => Math.Round(d, 2).ToString("0.00", Inv);
        public static string Num(decimal d) => Math.Round(d, 3).ToString("0.###", Inv);
        public static string Qty(decimal d, string unit) => Num(d) + " " + unit;
        public static string Rate(decimal d, string unit) => Amt(d) + "/" + unit;
        public static string D8(DateTime? d) => d.HasValue ? d.Value.ToString("yyyyMMdd", Inv) : "";
        public static string Dmy(DateTime? d) => d.HasValue ? d.Value.ToString("d-MMM-yyyy", Inv) : "";
        public static string YesNo(string s) => s.Trim().StartsWith("y", StringComparison.OrdinalIgnoreCase) ? "Yes" : "No";

        /// <summary>Leading number of texts such as "10 Nos", "100.00/Nos", "5%", "-1180.00".</summary>
        public static decimal Lead(string s)
        {
            var m = Regex.Match(s ?? "", @"-?\d[\d,]*(\.\d+)?");
            return m.Success ? decimal.Parse(m.Value.Replace(",", ""), Inv) : 0;
        }

        /// <summary>Elements from alternating name, value pairs.</summary>
        public static IEnumerable<XElement> F(params string[] kv)
        {
            for (int i = 0; i + 1 < kv.Length; i += 2) yield return new XElement(kv[i], kv[i + 1] ?? "");
        }

        /// <summary>Serialises without XML declaration; control characters such as \u0004 are written as character references.</summary>
        public static string Ser(XElement e)
        {
            var sb = new StringBuilder();
            using (var w = XmlWriter.Create(sb, new XmlWriterSettings { OmitXmlDeclaration = true, CheckCharacters = false, ConformanceLevel = ConformanceLevel.Fragment }))
                e.WriteTo(w);
            return sb.ToString();
        }

        public static XElement Envelope(params object[] data) =>
            new XElement("ENVELOPE", new XElement("HEADER", F("VERSION", "1", "STATUS", "1")),
                new XElement("BODY", new XElement("DESC", ""), new XElement("DATA", data)));

        public static string Collection(IEnumerable<XElement> rows) => Ser(Envelope(new XElement("COLLECTION", rows.ToArray())));
        public static string EmptyCollection() => Collection(new XElement[0]);
    }
}
