/*
 * Pulls stock categories and voucher types from Tally into local SQLite tables, either as XML
 * posted over HTTP or through the ODBC connection `_mTallyCon`, and holds the shared helpers for
 * both paths. Every fetch follows the same order: report progress 0, add any missing table
 * columns, fetch, empty the target table, then insert row by row inside a d_db transaction and
 * commit, or roll back on an exception. Rows are built in the shared `_mColumns` collection from
 * values made into quoted SQL literals by `formatValues`. The ODBC readers depend on `find_fields`
 * filling the shared `fields` list before `setOdbcValues` or `formatOdbcDate` run. `cont` is set
 * to 1 after a successful load and to 0 on failure.
 */
using System;
using System.Collections.Generic;
using System.Data.Odbc;
using System.Data.SQLite;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SolveVan
{
    internal partial class DataTransfer
    {
        #region ImportFunction - IN USE

        /// <summary>
        /// POSTs the XML body to the Tally host and port and returns the raw reply. Any exception
        /// is logged and replaced by a fixed RESPONSE/LINEERROR envelope, so callers always get a
        /// string. Unlike UseWebRequest, it does not call delete_log on success.
        /// </summary>
        public static string UseDeleteRequest(string task, string xml, bool toEntity = false)
        {
            string Reply = string.Empty;
            try
            {
                // These ServicePointManager settings are process-wide, so they also apply to every
                // other request the application makes.
                ServicePointManager.Expect100Continue = true;
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls
                        | SecurityProtocolType.Tls11
                        | SecurityProtocolType.Tls12;
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(string.Format("http://{0}:{1}", tally_host, portNo));
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                // A timeout of -1 lets the call wait without limit for Tally to answer.
                request.Timeout = -1;
                request.KeepAlive = true;

                StreamWriter requestWriter = new StreamWriter(request.GetRequestStream());
                requestWriter.Write(xml);
                requestWriter.Close();
                // The reply is decoded as UTF-8 whatever charset the server declares.
                StreamReader responseReader = new StreamReader(request.GetResponse().GetResponseStream(), Encoding.UTF8);
                Reply = responseReader.ReadToEnd();
            }
            catch (Exception ex)
            {
                AppError.error("Request Terminated while performing " + task + " causing " + ex.Message, "ERROR");
                // Because this fallback starts with "<", callers that test StartsWith("<") still
                // parse it and then fail on the root name rather than on the prefix test.
                Reply = "<RESPONSE><LINEERROR>Could not find Tally, Please Turn On Tally or Configure Port Number</LINEERROR></RESPONSE>";
            }

            return Reply;
        }
        /// <summary>
        /// Escapes the five XML special characters so a value can be placed inside element text.
        /// The ampersand must be replaced first; otherwise the "&amp;" in each entity added later
        /// would be escaped again. For example, "A&amp;B&lt;C" becomes "A&amp;amp;B&amp;lt;C", not
        /// "A&amp;amp;amp;B...". `toEntity` is not read.
        /// </summary>
        public string EntityConversion(string importXml, bool toEntity = true)
        {

            importXml = importXml.Replace("&", "&amp;");
            importXml = importXml.Replace("\"", "&quot;");
            importXml = importXml.Replace("'", "&apos;");
            importXml = importXml.Replace(">", "&gt;");
            importXml = importXml.Replace("<", "&lt;");
            return importXml;
        }

        #endregion ImportFunction - IN USE

        #region Stock Category

        /// <summary>
        /// Returns the reader's column names in ordinal order. The result is stored in `fields` and
        /// is what `setOdbcValues` and `formatOdbcDate` search, so it must be refreshed after each
        /// ExecuteReader.
        /// </summary>
        private List<string> find_fields(OdbcDataReader _mRead)
        {

            List<string> mData = new List<string>();
            for (int i = 0; i < _mRead.FieldCount; i++)
            {
                mData.Add(_mRead.GetName(i));
            }

            return mData;
        }

        /// <summary>
        /// Loads stock categories from the XML report into tb_stock_category, replacing all
        /// existing rows. `request` is used only as the task name for logging. `at` is published
        /// through NewDetails.at before progress is reset to 0.
        /// </summary>
        private void get_stock_category_xml(string request, int at)
        {

            #region Variable Declare

            NewDetails.at = at.ToString();
            addCompany.bg_cpy_add.ReportProgress(0);

            int count = 0, _mInsert = 0;

            #endregion Variable Declare
            var add_column_data = new List<string>();
            // Schema upgrade: each query in stockcatgory_quries runs only when setup_pragma
            // produced a non-empty column list and is_existing does not find that query's column
            // in it.
            setup_pragma(add_column_data, Variables.tb_stock_category);
            CompanyUpdates company_updates = new CompanyUpdates();
            foreach (Queries _mquery in company_updates.stockcatgory_quries)
            {
                if (add_column_data.Count() > 0 && !is_existing(add_column_data, _mquery.column))
                {
                    d_db.execute_non_query(_mquery.query);
                }
            }
            try
            {
                string xml_request = TallyXmlRequest.build_stkcategory_number_request(company, parse_bfrom, parse_bto); ;
                string mResponse = UseWebRequest(request, xml_request);
                // An empty reply, or one not starting with "<", is ignored without any log entry.
                if (mResponse != "" && mResponse.StartsWith("<"))
                {
                    // Dropping the "UDF:" prefix lets those elements load without a namespace
                    // declaration and be read later under their plain names.
                    mResponse = (mResponse.Contains("UDF:")) ? mResponse.Replace("UDF:", "") : mResponse;
                    string pattern = "";
                    mResponse = Regex.Replace(mResponse, pattern, string.Empty, RegexOptions.Compiled);
                    XmlDocument mXMLDoc = new XmlDocument();
                    mXMLDoc.LoadXml(mResponse);

                    // The HTTP fallback envelope has RESPONSE as its first node, so it lands in
                    // the else branch and is logged as an unreadable response.
                    if (mXMLDoc.FirstChild.Name == "ENVELOPE")
                    {
                        // The DATA element's inner XML is parsed again as its own document, so it
                        // must have exactly one root element. Otherwise LoadXml throws and the
                        // catch block rolls back.
                        var read_data = mXMLDoc["ENVELOPE"]["BODY"]["DATA"].InnerXml;

                        XmlDocument mXml = new XmlDocument();
                        mXml.LoadXml(read_data);
                        XmlElement roo = mXml.DocumentElement;
                        int count_roo = roo.ChildNodes.Count;
                        // The table is emptied before the row count is checked, so a reply with no
                        // categories leaves the table empty.
                        if (d_db.has_rows(Variables.tb_stock_category))
                        {
                            d_db.delete(Variables.tb_stock_category);
                        }

                        if (count_roo > 0)
                        {
                            d_db.begin_transaction();
                            for (int i = 0; i < count_roo; i++)
                            {
                                // `_mColumns` is shared across rows and methods, so it is cleared
                                // for each node to keep values from the previous category out of
                                // this insert.
                                _mColumns.Clear();

                                XmlNode childNode = roo.ChildNodes[i];
                                _mColumns.Add(Variables.name, formatValues(read_from_xml_text(childNode, "CAT_NAME")));
                                _mColumns.Add(Variables.alias_name, formatValues(read_from_xml_text(childNode, "CAT_ALIAS")));
                                _mColumns.Add(Variables.parent, formatValues(read_from_xml_text(childNode, "PARENT")));
                                _mColumns.Add(Variables.parent_id, formatValues(read_from_xml_text(childNode, "PARENT_ID")));
                                _mColumns.Add(Variables.depth, formatValues(read_from_xml_text(childNode, "DEPTH")));
                                var p_hie = read_from_xml_text(childNode, "PARENT");

                                // A parent equal to the control-character-prefixed " Primary"
                                // value is stored as an empty hierarchy. Any other parent text is
                                // stored unchanged.
                                _mColumns.Add(Variables.p_hierarchy, formatValues((p_hie == "\x04" + " Primary") ? "" : p_hie));

                                var stock_opening_balance = read_from_xml_text(childNode, "_OPENINGBALANCE");
                                // Balances pass through remove_multi_currency and then keep
                                // element 0 of a space split. The credit and debit totals below
                                // get only the split.
                                stock_opening_balance = NewDetails.remove_multi_currency(stock_opening_balance);
                                stock_opening_balance = NewDetails.split(stock_opening_balance, ' ', 0);
                                _mColumns.Add(Variables.opening_balance, formatValues(stock_opening_balance));
                                _mColumns.Add(Variables.opening_value, formatValues(NewDetails.remove_multi_currency(read_from_xml_text(childNode, "_OPENINGVALUE"))));

                                var stock_closing_balance = read_from_xml_text(childNode, "_CLOSINGBALANCE");

                                stock_closing_balance = NewDetails.remove_multi_currency(stock_closing_balance);
                                stock_closing_balance = NewDetails.split(stock_closing_balance, ' ', 0);

                                _mColumns.Add(Variables.closing_balance, formatValues(stock_closing_balance));
                                _mColumns.Add(Variables.closing_value, formatValues(NewDetails.remove_multi_currency(read_from_xml_text(childNode, "_CLOSINGVALUE"))));

                                _mColumns.Add(Variables.inward_value, formatValues(NewDetails.remove_multi_currency(read_from_xml_text(childNode, "_INWARDVALUE"))));
                                _mColumns.Add(Variables.outward_value, formatValues(NewDetails.remove_multi_currency(read_from_xml_text(childNode, "_OUTWARDVALUE"))));

                                var stock_credit_totals = read_from_xml_text(childNode, "_CREDITTOTALS");
                                stock_credit_totals = NewDetails.split(stock_credit_totals, ' ', 0);

                                _mColumns.Add(Variables.credit_total, formatValues(stock_credit_totals));

                                var stock_debit_totals = read_from_xml_text(childNode, "_DEBITTOTALS");
                                stock_debit_totals = NewDetails.split(stock_debit_totals, ' ', 0);

                                _mColumns.Add(Variables.debit_total, formatValues(stock_debit_totals));

                                _mColumns.Add(Variables.master_id, formatValues(read_from_xml_text(childNode, "MASTERID")));
                                _mColumns.Add(Variables.alter_id, formatValues(read_from_xml_text(childNode, "ALTERID")));
                                // The creation time is stamped as local time in
                                // year-month-day-hour-minute-second form, joined by hyphens.
                                _mColumns.Add(Variables.c_time, formatValues(DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss")));

                                // `count` keeps the last positive insert result and is never
                                // reset, so `count > 0` after the loop means at least one row was
                                // inserted.
                                _mInsert = d_db.insert(Variables.tb_stock_category, _mColumns);
                                if (_mInsert > 0)
                                    count = _mInsert;
                                else
                                    error("logical error found while inserting stock category", company);

                                // Progress is the 1-based node index over the node count. For
                                // example, node 50 of 200 reports 25 percent.
                                setup_progress(i + 1, count_roo);
                            }
                            // The commit comes before the success check here. A run where every
                            // insert failed is still committed, with no rows.
                            d_db.commit();
                            if (count > 0)
                            {
                                cont = 1;
                                error(company + " Stock Category Inserted", company);
                            }
                            else
                            {
                                error(company + " Stock Category details are not inserted", company);
                            }
                        }
                    }
                    else
                    {
                        error("Unable to the " + request + " response from tally", company);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including XML parse errors, logs the full exception text, rolls
                // back the open transaction and clears the success flag.
                error("ERROR AT STOCK CATEGORY FETCHING " + ex.ToString(), company);
                d_db.rollback();
                cont = 0;
            }


        }

        /// <summary>
        /// ODBC version of the stock category load. It queries Tally's StockCategory collection
        /// through `_mTallyCon` and replaces the rows of tb_stock_category. Here the schema upgrade
        /// is inside the try, so its failures are also logged and rolled back.
        /// </summary>
        private void get_stock_category(string request, int progress)
        {
            NewDetails.at = progress.ToString();
            addCompany.bg_cpy_add.ReportProgress(0);

            int count = 0, _mInsert = 0;

            try
            {
                var add_column_data = new List<string>();
                setup_pragma(add_column_data, Variables.tb_stock_category);
                CompanyUpdates company_updates = new CompanyUpdates();
                foreach (Queries _mquery in company_updates.stockcatgory_quries)
                {
                    if (add_column_data.Count() > 0 && !is_existing(add_column_data, _mquery.column))
                    {
                        d_db.execute_non_query(_mquery.query);
                    }
                }
                // The connection is opened here and closed on both the success and the exception
                // path. It must be closed when this method is entered.
                _mTallyCon.Open();
                OdbcCommand odbccmd = _mTallyCon.CreateCommand();
                // The select list ends in "FROM " so that NewDetails.query_builder can append the
                // source for the given company and collection. The expression
                // `$masterid:stockcategory:$parent` yields the parent's master id.
                string stockCatQuery = "SELECT $name," +
                        "$Onlyalias," +
                        "$parent," +
                        "$masterid:stockcategory:$parent," +
                        "$parenthierarchy," +
                        "$depth," +
                        "$_openingvalue," +
                        "$_openingBalance," +
                        "$_closingvalue," +
                        "$_closingbalance," +
                        "$_credittotals," +
                        "$_debittotals," +
                        "$_inwardvalue," +
                        "$_outwardvalue," +
                        "$masterid," +
                        "$alterid FROM  ";
                stockCatQuery = NewDetails.query_builder(stockCatQuery, company, "StockCategory");
                odbccmd.CommandText = stockCatQuery;

                OdbcDataReader _mRead = odbccmd.ExecuteReader();
                // As in the XML path, the table is emptied even when the reader returns no rows.
                if (d_db.has_rows(Variables.tb_stock_category))
                {
                    d_db.delete(Variables.tb_stock_category);
                }
                if (_mRead.HasRows)
                {
                    int setup = 0;
                    // The reader's RecordsAffected value is used as the progress total.
                    // setup_progress reports nothing when the running count is above it.
                    int records_affect = _mRead.RecordsAffected;
                    d_db.begin_transaction();
                    // `fields` must be filled before the first setOdbcValues call. Lookups against
                    // a stale list return empty strings for names that are not found.
                    fields = find_fields(_mRead);
                    while (_mRead.Read())
                    {
                        setup++;
                        _mColumns.Clear();
                        // Lookups ignore case, so "$Name" and "$OnlyAlias" match the "$name" and
                        // "$Onlyalias" columns of the select list.
                        _mColumns.Add(Variables.name, formatValues(setOdbcValues(_mRead, "$Name")));
                        _mColumns.Add(Variables.alias_name, formatValues(setOdbcValues(_mRead, "$OnlyAlias")));
                        _mColumns.Add(Variables.parent, formatValues(setOdbcValues(_mRead, "$parent")));
                        _mColumns.Add(Variables.parent_id, formatValues(setOdbcValues(_mRead, "$masterid:stockcategory:$parent")));
                        _mColumns.Add(Variables.p_hierarchy, formatValues(setOdbcValues(_mRead, "$ParentHierarchy")));
                        _mColumns.Add(Variables.depth, formatValues(setOdbcValues(_mRead, "$depth")));
                        _mColumns.Add(Variables.opening_balance, formatValues(setOdbcValues(_mRead, "$_openingBalance")));
                        _mColumns.Add(Variables.opening_value, formatValues(setOdbcValues(_mRead, "$_openingvalue")));
                        _mColumns.Add(Variables.closing_balance, formatValues(setOdbcValues(_mRead, "$_closingbalance")));
                        _mColumns.Add(Variables.closing_value, formatValues(setOdbcValues(_mRead, "$_closingvalue")));
                        _mColumns.Add(Variables.credit_total, formatValues(setOdbcValues(_mRead, "$_credittotals")));
                        _mColumns.Add(Variables.debit_total, formatValues(setOdbcValues(_mRead, "$_debittotals")));
                        _mColumns.Add(Variables.inward_value, formatValues(setOdbcValues(_mRead, "$_inwardvalue")));
                        _mColumns.Add(Variables.outward_value, formatValues(setOdbcValues(_mRead, "$_outwardvalue")));
                        _mColumns.Add(Variables.master_id, formatValues(setOdbcValues(_mRead, "$MasterId")));
                        _mColumns.Add(Variables.alter_id, formatValues(setOdbcValues(_mRead, "$Alterid")));
                        _mColumns.Add(Variables.c_time, formatValues(DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss")));

                        _mInsert = d_db.insert(Variables.tb_stock_category, _mColumns);
                        if (_mInsert > 0)
                            count = _mInsert;
                        else
                            error("logical error found while inserting stock category", company);

                        setup_progress(setup, records_affect);
                    }
                    // Unlike the XML path, success is checked before the commit, and no message is
                    // logged when no row was inserted.
                    if (count > 0)
                    {
                        cont = 1;
                        error(company + " Stock Category Inserted", company);
                    }
                    d_db.commit();
                }
                _mRead.Close();
                odbccmd.Dispose();
                _mTallyCon.Close();
            }
            catch (Exception ex)
            {
                cont = 0;
                error("ERROR AT STOCK CATEGORY " + ex.ToString(), company);
                d_db.rollback();
                _mTallyCon.Close();
            }

        }

        #endregion Stock Category

        #region VoucherType
        

        /// <summary>
        /// Loads voucher types from the XML report into tb_voucher_type, replacing all rows. It
        /// follows the same parse, clear, insert and commit sequence as get_stock_category_xml, but
        /// it has no schema-upgrade step.
        /// </summary>
        private void get_voucher_types_xml(string request, int at)
        {
           
            NewDetails.at = at.ToString();
            addCompany.bg_cpy_add.ReportProgress(0);

            int count = 0, _mInsert = 0;

            try
            {
                string xml_request = TallyXmlRequest.build_vouchertype_number_request(company, parse_bfrom, parse_bto);
                string mResponse = UseWebRequest(request, xml_request);

                if (mResponse != "" && mResponse.StartsWith("<"))
                {
                    mResponse = (mResponse.Contains("UDF:")) ? mResponse.Replace("UDF:", "") : mResponse;
                    string pattern = "";
                    mResponse = Regex.Replace(mResponse, pattern, string.Empty, RegexOptions.Compiled);
                    XmlDocument mXMLDoc = new XmlDocument();
                    mXMLDoc.LoadXml(mResponse);

                    if (mXMLDoc.FirstChild.Name == "ENVELOPE")
                    {
                        var read_data = mXMLDoc["ENVELOPE"]["BODY"]["DATA"].InnerXml;

                        XmlDocument mXml = new XmlDocument();
                        mXml.LoadXml(read_data);
                        XmlElement roo = mXml.DocumentElement;
                        int count_roo = roo.ChildNodes.Count;
                        if (d_db.has_rows(Variables.tb_voucher_type))
                        {
                            d_db.delete(Variables.tb_voucher_type);
                        }
                        if (count_roo > 0)
                        {
                            d_db.begin_transaction();
                            for (int i = 0; i < count_roo; i++)
                            {

                                XmlNode childNode = roo.ChildNodes[i];
                                _mColumns.Clear();

                                // Every row gets the same `guid` value, taken from the instance
                                // field.
                                _mColumns.Add(Variables.guid, formatValues(guid));
                                _mColumns.Add(Variables.name, formatValues(read_from_xml_text(childNode, "VCH_NAME")));
                                _mColumns.Add(Variables.alias_name, formatValues(read_from_xml_text(childNode, "VCH_ALIAS")));
                                _mColumns.Add(Variables.parent, formatValues(read_from_xml_text(childNode, "PARENT")));
                                _mColumns.Add(Variables.parent_id, formatValues(read_from_xml_text(childNode, "PARENT_ID")));
                                _mColumns.Add(Variables.reserved_name, formatValues(read_from_xml_text(childNode, "RESERVED_NAME")));
                                _mColumns.Add(Variables.sort_position, formatValues(read_from_xml_text(childNode, "SORTPOSITION")));
                                _mColumns.Add(Variables.is_pos, formatValues(read_from_xml_text(childNode, "ISPOSVOUCHER")));
                                _mColumns.Add(Variables.depth, formatValues(read_from_xml_text(childNode, "DEPTH")));
                                // LASTVOUCHERDATE is parsed as yyyyMMdd and stored as yyyy-MM-dd.
                                // A value that cannot be parsed is logged by read_from_xml_date
                                // and stored as its raw text.
                                _mColumns.Add(Variables.last_trans_date, formatValues(read_from_xml_date(childNode, "LASTVOUCHERDATE", "yyyyMMdd")));
                                _mColumns.Add(Variables.total_vouchers, formatValues(read_from_xml_text(childNode, "TOTALVOUCHERS")));
                                _mColumns.Add(Variables.cancelled, formatValues(read_from_xml_text(childNode, "CANCELLEDVOUCHERS")));
                                _mColumns.Add(Variables.master_id, formatValues(read_from_xml_text(childNode, "MASTERID")));
                                _mColumns.Add(Variables.alter_id, formatValues(read_from_xml_text(childNode, "ALTERID")));
                                // The creation and modification times are both set to now,
                                // formatted separately, so they can differ if the clock ticks
                                // between the two calls.
                                _mColumns.Add(Variables.c_time, formatValues(DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss")));
                                _mColumns.Add(Variables.m_time, formatValues(DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss")));

                                _mInsert = d_db.insert(Variables.tb_voucher_type, _mColumns);
                                if (_mInsert > 0)
                                    count = _mInsert;
                                else
                                    error("logical error found while inserting Voucher Type", company);



                                setup_progress(i + 1, count_roo);
                            }
                            d_db.commit();
                            if (count > 0)
                            {
                                cont = 1;
                                error(company + " Voucher Type Inserted", company);
                            }
                            else
                            {
                                error(company + " Voucher Type details are not inserted", company);
                            }
                        }
                    }
                    else
                    {
                        error("Unable to the " + request + " response from tally", company);
                    }
                }
            }
            catch (Exception ex)
            {
                error("ERROR AT VOUCHER TYPE FETCHING " + ex.ToString(), company);
                d_db.rollback();
                cont = 0;
            }

        }

        /// <summary>
        /// ODBC load of voucher types. For each type it updates the matching tb_voucher_bal rows,
        /// inserts the type into tb_voucher_type, and then copies a reserved name onto the type's
        /// vouchers and onto the type row itself.
        /// </summary>
        private void get_voucher_types(string request, int progress)
        {
                       
            NewDetails.at = progress.ToString();
            addCompany.bg_cpy_add.ReportProgress(0);
            int count = 0, _mInsert = 0;

            try
            {
                _mTallyCon.Open();
                OdbcCommand odbccmd = _mTallyCon.CreateCommand();
                string voucherTypeQuery = "SELECT $name,$Onlyalias,$parent,$Masterid:vouchertype:$parent as $parent_id,$reservedname,$reservedname:Vouchertype:$parent as $parent_reserved,$masterid," +
                    "$Alterid,$useforposinvoice,$IsPosvoucher,$depth,$isdeemedpositive,$sortposition,$cancelledvouchers,$totalvouchers,$lastvoucherdate FROM ";
                voucherTypeQuery = NewDetails.query_builder(voucherTypeQuery, company, "VoucherType");
                // Ascending master id order means rows read earlier are already in tb_voucher_type
                // when get_sort_position searches siblings for a later row.
                voucherTypeQuery += " ORDER BY $masterid ASC";
                odbccmd.CommandText = voucherTypeQuery;

                OdbcDataReader mRead = odbccmd.ExecuteReader();
                if (d_db.has_rows(Variables.tb_voucher_type))
                {
                    d_db.delete(Variables.tb_voucher_type);
                }
                if (mRead.HasRows)
                {
                    int setup = 0;
                    int records_affect = mRead.RecordsAffected;
                    d_db.begin_transaction();
                    fields = find_fields(mRead);
                    while (mRead.Read())
                    {
                        setup++;
                        // The type's own reserved name is read but not stored. The column
                        // reserved_name receives the parent's reserved name (`$parent_reserved`)
                        // instead.
                        var reserved = setOdbcValues(mRead, "$reservedname");
                        var reserved_parent = setOdbcValues(mRead, "$parent_reserved");
                        var vch_name = setOdbcValues(mRead, "$Name");
                        var parent = setOdbcValues(mRead, "$Parent");
                        var v_position = setOdbcValues(mRead, "$SortPosition");

                        _mColumns.Clear();
                        _mColumns.Add(Variables.vch_type, formatValues(vch_name));
                        _mColumns.Add(Variables.vouc_parent, formatValues(parent));

                        // Balance rows whose vch_id equals this type's master id get the type name
                        // and parent. This happens before the insert, and it runs even if the
                        // insert later fails.
                        JObject balWhere = new JObject();
                        balWhere[Variables.vch_id] = formatValues(setOdbcValues(mRead, "$MasterId"));
                        d_db.update(Variables.tb_voucher_bal, _mColumns, balWhere);

                        _mColumns.Clear();
                        _mColumns.Add(Variables.guid, formatValues(guid));
                        _mColumns.Add(Variables.name, formatValues(vch_name));
                        _mColumns.Add(Variables.alias_name, formatValues(setOdbcValues(mRead, "$Onlyalias")));
                        _mColumns.Add(Variables.parent, formatValues(parent));
                        _mColumns.Add(Variables.parent_id, formatValues(setOdbcValues(mRead, "$parent_id")));
                        _mColumns.Add(Variables.reserved_name, formatValues(reserved_parent));
                        _mColumns.Add(Variables.sort_position, formatValues(v_position));
                        _mColumns.Add(Variables.is_pos, formatValues(setOdbcValues(mRead, "$useforposinvoice")));
                        _mColumns.Add(Variables.depth, formatValues(setOdbcValues(mRead, "$depth")));
                        _mColumns.Add(Variables.last_trans_date, formatValues(setOdbcValues(mRead, "$lastvoucherdate")));
                        _mColumns.Add(Variables.total_vouchers, formatValues(setOdbcValues(mRead, "$totalvouchers")));
                        _mColumns.Add(Variables.cancelled, formatValues(setOdbcValues(mRead, "$cancelledvouchers")));
                        _mColumns.Add(Variables.master_id, formatValues(setOdbcValues(mRead, "$MasterId")));
                        _mColumns.Add(Variables.alter_id, formatValues(setOdbcValues(mRead, "$Alterid")));
                        _mColumns.Add(Variables.c_time, formatValues(DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss")));
                        _mColumns.Add(Variables.m_time, formatValues(DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss")));

                        _mInsert = d_db.insert(Variables.tb_voucher_type, _mColumns);
                        if (_mInsert > 0)
                        {
                            count = _mInsert;

                            // get_sort_position returns a non-empty reserved name found on a
                            // tb_voucher_type row with this same parent. That search includes the
                            // row just inserted, so a non-empty `$parent_reserved` is normally
                            // found.
                            var pos_update_reserved = get_sort_position(parent);

                            _mColumns.Clear();
                            _mColumns.Add(Variables.vch_type, formatValues(vch_name));
                            _mColumns.Add(Variables.vouc_parent, formatValues(pos_update_reserved));


                            // Vouchers whose vtype_id is this type's master id get the type name
                            // and the resolved reserved name as their parent value.
                            JObject mWhere = new JObject();
                            mWhere[Variables.vtype_id] = formatValues(setOdbcValues(mRead, "$MasterId"));
                            d_db.update(Variables.tb_vouchers, _mColumns, mWhere);


                            _mColumns.Clear();
                            _mColumns.Add(Variables.reserved_name, formatValues(pos_update_reserved));

                            // The row just inserted is rewritten with the reserved name resolved
                            // from its siblings, which can differ from the `$parent_reserved`
                            // value it was inserted with.
                            JObject voCWhere = new JObject();
                            voCWhere[Variables.master_id] = formatValues(setOdbcValues(mRead, "$MasterId"));
                            d_db.update(Variables.tb_voucher_type, _mColumns, voCWhere);
                        }
                        else
                            error("logical error found while inserting voucher type", company);

                        setup_progress(setup, records_affect);
                    }
                    if (count > 0)
                    {
                        cont = 1;
                        error(company + " Voucher Type Inserted", company);
                    }
                    d_db.commit();
                }
                mRead.Close();
                odbccmd.Dispose();
                _mTallyCon.Close();
            }
            catch (Exception ex)
            {
                cont = 0;
                error("ERROR AT VOUCHER TYPE " + ex.ToString(), company);
                d_db.rollback();
                _mTallyCon.Close();
            }

        }


        /// <summary>
        /// Returns a non-empty reserved_name from tb_voucher_type rows whose parent equals
        /// `parent`. When several distinct names exist, the last one the reader returns wins. It
        /// returns "" when none exist. A null parent is treated as "".
        /// </summary>
        public string get_sort_position(string parent)
        {
            var reserved_name = "";


            // Single quotes are doubled so the parent can sit inside the SQL string literal. For
            // example, A'B becomes 'A''B'.
            string mQuery = "SELECT DISTINCT " + Variables.reserved_name + " FROM " + Variables.tb_voucher_type + " WHERE " + Variables.parent + " = '" + (parent ?? "").Replace("'", "''") + "' AND " + Variables.reserved_name + " != ''";

            SQLiteDataReader _mRead = d_db.execute_query(mQuery, null, null);
            if (_mRead.HasRows)
            {
                while (_mRead.Read())
                {
                    reserved_name = _mRead[Variables.reserved_name].ToString();
                }
            }
            return reserved_name;
        }
        #endregion Voucher Type

        #region OdbcReaderWriter


        /// <summary>
        /// Removes every occurrence of the two-character sequence made of the \x04 control
        /// character and a following space, anywhere in the string. `value` must not be null,
        /// because Contains would throw.
        /// </summary>
        private string unicodeReplace(string value)
        {
            var returnVaue = "";
            if (value.Contains("\x04" + " "))
            {
                returnVaue = value.Replace("\x04" + " ", "");

            }
            else
            {
                returnVaue = value;
            }

            return returnVaue;
        }

        /// <summary>
        /// Returns the named column's value as text, matched to `fields` without regard to case. A
        /// name that is not present gives "" instead of an exception, and a database NULL gives ""
        /// through ToString.
        /// </summary>
        private string setOdbcValues(OdbcDataReader _mRead, string key)
        {
            // This local `cont` is a column index. It hides the class's success flag of the same
            // name, so it does not change that flag.
            int cont = fields.FindIndex(x => x.Equals(key, StringComparison.OrdinalIgnoreCase));
            var f = cont >= 0 ? _mRead[fields[cont]].ToString() : "";
            return unicodeReplace(f);

        }

        /// <summary>
        /// Turns raw text into a quoted SQL literal. It removes the control marker, drops one
        /// leading space, doubles any single quotes and wraps the result in quotes. For example, "
        /// A'B" becomes 'A''B', and "" becomes ''. Every value placed in `_mColumns` and in the
        /// where objects goes through this method.
        /// </summary>
        private string formatValues(string element)
        {
            element = unicodeReplace(element);
            element = (element != "" && element.StartsWith(" ")) ? element.Substring(1) : element;
            if (element != "")
            {
                if (element.Contains("'"))
                {

                    return "'" + element.Replace("'", "''") + "'";
                }
                else
                {
                    return "'" + element + "'";
                }
            }
            else
            {
                return "'" + element + "'";
            }

        }
        /// <summary>
        /// Reads the named column and converts it to yyyy-MM-dd. A missing or empty value is
        /// returned as "". A non-empty value that does not match the current culture's date-time
        /// pattern makes ParseExact throw to the caller.
        /// </summary>
        public string formatOdbcDate(OdbcDataReader _mRead, string key)
        {
            int cont = fields.FindIndex(x => x.Equals(key, StringComparison.OrdinalIgnoreCase));
            var dataValue = cont >= 0 ? _mRead[fields[cont]].ToString() : "";

            if (dataValue != "" && dataValue != String.Empty)
                return formatted_date(dataValue);

            return dataValue;
        }

        /// <summary>
        /// The value must match the current culture's short date pattern, a space, and the long
        /// time pattern exactly. Because InvariantCulture is used for parsing, designators such as
        /// AM and PM must be the invariant ones.
        /// </summary>
        private string formatted_date(string mValue)
        {
            return DateTime.ParseExact(mValue, set_date_time_format(), CultureInfo.InvariantCulture).ToString("yyyy-MM-dd");
        }

        /// <summary>
        /// Builds the expected pattern from the current culture, so the same Tally value can parse
        /// on one machine and fail on another with different regional settings.
        /// </summary>
        private string set_date_time_format()
        {
            var ShortDatePattern = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
            var TimePattern = CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern;
            var p_date_time = ShortDatePattern + " " + TimePattern;
            return p_date_time;
        }

        /// <summary>
        /// Reports an integer percentage. For example, 25 of 200 gives 12, because of integer
        /// division. Calls where records_in is above records_affect are skipped. Since records_in
        /// starts at 1 in the callers, this also keeps a zero or negative total from being used as
        /// a divisor.
        /// </summary>
        private void setup_progress(int records_in, int records_affect)
        {
            if (records_in <= records_affect)
            {
                addCompany.bg_cpy_add.ReportProgress((records_in * 100 / records_affect));
            }
        }

        #endregion OdbcReaderWriter

        #region Common Functions
        /// <summary>
        /// Asks Tally to make `company` the current company by sending the TS ExpCurrentComp report
        /// request. The company name is entity-escaped so that characters such as &amp; or &lt; do
        /// not break the envelope. The reply is discarded, so a failure shows only in the error
        /// log.
        /// </summary>
        public void setup_company(string company)
        {
            string reqCompany = "<ENVELOPE><HEADER><TALLYREQUEST>Export Data</TALLYREQUEST></HEADER><BODY><EXPORTDATA><REQUESTDESC><REPORTNAME>TS ExpCurrentComp</REPORTNAME><STATICVARIABLES><SVCURRENTCOMPANY>" + EntityConversion(company) + "</SVCURRENTCOMPANY></STATICVARIABLES></REQUESTDESC></EXPORTDATA></BODY></ENVELOPE>"; ;
            UseWebRequest("ExpCurrentComp", reqCompany);
        }

        #endregion Common Functions
        public static string UseWebRequest(string task, string xml, bool toEntity = false)
        {
            string Reply = string.Empty;

            try
            {

                ServicePointManager.Expect100Continue = true;
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls
                        | SecurityProtocolType.Tls11
                        | SecurityProtocolType.Tls12;

                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(string.Format("http://{0}:{1}", tally_host, portNo));
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                request.Timeout = -1;
                request.KeepAlive = true;

                StreamWriter requestWriter = new StreamWriter(request.GetRequestStream());
                requestWriter.Write(xml);
                requestWriter.Close();
                // GetResponse throws for HTTP error statuses, so those also end in the fallback
                // envelope rather than returning the error body.
                StreamReader responseReader = new StreamReader(request.GetResponse().GetResponseStream(), Encoding.UTF8);
                Reply = responseReader.ReadToEnd();
                delete_log("TSReset");
            }
            catch (Exception ex)
            {
                AppError.error("Request Terminated while performing " + task + " causing " + ex.Message, "ERROR");
                return "<RESPONSE><LINEERROR>Could not find Tally, Please Turn On Tally or Configure Port Number</LINEERROR></RESPONSE>";
            }

            return Reply;
        }

        #region Read Twag from XML text
        /// <summary>
        /// Reads a child element's text and converts it to yyyy-MM-dd using `format`. If the date
        /// contains the first symbol found by NewDetails.get_symbols, each "-" in `format` becomes
        /// that symbol. For example, "dd-MM-yyyy" becomes "dd/MM/yyyy" when the symbol is "/". The
        /// default yyyyMMdd has no "-" and is used as is.
        /// </summary>
        private string read_from_xml_date(XmlNode mXml, string v, string format = "yyyyMMdd")
        {
            var readDate = read_from_xml_text(mXml, v);

            try
            {
                // The detected separator is kept in the class field dt_split_format, so it remains
                // set after this call.
                dt_split_format = NewDetails.get_symbols(readDate);
                if (dt_split_format != "")
                {
                    dt_split_format = dt_split_format.ToCharArray()[0].ToString();
                }

                if (readDate != "")
                {
                    // When no symbol is found, the separator is "", Contains("") is true, and a
                    // format such as "yyyy-MM-dd" collapses to "yyyyMMdd".
                    if (readDate.Contains(dt_split_format))
                    {
                        if (format != "" && format.Contains("-"))
                        {
                            format = format.Replace("-", dt_split_format);
                        }
                    }
                    // readDate is replaced only after a successful parse. On failure the catch
                    // logs the error and the raw text is returned unchanged, and an empty value is
                    // returned as "".
                    readDate = DateTime.ParseExact(readDate, format, CultureInfo.InvariantCulture).ToString("yyyy-MM-dd");
                }
            }
            catch (Exception ex)
            {
                error("ERROR WHILE CONVERTING DATE FORMAT FROM " + readDate + " CAUSING " + ex.ToString(), company);
            }

            return readDate;
        }

        /// <summary>
        /// Returns the inner text of the first node matching the XPath `v` relative to `mXml`, or
        /// "" when no node matches. One leading space is removed only when more text follows, so a
        /// single " " is returned as is.
        /// </summary>
        private string read_from_xml_text(XmlNode mXml, string v)
        {
            string data = "";
            if (mXml.SelectSingleNode(v) != null)
            {
                data = mXml.SelectSingleNode(v).InnerText;
                data = (data != null) ? data : "";
                if (data != "" && data.StartsWith(" ") && data.Length > 1)
                {
                    data = data.Substring(1);
                }
            }

            return data;
        }

        /// <summary>
        /// True only for the text "yes" in any letter case. A missing element or any other text
        /// gives false.
        /// </summary>
        private bool read_from_xml_bool(XmlNode mXml, string v)
        {
            var readDate = read_from_xml_text(mXml, v);
            return (readDate != "" && readDate.ToLower() == "yes") ? true : false;
        }

        /// <summary>
        /// The same "yes" test as read_from_xml_bool, returned as the string "1" or "0" so it can
        /// be stored in a text column.
        /// </summary>
        private string read_from_xml_bool_int(XmlNode mXml, string v)
        {
            var readDate = read_from_xml_text(mXml, v);
            var returnValue = (readDate != "" && readDate.ToLower() == "yes") ? 1 : 0;
            return returnValue.ToString();
        }

        #endregion Read Twag from XML text


        #region voucher_m
        /// <summary>
        /// Entry point for the voucher load. It adds any missing tb_vouchers columns, logs the
        /// local_db_exists state, and then fetches vouchers type by type. `atStep` is published
        /// through NewDetails.at before progress is reset to 0.
        /// </summary>
        private void get_vochers_V1(string request, int atStep)
        {
            NewDetails.at = atStep.ToString();
            addCompany.bg_cpy_add.ReportProgress(0);

            var add_column_data = new List<string>();
            setup_pragma(add_column_data, Variables.tb_vouchers);
            CompanyUpdates company_updates = new CompanyUpdates();
            foreach (Queries _mquery in company_updates.voucher_quries)
            {
                if (add_column_data.Count() > 0 && !is_existing(add_column_data, _mquery.column))
                {
                    d_db.execute_non_query(_mquery.query);
                }
            }
            error(company + " Database locking status is " + request + " as " + local_db_exists, company);
            setup_get_vochers_byType(request);

        }
        #endregion

        /// <summary>
        /// Runs one Tally request per name in Vocher_Types_List, in enum order. `is_index_done` is
        /// reset to "0" first.
        /// </summary>
        private void setup_get_vochers_byType(string request)
        {
            var cont_count = "0";

            is_index_done = "0";
            var types = Enum.GetNames(typeof(Vocher_Types_List));
            int value2 = types.Length;
            int cont_r = 0;
            if (!local_db_exists || cont_count == "0")
            {
                foreach (var vocher_Types in Enum.GetNames(typeof(Vocher_Types_List)))
                {
                    // Progress is reported before each type's request. With 22 names, the first
                    // type reports 4 percent, from 1*100/22.
                    setup_progress(++cont_r, value2);
                    var xml_voucher_request = TallyXmlRequest.get_vochers_xmlRequest(company, parse_bfrom, parse_bto, guid, vocher_Types, "0");
                    // Types for which TallyXmlRequest returns an empty request are skipped without
                    // any log entry.
                    if (!string.IsNullOrEmpty(xml_voucher_request))
                    {
                        get_vochers_from_tally_save(xml_voucher_request, request, false, company, vocher_Types);
                    }                   
                }


            }
        }
        /// <summary>
        /// Sends one voucher-type request and passes the parsed document to
        /// save_vochers_data_optimised. This happens only when the root's first child is one of the
        /// accepted element names in `nes_name`. Replies that do not match, including the LINEERROR
        /// fallback whose first child is LINEERROR, are dropped without a log entry.
        /// </summary>
        private void get_vochers_from_tally_save(string xml_voucher_request, string task, bool db_check, string company, string vochType)
        {
            var nes_name = new string[] {
            "SALES","PURCHASE","DEBITNOTE","CREDITNOTE","RECEIPT","PAYMENT","CONTRA",
            "JOURNAL","DELIVERYNOTE","RECEIPTNOTE","MEMORANDUM","SALESORDER","PURCHASEORDER","MATERIALIN","MATERIALOUT","PHYSICALSTOCK","PAYROLL",
            "REJECTIONSIN","REJECTIONSOUT","STOCKJOURNAL","REVERSINGJOURNAL","ATTENDANCE"
            };

            string mResponse = UseWebRequest(task, xml_voucher_request);
            if (mResponse != null && mResponse.StartsWith("<"))
            {
                XmlDocument mXMLDoc = new XmlDocument();
                mResponse = (mResponse.Contains("UDF:")) ? mResponse.Replace("UDF:", "") : mResponse;
                string pattern = "";
                mResponse = Regex.Replace(mResponse, pattern, string.Empty, RegexOptions.Compiled);
                // LoadXml throws on malformed text, and nothing in this method catches it, so the
                // exception reaches the caller.
                mXMLDoc.LoadXml(mResponse);

                if (mXMLDoc.FirstChild.FirstChild != null && nes_name.Contains(mXMLDoc.FirstChild.FirstChild.Name))
                {
                    XmlElement roo = mXMLDoc.DocumentElement;
                    int _mCount = roo.ChildNodes.Count;
                    if (_mCount > 0)
                    {
                        // All children of the root are passed on together with their count, and
                        // `db_check` and the type name are passed through unchanged.
                        save_vochers_data_optimised(roo, _mCount, db_check, vochType);
                    }
                }
            }
            else
            {
                // The "Entries Skipped" message is written only when the reply is not XML-like and
                // `db_check` is false.
                if (!db_check)
                {
                    error(company + " Entries Skipped for Vocher Type " + vochType, company);
                }
            }

        }
        /// <summary>
        /// Reads a child element's text, with one leading space removed, and returns it split on
        /// '|' as a JSON array of strings. For example, "A|B" becomes ["A","B"]. A missing or empty
        /// element gives "".
        /// </summary>
        private string xml_split_text(XmlNode mXml, string tod)
        {
            var returntype = string.Empty;
            string data = "";
            if (mXml.SelectSingleNode(tod) != null)
            {
                data = mXml.SelectSingleNode(tod).InnerText;
                data = (data != null) ? data : "";
                if (data != "" && data.StartsWith(" ") && data.Length > 1)
                {
                    data = data.Substring(1);
                }
            }

            if (data.Length > 0)
            {

                var bordrList = data.Split('|').ToList();
                if (bordrList.Count > 0)
                {
                    returntype = JsonConvert.SerializeObject(bordrList);
                }

            }
            return returntype;
        }
        /// <summary>
        /// Same as xml_split_text, but it splits on commas. For example, "A,B" becomes ["A","B"],
        /// and a missing or empty element gives "".
        /// </summary>
        private string xml_split_desc_text(XmlNode mXml, string tod)
        {
            var returntype = string.Empty;
            string data = "";
            if (mXml.SelectSingleNode(tod) != null)
            {
                data = mXml.SelectSingleNode(tod).InnerText;
                data = (data != null) ? data : "";
                if (data != "" && data.StartsWith(" ") && data.Length > 1)
                {
                    data = data.Substring(1);
                }
            }

            if (data.Length > 0)
            {

                var bordrList = data.Split(',').ToList();
                if (bordrList.Count > 0)
                {
                    returntype = JsonConvert.SerializeObject(bordrList);
                }

            }
            return returntype;
        }

    }
}
