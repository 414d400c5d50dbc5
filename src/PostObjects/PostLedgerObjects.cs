/*
 * Builds a JSON array of ledgers from the local SQLite tables, each with nested arrays of its
 * bills and GST detail rows. generate_post_ledgers picks one of three queries, reads each ledger
 * row into a JObject with mostly same-named keys, and per row calls getLedgerBills and
 * getLedgerGst, each running its own query and closing its own reader while the outer one stays
 * open. Finding any ledger outside voucher-diff mode sets the static Variables.has_changes flag,
 * which PostGroupObjects reads to decide whether to send every group. This class only sets that
 * flag and never clears it.
 */
using Newtonsoft.Json.Linq;
using System.Data.SQLite;
using System.Windows.Forms;

namespace SolveVan.PostObjects
{
    class PostLedgerObjects
    {
        DBManipulation manipulation;
        string lst_alter_id;
        bool is_vch_diff;
        /// <summary>
        /// lst_alter_id is compared with the literal "DELETED" to choose a mode; otherwise it
        /// serves as the alter_id lower bound. is_vch_diff switches to the voucher-driven query.
        /// </summary>
        internal PostLedgerObjects(DBManipulation manipulation, string lst_alter_id, bool is_vch_diff = false)
        {
            this.manipulation = manipulation;
            this.lst_alter_id = lst_alter_id;
            this.is_vch_diff = is_vch_diff;
        }

        internal JArray generate_post_ledgers()
        {
            string query = string.Empty;
            JArray json_array = new JArray();

            // The "DELETED" mode ignores alter_id and returns each ledger that is a party to any
            // voucher_ledger row whose voucher has is_delivered = '1'; DISTINCT removes repeats
            // when a ledger appears on several such vouchers. Table names here are written out
            // rather than taken from Variables, and there is no ORDER BY.
            if (lst_alter_id == "DELETED")
            {
                query = "SELECT DISTINCT led.*,CAST(last_trans_date as varchar) as s_last_trans_date FROM ledger as led INNER JOIN voucher_ledger as a on a.party_id = led.master_id INNER JOIN vouchers as b on b.master_id = a.master_id and b.is_delivered = '1'";
            }
            else
            {
                // Incremental mode: the integer cast makes the comparison numeric, so with
                // lst_alter_id "99", alter_id "100" qualifies. last_trans_date is read as text
                // through the s_last_trans_date alias.
                query = "SELECT *,CAST(last_trans_date as varchar) as s_last_trans_date FROM " + Variables.tb_ledger + " WHERE CAST(" + Variables.alter_id + " AS INTEGER) > '" + sql_text(lst_alter_id) + "' ORDER BY  " + Variables.alter_id + " ASC ";
            }

            // Checked after the first choice, so is_vch_diff overrides both other modes, including
            // "DELETED".
            if (is_vch_diff)
            {
                // Selects ledgers named as party_id on voucher_ledger rows newer than
                // lst_alter_id, so a ledger is resent when a voucher touching it changes even if
                // the ledger itself did not; the IN subquery yields each ledger once however many
                // vouchers name it.
                query = " SELECT *,CAST(last_trans_date as varchar) as s_last_trans_date FROM " + Variables.tb_ledger + " as a WHERE a.master_id IN (SELECT DISTINCT party_id FROM " + Variables.tb_voucher_ledger + " WHERE CAST(alter_id as INTEGER)> '" + sql_text(lst_alter_id) + "') ORDER BY  a." + Variables.alter_id + " ASC ";
            }

            SQLiteDataReader sqlite_datareader = manipulation.execute_query(query, null, "AND");

            if (sqlite_datareader.HasRows)
            {
                // Voucher-diff results do not count as ledger changes; any other mode with at
                // least one row, including "DELETED", marks has_changes so later group generation
                // sends the full group list.
                if (!is_vch_diff)
                    Variables.has_changes = true;

                while (sqlite_datareader.Read())
                {
                    JObject json_obj = new JObject();
                    // Column values go through ToString, so NULLs become empty strings in the
                    // JSON.
                    json_obj["cus_name"] = sqlite_datareader["cus_name"].ToString();
                    json_obj["alias_name"] = sqlite_datareader["alias_name"].ToString();
                    json_obj["cus_group"] = sqlite_datareader["cus_group"].ToString();
                    json_obj["parent"] = sqlite_datareader["parent"].ToString();
                    json_obj["parent_id"] = sqlite_datareader["parent_id"].ToString();
                    json_obj["primary_group"] = sqlite_datareader["primary_group"].ToString();
                    json_obj["primary_group_id"] = sqlite_datareader["primary_group_id"].ToString();
                    json_obj["p_hierarchy"] = sqlite_datareader["p_hierarchy"].ToString();
                    json_obj["ledger_type"] = sqlite_datareader["ledger_type"].ToString();
                    json_obj["is_billwise_on"] = sqlite_datareader["is_billwise_on"].ToString();
                    json_obj["phone_no"] = sqlite_datareader["phone_no"].ToString();
                    json_obj["mobile_no"] = sqlite_datareader["mobile_no"].ToString();
                    json_obj["contact_person"] = sqlite_datareader["contact_person"].ToString();
                    json_obj["email"] = sqlite_datareader["email"].ToString();
                    json_obj["cc"] = sqlite_datareader["cc"].ToString();
                    json_obj["gst_no"] = sqlite_datareader["gst_no"].ToString();
                    json_obj["ledger_pan"] = sqlite_datareader["ledger_pan"].ToString();
                    json_obj["address"] = sqlite_datareader["address"].ToString();
                    json_obj["pincode"] = sqlite_datareader["pincode"].ToString();
                    json_obj["add_state"] = sqlite_datareader["add_state"].ToString();
                    json_obj["state_code"] = sqlite_datareader["state_code"].ToString();
                    json_obj["country"] = sqlite_datareader["country"].ToString();
                    json_obj["credit_days"] = sqlite_datareader["credit_days"].ToString();
                    json_obj["credit_limit"] = sqlite_datareader["credit_limit"].ToString();
                    json_obj["bank_acc_no"] = sqlite_datareader["bank_acc_no"].ToString();
                    json_obj["bank_ifs_code"] = sqlite_datareader["bank_ifs_code"].ToString();
                    json_obj["bank_branch"] = sqlite_datareader["bank_branch"].ToString();
                    json_obj["bank_holder_name"] = sqlite_datareader["bank_holder_name"].ToString();
                    json_obj["opening_balance"] = sqlite_datareader["opening_balance"].ToString();
                    json_obj["closing_balance"] = sqlite_datareader["closing_balance"].ToString();
                    json_obj["debit_turnover"] = sqlite_datareader["debit_turnover"].ToString();
                    json_obj["credit_turnover"] = sqlite_datareader["credit_turnover"].ToString();
                    // last_trans_date is filled from the text alias, not the raw column.
                    json_obj["last_trans_date"] = sqlite_datareader["s_last_trans_date"].ToString();
                    json_obj["head_of_gst"] = sqlite_datareader["head_of_gst"].ToString();
                    json_obj["gst_tax"] = sqlite_datareader["gst_tax"].ToString();
                    json_obj["gst_appropriate"] = sqlite_datareader["gst_appropriate"].ToString();
                    json_obj["appropriate_for"] = sqlite_datareader["appropriate_for"].ToString();
                    json_obj["rounding_limit"] = sqlite_datareader["rounding_limit"].ToString();
                    // The JSON key vat_dealer_type is filled from the column vat_dealer_nature;
                    // the names differ here, so renaming one side alone breaks the mapping.
                    json_obj["vat_dealer_type"] = sqlite_datareader["vat_dealer_nature"].ToString();
                    json_obj["rounding_method"] = sqlite_datareader["rounding_method"].ToString();
                    json_obj["gst_alloc_type"] = sqlite_datareader["gst_alloc_type"].ToString();
                    json_obj["master_id"] = sqlite_datareader["master_id"].ToString();
                    json_obj["alter_id"] = sqlite_datareader["alter_id"].ToString();
                    json_obj["price_list"] = sqlite_datareader["price_list"].ToString();
                    json_obj["usr_lat"] = sqlite_datareader["usr_lat"].ToString();
                    json_obj["usr_long"] = sqlite_datareader["usr_long"].ToString();
                    json_obj["tax_type"] = sqlite_datareader["tax_type"].ToString();
                    json_obj["bank_info"] = sqlite_datareader["bank_info"].ToString();
                    // Two extra queries run per ledger row, both keyed by its master_id.
                    json_obj["bills"] = getLedgerBills(sqlite_datareader["master_id"].ToString());
                    json_obj["gst_details"] = getLedgerGst(sqlite_datareader["master_id"].ToString());
                    json_array.Add(json_obj);
                }
            }

            sqlite_datareader.Close();
            return json_array;
        }

        private JArray getLedgerBills(string master_id)
        {
            JArray json_array = new JArray();
            // Bills are taken where under = 'Ledger' and party_id equals the ledger's master_id;
            // both dates are cast to text and aliased back to their own names, which the reader
            // below looks up.
            string query = "SELECT bill_no,bill_id,cast(bill_date as varchar) bill_date,bill_type,cast(due_date as varchar) due_date,amt FROM " + Variables.tb_voucher_bills + " WHERE under = 'Ledger' AND party_id = '" + sql_text(master_id) + "' ";
            SQLiteDataReader sqlite_datareader = manipulation.execute_query(query, null, "AND");

            if (sqlite_datareader.HasRows)
            {
                while (sqlite_datareader.Read())
                {
                    JObject json_obj = new JObject();
                    json_obj["bill_no"] = sqlite_datareader["bill_no"].ToString();
                    json_obj["bill_date"] = sqlite_datareader["bill_date"].ToString();
                    json_obj["bill_type"] = sqlite_datareader["bill_type"].ToString();
                    json_obj["due_date"] = sqlite_datareader["due_date"].ToString();
                    json_obj["amt"] = sqlite_datareader["amt"].ToString();
                    json_array.Add(json_obj);
                }
            }

            sqlite_datareader.Close();
            return json_array;
        }

        private JArray getLedgerGst(string master_id)
        {
            JArray json_array = new JArray();
            // Uses the same GST table as group generation, filtered to type = 'Ledger'; unlike the
            // group version, this row set leaves cess_qty out of the JSON.
            string query = "SELECT *,cast(from_date as varchar) s_from_date FROM " + Variables.tb_gst_details + " WHERE type = 'Ledger' AND master_id = '" + sql_text(master_id) + "' ";
            SQLiteDataReader sqlite_datareader = manipulation.execute_query(query, null, "AND");

            if (sqlite_datareader.HasRows)
            {
                while (sqlite_datareader.Read())
                {
                    JObject json_obj = new JObject();
                    json_obj["from_date"] = sqlite_datareader["s_from_date"].ToString();
                    json_obj["hsn_code"] = sqlite_datareader["hsn_code"].ToString();
                    json_obj["hsn_desc"] = sqlite_datareader["hsn_desc"].ToString();
                    json_obj["taxability"] = sqlite_datareader["taxability"].ToString();
                    json_obj["gst_nature"] = sqlite_datareader["gst_nature"].ToString();
                    json_obj["is_non_gst"] = sqlite_datareader["is_non_gst"].ToString();
                    json_obj["state"] = sqlite_datareader["state"].ToString();
                    json_obj["cgst"] = sqlite_datareader["cgst"].ToString();
                    json_obj["sgst"] = sqlite_datareader["sgst"].ToString();
                    json_obj["igst"] = sqlite_datareader["igst"].ToString();
                    json_obj["cess"] = sqlite_datareader["cess"].ToString();
                    json_array.Add(json_obj);
                }
            }

            sqlite_datareader.Close();
            return json_array;
        }

        /// <summary>
        /// Doubles single quotes for use inside a quoted SQL literal, e.g. Ram's becomes Ram''s;
        /// null passes through and concatenates as nothing.
        /// </summary>
        private static string sql_text(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

    }
}
