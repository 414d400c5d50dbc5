/*
 * Plain record with one string field per stored company attribute, covering identifiers, database
 * name, book period, GST number, currency, address lines, contact details, voucher and ledger ids,
 * cache size, update flag, version and time-zone text. Every value, even counts and flags, is kept
 * as text, so any parsing is left to the code that reads it.
 */
namespace SolveVan
{
    class CompanyData
    {
        public string id;
        public string unique_id;
        public string company_id;
        public string name;
        public string guid;
        public string db_name;
        public string state;
        public string from_date;
        public string to_date;
        public string is_inventory;
        public string cash_in_flow;
        public string cash_out_flow;
        public string closing_profit;
        public string books_from;
        public string books_to;
        public string gst_no;
        public string basic_name;
        public string cur_name;
        public string cur_symbol;
        public string add_1;
        public string add_2;
        public string add_3;
        public string add_4;
        public string add_5;
        public string country;
        public string pincode;
        public string vch_master_id;
        public string vch_alter_id;
        public string ledger_alter_id;
        public string mobile_no;
        public string email;
        public string phone_no;
        public string website;
        public string max_cache;
        public string is_upadated;
        public string version;
        public string tz_info;
    }
}
