/*
 * Imports exported voucher records, given as JSON objects keyed by upper-cased field names, into
 * the local voucher tables inside one database transaction per record. Each record is sorted into
 * one of four paths: cancelled, optional, regular, or a type that is not accepted. A regular
 * record replaces any stored voucher with the same master id, is inserted into the vouchers table,
 * and then has its ledger and item children written against the new row id. Every path also
 * advances the indexer table so later imports know how far they got. The two import methods differ
 * in the columns they write, in how the indexer is advanced, and in their follow-up calls;
 * type_accept is the shared filter on voucher type.
 */
using System;
using System.Collections.Generic;
using System.Management;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SolveVan
{
    partial class LSDTransfer
    {
        /// <summary>
        /// Imports one voucher record and, on success, commits and calls send_temp_sales. JSON keys
        /// are found by upper-casing a Variables name and removing its spaces, so a name such as
        /// "Is Cancel" is looked up as "ISCANCEL". Reading a key that the record lacks gives a null
        /// token, and calling ToString on it throws. The catch block then rolls back every write
        /// done so far for this record. On each committed path the indexer's column a is
        /// overwritten with this record's alter id, whether that value is larger or smaller than
        /// the one stored.
        /// </summary>
        void voucher_info_obj(JObject jObject, string guid, string company_nm, string url, int type, int at)
        {
            // Resets the background worker's progress to zero before the record is processed;
            // setup_progress is called once the database work is finished.
            addCompany.bg_cpy_add.ReportProgress(0);
            int cont = 0;
            int rtn = 0, gID = 0, is_cnl = 0;
            string pUpload = string.Empty, tmpQry1 = string.Empty;
            Dictionary<string, string> _column = new Dictionary<string, string>();
            JObject _value = new JObject();
            try
            {
                JObject jObj = jObject;
                // _mColumns is an instance field shared with the other import methods, so it is
                // emptied here to keep columns from an earlier record out of this insert.
                _mColumns.Clear();

                // Every delete, update and insert below runs in this transaction. It is committed
                // in each outcome branch at the end and rolled back only when an exception reaches
                // the catch.
                d_db.begin_transaction();
                // The literal "EXPVIEW" is already upper-case and has no spaces, so the transform
                // leaves it unchanged. A missing key, or a type that type_accept rejects, sends
                // the record to the final else: only the indexer is advanced and no voucher is
                // stored.
                if ((jObj.Property("EXPVIEW".ToUpper().Replace(" ","")) != null) && type_accept((jObj["EXPVIEW".ToUpper().Replace(" ", "")]).ToString()))
                {
                    // Cancellation is tested before the optional flag, so a record marked both
                    // ways is handled as cancelled. The "yes" check ignores case because the value
                    // is lower-cased first.
                    if (jObj.Property(Variables.e_is_cancel.ToUpper().Replace(" ", "")) != null && (jObj[Variables.e_is_cancel.ToUpper().Replace(" ", "")]).ToString().ToLower() == "yes")
                    {
                        string m = (jObj[Variables.e_master_id.ToUpper().Replace(" ", "")]).ToString();
                        // Removes any stored copy of this voucher by master id. The cancelled,
                        // optional and replace paths each pass their own code ("2", "3", "4").
                        delete_voucher(m, "2");
                        is_cnl = 1;
                        cont = 1;
                        string tmpQry0 = string.Empty;
                        // Doubling single quotes keeps the id inside the SQL string literal; for
                        // example, 12'3 becomes 12''3.
                        string tmpId = (jObj[Variables.e_alter_id.ToUpper().Replace(" ", "")]).ToString().Replace("'", "''");
                        // This is an upsert on a single-value table. If the indexer already has
                        // rows, the UPDATE has no WHERE clause and sets column a on every row.
                        // Otherwise a first row is inserted.
                        if (d_db.get_where(Variables.tb_indexer))
                        {
                            tmpQry0 = "UPDATE " + Variables.tb_indexer + " SET " + Variables.a + " = '" + tmpId + "'";
                            d_db.execute_non_query(tmpQry0);
                        }
                        else
                        {
                            tmpQry0 = "INSERT INTO " + Variables.tb_indexer + "(" + Variables.a + ") VALUES ('" + tmpId + "')";
                            d_db.execute_non_query(tmpQry0);
                        }
                    }
                    else if ((jObj.Property(Variables.e_is_optional.ToUpper().Replace(" ", "")) != null) && (jObj[Variables.e_is_optional.ToUpper().Replace(" ", "")]).ToString().ToLower() == "yes")
                    {
                        // Same steps as the cancelled branch, except for the delete code "3". Both
                        // branches set is_cnl to 1, which selects the "moved to next index"
                        // message at the end.
                        string m = (jObj[Variables.e_master_id.ToUpper().Replace(" ", "")]).ToString();
                        delete_voucher(m, "3");
                        is_cnl = 1;
                        cont = 1;
                        string tmpQry0 = string.Empty;
                        string tmpId = (jObj[Variables.e_alter_id.ToUpper().Replace(" ", "")]).ToString().Replace("'", "''");
                        if (d_db.get_where(Variables.tb_indexer))
                        {
                            tmpQry0 = "UPDATE " + Variables.tb_indexer + " SET " + Variables.a + " = '" + tmpId + "'";
                            d_db.execute_non_query(tmpQry0);
                        }
                        else
                        {
                            tmpQry0 = "INSERT INTO " + Variables.tb_indexer + "(" + Variables.a + ") VALUES ('" + tmpId + "')";
                            d_db.execute_non_query(tmpQry0);
                        }
                    }
                    else
                    {
                        // Regular voucher path. It is the only branch in which cont can stay 0,
                        // which happens when the insert reports no rows, and that leads to the
                        // failure branch at the end.
                        is_cnl = 0;
                        _value = new JObject();
                        // The lookup value goes through formatValues, matching how master_id is
                        // written in the insert below. An existing row can therefore be found by
                        // the same text that was stored.
                        _value[Variables.master_id] = formatValues(setValues(jObj, Variables.e_master_id));
                        // A voucher already stored under this master id is deleted and flagged in
                        // the deleted-info table, so that a re-imported voucher replaces the old
                        // row instead of duplicating it.
                        if (d_db.get_where(Variables.tb_vouchers, _value))
                        {
                            string m = (jObj[Variables.e_master_id.ToUpper().Replace(" ", "")]).ToString();
                            delete_voucher(m, "4");
                            // The deletion timestamp is written day first (dd-MM-yyyy-HH-mm-ss),
                            // while c_time below is written year first.
                            _mColumns.Add(Variables.m_time, formatValues(DateTime.Now.ToString("dd-MM-yyyy-HH-mm-ss")));
                            _mColumns.Add(Variables.is_active, formatValues("1"));
                            d_db.update(Variables.tb_deleted_info, _mColumns, _value);
                            // Without this Clear, the m_time and is_active entries just used for
                            // the deleted-info update would also be sent in the voucher insert.
                            _mColumns.Clear();
                        }
                        // The party id is kept on the instance and falls back to "0" when the
                        // record has no party id key. It is passed to get_primary_name just below.
                        private_id = jObj.Property(Variables.e_party_id.ToUpper().Replace(" ", "")) != null ? (jObj[Variables.e_party_id.ToUpper().Replace(" ", "")]).ToString() : "0";
                        _mColumns.Add(Variables.vch_no, formatValues(setValues(jObj, Variables.e_voucher_no)));
                        _mColumns.Add(Variables.ref_no, formatValues(setValues(jObj, Variables.e_ref_no)));
                        _mColumns.Add(Variables.vch_date, formatValues(formatDate(jObj, Variables.e_date)));
                        // The raw date text is stored on the instance before the ledger and item
                        // writers run. Unlike the vch_date column, it does not go through
                        // formatDate.
                        pr_voucher_date = (jObj[Variables.e_date.ToUpper().Replace(" ", "")]).ToString();
                        _mColumns.Add(Variables.ref_date, formatValues(formatDate(jObj, Variables.e_ref_date)));
                        _mColumns.Add(Variables.vch_type, formatValues(setValues(jObj, Variables.e_vouchers)));
                        // The voucher's parent is derived from the position field when present,
                        // and otherwise stored as an empty value.
                        _mColumns.Add(Variables.vouc_parent, formatValues(jObj.Property(Variables.e_vch_position.ToUpper().Replace(" ", "")) != null ? get_vch_parent((jObj[Variables.e_vch_position.ToUpper().Replace(" ", "")]).ToString()) : ""));
                        // The party key is read without a presence check, so a record with no
                        // party key throws here and the whole record is rolled back.
                        _mColumns.Add(Variables.name, formatValues(d_db.get_primary_name("p", (jObj[Variables.e_party.ToUpper().Replace(" ", "")]).ToString(), private_id)));
                        _mColumns.Add(Variables.party_id, formatValues(setValues(jObj, Variables.e_party_id)));
                        _mColumns.Add(Variables.narration, formatValues(setValues(jObj, Variables.e_narration)));
                        _mColumns.Add(Variables.m_name, formatValues(dt_to_m(jObj, Variables.e_date)));
                        _mColumns.Add(Variables.parent, formatValues(setValues(jObj, Variables.e_parent)));
                        _mColumns.Add(Variables.amt, formatValues(setValues(jObj, Variables.e_amount)));
                        // The three status flags use setBoolValues rather than the plain text
                        // returned by setValues.
                        _mColumns.Add(Variables.is_deleted, formatValues(setBoolValues(jObj, Variables.e_is_deleted)));
                        _mColumns.Add(Variables.is_cancelled, formatValues(setBoolValues(jObj, Variables.e_is_cancel)));
                        _mColumns.Add(Variables.is_optional, formatValues(setBoolValues(jObj, Variables.e_is_optional)));
                        _mColumns.Add(Variables.guid, formatValues(guid));
                        _mColumns.Add(Variables.alter_id, formatValues(setValues(jObj, Variables.e_alter_id)));
                        _mColumns.Add(Variables.master_id, formatValues(setValues(jObj, Variables.e_master_id)));
                        // Creation time is written year first (yyyy-MM-dd-HH-mm-ss), unlike m_time
                        // above.
                        _mColumns.Add(Variables.c_time, formatValues(DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss")));


                        // From here on, the record keys are given as literal upper-case strings
                        // instead of Variables names.
                        _mColumns.Add(Variables.exp_view, formatValues(setValues(jObj, "EXPVIEW")));
                        _mColumns.Add(Variables.state, formatValues(setValues(jObj, "STATENAME")));
                        _mColumns.Add(Variables.state_code, formatValues(setValues(jObj, "STATECODE")));
                        _mColumns.Add(Variables.supply_state, formatValues(setValues(jObj, "PLACEOFSUPPLY")));
                        _mColumns.Add(Variables.supply_state_code, formatValues(setValues(jObj, "SUPPLYSTATECODE")));
                        // additional_info, tod_info and buyer_info combine the values of the
                        // listed keys into a single column each.
                        _mColumns.Add(Variables.additional_info, formatValues(additional_info(jObj,"DESTINATION","DOCUMENTNO","BLNO","BLDT","MOTERVEHICLE","DESPATCH", "DUEPAYMENT","ORDERREFERENCE")));
                        _mColumns.Add(Variables.tod_info, formatValues(tod_info(jObj,"ORDERTERMS")));
                        _mColumns.Add(Variables.buyer_info, formatValues(buyer_info(jObj,"TSBPARTYNAME","BUYERGST","TSADDRESS")));
                        _mColumns.Add(Variables.consignee_state, formatValues(setValues(jObj, "TSCONSIGNEESTATENAME")));
                        _mColumns.Add(Variables.consignee_state_code, formatValues(setValues(jObj, "TSCONSIGNEESTATECODE")));
                        _mColumns.Add(Variables.is_post_dated, formatValues(setBoolValues(jObj, "ISPOSTDATED")));
                        _mColumns.Add(Variables.country, formatValues(setValues(jObj, "TSCOUNTRYOFRESIDENCE")));
                        // The consignee and combined columns reuse buyer_info with different key
                        // mixes. combine_info takes the name and address from
                        // BUYERNAME/BUYERADDRESS but the tax id from BUYERGST.
                        _mColumns.Add(Variables.consignee_info, formatValues(buyer_info(jObj, "BUYERNAME", "TSCONSIGNEEGSTIN", "BUYERADDRESS")));
                        _mColumns.Add(Variables.combine_info, formatValues(buyer_info(jObj, "BUYERNAME", "BUYERGST", "BUYERADDRESS")));

                        // rtn is the insert's result. Children and the indexer are written only
                        // when it is greater than 0.
                        rtn = d_db.insert(Variables.tb_vouchers, _mColumns);
                        if (rtn > 0)
                        {
                            cont = rtn;

                            // The new voucher row id is parsed with int.Parse and links every
                            // ledger and item row written below to this voucher.
                            gID = int.Parse(d_db.insert_id(Variables.tb_vouchers));
                            string tmpQry0 = string.Empty;
                            string tmpId = (jObj[Variables.e_alter_id.ToUpper().Replace(" ", "")]).ToString().Replace("'", "''");
                            // The indexer is advanced only after a successful insert on this path,
                            // using the same overwrite-or-insert step as the other branches.
                            if (d_db.get_where(Variables.tb_indexer))
                            {
                                tmpQry0 = "UPDATE " + Variables.tb_indexer + " SET " + Variables.a + " = '" + tmpId + "'";
                                d_db.execute_non_query(tmpQry0);
                            }
                            else
                            {
                                tmpQry0 = "INSERT INTO " + Variables.tb_indexer + "(" + Variables.a + ") VALUES ('" + tmpId + "')";
                                d_db.execute_non_query(tmpQry0);
                            }
                            // Ledger entries are written before items. A voucher with no ledger
                            // key simply gets none.
                            if (jObj.Property(Variables.e_ledger.ToUpper().Replace(" ", "")) != null)
                            {
                                // Parsing the value's text accepts both a nested JSON value and
                                // JSON held inside a string. A single entry arrives as an object
                                // and several arrive as an array. Any other token kind matches
                                // neither branch and is skipped.
                                JToken jTkn = JToken.Parse((jObj[Variables.e_ledger.ToUpper().Replace(" ", "")]).ToString());
                                if (jTkn is JArray)
                                {
                                    // The voucher type passed to the ledger writer falls back to
                                    // an empty string when the record has no type key.
                                    getLedger((JArray)jTkn, gID, (jObj[Variables.e_master_id.ToUpper().Replace(" ", "")]).ToString(), (jObj[Variables.e_alter_id.ToUpper().Replace(" ", "")]).ToString(), guid, jObj.Property(Variables.e_vouchers.ToUpper().Replace(" ", "")) != null ? (jObj[Variables.e_vouchers.ToUpper().Replace(" ", "")]).ToString() : "");
                                }
                                else if (jTkn is JObject)
                                {
                                    getLedger_Obj((JObject)jTkn, gID, (jObj[Variables.e_master_id.ToUpper().Replace(" ", "")]).ToString(), (jObj[Variables.e_alter_id.ToUpper().Replace(" ", "")]).ToString(), guid, jObj.Property(Variables.e_vouchers.ToUpper().Replace(" ", "")) != null ? (jObj[Variables.e_vouchers.ToUpper().Replace(" ", "")]).ToString() : "");
                                }
                            }


                            // Item entries use the same array-or-object dispatch as the ledger
                            // entries above.
                            if (jObj.Property(Variables.e_item.ToUpper().Replace(" ", "")) != null)
                            {
                                JToken jTkn = JToken.Parse((jObj[Variables.e_item.ToUpper().Replace(" ", "")]).ToString());
                                if (jTkn is JArray)
                                {
                                    // Items receive the voucher's parent field, or an empty
                                    // string, instead of the voucher type that the ledger writer
                                    // gets.
                                    getItems((JArray)jTkn, jObj.Property(Variables.e_vch_parent.ToUpper().Replace(" ", "")) != null ? (jObj[Variables.e_vch_parent.ToUpper().Replace(" ", "")]).ToString() : "", gID, (jObj[Variables.e_master_id.ToUpper().Replace(" ", "")]).ToString(), (jObj[Variables.e_alter_id.ToUpper().Replace(" ", "")]).ToString(), guid);
                                }
                                else if (jTkn is JObject)
                                {

                                    getItems_Obj((JObject)jTkn, jObj.Property(Variables.e_vch_parent.ToUpper().Replace(" ", "")) != null ? (jObj[Variables.e_vch_parent.ToUpper().Replace(" ", "")]).ToString() : "", gID, (jObj[Variables.e_master_id.ToUpper().Replace(" ", "")]).ToString(), (jObj[Variables.e_alter_id.ToUpper().Replace(" ", "")]).ToString(), guid);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // The type is missing or not accepted: only the indexer is advanced. cont is
                    // set to 1 and is_cnl to 0, so the end of the method logs "inserted", commits
                    // and calls send_temp_sales even though no voucher row was written.
                    cont = 1;
                    is_cnl = 0;
                    string tmpQry0 = string.Empty;
                    string tmpId = (jObj[Variables.e_alter_id.ToUpper().Replace(" ", "")]).ToString().Replace("'", "''");
                    if (d_db.get_where(Variables.tb_indexer))
                    {
                        tmpQry0 = "UPDATE " + Variables.tb_indexer + " SET " + Variables.a + " = '" + tmpId + "'";
                        d_db.execute_non_query(tmpQry0);
                    }
                    else
                    {
                        tmpQry0 = "INSERT INTO " + Variables.tb_indexer + "(" + Variables.a + ") VALUES ('" + tmpId + "')";
                        d_db.execute_non_query(tmpQry0);
                    }
                }

                // Progress is marked complete before the outcome is decided, so it is reported for
                // failed inserts as well.
                setup_progress(1, 1);

                // Every branch sets cont to 1 except the regular path, where it holds the insert
                // result. This else-if chain is therefore decided by is_cnl, except when the
                // insert wrote nothing.
                if (cont > 0 && is_cnl == 0)
                {
                    this.cont = 1;
                    this.entered = 0;
                    error(company + " Voucher details were inserted", company);
                    d_db.commit();
                    // send_temp_sales runs only after the commit, so the imported rows are already
                    // saved when it is called. An exception it throws still lands in the catch
                    // block below.
                    send_temp_sales(company_nm, url, at);
                }
                else if(cont > 0 && is_cnl == 1)
                {
                    this.cont = 1;
                    this.entered = 0;
                    error(company + " voucher data moved to next index", company);
                    d_db.commit();
                    send_temp_sales(company_nm, url, at);
                }
                else
                {
                    // Reached only when the regular insert returned 0 or less. The commit still
                    // keeps any earlier delete and deleted-info update made for a replaced
                    // voucher.
                    d_db.commit();
                    error("Tally connection failed while importing voucher", company);
                }
            }
            catch (Exception e)
            {
                // this.cont records the failed outcome on the instance, and the rollback discards
                // every write made for this record.
                this.cont = 0;
                error("ERROR AT FI VOUCHER OBJ " + e.Message, company);
                d_db.rollback();
            }
        }
        /// <summary>
        /// Variant of voucher_info_obj with narrower steps. The type is read from the position key
        /// instead of EXPVIEW, and progress is not reported. The indexer keeps the larger of its
        /// stored master and alter ids. Most columns are written without formatValues, and nothing
        /// is called after the commit.
        /// </summary>
        void last_voucher_info_obj(JObject jObject, string guid, string company_nm, string url, int type)
        {
            int cont = 0;
            int rtn = 0, gID = 0, is_cnl = 0;
            string pUpload = string.Empty, tmpQry1 = string.Empty;
            Dictionary<string, string> _column = new Dictionary<string, string>();
            JObject _value = new JObject();
            try
            {
                JObject jObj = jObject;
                _mColumns.Clear();

                d_db.begin_transaction();
                // Acceptance is decided from the value of the position key. A missing key or a
                // rejected type goes to the final else, where only the indexer is advanced.
                if ((jObj.Property(Variables.e_vch_position.ToUpper().Replace(" ", "")) != null) && type_accept((jObj[Variables.e_vch_position.ToUpper().Replace(" ", "")]).ToString()))
                {
                    if (jObj.Property(Variables.e_is_cancel.ToUpper().Replace(" ", "")) != null && (jObj[Variables.e_is_cancel.ToUpper().Replace(" ", "")]).ToString().ToLower() == "yes")
                    {
                        string m = (jObj[Variables.e_master_id.ToUpper().Replace(" ", "")]).ToString();
                        delete_voucher(m, "2");
                        is_cnl = 1;
                        cont = 1;
                        string tmpQry0 = string.Empty;
                        if (d_db.get_where(Variables.tb_indexer))
                        {
                            string tid = (jObj[Variables.e_master_id.ToUpper().Replace(" ", "")]).ToString();
                            string tid1 = (jObj[Variables.e_alter_id.ToUpper().Replace(" ", "")]).ToString();
                            // Both ids are converted with Convert.ToInt32, so a non-numeric id
                            // throws and the record is rolled back. Example: stored m is 120 and
                            // the incoming master id is 118, so nothing changes; an incoming 125
                            // replaces the stored value with 125. Column a is compared separately
                            // in the same way.
                            if (Convert.ToInt32(tid) > Convert.ToInt32(d_db.get_single_value(Variables.tb_indexer, Variables.m, null, "0")))
                            {
                                tmpQry0 = "UPDATE " + Variables.tb_indexer + " SET " + Variables.m + " = '" + tid + "'";
                                d_db.execute_non_query(tmpQry0);
                            }

                            if (Convert.ToInt32(tid1) > Convert.ToInt32(d_db.get_single_value(Variables.tb_indexer, Variables.a, null, "0")))
                            {
                                tmpQry0 = "UPDATE " + Variables.tb_indexer + " SET " + Variables.a + " = '" + tid1 + "'";
                                d_db.execute_non_query(tmpQry0);
                            }
                        }
                        else
                        {
                            // First indexer row: both ids are stored with quotes doubled, and no
                            // comparison is made because there is nothing stored yet to compare
                            // with.
                            tmpQry0 = "INSERT INTO " + Variables.tb_indexer + "(" + Variables.m + ", " + Variables.a + ") VALUES ('" + (jObj[Variables.e_master_id.ToUpper().Replace(" ", "")]).ToString().Replace("'", "''") + "', '" + (jObj[Variables.e_alter_id.ToUpper().Replace(" ", "")]).ToString().Replace("'", "''") + "')";
                            d_db.execute_non_query(tmpQry0);
                        }
                    }
                    else if (jObj.Property(Variables.e_is_optional.ToUpper().Replace(" ", "")) != null && (jObj[Variables.e_is_optional.ToUpper().Replace(" ", "")]).ToString().ToLower() == "yes")
                    {
                        string m = (jObj[Variables.e_master_id.ToUpper().Replace(" ", "")]).ToString();
                        // Same steps as the cancelled branch, except for the delete code "3". Both
                        // branches set is_cnl to 1.
                        delete_voucher(m, "3");
                        is_cnl = 1;
                        cont = 1;
                        string tmpQry0 = string.Empty;
                        if (d_db.get_where(Variables.tb_indexer))
                        {
                            string tid = (jObj[Variables.e_master_id.ToUpper().Replace(" ", "")]).ToString();
                            string tid1 = (jObj[Variables.e_alter_id.ToUpper().Replace(" ", "")]).ToString();
                            if (Convert.ToInt32(tid) > Convert.ToInt32(d_db.get_single_value(Variables.tb_indexer, Variables.m, null, "0")))
                            {
                                tmpQry0 = "UPDATE " + Variables.tb_indexer + " SET " + Variables.m + " = '" + (jObj[Variables.e_master_id.ToUpper().Replace(" ", "")]).ToString() + "'";
                                d_db.execute_non_query(tmpQry0);
                            }

                            if (Convert.ToInt32(tid1) > Convert.ToInt32(d_db.get_single_value(Variables.tb_indexer, Variables.a, null, "0")))
                            {
                                tmpQry0 = "UPDATE " + Variables.tb_indexer + " SET " + Variables.a + " = '" + (jObj[Variables.e_alter_id.ToUpper().Replace(" ", "")]).ToString() + "'";
                                d_db.execute_non_query(tmpQry0);
                            }
                        }
                        else
                        {
                            tmpQry0 = "INSERT INTO " + Variables.tb_indexer + "(" + Variables.m + ", " + Variables.a + ") VALUES ('" + (jObj[Variables.e_master_id.ToUpper().Replace(" ", "")]).ToString().Replace("'", "''") + "', '" + (jObj[Variables.e_alter_id.ToUpper().Replace(" ", "")]).ToString().Replace("'", "''") + "')";
                            d_db.execute_non_query(tmpQry0);
                        }
                    }
                    else
                    {
                        // Regular path. Unlike voucher_info_obj, a replaced voucher is only
                        // deleted; no deleted-info row is updated.
                        is_cnl = 0;
                        _value = new JObject();
                        // The lookup value is the plain setValues result, without formatValues,
                        // which matches the master_id value written by this method's insert.
                        _value[Variables.master_id] = setValues(jObj, Variables.e_master_id);
                        if (d_db.get_where(Variables.tb_vouchers, _value))
                        {
                            string m = (jObj[Variables.e_master_id.ToUpper().Replace(" ", "")]).ToString();
                            delete_voucher(m, "4");
                        }
                        private_id = jObj.Property(Variables.e_party_id.ToUpper().Replace(" ", "")) != null ? (jObj[Variables.e_party_id.ToUpper().Replace(" ", "")]).ToString() : "0";
                        // Most columns here are stored as returned by setValues, formatDate or
                        // dt_to_m. Only the parent, name, guid and creation-time columns go
                        // through formatValues.
                        _mColumns.Add(Variables.vch_no, setValues(jObj, Variables.e_voucher_no));
                        _mColumns.Add(Variables.ref_no, setValues(jObj, Variables.e_ref_no));
                        _mColumns.Add(Variables.vch_date, formatDate(jObj, Variables.e_date));
                        pr_voucher_date = (jObj[Variables.e_date.ToUpper().Replace(" ", "")]).ToString();
                        _mColumns.Add(Variables.ref_date, formatDate(jObj, Variables.e_ref_date));
                        _mColumns.Add(Variables.vch_type, setValues(jObj, Variables.e_vouchers));
                        _mColumns.Add(Variables.vouc_parent, formatValues(jObj.Property(Variables.e_vch_position.ToUpper().Replace(" ", "")) != null ? get_vch_parent((jObj[Variables.e_vch_position.ToUpper().Replace(" ", "")]).ToString()) : ""));
                        _mColumns.Add(Variables.name, formatValues(d_db.get_primary_name("p",(jObj[Variables.e_party.ToUpper().Replace(" ", "")]).ToString(),private_id)));
                        _mColumns.Add(Variables.party_id, setValues(jObj, Variables.e_party_id));
                        _mColumns.Add(Variables.narration, setValues(jObj, Variables.e_narration));
                        _mColumns.Add(Variables.m_name, dt_to_m(jObj, Variables.e_date));
                        _mColumns.Add(Variables.parent, setValues(jObj, Variables.e_parent));
                        _mColumns.Add(Variables.amt, setValues(jObj, Variables.e_amount));
                        // is_deleted is stored as the plain setValues result, while the cancel and
                        // optional flags use setBoolValues.
                        _mColumns.Add(Variables.is_deleted, setValues(jObj, Variables.e_is_deleted));
                        _mColumns.Add(Variables.is_cancelled, setBoolValues(jObj, Variables.e_is_cancel));
                        _mColumns.Add(Variables.is_optional, setBoolValues(jObj, Variables.e_is_optional));
                        _mColumns.Add(Variables.guid, formatValues(guid));
                        _mColumns.Add(Variables.alter_id, setValues(jObj, Variables.e_alter_id));
                        _mColumns.Add(Variables.master_id, setValues(jObj, Variables.e_master_id));
                        _mColumns.Add(Variables.c_time, formatValues(DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss")));
                        // Only the core voucher columns are sent; none of the EXPVIEW, state,
                        // buyer, consignee or country columns written by voucher_info_obj are
                        // included.
                        rtn = d_db.insert(Variables.tb_vouchers, _mColumns);
                        if (rtn > 0)
                        {
                            cont = rtn;

                            // The new row id links the ledger and item rows to this voucher, as in
                            // voucher_info_obj.
                            gID = int.Parse(d_db.insert_id(Variables.tb_vouchers));
                            string tmpQry0 = string.Empty;
                            if (d_db.get_where(Variables.tb_indexer))
                            {
                                string tid = (jObj[Variables.e_master_id.ToUpper().Replace(" ", "")]).ToString();
                                string tid1 = (jObj[Variables.e_alter_id.ToUpper().Replace(" ", "")]).ToString();
                                // Each id moves the indexer forward only, using the integer
                                // comparison shown in the cancelled branch.
                                if (Convert.ToInt32(tid) > Convert.ToInt32(d_db.get_single_value(Variables.tb_indexer, Variables.m, null, "0")))
                                {
                                    tmpQry0 = "UPDATE " + Variables.tb_indexer + " SET " + Variables.m + " = '" + (jObj[Variables.e_master_id.ToUpper().Replace(" ", "")]).ToString() + "'";
                                    d_db.execute_non_query(tmpQry0);
                                }

                                if (Convert.ToInt32(tid1) > Convert.ToInt32(d_db.get_single_value(Variables.tb_indexer, Variables.a, null, "0")))
                                {
                                    tmpQry0 = "UPDATE " + Variables.tb_indexer + " SET " + Variables.a + " = '" + (jObj[Variables.e_alter_id.ToUpper().Replace(" ", "")]).ToString() + "'";
                                    d_db.execute_non_query(tmpQry0);
                                }
                            }
                            else
                            {
                                tmpQry0 = "INSERT INTO " + Variables.tb_indexer + "(" + Variables.m + ", " + Variables.a + ") VALUES ('" + (jObj[Variables.e_master_id.ToUpper().Replace(" ", "")]).ToString().Replace("'", "''") + "', '" + (jObj[Variables.e_alter_id.ToUpper().Replace(" ", "")]).ToString().Replace("'", "''") + "')";
                                d_db.execute_non_query(tmpQry0);
                            }
                            // Same array-or-object dispatch for ledger and then item entries as in
                            // voucher_info_obj.
                            if (jObj.Property(Variables.e_ledger.ToUpper().Replace(" ", "")) != null)
                            {
                                JToken jTkn = JToken.Parse((jObj[Variables.e_ledger.ToUpper().Replace(" ", "")]).ToString());
                                if (jTkn is JArray)
                                {
                                    getLedger((JArray)jTkn, gID, (jObj[Variables.e_master_id.ToUpper().Replace(" ", "")]).ToString(), (jObj[Variables.e_alter_id.ToUpper().Replace(" ", "")]).ToString(), guid, jObj.Property(Variables.e_vouchers.ToUpper().Replace(" ", "")) != null ? (jObj[Variables.e_vouchers.ToUpper().Replace(" ", "")]).ToString() : "");
                                }
                                else if (jTkn is JObject)
                                {
                                    getLedger_Obj((JObject)jTkn, gID, (jObj[Variables.e_master_id.ToUpper().Replace(" ", "")]).ToString(), (jObj[Variables.e_alter_id.ToUpper().Replace(" ", "")]).ToString(), guid, jObj.Property(Variables.e_vouchers.ToUpper().Replace(" ", "")) != null ? (jObj[Variables.e_vouchers.ToUpper().Replace(" ", "")]).ToString() : "");
                                }
                            }


                            if (jObj.Property(Variables.e_item.ToUpper().Replace(" ", "")) != null)
                            {
                                JToken jTkn = JToken.Parse((jObj[Variables.e_item.ToUpper().Replace(" ", "")]).ToString());
                                if (jTkn is JArray)
                                {
                                    getItems((JArray)jTkn, jObj.Property(Variables.e_vch_parent.ToUpper().Replace(" ", "")) != null ? (jObj[Variables.e_vch_parent.ToUpper().Replace(" ", "")]).ToString() : "", gID, (jObj[Variables.e_master_id.ToUpper().Replace(" ", "")]).ToString(), (jObj[Variables.e_alter_id.ToUpper().Replace(" ", "")]).ToString(), guid);
                                }
                                else if (jTkn is JObject)
                                {

                                    getItems_Obj((JObject)jTkn, jObj.Property(Variables.e_vch_parent.ToUpper().Replace(" ", "")) != null ? (jObj[Variables.e_vch_parent.ToUpper().Replace(" ", "")]).ToString() : "", gID, (jObj[Variables.e_master_id.ToUpper().Replace(" ", "")]).ToString(), (jObj[Variables.e_alter_id.ToUpper().Replace(" ", "")]).ToString(), guid);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // The type is missing or not accepted: no voucher is stored, but the indexer
                    // still moves forward and the record is treated as inserted.
                    cont = 1;
                    is_cnl = 0;
                    string tmpQry0 = string.Empty;
                    if (d_db.get_where(Variables.tb_indexer))
                    {
                        string tid = (jObj[Variables.e_master_id.ToUpper().Replace(" ", "")]).ToString();
                        string tid1 = (jObj[Variables.e_alter_id.ToUpper().Replace(" ", "")]).ToString();
                        if (Convert.ToInt32(tid) > Convert.ToInt32(d_db.get_single_value(Variables.tb_indexer, Variables.m, null, "0")))
                        {
                            tmpQry0 = "UPDATE " + Variables.tb_indexer + " SET " + Variables.m + " = '" + (jObj[Variables.e_master_id.ToUpper().Replace(" ", "")]).ToString() + "'";
                            d_db.execute_non_query(tmpQry0);
                        }

                        if (Convert.ToInt32(tid1) > Convert.ToInt32(d_db.get_single_value(Variables.tb_indexer, Variables.a, null, "0")))
                        {
                            tmpQry0 = "UPDATE " + Variables.tb_indexer + " SET " + Variables.a + " = '" + (jObj[Variables.e_alter_id.ToUpper().Replace(" ", "")]).ToString() + "'";
                            d_db.execute_non_query(tmpQry0);
                        }
                    }
                    else
                    {
                        tmpQry0 = "INSERT INTO " + Variables.tb_indexer + "(" + Variables.m + ", " + Variables.a + ") VALUES ('" + (jObj[Variables.e_master_id.ToUpper().Replace(" ", "")]).ToString().Replace("'", "''") + "', '" + (jObj[Variables.e_alter_id.ToUpper().Replace(" ", "")]).ToString().Replace("'", "''") + "')";
                        d_db.execute_non_query(tmpQry0);
                    }
                }
                // Same outcome rules as voucher_info_obj, but without resetting this.entered and
                // without calling send_temp_sales after the commit.
                if (cont > 0 && is_cnl == 0)
                {
                    this.cont = 1;
                    error(company + " Voucher details were inserted", company);
                    d_db.commit();
                }
                else if (cont > 0 && is_cnl == 1)
                {
                    this.cont = 1;
                    error(company + " voucher data moved to next index", company);
                    d_db.commit();
                }
                else
                {
                    // Reached only when the regular insert returned 0 or less. Any delete of an
                    // earlier copy is still committed.
                    d_db.commit();
                    error("Tally connection failed while importing voucher", company);
                }
            }
            catch (Exception e)
            {
                // The failure is recorded on the instance, and every write made for this record is
                // rolled back.
                this.cont = 0;
                error("ERROR AT LT VOUCHER OBJ " + e.Message, company);
                d_db.rollback();
            }
        }

        /// <summary>
        /// Filters the voucher types that are imported. It uses exact, case-sensitive matching
        /// against twelve names, so "sales" or "Sales " with a trailing space is rejected.
        /// </summary>
        bool type_accept(string type)
        {
            switch (type)
            {
                case "Sales":
                    return true;
                case "Purchase":
                    return true;
                case "Receipt":
                    return true;
                case "Payment":
                    return true;
                case "Sales Order":
                    return true;
                case "Purchase Order":
                    return true;
                case "Receipt Note":
                    return true;
                case "Delivery Note":
                    return true;
                case "Contra":
                    return true;
                case "Journal":
                    return true;
                case "Debit Note":
                    return true;
                case "Credit Note":
                    return true;
                // Any other string, including null, falls to the default case and is rejected. The
                // callers then only advance the indexer.
                default:
                    return false;
            }
        }
    }
}
