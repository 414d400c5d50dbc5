/*
 * Builds a JSON array of account groups from the local SQLite tables, each group carrying a nested
 * array of its GST detail rows. generate_post_groups chooses between an incremental query (groups
 * whose alter_id exceeds lst_alter_id) and a full one, reads every row into a JObject, and for
 * each row calls getGroupGst, which runs its own query on the shared manipulation object while the
 * outer reader stays open. The full list is chosen through the static Variables.has_changes flag,
 * which PostLedgerObjects sets when it finds changed ledgers, so the result depends on whether
 * ledgers were generated first in the same run.
 */
using Newtonsoft.Json.Linq;
using System.Data.SQLite;
using System.Windows.Forms;

namespace SolveVan.PostObjects
{
    class PostGroupObjects
    {
        DBManipulation manipulation;
        string lst_alter_id;
        bool is_vch_diff;
        /// <summary>
        /// is_vch_diff defaults to false, which keeps the plain incremental query unless
        /// has_changes is already set.
        /// </summary>
        internal PostGroupObjects(DBManipulation manipulation, string lst_alter_id, bool is_vch_diff = false)
        {
            this.manipulation = manipulation;
            this.lst_alter_id = lst_alter_id;
            this.is_vch_diff = is_vch_diff;
        }

        internal JArray generate_post_groups()
        {
            JArray json_array = new JArray();
            // The CAST gives the left side integer affinity, so SQLite turns the quoted
            // lst_alter_id into a number and compares numerically: with lst_alter_id "9", a row
            // with alter_id "10" is included, which a plain text comparison would reject.
            string query = "SELECT * FROM " + Variables.tb_groups + " WHERE CAST(" + Variables.alter_id + " AS INTEGER) > '" + sql_text(lst_alter_id) + "' ORDER BY  " + Variables.alter_id + " ASC ";

            if (is_vch_diff || Variables.has_changes)
            {
                query = "SELECT id FROM vouchers WHERE CAST(" + Variables.alter_id + " AS INTEGER) > '" + sql_text(lst_alter_id) + "' ORDER BY  " + Variables.alter_id + " ASC ";
                // All groups are sent if any voucher is newer than lst_alter_id or has_changes is
                // set. Otherwise an empty array comes back at once. The probe reader is closed
                // once checked.
                if (manipulation.query_has_rows(query) || Variables.has_changes)
                    query = "SELECT * FROM " + Variables.tb_groups + " ORDER BY  " + Variables.alter_id + " ASC ";
                else
                    return json_array;
            }

            SQLiteDataReader sqlite_datareader = manipulation.execute_query(query, null, "AND");

            if (sqlite_datareader.HasRows)
            {
                while (sqlite_datareader.Read())
                {
                    JObject json_obj = new JObject();
                    // Every column is read with ToString, so NULL values (DBNull) come out as
                    // empty strings rather than null in the JSON.
                    json_obj["name"] = sqlite_datareader["name"].ToString();
                    json_obj["alias_name"] = sqlite_datareader["alias_name"].ToString();
                    json_obj["parent"] = sqlite_datareader["parent"].ToString();
                    json_obj["parent_id"] = sqlite_datareader["parent_id"].ToString();
                    json_obj["p_hierarchy"] = sqlite_datareader["p_hierarchy"].ToString();
                    json_obj["primary_group"] = sqlite_datareader["primary_group"].ToString();
                    json_obj["primary_id"] = sqlite_datareader["primary_id"].ToString();
                    json_obj["reserved_name"] = sqlite_datareader["reserved_name"].ToString();
                    json_obj["isdeemedpositive"] = sqlite_datareader["isdeemedpositive"].ToString();
                    json_obj["depth"] = sqlite_datareader["depth"].ToString();
                    json_obj["opening_balance"] = sqlite_datareader["opening_balance"].ToString();
                    json_obj["closing_balance"] = sqlite_datareader["closing_balance"].ToString();
                    json_obj["debit_turnover"] = sqlite_datareader["debit_turnover"].ToString();
                    json_obj["credit_turnover"] = sqlite_datareader["credit_turnover"].ToString();
                    json_obj["master_id"] = sqlite_datareader["master_id"].ToString();
                    json_obj["alter_id"] = sqlite_datareader["alter_id"].ToString();
                    // One extra query runs per group row; master_id links the group to its GST
                    // rows.
                    json_obj["gst_details"] = getGroupGst(sqlite_datareader["master_id"].ToString());
                    json_array.Add(json_obj);
                }
            }

            sqlite_datareader.Close();
            return json_array;
        }

        private JArray getGroupGst(string master_id)
        {
            JArray json_array = new JArray();
            // type = 'LGroup' picks group rows out of the GST table that PostLedgerObjects reads
            // with type = 'Ledger'; from_date is cast to text and read through the s_from_date
            // alias, so its string form comes straight from the database.
            string query = "SELECT *,CAST(from_date as varchar) as s_from_date FROM " + Variables.tb_gst_details + " WHERE type = 'LGroup' AND master_id = '" + sql_text(master_id) + "' ";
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
                    json_obj["cess_qty"] = sqlite_datareader["cess_qty"].ToString();
                    json_array.Add(json_obj);
                }
            }

            sqlite_datareader.Close();
            return json_array;
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a '...' literal, e.g. O'Neil
        /// becomes O''Neil; null stays null and concatenates as an empty string, giving ''.
        /// </summary>
        private static string sql_text(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

    }
}
