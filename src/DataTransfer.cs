/*
 * Fetches company details, GST rate tables and Profit and Loss / Balance Sheet figures as XML
 * through UseWebRequest, parses them and writes the rows into a local SQLite database through
 * DBManipulation. The constructor splits the books period into April-to-March windows and opens
 * the database. start_executing then walks _mAPIS in order, sending each entry to a fetch method
 * and passing its 1-based position for progress. The shared field cont gates that walk: the first
 * entry runs while cont is 0, and each later entry runs only once a fetch has set cont to 1. The
 * fetch methods shown fill the shared _mColumns map as a row buffer, insert inside a transaction,
 * and report failures through error instead of throwing.
 */
using MetroFramework;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Odbc;
using System.Data.SQLite;
using System.Globalization;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Windows.Forms;
using System.Xml;

namespace SolveVan
{
    partial class DataTransfer
    {
        List<String>
             fields;
        String company = "";
        string guid = "";
        string db_name = "";
        private string b_from;
        private string min_from;
        private string b_to;
        string parse_bfrom = "";
        private string parse_bto;
        public OdbcConnection _mTallyCon;
        private DCBManipulation c_db;
        private AddCompany addCompany;
        DBManipulation d_db;
        private CRHelper helper;
        private bool local_db_exists = false;
        private bool balance_db_exists = false;
        private bool is_done = false;
        /// <summary>
        /// Column-to-value buffer reused for every insert and update. Each row clears it first,
        /// because Dictionary.Add throws on a key that is already present.
        /// </summary>
        private Dictionary<string, string> _mColumns;

        private string defult_del_gst = "DELETE FROM " + Variables.tb_gst_details +
             " WHERE ? ";

        private string defult_sqlite_sequence = "DELETE FROM " + Variables.sqlite_sequence +
           " WHERE ? ";

        /// <summary>
        /// Ordered request list that drives start_executing; entries are matched by string in its
        /// switch, and an entry with no matching case falls to default and does nothing. "company"
        /// appears twice, so company details are fetched first and again near the end, and the
        /// final "2" runs the Profit and Loss / Balance Sheet fetch. Its 17 entries become
        /// NewDetails.total_count.
        /// </summary>
        private string[] _mAPIS =
        {
         "company" ,"vch_type"     , "put_temp_godown" , "put_godowns"
                    , "pending_sorder" , "pending_porder"  , "put_dnote" , "put_rnote" , "put_item_group_xml" ,
                      "stock_category" , "put_items_xml"       ,
                     "put_customer_group_xml" , "put_customer_xml", "get_deleted",
                      "vouchers" , "company", "2" 
        };

        List<String> addons = new List<string>();

        List<string> party_ids = new List<string>();

        /// <summary>
        /// Gate for start_executing: 0 until a fetch stores at least one row (set_company_gst_xml
        /// or get_report_12 set it to 1). get_plbs resets it to 0 on failure. Its final value is
        /// what start_executing returns.
        /// </summary>
        private int cont = 0;
        string max_delete = string.Empty;
        List<int> cancels = new List<int>();
        List<int> optionals = new List<int>();
        String private_id = "0";
        String dt_split_format = "-";
        String c_number = "";
        String col_push_date = "";
        String gbl_alter = "";
        String is_index_done = "0";
        public String ledger_max_alter = "0";
        public String item_max_alter = "0";
        private int temp_gd = 0;
        private int max_vch_id = 0;

        /// <summary>
        /// Static, so every instance shares the port and host; start_executing reloads both from
        /// NewDetails before any request is made.
        /// </summary>
        public static string portNo;
        public static string tally_host;

        JObject t_cmp = new JObject();

        /// <summary>
        /// Reformats a date string from the given pattern to yyyyMMdd, for example pattern
        /// "yyyy-MM-dd" turns "YYYY-06-15" into "YYYY0615". ParseExact throws FormatException when
        /// the input does not match the pattern exactly.
        /// </summary>
        private string format_date(string date, string format)
        {
            // Parse the date string using a specific pattern
            DateTime parsedDate = DateTime.ParseExact(date, format, CultureInfo.InvariantCulture);
            // Format the date as yyyyMMdd
            return parsedDate.ToString("yyyyMMdd");
        }
        private System.DateTime vch_dt;
        /// <summary>
        /// Report windows keyed 0..n-1 in date order; get_report_12 reads them by index, so the
        /// keys must stay contiguous from 0.
        /// </summary>
        public Dictionary<int, DateFilter> plbs_dts = new Dictionary<int, DateFilter>();
        /// <summary>
        /// Splits the range into April-to-March windows. Both arguments must be yyyyMMdd. The end
        /// is first pushed to the 31 March that closes its year. Example: from 1 April of year Y to
        /// 15 June of Y+2 moves the end to 31 March of Y+3, giving idx 3 and windows Y/Y+1, Y+1/Y+2
        /// and Y+2/Y+3. Calling it twice on the same instance would throw on the duplicate keys,
        /// which is why the constructor clears plbs_dts first.
        /// </summary>
        public void find_plbs_years(string from_year, string to_year)
        {
            DateTime st_date, ed_date, dt_temp = DateTime.Now;
            int curr_year = dt_temp.Year;

            st_date = DateTime.ParseExact(from_year, "yyyyMMdd", CultureInfo.InvariantCulture);
            ed_date = DateTime.ParseExact(to_year, "yyyyMMdd", CultureInfo.InvariantCulture);

            // Months April to December belong to the year ending next March; January to March end
            // this year's March. The new end is the day before 1 April.
            if (Convert.ToInt32(ed_date.ToString("MM")) > 3)
            {
                dt_temp = new DateTime(ed_date.Year + 1, 04, 01);
                ed_date = dt_temp.AddDays(-1);
            }
            else
            {
                dt_temp = new DateTime(ed_date.Year, 04, 01);
                ed_date = dt_temp.AddDays(-1);
            }

            // The whole-year difference sets the window count; each window starts where the last
            // one ended, so gaps and overlaps cannot occur.
            int idx = (ed_date.Year - st_date.Year);

            if (idx > 0)
            {
                for (int i = 0; i < idx; i++)
                {
                    // The window ends the day before the same date one year on, so a window
                    // starting 1 April ends 31 March.
                    DateTime temp_dt = st_date.AddYears(1);
                    DateFilter td = new DateFilter
                    {
                        from = st_date.ToString("yyyyMMdd"),
                        to = temp_dt.AddDays(-1).ToString("yyyyMMdd")
                    };

                    plbs_dts.Add(i, td);
                    st_date = temp_dt;
                }
            }
            else
            {
                // When the adjusted end falls in the start's year or earlier, a single window from
                // the start to the adjusted end is stored.
                DateFilter td = new DateFilter
                {
                    from = st_date.ToString("yyyyMMdd"),
                    to = ed_date.ToString("yyyyMMdd")
                };
                plbs_dts.Add(0, td);
            }
        }

        /// <summary>
        /// Adds whole years to dt_temp, recursing until it is on or after to_date. Example: 1 April
        /// of Y against 15 June of Y+2 steps to Y+1, Y+2 and returns 1 April of Y+3. If dt_temp is
        /// already on or after to_date it is returned unchanged.
        /// </summary>
        private DateTime get_plbs_toyear(DateTime dt_temp, DateTime to_date)
        {
            if (to_date > dt_temp)
            {
                dt_temp = dt_temp.AddYears(1);
                dt_temp = get_plbs_toyear(dt_temp, to_date);
            }

            return dt_temp;
        }

        /// <summary>
        /// b_to must be yyyy-MM-dd and parse_bfrom must be yyyyMMdd, or the constructor throws
        /// before the database is opened. Construction also opens the database and creates its
        /// tables, so it does I/O.
        /// </summary>
        public DataTransfer(String company, string guid, string db_name, string b_from, string b_to, string parse_bfrom, string parse_bto, DCBManipulation c_db, AddCompany addCompany)
        {
            plbs_dts.Clear();
            addons = NewDetails.addons;
            _mAPIS = _mAPIS.ToList().ToArray();
            this.company = company;
            this.guid = guid;
            this.db_name = db_name;
            this.b_from = b_from;
            this.b_to = b_to;
            this.parse_bfrom = parse_bfrom;
            // The stored parse_bto comes from b_to, reformatted to yyyyMMdd, so find_plbs_years
            // and set_company_gst_xml receive both bounds in the same pattern.
            this.parse_bto = format_date(b_to, "yyyy-MM-dd");
            this.c_db = c_db;
            this.addCompany = addCompany;
            this.min_from = parse_bfrom;
            find_plbs_years(parse_bfrom, this.parse_bto);
            d_db = new DBManipulation();
            // The connection must be opened before createMultitable and before is_fresh is read;
            // is_fresh "1" marks the local database as found.
            d_db.connectDB(company, guid, db_name);
            d_db.createMultitable();
            local_db_exists = d_db.is_fresh == "1" ? true : false;
            balance_db_exists = local_db_exists;
            error(company + " Database status " + (local_db_exists ? "Found" : "Not Exists"), company);
            _mColumns = new Dictionary<string, string>();
            helper = new CRHelper(NewDetails.generate_key());
            // Progress uses the list length as the total, while each fetch sets NewDetails.at to
            // its 1-based position.
            NewDetails.total_count = _mAPIS.Count();
            t_cmp = new JObject();
        }

        public void error(string statement, string company)
        {
            AppError.error("OFLE DATA FETCHER " + statement, company);
        }

        /// <summary>
        /// Runs each _mAPIS entry in order and returns cont. An exception inside one entry is
        /// logged and the loop moves on, but once cont is 0 at any entry after the first, the loop
        /// stops for good. The database is closed at the end, so the instance cannot run again.
        /// </summary>
        public int start_executing()
        {
            addCompany.bg_cpy_add.ReportProgress(0);
            portNo = NewDetails.default_port_no();
            tally_host = NewDetails.default_host();
            error(this.company + " is started its child work ", this.company);

            for (int j = 0; j < _mAPIS.Length; j++)
            {
                try
                {
                    var result = new JObject();
                    // The first entry runs only while cont is 0 and every later one only while
                    // cont is 1. If the first company fetch stores nothing, the loop breaks at
                    // index 1 and no further entries run.
                    if (j == 0 && cont == 0 || j != 0 && cont == 1)
                    {
                        switch (_mAPIS[j])
                        {
                            case "2":
                                get_plbs("PLBS", (j + 1));
                                break;
                            case "stock_category":
                                get_stock_category_xml("Stock Category", (j + 1));
                                break;
                            case "vch_type":
                                get_voucher_types_xml("Voucher Type", (j + 1));
                                break;
                            case "put_temp_godown":
                                get_godown_xml("STOCK GODOWN", (j + 1));
                                break;
                            case "put_godowns":
                                get_godown_stock_xml("Godown", (j + 1));
                                break;
                            case "pending_sorder":
                                get_pending_order("Pendig Orders", 1, (j + 1));
                                break;
                            case "pending_porder":
                                get_pending_order("Pendig Orders", 0, (j + 1));
                                break;
                            case "put_dnote":
                                get_pending_notes("Pending Notes", 1, (j + 1));
                                break;
                            case "put_rnote":
                                get_pending_notes("Pending Notes", 0, (j + 1));
                                break;
                            case "put_item_group_xml":
                                get_item_group_xml("Item Group 1", (j + 1));
                                break;
                            case "put_items_xml":
                                get_item_xml("Item 1", (j + 1));
                                break;
                            case "put_customer_group_xml":
                                get_customer_group_xml("Customer Group 1", (j + 1));
                                break;
                            case "put_customer_xml":
                                get_customer_xml("Customer 1", (j + 1));
                                break;
                            case "vouchers":
                                // A non-empty vouchers table selects get_vouchers_new; an empty
                                // one selects get_vochers_V1.
                                string cqry = "SELECT COALESCE(count(vch_no), 0) FROM " + Variables.tb_vouchers;
                                if (d_db.get_row_count(cqry) > 0)
                                {
                                    get_vouchers_new("Vouchers", (j + 1));
                                }
                                else
                                {
                                    get_vochers_V1("Vouchers", (j + 1));
                                }
                                break;
                            case "balance":
                                get_balance("Balancing", (j + 1));
                                break;
                            case "delete":
                                get_deleted_entries("Caches", (j + 1));
                                break;
                            case "get_deleted":
                                {
                                    string cqry_queue_cnt = "SELECT COALESCE(count(vch_no), 0) FROM " + Variables.tb_vouchers;
                                    // Deleted entries are requested only when vouchers already
                                    // exist locally.
                                    if (d_db.get_row_count(cqry_queue_cnt) > 0)
                                    {
                                        get_deleted_xml("Deleted Entries", (j + 1));
                                    }
                                }
                                break;
                            case "company":
                                get_company("Company", (j + 1));
                                break;
                            default:
                                break;
                        }
                    }
                    else
                    {
                        break;
                    }

                }
                catch (Exception ex)
                {
                    // The failing entry name and the upper-cased message are logged; cont is left
                    // as it was, so later entries still run if it was 1.
                    error("ERROR REQUEST FOUND '" + _mAPIS[j] + "' CAUSING " + ex.Message.ToUpper(), this.company);


                }

                // Runs after every entry that did not break out of the loop; a break skips it, and
                // the call after the loop covers that path.
                delete_log("TSReset");
            }

            error(this.company + " is done its child work ", this.company);
            try
            {
                // A failure to close is logged and not rethrown, so start_executing still returns
                // cont.
                d_db.closeDB();
            }
            catch (Exception e)
            {
                error("ERROR AT DB CLOSE CAUSEING " + e.ToString(), this.company);
            }

            delete_log("TSReset");

            return cont;
        }

        /// <summary>
        /// Rebuilds report_12: clears old rows, adds any missing columns, loads Profit and Loss as
        /// type 1 and Balance Sheet as type 2 for every window, then fills in the parent column.
        /// </summary>
        private void get_plbs(string request, int at)
        {
            try
            {
                NewDetails.at = at.ToString();
                addCompany.bg_cpy_add.ReportProgress(0);
                // Old rows are removed first so each run holds only the current windows.
                if (d_db.has_rows(Variables.tb_report_12))
                    d_db.delete(Variables.tb_report_12);

                var tb_cols = new List<string>();
                // Each schema query runs only when the column list came back non-empty and
                // is_existing reports its column absent, so queries for columns that already exist
                // are skipped.
                setup_pragma(tb_cols, Variables.tb_report_12);
                CompanyUpdates update_queries = new CompanyUpdates();
                foreach (Queries quries in update_queries.report_12_quries)
                {
                    if (tb_cols.Count() > 0)
                    {
                        if (!is_existing(tb_cols, quries.column))
                            d_db.execute_non_query(quries.query);
                    }
                }


                get_report_12("Profit and Loss", "1", request);
                get_report_12("Balance Sheet", "2", request);
                // The order of these updates matters: cost-of-sales lines are first moved under
                // 'Cost of Sales :', that heading is placed under Primary, then remaining null
                // parents are taken from groups and, only for rows still null, from ledger.
                string qry = "Update report_12 set parent='Cost of Sales :' where name='Opening Stock' OR name='Add: Purchase Accounts' OR name='Less: Closing Stock' OR name='Direct Expenses' OR name='Closing Stock' OR name='Purchase Accounts'";
                d_db.execute_non_query(qry);
                qry = "Update report_12 set parent='Sales Accounts' where name='Sales Bills to Make'";
                d_db.execute_non_query(qry);
                qry = "Update report_12 set parent='Primary' where name='Cost of Sales :'";
                d_db.execute_non_query(qry);
                qry = "UPDATE report_12 SET parent=(SELECT parent FROM groups WHERE groups.name = report_12.name) Where parent is Null";
                d_db.execute_non_query(qry);
                qry = "UPDATE report_12 SET parent = (SELECT parent FROM ledger WHERE ledger.cus_name = report_12.name) Where parent is Null";
                d_db.execute_non_query(qry);
                
            }
            catch (Exception e)
            {
                // A failure here resets the gate to 0; since this entry is last in _mAPIS,
                // start_executing then returns 0.
                cont = 0;
                error("ERROR WHILE GETTING REPORT12 DETAILS CAUSING " + e.ToString(), this.company);
            }
        }

        /// <summary>
        /// Requests one report per window and inserts its rows into report_12, tagged with type and
        /// the window's from/to dates. Responses arrive as pairs of sibling nodes: a name node
        /// followed by an amount node. cont becomes 1 if any insert returned a positive value.
        /// </summary>
        private void get_report_12(string report, string type, string request)
        {
            string val = "0";
            string rep_parent = "'Primary'";
            bool tx_open = false;
            int rtn_val = 0;
            int tmp_ret = 0;

            try
            {

                // Windows are read by key 0..Count-1, so plbs_dts must be filled by
                // find_plbs_years before this runs.
                for (int i = 0; i < plbs_dts.Count; i++)
                {
                    DateFilter dt_cls = plbs_dts[i];

                    string xml_data = TallyXmlRequest.build_plbs(company, dt_cls.from, dt_cls.to, report);
                    string response = UseWebRequest(request, xml_data);


                    // An empty reply or one that does not begin with '<' is skipped without an
                    // error, but progress still advances.
                    if (response != "" && response.StartsWith("<"))
                    {
                        // Removing the "UDF:" prefix lets those tags load as plain element names
                        // instead of undeclared namespace prefixes.
                        response = response.Contains("UDF:") ?
                            response.Replace("UDF:", "") : response;

                        XmlDocument xmlDoc = new XmlDocument();
                        xmlDoc.LoadXml(response);

                        if (xmlDoc.FirstChild.Name == "ENVELOPE")
                        {
                            XmlElement xmle = xmlDoc.DocumentElement;
                            int nodes_count = xmle.ChildNodes.Count;

                            if (nodes_count > 0)
                            {
                                d_db.begin_transaction();
                                tx_open = true;
                                // Steps two nodes at a time: node x gives the name and node x+1
                                // the amounts. For children [DSPACCNAME, PLAMT, DSPACCNAME, BSAMT]
                                // the loop runs for x = 0 and x = 2.
                                for (int x = 0; x < nodes_count; x++, x++)
                                {
                                    XmlNode child_node = xmle.ChildNodes[x];
                                    // Cleared per row because type, dates, name and amounts are
                                    // added again each time.
                                    _mColumns.Clear();
                                    _mColumns.Add(Variables.type, formatValues(type));
                                    _mColumns.Add(Variables.from_date, formatValues(format_limit(dt_cls.from)));
                                    _mColumns.Add(Variables.to_date, formatValues(format_limit(dt_cls.to)));

                                    // A DSPDISPNAME node is a heading row; a DSPACCNAME node holds
                                    // its display name in a nested DSPDISPNAME. Any other first
                                    // child adds no name column.
                                    if (child_node.FirstChild.Name.ToString() == "DSPDISPNAME")
                                    {
                                        rep_parent = formatValues(read_from_xml_text(child_node, "DSPDISPNAME"));
                                        _mColumns.Add(Variables.name, rep_parent);
                                    }
                                    else if (child_node.FirstChild.Name.ToString() == "DSPACCNAME")
                                    {
                                        _mColumns.Add(Variables.name, formatValues(read_from_xml_text(child_node["DSPACCNAME"], "DSPDISPNAME")));
                                    }

                                    child_node = xmle.ChildNodes[x + 1];
                                    // A PLSUBAMT row takes main from PLSUBAMT, else from
                                    // BSMAINAMT, else "0", and always stores sub as "0".
                                    if (child_node.FirstChild.Name.ToString() == "PLSUBAMT")
                                    {
                                        if (child_node["PLSUBAMT"].InnerText != "")
                                        {
                                            _mColumns.Add(Variables.main, formatValues(read_from_xml_text(child_node, "PLSUBAMT")));
                                        }
                                        else if (child_node["BSMAINAMT"].InnerText != "")
                                        {
                                            _mColumns.Add(Variables.main, formatValues(read_from_xml_text(child_node, "BSMAINAMT")));
                                        }
                                        else
                                        {
                                            _mColumns.Add(Variables.main, formatValues(val));
                                        }
                                        _mColumns.Add(Variables.sub, formatValues("0"));
                                    }
                                    else if (child_node.FirstChild.Name.ToString() == "BSSUBAMT")
                                    {
                                        // A BSSUBAMT row stores sub from BSSUBAMT when it is set;
                                        // otherwise it stores main from BSMAINAMT or "0" and adds
                                        // no sub column.
                                        if (child_node["BSSUBAMT"].InnerText != "")
                                        {
                                            _mColumns.Add(Variables.sub, formatValues(read_from_xml_text(child_node, "BSSUBAMT")));
                                        }
                                        else if (child_node["BSMAINAMT"].InnerText != "")
                                        {
                                            _mColumns.Add(Variables.main, formatValues(read_from_xml_text(child_node, "BSMAINAMT")));
                                        }
                                        else
                                        {
                                            _mColumns.Add(Variables.main, formatValues(val));
                                        }
                                    }

                                    _mColumns.Add(Variables.c_time, formatValues(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));

                                    tmp_ret = d_db.insert(Variables.tb_report_12, _mColumns);

                                    // Only a positive insert result is kept, so one successful row
                                    // in any window is enough to mark the report as inserted.
                                    if (tmp_ret > 0) { rtn_val = tmp_ret; }

                                }
                                // Commit happens once per window. An exception before it commits
                                // the rows inserted so far and skips any remaining windows.
                                tx_open = false;
                                d_db.commit();
                            }
                        }
                        else
                        {
                            error("Unable to the " + request + " response from tally", request);
                        }
                    }

                    // Progress counts finished windows, for example 2 of 3 after the second.
                    setup_progress(i + 1, plbs_dts.Count);

                }

                if (rtn_val > 0)
                {
                    cont = 1;
                    error(this.company + " Report-" + type + " Inserted", this.company);
                }
                else
                {
                    error(this.company + " Report-" + type + " details are not inserted", this.company);
                }

            }
            catch (Exception ex)
            {
                error("ERROR WHILE GETTING REPORT" + type + " DETAILS CAUSING " + ex.ToString(), this.company);
                // On failure the open transaction is committed, not rolled back, so rows inserted
                // before the exception are kept.
                if (tx_open)
                {
                    tx_open = false;
                    d_db.commit();
                }
            }
        }


        /// <summary>
        /// Loads the company's push_date, adds missing columns to company and gst_details, fetches
        /// company and GST details, then links the company GST rows to the company's master id.
        /// </summary>
        private void get_company(string request, int at)
        {
            try
            {
                String cqry = " SELECT " + Variables.push_date + " FROM " + Variables.tb_company + "";
                SQLiteDataReader reader = d_db.execute_query(cqry, null, null);
                // With several company rows, the last one read wins.
                if (reader.HasRows) { while (reader.Read()) { col_push_date = reader[Variables.push_date].ToString(); } }
                reader.Close();

                DateTime push_d = DateTime.Now;
                string push = push_d.ToString("yyyy-MM-dd");
                string day = push_d.ToString("dddd");
                string cur_date = push_d.ToString("dd");
                string cur_month = push_d.ToString("MM");
                string cur_year = push_d.ToString("yyyy");
                // b_from must be yyyy-MM-dd; any other pattern throws here and the whole company
                // fetch is skipped through the catch.
                DateTime date_from = DateTime.ParseExact(b_from, "yyyy-MM-dd", CultureInfo.InvariantCulture);
                string from_month = date_from.ToString("MM");
                date_from = DateTime.ParseExact(b_from, "yyyy-MM-dd", CultureInfo.InvariantCulture);
                string from_date = date_from.ToString("dd");
                NewDetails.at = at.ToString();
                addCompany.bg_cpy_add.ReportProgress(0);

                var tb_cols = new List<string>();
                // Same migration rule as report_12: a query runs only when the column list is
                // non-empty and its column is missing.
                setup_pragma(tb_cols, Variables.tb_company);
                CompanyUpdates update_queries = new CompanyUpdates();
                foreach (Queries quries in update_queries.cpy_quries)
                {
                    if (tb_cols.Count() > 0)
                    {
                        if (!is_existing(tb_cols, quries.column))
                            d_db.execute_non_query(quries.query);
                    }

                }

                // gstDetailsQuries table queries exec
                tb_cols.Clear();
                setup_pragma(tb_cols, Variables.tb_gst_details);
                foreach (Queries quries in update_queries.gstdetails_queries)
                {
                    if (tb_cols.Count() > 0)
                    {
                        if (!is_existing(tb_cols, quries.column))
                            d_db.execute_non_query(quries.query);
                    }
                }
                // set_company_gst_xml inserts gst_details rows with an empty master_id, so it must
                // run before the update below fills that id from the company table.
                set_company_xml(request);
                set_company_gst_xml(request);

                string qry = "Update gst_details set master_id=(Select Master_id from company) where type='Company'";
                d_db.execute_query(qry, null, "AND");

                setup_progress(100, 100); //close loading
            }
            catch (Exception e)
            {
                error("ERROR WHILE GETTING COMPANY DETAILS CAUSING " + e.ToString(), this.company);
            }
        }

        /// <summary>
        /// Stores the summary text on addCompany for sending. Only WebException is caught here;
        /// other exceptions, such as a badly formatted date, reach the caller.
        /// </summary>
        private void build_daily_notification(JObject send_push_data, string push_from, string push_to)
        {

            try
            {
                addCompany.send_push_msg = generate_msg(send_push_data, push_from, push_to);
            }
            catch (WebException e)
            {
                error("ERROR AT CREATING POPUP CAUSING " + e.ToString(), this.company);
            }

        }

        /// <summary>
        /// Both dates must be yyyy-MM-dd and are shown as dd/MM/yyyy; equal dates read "on
        /// &lt;date&gt;", different ones "from &lt;date&gt; to &lt;date&gt;". Eight voucher counts
        /// follow, separated by " | ", then the time the summary was made.
        /// </summary>
        private string generate_msg(JObject send_push_data, string push_from, string push_to)
        {
            return "Transaction summary "
                + (push_from == push_to ?
                    "on " + DateTime.ParseExact(push_from, "yyyy-MM-dd", CultureInfo.InvariantCulture).ToString("dd/MM/yyyy")
                    :
                    "from " + DateTime.ParseExact(push_from, "yyyy-MM-dd", CultureInfo.InvariantCulture).ToString("dd/MM/yyyy")
                        + " to " + DateTime.ParseExact(push_to, "yyyy-MM-dd", CultureInfo.InvariantCulture).ToString("dd/MM/yyyy"))
                + " - " + get_pushdata(send_push_data, "sales", "Sales") + " | "
                + get_pushdata(send_push_data, "purchase", "Purchase") + " | "
                + get_pushdata(send_push_data, "receipt", "Receipt") + " | "
                + get_pushdata(send_push_data, "payment", "Payment") + " | "

                + get_pushdata(send_push_data, "sales order", "Sales Order") + " | "
                + get_pushdata(send_push_data, "purchase order", "Purchase Order") + " | "
                + get_pushdata(send_push_data, "credit note", "Sales Return") + " | "
                + get_pushdata(send_push_data, "debit note", "Purchase Return") + "."
                + " We generate this summary report as of " + DateTime.Now.ToString("dd/MM/yyyy hh:mm tt"); ;
        }

        /// <summary>
        /// Returns "caption - value", using "0" when the key is absent. With {"sales": 5}, key
        /// "sales" gives "Sales - 5" and key "purchase" gives "Purchase - 0".
        /// </summary>
        private string get_pushdata(JObject send_push_data, string key, string caption)
        {
            return caption + " - " + (send_push_data.Property(key) != null ? send_push_data[key].ToString() : "0");

        }

        /// <summary>
        /// Returns the number of days in a two-digit month as a string, for example "04" gives
        /// "30". A month outside "01"-"12", such as "4" without a leading zero, falls to the
        /// default "28".
        /// </summary>
        private string get_last_date(String month, string year)
        {
            String tmp_end = "28";
            switch (month)
            {
                case "01":
                    tmp_end = "31";
                    break;
                case "02":
                    // A year divisible by 4 gives "29" and any other year "28"; year is parsed
                    // only for February, so a non-numeric year throws only then.
                    if ((Convert.ToInt32(year) % 4) == 0)
                        tmp_end = "29";
                    else
                        tmp_end = "28";
                    break;
                case "03":
                    tmp_end = "31";
                    break;
                case "04":
                    tmp_end = "30";
                    break;
                case "05":
                    tmp_end = "31";
                    break;
                case "06":
                    tmp_end = "30";
                    break;
                case "07":
                    tmp_end = "31";
                    break;
                case "08":
                    tmp_end = "31";
                    break;
                case "09":
                    tmp_end = "30";
                    break;
                case "10":
                    tmp_end = "31";
                    break;
                case "11":
                    tmp_end = "30";
                    break;
                case "12":
                    tmp_end = "31";
                    break;
                default:
                    tmp_end = "28";
                    break;
            }

            return tmp_end;
        }
        /// <summary>
        /// For each company node, first stamps the company row's c_time. Only when that update
        /// touches a row does it walk GSTDETAILS.LIST, then STATEWISEDETAILS.LIST, then
        /// RATEDETAILS.LIST, inserting one gst_details row per state entry with its rates, HSN data
        /// and applicable-from date. cont becomes 1 when any company update succeeds.
        /// </summary>
        private void set_company_gst_xml(string request)
        {
            bool tx_open = false;
            try
            {
                int rtn_val = 0;
                int tmp_ret = 0;



                {
                    // Uses both period bounds in yyyyMMdd, as set by the constructor.
                    string xml_data = TallyXmlRequest.build_company_gstno(company, parse_bfrom, parse_bto);
                    string response = UseWebRequest(request, xml_data);

                    if (response != "" && response.StartsWith("<"))
                    {
                        response = response.Contains("UDF:") ?
                            response.Replace("UDF:", "") : response;

                        XmlDocument xmlDoc = new XmlDocument();
                        xmlDoc.LoadXml(response);

                        if (xmlDoc.FirstChild.Name == "ENVELOPE")
                        {
                            // The DATA element's contents are loaded as a document of their own,
                            // so DATA must hold exactly one root element or LoadXml throws.
                            string temp_xml = xmlDoc["ENVELOPE"]["BODY"]["DATA"].InnerXml;

                            XmlDocument xmlDoc2 = new XmlDocument();
                            xmlDoc2.LoadXml(temp_xml);

                            XmlElement xmle = xmlDoc2.DocumentElement;
                            int nodes_count = xmle.ChildNodes.Count;

                            if (nodes_count > 0)
                            {
                                d_db.begin_transaction();
                                tx_open = true;
                                for (int x = 0; x < nodes_count; x++)
                                {
                                    _mColumns.Clear();
                                    XmlNode child_node = xmle.ChildNodes[x];

                                    // Here _mColumns holds only c_time, so this update changes
                                    // just the company's timestamp; its result decides whether the
                                    // GST details are read.
                                    _mColumns.Add(Variables.c_time, formatValues(DateTime.Now.ToString("yyyy-MM-dd HH-mm-ss")));
                                    tmp_ret = d_db.update(Variables.tb_company, _mColumns);

                                    if (tmp_ret > 0)
                                    {
                                        rtn_val = tmp_ret;
                                        // A GSTDETAILS.LIST with no child nodes is skipped, so a
                                        // company node without rate data adds no rows.
                                        if (child_node.SelectSingleNode("GSTDETAILS.LIST") != null &&
                                            child_node.SelectSingleNode("GSTDETAILS.LIST").HasChildNodes)
                                        {
                                            XmlNodeList temp_hsn_node = child_node.SelectNodes("GSTDETAILS.LIST");
                                            if (temp_hsn_node.Count > 0)
                                            {
                                                foreach (XmlNode subchild_node in temp_hsn_node)
                                                {
                                                    // Date and HSN code are read once per
                                                    // GSTDETAILS.LIST entry and repeated on every state
                                                    // row below it.
                                                    string applicame_from = read_from_xml_date(subchild_node, "APPLICABLEFROM", "yyyyMMdd");
                                                    string hsn_code = read_from_xml_text(subchild_node, "HSNCODE");
                                                    if (subchild_node.SelectSingleNode("STATEWISEDETAILS.LIST") != null &&
                                                        subchild_node.SelectSingleNode("STATEWISEDETAILS.LIST").HasChildNodes)
                                                    {
                                                        XmlNodeList temp_subchild_node = subchild_node.SelectNodes("STATEWISEDETAILS.LIST");

                                                        foreach (XmlNode sub_subchild_node in temp_subchild_node)
                                                        {
                                                            string statename = read_from_xml_text(sub_subchild_node, "STATENAME");
                                                            // Cleared per state so each row holds only that
                                                            // state's rates. Two rate entries with the same duty
                                                            // head in one state would throw on the second Add.
                                                            _mColumns.Clear();

                                                            if (sub_subchild_node.SelectSingleNode("RATEDETAILS.LIST") != null &&
                                                            sub_subchild_node.SelectSingleNode("RATEDETAILS.LIST").HasChildNodes)
                                                            {
                                                                foreach (XmlNode ss_subchild_node in sub_subchild_node.SelectNodes("RATEDETAILS.LIST"))
                                                                {
                                                                    string tmp_vl = read_from_xml_text(ss_subchild_node, "GSTRATEDUTYHEAD");
                                                                    string per = read_from_xml_text(ss_subchild_node, "GSTRATE");
                                                                    // Each known duty head fills its own column; unknown
                                                                    // heads are ignored and the column is left out of
                                                                    // the insert.
                                                                    switch (tmp_vl)
                                                                    {
                                                                        case "Central Tax":
                                                                            _mColumns.Add(Variables.cgst, formatValues(per));
                                                                            break;
                                                                        case "State Tax":
                                                                            _mColumns.Add(Variables.sgst, formatValues(per));
                                                                            break;
                                                                        case "Integrated Tax":
                                                                            _mColumns.Add(Variables.igst, formatValues(per));
                                                                            break;
                                                                        case "Cess":
                                                                            _mColumns.Add(Variables.cess, formatValues(per));
                                                                            break;
                                                                        case "Cess on Qty":
                                                                            _mColumns.Add(Variables.cess_qty, formatValues(per));
                                                                            break;
                                                                        default:
                                                                            break;
                                                                    }
                                                                }
                                                            }
                                                            _mColumns.Add(Variables.state, formatValues(statename));
                                                            _mColumns.Add(Variables.hsn_code, formatValues(hsn_code));
                                                            _mColumns.Add(Variables.hsn_desc, formatValues(read_from_xml_text(subchild_node, "HSN")));
                                                            _mColumns.Add(Variables.taxability, formatValues(read_from_xml_text(subchild_node, "TAXABILITY")));
                                                            _mColumns.Add(Variables.from_date, formatValues(applicame_from));
                                                            // master_id is left empty and filled afterwards by
                                                            // get_company's update from the company table.
                                                            _mColumns.Add(Variables.master_id, formatValues(""));
                                                            _mColumns.Add(Variables.type, formatValues("Company"));
                                                            _mColumns.Add(Variables.c_time, formatValues(DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss")));

                                                            // The insert result is kept only in tmp_ret;
                                                            // rtn_val, and so cont, depend on the company update
                                                            // alone.
                                                            tmp_ret = d_db.insert(Variables.tb_gst_details, _mColumns);


                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                // One commit covers the timestamp updates and all GST inserts for
                                // this response.
                                tx_open = false;
                                d_db.commit();
                                if (rtn_val > 0)
                                {
                                    cont = 1;

                                    error(this.company + " Company 2 Updated", this.company);
                                }
                                else
                                {
                                    error(this.company + " Company 2 are not updated", company);

                                }
                            }
                        }
                        else
                        {
                            error("Unable to the " + request + " response from tally", this.company);
                        }
                    }

                }

            }
            catch (Exception ex)
            {
                error("ERROR WHILE GETTING COMPANY LEVEL 2 DETAILS CAUSING " + ex.ToString(), this.company);
                // As in get_report_12, an error commits the open transaction, keeping whatever was
                // written before it.
                if (tx_open)
                {
                    tx_open = false;
                    d_db.commit();
                }
            }
        }
    }
}
