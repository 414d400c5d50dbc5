namespace SolveVan
{
    class SCGroupInfo
    {
        // Create a class to hold the balances for each subgroup
        public string name;
        public string parent;
        public string debit_turnover;
        public string credit_turnover;
        public string overdue;
        public string master_id;
        /// <summary>
        /// This is closing_bal, while SDGroupInfo uses closing_balance; name-based mapping sees
        /// them differently.
        /// </summary>
        public string closing_bal;
    }
}
