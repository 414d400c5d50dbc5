/*
 * Selects godown stock rows to send, choosing one of three SQL queries from the constructor flag
 * and Variables.has_deleted_vouchers, and turns each row into a JObject of six string fields
 * inside a JArray.
 */
using Newtonsoft.Json.Linq;
using System.Data.SQLite;

namespace SolveVan.PostObjects {
    class PostGodownStocksObjects {
        private DBManipulation manipulation;
        private string lst_alter_id;
        private bool is_vch_diff;

        internal PostGodownStocksObjects(DBManipulation manipulation, string lst_alter_id, bool is_vch_diff = false) {
            this.manipulation = manipulation;
            this.lst_alter_id = lst_alter_id;
            this.is_vch_diff = is_vch_diff;
        }

        internal JArray generate_post_godown_stocks() {
            JArray data_array = new JArray();

            // By default only stock rows whose item, joined on stock_id = master_id, has an
            // integer alter_id above lst_alter_id are kept; with lst_alter_id 10, an item at 12 is
            // included and one at 9 is not.
            string command = "SELECT a.* FROM " + Variables.tb_godown_stock + " as a INNER JOIN " + Variables.tb_item + " AS b " +
                "ON a.stock_id = b.master_id WHERE CAST(b.alter_id AS INTEGER) > " + lst_alter_id;

            // is_vch_diff takes priority over has_deleted_vouchers; DISTINCT is needed because
            // several voucher batch rows can match one stock row on gn_id and stock_id.
            if(is_vch_diff == true) {
                command = "SELECT DISTINCT a.* FROM " + Variables.tb_godown_stock + " as a INNER JOIN " + Variables.tb_voucher_item_batch + " AS b " +
                "ON a.gn_id = b.gn_id AND a.stock_id = b.stock_id WHERE CAST(b.alter_id AS INTEGER) > " + lst_alter_id;
            }
            else if (Variables.has_deleted_vouchers == true) {
                // Deleted vouchers drop the alter_id filter and resend the whole table in id
                // order.
                command = "SELECT * FROM " + Variables.tb_godown_stock + " ORDER BY id";
            }
            SQLiteDataReader reader = manipulation.execute_query(command, null, "AND"); 

            if (reader.HasRows) {
                while (reader.Read()) {
                    JObject jObject = new JObject();
                    jObject["item_name"] = reader["item_name"].ToString();
                    jObject["stock_id"] = reader["stock_id"].ToString();
                    jObject["gn_name"] = reader["gn_name"].ToString();
                    jObject["gn_qty"] = reader["gn_qty"].ToString();
                    jObject["gn_value"] = reader["gn_value"].ToString();
                    jObject["gn_id"] = reader["gn_id"].ToString();
                    data_array.Add(jObject);
                }
            }
            reader.Close();
            return data_array;
        }
    }
}
