/*
 * Loads exported voucher records from a JArray into the local tables and moves a stored resume
 * position forward as each record is handled. Each record's field names are looked up upper-cased
 * with spaces removed, so "Is Cancel" is read from the key "ISCANCEL". A record that fails the
 * type check, is cancelled or is optional adds no voucher row, though cancelled and optional
 * records are deleted from the tables by MasterId. Every other record is written as a voucher row
 * whose new id keys the ledger and item rows built by getLedger and getItems. voucher_info_array
 * also records JSON-string columns built by buyer_info, tod_info and additional_info, and on
 * success calls send_temp_sales; last_voucher_info_array keeps the highest MasterId and AlterId in
 * the indexer table. Both run in one transaction that is committed after the loop or rolled back
 * in the catch.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.IO.Compression;
using System.Management;
using Newtonsoft.Json;
using MetroFramework.Forms;
using Newtonsoft.Json.Linq;
using System.Windows.Forms;

namespace SolveVan
{
    partial class LSDTransfer
    {
        /// <summary>
        /// Runs every record in _mSalesRArray inside one transaction, then sets cont and entered
        /// and calls send_temp_sales only when at least one record set res. The parameter type is
        /// not read here; company_nm, url and at are passed only to send_temp_sales.
        /// </summary>
        void voucher_info_array(JArray _mSalesRArray, string guid, string company_nm, string url, int type, int at)
        {
            // Resets the caller's progress display to zero before the first record; setup_progress
            // later reports each record as it finishes.
            addCompany.bg_cpy_add.ReportProgress(0);
            int i;
            // res stays positive once any record sets it, but rescancel is overwritten by each
            // record, so the final message reflects only the last record. For example, an inserted
            // record followed by a cancelled one ends with res 1 and rescancel 1, giving the
            // "moved to next index" message.
            int res = 0;
            int rescancel = 0;
            int stock = 0;

            try
            {

                // An empty array opens no transaction and leaves res at 0, which falls through to
                // the failure message at the end.
                if (_mSalesRArray.Count > 0)
                {
                    d_db.begin_transaction();
                    int count = _mSalesRArray.Count;
                    for (i = 0; i < _mSalesRArray.Count; i++)
                    {
                        JObject obj = (JObject)_mSalesRArray[i];
                        // _mColumns is a shared field reused by every record, so it is emptied
                        // before each record's columns are built.
                        _mColumns.Clear();
                        // Only records that have an EXPVIEW value that type_accept allows are
                        // loaded or deleted; a record without EXPVIEW goes to the final else and
                        // only advances the indexer.
                        if (obj.Property(("EXPVIEW").ToUpper().Replace(" ", "")) != null && type_accept(obj[("EXPVIEW").ToUpper().Replace(" ", "")].ToString()) == true)
                        {
                            // Compared case-insensitively, so "Yes" and "YES" both count as a
                            // cancelled record.
                            if (obj.Property(("Is Cancel").ToUpper().Replace(" ", "")) != null && obj[("Is Cancel").ToUpper().Replace(" ", "")].ToString().ToLower() == "yes")
                            {
                                string mastVou_id = obj[("MasteriD").ToUpper().Replace(" ", "")].ToString();
                                // Removes any rows already stored for this MasterId and passes "2"
                                // to delete_voucher; the optional branch passes "3" and a re-sent
                                // voucher passes "4".
                                delete_voucher(mastVou_id, "2");
                                res = 1;
                                rescancel = 1;
                                string upt = string.Empty;
                                // The indexer table holds the resume value in the column named by
                                // Variables.a. The UPDATE has no WHERE clause, so it overwrites
                                // that column in every row of the table, and the first handled
                                // record creates the row instead. Single quotes in the AlterId are
                                // doubled so the SQL literal stays closed.
                                if (d_db.get_where(Variables.tb_indexer))
                                {
                                    upt = "UPDATE " + Variables.tb_indexer + " SET " + Variables.a + " = '" + obj[("ALTERID").ToUpper().Replace(" ", "")].ToString().Replace("'", "''") + "'";
                                    d_db.execute_non_query(upt);
                                }
                                else
                                {
                                    upt = "INSERT INTO " + Variables.tb_indexer + "(" + Variables.a + ") VALUES ('" + obj[("ALTERID").ToUpper().Replace(" ", "")].ToString().Replace("'", "''") + "')";
                                    d_db.execute_non_query(upt);
                                }

                            }
                            else if (obj.Property(("Is Optional").ToUpper().Replace(" ", "")) != null && obj[("Is Optional").ToUpper().Replace(" ", "")].ToString().ToLower() == "yes")
                            {
                                // An optional voucher is handled like a cancelled one: stored rows
                                // are deleted and the indexer moves to this AlterId without
                                // inserting anything.
                                string mastVou_id = obj[("MasteriD").ToUpper().Replace(" ", "")].ToString();
                                delete_voucher(mastVou_id, "3");
                                rescancel = 1;
                                res = 1;
                                string upt = string.Empty;
                                if (d_db.get_where(Variables.tb_indexer))
                                {
                                    upt = "UPDATE " + Variables.tb_indexer + " SET " + Variables.a + " = '" + obj[("ALTERID").ToUpper().Replace(" ", "")].ToString().Replace("'", "''") + "'";
                                    d_db.execute_non_query(upt);
                                }
                                else
                                {
                                    upt = "INSERT INTO " + Variables.tb_indexer + "(" + Variables.a + ") VALUES ('" + obj[("ALTERID").ToUpper().Replace(" ", "")].ToString().Replace("'", "''") + "')";
                                    d_db.execute_non_query(upt);
                                }

                            }
                            else
                            {
                                rescancel = 0;
                                JObject keyValue = new JObject();
                                // The lookup key is the MasterId passed through setValues and then
                                // formatValues, which is the same form stored in the master_id
                                // column below, so a re-sent voucher matches its earlier row.
                                keyValue[Variables.master_id] = formatValues(setValues(obj, "MasteriD"));
                                // A MasterId that is already stored means the voucher was re-sent.
                                // Its old rows are deleted first so the insert below replaces them
                                // rather than adding a second copy.
                                if (d_db.get_where(Variables.tb_vouchers, keyValue)) //Master id exists delete
                                {
                                    string mastVou_id = obj[("MasteriD").ToUpper().Replace(" ", "")].ToString();
                                    delete_voucher(mastVou_id, "4");

                                    // The deleted-info row for this MasterId is stamped with a
                                    // day-first time (dd-MM-yyyy-HH-mm-ss) and is_active 1. This
                                    // differs from the year-first c_time format used on the
                                    // voucher row.
                                    _mColumns.Add(Variables.m_time, formatValues(DateTime.Now.ToString("dd-MM-yyyy-HH-mm-ss")));
                                    _mColumns.Add(Variables.is_active, formatValues("1"));
                                    d_db.update(Variables.tb_deleted_info, _mColumns, keyValue);
                                    // Clearing here keeps m_time and is_active out of the voucher
                                    // row built next.
                                    _mColumns.Clear();
                                }
                                // private_id is a shared field that get_primary_name reads below;
                                // it falls back to "0" when the record has no PARTYID.
                                private_id = obj.Property(("PartyId").ToUpper().Replace(" ", "")) != null ? obj[("PartyId").ToUpper().Replace(" ", "")].ToString() : "0";
                                _mColumns.Add(Variables.vch_no, formatValues(setValues(obj, "VoucherNo")));
                                _mColumns.Add(Variables.ref_no, formatValues(setValues(obj, "ReferenceNo")));
                                _mColumns.Add(Variables.vch_date, formatValues(formatDate(obj, "Date")));
                                // pr_voucher_date is another shared field, set to the raw DATE
                                // text before the ledger and item helpers run for this voucher.
                                pr_voucher_date = obj[("Date").ToUpper().Replace(" ", "")].ToString();
                                _mColumns.Add(Variables.ref_date, formatValues(formatDate(obj, "ReferenceDate")));
                                _mColumns.Add(Variables.vch_type, formatValues(setValues(obj, "VchType")));
                                // The parent is taken from VCHPOSITION through get_vch_parent, and
                                // is empty when the record has no VCHPOSITION.
                                _mColumns.Add(Variables.vouc_parent, formatValues(obj.Property(("VchPosition").ToUpper().Replace(" ", "")) != null ? get_vch_parent(obj[("VchPosition").ToUpper().Replace(" ", "")].ToString()) : ""));
                                // PARTY is indexed directly without a presence check, so a record
                                // without a party makes ToString fail on null, and the catch rolls
                                // back the whole batch.
                                _mColumns.Add(Variables.name, formatValues(d_db.get_primary_name("p", obj[("Party").ToUpper().Replace(" ", "")].ToString(), private_id)));
                                _mColumns.Add(Variables.party_id, formatValues(setValues(obj, "PartyId")));
                                _mColumns.Add(Variables.narration, formatValues(setValues(obj, "Narration")));
                                _mColumns.Add(Variables.m_name, formatValues(dt_to_m(obj, "Date")));
                                _mColumns.Add(Variables.parent, formatValues(setValues(obj, "Parent")));
                                _mColumns.Add(Variables.amt, formatValues(setValues(obj, "Amount")));
                                _mColumns.Add(Variables.is_deleted, formatValues(setValues(obj, "Is Deleted")));
                                // Cancel and optional flags go through setBoolValues, while IS
                                // DELETED is stored as setValues returns it.
                                _mColumns.Add(Variables.is_cancelled, formatValues(setBoolValues(obj, "Is Cancel")));
                                _mColumns.Add(Variables.is_optional, formatValues(setBoolValues(obj, "Is Optional")));
                                _mColumns.Add(Variables.guid, formatValues(guid));
                                _mColumns.Add(Variables.alter_id, formatValues(setValues(obj, "AlterId")));
                                _mColumns.Add(Variables.master_id, formatValues(setValues(obj, "MasterId")));
                                // The creation time uses a year-first format, which differs from
                                // the m_time format on the deleted-info row.
                                _mColumns.Add(Variables.c_time, formatValues(DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss")));
                                _mColumns.Add(Variables.exp_view, formatValues(setValues(obj, "EXPVIEW")));
                                _mColumns.Add(Variables.state, formatValues(setValues(obj, "STATENAME")));
                                _mColumns.Add(Variables.state_code, formatValues(setValues(obj, "STATECODE")));
                                _mColumns.Add(Variables.supply_state, formatValues(setValues(obj, "PLACEOFSUPPLY")));
                                _mColumns.Add(Variables.supply_state_code, formatValues(setValues(obj, "SUPPLYSTATECODE")));
                                // Eight header fields are packed into one JSON string column; the
                                // column holds an empty string when none of them have a value.
                                _mColumns.Add(Variables.additional_info, formatValues(additional_info(obj, "DESTINATION", "DOCUMENTNO", "BLNO", "BLDT", "MOTERVEHICLE", "DESPATCH", "DUEPAYMENT", "ORDERREFERENCE")));
                                _mColumns.Add(Variables.tod_info, formatValues(tod_info(obj, "ORDERTERMS")));
                                // buyer_info is called three times with different source keys.
                                // buyer_info takes the party name, BUYERGST and TSADDRESS,
                                // consignee_info takes BUYERNAME, TSCONSIGNEEGSTIN and
                                // BUYERADDRESS, and combine_info takes BUYERNAME, BUYERGST and
                                // BUYERADDRESS.
                                _mColumns.Add(Variables.buyer_info, formatValues(buyer_info(obj, "TSBPARTYNAME", "BUYERGST", "TSADDRESS")));
                                _mColumns.Add(Variables.consignee_state, formatValues(setValues(obj, "TSCONSIGNEESTATENAME")));
                                _mColumns.Add(Variables.consignee_state_code, formatValues(setValues(obj, "TSCONSIGNEESTATECODE")));
                                _mColumns.Add(Variables.is_post_dated, formatValues(setBoolValues(obj, "ISPOSTDATED")));
                                _mColumns.Add(Variables.country, formatValues(setValues(obj, "TSCOUNTRYOFRESIDENCE")));                                 
                                _mColumns.Add(Variables.consignee_info, formatValues(buyer_info(obj, "BUYERNAME", "TSCONSIGNEEGSTIN", "BUYERADDRESS")));
                                _mColumns.Add(Variables.combine_info, formatValues(buyer_info(obj, "BUYERNAME", "BUYERGST", "BUYERADDRESS")));


                                // The return value of insert is used as a row count: only a
                                // positive result leads to reading the new id, advancing the
                                // indexer and loading ledger and item lines.
                                stock = d_db.insert(Variables.tb_vouchers, _mColumns);
                                if (stock > 0)
                                {
                                    res = stock;
                                    // The new voucher id keys the ledger and item rows written by
                                    // getLedger and getItems. int.Parse throws if insert_id does
                                    // not return an integer string, which rolls back the batch.
                                    int lastVouch_id = int.Parse(d_db.insert_id(Variables.tb_vouchers));
                                    string upt = string.Empty;
                                    // The indexer advances only after a successful insert, so a
                                    // record whose insert returns 0 leaves the resume position
                                    // where it was.
                                    if (d_db.get_where(Variables.tb_indexer))
                                    {
                                        upt = "UPDATE " + Variables.tb_indexer + " SET " + Variables.a + " = '" + obj[("ALTERID").ToUpper().Replace(" ", "")].ToString().Replace("'", "''") + "'";
                                        d_db.execute_non_query(upt);
                                    }
                                    else
                                    {
                                        upt = "INSERT INTO " + Variables.tb_indexer + "(" + Variables.a + ") VALUES ('" + obj[("ALTERID").ToUpper().Replace(" ", "")].ToString().Replace("'", "''") + "')";
                                        d_db.execute_non_query(upt);
                                    }
                                    // The nested value is turned back into text and parsed again.
                                    // A list of ledger lines goes to getLedger and a single line
                                    // object goes to getLedger_Obj; a token of any other kind adds
                                    // no ledger rows.
                                    if (obj.Property(("Ledger Details").ToUpper().Replace(" ", "")) != null)
                                    {
                                        JToken tok = JToken.Parse(obj[("Ledger Details").ToUpper().Replace(" ", "")].ToString());
                                        if (tok is JArray)
                                        {
                                            getLedger((JArray)tok, lastVouch_id, obj[("MasteriD").ToUpper().Replace(" ", "")].ToString(), obj[("ALTERID").ToUpper().Replace(" ", "")].ToString(), guid, obj.Property(("VchType").ToUpper().Replace(" ", "")) != null ? obj[("VchType").ToUpper().Replace(" ", "")].ToString() : "");
                                        }
                                        else if (tok is JObject)
                                        {
                                            getLedger_Obj((JObject)tok, lastVouch_id, obj[("MasteriD").ToUpper().Replace(" ", "")].ToString(), obj[("ALTERID").ToUpper().Replace(" ", "")].ToString(), guid, obj.Property(("VchType").ToUpper().Replace(" ", "")) != null ? obj[("VchType").ToUpper().Replace(" ", "")].ToString() : "");
                                        }
                                    }
                                    // Item lines use the same array-or-object split; VCHPARENT is
                                    // read here, unlike the header's parent, which comes from
                                    // VCHPOSITION.
                                    if (obj.Property(("Item Details").ToUpper().Replace(" ", "")) != null)
                                    {
                                        JToken tok = JToken.Parse(obj[("Item Details").ToUpper().Replace(" ", "")].ToString());
                                        if (tok is JArray)
                                        {
                                            getItems((JArray)tok, obj.Property(("VchParent").ToUpper().Replace(" ", "")) != null ? obj[("VchParent").ToUpper().Replace(" ", "")].ToString() : "", lastVouch_id, obj[("MasteriD").ToUpper().Replace(" ", "")].ToString(), obj[("ALTERID").ToUpper().Replace(" ", "")].ToString(), guid);
                                        }
                                        else if (tok is JObject)
                                        {
                                            getItems_Obj((JObject)tok, obj.Property(("VchParent").ToUpper().Replace(" ", "")) != null ? obj[("VchParent").ToUpper().Replace(" ", "")].ToString() : "", lastVouch_id, obj[("MasteriD").ToUpper().Replace(" ", "")].ToString(), obj[("ALTERID").ToUpper().Replace(" ", "")].ToString(), guid);
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // A record that fails the type check still counts as handled. It only
                            // moves the indexer to its AlterId, so a later run does not fetch it
                            // again.
                            res = 1;
                            rescancel = 0;
                            string upt = string.Empty;
                            if (d_db.get_where(Variables.tb_indexer))
                            {
                                upt = "UPDATE " + Variables.tb_indexer + " SET " + Variables.a + " = '" + obj[("ALTERID").ToUpper().Replace(" ", "")].ToString().Replace("'", "''") + "'";
                                d_db.execute_non_query(upt);
                            }
                            else
                            {
                                upt = "INSERT INTO " + Variables.tb_indexer + "(" + Variables.a + ") VALUES ('" + obj[("ALTERID").ToUpper().Replace(" ", "")].ToString().Replace("'", "''") + "')";
                                d_db.execute_non_query(upt);
                            }
                        }
                        // Progress is reported after every record, including skipped, cancelled
                        // and optional ones.
                        setup_progress(i + 1, count);
                    }                 
                    // One commit covers every record in the batch, so any exception before this
                    // point rolls back all of them together.
                    d_db.commit();
                }
                // cont = 1 and entered = 0 are set on both success paths. Either way the batch
                // goes to send_temp_sales with the company name, url and at.
                if (res > 0 && rescancel == 0)
                {
                    cont = 1;
                    entered = 0;
                    error(company + " Voucher details were inserted", company);
                    send_temp_sales(company_nm, url, at);
                }
                else if (res > 0 && rescancel == 1)
                {
                    cont = 1;
                    entered = 0;
                    error(company + " Voucher moved to next index", company);
                    send_temp_sales(company_nm, url, at);
                }
                else
                {
                    // Reached when the array is empty or no record set res, for example when every
                    // insert returned 0.
                    error("Tally connection failed while importing M Voucher", company);
                }
            }


            catch (Exception ex)
            {
                // cont = 0 marks the batch as failed, and the full exception text goes to the
                // error log before the transaction is rolled back.
                cont = 0;
                error("ERROR AT FIM VOUCHER " + ex.ToString(), company);
                d_db.rollback();
            }
        }


        /// <summary>
        /// Builds a JSON object from an address, a GST value and a name read from the given keys,
        /// adding only the keys whose values are not empty. Keys are added in the order buyer_ads,
        /// buyer_gst, buyer_name. For example, name "A", no GST and address "X" give
        /// {"buyer_ads":…,"buyer_name":"A"}. When all three are empty the result is an empty
        /// string, not "{}".
        /// </summary>
        string buyer_info(JObject mChildVoucher, string bname, string bgst, string bads)
        {
            JObject m_buyer_info = new JObject();
            string buyer_ads = build_ads(mChildVoucher, bads);
            string buyer_gst = setValues(mChildVoucher, bgst);
            string buyer_name = setValues(mChildVoucher, bname);

            if (buyer_ads != "")
            {
                // The joined address text is turned into a JSON value by struct_ads before it is
                // stored.
                m_buyer_info["buyer_ads"] = (JToken)struct_ads(buyer_ads);
            }
            if (buyer_gst != "")
            {
                m_buyer_info["buyer_gst"] = (JToken)buyer_gst;
            }
            if (buyer_name != "")
            {
                m_buyer_info["buyer_name"] = (JToken)buyer_name;
            }

            return (m_buyer_info == null || m_buyer_info.Count <= 0 ? "" : JsonConvert.SerializeObject(m_buyer_info));
        }

        /// <summary>
        /// Reads the ADDRESS value from a node that is either one object or an array of objects,
        /// joining the array's values with commas. A missing key gives a null token and returns an
        /// empty string.
        /// </summary>
        string build_ads(JObject mChildVoucher, string bads)
        {
            string b_ads = string.Empty;
            // The key is used exactly as given, so callers pass names that are already upper case,
            // such as "TSADDRESS".
            JToken jtoken = mChildVoucher[bads];
            if (jtoken is JObject)
            {
                JObject jo = (JObject)jtoken;
                b_ads = setValues(jo, "ADDRESS");
            }
            else if (jtoken is JArray)
            {
                JArray ja = (JArray)jtoken;
                // Each array element is cast to JObject, so an element that is not an object
                // throws, and in voucher_info_array that rolls back the batch.
                for (int i = 0; i < ja.Count; i++)
                {
                    JObject jo = (JObject)ja[i];
                    b_ads += setValues(jo, "ADDRESS");
                    // Commas go only between entries, so an array of three addresses yields two
                    // separators.
                    if (i + 1 < ja.Count)
                        b_ads += ",";
                }
            }
            // An empty middle entry leaves a doubled comma, which this collapses. For example,
            // entries "X", "" and "Y" join to "X,,Y" and become "X,Y".
            if (b_ads != null)
                if (b_ads.Contains(",,"))
                    b_ads = b_ads.Replace(",,", ",");

            return b_ads;
        }

        /// <summary>
        /// Collects each non-empty TOD value under the given key, from an array of objects or a
        /// single object, into a JSON array string. For example, [{"TOD":"Net 30"},{"TOD":""}]
        /// gives ["Net 30"]. An empty string is returned when nothing is found or the key is
        /// missing.
        /// </summary>
        string tod_info(JObject mChildVoucher, string tod_obj)
        {
            JArray tod_arr = new JArray();

            string entry = string.Empty;
            JToken jtoken = mChildVoucher[tod_obj];
            if (jtoken is JArray)
            {

                // Children<JObject>() skips array elements that are not objects instead of failing
                // on them.
                foreach (JObject dataRow in ((JArray)jtoken).Children<JObject>())
                {
                    entry = setValues(dataRow, "TOD");
                    if (entry != string.Empty)
                        tod_arr.Add((JToken)entry);
                    entry = string.Empty;
                }
            }
            else if (jtoken is JObject)
            {
                // A single object is treated as a one-element list.
                JObject dataRow = (JObject)jtoken;
                entry = setValues(dataRow, "TOD");
                if (entry != string.Empty)
                    tod_arr.Add((JToken)entry);
                entry = string.Empty;
            }
            return (tod_arr == null || tod_arr.Count <= 0 ? "" : JsonConvert.SerializeObject(tod_arr));
        }
        /// <summary>
        /// Packs eight header values into one JSON object string, adding only the ones that are not
        /// empty, in a fixed key order. The parameters are source keys, and the output keys are
        /// fixed names such as "vehicle_no" and "terms_of_payment".
        /// </summary>
        string additional_info(JObject mChildVoucher, string dest, string doc, string blno, string bldt, string mno, string desp, string payment, string oref)
        {
            JObject ad_info = new JObject();
            string destination = setValues(mChildVoucher, dest);
            string document = setValues(mChildVoucher, doc);
            string blad_no = setValues(mChildVoucher, blno);
            // The bill date alone goes through formatNameDate; the other seven values are read as
            // text through setValues.
            string blad_date = formatNameDate(mChildVoucher, bldt);
            string vehicle_no = setValues(mChildVoucher, mno);
            string through = setValues(mChildVoucher, desp);
            string terms_of_payment = setValues(mChildVoucher, payment);
            string other_reference = setValues(mChildVoucher, oref);
            if (destination != "")
            {
                ad_info["destination"] = (JToken)destination;
            }

            if (document != "")
            {
                ad_info["document_no"] = (JToken)document;
            }
            if (blad_no != "")
            {
                ad_info["blad_no"] = (JToken)blad_no;
            }
            if (blad_date != "")
            {
                ad_info["blad_date"] = (JToken)blad_date;
            }
            if (vehicle_no != "")
            {
                ad_info["vehicle_no"] = (JToken)vehicle_no;
            }
            if (through != "")
            {
                ad_info["through"] = (JToken)through;
            }
            if (terms_of_payment != "")
            {
                ad_info["terms_of_payment"] = (JToken)terms_of_payment;
            }
            if (other_reference != "")
            {
                ad_info["other_reference"] = (JToken)other_reference;
            }
            // An empty string rather than "{}" is returned when no field had a value, matching
            // buyer_info and tod_info.
            return (ad_info == null || ad_info.Count <= 0 ? "" : JsonConvert.SerializeObject(ad_info));
        }
        /// <summary>
        /// Loads records much like voucher_info_array, with these differences. The type check reads
        /// VCHPOSITION. The indexer keeps both the MasterId (column Variables.m) and the AlterId
        /// (column Variables.a) and only ever raises them. Most columns are stored as setValues
        /// returns them, without formatValues. Fewer header columns are written, no progress is
        /// reported, no deleted-info row is touched, and send_temp_sales is not called. The
        /// parameter type is not read here; company_nm and url are not read either.
        /// </summary>
        void last_voucher_info_array(JArray _mSalesRArray, string guid, string company_nm, string url, int type)
        {
            int i;
            int res = 0;
            int rescancel = 0;
            int stock = 0;

            try
            {
                // An empty array skips the transaction and ends at the failure message because res
                // stays 0.
                if (_mSalesRArray.Count > 0)
                {
                    d_db.begin_transaction();
                    for (i = 0; i < _mSalesRArray.Count; i++)
                    {
                        JObject obj = (JObject)_mSalesRArray[i];
                        _mColumns.Clear();
                        // Unlike voucher_info_array, the type check here reads VCHPOSITION, not
                        // EXPVIEW.
                        if (obj.Property(("VchPosition").ToUpper().Replace(" ", "")) != null && type_accept(obj[("VchPosition").ToUpper().Replace(" ", "")].ToString()) == true)
                        {
                            if (obj.Property(("Is Cancel").ToUpper().Replace(" ", "")) != null && obj[("Is Cancel").ToUpper().Replace(" ", "")].ToString().ToLower() == "yes")
                            {
                                string mastVou_id = obj[("MasteriD").ToUpper().Replace(" ", "")].ToString();
                                delete_voucher(mastVou_id, "2");
                                res = 1;
                                rescancel = 1;
                                string upt = string.Empty;
                                // When the indexer row exists, each stored value is raised only if
                                // the incoming id is larger, so the position never moves
                                // backwards. For example, stored 120 and incoming 115 leave 120,
                                // while incoming 130 stores 130.
                                if (d_db.get_where(Variables.tb_indexer))
                                {//Updating final update
                                    // Both sides go through Convert.ToInt32, so a non-numeric id
                                    // throws FormatException and the catch rolls back the whole
                                    // batch.
                                    if (Convert.ToInt32(obj[("MasteriD").ToUpper().Replace(" ", "")].ToString()) > Convert.ToInt32(d_db.get_single_value(Variables.tb_indexer, Variables.m)))
                                    {
                                        upt = "UPDATE " + Variables.tb_indexer + " SET " + Variables.m + " = '" + obj[("MasteriD").ToUpper().Replace(" ", "")].ToString() + "'";
                                        d_db.execute_non_query(upt);
                                    }
                                    if (Convert.ToInt32(obj[("ALTERID").ToUpper().Replace(" ", "")].ToString()) > Convert.ToInt32(d_db.get_single_value(Variables.tb_indexer, Variables.a)))
                                    {
                                        upt = "UPDATE " + Variables.tb_indexer + " SET " + Variables.a + " = '" + obj[("ALTERID").ToUpper().Replace(" ", "")].ToString() + "'";
                                        d_db.execute_non_query(upt);
                                    }

                                }
                                else
                                {//Inserting final update
                                    // The first handled record creates the indexer row with both
                                    // ids, doubling single quotes in each one.
                                    upt = "INSERT INTO " + Variables.tb_indexer + "(" + Variables.m + ", " + Variables.a + ") VALUES ('" + obj[("MasteriD").ToUpper().Replace(" ", "")].ToString().Replace("'", "''") + "', '" + obj[("ALTERID").ToUpper().Replace(" ", "")].ToString().Replace("'", "''") + "')";
                                    d_db.execute_non_query(upt);
                                }
                            }
                            else if (obj.Property(("Is Optional").ToUpper().Replace(" ", "")) != null && obj[("Is Optional").ToUpper().Replace(" ", "")].ToString().ToLower() == "yes")
                            {
                                string mastVou_id = obj[("MasteriD").ToUpper().Replace(" ", "")].ToString();
                                // Optional vouchers follow the cancelled path: stored rows for the
                                // MasterId are deleted and the indexer may rise, but nothing is
                                // inserted.
                                delete_voucher(mastVou_id, "3");
                                rescancel = 1;
                                res = 1;
                                string upt = string.Empty;
                                if (d_db.get_where(Variables.tb_indexer))
                                {//Updating final update
                                    if (Convert.ToInt32(obj[("MasteriD").ToUpper().Replace(" ", "")].ToString()) > Convert.ToInt32(d_db.get_single_value(Variables.tb_indexer, Variables.m)))
                                    {
                                        upt = "UPDATE " + Variables.tb_indexer + " SET " + Variables.m + " = '" + obj[("MasteriD").ToUpper().Replace(" ", "")].ToString() + "'";
                                        d_db.execute_non_query(upt);
                                    }
                                    if (Convert.ToInt32(obj[("ALTERID").ToUpper().Replace(" ", "")].ToString()) > Convert.ToInt32(d_db.get_single_value(Variables.tb_indexer, Variables.a)))
                                    {
                                        upt = "UPDATE " + Variables.tb_indexer + " SET " + Variables.a + " = '" + obj[("ALTERID").ToUpper().Replace(" ", "")].ToString() + "'";
                                        d_db.execute_non_query(upt);
                                    }

                                }
                                else
                                {//Inserting final update
                                    upt = "INSERT INTO " + Variables.tb_indexer + "(" + Variables.m + ", " + Variables.a + ") VALUES ('" + obj[("MasteriD").ToUpper().Replace(" ", "")].ToString().Replace("'", "''") + "', '" + obj[("ALTERID").ToUpper().Replace(" ", "")].ToString().Replace("'", "''") + "')";
                                    d_db.execute_non_query(upt);
                                }
                            }
                            else
                            {
                                rescancel = 0;
                                JObject keyValue = new JObject();
                                // The key here is the raw setValues result, and the master_id
                                // column below is also stored raw, so the two match within this
                                // method.
                                keyValue[Variables.master_id] = setValues(obj, "MasterId");
                                // A re-sent voucher has its old rows deleted before it is inserted
                                // again. Unlike voucher_info_array, no deleted-info row is
                                // updated.
                                if (d_db.get_where(Variables.tb_vouchers, keyValue))//Master id exists delete
                                {
                                    string mastVou_id = obj[("MasteriD").ToUpper().Replace(" ", "")].ToString();
                                    delete_voucher(mastVou_id, "4");
                                }

                                private_id = obj.Property(("PartyId").ToUpper().Replace(" ", "")) != null ? obj[("PartyId").ToUpper().Replace(" ", "")].ToString() : "0";
                                // These columns are stored as setValues and formatDate return
                                // them. Only the parent, party name, guid and creation time go
                                // through formatValues.
                                _mColumns.Add(Variables.vch_no, setValues(obj, "VoucherNo"));
                                _mColumns.Add(Variables.ref_no, setValues(obj, "ReferenceNo"));
                                _mColumns.Add(Variables.vch_date, formatDate(obj, "Date"));
                                pr_voucher_date = obj[("Date").ToUpper().Replace(" ", "")].ToString();
                                _mColumns.Add(Variables.ref_date, formatDate(obj, "ReferenceDate"));
                                _mColumns.Add(Variables.vch_type, setValues(obj, "VchType"));
                                // The parent comes from VCHPOSITION through get_vch_parent, and is
                                // empty when the record has none.
                                _mColumns.Add(Variables.vouc_parent, formatValues(obj.Property(("VchPosition").ToUpper().Replace(" ", "")) != null ? get_vch_parent(obj[("VchPosition").ToUpper().Replace(" ", "")].ToString()) : ""));
                                _mColumns.Add(Variables.name, formatValues(d_db.get_primary_name("p", obj[("Party").ToUpper().Replace(" ", "")].ToString(), private_id)));
                                _mColumns.Add(Variables.party_id, setValues(obj, "PartyId"));
                                _mColumns.Add(Variables.narration, setValues(obj, "Narration"));
                                _mColumns.Add(Variables.m_name, dt_to_m(obj, "Date"));
                                _mColumns.Add(Variables.parent, setValues(obj, "Parent"));
                                _mColumns.Add(Variables.amt, setValues(obj, "Amount"));
                                _mColumns.Add(Variables.is_deleted, setValues(obj, "Is Deleted"));
                                _mColumns.Add(Variables.is_cancelled, setBoolValues(obj, "Is Cancel"));
                                _mColumns.Add(Variables.is_optional, setBoolValues(obj, "Is Optional"));
                                _mColumns.Add(Variables.guid, formatValues(guid));
                                _mColumns.Add(Variables.alter_id, setValues(obj, "AlterId"));
                                _mColumns.Add(Variables.master_id, setValues(obj, "MasterId"));
                                // Only these header columns are written here. The state, supply,
                                // consignee, buyer and additional-info columns are not set by this
                                // method.
                                _mColumns.Add(Variables.c_time, formatValues(DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss")));

                                // A positive return is treated as a successful insert; a zero
                                // result skips the indexer update and the ledger and item loading
                                // for this record.
                                stock = d_db.insert(Variables.tb_vouchers, _mColumns);
                                if (stock > 0)
                                {
                                    res = stock;
                                    // The new voucher id becomes the parent key for the ledger and
                                    // item rows loaded below.
                                    int lastVouch_id = int.Parse(d_db.insert_id(Variables.tb_vouchers));
                                    string upt = string.Empty;
                                    if (d_db.get_where(Variables.tb_indexer))
                                    {
                                        // The same larger-only rule as the cancelled path keeps
                                        // the stored MasterId and AlterId at the highest values
                                        // seen.
                                        if (Convert.ToInt32(obj[("MasteriD").ToUpper().Replace(" ", "")].ToString()) > Convert.ToInt32(d_db.get_single_value(Variables.tb_indexer, Variables.m)))
                                        {
                                            upt = "UPDATE " + Variables.tb_indexer + " SET " + Variables.m + " = '" + obj[("MasteriD").ToUpper().Replace(" ", "")].ToString() + "'";
                                            d_db.execute_non_query(upt);
                                        }
                                        if (Convert.ToInt32(obj[("ALTERID").ToUpper().Replace(" ", "")].ToString()) > Convert.ToInt32(d_db.get_single_value(Variables.tb_indexer, Variables.a)))
                                        {
                                            upt = "UPDATE " + Variables.tb_indexer + " SET " + Variables.a + " = '" + obj[("ALTERID").ToUpper().Replace(" ", "")].ToString() + "'";
                                            d_db.execute_non_query(upt);
                                        }

                                    }
                                    else
                                    {
                                        upt = "INSERT INTO " + Variables.tb_indexer + "(" + Variables.m + ", " + Variables.a + ") VALUES ('" + obj[("MasteriD").ToUpper().Replace(" ", "")].ToString().Replace("'", "''") + "', '" + obj[("ALTERID").ToUpper().Replace(" ", "")].ToString().Replace("'", "''") + "')";
                                        d_db.execute_non_query(upt);
                                    }
                                    // Ledger lines are re-parsed and sent to getLedger for an
                                    // array or getLedger_Obj for a single object, as in
                                    // voucher_info_array.
                                    if (obj.Property(("Ledger Details").ToUpper().Replace(" ", "")) != null)
                                    {
                                        JToken tok = JToken.Parse(obj[("Ledger Details").ToUpper().Replace(" ", "")].ToString());
                                        if (tok is JArray)
                                        {
                                            getLedger((JArray)tok, lastVouch_id, obj[("MasteriD").ToUpper().Replace(" ", "")].ToString(), obj[("ALTERID").ToUpper().Replace(" ", "")].ToString(), guid, obj.Property(("VchType").ToUpper().Replace(" ", "")) != null ? obj[("VchType").ToUpper().Replace(" ", "")].ToString() : "");
                                        }
                                        else if (tok is JObject)
                                        {
                                            getLedger_Obj((JObject)tok, lastVouch_id, obj[("MasteriD").ToUpper().Replace(" ", "")].ToString(), obj[("ALTERID").ToUpper().Replace(" ", "")].ToString(), guid, obj.Property(("VchType").ToUpper().Replace(" ", "")) != null ? obj[("VchType").ToUpper().Replace(" ", "")].ToString() : "");
                                        }
                                    }
                                    if (obj.Property(("Item Details").ToUpper().Replace(" ", "")) != null)
                                    {
                                        JToken tok = JToken.Parse(obj[("Item Details").ToUpper().Replace(" ", "")].ToString());
                                        if (tok is JArray)
                                        {
                                            getItems((JArray)tok, obj.Property(("VchParent").ToUpper().Replace(" ", "")) != null ? obj[("VchParent").ToUpper().Replace(" ", "")].ToString() : "", lastVouch_id, obj[("MasteriD").ToUpper().Replace(" ", "")].ToString(), obj[("ALTERID").ToUpper().Replace(" ", "")].ToString(), guid);
                                        }
                                        else if (tok is JObject)
                                        {
                                            getItems_Obj((JObject)tok, obj.Property(("VchParent").ToUpper().Replace(" ", "")) != null ? obj[("VchParent").ToUpper().Replace(" ", "")].ToString() : "", lastVouch_id, obj[("MasteriD").ToUpper().Replace(" ", "")].ToString(), obj[("ALTERID").ToUpper().Replace(" ", "")].ToString(), guid);
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // A record that fails the type check only moves the indexer forward,
                            // and only where its ids are larger than the stored ones.
                            res = 1;
                            rescancel = 0;
                            string upt = string.Empty;
                            if (d_db.get_where(Variables.tb_indexer))
                            {
                                if (Convert.ToInt32(obj[("MasteriD").ToUpper().Replace(" ", "")].ToString()) > Convert.ToInt32(d_db.get_single_value(Variables.tb_indexer, Variables.m)))
                                {
                                    upt = "UPDATE " + Variables.tb_indexer + " SET " + Variables.m + " = '" + obj[("MasteriD").ToUpper().Replace(" ", "")].ToString() + "'";
                                    d_db.execute_non_query(upt);
                                }
                                if (Convert.ToInt32(obj[("ALTERID").ToUpper().Replace(" ", "")].ToString()) > Convert.ToInt32(d_db.get_single_value(Variables.tb_indexer, Variables.a)))
                                {
                                    upt = "UPDATE " + Variables.tb_indexer + " SET " + Variables.a + " = '" + obj[("ALTERID").ToUpper().Replace(" ", "")].ToString() + "'";
                                    d_db.execute_non_query(upt);
                                }

                            }
                            else
                            {
                                upt = "INSERT INTO " + Variables.tb_indexer + "(" + Variables.m + ", " + Variables.a + ") VALUES ('" + obj[("MasteriD").ToUpper().Replace(" ", "")].ToString().Replace("'", "''") + "', '" + obj[("ALTERID").ToUpper().Replace(" ", "")].ToString().Replace("'", "''") + "')";
                                d_db.execute_non_query(upt);
                            }
                        }
                    }
                    // One commit covers the whole batch; an exception in any record undoes every
                    // record.
                    d_db.commit();
                }
                // The message reflects the last record handled, because rescancel is overwritten
                // by each record while res stays positive once set.
                if (res > 0 && rescancel == 0)
                {
                    cont = 1;
                    error(company + " LTM Voucher details were inserted", company);
                }
                else if (res > 0 && rescancel == 1)
                {
                    cont = 1;
                    error(company + " LTM Voucher moved to next index", company);
                }
                else
                {
                    // Reached for an empty array or when no record set res.
                    error("Tally connection failed while importing LTM Voucher", company);
                }
            }


            catch (Exception ex)
            {
                // Only the exception message, not the full exception text, is logged here before
                // the rollback.
                cont = 0;
                error("ERROR AT LTM VOUCHER ARRAY " + ex.Message, company);
                d_db.rollback();
            }
        }
    }
}
