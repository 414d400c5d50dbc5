/*
 * Turns stock category rows into a JSON array for posting online, using the same three-way choice
 * as the godown builder. It can read rows above the last sent alter id, read the whole table when
 * a newer voucher exists or has_changes is set, or return nothing. Unlike the godown builder, the
 * default for a missing last id is applied when the array is generated, not in the constructor.
 * Every column value is posted as a string.
 */
using System;
using SolveVan.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SolveVan.ElnorixResponses;

namespace SolveVan.PostObjects
{
    class PostStkCateObjects
    {
        DBManipulation manipulation;

        string lst_alter_id;

        bool is_vch_diff;

        /* CONSTRUCTOR TO ASSIGN DB CONTEXT*/
        internal PostStkCateObjects(DBManipulation manipulation, string lst_alter_id
            , bool is_vch_diff = false)
        {
            this.manipulation = manipulation;

            // Null is kept here; generate_post_stkcate replaces it later.
            this.lst_alter_id = lst_alter_id == null ? null : lst_alter_id.Replace("'", "''");
            
            this.is_vch_diff = is_vch_diff;
        }
        /* Generate stock category JSON array for posting to online */
        internal JArray generate_post_stkcate()
        {
            JArray result = new JArray();

            // Both null and empty become "0", so every category with a positive alter id counts as
            // newer. This writes the field, so later calls reuse "0".
            if (string.IsNullOrEmpty(lst_alter_id))
            {
                lst_alter_id = "0";
            }

            // Incremental query, ascending by alter id; a last id of "45" returns 46 and up.
            String sql = "SELECT * FROM " + Variables.tb_stock_category  + " WHERE CAST(" + Variables.alter_id +
                " AS INTEGER) > '" + lst_alter_id + "' ORDER BY  " +
                Variables.alter_id + " ASC ";

            // Voucher-diff mode or a change already flagged by another builder: check vouchers
            // instead of categories.
            if (is_vch_diff || Variables.has_changes)
            {
                sql = "SELECT id FROM vouchers WHERE CAST(" + Variables.alter_id + " AS INTEGER) > '" + lst_alter_id +
                    "' ORDER BY  " + Variables.alter_id + " ASC ";
                // The voucher probe reader is closed once its HasRows result is read.
                if (manipulation.query_has_rows(sql) || Variables.has_changes)
                {
                    // Full table export, because a voucher is newer or has_changes is set.
                    sql = "SELECT * FROM " + Variables.tb_stock_category + " ORDER BY  " + Variables.alter_id + " ASC ";
                }
                else
                {
                    // No newer voucher and no flagged change: the empty array is returned without
                    // touching the category table.
                    return result;
                }
            }
            var reader = manipulation.execute_query(sql,null,"AND");

            if (reader.HasRows)
            {
                while (reader.Read())
                {
                    JObject obj = new JObject();

                    // Each column is converted with ToString, so DBNull values become "".
                    obj["name"]             = reader["name"].ToString();
                    obj["alias_name"]       = reader["alias_name"].ToString();
                    obj["parent"]           = reader["parent"].ToString();
                    obj["parent_id"]        = reader["parent_id"].ToString();
                    obj["p_hierarchy"]      = reader["p_hierarchy"].ToString();
                    obj["depth"]            = reader["depth"].ToString();
                    obj["opening_balance"]  = reader["opening_balance"].ToString();
                    obj["opening_value"]    = reader["opening_value"].ToString();
                    obj["closing_balance"]  = reader["closing_balance"].ToString();
                    obj["closing_value"]    = reader["closing_value"].ToString();
                    obj["credit_total"]     = reader["credit_total"].ToString();
                    obj["debit_total"]      = reader["debit_total"].ToString();
                    obj["inward_value"]     = reader["inward_value"].ToString();
                    obj["outward_value"]    = reader["outward_value"].ToString();
                    obj["master_id"]        = reader["master_id"].ToString();
                    obj["alter_id"]         = reader["alter_id"].ToString();

                    result.Add(obj);
                }
                
            }

            // Closed after the loop, whether or not any rows were read.
            reader.Close();
            return result;
        }
    }
}
