/*
 * Builds a JSON array of every voucher type row in the local SQLite table, one JObject per row,
 * ordered by alter_id.
 */
using System.Windows.Forms;
using System.Data.SQLite;
using Newtonsoft.Json.Linq;

namespace SolveVan.PostObjects
{
    class PostVoucherTypeObjects
    {
        DBManipulation manipulation;
        string lst_alter_id;

        /// <summary>
        /// Unlike the group and ledger builders, this constructor takes no is_vch_diff flag.
        /// </summary>
        internal PostVoucherTypeObjects(DBManipulation manipulation, string lst_alter_id)
        {
            this.manipulation = manipulation;
            this.lst_alter_id = lst_alter_id;
        }

        internal JArray generate_post_vouchertype()
        {
            JArray json_array = new JArray();
            // No alter_id filter is applied, so every voucher type is returned on each call.
            string query = "SELECT * FROM " + Variables.tb_voucher_type + " ORDER BY  " + Variables.alter_id + " ASC ";
            SQLiteDataReader sqlite_datareader = manipulation.execute_query(query, null, "AND");

            if (sqlite_datareader.HasRows)
            {
                while (sqlite_datareader.Read())
                {
                    JObject json_obj = new JObject();
                    // ToString turns NULL columns into empty strings, so every key is present as a
                    // string.
                    json_obj["name"] = sqlite_datareader["name"].ToString();
                    json_obj["alias_name"] = sqlite_datareader["alias_name"].ToString();
                    json_obj["parent"] = sqlite_datareader["parent"].ToString();
                    json_obj["parent_id"] = sqlite_datareader["parent_id"].ToString();
                    json_obj["reserved_name"] = sqlite_datareader["reserved_name"].ToString();
                    json_obj["sort_position"] = sqlite_datareader["sort_position"].ToString();
                    json_obj["is_pos"] = sqlite_datareader["is_pos"].ToString();
                    json_obj["total_vouchers"] = sqlite_datareader["total_vouchers"].ToString();
                    json_obj["cancelled"] = sqlite_datareader["cancelled"].ToString();
                    json_obj["master_id"] = sqlite_datareader["master_id"].ToString();
                    json_obj["alter_id"] = sqlite_datareader["alter_id"].ToString();
                    json_array.Add(json_obj);
                }
            }

            // The reader is closed before returning; with no rows the array comes back empty.
            sqlite_datareader.Close();
            return json_array;
        }
    }
}
