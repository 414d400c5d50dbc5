/*
 * Copies voucher batch details and ledger data into a local SQLite store and offers small lookups
 * over it. insert_batch walks every BATCHDETAILS child of a stock node, resolves godown names,
 * turns relative or calendar dates into stored text, and inserts one batch row per child. Every
 * row is built in the shared _mColumns dictionary, and the shared vch_dt date is moved and then
 * restored. Rate helpers return discount and transaction amounts as strings, and the get_*_info
 * methods read a name and group pair by master id. delete_voucher either deletes a voucher's rows
 * or flags it cancelled, and get_customer_odbc refreshes ledger details from an ODBC source inside
 * one transaction before copying names onto pending orders.
 */
namespace SolveVan
{
    using System;
    using System.Collections.Generic;
    using System.Data.Odbc;
    using System.Data.SQLite;
    using System.Xml;
    using System.Linq;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using System.Net.NetworkInformation;
    using System.Globalization;

    partial class DataTransfer
    {
        #region Insert Batch Items
        ///<summary>
        /// insert batch details
        /// </summary>
        /// <param Name="xn_stock">base node</param>
        /// <param Name="master_id">tally master id</param>
        /// <param Name="alter_id">tally alter id</param>
        /// <param Name="stock_insert_id">insertId in item table</param>
        /// <param Name="insertId">insertId in vch item table</param>
        /// <param Name="stock_id"></param>
        private void insert_batch(XmlNode xn_stock, string master_id, string alter_id, string stock_insert_id, string insertId, string stock_id)
        {
            // The batch table's current column names are read first, so that an upgrade query runs
            // only for a column the table still lacks.
            List<string> columns = new List<string>();
            setup_pragma(columns, Variables.tb_voucher_item_batch);
            CompanyUpdates ccs = new CompanyUpdates();
            foreach (var a1 in ccs.vch_item_batch_quries)
            {
                if (columns.Count() > 0 && !is_existing(columns, a1.column))
                {
                    d_db.execute_non_query(a1.query);
                }
            }

            // A stock node with no BATCHDETAILS child inserts nothing.
            if (xn_stock.SelectSingleNode("BATCHDETAILS") != null)
            {
                XmlNodeList xnl = xn_stock.SelectNodes("BATCHDETAILS");
                if (xnl.Count > 0)
                {
                    // base_dt keeps the voucher date because the relative-date branches below move
                    // the shared vch_dt field. It is put back before each later date group and
                    // again at the end of every child, so no child inherits a moved date.
                    DateTime base_dt = vch_dt;
                    foreach (XmlNode node in xnl)
                    {
                        // _mColumns is a shared field, cleared here so each batch child builds
                        // exactly one fresh row.
                        _mColumns.Clear();
                        _mColumns.Add(Variables.guid, formatValues(guid));
                        JObject rulez = new JObject();
                        rulez[Variables.master_id] = read_from_xml_text(node, "SGID");
                        // The source godown name comes from the temporary godown table, matched by
                        // the SGID master id, with the XML GODOWNNAME passed as the last argument
                        // of the lookup.
                        _mColumns.Add(Variables.gn_name, formatValues(d_db.get_single_value(Variables.tb_temp_godowns, Variables.gn_name, rulez, read_from_xml_text(node, "GODOWNNAME"))));
                        _mColumns.Add(Variables.batch_name, formatValues(read_from_xml_text(node, "BATCHNAME")));
                        // The same rule object is reused for the destination godown, with its
                        // master id switched to DGID.
                        rulez.Remove(Variables.master_id);
                        rulez[Variables.master_id] = read_from_xml_text(node, "DGID");
                        _mColumns.Add(Variables.dest_gn_name, formatValues(d_db.get_single_value(Variables.tb_temp_godowns, Variables.gn_name, rulez, read_from_xml_text(node, "DESTGODOWN"))));

                        // The raw godown ids are stored next to the resolved names.
                        _mColumns.Add(Variables.gn_id, formatValues(read_from_xml_text(node, "SGID")));
                        _mColumns.Add(Variables.dest_gn_id, formatValues(read_from_xml_text(node, "DGID")));
                        _mColumns.Add(Variables.order_id, formatValues(read_from_xml_text(node, "ORDERID")));
                        _mColumns.Add(Variables.track_id, formatValues(read_from_xml_text(node, "TRACKID")));

                        // ORDERDUEDATE is either a span such as "n Days", "n Weeks", "n Months" or
                        // "n Years" counted from the voucher date, or a calendar date. Empty text
                        // is stored unchanged.
                        string order_dueDate = read_from_xml_text(node, "ORDERDUEDATE");
                        if (order_dueDate != "")
                        {
                            if (order_dueDate.Contains("Days"))
                            {
                                // A relative due date such as "10 Days" moves the shared voucher
                                // date forward by that count and stores the result as yyyy-MM-dd.
                                // vch_dt is restored afterwards, so other relative dates in this
                                // node and in later batch nodes count from the voucher date. For example, a
                                // voucher dated 2020-01-01 with "10 Days" gives 2020-01-11.
                                vch_dt = vch_dt.AddDays(Convert.ToInt32(order_dueDate.Replace(" Days", "")));
                                order_dueDate = vch_dt.ToString("yyyy-MM-dd");
                            }
                            else if (order_dueDate.Contains("Weeks"))
                            {
                                // Weeks become days times seven, so "2 Weeks" on a voucher dated
                                // 2020-01-01 gives 2020-01-15.
                                vch_dt = vch_dt.AddDays(Convert.ToInt32(order_dueDate.Replace(" Weeks", "")) * 7);
                                order_dueDate = vch_dt.ToString("yyyy-MM-dd");
                            }
                            else if (order_dueDate.Contains("Months"))
                            {
                                // AddMonths keeps the day where it can and clamps to the month's
                                // end, so "1 Months" from 2020-01-31 gives 2020-02-29.
                                vch_dt = vch_dt.AddMonths(Convert.ToInt32(order_dueDate.Replace(" Months", "")));
                                order_dueDate = vch_dt.ToString("yyyy-MM-dd");
                            }
                            else if (order_dueDate.Contains("Years"))
                            {
                                // AddYears clamps 29 February to 28 February in a non-leap year.
                                vch_dt = vch_dt.AddYears(Convert.ToInt32(order_dueDate.Replace(" Years", "")));
                                order_dueDate = vch_dt.ToString("yyyy-MM-dd");
                            }
                            else
                            {
                                // An absolute date may use a separator other than '-'. The first
                                // symbol found is swapped for '-' so the year part can be found at
                                // index 2 after the split. A text with no symbol is left as it is.
                                string symbol = NewDetails.get_symbols(order_dueDate);
                                symbol = symbol != "" ? symbol.Substring(0, 1) : symbol;
                                if (symbol != "" && symbol != "-" && order_dueDate.Contains(symbol))
                                {
                                    order_dueDate = order_dueDate.Replace(symbol, "-");
                                }
                                // A two-digit year part means the text is parsed with the d-MMM-yy
                                // pattern, and anything else uses d-MMM-yyyy. The date is read
                                // again from the XML node rather than taken from the rewritten
                                // string. A text with fewer than three '-' parts after the rewrite
                                // uses d-MMM-yyyy too.
                                if (NewDetails.split(order_dueDate, '-', 2).Length == 2)
                                {
                                    order_dueDate = read_from_xml_date(node, "ORDERDUEDATE", "d-MMM-yy");
                                }
                                else
                                {
                                    order_dueDate = read_from_xml_date(node, "ORDERDUEDATE", "d-MMM-yyyy");
                                }
                            }
                        }
                        // A span is stored as yyyy-MM-dd, and a calendar date as whatever
                        // read_from_xml_date returns for the chosen pattern.
                        _mColumns.Add(Variables.order_due_Date, formatValues(order_dueDate));
                        _mColumns.Add(Variables.item_id, formatValues(stock_insert_id));
                        _mColumns.Add(Variables.bb_qty, formatValues(read_from_xml_text(node, "QTY")));
                        _mColumns.Add(Variables.ba_qty, formatValues(read_from_xml_text(node, "ACTUALQTY")));
                        // AMOUNT goes through remove_multi_currency before it is stored.
                        _mColumns.Add(Variables.amt, formatValues(NewDetails.remove_multi_currency(read_from_xml_text(node, "AMOUNT"))));
                        // Expiry is counted from the manufacture date when one is given. Otherwise
                        // it is counted from the voucher date.
                        vch_dt = base_dt;
                        // date_mfd starts at the voucher date and becomes the base that a relative
                        // expiry is counted from.
                        DateTime date_mfd = vch_dt;
                        string stock_ed = read_from_xml_text(node, "STOCKEXPIRY");
                        string stock_mfd = read_from_xml_text(node, "STOCKMFD");
                        string stkprd = read_from_xml_text(node, "STOCKPRECDATE");
                        // STOCKMFD follows the same span and calendar rules as the due date. Any
                        // shift of vch_dt here is undone before the preceding date is worked out.
                        if (stock_mfd != "")
                        {
                            if (stock_mfd.Contains("Days"))
                            {
                                vch_dt = vch_dt.AddDays(Convert.ToInt32(stock_mfd.Replace(" Days", "")));
                                stock_mfd = vch_dt.ToString("yyyy-MM-dd");
                            }
                            else if (stock_mfd.Contains("Weeks"))
                            {
                                vch_dt = vch_dt.AddDays(Convert.ToInt32(stock_mfd.Replace(" Weeks", "")) * 7);
                                stock_mfd = vch_dt.ToString("yyyy-MM-dd");
                            }
                            else if (stock_mfd.Contains("Months"))
                            {
                                vch_dt = vch_dt.AddMonths(Convert.ToInt32(stock_mfd.Replace(" Months", "")));
                                stock_mfd = vch_dt.ToString("yyyy-MM-dd");
                            }
                            else if (stock_mfd.Contains("Years"))
                            {
                                vch_dt = vch_dt.AddYears(Convert.ToInt32(stock_mfd.Replace(" Years", "")));
                                stock_mfd = vch_dt.ToString("yyyy-MM-dd");
                            }
                            else
                            {
                                // The separator is normalised as for the due date, and the year
                                // part is taken from index 2 of the '-' split to choose between
                                // the two- and four-digit year patterns.
                                string symbol = NewDetails.get_symbols(stock_mfd);
                                symbol = symbol.Substring(0, 1);
                                if (symbol != "" && symbol != "-" && stock_mfd.Contains(symbol))
                                {
                                    stock_mfd = stock_mfd.Replace(symbol, "-");
                                }
                                if (stock_mfd.Split('-')[2].Length == 2)
                                {
                                    stock_mfd = read_from_xml_date(node, "STOCKMFD", "d-MMM-yy");
                                }
                                else
                                {
                                    stock_mfd = read_from_xml_date(node, "STOCKMFD", "d-MMM-yyyy");
                                }
                            }
                            // The manufacture text, whether from a span or from the XML, is parsed
                            // back with the yyyy-MM-dd pattern in the invariant culture. Parsing
                            // succeeds only when the text has exactly that form.
                            date_mfd = System.DateTime.ParseExact(stock_mfd, "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
                        }
                        // A relative expiry counts from the manufacture date. For example, on a
                        // voucher dated 2020-01-01, STOCKMFD "5 Days" and STOCKEXPIRY "1 Months"
                        // give 2020-01-06 and 2020-02-06. With no STOCKMFD, the same expiry gives
                        // 2020-02-01.
                        if (stock_ed != "")
                        {
                            if (stock_ed.Contains("Days"))
                            {
                                date_mfd = date_mfd.AddDays(Convert.ToInt32(stock_ed.Replace(" Days", "")));
                                stock_ed = date_mfd.ToString("yyyy-MM-dd");
                            }
                            else if (stock_ed.Contains("Weeks"))
                            {
                                date_mfd = date_mfd.AddDays(Convert.ToInt32(stock_ed.Replace(" Weeks", "")) * 7);
                                stock_ed = date_mfd.ToString("yyyy-MM-dd");
                            }
                            else if (stock_ed.Contains("Months"))
                            {
                                date_mfd = date_mfd.AddMonths(Convert.ToInt32(stock_ed.Replace(" Months", "")));
                                stock_ed = date_mfd.ToString("yyyy-MM-dd");
                            }
                            else if (stock_ed.Contains("Years"))
                            {
                                date_mfd = date_mfd.AddYears(Convert.ToInt32(stock_ed.Replace(" Years", "")));
                                stock_ed = date_mfd.ToString("yyyy-MM-dd");
                            }
                            else
                            {
                                // A calendar expiry is read straight from the XML and does not
                                // depend on date_mfd.
                                string symbol = NewDetails.get_symbols(stock_ed);
                                symbol = symbol.Substring(0, 1);
                                if (symbol != "" && symbol != "-" && stock_ed.Contains(symbol))
                                {
                                    stock_ed = stock_ed.Replace(symbol, "-");
                                }
                                if (stock_ed.Split('-')[2].Length == 2)
                                {
                                    stock_ed = read_from_xml_date(node, "STOCKEXPIRY", "d-MMM-yy");
                                }
                                else
                                {
                                    stock_ed = read_from_xml_date(node, "STOCKEXPIRY", "d-MMM-yyyy");
                                }
                            }
                        }
                        // The preceding date follows the same rules as the due date and also
                        // counts from the voucher date.
                        vch_dt = base_dt;
                        // For example, STOCKPRECDATE "3 Weeks" on a voucher dated 2020-01-01 gives
                        // 2020-01-22, whatever STOCKMFD held.
                        if (stkprd != "")
                        {
                            if (stkprd.Contains("Days"))
                            {
                                vch_dt = vch_dt.AddDays(Convert.ToInt32(stkprd.Replace(" Days", "")));
                                stkprd = vch_dt.ToString("yyyy-MM-dd");
                            }
                            else if (stkprd.Contains("Weeks"))
                            {
                                vch_dt = vch_dt.AddDays(Convert.ToInt32(stkprd.Replace(" Weeks", "")) * 7);
                                stkprd = vch_dt.ToString("yyyy-MM-dd");
                            }
                            else if (stkprd.Contains("Months"))
                            {
                                vch_dt = vch_dt.AddMonths(Convert.ToInt32(stkprd.Replace(" Months", "")));
                                stkprd = vch_dt.ToString("yyyy-MM-dd");
                            }
                            else if (stkprd.Contains("Years"))
                            {
                                vch_dt = vch_dt.AddYears(Convert.ToInt32(stkprd.Replace(" Years", "")));
                                stkprd = vch_dt.ToString("yyyy-MM-dd");
                            }
                            else
                            {
                                string symbol = NewDetails.get_symbols(stkprd);
                                symbol = symbol.Substring(0, 1);
                                if (symbol != "" && symbol != "-" && stkprd.Contains(symbol))
                                {
                                    stkprd = stkprd.Replace(symbol, "-");
                                }
                                if (stkprd.Split('-')[2].Length == 2)
                                {
                                    stkprd = read_from_xml_date(node, "STOCKPRECDATE", "d-MMM-yy");
                                }
                                else
                                {
                                    stkprd = read_from_xml_date(node, "STOCKPRECDATE", "d-MMM-yyyy");
                                }
                            }
                        }
                        // All three dates are added only after every conversion, so each column
                        // holds the converted text or the empty string.
                        _mColumns.Add(Variables.ex_date, formatValues(stock_ed));
                        _mColumns.Add(Variables.mf_date, formatValues(stock_mfd));
                        _mColumns.Add(Variables.prec_date, formatValues(stkprd));
                        _mColumns.Add(Variables.prec_qty, formatValues(read_from_xml_text(node, "STOCKPCQTY")));
                        _mColumns.Add(Variables.prec_reason, formatValues(read_from_xml_text(node, "STOCKPRECREASON")));
                        _mColumns.Add(Variables.stock_id, formatValues(stock_id));
                        _mColumns.Add(Variables.vch_id, formatValues(insertId));
                        _mColumns.Add(Variables.master_id, formatValues(master_id));
                        _mColumns.Add(Variables.alter_id, formatValues(alter_id));
                        // The creation stamp separates every part with a dash, for example
                        // 2020-01-01-13-05-09.
                        _mColumns.Add(Variables.c_time, formatValues(DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss")));
                        d_db.insert(Variables.tb_voucher_item_batch, _mColumns);
                        // Restoring vch_dt here means the next batch child, and the caller after
                        // the loop, see the original voucher date.
                        vch_dt = base_dt;
                    }
                }
            }

        }
        #endregion
        #region Set Transaction Rate
        /// <summary>
        /// Multiplies the leading number of a quantity text by a rate and returns the product as
        /// text. Quotes are stripped from both inputs first. A product is made only when the rate
        /// is not "0" and the quantity holds a space, so "5 Nos" and "12.5" give "62.5", while "5"
        /// alone gives "0". Both numbers go through float.Parse with the current culture. On a
        /// parse failure the inputs are logged and "0" is returned.
        /// </summary>
        private string set_trate(string qty, string d_rate)
        {
            string t_rate = "0";
            try
            {
                d_rate = d_rate.Contains("'")?d_rate.Replace("'","") : d_rate;
                qty = qty.Contains("'") ? qty.Replace("'", "") : qty;
                if (d_rate != "0" && qty.Contains(" "))
                {
                    qty = qty.Split(' ')[0];

                    if (qty != "" && d_rate != "")
                    {
                        t_rate = ((float.Parse(qty)) * (float.Parse(d_rate))).ToString();

                    }
                }
            }
            catch (Exception e)
            {
                error("Non valid input (" + qty + ", " + d_rate + ")" + e.Message, company);
            }
            return t_rate;
        }
        #endregion
        #region GET ITEM DESCRIPTION
        /// <summary>
        /// Collects the non-empty inner text of every child that matches the desc path into a JSON
        /// array string, so two lines "Red" and "Large" give ["Red","Large"]. It returns an empty
        /// string when no matching child has any text.
        /// </summary>
        private string item_description_xml(XmlNode xn_stock, string desc)
        {
            JArray des = new JArray();
            string description = string.Empty;
            if (xn_stock.SelectSingleNode(desc) != null)
            {
                XmlNodeList xnl = xn_stock.SelectNodes(desc);
                if (xnl.Count > 0)
                {
                    foreach (XmlNode xnf in xnl)
                    {
                        description = xnf.InnerText.ToString();
                        if (description != string.Empty)
                            des.Add(description);
                        description = string.Empty;
                    }
                }
            }
            if ((des != null) && (des.Count > 0))
                return JsonConvert.SerializeObject(des);
            return "";
        }

        /// <summary>
        /// get discount rate from xml
        /// </summary>
        /// <param Name="xn_stock">base node</param>
        /// <param Name="dis_rate">name of discount</param>
        /// <param Name="rate">name of rate</param>
        /// <returns></returns>
        private string set_drate_xml(XmlNode xn_stock, string dis_rate, string rate)
        {
            // The discount amount is the rate part before the first '/' times the percentage
            // divided by 100. For example, rate "200/Nos" with discount "10" gives 20. Empty
            // values are treated as "0", and either factor being "0" leaves the result at "0".
            string d_rate = "0";
            string t_rate = NewDetails.split(NewDetails.remove_multi_currency(read_from_xml_text(xn_stock, rate)), '/', 0);
            if (t_rate == "")
                t_rate = "0";
            string discount = read_from_xml_text(xn_stock, dis_rate);
            if (discount == "")
                discount = "0";
            if (discount != "" && discount != "0" && t_rate != "" && t_rate != "0")
            {
                float tRate = float.Parse(t_rate);
                float dis = float.Parse(discount);
                d_rate = (tRate * (dis / 100)).ToString();
            }
            return d_rate;
        }
        /// <summary>
        /// get discount percentage from xml tag
        /// </summary>
        /// <param Name="xn_stock"></param>
        /// <param Name="dis"></param>
        /// <returns></returns>
        private string percentage_xml(XmlNode xn_stock, string dis)
        {
            // Adds a percent sign to the discount tag's text, so "10" becomes "10%" and a missing
            // or empty tag becomes "0%".
            string discount = read_from_xml_text(xn_stock, dis);
            if (discount != "")
            {
                discount = discount + "%"; ;
            }
            else
            {
                discount = "0%";
            }
            return discount;
        }
        #endregion
        #region Ledger_stockAccounting_standardCost/standardPrice
        /// <summary>
        /// Each child matching tag gives a PARTYID, whose ledger name and group are looked up and
        /// returned together with that id under the master id key. Every pass replaces the
        /// dictionary, so with several children the result reflects the last one. With no child the
        /// dictionary is empty.
        /// </summary>
        private Dictionary<string, string> stock_aas(XmlNode xn_stock, string tag)
        {
            Dictionary<string, string> aas = new Dictionary<string, string>();
            string masterId = "";
            if (xn_stock.SelectSingleNode(tag) != null)
            {
                XmlNodeList xnl = xn_stock.SelectNodes(tag);
                if (xnl.Count > 0)
                {
                    foreach (XmlNode node in xnl)
                    {
                        masterId = read_from_xml_text(node, "PARTYID");
                        
                        aas = get_ledger_info(masterId);
                        aas.Add(Variables.master_id, masterId);
                    }
                }
            }
            return aas;
        }
        /// <summary>
        /// Works like stock_aas, but reads the party's id from LEDGERID instead of PARTYID.
        /// </summary>
        private Dictionary<string, string> stock_acc_Ledger(XmlNode xn_stock, string tag)
        {
            Dictionary<string, string> aas = new Dictionary<string, string>();
            string masterId = "";
            if (xn_stock.SelectSingleNode(tag) != null)
            {
                XmlNodeList xnl = xn_stock.SelectNodes(tag);
                if (xnl.Count > 0)
                {
                    foreach (XmlNode node in xnl)
                    {
                        masterId = read_from_xml_text(node, "LEDGERID");
                        aas = get_ledger_info(masterId);
                        aas.Add(Variables.master_id, masterId);
                    }
                }
            }
            return aas;
        }
        #endregion
        #region item info
        /// <summary>
        /// Returns an item's name and group by master id, defaulting both to empty strings when no
        /// row matches. The query text ends in "WHERE ?" and is handed to execute_query together
        /// with the master-id rule and "AND". If several rows match, each one clears the
        /// dictionary, so the last row read wins.
        /// </summary>
        private Dictionary<string, string> get_item_info(string stock_id)
        {
            Dictionary<string, string> stock = new Dictionary<string, string>();
            string qry = "SELECT " + Variables.item_name + ", " + Variables.item_group + " FROM " + Variables.tb_item + " WHERE ? ";
            stock.Add(Variables.item_name, "");
            stock.Add(Variables.item_group, "");
            JObject rulez = new JObject();
            rulez[Variables.master_id] = formatValues(stock_id);
            SQLiteDataReader dr = d_db.execute_query(qry, rulez, "AND");
            if (dr.HasRows)
            {
                while (dr.Read())
                {
                    stock.Clear();
                    stock.Add(Variables.item_name, dr[Variables.item_name].ToString());
                    stock.Add(Variables.item_group, dr[Variables.item_group].ToString());
                }
            }
            dr.Close();
            return stock;
        }
        #endregion
        #region Ledger_info
        /// <summary>
        /// Same pattern as get_item_info over the ledger table, returning the customer name and
        /// group for a ledger master id, or two empty strings when nothing matches.
        /// </summary>
        private Dictionary<string, string> get_ledger_info(string private_id)
        {
            Dictionary<string, string> ledger = new Dictionary<string, string>();
            string qry = "SELECT " + Variables.customer_name + ", " + Variables.cus_group + " FROM " + Variables.tb_ledger + " WHERE ? ";
            ledger.Add(Variables.customer_name, "");
            ledger.Add(Variables.cus_group, "");
            JObject rulez = new JObject();
            rulez[Variables.master_id] = formatValues(private_id);
            SQLiteDataReader dr = d_db.execute_query(qry, rulez, "AND");
            if (dr.HasRows)
            {
                while (dr.Read())
                {
                    ledger.Clear();
                    ledger.Add(Variables.customer_name, dr[Variables.customer_name].ToString());
                    ledger.Add(Variables.cus_group, dr[Variables.cus_group].ToString());
                }
            }
            dr.Close();
            return ledger;
        }
        #endregion
        #region voucher_type
        /// <summary>
        /// Same pattern over the voucher type table, returning a type's name and parent by master
        /// id, or two empty strings.
        /// </summary>
        private Dictionary<string, string> get_voucher_type_info(string vch_id)
        {
            Dictionary<string, string> vcst = new Dictionary<string, string>();
            string qry = "SELECT " + Variables.name + ", " + Variables.parent + " FROM " + Variables.tb_voucher_type + " WHERE ? ";
            vcst.Add(Variables.name, "");
            vcst.Add(Variables.parent, "");
            JObject rulez = new JObject();
            rulez[Variables.master_id] = formatValues(vch_id);
            SQLiteDataReader dr = d_db.execute_query(qry, rulez, "AND");
            if (dr.HasRows)
            {
                while (dr.Read())
                {
                    vcst.Clear();
                    vcst.Add(Variables.name, dr[Variables.name].ToString());
                    vcst.Add(Variables.parent, dr[Variables.parent].ToString());
                }
            }
            dr.Close();
            return vcst;
        }
        #endregion
        #region Expected Voucher Types
        /// <summary>
        /// expected voucher type
        /// </summary>
        /// <param Name="type"></param>
        /// <returns></returns>
        private bool type_accept(string type)
        {
            // Thirteen voucher type names are accepted. The match is exact and case-sensitive, so
            // "sales" or "Sales " returns false.
            switch (type)
            {
                case "Sales": return true;
                case "Purchase": return true;
                case "Receipt": return true;
                case "Payment": return true;
                case "Sales Order": return true;
                case "Purchase Order": return true;
                case "Receipt Note": return true;
                case "Delivery Note": return true;
                case "Contra": return true;
                case "Journal": return true;
                case "Debit Note": return true;
                case "Credit Note": return true;
                case "Stock Journal": return true;
                default: return false;
            }
        }

        /// <summary>
        /// get related voucher types
        /// </summary>
        /// <param Name="type"></param>
        /// <returns></returns>
        private bool allocation_type(string type)
        {
            // Seven voucher types, a subset of those in type_accept, return true here. Order, note
            // and contra types do not.
            switch (type)
            {
                case "Sales": return true;
                case "Purchase": return true;
                case "Receipt": return true;
                case "Payment": return true;
                case "Journal": return true;
                case "Debit Note": return true;
                case "Credit Note": return true;
                default: return false;
            }
        }
        #endregion
        #region Mini Master XWEB
        /// <summary>
        /// get minimum master and alter id of company in given date range
        /// </summary>
        /// <param Name="request">TallyXmlRequest</param>
        /// <param Name="alter_param">ALTERID of Vouchers</param>
        /// <param Name="limit">Vouchers ALTERID greater than limit</param>
        /// <returns></returns>
        private string get_mini_master(string request, string alter_param, string limit)
        {
            // The request carries the company, the parsed date range, the alter-id parameter and
            // the lower limit.
            string xml = TallyXmlRequest.build_report_find_alter(company, parse_bfrom, parse_bto, alter_param, limit);
            string xmlString = UseWebRequest(request, xml, false);//get minimum master using given parameters
            // The reply is wrapped in one ENVELOPE element so that several top-level elements
            // still load as a single XML document. It is then converted to JSON for lookup.
            string xml1 = "<ENVELOPE>" + xmlString + "</ENVELOPE>";
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml1);
            JObject cools = (JObject)JObject.Parse(JsonConvert.SerializeXmlNode(doc))["ENVELOPE"];

            if (cools != null)
            {
                // Element names are matched in upper case with spaces removed, so the value comes
                // from ENVELOPE.VCHMAXMINID.ALTERSTART. When that element is absent, or ENVELOPE
                // is empty, the result is "0".
                if (cools.Property("VchMaxMinId".ToUpper().Replace(" ", "")) != null)
                {
                    return cools["VchMaxMinId".ToUpper().Replace(" ", "")]["AlterStart".ToUpper().Replace(" ", "")].ToString();
                }
                else
                {
                    return "0";
                }
            }
            return "0";
        }
        #endregion
        #region NON ACCOUNTING VOUCHER
        /// <summary>
        /// Get Serial Number of each minor type with non accouting voucher
        /// </summary>
        /// <param Name="list">stored serial number of same voucher type in list</param>
        /// <param Name="v">representing vouchers as C,R,J,Y,Z,RC,D,RG,DT,DC,CR & IC </param>
        private void set_non_acc_vouchers(List<int> list, string v)
        {
            // Sorting ascending makes the first and last entries the lowest and highest serial
            // numbers, so [7, 3, 9] stores 3 as id_from and 9 as id_to. The list must hold at
            // least one number, because list[0] is read.
            list.Sort((x, y) => x.CompareTo(y));
            // The log line names only the first letter of v.
            error(("Values are ready to sort to show non accounting vouchers " + (string.IsNullOrEmpty(v) ? "" : "for " + v.Substring(0, 1))).ToUpper(), company);
            JObject tolus = new JObject();
            tolus[Variables.type] = formatValues(v);
            // The row for this type is updated when it exists. Otherwise a new row is inserted
            // with sno "0".
            bool ext = d_db.get_where(Variables.tb_del_vch, tolus);
            Dictionary<string, string> tolu = new Dictionary<string, string>();
            tolu.Add(Variables.id_from, formatValues(list[0].ToString()));
            tolu.Add(Variables.id_to, formatValues(list[list.Count() - 1].ToString()));
            if (ext)
            {
                d_db.update(Variables.tb_del_vch, tolu, tolus);
            }
            else
            {
                tolu.Add(Variables.sno, formatValues("0"));
                tolu.Add(Variables.type, formatValues(v));
                d_db.insert(Variables.tb_del_vch, tolu);
            }
        }
        /// <summary>
        /// set maximum numeric value in voucher type to DEL_VCH table
        /// </summary>
        /// <param Name="lst_value">serial number</param>
        private void set_deleted_id(string lst_value)
        {
            // The value is kept in max_delete and also upserted into the single row whose type is
            // "delete". This replaces the shared _mColumns with a new dictionary.
            max_delete = lst_value;
            JObject nools = new JObject();
            nools[Variables.type] = formatValues("delete");
            bool v = d_db.get_where(Variables.tb_del_vch, nools);
            _mColumns = new Dictionary<string, string>();
            _mColumns.Add(Variables.sno, formatValues(lst_value));
            _mColumns.Add(Variables.type, formatValues("delete"));
            if (v)
            {
                d_db.update(Variables.tb_del_vch, _mColumns, nools);
            }
            else
            {
                d_db.insert(Variables.tb_del_vch, _mColumns);
            }
        }
        /// <summary>
        /// delete vouchers from table
        /// </summary>
        /// <param Name="master_id">tally master id</param>
        /// <param Name="remove_type">remove type</param>
        /// <returns></returns>
        private int delete_voucher(string master_id, string remove_type)
        {
            // With remove_type "4", every row with this master id is deleted from five voucher
            // tables, and bill rows are deleted only when they also have under = "v". The method
            // then returns 0. Any other remove_type is written as is_cancelled on the voucher row,
            // and the update count is returned.
            int ret = 0;
            if (remove_type == "4")
            {
                // The word "table" in this text is swapped for each table name in turn.
                string q = "DELETE FROM table WHERE ? ";
                List<string> tables = new List<string>();
                tables.Add(Variables.tb_vouchers);
                tables.Add(Variables.tb_voucher_ledger);
                tables.Add(Variables.tb_voucher_items);
                tables.Add(Variables.tb_voucher_bank);
                tables.Add(Variables.tb_voucher_item_batch);
                JObject rulez = new JObject();
                rulez.Add(Variables.master_id, formatValues(master_id));
                foreach (var table in tables)
                {
                    d_db.delete_values(q.Replace("table", table), rulez);
                }
                tables = new List<string>();
                tables.Add(Variables.tb_voucher_bills);
                // rulez still holds the master id, so bill rows must match both conditions.
                rulez[Variables.under] = formatValues("v");
                foreach (var table in tables)
                {
                    d_db.delete_values(q.Replace("table", table), rulez);
                }
            }
            else
            {
                List<string> tables = new List<string>();
                tables.Add(Variables.tb_vouchers);
                JObject rulez = new JObject();
                rulez.Add(Variables.master_id, formatValues(master_id));
                Dictionary<string, string> ups = new Dictionary<string, string>();
                ups.Add(Variables.is_cancelled, formatValues(remove_type));
                foreach (var table in tables)
                {
                    ret = d_db.update(table, ups, rulez);
                }
                // Ids are recorded only when a voucher row actually changed: type "2" goes into
                // cancels and type "3" into optionals. master_id must be numeric for
                // Convert.ToInt32.
                if (ret > 0)
                {
                    if (remove_type == "2")
                    {
                        cancels.Add(Convert.ToInt32(master_id));
                    }
                    if (remove_type == "3")
                    {
                        optionals.Add(Convert.ToInt32(master_id));
                    }
                }
            }
            return ret;
        }

        #endregion
        #region ODBC Ledger Fetching Method
        /// <summary>
        /// Reads every ledger of the company from the ODBC source in ascending alter-id order and
        /// updates matching rows in the local voucher-ledger, voucher and ledger tables. It only
        /// updates existing rows and never inserts new ones. The at value is published through
        /// NewDetails.at as a progress stage.
        /// </summary>
        private void get_customer_odbc(string request, int at)
        {
            NewDetails.at = at.ToString();
            addCompany.bg_cpy_add.ReportProgress(0);

            bool in_transaction = false;
            try
            {
                int status = 0;
                int ret = 0;
                _mTallyCon.Open();
                OdbcCommand _cmd = _mTallyCon.CreateCommand();
                string qry = "SELECT $Name, $OnlyAlias, $Parent,$Masterid:groups:$Parent as parent_id,$_primarygroup,$Masterid:Groups:$_Primarygroup as primary_id,$Reservedname:Groups:$_PrimaryGroup as reserved_group, $LedgerContact, $ParentHierarchy,$_Address1, $_Address2, $_Address3, $_Address4, $_Address5, $PriceLevel, $MasterId FROM ";
                qry = NewDetails.query_builder(qry, company, "Ledger");
                // Ascending alter-id order means that when two source rows share a master id, the
                // later one overwrites the earlier.
                qry += " ORDER BY $AlterID ASC ";
                _cmd.CommandText = qry;
                OdbcDataReader _mRead = _cmd.ExecuteReader();
                if (_mRead.HasRows)
                {
                    string ledger_id = "";
                    // The fields field is filled from the reader's columns before any row is read.
                    fields = find_fields(_mRead);
                    // All updates for the fetch run in one SQLite transaction. If an exception is
                    // thrown before the commit, control goes straight to the catch block, which
                    // commits what was written so far.
                    d_db.begin_transaction();
                    in_transaction = true;
                    int a = 0;
                    // a counts the rows read and b is passed with it to setup_progress.
                    int b = _mRead.RecordsAffected;
                    while (_mRead.Read())
                    {
                        a++;
                        // The formatted master id serves as the party id on voucher tables and as
                        // the master id on the ledger table.
                        ledger_id = formatValues(setOdbcValues(_mRead, "$MasterId"));
                        JObject party_where = new JObject();
                        party_where[Variables.party_id] = ledger_id;
                        _mColumns.Clear();
                        _mColumns.Add(Variables.l_name, formatValues(setOdbcValues(_mRead, "$Name")));
                        // Voucher ledger rows take only the new name, while voucher rows take the
                        // name and parent.
                        d_db.update(Variables.tb_voucher_ledger, _mColumns, party_where);
                        _mColumns.Clear();
                        _mColumns.Add(Variables.name, formatValues(setOdbcValues(_mRead, "$Name")));
                        _mColumns.Add(Variables.parent, formatValues(setOdbcValues(_mRead, "$Parent")));
                        d_db.update(Variables.tb_vouchers, _mColumns, party_where);
                        #region OLD
                        _mColumns.Clear();
                        _mColumns.Add(Variables.customer_name, formatValues(setOdbcValues(_mRead, "$Name")));
                        _mColumns.Add(Variables.alias_name, formatValues(setOdbcValues(_mRead, "$OnlyAlias")));
                        _mColumns.Add(Variables.cus_group, formatValues(setOdbcValues(_mRead, "$Parent")));
                        _mColumns.Add(Variables.parent, formatValues(setOdbcValues(_mRead, "$Parent")));
                        _mColumns.Add(Variables.parent_id, formatValues(setOdbcValues(_mRead, "$Masterid:groups:$Parent")));
                        _mColumns.Add(Variables.primary_group, formatValues(setOdbcValues(_mRead, "$_primarygroup")));
                        _mColumns.Add(Variables.primary_group_id, formatValues(setOdbcValues(_mRead, "$Masterid:Groups:$_Primarygroup")));
                        _mColumns.Add(Variables.p_hierarchy, formatValues(setOdbcValues(_mRead, "$ParentHierarchy")));
                        _mColumns.Add(Variables.address, formatValues(format_address(_mRead, "$_Address1", "$_Address2", "$_Address3", "$_Address4", "$_Address5")));
                        _mColumns.Add(Variables.price_list, formatValues(setOdbcValues(_mRead, "$PriceLevel")));
                         _mColumns.Add(Variables.contact_person, formatValues(setOdbcValues(_mRead, "$LedgerContact")));
                        _mColumns.Add(Variables.c_time, formatValues(DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss")));
                        JObject ledger_where = new JObject();
                        ledger_where[Variables.master_id] = ledger_id;
                        ret = d_db.update(Variables.tb_ledger, _mColumns, ledger_where);
                        // status keeps the latest positive update count. A ledger with no local
                        // row is only logged.
                        if (ret > 0)
                        {
                            status = ret;
                        }
                        else
                        {
                            error("Logical error found while inserting Ledger entries", company);
                        }
                        #endregion

                        setup_progress(a, b);
                    }
                    // in_transaction is cleared before the commit so that a failure after this
                    // point does not commit a second time in the catch block.
                    in_transaction = false;
                    d_db.commit();
                }
                else
                {
                    // An empty result still counts as success.
                    status = 1;
                }
                _mRead.Close();
                _cmd.Dispose();
                _mTallyCon.Close();
                // status stays 0 only when rows were read but no ledger update matched any of
                // them. That case is logged as a connection failure, and cont is not set.
                if (status > 0)
                {
                    cont = 1;
                    error(company + " Ledger Updated", company);
                }
                else
                {
                    error("Tally connection failed while importing ledger", company);
                }
                // This runs after the ODBC connection is closed and outside the transaction. Every
                // local ledger copies its name and group onto pending orders that carry its master
                // id as party id.
                string ql = "SELECT " + Variables.customer_name + ", " + Variables.cus_group + ", "+ Variables.master_id+" FROM " + Variables.tb_ledger;
                SQLiteDataReader rd = d_db.execute_query(ql, null, null);
                if (rd.HasRows)
                {
                    while (rd.Read())
                    {
                        _mColumns.Clear();
                        _mColumns.Add(Variables.name, formatValues(rd[Variables.customer_name].ToString()));
                        _mColumns.Add(Variables.cus_group, formatValues(rd[Variables.cus_group].ToString()));
                        JObject rgs = new JObject();
                        rgs[Variables.party_id] = formatValues(rd[Variables.master_id].ToString());
                        d_db.update(Variables.tb_pending_order, _mColumns, rgs);
                    }
                }
                rd.Close();
            }
            catch (Exception e)
            {
                // cont = 0 marks the fetch as failed, while the writes made before the exception
                // are kept by the commit below.
                cont = 0;
                if (in_transaction)
                {
                    d_db.commit();
                }
                error("ERROR AT LEDGER FETCHING " + e.ToString(), company);
            }
        }
        #endregion
        #region GET ADDRESS
        /// <summary>
        /// Joins five address columns with commas and skips empty parts, so "12 Main", "", "Town",
        /// "", "600001" give "12 Main,Town,600001". One pass of Replace turns each ",," into ",",
        /// so a part ending in a comma does not double it.
        /// </summary>
        private string format_address(OdbcDataReader _mRead, string a1, string a2, string a3, string a4, string a5)
        {
            string adr_1 = _mRead[a1].ToString() != null && _mRead[a1].ToString() != "" ? _mRead[a1].ToString() + "," : "";
            string adr_2 = _mRead[a2].ToString() != null && _mRead[a2].ToString() != "" ? _mRead[a2].ToString() + "," : "";
            string adr_3 = _mRead[a3].ToString() != null && _mRead[a3].ToString() != "" ? _mRead[a3].ToString() + "," : "";
            string adr_4 = _mRead[a4].ToString() != null && _mRead[a4].ToString() != "" ? _mRead[a4].ToString() + "," : "";
            string adr_5 = _mRead[a5].ToString() != null && _mRead[a5].ToString() != "" ? _mRead[a5].ToString() : "";
            string address = adr_1 + adr_2 + adr_3 + adr_4 + adr_5;
            if (address != "" && address.Contains(",,"))
            {
                address = address.Replace(",,", ",");
            }
            return address;
        }
        #endregion
        private void setup_pragma(List<string> columns, string tb_company)
        {
            string qry = "PRAGMA TABLE_INFO(" + tb_company + ")";
            SQLiteDataReader dr = d_db.execute_query(qry, null, "AND");
            if (dr.HasRows)
            {
                while (dr.Read())
                {
                    columns.Add(dr["name"].ToString());
                }
            }
            dr.Close();
        }
        /// <summary>
        /// check column is existing.
        /// </summary>
        /// <param Name="columns"></param>
        /// <param Name="column"></param>
        /// <returns></returns>
        private bool is_existing(List<string> columns, string column)
        {
            // The match uses List.Contains, so it is exact and case-sensitive.
            return columns.Contains(column);
        }
    }
}
