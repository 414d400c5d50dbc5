/*
 * Copies entries fetched from an HTTP JSON service into a locally running Tally, one company at a
 * time, for the companies listed in a local SQLite table. A timer tick or the sync button starts
 * bg_mobile_entries for one list index. Its worker first checks over ODBC that the company is
 * open. It then fetches ledgers, orders, sales, purchases, receipts, payments and modified objects
 * through go_to_server, hands each batch to a Format* class and reports the returned ids back. The
 * worker and the completion handler share scid, smid, mob_where and four state flags, which the
 * completion handler reads and then resets.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Odbc;
using System.Data.SQLite;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using SolveVan.Properties;

namespace SolveVan
{
    /// <summary>
    /// A Metro-styled form. The constructor does all the setup but starts no sync itself, so the
    /// first run waits for a timer tick or a button click.
    /// </summary>
    public class MobileSync : MetroFramework.Forms.MetroForm
    {
        #region "Local Declarations"

        /// <summary>
        /// smid and scid hold fields of the company being processed. Every parse of a ' ~ ' record
        /// overwrites them, so they always follow the most recent call. sostate, rstate, salesstate
        /// and postate are '1' flags, set when the server accepts a status report;
        /// bg_mobile_entries_RunWorkerCompleted reads and clears them.
        /// </summary>
        string scid = string.Empty, smid = string.Empty, sostate = string.Empty, rstate = string.Empty, salesstate = string.Empty, postate = string.Empty,
        cn_name = string.Empty, xmlString = string.Empty, responsefromServer = string.Empty, selected_name = string.Empty;
        /// <summary>
        /// True only for runs the user started, so that their failures show a message box; timer
        /// runs only log. It is cleared once a dialog has been shown, or when mobile_sync finds the
        /// worker busy.
        /// </summary>
        bool is_visual = false;
        /// <summary>
        /// Encrypts and decrypts every company value written to or read from the local tables,
        /// using the key from NewDetails.generate_key().
        /// </summary>
        CRHelper helper;
        /// <summary>
        /// dcm opens the companies database for each listing and closes it after reading. dme stays
        /// connected to mobile_entries from the constructor on and keeps one up_time row per
        /// company.
        /// </summary>
        DCBManipulation dcm;
        DMEManipulation dme;
        /// <summary>
        /// portNo is read once in the constructor and used for every Tally HTTP request. With
        /// action_type 'timer', the completion handler moves on to the next company index; with
        /// 'sync', the run stops after one company.
        /// </summary>
        string portNo = string.Empty, mob_path = string.Empty, action_type = "timer";
        /// <summary>
        /// Where clause made of the encrypted name, guid and master_id, used to find the company's
        /// row in mobile_entries. It is set to null when a run fails or the company is closed, so
        /// the completion handler skips the last-sync refresh.
        /// </summary>
        private JObject mob_where;
        PerformDemo demo;
        public string local_company_name = string.Empty;
        /// <summary>
        /// Decrypted 'name ~ guid ~ master_id ~ unique_id' records, filled in step with
        /// mob_lst_added_companies. Index i in the list box and index i here therefore describe the
        /// same company, and every sync path relies on that alignment.
        /// </summary>
        List<string> nameModelsAdded;
        /// <summary>
        /// Set by db_refresh while a run is in progress; the completion handler then clears it and
        /// reloads the company list.
        /// </summary>
        public bool modify = false;
        /// <summary>
        /// is_mobile_sync_enabled comes from NewDetails in the constructor and decides whether the
        /// timer is armed. has_db turns true once the companies table returns any rows; it gates
        /// both the timer start and the delayed start.
        /// </summary>
        public bool is_mobile_sync_enabled = true, has_db = false;
        /// <summary>
        /// t_tick is the company index the timer chain is on. index keeps the worker argument,
        /// which the completion handler uses in its 'not opened' log line.
        /// </summary>
        int t_tick = 0, count, index,index_me;

        private System.ComponentModel.IContainer components = null;
        private MetroFramework.Controls.MetroPanel mob_pan_main;
        private MetroFramework.Controls.MetroLabel mob_lbl_lst_sync;
        public System.Windows.Forms.ListBox mob_lst_added_companies;
        private MetroFramework.Controls.MetroLabel mob_lbl_add;
        public System.ComponentModel.BackgroundWorker bg_mobile_entries;
        private System.Windows.Forms.Timer tmr_mobile_entries;
        private System.ComponentModel.BackgroundWorker bg_starter;
        private MetroFramework.Controls.MetroPanel pan_bg_loader_container;
        private MetroFramework.Controls.MetroLabel lbl_status_indicator;
        public MetroFramework.Controls.MetroLabel pan_bg_load_caption;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.PictureBox mob_btn_lbl_refresh;
        private System.Windows.Forms.PictureBox mob_btn_lbl_sync;
        private System.ComponentModel.BackgroundWorker bg_emode_finder;

        #endregion

        #region "MobileSync Constructor Declarations"

        /// <summary>
        /// InitializeComponent must run first, because every later step touches its controls. The
        /// mobile_entries database and both tables are set up before show_alloc_db, which reads the
        /// last sync time from them. The timer interval is NewDetails.mobSyncInterval in minutes:
        /// for '5', 60000 * 5 = 300000 ms. int.Parse throws on a non-numeric interval, and then the
        /// constructor does not finish.
        /// </summary>
        public MobileSync(PerformDemo demo)
        {
            InitializeComponent();
            this.demo = demo;
            helper = new CRHelper(NewDetails.generate_key());
            dcm = new DCBManipulation();
            dme = new DMEManipulation();
            dme.connectDB("mobile_entries");
            dme.create_table(DBTable.mobile_entries);
            dme.create_table(DBTable.af_desktop);
            mob_lbl_add.ForeColor = APPColors._mPrimaryDark;
            mob_lbl_lst_sync.ForeColor = APPColors._mPrimaryDark;
            show_alloc_db();
            portNo = NewDetails.default_port_no();
            is_mobile_sync_enabled = NewDetails.is_mobile_sync_enabled();
            // The timer is armed only when mobile sync is enabled and bg_starter is idle. When
            // sync is disabled, the skip is only logged.
            if (!bg_starter.IsBusy && is_mobile_sync_enabled)
            {
                int ti = int.Parse(NewDetails.mobSyncInterval);
                tmr_mobile_entries.Interval  = 60000 * ti;
                tmr_mobile_entries.Enabled = true;
                // startSync only attaches timer1_Tick, so the first automatic sync happens on the
                // first tick, one full interval after construction.
                startSync();
            }
            else
            error("Auto-Sync aborted by the configure manager for MS", "Configure");
        }

        #endregion 

        #region "MobileSync Other Task Methods"

        /// <summary>
        /// Hides the progress panel until mobile_sync shows it for a running worker.
        /// </summary>
        private void MobileSync_Load(object sender, EventArgs e)
        {
            int width = pan_bg_loader_container.Width;
            int height = pan_bg_loader_container.Height;
            pan_bg_loader_container.Visible = false;
        }
        /// <summary>
        /// Rebuilds the company list from the companies table, then shows the last sync time of the
        /// first company. Any exception is swallowed, so a failed read leaves the list as far as it
        /// got and leaves the label unchanged.
        /// </summary>
        void show_alloc_db()
        {
            try
            {
                mob_lst_added_companies.Items.Clear();
                // The four columns are read back by name, and each stored value is decrypted
                // separately below.
                string queryToFetchData = "SELECT " + Variables.company_name + ", " + Variables.guid + ", " + Variables.master_id +", "+ Variables.unique_id + " FROM " + Variables.tb_company + "";
                dcm.connectDB("companies");
                dcm.create_table(DBTable.companies);
                SQLiteDataReader getCompaniesResRrRows = dcm.execute_query(queryToFetchData);
                nameModelsAdded = new List<string>();
                if (getCompaniesResRrRows.HasRows)
                {
                    has_db = true;
                    while (getCompaniesResRrRows.Read())
                    {
                        // StepCount counts the rows read so far, so only the first
                        // NewDetails.def_count rows are listed. With def_count 2 and five rows,
                        // rows 1 and 2 are added and rows 3 to 5 are read and skipped.
                        if (getCompaniesResRrRows.StepCount <= NewDetails.def_count)
                        {
                            // The record keeps all four decrypted fields joined by ' ~ ', the
                            // separator every parser in this class splits on. The list box shows
                            // only 'name (master_id)'.
                            string origCompany = (helper.Decrypt(getCompaniesResRrRows[Variables.company_name].ToString())) + " ~ " + helper.Decrypt(getCompaniesResRrRows[Variables.guid].ToString()) + " ~ " + helper.Decrypt(getCompaniesResRrRows[Variables.master_id].ToString()) + " ~ " + helper.Decrypt(getCompaniesResRrRows[Variables.unique_id].ToString());
                            mob_lst_added_companies.Items.Add(helper.Decrypt(getCompaniesResRrRows[Variables.company_name].ToString().Trim()) + " (" + helper.Decrypt(getCompaniesResRrRows[Variables.master_id].ToString().Trim()) + ")");
                            nameModelsAdded.Add(origCompany);
                        }
                    }
                }
                // Selecting item 0 gives SelectedIndex a valid value for check_company_open and
                // the manual sync paths.
                if (mob_lst_added_companies.Items.Count > 0)
                {
                    mob_lst_added_companies.SetSelected(0, true);
                }
                getCompaniesResRrRows.Close();
                dcm.closeDB();
                // The last-sync label is filled only when at least one company was listed, and
                // only from the first record.
                if (nameModelsAdded.Count() > 0 )
                {
                    /*
                     * Let us check the last sync
                     * */
                    
                    mob_where = new JObject();
                    if (mob_where != null)
                    {
                        // Replacing ' ~ ' with '=' and splitting gives name, guid, master_id and
                        // unique_id at indexes 0 to 3. smid and scid take indexes 2 and 3, so here
                        // scid is the stored unique_id.
                        string comp = nameModelsAdded[0];
                        string cname = string.Empty, guid = string.Empty;
                        if (comp.Contains(" ~ "))
                        {
                            comp = comp.Replace(" ~ ", "=");
                            string[] com = comp.Split('=');
                            cname = com[0];
                            if (com.Count() > 1)
                            {
                                guid = com[1];
                            }
                            smid = com[2];
                            scid = com[3];

                            // The where clause is built with the same three keys and the same
                            // Encrypt plus formatValues steps that bg_mobile_entries_DoWork uses
                            // when it writes the row.
                            mob_where[Variables.name] = NewDetails.formatValues(helper.Encrypt(cname));
                            mob_where[Variables.guid] = NewDetails.formatValues(helper.Encrypt(guid));
                            mob_where[Variables.master_id] = NewDetails.formatValues(helper.Encrypt(smid));

                            string lastUpTime = get_last_sync(mob_where);
                            if (lastUpTime != null && lastUpTime != "")
                            {
                                // up_time is stored encrypted, so it is decrypted before
                                // format_date reformats it.
                                mob_lbl_lst_sync.Text = "Last sync on: " + format_date(helper.Decrypt(lastUpTime));
                            }
                           
                       }
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }
       

        #endregion
        #region "Mobile Entries Controller Task Methods"
        /// <summary>
        /// Manual sync path. It needs a listed company, a Tally reply with an ENVELOPE root, and
        /// the selected company open in Tally. bg_emode_finder then checks educational mode on a
        /// worker thread, and its completion handler starts the sync. check_company_open returns
        /// only 0 or 1, and on 0 it has already shown any message needed.
        /// </summary>
        private void mob_btn_lbl_sync_Click(object sender, EventArgs e)
        {
            int com_open = 0;
            
            if (this.mob_lst_added_companies.Items.Count == 0)
            {
                this.show_msg("Please Add Company to Sync.", MessageBoxIcon.Asterisk);
                return;
            }

            if (this.ConnectTally() == false)
            {
                // responsefromServer holds the reply ConnectTally just received, or the LINEERROR
                // text when the request failed. It is passed on for the connection status display.
                demo.show_tally_cn_status(false, this.responsefromServer);
                this.show_msg("Can't Communicate with Tally. Please check whether Tally is opened with ODBC Port " + NewDetails.default_port_no(), MessageBoxIcon.Exclamation);
                return;
            }
            com_open = this.check_company_open();
            if (com_open == 0)
            {
                return;
            }
            else if (com_open == 1)
            {
                // A second click while the check is still running is ignored, not queued.
                if (!bg_emode_finder.IsBusy)
                    bg_emode_finder.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Starts a user-visible sync of the selected company at once, without the Tally,
        /// open-company and educational-mode checks that the sync button runs.
        /// </summary>
        private void mob_sync_pc_Click(object sender, EventArgs e)
        {
            action_type = "sync";
            is_visual = true;
            this.mobile_sync(this.mob_lst_added_companies.SelectedIndex);
        }
        /// <summary>
        /// Asks Tally over HTTP whether the selected company is open. The DATA element's inner XML
        /// is loaded as a document of its own, and any child under its root counts as open (1). An
        /// empty DATA root shows a message and gives 0. A reply not rooted at ENVELOPE, such as the
        /// LINEERROR text from a failed request, gives 0 with no message.
        /// </summary>
        private int check_company_open()
        {
            int index = this.mob_lst_added_companies.SelectedIndex;
            // Field 0 of the split record is the decrypted company name sent in the request.
            string origComName = this.nameModelsAdded[index].Replace(" ~ ", "=").Split('=')[0];
            string xml = TallyXmlRequest.build_company_opened(origComName);
            string response = this.UseWebRequest(xml);
            List<string> _rep = new List<string>();
            XmlDocument xdocument = new XmlDocument();
            xdocument.LoadXml(response);
            if (xdocument.FirstChild.Name == "ENVELOPE")
            {
                // The DATA content is parsed as a document of its own, so it must have exactly one
                // root element.
                string company_body = xdocument["ENVELOPE"]["BODY"]["DATA"].InnerXml;
                XmlDocument xd_doc = new XmlDocument();
                xd_doc.LoadXml(company_body);
                if (xd_doc.DocumentElement.ChildNodes.Count > 0)
                {
                    return 1;
                }
                else
                {
                    this.show_msg(this.mob_lst_added_companies.SelectedItem?.ToString() + " Not Opened in Tally with ODBC Port " + NewDetails.default_port_no(), MessageBoxIcon.Exclamation);
                    return 0;
                }
            }
            return 0;
        }
        /// <summary>
        /// Starts bg_mobile_entries for one list index when a network interface is up and the
        /// worker is idle; otherwise the request is only logged. A busy worker also clears
        /// is_visual, so the run already in progress reports its result to the log instead of a
        /// dialog.
        /// </summary>
        public void mobile_sync(int index_)
        {
            if (NetworkInterface.GetIsNetworkAvailable())
            {
                if (!bg_mobile_entries.IsBusy)
                {
                    // The status label shows the company's list text. index_ is passed as the
                    // worker argument so that DoWork reads the matching nameModelsAdded record.
                    lbl_status_indicator.Text = (string)(this.mob_lst_added_companies.Items[index_]);
                    this.error("BFM sync started for " + this.mob_lst_added_companies.Items[index_]?.ToString(), "BFM sync");
                    pan_bg_loader_container.Visible = true;
                    bg_mobile_entries.RunWorkerAsync(index_);
                    
                }
                else
                {
                    is_visual = false;
                    this.error("Background thread is busy with getting entries from server", "DATA Importion");
                }
            }
            else
            {
                this.error("No other connection could be to parse your data server", "DATA Importion");
            }
        }

        
        #endregion


        #region "Mobile Entries Task Methods"
        /// <summary>
        /// Every log line from this class goes through AppError with the 'MENT ' prefix; content is
        /// passed on as the category text.
        /// </summary>
        void error(string msg, string content)
        {
            AppError.error("MENT " + msg, content);
        }
        /// <summary>
        /// Fetches modified objects of one type ('vch' or 'lgr' as DoWork calls it), lets
        /// FormatModifiedObject apply them, then posts the returned ids to set_status. Returns 2
        /// when the server status is '2' and 1 when it is '0'. Every other case returns 0,
        /// including success, a non-JSON reply and any exception; an exception also clears the
        /// Tally HTTP log.
        /// </summary>
        private int get_mobified_object(string company,string type)
        {
            try
            {
                string comp = company;
                string cname = string.Empty, guid = string.Empty;
                // A string without ' ~ ' leaves guid empty and leaves smid and scid as the
                // previous call set them.
                if (comp.Contains(" ~ "))
                {
                    comp = comp.Replace(" ~ ", "=");
                    string[] com = comp.Split('=');
                    company = com[0];
                    if (com.Count() > 1)
                    {
                       guid = com[1];
                    }
                    smid = com[2];
                    // scid comes from the server through GetCompanyId here, not from the stored
                    // unique_id. It can therefore also be 'INPROGRESS', 'NEW' or empty.
                    scid = GetCompanyId(comp);
                }
                /*Build Request */
                var set_mod = new { rtok = set_random_token(10), mapi = NewDetails._mapi_key, atok = NewDetails.access_token(), guid = guid, type = type, mid = smid, pid = scid };
                /*Request Ends*/
                string get_me = go_to_server(URLs.modify_object, JsonConvert.SerializeObject(set_mod));
                // Only a reply that starts with '{' is parsed. On a WebException, go_to_server
                // returns {"StatusString":"2"}, which starts with '{' but has no status property.
                if (get_me != null && get_me.StartsWith("{"))
                {
                    JObject resp = JObject.Parse(get_me);
                    if (resp.Property("status") != null && resp["status"].ToString() == "1")
                    {
                        // FormatModifiedObject gets the company name, guid and scid. The array it
                        // returns becomes the ids field of the set_status request.
                        FormatModifiedObject work = new FormatModifiedObject(company, guid,scid);
                        Array arr = work.send_object(resp["data"] as JArray,type);
                        var set_status = new { rtok = set_random_token(10), mapi = NewDetails._mapi_key, atok = NewDetails.access_token(), guid = guid, type = type, mid = smid, pid = scid, ids = arr };
                        /*Request Ends*/
                        string set_status_response = go_to_server(URLs.set_status, JsonConvert.SerializeObject(set_status));
                        if (set_status_response != null && set_status_response.StartsWith("{"))
                        {
                            JObject resp2 = JObject.Parse(set_status_response);
                            // rstate is shared by receipts, payments, ledgers and modified
                            // objects, so an accepted report from any of them triggers the import
                            // balloon in the completion handler.
                            if (resp2["status"].ToString() == "1")
                            {
                                rstate = "1";
                            }
                            else
                            {
                                return 0;
                            }
                        }
                    }
                    else
                    {
                        if (resp["status"].ToString() == "2")
                            return 2;
                        else if (resp["status"].ToString() == "0")
                            return 1;
                    }
                }
                else
                {
                    // Reached when the reply is not JSON text; the company name also serves as the
                    // log category.
                    error("No such modified " + type + " BFM Entries were found in " + company, company);
                }
            }
            catch (Exception ex)
            {
                error("ERROR AT IMPORT MODIFIED " + type + " ENTRIES TO TALLY " + ex.ToString(), "IMO" + type.ToUpper() + "");
                // The Tally HTTP log is cleared after a failure here, just as DoWork clears it at
                // the end of a normal run.
                delete_log("TSReset");
            }
            return 0;
        }
        /// <summary>
        /// Runs on a worker thread for one company index. The result codes are '8' for educational
        /// mode, '6' for a company not open over ODBC, '3' for an exception, and otherwise '0' or
        /// the payment fetch's code as text. The job is cancelled when the .appkey.txt file under
        /// NewDetails.g_p is missing.
        /// </summary>
        private void bg_mobile_entries_DoWork(object sender, DoWorkEventArgs e)
        {
            if (!File.Exists(NewDetails.g_p + "\\.appdata\\.appkey.txt"))
            {
                e.Cancel = true;
                return;
            }
            string per = "0";
            e.Result = per;
            // emode queries Tally's license info over HTTP. True means educational mode, and then
            // nothing is fetched.
            if (!emode())
            {
                mob_where = new JObject();
                index = (int)(e.Argument);
                string voucherTallyResponse = string.Empty, paymentTallyResponse = string.Empty, receiptVoucherInsertResponse = string.Empty, modified_receipts = string.Empty, modified_payments = string.Empty;
                try
                {
                    // is_opened compares both the name and the GUID with Tally's ODBC company
                    // list, so a company whose name or GUID differs counts as not open.
                    if (is_opened(nameModelsAdded[index]))
                    {
                         /*
                         * Let us check the last sync
                         * */
                        string comp = nameModelsAdded[index];
                        string comp_1 = comp;
                        string cname = string.Empty, guid = string.Empty;
                        // mob_where is rebuilt for this company, so the up_time row written below
                        // and the last-sync label shown after completion both belong to it. The
                        // scid taken here from unique_id is replaced by GetCompanyId's value in
                        // the first fetch call.
                        if (comp_1.Contains(" ~ "))
                        {
                            comp_1 = comp_1.Replace(" ~ ", "=");
                            string[] com = comp_1.Split('=');
                            cname = com[0];
                            if (com.Count() > 1)
                            {
                                guid = com[1];
                            }
                            smid = com[2];
                            scid = com[3];
                            mob_where[Variables.name] = NewDetails.formatValues(helper.Encrypt(cname));
                            mob_where[Variables.guid] = NewDetails.formatValues(helper.Encrypt(guid));
                            mob_where[Variables.master_id] = NewDetails.formatValues(helper.Encrypt(smid));
                        }
                      
                        // Each status takes a fetch method's return code: 0 for success, nothing
                        // found or an error; 1 for server status '0'; 2 for server status '2'.
                        int receiptEntriesStatus = 0, salesEntriesStatus = 0, sos_e = 0, sales_order_entries_status = 0, purchase_entries_status = 0, purchase_order_status = 0, receipt_status = 0;
                        receiptEntriesStatus = 0;
                        salesEntriesStatus = 0; sos_e = 0; sales_order_entries_status = 0; purchase_entries_status = 0; purchase_order_status = 0; receipt_status = 0;

                        // Fetch order: ledgers made on mobile, sales orders, sales and receipts,
                        // then purchase orders, purchases and payments, then modified objects. Each
                        // call sets the shared smid/scid again from comp.
                        get_ledger_entries(comp);

                        // get_sales_order and get_sales each serve two types through im_type:
                        // sales_order/purchase_order and sales/purchase. get_receipts does the
                        // same for receipt and payment.
                        sales_order_entries_status = get_sales_order(comp, "sales_order");

                        //Get sales 
                        salesEntriesStatus = get_sales(comp, "sales");

                        //Get voucher Entries
                        receiptEntriesStatus = get_receipts(comp, "receipt");

                        //Purchase Order
                        purchase_order_status = get_sales_order(comp, "purchase_order");

                        //Purchase
                        purchase_entries_status = get_sales(comp, "purchase");
                                
                        //Payments
                        receipt_status = get_receipts(comp, "payment");

                        //Modified vouchers and ledgers
                        get_mobified_object(comp, "vch");
                        get_mobified_object(comp, "lgr");

                            // Clears the Tally HTTP log once all fetches are done.
                            delete_log("TSReset");
                            // When NewDetails.tally_data_binder() is false, any XML files named by
                            // the NewDetails.secured_* paths are read and combined into one
                            // TallyWriteBinder call.
                            if (!NewDetails.tally_data_binder())
                            {
                                if (NewDetails.secured_rpath != null && NewDetails.secured_rpath != "")
                                {
                                    receiptVoucherInsertResponse = File.ReadAllText(NewDetails.secured_rpath);
                                }
                                if (NewDetails.secured_ppath != null && NewDetails.secured_ppath != "")
                                {
                                    paymentTallyResponse = File.ReadAllText(NewDetails.secured_ppath);
                                }
                                if (NewDetails.secured_spath != null && NewDetails.secured_spath != "")
                                {
                                    voucherTallyResponse = File.ReadAllText(NewDetails.secured_spath);
                                }
                                // The tspath file fills modified_payments and the tppath file
                                // fills modified_receipts.
                                if (NewDetails.secured_tspath != null && NewDetails.secured_tspath != "")
                                {
                                    modified_payments = File.ReadAllText(NewDetails.secured_tspath);
                                }
                                if (NewDetails.secured_tppath != null && NewDetails.secured_tppath != "")
                                {
                                    modified_receipts = File.ReadAllText(NewDetails.secured_tppath);
                                }
                                // Each non-empty file must contain
                                // ENVELOPE/BODY/IMPORTDATA/REQUESTDATA, and only the inner XML of
                                // REQUESTDATA is kept. Without that node, SelectSingleNode returns
                                // null, the InnerXml access throws, and the run ends in the catch
                                // with code '3'.
                                if (voucherTallyResponse != null && voucherTallyResponse != "")
                                {
                                    XmlDocument xd_doc = new XmlDocument();
                                    xd_doc.LoadXml(voucherTallyResponse);
                                    voucherTallyResponse = xd_doc.DocumentElement.SelectSingleNode("/ENVELOPE/BODY/IMPORTDATA/REQUESTDATA").InnerXml;
                                }
                                if (modified_receipts != null && modified_receipts != "")
                                {
                                    XmlDocument xd_doc = new XmlDocument();
                                    xd_doc.LoadXml(modified_receipts);
                                    modified_receipts = xd_doc.DocumentElement.SelectSingleNode("/ENVELOPE/BODY/IMPORTDATA/REQUESTDATA").InnerXml;
                                }
                                if (paymentTallyResponse != null && paymentTallyResponse != "")
                                {
                                    XmlDocument xd_doc = new XmlDocument();
                                    xd_doc.LoadXml(paymentTallyResponse);
                                    paymentTallyResponse = xd_doc.DocumentElement.SelectSingleNode("/ENVELOPE/BODY/IMPORTDATA/REQUESTDATA").InnerXml;
                                }
                                if (modified_payments != null && modified_payments != "")
                                {
                                    XmlDocument xd_doc = new XmlDocument();
                                    xd_doc.LoadXml(modified_payments);
                                    modified_payments = xd_doc.DocumentElement.SelectSingleNode("/ENVELOPE/BODY/IMPORTDATA/REQUESTDATA").InnerXml;
                                }
                                if (receiptVoucherInsertResponse != null && receiptVoucherInsertResponse != "")
                                {
                                    XmlDocument xd_doc = new XmlDocument();
                                    xd_doc.LoadXml(receiptVoucherInsertResponse);
                                    receiptVoucherInsertResponse = xd_doc.DocumentElement.SelectSingleNode("/ENVELOPE/BODY/IMPORTDATA/REQUESTDATA").InnerXml;
                                }
                                // The binder runs when at least one part is non-empty. Its
                                // arguments go in the order vouchers, payments, receipts, modified
                                // receipts, modified payments. All five paths are then emptied, so
                                // the same files are not read on the next run.
                                if (voucherTallyResponse != "" || paymentTallyResponse != "" || receiptVoucherInsertResponse != "" || modified_receipts != "" || modified_payments != "")
                                {
                                    TallyWriteBinder binder = new TallyWriteBinder(comp);
                                    binder.create_binder(voucherTallyResponse, paymentTallyResponse, receiptVoucherInsertResponse, modified_receipts, modified_payments);
                                    NewDetails.secured_ppath = string.Empty;
                                    NewDetails.secured_spath = string.Empty;
                                    NewDetails.secured_tppath = string.Empty;
                                    NewDetails.secured_tspath = string.Empty;
                                    NewDetails.secured_rpath = string.Empty;
                                }
                            }
                            
                            // After the fetches, the run time is written to mobile_entries. An
                            // existing row for mob_where gets only its up_time updated; otherwise
                            // a new row stores up_time together with the encrypted name, master_id
                            // and guid. The time uses 'dd-MMM-yyyy hh:mm tt', the format that
                            // format_date parses back.
                            int ch_f = 0;
                            Dictionary<string, string> whengetvalues = new Dictionary<string, string>();
                            whengetvalues.Add(Variables.up_time, NewDetails.formatValues(helper.Encrypt(DateTime.Now.ToString("dd-MMM-yyyy hh:mm tt"))));
                            if (dme.get_where(Variables.tb_mobile_entries, mob_where))
                            {
                                ch_f = dme.update(Variables.tb_mobile_entries, whengetvalues, mob_where);
                            }
                            else
                            {
                                whengetvalues.Add(Variables.name, NewDetails.formatValues(helper.Encrypt(cname)));
                                whengetvalues.Add(Variables.master_id, NewDetails.formatValues(helper.Encrypt(smid)));
                                whengetvalues.Add(Variables.guid, NewDetails.formatValues(helper.Encrypt(guid)));
                                ch_f = dme.insert(Variables.tb_mobile_entries, whengetvalues);
                            }
                            // Only a positive value returned by update or insert is logged.
                            if (ch_f > 0)
                            {
                                error("BFM Entries Imoprted Altered".ToUpper(), "DATA Importion");
                            }
                            // per starts as the payment fetch's code and becomes '0' when any
                            // status variable is 0, which includes every fetch that succeeded or
                            // found nothing.
                            per = receipt_status.ToString();
                            if (receipt_status == 0 || sales_order_entries_status == 0 || purchase_order_status == 0 || salesEntriesStatus == 0 || purchase_entries_status == 0 || receiptEntriesStatus == 0  || sos_e == 0)
                            {
                                per = "0";
                            }
                    }
                    else
                    {
                        // A closed company gives '6'. mob_where is cleared so the completion
                        // handler shows no last-sync time.
                        mob_where = null;
                        per = "6";
                        error("Selected company is not opened in tally " + mob_lst_added_companies.GetItemText(mob_lst_added_companies.Items[index]),"DATA Importion");
                    }
                }
                catch (Exception ex)
                {
                    // Any exception in the fetch sequence gives '3', and the Tally HTTP log is
                    // cleared here as well.
                    mob_where = null;
                    error("ERROR AT GETTING AND SETTING M ENTRIES TO TALLY " + ex.ToString(), "DATA Importion");
                    delete_log("TSReset");
                    per = "3";
                }
            }
            else
            {
                // '8' marks educational mode; the completion handler logs it.
                per = "8";
            }
            e.Result = per;
        }
        /// <summary>
        /// Fetches entries of type 'ledger', has FormatLedger send them on, reports the returned
        /// ids to set_status, and sets rstate when that report is accepted. Returns 0 for an empty
        /// data array, on success and on errors; returns 2 or 1 when the server status is '2' or
        /// '0'.
        /// </summary>
        private int get_ledger_entries(string company)
        {
            try
            {
                string comp = company;
                string cname = string.Empty, guid = string.Empty;
                if (comp.Contains(" ~ "))
                {
                    comp = comp.Replace(" ~ ", "=");
                    string[] com = comp.Split('=');
                    company = com[0];
                    if (com.Count() > 1)
                    {
                        guid = com[1];
                    }
                    smid = com[2];
                    scid = GetCompanyId(comp);
                }
                var jA = new { rtok = set_random_token(10), mapi = NewDetails._mapi_key, atok = NewDetails.access_token(), guid = guid, type = "ledger", mid = smid, pid = scid };
                string get_ent = go_to_server(URLs.get_entries, JsonConvert.SerializeObject(jA));
                if (get_ent != null && get_ent.StartsWith("{"))
                {
                    JObject resp = JObject.Parse(get_ent);
                    // Here status is compared as the text '1', while get_sales, get_receipts and
                    // get_sales_order cast it to bool.
                    if (resp.Property("status") != null && resp["status"].ToString() == "1")
                    {
                        // An empty data array ends the method before any set_status call, so
                        // nothing is reported back.
                        if (resp["data"].Count() == 0)
                            return 0;
                        FormatLedger work = new FormatLedger(company, guid,scid);
                        Array arr = work.send_ledger(resp["data"] as JArray);
                        var set_status = new { rtok = set_random_token(10), mapi = NewDetails._mapi_key, atok = NewDetails.access_token(), guid = guid, type = "ledger", mid = smid, pid = scid, ids = arr };
                        string set_status_response = go_to_server(URLs.set_status, JsonConvert.SerializeObject(set_status));
                        if (set_status_response != null && set_status_response.StartsWith("{"))
                        {
                            JObject resp2 = JObject.Parse(set_status_response);
                            if (resp2["status"].ToString() == "1")
                            {
                                rstate = "1";
                            }
                            else
                            {
                                return 0;
                            }
                        }
                    }
                    else
                    {
                        if (resp["status"].ToString() == "2")
                            return 2;
                        else if (resp["status"].ToString() == "0")
                            return 1;
                    }
                }
                else
                {
                    error("No such BFM Entries found in " + company, company);
                }
            }
            catch (Exception ex)
            {
                error("ERROR AT IMPORT L ENTRIES TO TALLY " + ex.ToString(), "ILGR");
                delete_log("TSReset");
            }
            return 0;
        }
        /// <summary>
        /// Sends the license-info request through the three-argument UseWebRequest, which writes
        /// the XML unchanged. The reply must start with '&lt;'. The inner text of the DATA content
        /// decides the answer: 'yes' in any letter case gives true. Any failure is logged and gives
        /// false, so the sync goes ahead when the mode cannot be read.
        /// </summary>
        private bool emode()
        {
            int avl = 0;
            try
            {
                /* Building */
                string licenseInformationXmlString = TallyXmlRequest.build_tally_info(Variables.license_info, Variables.is_educational_mode);
                string licenseInformationResponseString = this.UseWebRequest(Variables.tally_method, licenseInformationXmlString, false);
                if (licenseInformationResponseString != "" && licenseInformationResponseString.StartsWith("<"))
                {
                    // Every 'UDF:' is removed before parsing, so LoadXml sees the element names
                    // without that prefix.
                    licenseInformationResponseString = licenseInformationResponseString.Contains("UDF:") ? licenseInformationResponseString.Replace("UDF:", "") : licenseInformationResponseString;
                    XmlDocument xdocument = new XmlDocument();
                    xdocument.LoadXml(licenseInformationResponseString);
                    if (xdocument.FirstChild.Name == "ENVELOPE")
                    {
                        /* License Information */
                        string data_tag_one = xdocument["ENVELOPE"]["BODY"]["DATA"].InnerXml;
                        XmlDocument _xmldoc1 = new XmlDocument();
                        _xmldoc1.LoadXml(data_tag_one);
                        // InnerText joins all the text under the DATA content, so the whole text
                        // must equal 'yes' after lowercasing.
                        string is_educational_mode = _xmldoc1.InnerText;
                        if (is_educational_mode != "" && is_educational_mode.ToLower() == "yes")
                        {
                            avl = 1;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                error("ERROR AT GETTING TALLY FUNC INFO CAUSING " + ex.ToString(), "Tally Info");
            }
            return (avl == 1);
        }

        /// <summary>
        /// Same fetch, format and report cycle as get_ledger_entries, for im_type 'sales' or
        /// 'purchase', with FormatSales doing the work. Both types set salesstate on an accepted
        /// report. A set_status reply that is not JSON returns 0 early; server status '2' or '0'
        /// returns 2 or 1.
        /// </summary>
        private int get_sales(string company,string im_type)
        {
            try
            {
                string comp = company;
                string cname = string.Empty, guid = string.Empty;
                if (comp.Contains(" ~ "))
                {
                    comp = comp.Replace(" ~ ", "=");
                    string[] com = comp.Split('=');
                    company = com[0];
                    if (com.Count() > 1)
                    {
                        guid = com[1];
                    }
                    smid = com[2];
                    scid = GetCompanyId(comp);
                }
                var jA = new { rtok = set_random_token(10), mapi = NewDetails._mapi_key, atok = NewDetails.access_token(), guid = guid, type = im_type, mid = smid, pid = scid };
                string get_ent = go_to_server(URLs.get_entries, JsonConvert.SerializeObject(jA));
                if (get_ent != null && get_ent.StartsWith("{"))
                {
                    JObject resp = JObject.Parse(get_ent);
                    // status is cast to bool here, so the reply is expected to hold a JSON true or
                    // false.
                    if ((bool)resp["status"])
                    {
                        if (resp["data"].Count() == 0)
                            return 0;
                        FormatSales work = new FormatSales(company, guid,scid,im_type);
                        Array arr = work.send_sales(resp["data"] as JArray);
                        /*Let us set status back*/
                        var set_status = new { rtok = set_random_token(10), mapi = NewDetails._mapi_key, atok = NewDetails.access_token(), type = im_type, guid = guid, mid = smid, pid = scid, ids = arr };
                        string set_status_response = go_to_server(URLs.set_status, JsonConvert.SerializeObject(set_status));
                        if (set_status_response != null && set_status_response.StartsWith("{"))
                        {
                            JObject resp2 = JObject.Parse(set_status_response);
                            if (resp2["status"].ToString() == "1")
                            {
                                if (im_type == "sales")
                                {
                                    salesstate = "1";
                                }
                                else if (im_type == "purchase")
                                {
                                    salesstate = "1";
                                }

                            }
                            else
                            {
                                return 0;
                            }
                        }
                        else
                        {
                            return 0;
                        }
                    }
                    else
                    {
                        if (resp["status"].ToString() == "2")
                            return 2;
                        else if (resp["status"].ToString() == "0")
                            return 1;
                    }
                }
            }
            catch (Exception ex)
            {
                error("ERROR AT IMPORT SALES ENTRIES TO TALLY " + ex.ToString(), "ImpSales");
                delete_log("TSReset");
            }
            return 0;
        }
        /// <summary>
        /// Same cycle for vtype 'receipt' or 'payment', through FormatReceipt. An accepted report
        /// sets rstate for either type, and a non-JSON set_status reply returns 0.
        /// </summary>
        private int get_receipts(string company, string vtype)
        {
            try
            {
                string comp = company;
                string cname = string.Empty, guid = string.Empty;
                if (comp.Contains(" ~ "))
                {
                    comp = comp.Replace(" ~ ", "=");
                    string[] com = comp.Split('=');
                    company = com[0];
                    if (com.Count() > 1)
                    {
                        guid = com[1];
                    }
                    smid = com[2];
                    scid = GetCompanyId(comp);
                }
                var jA = new { rtok = set_random_token(10), mapi = NewDetails._mapi_key, atok = NewDetails.access_token(), guid = guid, type = vtype, mid = smid, pid = scid };
                string get_ent = go_to_server(URLs.get_entries, JsonConvert.SerializeObject(jA));
                if (get_ent != null && get_ent.StartsWith("{"))
                {
                    JObject resp = JObject.Parse(get_ent);
                    if ((bool)resp["status"])
                    {
                        if (resp["data"].Count() == 0)
                            return 0;
                        FormatReceipt work = new FormatReceipt(company, guid,scid,vtype);
                        Array arr = work.send_receipt(resp["data"] as JArray);
                        /*Let us set status back*/
                        var set_status = new { rtok = set_random_token(10), mapi = NewDetails._mapi_key, atok = NewDetails.access_token(), guid = guid, type = vtype, mid = smid, pid = scid, ids = arr };
                        string set_status_response = go_to_server(URLs.set_status, JsonConvert.SerializeObject(set_status));
                        if (set_status_response != null && set_status_response.StartsWith("{"))
                        {
                            JObject resp2 = JObject.Parse(set_status_response);
                            if (resp2["status"].ToString() == "1")
                            {
                                rstate = "1";
                            }
                            else
                            {
                                return 0;
                            }
                        }
                        else
                        {
                            return 0;
                        }
                    }
                    else
                    {
                        if (resp["status"].ToString() == "2")
                            return 2;
                        else if (resp["status"].ToString() == "0")
                            return 1;
                    }
                }
            }
            catch (Exception ex)
            {
                error("ERROR AT IMPORT VOUCHERS TO TALLY " + ex.ToString(), "IReceipt");
                delete_log("TSReset");
            }
            return 0;
        }
        /// <summary>
        /// Builds a string of limit random digits from a cryptographic generator. Bytes of 252 or
        /// more are drawn again: 252 is 9 × 28, so the kept range 0–251 maps evenly onto the digits
        /// 0–8 by % 9. For example, 200 % 9 = 2, since 198 = 9 × 22. The digit 9 never appears, and
        /// limit 0 returns an empty string.
        /// </summary>
        internal static string set_random_token(int limit)
        {
            var stringBuilder = new StringBuilder();
            using (var random = new RNGCryptoServiceProvider())
            {
                var buffer = new byte[1];
                for (var i = 0; i < limit; i++)
                {
                    do
                    {
                        random.GetBytes(buffer);
                    } while (buffer[0] >= 252);
                    var binary_value = (buffer[0] % 9).ToString();
                    stringBuilder.Append(binary_value);
                }
            }
            return stringBuilder.ToString();
        }
        /// <summary>
        /// Asks the server for the company id, sending the admin access token and, when the record
        /// splits into more than one field, its name, guid and master_id. A true status returns
        /// data.id. A false one returns 'INPROGRESS' when msg reads 'SYNC INPROGRESS' in any case,
        /// else 'NEW'. A reply not starting with '{' leaves the result empty. The record may use '
        /// ~ ' or '=', since the fetch methods pass it already converted.
        /// </summary>
        private string GetCompanyId(string company)
        {
            string scid = string.Empty;
            string[] com = company.Replace(" ~ ", "=").Split('=');
            JObject post_id = new JObject();
            post_id["access_token"] = NewDetails.admin_access();
            if (com.Count() > 1)
            {
                post_id["name"] = com[0];
                post_id["guid"] = com[1];
                post_id["master_id"] = com[2];
            }
            string get_id = go_to_server(URLs.get_company_id, JsonConvert.SerializeObject(post_id));
            if (get_id != "" && get_id.StartsWith("{"))
            {
                JObject resp = JObject.Parse(get_id);
                if ((bool)resp["status"])
                {
                    scid = resp["data"]["id"].ToString();
                    error(com[0], "SUCCESS: COMPANY ID RECEIVED FOR INCREMENTAL POST");
                }
                else
                {
                    scid = ((resp["msg"]).ToString().ToUpper() == "SYNC INPROGRESS") ? "INPROGRESS" : "NEW";
                    error(com[0], "FAILED: COMPANY ID NOT RECEIVED");
                }
            }
            return scid;
        }
        /// <summary>
        /// Same cycle for 'sales_order' or 'purchase_order', through FormatSalesOrder. Here the
        /// set_status reply's status is also cast to bool, and an accepted report sets sostate or
        /// postate depending on the type.
        /// </summary>
        private int get_sales_order(string company, string im_type)
        {
            try
            {
                string comp = company;
                string cname = string.Empty, guid = string.Empty;
                if (comp.Contains(" ~ "))
                {
                    comp = comp.Replace(" ~ ", "=");
                    string[] com = comp.Split('=');
                    company = com[0];
                    if (com.Count() > 1)
                    {
                        guid = com[1];
                    }
                    smid = com[2];
                    scid = GetCompanyId(comp);
                }
                var jA = new { rtok = set_random_token(10), mapi = NewDetails._mapi_key, atok = NewDetails.access_token(), guid = guid, type = im_type, mid = smid , pid = scid};
                string get_ent = go_to_server(URLs.get_entries, JsonConvert.SerializeObject(jA));
                if (get_ent != null && get_ent.StartsWith("{"))
                {
                    JObject resp = JObject.Parse(get_ent);
                    if ((bool)resp["status"])
                    {
                        if (resp["data"].Count() == 0)
                            return 0;
                        FormatSalesOrder work = new FormatSalesOrder(company, guid, scid, im_type);
                        Array arr = work.send_sos_order(resp["data"] as JArray);
                        /*Let us set status back*/
                        var set_status = new { rtok = set_random_token(10), mapi = NewDetails._mapi_key, atok = NewDetails.access_token(),type = im_type, guid = guid, mid = smid, pid = scid, ids = arr };
                        string set_status_response = go_to_server(URLs.set_status, JsonConvert.SerializeObject(set_status));
                        if (set_status_response != null && set_status_response.StartsWith("{"))
                        {
                            JObject resp2 = JObject.Parse(set_status_response);
                            if ((bool)resp2["status"])
                            {
                                if (im_type == "sales_order")
                                {
                                    sostate = "1";
                                }
                                else if (im_type == "purchase_order")
                                {
                                    postate = "1";
                                }

                            }
                            else
                            {
                                return 0;
                            }
                        }
                        else
                        {
                            return 0;
                        }
                    }
                    else
                    {
                        if (resp["status"].ToString() == "2")
                            return 2;
                        else if (resp["status"].ToString() == "0")
                            return 1;
                    }
                }
            }
            catch (Exception ex)
            {
                error("ERROR AT IMPORT " + im_type + " ENTRIES TO TALLY " + ex.ToString(), im_type);
                delete_log("TSReset");
            }
            return 0;
        }
        /// <summary>
        /// Runs on the UI thread after each worker run. DoWork cancels on the same missing-key-file
        /// condition, and reading Result after a cancelled run throws, so this check comes first.
        /// Otherwise it hides the progress panel, reports the outcome by result code, clears the
        /// flags, refreshes the last-sync label, reloads the list if a refresh was put off, and for
        /// timer runs moves to the next company.
        /// </summary>
        private void bg_mobile_entries_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (!File.Exists(NewDetails.g_p + "\\.appdata\\.appkey.txt"))
            {
                return;
            }
            pan_bg_loader_container.Visible = false;
            if (e.Result != null)
            {

                // For result '0', the balloon appears when any flag is '1'. When all four flags
                // are empty there were no new entries, and this is only logged.
                if (e.Result.ToString() == "0")
                {
                    string moo = string.Empty;
                    if (rstate != string.Empty || sostate != string.Empty || postate != string.Empty || salesstate != string.Empty)
                    {
                        if ((rstate != string.Empty && rstate == "1") || (sostate != string.Empty && sostate == "1") || (postate != string.Empty && postate == "1") || (salesstate != string.Empty && salesstate == "1"))
                        {
                            if ((rstate != string.Empty && rstate == "1"))
                            {
                                moo = "Sales";
                            }
                            if ((sostate != string.Empty && sostate == "1"))
                            {
                                moo = "Sales Order";
                            }
                            if ((postate != string.Empty && postate == "1"))
                            {
                                moo = "Purchase Order";
                            }
                            if ((salesstate != string.Empty && salesstate == "1"))
                            {
                                moo = "Purchase";
                            }
                            demo.show_ballon(1, "New BFM Entries Imported into Tally. Please check in Tally.", 1, "Done - " + NewDetails.app_name);
                        }
                    }
                    else if (rstate == string.Empty && sostate == string.Empty && postate == string.Empty && salesstate == string.Empty)
                    {
                        error("No New Entries in BFM", "BFM Sync");
                    }
                    else if (rstate == string.Empty && sostate == string.Empty && postate == string.Empty)
                    {
                        error("No New Entries in BFM", "BFM Sync");
                    }
                }
                else if (e.Result.ToString() == "6")
                {
                    // For '6' and '3', a dialog appears only for a user-started run while the form
                    // is not minimized, and is_visual is cleared so one run shows at most one
                    // dialog. In every other case the message only goes to the log.
                    if (is_visual && this.WindowState != (FormWindowState.Minimized))
                    {
                        is_visual = false;
                        show_msg("Please check whether Tally is opened or not. If opened, Open the BFM sync company in your Tally or please check Tally ODBC Port Number is (" + NewDetails.default_port_no() + ")", MessageBoxIcon.Exclamation);
                    }
                    else
                    {
                        error("Selected company is not opened in tally " + mob_lst_added_companies.GetItemText(mob_lst_added_companies.Items[index]), "BFM Sync");
                    }
                }
                else if (e.Result.ToString() == "3")
                {
                    if (is_visual && this.WindowState != (FormWindowState.Minimized))
                    {
                        is_visual = false;
                        MessageBox.Show("Unknown error identified while importing BFM Entries into Tally", NewDetails.app_name, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        error("Error happened while performing insertion in Tally", "BFM Sync");
                    }
                }
                else if (e.Result.ToString() == "8")
                {
                    error("Tally is running in educational mode", "BFM Sync");
                }
                else if (e.Result.ToString() == "10")
                {
                    error("Elnorix TDL is not loaded in your Tally", "BFM Sync");
                }
                else if (e.Result.ToString() == "1")
                {
                    error("BFM Entries are synced into Tally.", "BFM Sync");

                }
                else
                {
                    error("Unknown error found while performaing BFM Sync", "BFM Sync");
                }
                // The flags are cleared after every result, so the next run starts with none of
                // them set.
                rstate = string.Empty;
                sostate = string.Empty;
                postate = string.Empty;
                salesstate = string.Empty;
                // mob_where is null after a failed or closed-company run, and then the label keeps
                // its previous text.
                if (mob_where != null)
                {
                    string lastUpTime = get_last_sync(mob_where);
                    if (lastUpTime != null && lastUpTime != "")
                    {
                        mob_lbl_lst_sync.Text = "Last sync on: " + format_date(helper.Decrypt(lastUpTime));
                    }
                }
            }
            // The reload waits until the worker is idle, because db_refresh refused to rebuild the
            // list while it was busy.
            if (modify)
            {
                modify = false;
                show_alloc_db();
            }
            // Timer runs chain. With three companies, a tick starts index 0, and the completions
            // then start 1, 2 and 3. start_sync(3) fails its Count > limit test and only logs,
            // which ends the chain until the next tick.
            if (action_type == "timer")
            {
                t_tick++;
                this.start_sync(t_tick);
            }
        }

        /// <summary>
        /// Turns the stored 'dd-MMM-yyyy hh:mm tt' text into 'dd MMM yyyy hh:mm tt' using the
        /// invariant culture. On a parse failure the input is logged and returned as it was; null
        /// or empty input comes back unchanged.
        /// </summary>
        private string format_date(string dt) 
        { 
            try { 
                if (dt != null && dt != "") 
                { 
                    dt = DateTime.ParseExact(dt, "dd-MMM-yyyy hh:mm tt", System.Globalization.CultureInfo.InvariantCulture).ToString("dd MMM yyyy hh:mm tt"); 
                } 
            } 
            catch (Exception ex) 
            { 
                error("ERROR WHILE FORMATTING TIME CAUSING (" + dt + ")" + ex.ToString(), "MENT"); 
            } return dt; 
        }

        /// <summary>
        /// Reads the encrypted up_time cell of the row matching mob_where. Callers decrypt it and
        /// treat null or empty as no sync yet.
        /// </summary>
        private string get_last_sync(JObject mob_where)
        {
            return dme.get_single_value(Variables.tb_mobile_entries, Variables.up_time, mob_where, "");
        }
        /// <summary>
        /// Posts TallyXmlRequest.clear_tallyhttp_log() to Tally. task only names the request in the
        /// failure log.
        /// </summary>
        private void delete_log(string task)
        {
            this.UseDeleteRequest(task, TallyXmlRequest.clear_tallyhttp_log());
        }
        
        /// <summary>
        /// Posts xml to Tally at NewDetails.default_host() and portNo, with no timeout and
        /// keep-alive on, and returns the reply text. Expect100Continue and TLS 1.2 are set on
        /// ServicePointManager, which applies to the whole process. On any failure, the message
        /// goes straight to AppError without the 'MENT ' prefix, and a LINEERROR reply is returned
        /// instead of an exception.
        /// </summary>
        public string UseDeleteRequest(string task, string xml, bool toEntity = false)
        {
            string resultFrom = string.Empty;
            try
            {
                ServicePointManager.Expect100Continue = true;
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                // The request is plain http to the configured host and port, and the body is the
                // raw XML text.
                HttpWebRequest webrequest = (HttpWebRequest)HttpWebRequest.Create(String.Format("http://{0}:{1}", NewDetails.default_host(), portNo));
                webrequest.Method = "POST";
                webrequest.ContentType = "application/x-www-form-urlencoded";
                webrequest.Timeout = -1;
                webrequest.KeepAlive = true;
                StreamWriter requestWriter = new StreamWriter(webrequest.GetRequestStream());
                requestWriter.Write(xml);
                requestWriter.Close();
                resultFrom = new StreamReader(webrequest.GetResponse().GetResponseStream(), Encoding.UTF8).ReadToEnd();
            }
            catch (Exception ex)
            {
                AppError.error("Request Terminated while performing " + task + " causing " + ex.Message, "ERROR");
                resultFrom = "<RESPONSE><LINEERROR>Could not find Tally, Please Turn On Tally or Configure Port Number</LINEERROR></RESPONSE>";
            }
            return resultFrom;
        }
        /// <summary>
        /// Two-argument form, used by ConnectTally and check_company_open; the reply is also stored
        /// in responsefromServer. When toEntity is false, the xml first passes through
        /// NewDetails.format_conversion. On failure it returns a LINEERROR document and leaves
        /// responsefromServer empty. That document has a RESPONSE root, so callers testing for
        /// ENVELOPE treat it as no connection.
        /// </summary>
        public string UseWebRequest(string xml, bool toEntity = true)
        {
            responsefromServer = string.Empty;
            try
            {
                HttpWebRequest webrequest = (HttpWebRequest)HttpWebRequest.Create(String.Format("http://{0}:{1}", NewDetails.default_host(), portNo));
                webrequest.Method = "POST";
                webrequest.ContentType = "application/x-www-form-urlencoded";

                // To post data to the HTTP server, we need to write the data to a stream.
                // Create a StreamWriter and associate it with the webrequest’s stream.
                StreamWriter requestWriter = new StreamWriter(webrequest.GetRequestStream());

                // Write the request to the webrequest’s stream.
                if (!toEntity)
                {
                    xml = NewDetails.format_conversion(xml);
                }
                requestWriter.Write(xml);
                requestWriter.Close();

                // Get the response from the HTTP server.
                StreamReader responseReader = new StreamReader(webrequest.GetResponse().GetResponseStream(), Encoding.UTF8);

                // Read the results.
                responsefromServer = responseReader.ReadToEnd();
            }
            catch (Exception ex)
            {
                error("ERROR WHILE GETTING RESPONSE FROM TALLY AS XML REQUEST " + ex.Message, "COMPANY FETCHING");
                return "<RESPONSE><LINEERROR>Could not find Tally, Please Turn On Tally or Configure Port Number.</LINEERROR></RESPONSE>";
            }
            return responsefromServer;
        }
        /// <summary>
        /// Posts the JSON text to url and returns the whole reply body. Only WebException is
        /// caught. It is logged under a tag made from url with URLs.base_url and every '/' removed,
        /// in upper case, and default_response() is returned. Other exceptions reach the caller,
        /// and every caller here runs inside a fetch method's try block.
        /// </summary>
        private string go_to_server(string url, string parse_me)
        {
            try
            {
                System.Net.ServicePointManager.Expect100Continue = true;
                System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                var httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
                httpWebRequest.ContentType = "application/json";
                httpWebRequest.Method = "POST";
                using (var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
                {
                    streamWriter.Write(parse_me);
                    streamWriter.Flush();
                    streamWriter.Close();

                }
                var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
                {
                    return streamReader.ReadToEnd().ToString();
                }
            }
            catch (WebException serverError)
            {
                error("ERROR AT FETCHING RESPONSE FROM SERVER " + serverError.ToString(), url.Replace(URLs.base_url, "").Replace("/", "").ToUpper());
                return default_response();
            }
        }
        /// <summary>
        /// Its only property is StatusString '2', so callers that look for 'status' do not find it.
        /// </summary>
        private string default_response()
        {
            string response_ = JsonConvert.SerializeObject(new { StatusString = "2" });
            return response_;
        }
        /// <summary>
        /// Both refresh handlers go through db_refresh, so the list is never rebuilt while a sync
        /// is running.
        /// </summary>
        private void mob_btn_lbl_refresh_Click(object sender, EventArgs e)
        {
             this.db_refresh();
        }
        /// <summary>
        /// Reloads the company list when no sync is running. Otherwise it sets modify so the
        /// completion handler reloads the list later, and tells the user now.
        /// </summary>
        public void db_refresh()
        {
            if (!bg_mobile_entries.IsBusy)
            {
                this.show_alloc_db();
            }
            else
            {
                modify = true;
                show_msg("You cannot refresh the company list", MessageBoxIcon.Exclamation);
            }
        }
        /// <summary>
        /// Every dialog from this helper has NewDetails.app_name as its title and a single OK
        /// button.
        /// </summary>
        private void show_msg(string v, MessageBoxIcon war)
        {
            MessageBox.Show(v, NewDetails.app_name, MessageBoxButtons.OK, war);
        }
        private void mob_btn_pc_refresh_Click(object sender, EventArgs e)
        {
            this.db_refresh();
        }

        private void bg_mobile_entries_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            lbl_status_indicator.Text = e.ToString();
        }
        /// <summary>
        /// Each call attaches one more Tick handler, so a second call would run timer1_Tick twice
        /// per tick; the constructor calls it once.
        /// </summary>
        private void startSync()
        {
            tmr_mobile_entries.Tick += new EventHandler(timer1_Tick);
        }

        /// <summary>
        /// Each tick restarts the chain at index 0 in timer mode when companies were found; with
        /// none, it only logs has_db. If a run is still in progress, mobile_sync logs that the
        /// worker is busy and does nothing else.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            this.error("Database status : " + has_db, "BFM sync database");
            if (has_db )
            {
                this.error("BFM sync started", "BFM sync");
                t_tick = 0;
                action_type = "timer";
                this.start_sync(0);
            }
        }
        
        /// <summary>
        /// Starts the run for list index limit only when Tally answers with an ENVELOPE and the
        /// index exists. Both failures produce the same 'not connected' log line.
        /// </summary>
        public void start_sync(int limit)
        {
            if (this.ConnectTally() == true && (nameModelsAdded.Count() > limit))
            {
                this.error("Tally connected to perform BFM Sync", "BFM sync");
                this.mobile_sync(limit);
            }
            else
            {
                this.error("Tally is not connected", "BFM sync");
            }
        }
        /// <summary>
        /// Sends the license-info request through the two-argument UseWebRequest and converts the
        /// XML reply to JSON; an ENVELOPE property at the root means Tally answered. The request
        /// and the reply stay in xmlString and responsefromServer, where the sync button handler
        /// reads the reply for its status display.
        /// </summary>
        public bool ConnectTally()
        {
            xmlString = TallyXmlRequest.build_tally_info(Variables.license_info, Variables.is_educational_mode);
            responsefromServer = this.UseWebRequest(xmlString);
            XmlDocument xd = new XmlDocument();
            xd.LoadXml(responsefromServer);
            JObject json = JObject.Parse(JsonConvert.SerializeXmlNode(xd));
            if (json.Property("ENVELOPE") != null)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Waits 2 × 60 × 1000 = 120000 ms, two minutes, on a worker thread. The completion handler
        /// then starts index 0 when has_db is set.
        /// </summary>
        private void bg_starter_DoWork(object sender, DoWorkEventArgs e)
        {
            Thread.Sleep(2 * 60 * 1000);
         }

        private void bg_starter_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (has_db)
            {
                start_sync(0);
            }
        }

        /// <summary>
        /// Opens the ODBC DSN chosen by set_dsn_name and reads $Name and $GUID for every company
        /// Tally lists, stopping at the first one that equals both the record's name and its guid.
        /// A failed open is logged and gives false. Any later exception is swallowed and also gives
        /// false. Only the name and guid fields of the record are used.
        /// </summary>
        private bool is_opened(string c_company)
        {
            bool is_opened = false;
            try
            {
                OdbcConnection OConnect = null;
                string c_guid = string.Empty;
                if (c_company.Contains(" ~ "))
                {
                    c_company = c_company.Replace(" ~ ", "=");
                    string[] com = c_company.Split('=');
                    c_company = com[0];
                    if (com.Count() > 1)
                    {
                        c_guid = com[1];
                    }
                }
                try
                {
                    // An empty DSN name from set_dsn_name makes Open fail, which lands in this
                    // catch.
                    OConnect = new OdbcConnection("DSN=" + set_dsn_name("m"));
                    OConnect.Open();
                }
                catch (Exception ex)
                {
                    error("ERROR AT FETCHING OPNEDED COMPANY(64) TALLY FOR " + c_company + " CAUSING " + ex.Message, "SERVICE TASK");
                    OConnect = null;
                }
                if (OConnect != null)
                {
                    OdbcCommand OCmd = OConnect.CreateCommand();
                    OCmd.CommandText = "SELECT $Name, $GUID FROM TallyUser.Company Company";
                    OdbcDataReader OConnectReader = OCmd.ExecuteReader();
                    if (OConnectReader.HasRows)
                    {
                        while (OConnectReader.Read())
                        {
                            // Both comparisons are exact and case-sensitive.
                            if (OConnectReader["$Name"].ToString() == c_company && OConnectReader["$GUID"].ToString() == c_guid)
                            {
                                is_opened = true;
                                break;
                            }
                        }
                    }
                    else
                    {
                        is_opened = false;
                    }
                    error(c_company + " is " + ((is_opened) ? "opened" : "not opened") + " in tally", "APCY Company open checker");
                    OConnectReader.Close();
                    OConnect.Close();
                }
                else
                {
                    error(c_company + " is not opened in tally causing odbc returned empty value", "APCY Company open checker");
                }
            }
            catch (Exception)
            {

            }
            return is_opened;
        }
        /// <summary>
        /// Chooses the DSN from int_only(get_osv()). On '64' it probes TallyODBC64_&lt;port&gt; and
        /// then TallyODBC_&lt;port&gt; by opening each; with port 9000, TallyODBC64_9000 is tried
        /// first. On '32' it takes TallyODBC_&lt;port&gt; without probing. Any other value, or two
        /// failed probes, returns an empty string.
        /// </summary>
        private string set_dsn_name(string sectionized)
        {
            string prSectionized = NewDetails.int_only(NewDetails.get_osv());
            string dsnPort = NewDetails.default_port_no();
            string dsn_name = string.Empty;
            if (prSectionized == "64")
            {
                if (is_this_dsn("TallyODBC64_" + dsnPort))
                {
                    dsn_name = "TallyODBC64_" + dsnPort;
                }
                else if (is_this_dsn("TallyODBC_" + dsnPort))
                {
                    dsn_name = "TallyODBC_" + dsnPort;
                }
            }
            else if (prSectionized == "32")
            {
                dsn_name = "TallyODBC_" + dsnPort;
            }
            return dsn_name;
        }
        /// <summary>
        /// A DSN counts as present only if a connection to it opens, and that connection is closed
        /// again at once. A failure is logged with '2' for names containing '64' and '1' for all
        /// others.
        /// </summary>
        private bool is_this_dsn(string dsn)
        {
            OdbcConnection lOdbcConnection = new OdbcConnection("DSN=" + dsn);
            bool entri = false;
            try
            {
                lOdbcConnection.Open();
                entri = true;
                lOdbcConnection.Close();
            }
            catch (Exception ex)
            {
                error("COULD NOT ABLE TO CONNECT " + ((dsn.Contains("64")) ? "2" : "1") + " PORT CAUSING " + ex.Message, "PORTCON");
                entri = false;
            }
            return entri;
        }

        /// <summary>
        /// Same license query and parsing as emode, but run on the worker thread started by the
        /// sync button. It sets e.Result to 1 for educational mode and 0 otherwise, including on
        /// any failure.
        /// </summary>
        private void bg_emode_finder_DoWork(object sender, DoWorkEventArgs e)
        {
            int avl = 0;
            try
            {
                /* Building */
                string licenseInformationXmlString = TallyXmlRequest.build_tally_info(Variables.license_info, Variables.is_educational_mode);
                string licenseInformationResponseString = this.UseWebRequest(Variables.tally_method, licenseInformationXmlString, false);
                if (licenseInformationResponseString != "" && licenseInformationResponseString.StartsWith("<"))
                {
                    licenseInformationResponseString = licenseInformationResponseString.Contains("UDF:") ? licenseInformationResponseString.Replace("UDF:", "") : licenseInformationResponseString;
                    XmlDocument xdocument = new XmlDocument();
                    xdocument.LoadXml(licenseInformationResponseString);
                    if (xdocument.FirstChild.Name == "ENVELOPE")
                    {
                        /* License Information */
                        string data_tag_one = xdocument["ENVELOPE"]["BODY"]["DATA"].InnerXml;
                        XmlDocument _xmldoc1 = new XmlDocument();
                        _xmldoc1.LoadXml(data_tag_one);
                        string is_educational_mode = _xmldoc1.InnerText;
                        if (is_educational_mode != "" && is_educational_mode.ToLower() == "yes")
                        {
                            avl = 1;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                error("ERROR AT GETTING TALLY FUNC INFO CAUSING " + ex.ToString(), "Tally Info");
            }
            e.Result = avl;
        }
        /// <summary>
        /// Three-argument form, used by the license queries. It sets no timeout, turns keep-alive
        /// on, writes the xml unchanged and leaves responsefromServer alone. Failures are logged
        /// with task and the full exception. The LINEERROR document it then returns starts with
        /// '&lt;' but has a RESPONSE root, so the license checks treat it as not educational mode.
        /// </summary>
        public string UseWebRequest(string task, string xml, bool toEntity = false)
        {
            string resultFrom = string.Empty;
            try
            {
                HttpWebRequest webrequest = (HttpWebRequest)HttpWebRequest.Create(String.Format("http://{0}:{1}", NewDetails.default_host(), portNo));
                webrequest.Method = "POST";
                webrequest.ContentType = "application/x-www-form-urlencoded";
                webrequest.Timeout = -1;
                webrequest.KeepAlive = true;
                StreamWriter requestWriter = new StreamWriter(webrequest.GetRequestStream());
                requestWriter.Write(xml);
                requestWriter.Close();
                resultFrom = new StreamReader(webrequest.GetResponse().GetResponseStream(), Encoding.UTF8).ReadToEnd();
            }
            catch (Exception ex)
            {
                error("Request Terminated while performing " + task + " causing " + ex.ToString(), "Mobile Info");
                return "<RESPONSE><LINEERROR>Could not find Tally, Please Turn On Tally or Configure Port Number</LINEERROR></RESPONSE>";
            }
            return resultFrom;
        }

        /// <summary>
        /// Result 1 stops the manual sync with a message. Otherwise Tally is checked once more, and
        /// if it answers, a user-visible sync of the selected company starts in 'sync' mode, which
        /// does not chain on to other companies.
        /// </summary>
        private void bg_emode_finder_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error == null && e.Result != "")
            {
                if ((int)(e.Result) == 1)
                {
                    MessageBox.Show("You cannot import BFM Entries while Tally is running in Educational Mode", NewDetails.app_name, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }
                else
                {
                    if (this.ConnectTally() == true)
                    {
                        action_type = "sync";
                        is_visual = true;
                        this.mobile_sync(this.mob_lst_added_companies.SelectedIndex);
                    }
                    else
                        MessageBox.Show("Tally is not connected", NewDetails.app_name, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }
        #endregion

        #region "Windows Form Designer generated code"

        /// <summary>
        /// Disposes the designer container, which owns the timer; base.Dispose then disposes the
        /// form's controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out the controls, and wires the Click handlers of the two picture boxes
        /// and the DoWork and RunWorkerCompleted handlers of the three workers. The timer's Tick is
        /// not wired here; startSync attaches it. bg_mobile_entries allows cancellation, and the
        /// progress bar runs as a marquee. The last-sync label reads 'Last sync on:' until
        /// show_alloc_db finds a time.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.mob_pan_main = new MetroFramework.Controls.MetroPanel();
            this.mob_btn_lbl_refresh = new System.Windows.Forms.PictureBox();
            this.mob_btn_lbl_sync = new System.Windows.Forms.PictureBox();
            this.pan_bg_loader_container = new MetroFramework.Controls.MetroPanel();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.lbl_status_indicator = new MetroFramework.Controls.MetroLabel();
            this.pan_bg_load_caption = new MetroFramework.Controls.MetroLabel();
            this.mob_lbl_lst_sync = new MetroFramework.Controls.MetroLabel();
            this.mob_lst_added_companies = new System.Windows.Forms.ListBox();
            this.mob_lbl_add = new MetroFramework.Controls.MetroLabel();
            this.bg_mobile_entries = new System.ComponentModel.BackgroundWorker();
            this.tmr_mobile_entries = new System.Windows.Forms.Timer(this.components);
            this.bg_starter = new System.ComponentModel.BackgroundWorker();
            this.bg_emode_finder = new System.ComponentModel.BackgroundWorker();
            this.mob_pan_main.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mob_btn_lbl_refresh)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mob_btn_lbl_sync)).BeginInit();
            this.pan_bg_loader_container.SuspendLayout();
            this.SuspendLayout();
            // 
            // mob_pan_main
            // 
            this.mob_pan_main.BackColor = System.Drawing.Color.White;
            this.mob_pan_main.Controls.Add(this.mob_btn_lbl_refresh);
            this.mob_pan_main.Controls.Add(this.mob_btn_lbl_sync);
            this.mob_pan_main.Controls.Add(this.pan_bg_loader_container);
            this.mob_pan_main.Controls.Add(this.mob_lbl_lst_sync);
            this.mob_pan_main.Controls.Add(this.mob_lst_added_companies);
            this.mob_pan_main.Controls.Add(this.mob_lbl_add);
            this.mob_pan_main.HorizontalScrollbarBarColor = true;
            this.mob_pan_main.HorizontalScrollbarHighlightOnWheel = false;
            this.mob_pan_main.HorizontalScrollbarSize = 10;
            this.mob_pan_main.Location = new System.Drawing.Point(-8, -7);
            this.mob_pan_main.Name = "mob_pan_main";
            this.mob_pan_main.Size = new System.Drawing.Size(665, 492);
            this.mob_pan_main.TabIndex = 1;
            this.mob_pan_main.UseCustomBackColor = true;
            this.mob_pan_main.UseCustomForeColor = true;
            this.mob_pan_main.UseStyleColors = true;
            this.mob_pan_main.VerticalScrollbarBarColor = true;
            this.mob_pan_main.VerticalScrollbarHighlightOnWheel = false;
            this.mob_pan_main.VerticalScrollbarSize = 10;
            // 
            // mob_btn_lbl_refresh
            // 
            this.mob_btn_lbl_refresh.Cursor = System.Windows.Forms.Cursors.Hand;
            this.mob_btn_lbl_refresh.Image = global::SolveVan.Properties.Resources.app_buttons_refresh;
            this.mob_btn_lbl_refresh.Location = new System.Drawing.Point(549, 171);
            this.mob_btn_lbl_refresh.Name = "mob_btn_lbl_refresh";
            this.mob_btn_lbl_refresh.Size = new System.Drawing.Size(93, 48);
            this.mob_btn_lbl_refresh.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.mob_btn_lbl_refresh.TabIndex = 42;
            this.mob_btn_lbl_refresh.TabStop = false;
            this.mob_btn_lbl_refresh.Click += new System.EventHandler(this.mob_btn_lbl_refresh_Click);
            // 
            // mob_btn_lbl_sync
            // 
            this.mob_btn_lbl_sync.Cursor = System.Windows.Forms.Cursors.Hand;
            this.mob_btn_lbl_sync.Image = global::SolveVan.Properties.Resources.app_buttons_sync;
            this.mob_btn_lbl_sync.Location = new System.Drawing.Point(468, 170);
            this.mob_btn_lbl_sync.Name = "mob_btn_lbl_sync";
            this.mob_btn_lbl_sync.Size = new System.Drawing.Size(75, 50);
            this.mob_btn_lbl_sync.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.mob_btn_lbl_sync.TabIndex = 41;
            this.mob_btn_lbl_sync.TabStop = false;
            this.mob_btn_lbl_sync.Click += new System.EventHandler(this.mob_btn_lbl_sync_Click);
            // 
            // pan_bg_loader_container
            // 
            this.pan_bg_loader_container.BackColor = System.Drawing.Color.White;
            this.pan_bg_loader_container.Controls.Add(this.progressBar1);
            this.pan_bg_loader_container.Controls.Add(this.lbl_status_indicator);
            this.pan_bg_loader_container.Controls.Add(this.pan_bg_load_caption);
            this.pan_bg_loader_container.ForeColor = System.Drawing.SystemColors.ControlText;
            this.pan_bg_loader_container.HorizontalScrollbarBarColor = true;
            this.pan_bg_loader_container.HorizontalScrollbarHighlightOnWheel = false;
            this.pan_bg_loader_container.HorizontalScrollbarSize = 8;
            this.pan_bg_loader_container.Location = new System.Drawing.Point(14, 258);
            this.pan_bg_loader_container.Margin = new System.Windows.Forms.Padding(2);
            this.pan_bg_loader_container.Name = "pan_bg_loader_container";
            this.pan_bg_loader_container.Size = new System.Drawing.Size(639, 161);
            this.pan_bg_loader_container.TabIndex = 27;
            this.pan_bg_loader_container.UseCustomBackColor = true;
            this.pan_bg_loader_container.UseCustomForeColor = true;
            this.pan_bg_loader_container.UseStyleColors = true;
            this.pan_bg_loader_container.VerticalScrollbarBarColor = true;
            this.pan_bg_loader_container.VerticalScrollbarHighlightOnWheel = false;
            this.pan_bg_loader_container.VerticalScrollbarSize = 8;
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(20, 61);
            this.progressBar1.MarqueeAnimationSpeed = 15;
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(594, 7);
            this.progressBar1.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.progressBar1.TabIndex = 5;
            // 
            // lbl_status_indicator
            // 
            this.lbl_status_indicator.AutoSize = true;
            this.lbl_status_indicator.BackColor = System.Drawing.Color.White;
            this.lbl_status_indicator.FontSize = MetroFramework.MetroLabelSize.Tall;
            this.lbl_status_indicator.FontWeight = MetroFramework.MetroLabelWeight.Regular;
            this.lbl_status_indicator.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(49)))), ((int)(((byte)(49)))), ((int)(((byte)(58)))));
            this.lbl_status_indicator.Location = new System.Drawing.Point(15, 28);
            this.lbl_status_indicator.Name = "lbl_status_indicator";
            this.lbl_status_indicator.Size = new System.Drawing.Size(111, 25);
            this.lbl_status_indicator.TabIndex = 4;
            this.lbl_status_indicator.Text = "metroLabel1";
            this.lbl_status_indicator.UseCustomBackColor = true;
            this.lbl_status_indicator.UseCustomForeColor = true;
            this.lbl_status_indicator.UseStyleColors = true;
            // 
            // pan_bg_load_caption
            // 
            this.pan_bg_load_caption.AutoSize = true;
            this.pan_bg_load_caption.BackColor = System.Drawing.Color.White;
            this.pan_bg_load_caption.FontWeight = MetroFramework.MetroLabelWeight.Regular;
            this.pan_bg_load_caption.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(49)))), ((int)(((byte)(49)))), ((int)(((byte)(58)))));
            this.pan_bg_load_caption.Location = new System.Drawing.Point(15, 74);
            this.pan_bg_load_caption.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.pan_bg_load_caption.Name = "pan_bg_load_caption";
            this.pan_bg_load_caption.Size = new System.Drawing.Size(132, 19);
            this.pan_bg_load_caption.TabIndex = 3;
            this.pan_bg_load_caption.Text = "Getting BFM Entries";
            this.pan_bg_load_caption.UseCustomBackColor = true;
            this.pan_bg_load_caption.UseCustomForeColor = true;
            this.pan_bg_load_caption.UseStyleColors = true;
            // 
            // mob_lbl_lst_sync
            // 
            this.mob_lbl_lst_sync.AutoSize = true;
            this.mob_lbl_lst_sync.Cursor = System.Windows.Forms.Cursors.Hand;
            this.mob_lbl_lst_sync.FontWeight = MetroFramework.MetroLabelWeight.Regular;
            this.mob_lbl_lst_sync.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(49)))), ((int)(((byte)(49)))), ((int)(((byte)(58)))));
            this.mob_lbl_lst_sync.Location = new System.Drawing.Point(30, 214);
            this.mob_lbl_lst_sync.Name = "mob_lbl_lst_sync";
            this.mob_lbl_lst_sync.Size = new System.Drawing.Size(88, 19);
            this.mob_lbl_lst_sync.TabIndex = 24;
            this.mob_lbl_lst_sync.Text = "Last sync on:";
            this.mob_lbl_lst_sync.UseCustomBackColor = true;
            this.mob_lbl_lst_sync.UseCustomForeColor = true;
            this.mob_lbl_lst_sync.UseStyleColors = true;
            // 
            // mob_lst_added_companies
            // 
            this.mob_lst_added_companies.Font = new System.Drawing.Font("Segoe UI", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mob_lst_added_companies.FormattingEnabled = true;
            this.mob_lst_added_companies.ItemHeight = 20;
            this.mob_lst_added_companies.Location = new System.Drawing.Point(35, 67);
            this.mob_lst_added_companies.Name = "mob_lst_added_companies";
            this.mob_lst_added_companies.Size = new System.Drawing.Size(418, 144);
            this.mob_lst_added_companies.TabIndex = 20;
            // 
            // mob_lbl_add
            // 
            this.mob_lbl_add.AutoSize = true;
            this.mob_lbl_add.FontSize = MetroFramework.MetroLabelSize.Tall;
            this.mob_lbl_add.FontWeight = MetroFramework.MetroLabelWeight.Bold;
            this.mob_lbl_add.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(49)))), ((int)(((byte)(49)))), ((int)(((byte)(58)))));
            this.mob_lbl_add.Location = new System.Drawing.Point(31, 30);
            this.mob_lbl_add.Name = "mob_lbl_add";
            this.mob_lbl_add.Size = new System.Drawing.Size(241, 25);
            this.mob_lbl_add.TabIndex = 19;
            this.mob_lbl_add.Text = "Companies for BFM Entries";
            this.mob_lbl_add.UseCustomBackColor = true;
            this.mob_lbl_add.UseCustomForeColor = true;
            this.mob_lbl_add.UseStyleColors = true;
            // 
            // bg_mobile_entries
            // 
            this.bg_mobile_entries.WorkerSupportsCancellation = true;
            this.bg_mobile_entries.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bg_mobile_entries_DoWork);
            this.bg_mobile_entries.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bg_mobile_entries_RunWorkerCompleted);
            // 
            // bg_starter
            // 
            this.bg_starter.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bg_starter_DoWork);
            this.bg_starter.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bg_starter_RunWorkerCompleted);
            // 
            // bg_emode_finder
            // 
            this.bg_emode_finder.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bg_emode_finder_DoWork);
            this.bg_emode_finder.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bg_emode_finder_RunWorkerCompleted);
            // 
            // MobileSync
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(653, 479);
            this.Controls.Add(this.mob_pan_main);
            this.Name = "MobileSync";
            this.ShadowType = MetroFramework.Forms.MetroFormShadowType.None;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "SolveVan";
            this.Load += new System.EventHandler(this.MobileSync_Load);
            this.mob_pan_main.ResumeLayout(false);
            this.mob_pan_main.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mob_btn_lbl_refresh)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mob_btn_lbl_sync)).EndInit();
            this.pan_bg_loader_container.ResumeLayout(false);
            this.pan_bg_loader_container.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }

}
