/*
 * Holds the string keys the program shares: table and column names grouped under comments by
 * table, keys of a voucher export JSON, file names of its executables, and a few numbers and
 * flags. Every member is a static field rather than a const. None of them can therefore serve as a
 * switch case label or attribute argument. Any code may reassign one, and the new value then
 * applies to every later reader in the process.
 */
namespace SolveVan
{
    /// <summary>
    /// Instances carry no state; every member is static, so callers read values as Variables.name.
    /// </summary>
    public class Variables
    {
        public Variables() { }

        /// <summary>
        /// These three are bare file names with no folder, so a caller must join them to a
        /// directory. A command line naming either of the two that contain spaces needs them
        /// quoted.
        /// </summary>
        public static string app_name = "SolveVan.exe";
        public static string uninst_name = "Uninstall SolveVan.exe";
        public static string up_name = "Update SolveVan.exe";

        /// <summary>
        /// SQLite keeps its AUTOINCREMENT counters in this internal table, one row per table
        /// holding the table name and its last issued key. Editing or deleting a row there changes
        /// which ids the next inserts receive.
        /// </summary>
        public static string sqlite_sequence = "sqlite_sequence";

        /// <summary>
        /// The stored value is desktop_addons; the field name's spelling is not part of any key.
        /// </summary>
        public static string tb_af_dekstop = "desktop_addons";
        /// <summary>
        /// This is a string, not a number, starting at "0" and open to reassignment. Numeric
        /// comparisons need a parse first, because compared as text "10" sorts before "9".
        /// </summary>
        public static string bfm_last_alterid = "0";
        /// <summary>
        /// This holds a different file name from up_name, so a check for one executable will not
        /// find the other.
        /// </summary>
        public static string updater_name = "TI Updater.exe";
        public static string is_tcp_loaded = "is_tcp_loaded";

        /// <summary>
        /// Keys of the voucher export's JSON, looked up as key.ToUpper().Replace(" ", "").
        /// </summary>
        public static string e_master_id = "MasterId", e_alter_id = "AlterId", e_voucher_no = "VoucherNo", e_ref_no = "ReferenceNo";
        /// <summary>
        /// Under that transform, "Is Deleted" becomes ISDELETED, "Ledger Details" becomes
        /// LEDGERDETAILS and "MasterId" becomes MASTERID. Any new key must therefore stay distinct
        /// from the others after upper-casing and space removal.
        /// </summary>
        public static string e_ref_date = "ReferenceDate", e_date = "Date", e_vouchers = "VchType", e_vch_position = "VchPosition";
        public static string e_vch_parent = "VchParent", e_party = "Party", e_party_id = "PartyId", e_narration = "Narration";
        public static string e_parent = "Parent", e_amount = "Amount", e_is_deleted = "Is Deleted", e_is_cancel = "Is Cancel";
        public static string e_is_optional = "Is Optional", e_ledger = "Ledger Details", e_item = "Item Details";
        public static string voucher = "Voucher", vchmaxmin_id = "VchMaxMinId", alter_start = "AlterStart";

        /// <summary>
        /// These are single lowercase letters; a case-sensitive comparison treats "O" or "C" as
        /// different values.
        /// </summary>
        public static string optional = "o";
        public static string cancel = "c";
        // common
        public static string id = "id";
        public static string c_time = "c_time";
        public static string m_time = "m_time";

        public static string hsn_code = "hsn_code";
        public static string hsn_desc = "hsn_desc";

        public static string taxability = "taxability";

        public static string gst_nature = "gst_nature";
        public static string is_non_gst = "is_non_gst";

        public static string master_id = "master_id";

        public static string alter_id = "alter_id";

        public static string under = "under";
        public static string primary_group = "primary_group";
        public static string primary_group_id = "primary_group_id";
        public static string primary_id = "primary_id";

        public static string location = "location";
        public static string alias_name = "alias_name";

        public static string is_billwise_on = "is_billwise_on";

        public static string p_hierarchy = "p_hierarchy";

        public static string version = "version";
        public static string push_date = "push_date";
        public static string depth = "depth";
        public static string isdeemedpositive = "isdeemedpositive";
        /// <summary>
        /// These process-wide flags start false, and nothing in this class resets them. Once set,
        /// they stay true for every later reader until some code assigns false again.
        /// </summary>
        public static bool has_changes = false;
        public static bool has_deleted_vouchers = false;

        // COMPANY

        public static string tb_company = "company";
        /// <summary>
        /// Field names and values match through most of this class, and the exceptions are noted
        /// where they occur. Queries see only the value, never the field name.
        /// </summary>
        public static string company_name = "company_name";
        public static string basic_name = "basic_name";
        public static string guid = "guid";
        public static string comp_state = "comp_state";
        public static string website = "website";
        public static string phone_no = "phone_no";

        public static string from_date = "from_date";
        public static string to_date = "to_date";

        public static string is_inventory = "is_inventory";
        public static string is_stockcategory_on = "is_stockcategory_on";
        public static string is_godown_on = "is_godown_on";
        public static string is_payroll_on = "is_payroll_on";
        public static string is_salesorder_on = "is_salesorder_on";
        public static string is_purchaseorder_on = "is_purchaseorder_on";
        public static string use_price_level = "use_price_level";
        public static string is_gst_on = "is_gst_on";

        public static string closing_profit = "closing_profit";

        public static string cash_in_flow = "cash_in_flow";
        public static string cash_out_flow = "cash_out_flow";

        public static string books_from = "books_from";
        public static string books_to = "books_to";

        // alter
        public static string country = "country";
        public static string pincode = "pincode";
        public static string cur_name = "cur_name";
        public static string cur_symbol = "cur_symbol";
        public static string vch_master = "vch_master";
        public static string vch_alter = "vch_alter";
        public static string ledger_alter = "ledger_alter";
        public static string unique_id = "unique_id";
        public static string db_name = "db_name";

        public static string add_1 = "add_1";
        public static string add_2 = "add_2";
        public static string add_3 = "add_3";
        public static string add_4 = "add_4";
        public static string add_5 = "add_5";

        public static string ll = "ll";
        public static string lg = "lg";

        public static string max_cache = "max_cache";
        public static string corporateidentityno = "corporateidentityno";

        // item
        public static string tb_item = "item";
        public static string item_name = "item_name";
        public static string item_group = "item_group";
        public static string item_group_masterid = "item_group_masterid";
        public static string closing = "closing";
        public static string opening = "opening";
        public static string opening_value = "opening_value";
        public static string closing_value = "closing_value";
        public static string closing_rate = "closing_rate";
        public static string uom = "uom";
        public static string al_uom = "al_uom";
        public static string part_no = "part_no";
        public static string batch_info = "batch_info";
        public static string denominator = "denominator";
        public static string convertor = "convertor";
        public static string sale_qty = "sale_qty";
        public static string sale_value = "sale_value";
        /// <summary>
        /// The stored keys are purc_qty and, below, purc_value, not the longer field names.
        /// Searching a database for purchase_qty finds nothing.
        /// </summary>
        public static string purchase_qty = "purc_qty";
        public static string purchase_value = "purc_value";
        public static string mrp_rate = "mrp_rate";
        public static string item_rate = "item_rate";
        public static string discount = "discount";
        public static string item_hsn = "item_hsn";
        public static string item_tax = "item_tax";
        public static string item_qty = "item_qty";
        public static string ls_date = "ls_date";
        public static string ls_party = "ls_party";
        public static string ls_price = "ls_price";
        public static string ls_qty = "ls_qty";
        public static string lp_date = "lp_date";
        public static string lp_party = "lp_party";
        public static string lp_price = "lp_price";
        public static string lp_qty = "lp_qty";
        public static string item_spp = "item_spp";
        public static string item_ssp = "item_ssp";
        public static string avg_saleprice = "avg_saleprice";
        public static string avg_purcprice = "avg_purcprice";
        public static string profit = "profit";
        public static string profit_per = "profit_per";

        // ledger
        public static string tb_ledger = "ledger";
        public static string price_list = "price_list";
        /// <summary>
        /// Queries see cus_name; the field name customer_name appears in no stored key.
        /// </summary>
        public static string customer_name = "cus_name";
        public static string cus_group = "cus_group";
        public static string address = "address";
        public static string mobile_no = "mobile_no";
        public static string ledger_type = "ledger_type";
        public static string contact_person = "contact_person";
        public static string email = "email";
        public static string cc = "cc";
        public static string gst_no = "gst_no";
        public static string debit_turnover = "debit_turnover";
        public static string credit_turnover = "credit_turnover";
        public static string overdue = "overdue";
        public static string overdue_days = "overdue_days";
        public static string add_state = "add_state";
        public static string district = "district";
        public static string last_trans_date = "last_trans_date";
        public static string credit_limit = "credit_limit";
        public static string credit_days = "credit_days";
        public static string closing_balance = "closing_balance";
        /// <summary>
        /// led_long and led_lat map to usr_long and usr_lat, so the stored prefix is usr_, not
        /// led_.
        /// </summary>
        public static string led_long = "usr_long";
        public static string led_lat = "usr_lat";
        public static string opening_balance = "opening_balance";
        public static string bank_acc_no = "bank_acc_no";
        public static string bank_ifs_code = "bank_ifs_code";
        public static string bank_branch = "bank_branch";
        public static string bank_holder_name = "bank_holder_name";
        public static string head_of_gst = "head_of_gst";
        public static string gst_tax = "gst_tax";
        public static string vat_dealer_nature = "vat_dealer_nature";
        public static string rounding_method = "rounding_method";
        public static string rounding_limit = "rounding_limit";
        public static string appropriate_for = "appropriate_for";
        public static string gst_appropriate = "gst_appropriate";
        public static string gst_alloc_type = "gst_alloc_type";
        public static string bank_info = "bank_info";
        public static string ledger_pan = "ledger_pan";

        // groups
        public static string tb_groups = "groups";
        /// <summary>
        /// This is the same string as the item_group column key in the item section. A table
        /// reference and a column reference therefore read identically, and one can replace the
        /// other without any compile error.
        /// </summary>
        public static string tb_item_group = "item_group";
        public static string name = "name";
        public static string parent = "parent";
        public static string credit_total = "credit_total";
        public static string debit_total = "debit_total";
        public static string inward_value = "inward_value";
        public static string outward_value = "outward_value";

        public static string tb_sundry_creditors = "sundry_creditors";

        // voucher type
        public static string tb_voucher_type = "voucher_type";
        public static string total_vouchers = "total_vouchers";
        public static string cancelled = "cancelled";
        public static string reserved_name = "reserved_name";
        public static string is_pos = "is_pos";

        // vouchers
        public static string tb_vouchers = "vouchers";
        public static string vch_no = "vch_no";
        public static string ref_no = "ref_no";
        public static string ref_date = "ref_date";
        public static string vch_date = "vch_date";
        public static string vtype_id = "vtype_id";
        public static string vch_type = "vch_type";
        public static string vouc_parent = "vouc_parent";
        public static string vchtype_reserved_name = "vchtype_reserved_name";
        public static string sort_position = "sort_position";
        public static string narration = "narration";
        public static string buyer_info = "buyer_info";
        public static string consignee_info = "consignee_info";
        public static string combine_info = "combine_info";
        public static string additional_info = "additional_info";
        public static string tod_info = "tod_info";
        public static string state = "state";
        public static string state_code = "state_code";
        public static string supply_state = "supply_state";
        public static string consignee_state = "consignee_state";
        public static string consignee_state_code = "consignee_state_code";
        public static string supply_state_code = "supply_state_code";
        /// <summary>
        /// The stored key is spelled exactly is_upadated; a query spelled any other way will not
        /// match it.
        /// </summary>
        public static string is_upadated = "is_upadated";
        public static string tz_info = "tz_info";

        public static string party = "party";
        public static string amt = "amt";
        public static string vch_id = "vch_id";
        public static string is_deleted = "is_deleted";
        public static string is_cancelled = "is_cancelled";
        public static string is_post_dated = "is_post_dated";
        public static string is_optional = "is_optional";
        public static string exp_view = "exp_view";
        public static string m_name = "m_name";
        public static string is_delivered = "is_delivered";
        public static string is_mobile_entry = "is_mobile_entry";
        public static string mobile_user = "mobile_user";
        public static string sales_user = "sales_user";

        // voucher items
        public static string tb_voucher_items = "voucher_items";
        public static string dis_rate = "dis_rate";
        public static string actual_qty = "actual_qty";
        public static string dis_amt = "dis_amt";
        public static string dis_qamt = "dis_qamt";
        public static string stock_account = "stock_account";
        public static string item_gst = "item_gst";
        public static string stock_id = "stock_id";
        public static string item_invoice_price = "item_invoice_price";
        public static string bud = "bud";

        // voucher item batch
        public static string tb_voucher_item_batch = "voucher_item_batch";
        public static string batch_name = "batch_name";
        public static string dest_gn_name = "dest_gn_name";
        public static string order_id = "order_id";
        public static string track_id = "track_id";
        public static string item_id = "item_id";
        /// <summary>
        /// The field name has a capital D, but the stored key is all lowercase: order_due_date.
        /// </summary>
        public static string order_due_Date = "order_due_date";

        // Need Fields
        public static string bb_qty = "bb_qty";
        public static string ba_qty = "ba_qty";
        public static string b_disc = "b_disc";
        public static string prec_qty = "prec_qty";
        public static string prec_date = "prec_date";
        public static string prec_reason = "prec_reason";
        public static string mf_date = "mf_date";
        public static string ex_date = "ex_date";

        // voucher ledger
        public static string tb_voucher_ledger = "voucher_ledger";
        public static string l_name = "l_name";
        public static string l_amt = "l_amt";
        public static string party_id = "party_id";
        public static string parent_id = "parent_id";
        public static string tax_type = "tax_type";
        public static string gst_header = "gst_header";
        public static string invoice_rate = "invoice_rate";

        // voucher bills
        public static string tb_voucher_bills = "voucher_bills";
        public static string bill_no = "bill_no";
        public static string bill_date = "bill_date";
        public static string bill_type = "bill_type";
        public static string bill_ledger_id = "bill_ledger_id";

        // voucher bal
        public static string tb_voucher_bal = "voucher_bal";
        public static string pending_balance = "pending_balance";
        public static string due_date = "due_date";
        public static string is_advanced = "is_advanced";
        public static string type = "type";

        public static string bill_id = "bill_id";
        public static string container_id = "container_id";
        public static string is_reached = "is_reached";

        // del_vch
        public static string tb_del_vch = "del_vch";
        public static string sno = "sno";
        public static string id_from = "id_from";
        public static string id_to = "id_to";

        // voucher bank
        public static string tb_voucher_bank = "voucher_bank";
        public static string alloc_name = "alloc_name";
        public static string acc_no = "acc_no";
        public static string bank_name = "bank_name";
        public static string ifsc = "ifsc";
        public static string branch = "branch";
        public static string cheque_no = "cheque_no";
        public static string cheque_date = "cheque_date";
        public static string transaction_type = "transaction_type";
        public static string payment_favouring = "payment_favouring";
        public static string ledger_id = "ledger_id";

        // vctrl
        public static string tb_vctrl = "vctrl";
        public static string aver = "aver";
        public static string over = "over";

        // pending_order
        public static string tb_pending_order = "pending_order";
        public static string order_qty = "order_qty";
        public static string pending_qty = "pending_qty";

        // indexer
        public static string tb_indexer = "indexer";
        public static string m = "m";
        public static string a = "a";
        public static string is_done = "is_done";
        public static string t_cnt = "t_cnt";

        // godown tables
        public static string tb_godown_stock = "godown";
        /// <summary>
        /// The two godown table names cross over: tb_godown_stock holds godown, while
        /// tb_temp_godowns holds stock_godowns.
        /// </summary>
        public static string tb_temp_godowns = "stock_godowns";
        public static string gn_name = "gn_name";
        public static string gn_opening = "gn_opening";
        public static string gn_parent = "gn_parent";
        public static string gn_qty = "gn_qty";
        public static string gn_value = "gn_value";
        public static string gn_id = "gn_id";
        public static string dest_gn_id = "dest_gn_id";
        public static string inward_quantity = "inward_quantity";
        public static string outward_quantity = "outward_quantity";

        // deleted_info
        public static string tb_deleted_info = "deleted_info";
        public static string deleted_date = "deleted_date";
        public static string is_active = "is_active";
        public static string deleted_by = "deleted_by";

        // mobile_entries
        public static string tb_mobile_entries = "mobile_entries";
        public static string up_time = "up_time";

        // gst details
        public static string tb_gst_details = "gst_details";
        public static string cgst = "cgst";
        public static string igst = "igst";
        public static string sgst = "sgst";
        public static string cess = "cess";
        public static string cess_qty = "cess_qty";

        public static string tb_mrp_details = "mrp_details";

        public static string tb_report_12 = "report_12";
        /// <summary>
        /// main and sub store main_amt and sub_amt; the _amt suffix is part of the value only.
        /// </summary>
        public static string main = "main_amt";
        public static string sub = "sub_amt";

        /// <summary>
        /// These are the integers 1 and 0. Because they are not const, reassigning either would
        /// change every comparison that reads it.
        /// </summary>
        public static int int_ = 1;
        public static int none_ = 0;

        /// <summary>
        /// These are uppercase SQL aggregate function names. Combined with a column key they give
        /// query text such as MAX(alter_id), SUM(amt) or COUNT(id).
        /// </summary>
        public static string ag_max = "MAX";
        public static string ag_sum = "SUM";
        public static string ag_count = "COUNT";

        /// <summary>
        /// These are internal, so only code in this assembly reads them. The $$ prefix matches the
        /// $$SysName form used in the XML request built by VoucherFinderXml.
        /// </summary>
        internal static string license_info = "$$LicenseInfo";
        internal static string system_info = "$$SysInfo";
        internal static string is_educational_mode = "IsEducationalMode";
        internal static string tally_method = "Tally Method";
        /// <summary>
        /// This has the same value as the price_list column key in the ledger section, so a table
        /// reference and a column reference share one string.
        /// </summary>
        public static string tb_price_list = "price_list";

        public static string starting_at = "starting_at";
        public static string ending_at = "ending_at";

        public static string tb_stock_category = "stock_category";

        public static string master_sc = "master_sc";
    }
}
