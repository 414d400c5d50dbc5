/*
 * Plain record of one customer ledger: identity, address and contact details, parent, balances,
 * turnovers, overdue figures and credit terms. All values are strings, so any numeric parsing is
 * left to the caller.
 */
namespace SolveVan
{
    class DataModel
    {
        public string cus_id;
        public string cus_name;
        public string address;
        public string contact_no;
        public string contact_person;
        public string gst_no;
        public string state;
        public string district;
        public string cus_email;
        public string closing_balance;
        public string parent;
        public string phone;
        public string debit_turnover;
        public string credit_turnover;
        public string overdue;
        public string overdue_days;
        public string master_id;
        public string opening_balance;
        public string last_trans_date;
        public string email_cc;
        public string credit_days;
        public string credit_limit;
    }
}
