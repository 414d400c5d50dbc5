/*
 * Hosts the main window: a left menu of five entries and a content panel that embeds one page form
 * at a time. On Load it reads the port, checks the network, registers the menu panels in menu
 * order, fills the user and date labels, and asks Tally for its company list over HTTP, showing
 * connected when the reply's root is ENVELOPE. The page forms are created only on Shown, after the
 * validity check, so the selection made during Load has no page to embed. Menu positions 0 to 3
 * index both _mPanLists and _mFormList; position 4 runs logout, which deletes local data and
 * returns to the Splash screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Net.Http;
using System.Net;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Xml;
using System.Globalization;

namespace SolveVan
{
    public partial class PerformDemo : MetroFramework.Forms.MetroForm
    {
        /// <summary>
        /// Filled on Load from NewDetails.default_port_no() and used as the port of every Tally
        /// request; it stays empty until Load has run.
        /// </summary>
        private string port_no = string.Empty;
        private AddCompany obj_ad;
        /// <summary>
        /// Both lists are read by the same position, so the menu panels and the page forms must be
        /// added in the same order; _mPanLists has a fifth entry, Logout, with no page at that
        /// position.
        /// </summary>
        private List<Panel> _mPanLists; private List<MetroFramework.Forms.MetroForm> _mFormList;
        /// <summary>
        /// Position of the page last shown by showForm; it starts at 0 and is used by
        /// show_addtional_forms to take that page out of the content panel.
        /// </summary>
        private int current_form_index;

        public PerformDemo(int open_mode)
        {
            InitializeComponent();
            _mPanLists = new List<Panel>();
            _mFormList = new List<MetroFramework.Forms.MetroForm>();
        }

        /// <summary>
        /// Asks the validity service as Expiry does. Unless its reply gives a date after today the
        /// Expiry screen opens, and it hides this window; otherwise the pages open.
        /// </summary>
        private void PerformDemo_Shown(object sender, EventArgs e)
        {
            string reply = Expiry.check_validity();
            // A reply that does not start with "{" becomes an empty JObject, so the status lookup
            // below gives null and the Expiry screen opens.
            JObject valid = reply.StartsWith("{") ? JObject.Parse(reply) : new JObject();
            DateTime till;
            // All three conditions must hold for the pages to open: status "1", a date in exactly
            // yyyy-MM-dd form, and that date strictly after today, so a date equal to today opens
            // Expiry.
            if (!(valid["status"]?.ToString() == "1" && DateTime.TryParseExact(valid["date"]?.ToString(), "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out till) && till > DateTime.Today))
                new Expiry(this).Show();
            else
                show_pages();
        }

        /// <summary>
        /// The pages in the menu's order (Logout has none). They exist only once the validity
        /// check has passed, so no page's timer syncs behind an ended period.
        /// </summary>
        private void show_pages()
        {
            _mFormList.Add(new AddCompany(this));
            _mFormList.Add(new TallySettings());
            _mFormList.Add(new MobileSync(this));
            _mFormList.Add(new Update(this));
            selected_item(0);
        }

        private void pictureBox2_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }

        private void ad_pic_minimize_Click(object sender, EventArgs e)
        {
            this.WindowState = FormWindowState.Minimized;
        }

        private void AdminPanel_Load(object sender, EventArgs e)
        {
            // Must run before ConnectTally below, because UseWebRequest builds its URL from
            // port_no.
            port_no = NewDetails.default_port_no();
            check_net_status();
            // Added in menu order so that index 0 is Company and index 4 is Logout, matching the
            // numbers passed to selected_item by the click handlers.
            _mPanLists.Add(ad_pan_acomp);
            _mPanLists.Add(ad_pan_config);
            _mPanLists.Add(ad_pan_msync);
            _mPanLists.Add(ad_pan_update);
            _mPanLists.Add(ad_pan_logout);
            set_user_name();
            set_visual_time();
            // Calls selected_item(0), but at this point _mFormList is still empty, so only the
            // menu colours change and no page is embedded.
            ConnectTally(false);
        }

        public void ConnectTally(bool showAddComp)
        {
            // A Tally export request for the ListOfCompanies report in XML; only the root element
            // of the reply is examined here.
            string importXML =
                @"<ENVELOPE>" +
                    "<HEADER>" +
                        "<TALLYREQUEST>ExportData</TALLYREQUEST>" +
                    "</HEADER>" +
                    "<BODY>" +
                        "<EXPORTDATA>" +
                            "<REQUESTDESC>" +
                                "<REPORTNAME>ListOfCompanies</REPORTNAME>" +
                                "<STATICVARIABLES>" +
                                    "<SVEXPORTFORMAT>$$SysName:XML</SVEXPORTFORMAT>" +
                                "</STATICVARIABLES>" +
                            "</REQUESTDESC>" +
                        "</EXPORTDATA>" +
                    "</BODY>" +
                "</ENVELOPE>";

            // On any failure UseWebRequest returns a fixed RESPONSE document instead of throwing,
            // so LoadXml still parses and the ENVELOPE check below gives false.
            string rawRes=   UseWebRequest(importXML);
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(rawRes);
            // SerializeXmlNode makes the root element the single top-level property, so a reply
            // whose root is ENVELOPE yields a JSON property of that name.
            string jsonText = JsonConvert.SerializeXmlNode(doc);
            JObject jsRaw = JObject.Parse(jsonText);
            this.show_tally_cn_status(jsRaw.Property("ENVELOPE") != null);
            // Reselects Company, so clicking the Tally label both refreshes the status and shows
            // the Company page again.
            this.selected_item(0);
        }

        public void show_tally_cn_status(bool isOpened, string response)
        {
            AppError.error(response, "TALLY STATUS");
            show_tally_cn_status(isOpened);
        }

        public void show_ballon(int type, string message, int timeout, string header)
        {
            // The message is shown only when NewDetails.notify_status is set; otherwise the call
            // does nothing.
            if (NewDetails.notify_status)
            {
                new SyncStatus(type, message, header).Show();
            }
        }

        public void show_tally_cn_status(bool isOpened)
        {
            if (!isOpened)
            {
                this.lbl_tally.Text = "Tally Disconnected";
                this.ad_pic_tally_enable.Hide();
                this.ad_pic_tally_disable.Show();
            }
            else
            {
                if (isOpened)
                {
                    this.lbl_tally.Text = "Tally Connected";
                    this.ad_pic_tally_disable.Hide();
                    this.ad_pic_tally_enable.Show();
                }
            }
        }

        public string UseWebRequest(string xml,bool toEntity=true)
        {
            string response = string.Empty;
            try
            {
                ServicePointManager.Expect100Continue = true;
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(string.Format("http://{0}:{1}", NewDetails.default_host(), this.port_no));
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";

                StreamWriter myWriter = new StreamWriter(request.GetRequestStream());
                // With the default toEntity=true the XML is sent as given; passing false turns
                // entities such as &lt; back into their characters before sending.
                if (!toEntity)
                {
                    xml = this.EntityConversion(xml, false);
                }
                myWriter.Write(xml);
                myWriter.Close();

                HttpWebResponse webResponse = (HttpWebResponse)request.GetResponse();
                Stream webStream = webResponse.GetResponseStream();
                StreamReader grabResponse = new StreamReader(webStream);
                response = grabResponse.ReadToEnd();
            }
            catch (Exception e)
            {
                this.error("ERROR AT FETCHING RESPECTIVE CONNECTION FROM TALLY " + e.Message, "Tally Connection");
                // Logged through error, then replaced by a well-formed XML reply so callers can
                // parse it like a real answer.
                return "<RESPONSE><LINEERROR>Could not find Tally, Please Turn On Tally or Configure Port Number.</LINEERROR></RESPONSE>";
            }
            return response;
        }

        public string EntityConversion(string importXml, bool toEntity = true)
        {
            if (toEntity)
            {
                // Ampersands are encoded first so the entities added by the later replacements are
                // not encoded again; for example "a<b & c" becomes "a<b &amp; c" and then "a&lt;b
                // &amp; c".
                importXml = importXml.Replace("&", "&amp;");
                importXml = importXml.Replace("\"", "&quot;");
                importXml = importXml.Replace("'", "&apos;");
                importXml = importXml.Replace(">", "&gt;");
                importXml = importXml.Replace("<", "&lt;");
            }
            else
            {
                importXml = importXml.Replace("&amp;", "&");
                importXml = importXml.Replace("&quot;", "\"");
                importXml = importXml.Replace("&apos;", "'");
                importXml = importXml.Replace("&gt;", ">");
                importXml = importXml.Replace("&lt;", "<");
            }
            return importXml;
        }

        private void error(string msg, string content)
        {
            AppError.error("HOME AP " + msg, content); 
        }

        public void set_visual_time()
        {
            // Shows a two-digit day and month, a four-digit year and the full weekday name in the
            // current culture.
            this.lbl_dtime.Text = DateTime.Now.ToString("dd MM yyyy dddd");
        }

        public void set_user_name()
        {
            this.lbl_user_name.Text ="Login ID : "+ NewDetails.user();
        }

        private void check_net_status()
        {
            // Reports only whether any network interface is up; it is checked on Load and again
            // each time the network label is clicked.
            if (System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable())
            {
                lbl_net.Text = "Network connected";
                ad_pic_net_disable.Visible = false;
                ad_pic_net_enable.Visible = true;
            }
            else
            {
                lbl_net.Text = "Network not connected";
                ad_pic_net_disable.Visible = true;
                ad_pic_net_enable.Visible = false;
            }
        }

        private void lbl_net_Click(object sender, EventArgs e)
        {
            check_net_status();
        }

        private void selected_item(int pos)
        {
            // The content panel is cleared before the position is handled, so after a logout
            // choice it stays empty.
            ad_pan_forms.Controls.Clear();
            for (int i = 0; i < _mPanLists.Count; i++)
            {
                if (i == pos)
                {
                    _mPanLists[i].BackColor = APPColors._mPrimaryDark;
                }
                else
                {
                    _mPanLists[i].BackColor = APPColors._mPrimary;
                }
            }

            // Position 4 is Logout, which has no page; cancelling goes back to Company, while
            // choosing OK when offline shows a message and leaves Logout highlighted.
            if (pos == 4)
            {
                DialogResult choice = MessageBox.Show("Do you want to logout?", NewDetails.pro, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
                if (choice == DialogResult.OK)
                {
                    if (System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable())
                    {
                        this.logout();
                    }
                    else
                    {
                        MessageBox.Show("Sorry!, you are offline");
                    }
                }
                else if (choice == DialogResult.Cancel)
                {
                    selected_item(0);
                }
            }
            else
            {
                showForm(pos);
            }
        }

        private void showForm(int pos)
        {
            // Every page not chosen is taken out of the content panel but kept in _mFormList, so
            // each page keeps its state between visits.
            for (int i = 0; i < _mFormList.Count; i++)
            {
                if (pos == i)
                {
                    this.current_form_index = pos;
                    var _form = _mFormList[i];
                    // The Update window stands on its own in a corner of the screen and hides
                    // this one while it checks for an update.
                    if (_form is Update)
                    {
                        _form.Show();
                        continue;
                    }
                    // TopLevel must be false before the form is added to the panel, because
                    // WinForms does not allow a top-level form as a child control.
                    _form.TopLevel = false;
                    _form.Width = ad_pan_forms.Width;
                    _form.Height = ad_pan_forms.Height;
                    ad_pan_forms.Controls.Add(_form);
                    _form.FormBorderStyle = FormBorderStyle.None;
                    _form.Dock = DockStyle.Fill;
                    _form.Show();

                    if (_form is AddCompany)
                    {
                        // Kept in obj_ad so the Company page stays reachable after it has been
                        // shown at least once.
                        obj_ad = (AddCompany)_form;
                    }
                }
                else
                {
                    if (ad_pan_forms.Controls.Contains(_mFormList[i]))
                    {
                        ad_pan_forms.Controls.Remove(_mFormList[i]);
                    }
                }
            }
        }

        private void logout()
        {
            try
            {
                // Both data folders are looked up under the folder named by the Public environment
                // variable.
                string _ltr = Environment.GetEnvironmentVariable("Public");
                if (Directory.Exists(_ltr + @"\Public Data"))
                {
                    // An empty folder is deleted directly; a folder with any file or subfolder is
                    // deleted recursively.
                    if (Directory.GetFiles(_ltr + @"\Public Data").Length == 0 && Directory.GetDirectories(_ltr + @"\Public Data").Length == 0)
                        Directory.Delete(_ltr + @"\Public Data");
                    else Directory.Delete(_ltr + @"\Public Data", true);
                }

                if (Directory.Exists(_ltr + @"\.appdata"))
                {
                    string[] data_file = Directory.GetFiles(_ltr + @"\.appdata");
                    if (data_file.Count()>0)
                    {
                        foreach (string data in data_file)
                        {
                            // Matching is on the whole lowercased path, so any file in .appdata
                            // whose path contains "vcndata" or "config" is kept and every other
                            // file is deleted.
                            if (data.ToLower().Contains("vcndata"))
                            {
                                continue;
                            }
                            else if (data.ToLower().Contains("config"))
                            {
                                continue;
                            }
                            else
                            {
                                if (File.Exists(data))
                                {
                                    File.Delete(data);
                                }
                            }
                            
                        }
                        
                    }
                 
                }
                
                this.error("App loggged out ", "TIAUTH");
                // A new Splash screen is shown and this window is only hidden, not closed.
                Splash s = new Splash();
                s.Show();
                this.Hide();
            }
            catch (Exception e)
            {
                this.error("ERROR WHILE LOGGING OUT THE USER " + e.Message, "LGT Called");
                MessageBox.Show("Sorry, There is a problem while logout");
            }
        }

        private void ad_pan_acomp_Click(object sender, EventArgs e)
        {
            this.selected_item(0);
        }

        private void ad_pan_config_Click(object sender, EventArgs e)
        {
            this.selected_item(1);
        }

        private void ad_pan_msync_Click(object sender, EventArgs e)
        {
            this.selected_item(2);
        }

        private void ad_pan_update_Click(object sender, EventArgs e)
        {
            this.selected_item(3);
        }

        private void ad_pan_logout_Click(object sender, EventArgs e)
        {
            this.selected_item(4);
        }

        private void lbl_ad_company_Click(object sender, EventArgs e)
        {
            this.selected_item(0);
        }

        private void lbl_config_Click(object sender, EventArgs e)
        {
            this.selected_item(1);
        }

        private void lbl_msync_Click(object sender, EventArgs e)
        {
            this.selected_item(2);
        }

        private void lbl_cupdate_Click(object sender, EventArgs e)
        {
            this.selected_item(3);
        }

        private void lbl_logout_Click(object sender, EventArgs e)
        {
            this.selected_item(4);
        }

        private void lbl_tally_Click(object sender, EventArgs e)
        {
            this.ConnectTally(true);
        }

        private void pic_support_Click(object sender, EventArgs e)
        {
            show_addtional_forms(new InfoAbout());
        }

        private void show_addtional_forms(MetroFramework.Forms.MetroForm f)
        {
            // The index check guards against a position past the end of _mFormList; if the current
            // page is Update it was never added to the panel, so nothing is removed.
            if (this.current_form_index < _mFormList.Count()
              && ad_pan_forms.Controls.Contains(_mFormList[this.current_form_index]))
            {
                ad_pan_forms.Controls.Remove(_mFormList[this.current_form_index]);
            }
            var _form = f;
            // Embeds the given form the same way showForm embeds a page, filling the content panel
            // without a border.
            _form.TopLevel = false;
            _form.Width = ad_pan_forms.Width;
            _form.Height = ad_pan_forms.Height;
            ad_pan_forms.Controls.Add(_form);
            _form.FormBorderStyle = FormBorderStyle.None;
            _form.Dock = DockStyle.Fill;
            _form.Show();
        }
    }
}
