/*
 * Builds a JSON array of stock item groups for posting online, attaching each group's GST detail
 * rows as a nested array. The main query follows the same rules as the other master builders. It
 * returns groups above the last sent alter id, or every group when a newer voucher exists or
 * Variables.has_changes is set, or nothing otherwise. For each group row read, getStkGrpGst runs a
 * second query keyed by that group's master id while the outer reader is still open. That result
 * is stored under "gst_details".
 */
using System;
using SolveVan.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SolveVan.ElnorixResponses;

namespace SolveVan.PostObjects
{
    class PostStkGroupObjects
    {
        DBManipulation manipulation;

        string lst_alter_id;

        bool is_vch_diff;

        /* CONSTRUCTOR TO ASSIGN DB CONTEXT*/
        internal PostStkGroupObjects(DBManipulation manipulation, string lst_alter_id
            , bool is_vch_diff=false)
        {
            this.manipulation = manipulation;

            // Null stays null. String concatenation in C# turns it into an empty literal in the
            // query text, not into "0".
            this.lst_alter_id = lst_alter_id == null ? null : lst_alter_id.Replace("'", "''");
            
            this.is_vch_diff = is_vch_diff;
        }

        /* Generate item group JSON for posting to online */
        internal JArray generate_post_stkgroup()
        {
            JArray result = new JArray();

            // Incremental query: groups whose alter id, cast to integer, is above the last sent
            // id, ascending.
            String sql = "SELECT * FROM " + Variables.tb_item_group + " WHERE CAST(" + Variables.alter_id +
                " AS INTEGER) > '" + lst_alter_id + "' ORDER BY  " +
                Variables.alter_id + " ASC ";

            // Switches to a vouchers probe when a voucher difference is requested or a change has
            // already been flagged.
            if (is_vch_diff || Variables.has_changes)
            {
                sql = "SELECT id FROM vouchers WHERE CAST(" + Variables.alter_id + " AS INTEGER) > '" + lst_alter_id + 
                    "' ORDER BY  " + Variables.alter_id + " ASC ";
                // Probes the vouchers table for newer rows; the probe's reader is closed once
                // checked.
                if (manipulation.query_has_rows(sql) || Variables.has_changes)
                {
                    // Whole table, ascending by alter id, when a voucher is newer or has_changes
                    // is true.
                    sql = "SELECT * FROM " + Variables.tb_item_group + 
                        " ORDER BY  " + Variables.alter_id + " ASC ";
                }
                else
                {
                    // Neither condition holds, so no groups are sent and the group table is not
                    // queried.
                    return result;
                }
            }


            var reader = manipulation.execute_query(sql,null,"AND");

            if (reader.HasRows)
            {
                while (reader.Read())
                {
                    JObject obj = new JObject();

                    obj["name"]             = reader["name"].ToString();
                    obj["alias_name"]       = reader["alias_name"].ToString();
                    obj["parent"]           = reader["parent"].ToString();
                    obj["parent_id"]        = reader["parent_id"].ToString();
                    obj["p_hierarchy"]      = reader["p_hierarchy"].ToString();
                    obj["depth"]            = reader["depth"].ToString();
                    obj["opening_balance"]  = reader["opening_balance"].ToString();
                    obj["opening_value"]    = reader["opening_value"].ToString();
                    // Group rows use closing, purc_* and sale_* columns, not the closing_balance
                    // and credit/debit totals that the category rows use.
                    obj["closing"]          = reader["closing"].ToString();
                    obj["closing_value"]    = reader["closing_value"].ToString();
                    obj["purc_qty"]         = reader["purc_qty"].ToString();
                    obj["purc_value"]       = reader["purc_value"].ToString();
                    obj["sale_qty"]         = reader["sale_qty"].ToString();
                    obj["sale_value"]       = reader["sale_value"].ToString();
                    obj["master_id"]        = reader["master_id"].ToString();
                    obj["alter_id"]         = reader["alter_id"].ToString();

                    // One extra query per group. A group with no matching GST rows gets an empty
                    // array, not a missing key.
                    obj["gst_details"] = getStkGrpGst(reader["master_id"].ToString());

                    result.Add(obj);
                }
                
            }

            reader.Close();
            
            return result;
        }

        /// <summary>
        /// Returns the GST rows stored for one stock group as a JSON array, or an empty array if
        /// there are none.
        /// </summary>
        JArray getStkGrpGst(string master_id)
        {
            JArray result = new JArray();

            // The type filter keeps group rows apart from the 'Stocks' rows in the same table.
            // from_date is cast to varchar so its text form can be read as s_from_date. The master
            // id has its quotes doubled because it is placed inside a literal.
            String sql = "SELECT *,CAST(from_date as varchar) as s_from_date FROM " + Variables.tb_gst_details +
                " WHERE type = 'Stockgroup' AND master_id = '" + master_id.Replace("'", "''") + "' ";

            var reader = manipulation.execute_query(sql, null, "AND");

            if (reader.HasRows)
            {
                while (reader.Read())
                {
                    JObject obj = new JObject();
                    // The posted from_date is the cast text column, not the raw date.
                    obj["from_date"] = reader["s_from_date"].ToString();
                    obj["hsn_code"] = reader["hsn_code"].ToString();
                    obj["hsn_desc"] = reader["hsn_desc"].ToString();
                    obj["taxability"] = reader["taxability"].ToString();
                    obj["gst_nature"] = reader["gst_nature"].ToString();
                    obj["is_non_gst"] = reader["is_non_gst"].ToString();
                    obj["state"] = reader["state"].ToString();
                    obj["cgst"] = reader["cgst"].ToString();
                    obj["sgst"] = reader["sgst"].ToString();
                    obj["igst"] = reader["igst"].ToString();
                    obj["cess"] = reader["cess"].ToString();
                    obj["cess_qty"] = reader["cess_qty"].ToString();

                    result.Add(obj);
                }

            }

            // Closing the reader here, before returning to the outer loop, limits each call to one
            // extra open reader.
            reader.Close();

            return result;
        }
    }
}
