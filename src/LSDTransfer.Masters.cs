/*
 * Sends XML requests over HTTP to the host from NewDetails.default_host() on portNo, and imports
 * master records (items, ledgers, ledger groups, item groups, voucher types) from an ODBC source
 * into local tables through d_db. Each import routine follows the same path: open _mTallyCon, call
 * setup_company, run a stored procedure bounded by parse_bfrom and parse_bto, empty the local
 * table, and insert one row per reader row inside a transaction. Inserted rows also update related
 * voucher tables by master id. Every routine fills the shared fields list with find_fields before
 * any setOdbc* helper reads a column, because those helpers check fields to decide whether a
 * column exists. The helpers all write into the shared _mColumns dictionary, and the routines
 * report progress through addCompany.bg_cpy_add. The shared cont flag is set to 1 or 0 to signal
 * the outcome.
 */
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Management;
using System.Net;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Text;
using System.Text.RegularExpressions;

namespace SolveVan
{
    partial class LSDTransfer
    {
        #region NETWORKING FUNCTIONS

        /// <summary>
        /// Posts the escaped XML and returns the response body. It also stores that body in the
        /// shared responsefromServer field. On any exception it logs the task name and returns a
        /// fixed RESPONSE/LINEERROR document, so callers always get XML of the same shape. In that
        /// case responsefromServer stays empty.
        /// </summary>
        public String UseWebRequest(String task,String xml,bool toEntity = false)
        {
            // Cleared first so a failed call never leaves the previous response in the shared
            // field.
            responsefromServer = string.Empty;
            try
            {
                // Both ServicePointManager settings are process-wide, so they apply to every later
                // request in the process, not only this one.
                ServicePointManager.Expect100Continue = true;
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                HttpWebRequest t_Req = (HttpWebRequest)WebRequest.Create(String.Format("http://{0}:{1}", NewDetails.default_host(), portNo));
                t_Req.Method = "POST";
                t_Req.ContentType = "application/x-www-form-urlencoded";
                // A timeout of -1 makes the request wait without limit for the server to answer.
                t_Req.Timeout = -1;
                t_Req.KeepAlive = true;
                StreamWriter t_Stream = new StreamWriter(t_Req.GetRequestStream());
                // The body is escaped just before it is written, so callers pass raw XML text.
                xml = EntityConversion(xml);
                t_Stream.Write(xml);
                t_Stream.Close();
                // The body is always decoded as UTF-8, whatever charset the response declares.
                StreamReader _thisReader = new StreamReader(((HttpWebResponse)t_Req.GetResponse()).GetResponseStream(), Encoding.UTF8);
                responsefromServer = _thisReader.ReadToEnd();
                // Runs only after a full response has been read. A failed request skips it.
                delete_log("TSReset"); 
            }
            catch (Exception _e) 
            { 
                error("Request Terminated while performing "+task+" causing " + _e.Message, company);
                return "<RESPONSE><LINEERROR>Could not find Tally, Please Turn On Tally or Configure Port Number</LINEERROR></RESPONSE>"; 
            }
            return responsefromServer;
        }

        /// <summary>
        /// Works like UseWebRequest but writes the XML exactly as given, with no EntityConversion.
        /// Callers must therefore pass text that is already escaped.
        /// </summary>
        public String UseGSTWebRequest(String task, String xml, bool toEntity = false)
        {
            responsefromServer = string.Empty;
            try
            {
                ServicePointManager.Expect100Continue = true;
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                HttpWebRequest t_Req = (HttpWebRequest)WebRequest.Create(String.Format("http://{0}:{1}",NewDetails.default_host(),portNo));
                t_Req.Method = "POST";
                t_Req.ContentType = "application/x-www-form-urlencoded";
                t_Req.Timeout = -1;
                t_Req.KeepAlive = true; 
                StreamWriter t_Stream = new StreamWriter(t_Req.GetRequestStream());
                t_Stream.Write(xml);
                t_Stream.Close();
                StreamReader _thisReader = new StreamReader(((HttpWebResponse)t_Req.GetResponse()).GetResponseStream(), Encoding.UTF8);
                responsefromServer = _thisReader.ReadToEnd();
                delete_log("TSReset");
            }
            catch (Exception _e) 
            { 
                error("Request Terminated while performing "+task+" causing " + _e.Message, company);
                return "<RESPONSE><LINEERROR>Could not find Tally, Please Turn On Tally or Configure Port Number</LINEERROR></RESPONSE>"; 
            }
            return responsefromServer;
        }

        /// <summary>
        /// Same request flow as UseWebRequest, but the body goes into a local result.
        /// responsefromServer is left untouched and delete_log is not called. On failure it returns
        /// the same fixed LINEERROR document.
        /// </summary>
        public String UseDeleteRequest(String task, String xml, bool toEntity = false)
        {
            String result = string.Empty;
            try
            {
                ServicePointManager.Expect100Continue = true;
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                HttpWebRequest t_Req = (HttpWebRequest)WebRequest.Create(String.Format("http://{0}:{1}", NewDetails.default_host(),portNo));
                t_Req.Method = "POST";
                t_Req.ContentType = "application/x-www-form-urlencoded";
                t_Req.Timeout = -1;
                t_Req.KeepAlive = true;
                StreamWriter t_Stream = new StreamWriter(t_Req.GetRequestStream());
                xml = EntityConversion(xml);
                t_Stream.Write(xml);
                t_Stream.Close();
                StreamReader _thisReader = new StreamReader(((HttpWebResponse)t_Req.GetResponse()).GetResponseStream(), Encoding.UTF8);
                result = _thisReader.ReadToEnd();
            }
            catch (Exception _e) 
            { 
                error("Request Terminated while performing " + task + " causing " + _e.Message, company);
                result = "<RESPONSE><LINEERROR>Could not find Tally, Please Turn On Tally or Configure Port Number</LINEERROR></RESPONSE>";
            }
            return result;
        }

        /// <summary>
        /// Escapes ampersands, double quotes and apostrophes as XML entities. The ampersand must be
        /// replaced first; otherwise the ampersands of the newly added entities would be escaped
        /// again. For example, a&amp;b "c" becomes a&amp;amp;b &amp;quot;c&amp;quot;.
        /// </summary>
        public string EntityConversion(string importXml,bool toEntity = true)
        {
            importXml = importXml.Replace("&", "&amp;").Replace("\"","&quot;").Replace("'","&apos;");
            return importXml;
        }

        //TALLY FAILURE ERROR LOGS//
        public void error(string statement, string company)
        {
            // Every message is prefixed the same way and passed on with the company name to
            // AppError.error. Despite its name, this method is also used for success messages.
            AppError.error("OFLE DATA FETCHER " + statement, company);
        }

        public List<string> log_statement(string statement)
        {
            // Builds the lines of a log block: company header, timestamp in "dd MM yyyy - HH:mm:ss
            // tt" form, the statement and a closing line, separated by newline entries.
            return new List<string> { "\n", "LOG STATEMENT : " + company, "\n", "Error noted : \n\n" + DateTime.Now.ToString("dd MM yyyy - HH:mm:ss tt"), "\n", statement, "\n", "LOG STATEMENT END FOR : " + company, "\n" };
        }
        #endregion

        #region IMPORT FUNCTIONS
        //IMPORTING FUNCTIONS FOR DATABASE TABLES
        private string setValues(JObject _mObj, string key)
        {
            // Keys are uppercased with spaces removed before lookup, so "Last Entry" looks up
            // LASTENTRY. A missing property yields an empty string.
            String result = string.Empty;
            if (_mObj.Property(key.ToUpper().Replace(" ", "")) != null)
            {
                result = unicodeReplace(_mObj[key.ToUpper().Replace(" ", "")].ToString());
            }
            return result;
        }

        private string unicodeReplace(string value)
        {
            // Strips every occurrence of the U+0004 control character followed by a space. A lone
            // U+0004 with no space after it is kept.
            if (value.Contains("\u0004 "))
            {
                return value.Replace("\u0004 ", "");
            }
            return value;
        }

        private string formatValues(string element)
        {
            // Turns a value into a single-quoted SQL literal and doubles embedded apostrophes. For
            // example, Men's Wear becomes 'Men''s Wear'. An empty value becomes ''.
            element = unicodeReplace(element);
            if (element != "")
            {
                if (element.Contains("'"))
                {
                    return ("'" + element.Replace("'", "''") + "'");
                }
            }
            return ("'" + element + "'");
        }

        private JObject setCompany(JObject _mXMLResult)
        {
            JObject store = null;
            // The COMPANY token can be a single object or an array of company objects.
            JToken _mCmpResult = JToken.Parse(_mXMLResult["Company".ToUpper().Replace(" ", "")].ToString());
            if (_mCmpResult is JObject)
            {
                store = JObject.Parse(_mCmpResult.ToString());
            }
            else if (_mCmpResult is JArray)
            {
                JArray _mComListResult = JArray.Parse(_mCmpResult.ToString());
                if (_mComListResult.Count > 0)
                {
                    // In the array case only the entry whose NAME equals the current company field
                    // is kept. If none matches, store stays null and the reads below throw.
                    foreach (JObject _mComObj in _mComListResult.Children<JObject>())
                    {
                        if (_mComObj["Name".ToUpper().Replace(" ", "")].ToString() == company)
                        {
                            store = _mComObj;
                            break;
                        }
                    }
                }
            }
            // Fills the shared company state (t_cmp, guid, dates and the two numeric ids) that the
            // import routines use later. int.Parse throws if either id is missing or not a whole
            // number.
            t_cmp = store;
            guid = store["guid".ToUpper().Replace(" ", "")].ToString();
            from_date = store["From".ToUpper().Replace(" ", "")].ToString();
            to_date = store["LastEntry".ToUpper().Replace(" ", "")].ToString();
            max_master = int.Parse(store["VchMasterId".ToUpper().Replace(" ", "")].ToString());
            max_alter = int.Parse(store["VchAlterId".ToUpper().Replace(" ", "")].ToString());
            return store;
        }

        ///<summary>
        ///Item import using sp
        ///</summary>
        ///<param name="url">Request URL</param>
        ///<param name="at">Progressbar Offset value</param>
        private void send_i(string url, int at)
        {
            addCompany.bg_cpy_add.ReportProgress(0);
            // Stores the progress offset as text in shared NewDetails state before the first
            // report.
            NewDetails.at = at.ToString();
            // _mResult holds the last positive insert count and decides success below.
            // _mExecResult holds the count for the current row.
            int _mResult = 0, _mExecResult = 0;
            try
            {
                _mTallyCon.Open();
                setup_company(company);
                OdbcCommand q_item = new OdbcCommand("CALL _TISItem(" + parse_bfrom + ", "+parse_bto+")", _mTallyCon);
                q_item.CommandType = CommandType.StoredProcedure;
                OdbcDataReader _mRead = q_item.ExecuteReader();
                // The local table is emptied once the fetch has answered, so a fetch that fails
                // keeps the last import.
                if (d_db.has_rows(Variables.tb_item))
                {
                    d_db.delete(Variables.tb_item);
                }
                if (_mRead.HasRows)
                {
                    int index = 0;
                    // total comes from RecordsAffected. When it is zero or negative, index <=
                    // total is false from the first row, so no progress is reported and the
                    // division is never reached.
                    int total = _mRead.RecordsAffected;
                    d_db.begin_transaction();
                    fields = find_fields(_mRead);
                    while (_mRead.Read())
                    {
                        index++;
                        // These columns are read directly, not through the fields check, so the
                        // procedure must return them. An empty value marks the quantity as absent.
                        bool hasInQty = _mRead["IInwardQuantity"].ToString() != "" ? true : false;
                        bool hasOutQty = _mRead["IOutwardQuantity"].ToString() != "" ? true : false;
                        bool hasSQty = _mRead["ILastSaleQty"].ToString() != "" ? true : false;
                        bool hasPQty = _mRead["ILastPurcQty"].ToString() != "" ? true : false;
                        string closingBalance = setOdbcValues(_mRead, "IClosingBalance");
                        _mColumns.Clear();
                        _mColumns.Add(Variables.item_name, formatValues(setOdbcValues(_mRead, "IName")));
                        _mColumns.Add(Variables.p_hierarchy, formatValues(setOdbcValues(_mRead, "IPHierarchy")));
                        _mColumns.Add(Variables.alias_name, formatValues(setOdbcValues(_mRead, "IAlias")));
                        _mColumns.Add(Variables.guid, formatValues(guid));
                        _mColumns.Add(Variables.uom, formatValues(setOdbcValues(_mRead, "IBaseUnits")));
                        _mColumns.Add(Variables.item_group, formatValues(setOdbcValues(_mRead, "IParent")));
                        _mColumns.Add(Variables.item_rate, formatValues(setOdbcValues(_mRead, "ILastSalePrice")));
                        // An empty or zero closing balance is stored as the literal '0'.
                        _mColumns.Add(Variables.closing, formatValues(closingBalance == "" || closingBalance == "0" ? "0" : closingBalance));
                        _mColumns.Add(Variables.closing_value, formatValues(setOdbcAmtValue(_mRead,"IClosingValue")));
                        _mColumns.Add(Variables.ls_party, formatValues(setOdbcValues(_mRead, "ILastSaleParty")));
                        _mColumns.Add(Variables.ls_date, formatValues(formatOdbcPlainDate("",_mRead, "ILastSaleDate")));
                        _mColumns.Add(Variables.ls_price, formatValues(setOdbcPerValues(_mRead, "ILastSalePrice", setOdbcValues(_mRead, "IBaseUnits"))));
                        // Quantity columns go through setOdbcCCValues together with the base unit
                        // only when present. Otherwise an empty literal '' is stored.
                        _mColumns.Add(Variables.ls_qty, hasSQty ? formatValues(setOdbcCCValues(_mRead, "ILastSaleQty", setOdbcValues(_mRead, "IBaseUnits"))) : formatValues(""));
                        _mColumns.Add(Variables.lp_party, formatValues(setOdbcValues(_mRead, "ILastPurcParty")));
                        _mColumns.Add(Variables.lp_date, formatValues(formatOdbcPlainDate("", _mRead, "ILastPurcDate")));
                        _mColumns.Add(Variables.lp_price, formatValues(setOdbcPerValues(_mRead, "ILastPurcPrice", setOdbcValues(_mRead, "IBaseUnits"))));
                        _mColumns.Add(Variables.lp_qty, hasPQty ? formatValues(setOdbcCCValues(_mRead, "ILastPurcQty", setOdbcValues(_mRead, "IBaseUnits"))) : formatValues(""));
                        _mColumns.Add(Variables.item_ssp, formatValues(setOdbcValues(_mRead, "IStandardPrice")));
                        _mColumns.Add(Variables.item_spp, formatValues(setOdbcValues(_mRead, "IStandardCost")));
                        _mColumns.Add(Variables.purchase_qty, hasInQty ? formatValues(setOdbcCCValues(_mRead, "IInwardQuantity", setOdbcValues(_mRead, "IBaseUnits"))) : formatValues(""));
                        _mColumns.Add(Variables.purchase_value, formatValues(setOdbcValues(_mRead, "IInwardValue")));
                        _mColumns.Add(Variables.sale_qty, hasOutQty ? formatValues(setOdbcCCValues(_mRead, "IOutwardQuantity", setOdbcValues(_mRead, "IBaseUnits"))) : formatValues(""));
                        _mColumns.Add(Variables.sale_value, formatValues(setOdbcValues(_mRead, "IOutwardValue")));
                        _mColumns.Add(Variables.master_id, formatValues(setOdbcValues(_mRead, "IMasterId")));
                        _mColumns.Add(Variables.alter_id, formatValues(setOdbcValues(_mRead, "IAlterid")));
                        _mColumns.Add(Variables.c_time,formatValues(DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss")));
                        // A non-positive insert result is logged but does not stop the loop.
                        _mExecResult = d_db.insert(Variables.tb_item,_mColumns);
                        if (_mExecResult > 0)
                        {
                            _mResult = _mExecResult;
                        }
                        else
                        {
                            error("Logical error found while inserting item entries", company);
                        }
                        JObject ig = new JObject();
                        // Dependent rows are matched on stock_id, which holds the item's quoted
                        // master id.
                        ig[Variables.stock_id] = formatValues(setOdbcValues(_mRead, "IMasterId"));
                        _mColumns.Clear();
                        _mColumns.Add(Variables.item_name, formatValues(setOdbcValues(_mRead, "IName")));
                        // Order matters: godown stock is updated with the name only. The group is
                        // then added to the same _mColumns so voucher items get both name and
                        // group.
                        d_db.update(Variables.tb_godown_stock, _mColumns, ig);
                        _mColumns.Add(Variables.item_group,formatValues(setOdbcValues(_mRead, "IParent")));
                        d_db.update(Variables.tb_voucher_items,_mColumns,ig);
                        if(index <= total)
                        addCompany.bg_cpy_add.ReportProgress(index * 100 / total);
                    }
                    d_db.commit();
                }
                else
                {
                    // An empty result still counts as success, so cont becomes 1 and the tax step
                    // runs against whatever is already in tb_item.
                    _mResult = 1;
                    error(company + " Item details were skipped", company);
                }
                _mRead.Close();
                if (_mResult > 0)
                {
                    cont = 1;
                    error(company + " Item details were inserted", company);
                    string _mQItemTax = "SELECT $MasterId, $GSTInfFromdate, $GSTInfHSNCode, $GSTInfCGST, $GSTInfSGST, $GSTInfIGST FROM";
                    // query_builder completes the SELECT with the company and the
                    // GSTItemRateDtlsSrc source. The rows are ordered by MasterId.
                    _mQItemTax = NewDetails.query_builder(_mQItemTax, company, "GSTItemRateDtlsSrc");
                    _mQItemTax += " ORDER BY $MasterId ASC";
                    // The item command object is reused for the tax query by replacing its text.
                    q_item.CommandText = _mQItemTax; 
                    OdbcDataReader _mReadTax = q_item.ExecuteReader();
                    if (_mReadTax.HasRows)
                    {
                        fields = find_fields(_mReadTax);
                        d_db.begin_transaction();
                        while (_mReadTax.Read())
                        {
                            _mColumns.Clear();
                            // The three rates are stored together as one JSON string. For example,
                            // rates 9, 9 and 18 give '{"cgst":"9","sgst":"9","igst":"18"}'.
                            var _mTaxIns = new { cgst = setOdbcValues(_mReadTax, "$GSTInfCGST"), sgst = setOdbcValues(_mReadTax, "$GSTInfSGST"), igst = setOdbcValues(_mReadTax, "$GSTInfIGST") };
                            _mColumns.Add(Variables.item_hsn, formatValues(setOdbcValues(_mReadTax, "$GSTInfHSNCode")));
                            _mColumns.Add(Variables.item_tax, formatValues(JsonConvert.SerializeObject(_mTaxIns)));
                            JObject upd = new JObject();
                            upd[Variables.master_id] = formatValues(setOdbcValues(_mReadTax, "$MasterId"));
                            // Matched on master_id. When several rate rows share a MasterId, each
                            // update overwrites the previous one, so the row read last stays.
                            d_db.update(Variables.tb_item, _mColumns, upd);

                        }
                        d_db.commit();
                        error(company + " Item tax details were updated", company);
                    }
                }
                else
                {
                    error(company + " Item details are not inserted", company);
                }
                q_item.Dispose();
                _mTallyCon.Close();
            }
            catch (Exception _e)
            {
                error("ERROR AT ITEM FETCHING " + _e.ToString(), company);
                // The rollback undoes any open transaction, so the table is not half filled. cont
                // = 0 signals failure to the caller.
                d_db.rollback();
                _mTallyCon.Close();
                cont = 0;
            }
        }

        /// <summary>
        /// Returns the formatted amount followed by "/" and the cleaned unit, for example a price
        /// with its unit as amount/unit. It returns an empty string when the column is absent from
        /// fields or its value is empty.
        /// </summary>
        private string setOdbcPerValues(OdbcDataReader _mRead, string key, string uom)
        {
            string result = fields.Contains(key) ? _mRead[key].ToString() : "";
            if (result != null && result != "")
            {
                return fields.Contains(key) ? NewDetails.currency_format(result) + "/" + NewDetails.remove_special(uom) : "";
            }
            return "";
        }

        private string setOdbcAmtValue(OdbcDataReader _mRead, string key)
        {
            // currency_format is applied only when the column exists. The control-character strip
            // runs on the formatted result.
            string result = unicodeReplace(fields.Contains(key) ? NewDetails.currency_format(_mRead[key].ToString()) : "");
            return result;
        }

        ///<summary>
        ///Ledger import using sp
        ///</summary>
        private void send_sd(string perform, int at)
        {
            // Ledger import. Each row goes into tb_ledger, and the ledger's name and parent are
            // copied into voucher ledger, voucher bank and voucher rows that refer to it. Here
            // setup_company runs before the connection opens.
            addCompany.bg_cpy_add.ReportProgress(0);
            NewDetails.at = at.ToString();
            try
            {
                int _mResult = 0;
                int _mExecResult = 0;
                setup_company(company);
                _mTallyCon.Open();
                OdbcCommand q_ledger = new OdbcCommand("CALL _TISLedger(" + parse_bfrom + ", "+parse_bto+")", _mTallyCon);
                q_ledger.CommandType = CommandType.StoredProcedure;
                OdbcDataReader _mRead = q_ledger.ExecuteReader();
                // As in the item import, the local table is emptied only after the procedure has
                // answered.
                if (d_db.has_rows(Variables.tb_ledger))
                    d_db.delete(Variables.tb_ledger);
                if (_mRead.HasRows) {
                    int total = _mRead.RecordsAffected;
                    fields = find_fields(_mRead);
                    d_db.begin_transaction();
                    int index = 0;
                    while (_mRead.Read())
                    {
                        _mColumns.Clear();
                        _mColumns.Add(Variables.customer_name, formatValues(setOdbcValues(_mRead, "LName")));
                        _mColumns.Add(Variables.alias_name, formatValues(setOdbcValues(_mRead, "LOnlyAlias")));
                        _mColumns.Add(Variables.bank_acc_no, formatValues(setOdbcValues(_mRead, "LBankDetails")));
                        _mColumns.Add(Variables.bank_branch, formatValues(setOdbcValues(_mRead, "LBankBranchName")));
                        _mColumns.Add(Variables.bank_holder_name, formatValues(setOdbcValues(_mRead, "LBankAccHolderName")));
                        _mColumns.Add(Variables.bank_ifs_code, formatValues(setOdbcValues(_mRead, "LIFSCode")));
                        _mColumns.Add(Variables.guid, formatValues(guid));
                        string closingBalance = setOdbcValues(_mRead, "LClosingBalance");
                        _mColumns.Add(Variables.is_billwise_on, formatValues(setOdbcValues(_mRead, "LIsBillWiseOn")));
                        _mColumns.Add(Variables.p_hierarchy, formatValues(setOdbcValues(_mRead, "LPHierarchy")));
                        _mColumns.Add(Variables.phone_no, formatValues(setOdbcValues(_mRead, "LLedgerPhone")));
                        // ledger_type is derived from the sign of the closing balance. Empty or
                        // "0" gives "2", a leading "-" gives "1", anything else gives "0". For
                        // example, "-1500.00" gives "1" and "2300" gives "0".
                        _mColumns.Add(Variables.ledger_type, formatValues(closingBalance == string.Empty || closingBalance == "0" ? "2" : closingBalance.StartsWith("-") ? "1" : "0"));
                        _mColumns.Add(Variables.mobile_no, formatValues(setOdbcValues(_mRead, "LLedgerMobile")));
                        _mColumns.Add(Variables.contact_person, formatValues(setOdbcValues(_mRead, "LLedgerContact")));
                        _mColumns.Add(Variables.email, formatValues(setOdbcValues(_mRead, "LEmail")));
                        _mColumns.Add(Variables.cc, formatValues(setOdbcValues(_mRead, "LEMailCC")));
                        _mColumns.Add(Variables.gst_no, formatValues(setOdbcValues(_mRead, "LPartyGSTIN")));
                        _mColumns.Add(Variables.debit_turnover, formatValues(setOdbcValues(_mRead, "LDebitTotals")));
                        _mColumns.Add(Variables.credit_turnover, formatValues(setOdbcValues(_mRead, "LCreditTotals")));
                        _mColumns.Add(Variables.overdue, formatValues(setOdbcValues(_mRead, "LOverdueBills")));
                        _mColumns.Add(Variables.address, formatValues(setOdbcValues(_mRead, "LAddress")));
                        _mColumns.Add(Variables.country, formatValues(setOdbcValues(_mRead, "LCountry")));
                        _mColumns.Add(Variables.pincode, formatValues(setOdbcValues(_mRead, "LPinCode")));
                        _mColumns.Add(Variables.add_state, formatValues(setOdbcValues(_mRead, "LLedStateName")));
                        _mColumns.Add(Variables.state_code, formatValues(setOdbcValues(_mRead, "LLedgetStateCode")));
                        _mColumns.Add(Variables.cus_group, formatValues(setOdbcValues(_mRead, "LParent")));
                        _mColumns.Add(Variables.credit_days, formatValues(setOdbcValues(_mRead, "LBillCreditPeriod")));
                        _mColumns.Add(Variables.credit_limit, formatValues(setOdbcValues(_mRead, "LCreditLimit")));
                        _mColumns.Add(Variables.opening_balance, formatValues(setOdbcValues(_mRead, "LOpeningBalance")));
                        _mColumns.Add(Variables.closing_balance, formatValues(closingBalance));
                        // Receives the already quoted customer name from _mColumns, so
                        // customer_name must be added before this line.
                        _mColumns.Add(Variables.last_trans_date, formatValues(formatOdbcDate(_mColumns[Variables.customer_name],_mRead, "LLastVoucherDate")));
                        _mColumns.Add(Variables.master_id, formatValues(setOdbcValues(_mRead, "LMasterId")));
                        _mColumns.Add(Variables.alter_id, formatValues(setOdbcValues(_mRead, "LAlterId")));
                        _mColumns.Add(Variables.primary_group, formatValues(setOdbcValues(_mRead, "LPrimaryGroup")));
                        _mColumns.Add(Variables.c_time, formatValues(DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss")));
                        _mExecResult = d_db.insert(Variables.tb_ledger,_mColumns);
                        index++;
                        if (_mExecResult > 0)
                            _mResult = _mExecResult;
                        else
                            error("Logical error found while inserting Ledger entries",company);
                        _mColumns.Clear();
                        JObject upd = new JObject();
                        // All three dependent tables are matched on party_id, which holds the
                        // ledger's quoted master id.
                        upd[Variables.party_id] = formatValues(setOdbcValues(_mRead, "LMasterId"));
                        _mColumns.Add(Variables.l_name, formatValues(setOdbcValues(_mRead,"LName")));
                        // _mColumns is cleared before each update, so each table receives only its
                        // own columns.
                        d_db.update(Variables.tb_voucher_ledger, _mColumns, upd);
                        _mColumns.Clear();
                        _mColumns.Add(Variables.payment_favouring,formatValues(setOdbcValues(_mRead,"LName")));
                        d_db.update(Variables.tb_voucher_bank,_mColumns,upd);
                        _mColumns.Clear();
                        _mColumns.Add(Variables.name,formatValues(setOdbcValues(_mRead,"LName")));
                        _mColumns.Add(Variables.parent, formatValues(setOdbcValues(_mRead, "LParent")));
                        d_db.update(Variables.tb_vouchers, _mColumns, upd);
                        setup_progress(index, total);
                    }
                    d_db.commit();
                }
                _mRead.Close();
                q_ledger.Dispose();
                _mTallyCon.Close();
                // Unlike the item import, an empty result leaves _mResult at 0. The failure
                // message is then logged and cont keeps whatever value it had before.
                if (_mResult > 0)
                {
                    cont = 1;
                    error(company + " Ledger details were inserted", company);
                }
                else
                {
                    error("Tally connection failed while importing ledger", company);
                }
            }
            catch (Exception _e)
            {
                cont = 0;
                error("ERROR AT LEDGER FETCHING " + _e.Message, company);
                d_db.rollback();
                _mTallyCon.Close();
            }
        }

        /// <summary>
        /// Joins five address columns, adding a comma after each non-empty value among the first
        /// four. For example, "12 Main St", "", "Area", "", "City" gives "12 Main St,Area,City". If
        /// the fifth column is empty, the last comma stays. Columns are read directly, so all five
        /// must exist in the reader.
        /// </summary>
        private string format_address(OdbcDataReader _mRead, string a1, string a2, string a3, string a4, string a5)
        {
            string address1, address2, address3, address4, address5;
            address1 = (_mRead[a1].ToString() != null && _mRead[a1].ToString() != "") ? _mRead[a1].ToString() + "," : "";
            address2 = (_mRead[a2].ToString() != null && _mRead[a2].ToString() != "") ? _mRead[a2].ToString() + "," : "";
            address3 = (_mRead[a3].ToString() != null && _mRead[a3].ToString() != "") ? _mRead[a3].ToString() + "," : "";
            address4 = (_mRead[a4].ToString() != null && _mRead[a4].ToString() != "") ? _mRead[a4].ToString() + "," : "";
            address5 = (_mRead[a5].ToString() != null && _mRead[a5].ToString() != "") ? _mRead[a5].ToString() : "";
            return address1 + address2 + address3 + address4 + address5;
        }

        ///<summary>
        ///Ledger group import using sp
        ///</summary>
        private void send_sdg(string url, int at)
        {
            // Ledger group import into tb_groups. It follows the ledger flow without updating any
            // dependent table. An empty result is treated as failure and leaves cont unchanged.
            addCompany.bg_cpy_add.ReportProgress(0);
            NewDetails.at = at.ToString();
            try
            {
                int _mResult = 0;
                int _mExecResult = 0;
                _mTallyCon.Open();
                setup_company(company);
                OdbcCommand q_lgroup = new OdbcCommand("CALL _TISGroup(" + parse_bfrom + ", "+parse_bto+")", _mTallyCon);
                q_lgroup.CommandType = CommandType.StoredProcedure;
                OdbcDataReader _mRead = q_lgroup.ExecuteReader();
                if (d_db.has_rows(Variables.tb_groups))
                    d_db.delete(Variables.tb_groups);
                if (_mRead.HasRows)
                {
                    int total = _mRead.RecordsAffected;
                    int index = 0;
                    fields = find_fields(_mRead);
                    d_db.begin_transaction();
                    while (_mRead.Read())
                    {
                        _mColumns.Clear();
                        _mColumns.Add(Variables.name, formatValues(setOdbcValues(_mRead, "GName")));
                        _mColumns.Add(Variables.guid, formatValues(guid));
                        _mColumns.Add(Variables.parent, formatValues(setOdbcValues(_mRead, "GParent")));
                        _mColumns.Add(Variables.p_hierarchy, formatValues(setOdbcValues(_mRead, "GPHierarchy")));
                        _mColumns.Add(Variables.debit_turnover, formatValues(setOdbcValues(_mRead, "GDebitTotals")));
                        _mColumns.Add(Variables.credit_turnover, formatValues(setOdbcValues(_mRead, "GCreditTotals")));
                        _mColumns.Add(Variables.overdue, formatValues(setOdbcValues(_mRead, "GOverdueBills")));
                        _mColumns.Add(Variables.opening_balance, formatValues(setOdbcValues(_mRead, "GOpeningBalance")));
                        _mColumns.Add(Variables.closing_balance, formatValues(setOdbcValues(_mRead, "GClosingBalance")));
                        _mColumns.Add(Variables.master_id, formatValues(setOdbcValues(_mRead, "GMasterId")));
                        _mColumns.Add(Variables.alter_id, formatValues(setOdbcValues(_mRead, "GAlterId")));
                        _mColumns.Add(Variables.primary_group, formatValues(setOdbcValues(_mRead, "GPrimaryGroup")));
                        _mColumns.Add(Variables.c_time,formatValues(DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss")));
                        _mExecResult = d_db.insert(Variables.tb_groups,_mColumns);
                        if (_mExecResult > 0)
                            _mResult = _mExecResult;
                        else
                            error("Logical error found while inserting ledger group", company);
                        // index is incremented before setup_progress, so the first report is for
                        // row 1, never row 0.
                        index++;
                        setup_progress(index,total);
                    }
                    d_db.commit();
                }
                _mRead.Close();
                q_lgroup.Dispose();
                _mTallyCon.Close();
                if (_mResult > 0)
                {
                    cont = 1;
                    error(company + " Ledger group details were inserted", company);
                }
                else
                {
                    error("Tally conncection failed while performing Import L Group", company);
                }
            }
            catch (Exception _e)
            {
                cont = 0;
                error("ERROR AT LEDGER GROUP "+ _e.Message,company);
                d_db.rollback();
                _mTallyCon.Close();
            }
        }

        private void send_ig(string url, int at)
        {
            // Item group import into tb_item_group. Here an empty result counts as success and
            // sets cont to 1, as in the item import.
            NewDetails.at = at.ToString();
            addCompany.bg_cpy_add.ReportProgress(0);
            try
            {
                int _mResult = 0;
                int _mExecResult = 0;
                _mTallyCon.Open();
                setup_company(company);
                OdbcCommand q_iGroup = new OdbcCommand("CALL _TISIGroup(" + parse_bfrom + ", "+parse_bto+")", _mTallyCon);
                q_iGroup.CommandType = CommandType.StoredProcedure;
                OdbcDataReader _mRead = q_iGroup.ExecuteReader();
                if (d_db.has_rows(Variables.tb_item_group))
                {
                    d_db.delete(Variables.tb_item_group);
                }
                if (_mRead.HasRows)
                {
                    int index = 0;
                    int total = _mRead.RecordsAffected;
                    d_db.begin_transaction();
                    fields = find_fields(_mRead);
                    while (_mRead.Read())
                    {
                        index++;
                        // The base unit is read once per row and reused for both quantity columns.
                        string baseUnit = setOdbcValues(_mRead, "IGBaseUnits");
                        bool hasInQty = _mRead["IGInwardQuantity"].ToString() != "" ? true : false;
                        bool hasOutQty = _mRead["IGOutwardQuantity"].ToString() != "" ? true : false;
                        _mColumns.Clear();
                        _mColumns.Add(Variables.name, formatValues(setOdbcValues(_mRead, "IGName")));
                        _mColumns.Add(Variables.p_hierarchy, formatValues(setOdbcValues(_mRead, "IGPHierarchy")));
                        _mColumns.Add(Variables.guid, formatValues(guid));
                        _mColumns.Add(Variables.parent, formatValues(setOdbcValues(_mRead, "IGParent")));
                        _mColumns.Add(Variables.closing, formatValues(setOdbcValues(_mRead, "IGClosingBalance")));
                        // A missing quantity is stored as zero with the unit, apostrophes removed.
                        // For example, unit Nos gives '0 Nos' rather than an empty value.
                        _mColumns.Add(Variables.purchase_qty, hasInQty ? formatValues(setOdbcCCValues(_mRead, "IGInwardQuantity", baseUnit)) : formatValues("0 " + baseUnit.Replace("'","")));
                        _mColumns.Add(Variables.purchase_value, formatValues(setOdbcValues(_mRead, "IGInwardValue")));
                        _mColumns.Add(Variables.sale_qty, hasOutQty ? formatValues(setOdbcCCValues(_mRead, "IGOutwardQuantity",baseUnit)) : formatValues("0 " + baseUnit.Replace("'", "")));
                        _mColumns.Add(Variables.sale_value, formatValues(setOdbcValues(_mRead, "IGOutwardValue")));
                        _mColumns.Add(Variables.master_id, formatValues(setOdbcValues(_mRead, "IGMasterId")));
                        _mColumns.Add(Variables.alter_id, formatValues(setOdbcValues(_mRead, "IGAlterId")));
                        _mColumns.Add(Variables.c_time, formatValues(DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss")));
                        _mExecResult = d_db.insert(Variables.tb_item_group,_mColumns);
                        if (_mExecResult > 0)
                        {
                            _mResult = _mExecResult;
                        }
                        else
                        {
                            error("logical error found while inserting item group", company);
                        }
                        setup_progress(index,total);
                    }
                    d_db.commit();
                }
                else
                {
                    // Forces success so an empty procedure result still sets cont to 1 below.
                    _mResult = 1;
                    error(company + " Item Group details were skipped", company);
                }
                _mRead.Close();
                q_iGroup.Dispose();
                _mTallyCon.Close();
                if (_mResult > 0)
                {
                    cont = 1;
                    error(company + " Item Group details were inserted", company);
                }
                else
                {
                    error("Tally connection failed while importing Item Group details",company);
                }
            }
            catch (Exception _e)
            {
                cont = 0;
                error("ERROR AT ITEM GROUP " + _e.Message, company);
                d_db.rollback();
                _mTallyCon.Close();
            }
        }

        private void setup_progress(int records_in,int records_affect)
        {
            // Reports records_in as a percentage of records_affect. For example, 30 of 120 reports
            // 25. When records_affect is zero or negative, the guard fails for every row (callers
            // pass 1 or more), so nothing is reported and no division by zero occurs.
            if (records_in <= records_affect)
            {
                addCompany.bg_cpy_add.ReportProgress(records_in * 100 / records_affect);
            }
        }

        ///<summary>
        ///Voucher type import using sp
        ///</summary>
        ///<param name="url">Request URL</param>
        ///<param name="at">Progressbar Offset value</param>
        private void send_v_type(string url, int at)
        {
            // Voucher type import into tb_voucher_type. It sets cont only on exception (to 0), so
            // after a normal run cont keeps its earlier value. Insert failures are logged per row
            // without stopping the loop.
            NewDetails.at = at.ToString();
            addCompany.bg_cpy_add.ReportProgress(0);
            int _mExecResult = 0;
            try
            {
                _mTallyCon.Open();
                setup_company(company);
                OdbcCommand q_vType = new OdbcCommand("CALL _TISVType(" + parse_bfrom + ", "+parse_bto+")", _mTallyCon);
                q_vType.CommandType = CommandType.StoredProcedure;
                OdbcDataReader _mRead = q_vType.ExecuteReader();
                if (d_db.has_rows(Variables.tb_voucher_type))
                    d_db.delete(Variables.tb_voucher_type);
                if (_mRead.HasRows)
                {
                    int index = 0;
                    int total = _mRead.RecordsAffected;
                    d_db.begin_transaction();
                    fields = find_fields(_mRead);
                    while (_mRead.Read())
                    {
                        index++;
                        _mColumns.Clear();
                        _mColumns.Add(Variables.name, formatValues(setOdbcValues(_mRead, "VTName")));
                        _mColumns.Add(Variables.parent, formatValues(setOdbcValues(_mRead, "VTParent")));
                        _mColumns.Add(Variables.closing_balance, formatValues(setOdbcValues(_mRead, "VTClosingBalance")));
                        // The empty first argument means no ledger name accompanies this date,
                        // unlike the ledger import.
                        _mColumns.Add(Variables.last_trans_date, formatValues(formatOdbcDate("",_mRead, "VTLastVoucherDate")));
                        _mColumns.Add(Variables.total_vouchers, formatValues(setOdbcValues(_mRead, "VTTotalVouchers")));
                        _mColumns.Add(Variables.cancelled, formatValues(setOdbcValues(_mRead, "VTCancelledVouchers")));
                        _mColumns.Add(Variables.master_id, formatValues(setOdbcValues(_mRead, "VTMasterID")));
                        _mColumns.Add(Variables.alter_id, formatValues(setOdbcValues(_mRead, "VTAlterID")));
                        _mColumns.Add(Variables.guid, formatValues(guid));
                        _mColumns.Add(Variables.c_time, formatValues(DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss")));
                        // Creation and modification times are both set to the import time, each
                        // read from its own DateTime.Now call.
                        _mColumns.Add(Variables.m_time, formatValues(DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss")));
                        _mExecResult = d_db.insert(Variables.tb_voucher_type,_mColumns);
                        if (_mExecResult <= 0) { 
                            error("logical error found while inserting voucher type", company);
                        }
                        setup_progress(index,total);
                    }
                    d_db.commit();

                }
                _mRead.Close();
                q_vType.Dispose();
                _mTallyCon.Close();
            }
            catch (Exception _e)
            {
                cont = 0;
                error("ERROR AT VOUCHER TYPE "+_e.Message,company);
                // Rolls back the open insert transaction, so the voucher type table is not left
                // half filled.
                d_db.rollback();
                _mTallyCon.Close();
            }
        }
        #endregion
    }
}
