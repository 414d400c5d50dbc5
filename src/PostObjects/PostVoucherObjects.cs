/*
 * Builds a nested JSON array of vouchers from local SQLite tables, one page at a time, for records
 * whose alter id is past a given value. generate_post_voucher reads the voucher headers and, for
 * each row, calls the ledger and item readers with its master_id. The ledger reader in turn calls
 * the bill and bank readers for each ledger row, and the item reader calls the batch reader for
 * each item row. Each child query runs while its parent reader is still open, so a voucher's whole
 * tree is built before the next header row is read. Every column value is written to the JSON as a
 * string.
 */
using Newtonsoft.Json.Linq;
using System;

namespace SolveVan.PostObjects
{
    /// <summary>
    /// Holds the paging inputs for one export; the same instance can be asked for its page any
    /// number of times, since no state changes after construction.
    /// </summary>
    class PostVoucherObjects
    {
        /// <summary>
        /// Query helper used by every reader method.
        /// </summary>
        private DBManipulation manipulation;
        /// <summary>
        /// Both are kept as strings because they are only ever concatenated into SQL text.
        /// </summary>
        string lst_alter_id, start_limit;
        /// <summary>
        /// start_limit arrives as an int, so its string form can only hold digits and an optional
        /// minus sign when placed in the LIMIT clause.
        /// </summary>
        internal PostVoucherObjects(DBManipulation manipulation,string lst_alter_id,int start_limit)
        {
            this.manipulation = manipulation;
            this.lst_alter_id = lst_alter_id;
            this.start_limit = start_limit.ToString();
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal, e.g. a'b
        /// becomes a''b; null stays null, which string concatenation then treats as empty.
        /// </summary>
        private static string sql_text(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Returns an empty array when no voucher lies past lst_alter_id in the requested window,
        /// so callers can stop paging on an empty result.
        /// </summary>
        internal JArray generate_post_voucher()
        {
            JArray my_array = new JArray();
            // SQLite reads LIMIT a , b as offset a, count b: with start_limit 200 and a transfer
            // limit of 100, rows 201 to 300 past lst_alter_id are returned, ordered by alter id as
            // an integer so that 10 sorts after 9. The dates are also selected as text aliases so
            // their stored form is exported.
            string CheckQuery = "SELECT * ,CAST(vch_date as varchar) s_vch_date,CAST(ref_date as varchar) s_ref_date FROM " + Variables.tb_vouchers +
                " WHERE CAST(" + Variables.alter_id + " AS INTEGER) > '" + sql_text(lst_alter_id) + "' ORDER BY CAST(" + Variables.alter_id + " AS INTEGER) LIMIT " + start_limit + " , " + NewDetails.transfer_limit;
            System.Data.SQLite.SQLiteDataReader sql_reader = manipulation.execute_query(CheckQuery, null, "AND");
            // HasRows is checked before looping, but Read alone would also end at once on an empty
            // result.
            if (sql_reader.HasRows)
            {
                while (sql_reader.Read())
                {
                    JObject my_obj = new JObject();
                    // ToString on a DBNull column value yields an empty string, so NULL columns
                    // are exported as "" rather than as JSON null.
                    my_obj["vch_no"] = sql_reader["vch_no"].ToString();
                    my_obj["ref_no"] = sql_reader["ref_no"].ToString();
                    // The cast aliases are read here, not the raw date columns.
                    my_obj["vch_date"] = sql_reader["s_vch_date"].ToString();
                    my_obj["ref_date"] = sql_reader["s_ref_date"].ToString();
                    my_obj["vch_type"] = sql_reader["vch_type"].ToString();
                    my_obj["vouc_parent"] = sql_reader["vouc_parent"].ToString();
                    my_obj["vchtype_reserved_name"] = sql_reader["vchtype_reserved_name"].ToString();
                    my_obj["vtype_id"] = sql_reader["vtype_id"].ToString();
                    my_obj["sort_position"] = sql_reader["sort_position"].ToString();
                    my_obj["name"] = sql_reader["name"].ToString();
                    my_obj["parent"] = sql_reader["parent"].ToString();
                    my_obj["party_id"] = sql_reader["party_id"].ToString();
                    my_obj["amt"] = sql_reader["amt"].ToString();
                    my_obj["m_name"] = sql_reader["m_name"].ToString();
                    my_obj["narration"] = sql_reader["narration"].ToString();
                    my_obj["buyer_info"] = sql_reader["buyer_info"].ToString();
                    my_obj["consignee_info"] = sql_reader["consignee_info"].ToString();
                    my_obj["combine_info"] = sql_reader["combine_info"].ToString();
                    my_obj["consignee_state"] = sql_reader["consignee_state"].ToString();
                    my_obj["tod_info"] = sql_reader["tod_info"].ToString();
                    my_obj["country"] = sql_reader["country"].ToString();
                    my_obj["state"] = sql_reader["state"].ToString();
                    my_obj["state_code"] = sql_reader["state_code"].ToString();
                    my_obj["supply_state"] = sql_reader["supply_state"].ToString();
                    my_obj["supply_state_code"] = sql_reader["supply_state_code"].ToString();
                    my_obj["consignee_state_code"] = sql_reader["consignee_state_code"].ToString();
                    my_obj["additional_info"] = sql_reader["additional_info"].ToString();
                    my_obj["is_optional"] = sql_reader["is_optional"].ToString();
                    my_obj["is_cancelled"] = sql_reader["is_cancelled"].ToString();
                    my_obj["is_post_dated"] = sql_reader["is_post_dated"].ToString();
                    my_obj["is_mobile_entry"] = sql_reader["is_mobile_entry"].ToString();
                    my_obj["mobile_user"] = sql_reader["mobile_user"].ToString();
                    my_obj["sales_user"] = sql_reader["sales_user"].ToString();
                    my_obj["exp_view"] = sql_reader["exp_view"].ToString();
                    my_obj["master_id"] = sql_reader["master_id"].ToString();
                    my_obj["alter_id"] = sql_reader["alter_id"].ToString();
                    // Both child lookups key on this voucher's master_id and run before the next
                    // header row is read.
                    my_obj["voucher_ledger"] = getLedgerDetails(sql_reader["master_id"].ToString());
                    my_obj["voucher_items"] = getItemDetails(sql_reader["master_id"].ToString());
                    my_array.Add(my_obj);
                }
            }
            // Closed only after every nested reader has finished and been closed.
            sql_reader.Close();
            return my_array;

        }

        /// <summary>
        /// Collects every ledger row of one voucher, each carrying its own bill and bank arrays.
        /// </summary>
        private JArray getLedgerDetails(String master_id)
        {
            JArray ledger_array = new JArray();
            // No ORDER BY is given, so ledger order is whatever SQLite returns.
            string CheckQuery = "SELECT * FROM " + Variables.tb_voucher_ledger + " WHERE master_id = '" + sql_text(master_id) + "' ";
            System.Data.SQLite.SQLiteDataReader sql_reader = manipulation.execute_query(CheckQuery, null, "AND");
            if (sql_reader.HasRows)
            {
                while (sql_reader.Read())
                {
                    JObject my_obj = new JObject();
                    my_obj["l_name"] = sql_reader["l_name"].ToString();
                    my_obj["party_id"] = sql_reader["party_id"].ToString();
                    my_obj["l_amt"] = sql_reader["l_amt"].ToString();
                    my_obj["tax_type"] = sql_reader["tax_type"].ToString();
                    my_obj["gst_header"] = sql_reader["gst_header"].ToString();
                    my_obj["invoice_rate"] = sql_reader["invoice_rate"].ToString();
                    // Bills and bank rows hang off this ledger row's id, not off the voucher, so
                    // two ledgers of one voucher never share children.
                    my_obj["voucher_bills"] = getVoucherBills(master_id, sql_reader["id"].ToString());
                    my_obj["voucher_bank"] = getBankDetails(master_id,sql_reader["id"].ToString());
                    ledger_array.Add(my_obj);
                }
            }
            sql_reader.Close();
            return ledger_array;
        }

        /// <summary>
        /// Returns the bank rows tied to one ledger row; master_id is not part of the filter.
        /// </summary>
        private JArray getBankDetails(String master_id, string ledger_insert_id)
        {
            JArray bank_array = new JArray();
            // The filter uses only the ledger row id, so the rows found depend on that id alone.
            string CheckQuery = "SELECT * FROM " + Variables.tb_voucher_bank + " WHERE ledger_id = '" + sql_text(ledger_insert_id) + "' ";
            System.Data.SQLite.SQLiteDataReader sql_reader = manipulation.execute_query(CheckQuery, null, "AND");
            if (sql_reader.HasRows)
            {
                while (sql_reader.Read())
                {
                    JObject my_obj = new JObject();
                    my_obj["alloc_name"] = sql_reader["alloc_name"].ToString();
                    my_obj["acc_no"] = sql_reader["acc_no"].ToString();
                    my_obj["bank_name"] = sql_reader["bank_name"].ToString();
                    my_obj["name"] = sql_reader["name"].ToString();
                    my_obj["ifsc"] = sql_reader["ifsc"].ToString();
                    my_obj["branch"] = sql_reader["branch"].ToString();
                    my_obj["cheque_no"] = sql_reader["cheque_no"].ToString();
                    my_obj["cheque_date"] = sql_reader["cheque_date"].ToString();
                    my_obj["transaction_type"] = sql_reader["transaction_type"].ToString();
                    my_obj["payment_favouring"] = sql_reader["payment_favouring"].ToString();
                    my_obj["party_id"] = sql_reader["party_id"].ToString();
                    bank_array.Add(my_obj);
                }
            }
            sql_reader.Close();
            return bank_array;
        }

        /// <summary>
        /// Returns the bill rows tied to one ledger row, limited to those whose under column is
        /// 'v'.
        /// </summary>
        private JArray getVoucherBills(String master_id, string ledger_insert_id)
        {
            JArray ledger_array = new JArray();
            // Bill and due dates are cast to text as in the header query; rows with any other
            // under value are left out even when their bill_ledger_id matches.
            string CheckQuery = "SELECT *,CAST(bill_date as varchar) s_bill_date,CAST(due_date as varchar) s_due_date FROM " + Variables.tb_voucher_bills +
                " WHERE under = 'v' AND bill_ledger_id = '" + sql_text(ledger_insert_id) + "' ";
            System.Data.SQLite.SQLiteDataReader sql_reader = manipulation.execute_query(CheckQuery, null, "AND");
            if (sql_reader.HasRows)
            {
                while (sql_reader.Read())
                {
                    JObject my_obj = new JObject();
                    my_obj["bill_id"] = sql_reader["bill_id"].ToString();
                    my_obj["bill_no"] = sql_reader["bill_no"].ToString();
                    my_obj["bill_date"] = sql_reader["s_bill_date"].ToString();
                    my_obj["bill_type"] = sql_reader["bill_type"].ToString();
                    my_obj["due_date"] = sql_reader["s_due_date"].ToString();
                    my_obj["party_id"] = sql_reader["party_id"].ToString();
                    my_obj["amt"] = sql_reader["amt"].ToString();
                    ledger_array.Add(my_obj);
                }
            }
            sql_reader.Close();
            return ledger_array;

        }

        /// <summary>
        /// Collects every item row of one voucher, each with its batch rows nested under
        /// voucher_item_batch.
        /// </summary>
        private JArray getItemDetails(String master_id)
        {
            JArray item_array = new JArray();
            // The column is written Master_id here; SQLite matches column names without regard to
            // case, so this is the same master_id column the other queries use.
            string CheckQuery = "SELECT * FROM " + Variables.tb_voucher_items + " WHERE Master_id='" + sql_text(master_id) + "'";
            System.Data.SQLite.SQLiteDataReader sql_reader = manipulation.execute_query(CheckQuery, null, "AND");
            if (sql_reader.HasRows)
            {
                while (sql_reader.Read())
                {
                    JObject my_obj = new JObject();
                    my_obj["item_name"] = sql_reader["item_name"].ToString();
                    my_obj["item_group"] = sql_reader["item_group"].ToString();
                    my_obj["stock_id"] = sql_reader["stock_id"].ToString();
                    my_obj["ledger_id"] = sql_reader["ledger_id"].ToString();
                    my_obj["actual_qty"] = sql_reader["actual_qty"].ToString();
                    my_obj["item_qty"] = sql_reader["item_qty"].ToString();
                    my_obj["item_rate"] = sql_reader["item_rate"].ToString();
                    my_obj["mrp_rate"] = sql_reader["mrp_rate"].ToString();
                    my_obj["item_hsn"] = sql_reader["item_hsn"].ToString();
                    my_obj["item_gst"] = sql_reader["item_gst"].ToString();
                    my_obj["dis_rate"] = sql_reader["dis_rate"].ToString();
                    my_obj["dis_amt"] = sql_reader["dis_amt"].ToString();
                    my_obj["dis_qamt"] = sql_reader["dis_qamt"].ToString();
                    my_obj["stock_account"] = sql_reader["stock_account"].ToString();
                    my_obj["item_invoice_price"] = sql_reader["item_invoice_price"].ToString();
                    my_obj["bud"] = sql_reader["bud"].ToString();
                    // The item row's own id is passed so the batch query can match it against
                    // item_id.
                    my_obj["voucher_item_batch"] = getItemBatchDetails(master_id, sql_reader["id"].ToString());
                    item_array.Add(my_obj);
                }
            }
            sql_reader.Close();
            return item_array;
        }

        /// <summary>
        /// Returns the batch rows of one item, matched on both the voucher's master_id and the item
        /// row id, so a batch is found only when both agree.
        /// </summary>
        private JArray getItemBatchDetails(String master_id, string insert_id)
        {
            JArray item_array = new JArray();
            // All four date columns are cast to text under s_ aliases, and those aliases are what
            // the loop below exports under the plain date names.
            string CheckQuery = "SELECT *,CAST(order_due_date as Varchar) s_order_due_date,CAST(prec_date as Varchar) s_prec_date,CAST(mf_date as Varchar) s_mf_date,CAST(ex_date as Varchar) s_ex_date FROM " + Variables.tb_voucher_item_batch + " WHERE master_id = '" + sql_text(master_id) + "' AND item_id='" + sql_text(insert_id) + "' ";
            System.Data.SQLite.SQLiteDataReader sql_reader = manipulation.execute_query(CheckQuery, null, "AND");
            if (sql_reader.HasRows)
            {
                while (sql_reader.Read())
                {
                    JObject my_obj = new JObject();
                    my_obj["gn_name"] = sql_reader["gn_name"].ToString();
                    my_obj["gn_id"] = sql_reader["gn_id"].ToString();
                    my_obj["batch_name"] = sql_reader["batch_name"].ToString();
                    my_obj["dest_gn_name"] = sql_reader["dest_gn_name"].ToString();
                    my_obj["dest_gn_id"] = sql_reader["dest_gn_id"].ToString();
                    my_obj["stock_id"] = sql_reader["stock_id"].ToString();
                    my_obj["order_id"] = sql_reader["order_id"].ToString();
                    my_obj["track_id"] = sql_reader["track_id"].ToString();
                    my_obj["order_due_date"] = sql_reader["s_order_due_date"].ToString();
                    my_obj["bb_qty"] = sql_reader["bb_qty"].ToString();
                    my_obj["ba_qty"] = sql_reader["ba_qty"].ToString();
                    my_obj["amt"] = sql_reader["amt"].ToString();
                    my_obj["prec_qty"] = sql_reader["prec_qty"].ToString();
                    my_obj["prec_date"] = sql_reader["s_prec_date"].ToString();
                    my_obj["prec_reason"] = sql_reader["prec_reason"].ToString();
                    my_obj["mf_date"] = sql_reader["s_mf_date"].ToString();
                    my_obj["ex_date"] = sql_reader["s_ex_date"].ToString();
                    item_array.Add(my_obj);
                }
            }
            // An item with no batch rows gets an empty array rather than a missing key.
            sql_reader.Close();
            return item_array;
        }
    }
}
