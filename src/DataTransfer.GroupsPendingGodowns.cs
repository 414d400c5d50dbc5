/*
 * Pulls item groups with their GST rate details, pending receipt and delivery notes, pending
 * purchase and sales orders, godowns and godown-wise stock from an XML service, and writes them
 * into local SQLite tables through d_db. The five fetch methods share one pattern: set
 * NewDetails.at, report zero progress, build a request XML, send it with UseWebRequest, strip
 * "UDF:" prefixes, parse ENVELOPE/BODY/DATA, then turn each DATA child into one _mColumns row
 * inside a transaction. They share the fields _mColumns, cont, company, guid and d_db, and report
 * both success and failure through error. get_godown_xml must run before get_godown_stock_xml,
 * because the stock fetch reads temp_gd and the godown names it stored in tb_temp_godowns.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Text.RegularExpressions;
using System.Linq;

namespace SolveVan
{
    partial class DataTransfer
    {
        #region Item Group
        /// <summary>
        /// Fetches stock groups and stores one item group row per DATA child, plus one GST detail
        /// row per state entry under that group. The old group rows and the "Stockgroup" GST rows
        /// are deleted only after a parsed ENVELOPE arrives, so a failed request leaves the
        /// previous data in place. cont is set to 1 only when at least one group row was inserted,
        /// and to 0 when anything throws.
        /// </summary>
        void get_item_group_xml(string request, int at)
        {
            // NewDetails.at carries the caller's step index as text, and ReportProgress(0)
            // restarts the bar, so progress for this step begins at zero before any network work.
            NewDetails.at = at.ToString();
            addCompany.bg_cpy_add.ReportProgress(0);
            JObject del_tb = new JObject();
            del_tb[Variables.type] = formatValues("Stockgroup");
            List<string> pragma = new List<string>();
            setup_pragma(pragma, Variables.tb_item_group);
            foreach (Queries q in new CompanyUpdates().stockgroup_quries)
            {
                if (pragma.Count() > 0)
                {
                    if (!is_existing(pragma, q.column))
                        d_db.execute_non_query(q.query);
                }
            }
            // count takes every insert result, including the GST inserts. item_group_success is
            // updated only from group-row inserts and decides the final success message.
            int count = 0, item_group_success = 0;

            try
            {
                // The request covers company and the parse_bfrom to parse_bto period. The same
                // window is used by the godown and godown stock requests.
                String grpxml = TallyXmlRequest.build_itemgroup_number_request(company, parse_bfrom, parse_bto);
                string return_value = UseWebRequest(request, grpxml, false);
                // A response that is empty or does not start with '<' is dropped here with no
                // message, and nothing in the database changes.
                if (return_value != "" && return_value.StartsWith("<"))
                {
                    // Removing "UDF:" turns prefixed tags into plain names. An undeclared
                    // namespace prefix would make LoadXml throw, and the catch would then log the
                    // error and set cont to 0.
                    return_value = return_value.Contains("UDF:") ? return_value.Replace("UDF:", "") : return_value;
                    string regex = "";
                    return_value = Regex.Replace(return_value, regex, string.Empty, RegexOptions.Compiled);
                    XmlDocument xmldoc = new XmlDocument();
                    // With a null XmlResolver, LoadXml does not fetch external DTDs or entities
                    // referenced by the response text.
                    xmldoc.XmlResolver = null;
                    xmldoc.LoadXml(return_value);
                    // Only a document whose first node is ENVELOPE is used. The InnerXml of
                    // ENVELOPE/BODY/DATA is parsed again as its own document, so DATA must hold
                    // exactly one root element; each child of that root becomes one row.
                    if (xmldoc.FirstChild.Name == "ENVELOPE")
                    {
                        String datastring = xmldoc["ENVELOPE"]["BODY"]["DATA"].InnerXml;
                        XmlDocument datadoc = new XmlDocument();
                        datadoc.XmlResolver = null;
                        datadoc.LoadXml(datastring);
                        XmlElement data_xml = datadoc.DocumentElement;
                        int x = data_xml.ChildNodes.Count;
                        // The clear happens even when x is 0. A valid but empty response therefore
                        // leaves both the group table and the Stockgroup GST rows empty, and no
                        // message is logged.
                        if (d_db.has_rows(Variables.tb_item_group))
                        {
                            d_db.delete(Variables.tb_item_group);
                            d_db.delete_values(defult_del_gst, del_tb);
                        }

                        if (x > 0)
                        {
                            // One transaction spans every group and GST insert for this response.
                            // Any exception inside it reaches the catch, which calls rollback.
                            d_db.begin_transaction();
                            for (int i = 0; i < x; i++)
                            {
                                // _mColumns is a shared field, so it is cleared before each row;
                                // otherwise keys left from the previous row or its GST rows would
                                // carry over.
                                _mColumns.Clear();
                                XmlNode node = data_xml.ChildNodes[i];

                                // guid is the same field value on every row, which tags all rows
                                // of this run with one identifier.
                                _mColumns.Add(Variables.guid, formatValues(guid));
                                _mColumns.Add(Variables.name, formatValues(read_from_xml_text(node, "GRP_NAME")));
                                _mColumns.Add(Variables.parent, formatValues(read_from_xml_text(node, "PARENT")));
                                _mColumns.Add(Variables.parent_id, formatValues(read_from_xml_text(node, "PARENT_ID")));
                                _mColumns.Add(Variables.alias_name, formatValues(read_from_xml_text(node, "GRP_ALIAS")));
                                String parent = read_from_xml_text(node, "PARENT");
                                // When PARENT equals the literal compared here, p_hierarchy is
                                // stored empty; any other parent name is stored as the hierarchy
                                // unchanged.
                                _mColumns.Add(Variables.p_hierarchy, formatValues(parent == "\u0004 Primary" ? "" : parent));
                                _mColumns.Add(Variables.depth, formatValues(read_from_xml_text(node, "DEPTH")));
                                // The opening balance first passes remove_multi_currency, then
                                // keeps only the first space-separated token, so a value such as
                                // "25 Nos" is stored as "25".
                                String ob = read_from_xml_text(node, "_OPENINGBALANCE");
                                ob = NewDetails.remove_multi_currency(ob);
                                ob = NewDetails.split(ob, ' ', 0);
                                _mColumns.Add(Variables.opening_balance, formatValues(ob));
                                _mColumns.Add(Variables.opening_value, formatValues(NewDetails.remove_multi_currency(read_from_xml_text(node, "_OPENINGVALUE"))));
                                String cb = read_from_xml_text(node, "_CLOSINGBALANCE");
                                cb = NewDetails.remove_multi_currency(cb);
                                cb = NewDetails.split(cb, ' ', 0);
                                _mColumns.Add(Variables.closing, formatValues(cb));
                                _mColumns.Add(Variables.closing_value, formatValues(NewDetails.remove_multi_currency(read_from_xml_text(node, "_CLOSINGVALUE"))));
                                String tpqty = read_from_xml_text(node, "_INWARDQUANTITY");
                                tpqty = NewDetails.split(tpqty, ' ', 0);
                                _mColumns.Add(Variables.purchase_qty, formatValues(tpqty));
                                _mColumns.Add(Variables.purchase_value, formatValues(NewDetails.remove_multi_currency(read_from_xml_text(node, "_INWARDVALUE"))));
                                String tsqty = read_from_xml_text(node, "_OUTWARDQUANTITY");
                                tsqty = NewDetails.split(tsqty, ' ', 0);
                                _mColumns.Add(Variables.sale_qty, formatValues(tsqty));
                                _mColumns.Add(Variables.sale_value, formatValues(NewDetails.remove_multi_currency(read_from_xml_text(node, "_OUTWARDVALUE"))));
                                String m = read_from_xml_text(node, "MASTERID");
                                _mColumns.Add(Variables.master_id, formatValues(m));
                                _mColumns.Add(Variables.alter_id, formatValues(read_from_xml_text(node, "ALTERID")));
                                // The creation time uses dashes between every part,
                                // "yyyy-MM-dd-HH-mm-ss". The pending and godown stock inserts use
                                // "yyyy-MM-dd HH:mm:ss" instead.
                                _mColumns.Add(Variables.c_time, formatValues(DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss")));

                                // insert returns a count. Only a positive result lets this group's
                                // GST details be read, so a group that fails to insert gets no GST
                                // rows.
                                count = d_db.insert(Variables.tb_item_group, _mColumns);
                                if (count > 0)
                                {
                                    item_group_success = count;
                                    // The GST data is nested in three levels: GSTDETAILS.LIST
                                    // holds STATEWISEDETAILS.LIST, which holds RATEDETAILS.LIST. A
                                    // list node with no child nodes is skipped at each level.
                                    if (node.SelectSingleNode("GSTDETAILS.LIST") != null && node.SelectSingleNode("GSTDETAILS.LIST").HasChildNodes)
                                    {
                                        XmlNodeList gst_list_node = node.SelectNodes("GSTDETAILS.LIST");
                                        if (gst_list_node.Count > 0)
                                        {
                                            foreach (XmlNode gst in gst_list_node)
                                            {
                                                // The applicable-from date and the HSN code are read
                                                // once per GSTDETAILS.LIST entry and copied into
                                                // every state row beneath it.
                                                string gst_from_date = read_from_xml_date(gst, "APPLICABLEFROM", "yyyyMMdd");
                                                string gst_hsn_code = read_from_xml_text(gst, "HSNCODE");
                                                if (gst.SelectSingleNode("STATEWISEDETAILS.LIST") != null && gst.SelectSingleNode("STATEWISEDETAILS.LIST").HasChildNodes)
                                                {
                                                    foreach (XmlNode state_node in gst.SelectNodes("STATEWISEDETAILS.LIST"))
                                                    {
                                                        string state = read_from_xml_text(state_node, "STATENAME");

                                                        // Clearing here is possible because the group row
                                                        // was already inserted. Each state row starts empty
                                                        // and receives only the rate columns its own
                                                        // RATEDETAILS.LIST entries supply.
                                                        _mColumns.Clear();
                                                        if (state_node.SelectSingleNode("RATEDETAILS.LIST") != null && state_node.SelectSingleNode("RATEDETAILS.LIST").HasChildNodes)
                                                        {
                                                            foreach (XmlNode gst_rt_dtl in state_node.SelectNodes("RATEDETAILS.LIST"))
                                                            {
                                                                string rt_dtl = read_from_xml_text(gst_rt_dtl, "GSTRATEDUTYHEAD");
                                                                // An empty GSTRATE becomes "0". For example, a
                                                                // "Central Tax" entry with no rate stores cgst as
                                                                // "0".
                                                                string hs = read_from_xml_text(gst_rt_dtl, "GSTRATE") == "" ? "0" : read_from_xml_text(gst_rt_dtl, "GSTRATE");
                                                                // The duty head picks the column. A head that
                                                                // matches none of the five cases is ignored, and a
                                                                // rate column with no matching entry is left out of
                                                                // the row.
                                                                switch (rt_dtl)
                                                                {
                                                                    case "Central Tax":
                                                                        _mColumns.Add(Variables.cgst, formatValues(hs));
                                                                        break;
                                                                    case "State Tax":
                                                                        _mColumns.Add(Variables.sgst, formatValues(hs));
                                                                        break;
                                                                    case "Integrated Tax":
                                                                        _mColumns.Add(Variables.igst, formatValues(hs));
                                                                        break;
                                                                    case "Cess":
                                                                        _mColumns.Add(Variables.cess, formatValues(hs));
                                                                        break;
                                                                    case "Cess on Qty":
                                                                        _mColumns.Add(Variables.cess_qty, formatValues(hs));
                                                                        break;
                                                                }
                                                            }
                                                        }

                                                        _mColumns.Add(Variables.state, formatValues(state));
                                                        _mColumns.Add(Variables.hsn_code, formatValues(gst_hsn_code));
                                                        // HSN description, taxability and the non-GST flag
                                                        // come from the enclosing GSTDETAILS.LIST node, so
                                                        // all states under it share them.
                                                        _mColumns.Add(Variables.hsn_desc, formatValues(read_from_xml_text(gst, "HSN")));
                                                        _mColumns.Add(Variables.taxability, formatValues(read_from_xml_text(gst, "TAXABILITY")));
                                                        _mColumns.Add(Variables.is_non_gst, formatValues(read_from_xml_bool_int(gst, "ISNONGSTGOODS")));
                                                        _mColumns.Add(Variables.from_date, formatValues(gst_from_date));
                                                        _mColumns.Add(Variables.master_id, formatValues(m));
                                                        _mColumns.Add(Variables.type, formatValues("Stockgroup"));
                                                        _mColumns.Add(Variables.c_time, formatValues(DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss")));
                                                        // This result overwrites count but not
                                                        // item_group_success, so a failed GST insert does
                                                        // not change the final message.
                                                        count = d_db.insert(Variables.tb_gst_details, _mColumns);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                // Progress advances once per group, after that group's GST rows,
                                // as i + 1 of x.
                                setup_progress(i + 1, x);
                            }
                            d_db.commit();
                            // Success means at least one group row was inserted. cont = 1 then
                            // tells the caller the step produced data.
                            if (item_group_success > 0)
                            {
                                cont = 1;
                                error(company + " Item Group Inserted", company);
                            }
                            else error(company + " Item Group details are not inserted", company);
                        }
                    }
                    else error("Unable to the " + request + " response from tally", company);
                }
            }
            catch (Exception e) { error("ERROR AT ITEM GROUP FETCHING " + e.ToString(), company); d_db.rollback(); cont = 0; }
        }
        #endregion

        #region Pending Notes
        /// <summary>
        /// Fetches pending notes: type 0 is stored as "Receipt Note", and any other value as
        /// "Delivery Note". Rows go into the same pending table that get_pending_order uses, and
        /// this method never clears it, so it appends to what is already there. Each of the three
        /// failure levels logs a message that ends in 1, 2 or 3.
        /// </summary>
        void get_pending_notes(String request, int type, int at)
        {
            NewDetails.at = at.ToString();
            addCompany.bg_cpy_add.ReportProgress(0);
            // temp_pen_note takes each insert result. count_pen_note keeps the last positive one
            // and decides the final message.
            int count_pen_note = 0, temp_pen_note = 0;
            try
            {
                string pendingnoteXML = TallyXmlRequest.pending_notes(company, type);
                string return_value = UseWebRequest(request, pendingnoteXML, false);
                // Three numbered messages mark where a fetch stopped: 3 means the response was
                // empty or not XML, 2 means the root was not ENVELOPE, and 1 means DATA had no
                // rows.
                if (return_value != "" && return_value.StartsWith("<"))
                {
                    return_value = return_value.Contains("UDF:") ? return_value.Replace("UDF:", "") : return_value;
                    XmlDocument xmldoc = new XmlDocument();
                    xmldoc.XmlResolver = null;
                    xmldoc.LoadXml(return_value);
                    if (xmldoc.FirstChild.Name == "ENVELOPE")
                    {
                        String datastring = xmldoc["ENVELOPE"]["BODY"]["DATA"].InnerXml;
                        XmlDocument datadoc = new XmlDocument();
                        datadoc.XmlResolver = null;
                        datadoc.LoadXml(datastring);
                        XmlElement data_xml = datadoc.DocumentElement;
                        int x = data_xml.ChildNodes.Count;

                        if (x > 0)
                        {
                            d_db.begin_transaction();
                            for (int i = 0; i < x; i++)
                            {
                                _mColumns.Clear();
                                XmlNode node = data_xml.ChildNodes[i];

                                _mColumns.Add(Variables.guid, formatValues(guid));
                                // NAME holds the voucher number, and the ids for party, stock
                                // item, order and track are copied as text. The track id is stored
                                // only for notes, not for orders.
                                _mColumns.Add(Variables.vch_no, formatValues(read_from_xml_text(node, "NAME")));
                                _mColumns.Add(Variables.vch_date, formatValues(read_from_xml_date(node, "DATE", "yyyyMMdd")));
                                _mColumns.Add(Variables.party_id, formatValues(read_from_xml_text(node, "LEDGERID")));
                                _mColumns.Add(Variables.stock_id, formatValues(read_from_xml_text(node, "STOCKID")));
                                // OPENINGBALANCE is stored as the ordered quantity and
                                // CLOSINGBALANCE as the pending quantity. Unlike in
                                // get_pending_order, these values do not pass
                                // remove_multi_currency.
                                _mColumns.Add(Variables.order_qty, formatValues(read_from_xml_text(node, "OPENINGBALANCE")));
                                _mColumns.Add(Variables.pending_qty, formatValues(read_from_xml_text(node, "CLOSINGBALANCE")));
                                _mColumns.Add(Variables.item_rate, formatValues(read_from_xml_text(node, "RATE")));
                                _mColumns.Add(Variables.amt, formatValues(read_from_xml_text(node, "CLOSINGVALUE")));
                                _mColumns.Add(Variables.discount, formatValues(read_from_xml_text(node, "DISCOUNT")));
                                _mColumns.Add(Variables.order_id, formatValues(read_from_xml_text(node, "ORDERID")));
                                _mColumns.Add(Variables.track_id, formatValues(read_from_xml_text(node, "TRACKID")));
                                _mColumns.Add(Variables.type, formatValues(type == 0 ? "Receipt Note" : "Delivery Note"));
                                String due_date = read_from_xml_text(node, "ORDERDUEDATE");
                                // A non-empty ORDERDUEDATE is either a relative period counted
                                // from the voucher date ("N Days", "N Weeks", "N Months" or "N
                                // Years") or an explicit date handled by the last branch.
                                if (due_date != "")
                                {
                                    if (due_date.Contains("Days"))
                                    {
                                        due_date = due_date.Replace(" Days", "");
                                        // ParseExact expects "yyyy-MM-dd", so read_from_xml_date
                                        // must return the voucher date in that form. A mismatch
                                        // throws, and the catch rolls back the whole batch.
                                        DateTime date = DateTime.ParseExact(read_from_xml_date(node, "DATE", "yyyyMMdd"), "yyyy-MM-dd", CultureInfo.InvariantCulture);
                                        // After " Days" is removed, only the number should remain:
                                        // "30 Days" becomes 30 days added. Text such as "30Days"
                                        // has no " Days" to remove, so ToInt32 throws and every
                                        // row of this fetch is rolled back.
                                        date = date.AddDays(Convert.ToInt32(due_date));
                                        _mColumns.Add(Variables.due_date, formatValues(date.ToString("yyyy-MM-dd")));
                                    }
                                    else if (due_date.Contains("Weeks"))
                                    {
                                        due_date = due_date.Replace(" Weeks", "");
                                        DateTime date = DateTime.ParseExact(read_from_xml_date(node, "DATE", "yyyyMMdd"), "yyyy-MM-dd", CultureInfo.InvariantCulture);
                                        // Weeks become days: "2 Weeks" gives 2 * 7 = 14 days after
                                        // the voucher date.
                                        date = date.AddDays(Convert.ToInt32(due_date) * 7);
                                        _mColumns.Add(Variables.due_date, formatValues(date.ToString("yyyy-MM-dd")));
                                    }
                                    else if (due_date.Contains("Months"))
                                    {
                                        due_date = due_date.Replace(" Months", "");
                                        DateTime date = DateTime.ParseExact(read_from_xml_date(node, "DATE", "yyyyMMdd"), "yyyy-MM-dd", CultureInfo.InvariantCulture);
                                        // AddMonths keeps the day of the month but limits it to
                                        // the target month's length, so the 31st plus "1 Months"
                                        // lands on the 30th of a 30-day month.
                                        date = date.AddMonths(Convert.ToInt32(due_date));
                                        _mColumns.Add(Variables.due_date, formatValues(date.ToString("yyyy-MM-dd")));
                                    }
                                    else if (due_date.Contains("Years"))
                                    {
                                        due_date = due_date.Replace(" Years", "");
                                        DateTime date = DateTime.ParseExact(read_from_xml_date(node, "DATE", "yyyyMMdd"), "yyyy-MM-dd", CultureInfo.InvariantCulture);
                                        // AddYears moves 29 February to 28 February in a non-leap
                                        // year; every other date keeps its day and month.
                                        date = date.AddYears(Convert.ToInt32(due_date));
                                        _mColumns.Add(Variables.due_date, formatValues(date.ToString("yyyy-MM-dd")));
                                    }
                                    else
                                    {
                                        // The first character from get_symbols is taken as the
                                        // date separator. If it is not already "-", it is replaced
                                        // with "-" in a local copy, so "5/Mar/24" becomes
                                        // "5-Mar-24".
                                        string symbols = NewDetails.get_symbols(due_date);
                                        symbols = symbols != "" ? symbols.Substring(0, 1) : symbols;
                                        if (symbols != "" && symbols != "-" && due_date.Contains(symbols))
                                        {
                                            due_date = due_date.Replace(symbols, "-");
                                        }
                                        // The normalized copy is used only to choose a format. A
                                        // third part two characters long, such as "24", selects
                                        // "d-MMM-yy", and anything else selects "d-MMM-yyyy". Both
                                        // formats are then applied to the original ORDERDUEDATE
                                        // text.
                                        if (NewDetails.split(due_date, '-', 2).Length == 2)
                                        {
                                            _mColumns.Add(Variables.due_date, formatValues(read_from_xml_date(node, "ORDERDUEDATE", "d-MMM-yy")));
                                        }
                                        else
                                        {
                                            _mColumns.Add(Variables.due_date, formatValues(read_from_xml_date(node, "ORDERDUEDATE", "d-MMM-yyyy")));
                                        }
                                    }
                                }
                                else
                                {
                                    // With no due date the note falls due on its own voucher date.
                                    // get_pending_order instead leaves the due_date column out.
                                    _mColumns.Add(Variables.due_date, formatValues(read_from_xml_date(node, "DATE", "yyyyMMdd")));
                                }
                                _mColumns.Add(Variables.c_time, formatValues(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
                                // A row counts as stored when insert returns a positive number.
                                // Failed inserts are not logged one by one, and the final message
                                // only shows whether any insert succeeded.
                                temp_pen_note = d_db.insert(Variables.tb_pending_order, _mColumns);
                                if (temp_pen_note > 0)
                                {
                                    count_pen_note = temp_pen_note;
                                }
                                setup_progress(i + 1, x);
                            }
                            d_db.commit();
                            // cont becomes 1 only when some note row was inserted. RN and DN in
                            // the messages follow type 0 and other types.
                            if (count_pen_note > 0)
                            {
                                cont = 1;
                                error(company + " Pending " + (type == 0 ? "RN" : "DN") + " Inserted", company);
                            }
                            else error("Failed to insert pending " + (type == 0 ? "RN" : "DN") + " for " + company, company);
                        }
                        else error("NO MORE VALUES WERE FOUND FOR " + (type == 0 ? "RN" : "DN") + " 1", company);
                    }
                    else error("NO MORE VALUES WERE FOUND FOR " + (type == 0 ? "RN" : "DN") + " 2", company);
                }
                else error("NO MORE VALUES WERE FOUND FOR " + (type == 0 ? "RN" : "DN") + " 3", company);
            }
            catch (Exception e)
            {
                // cont drops to 0 and rollback discards every uncommitted insert of this fetch, so
                // a single bad row loses the whole batch.
                cont = 0;
                error("ERROR AT DB PENDING " + (type == 0 ? "RN" : "DN") + " VALUE CREATION CAUSING " + e.ToString(), company);
                d_db.rollback();
            }
        }
        #endregion

        #region Pending Order
        /// <summary>
        /// Fetches pending orders: type 0 is labelled "Purchase Order" and any other value "Sales
        /// Order". Rows share the pending table with get_pending_notes. Amounts and quantities pass
        /// remove_multi_currency, and an empty due date is left out rather than filled with the
        /// voucher date.
        /// </summary>
        void get_pending_order(String request, int type, int at)
        {
            NewDetails.at = at.ToString();
            addCompany.bg_cpy_add.ReportProgress(0);
            int count_pen_odr = 0, temp_pen_odr = 0;
            // Only type 1 empties the pending table, and it does so before the request is sent and
            // outside the try. Rows written earlier by get_pending_notes or a type 0 order call
            // are removed, so the order of these calls decides what the table ends up holding.
            if ((type == 1))
            {
                if (d_db.has_rows(Variables.tb_pending_order))
                {
                    d_db.delete(Variables.tb_pending_order);
                }
            }
            try
            {
                // The request depends on company and type only. Unlike the group and godown
                // requests, it is not limited to the parse_bfrom to parse_bto period.
                String pendingXML = TallyXmlRequest.pending_order(company, type);
                string return_value = UseWebRequest(request, pendingXML, false);
                if (return_value != "" && return_value.StartsWith("<"))
                {
                    return_value = return_value.Contains("UDF:") ? return_value.Replace("UDF:", "") : return_value;
                    XmlDocument xmldoc = new XmlDocument();
                    xmldoc.XmlResolver = null;
                    xmldoc.LoadXml(return_value);
                    if (xmldoc.FirstChild.Name == "ENVELOPE")
                    {
                        String datastring = xmldoc["ENVELOPE"]["BODY"]["DATA"].InnerXml;
                        XmlDocument datadoc = new XmlDocument();
                        datadoc.XmlResolver = null;
                        datadoc.LoadXml(datastring);
                        XmlElement data_xml = datadoc.DocumentElement;
                        int x = data_xml.ChildNodes.Count;

                        if (x > 0)
                        {
                            d_db.begin_transaction();
                            for (int i = 0; i < x; i++)
                            {
                                _mColumns.Clear();
                                XmlNode node = data_xml.ChildNodes[i];

                                _mColumns.Add(Variables.guid, formatValues(guid));
                                _mColumns.Add(Variables.vch_no, formatValues(read_from_xml_text(node, "NAME")));
                                _mColumns.Add(Variables.vch_date, formatValues(read_from_xml_date(node, "DATE", "yyyyMMdd")));
                                _mColumns.Add(Variables.party_id, formatValues(read_from_xml_text(node, "LEDGERID")));
                                _mColumns.Add(Variables.stock_id, formatValues(read_from_xml_text(node, "STOCKID")));
                                // Quantities, rate and amount pass remove_multi_currency here,
                                // while the same fields in pending notes are stored as read.
                                _mColumns.Add(Variables.order_qty, formatValues(NewDetails.remove_multi_currency(read_from_xml_text(node, "OPENINGBALANCE"))));
                                _mColumns.Add(Variables.pending_qty, formatValues(NewDetails.remove_multi_currency(read_from_xml_text(node, "CLOSINGBALANCE"))));
                                _mColumns.Add(Variables.item_rate, formatValues(NewDetails.remove_multi_currency(read_from_xml_text(node, "RATE"))));
                                _mColumns.Add(Variables.amt, formatValues(NewDetails.remove_multi_currency(read_from_xml_text(node, "CLOSINGVALUE"))));
                                _mColumns.Add(Variables.discount, formatValues(read_from_xml_text(node, "DISCOUNT")));
                                _mColumns.Add(Variables.order_id, formatValues(read_from_xml_text(node, "ORDERID")));
                                _mColumns.Add(Variables.type, formatValues(type == 0 ? "Purchase Order" : "Sales Order"));
                                // The due-date branches match get_pending_notes: a relative period
                                // counted from the voucher date, or an explicit date whose year
                                // length picks "d-MMM-yy" or "d-MMM-yyyy".
                                String due_date = read_from_xml_text(node, "ORDERDUEDATE");
                                if (due_date != "")
                                {
                                    if (due_date.Contains("Days"))
                                    {
                                        due_date = due_date.Replace(" Days", "");
                                        DateTime date = DateTime.ParseExact(read_from_xml_date(node, "DATE", "yyyyMMdd"), "yyyy-MM-dd", CultureInfo.InvariantCulture);
                                        // "10 Days" adds 10 days. Any text left after removing "
                                        // Days" that is not an integer makes ToInt32 throw, and
                                        // the batch rolls back.
                                        date = date.AddDays(Convert.ToInt32(due_date));
                                        _mColumns.Add(Variables.due_date, formatValues(date.ToString("yyyy-MM-dd")));
                                    }
                                    else if (due_date.Contains("Weeks"))
                                    {
                                        due_date = due_date.Replace(" Weeks", "");
                                        DateTime date = DateTime.ParseExact(read_from_xml_date(node, "DATE", "yyyyMMdd"), "yyyy-MM-dd", CultureInfo.InvariantCulture);
                                        // "3 Weeks" adds 3 * 7 = 21 days to the voucher date.
                                        date = date.AddDays(Convert.ToInt32(due_date) * 7);
                                        _mColumns.Add(Variables.due_date, formatValues(date.ToString("yyyy-MM-dd")));
                                    }
                                    else if (due_date.Contains("Months"))
                                    {
                                        due_date = due_date.Replace(" Months", "");
                                        DateTime date = DateTime.ParseExact(read_from_xml_date(node, "DATE", "yyyyMMdd"), "yyyy-MM-dd", CultureInfo.InvariantCulture);
                                        // AddMonths limits the day to the target month's length,
                                        // for example the 31st moves to the last day of a shorter
                                        // month.
                                        date = date.AddMonths(Convert.ToInt32(due_date));
                                        _mColumns.Add(Variables.due_date, formatValues(date.ToString("yyyy-MM-dd")));
                                    }
                                    else if (due_date.Contains("Years"))
                                    {
                                        due_date = due_date.Replace(" Years", "");
                                        DateTime date = DateTime.ParseExact(read_from_xml_date(node, "DATE", "yyyyMMdd"), "yyyy-MM-dd", CultureInfo.InvariantCulture);
                                        date = date.AddYears(Convert.ToInt32(due_date));
                                        _mColumns.Add(Variables.due_date, formatValues(date.ToString("yyyy-MM-dd")));
                                    }
                                    else
                                    {
                                        // Only the first separator character is swapped for "-".
                                        // The swap affects just the length test on the next lines,
                                        // not the text that read_from_xml_date parses.
                                        string symbols = NewDetails.get_symbols(due_date);
                                        symbols = symbols != "" ? symbols.Substring(0, 1) : symbols;
                                        if (symbols != "" && symbols != "-" && due_date.Contains(symbols))
                                        {
                                            due_date = due_date.Replace(symbols, "-");
                                        }
                                        if (NewDetails.split(due_date, '-', 2).Length == 2)
                                        {
                                            _mColumns.Add(Variables.due_date, formatValues(read_from_xml_date(node, "ORDERDUEDATE", "d-MMM-yy")));
                                        }
                                        else
                                        {
                                            _mColumns.Add(Variables.due_date, formatValues(read_from_xml_date(node, "ORDERDUEDATE", "d-MMM-yyyy")));
                                        }
                                    }
                                }
                                // An empty ORDERDUEDATE adds no due_date key, so the order row is
                                // inserted without a due date.
                                _mColumns.Add(Variables.c_time, formatValues(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
                                // temp_pen_odr takes each insert result, and a positive one is
                                // kept in count_pen_odr to decide the final message.
                                temp_pen_odr = d_db.insert(Variables.tb_pending_order, _mColumns);
                                if (temp_pen_odr > 0)
                                {
                                    count_pen_odr = temp_pen_odr;
                                }
                                setup_progress(i + 1, x);
                            }
                            d_db.commit();
                            // cont = 1 only when at least one order row was stored. PO and SO in
                            // the messages follow type 0 and other types.
                            if (count_pen_odr > 0)
                            {
                                cont = 1;
                                error(company + " Pending " + (type == 0 ? "PO" : "SO") + " Inserted", company);
                            }
                            else error("Failed to insert pending " + (type == 0 ? "PO" : "SO") + " for " + company, company);
                        }
                        else error("NO MORE VALUES WERE FOUND FOR " + (type == 0 ? "PO" : "SO") + " 1", company);
                    }
                    else error("NO MORE VALUES WERE FOUND FOR " + (type == 0 ? "PO" : "SO") + " 2", company);
                }
                else error("NO MORE VALUES WERE FOUND FOR " + (type == 0 ? "PO" : "SO") + " 3", company);
            }
            catch (Exception e)
            {
                cont = 0;
                error("ERROR AT DB PENDING " + (type == 0 ? "PO" : "SO") + " VALUE CREATION CAUSING " + e.ToString(), company);
                d_db.rollback();
            }
        }
        #endregion

        #region Godown Stock
        /// <summary>
        /// Builds godown-wise stock by reading every godown name that get_godown_xml stored in
        /// tb_temp_godowns, then sending one request per name. Each godown's rows are inserted and
        /// committed in a separate transaction, so godowns finished before a failure stay in the
        /// table. cont is set to 1 as soon as any stock row is stored.
        /// </summary>
        void get_godown_stock_xml(String request, int at)
        {
            NewDetails.at = at.ToString();
            addCompany.bg_cpy_add.ReportProgress(0);
            // temp_gd holds the number of rows handled by the last get_godown_xml run. When it is
            // 0, the method does nothing and logs nothing.
            int get_godown_count = temp_gd;
            // ins_godown_stock works as a flag: it becomes 1 after the first successful insert and
            // decides the final message.
            int ins_godown_stock = 0;
            try
            {

                // Missing godown stock columns are added before any insert, in the same way as the
                // item group schema check, but here inside the try, so a failing schema query is
                // caught and logged.
                List<string> pragma = new List<string>();
                setup_pragma(pragma, Variables.tb_godown_stock);
                foreach (Queries q in new CompanyUpdates().godown_stock_quries)
                {
                    if (pragma.Count() > 0)
                    {
                        if (!is_existing(pragma, q.column))
                            d_db.execute_non_query(q.query);
                    }
                }
                if (get_godown_count >= 1)
                {
                    // Both queries read the temporary godown table: the first one supplies the
                    // names to loop over, and the second one supplies the total used for progress.
                    string query = "SELECT " + Variables.gn_name + " FROM " + Variables.tb_temp_godowns;
                    string getVal = "SELECT COUNT(" + Variables.gn_name + ") FROM " + Variables.tb_temp_godowns;
                    SQLiteDataReader get_godown = d_db.execute_query(query, null, "AND");
                    if (get_godown.HasRows)
                    {
                        // The row count is the progress total, so setup_progress(at_2, count_gd)
                        // reaches count_gd after the last godown.
                        int count_gd = d_db.get_row_count(getVal, null);
                        if (count_gd >= 1)
                        {
                            error(company + " Received GDN Count : " + count_gd, company);
                            int at_2 = 0;
                            // Old stock rows are removed only when there are godown names to
                            // query, and the delete runs outside any transaction.
                            if (d_db.has_rows(Variables.tb_godown_stock)) d_db.delete(Variables.tb_godown_stock);

                            // Each row of the reader is one godown name. at_2 counts godowns as
                            // they are reached, including those whose response is skipped.
                            while (get_godown.Read())
                            {
                                at_2++;
                                string temp_gdn = get_godown[Variables.gn_name].ToString();


                                // The request is built per godown name within the parse_bfrom to
                                // parse_bto period, so n godowns mean n separate web requests.
                                String gdstk = TallyXmlRequest.build_godown_wise_stock(company, parse_bfrom, parse_bto, temp_gdn);
                                string datas = UseWebRequest(request, gdstk, false);
                                // A response that is empty, not XML, not ENVELOPE or without rows
                                // skips only this godown, with no message; the loop then goes on
                                // to the next name.
                                if (datas != "" && datas.StartsWith("<"))
                                {
                                    datas = datas.Contains("UDF:") ? datas.Replace("UDF:", "") : datas;
                                    string regex = "";
                                    datas = Regex.Replace(datas, regex, string.Empty, RegexOptions.Compiled);
                                    XmlDocument xmldoc = new XmlDocument();
                                    xmldoc.XmlResolver = null;
                                    xmldoc.LoadXml(datas);
                                    if (xmldoc.FirstChild.Name == "ENVELOPE")
                                    {

                                        String datastring = xmldoc["ENVELOPE"]["BODY"]["DATA"].InnerXml;
                                        XmlDocument datadoc = new XmlDocument();
                                        datadoc.XmlResolver = null;
                                        datadoc.LoadXml(datastring);
                                        XmlElement data_xml = datadoc.DocumentElement;
                                        int x = data_xml.ChildNodes.Count;

                                        if (x > 0)
                                        {
                                            // A new transaction for each godown means an exception
                                            // in a later godown rolls back only that godown's open
                                            // transaction. Godowns committed earlier remain.
                                            d_db.begin_transaction();
                                            for (int i = 0; i < x; i++)
                                            {

                                                XmlNode node = data_xml.ChildNodes[i];
                                                string Closing = read_from_xml_text(node, "GDNCLOSING");
                                                string UOM = read_from_xml_text(node, "GDNUOM");
                                                // A unit containing "not applicable" in any letter
                                                // case is blanked, so the stored quantity has no
                                                // unit text.
                                                if (UOM.ToLower().Contains("not applicable")) UOM = "";
                                                _mColumns.Clear();
                                                _mColumns.Add(Variables.guid, formatValues(guid));
                                                _mColumns.Add(Variables.stock_id, formatValues(read_from_xml_text(node, "GDNITEMID")));
                                                _mColumns.Add(Variables.item_name, formatValues(read_from_xml_text(node, "GDNITEM")));
                                                _mColumns.Add(Variables.gn_id, formatValues(read_from_xml_text(node, "GMASTERID")));
                                                _mColumns.Add(Variables.gn_name, formatValues(read_from_xml_text(node, "GDNNAME")));
                                                // The quantity and unit are stored together, for
                                                // example "12" and "Nos" give "12 Nos". A blanked
                                                // unit leaves "12 " with a trailing space.
                                                _mColumns.Add(Variables.gn_qty, formatValues(Closing + " " + UOM));
                                                _mColumns.Add(Variables.gn_value, formatValues(read_from_xml_text(node, "GDNCVALUE")));
                                                _mColumns.Add(Variables.c_time, formatValues(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
                                                // The first positive insert sets both the local flag
                                                // and cont to 1, so a single stored row marks the
                                                // whole step as producing data.
                                                int temp = d_db.insert(Variables.tb_godown_stock, _mColumns);
                                                if (temp > 0)
                                                {
                                                    ins_godown_stock = 1;
                                                    cont = 1;
                                                }
                                            }
                                            // Progress is reported once per godown, after all its
                                            // rows, as at_2 of count_gd.
                                            setup_progress(at_2, count_gd);
                                            d_db.commit();
                                        }
                                    }
                                }
                            }
                        }
                        // The message reports success if any godown produced at least one stored
                        // row, and otherwise reports the logical error, even when every request
                        // returned data.
                        if (ins_godown_stock > 0)
                        {
                            error(company + " Godown Wise Stock Inserted", company);
                        }
                        else error(company + " Logical error found while inserting Godown Wise Stock", company);
                    }
                    // The reader is closed after the loop, and only on the path where it was
                    // opened, that is, when temp_gd was at least 1.
                    get_godown.Close();
                }
            }
            catch (Exception e)
            {
                // cont drops to 0 and the open transaction, if any, is rolled back. Godowns
                // committed before the exception keep their rows.
                cont = 0;
                error("ERROR AT DB GODOWN WISE STOCK INSERT CAUSING " + e.ToString(), company);
                d_db.rollback();
            }
        }
        #endregion

        #region Godown
        /// <summary>
        /// Fetches the godown list into tb_temp_godowns and counts the parsed rows in temp_gd.
        /// get_godown_stock_xml later reads both to know which godowns to query. cont is set to 1
        /// only when the last row's insert succeeded.
        /// </summary>
        void get_godown_xml(String request, int at)
        {
            NewDetails.at = at.ToString();
            addCompany.bg_cpy_add.ReportProgress(0);
            // temp_gd is reset before the request, so a fetch that fails before the row loop
            // leaves it at 0, and the later stock step then does nothing.
            temp_gd = 0;
            // count_gd keeps only the most recent insert result, not a total.
            int count_gd = 0;

            try
            {
                String ledgerxml = TallyXmlRequest.build_godown_number_request(company, parse_bfrom, parse_bto);
                string return_value = UseWebRequest(request, ledgerxml, false);
                // A response that is empty or not XML is dropped with no message, and temp_gd
                // stays 0.
                if (return_value != "" && return_value.StartsWith("<"))
                {
                    return_value = return_value.Contains("UDF:") ? return_value.Replace("UDF:", "") : return_value;
                    string regex = "";
                    return_value = Regex.Replace(return_value, regex, string.Empty, RegexOptions.Compiled);
                    XmlDocument xmldoc = new XmlDocument();
                    xmldoc.XmlResolver = null;
                    xmldoc.LoadXml(return_value);
                    if (xmldoc.FirstChild.Name == "ENVELOPE")
                    {
                        String datastring = xmldoc["ENVELOPE"]["BODY"]["DATA"].InnerXml;
                        XmlDocument datadoc = new XmlDocument();
                        datadoc.XmlResolver = null;
                        datadoc.LoadXml(datastring);
                        XmlElement data_xml = datadoc.DocumentElement;
                        int x = data_xml.ChildNodes.Count;
                        // The temporary godown table is cleared once a parsed ENVELOPE arrives,
                        // even if DATA has no children; in that case the godown stock step finds
                        // no names.
                        if (d_db.has_rows(Variables.tb_temp_godowns)) d_db.delete(Variables.tb_temp_godowns);

                        if (x > 0)
                        {
                            d_db.begin_transaction();
                            for (int i = 0; i < x; i++)
                            {
                                _mColumns.Clear();
                                XmlNode node = data_xml.ChildNodes[i];

                                // Unlike the item group rows, godown rows carry no guid or
                                // creation time. The stock step reads only gn_name from this
                                // table.
                                _mColumns.Add(Variables.gn_name, formatValues(read_from_xml_text(node, "GDN_NAME")));
                                _mColumns.Add(Variables.alias_name, formatValues(read_from_xml_text(node, "GDN_ALIAS")));
                                _mColumns.Add(Variables.gn_parent, formatValues(read_from_xml_text(node, "PARENT_ID")));
                                _mColumns.Add(Variables.depth, formatValues(read_from_xml_text(node, "DEPTH")));
                                // The opening balance keeps its first space-separated token after
                                // remove_multi_currency, so "40 Nos" is stored as "40".
                                String ob = read_from_xml_text(node, "OPENINGBALANCE");
                                ob = NewDetails.remove_multi_currency(ob);
                                ob = NewDetails.split(ob, ' ', 0);
                                _mColumns.Add(Variables.opening_balance, formatValues(ob));
                                _mColumns.Add(Variables.opening_value, formatValues(NewDetails.remove_multi_currency(read_from_xml_text(node, "OPENINGVALUE"))));
                                String cb = read_from_xml_text(node, "CLOSINGBALANCE");
                                cb = NewDetails.remove_multi_currency(cb);
                                cb = NewDetails.split(cb, ' ', 0);
                                _mColumns.Add(Variables.closing_balance, formatValues(cb));
                                _mColumns.Add(Variables.closing_value, formatValues(NewDetails.remove_multi_currency(read_from_xml_text(node, "CLOSINGVALUE"))));
                                // temp is reused for inward and outward quantities and for credit
                                // and debit totals. Each keeps only the first space-separated
                                // token and does not pass remove_multi_currency.
                                String temp = read_from_xml_text(node, "STKINQTY");
                                temp = NewDetails.split(temp, ' ', 0);
                                _mColumns.Add(Variables.inward_quantity, formatValues(temp));
                                _mColumns.Add(Variables.inward_value, formatValues(NewDetails.remove_multi_currency(read_from_xml_text(node, "INWARDVALUE"))));
                                temp = read_from_xml_text(node, "STKOUTQTY");
                                temp = NewDetails.split(temp, ' ', 0);
                                _mColumns.Add(Variables.outward_quantity, formatValues(temp));
                                _mColumns.Add(Variables.outward_value, formatValues(NewDetails.remove_multi_currency(read_from_xml_text(node, "OUTWARDVALUE"))));
                                temp = read_from_xml_text(node, "CREDITTOTALS");
                                temp = NewDetails.split(temp, ' ', 0);
                                _mColumns.Add(Variables.credit_total, formatValues(temp));
                                temp = read_from_xml_text(node, "DEBITTOTALS");
                                temp = NewDetails.split(temp, ' ', 0);
                                _mColumns.Add(Variables.debit_total, formatValues(temp));
                                _mColumns.Add(Variables.master_id, formatValues(read_from_xml_text(node, "MASTERID")));
                                _mColumns.Add(Variables.alter_id, formatValues(read_from_xml_text(node, "ALTERID")));
                                count_gd = d_db.insert(Variables.tb_temp_godowns, _mColumns);
                                // temp_gd counts every parsed row, whether or not its insert
                                // succeeded, and is what makes get_godown_stock_xml run.
                                temp_gd++;
                                // Progress is reported per godown row as i + 1 of x, before the
                                // single commit after the loop.
                                setup_progress(i + 1, x);
                            }
                            d_db.commit();
                            // If the last insert returned 0 or less, the "not inserted" message is
                            // logged and cont keeps its previous value, even when earlier rows
                            // were stored.
                            if (count_gd > 0)
                            {
                                cont = 1;
                                error(company + " Godown Inserted", company);
                            }
                            else error(company + " Godown details are not inserted", company);
                        }
                    }
                    else error("Unable to get " + request + " response from tally", company);
                }
            }
            catch (Exception e) { error("ERROR AT GODOWN FETCHING " + e.ToString(), company); d_db.rollback(); cont = 0; }
        }
        #endregion

        #region Misc
        /// <summary>
        /// Static, so it can be called without a DataTransfer instance. It sends the log-clearing
        /// request built by the request builder to the task target through UseDeleteRequest, and it
        /// neither inspects the result nor reports progress.
        /// </summary>
        public static void delete_log(string task)
        {
            UseDeleteRequest(task, TallyXmlRequest.clear_tallyhttp_log(), false);
        }
        #endregion
    }
}
