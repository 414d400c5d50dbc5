// Stands in for Tally: answers the export requests (collections, the voucher report, Profit and Loss /
// Balance Sheet, licence info) from the books loaded out of the TallyUser database.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace TallyStub
{
    static class Exports
    {
        // Voucher text fields: column, tag in an import, tag in the voucher report.
        public static readonly string[][] VchText =
        {
            new[] { "reference", "REFERENCE", "REFERENCE" }, new[] { "narration", "NARRATION", "NARRATION" },
            new[] { "party_gstin", "PARTYGSTIN", "PARTYGSTIN" }, new[] { "state", "STATENAME", "BUYERSTATENAME" },
            new[] { "country", "COUNTRYOFRESIDENCE", "COUNTRYOFRESIDENCE" }, new[] { "place_of_supply", "PLACEOFSUPPLY", "PLACEOFSUPPLY" },
            new[] { "consignee_name", "BASICBUYERNAME", "CONSIGNEENAME" }, new[] { "consignee_gstin", "CONSIGNEEGSTIN", "CONSIGNEEGST" },
            new[] { "consignee_state", "CONSIGNEESTATENAME", "CONSIGNEESTATENAME" }, new[] { "order_ref", "BASICORDERREF", "ORDERREFERENCE" },
            new[] { "due_payment", "BASICDUEDATEOFPYMT", "DUEPAYMENT" }, new[] { "doc_no", "BASICSHIPDOCUMENTNO", "DOCUMENTNO" },
            new[] { "despatched_by", "BASICSHIPPEDBY", "DESPATCH" }, new[] { "destination", "BASICFINALDESTINATION", "DESTINATION" },
            new[] { "bl_no", "BILLOFLADINGNO", "BLNO" }, new[] { "vehicle_no", "BASICSHIPVESSELNO", "MOTERVEHICLE" },
            new[] { "is_optional", "ISOPTIONAL", "ISOPTIONAL" }, new[] { "is_cancelled", "ISCANCELLED", "ISCANCELLED" },
            new[] { "is_postdated", "ISPOSTDATED", "ISPOSTDATED" },
        };
        // Voucher list fields ('|' joined): column, list tag and item tag in an import, tag in the voucher report.
        public static readonly string[][] VchLists =
        {
            new[] { "buyer_address", "ADDRESS.LIST", "ADDRESS", "BUYERADDRESS" },
            new[] { "consignee_address", "BASICBUYERADDRESS.LIST", "BASICBUYERADDRESS", "CONSIGNEEADDRESS" },
            new[] { "terms", "BASICORDERTERMS.LIST", "BASICORDERTERMS", "TERMSOFDELIVERY" },
        };

        static readonly Dictionary<string, Func<Book, Req, IEnumerable<XElement>>> Collections =
            new Dictionary<string, Func<Book, Req, IEnumerable<XElement>>>(StringComparer.OrdinalIgnoreCase)
            {
                { "TSCompany", (b, q) => new[] { CompanyRow(b) } },
                { "TSCompanyGST", (b, q) => new[] { new XElement("TAXUNIT", new XAttribute("NAME", b.Co.S("name")), X.F("GSTREGNUMBER", b.Co.S("gstin")), GstList(b, "company", b.Co.I("number"), false)) } },
                { "TSGroups", GroupRows }, { "TSLedger", LedgerRows }, { "TSVoucherType", VchTypeRows },
                { "TSGodown", GodownRows }, { "_TISGDStock", GodownStock },
                { "TSStockGroup", (b, q) => StockAgg(b, q, b.SGroups, b.SG, "parent", "GRP", "stockgroup") },
                { "TSStockCategory", (b, q) => StockAgg(b, q, b.SCats, b.SC, "category", "CAT", "stockcategory") },
                { "TSStockItem", ItemRows },
                { "TSSalesOrder", (b, q) => Pending(b, "Sales Order") }, { "TSPurchaseOrder", (b, q) => Pending(b, "Purchase Order") },
                { "TSDelivery", (b, q) => Pending(b, "Delivery Note") }, { "TSReceipt", (b, q) => Pending(b, "Receipt Note") },
                { "TSCacheRequest", (b, q) => b.Vchs.Where(v => v.T("vch_date") >= From(b, q) && v.T("vch_date") <= To(b, q)).OrderBy(v => v.I("master_id"))
                    .Select(v => new XElement("VOUCHER", X.F("MASTERID", v.S("master_id")))) },
                { "VoucherType", (b, q) => b.VTypes.Select(t => new XElement("VOUCHERTYPE", new XAttribute("NAME", t.S("name")), X.F("NAME", t.S("name")))) },
                { "BFM_Voucher_numbers", VoucherNumbers },
            };

        static bool Open(Book b) => b.Co != null && b.Co.I("is_open") == 1;
        static DateTime From(Book b, Req q) => q.Date("SVFROMDATE") ?? b.BooksFrom;
        static DateTime To(Book b, Req q) => q.Date("SVTODATE") ?? b.DefaultTo;

        public static string Run(Book b, Req q, string key)
        {
            bool open = Open(b) && (q.Company == "" || Book.Eq(q.Company, b.Co.S("name")));
            switch (key)
            {
                case "ListOfCompanies":
                    return X.Ser(new XElement("ENVELOPE", new XElement("BODY", new XElement("DATA", new XElement("COLLECTION",
                        Open(b) ? new XElement("COMPANY", X.F("COMPANYNAME", b.Co.S("name"))) : null)))));
                case "TSTI_LicenseInfo": return LicenseReport(b, q);
                case "Profit and Loss":
                case "Balance Sheet": return open ? Report(b, q, key == "Profit and Loss") : "<ENVELOPE></ENVELOPE>";
                case "ZZ_VoucherSchema": return Vouchers(b, q);
            }
            Func<Book, Req, IEnumerable<XElement>> f;
            if (!Collections.TryGetValue(key, out f)) return X.EmptyCollection();
            var conds = q.Conditions();
            return X.Collection(open ? f(b, q).Where(r => conds.All(c => c.Test(r))) : new XElement[0]);
        }

        /// <summary>$$LicenseInfo function: the RESULT is the settings value named by the PARAM (e.g. IsEducationalMode).</summary>
        public static string LicenseFunction(Book b, Req q) =>
            X.Ser(X.Envelope(new XElement("RESULT", new XAttribute("TYPE", "Logical"), b.Setting(q.Text("PARAM")))));

        /// <summary>TSTI_LicenseInfo report: one element per FIELD, named by its XMLTAG, valued from settings by the last part of its SET.</summary>
        static string LicenseReport(Book b, Req q)
        {
            var form = q.All("FORM").FirstOrDefault();
            var e = new XElement(form == null ? "LICENSEINFO" : X.ChildText(form, "XMLTAG").Trim('"').ToUpperInvariant());
            foreach (var f in q.All("FIELD"))
            {
                string set = X.ChildText(f, "SET"), tag = X.ChildText(f, "XMLTAG").Trim('"').ToUpperInvariant();
                if (tag != "") e.Add(new XElement(tag, b.Setting(set.Substring(set.LastIndexOf(':') + 1))));
            }
            return X.Ser(e);
        }

        static IEnumerable<XElement> GstList(Book b, string kind, int id, bool nature) =>
            b.GstOf(kind, id).Select(g => new XElement("GSTDETAILS.LIST",
                X.F("APPLICABLEFROM", X.D8(g.T("applicable_from")), "HSNCODE", g.S("hsn_code"), "HSN", g.S("hsn_desc"), "TAXABILITY", g.S("taxability"), "ISNONGSTGOODS", "No"),
                nature ? new XElement("GSTNATUREOFTRANSACTION", "") : null,
                new XElement("STATEWISEDETAILS.LIST", new XElement("STATENAME", "Any"),
                    new[] { Tuple.Create("Central Tax", g.D("igst_rate") / 2), Tuple.Create("State Tax", g.D("igst_rate") / 2), Tuple.Create("Integrated Tax", g.D("igst_rate")), Tuple.Create("Cess", 0m) }
                        .Select(r => new XElement("RATEDETAILS.LIST", X.F("GSTRATEDUTYHEAD", r.Item1, "GSTRATE", X.Num(r.Item2)))))));

        static XElement CompanyRow(Book b)
        {
            var c = b.Co;
            DateTime from = b.BooksFrom, to = b.DefaultTo;
            var cash = b.Ledgers.Where(l => Book.Under(b.G, l.S("parent"), "Cash-in-Hand") || Book.Under(b.G, l.S("parent"), "Bank Accounts")).ToList();
            int maxMst = new[] { b.Groups, b.Ledgers, b.Godowns, b.SGroups, b.SCats, b.Items, b.VTypes }.SelectMany(l => l).Select(r => r.I("alter_id")).DefaultIfEmpty().Max();
            return new XElement("COMPANY", new XAttribute("NAME", c.S("name")), X.F(
                "NAME", c.S("name"), "BASICCOMPANYFORMALNAME", c.S("formal_name"), "GUID", c.S("guid"), "COMPANYNUMBER", c.S("number"),
                "COMPANYGST", c.S("gstin"), "CORPORATEIDENTITYNO", c.S("cin"), "_ADDRESS1", c.S("address1"), "_ADDRESS2", c.S("address2"),
                "_ADDRESS3", c.S("address3"), "_ADDRESS4", c.S("address4"), "_ADDRESS5", c.S("address5"), "PINCODE", c.S("pincode"),
                "STATENAME", c.S("state"), "STCODE", Book.StateCode(c.S("state")), "COUNTRYNAME", c.S("country"), "EMAIL", c.S("email"),
                "WEBSITE", c.S("website"), "PHONENUMBER", c.S("phone"), "MOBILENUMBER", c.S("mobile"), "MOBILENUMER", c.S("mobile"),
                "CURRENCYNAME", c.S("currency"), "MAILINGNAME", c.S("currency_name"), "FORMALNAME", c.S("currency_name"),
                "BOOKSFROM", X.D8(c.T("books_from")), "STARTINGFROM", X.D8(c.T("starting_from")),
                "LASTVOUCHERDATE", X.D8(b.Vchs.Where(Book.Live).Select(v => v.T("vch_date")).Max()),
                "ISINVENTORYON", c.S("inventory_on"), "ISBILLWISEON", c.S("billwise_on"), "ISSTOCKCATEGORYON", c.S("stockcategory_on"),
                "ISMULTIGODOWNON", c.S("multigodown_on"), "ISPAYROLLON", c.S("payroll_on"), "ISSALESORDERSON", c.S("salesorders_on"),
                "ISPURCORDERSON", c.S("purcorders_on"), "USEPRICELEVELS", c.S("pricelevels_on"), "ISGSTON", c.S("gst_on"),
                "CLOSINGPROFIT", X.Amt(b.Profit(from, to)),
                "CASHINFLOW", X.Amt(-cash.Sum(l => b.Period(l, from, to, -1))), "CASHOUTFLOW", X.Amt(-cash.Sum(l => b.Period(l, from, to, 1))),
                "CMPVCHID", b.Vchs.Select(v => v.I("master_id")).DefaultIfEmpty().Max().ToString(),
                "ALTVCHID", b.Vchs.Select(v => v.I("alter_id")).DefaultIfEmpty().Max().ToString(), "ALTMSTID", maxMst.ToString()));
        }

        static IEnumerable<XElement> GroupRows(Book b, Req q)
        {
            DateTime from = From(b, q), to = To(b, q);
            foreach (var g in b.Groups)
            {
                string n = g.S("name");
                var leds = b.LedgersUnder(n).ToList();
                var prim = b.ReservedGroup(n);
                yield return new XElement("GROUP", new XAttribute("NAME", n), X.F(
                    "GRP_NAME", n, "GRP_ALIAS", "", "PARENT", Book.ParentOut(g.S("parent")), "PARENT_ID", Book.IdOf(b.G, g.S("parent")),
                    "_PRIMARYGROUP", prim?.S("name"), "PRIMARY_MASTERID", prim?.S("master_id"), "RESERVER_NAME", prim?.S("reserved_name"),
                    "ISDEEMEDPOSITIVE", g.S("deemed_positive"), "DEPTH", Book.Chain(b.G, n).Count().ToString(),
                    "DEBITTOTALS", X.Amt(leds.Sum(l => b.Period(l, from, to, -1))), "CREDITTOTALS", X.Amt(leds.Sum(l => b.Period(l, from, to, 1))),
                    "OVERDUEBILLS", X.Amt(leds.Sum(l => b.Overdue(l, to))), "OPENINGBALANCE", X.Amt(leds.Sum(l => l.D("opening"))),
                    "CLOSINGBALANCE", X.Amt(leds.Sum(l => b.Closing(l, to))), "MASTERID", g.S("master_id"), "ALTERID", g.S("alter_id")),
                    GstList(b, "group", g.I("master_id"), true));
            }
        }

        static IEnumerable<XElement> LedgerRows(Book b, Req q)
        {
            DateTime from = From(b, q), to = To(b, q);
            foreach (var l in b.Ledgers.OrderBy(l => l.I("alter_id")))
            {
                string p = l.S("parent");
                var prim = b.ReservedGroup(p);
                var bills = b.OpBills.Where(x => x.I("ledger_id") == l.I("master_id")).ToList();
                yield return new XElement("LEDGER", new XAttribute("NAME", l.S("name")), X.F(
                    "LED_NAME", l.S("name"), "LED_ALIAS", l.S("alias"), "PARENT", p, "PARENT_ID", Book.IdOf(b.G, p),
                    "_PRIMARYGROUP", prim?.S("name"), "PRIMARY_MASTERID", prim?.S("master_id"),
                    "LED_ADDRESS", string.Join(",", Enumerable.Range(1, 5).Select(i => l.S("address" + i)).Where(s => s != "")),
                    "ISBILLWISEON", l.S("billwise"), "LASTVOUCHERDATE", X.D8(b.LastDate(l)), "COUNTRYNAME", l.S("country"),
                    "PARTYGSTIN", l.S("gstin"), "INCOMETAXNUMBER", l.S("pan"), "LEDGERPHONE", l.S("phone"), "LEDGERMOBILE", l.S("mobile"),
                    "LEDGERCONTACT", l.S("contact"), "LEDSTATENAME", l.S("state"), "LEDSTATECODE", Book.StateCode(l.S("state")),
                    "PRICELEVEL", l.S("price_level"), "EMAIL", l.S("email"), "EMAILCC", l.S("email_cc"), "PINCODE", l.S("pincode"),
                    "OPENINGBALANCE", X.Amt(l.D("opening")), "CLOSINGBALANCE", X.Amt(b.Closing(l, to)),
                    "DEBITTOTALS", X.Amt(b.Period(l, from, to, -1)), "CREDITTOTALS", X.Amt(b.Period(l, from, to, 1)),
                    "OVERDUEBILLS", X.Amt(b.Overdue(l, to)), "BILLCREDITPERIOD", l.S("credit_period"),
                    "CREDITLIMIT", l.S("credit_limit") == "" ? "" : X.Amt(l.D("credit_limit")),
                    "ONACCOUNTVALUE", X.Amt(l.S("billwise") == "Yes" ? l.D("opening") - bills.Sum(x => x.D("amount")) : 0),
                    "TAXTYPE", l.S("tax_type"), "GSTDUTYHEAD", l.S("duty_head"), "RATEOFTAXCALCULATION", l.S("tax_rate") == "" ? "" : X.Num(l.D("tax_rate")),
                    "GSTTYPEOFSUPPLY", l.S("supply_type"), "MASTERID", l.S("master_id"), "ALTERID", l.S("alter_id")),
                    bills.Select(x => new XElement("BILLALLOCATIONS.LIST", X.F("NAME", x.S("name"), "BILLDATE", X.D8(x.T("bill_date")),
                        "OPENINGBALANCE", X.Amt(x.D("amount")), "BILLCREDITPERIOD", x.S("credit_period"), "ISADVANCE", "No"))),
                    GstList(b, "ledger", l.I("master_id"), true));
            }
        }

        static IEnumerable<XElement> VchTypeRows(Book b, Req q) => b.VTypes.Select(t =>
        {
            string n = t.S("name");
            var p = Book.Get(b.VT, t.S("parent"));
            var vs = b.Vchs.Where(v => Book.Eq(v.S("vchtype"), n)).ToList();
            return new XElement("VOUCHERTYPE", new XAttribute("NAME", n), X.F(
                "VCH_NAME", n, "VCH_ALIAS", "", "PARENT", t.S("parent"), "PARENT_ID", p?.S("master_id"), "RESERVED_NAME", p?.S("reserved_name"),
                "SORTPOSITION", t.S("sort_position"), "ISPOSVOUCHER", "No", "DEPTH", Book.Chain(b.VT, n).Count().ToString(),
                "LASTVOUCHERDATE", X.D8(vs.Select(v => v.T("vch_date")).Max()), "TOTALVOUCHERS", vs.Count.ToString(),
                "CANCELLEDVOUCHERS", vs.Count(v => v.S("is_cancelled") == "Yes").ToString(), "MASTERID", t.S("master_id"), "ALTERID", t.S("alter_id")));
        });

        static IEnumerable<XElement> GodownRows(Book b, Req q)
        {
            var to = To(b, q);
            foreach (var g in b.Godowns)
            {
                var s = Book.Sum(b.Items.Select(i => b.Stock(i, g.S("name"), to)));
                yield return new XElement("GODOWN", new XAttribute("NAME", g.S("name")), X.F(
                    "GDN_NAME", g.S("name"), "GDN_ALIAS", "", "PARENT", Book.ParentOut(g.S("parent")), "PARENT_ID", Book.IdOf(b.GD, g.S("parent")),
                    "DEPTH", Book.Chain(b.GD, g.S("name")).Count().ToString(),
                    "OPENINGBALANCE", X.Num(s.OpQ), "OPENINGVALUE", X.Amt(-s.OpV), "CLOSINGBALANCE", X.Num(s.ClQ), "CLOSINGVALUE", X.Amt(-s.ClV),
                    "STKINQTY", X.Num(s.InQ), "INWARDVALUE", X.Amt(-s.InV), "STKOUTQTY", X.Num(s.OutQ), "OUTWARDVALUE", X.Amt(s.OutV),
                    "DEBITTOTALS", X.Amt(-s.InV), "CREDITTOTALS", X.Amt(s.OutV), "MASTERID", g.S("master_id"), "ALTERID", g.S("alter_id")));
            }
        }

        static string Parm(Req q, string name)
        {
            foreach (var p in q.All("PARMVAR"))
            {
                var m = Regex.Match(p.InnerText, "^\\s*" + name + "\\s*:\\s*\\w+\\s*:\\s*\"(.*)\"\\s*$");
                if (m.Success) return m.Groups[1].Value;
            }
            return "";
        }

        static DateTime? D8(string s)
        {
            DateTime d;
            return DateTime.TryParseExact(s, "yyyyMMdd", X.Inv, System.Globalization.DateTimeStyles.None, out d) ? d : (DateTime?)null;
        }

        /// <summary>_TISGDStock: every stock item's stock in the godown named by PARMVAR GName, up to GNTO.</summary>
        static IEnumerable<XElement> GodownStock(Book b, Req q)
        {
            var g = Book.Get(b.GD, Parm(q, "GName"));
            if (g == null) yield break;
            var to = D8(Parm(q, "GNTO")) ?? To(b, q);
            foreach (var i in b.Items)
            {
                var s = b.Stock(i, g.S("name"), to);
                yield return new XElement("STOCKITEM", new XAttribute("NAME", i.S("name")), X.F(
                    "GDNITEM", i.S("name"), "GDNITEMID", i.S("master_id"), "GDNUOM", i.S("base_units"), "GDNNAME", g.S("name"),
                    "GDNOPENING", X.Num(s.OpQ), "GDNOPVALUE", X.Amt(-s.OpV), "GDNCLOSING", X.Num(s.ClQ), "GDNCVALUE", X.Amt(-s.ClV),
                    "GMASTERID", g.S("master_id")));
            }
        }

        /// <summary>Stock groups (items by parent) or stock categories (items by category), with their items' stock summed.</summary>
        static IEnumerable<XElement> StockAgg(Book b, Req q, List<Row> masters, Dictionary<string, Row> d, string itemField, string prefix, string kind)
        {
            var to = To(b, q);
            foreach (var m in masters)
            {
                string n = m.S("name");
                var items = b.Items.Where(i => Book.Under(d, i.S(itemField), n)).ToList();
                var units = items.Select(i => i.S("base_units")).Distinct().ToList();
                Func<decimal, string> qty = v => units.Count == 1 ? X.Qty(v, units[0]) : X.Num(v);
                var s = Book.Sum(items.Select(i => b.Stock(i, null, to)));
                yield return new XElement(prefix == "GRP" ? "STOCKGROUP" : "STOCKCATEGORY", new XAttribute("NAME", n), X.F(
                    prefix + "_NAME", n, prefix + "_ALIAS", "", "PARENT", Book.ParentOut(m.S("parent")), "PARENT_ID", Book.IdOf(d, m.S("parent")),
                    "DEPTH", Book.Chain(d, n).Count().ToString(), "_OPENINGBALANCE", qty(s.OpQ), "_OPENINGVALUE", X.Amt(-s.OpV),
                    "_CLOSINGBALANCE", qty(s.ClQ), "_CLOSINGVALUE", X.Amt(-s.ClV), "_INWARDQUANTITY", qty(s.InQ), "_INWARDVALUE", X.Amt(-s.InV),
                    "_OUTWARDQUANTITY", qty(s.OutQ), "_OUTWARDVALUE", X.Amt(s.OutV), "_DEBITTOTALS", X.Amt(-s.InV), "_CREDITTOTALS", X.Amt(s.OutV),
                    "MASTERID", m.S("master_id"), "ALTERID", m.S("alter_id")), GstList(b, kind, m.I("master_id"), false));
            }
        }

        static IEnumerable<XElement> ItemRows(Book b, Req q)
        {
            var to = To(b, q);
            foreach (var i in b.Items)
            {
                string n = i.S("name"), u = i.S("base_units");
                var s = b.Stock(i, null, to);
                Func<string, Tuple<Row, Row>> last = root => b.VItems.Where(l => Book.Eq(l.S("item"), n)).Select(l => Tuple.Create(l, b.V[l.I("vch_id")]))
                    .Where(x => Book.Live(x.Item2) && b.Root(x.Item2.S("vchtype")) == root && x.Item2.T("vch_date") <= to).OrderBy(x => x.Item2.T("vch_date")).LastOrDefault();
                var ls = last("Sales");
                var lp = last("Purchase");
                var gst = b.GstOf("stockitem", i.I("master_id")).LastOrDefault();
                decimal igst = gst == null ? 0 : gst.D("igst_rate");
                Func<string, string> rate = col => i.S(col) == "" ? "" : X.Rate(i.D(col), u);
                yield return new XElement("STOCKITEM", new XAttribute("NAME", n), X.F(
                    "STK_NAME", n, "STK_ALIAS", i.S("alias"), "PARENT", Book.ParentOut(i.S("parent")), "PARENT_ID", Book.IdOf(b.SG, i.S("parent")),
                    "SCMASTER", Book.IdOf(b.SC, i.S("category")), "MPARTNO", i.S("part_no"), "BASEUNITS", u, "ADDITIONALUNITS", i.S("additional_units"),
                    "LASTSALEPARTY", ls?.Item2.S("party"), "LASTPURCPARTY", lp?.Item2.S("party"),
                    "OPENINGRATE", rate("opening_rate"), "OPENINGBALANCE", X.Qty(s.OpQ, u), "OPENINGVALUE", X.Amt(-s.OpV),
                    "_CLOSINGRATE", X.Rate(s.Cost, u), "_CLOSINGBALANCE", X.Qty(s.ClQ, u), "_CLOSINGVALUE", X.Amt(-s.ClV),
                    "_INWARDQUANTITY", X.Qty(s.InQ, u), "_INWARDVALUE", X.Amt(-s.InV), "_OUTWARDQUANTITY", X.Qty(s.OutQ, u), "_OUTWARDVALUE", X.Amt(s.OutV),
                    "_LASTSALEDATE", X.D8(ls?.Item2.T("vch_date")), "_LASTSALEPRICE", ls == null ? "" : X.Rate(ls.Item1.D("rate"), u),
                    "_LASTSALEQTY", ls == null ? "" : X.Qty(ls.Item1.D("qty"), u),
                    "_LASTPURCDATE", X.D8(lp?.Item2.T("vch_date")), "_LASTPURCPRICE", lp == null ? "" : X.Rate(lp.Item1.D("rate"), u),
                    "_LASTPURCQTY", lp == null ? "" : X.Qty(lp.Item1.D("qty"), u),
                    "AVGPURCPRICE", s.InQ == 0 ? "" : X.Rate(s.InV / s.InQ, u), "AVGSALEPRICE", s.OutQ == 0 ? "" : X.Rate(s.OutV / s.OutQ, u),
                    "STANDARDPRICE", rate("standard_price"), "STANDARDCOST", rate("standard_cost"), "DENOMINATOR", "1", "CONVERSION", "",
                    "GSTTYPEOFSUPPLY", i.S("supply_type"), "MHSN", gst?.S("hsn_code"), "MIGSTDET", X.Num(igst), "MCGSTDET", X.Num(igst / 2),
                    "MSGSTDET", X.Num(igst / 2), "MASTERID", i.S("master_id"), "ALTERID", i.S("alter_id")),
                    new XElement("BATCHALLOCATIONS.LIST", X.F("MFDON", X.D8(i.T("mfd_on")), "EXPIRYPERIOD", i.S("expiry_period"),
                        "GODOWNNAME", i.S("opening_godown"), "BATCHNAME", i.S("opening_batch"))),
                    i.S("mrp") == "" ? null : new XElement("MRPDETAILS.LIST", X.F("FROMDATE", X.D8(b.BooksFrom)),
                        new XElement("MRPRATEDETAILS.LIST", X.F("STATENAME", "Any", "MRPRATE", rate("mrp")))),
                    GstList(b, "stockitem", i.I("master_id"), false));
            }
        }

        /// <summary>Order lines (order_no) or delivery/receipt note lines (tracking_no) with the quantity not yet filled by other vouchers.</summary>
        static IEnumerable<XElement> Pending(Book b, string root)
        {
            string key = root.EndsWith("Order") ? "order_no" : "tracking_no";
            foreach (var l in b.VItems)
            {
                var v = b.V[l.I("vch_id")];
                if (!Book.Live(v) || b.Root(v.S("vchtype")) != root) continue;
                var item = Book.Get(b.I, l.S("item"));
                string u = item?.S("base_units") ?? "";
                foreach (var bt in b.BatchesOfItem[l.I("id")].Where(x => x.S(key) != ""))
                {
                    decimal filled = (from o in b.Batches where Book.Eq(o.S(key), bt.S(key))
                                      let ol = b.VItems.First(x => x.I("id") == o.I("item_id")) let ov = b.V[ol.I("vch_id")]
                                      where Book.Eq(ol.S("item"), l.S("item")) && Book.Live(ov) && b.Root(ov.S("vchtype")) != root
                                      select o.D("qty")).Sum();
                    decimal pending = bt.D("qty") - filled;
                    if (pending < 0) continue;
                    yield return new XElement("TRACKINGLINE", new XAttribute("NAME", bt.S(key)), X.F(
                        "NAME", bt.S(key), "DATE", X.D8(v.T("vch_date")), "LEDGERID", Book.IdOf(b.L, v.S("party")), "STOCKID", item?.S("master_id"),
                        "RATE", X.Rate(l.D("rate"), u), "DISCOUNT", X.Num(l.D("discount")), "OPENINGBALANCE", X.Qty(bt.D("qty"), u),
                        "OPENINGVALUE", X.Amt(Math.Abs(bt.D("amount"))), "CLOSINGBALANCE", X.Qty(pending, u), "CLOSINGVALUE", X.Amt(pending * l.D("rate")),
                        "ORDERID", bt.S("order_no"), "TRACKID", bt.S("tracking_no")));
                }
            }
        }

        /// <summary>BFM_Voucher_numbers: vouchers of the CHILDOF type dated on or after the least_date formula's date.</summary>
        static IEnumerable<XElement> VoucherNumbers(Book b, Req q)
        {
            string type = q.Text("CHILDOF").Trim('"', ' ');
            var least = D8(Regex.Match(q.Formula("least_date"), "\\$\\$Date:\"(\\d{8})\"").Groups[1].Value) ?? b.BooksFrom;
            return b.Vchs.Where(v => Book.Eq(v.S("vchtype"), type) && v.T("vch_date") >= least)
                .Select(v => new XElement("VOUCHER", X.F("MASTERID", v.S("master_id"), "VOUCHERNUMBER", v.S("vch_no"))));
        }

        /// <summary>Profit and Loss or Balance Sheet: name / amount element pairs straight under ENVELOPE.</summary>
        static string Report(Book b, Req q, bool pl)
        {
            DateTime from = From(b, q), to = To(b, q);
            bool explode = X.YesNo(q.Text("EXPLODEFLAG")) == "Yes";
            var env = new XElement("ENVELOPE");
            Action<string, decimal?, decimal?> add = (name, main, sub) =>
            {
                string m = main.HasValue ? X.Amt(main.Value) : "", s = sub.HasValue ? X.Amt(sub.Value) : "";
                var nameEl = new XElement("DSPACCNAME", new XElement("DSPDISPNAME", name));
                if (pl) env.Add(nameEl, new XElement("PLAMT", new XElement("PLSUBAMT", s), new XElement("BSMAINAMT", m)));
                else env.Add(new XElement("BSNAME", nameEl), new XElement("BSAMT", new XElement("BSSUBAMT", s), new XElement("BSMAINAMT", m)));
            };
            if (pl) add("Opening Stock", -b.OpeningStock(from), null);
            foreach (var g in b.Groups.Where(g => g.S("parent") == "" && g.I("revenue") == (pl ? 1 : 0)))
            {
                string n = g.S("name");
                decimal stock = !pl && n == "Current Assets" ? -b.StockValue(to) : 0;
                Func<Row, decimal> amt = l => pl ? b.Period(l, from, to, 0) : b.Closing(l, to);
                var leds = b.LedgersUnder(n).ToList();
                if (leds.Count == 0 && stock == 0) continue;
                add(n, leds.Sum(amt) + stock, null);
                if (!explode) continue;
                foreach (var sub in b.Groups.Where(x => Book.Eq(x.S("parent"), n)))
                    add(sub.S("name"), null, b.LedgersUnder(sub.S("name")).Sum(amt));
                foreach (var l in leds.Where(l => Book.Eq(l.S("parent"), n)))
                    add(l.S("name"), null, amt(l));
                if (stock != 0) add("Closing Stock", null, stock);
            }
            if (pl) add("Closing Stock", b.StockValue(to), null);
            else add("Profit & Loss A/c", b.Profit(b.BooksFrom, to), null);
            return X.Ser(env);
        }

        /// <summary>ZZ_VoucherSchema: vouchers of the type in the XMLTag of LINE ZZ_VoucherInfo, for the company GUID of CompanyFilter.</summary>
        static string Vouchers(Book b, Req q)
        {
            var line = q.All("LINE").FirstOrDefault(e => e.GetAttribute("NAME") == "ZZ_VoucherInfo");
            string tag = line == null ? "" : X.ChildText(line, "XMLTag").Trim('"').ToUpperInvariant();
            string guid = Regex.Match(q.Formula("CompanyFilter"), "\"([^\"]*)\"\\s*$").Groups[1].Value;
            var env = new XElement("ENVELOPE");
            if (tag == "" || !Open(b) || !Book.Eq(guid, b.Co.S("guid"))) return X.Ser(env);
            Func<string, DateTime?> parm = n => D8(Regex.Match(q.All("PARMVAR").FirstOrDefault(e => e.GetAttribute("NAME") == n)?.InnerText ?? "", "\"(\\d{8})\"").Groups[1].Value);
            DateTime from = parm("fromDate") ?? b.BooksFrom, to = parm("toDate") ?? b.DefaultTo;
            var conds = q.Conditions();
            foreach (var v in b.Vchs.Where(v => b.Root(v.S("vchtype")).Replace(" ", "").ToUpperInvariant() == tag && v.T("vch_date") >= from && v.T("vch_date") <= to))
            {
                var row = VoucherRow(b, v, tag);
                if (conds.All(c => c.Test(row))) env.Add(row);
            }
            return X.Ser(env);
        }

        static XElement VoucherRow(Book b, Row v, string tag)
        {
            var vt = Book.Get(b.VT, v.S("vchtype"));
            var party = Book.Get(b.L, v.S("party"));
            int id = v.I("master_id");
            var lines = b.LinesOfVch[id].ToList();
            var pl = lines.FirstOrDefault(l => l.S("item_id") == "" && Book.Eq(l.S("ledger"), v.S("party")));
            var e = new XElement(tag, X.F(
                "VOUCHERMASTERID", v.S("master_id"), "ALTERID", v.S("alter_id"), "VOUCHERNUMBER", v.S("vch_no"), "DATE", X.Dmy(v.T("vch_date")),
                "REFERENCEDATE", X.Dmy(v.T("reference_date")), "VOUCHERTYPE", v.S("vchtype"), "VOUCHERTYPEID", vt?.S("master_id"),
                "VCHTYPEPARENT", b.Root(v.S("vchtype")), "VCHTYPERESERVEDNAME", vt?.S("reserved_name"), "PARTYNAME", v.S("party"),
                "PARTYLEDGERNAME", v.S("party"), "VCHPARTYID", party?.S("master_id"), "VCHPARTYPARENT", party?.S("parent"),
                "AMOUNT", X.Amt(pl != null ? pl.D("amount") : lines.Where(l => l.D("amount") < 0).Sum(l => l.D("amount"))), "BLDT", ""));
            foreach (var t in VchText) e.Add(new XElement(t[2], v.S(t[0])));
            foreach (var t in VchLists) e.Add(new XElement(t[3], v.S(t[0])));
            var led = lines.Where(l => l.S("item_id") == "").Select(l => LineEl(b, v, l, "LEDGERENTRIES")).ToList();
            if (led.Count > 0) e.Add(new XElement("LEDGERENTRIES.LIST", led));
            var inv = b.ItemsOfVch[id].Select(i => ItemEl(b, v, i)).ToList();
            if (inv.Count > 0) e.Add(new XElement("INVENTORYENTRIES.LIST", inv));
            return e;
        }

        static XElement LineEl(Book b, Row v, Row l, string tag)
        {
            var m = Book.Get(b.L, l.S("ledger"));
            var e = new XElement(tag, X.F("VOUCHERMASTERID", v.S("master_id"), "ALTERID", v.S("alter_id"), "LEDGERID", m?.S("master_id"),
                "LEDGERNAME", l.S("ledger"), "LEDGERAMOUNT", X.Amt(l.D("amount")), "TAXTYPE", m?.S("tax_type"),
                "BASICRATEOFINVOICETAX", m == null || m.S("tax_rate") == "" ? "" : X.Num(m.D("tax_rate")), "GSTDUTYHEAD", m?.S("duty_head")));
            var bills = b.BillsOfLine[l.I("id")].ToList();
            if (bills.Count == 0 || m == null) return e;
            var known = b.BillsOf(m, v.T("vch_date").Value);
            e.Add(new XElement("BILLALLOCATIONNS.LIST", bills.Select(x =>
            {
                Bill o;
                known.TryGetValue(x.S("name"), out o);
                return new XElement("BILLALLOCATIONS", X.F("BILLID", x.S("id"), "BILLNAME", x.S("name"), "BILLLEDGERID", m.S("master_id"),
                    "BILLDATE", X.Dmy(o?.Date ?? v.T("vch_date")), "BILLTYPE", x.S("bill_type"), "BILLAMOUNT", X.Amt(x.D("amount")),
                    "BILLDUEDATE", x.S("credit_period")));
            })));
            return e;
        }

        static XElement ItemEl(Book b, Row v, Row i)
        {
            var m = Book.Get(b.I, i.S("item"));
            string u = m?.S("base_units") ?? "";
            var gst = m == null ? null : b.GstOf("stockitem", m.I("master_id")).LastOrDefault();
            return new XElement("INVENTORYENTRIES", X.F(
                "STOCKITEMID", m?.S("master_id"), "STOCKITEMNAME", i.S("item"), "STOCKITEMPARENT", m?.S("parent"),
                "STOCKITEMAMOUNT", X.Amt(i.D("amount")), "STOCKITEMRATE", X.Rate(i.D("rate"), u), "ACTUALQUANTITY", X.Qty(i.D("actual_qty"), u),
                "BILLEDQTY", X.Qty(i.D("qty"), u), "MRPRATE", m == null || m.S("mrp") == "" ? "" : X.Rate(m.D("mrp"), u),
                "HSNCODE", gst?.S("hsn_code"), "IGSTRATE", gst == null ? "" : X.Num(gst.D("igst_rate")),
                "DISCOUNTRATE", i.D("discount") == 0 ? "" : X.Num(i.D("discount")), "STOCKITEMDESCRIPTION", i.S("description")),
                new XElement("BATCHALLOCATIONS.LIST", b.BatchesOfItem[i.I("id")].Select(bt => new XElement("BATCHDETAILS", X.F(
                    "SGID", Book.IdOf(b.GD, bt.S("godown")), "DGID", bt.S("dest_godown") == "" ? "0" : Book.IdOf(b.GD, bt.S("dest_godown")), "GODOWNNAME", bt.S("godown"),
                    "DESTGODOWN", bt.S("dest_godown"), "BATCHNAME", bt.S("batch"), "ORDERID", bt.S("order_no"), "TRACKID", bt.S("tracking_no"),
                    "ORDERDUEDATE", bt.S("due_date"), "QTY", X.Qty(bt.D("qty"), u), "ACTUALQTY", X.Qty(bt.D("actual_qty"), u),
                    "AMOUNT", X.Amt(bt.D("amount")))))),
                new XElement("ACCOUNTINGALLOCATIONS.LIST", b.AllocsOfItem[i.I("id")].Select(l => LineEl(b, v, l, "ACCOUNTINGALLOCATIONS"))));
        }
    }
}
