/*
 * Plain container of string fields for a company: its identifiers, state, book period, inventory
 * flag, closing profit and cash-flow figures; it has no logic.
 */
namespace SolveVan
{
    class Company
    {
        public string user_id;
        public string name;
        public string guid;
        public string state;
        public string from_date;
        public string is_inventory;
        public string closing_profit;
        public string cash_in_flow;
        public string cash_out_flow;
        public string books_from;
        public string books_to;
        public string last_entry;
        public string unique_id;
        public string company_id;
    }
}
