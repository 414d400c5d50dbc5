/*
 * Collects the deletion records whose serial number is above a given value, so they can be posted,
 * and raises the shared change flags when any such record exists.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Data.SQLite;

namespace SolveVan.PostObjects
{
    class PostDeleteObjects
    {
        DBManipulation manipulation;
        String lst_alter_id;
        internal PostDeleteObjects(DBManipulation manipulation, String lst_alter_id)
        {
            this.manipulation = manipulation;
            this.lst_alter_id = lst_alter_id;
        }

        internal JArray generate_post_delete()
        {
            JArray jArray = new JArray();
            // Single quotes are doubled so the value stays inside the quoted literal it is spliced
            // into.
            string safe_alter_id = lst_alter_id == null ? null : lst_alter_id.Replace("'", "''");
            // Rows come back ordered by sno ascending, so the last array element carries the
            // highest serial number.
            string query = "SELECT *,CAST(deleted_date as varchar) as s_deleted_date FROM " + Variables.tb_deleted_info + " WHERE CAST(" + Variables.sno + " AS INTEGER) > '" + safe_alter_id + "' ORDER BY  " + Variables.sno + " ASC ";
            SQLiteDataReader reader = manipulation.execute_query(query, null, "AND");
            if (reader.HasRows)
            {
                // This method only sets these static flags to true and never clears them, so an
                // earlier true value survives a later call that finds no rows.
                Variables.has_deleted_vouchers = true;
                Variables.has_changes = true;
                while (reader.Read())
                {
                    JObject jObject = new JObject();
                    jObject["sno"] = reader["sno"].ToString();
                    jObject["master_id"] = reader["master_id"].ToString();
                    jObject["type"] = reader["type"].ToString();
                    jObject["deleted_date"] = reader["s_deleted_date"].ToString();
                    jObject["deleted_by"] = reader["deleted_by"].ToString();
                    jObject["is_active"] = reader["is_active"].ToString();
                    jArray.Add(jObject);
                }
            }
            reader.Close();
            return jArray;
        }
    }
}
