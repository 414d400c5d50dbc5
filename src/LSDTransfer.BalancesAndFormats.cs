/*
 * Turns parsed JSON rows into column dictionaries and inserts them through d_db into the voucher
 * ledger and pending voucher balance tables; it also supplies date and value helpers for JSON and
 * ODBC data and sends a company-selection XML request. Every JSON key is looked up in upper case
 * with spaces removed, so "Ledger Name" becomes LEDGERNAME. getLedger writes one ledger row per
 * element and then passes nested bill, item and bank allocations on to other methods.
 * send_bal_by_obj and send_bal_by_type build each pending-bill row with assignColumns inside one
 * transaction, then set the shared cont flag and log the outcome through error. All row builders
 * reuse the shared _mColumns dictionary, so each one clears it before filling it.
 */
using System;
using System.Collections.Generic;
using System.Data.Odbc;
using System.Data.SQLite;
using System.Globalization;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Linq;
using MetroFramework.Controls;
using Newtonsoft.Json.Linq;
using System.Security.Cryptography;
using System.Windows.Forms;

namespace SolveVan
{
    internal partial class LSDTransfer
    {
        private static int it_index = 0;
        private static int it_def_cnt = 100;
        private static int it_def_interval = 100;
        private static List<DM> im_lists = new List<DM>();
        private static List<int> im_index = new List<int>();
        private static int ld_index = 0;
        private static int ld_def_cnt = 100;
        private static int ld_def_interval = 100;

        /// <summary>
        /// Inserts one ledger row for each element of _mLArray, and only for rows whose insert
        /// returns a positive count does it walk the nested data. insertId is the parent voucher
        /// id; the new ledger row's own id is fetched separately for bill allocations.
        /// </summary>
        private void getLedger(JArray _mLArray, int insertId, string master, string alter, string guid, string vch_type)
        {
            for (int j = 0; j < _mLArray.Count; j++)
            {
                // A fresh empty object for each ledger row is passed to the bill allocation
                // methods.
                var _sObj = new JObject();
                var newRow = (JObject)_mLArray[j];
                // _mColumns is shared, and Dictionary.Add throws on a duplicate key, so leftovers
                // from the previous row must be cleared first.
                _mColumns.Clear();
                // LEDGERNAME and PARTYID are indexed directly, so a row missing either one makes
                // ToString throw a NullReferenceException instead of giving an empty value.
                _mColumns.Add(Variables.l_name, formatValues(d_db.get_primary_name("p", newRow["Ledger Name".ToUpper().Replace(" ", "")].ToString(), newRow["PartyId".ToUpper().Replace(" ", "")].ToString())));
                _mColumns.Add(Variables.tax_type, formatValues(setValues(newRow, "TAXTYPE")));
                _mColumns.Add(Variables.gst_header, formatValues(setValues(newRow, "GDTYPE")));
                _mColumns.Add(Variables.invoice_rate, formatValues(setValues(newRow, "EXPBASICRATE")));
                _mColumns.Add(Variables.l_amt, formatValues(setValues(newRow, "Ledger Amount")));
                _mColumns.Add(Variables.guid, formatValues(guid));
                _mColumns.Add(Variables.alter_id, formatValues(alter));
                _mColumns.Add(Variables.master_id, formatValues(master));
                _mColumns.Add(Variables.party_id, formatValues(setValues(newRow, "PartyId")));
                _mColumns.Add(Variables.vch_id, formatValues(insertId.ToString()));
                _mColumns.Add(Variables.c_time, formatValues(DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss")));
                // If the insert reports no rows, the bills, items and bank allocations of this
                // element are skipped without any log.
                if (d_db.insert(Variables.tb_voucher_ledger, _mColumns) > 0)
                {
                    if (newRow.Property("Bill Allocations".ToUpper().Replace(" ", "")) != null)
                    {
                        // The value is re-parsed from its text so it can be dispatched on shape: a
                        // list of entries arrives as a JArray and a single entry as a JObject. Any
                        // other token type is ignored.
                        JToken _mToken = JToken.Parse(newRow["Bill Allocations".ToUpper().Replace(" ", "")].ToString());
                        if (_mToken is JArray)
                        {
                            // insert_id is read here, right after this ledger insert and before
                            // alloc_bills runs, so the id belongs to the row just written.
                            alloc_bills((JArray)_mToken, master, alter, newRow["PartyId".ToUpper().Replace(" ", "")].ToString(), guid, insertId.ToString(), d_db.insert_id(Variables.tb_voucher_ledger), _sObj);
                        }
                        else if (_mToken is JObject)
                        {
                            alloc_bills_obj((JObject)_mToken, master, alter, newRow["PartyId".ToUpper().Replace(" ", "")].ToString(), guid, insertId.ToString(), d_db.insert_id(Variables.tb_voucher_ledger), _sObj);
                        }
                    }
                    if (newRow.Property("Item Details".ToUpper().Replace(" ", "")) != null)
                    {
                        JToken _mToken = JToken.Parse(newRow["Item Details".ToUpper().Replace(" ", "")].ToString());
                        if (_mToken is JArray)
                        {
                            getItems((JArray)_mToken, vch_type, insertId, master, alter, guid);
                        }
                        else if (_mToken is JObject)
                        {
                            getItems_Obj((JObject)_mToken, vch_type, insertId, master, alter, guid);
                        }
                    }
                    if (newRow.Property("BankAllocations".ToUpper().Replace(" ", "")) != null)
                    {
                        JToken _mToken = JToken.Parse(newRow["BankAllocations".ToUpper().Replace(" ", "")].ToString());
                        if (_mToken is JObject)
                        {
                            bank_alloc_obj((JObject)_mToken, master, alter, insertId, newRow["PartyId".ToUpper().Replace(" ", "")].ToString(), guid);
                        }
                        else if (_mToken is JArray)
                        {
                            bank_alloc_array((JArray)_mToken, master, alter, insertId, newRow["PartyId".ToUpper().Replace(" ", "")].ToString(), guid);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Stores the bills of a single pending-balance object. insertId keeps the last positive
        /// insert result, so success means at least one bill insert reported rows.
        /// </summary>
        private void send_bal_by_obj(JObject _mVchBalObject, string type, JObject vchb_o_company)
        {
            try
            {
                int insertId = 0, new_insert = 0, check_Bill = 0;
                // The commit below runs even if no insert succeeded; only an exception leads to
                // the rollback in the catch.
                d_db.begin_transaction();
                var _mVchBalRow = _mVchBalObject;
                if (_mVchBalRow.Property("Bills".ToUpper().Replace(" ", "")) != null)
                {
                    check_Bill = 1;
                    // BILLS may hold a list or a single bill. Any other token inserts nothing but
                    // leaves check_Bill at 1, which leads to the failure message below.
                    JToken _mObject = JToken.Parse(_mVchBalRow["Bills".ToUpper().Replace(" ", "")].ToString());
                    if (_mObject is JArray)
                    {
                        var bills = (JArray)_mObject;
                        for (int j = 0; j < bills.Count; j++)
                        {
                            _mColumns.Clear();
                            var _mBill = (JObject)bills[j];
                            _mColumns = assignColumns(_mBill, _mVchBalRow, vchb_o_company, _mColumns, type);
                            new_insert = d_db.insert(Variables.tb_voucher_bal, _mColumns);
                            if (new_insert > 0)
                            {
                                insertId = new_insert;
                            }
                        }
                    }
                    else if (_mObject is JObject)
                    {
                        _mColumns.Clear();
                        var _mBill = (JObject)_mObject;
                        _mColumns = assignColumns(_mBill, _mVchBalRow, vchb_o_company, _mColumns, type);
                        new_insert = d_db.insert(Variables.tb_voucher_bal, _mColumns);
                        if (new_insert > 0)
                        {
                            insertId = new_insert;
                        }
                    }
                }
                d_db.commit();
                // Example: two bills whose inserts return 0 and then 1 leave insertId at 1, so
                // cont becomes 1. A missing BILLS key also counts as success but logs that no bill
                // was found. If every insert returns 0, the failure message is logged and cont
                // keeps its earlier value.
                if (check_Bill == 0 || (check_Bill == 1 && insertId > 0))
                {
                    cont = 1;
                    if (check_Bill == 0)
                    {
                        error(company + " Pending ovoucher bill details has not found", company);
                    }
                    else
                    {
                        error(company + " Pending voucher bill details has been inserted for the type " + type, company);
                    }
                }
                else
                {
                    error("Tally connection failed while importing Pending voucher balance Obj", company);
                }
            }
            catch (Exception _mEx)
            {
                // cont is reset to 0 only on an exception, such as a date parse failure inside
                // assignColumns.
                cont = 0;
                error("ERROR AT VOUCHER BAL " + type.ToUpper() + " " + _mEx.Message, company);
                d_db.rollback();
            }
        }


        /// <summary>
        /// Array form of send_bal_by_obj that applies the same per-bill logic to each balance row.
        /// An empty array opens no transaction, logs nothing and leaves cont unchanged.
        /// </summary>
        private void send_bal_by_type(JArray _mVchBalArray, string type, JObject vch_a_company)
        {
            try
            {
                int insertId = 0, new_insert = 0, check_Bill = 0;
                if (_mVchBalArray.Count > 0)
                {
                    d_db.begin_transaction();
                    for (int i = 0; i < _mVchBalArray.Count; i++)
                    {
                        // An element that is not a JSON object throws InvalidCastException here,
                        // which rolls back every row already inserted in this call.
                        var _mVchBalRow = (JObject)_mVchBalArray[i];
                        if (_mVchBalRow.Property("Bills".ToUpper().Replace(" ", "")) != null)
                        {
                            check_Bill = 1;
                            JToken _mObject = JToken.Parse(_mVchBalRow["Bills".ToUpper().Replace(" ", "")].ToString());
                            if (_mObject is JArray)
                            {
                                var bills = (JArray)_mObject;
                                for (int j = 0; j < bills.Count; j++)
                                {
                                    _mColumns.Clear();
                                    var _mBill = (JObject)bills[j];
                                    _mColumns = assignColumns(_mBill, _mVchBalRow, vch_a_company, _mColumns, type);
                                    new_insert = d_db.insert(Variables.tb_voucher_bal, _mColumns);
                                    if (new_insert > 0)
                                    {
                                        insertId = new_insert;
                                    }
                                }
                            }
                            else if (_mObject is JObject)
                            {
                                _mColumns.Clear();
                                var _mBill = (JObject)_mObject;
                                _mColumns = assignColumns(_mBill, _mVchBalRow, vch_a_company, _mColumns, type);
                                new_insert = d_db.insert(Variables.tb_voucher_bal, _mColumns);
                                if (new_insert > 0)
                                {
                                    insertId = new_insert;
                                }
                            }
                        }
                    }
                    d_db.commit();
                    if (check_Bill == 0 || (check_Bill == 1 && insertId > 0))
                    {
                        cont = 1;
                        if (check_Bill == 0)
                        {
                            error(company + " Pending voucher bill details has not found" + type, company);
                        }
                        else
                        {
                            error(company + " Pending A Voucher bill were inserted for the type " + type, company);
                        }
                    }
                    else
                    {
                        error("Tally connection failed while importing m Voucher pending balance", company);
                    }
                }
            }
            catch (Exception _mEx)
            {
                cont = 0;
                error("ERROR AT VOUCHER BAL " + type.ToUpper() + " " + _mEx.Message, company);
                d_db.rollback();
            }
        }

        /// <summary>
        /// Appends one pending-bill row's columns to the dictionary the caller has already cleared,
        /// then returns that same instance. Party-level values come from _mChildBal, bill-level
        /// values from _mBill, and guid from the company object.
        /// </summary>
        private Dictionary<string, string> assignColumns(JObject _mBill, JObject _mChildBal, JObject company, Dictionary<string, string> _mColumns, string type)
        {
            bool due = _mBill.Property("Due Date".ToUpper().Replace(" ", "")) != null;
            string due_date = due ? _mBill["Due Date".ToUpper().Replace(" ", "")].ToString() : null;
            // PARTYNAME and PARTYID are indexed directly, so both must be present on the balance
            // row.
            _mColumns.Add(Variables.name, formatValues(d_db.get_primary_name("p", _mChildBal["Party Name".ToUpper().Replace(" ", "")].ToString(), _mChildBal["PartyId".ToUpper().Replace(" ", "")].ToString())));
            _mColumns.Add(Variables.parent, formatValues(setValues(_mChildBal, "Parent")));
            _mColumns.Add(Variables.bill_no, formatValues(setValues(_mBill, "Bill Number")));
            _mColumns.Add(Variables.bill_date, formatValues(formatDate(_mBill, "Bill Date")));
            _mColumns.Add(Variables.opening_balance, formatValues(setValues(_mBill, "Opening Balance")));
            _mColumns.Add(Variables.pending_balance, formatValues(setValues(_mBill, "Pending Amount")));
            // The due date falls back to the bill date when DUEDATE is missing or empty, so the
            // column is filled whenever a bill date exists.
            _mColumns.Add(Variables.due_date, due && (due_date != null && due_date != "") ? formatValues(formatDate(_mBill, "Due Date")) : formatValues(formatDate(_mBill, "Bill Date")));
            _mColumns.Add(Variables.vch_type, formatValues(setValues(_mBill, "Vch Type")));
            _mColumns.Add(Variables.vouc_parent, formatValues(setValues(_mBill, "VchParent")));
            _mColumns.Add(Variables.is_advanced, formatValues(setValues(_mBill, "Is Advance")));
            _mColumns.Add(Variables.type, formatValues(type));
            _mColumns.Add(Variables.guid, formatValues(setValues(company, "guid")));
            _mColumns.Add(Variables.c_time, formatValues(DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss")));
            return _mColumns;
        }


        /// <summary>
        /// Returns the full month name of a "d-M-yyyy" value, such as "April", using the current
        /// culture for the name. It returns "" when the key is absent or its cleaned value is
        /// empty.
        /// </summary>
        public string dt_to_m(JObject _mObj, string key)
        {
            string data = _mObj.Property(key.ToUpper().Replace(" ", "")) != null ? unicodeReplace((_mObj[key.ToUpper().Replace(" ", "")].ToString())) : "";
            if (data != "")
            {
                return DateTime.ParseExact(data, "d-M-yyyy", CultureInfo.InvariantCulture).ToString("MMMM");
            }
            else
                return data;
        }

        /// <summary>
        /// Parses text in the current culture's short date plus long time pattern, which is the
        /// shape DateTime.ToString() produces. It returns the month name, and an empty string
        /// passes through unchanged.
        /// </summary>
        public string month(string _mValue)
        {
            if (_mValue != "")
                return DateTime.ParseExact(_mValue, set_date_time_format(), CultureInfo.InvariantCulture).ToString("MMMM");
            else
                return _mValue;
        }

        /// <summary>
        /// Start of the April to March financial year containing today. currentday actually holds
        /// the month number: in month 2 of year Y it returns "01-04-" plus Y-1, and in month 4 it
        /// returns "01-04-" plus Y.
        /// </summary>
        private string finStart()
        {
            int currentday = int.Parse(DateTime.Now.ToString("MM"));
            int currentyear = int.Parse(DateTime.Now.ToString("yyyy"));
            if (currentday < 4)
            {
                return "01-04-" + (currentyear - 1);
            }
            else
                return "01-04-" + currentyear;
        }

        /// <summary>
        /// Mirror of finStart: months 1 to 3 end the year in the current calendar year, later
        /// months end it in the next one.
        /// </summary>
        private string finEnd()
        {
            int currentday = int.Parse(DateTime.Now.ToString("MM"));
            int currentyear = int.Parse(DateTime.Now.ToString("yyyy"));
            if (currentday < 4)
                return "31-03-" + currentyear;
            else
                return "31-03-" + (currentyear + 1);
        }

        /// <summary>
        /// Removes every run of characters other than ASCII letters, digits and underscore; "A-1 b"
        /// becomes "A1b".
        /// </summary>
        private string id(string id_value)
        {
            return Regex.Replace(id_value, @"[^a-zA-Z0-9_]+", "");
        }

        /// <summary>
        /// Converts a day-month-year value with numeric parts, leading zeros optional, to ISO
        /// "yyyy-MM-dd". A missing key or empty value gives "", and any other shape throws
        /// FormatException.
        /// </summary>
        public string formatDate(JObject _mObj, string key)
        {
            string data = _mObj.Property(key.ToUpper().Replace(" ", "")) != null ? unicodeReplace((_mObj[key.ToUpper().Replace(" ", "")].ToString())) : "";
            if (data != "")
            {
                return DateTime.ParseExact(data, "d-M-yyyy", CultureInfo.InvariantCulture).ToString("yyyy-MM-dd");
            }
            else
                return data;
        }
        /// <summary>
        /// Like formatDate, but the month is an abbreviated name parsed with the invariant culture,
        /// so only English abbreviations such as "Apr" match.
        /// </summary>
        public string formatNameDate(JObject _mObj, string key)
        {
            string data = _mObj.Property(key.ToUpper().Replace(" ", "")) != null ? unicodeReplace((_mObj[key.ToUpper().Replace(" ", "")].ToString())) : "";
            if (data != "")
            {
                data = DateTime.ParseExact(data, "d-MMM-yyyy", CultureInfo.InvariantCulture).ToString("yyyy-MM-dd");
            }
            return data;
        }

        /// <summary>
        /// fields holds the current reader's column names, as find_fields produces them. Asking for
        /// a column it lacks gives "" instead of an IndexOutOfRangeException from the reader.
        /// </summary>
        private string setOdbcValues(OdbcDataReader _mRead, string key)
        {
            return unicodeReplace(fields.Contains(key) ? _mRead[key].ToString() : "");
        }

        /// <summary>
        /// A DBNull column gives "" through ToString and is returned as is. Any other value must
        /// match the current culture's general date pattern.
        /// </summary>
        public string formatOdbcDate(string test, OdbcDataReader _mRead, string key)
        {
            string data = fields.Contains(key) ? _mRead[key].ToString() : "";
            if (data != "" && data != string.Empty)
            {
                return formatted_date(data);
            }
            return data;
        }

        /// <summary>
        /// For ODBC text columns holding dates with abbreviated month names; the output is again
        /// ISO "yyyy-MM-dd".
        /// </summary>
        public string formatOdbcPlainDate(string test, OdbcDataReader _mRead, string key)
        {
            string data = fields.Contains(key) ? _mRead[key].ToString() : "";
            if (data != "" && data != string.Empty)
                data = DateTime.ParseExact(data, "d-MMM-yyyy", CultureInfo.InvariantCulture).ToString("yyyy-MM-dd");
            return data;
        }

        private string formatted_date(string mValue)
        {
            return DateTime.ParseExact(mValue, set_date_time_format(), CultureInfo.InvariantCulture).ToString("yyyy-MM-dd");
        }

        /// <summary>
        /// Joins the culture's short date and long time patterns with a space, such as "M/d/yyyy
        /// h:mm:ss tt" under en-US. The result depends on the machine's regional settings.
        /// </summary>
        private string set_date_time_format()
        {
            var shortDatePattern = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
            var longTimePattern = CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern;
            return shortDatePattern + " " + longTimePattern;
        }

        /// <summary>
        /// Collects column names in ordinal order so lookups by name can first check that a column
        /// exists.
        /// </summary>
        private List<string> find_fields(OdbcDataReader _mRead)
        {
            List<string> fields = new List<string>();
            for (int i = 0; i < _mRead.FieldCount; i++)
            {
                fields.Add(_mRead.GetName(i));
            }
            return fields;
        }

        /// <summary>
        /// Appends add after a space, then replaces each pair of single quotes with a space. A
        /// value "AB" with add "X" gives "AB X".
        /// </summary>
        private string setOdbcCCValues(OdbcDataReader _mReader, string key, string add)
        {
            return (setOdbcValues(_mReader, key) + " " + add).Replace("''", " ");
        }
        /// <summary>
        /// Converts a compact "yyyyMMdd" value to ISO "yyyy-MM-dd" and throws FormatException on
        /// any other shape.
        /// </summary>
        private string format_limit(string l_date)
        {
            return DateTime.ParseExact(l_date, "yyyyMMdd", CultureInfo.InvariantCulture).ToString("yyyy-MM-dd");
        }

        /// <summary>
        /// SecurityElement.Escape turns &amp;, &lt;, &gt;, quotes and apostrophes in the company
        /// name into XML entities, so the name cannot break the envelope.
        /// </summary>
        public void setup_company(string company)
        {
            var xmlString = "<ENVELOPE><HEADER><TALLYREQUEST>Export Data</TALLYREQUEST></HEADER><BODY><EXPORTDATA><REQUESTDESC><REPORTNAME>TS ExpCurrentComp</REPORTNAME><STATICVARIABLES><SVCURRENTCOMPANY>" + System.Security.SecurityElement.Escape(company) + "</SVCURRENTCOMPANY></STATICVARIABLES></REQUESTDESC></EXPORTDATA></BODY></ENVELOPE>";

            UseWebRequest("ExpCurrentComp", xmlString, false);
        }
    }
}
