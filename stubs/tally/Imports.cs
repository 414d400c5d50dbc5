// Stands in for Tally: handles the import requests (vouchers, ledgers, voucher types, and the
// alterations of vouchers and ledgers) by writing into the TallyUser database.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace TallyStub
{
    static class Imports
    {
        class Result
        {
            public int Created, Altered, Ignored, Errors, LastVch, LastMid;
            public List<string> Msgs = new List<string>();
            public void Fail(params string[] msgs) { Msgs.AddRange(msgs.Distinct()); Errors++; }
        }

        const string Masters = "mst_group,mst_ledger,mst_godown,mst_stockgroup,mst_stockcategory,mst_stockitem,mst_vouchertype";

        static int Max(Db db, string col, string tables) =>
            db.Scalar("SELECT COALESCE(MAX(x),0) FROM (" + string.Join(" UNION ALL ", tables.Split(',').Select(t => "SELECT MAX(" + col + ") x FROM " + t)) + ") t");
        static int NextAlter(Db db) => Max(db, "alter_id", Masters + ",vch") + 1;
        static bool Is(string a, string b) => string.Equals(a.Trim(), b, StringComparison.OrdinalIgnoreCase);

        /// <summary>Each object under a TALLYMESSAGE is imported on its own; the reply is RESPONSE, or ENVELOPE/BODY/DATA/IMPORTRESULT for "Import" + TYPE Data.</summary>
        public static string Run(Db db, Req q)
        {
            var res = new Result();
            foreach (var el in q.All("TALLYMESSAGE").SelectMany(t => t.ChildNodes.OfType<XmlElement>()).ToList())
            {
                var b = Book.Load(db);
                try
                {
                    switch (el.Name.ToUpperInvariant())
                    {
                        case "VOUCHER": Voucher(db, b, el, res); break;
                        case "LEDGER": Ledger(db, b, el, res); break;
                        case "VOUCHERTYPE": VoucherType(db, b, el, res); break;
                    }
                }
                catch (Exception e) { db.Rollback(); Console.Error.WriteLine(e); res.Fail(e.Message); }
            }
            var fields = res.Msgs.Select(m => new XElement("LINEERROR", m)).Concat(X.F(
                "CREATED", res.Created.ToString(), "ALTERED", res.Altered.ToString(), "DELETED", "0", "LASTVCHID", res.LastVch.ToString(),
                "LASTMID", res.LastMid.ToString(), "COMBINED", "0", "IGNORED", res.Ignored.ToString(), "ERRORS", res.Errors.ToString(), "CANCELLED", "0"));
            return Is(q.Header("TYPE"), "Data") ? X.Ser(X.Envelope(new XElement("IMPORTRESULT", fields))) : X.Ser(new XElement("RESPONSE", fields));
        }

        // Ledger columns and the tags they are imported from.
        static readonly string[][] LedgerTags =
        {
            new[] { "state", "LEDSTATENAME" }, new[] { "country", "COUNTRYNAME" }, new[] { "pincode", "PINCODE" }, new[] { "gstin", "PARTYGSTIN" },
            new[] { "pan", "INCOMETAXNUMBER" }, new[] { "email", "EMAIL" }, new[] { "mobile", "LEDGERMOBILE" }, new[] { "phone", "LEDGERPHONE" },
            new[] { "contact", "LEDGERCONTACT" }, new[] { "billwise", "ISBILLWISEON" }, new[] { "tax_type", "TAXTYPE" }, new[] { "duty_head", "GSTDUTYHEAD" },
            new[] { "supply_type", "GSTTYPEOFSUPPLY" }, new[] { "opening", "OPENINGBALANCE" }, new[] { "credit_period", "BILLCREDITPERIOD" },
            new[] { "latitude", "TS_LEDLATITUDE" }, new[] { "longitude", "TS_LEDLONGITUDE" },
        };

        static void Ledger(Db db, Book b, XmlElement el, Result res)
        {
            string name = el.GetAttribute("NAME").Trim();
            var led = Book.Get(b.L, name);
            var v = new Dictionary<string, object>();
            foreach (var t in LedgerTags)
            {
                var x = X.Child(el, t[1]);
                if (x != null) v[t[0]] = t[0] == "billwise" ? X.YesNo(x.InnerText) : t[0] == "opening" ? (object)X.Lead(x.InnerText) : X.Trim(x.InnerText);
            }
            var addr = X.Child(el, "ADDRESS.LIST");
            if (addr != null)
            {
                var lines = X.Children(addr, "ADDRESS").Select(a => X.Trim(a.InnerText)).ToList();
                for (int i = 0; i < 5; i++) v["address" + (i + 1)] = i < lines.Count ? lines[i] : "";
            }
            if (Is(el.GetAttribute("ACTION"), "Alter"))
            {
                if (led == null) { res.Fail("Ledger '" + name + "' does not exist!"); return; }
                v["alter_id"] = NextAlter(db);
                db.Exec("UPDATE mst_ledger SET " + string.Join(",", v.Keys.Select(k => k + "=?")) + " WHERE master_id=?", v.Values.Concat(new object[] { led.I("master_id") }).ToArray());
                res.Altered++;
                res.LastMid = led.I("master_id");
                return;
            }
            if (led != null) { res.Ignored++; return; }
            var group = Book.Get(b.G, X.ChildText(el, "PARENT"));
            if (group == null) { res.Fail("Group '" + X.ChildText(el, "PARENT") + "' does not exist!"); return; }
            v["name"] = name;
            v["parent"] = group.S("name");
            v["master_id"] = res.LastMid = Max(db, "master_id", Masters) + 1;
            v["alter_id"] = NextAlter(db);
            db.Insert("mst_ledger", v);
            res.Created++;
        }

        static void VoucherType(Db db, Book b, XmlElement el, Result res)
        {
            string name = el.GetAttribute("NAME").Trim();
            if (Book.Get(b.VT, name) != null) { res.Ignored++; return; }
            var parent = Book.Get(b.VT, X.ChildText(el, "PARENT"));
            if (parent == null) { res.Fail("Voucher Type '" + X.ChildText(el, "PARENT") + "' does not exist!"); return; }
            var prefix = X.Child(el, "PREFIXLIST.LIST");
            int id = res.LastMid = Max(db, "master_id", Masters) + 1;
            db.Insert("mst_vouchertype", new Dictionary<string, object>
            {
                { "master_id", id }, { "alter_id", NextAlter(db) }, { "name", name }, { "parent", parent.S("name") }, { "reserved_name", "" },
                { "prefix", prefix == null ? "" : X.ChildText(prefix, "NAME") }, { "sort_position", b.VTypes.Max(t => t.I("sort_position")) + 1 },
            });
            res.Created++;
        }

        /// <summary>Voucher header fields present in the element (text fields and '|' joined lists).</summary>
        static Dictionary<string, object> Header(XmlElement el)
        {
            var h = new Dictionary<string, object>();
            foreach (var t in Exports.VchText)
            {
                var x = X.Child(el, t[1]);
                if (x != null) h[t[0]] = t[0].StartsWith("is_") ? X.YesNo(x.InnerText) : X.Trim(x.InnerText);
            }
            foreach (var t in Exports.VchLists)
            {
                var x = X.Child(el, t[1]);
                if (x != null) h[t[0]] = string.Join("|", X.Children(x, t[2]).Select(a => X.Trim(a.InnerText)));
            }
            return h;
        }

        static void Voucher(Db db, Book b, XmlElement el, Result res)
        {
            string type = el.GetAttribute("VCHTYPE").Trim();
            if (type == "") type = X.ChildText(el, "VOUCHERTYPENAME");
            if (Is(el.GetAttribute("ACTION"), "Alter")) { AlterVoucher(db, b, el, type, res); return; }

            var vt = Book.Get(b.VT, type);
            var errs = new List<string>();
            Func<string, string, Dictionary<string, Row>, Row> need = (kind, n, d) =>
            {
                var r = Book.Get(d, n);
                if (r == null) errs.Add(kind + " '" + n + "' does not exist!");
                return r;
            };
            if (vt == null) errs.Add("Voucher Type '" + type + "' does not exist!");
            DateTime date;
            if (!DateTime.TryParseExact(X.ChildText(el, "DATE"), "yyyyMMdd", X.Inv, System.Globalization.DateTimeStyles.None, out date))
                errs.Add("Voucher date '" + X.ChildText(el, "DATE") + "' is not valid!");
            string partyName = X.ChildText(el, "PARTYLEDGERNAME");
            var party = partyName == "" ? null : need("Ledger", partyName, b.L);
            var ledLists = X.Children(el, "LEDGERENTRIES.LIST").Concat(X.Children(el, "ALLLEDGERENTRIES.LIST")).ToList();
            var invLists = X.Children(el, "ALLINVENTORYENTRIES.LIST").Concat(X.Children(el, "INVENTORYENTRIES.LIST")).ToList();
            foreach (var le in ledLists) need("Ledger", X.ChildText(le, "LEDGERNAME"), b.L);
            foreach (var ie in invLists)
            {
                need("Stock Item", X.ChildText(ie, "STOCKITEMNAME"), b.I);
                foreach (var ba in X.Children(ie, "BATCHALLOCATIONS.LIST").Where(ba => X.ChildText(ba, "GODOWNNAME") != ""))
                    need("Godown", X.ChildText(ba, "GODOWNNAME"), b.GD);
                foreach (var aa in X.Children(ie, "ACCOUNTINGALLOCATIONS.LIST")) need("Ledger", X.ChildText(aa, "LEDGERNAME"), b.L);
            }
            if (errs.Count > 0) { res.Fail(errs.ToArray()); return; }

            string no = X.ChildText(el, "VOUCHERNUMBER");
            if (no == "")
            {
                int n = b.Vchs.Count(x => Book.Eq(x.S("vchtype"), vt.S("name"))) + 1;
                no = vt.S("prefix") == "" ? n.ToString() : vt.S("prefix") + n.ToString("D3");
            }
            int id = Max(db, "master_id", "vch") + 1;
            var h = Header(el);
            h["master_id"] = id;
            h["alter_id"] = NextAlter(db);
            h["vchtype"] = vt.S("name");
            h["vch_no"] = no;
            h["vch_date"] = date;
            h["party"] = party?.S("name") ?? (ledLists.Count > 0 ? Book.Get(b.L, X.ChildText(ledLists[0], "LEDGERNAME")).S("name") : "");
            db.Begin();
            db.Insert("vch", h);
            foreach (var le in ledLists)
            {
                int line = db.Insert("vch_ledger", new Dictionary<string, object>
                    { { "vch_id", id }, { "ledger", Book.Get(b.L, X.ChildText(le, "LEDGERNAME")).S("name") }, { "amount", X.Lead(X.ChildText(le, "AMOUNT")) } });
                foreach (var ba in X.Children(le, "BILLALLOCATIONS.LIST"))
                    db.Insert("vch_bill", new Dictionary<string, object>
                    {
                        { "line_id", line }, { "name", X.ChildText(ba, "NAME") }, { "bill_type", X.ChildText(ba, "BILLTYPE") },
                        { "amount", X.Lead(X.ChildText(ba, "AMOUNT")) }, { "credit_period", X.ChildText(ba, "BILLCREDITPERIOD") },
                    });
            }
            foreach (var ie in invLists)
            {
                decimal amount = X.Lead(X.ChildText(ie, "AMOUNT")), qty = X.Lead(X.ChildText(ie, "BILLEDQTY"));
                var deemed = X.Child(ie, "ISDEEMEDPOSITIVE");
                int item = db.Insert("vch_item", new Dictionary<string, object>
                {
                    { "vch_id", id }, { "item", Book.Get(b.I, X.ChildText(ie, "STOCKITEMNAME")).S("name") }, { "qty", qty },
                    { "actual_qty", X.ChildText(ie, "ACTUALQTY") == "" ? qty : X.Lead(X.ChildText(ie, "ACTUALQTY")) },
                    { "rate", X.Lead(X.ChildText(ie, "RATE")) }, { "discount", X.Lead(X.ChildText(ie, "DISCOUNT")) }, { "amount", amount },
                    { "inward", (deemed != null ? X.YesNo(deemed.InnerText) == "Yes" : amount < 0) ? 1 : 0 },
                    { "description", string.Join(",", X.Children(ie, "BASICUSERDESCRIPTION.LIST").SelectMany(d => X.Children(d, "BASICUSERDESCRIPTION")).Select(d => X.Trim(d.InnerText))) },
                });
                var batches = X.Children(ie, "BATCHALLOCATIONS.LIST").ToList();
                foreach (var ba in batches)
                {
                    string bq = X.ChildText(ba, "BILLEDQTY") != "" ? X.ChildText(ba, "BILLEDQTY") : X.ChildText(ba, "ACTUALQTY");
                    db.Insert("vch_batch", new Dictionary<string, object>
                    {
                        { "item_id", item }, { "godown", Book.Get(b.GD, X.ChildText(ba, "GODOWNNAME"))?.S("name") ?? b.Godowns[0].S("name") },
                        { "dest_godown", X.ChildText(ba, "DESTINATIONGODOWNNAME") }, { "batch", X.ChildText(ba, "BATCHNAME") == "" ? "Primary Batch" : X.ChildText(ba, "BATCHNAME") },
                        { "qty", X.Lead(bq) }, { "actual_qty", X.ChildText(ba, "ACTUALQTY") == "" ? X.Lead(bq) : X.Lead(X.ChildText(ba, "ACTUALQTY")) },
                        { "amount", X.Lead(X.ChildText(ba, "AMOUNT")) }, { "order_no", X.ChildText(ba, "ORDERNO") },
                        { "tracking_no", X.ChildText(ba, "TRACKINGNUMBER") }, { "due_date", X.ChildText(ba, "ORDERDUEDATE") },
                    });
                }
                if (batches.Count == 0)
                    db.Insert("vch_batch", new Dictionary<string, object>
                        { { "item_id", item }, { "godown", b.Godowns[0].S("name") }, { "qty", qty }, { "actual_qty", qty }, { "amount", amount } });
                foreach (var aa in X.Children(ie, "ACCOUNTINGALLOCATIONS.LIST"))
                    db.Insert("vch_ledger", new Dictionary<string, object>
                    {
                        { "vch_id", id }, { "item_id", item }, { "ledger", Book.Get(b.L, X.ChildText(aa, "LEDGERNAME")).S("name") },
                        { "amount", X.Lead(X.ChildText(aa, "AMOUNT")) },
                    });
            }
            db.Commit();
            res.Created++;
            res.LastVch = id;
        }

        /// <summary>ACTION="Alter" identified by TAGNAME/TAGVALUE (MASTERID, or the voucher number within the type).</summary>
        static void AlterVoucher(Db db, Book b, XmlElement el, string type, Result res)
        {
            string tagName = el.GetAttribute("TAGNAME").Trim(), tagValue = el.GetAttribute("TAGVALUE").Trim();
            var v = Is(tagName, "MASTERID") ? b.Vchs.FirstOrDefault(x => x.S("master_id") == tagValue)
                : b.Vchs.FirstOrDefault(x => Book.Eq(x.S("vch_no"), tagValue) && Book.Eq(x.S("vchtype"), type));
            if (v == null) { res.Fail("Voucher with " + tagName + " '" + tagValue + "' does not exist!"); return; }
            var h = Header(el);
            var d = X.Child(el, "TSISDELIVERED");
            if (d != null) h["is_delivered"] = X.YesNo(d.InnerText);
            h["alter_id"] = NextAlter(db);
            db.Exec("UPDATE vch SET " + string.Join(",", h.Keys.Select(k => k + "=?")) + " WHERE master_id=?", h.Values.Concat(new object[] { v.I("master_id") }).ToArray());
            res.Altered++;
            res.LastVch = v.I("master_id");
        }
    }
}
