/*
 * Builds the stock item JSON array for posting online, with GST, MRP and price-list rows nested
 * under each item. The query depends on the last alter id and the voucher-diff flag. A "DELETED"
 * marker selects items used on delivered vouchers, a plain id selects items altered since that id,
 * and voucher-diff mode selects items referenced by newer voucher lines. In normal mode, finding
 * any item sets the shared Variables.has_changes flag. That flag makes builders that read it
 * afterwards, such as the godown, category and group builders, export their full tables. For each
 * item, three helper queries keyed by master id run while the item reader stays open.
 */
using System;
using SolveVan.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SolveVan.ElnorixResponses;

namespace SolveVan.PostObjects
{
    class PostStkItemObjects
    {
        DBManipulation manipulation;

        /// <summary>
        /// Either a last sent alter id or the marker "DELETED"; quotes are doubled in the
        /// constructor.
        /// </summary>
        string lst_alter_id;

        bool is_vch_diff;

        /* CONSTRUCTOR TO ASSIGN DB CONTEXT*/
        internal PostStkItemObjects(DBManipulation manipulation, string lst_alter_id
            , bool is_vch_diff = false)
        {
            this.manipulation = manipulation;

            this.lst_alter_id = lst_alter_id == null ? null : lst_alter_id.Replace("'", "''");
            
            this.is_vch_diff = is_vch_diff;
        }
        /* Generate stock items JSON array for posting to online */
        internal JArray generate_post_stkitem()
        {
            JArray result = new JArray();

            String sql = string.Empty;

            // Marker mode ignores alter ids. It returns items joined to voucher items whose
            // voucher has IS_DELIVERED='1', and DISTINCT gives an item on several such lines only
            // once. This query has no ORDER BY.
            if (lst_alter_id == "DELETED")
            {
                sql = "SELECT DISTINCT STK.*,CAST(ls_date as varchar) s_ls_date,"
                    + "CAST(lp_date as varchar) s_lp_date FROM"
                    + " ITEM AS STK INNER JOIN VOUCHER_ITEMS AS A ON A.STOCK_ID=STK.MASTER_ID"
                    + " INNER JOIN VOUCHERS AS B ON B.MASTER_ID=A.MASTER_ID AND B.IS_DELIVERED='1'";
            }
            else
            {
                // Normal mode: items whose alter id is above the last sent one, ascending, with
                // both date columns also read as text.
                sql = "SELECT *,CAST(ls_date as varchar) s_ls_date,CAST(lp_date as varchar) s_lp_date FROM " +
                Variables.tb_item + " WHERE CAST(" + Variables.alter_id +
                " AS INTEGER) > '" + lst_alter_id + "' ORDER BY  " +
                Variables.alter_id + " ASC ";
            }

            // Voucher-diff mode replaces either query above. If voucher items with alter ids 130
            // and 131 both reference stock 7 and the last id is "120", item 7 is returned once.
            if (is_vch_diff)
            {
                sql = " SELECT a.*,CAST(a.ls_date as varchar) s_ls_date,CAST(a.lp_date as varchar) s_lp_date "+
                    " FROM "+ Variables.tb_item + " as a WHERE a.master_id IN"+
                    " (SELECT DISTINCT stock_id FROM "+ Variables.tb_voucher_items + " WHERE CAST(alter_id" +
                    " as INTEGER)> '"+ lst_alter_id + "') "+
                         "ORDER BY  a." + Variables.alter_id + " ASC ";

            }
            var reader = manipulation.execute_query(sql,null,"AND");

            if (reader.HasRows)
            {
                // Sets the shared flag only in normal mode and only when items were found; nothing
                // here resets it to false.
                if (!is_vch_diff)
                {
                    Variables.has_changes = true;
                }
                while (reader.Read())
                {
                    JObject obj = new JObject();

                    obj["item_name"] = reader["item_name"].ToString();

                    obj["alias_name"] = reader["alias_name"].ToString();

                    obj["part_no"] = reader["part_no"].ToString();

                    obj["item_group"] = reader["item_group"].ToString();

                    obj["item_group_masterid"] = reader["item_group_masterid"].ToString();

                    obj["p_hierarchy"] = reader["p_hierarchy"].ToString();

                    obj["uom"] = reader["uom"].ToString();

                    obj["al_uom"] = reader["al_uom"].ToString();

                    obj["denominator"] = reader["denominator"].ToString();

                    obj["convertor"] = reader["convertor"].ToString();

                    obj["opening"] = reader["opening"].ToString();

                    obj["opening_balance"] = reader["opening_balance"].ToString();

                    obj["opening_value"] = reader["opening_value"].ToString();

                    obj["closing"] = reader["closing"].ToString();

                    obj["closing_value"] = reader["closing_value"].ToString();

                    obj["purc_qty"] = reader["purc_qty"].ToString();

                    obj["purc_value"] = reader["purc_value"].ToString();

                    obj["sale_qty"] = reader["sale_qty"].ToString();

                    obj["sale_value"] = reader["sale_value"].ToString();

                    // Dates are posted from their varchar casts (s_ls_date, s_lp_date), not from
                    // the raw columns.
                    obj["ls_date"] = reader["s_ls_date"].ToString();

                    obj["ls_party"] = reader["ls_party"].ToString();

                    obj["ls_qty"] = reader["ls_qty"].ToString();

                    obj["ls_price"] = reader["ls_price"].ToString();

                    obj["lp_date"] = reader["s_lp_date"].ToString();

                    obj["lp_party"] = reader["lp_party"].ToString();

                    obj["lp_qty"] = reader["lp_qty"].ToString();

                    obj["lp_price"] = reader["lp_price"].ToString();

                    obj["avg_saleprice"] = reader["avg_saleprice"].ToString();

                    obj["avg_purcprice"] = reader["avg_purcprice"].ToString();

                    obj["profit"] = reader["profit"].ToString();

                    obj["profit_per"] = reader["profit_per"].ToString();

                    obj["item_spp"] = reader["item_spp"].ToString();

                    obj["item_ssp"] = reader["item_ssp"].ToString();

                    obj["item_hsn"] = reader["item_hsn"].ToString();

                    obj["item_rate"] = reader["item_rate"].ToString();

                    obj["item_tax"] = reader["item_tax"].ToString();

                    obj["batch_info"] = reader["batch_info"].ToString();

                    obj["master_sc"] = reader["master_sc"].ToString();

                    obj["gst_alloc_type"] = reader["gst_alloc_type"].ToString();

                    obj["master_id"] = reader["master_id"].ToString();

                    obj["alter_id"] = reader["alter_id"].ToString();


                    // Three nested lookups per item, each with its own reader. Items without rows
                    // in a table get empty arrays.
                    obj["gst_details"] = getStockGst(reader["master_id"].ToString());

                    obj["mrp_details"] = getMrpDetails(reader["master_id"].ToString());

                    obj["price_list"] = getPriceList(reader["master_id"].ToString());

                    result.Add(obj);
                }
                
            }

            reader.Close();
            return result;
        }

        /// <summary>
        /// Returns the MRP rows for one item master id as a JSON array. An empty array means there
        /// are none.
        /// </summary>
        JArray getMrpDetails(string master_id)
        {
            JArray result = new JArray();

            String sql = "SELECT * FROM " + Variables.tb_mrp_details + 
                " WHERE master_id = '" + master_id.Replace("'", "''") + "' ";

            var reader = manipulation.execute_query(sql, null, "AND");

            if (reader.HasRows)
            {
                while (reader.Read())
                {
                    JObject obj = new JObject();
                    // from_date is read as stored here, with no varchar cast, unlike the GST
                    // lookups.
                    obj["from_date"] = reader["from_date"].ToString();
                    obj["state"] = reader["state"].ToString();
                    obj["mrp_rate"] = reader["mrp_rate"].ToString();
                    result.Add(obj);
                }

            }

            reader.Close();

            return result;
        }

        /// <summary>
        /// Returns the price-list rows for one item master id, one object per row, all values as
        /// strings.
        /// </summary>
        JArray getPriceList(string master_id)
        {
            JArray result = new JArray();

            String sql = "SELECT * FROM " + Variables.tb_price_list +
                " WHERE master_id = '" + master_id.Replace("'", "''") + "' ";

            var reader = manipulation.execute_query(sql, null, "AND");

            if (reader.HasRows)
            {
                while (reader.Read())
                {
                    JObject obj = new JObject();

                    obj["from_date"]    = reader["from_date"].ToString();
                    obj["name"]         = reader["name"].ToString();
                    obj["starting_at"]  = reader["starting_at"].ToString();
                    obj["ending_at"]    = reader["ending_at"].ToString();
                    obj["item_rate"]    = reader["item_rate"].ToString();
                    obj["discount"]     = reader["discount"].ToString();

                    result.Add(obj);
                }

            }

            reader.Close();

            return result;
        }

        /// <summary>
        /// Returns the item's GST rows, filtered to type 'Stocks' so stock group rows in the same
        /// table are excluded. from_date is taken from its varchar cast.
        /// </summary>
        JArray getStockGst(string master_id)
        {
            JArray result = new JArray();

            String sql = "SELECT *,CAST(from_date as varchar) as s_from_date FROM " + Variables.tb_gst_details + " WHERE type = 'Stocks' AND " +
                                "master_id = '" + master_id.Replace("'", "''") + "' ";

            var reader = manipulation.execute_query(sql, null, "AND");

            if (reader.HasRows)
            {
                while (reader.Read())
                {
                    JObject obj = new JObject();
                    obj["from_date"]    = reader["s_from_date"].ToString();
                    obj["hsn_code"]     = reader["hsn_code"].ToString();
                    obj["hsn_desc"]     = reader["hsn_desc"].ToString();
                    obj["taxability"]   = reader["taxability"].ToString();
                    obj["gst_nature"]   = reader["gst_nature"].ToString();
                    obj["is_non_gst"]   = reader["is_non_gst"].ToString();
                    obj["state"]        = reader["state"].ToString();
                    obj["cgst"]         = reader["cgst"].ToString();
                    obj["sgst"]         = reader["sgst"].ToString();
                    obj["igst"]         = reader["igst"].ToString();
                    obj["cess"]         = reader["cess"].ToString();
                    obj["cess_qty"]     = reader["cess_qty"].ToString();

                    result.Add(obj);
                }

            }

            // Closed before returning, so the item loop resumes with only its own reader open.
            reader.Close();

            return result;
        }
    }
}
