/*
 * Turns godown rows from the temp godowns table into a JSON array for posting online. By default
 * it reads only rows whose alter id is above the last one sent, in ascending alter-id order. When
 * a voucher difference is requested, or the shared Variables.has_changes flag is already set, it
 * either exports the whole table or returns an empty array, depending on a probe of the vouchers
 * table. Each row becomes one object whose values are all strings.
 */
using System;
using SolveVan.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SolveVan.ElnorixResponses;

namespace SolveVan.PostObjects
{
    class PostGodownObjects
    {
        /// <summary>
        /// Database helper used for both the vouchers probe and the godown query.
        /// </summary>
        DBManipulation manipulation;

        /// <summary>
        /// Last alter id already sent, stored with single quotes doubled so it can sit inside a
        /// quoted SQL literal.
        /// </summary>
        string lst_alter_id;

        bool is_vch_diff;

        /* CONSTRUCTOR TO ASSIGN DB CONTEXT*/
        internal PostGodownObjects(DBManipulation manipulation, string lst_alter_id
            , bool is_vch_diff = false)
        {
            this.manipulation = manipulation;

            // As with categories, a null last alter id is replaced with "0" here, so every
            // godown is newer than it.
            this.lst_alter_id = lst_alter_id == null ? "0" : lst_alter_id.Replace("'", "''");
            
            this.is_vch_diff = is_vch_diff;
        }
        /* Generate godowns JSON array for posting to online */
        internal JArray generate_post_godowns()
        {
            JArray result = new JArray();

            // Incremental query: with a last id of "120", only rows whose alter id casts to 121 or
            // more are returned, oldest first.
            String sql = "SELECT * FROM " + Variables.tb_temp_godowns  + " WHERE CAST(" + Variables.alter_id +
                " AS INTEGER) > '" + lst_alter_id + "' ORDER BY  " +
                Variables.alter_id + " ASC ";

            // In voucher-diff mode godowns are not filtered by their own alter id; a newer voucher
            // decides whether the full table is sent.
            if (is_vch_diff || Variables.has_changes)
            {
                sql = "SELECT id FROM vouchers WHERE CAST(" + Variables.alter_id + " AS INTEGER) > '" + lst_alter_id +
                    "' ORDER BY  " + Variables.alter_id + " ASC ";
                // The probe always runs, but a set has_changes flag forces a full export even if
                // no voucher is newer.
                if (manipulation.query_has_rows(sql) || Variables.has_changes)
                {
                    sql = "SELECT * FROM " + Variables.tb_temp_godowns +
                        " ORDER BY  " + Variables.alter_id + " ASC ";
                }
                else
                {
                    // Nothing changed, so the empty array is returned and no godown query is made.
                    return result;
                }
            }

            var reader = manipulation.execute_query(sql,null,"AND");

            if (reader.HasRows)
            {
                while (reader.Read())
                {
                    JObject obj = new JObject();

                    // DBNull converts to an empty string, so null columns are posted as "".
                    obj["gn_name"]              = reader["gn_name"].ToString();
                    obj["alias_name"]           = reader["alias_name"].ToString();
                    obj["gn_parent"]            = reader["gn_parent"].ToString();
                    obj["depth"]                = reader["depth"].ToString();
                    obj["opening_balance"]      = reader["opening_balance"].ToString();
                    obj["opening_value"]        = reader["opening_value"].ToString();
                    obj["closing_balance"]      = reader["closing_balance"].ToString();
                    obj["closing_value"]        = reader["closing_value"].ToString();
                    obj["credit_total"]         = reader["credit_total"].ToString();
                    obj["debit_total"]          = reader["debit_total"].ToString();
                    obj["inward_value"]         = reader["inward_value"].ToString();
                    obj["inward_quantity"]      = reader["inward_quantity"].ToString();
                    obj["outward_value"]        = reader["outward_value"].ToString();
                    obj["outward_quantity"]     = reader["outward_quantity"].ToString();
                    obj["master_id"]            = reader["master_id"].ToString();
                    obj["alter_id"]             = reader["alter_id"].ToString();

                    result.Add(obj);
                }
                
            }

            // Reached for empty results too, so the reader is closed on both paths.
            reader.Close();

            return result;
        }
    }
}
