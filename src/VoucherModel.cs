/*
 * Plain record of one bill: number, dates, opening and pending balances, type, advance flag and
 * voucher type, all as strings.
 */
namespace SolveVan
{
    class VoucherModel
    {
        public string bill_no;
        public string bill_date;
        public string opening_balance;
        public string pending_balance;
        public string due_date;
        public string type;
        public string is_advance;
        public string vch_type;
    }
}
