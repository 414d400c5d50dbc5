/*
 * Builds, at construction, lists of schema statements that each add one TEXT column to an existing
 * table, with one public list per table. Each statement is a Queries object whose column holds the
 * column name and whose query holds the full ALTER TABLE ... ADD COLUMN text, both built from
 * Variables. The constructor runs every setup method once, so the lists are filled as soon as the
 * object exists. Nothing here touches a database; callers read the lists and execute the
 * statements. Every column is declared either TEXT NULL or TEXT NOT NULL DEFAULT 0.
 */
using System.Collections.Generic;
namespace SolveVan
{

    /// <summary>
    /// Holds no state besides the lists, and each instance builds its own copy of every statement.
    /// </summary>
    class CompanyUpdates
    {
        /// <summary>
        /// Public, mutable lists that keep the order in which the setup methods append. cpy_quries
        /// is filled by setup_columns, while voucher_quries is filled by setup_cpy_columns.
        /// </summary>
        public List<Queries> cpy_quries = new List<Queries>();
        public List<Queries> voucher_quries = new List<Queries>();
        public List<Queries> ledger_quries = new List<Queries>();
        public List<Queries> stockitem_quries = new List<Queries>();
        public List<Queries> stockcatgory_quries = new List<Queries>();
        public List<Queries> stockgroup_quries = new List<Queries>();
        public List<Queries> godown_quries = new List<Queries>();
        public List<Queries> godown_stock_quries = new List<Queries>();
        public List<Queries> vch_item_batch_quries = new List<Queries>();
        public List<Queries> report_12_quries = new List<Queries>();
        public List<Queries> gstdetails_queries = new List<Queries>();
        /// <summary>
        /// Each setup method writes to exactly one list of its own, so the order of these calls
        /// changes no list's contents. The setup methods other than setup_columns are public, and
        /// calling one again appends a second copy of its statements, leaving duplicate ALTER
        /// statements for the same column.
        /// </summary>
        public CompanyUpdates()
        {
           setup_columns();
            setup_cpy_columns();
            setup_stkcategory_columns();
            setup_stkgroup_columns();
            setup_godown_columns();
            setup_godown_stock_columns();
            setup_vch_item_batch_columns();
            setup_ledger_columns();
            setup_item_columns();
            setup_report_12_columns();
            setup_gst_details_columns();
        }
        /// <summary>
        /// Appends one statement to voucher_quries that adds Variables.vchtype_reserved_name to
        /// Variables.tb_vouchers as TEXT NULL.
        /// </summary>
        public void setup_cpy_columns()
        {
            // Executing one of these statements against a table that already has the column fails,
            // because ADD COLUMN cannot add a name twice; the column field records which name each
            // statement adds.
            Queries vchtype_reserved_name_col = new Queries();
            vchtype_reserved_name_col.column = Variables.vchtype_reserved_name;
            // Plain concatenation gives ALTER TABLE <table> ADD COLUMN <column> TEXT NULL. The
            // spaces inside the literals separate the names from the keywords, and the names go in
            // unquoted, so they must be valid bare SQL identifiers.
            vchtype_reserved_name_col.query = "ALTER TABLE " + Variables.tb_vouchers + " ADD COLUMN "
                                              + Variables.vchtype_reserved_name + " TEXT NULL ";
            voucher_quries.Add(vchtype_reserved_name_col);
        }

        /// <summary>
        /// Appends four nullable TEXT columns on Variables.tb_gst_details to gstdetails_queries, in
        /// the order hsn_desc, taxability, gst_nature, is_non_gst.
        /// </summary>
        public void setup_gst_details_columns()
        {
            Queries hsn_desc_col = new Queries();
            hsn_desc_col.column = Variables.hsn_desc;
            hsn_desc_col.query = "ALTER TABLE " +Variables.tb_gst_details + " ADD COLUMN "
                                 +Variables.hsn_desc + " TEXT NULL ";
            gstdetails_queries.Add(hsn_desc_col);

            Queries taxability_col = new Queries();
            taxability_col.column = Variables.taxability;
            taxability_col.query = "ALTER TABLE " + Variables.tb_gst_details + " ADD COLUMN "
                                 + Variables.taxability + " TEXT NULL ";
            gstdetails_queries.Add(taxability_col);

            Queries gst_nature_col = new Queries();
            gst_nature_col.column = Variables.gst_nature;
            gst_nature_col.query = "ALTER TABLE " + Variables.tb_gst_details + " ADD COLUMN "
                                 + Variables.gst_nature + " TEXT NULL ";
            gstdetails_queries.Add(gst_nature_col);

            Queries is_non_gst_col = new Queries();
            is_non_gst_col.column = Variables.is_non_gst;
            // This column is declared TEXT NULL with no default like the others here, so rows that
            // existed before the upgrade read it as NULL.
            is_non_gst_col.query = "ALTER TABLE " + Variables.tb_gst_details + " ADD COLUMN "
                                 + Variables.is_non_gst + " TEXT NULL ";
            gstdetails_queries.Add(is_non_gst_col);


        }

        /// <summary>
        /// Appends a single statement to report_12_quries that adds a nullable parent column to
        /// Variables.tb_report_12.
        /// </summary>
        public void setup_report_12_columns()
        {
            Queries parent_col = new Queries();
            parent_col.column = Variables.parent;
            parent_col.query = "ALTER TABLE " + Variables.tb_report_12 + " ADD COLUMN "
                               + Variables.parent + " TEXT NULL";
            report_12_quries.Add(parent_col);
        }

        /// <summary>
        /// Appends six columns on Variables.tb_item to stockitem_quries. The first five are TEXT
        /// NOT NULL DEFAULT 0, and the last, gst_alloc_type, is TEXT NULL.
        /// </summary>
        public void setup_item_columns()
        {
            Queries master_sc_col = new Queries();
            master_sc_col.column = Variables.master_sc;
            // A NOT NULL column added to a table that may already hold rows needs a value for
            // those rows; DEFAULT 0 supplies it, so existing items read 0 here right after the
            // column is added.
            master_sc_col.query = "ALTER TABLE " + Variables.tb_item + " ADD COLUMN "
                                   + Variables.master_sc + " TEXT NOT NULL DEFAULT 0";
            stockitem_quries.Add(master_sc_col);

            Queries avg_saleprice_col = new Queries();
            avg_saleprice_col.column = Variables.avg_saleprice;
            avg_saleprice_col.query = "ALTER TABLE " + Variables.tb_item + " ADD COLUMN "
                                   + Variables.avg_saleprice + " TEXT NOT NULL DEFAULT 0";
            stockitem_quries.Add(avg_saleprice_col);

            Queries avg_purcprice_col = new Queries();
            avg_purcprice_col.column = Variables.avg_purcprice;
            avg_purcprice_col.query = "ALTER TABLE " + Variables.tb_item + " ADD COLUMN "
                                   + Variables.avg_purcprice + " TEXT NOT NULL DEFAULT 0";
            stockitem_quries.Add(avg_purcprice_col);

            Queries profit_col = new Queries();
            profit_col.column = Variables.profit;
            profit_col.query = "ALTER TABLE " + Variables.tb_item + " ADD COLUMN "
                                   + Variables.profit + " TEXT NOT NULL DEFAULT 0";
            stockitem_quries.Add(profit_col);

            Queries profit_per_col = new Queries();
            profit_per_col.column = Variables.profit_per;
            profit_per_col.query = "ALTER TABLE " + Variables.tb_item + " ADD COLUMN "
                                   + Variables.profit_per + " TEXT NOT NULL DEFAULT 0";
            stockitem_quries.Add(profit_per_col);


            // gst_alloc_type is the only nullable item column, so existing items read NULL there
            // rather than 0.
            Queries gst_alloc_type_col = new Queries();
            gst_alloc_type_col.column = Variables.gst_alloc_type;
            gst_alloc_type_col.query = "ALTER TABLE " + Variables.tb_item + " ADD COLUMN "
                                   + Variables.gst_alloc_type + " TEXT NULL ";
            stockitem_quries.Add(gst_alloc_type_col);



        }

        /// <summary>
        /// Appends two columns on Variables.tb_item_group to stockgroup_quries: opening_balance as
        /// TEXT NOT NULL DEFAULT 0 and opening_value as TEXT NULL, so existing groups start with 0
        /// and NULL respectively.
        /// </summary>
        public void setup_stkgroup_columns()
        {
            Queries opening_balance_col = new Queries();
            opening_balance_col.column = Variables.opening_balance;
            opening_balance_col.query = "ALTER TABLE " + Variables.tb_item_group + " ADD COLUMN "
                                   + Variables.opening_balance + " TEXT NOT NULL DEFAULT 0";
            stockgroup_quries.Add(opening_balance_col);

            Queries opening_value_col = new Queries();
            opening_value_col.column = Variables.opening_value;
            opening_value_col.query = "ALTER TABLE " + Variables.tb_item_group + " ADD COLUMN "
                                   + Variables.opening_value + " TEXT NULL";
            stockgroup_quries.Add(opening_value_col);
            
        }

        /// <summary>
        /// Appends eight columns on Variables.tb_stock_category to stockcatgory_quries.
        /// opening_balance, closing_balance, inward_value and outward_value are NOT NULL DEFAULT 0,
        /// while opening_value, closing_value, credit_total and debit_total are nullable.
        /// </summary>
        public void setup_stkcategory_columns()
        {
            // These names come from the same Variables fields used for the stock group and godown
            // tables, so one Queries.column value appears in several lists and only the table
            // named in query tells them apart.
            Queries opening_balance_col = new Queries();
            opening_balance_col.column = Variables.opening_balance;
            opening_balance_col.query = "ALTER TABLE " + Variables.tb_stock_category + " ADD COLUMN "
                                   + Variables.opening_balance + " TEXT NOT NULL DEFAULT 0";
            stockcatgory_quries.Add(opening_balance_col);

            Queries opening_value_col = new Queries();
            opening_value_col.column = Variables.opening_value;
            opening_value_col.query = "ALTER TABLE " + Variables.tb_stock_category + " ADD COLUMN "
                                   + Variables.opening_value + " TEXT NULL";
            stockcatgory_quries.Add(opening_value_col);

            Queries closing_balance_col = new Queries();
            closing_balance_col.column = Variables.closing_balance;
            closing_balance_col.query = "ALTER TABLE " + Variables.tb_stock_category + " ADD COLUMN "
                                   + Variables.closing_balance + " TEXT NOT NULL DEFAULT 0";
            stockcatgory_quries.Add(closing_balance_col);

            Queries closing_value_col = new Queries();
            closing_value_col.column = Variables.closing_value;
            closing_value_col.query = "ALTER TABLE " + Variables.tb_stock_category + " ADD COLUMN "
                                   + Variables.closing_value + " TEXT NULL";
            stockcatgory_quries.Add(closing_value_col);

            Queries credit_total_col = new Queries();
            credit_total_col.column = Variables.credit_total;
            credit_total_col.query = "ALTER TABLE " + Variables.tb_stock_category + " ADD COLUMN "
                                   + Variables.credit_total + " TEXT NULL";
            stockcatgory_quries.Add(credit_total_col);

            Queries debit_total_col = new Queries();
            debit_total_col.column = Variables.debit_total;
            debit_total_col.query = "ALTER TABLE " + Variables.tb_stock_category + " ADD COLUMN "
                                   + Variables.debit_total + " TEXT NULL";
            stockcatgory_quries.Add(debit_total_col);


            Queries inward_value_col = new Queries();
            inward_value_col.column = Variables.inward_value;
            inward_value_col.query = "ALTER TABLE " + Variables.tb_stock_category + " ADD COLUMN "
                                   + Variables.inward_value + " TEXT NOT NULL DEFAULT 0";
            stockcatgory_quries.Add(inward_value_col);

            Queries outward_value_col = new Queries();
            outward_value_col.column = Variables.outward_value;
            outward_value_col.query = "ALTER TABLE " + Variables.tb_stock_category + " ADD COLUMN "
                                   + Variables.outward_value + " TEXT NOT NULL DEFAULT 0";
            stockcatgory_quries.Add(outward_value_col);
        }

        /// <summary>
        /// Appends ten columns on Variables.tb_temp_godowns to godown_quries: the eight used for
        /// stock categories, with the same nullability, plus inward_quantity and outward_quantity.
        /// The two quantity columns are nullable, while the matching value columns default to 0.
        /// </summary>
        public void setup_godown_columns()
        {
            Queries opening_balance_col = new Queries();
            opening_balance_col.column = Variables.opening_balance;
            opening_balance_col.query = "ALTER TABLE " + Variables.tb_temp_godowns + " ADD COLUMN "
                                   + Variables.opening_balance + " TEXT NOT NULL DEFAULT 0";
            godown_quries.Add(opening_balance_col);

            Queries opening_value_col = new Queries();
            opening_value_col.column = Variables.opening_value;
            opening_value_col.query = "ALTER TABLE " + Variables.tb_temp_godowns + " ADD COLUMN "
                                   + Variables.opening_value + " TEXT NULL";
            godown_quries.Add(opening_value_col);

            Queries closing_balance_col = new Queries();
            closing_balance_col.column = Variables.closing_balance;
            closing_balance_col.query = "ALTER TABLE " + Variables.tb_temp_godowns + " ADD COLUMN "
                                   + Variables.closing_balance + " TEXT NOT NULL DEFAULT 0";
            godown_quries.Add(closing_balance_col);

            Queries closing_value_col = new Queries();
            closing_value_col.column = Variables.closing_value;
            closing_value_col.query = "ALTER TABLE " + Variables.tb_temp_godowns + " ADD COLUMN "
                                   + Variables.closing_value + " TEXT NULL";
            godown_quries.Add(closing_value_col);

            Queries credit_total_col = new Queries();
            credit_total_col.column = Variables.credit_total;
            credit_total_col.query = "ALTER TABLE " + Variables.tb_temp_godowns + " ADD COLUMN "
                                   + Variables.credit_total + " TEXT NULL";
            godown_quries.Add(credit_total_col);

            Queries debit_total_col = new Queries();
            debit_total_col.column = Variables.debit_total;
            debit_total_col.query = "ALTER TABLE " + Variables.tb_temp_godowns + " ADD COLUMN "
                                   + Variables.debit_total + " TEXT NULL";
            godown_quries.Add(debit_total_col);


            Queries inward_value_col = new Queries();
            inward_value_col.column = Variables.inward_value;
            inward_value_col.query = "ALTER TABLE " + Variables.tb_temp_godowns + " ADD COLUMN "
                                   + Variables.inward_value + " TEXT NOT NULL DEFAULT 0";
            godown_quries.Add(inward_value_col);

            Queries inward_quantity_col = new Queries();
            inward_quantity_col.column = Variables.inward_quantity;
            inward_quantity_col.query = "ALTER TABLE " + Variables.tb_temp_godowns + " ADD COLUMN "
                                   + Variables.inward_quantity + " TEXT NULL ";
            godown_quries.Add(inward_quantity_col);

            Queries outward_value_col = new Queries();
            outward_value_col.column = Variables.outward_value;
            outward_value_col.query = "ALTER TABLE " + Variables.tb_temp_godowns + " ADD COLUMN "
                                   + Variables.outward_value + " TEXT NOT NULL DEFAULT 0";
            godown_quries.Add(outward_value_col);

            Queries outward_quantity_col = new Queries();
            outward_quantity_col.column = Variables.outward_quantity;
            outward_quantity_col.query = "ALTER TABLE " + Variables.tb_temp_godowns + " ADD COLUMN "
                                   + Variables.outward_quantity + " TEXT NULL ";
            godown_quries.Add(outward_quantity_col);
        }

        /// <summary>
        /// Appends one statement to godown_stock_quries that adds Variables.gn_id to
        /// Variables.tb_godown_stock as TEXT NULL.
        /// </summary>
        public void setup_godown_stock_columns()
        {
            Queries godown_guid_col = new Queries();
            godown_guid_col.column = Variables.gn_id;
            godown_guid_col.query = "ALTER TABLE " + Variables.tb_godown_stock + " ADD COLUMN "
                                    + Variables.gn_id + " TEXT NULL ";
            godown_stock_quries.Add(godown_guid_col);
        }

        /// <summary>
        /// Appends two nullable columns on Variables.tb_voucher_item_batch, Variables.gn_id and
        /// Variables.dest_gn_id. gn_id is the same column name added to the godown stock table, so
        /// both tables gain it.
        /// </summary>
        public void setup_vch_item_batch_columns()
        {
            Queries gn_id_col = new Queries();
            gn_id_col.column = Variables.gn_id;
            gn_id_col.query = "ALTER TABLE " + Variables.tb_voucher_item_batch + " ADD COLUMN "
                                    + Variables.gn_id + " TEXT NULL";
            vch_item_batch_quries.Add(gn_id_col);

            Queries dest_gn_id_col = new Queries();
            dest_gn_id_col.column = Variables.dest_gn_id;
            dest_gn_id_col.query = "ALTER TABLE " + Variables.tb_voucher_item_batch + " ADD COLUMN "
                                    + Variables.dest_gn_id + " TEXT NULL";
            vch_item_batch_quries.Add(dest_gn_id_col);
        }

        /// <summary>
        /// Appends Variables.bank_info and Variables.ledger_pan to ledger_quries, each as a
        /// nullable TEXT column on Variables.tb_ledger.
        /// </summary>
        public void setup_ledger_columns()
        {
            Queries bank_info = new Queries();
            bank_info.column = Variables.bank_info;
            bank_info.query = "ALTER TABLE " + Variables.tb_ledger + " ADD COLUMN "
                                    + Variables.bank_info + " TEXT NULL";
            ledger_quries.Add(bank_info);

            Queries pan_col = new Queries();
            pan_col.column = Variables.ledger_pan;
            pan_col.query = "ALTER TABLE " + Variables.tb_ledger + " ADD COLUMN "
                                    + Variables.ledger_pan + " TEXT NULL";
            ledger_quries.Add(pan_col);
        }

        /// <summary>
        /// The only private setup method, and the first one the constructor calls. It fills
        /// cpy_quries with one nullable column, Variables.corporateidentityno, on
        /// Variables.tb_company.
        /// </summary>
        private  void setup_columns()
        {
            Queries corporateidentityno_col = new Queries();
            corporateidentityno_col.column = Variables.corporateidentityno;
            corporateidentityno_col.query = "ALTER TABLE " + Variables.tb_company + " ADD COLUMN "
                                + Variables.corporateidentityno + " TEXT NULL";
            cpy_quries.Add(corporateidentityno_col);
       }
    }
}
