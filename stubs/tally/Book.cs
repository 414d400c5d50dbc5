// Stands in for Tally: the demo company's books as loaded from the TallyUser database, with the
// balances, stock and bill figures the stand-in derives from them (nothing is canned).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace TallyStub
{
    /// <summary>Stock of an item (or a set of items) up to a date: opening, inward, outward; values at average cost.</summary>
    class Stk
    {
        public decimal OpQ, OpV, InQ, InV, OutQ, OutV;
        public decimal ClQ => OpQ + InQ - OutQ;
        public decimal Cost => OpQ + InQ == 0 ? 0 : (OpV + InV) / (OpQ + InQ);
        public decimal ClV => Math.Round(ClQ * Cost, 2);
    }

    class Bill
    {
        public string Name, Period;
        public DateTime? Date;
        public decimal Amount;

        /// <summary>Bill date plus a credit period such as "30 Days", "2 Weeks", "3 Months", "1 Years".</summary>
        public DateTime? Due
        {
            get
            {
                var m = Regex.Match(Period ?? "", @"(\d+)\s*(Day|Week|Month|Year)", RegexOptions.IgnoreCase);
                if (Date == null || !m.Success) return Date;
                int n = int.Parse(m.Groups[1].Value);
                switch (m.Groups[2].Value.ToLowerInvariant())
                {
                    case "day": return Date.Value.AddDays(n);
                    case "week": return Date.Value.AddDays(7 * n);
                    case "month": return Date.Value.AddMonths(n);
                    default: return Date.Value.AddYears(n);
                }
            }
        }
    }

    class Book
    {
        static readonly StringComparer Ci = StringComparer.OrdinalIgnoreCase;
        public Row Co;
        public Dictionary<string, string> Settings;
        public List<Row> Groups, Ledgers, OpBills, Godowns, SGroups, SCats, Items, Gst, VTypes, Vchs, Lines, VBills, VItems, Batches;
        public Dictionary<string, Row> G, L, I, GD, SG, SC, VT;
        public Dictionary<int, Row> V;
        public ILookup<int, Row> LinesOfVch, ItemsOfVch, BatchesOfItem, BillsOfLine, AllocsOfItem;

        public static Book Load(Db db)
        {
            var b = new Book();
            b.Co = db.Rows("SELECT * FROM mst_company ORDER BY number").FirstOrDefault();
            b.Settings = db.Rows("SELECT name, value FROM settings").ToDictionary(r => r.S("name"), r => r.S("value"), Ci);
            b.Groups = db.Rows("SELECT * FROM mst_group ORDER BY master_id");
            b.Ledgers = db.Rows("SELECT * FROM mst_ledger ORDER BY master_id");
            b.OpBills = db.Rows("SELECT * FROM mst_bill");
            b.Godowns = db.Rows("SELECT * FROM mst_godown ORDER BY master_id");
            b.SGroups = db.Rows("SELECT * FROM mst_stockgroup ORDER BY master_id");
            b.SCats = db.Rows("SELECT * FROM mst_stockcategory ORDER BY master_id");
            b.Items = db.Rows("SELECT * FROM mst_stockitem ORDER BY master_id");
            b.Gst = db.Rows("SELECT * FROM mst_gst ORDER BY applicable_from");
            b.VTypes = db.Rows("SELECT * FROM mst_vouchertype ORDER BY master_id");
            b.Vchs = db.Rows("SELECT * FROM vch ORDER BY vch_date, master_id");
            b.Lines = db.Rows("SELECT * FROM vch_ledger ORDER BY id");
            b.VBills = db.Rows("SELECT * FROM vch_bill ORDER BY id");
            b.VItems = db.Rows("SELECT * FROM vch_item ORDER BY id");
            b.Batches = db.Rows("SELECT * FROM vch_batch ORDER BY id");
            Func<List<Row>, Dictionary<string, Row>> byName = l => l.ToDictionary(r => r.S("name"), Ci);
            b.G = byName(b.Groups); b.L = byName(b.Ledgers); b.I = byName(b.Items); b.GD = byName(b.Godowns);
            b.SG = byName(b.SGroups); b.SC = byName(b.SCats); b.VT = byName(b.VTypes);
            b.V = b.Vchs.ToDictionary(r => r.I("master_id"));
            b.LinesOfVch = b.Lines.ToLookup(r => r.I("vch_id"));
            b.AllocsOfItem = b.Lines.Where(r => r.S("item_id") != "").ToLookup(r => r.I("item_id"));
            b.ItemsOfVch = b.VItems.ToLookup(r => r.I("vch_id"));
            b.BatchesOfItem = b.Batches.ToLookup(r => r.I("item_id"));
            b.BillsOfLine = b.VBills.ToLookup(r => r.I("line_id"));
            return b;
        }

        public DateTime BooksFrom => Co.T("books_from").Value;
        public DateTime BooksTo => Co.T("books_to").Value;
        /// <summary>End of the period when a request gives none: books-to, or the last voucher date if later.</summary>
        public DateTime DefaultTo => Vchs.Select(v => v.T("vch_date").Value).Concat(new[] { BooksTo }).Max();
        public string Setting(string k) { string v; return Settings.TryGetValue(k, out v) ? v : "No"; }
        public static bool Eq(string a, string b) => string.Equals(a?.Trim(), b?.Trim(), StringComparison.OrdinalIgnoreCase);
        public static Row Get(Dictionary<string, Row> d, string name) { Row r; return name != null && d.TryGetValue(name.Trim(), out r) ? r : null; }

        // ---- hierarchy (groups, stock groups, categories, godowns, voucher types) ----
        /// <summary>The named master and its parents up to the top ("" or a self-parented voucher type ends the chain).</summary>
        public static IEnumerable<Row> Chain(Dictionary<string, Row> d, string name)
        {
            var seen = new HashSet<string>(Ci);
            for (Row r = Get(d, name); r != null && seen.Add(r.S("name")); r = Get(d, r.S("parent"))) yield return r;
        }
        public static bool Under(Dictionary<string, Row> d, string parent, string top) => Chain(d, parent).Any(r => Eq(r.S("name"), top));
        public static string ParentOut(string p) => p == "" ? X.Primary : p;
        public static string IdOf(Dictionary<string, Row> d, string name) => Get(d, name)?.S("master_id") ?? "";
        public string PrimaryGroup(string group) => Chain(G, group).LastOrDefault()?.S("name") ?? "";
        /// <summary>Nearest built-in group in the chain: what a ledger's or group's _PRIMARYGROUP shows (e.g. Sundry Debtors).</summary>
        public Row ReservedGroup(string group) => Chain(G, group).FirstOrDefault(r => r.S("reserved_name") != "");

        // ---- vouchers ----
        /// <summary>Reserved (built-in) type a voucher type belongs to, e.g. "BFM Sales" gives "Sales".</summary>
        public string Root(string vtype) => Chain(VT, vtype).Select(t => t.S("reserved_name")).FirstOrDefault(n => n != "") ?? "";
        public static bool Live(Row v) => v.S("is_optional") != "Yes" && v.S("is_cancelled") != "Yes";
        static bool IsOrder(string root) => root == "Sales Order" || root == "Purchase Order";
        /// <summary>Whether the voucher's ledger lines count in balances (orders and delivery/receipt notes do not).</summary>
        public bool Accounting(Row v) { var r = Root(v.S("vchtype")); return Live(v) && !IsOrder(r) && r != "Delivery Note" && r != "Receipt Note"; }
        /// <summary>Whether a batch line moves stock: not for orders, nor for invoices against a delivery/receipt note.</summary>
        public bool MovesStock(Row v, Row batch)
        {
            var r = Root(v.S("vchtype"));
            return Live(v) && !IsOrder(r) && (batch.S("tracking_no") == "" || r == "Delivery Note" || r == "Receipt Note");
        }

        // ---- ledgers ----
        public IEnumerable<Tuple<Row, Row>> Moves(string ledger) =>
            Lines.Where(l => Eq(l.S("ledger"), ledger)).Select(l => Tuple.Create(l, V[l.I("vch_id")])).Where(x => Accounting(x.Item2));
        public decimal Closing(Row led, DateTime to) => led.D("opening") + Moves(led.S("name")).Where(x => x.Item2.T("vch_date") <= to).Sum(x => x.Item1.D("amount"));
        /// <summary>Sum of the ledger's lines in the period; sign -1 only debits, +1 only credits, 0 all.</summary>
        public decimal Period(Row led, DateTime from, DateTime to, int sign) =>
            Moves(led.S("name")).Where(x => x.Item2.T("vch_date") >= from && x.Item2.T("vch_date") <= to)
                .Select(x => x.Item1.D("amount")).Where(a => sign == 0 || Math.Sign(a) == sign).Sum();
        public DateTime? LastDate(Row led) => Moves(led.S("name")).Select(x => x.Item2.T("vch_date")).Max();
        public IEnumerable<Row> LedgersUnder(string group) => Ledgers.Where(l => Under(G, l.S("parent"), group));
        public bool Revenue(Row led) => Get(G, PrimaryGroup(led.S("parent")))?.I("revenue") == 1;

        /// <summary>Outstanding bills of a ledger up to a date: opening bills plus the bill lines of its vouchers.</summary>
        public Dictionary<string, Bill> BillsOf(Row led, DateTime to)
        {
            var d = new Dictionary<string, Bill>(Ci);
            foreach (var ob in OpBills.Where(x => x.I("ledger_id") == led.I("master_id")))
                d[ob.S("name")] = new Bill { Name = ob.S("name"), Date = ob.T("bill_date"), Period = ob.S("credit_period"), Amount = ob.D("amount") };
            foreach (var x in Moves(led.S("name")).Where(x => x.Item2.T("vch_date") <= to))
                foreach (var vb in BillsOfLine[x.Item1.I("id")])
                {
                    Bill bl;
                    if (!d.TryGetValue(vb.S("name"), out bl))
                        d[vb.S("name")] = bl = new Bill { Name = vb.S("name"), Date = x.Item2.T("vch_date"), Period = vb.S("credit_period") };
                    bl.Amount += vb.D("amount");
                }
            return d;
        }
        public decimal Overdue(Row led, DateTime to) => BillsOf(led, to).Values.Where(b => b.Amount != 0 && b.Due < to).Sum(b => b.Amount);

        // ---- stock ----
        public IEnumerable<Tuple<Row, Row, Row>> StockMoves(string item) =>
            from l in VItems where Eq(l.S("item"), item) let v = V[l.I("vch_id")]
            from b in BatchesOfItem[l.I("id")] where MovesStock(v, b) select Tuple.Create(b, l, v);

        /// <summary>Stock of an item up to a date, in one godown or (godown null) in all.</summary>
        public Stk Stock(Row item, string godown, DateTime to)
        {
            var s = new Stk();
            if (godown == null || Eq(item.S("opening_godown"), godown)) { s.OpQ = item.D("opening_qty"); s.OpV = s.OpQ * item.D("opening_rate"); }
            foreach (var x in StockMoves(item.S("name")))
            {
                if (x.Item3.T("vch_date") > to || godown != null && !Eq(x.Item1.S("godown"), godown)) continue;
                decimal q = x.Item1.D("qty"), a = Math.Abs(x.Item1.D("amount"));
                if (x.Item2.I("inward") == 1) { s.InQ += q; s.InV += a; } else { s.OutQ += q; s.OutV += a; }
            }
            return s;
        }

        public static Stk Sum(IEnumerable<Stk> list)
        {
            var t = new Stk();
            foreach (var s in list) { t.OpQ += s.OpQ; t.OpV += s.OpV; t.InQ += s.InQ; t.InV += s.InV; t.OutQ += s.OutQ; t.OutV += s.OutV; }
            return t;
        }
        public decimal StockValue(DateTime to) => Items.Sum(i => Stock(i, null, to).ClV);
        public decimal OpeningStock(DateTime from) => from <= BooksFrom ? Items.Sum(i => i.D("opening_qty") * i.D("opening_rate")) : StockValue(from.AddDays(-1));

        /// <summary>Net profit of the period (credit positive): revenue ledgers plus closing less opening stock.</summary>
        public decimal Profit(DateTime from, DateTime to) =>
            Ledgers.Where(Revenue).Sum(l => Period(l, from, to, 0)) + StockValue(to) - OpeningStock(from);

        public IEnumerable<Row> GstOf(string kind, int id) => Gst.Where(g => g.S("kind") == kind && g.I("master_id") == id);

        static readonly Dictionary<string, string> StateCodes = ("Jammu and Kashmir=01;Himachal Pradesh=02;Punjab=03;Chandigarh=04;Uttarakhand=05;Haryana=06;" +
            "Delhi=07;Rajasthan=08;Uttar Pradesh=09;Bihar=10;Sikkim=11;Arunachal Pradesh=12;Nagaland=13;Manipur=14;Mizoram=15;Tripura=16;" +
            "Meghalaya=17;Assam=18;West Bengal=19;Jharkhand=20;Odisha=21;Chhattisgarh=22;Madhya Pradesh=23;Gujarat=24;" +
            "Dadra and Nagar Haveli and Daman and Diu=26;Maharashtra=27;Karnataka=29;Goa=30;Lakshadweep=31;Kerala=32;Tamil Nadu=33;" +
            "Puducherry=34;Andaman and Nicobar Islands=35;Telangana=36;Andhra Pradesh=37;Ladakh=38")
            .Split(';').Select(p => p.Split('=')).ToDictionary(p => p[0], p => p[1], Ci);
        public static string StateCode(string state) { string c; return StateCodes.TryGetValue(state ?? "", out c) ? c : ""; }
    }
}
