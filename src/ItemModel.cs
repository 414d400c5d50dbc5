/*
 * Plain record of one stock item: name, unit, tax, closing, HSN code, group, purchase and sale
 * quantities and values, and master id.
 */
namespace SolveVan
{
    class ItemModel
    {
        public string item_name;
        public string item_uom;
        public string item_tax;
        public string item_closing;
        public string item_hsn_code;
        public string item_group;
        public string purc_qty;
        public string purc_value;
        public string sale_qty;
        public string sale_value;
        public string master_id;
    }
}
