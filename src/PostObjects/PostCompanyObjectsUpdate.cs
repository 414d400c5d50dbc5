/*
 * Reads the company row whose id matches the stored local id, decrypts every selected column with
 * the CRHelper built in the constructor, and returns the values as JSON objects in a JArray. The
 * constructor fixes the database handle, the id used in the WHERE clause and the decryption key.
 * generate_post_company keeps no state between calls, so it can run repeatedly on one instance.
 */
using Newtonsoft.Json.Linq;
using System.Data.SQLite;

namespace SolveVan.PostObjects {
    class PostCompanyObjectsUpdate {
        private DCBManipulation manipulation;
        private CRHelper helper;
        private string local_company_id;

        internal PostCompanyObjectsUpdate(DCBManipulation manipulation, string local_compaany_id) {
            this.manipulation = manipulation;
            this.local_company_id = local_compaany_id;
            // The key comes from NewDetails.generate_key() once per instance, so every column
            // decrypted in generate_post_company uses that one key.
            this.helper = new CRHelper(NewDetails.generate_key());
        }

        /// <summary>
        /// generate post company
        /// </summary>
        /// <returns></returns>
        internal JArray generate_post_company() {
            JArray data_array = new JArray();

            // The four date columns are cast to varchar and given an s_ prefix, so the reader
            // below fetches their text forms under s_from_date, s_last_trans_date, s_books_from
            // and s_books_to rather than the raw columns that SELECT * also returns.
            string command = "SELECT *,CAST(from_date as varchar) s_from_date,CAST(last_trans_date as varchar) s_last_trans_date," +
                "CAST(books_from as varchar) s_books_from,CAST(books_to as varchar) s_books_to " +
                    "FROM " + Variables.tb_company + " WHERE id=" + local_company_id;
            SQLiteDataReader reader = manipulation.execute_query(command, null);

            if (reader.HasRows) {
                // Each matching row adds one JObject; with no row for the id the method returns an
                // empty JArray.
                while (reader.Read()) {
                    JObject jObject = new JObject();
                    jObject["company_name"] = helper.Decrypt(reader["company_name"].ToString());
                    jObject["guid"] = helper.Decrypt(reader["guid"].ToString());
                    jObject["basic_name"] = helper.Decrypt(reader["basic_name"].ToString());
                    jObject["comp_state"] = helper.Decrypt(reader["comp_state"].ToString());
                    // From here on the JSON keys drop the s_ prefix, so consumers see from_date
                    // and the others holding the decrypted text of the cast value.
                    jObject["from_date"] = helper.Decrypt(reader["s_from_date"].ToString());
                    jObject["last_trans_date"] = helper.Decrypt(reader["s_last_trans_date"].ToString());
                    jObject["books_from"] = helper.Decrypt(reader["s_books_from"].ToString());
                    jObject["books_to"] = helper.Decrypt(reader["s_books_to"].ToString());
                    jObject["gst_no"] = helper.Decrypt(reader["gst_no"].ToString());
                    jObject["add_1"] = helper.Decrypt(reader["add_1"].ToString());
                    jObject["add_2"] = helper.Decrypt(reader["add_2"].ToString());
                    jObject["add_3"] = helper.Decrypt(reader["add_3"].ToString());
                    jObject["add_4"] = helper.Decrypt(reader["add_4"].ToString());
                    jObject["add_5"] = helper.Decrypt(reader["add_5"].ToString());
                    jObject["website"] = helper.Decrypt(reader["website"].ToString());
                    jObject["email"] = helper.Decrypt(reader["email"].ToString());
                    jObject["mobile_no"] = helper.Decrypt(reader["mobile_no"].ToString());
                    jObject["phone_no"] = helper.Decrypt(reader["phone_no"].ToString());
                    jObject["country"] = helper.Decrypt(reader["country"].ToString());
                    jObject["pincode"] = helper.Decrypt(reader["pincode"].ToString());
                    jObject["corporateidentityno"] = helper.Decrypt(reader["corporateidentityno"].ToString());
                    jObject["cur_symbol"] = helper.Decrypt(reader["cur_symbol"].ToString());
                    jObject["cur_name"] = helper.Decrypt(reader["cur_name"].ToString());
                    jObject["vch_master"] = helper.Decrypt(reader["vch_master"].ToString());
                    jObject["vch_alter"] = helper.Decrypt(reader["vch_alter"].ToString());
                    jObject["ledger_alter"] = helper.Decrypt(reader["ledger_alter"].ToString());
                    jObject["master_id"] = helper.Decrypt(reader["master_id"].ToString());
                    jObject["unique_id"] = helper.Decrypt(reader["unique_id"].ToString());
                    jObject["version"] = helper.Decrypt(reader["version"].ToString());
                    data_array.Add(jObject);
                }
            }
            // The reader is closed only after the loop has copied every row into the array; the
            // JSON objects keep no link to it.
            reader.Close();
            return data_array;
        }
    }
}
