/*
 * Pulls bill-wise balances, the company's latest voucher alteration id and voucher data from an
 * XML service into a local SQLite store, and turns voucher XML fragments into JSON strings. Each
 * fetch builds a request with TallyXmlRequest, posts it through UseWebRequest, strips "UDF:"
 * prefixes, and reparses the BODY/DATA content so that its root's children become the records.
 * get_vouchers and get_vouchers_new first add any missing voucher columns, then compare the remote
 * alteration id from get_company_vch_id with the local maximum alter_id before pulling data. The
 * methods share partial-class state, chiefly the reusable _mColumns dictionary, company,
 * parse_bfrom/parse_bto, local_db_exists, max_vch_id and cont. The *_info_xml helpers each return
 * either serialized JSON or an empty string.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;
using System.Text;
using System.Xml;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SolveVan
{
    partial class DataTransfer
    {
        /// <summary>
        /// Replaces the stored bills of one ledger (master_id) with the service's current bills and
        /// returns the value of the last d_db.insert, or 0 when no bill row was inserted. When the
        /// service reports no bills, the ledger's bill rows are still cleared and its totals are
        /// refreshed from a ledger-balance request instead.
        /// </summary>
        int set_bills(string request, string master_id)
        {
            string surl = request;
            int ret = 0;

            string xmlRequest = TallyXmlRequest.build_bills(company, parse_bfrom, parse_bto, master_id);
            string responseT = UseWebRequest(surl, xmlRequest, false);

            // Only text that looks like XML is parsed; an empty or non-XML reply leaves every
            // table untouched and returns 0.
            if (responseT != "" && responseT.StartsWith("<"))
            {
                // Removing the "UDF:" prefix lets prefixed element names load, since
                // XmlDocument.LoadXml rejects a prefix that has no namespace declaration.
                responseT = responseT.Contains("UDF:") ? responseT.Replace("UDF:", "") : responseT;
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(responseT);

                if (doc.FirstChild.Name == "ENVELOPE")
                {
                    var conditions = new JObject();
                    conditions[Variables.party_id] = formatValues(master_id);
                    // DATA's inner XML is loaded as a document of its own, so it must have exactly
                    // one top-level element, whose children are the bill records.
                    string body = doc["ENVELOPE"]["BODY"]["DATA"].InnerXml;

                    XmlDocument xmll = new XmlDocument();
                    xmll.LoadXml(body);

                    XmlElement xRoot = xmll.DocumentElement;
                    int xElements = xRoot.ChildNodes.Count;

                    if (xElements > 0)
                    {
                        // Existing rows for this party are deleted before reinserting, so repeated
                        // syncs do not duplicate bills; the party condition is passed separately
                        // from the query text.
                        d_db.delete_values("DELETE FROM " + Variables.tb_voucher_bal + " WHERE ? ", conditions);

                        foreach (XmlNode list in xRoot)
                        {
                            // _mColumns is a shared field reused for every row and for the ledger
                            // update below, so it has to be cleared at the start of each record.
                            _mColumns.Clear();
                            _mColumns.Add(Variables.type, formatValues(""));
                            _mColumns.Add(Variables.bill_id, formatValues(read_from_xml_text(list, "BILLID")));                         
                            _mColumns.Add(Variables.party_id, formatValues(master_id));
                            _mColumns.Add(Variables.bill_no, formatValues(read_from_xml_text(list, "NAME")));

                            // BILLCREDITPERIOD gives the due date either as a count of Days,
                            // Weeks, Months or Years added to BILLDATE, or as an absolute date;
                            // when it is empty, the due date equals the bill date.
                            string bss = read_from_xml_text(list, "BILLCREDITPERIOD");

                            if (bss != "")
                            {
                                if (bss.Contains("Days"))
                                {
                                    // After the unit is removed, the rest must be an integer or
                                    // Convert.ToInt32 throws, which set_bills does not catch.
                                    bss = bss.Replace(" Days", "");

                                    // read_from_xml_date returns the bill date as yyyy-MM-dd text,
                                    // which ParseExact turns back into a DateTime; a missing or
                                    // malformed BILLDATE throws FormatException.
                                    DateTime date = DateTime.ParseExact(read_from_xml_date(list, "BILLDATE", "yyyyMMdd"), "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);

                                    date = date.AddDays(Convert.ToInt32(bss));

                                    _mColumns.Add(Variables.due_date, formatValues(date.ToString("yyyy-MM-dd")));
                                }
                                else if (bss.Contains("Weeks"))
                                {
                                    bss = bss.Replace(" Weeks", "");

                                    DateTime date = DateTime.ParseExact(read_from_xml_date(list, "BILLDATE", "yyyyMMdd"), "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);

                                    // Weeks become days, so "2 Weeks" adds 14 days to the bill
                                    // date.
                                    date = date.AddDays(Convert.ToInt32(bss) * 7);

                                    _mColumns.Add(Variables.due_date, formatValues(date.ToString("yyyy-MM-dd")));
                                }
                                else if (bss.Contains("Months"))
                                {
                                    bss = bss.Replace(" Months", "");

                                    DateTime date = DateTime.ParseExact(read_from_xml_date(list, "BILLDATE", "yyyyMMdd"), "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);

                                    // AddMonths clamps to the last valid day, so one month from
                                    // the 31st lands on the last day of a shorter month.
                                    date = date.AddMonths(Convert.ToInt32(bss));

                                    _mColumns.Add(Variables.due_date, formatValues(date.ToString("yyyy-MM-dd")));
                                }
                                else if (bss.Contains("Years"))
                                {
                                    bss = bss.Replace(" Years", "");

                                    DateTime date = DateTime.ParseExact(read_from_xml_date(list, "BILLDATE", "yyyyMMdd"), "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);

                                    date = date.AddYears(Convert.ToInt32(bss));

                                    _mColumns.Add(Variables.due_date, formatValues(date.ToString("yyyy-MM-dd")));
                                }
                                else
                                {
                                    // Otherwise the period is an absolute date: the first
                                    // separator symbol reported by NewDetails.get_symbols is
                                    // replaced with '-', so that the year part can be measured.
                                    String symbol = NewDetails.get_symbols(bss);
                                    symbol = symbol.Substring(0, 1);

                                    if (symbol != "" && symbol != "-" && bss.Contains(symbol))
                                    {
                                        bss = bss.Replace(symbol, "-");
                                    }

                                    // Index 2 is the year part after normalising, which requires
                                    // at least three parts; a two-character year selects the
                                    // d-MMM-yy pattern, anything longer selects d-MMM-yyyy.
                                    if (bss.Split(new char[] { '-' })[2].Length == 2)
                                    {
                                        _mColumns.Add(Variables.due_date, formatValues(read_from_xml_date(list, "BILLCREDITPERIOD", "d-MMM-yy")));
                                    }
                                    else
                                    {
                                        _mColumns.Add(Variables.due_date, formatValues(read_from_xml_date(list, "BILLCREDITPERIOD", "d-MMM-yyyy")));
                                    }
                                }
                            }
                            else
                            {
                                _mColumns.Add(Variables.due_date, formatValues(read_from_xml_date(list, "BILLDATE", "yyyyMMdd")));
                            }

                            // The bill date is always taken from BILLDATE, whichever branch
                            // produced the due date.
                            _mColumns.Add(Variables.bill_date, formatValues(read_from_xml_date(list, "BILLDATE", "yyyyMMdd")));
                            // Opening and closing balances pass through
                            // NewDetails.remove_multi_currency before they are stored.
                            _mColumns.Add(Variables.opening_balance, formatValues(NewDetails.remove_multi_currency(read_from_xml_text(list, "OPENINGBALANCE"))));
                            _mColumns.Add(Variables.pending_balance, formatValues(NewDetails.remove_multi_currency(read_from_xml_text(list, "CLOSINGBALANCE"))));

                            _mColumns.Add(Variables.is_advanced, formatValues(read_from_xml_text(list, "ISADVANCE")));
                            // Each row is stamped with the local time at insert, formatted
                            // yyyy-MM-dd-HH-mm-ss.
                            _mColumns.Add(Variables.c_time, formatValues(DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss")));

                            string vch_id = read_from_xml_text(list, "VID");
                            // The voucher type, parent and id columns are added only when
                            // get_voucher_type_info finds the voucher; otherwise the row is
                            // inserted without them.
                            Dictionary<string, string> vinfo = get_voucher_type_info(vch_id);
                            if (vinfo.Count > 0)
                            {
                                _mColumns.Add(Variables.vch_type, formatValues(vinfo[Variables.name]));
                                _mColumns.Add(Variables.vouc_parent, formatValues(vinfo[Variables.parent]));
                                _mColumns.Add(Variables.vch_id, formatValues(vch_id));
                            }

                            // Every bill row also carries the ledger's customer name and group,
                            // indexed directly from the returned dictionary.
                            Dictionary<string, string> linfo = get_ledger_info(master_id);
                            _mColumns.Add(Variables.name, formatValues(linfo[Variables.customer_name]));
                            _mColumns.Add(Variables.parent, formatValues(linfo[Variables.cus_group]));

                            ret = d_db.insert(Variables.tb_voucher_bal, _mColumns);

                            // The ledger row itself is updated with LOB/LCB after each bill, so
                            // when there are several bills the values from the last bill remain.
                            _mColumns.Clear();
                            _mColumns.Add(Variables.opening_balance, formatValues(NewDetails.remove_multi_currency(read_from_xml_text(list, "LOB"))));
                            _mColumns.Add(Variables.closing_balance, formatValues(NewDetails.remove_multi_currency(read_from_xml_text(list, "LCB"))));


                            var conditionss = new JObject();
                            conditionss[Variables.master_id] = formatValues(master_id);

                            d_db.update(Variables.tb_ledger, _mColumns, conditionss);
                        }
                    }
                    else
                    {
                        // With no bills, the party's rows are still removed, and the ledger's
                        // totals are fetched through a request filtered by "$MasterID=" plus the
                        // id.
                        d_db.delete_values("DELETE FROM " + Variables.tb_voucher_bal + " WHERE ? ", conditions);

                        xmlRequest = TallyXmlRequest.build_ledger_balance_request(company, parse_bfrom, parse_bto, "$MasterID=" + master_id);
                        responseT = UseWebRequest(surl, xmlRequest, false);

                        if (responseT != "" && responseT.StartsWith("<"))
                        {
                            responseT = responseT.Contains("UDF:") ? responseT.Replace("UDF:", "") : responseT;
                            doc = new XmlDocument();
                            doc.LoadXml(responseT);

                            if (doc.FirstChild.Name == "ENVELOPE")
                            {
                                conditions = new JObject();
                                conditions[Variables.party_id] = formatValues(master_id);
                                body = doc["ENVELOPE"]["BODY"]["DATA"].InnerXml;

                                xmll = new XmlDocument();
                                xmll.LoadXml(body);

                                xRoot = xmll.DocumentElement;
                                xElements = xRoot.ChildNodes.Count;

                                if (xElements > 0)
                                {
                                    // Every returned node updates the same ledger row, so if
                                    // several come back the last one's balances, turnovers and
                                    // overdue value are kept.
                                    for (int i = 0; i < xElements; i++)
                                    {
                                        XmlNode mXml = xRoot.ChildNodes[i];
                                        _mColumns.Clear();
                                        _mColumns.Add(Variables.closing_balance, formatValues(NewDetails.remove_multi_currency(read_from_xml_text(mXml, "CLOSINGBALANCE"))));
                                        _mColumns.Add(Variables.opening_balance, formatValues(NewDetails.remove_multi_currency(read_from_xml_text(mXml, "OPENINGBALANCE"))));
                                        _mColumns.Add(Variables.debit_turnover, formatValues(NewDetails.remove_multi_currency(read_from_xml_text(mXml, "DEBITTOTALS"))));
                                        _mColumns.Add(Variables.credit_turnover, formatValues(NewDetails.remove_multi_currency(read_from_xml_text(mXml, "CREDITTOTALS"))));
                                        _mColumns.Add(Variables.overdue, formatValues(NewDetails.remove_multi_currency(read_from_xml_text(mXml, "OVERDUEBILLS"))));

                                        var conditionss = new JObject();
                                        conditionss[Variables.master_id] = formatValues(master_id);

                                        d_db.update(Variables.tb_ledger, _mColumns, conditionss);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return ret;
        }
        
        /// <summary>
        /// Asks the service for the company's ALTVCHID and returns it as an int. It returns 0 for
        /// an empty or non-XML reply or an empty value; any exception is logged and the value held
        /// so far is returned.
        /// </summary>
        int get_company_vch_id(string request)
        {
            int max = 0;
            try
            {
                string surl = request;
                string xmlRequest = TallyXmlRequest.build_company_altid(company, parse_bfrom, parse_bto);
                string responseT = UseWebRequest(surl, xmlRequest, false);


                if (responseT != "" && responseT.StartsWith("<"))
                {
                    responseT = responseT.Contains("UDF:") ? responseT.Replace("UDF:", "") : responseT;
                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(responseT);

                    if (doc.FirstChild.Name == "ENVELOPE")
                    {
                        string body = doc["ENVELOPE"]["BODY"]["DATA"].InnerXml;

                        XmlDocument xmll = new XmlDocument();
                        xmll.LoadXml(body);

                        XmlElement xRoot = xmll.DocumentElement;
                        int xElements = xRoot.ChildNodes.Count;

                        if (xElements > 0)
                        {
                            for (int i = 0; i < xElements; i++)
                            {
                                _mColumns.Clear();
                                XmlNode mXml = xRoot.ChildNodes[i];
                                string alt_vch_id = read_from_xml_text(mXml, "ALTVCHID");

                                // Each node overwrites max, so the result is the last node's value
                                // rather than the largest.
                                max = alt_vch_id != "" ? Convert.ToInt32(alt_vch_id) : 0;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                error("ERROR AT GETTING COMPANY ID CAUSEING " + ex.ToString(), company);
            }
            return max;
        }
        
        /// <summary>
        /// Loads vouchers incrementally. It reports progress, adds any missing voucher columns,
        /// reads the remote alteration id, and when that id is non-zero runs send_vouchers and then
        /// stores the cancelled and optional vouchers collected in cancels and optionals.
        /// </summary>
        void get_vouchers(string request, int at)
        {

            NewDetails.at = at.ToString();
            addCompany.bg_cpy_add.ReportProgress(0);

            List<string> dcols = new List<string>();
            // setup_pragma fills dcols, which is then checked with is_existing for each upgrade
            // query's column.
            setup_pragma(dcols, Variables.tb_vouchers);

            foreach (Queries q in new CompanyUpdates().voucher_quries)
            {
                // An upgrade query runs only when its column is absent, and none run when dcols is
                // empty.
                if (dcols.Count() > 0 && !is_existing(dcols, q.column))
                {
                    d_db.execute_non_query(q.query);
                }
            }

            error(company + " Database locking status is " + request + " as " + local_db_exists.ToString(), company);

            // A result of 0 means the service gave no usable id, and in that case nothing is sent.
            max_vch_id = get_company_vch_id(request);
            try
            {
                if (max_vch_id != 0)
                {
                        send_vouchers(request);

                        if (cancels.Count > 0)
                        {
                            set_non_acc_vouchers(cancels, "cancel");
                        }
                        if (optionals.Count > 0)
                        {
                            set_non_acc_vouchers(optionals, "optional");
                        }
                }
            }
            catch (Exception ex)
            {
                error("ERROR AT GETTING VOUCHER ENTRIES(" + local_db_exists.ToString() + ") CAUSEING " + ex.ToString(), company);
                // send_vouchers rolls back and rethrows, so failures arrive here; they are logged
                // and cont is set to 0.
                cont = 0;
            }
        }
        /// <summary>
        /// Alternative voucher load that sends one request per name in Vocher_Types_List, passing
        /// the local maximum alter_id. It only runs when the remote alteration id is non-zero and
        /// differs from that local maximum.
        /// </summary>
        void get_vouchers_new(string request, int at)
        {
            try
            {
                NewDetails.at = at.ToString();
                addCompany.bg_cpy_add.ReportProgress(0);

                List<string> dcols = new List<string>();
                setup_pragma(dcols, Variables.tb_vouchers);

                foreach (Queries q in new CompanyUpdates().voucher_quries)
                {
                    if (dcols.Count() > 0 && !is_existing(dcols, q.column))
                    {
                        d_db.execute_non_query(q.query);
                    }
                }

                string max_id = "0";

                error(company + " Database locking status is " + request + " as " + local_db_exists.ToString(), company);

                max_vch_id = get_company_vch_id(request);

                // The aggregate always yields one row; in SQLite, the bare vch_date column comes
                // from the row holding the maximum alter_id.
                string selectQuery = "SELECT max(cast(alter_id as INTEGER)) as lst_id, vch_date as last_trans_date FROM " + Variables.tb_vouchers;

                SQLiteDataReader reader = d_db.execute_query(selectQuery, null, null);

                if (reader.HasRows)
                {
                    while (reader.Read())
                    {
                        // Here max_id is the local maximum itself, with no +1 as in send_vouchers,
                        // so equal ids at the check below mean the store is current and no request
                        // is sent.
                        max_id = reader.GetInt64(0).ToString();
                    }
                }
                reader.Close();

                Array enumValues = Enum.GetNames(typeof(Vocher_Types_List));
                int tl = enumValues.Length;

                int lv = 0;
               
                if (max_vch_id != 0 && max_vch_id.ToString() != max_id)
                {
                    foreach (string en in Enum.GetNames(typeof(Vocher_Types_List)))
                    {
                        // Progress advances once per voucher type, out of tl, the number of names
                        // in the enum.
                        setup_progress(++lv, tl);

                        string vreq = TallyXmlRequest.get_vochers_xmlRequest(company, parse_bfrom, parse_bto, guid, en, max_id);
                        // A type for which the builder returns an empty request is skipped.
                        if (!string.IsNullOrEmpty(vreq))
                        {
                            get_vochers_from_tally_save(vreq, request, false, company, en);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                error("ERROR AT GETTING VOUCHER ENTRIES(" + local_db_exists.ToString() + ") CAUSEING " + ex.ToString(), company);
                cont = 0;
            }
        }
        /// <summary>
        /// Sends one incremental transfer starting after the newest stored alteration.
        /// transfer_data runs only when local_db_exists is already true; on success the indexer
        /// table is marked done.
        /// </summary>
        void send_vouchers(string request)
        {
            string parse_afrom = parse_bfrom;
            string max_id = "0";

            // is_index_done is reset to "0" before the transfer.
            is_index_done = "0";

            string selectQuery = "SELECT max(cast(alter_id as INTEGER)) as lst_id, vch_date as last_trans_date FROM " + Variables.tb_vouchers;

            SQLiteDataReader reader = d_db.execute_query(selectQuery, null, null);

            if (reader.HasRows)
            {
                while (reader.Read())
                {
                    // Adding one makes the request start after the newest stored alteration; a
                    // local maximum of 120 gives "121". parse_afrom takes that row's vch_date.
                    max_id = (reader.GetInt64(0) + 1).ToString();
                    parse_afrom = reader.GetString(1).ToString();
                }
            }
            reader.Close();

            if (local_db_exists)
            {
                // Both dates must parse, parse_afrom as yyyy-MM-dd and parse_bto as yyyyMMdd, or a
                // FormatException reaches get_vouchers.
                DateTime from = DateTime.ParseExact(parse_afrom, "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
                DateTime to = DateTime.ParseExact(parse_bto, "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture);

                // With days set to 1, the loop runs once and that pass is also the final one.
                int days = 1;

                for (int i = 0; i < days; i++)
                {
                    setup_progress(i + 1, days);

                    try
                    {
                        transfer_data(company, parse_bfrom, parse_bto, "", "0", "0", true, request, max_id);
                    }
                    catch (Exception)
                    {
                        // The database is rolled back before rethrowing, so a failed transfer
                        // leaves no partial writes for the caller's error path.
                        d_db.rollback();
                        throw;
                    }
                   
                    if (i + 1 == days)
                    {
                        local_db_exists = true;
                        string query = string.Empty;

                        // The done flag is set only when tb_indexer has a row, as reported by
                        // get_where with no conditions.
                        if (d_db.get_where(Variables.tb_indexer, null))
                        {
                            query = "UPDATE " + Variables.tb_indexer + " SET " + Variables.is_done + " = '1'";
                            d_db.execute_non_query(query);
                        }
                        error(company + " finished the voucher setup", company);
                    }
                }
            }
        }

        /// <summary>
        /// Turns yyyy-MM-dd text into the full month name in the current culture; empty input is
        /// returned unchanged, and any other format throws.
        /// </summary>
        string  month(string v)
        {
            string s = v;
            if (s != "")
            {
                DateTime qq = DateTime.ParseExact(s, "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
                string month = qq.ToString("MMMM");
                return month;
            }
            else
            { return s; }
        }
        
        /// <summary>
        /// Each string parameter names a child element of mXml to read; only non-empty values
        /// become keys in a JSON object, and "" is returned when none are present.
        /// </summary>
        string additional_info_xml(XmlNode mXml, string dest, string doc, string blno, string bldt, string mno, string desp, string payment, string oref)
        {
            JObject json = new JObject();

            string destination = read_from_xml_text(mXml, dest);
            string document_no = read_from_xml_text(mXml, doc);
            string blad_no = read_from_xml_text(mXml, blno);
            string order_no = "";
            string order_date = "";
            string del_no = "";
            string del_date = "";

            // Several delivery notes are joined with ", " in document order, dates as d-M-yyyy;
            // empty values still receive separators, so numbers and dates stay aligned by
            // position, e.g. two notes "A" and "B" give "A, B".
            if (mXml.SelectNodes("TSVOUCHERDELNOTES").Count > 0)
            {   
                XmlNodeList delnotes = mXml.SelectNodes("TSVOUCHERDELNOTES");
                if (delnotes.Count > 0)
                {
                    int n = delnotes.Count;
                    for (int i = 0; i < n; i++)
                    {
                        XmlNode node = delnotes[i];

                        del_no += read_from_xml_text(node, "TSDELIVERYNOTE");
                        if (i + 1 < n)
                        { del_no += ", "; }

                        del_date += read_from_xml_date(node, "TSSHIPPINGDATE", "d-M-yyyy");
                        if (i + 1 < n)
                        { del_date += ", "; }
                    }
                }
            }

            // Orders are joined the same way, keeping order numbers and order dates aligned by
            // position.
            if (mXml.SelectNodes("TSVOUCHERORDERS").Count > 0)
            {   
                XmlNodeList vouOrders = mXml.SelectNodes("TSVOUCHERORDERS");
                if (vouOrders.Count > 0)
                {
                    int n = vouOrders.Count;
                    for (int i = 0; i < n; i++)
                    {
                        XmlNode node = vouOrders[i];

                        order_no += read_from_xml_text(node, "TSORDERNO");
                        if (i + 1 < n)
                        { order_no += ", "; }

                        order_date += read_from_xml_date(node, "TSORDERDATE", "d-M-yyyy");
                        if (i + 1 < n)
                        { order_date += ", "; }
                    }
                }
            }

            // The bill-of-lading date is normalised the same way as an absolute credit period: its
            // separator becomes '-' and the year length picks d-MMM-yy or d-MMM-yyyy.
            string blad_date = read_from_xml_text(mXml, bldt);

            if (blad_date != "")
            {
                String symbol = NewDetails.get_symbols(blad_date);
                symbol = symbol.Substring(0, 1);

                if (symbol != "" && symbol != "-" && blad_date.Contains(symbol))
                {
                    blad_date = blad_date.Replace(symbol, "-");
                }

                if (blad_date.Split(new char[] { '-' })[2].Length == 2)
                {
                    blad_date = read_from_xml_date(mXml, bldt, "d-MMM-yy");
                }
                else
                {
                    blad_date = read_from_xml_date(mXml, bldt, "d-MMM-yyyy");
                }
            }

            string vehicle_no = read_from_xml_text(mXml, mno);
            string through = read_from_xml_text(mXml, desp);
            string terms_of_payment = read_from_xml_text(mXml, payment);
            string other_reference = read_from_xml_text(mXml, oref);

            if (destination != "") { json["destination"] = destination; }
            if (document_no != "") { json["document_no"] = document_no; }
            if (blad_no != "") { json["blad_no"] = blad_no; }
            if (blad_date != "") { json["blad_date"] = blad_date; }
            if (vehicle_no != "") { json["vehicle_no"] = vehicle_no; }
            if (through != "") { json["through"] = through; }
            if (terms_of_payment != "") { json["terms_of_payment"] = terms_of_payment; }
            if (other_reference != "") { json["other_reference"] = other_reference; }
            if (order_no != "") { json["order_no"] = order_no; }
            if (order_date != "") { json["order_date"] = order_date; }
            if (del_no != "") { json["del_no"] = del_no; }
            if (del_date != "") { json["del_date"] = del_date; }
            
            if (json != null && json.Count > 0)
            {
                return JsonConvert.SerializeObject(json);
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Builds the consignee JSON: an address array under cons_ads, produced by build_ads_xml
        /// and struct_ads, plus cons_gst and cons_name, each only when non-empty; otherwise it
        /// returns "".
        /// </summary>
        string consignee_info_xml(XmlNode mXml, string bname, string bgst, string bads)
        {
            JObject json = new JObject();

            string buyers = build_ads_xml(mXml, bads);

            string gstIN = read_from_xml_text(mXml, bgst);
            string buy_name = read_from_xml_text(mXml, bname);

            if (buyers != "") { json["cons_ads"] = struct_ads(buyers); }
            if (gstIN != "") { json["cons_gst"] = gstIN; }
            if (buy_name != "") { json["cons_name"] = buy_name; }
           
            if (json != null && json.Count > 0)
            {
                return JsonConvert.SerializeObject(json);
            }
            else
            {
                return "";
            }
        }

      
        /// <summary>
        /// Splits comma-separated address text into a JSON array. Text with more than five parts is
        /// regrouped into five lines, text with two to five parts gives one element per part, and
        /// text with no comma gives a single element.
        /// </summary>
        public JArray struct_ads(string str)
        {
            JArray addL = new JArray();

            string sp = "";
            List<string> list = new List<string>();

            int st = 0;
            int ed = 0;
            int add = 0;
            int rem_add = 0;

            if (str.Split(new char[] { ',' }).Count() > 5)
            {
                String[] splt = str.Split(new char[] { ',' });

                // Group size is parts/5, and the first parts%5 groups take one extra part; with 7
                // parts, add is 1 and rem_add is 2, giving groups 0-1, 2-3, 4, 5 and 6.
                add = splt.Length / 5;
                rem_add = splt.Length % 5;

                int i = 0; ;
                while (i < splt.Length)
                {
                    st = i;
                    ed = (add - 1) + st;

                    if (rem_add > 0)
                    {
                        ed++;
                        rem_add--;
                    }

                    sp = "";
                    for (int j = st; j <= ed; j++)
                    {
                        string v = splt[j];

                        // Only the first piece of each group loses one leading space; a lone " "
                        // is kept because of the length check.
                        if (j == st && v.StartsWith(" ") && v.Length > 1)
                        {
                            v = v.Substring(1);
                        }
                        sp += v;
                        if (j < ed) { sp += ", "; }
                    }

                    list.Add(sp);

                    i = ed + 1;
                }

                for (int k = 0; k < list.Count; k++)
                {
                    addL.Add(list[k]);
                }
            }
            else if (str.Contains(","))
            {
                // Two to five parts become one element each, with a single leading space removed
                // when the part is longer than one character.
                foreach (string v in str.Split(new char[] { ',' }))
                {
                    string un = v;
                    if (v.StartsWith(" ") && v.Length > 1)
                    {
                        un = v.Substring(1);
                    }
                    addL.Add(un);
                }
            }
            else
            {
                addL.Add(str);
            }
            return addL;
        }

        /// <summary>
        /// Builds the buyer JSON with the same rules as consignee_info_xml, under the buyer_ads,
        /// buyer_gst and buyer_name keys.
        /// </summary>
        string buyer_info_xml(XmlNode mXml, string bname, string bgst, string bads)
        {
            JObject json = new JObject();

            string buyers = build_ads_xml(mXml, bads);

            string gstIN = read_from_xml_text(mXml, bgst);
            string buy_name = read_from_xml_text(mXml, bname);

            if (buyers != "") { json["buyer_ads"] = struct_ads(buyers); }
            if (gstIN != "") { json["buyer_gst"] = gstIN; }
            if (buy_name != "") { json["buyer_name"] = buy_name; }

            if (json != null && json.Count > 0)
            {
                return JsonConvert.SerializeObject(json);
            }
            else
            {
                return "";
            }
        }
        
        /// <summary>
        /// Joins the inner text of every node matching the XPath in bads with ",", skipping empty
        /// nodes. ",," pairs are then collapsed, for example when a line ending in a comma is
        /// followed by the joiner.
        /// </summary>
        string build_ads_xml(XmlNode mXml, string bads)
        {
            string buyers = string.Empty;

            if (mXml.SelectSingleNode(bads) != null)
            {
                XmlNodeList buyerList = mXml.SelectNodes(bads);
                int count = buyerList.Count;
                if (count > 0)
                {
                    for (int i = 0; i < count; i++)
                    {
                        XmlNode node = buyerList.Item(i);

                        if (node.InnerText != "")
                        {
                            buyers += node.InnerText;
                            if (i + 1 < count)
                            {
                                buyers += ",";
                            }
                        }
                    }
                }
            }
            if (buyers != null && buyers.Contains(",,"))
            {
                buyers = buyers.Replace(",,", ",");
            }
            return buyers;
        }

      

        /// <summary>
        /// Collects the non-empty inner text of every node matching the XPath in tod into a JSON
        /// array string, returning "" when nothing matches or every match is empty.
        /// </summary>
        string tod_info_xml(XmlNode mXml, string tod)
        {
            JArray tod_array = new JArray();
            string tod_s = string.Empty;

            if (mXml.SelectSingleNode(tod) != null)
            {   
                XmlNodeList allLedgers = mXml.SelectNodes(tod);

                if (allLedgers.Count > 0)
                {
                    foreach (XmlNode list in allLedgers)
                    {
                        tod_s = list.InnerText.ToString();
                        if (tod_s != string.Empty)
                        {   
                            tod_array.Add(tod_s);  
                        }
                        tod_s = string.Empty;
                    }
                }
            }

            if (tod_array != null && tod_array.Count > 0)
            {
                return JsonConvert.SerializeObject(tod_array);
            }
            else
            {
                return "";
            }
        }
    }
}
