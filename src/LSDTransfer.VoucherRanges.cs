/*
 * Moves voucher data out of an export source and stores it in local tables through d_db, working
 * either on ranges of alter ids or, while d_db.is_fresh is "0", on one date at a time. The send_*
 * entry points pick a start index from the indexer table or from the last start kept in inc_limit
 * or ina_limit. They request that window through xmlParams and pass a usable reply to send_sales.
 * send_vouchers opens the shared ODBC connection and, unless voucher_level returns "0", fills the
 * ledger, bill, bank, item and batch tables in that order, tying each row back to its voucher
 * through the alter_ids map. A status of "1" from voucher_level makes send_vouchers call
 * send_temp_sales again for the next window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Odbc;
using System.Data.SQLite;
using System.Xml;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Net.NetworkInformation;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Globalization;
using System.Management;
using System.Security;
using System.Security.Cryptography;

namespace SolveVan
{
    partial class LSDTransfer
    {
        /// <summary>
        /// Runs the range transfer first and only then posts the cancelled and optional lists. Each
        /// list is posted only when it holds entries, so empty cancels or optionals cause no call
        /// to set_non_acc_vouchers.
        /// </summary>
        private void sales(string company, string url, int at)
        {
            send_temp_sales(company, url, at);
            if (cancels.Count > 0)
                set_non_acc_vouchers(cancels, "cancel");
            if (optionals.Count > 0)
                set_non_acc_vouchers(optionals, "optional");
        }

        /// <summary>
        /// On a first entry (entered 0) the start comes from the indexer table; on a repeat entry
        /// (entered 1) it is the previous start plus 500. The start is kept in inc_limit for the
        /// next repeat, and a window 500 ids wide is requested from it. Example: a stored value of
        /// 1200 gives 1200 to 1700, and the next repeat uses 1700 to 2200. A start of 0 reports the
        /// end instead; that includes an empty indexer value and any entered value other than 0 or
        /// 1.
        /// </summary>
        public void send_by_m(string company, string url)
        {
            string lidd = "0", fetch = "0";
            JObject json = null;
            if (this.entered == 0)
            {
                sql = "SELECT " + Variables.m + " FROM "+Variables.tb_indexer;
                SQLiteDataReader reader = d_db.execute_query(sql, null, "AND");
                if (reader.HasRows)
                {
                    // The loop keeps overwriting fetch, so when the indexer holds several rows the
                    // last one read wins.
                    while (reader.Read())
                        fetch = reader[Variables.m].ToString();
                }
                // fetch starts as "0", and an empty column also falls back to "0", which leads to
                // the end branch below.
                lidd = (fetch != null && fetch != "") ? fetch : "0";
                reader.Dispose();
            }
            else if (this.entered == 1)
            {
                lidd = (this.inc_limit + 500).ToString();
                error(company + " MD Limit exceed to the count of " + lidd, company);
            }
            error(company + " is now moving the part to M" + lidd, company);
            // int.Parse throws FormatException if the indexer holds text that is not a number;
            // nothing in this method catches it.
            this.inc_limit = int.Parse(lidd);
            if (int.Parse(lidd) != 0)
            {
                json = xmlParams("ExpVoucherJson", company, int.Parse(lidd), int.Parse(lidd) + 500, parse_bfrom, parse_bto, "1", "");
                // The key looked up is "RESPONSE". A reply carrying that property is not passed
                // on, and nothing is reported for it. Only replies without it reach send_sales,
                // with both trailing arguments set to 0.
                if (json.Property("Response".ToUpper().ToString()) == null)
                    send_sales(json, url, company, 0, 0);
            }
            else
                error("M Reached end " + lidd, company);
        }

        /// <summary>
        /// Same flow as send_by_m, but the start comes from the a column, is kept in ina_limit, and
        /// 1 is passed as the fourth argument to send_sales.
        /// </summary>
        public void send_by_al(string company, string url)
        {
            string lidd = "0", fetch = "0", fetch1 = "0";
            JObject json = null;
            if (this.entered == 0)
            {
                sql = "SELECT " + Variables.a + ", " + Variables.m + " FROM "+Variables.tb_indexer;
                SQLiteDataReader reader = d_db.execute_query(sql, null, "AND");
                if (reader.HasRows)
                {
                    while (reader.Read())
                    {
                        fetch = reader[Variables.a].ToString();
                        fetch1 = reader[Variables.m].ToString();
                    }
                }
                reader.Dispose();
                lidd = (fetch != null && fetch != "") ? fetch : "0";
            }
            else if (this.entered == 1)
            {
                // Steps 500 past the last start held in ina_limit. send_temp_sales and
                // send_sales_by_type update the same field, so calls among the three continue from
                // one another's position.
                lidd = (this.ina_limit + 500).ToString();
                error(company + " AD Limit exceed to the count of " + lidd, company);
            }
            error(company + " is now moving the part to A" + lidd, company);
            this.ina_limit = int.Parse(lidd);
            if (int.Parse(lidd) != 0)
            {
                json = xmlParams("ExpVoucherJson", company, int.Parse(lidd), int.Parse(lidd) + 500, parse_bfrom, parse_bto, "1", "");
                if (json.Property("Response".ToUpper().ToString()) == null)
                    send_sales(json, url, company, 1, 0);
            }
            else
                error("A Reached end " + lidd, company);
        }

        /// <summary>
        /// Unlike the fixed 500-wide windows above, a first entry asks get_mini_master for both
        /// ends of the window, starting from the stored a value and passing "1" and "100" as the
        /// third argument. NewDetails.at is assigned before anything else, including on paths that
        /// end without a request.
        /// </summary>
        public void send_temp_sales(string company, string url, int at)
        {
            NewDetails.at = at.ToString();
            string lidd = "", fetch = "";
            JObject json = null;
            if (this.entered == 0)
            {
                sql = "SELECT " + Variables.a + " FROM " + Variables.tb_indexer;
                SQLiteDataReader reader = d_db.execute_query(sql, null, "AND");
                if (reader.HasRows)
                    while (reader.Read())
                        fetch = reader[Variables.a].ToString();
                reader.Dispose();
                lidd = (fetch != null && fetch != "") ? fetch : "0";
                string st = (fetch != null && fetch != "") ? fetch : "0";
                lidd = get_mini_master("ExpVchMasAltId", st, "1");
                // limit is a field, not a local. The value stored here is still used as the upper
                // end when a later call takes the entered 1 branch, which does not reassign it.
                limit = get_mini_master("ExpVchMasAltId", st, "100");
            }
            else if (entered == 1)
            {
                // Example: ina_limit 1000 gives a start of 1500, while the end stays at the limit
                // saved by an earlier first entry.
                lidd = (this.ina_limit + 500).ToString();
                error(company + " AD Limit exceed to the count of " + lidd, company);
            }
            error(company + " is now moving the part between " + lidd + " and " + limit, company);
            // Both get_mini_master results must be numeric strings, because they go through
            // int.Parse here and again when the request is built.
            this.ina_limit = int.Parse(lidd);
            if (int.Parse(lidd) != 0)
            {
                // Unlike send_by_m and send_by_al, the upper bound is the stored limit rather than
                // start plus 500, and the at argument is passed through to send_sales.
                json = xmlParams("ExpVoucherJson", company, int.Parse(lidd), int.Parse(limit), parse_bfrom, parse_bto, "1", "");
                if (json.Property("Response".ToUpper().ToString()) == null)
                    send_sales(json, url, company, 1, at);
            }
            else
                error("A Reached end " + lidd, company);
        }

        /// <summary>
        /// Reformats a yyyy-MM-dd date into the compact yyyyMMdd form that min_from uses.
        /// ParseExact throws FormatException on any other layout.
        /// </summary>
        string format_date_tally(string lst_voucher_date) {
            DateTime dt_obj = DateTime.ParseExact(lst_voucher_date, "yyyy-MM-dd", CultureInfo.InvariantCulture);
            return dt_obj.ToString("yyyyMMdd");
        }

        /// <summary>
        /// While d_db.is_fresh is "0", each call handles one date, moving min_from toward
        /// dt_lst_obj, reporting progress and requesting that date's vouchers in mode "2". Once the
        /// date passes the last one, it sets is_fresh to "1" and falls back to range transfer. With
        /// is_fresh set, it behaves like send_temp_sales, but it uses from_date and to_date and a
        /// local max_limit.
        /// </summary>
        private void send_sales_by_type(string company, string url, int at)
        {
            string lidd = "", fetch = "", max_limit = "";
            JObject json = null;
            if (d_db.is_fresh == "0")
            {
                // The first call only marks the walk as started and uses dt_min_obj as it already
                // is. Each later call moves min_from and dt_min_obj forward by exactly one day
                // before fetching.
                if (is_started == "0")
                    is_started = "1";
                else
                {
                    dt_min_obj = DateTime.ParseExact(min_from, "yyyyMMdd", CultureInfo.InvariantCulture);
                    dt_min_obj = dt_min_obj.AddDays(1);
                    min_from = dt_min_obj.ToString("yyyyMMdd");
                }
                // diff counts the days still left up to dt_lst_obj, truncated to whole days by the
                // int cast. A negative value means min_from is past the last date.
                TimeSpan diff = dt_lst_obj - dt_min_obj;
                int days = (int)diff.TotalDays;
                if (days >= 0)
                {
                    // Progress is the share of days already covered. Example: total_days 10 with 4
                    // days left gives 6 of 10, so 60. With all 10 days left the covered count is
                    // 0, which is raised to 1, so the bar starts at 10 rather than 0.
                    days = (total_days - days);
                    days = days == 0 ? 1 : days;
                    int prog = ((int)(((double)days / (double)total_days) * 100));
                    error(company + " is fetching data on " + min_from + " - " + lst_voucher_date, company);
                    // The progress value is passed to the bg_cpy_add worker on addCompany through
                    // ReportProgress.
                    addCompany.bg_cpy_add.ReportProgress(prog);
                    // Mode "2" with both indices set to 0 asks for the single date in min_from
                    // rather than an alter id window.
                    json = xmlParams("ExpVoucherJson", company, 0, 0, from_date, to_date, "2", min_from);
                    // Only a reply with no RESPONSE property and a VOUCHER property is sent on. A
                    // date that returns no vouchers, or an error reply, hands this call over to
                    // send_temp_sales.
                    if (json.Property("Response".ToUpper().ToString()) == null && json.Property("Voucher".ToUpper().ToString()) != null)
                        send_sales(json, url, company, 1, at);
                    else
                        send_temp_sales(company, url, at);
                }
                else
                {
                    // Setting is_fresh here makes every later call take the range branch below.
                    d_db.is_fresh = "1";
                    send_temp_sales(company, url, at);
                }
            }
            else
            {
                // Start selection matches send_temp_sales. max_limit, however, is local to this
                // call, unlike limit there, so it never carries over between calls.
                if (this.entered == 0)
                {
                    sql = "SELECT " + Variables.a + " FROM "+Variables.tb_indexer;
                    SQLiteDataReader reader = d_db.execute_query(sql, null, "AND");
                    if (reader.HasRows)
                        while (reader.Read())
                            fetch = reader[Variables.a].ToString();
                    reader.Dispose();
                    lidd = (fetch != null && fetch != "") ? fetch : "0";
                    string st = (fetch != null && fetch != "") ? fetch : "0";
                    lidd = get_mini_master("ExpVchMasAltId", st, "1");
                    max_limit = get_mini_master("ExpVchMasAltId", st, "100");
                }
                else if (this.entered == 1)
                {
                    // This branch steps by 100, unlike the 500 step in send_temp_sales. max_limit
                    // is looked up from the new start in the same way as the first branch.
                    lidd = (this.ina_limit + 100).ToString();
                    max_limit = get_mini_master("ExpVchMasAltId", lidd, "100");
                    error(company + " AD Limit exceed to the count of " + lidd, company);
                }
                error(company + " is fetching data between " + lidd + " and " + max_limit, company);
                // ina_limit is shared with send_temp_sales and send_by_al, so the next repeat
                // entry in any of them steps from this start.
                this.ina_limit = int.Parse(lidd);
                if (int.Parse(lidd) != 0)
                {
                    // The window uses mode "1" and pairs the alter id range with from_date and
                    // to_date, rather than with parse_bfrom and parse_bto.
                    json = xmlParams("ExpVoucherJson", company, int.Parse(lidd), int.Parse(max_limit), from_date, to_date, "1", "");
                    if (json.Property("Response".ToUpper().ToString()) == null)
                        send_sales(json, url, company, 1, at);
                }
                else
                    error("A Reached end " + lidd, company);
            }
        }

        /// <summary>
        /// Clearing alter_ids, tax_types and _mColumns first keeps entries from a previous window
        /// out of this one's lookups and inserts. The loaders index alter_ids by each row's alter
        /// id, so the map has to hold those ids before they run. A missing id raises
        /// KeyNotFoundException, which that loader's catch turns into an error message and a
        /// rollback of its own batch.
        /// </summary>
        void send_vouchers(string start_index, string end_index, string from_date, string to_date, string url)
        {
            cont = 0;
            alter_ids.Clear();
            tax_types.Clear();
            _mColumns.Clear();
            // Open throws InvalidOperationException on a connection that is already open. The
            // close further down, done before send_temp_sales is called, leaves the connection
            // closed for any later Open.
            _mTallyCon.Open();
            string vch_status = voucher_level(start_index, end_index, from_date, to_date, url, _mTallyCon, _mColumns);
            if (vch_status != "0")
            {
                // The categories load in a fixed order, each with its own try and transaction. A
                // failed category leaves the ones before it committed and does not stop the ones
                // after it.
                set_ledger_info(start_index, end_index, from_date, to_date, url, _mTallyCon, _mColumns, alter_ids);
                set_ledger_bill_info(start_index, end_index, from_date, to_date, url, _mTallyCon, _mColumns, alter_ids);
                set_ledger_bank_info(start_index, end_index, from_date, to_date, url, _mTallyCon, _mColumns, alter_ids);
                set_item_info(start_index, end_index, from_date, to_date, url, _mTallyCon, _mColumns, alter_ids);
                set_item_batch_info(start_index, end_index, from_date, to_date, url, _mTallyCon, _mColumns, alter_ids);
                set_refresh_status(alter_ids);
            }
            _mTallyCon.Close();
            // Status "1" sets cont to 1 and starts the next range through send_temp_sales, using
            // the company field and an at of 0. Any other non-zero status ends once the loaders
            // finish.
            if (vch_status == "1")
            {
                cont = 1;
                send_temp_sales(company, url, 0);
            }
        }

        /// <summary>
        /// Copies batch allocation rows for the alter id window from the ODBC source into
        /// tb_voucher_item_batch, one insert per row, inside a single transaction.
        /// </summary>
        void set_item_batch_info(string start_index, string end_index, string from_date, string to_date, string url, OdbcConnection con, Dictionary<string, string> columns, Dictionary<string, string> alter_ids)
        {
            int row_ins = 0, toggle = 0;
            try
            {
                string query = "SELECT $IDisc, $IQty, $BDisc, $BAQty, $BBQty, $GodownName, $DestGodownName, $Batch, $MasterId, " +
                                "$Alterid, $StockName, $StockID, $OrderID, $TrackID, $DueDate FROM ";
                query = NewDetails.query_builder(query, company, "TallyVoucherItemBatch");
                query = query + " WHERE $IsCancelled != '1' AND $IsOptional != '1' AND";
                // An end_index of "0" means no upper bound. Example: 100 and 250 give "$Alterid
                // BETWEEN 100 AND 250", while 100 and "0" give "$Alterid >= 100". The trailing AND
                // of the previous string needs one of these two to follow it.
                if (end_index != "0")
                    query = query + " $Alterid BETWEEN " + start_index + " AND " + end_index;
                else
                    query = query + " $Alterid >= " + start_index;
                OdbcCommand cmd = con.CreateCommand();
                cmd.CommandText = query;
                OdbcDataReader itemsworkRead = cmd.ExecuteReader();
                if (itemsworkRead.HasRows)
                {
                    // fields is refreshed from this reader before any of its rows are read.
                    fields = find_fields(itemsworkRead);
                    // The transaction is opened only when the reader has rows, so an empty window
                    // neither begins nor commits one.
                    d_db.begin_transaction();
                    while (itemsworkRead.Read())
                    {
                        // The dictionary is shared with the other loaders, and Add throws on a key
                        // that is already present, so it must be cleared before each row is built.
                        columns.Clear();
                        // A % sign is appended to both discount values before they are formatted.
                        columns.Add(Variables.dis_rate, formatValues(setOdbcValues(itemsworkRead, "$IDisc") + "%"));
                        columns.Add(Variables.bb_qty, formatValues(setOdbcValues(itemsworkRead, "$BBQty")));
                        columns.Add(Variables.ba_qty, formatValues(setOdbcValues(itemsworkRead, "$BAQty")));
                        columns.Add(Variables.b_disc, formatValues(setOdbcValues(itemsworkRead, "$BDisc") + "%"));
                        columns.Add(Variables.gn_name, formatValues(setOdbcValues(itemsworkRead, "$GodownName")));
                        columns.Add(Variables.dest_gn_name, formatValues(this.setOdbcValues(itemsworkRead, "$DestGodownName")));
                        columns.Add(Variables.batch_name, formatValues(this.setOdbcValues(itemsworkRead, "$Batch")));
                        columns.Add(Variables.item_name, formatValues(this.setOdbcValues(itemsworkRead, "$StockName")));
                        columns.Add(Variables.item_qty, formatValues(this.setOdbcValues(itemsworkRead, "$IQty")));
                        columns.Add(Variables.stock_id, formatValues(this.setOdbcValues(itemsworkRead, "$StockID")));
                        columns.Add(Variables.order_id, formatValues(this.setOdbcValues(itemsworkRead, "$OrderID")));
                        columns.Add(Variables.track_id, formatValues(this.setOdbcValues(itemsworkRead, "$TrackID")));
                        // The due date goes through formatOdbcDueDate, which works from
                        // pr_voucher_date when the value is empty or is a relative term.
                        columns.Add(Variables.order_due_Date, formatValues(this.formatOdbcDueDate(itemsworkRead, "$DueDate")));
                        columns.Add(Variables.master_id, formatValues(setOdbcValues(itemsworkRead, "$MasterId")));
                        columns.Add(Variables.alter_id, formatValues(this.setOdbcValues(itemsworkRead, "$Alterid")));
                        columns.Add(Variables.guid, formatValues(guid));
                        // vch_id comes from alter_ids for this row's alter id. A missing id
                        // throws, and the catch then rolls back every batch row of this window.
                        columns.Add(Variables.vch_id, formatValues(alter_ids[this.setOdbcValues(itemsworkRead, "$Alterid")]));
                        columns.Add(Variables.c_time, formatValues(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
                        row_ins = d_db.insert(Variables.tb_voucher_item_batch, columns);
                        // toggle keeps the last positive insert count, so the status message below
                        // appears if at least one row went in.
                        if (row_ins > 0)
                            toggle = row_ins;
                    }
                    d_db.commit();
                }
                itemsworkRead.Close();
                cmd.Dispose();
                if (toggle > 0)
                    this.error("CAT6 Batch status refreshed between " + start_index + " AND " + end_index, company);
            }
            catch (Exception ex)
            {
                // Any failure, whether from the query, a lookup, a date parse or an insert,
                // reports the message and calls rollback.
                error("ERROR WHILE FETCHING CAT6 FROM " + company + " CAUSING " + ex.Message, company);
                d_db.rollback();
            }
        }

        /// <summary>
        /// Returns the due date as yyyy-MM-dd. An empty value falls back to pr_voucher_date. A
        /// value with no hyphen is read as a term counted from pr_voucher_date. A value with a
        /// hyphen is parsed with the pattern from set_date_time_format.
        /// </summary>
        string formatOdbcDueDate(OdbcDataReader reader, string key)
        {
            string key_val = this.setOdbcValues(reader, key);
            if (key_val != "")
            {
                if (!key_val.Contains("-"))
                {
                    DateTime _mDate;
                    _mDate = DateTime.ParseExact(pr_voucher_date, "yyyy-MM-dd", CultureInfo.InvariantCulture);
                    // The checks run in the order day, month, year on the lowercased text. "30
                    // Days" adds 30 days and "2 Months" adds 2 months. Text that matches none of
                    // them returns pr_voucher_date unchanged.
                    if (key_val.ToLower().Contains("day"))
                    {
                        string _mInt = NewDetails.int_only(key_val);
                        _mDate = _mDate.AddDays(Convert.ToInt32(_mInt));
                    }
                    else if (key_val.ToLower().Contains("month"))
                    {
                        string _mInt = NewDetails.int_only(key_val);
                        _mDate = _mDate.AddMonths(Convert.ToInt32(_mInt));
                    }
                    else if (key_val.ToLower().Contains("year"))
                    {
                        string _mInt = NewDetails.int_only(key_val);
                        _mDate = _mDate.AddYears(Convert.ToInt32(_mInt));
                    }
                    return _mDate.ToString("yyyy-MM-dd");
                }
                else
                {
                    // ParseExact throws FormatException when the text does not match the
                    // set_date_time_format pattern exactly. This method has no catch, so the
                    // calling loader's catch handles it.
                    DateTime _mDate = DateTime.ParseExact(key_val, set_date_time_format(), CultureInfo.InvariantCulture);
                    return _mDate.ToString("yyyy-MM-dd");
                }
            }
            else
            {
                // Parsing and reformatting pr_voucher_date requires it to be a valid yyyy-MM-dd
                // date; otherwise this throws.
                DateTime _mDate = DateTime.ParseExact(pr_voucher_date, "yyyy-MM-dd", CultureInfo.InvariantCulture);
                return _mDate.ToString("yyyy-MM-dd");
            }
        }

        /// <summary>
        /// Unlike the ODBC loaders, item rows come from the TSVoucherInventory report over XML,
        /// fetched through xml_item_request and converted to JSON. Inserts then go through
        /// vch_item_array or vch_item_obj into tb_voucher_items.
        /// </summary>
        void set_item_info(string start_index, string end_index, string from_date, string to_date, string url, OdbcConnection con, Dictionary<string, string> columns, Dictionary<string, string> alter_ids)
        {
            int row_ins = 0;
            try
            {
                JObject json = xml_item_request("TSVoucherInventory", company, start_index, end_index, from_date, to_date);
                // The key checked here is the lowercase "response", because ToLower runs after
                // ToUpper.
                if (json.Property("RESPONSE".ToUpper().ToLower()) == null)
                {
                    if (json.Property("Voucher".ToUpper().ToString()) != null)
                    {
                        // SerializeXmlNode turns a single VOUCHER element into an object and
                        // several into an array, so both shapes are handled below.
                        JToken jToken = JToken.Parse(json["Voucher".ToUpper().Replace(" ", "")].ToString());
                        // The transaction opens only when VOUCHER is present. A reply without it
                        // writes nothing and reports nothing.
                        d_db.begin_transaction();
                        if (jToken is JArray)
                        {
                            JArray voucher_array = (JArray)jToken;
                            row_ins = vch_item_array(voucher_array, columns, alter_ids);
                        }
                        else if (jToken is JObject)
                            row_ins = vch_item_obj((JObject)jToken, columns, alter_ids);
                        d_db.commit();
                        // row_ins from the helpers is 1 or 0, not a count of rows.
                        if (row_ins > 0)
                            error("CAT5 Batch status refreshed between " + start_index + " AND " + end_index, company);
                    }
                }
                else
                    error("CAT5 SKIPPED FOR UNKNOWN REPONSE RECEIVED " + company, company);
            }
            catch (Exception ex) 
            {
                error("ERROR WHILE FETCHING CAT5 FROM " + company + " CAUSING " + ex.Message, company);
                d_db.rollback();
            }
        }

        /// <summary>
        /// Inserts one tb_voucher_items row per item of a single voucher, tagging each with the
        /// voucher's master id, alter id and type. Returns 1 when any insert affected a row and 0
        /// otherwise, including when ITEMDETAILS is absent.
        /// </summary>
        int vch_item_obj(JObject voucher_obj, Dictionary<string, string> columns, Dictionary<string, string> alter_ids)
        {
            int row_insert = 0;
            // A missing MASTERID, ALTERID or VOUCHERTYPE makes the indexer return null and
            // ToString throw NullReferenceException. set_item_info catches that and rolls back the
            // whole item batch.
            string master_id = voucher_obj["MASTERID".ToUpper().Replace(" ", "")].ToString();
            string alter_id = voucher_obj["ALTERID".ToUpper().Replace(" ", "")].ToString();
            string vch_type = voucher_obj["VOUCHERTYPE".ToUpper().Replace(" ", "")].ToString();
            if (voucher_obj.Property("ITEMDETAILS") != null)
            {
                // ITEMDETAILS may be one object or an array of them, depending on how many item
                // elements the XML held.
                JToken item_details = JToken.Parse(voucher_obj["ITEMDETAILS".ToUpper().Replace(" ", "")].ToString());
                if (item_details is JObject)
                {
                    columns = struct_items((JObject)item_details, columns, alter_ids, master_id, alter_id, vch_type);
                    if ((d_db.insert(Variables.tb_voucher_items, columns)) > 0)
                        row_insert = 1;
                }
                else if (item_details is JArray)
                {
                    foreach (JObject jToken in item_details.Children<JObject>())
                    {
                        columns = struct_items(jToken, columns, alter_ids, master_id, alter_id, vch_type);
                        if ((d_db.insert(Variables.tb_voucher_items, columns)) > 0)
                            row_insert = 1;
                    }
                }
            }
            return row_insert;
        }

        /// <summary>
        /// Applies the same per-voucher handling as vch_item_obj to each voucher object in the
        /// array; Children&lt;JObject&gt; skips children that are not objects. The result is still
        /// a single 1 or 0 across all vouchers.
        /// </summary>
        int vch_item_array(JArray voucher_array, Dictionary<string, string> columns, Dictionary<string, string> alter_ids)
        {
            int row_insert = 0;
            foreach (JObject jToken in voucher_array.Children<JObject>())
            {
                string master_id = jToken["MASTERID".ToUpper().Replace(" ", "")].ToString();
                string alter_id = jToken["ALTERID".ToUpper().Replace(" ", "")].ToString();
                string vch_type = jToken["VOUCHERTYPE".ToUpper().Replace(" ", "")].ToString();
                if (jToken.Property("ITEMDETAILS") != null)
                {
                    JToken item_details = JToken.Parse(jToken["ITEMDETAILS".ToUpper().Replace(" ", "")].ToString());
                    if (item_details is JObject)
                    {
                        columns = struct_items((JObject)item_details, columns, alter_ids, master_id, alter_id, vch_type);
                        if ((d_db.insert(Variables.tb_voucher_items, columns)) > 0)
                            row_insert = 1;
                    }
                    else if (item_details is JArray)
                    {
                        foreach (JObject jToken1 in item_details.Children<JObject>())
                        {
                            columns = struct_items(jToken1, columns, alter_ids, master_id, alter_id, vch_type);
                            if ((d_db.insert(Variables.tb_voucher_items, columns)) > 0)
                                row_insert = 1;
                        }
                    }
                }
            }
            return row_insert;
        }

        /// <summary>
        /// Refills the shared dictionary for one item and returns that same instance, which the
        /// callers assign back to their columns variable.
        /// </summary>
        Dictionary<string, string> struct_items(JObject item_obj, Dictionary<string, string> columns, Dictionary<string, string> alter_ids, string master_id, string alter_id, string vch_type)
        {
            columns.Clear();
            // The stored item name is whatever d_db.get_primary_name returns for "i", the item
            // name and the stock id. A missing ItemName or StockId makes ToString throw.
            columns.Add(Variables.item_name, formatValues(d_db.get_primary_name("i", item_obj["ItemName".ToUpper().Replace(" ", "")].ToString(),item_obj["StockId".ToUpper().Replace(" ", "")].ToString())));
            columns.Add(Variables.item_group, formatValues(this.setValues(item_obj, "ItemParent")));
            columns.Add(Variables.item_qty, formatValues(this.setValues(item_obj, "Qty")));
            columns.Add(Variables.item_rate, formatValues(this.setValues(item_obj, "Rate")));
            columns.Add(Variables.item_hsn, formatValues(this.setValues(item_obj, "HSN Code")));
            columns.Add(Variables.item_gst, formatValues(this.setValues(item_obj, "IGST Rate")));
            columns.Add(Variables.dis_rate, formatValues(this.percentage(item_obj, "Discount Rate")));
            columns.Add(Variables.dis_amt, formatValues(set_drate(item_obj, "Discount Rate", "Rate")));
            // dis_qamt must be added after item_qty and dis_amt, because it reads both back from
            // the dictionary, already passed through formatValues, and hands them to set_trate.
            columns.Add(Variables.dis_qamt, formatValues(set_trate(columns[Variables.item_qty], columns[Variables.dis_amt])));
            columns.Add(Variables.item_invoice_price, formatValues(this.setValues(item_obj, "Amount")));
            columns.Add(Variables.alter_id, formatValues(alter_id));
            columns.Add(Variables.master_id, formatValues(master_id));
            columns.Add(Variables.vch_type, formatValues(vch_type));
            columns.Add(Variables.guid, formatValues(guid));
            columns.Add(Variables.bud, formatValues(struct_bud(setValues(item_obj, "BUDESC"))));
            columns.Add(Variables.stock_id, formatValues(setValues(item_obj, "StockId")));
            // An alter id absent from alter_ids throws KeyNotFoundException here, which aborts the
            // item batch in set_item_info.
            columns.Add(Variables.vch_id, formatValues(alter_ids[alter_id]));
            columns.Add(Variables.c_time, formatValues(DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss")));
            return columns;
        }

        /// <summary>
        /// Collects the non-empty DESCRIPTION values from a JSON object or array into a JSON string
        /// array; for example, two descriptions give ["A","B"]. Returns an empty string when none
        /// are found or when the text parses to something else, such as a plain value. Text that is
        /// not valid JSON makes JToken.Parse throw.
        /// </summary>
        string struct_bud(string bud)
        {
            JArray bud_array = new JArray();
            JToken jToken = JToken.Parse(bud);
            if (jToken is JObject)
            {
                // A missing DESCRIPTION makes the indexer return null and ToString throw.
                string _bud = ((JObject)jToken)["DESCRIPTION"].ToString();
                if (_bud != "")
                    bud_array.Add(_bud);
            }
            else if (jToken is JArray)
            {
                foreach (JObject bud_item in jToken.Children<JObject>())
                {
                    string _budbod = bud_item["DESCRIPTION"].ToString();
                    if (_budbod != "")
                        bud_array.Add(_budbod);
                }
            }
            if(bud_array != null && bud_array.Count() > 0)
                return JsonConvert.SerializeObject(bud_array);
            else 
                return "";
        }

        /// <summary>
        /// Builds the export request in the xmlString field, carrying the report name, the escaped
        /// company and the index pair as ParamFirst and ParamLast. It sends the request through
        /// UseWebRequest, stores the reply in responsefromServer, and returns that reply as JSON.
        /// </summary>
        JObject xml_item_request(string task, string company, string start_index, string end_index, string from_date, string to_date)
        {
            // SecurityElement.Escape replaces &, <, >, quotes and apostrophes in the company name,
            // so names containing them still form valid XML. task and the indices are inserted as
            // given.
            xmlString = "<ENVELOPE>" +
 "<HEADER>" +
   "<TALLYREQUEST>Export Data</TALLYREQUEST>" +
 "</HEADER>" +
 "<BODY>" +
   "<EXPORTDATA>" +
     "<REQUESTDESC>" +
       "<REPORTNAME>" + task + "</REPORTNAME>" +
       "<STATICVARIABLES>" +
        "<EXPLODEFLAG>No</EXPLODEFLAG>" +
        "<SVCURRENTCOMPANY>" + SecurityElement.Escape(company) + "</SVCURRENTCOMPANY>" +
        "<ParamFirst>" + start_index + "</ParamFirst>" +
        "<ParamLast>" + end_index + "</ParamLast>" +
        "<SVEXPORTFORMAT>$$SysName:XML</SVEXPORTFORMAT>" +
       "</STATICVARIABLES>" +
     "</REQUESTDESC>" +
   "</EXPORTDATA>" +
 "</BODY>" +
"</ENVELOPE>";
            responsefromServer = UseWebRequest(task, xmlString, false);
            // LoadXml accepts only one root element, so the ENVELOPE wrapper lets a reply made of
            // several sibling elements load. The wrapper then becomes the property read on return.
            string responseFinal = "<ENVELOPE>" + responsefromServer + "</ENVELOPE>";
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(responseFinal);
            // SerializeXmlNode keeps element names as property names, which is why the callers
            // look up upper-case keys such as VOUCHER and ITEMDETAILS.
            string jbodyText = JsonConvert.SerializeXmlNode(xmlDoc);
            JObject js = JObject.Parse(jbodyText);
            return (JObject)js["ENVELOPE"];
        }

        /// <summary>
        /// Follows the same read, insert and commit pattern as set_item_batch_info for bank
        /// allocation rows, writing to tb_voucher_bank. The cheque date is converted through
        /// formatOdbcDate with a null first argument.
        /// </summary>
        void set_ledger_bank_info(string start_index, string end_index, string from_date, string to_date, string url, OdbcConnection con, Dictionary<string, string> columns, Dictionary<string, string> alter_ids)
        {
            int row_ins = 0, toggle = 0;
            try
            {
                string query = "SELECT $AllocName, $AccNo, $BankName, $IFS, $BRCHName, $CheNo, $CheDate, $TType, $PType, " +
                    "$LedgerId, $TfrMode, $MasterId, $Alterid FROM ";
                query = NewDetails.query_builder(query, company, "TallyVoucherLedgerBanks");
                query = query + " WHERE $IsCancelled != '1' AND $IsOptional != '1' AND";
                if (end_index != "0")
                    query = query + " $Alterid BETWEEN " + start_index + " AND " + end_index;
                else
                    query = query + " $Alterid >= " + start_index;
                OdbcCommand cmd = con.CreateCommand();
                cmd.CommandText = query;
                OdbcDataReader ledgersworkRead = cmd.ExecuteReader();
                if (ledgersworkRead.HasRows)
                {
                    fields = find_fields(ledgersworkRead);
                    d_db.begin_transaction();
                    while (ledgersworkRead.Read())
                    {
                        // Cleared per row for the same reason as in the batch loader: Add throws
                        // on a key that is already present.
                        columns.Clear();
                        columns.Add(Variables.alloc_name, formatValues(this.setOdbcValues(ledgersworkRead, "$AllocName")));
                        columns.Add(Variables.acc_no, formatValues(this.setOdbcValues(ledgersworkRead, "$AccNo")));
                        columns.Add(Variables.bank_name, formatValues(this.setOdbcValues(ledgersworkRead, "$BankName")));
                        columns.Add(Variables.ifsc, formatValues(this.setOdbcValues(ledgersworkRead, "$IFS")));
                        columns.Add(Variables.branch, formatValues(this.setOdbcValues(ledgersworkRead, "$BRCHName")));
                        columns.Add(Variables.cheque_no, formatValues(this.setOdbcValues(ledgersworkRead, "$CheNo")));
                        columns.Add(Variables.cheque_date, formatValues(formatOdbcDate(null, ledgersworkRead, "$CheDate")));
                        columns.Add(Variables.transaction_type, formatValues(this.setOdbcValues(ledgersworkRead, "$TType")));
                        columns.Add(Variables.payment_favouring, formatValues(this.setOdbcValues(ledgersworkRead, "$PType")));
                        columns.Add(Variables.party_id, formatValues(this.setOdbcValues(ledgersworkRead, "$LedgerId")));
                        columns.Add(Variables.master_id, formatValues(this.setOdbcValues(ledgersworkRead, "$MasterId")));
                        columns.Add(Variables.alter_id, formatValues(this.setOdbcValues(ledgersworkRead, "$Alterid")));
                        columns.Add(Variables.guid, formatValues(guid));
                        // The alter_ids lookup ties each bank row to its voucher. A missing id
                        // ends the loop and rolls back every bank row of the window.
                        columns.Add(Variables.vch_id, formatValues(alter_ids[this.setOdbcValues(ledgersworkRead, "$Alterid")]));
                        columns.Add(Variables.c_time, formatValues(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
                        row_ins = d_db.insert(Variables.tb_voucher_bank, columns);
                        if (row_ins > 0)
                            toggle = row_ins;
                    }
                    d_db.commit();
                }
                ledgersworkRead.Close();
                cmd.Dispose();
                if (toggle > 0)
                    this.error("CAT4 Batch status refreshed between " + start_index + " AND " + end_index, company);
            }
            catch (Exception ex)
            {
                error("ERROR WHILE FETCHING CAT4 FROM " + company + " CAUSING " + ex.Message, company);
                d_db.rollback();
            }
        }

        /// <summary>
        /// Loads bill allocation rows for the window into tb_voucher_bills, with the same filter,
        /// transaction and error handling as the other ODBC loaders. The bill date goes through
        /// formatOdbcDate.
        /// </summary>
        void set_ledger_bill_info(string start_index, string end_index, string from_date, string to_date, string url, OdbcConnection con, Dictionary<string, string> columns, Dictionary<string, string> alter_ids)
        {
            int row_ins = 0, toggle = 0;
            try
            {
                string query = "SELECT $BillNo, $BillId, $LedgerId, $BillDate, $BillType, $Amount, $MasterId, $Alterid FROM ";
                query = NewDetails.query_builder(query, company, "TallyVoucherLedgerBills");
                query = query + " WHERE $IsCancelled != '1' AND $IsOptional != '1' AND";
                if (end_index != "0")
                    query = query + " $Alterid BETWEEN " + start_index + " AND " + end_index;
                else
                    query = query + " $Alterid >= " + start_index;
                OdbcCommand cmd = con.CreateCommand();
                cmd.CommandText = query;
                OdbcDataReader ledgersworkRead = cmd.ExecuteReader();
                if (ledgersworkRead.HasRows)
                {
                    fields = find_fields(ledgersworkRead);
                    d_db.begin_transaction();
                    while (ledgersworkRead.Read())
                    {
                        columns.Clear();
                        columns.Add(Variables.bill_no, formatValues(setOdbcValues(ledgersworkRead, "$BillNo")));
                        columns.Add(Variables.party_id, formatValues(this.setOdbcValues(ledgersworkRead, "$LedgerId")));
                        columns.Add(Variables.bill_date, formatValues(this.formatOdbcDate(null, ledgersworkRead, "$BillDate")));
                        columns.Add(Variables.bill_type, formatValues(this.setOdbcValues(ledgersworkRead, "$BillType")));
                        columns.Add(Variables.amt, formatValues(this.setOdbcValues(ledgersworkRead, "$Amount")));
                        columns.Add(Variables.master_id, formatValues(setOdbcValues(ledgersworkRead, "$MasterId")));
                        columns.Add(Variables.alter_id, formatValues(setOdbcValues(ledgersworkRead, "$Alterid")));
                        columns.Add(Variables.vch_id, formatValues(alter_ids[this.setOdbcValues(ledgersworkRead, "$Alterid")]));
                        columns.Add(Variables.guid, formatValues(guid));
                        columns.Add(Variables.c_time, formatValues(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
                        row_ins = d_db.insert(Variables.tb_voucher_bills, columns);
                        if (row_ins > 0)
                            toggle = row_ins;
                    }
                    d_db.commit();
                }
                ledgersworkRead.Close();
                cmd.Dispose();
                if (toggle > 0)
                    this.error("CAT3 Batch status refreshed between " + start_index + " AND " + end_index, company);
            }
            catch (Exception ex)
            {
                error("ERROR WHILE FETCHING CAT3 FROM " + company + " CAUSING " + ex.Message, company);
                d_db.rollback();
            }
        }

        /// <summary>
        /// Loads ledger entry rows into tb_voucher_ledger and, alongside, marks in tax_types each
        /// alter id that has a GST integrated tax entry. tax_types is cleared in send_vouchers
        /// before each window, and this loader runs first there.
        /// </summary>
        void set_ledger_info(string start_index, string end_index, string from_date, string to_date, string url, OdbcConnection con, Dictionary<string, string> columns, Dictionary<string, string> alter_ids)
        {
            int row_ins = 0, toggle = 0;
            string tax_type = "", gdt_type = "", all = "";
            try
            {
                string query = "SELECT $LedgerName, $LedgerId, $LedgerAmount, $TaxType, $GDType, $MasterId, $Alterid FROM";
                query = NewDetails.query_builder(query, company, "TallyVoucherLedgers");
                query = query + " WHERE $IsCancelled != '1' AND $IsOptional != '1' AND";
                if (end_index != "0")
                    query = query + " $Alterid BETWEEN " + start_index + " AND " + end_index;
                else
                    query = query + " $Alterid >= " + start_index;
                OdbcCommand cmd = con.CreateCommand();
                cmd.CommandText = query;
                OdbcDataReader ledgersworkRead = cmd.ExecuteReader();
                if (ledgersworkRead.HasRows)
                {
                    fields = find_fields(ledgersworkRead);
                    d_db.begin_transaction();
                    while (ledgersworkRead.Read())
                    {
                        tax_type = this.setOdbcValues(ledgersworkRead, "$TaxType");
                        gdt_type = this.setOdbcValues(ledgersworkRead, "$GDType");
                        // The alter id is read once into all, because it is used as a column
                        // value, as the alter_ids key and as the tax_types key.
                        all = this.setOdbcValues(ledgersworkRead, "$Alterid");
                        columns.Clear();
                        columns.Add(Variables.l_name, formatValues(this.setOdbcValues(ledgersworkRead, "$LedgerName")));
                        columns.Add(Variables.party_id, formatValues(this.setOdbcValues(ledgersworkRead, "$LedgerId")));
                        columns.Add(Variables.l_amt, formatValues(this.setOdbcValues(ledgersworkRead, "$LedgerAmount")));
                        columns.Add(Variables.master_id, formatValues(setOdbcValues(ledgersworkRead, "$MasterId")));
                        columns.Add(Variables.alter_id, formatValues(all));
                        columns.Add(Variables.vch_id, formatValues(alter_ids[all]));
                        columns.Add(Variables.guid, formatValues(guid));
                        columns.Add(Variables.c_time, formatValues(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
                        row_ins = d_db.insert(Variables.tb_voucher_ledger, columns);
                        if (row_ins > 0)
                        {
                            // The match ignores case and removes spaces, so "Integrated Tax"
                            // counts. It only runs after a successful insert, and a second match
                            // for the same alter id keeps the single entry.
                            if (tax_type != "" && tax_type.ToLower() == "gst" && gdt_type != "" && gdt_type.ToLower().Replace(" ", "") == "integratedtax")
                                tax_types[all] = "1";
                            toggle = row_ins;
                        }
                    }
                    d_db.commit();
                }
                ledgersworkRead.Close();
                cmd.Dispose();
                // toggle changes only after a successful insert, so a window whose rows all fail
                // to insert logs nothing.
                if (toggle > 0)
                    this.error("CAT2 Batch status refreshed between " + start_index + " AND " + end_index, company);
            }
            catch (Exception ex)
            {
                error("ERROR WHILE FETCHING CAT2 FROM " + company + " CAUSING " + ex.Message, company);
                // The rollback undoes database inserts only. Entries already put into tax_types
                // for this window stay in memory.
                d_db.rollback();
            }
        }
    }
}
