namespace SolveVan
{
    /// <summary>
    /// Quantities and values are strings, parsed by whoever reads them.
    /// </summary>
    class ItemGroupInfo
    {
        // Create a class to hold the balances for each subgroup
        public string child_name;
        public string parent_name;
        public string purc_qty;
        public string purc_value;
        public string sale_qty;
        public string sale_value;
        public string master_id;
        public string item_group_closing;

    }
}
