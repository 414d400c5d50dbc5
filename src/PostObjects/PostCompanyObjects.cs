/*
 * Reads every row of the company table and turns each one into a JSON object of string fields,
 * returned together as an array. Each company object also carries a gst_details array, built by a
 * second query over the GST details table for rows whose type is 'Company'. Both queries go
 * through the shared DBManipulation passed to the constructor. Each reader is read to the end and
 * closed before its array is returned.
 */
using Newtonsoft.Json.Linq;
using System.Data.SQLite;

namespace SolveVan.PostObjects
{
    class PostCompanyObjects
    {
        /// <summary>
        /// Database helper supplied by the caller; every query in this class runs through it.
        /// </summary>
        DBManipulation manipulation;
        internal PostCompanyObjects(DBManipulation manipulation)
        {
            this.manipulation = manipulation;

        }

        /// <summary>
        /// Builds one JObject per company row, in the order the reader returns them; an empty table
        /// gives an empty array, not null.
        /// </summary>
        internal JArray generate_post_company()
        {
            JArray jArray = new JArray();
            // The date columns are read back as text through CAST under s_-prefixed aliases, so
            // the JSON carries the stored text of each date rather than a converted DateTime.
            // SELECT * still supplies every other column under its own name.
            string query = "SELECT *,CAST(from_date as varchar) s_from_date,CAST(last_trans_date as varchar) s_last_trans_date,CAST(books_from as varchar) s_books_from,CAST(books_to as varchar) s_books_to,CAST(push_date as varchar) s_push_date FROM " + Variables.tb_company;
            SQLiteDataReader reader = manipulation.execute_query(query, null, "AND");
            if (reader.HasRows)
            {
                while (reader.Read())
                {
                    JObject jObject = new JObject();
                    // Every value goes through ToString, so a NULL column (DBNull) becomes an
                    // empty string and numbers or flags arrive as text.
                    jObject["company_name"] = reader["company_name"].ToString();
                    jObject["guid"] = reader["guid"].ToString();
                    jObject["basic_name"] = reader["basic_name"].ToString();
                    jObject["comp_state"] = reader["comp_state"].ToString();
                    jObject["state_code"] = reader["state_code"].ToString();
                    jObject["from_date"] = reader["s_from_date"].ToString();
                    jObject["last_trans_date"] = reader["s_last_trans_date"].ToString();
                    jObject["is_inventory"] = reader["is_inventory"].ToString();
                    jObject["is_billwise_on"] = reader["is_billwise_on"].ToString();
                    jObject["is_stockcategory_on"] = reader["is_stockcategory_on"].ToString();
                    jObject["is_godown_on"] = reader["is_godown_on"].ToString();
                    jObject["is_payroll_on"] = reader["is_payroll_on"].ToString();
                    jObject["is_salesorder_on"] = reader["is_salesorder_on"].ToString();
                    jObject["is_purchaseorder_on"] = reader["is_purchaseorder_on"].ToString();
                    jObject["use_price_level"] = reader["use_price_level"].ToString();
                    jObject["is_gst_on"] = reader["is_gst_on"].ToString();
                    jObject["books_from"] = reader["s_books_from"].ToString();
                    jObject["books_to"] = reader["s_books_to"].ToString();
                    jObject["gst_no"] = reader["gst_no"].ToString();
                    jObject["add_1"] = reader["add_1"].ToString();
                    jObject["add_2"] = reader["add_2"].ToString();
                    jObject["add_3"] = reader["add_3"].ToString();
                    jObject["add_4"] = reader["add_4"].ToString();
                    jObject["add_5"] = reader["add_5"].ToString();
                    jObject["website"] = reader["website"].ToString();
                    jObject["email"] = reader["email"].ToString();
                    jObject["mobile_no"] = reader["mobile_no"].ToString();
                    jObject["phone_no"] = reader["phone_no"].ToString();
                    jObject["country"] = reader["country"].ToString();
                    jObject["pincode"] = reader["pincode"].ToString();
                    jObject["corporateidentityno"] = reader["corporateidentityno"].ToString();
                    jObject["cur_symbol"] = reader["cur_symbol"].ToString();
                    jObject["cur_name"] = reader["cur_name"].ToString();
                    jObject["vch_master"] = reader["vch_master"].ToString();
                    jObject["vch_alter"] = reader["vch_alter"].ToString();
                    jObject["ledger_alter"] = reader["ledger_alter"].ToString();
                    jObject["master_id"] = reader["master_id"].ToString();
                    jObject["unique_id"] = reader["unique_id"].ToString();
                    jObject["version"] = reader["version"].ToString();
                    jObject["push_date"] = reader["s_push_date"].ToString();

                    // This nested query runs once per company row while the outer reader is still
                    // open. It is not filtered by company, so every company object gets the same
                    // list of 'Company' GST rows.
                    jObject["gst_details"] = getGstDetails();

                    jArray.Add(jObject);
                }
            }
            reader.Close();
            return jArray;
        }

        /// <summary>
        /// Collects the GST rate rows whose type is 'Company', one JObject per row, with rates kept
        /// as text.
        /// </summary>
        private JArray getGstDetails()
        {
            JArray jArray = new JArray();
            string query = "SELECT hsn_code,hsn_desc,taxability,CAST(from_date as varchar) as s_from_date,state,cgst,sgst,igst,cess FROM " + Variables.tb_gst_details + " WHERE type = 'Company'";
            SQLiteDataReader reader = manipulation.execute_query(query, null, "AND");
            if (reader.HasRows)
            {
                while (reader.Read())
                {
                    JObject jObject = new JObject();
                    jObject["from_date"] = reader["s_from_date"].ToString();
                    jObject["hsn_code"] = reader["hsn_code"].ToString();
                    jObject["hsn_desc"] = reader["hsn_desc"].ToString();
                    jObject["taxability"] = reader["taxability"].ToString();
                    jObject["state"] = reader["state"].ToString();
                    jObject["cgst"] = reader["cgst"].ToString();
                    jObject["sgst"] = reader["sgst"].ToString();
                    jObject["igst"] = reader["igst"].ToString();
                    jObject["cess"] = reader["cess"].ToString();

                    jArray.Add(jObject);
                }
            }
            // Closing here releases the nested reader before control returns to the outer loop in
            // generate_post_company.
            reader.Close();
            return jArray;
        }

    }
}
