using MetroFramework.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SQLite;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace SolveVan
{
    /// <summary>
    /// The Company page: Tally's companies, the added ones (from the companies registry), and
    /// bg_cpy_add, which pulls added companies from Tally and uploads them to the cloud service, on
    /// an add and every syncInterval minutes.
    /// </summary>
    public partial class AddCompany : MetroForm
    {
        public string send_push_msg { get; set; }
        private PerformDemo demo;
        private CRHelper helper;
        private ProcessDialog process;
        /// <summary>
        /// "name ~ guid ~ number ~ books from ~ last voucher" (d-M-yyyy) per Tally list row, the form
        /// SyncConfigDialog splits, and "name ~ guid ~ from ~ to ~ number ~ books_from" (yyyy-MM-dd)
        /// per added row, the form Initiate and CPYInfo split.
        /// </summary>
        private List<string> tally_items = new List<string>(), added_items = new List<string>();

        public AddCompany(PerformDemo demo = null)
        {
            InitializeComponent();
            this.demo = demo;
            helper = new CRHelper(NewDetails.generate_key());
            process = new ProcessDialog("Adding company");
            // An empty interval means the periodic re-sync is off.
            if (NewDetails.syncInterval != "")
            {
                tmr_resync.Interval = 60000 * int.Parse(NewDetails.syncInterval);
                tmr_resync.Enabled = true;
            }
        }

        private void AddCompany_Load(object sender, EventArgs e)
        {
            btn_remove.Visible = NewDetails.show_remove_Btn;
            show_tally_companies();
            show_added_companies();
        }

        private void show_tally_companies()
        {
            lst_tally.Items.Clear();
            tally_items.Clear();
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(demo.UseWebRequest(TallyXmlRequest.build_company_start()));
            foreach (XmlNode cpy in doc.SelectNodes("/ENVELOPE/BODY/DATA/COLLECTION/COMPANY"))
            {
                lst_tally.Items.Add(cpy["NAME"].InnerText);
                tally_items.Add(cpy["NAME"].InnerText + " ~ " + cpy["GUID"].InnerText + " ~ " + cpy["COMPANYNUMBER"].InnerText + " ~ "
                    + tally_date(cpy["BOOKSFROM"].InnerText) + " ~ " + tally_date(cpy["LASTVOUCHERDATE"]?.InnerText ?? ""));
            }
        }

        /// <summary>
        /// Tally's yyyyMMdd as d-M-yyyy; a company with no voucher yet has no last date, and today
        /// stands in.
        /// </summary>
        private string tally_date(string date)
        {
            return (date == "" ? DateTime.Today : DateTime.ParseExact(date, "yyyyMMdd", CultureInfo.InvariantCulture)).ToString("d-M-yyyy");
        }

        private string iso_date(string date)
        {
            return DateTime.ParseExact(date, new[] { "d-M-yyyy", "dd - MMMM - yyyy" }, CultureInfo.InvariantCulture, DateTimeStyles.None).ToString("yyyy-MM-dd");
        }

        private void show_added_companies()
        {
            lst_added.Items.Clear();
            added_items.Clear();
            DCBManipulation dcb = new DCBManipulation();
            dcb.connectDB("companies");
            dcb.create_table(DBTable.companies);
            string[] cols = { Variables.company_name, Variables.guid, Variables.from_date, Variables.books_to, Variables.master_id, Variables.books_from };
            // Read as text, as Home does: the dates sit in NUMERIC columns, which would not give the
            // encrypted text back.
            using (SQLiteDataReader row = dcb.execute_query("SELECT " + string.Join(", ", Array.ConvertAll(cols, c => "CAST(" + c + " AS TEXT) AS " + c)) + " FROM " + Variables.tb_company))
            {
                // Rows past NewDetails.def_count are left out, as MobileSync does.
                while (row.Read() && row.StepCount <= NewDetails.def_count)
                {
                    added_items.Add(string.Join(" ~ ", Array.ConvertAll(cols, c => helper.Decrypt(row[c].ToString()))));
                    lst_added.Items.Add(helper.Decrypt(row[Variables.company_name].ToString()) + " (" + helper.Decrypt(row[Variables.master_id].ToString()) + ")");
                }
            }
            dcb.closeDB();
        }

        private void btn_add_Click(object sender, EventArgs e)
        {
            if (lst_tally.SelectedIndex < 0 || bg_cpy_add.IsBusy)
                return;
            string[] avail = tally_items[lst_tally.SelectedIndex].Replace(" ~ ", "=").Split('=');
            NewCompany comp = new NewCompany();
            new SyncConfigDialog(comp, tally_items[lst_tally.SelectedIndex]).ShowDialog();
            if (comp.is_add)
                start_pull(new List<string> { avail[0] + " ~ " + avail[1] + " ~ " + iso_date(avail[3]) + " ~ " + iso_date(comp.to_date) + " ~ " + avail[2] + " ~ " + iso_date(comp.from_date) }, "Adding company");
        }

        private void start_pull(List<string> items, string title)
        {
            process.modify_title(title);
            process.Show();
            bg_cpy_add.RunWorkerAsync(items);
        }

        private void bg_cpy_add_DoWork(object sender, DoWorkEventArgs e)
        {
            foreach (string item in (List<string>)e.Argument)
            {
                // A pull that stopped leaves nothing new to upload.
                if (new Initiate(item, this).start() == 1)
                    FrmAppSync.upload(item);
            }
        }

        private void bg_cpy_add_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            process.set_progress(NewDetails.total_count.ToString(), NewDetails.at);
        }

        private void bg_cpy_add_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
                AppError.error("ERROR WHILE PULLING THE COMPANIES CAUSING " + e.Error, "CPY ADD");
            process.Hide();
            show_added_companies();
        }

        private void tmr_resync_Tick(object sender, EventArgs e)
        {
            if (bg_cpy_add.IsBusy)
                return;
            show_added_companies();
            start_pull(new List<string>(added_items), "Syncing companies");
        }

        private void btn_edit_Click(object sender, EventArgs e)
        {
            // Not modal: CPYInfo restarts the program, and under Mono an exit from inside a modal
            // loop ends only that loop.
            if (lst_added.SelectedIndex >= 0)
                new CPYInfo(added_items[lst_added.SelectedIndex]).Show();
        }

        private void btn_remove_Click(object sender, EventArgs e)
        {
            if (lst_added.SelectedIndex < 0 || MessageBox.Show("Are you sure, you want to remove " + lst_added.SelectedItem + " and it's details ?", NewDetails.app_name, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            string[] cpy = added_items[lst_added.SelectedIndex].Replace(" ~ ", "=").Split('=');
            try
            {
                DCBManipulation dcb = new DCBManipulation();
                dcb.connectDB("companies");
                SQLiteCommand delete = new SQLiteCommand("DELETE FROM " + Variables.tb_company + " WHERE " + Variables.guid + " = @guid", dcb.begin_transaction().Connection);
                delete.Parameters.AddWithValue("@guid", helper.Encrypt(cpy[1]));
                delete.ExecuteNonQuery();
                dcb.commit();
                dcb.closeDB();
                string db_dir = NewDetails.g_p + "\\Public Data\\data\\" + NewDetails.admin_access() + "\\" + NewDetails.remove_special(cpy[1]);
                if (Directory.Exists(db_dir))
                    Directory.Delete(db_dir, true);
                // The service knows the company by its own id, which v1/company/check gives.
                JObject id = JObject.Parse(Expiry.go_to_server(URLs.get_company_id, JsonConvert.SerializeObject(new { access_token = NewDetails.admin_access(), name = cpy[0], guid = cpy[1], master_id = cpy[4] })));
                Expiry.go_to_server(URLs.delete_db, JsonConvert.SerializeObject(new { access_token = NewDetails.admin_access(), company_id = id["data"]["id"] }));
            }
            catch (Exception er)
            {
                AppError.error("ERROR WHILE REMOVING THE COMPANY CAUSING : " + er, "CPY REMOVE");
            }
            show_added_companies();
        }
    }
}
