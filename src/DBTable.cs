/*
 * Holds the SQLite schema as a set of public static strings, each a complete CREATE TABLE IF NOT
 * EXISTS statement built by joining column names from Variables with inline type and constraint
 * text. The strings are assembled once, when the class is first touched, from whatever values
 * Variables holds at that moment. Because every statement uses IF NOT EXISTS, running one against
 * a database that already has that table changes nothing, even if the table's columns differ from
 * the string. No table declares a UNIQUE or FOREIGN KEY constraint, so links between tables rest
 * only on matching id values stored as text, and duplicate rows are allowed.
 */
using Newtonsoft.Json;
using System.Data.SQLite;
using System.Management;
using System.Net.Http;
using System.Windows.Forms;

namespace SolveVan
{
    /// <summary>
    /// Has no methods or instances; all members are static strings that other code reads and passes
    /// to SQLite. Every fragment opens with a column name and closes with a comma, except the last
    /// in each statement, which closes the parenthesis. A new column added in the middle needs both
    /// its leading space and its trailing comma, or two definitions run together into invalid SQL.
    /// Editing a string only affects databases created afterwards; existing tables keep their old
    /// shape because IF NOT EXISTS skips them.
    /// </summary>
    class DBTable
    {
        #region tables 
        /// <summary>
        /// One of two layouts for Variables.tb_company; the other is c_companies below, which
        /// targets the same table name. Whichever statement runs first on a database fixes the
        /// columns, and the later one does nothing. This variant has db_name, max_cache, tz_info
        /// and is_upadated, which c_companies lacks. Counters such as vch_master and vch_alter are
        /// TEXT with DEFAULT 0, so SQLite's text affinity stores the default as the string '0'.
        /// Comparing or sorting them in SQL is therefore lexical: '10' sorts before '9' unless the
        /// query casts them.
        /// </summary>
        public static string companies = "CREATE TABLE IF NOT EXISTS " + Variables.tb_company + "(" + Variables.id + " INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL," +
                                    Variables.company_name + " TEXT NOT NULL," + Variables.basic_name + " TEXT NULL," +
                                    Variables.guid + " TEXT NOT NULL, " + Variables.corporateidentityno + " TEXT NULL, " +
                                    Variables.db_name + " TEXT NULL, " + Variables.comp_state + " TEXT NOT NULL, " +
                                    Variables.from_date + " NUMERIC NULL," + Variables.last_trans_date + " NUMERIC NULL," +
                                    Variables.is_inventory + " TEXT NULL," +
                                    Variables.cash_in_flow + " TEXT NULL DEFAULT 0," + Variables.cash_out_flow + " TEXT NULL DEFAULT 0," +
                                    Variables.closing_profit + " TEXT NULL DEFAULT 0," + Variables.books_from + " NUMERIC NULL, " +
                                    Variables.books_to + " NUMERIC NULL," + Variables.gst_no + " TEXT NULL," +
                                    Variables.add_1 + " TEXT NULL," + Variables.add_2 + " TEXT NULL," + Variables.add_3 + " TEXT NULL, " + Variables.add_4 + " TEXT NULL," + Variables.add_5 + " TEXT NULL," +
                                    Variables.website + " TEXT NULL," + Variables.email + " TEXT NULL," + Variables.mobile_no + " TEXT NULL," + Variables.phone_no + " TEXT NULL," +
                                    Variables.country + " TEXT NULL," + Variables.pincode + " TEXT NULL, " + Variables.cur_symbol + " TEXT NULL, " + Variables.cur_name + " TEXT NULL, " +
                                    Variables.vch_master + " TEXT NOT NULL DEFAULT 0," + Variables.vch_alter + " TEXT NOT NULL DEFAULT 0," +
                                    Variables.ledger_alter + " TEXT NOT NULL DEFAULT 0," + Variables.max_cache + " TEXT NOT NULL DEFAULT 0," +
                                    Variables.unique_id + " TEXT NOT NULL DEFAULT 0," + Variables.master_id + " TEXT NULL," +
                                    Variables.tz_info + " TEXT NULL," + Variables.is_upadated + " TEXT NOT NULL DEFAULT 0," +
                                    Variables.version + " TEXT NOT NULL DEFAULT 0," + Variables.c_time + " NUMERIC NULL, " + Variables.m_time + " NUMERIC NULL)";
        /// <summary>
        /// The second tb_company layout. It drops db_name, max_cache, tz_info and is_upadated, and
        /// adds state_code, a row of feature flag columns (is_billwise_on through is_gst_on) and
        /// push_date. Since both strings share a table name and IF NOT EXISTS, code that reads or
        /// writes a column found in only one layout works only on databases created with that
        /// layout. The id column is INTEGER PRIMARY KEY AUTOINCREMENT, so it aliases the rowid and
        /// SQLite never hands out a deleted id again.
        /// </summary>
        public static string c_companies = "CREATE TABLE IF NOT EXISTS " + Variables.tb_company + "(" + Variables.id + " INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL," +
                                           Variables.company_name + " TEXT NOT NULL," + Variables.basic_name + " TEXT NULL," +
                                           Variables.guid + " TEXT NOT NULL, " + Variables.comp_state + " TEXT NOT NULL, " +
                                           Variables.state_code + " TEXT  NULL, " + Variables.from_date + " NUMERIC NULL," +
                                           Variables.last_trans_date + " NUMERIC NULL," + Variables.is_inventory + " TEXT NULL," +
                                           Variables.is_billwise_on + " TEXT NULL," + Variables.is_stockcategory_on + " TEXT NULL," +
                                           Variables.is_godown_on + " TEXT NULL," + Variables.is_payroll_on + " TEXT NULL," +
                                           Variables.is_salesorder_on + " TEXT NULL," + Variables.is_purchaseorder_on + " TEXT NULL," +
                                           Variables.use_price_level + " TEXT NULL," + Variables.is_gst_on + " TEXT NULL," +
                                           Variables.cash_in_flow + " TEXT NULL DEFAULT 0," + Variables.cash_out_flow + " TEXT NULL DEFAULT 0," +
                                           Variables.closing_profit + " TEXT NULL DEFAULT 0," + Variables.books_from + " NUMERIC NULL, " +
                                           Variables.books_to + " NUMERIC NULL," + Variables.gst_no + " TEXT NULL," +
                                           Variables.corporateidentityno + " TEXT NULL, " + Variables.add_1 + " TEXT NULL," +
                                           Variables.add_2 + " TEXT NULL," + Variables.add_3 + " TEXT NULL, " + Variables.add_4 + " TEXT NULL," +
                                           Variables.add_5 + " TEXT NULL," +
                                           Variables.website + " TEXT NULL," + Variables.email + " TEXT NULL," + Variables.mobile_no + " TEXT NULL," +
                                           Variables.phone_no + " TEXT NULL," +
                                           Variables.country + " TEXT NULL," + Variables.pincode + " TEXT NULL, " + Variables.cur_symbol + " TEXT NULL, " +
                                           Variables.cur_name + " TEXT NULL, " +
                                           Variables.vch_master + " TEXT NOT NULL DEFAULT 0," + Variables.vch_alter + " TEXT NOT NULL DEFAULT 0," +
                                           Variables.ledger_alter + " TEXT NOT NULL DEFAULT 0," +
                                           Variables.unique_id + " TEXT NOT NULL DEFAULT 0," + Variables.master_id + " TEXT NULL," +
                                           Variables.version + " TEXT NOT NULL DEFAULT 0," + Variables.push_date + " TEXT NULL," +
                                           Variables.c_time + " NUMERIC NULL, " + Variables.m_time + " NUMERIC NULL)";
        /// <summary>
        /// Stock category table. name, alias_name and parent are NOT NULL with no default, so each
        /// insert must supply all three or SQLite rejects the row. Hierarchy is stored twice: by
        /// parent name and by parent_id, plus p_hierarchy and depth as free text. Nothing in the
        /// schema keeps these in agreement. opening_value, closing_value, inward_value and
        /// outward_value default to '0' only when an insert leaves them out entirely; an explicit
        /// NULL into these NOT NULL columns fails.
        /// </summary>
        public static string stock_category = "CREATE TABLE IF NOT EXISTS " + Variables.tb_stock_category + "(" + Variables.id + " INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL, " +
                                    Variables.name + " TEXT NOT NULL, " + Variables.alias_name + " TEXT NOT NULL, " +
                                    Variables.parent + " TEXT NOT NULL, " + Variables.parent_id + " TEXT NULL, " +
                                    Variables.p_hierarchy + " TEXT NULL, " + Variables.depth + " TEXT NULL, " +
                                    Variables.opening_balance + " TEXT NULL, " + Variables.opening_value + " TEXT NOT NULL DEFAULT 0, " +
                                    Variables.closing_balance + " TEXT NULL, " + Variables.closing_value + " TEXT NOT NULL DEFAULT 0, " +
                                    Variables.credit_total + " TEXT NULL, " + Variables.debit_total + " TEXT NULL, " +
                                    Variables.inward_value + " TEXT NOT NULL DEFAULT 0, " +
                                    Variables.outward_value + " TEXT NOT NULL DEFAULT 0, " +
                                    Variables.master_id + " TEXT NULL, " + Variables.alter_id + " TEXT NULL, " + Variables.c_time + " NUMERIC NULL)";
        /// <summary>
        /// Stock item table. ls_date and lp_date are NUMERIC NOT NULL with no default, so every
        /// insert must provide a last sale date and a last purchase date, even for items with no
        /// sales or purchases. NUMERIC affinity stores a value that looks like a number as an
        /// integer or real and anything else as text, so the date format chosen by the writer
        /// decides how these compare. item_group is a required name and item_group_masterid an
        /// optional link to the group table.
        /// </summary>
        public static string item = "CREATE TABLE IF NOT EXISTS " + Variables.tb_item + "(" + Variables.id + " INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL, " +
                                    Variables.item_name + " TEXT NOT NULL, " + Variables.alias_name + " TEXT NOT NULL, " +
                                    Variables.part_no + " TEXT NULL, " + Variables.item_group + " TEXT NOT NULL, " +
                                    Variables.item_group_masterid + " TEXT NULL, " +
                                    Variables.p_hierarchy + " TEXT NULL, " + Variables.uom + " TEXT NULL, " + Variables.al_uom + " TEXT NULL, " +
                                    Variables.denominator + " TEXT NOT NULL DEFAULT 0, " + Variables.convertor + " TEXT NOT NULL DEFAULT 0, " +
                                    Variables.opening + " TEXT NULL, " + Variables.opening_balance + " TEXT NULL, " + Variables.opening_value + " TEXT NULL, " +
                                    Variables.closing + " TEXT NULL, " + Variables.closing_value + " TEXT NOT NULL DEFAULT 0, " +
                                    Variables.purchase_qty + " TEXT NULL, " + Variables.purchase_value + " TEXT NULL, " + Variables.sale_qty + " TEXT NULL, " + Variables.sale_value + " TEXT NULL, " +
                                    Variables.ls_date + " NUMERIC NOT NULL, " + Variables.ls_party + " TEXT NULL, " + Variables.ls_price + " TEXT NULL, " + Variables.ls_qty + " TEXT NULL, " +
                                    Variables.lp_date + " NUMERIC NOT NULL, " + Variables.lp_party + " TEXT NULL, " + Variables.lp_price + " TEXT NULL, " + Variables.lp_qty + " TEXT NULL, " +
                                    Variables.item_spp + " TEXT NULL, " + Variables.item_ssp + " TEXT NULL, " +
                                    Variables.avg_saleprice + " TEXT NOT NULL DEFAULT 0, " + Variables.avg_purcprice + " TEXT NOT NULL DEFAULT 0, " +
                                    Variables.profit + " TEXT NOT NULL DEFAULT 0, " + Variables.profit_per + " TEXT NOT NULL DEFAULT 0, " +
                                    Variables.item_hsn + " TEXT NULL, " + Variables.item_rate + " TEXT NULL, " + Variables.item_tax + " TEXT NULL, " +
                                    Variables.batch_info + " TEXT NULL, " + Variables.master_sc + " TEXT NOT NULL DEFAULT 0, " +
                                    Variables.gst_alloc_type + " TEXT NULL, " + Variables.master_id + " TEXT NULL, " + Variables.alter_id + " TEXT NULL, " +
                                    Variables.guid + " TEXT NULL, " + Variables.c_time + " NUMERIC NULL)";
        /// <summary>
        /// Ledger (account) table. customer_name and alias_name are required; every other column is
        /// nullable or defaults to '0'. Balances, turnovers, credit days and limits, and the
        /// led_lat/led_long coordinates are all TEXT columns. Arithmetic in SQL coerces them to
        /// numbers, but comparisons and ORDER BY on the raw column are textual. The parent and
        /// primary_group columns hold names, while parent_id and primary_group_id hold ids. Neither
        /// is enforced against tb_groups, so a renamed or deleted group leaves these values
        /// unchanged.
        /// </summary>
        public static string ledger = "CREATE TABLE IF NOT EXISTS " + Variables.tb_ledger + "(" + Variables.id + " INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL, " +
                                    Variables.customer_name + " TEXT NOT NULL, " + Variables.alias_name + " TEXT NOT NULL, " + Variables.cus_group + " TEXT NULL, " +
                                    Variables.parent + " TEXT NULL, " + Variables.parent_id + " TEXT NULL, " + Variables.primary_group + " TEXT NULL, " +
                                    Variables.primary_group_id + " TEXT NULL, " + Variables.p_hierarchy + " TEXT NULL, " + Variables.is_billwise_on + " TEXT NOT NULL DEFAULT 0, " +
                                    Variables.ledger_type + " TEXT NOT NULL DEFAULT 0, " + Variables.phone_no + " TEXT NULL, " + Variables.mobile_no + " TEXT NULL, " + Variables.contact_person + " TEXT NULL, " +
                                    Variables.email + " TEXT NULL, " + Variables.cc + " TEXT NULL, " + Variables.gst_no + " TEXT NULL, " +
                                    Variables.ledger_pan + " TEXT NULL, " + Variables.debit_turnover + " TEXT NOT NULL DEFAULT 0, " + Variables.credit_turnover + " TEXT NOT NULL DEFAULT 0, " +
                                    Variables.overdue + " TEXT NOT NULL DEFAULT 0, " +
                                    Variables.address + " TEXT NULL, " + Variables.pincode + " TEXT NULL, " + Variables.add_state + " TEXT NULL, " +
                                    Variables.state_code + " TEXT NULL, " + Variables.country + " TEXT NULL, " +
                                    Variables.credit_days + " TEXT NOT NULL DEFAULT 0, " + Variables.credit_limit + " TEXT NOT NULL DEFAULT 0, " +
                                    Variables.opening_balance + " TEXT NOT NULL DEFAULT 0, " + Variables.closing_balance + " TEXT NOT NULL DEFAULT 0, " +
                                    Variables.led_lat + " TEXT NOT NULL DEFAULT 0, " + Variables.led_long + " TEXT NOT NULL DEFAULT 0, " + Variables.last_trans_date + " NUMERIC NULL, " +
                                    Variables.bank_acc_no + " TEXT NULL, " + Variables.bank_ifs_code + " TEXT NULL, " + Variables.bank_branch + " TEXT NULL, " +
                                    Variables.bank_holder_name + " TEXT NULL, " + Variables.price_list + " TEXT NULL, " +
                                    Variables.tax_type + " TEXT NULL, " + Variables.head_of_gst + " TEXT NULL, " +
                                    Variables.gst_tax + " TEXT NOT NULL DEFAULT 0, " + Variables.rounding_limit + " TEXT NOT NULL DEFAULT 0, " + Variables.rounding_method + " TEXT NULL, " +
                                    Variables.vat_dealer_nature + " TEXT NULL, " + Variables.appropriate_for + " TEXT NULL, " + Variables.gst_appropriate + " TEXT NULL, " +
                                    Variables.gst_alloc_type + " TEXT NULL, " + Variables.bank_info + " TEXT NULL, " +
                                    Variables.master_id + " TEXT NULL, " + Variables.alter_id + " TEXT NULL, " + Variables.guid + " TEXT NULL, " + Variables.c_time + " NUMERIC NULL)";
        /// <summary>
        /// Account group table. It is the only one here besides item_group, godown, pending_order,
        /// gst_details, mrp_details, report_12 and price_list where c_time is NUMERIC NOT NULL.
        /// Inserts must therefore set a creation time, or SQLite reports a NOT NULL constraint
        /// failure. isdeemedpositive and reserved_name are kept as plain text; whatever values the
        /// writer uses, such as a flag or a word, are what later queries must match.
        /// </summary>
        public static string group = "CREATE TABLE IF NOT EXISTS " + Variables.tb_groups + "(" + Variables.id + " INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL, " +
                                    Variables.name + " TEXT NOT NULL, " + Variables.alias_name + " TEXT NULL, " +
                                    Variables.parent + " TEXT NULL, " + Variables.parent_id + " TEXT NULL, " + Variables.p_hierarchy + " TEXT NULL, "
                                    + Variables.primary_group + " TEXT NULL, " + Variables.primary_id + " TEXT NULL, " + Variables.reserved_name + " TEXT NULL, " +
                                    Variables.isdeemedpositive + " TEXT NULL, " + Variables.depth + " TEXT NULL, " + Variables.debit_turnover + " TEXT NOT NULL DEFAULT 0, " +
                                    Variables.credit_turnover + " TEXT NOT NULL DEFAULT 0, " + Variables.opening_balance + " TEXT NOT NULL DEFAULT 0, " +
                                    Variables.closing_balance + " TEXT NOT NULL DEFAULT 0, " + Variables.overdue + " TEXT NOT NULL DEFAULT 0, " +
                                    Variables.master_id + " TEXT NULL, " + Variables.alter_id + " TEXT NULL, " + Variables.guid + " TEXT NULL, " +
                                    Variables.c_time + " NUMERIC NOT NULL)";
        /// <summary>
        /// Stock group table, holding opening, closing, purchase and sale figures per group. c_time
        /// is required. opening_value and closing_value default to '0' when an insert omits them.
        /// Group nesting is recorded by parent name, parent_id, p_hierarchy and depth, with no
        /// constraint tying them to existing rows.
        /// </summary>
        public static string item_group = "CREATE TABLE IF NOT EXISTS " + Variables.tb_item_group + "(" + Variables.id + " INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL, " +
                                    Variables.name + " TEXT NOT NULL, " + Variables.alias_name + " TEXT NULL, " +
                                    Variables.parent + " TEXT NULL, " + Variables.parent_id + " TEXT NULL, " + Variables.p_hierarchy + " TEXT NULL, " +
                                    Variables.depth + " TEXT NULL, " + Variables.opening_balance + " TEXT NULL, " + Variables.opening_value + " TEXT NOT NULL DEFAULT 0, " +
                                    Variables.closing + " TEXT NULL, " + Variables.closing_value + " TEXT NULL NOT NULL DEFAULT 0, " + Variables.purchase_qty + " TEXT NULL, " +
                                    Variables.purchase_value + " TEXT NULL, " + Variables.sale_qty + " TEXT NULL, " + Variables.sale_value + " TEXT NULL, " +
                                    Variables.master_id + " TEXT NULL, " + Variables.alter_id + " TEXT NULL, " + Variables.guid + " TEXT NULL, " +
                                    Variables.c_time + " NUMERIC NOT NULL)";
        /// <summary>
        /// Voucher type table. master_id and alter_id are NOT NULL with no default here and in
        /// every voucher-related table below, so writers must always supply both. total_vouchers,
        /// cancelled and closing_balance start at '0' when omitted. sort_position is TEXT, so
        /// ordering on it sorts lexically unless the query casts it.
        /// </summary>
        public static string voucher_type = "CREATE TABLE IF NOT EXISTS " + Variables.tb_voucher_type + "(" + Variables.id + " INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL, " +
                                    Variables.name + " TEXT NOT NULL, " + Variables.alias_name + " TEXT NULL, " +
                                    Variables.parent + " TEXT NULL, " + Variables.parent_id + " TEXT NULL, " + Variables.reserved_name + " TEXT NULL, " +
                                    Variables.sort_position + " TEXT NULL, " + Variables.is_pos + " TEXT NULL, " + Variables.depth + " TEXT NULL, " +
                                    Variables.closing_balance + " TEXT NOT NULL DEFAULT 0, " + Variables.last_trans_date + " NUMERIC NULL, " + Variables.total_vouchers + " TEXT NOT NULL DEFAULT 0, " +
                                    Variables.cancelled + " TEXT NOT NULL DEFAULT 0, " + Variables.master_id + " TEXT NOT NULL, " + Variables.alter_id + " TEXT NOT NULL, " +
                                    Variables.guid + " TEXT NULL, " + Variables.c_time + " NUMERIC NULL, " + Variables.m_time + " NUMERIC NULL)";
        /// <summary>
        /// Voucher header table. vch_no and ref_no are required, so a voucher with no reference
        /// still needs some value, such as an empty string, rather than NULL. The flags
        /// is_optional, is_cancelled, is_post_dated, is_delivered and is_mobile_entry all default
        /// to '0'. Line tables below point back here through their vch_id text column. Because
        /// there is no foreign key or cascade, deleting a voucher row leaves its ledger, item,
        /// batch, bill and bank rows in place.
        /// </summary>
        public static string vouchers = "CREATE TABLE IF NOT EXISTS " + Variables.tb_vouchers + "(" + Variables.id + " INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL, " +
                                    Variables.vch_no + " TEXT NOT NULL, " + Variables.ref_no + " TEXT NOT NULL, " +
                                    Variables.vch_date + " NUMERIC NULL, " + Variables.ref_date + " NUMERIC NULL, " + Variables.vch_type + " TEXT NULL, " +
                                    Variables.vouc_parent + " TEXT NULL, " + Variables.vchtype_reserved_name + " TEXT NULL, " +
                                    Variables.vtype_id + " TEXT NULL, " + Variables.sort_position + " TEXT NULL, " +
                                    Variables.name + " TEXT NULL, " + Variables.parent + " TEXT NULL, " +
                                    Variables.party_id + " TEXT NULL, " + Variables.amt + " TEXT NOT NULL DEFAULT 0," +
                                    Variables.m_name + " TEXT NULL, " +
                                    Variables.narration + " TEXT NULL, " +
                                    Variables.buyer_info + " TEXT NULL, " + Variables.consignee_info + " TEXT NULL, " + Variables.combine_info + " TEXT NULL, " +
                                    Variables.additional_info + " TEXT NULL, " + Variables.tod_info + " TEXT NULL, " +
                                    Variables.country + " TEXT NULL, " + Variables.state + " TEXT NULL, " + Variables.state_code + " TEXT NULL, " +
                                    Variables.supply_state + " TEXT NULL, " + Variables.supply_state_code + " TEXT NULL, " +
                                    Variables.consignee_state + " TEXT NULL, " + Variables.consignee_state_code + " TEXT NULL, " +
                                    Variables.is_optional + " TEXT NOT NULL DEFAULT 0, " + Variables.is_cancelled + " TEXT NOT NULL DEFAULT 0, " +
                                    Variables.is_post_dated + " TEXT NOT NULL DEFAULT 0, " + Variables.is_delivered + " TEXT NOT NULL DEFAULT 0, " +
                                    Variables.is_mobile_entry + " TEXT NOT NULL DEFAULT 0, " + Variables.mobile_user + " TEXT NULL, " +
                                    Variables.sales_user + " TEXT NULL, " + Variables.exp_view + " TEXT NULL, " +
                                    Variables.master_id + " TEXT NOT NULL, " + Variables.alter_id + " TEXT NOT NULL, " +
                                    Variables.guid + " TEXT NULL, " + Variables.c_time + " NUMERIC NULL, " + Variables.m_time + " NUMERIC NULL)";
        /// <summary>
        /// Ledger lines of a voucher. Each row names a ledger (l_name) and its amount (l_amt), both
        /// required. It links to its voucher by vch_id and to the ledger by party_id, both optional
        /// text. A voucher with N ledger entries becomes N rows sharing one vch_id; nothing stops
        /// the same entry from being inserted twice.
        /// </summary>
        public static string voucher_ledger = "CREATE TABLE IF NOT EXISTS " + Variables.tb_voucher_ledger + "(" + Variables.id + " INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL, " +
                                    Variables.l_name + " TEXT NOT NULL, " + Variables.l_amt + " TEXT NOT NULL, " +
                                    Variables.vch_id + " TEXT NULL, " + Variables.party_id + " TEXT NULL, " +
                                    Variables.tax_type + " TEXT NULL, " + Variables.gst_header + " TEXT NULL, " + Variables.invoice_rate + " TEXT NULL, " +
                                    Variables.master_id + " TEXT NOT NULL, " + Variables.alter_id + " TEXT NOT NULL, " + Variables.guid + " TEXT NULL, " +
                                    Variables.c_time + " NUMERIC NULL, " + Variables.m_time + " NUMERIC NULL)";
        /// <summary>
        /// Inventory lines of a voucher. item_name, item_group, actual_qty, item_qty, item_rate and
        /// mrp_rate are all required with no default. An insert missing any of them, for example an
        /// item with no MRP, must pass a value such as '0' or it fails. item_invoice_price is the
        /// only nullable column here with DEFAULT 0. The row links to its voucher, stock item and
        /// ledger through vch_id, stock_id and ledger_id text values.
        /// </summary>
        public static string voucher_item = "CREATE TABLE IF NOT EXISTS " + Variables.tb_voucher_items + "(" + Variables.id + " INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL," +
                                    Variables.item_name + " TEXT NOT NULL, " + Variables.item_group + " TEXT NOT NULL, " +
                                    Variables.actual_qty + " TEXT NOT NULL, " + Variables.item_qty + " TEXT NOT NULL, " +
                                    Variables.item_rate + " TEXT NOT NULL, " + Variables.mrp_rate + " TEXT NOT NULL, " +
                                    Variables.item_hsn + " TEXT NULL, " + Variables.item_gst + " TEXT NULL, " +
                                    Variables.dis_rate + " TEXT NULL, " + Variables.dis_amt + " TEXT NULL, " +
                                    Variables.dis_qamt + " TEXT NULL, " + Variables.stock_account + " TEXT NULL, " + Variables.item_invoice_price + " TEXT NULL DEFAULT 0, " +
                                    Variables.bud + " TEXT NULL , " + Variables.vch_id + " TEXT NULL, " +
                                    Variables.stock_id + " TEXT NULL, " + Variables.ledger_id + " TEXT NULL, " +
                                    Variables.master_id + " TEXT NOT NULL, " + Variables.alter_id + " TEXT NOT NULL, " + Variables.guid + " TEXT NULL, " +
                                    Variables.c_time + " NUMERIC NULL, " + Variables.m_time + " NUMERIC NULL)";
        /// <summary>
        /// Batch and godown allocations under a voucher inventory line. Each row carries item_id,
        /// stock_id and vch_id so it can be matched to the line, the item and the voucher. Source
        /// and destination godowns each have a name and id pair. mf_date, ex_date and
        /// order_due_Date are TEXT while prec_date is NUMERIC, so these dates may sort differently
        /// depending on how they were written.
        /// </summary>
        public static string voucher_item_batch = "CREATE TABLE IF NOT EXISTS " + Variables.tb_voucher_item_batch + "(" + Variables.id + " INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL," +
                                    Variables.gn_name + " TEXT NULL, " + Variables.gn_id + " TEXT NULL, " + Variables.batch_name + " TEXT NULL, " +
                                    Variables.dest_gn_name + " TEXT NULL, " + Variables.dest_gn_id + " TEXT NULL, " + Variables.order_id + " TEXT NULL, " +
                                    Variables.track_id + " TEXT NULL, " + Variables.order_due_Date + " TEXT NULL, " + Variables.item_id + " TEXT NULL, " +
                                    Variables.bb_qty + " TEXT NULL, " + Variables.ba_qty + " TEXT NULL, " + Variables.amt + " TEXT NOT NULL DEFAULT 0, " + Variables.prec_qty + " TEXT NULL, " +
                                    Variables.prec_date + " NUMERIC NULL, " + Variables.prec_reason + " TEXT NULL, " +
                                    Variables.mf_date + " TEXT NULL, " + Variables.ex_date + " TEXT NULL, " + Variables.stock_id + " TEXT NULL, " +
                                    Variables.vch_id + " TEXT NULL, " + Variables.master_id + " TEXT NOT NULL, " + Variables.alter_id + " TEXT NOT NULL, " + Variables.guid + " TEXT NULL, " +
                                    Variables.c_time + " NUMERIC NULL, " + Variables.m_time + " NUMERIC NULL)";
        /// <summary>
        /// Bill-wise allocations. bill_no and bill_date are required; bill_id defaults to '0'. The
        /// under column's default is the unquoted word v, which SQLite reads as the text value 'v'.
        /// A row inserted without under is therefore tagged 'v', and any other tag must be given
        /// explicitly.
        /// </summary>
        public static string voucher_bill = "CREATE TABLE IF NOT EXISTS " + Variables.tb_voucher_bills + "(" + Variables.id + " INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL, " +
                                    Variables.bill_id + " TEXT NOT NULL DEFAULT 0, " + Variables.bill_no + " TEXT NOT NULL, " +
                                    Variables.bill_date + " NUMERIC NOT NULL, " +
                                    Variables.bill_type + " TEXT NULL, " + Variables.bill_ledger_id + " TEXT NULL, " +
                                    Variables.due_date + " NUMERIC NULL, " + Variables.amt + " TEXT NULL, " + Variables.vch_id + " TEXT NULL, " +
                                    Variables.party_id + " TEXT NULL, " + Variables.master_id + " TEXT NOT NULL, " + Variables.alter_id + " TEXT NOT NULL, " +
                                    Variables.under + " TEXT NOT NULL DEFAULT v, " + Variables.guid + " TEXT NULL, " +
                                    Variables.c_time + " NUMERIC NULL, " + Variables.m_time + " NUMERIC NULL)";
        /// <summary>
        /// Outstanding bill balances per party. type is NOT NULL with no default, so the writer
        /// must always say which kind of balance a row is. opening_balance and pending_balance
        /// default to '0'. name is the only other required column; bill_no, bill_date and due_date
        /// may be empty, for example for an advance noted through is_advanced.
        /// </summary>
        public static string voucher_bal = "CREATE TABLE IF NOT EXISTS " + Variables.tb_voucher_bal + "(" + Variables.id + " INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL, " +
                                    Variables.name + " TEXT NOT NULL, " + Variables.parent + " TEXT NULL, " + Variables.bill_id + " TEXT NOT NULL DEFAULT 0, " +
                                    Variables.bill_no + " TEXT NULL, " + Variables.bill_date + " NUMERIC NULL, " + Variables.opening_balance + " TEXT NOT NULL DEFAULT 0, " +
                                    Variables.pending_balance + " TEXT NOT NULL DEFAULT 0, " + Variables.due_date + " NUMERIC NULL, " +
                                    Variables.vch_type + " TEXT NULL, " + Variables.vouc_parent + " TEXT NULL, " + Variables.vch_id + " TEXT NULL, " +
                                    Variables.is_advanced + " TEXT NULL, " + Variables.party_id + " TEXT NULL, " + Variables.guid + " TEXT NULL, " +
                                    Variables.type + " TEXT NOT NULL, " + Variables.c_time + " NUMERIC NULL)";
        /// <summary>
        /// The only table whose id is INTEGER PRIMARY KEY without AUTOINCREMENT. id is still the
        /// rowid alias, but SQLite picks the next value as the current maximum plus one. After the
        /// highest row is deleted, its id can be handed out again. Callers may also insert their
        /// own id. sno is required, while type, id_from and id_to are free-form text.
        /// </summary>
        public static string del_vchid = "CREATE TABLE IF NOT EXISTS " + Variables.tb_del_vch + "(" + Variables.id + " INTEGER PRIMARY KEY NOT NULL, " +
                                    Variables.sno + " TEXT NOT NULL, " +
                                    Variables.type + " TEXT NULL, " + Variables.id_from + " TEXT NULL, " +
                                    Variables.id_to + " TEXT NULL)";
        /// <summary>
        /// Bank allocation details attached to a voucher: account, bank, IFSC, branch, cheque and
        /// transaction type. Every column except id is nullable, so a row may hold only partial
        /// details. It links to the voucher and ledgers through vch_id, ledger_id and party_id text
        /// values.
        /// </summary>
        public static string voucher_bank = "CREATE TABLE IF NOT EXISTS " + Variables.tb_voucher_bank + "(" + Variables.id + " INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL, " +
                                    Variables.alloc_name + " TEXT NULL, " + Variables.acc_no + " TEXT NULL, " + Variables.bank_name + " TEXT NULL, " +
                                    Variables.name + " TEXT NULL, " + Variables.ifsc + " TEXT NULL, " + Variables.branch + " TEXT NULL, " +
                                    Variables.cheque_no + " TEXT NULL, " + Variables.cheque_date + " TEXT NULL, " + Variables.transaction_type + " TEXT NULL, " +
                                    Variables.payment_favouring + " TEXT NULL, " + Variables.ledger_id + " TEXT NULL, " + Variables.party_id + " TEXT NULL, " +
                                    Variables.vch_id + " TEXT NULL, " + Variables.master_id + " TEXT NULL, " + Variables.alter_id + " TEXT NULL, " +
                                    Variables.guid + " TEXT NULL, " + Variables.c_time + " NUMERIC NULL, " + Variables.m_time + " NUMERIC NULL)";
        /// <summary>
        /// Three-column table whose aver and over values are both required text; nothing here
        /// limits it to a single row.
        /// </summary>
        public static string vctrl = "CREATE TABLE IF NOT EXISTS " + Variables.tb_vctrl + "(" + Variables.id + " INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL, " +
                                     Variables.aver + " TEXT NOT NULL, " + Variables.over + " TEXT NOT NULL)";
        /// <summary>
        /// Pending sales or purchase order lines. vch_no, vch_date, order_qty, pending_qty,
        /// stock_id, party_id, type and c_time are required. Rate, amount, discount, order_id and
        /// track_id default to '0'. Quantities are TEXT, so a query that filters on pending
        /// quantities greater than zero compares as numbers only if it casts them.
        /// </summary>
        public static string pending_order = "CREATE TABLE IF NOT EXISTS " + Variables.tb_pending_order + "(" + Variables.id + " INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL, " +
                                    Variables.vch_no + " TEXT NOT NULL, " + Variables.vch_date + " NUMERIC NOT NULL, " +
                                    Variables.due_date + " NUMERIC NULL, " + Variables.name + " TEXT NULL, " + Variables.cus_group + " TEXT NULL, " +
                                    Variables.item_name + " TEXT NULL, " + Variables.item_group + " TEXT NULL, " +
                                    Variables.order_qty + " TEXT NOT NULL, " + Variables.pending_qty + " TEXT NOT NULL, " +
                                    Variables.item_rate + " TEXT NOT NULL DEFAULT 0, " + Variables.amt + " TEXT NOT NULL DEFAULT 0, " + Variables.discount + " TEXT NOT NULL DEFAULT 0, " +
                                    Variables.order_id + " TEXT NOT NULL DEFAULT 0, " + Variables.track_id + " TEXT NOT NULL DEFAULT 0, " +
                                    Variables.stock_id + " TEXT NOT NULL, " + Variables.party_id + " TEXT NOT NULL, " + Variables.guid + " TEXT NULL, " +
                                    Variables.type + " TEXT NOT NULL, " + Variables.c_time + " NUMERIC NOT NULL)";
        /// <summary>
        /// Has no declared primary key, so rows are told apart only by SQLite's hidden rowid. It
        /// also has no constraint against repeated rows. is_done and t_cnt default to '0', while
        /// vch_date is stored as TEXT here, unlike the NUMERIC vch_date in the vouchers table.
        /// </summary>
        public static string indexer = "CREATE TABLE IF NOT EXISTS " + Variables.tb_indexer + "(" + Variables.a + " TEXT NULL, " +
                                    Variables.is_done + " TEXT NOT NULL DEFAULT 0, " + Variables.vch_date + " TEXT NULL, " +
                                    Variables.t_cnt + " TEXT NOT NULL DEFAULT 0)";
        /// <summary>
        /// Stock held per item per godown. item_name, stock_id, gn_name and c_time are required,
        /// while quantity and value may be NULL. Since there is no unique key on stock_id and
        /// gn_id, refreshing the figures by inserting again adds rows beside the old ones rather
        /// than replacing them.
        /// </summary>
        public static string godown = "CREATE TABLE IF NOT EXISTS " + Variables.tb_godown_stock + "(" + Variables.id + " INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL, " +
                                    Variables.item_name + " TEXT NOT NULL, " + Variables.stock_id + " TEXT NOT NULL, " + Variables.gn_name + " TEXT NOT NULL, " +
                                    Variables.gn_qty + " TEXT NULL, " + Variables.gn_value + " TEXT NULL, " + Variables.gn_id + " TEXT NULL, " + Variables.guid + " TEXT NULL, " +
                                       Variables.c_time + " NUMERIC NOT NULL)";
        /// <summary>
        /// Godown master rows with opening, closing, inward and outward figures. Unlike most tables
        /// here it has no c_time, m_time or guid. master_id and alter_id are required. Despite the
        /// table's variable name, this is an ordinary persistent table, not a SQLite TEMP table, so
        /// its rows survive across connections.
        /// </summary>
        public static string temp_godown = "CREATE TABLE IF NOT EXISTS " + Variables.tb_temp_godowns + "(" + Variables.id + " INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL, " +
                                          Variables.gn_name + " TEXT NOT NULL, " + Variables.alias_name + " TEXT NULL, " +
                                          Variables.gn_parent + " TEXT  NULL, " + Variables.depth + " TEXT NULL, " +
                                          Variables.opening_balance + " TEXT NULL, " + Variables.opening_value + " TEXT NOT NULL DEFAULT 0, " +
                                          Variables.closing_balance + " TEXT NULL, " + Variables.closing_value + " TEXT NOT NULL DEFAULT 0, " +
                                          Variables.credit_total + " TEXT NULL, " + Variables.debit_total + " TEXT NULL, " +
                                          Variables.inward_value + " TEXT NOT NULL DEFAULT 0, " + Variables.inward_quantity + " TEXT NULL, " +
                                          Variables.outward_value + " TEXT NOT NULL DEFAULT 0, " + Variables.outward_quantity + " TEXT NULL , " +
                                          Variables.master_id + " TEXT NOT NULL, " + Variables.alter_id + " TEXT NOT NULL)";
        /// <summary>
        /// Records of deletions: sno, master_id, type, deleted_date and deleted_by are all optional
        /// text. is_active defaults to '0', so a row inserted without it counts as inactive under
        /// whatever meaning readers give that flag.
        /// </summary>
        public static string deleted_info = "CREATE TABLE IF NOT EXISTS " + Variables.tb_deleted_info + "(" + Variables.id + " INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL, " +
                                          Variables.sno + " TEXT NULL, " + Variables.master_id + " TEXT NULL, " +
                                          Variables.type + " TEXT NULL, " + Variables.deleted_date + " TEXT NULL, " +
                                          Variables.deleted_by + " TEXT NULL, " + Variables.is_active + " TEXT NOT NULL DEFAULT 0, " +
                                          Variables.c_time + " NUMERIC NULL, " + Variables.m_time + " NUMERIC NULL)";
        /// <summary>
        /// Names of entries with optional master_id, guid and an up_time kept as TEXT; only name is
        /// required.
        /// </summary>
        public static string mobile_entries = "CREATE TABLE IF NOT EXISTS " + Variables.tb_mobile_entries + "(" + Variables.id + " INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL, " +
                                            Variables.name + " TEXT NOT NULL, " + Variables.master_id + " TEXT NULL, " + Variables.guid + " TEXT NULL, " +
                                            Variables.up_time + " TEXT NULL)";
        /// <summary>
        /// Minimal table of optional names keyed by an autoincrement id.
        /// </summary>
        public static string af_desktop = "CREATE TABLE IF NOT EXISTS " + Variables.tb_af_dekstop + "(" + Variables.id + " INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL, " + Variables.name + " TEXT NULL)";
        /// <summary>
        /// Unlike every other statement, the table and column names are literal text (temp1, col_1
        /// to col_30) instead of Variables values, so renaming through Variables does not reach it.
        /// All thirty data columns are nullable TEXT, so any row of up to thirty string values
        /// fits. Code that uses it must map positions to meaning itself. It is a normal table, so
        /// its rows persist until deleted.
        /// </summary>
        public static string temp_table = "CREATE TABLE IF NOT EXISTS temp1(id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL, " +
                                          "col_1 TEXT NULL, col_2 TEXT NULL, col_3 TEXT NULL, " +
                                          "col_4 TEXT NULL, col_5 TEXT NULL, col_6 TEXT NULL, " +
                                          "col_7 TEXT NULL, col_8 TEXT NULL, col_9 TEXT NULL, col_10 TEXT NULL, " +
                                          "col_11 TEXT NULL, col_12 TEXT NULL, col_13 TEXT NULL, col_14 TEXT NULL, " +
                                          "col_15 TEXT NULL, col_16 TEXT NULL, col_17 TEXT NULL, col_18 TEXT NULL, " +
                                          "col_19 TEXT NULL, col_20 TEXT NULL, col_21 TEXT NULL, col_22 TEXT NULL, " +
                                          "col_23 TEXT NULL, col_24 TEXT NULL, col_25 TEXT NULL, col_26 TEXT NULL, " +
                                          "col_27 TEXT NULL, col_28 TEXT NULL, col_29 TEXT NULL, col_30 TEXT NULL) ";

        /// <summary>
        /// GST rate history. Each row ties a master_id to an HSN code and description, taxability,
        /// nature and an optional state, effective from from_date. cgst, sgst, igst, cess and
        /// cess_qty default to '0'. type and c_time are required. Several rows per master_id with
        /// different from_date values can coexist, so readers must pick the applicable one by date.
        /// </summary>
        public static string gst_details = "CREATE TABLE IF NOT EXISTS " + Variables.tb_gst_details + "(" + Variables.id + " INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL, " +
                                    Variables.master_id + " TEXT NULL, " + Variables.hsn_desc + " TEXT NULL, " + Variables.hsn_code + " TEXT NULL, " +
                                    Variables.taxability + " TEXT NULL, " + Variables.gst_nature + " TEXT NULL, " + Variables.is_non_gst + " TEXT NULL, " +
                                    Variables.from_date + " NUMERIC NULL, " + Variables.state + " TEXT NULL, " + Variables.cgst + " TEXT NOT NULL DEFAULT 0, " +
                                    Variables.sgst + " TEXT NOT NULL DEFAULT 0, " + Variables.igst + " TEXT NOT NULL DEFAULT 0, " +
                                    Variables.cess + " TEXT NOT NULL DEFAULT 0, " + Variables.cess_qty + " TEXT NOT NULL DEFAULT 0, " +
                                    Variables.type + " TEXT NOT NULL, " +
                                    Variables.c_time + " NUMERIC NOT NULL)";

        /// <summary>
        /// MRP history keyed by master_id, optional state and from_date. mrp_rate defaults to '0'
        /// and c_time is required. Like gst_details, it allows many rows per item, so the current
        /// rate has to be chosen by date at read time.
        /// </summary>
        public static string mrp_details = "CREATE TABLE IF NOT EXISTS " + Variables.tb_mrp_details + "(" + Variables.id + " INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL, " +
                                    Variables.master_id + " TEXT NULL, " + Variables.from_date + " NUMERIC NULL, " + Variables.state + " TEXT NULL, " +
                                    Variables.mrp_rate + " TEXT NOT NULL DEFAULT 0, " +
                                    Variables.c_time + " NUMERIC NOT NULL)";
        /// <summary>
        /// Stores name, parent pairs with main and sub figures for a date range. from_date, to_date
        /// and c_time are required, and main, sub and type default to '0'. Rows from different
        /// ranges coexist, so readers must filter on from_date and to_date to avoid mixing periods.
        /// </summary>
        public static string report_12 = "CREATE TABLE IF NOT EXISTS " + Variables.tb_report_12 + "(" + Variables.id + " INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL, " +
                                    Variables.name + " TEXT NULL, " + Variables.parent + " TEXT NULL, " + Variables.main + " TEXT NOT NULL DEFAULT 0, " +
                                    Variables.sub + " TEXT NOT NULL DEFAULT 0, " + Variables.from_date + " NUMERIC NOT NULL, " +
                                    Variables.to_date + " NUMERIC NOT NULL, " + Variables.type + " TEXT NOT NULL DEFAULT 0, " +
                                    Variables.c_time + " NUMERIC NOT NULL)";

        /// <summary>
        /// Price list slabs. Each row gives, for a named list and a from_date, a range from
        /// starting_at to ending_at with a rate and discount. All numbers default to '0'. from_date
        /// is TEXT NOT NULL here, while other tables use NUMERIC for from_date, so date comparisons
        /// across tables depend on both sides using the same written format.
        /// </summary>
        public static string price_list = "CREATE TABLE IF NOT EXISTS " + Variables.tb_price_list + "(" + Variables.id + " INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL, " +
                                          Variables.from_date + " TEXT NOT NULL, " + Variables.name + " TEXT NOT NULL, " + Variables.starting_at + " TEXT NOT NULL DEFAULT 0, "
                                          + Variables.ending_at + " TEXT NOT NULL DEFAULT 0, " + Variables.item_rate + " TEXT NOT NULL DEFAULT 0, " +
                                          Variables.discount + " TEXT NOT NULL DEFAULT 0, " + Variables.master_id + " TEXT NOT NULL DEFAULT 0, " +
                                          Variables.c_time + " NUMERIC NOT NULL)";
        #endregion
    }
}
