/*
 * Writes one voucher's parsed JSON into the voucher tables: ledger lines, their bill and bank
 * allocations, stock items and each item's batch rows. getLedger_Obj inserts a ledger row and then
 * hands its "Bill Allocations", "Item Details" and "BankAllocations" parts to the matching
 * helpers, each of which accepts either a single object or an array. Every writer clears and
 * refills the shared _mColumns dictionary and inserts it at once, so one row must be fully written
 * before the next helper runs. Child rows are linked to parents through d_db.insert_id values: the
 * ledger row id goes on bills and the item row id on batches. JSON keys are looked up uppercased
 * with spaces removed, so "Bill Allocations" is read as "BILLALLOCATIONS".
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Windows.Forms;
using SolveVan;

namespace SolveVan
{
    partial class LSDTransfer
    {
        /// <summary>
        /// Turns a yes/no field into "1" or "0". A missing key counts as "No" and gives "0". Any
        /// present value other than "no", compared case-insensitively after unicodeReplace, gives
        /// "1". That includes "Yes", an empty string or any other text.
        /// </summary>
        private string setBoolValues(JObject _mObj, string key)
        {
            // The key is normalised the same way as elsewhere, so a caller passing "Is Active"
            // reads the property "ISACTIVE".
            return (_mObj.Property(key.ToUpper().Replace(" ", "")) != null ? this.unicodeReplace(_mObj[key.ToUpper().Replace(" ", "")].ToString()) : "No").ToLower() == "no" ? "0" : "1";
        }
        

        /// <summary>
        /// Maps a numeric voucher position, passed as text, to its voucher type name; for example
        /// "80" gives "Purchase" and "20" gives "Payment".
        /// </summary>
        string get_vch_parent(string vch_position)
        {
            string vch_par = string.Empty;
            // int.Parse throws on empty or non-numeric text, so callers must pass a whole number.
            switch (int.Parse(vch_position))
            {
                case 10: vch_par = "Contra"; break;
                case 50: vch_par = "Credit Note"; break;
                case 60: vch_par = "Debit Note"; break;
                case 90: vch_par = "Delivery Note"; break;
                case 260: vch_par = "Job Work In Order"; break;
                case 270: vch_par = "Job Work Out Order"; break;
                case 40: vch_par = "Journal"; break;
                case 290: vch_par = "Material In"; break;
                case 280: vch_par = "Material Out"; break;
                case 150: vch_par = "Memorandum"; break;
                case 20: vch_par = "Payment"; break;
                case 130: vch_par = "Physical Stock"; break;
                case 80: vch_par = "Purchase"; break;
                case 180: vch_par = "Purchase Order"; break;
                case 30: vch_par = "Receipt"; break;
                case 100: vch_par = "Receipt Note"; break;
                case 120: vch_par = "Rejections In"; break;
                case 110: vch_par = "Rejections Out"; break;
                case 160: vch_par = "Reversing Journal"; break;
                case 170: vch_par = "Sales Order"; break;
                case 140: vch_par = "Stock Journal"; break;
                case 70: vch_par = "Sales"; break;
                // Any position not listed here gives an empty string rather than an error.
                default: vch_par = ""; break;
            }
            return vch_par;
        }
        #region INVENTORY
        /// <summary>
        /// Writes one inventory line given as a single JSON object, then its batch rows; getItems
        /// runs the same steps once per element when the items come as an array.
        /// </summary>
        private void getItems_Obj(JObject _mIObject, string vch_type, int insertId, string master, string alter, string guid)
        {
            JObject _mChildItem = _mIObject;
            JObject _mItemWhere = new JObject();
            _mColumns.Clear();
            // The item name comes from d_db.get_primary_name with the "i" kind, the raw ITEMNAME
            // and the STOCKID. Both keys are read with the indexer and ToString, so both must be
            // present in the item object.
            _mColumns.Add(Variables.item_name, formatValues(d_db.get_primary_name("i", _mChildItem["ItemName".ToUpper().Replace(" ", "")].ToString(), _mChildItem["StockId".ToUpper().Replace(" ", "")].ToString())));
            _mColumns.Add(Variables.item_group, formatValues(setValues(_mChildItem, "ItemParent")));
            _mColumns.Add(Variables.item_qty, formatValues(setValues(_mChildItem, "Qty")));
            _mColumns.Add(Variables.item_rate, formatValues(setValues(_mChildItem, "Rate")));
            _mColumns.Add(Variables.actual_qty, formatValues(setValues(_mChildItem, "ACTUALQTY")));
            // Only a single-object ACCOUNTINGALLOCATIONS yields a ledger name here; see
            // find_stock_account.
            _mColumns.Add(Variables.stock_account, formatValues(find_stock_account(_mChildItem, "ACCOUNTINGALLOCATIONS")));
            _mColumns.Add(Variables.item_hsn, formatValues(setValues(_mChildItem, "HSN Code")));
            _mColumns.Add(Variables.item_gst, formatValues(setValues(_mChildItem, "IGST Rate")));
            _mColumns.Add(Variables.dis_rate, formatValues(percentage(_mChildItem, "Discount Rate")));
            // The per-unit discount is the rate times the discount percentage over 100; for
            // example Rate 200 with Discount Rate 5 gives 10.
            _mColumns.Add(Variables.dis_amt, formatValues(set_drate(_mChildItem, "Discount Rate", "Rate")));
            // This reads back the quantity and per-unit discount already placed in _mColumns, so
            // those two adds must stay above this line. With quantity "4 Nos" and discount 10,
            // set_trate stores 40.
            _mColumns.Add(Variables.dis_qamt, formatValues(set_trate(_mColumns[Variables.item_qty], _mColumns[Variables.dis_amt])));
            _mColumns.Add(Variables.item_invoice_price, formatValues(setValues(_mChildItem, "Amount")));
            _mColumns.Add(Variables.alter_id, formatValues(alter));
            _mColumns.Add(Variables.master_id, formatValues(master));
            _mColumns.Add(Variables.vch_type, formatValues(vch_type));
            _mColumns.Add(Variables.guid, formatValues(guid));
            _mColumns.Add(Variables.bud, formatValues(item_description(_mChildItem, "BUDESC")));
            _mColumns.Add(Variables.stock_id, formatValues(setValues(_mChildItem, "StockId")));
            _mColumns.Add(Variables.vch_id, formatValues(insertId.ToString()));
            _mColumns.Add(Variables.c_time, formatValues(DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss")));
            // The row must be inserted before insert_id is read, and before any batch helper
            // clears _mColumns for its own rows.
            d_db.insert(Variables.tb_voucher_items, _mColumns);
            // This id becomes the item_id on every batch row written below, linking batches to
            // this item row.
            string item_insert_id = d_db.insert_id(Variables.tb_voucher_items);
            // BATCHDETAILS may be a single object or an array; any other token type writes no
            // batch rows.
            if (_mChildItem.Property("BatchDetails".ToUpper().Replace(" ", "")) != null)
            {
                JToken jt_bdetails = _mChildItem["BatchDetails".ToUpper().Replace(" ", "")];
                if (jt_bdetails is JObject)
                {
                    // Single-object batch details are written only when they carry a TRACKID.
                    if (((JObject)jt_bdetails).Property("TRACKID".ToUpper().Replace(" ", "")) != null)
                        get_item_batch_obj((JObject)jt_bdetails, item_insert_id, _mChildItem["StockId".ToUpper().Replace(" ", "")].ToString(), insertId, master, alter, guid);
                }
                else if (jt_bdetails is JArray)
                    get_item_batch_array((JArray)jt_bdetails, item_insert_id, _mChildItem["StockId".ToUpper().Replace(" ", "")].ToString(), insertId, master, alter, guid);
            }
        }
        /// <summary>
        /// Collects the DESCRIPTION text of one or more description entries under the given key
        /// into a JSON array string. For example, two entries with "Red" and "Large" give
        /// ["Red","Large"]. Entries whose DESCRIPTION comes back empty are skipped, and if nothing
        /// is kept the result is "".
        /// </summary>
        private string item_description(JObject mChildItem, string desc)
        {
            JArray item_desc = new JArray();
            string _mBud = string.Empty;
            // Unlike most lookups here, the key is used as passed without uppercasing, so callers
            // pass it already in stored form ("BUDESC").
            JToken items_des= mChildItem[desc];
            if (items_des is JArray)
            {
                // Only object children are visited; strings or numbers inside the array are
                // ignored.
                foreach (JObject o in ((JArray)items_des).Children<JObject>())
                {
                    _mBud = setValues(o, "DESCRIPTION");
                    if (_mBud != string.Empty)
                        item_desc.Add(_mBud);
                    _mBud = string.Empty;
                }
            }
            else if (items_des is JObject)
            {
                JObject o = (JObject)items_des;
                _mBud = setValues(o, "DESCRIPTION");
                if (_mBud != string.Empty)
                    item_desc.Add(_mBud);
                _mBud = string.Empty;
            }
            // An empty array gives "" rather than "[]", so the column is blank when no description
            // exists.
            return item_desc == null || item_desc.Count <= 0 ? "" : Newtonsoft.Json.JsonConvert.SerializeObject(item_desc);
        }

        /// <summary>
        /// Multiplies a quantity by a per-unit discount to get the discount total for the line.
        /// Both inputs are the values already stored in _mColumns.
        /// </summary>
        private string set_trate(string qty, string d_rate)
        {
            string val = "0";
            try
            {
                // Single quotes are stripped from both inputs before parsing.
                d_rate = d_rate.Contains("'") ? d_rate.Replace("'", "") : d_rate;
                qty = qty.Contains("'") ? qty.Replace("'", "") : qty;
                // A discount of "0" leaves the result at "0" without parsing anything.
                if (d_rate != "0")
                {
                    // Only a quantity containing a space is multiplied, using the text before the
                    // first space. For example, "4 Nos" with "10" gives 40. A bare "4" leaves the
                    // result at "0".
                    if (qty.Contains(" "))
                    {
                        qty = qty.Split(' ')[0];
                        if (qty != "" && d_rate != "")
                        {
                            // float.Parse uses the current culture, so the decimal separator must
                            // match it. A failure is caught below.
                            val = (float.Parse(qty) * float.Parse(d_rate)).ToString();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Parse errors are reported through error for the current company and the method
                // returns "0", so the item row is still written.
                this.error("Non valid input (" + qty + ", " + d_rate + ")" + ex.Message, company);
            }
            return val;
        }

        /// <summary>
        /// Writes one batch row for an item from a single batch-details object, linked to the item
        /// row id, stock id and voucher id.
        /// </summary>
        private void get_item_batch_obj(JObject jt_bdetails, string item_insert_id, string item_id, int insertId, string master, string alter, string guid)
        {
            JObject _mChildBDetails = jt_bdetails;
            // This repeats the caller's TRACKID check, so the method can also be called directly
            // without writing rows for details that lack a TRACKID.
            if (_mChildBDetails.Property("TRACKID".ToUpper().Replace(" ", "")) != null)
            {
                _mColumns.Clear();
                JObject _wGodown = new JObject();
                // The source godown name is looked up in the temporary godowns table by matching
                // master_id to SGID. The GODOWNNAME value from the JSON is passed along as the
                // last argument.
                _wGodown[Variables.master_id] = setValues(_mChildBDetails, "SGID");
                _mColumns.Add(Variables.gn_name, formatValues(d_db.get_single_value(Variables.tb_temp_godowns, Variables.gn_name, _wGodown, setValues(_mChildBDetails, "GODOWNNAME"))));
                _mColumns.Add(Variables.batch_name, formatValues(setValues(_mChildBDetails, "BATCHNAME")));
                _wGodown.Remove(Variables.master_id);
                // The same filter object is reused, now keyed by DGID, to resolve the destination
                // godown name from the same table.
                _wGodown[Variables.master_id] = setValues(_mChildBDetails, "DGID");
                _mColumns.Add(Variables.dest_gn_name, formatValues(d_db.get_single_value(Variables.tb_temp_godowns, Variables.gn_name, _wGodown, setValues(_mChildBDetails, "DESTGODOWN"))));
                _mColumns.Add(Variables.order_id, formatValues(setValues(_mChildBDetails, "ORDERID")));
                _mColumns.Add(Variables.track_id, formatValues(setValues(_mChildBDetails, "TRACKID")));
                // Order due date and, further down, the stock date both go through
                // format_due_date. A missing value becomes the voucher date, and relative text
                // such as a number of days is counted from the voucher date.
                _mColumns.Add(Variables.order_due_Date, formatValues(format_due_date(_mChildBDetails, "ORDERDUEDATE")));
                _mColumns.Add(Variables.item_id, formatValues(item_insert_id));
                _mColumns.Add(Variables.ba_qty, formatValues(setValues(_mChildBDetails, "ACTUALQTY")));
                _mColumns.Add(Variables.bb_qty, formatValues(setValues(_mChildBDetails, "QTY")));
                _mColumns.Add(Variables.amt, formatValues(setValues(_mChildBDetails, "AMOUNT")));
                _mColumns.Add(Variables.prec_date, formatValues(format_due_date(_mChildBDetails, "STOCKPRECDATE")));
                _mColumns.Add(Variables.prec_qty, formatValues(setValues(_mChildBDetails, "STOCKPCQTY")));
                _mColumns.Add(Variables.prec_reason, formatValues(setValues(_mChildBDetails, "STOCKPRECREASON")));
                _mColumns.Add(Variables.stock_id, formatValues(item_id));
                _mColumns.Add(Variables.vch_id, formatValues(insertId.ToString()));
                _mColumns.Add(Variables.master_id, formatValues(master));
                _mColumns.Add(Variables.alter_id, formatValues(alter));
                _mColumns.Add(Variables.guid, formatValues(guid));
                _mColumns.Add(Variables.c_time, formatValues(DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss")));
                // Each batch object produces exactly one row; nothing is returned or updated on
                // the item row.
                d_db.insert(Variables.tb_voucher_item_batch, _mColumns);
            }
        }
        /// <summary>
        /// Writes one batch row per element of a batch-details array. Elements without a TRACKID
        /// are skipped.
        /// </summary>
        private void get_item_batch_array(JArray jt_bdetails, string item_insert_id, string item_id, int insertId, string master, string alter, string guid)
        {
            if (jt_bdetails.Count > 0)
            {
                for (int carr = 0; carr < jt_bdetails.Count; carr++)
                {
                    // Each element is cast to JObject, so a non-object element throws
                    // InvalidCastException and stops the remaining elements.
                    JObject _mChildBDetails = (JObject)jt_bdetails[carr];
                    // _mColumns is cleared before the TRACKID check, so a skipped element leaves
                    // the dictionary empty rather than holding the previous batch.
                    _mColumns.Clear();
                    if (_mChildBDetails.Property("TRACKID".ToUpper().Replace(" ", "")) != null)
                    {
                        JObject _wGodown = new JObject();
                        _wGodown[Variables.master_id] = setValues(_mChildBDetails, "SGID");
                        _mColumns.Add(Variables.gn_name, formatValues(d_db.get_single_value(Variables.tb_temp_godowns, Variables.gn_name, _wGodown, setValues(_mChildBDetails, "GODOWNNAME"))));
                        _mColumns.Add(Variables.batch_name, formatValues(setValues(_mChildBDetails, "BATCHNAME")));
                        _wGodown.Remove(Variables.master_id);
                        _wGodown[Variables.master_id] = setValues(_mChildBDetails, "DGID");
                        _mColumns.Add(Variables.dest_gn_name, formatValues(d_db.get_single_value(Variables.tb_temp_godowns, Variables.gn_name, _wGodown, setValues(_mChildBDetails, "DESTGODOWN"))));
                        _mColumns.Add(Variables.order_id, formatValues(setValues(_mChildBDetails, "ORDERID")));
                        _mColumns.Add(Variables.track_id, formatValues(setValues(_mChildBDetails, "TRACKID")));
                        _mColumns.Add(Variables.order_due_Date, formatValues(format_due_date(_mChildBDetails, "ORDERDUEDATE")));
                        _mColumns.Add(Variables.ba_qty, formatValues(setValues(_mChildBDetails, "ACTUALQTY")));
                        _mColumns.Add(Variables.bb_qty, formatValues(setValues(_mChildBDetails, "QTY")));
                        _mColumns.Add(Variables.amt, formatValues(setValues(_mChildBDetails, "AMOUNT")));
                        _mColumns.Add(Variables.prec_date, formatValues(format_due_date(_mChildBDetails, "STOCKPRECDATE")));
                        _mColumns.Add(Variables.prec_qty, formatValues(setValues(_mChildBDetails, "STOCKPCQTY")));
                        _mColumns.Add(Variables.prec_reason, formatValues(setValues(_mChildBDetails, "STOCKPRECREASON")));
                        _mColumns.Add(Variables.item_id, formatValues(item_insert_id));
                        _mColumns.Add(Variables.stock_id, formatValues(item_id));
                        _mColumns.Add(Variables.vch_id, formatValues(insertId.ToString()));
                        _mColumns.Add(Variables.master_id, formatValues(master));
                        _mColumns.Add(Variables.alter_id, formatValues(alter));
                        _mColumns.Add(Variables.guid, formatValues(guid));
                        _mColumns.Add(Variables.c_time, formatValues(DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss")));
                        d_db.insert(Variables.tb_voucher_item_batch, _mColumns);
                    }
                }
            }
        }
        /// <summary>
        /// Returns a date as yyyy-MM-dd from one of three forms. An absolute date with dashes is
        /// parsed as day, abbreviated month name and four-digit year. Relative text counts days,
        /// months or years from the voucher date. A missing or empty value falls back to the
        /// voucher date itself.
        /// </summary>
        string format_due_date(JObject _mObj, string key)
        {
            // A missing key and an empty value are treated the same.
            string due_date = (_mObj.Property(key.ToUpper().Replace(" ", "")) != null ? unicodeReplace(_mObj[key.ToUpper().Replace(" ", "")].ToString()) : "");
            if (due_date != "")
            {
                // Any value containing a dash is taken as an absolute date. ParseExact throws if
                // it does not match "d-MMM-yyyy", and that exception is not caught here.
                if (!due_date.Contains("-"))
                {
                    // pr_voucher_date must be in "d-M-yyyy" form, with numeric day and month, or
                    // ParseExact throws.
                    DateTime date = DateTime.ParseExact(pr_voucher_date, "d-M-yyyy", System.Globalization.CultureInfo.InvariantCulture);
                    // "day" is tested before "month" and "year", and each branch adds the whole
                    // number returned by NewDetails.int_only for that text. Text matching none of
                    // the three words falls through and returns the voucher date unchanged.
                    if (due_date.ToLower().Contains("day"))
                    {
                        string temp_date = NewDetails.int_only(due_date);
                        date = date.AddDays(Convert.ToInt32(temp_date));
                    }
                    else if (due_date.ToLower().Contains("month"))
                    {
                        string temp_date = NewDetails.int_only(due_date);
                        date = date.AddMonths(Convert.ToInt32(temp_date));
                    }
                    else if (due_date.ToLower().Contains("year"))
                    {
                        string temp_date = NewDetails.int_only(due_date);
                        date = date.AddYears(Convert.ToInt32(temp_date));
                    }
                    // Only the date part is kept; the time of day is dropped.
                    return date.ToString("yyyy-MM-dd");
                }
                else
                {
                    DateTime date = DateTime.ParseExact(due_date, "d-MMM-yyyy", System.Globalization.CultureInfo.InvariantCulture);
                    return date.ToString("yyyy-MM-dd");
                }
            }
            else
            {
                // With no value, the due date equals the voucher date.
                DateTime date = DateTime.ParseExact(pr_voucher_date, "d-M-yyyy", System.Globalization.CultureInfo.InvariantCulture);
                return date.ToString("yyyy-MM-dd");
            }
        }
        /// <summary>
        /// Array form of getItems_Obj: each element gets its own item row, item id and batch rows,
        /// all sharing the voucher id, master, alter and guid passed in.
        /// </summary>
        private void getItems(JArray _mIArray, string vch_type, int insertId, string master, string alter, string guid)
        {
            JObject _mItemWhere = new JObject();
            if (_mIArray.Count > 0)
            {
                for (int cItemArr = 0; cItemArr < _mIArray.Count; cItemArr++)
                {
                    // A non-object element throws InvalidCastException, ending the loop for the
                    // remaining items.
                    JObject _mChildItem = (JObject)_mIArray[cItemArr];
                    _mColumns.Clear();//get item
                    // ITEMNAME and STOCKID are read with the indexer, so each item object must
                    // contain both keys.
                    _mColumns.Add(Variables.item_name, formatValues(d_db.get_primary_name("i", _mChildItem["ItemName".ToUpper().Replace(" ", "")].ToString(), _mChildItem["StockId".ToUpper().Replace(" ", "")].ToString())));
                    _mColumns.Add(Variables.item_group, formatValues(setValues(_mChildItem, "ItemParent")));
                    _mColumns.Add(Variables.actual_qty, formatValues(setValues(_mChildItem, "ACTUALQTY")));
                    _mColumns.Add(Variables.item_qty, formatValues(setValues(_mChildItem, "Qty")));
                    _mColumns.Add(Variables.item_rate, formatValues(setValues(_mChildItem, "Rate")));
                    _mColumns.Add(Variables.item_hsn, formatValues(setValues(_mChildItem, "HSN Code")));
                    _mColumns.Add(Variables.item_gst, formatValues(setValues(_mChildItem, "IGST Rate")));

                    _mColumns.Add(Variables.stock_account, formatValues(find_stock_account(_mChildItem, "ACCOUNTINGALLOCATIONS")));
                    _mColumns.Add(Variables.dis_rate, formatValues(percentage(_mChildItem, "Discount Rate")));
                    _mColumns.Add(Variables.dis_amt, formatValues(set_drate(_mChildItem, "Discount Rate", "Rate")));
                    // As in getItems_Obj, quantity and per-unit discount must already be in
                    // _mColumns before this line reads them.
                    _mColumns.Add(Variables.dis_qamt, formatValues(set_trate(_mColumns[Variables.item_qty], _mColumns[Variables.dis_amt])));
                    _mColumns.Add(Variables.item_invoice_price, formatValues(setValues(_mChildItem, "Amount")));
                    _mColumns.Add(Variables.alter_id, formatValues(alter));
                    _mColumns.Add(Variables.master_id, formatValues(master));
                    _mColumns.Add(Variables.vch_type, formatValues(vch_type));
                    _mColumns.Add(Variables.guid, formatValues(guid));
                    _mColumns.Add(Variables.bud, formatValues(item_description(_mChildItem, "BUDESC")));
                    _mColumns.Add(Variables.stock_id, formatValues(setValues(_mChildItem, "StockId")));
                    _mColumns.Add(Variables.vch_id, formatValues(insertId.ToString()));
                    _mColumns.Add(Variables.c_time, formatValues(DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss")));
                    d_db.insert(Variables.tb_voucher_items, _mColumns);

                    // The item's row id is read right after its insert, before batch writers add
                    // rows to another table.
                    string item_insert_id = d_db.insert_id(Variables.tb_voucher_items);
                    if (_mChildItem.Property("BatchDetails".ToUpper().Replace(" ", "")) != null)
                    {
                        JToken jt_bdetails = _mChildItem["BatchDetails".ToUpper().Replace(" ", "")];
                        // Unlike getItems_Obj, a single-object batch is passed on without a
                        // TRACKID check here; get_item_batch_obj does that check itself.
                        if (jt_bdetails is JObject)
                            get_item_batch_obj((JObject)jt_bdetails, item_insert_id, _mChildItem["StockId".ToUpper().Replace(" ", "")].ToString(), insertId, master, alter, guid);
                        else if (jt_bdetails is JArray)
                            get_item_batch_array((JArray)jt_bdetails, item_insert_id, _mChildItem["StockId".ToUpper().Replace(" ", "")].ToString(), insertId, master, alter, guid);
                    }
                }
            }
        }
        #endregion INVENTORY
        #region LEDGER
        /// <summary>
        /// Returns LEDGERNAME from an item's accounting allocation only when that allocation is a
        /// single object. A missing key or an array gives "".
        /// </summary>
        string find_stock_account(JObject mChildItem, string v)
        {
            string stock_account = "";
            // The key is used as passed, not uppercased, so callers pass "ACCOUNTINGALLOCATIONS"
            // already in stored form.
            if (mChildItem.Property(v) != null)
            {
                JToken j_accounting = mChildItem[v];
                if (j_accounting is JObject)
                {
                    JObject account = (JObject)j_accounting;
                    stock_account = setValues(account, "LEDGERNAME");
                }
            }
            return stock_account;
        }

        /// <summary>
        /// Returns the raw value with "%" appended, for example "5" gives "5%". A missing key gives
        /// "0%".
        /// </summary>
        private string percentage(JObject _mObj, string key)
        {
            return (_mObj.Property(key.ToUpper().Replace(" ", "")) != null ? this.unicodeReplace(_mObj[key.ToUpper().Replace(" ", "")].ToString() + "%") : "0%");
        }
        /// <summary>
        /// Computes a per-unit discount amount as rate × percent / 100. For example, rate "250"
        /// with percent "4" gives "10". It returns "0" when either value is missing, empty or
        /// exactly "0".
        /// </summary>
        private string set_drate(JObject _mObj, string p, string amt)
        {
            string value = "0";
            // A missing key gives "0" for either value, which skips the calculation below.
            string rate = (_mObj.Property(amt.ToUpper().Replace(" ", "")) != null) ? _mObj[amt.ToUpper().Replace(" ", "")].ToString() : "0";
            string percent = (_mObj.Property(p.ToUpper().Replace(" ", "")) != null) ? _mObj[p.ToUpper().Replace(" ", "")].ToString() : "0";

            // Only the literal "0" is caught, so a value like "0.00" still reaches float.Parse.
            if (percent != "" && percent != "0" && rate != "" && rate != "0")
            {
                float _rate = float.Parse(rate);
                float percentage_replaced = float.Parse(percent);
                // There is no catch here, so a non-numeric rate or percent throws to the caller
                // and the item row is not written.
                value = (_rate * (percentage_replaced / 100)).ToString();

            }
            return value;
        }
        /// <summary>
        /// Entry point for one ledger line of a voucher. It inserts the ledger row, then writes its
        /// bill allocations, inventory items and bank allocations in that order, all tied to the
        /// same voucher id. Child rows are written only when the ledger insert reports at least one
        /// row.
        /// </summary>
        private void getLedger_Obj(JObject _mLObject, int insertId, string master, string alter, string guid, string vch_type)
        {
            JObject _mChildBill = new JObject();
            JObject _mChildItem = _mLObject;
            _mColumns.Clear();
            // The ledger name is resolved with get_primary_name using the "p" kind, the raw
            // LEDGERNAME and the PARTYID. Both keys must exist because they are read with the
            // indexer.
            _mColumns.Add(Variables.l_name, formatValues(d_db.get_primary_name("p", _mChildItem["Ledger Name".ToUpper().Replace(" ", "")].ToString(), _mChildItem["PartyId".ToUpper().Replace(" ", "")].ToString())));
            _mColumns.Add(Variables.tax_type, formatValues(setValues(_mChildItem, "TAXTYPE")));
            _mColumns.Add(Variables.gst_header,formatValues(setValues(_mChildItem, "GDTYPE")));
            _mColumns.Add(Variables.invoice_rate,formatValues(setValues(_mChildItem, "EXPBASICRATE")));
            _mColumns.Add(Variables.l_amt, formatValues(setValues(_mChildItem, "Ledger Amount")));
            _mColumns.Add(Variables.guid, formatValues(guid));
            _mColumns.Add(Variables.alter_id, formatValues(alter));
            _mColumns.Add(Variables.master_id, formatValues(master));
            _mColumns.Add(Variables.party_id, formatValues(setValues(_mChildItem, "PartyId")));
            _mColumns.Add(Variables.vch_id, formatValues(insertId.ToString()));
            _mColumns.Add(Variables.c_time, formatValues(DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss")));
            // The ledger insert must finish before any child writer runs, because every child
            // clears and refills the shared _mColumns.
            if (d_db.insert(Variables.tb_voucher_ledger, _mColumns) > 0)
            {
                if (_mChildItem.Property("Bill Allocations".ToUpper().Replace(" ", "")) != null)
                {
                    // The token is re-parsed from its own JSON text, so the bill helpers work on a
                    // separate copy of this part of the ledger object.
                    JToken jBills = JToken.Parse(_mChildItem["Bill Allocations".ToUpper().Replace(" ", "")].ToString());
                    // insert_id of the ledger table is read here, before any later ledger insert,
                    // so every bill row gets this ledger row's id as bill_ledger_id.
                    if (jBills is JArray)
                        alloc_bills((JArray)jBills, master, alter, _mChildItem["PartyId".ToUpper().Replace(" ", "")].ToString(), guid, insertId.ToString(), d_db.insert_id(Variables.tb_voucher_ledger), _mChildBill);
                    else if (jBills is JObject)
                        alloc_bills_obj((JObject)jBills, master, alter, _mChildItem["PartyId".ToUpper().Replace(" ", "")].ToString(), guid, insertId.ToString(), d_db.insert_id(Variables.tb_voucher_ledger), _mChildBill);
                }
                // Items are written with the voucher id only, not the ledger row id, so they link
                // to the voucher rather than to this ledger line.
                if (_mChildItem.Property("Item Details".ToUpper().Replace(" ", "")) != null)
                {
                    JToken jItems = JToken.Parse(_mChildItem["Item Details".ToUpper().Replace(" ", "")].ToString());
                    if (jItems is JArray)
                        getItems((JArray)jItems, vch_type, insertId, master, alter, guid);
                    else if (jItems is JObject)
                          getItems_Obj((JObject)jItems, vch_type, insertId, master, alter, guid);
                }
                // Bank allocations receive PARTYID as the ledger_id for their rows.
                if (_mChildItem.Property("BankAllocations".ToUpper().Replace(" ", "")) != null)
                {
                    JToken jBank = JToken.Parse(_mChildItem["BankAllocations".ToUpper().Replace(" ", "")].ToString());
                    if (jBank is JObject)
                        bank_alloc_obj((JObject)jBank, master, alter, insertId, _mChildItem["PartyId".ToUpper().Replace(" ", "")].ToString(), guid);
                    else if (jBank is JArray)
                        bank_alloc_array((JArray)jBank, master, alter, insertId, _mChildItem["PartyId".ToUpper().Replace(" ", "")].ToString(), guid);
                }
            }
        }
        /// <summary>
        /// Writes one bank-allocation row for a ledger line when the allocation comes as a single
        /// object. A null object writes nothing.
        /// </summary>
        private void bank_alloc_obj(JObject _mChildBank, string master, string alter, int insertId, string party_id, string guid)
        {
            if (_mChildBank != null)
            {
                _mColumns.Clear();
                // When PAYMENTFAVOURING is absent, an empty name is passed to get_primary_name
                // with the "p" kind and private_id.
                bool bbPayable = _mChildBank.Property("PaymentFavouring".ToUpper().Replace(" ", "")) != null ? true : false;
                _mColumns.Add(Variables.alloc_name, formatValues(setValues(_mChildBank, "AllocName")));
                _mColumns.Add(Variables.acc_no, formatValues(setValues(_mChildBank, "AccNo")));
                _mColumns.Add(Variables.bank_name, formatValues(setValues(_mChildBank, "Bank")));
                _mColumns.Add(Variables.name, formatValues(setValues(_mChildBank, "LedBankParty")));
                _mColumns.Add(Variables.ifsc, formatValues(setValues(_mChildBank, "IFSC")));
                _mColumns.Add(Variables.branch, formatValues(setValues(_mChildBank, "Branch")));
                _mColumns.Add(Variables.cheque_no, formatValues(setValues(_mChildBank, "ChequeNo")));
                _mColumns.Add(Variables.cheque_date, formatValues(formatDate(_mChildBank, "ChequeDt")));
                _mColumns.Add(Variables.transaction_type, formatValues(setValues(_mChildBank, "TransactionType")));
                // The favouring name is resolved through the same party lookup as ledger names,
                // using private_id rather than the ledger's PARTYID.
                _mColumns.Add(Variables.payment_favouring, formatValues(d_db.get_primary_name("p", bbPayable ? _mChildBank["PaymentFavouring".ToUpper().Replace(" ", "")].ToString() : "", private_id)));
                _mColumns.Add(Variables.alter_id, formatValues(alter));
                // The party_id column holds private_id, while the ledger's PARTYID goes into
                // ledger_id below.
                _mColumns.Add(Variables.party_id, formatValues(private_id));
                _mColumns.Add(Variables.guid, formatValues(guid));
                _mColumns.Add(Variables.master_id, formatValues(master));
                _mColumns.Add(Variables.vch_id, formatValues(insertId.ToString()));
                _mColumns.Add(Variables.ledger_id, formatValues(party_id));
                _mColumns.Add(Variables.c_time, formatValues(DateTime.Now.ToString("yyyy-MM-dd-HH:mm:ss")));
                d_db.insert(Variables.tb_voucher_bank, _mColumns);
            }

        }
        /// <summary>
        /// Array form of bank_alloc_obj: one bank row per element, each resolved and written the
        /// same way.
        /// </summary>
        private void bank_alloc_array(JArray bank_details, string master, string alter, int insertId, string party_id,string guid)
        {
            if (bank_details.Count() > 0)
            {
                for (int carr = 0; carr < bank_details.Count(); carr++)
                {
                    // Each element is cast to JObject; a non-object element throws
                    // InvalidCastException and ends the loop.
                    JObject _mChildBank = (JObject)bank_details[carr];
                    _mColumns.Clear();
                    bool bbPayable = _mChildBank.Property("PaymentFavouring".ToUpper().Replace(" ", "")) != null ? true : false;
                    _mColumns.Add(Variables.alloc_name, formatValues(setValues(_mChildBank, "AllocName")));
                    _mColumns.Add(Variables.acc_no, formatValues(setValues(_mChildBank, "AccNo")));
                    _mColumns.Add(Variables.bank_name, formatValues(setValues(_mChildBank, "Bank")));
                    _mColumns.Add(Variables.name, formatValues(setValues(_mChildBank, "LedBankParty")));
                    _mColumns.Add(Variables.ifsc, formatValues(setValues(_mChildBank, "IFSC")));
                    _mColumns.Add(Variables.branch, formatValues(setValues(_mChildBank, "Branch")));
                    _mColumns.Add(Variables.cheque_no, formatValues(setValues(_mChildBank, "ChequeNo")));
                    _mColumns.Add(Variables.cheque_date, formatValues(formatDate(_mChildBank, "ChequeDt")));
                    _mColumns.Add(Variables.transaction_type, formatValues(setValues(_mChildBank, "TransactionType")));
                    _mColumns.Add(Variables.payment_favouring, formatValues(d_db.get_primary_name("p", bbPayable ? _mChildBank["PaymentFavouring".ToUpper().Replace(" ", "")].ToString() : "", private_id)));
                    _mColumns.Add(Variables.alter_id, formatValues(alter));
                    _mColumns.Add(Variables.guid, formatValues(guid));
                    _mColumns.Add(Variables.master_id, formatValues(master));
                    _mColumns.Add(Variables.vch_id, formatValues(insertId.ToString()));
                    _mColumns.Add(Variables.ledger_id, formatValues(party_id));
                    _mColumns.Add(Variables.c_time, formatValues(DateTime.Now.ToString("yyyy-MM-dd-HH:mm:ss")));
                    d_db.insert(Variables.tb_voucher_bank, _mColumns);
                }
            }
        }
        /// <summary>
        /// Writes one bill-allocation row for a ledger line given as a single object. The row is
        /// keyed to the voucher, the party and the ledger row id passed in.
        /// </summary>
        private void alloc_bills_obj(JObject _mBObject, string master, string alter, string party_id, string guid, string vch_id, string ledger_id, JObject _mWhere)
        {
            JObject _mChildBills = _mBObject;

            _mColumns.Clear();
            _mColumns.Add(Variables.bill_id, formatValues(setValues(_mChildBills, "BillId")));
            _mColumns.Add(Variables.bill_date, formatValues(formatDate(_mChildBills, "Bill Date")));
            _mColumns.Add(Variables.due_date, formatValues(formatDate(_mChildBills, "BILLDUE")));
            _mColumns.Add(Variables.bill_type, formatValues(setValues(_mChildBills, "Bill Type")));
            _mColumns.Add(Variables.amt, formatValues(setValues(_mChildBills, "Bill Amount")));
            _mColumns.Add(Variables.master_id, formatValues(master));
            _mColumns.Add(Variables.alter_id, formatValues(alter));
            _mColumns.Add(Variables.guid, formatValues(guid));
            _mColumns.Add(Variables.bill_no, formatValues(setValues(_mChildBills, "Bill No")));
            _mColumns.Add(Variables.c_time, formatValues(DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss")));
            _mColumns.Add(Variables.party_id, formatValues(party_id));
            _mColumns.Add(Variables.vch_id, formatValues(vch_id));
            // bill_ledger_id is the ledger row id read by getLedger_Obj just after its insert; it
            // ties the bill to that ledger line.
            _mColumns.Add(Variables.bill_ledger_id, formatValues(ledger_id));
            d_db.insert(Variables.tb_voucher_bills, _mColumns);

        }
        /// <summary>
        /// Array form of alloc_bills_obj: one bill row per element. An empty array writes nothing.
        /// </summary>
        private void alloc_bills(JArray _mBArray, string master, string alter, string party_id, string guid, string vch_id, string ledger_id, JObject _mWhere)
        {
            if (_mBArray.Count > 0)
            {
                for (int cBill = 0; cBill < _mBArray.Count; cBill++)
                {
                    // Each element is cast to JObject, so a non-object entry throws
                    // InvalidCastException and stops the remaining bills.
                    JObject _mChildBills = (JObject)_mBArray[cBill];

                    _mColumns.Clear();
                    _mColumns.Add(Variables.bill_id, formatValues(setValues(_mChildBills, "BillId")));
                    _mColumns.Add(Variables.bill_date, formatValues(formatDate(_mChildBills, "Bill Date")));
                    _mColumns.Add(Variables.due_date, formatValues(formatDate(_mChildBills, "BILLDUE")));
                    _mColumns.Add(Variables.bill_type, formatValues(setValues(_mChildBills, "Bill Type")));
                    _mColumns.Add(Variables.amt, formatValues(setValues(_mChildBills, "Bill Amount")));
                    _mColumns.Add(Variables.master_id, formatValues(master));
                    _mColumns.Add(Variables.alter_id, formatValues(alter));
                    _mColumns.Add(Variables.guid, formatValues(guid));
                    _mColumns.Add(Variables.bill_no, formatValues(setValues(_mChildBills, "Bill No")));
                    _mColumns.Add(Variables.c_time, formatValues(DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss")));
                    _mColumns.Add(Variables.party_id, formatValues(party_id));
                    _mColumns.Add(Variables.vch_id, formatValues(vch_id));
                    _mColumns.Add(Variables.bill_ledger_id, formatValues(ledger_id));
                    d_db.insert(Variables.tb_voucher_bills, _mColumns);
                }
            }
        }
        #endregion
    }
}
