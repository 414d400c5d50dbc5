namespace SolveVan
{
    /// <summary>
    /// The GST rates of an item, stored as JSON in the item's item_tax column.
    /// </summary>
    class transact_tax
    {
        public string cgst;
        public string sgst;
        public string igst;

        public transact_tax(string cgst, string sgst, string igst)
        {
            this.cgst = cgst;
            this.sgst = sgst;
            this.igst = igst;
        }
    }
}
