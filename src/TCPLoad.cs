using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.IO;
using MetroFramework;
using MetroFramework.Forms;
using MetroFramework.Controls;
using System.Diagnostics;
using System.Net;
using System.Text;
using System.Data.SQLite;
using System.Management;
using System.IO.Compression;
using System.Xml;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Security.Cryptography;

namespace SolveVan
{
    public class TCPLoad : MetroForm
    {
        private int index;
        private string path;
        private string copied_path = string.Empty;

        public TCPLoad(string path_to_tcp)
        {
            InitializeComponent();
            path = path_to_tcp;
            this.TopMost = false;
        }


        private void TCPLoad_Load(object sender, EventArgs e)
        {
            btn_next.Enabled = false;
        }

        private void btn_nxt_Click(object sender, EventArgs e)
        {
            if (copied_path == string.Empty)
            {
                MessageBox.Show("Please click 'COPY FILE LOCATION' button to select tcp path.", "Select File!", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            if (MessageBox.Show("Before we finish, please make sure that you should be able to configure this app to see your live data without any interruption.\n\nAre you sure to proceed?", "TCP configuration", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            // The IsBusy guard stops a second start while one is already running.
            if (!bg_tally_finder.IsBusy)
                bg_tally_finder.RunWorkerAsync();
        }

        private void btn_copy_Click(object sender, EventArgs e)
        {
            Clipboard.Clear();
            try
            {
                if (File.Exists(path))
                {
                    string fetch;
                    fetch = path;
                    // Extraction goes into the folder that holds TCP.zip, and the later path
                    // assumes the archive contains TCP\Tally.tcp. ExtractToDirectory throws if any
                    // entry already exists there, and the throw leads to the restart branch in the
                    // catch below.
                    ZipFile.ExtractToDirectory(path, fetch.Replace("TCP.zip", ""));
                    // fetch is still the path of the zip, so this removes the archive once it has
                    // been extracted. A later click then finds no zip and takes the directory
                    // branch.
                    if (File.Exists(fetch))
                        File.Delete(fetch);
                    copied_path = fetch.Replace("TCP.zip", "TCP\\Tally.tcp");
                    Error.error("TCP Path " + copied_path);
                    Clipboard.SetText(copied_path);
                    MessageBox.Show("Path copied successfully.\nPlease follow the instructions to load TCP file into Tally.", NewDetails.app_name, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    btn_next.Enabled = true;
                }
                else if (Directory.Exists(path.Replace(".zip", "")))
                {
                    copied_path = path.Replace("TCP.zip", "TCP\\Tally.tcp");
                    Error.error("TCP Path " + copied_path);
                    MessageBox.Show("Path copied successfully.\nPlease follow the instructions to load TCP file into Tally.", NewDetails.app_name, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    Clipboard.SetText(copied_path);
                    btn_next.Enabled = true;
                }
                else
                {
                    MessageBox.Show("We could not fetch the tcp file. Please restart this app.", NewDetails.app_name, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    Program.restart();
                }
            }
            catch (Exception aa)
            {
                Error.error("TCP LOAD Error noted while create tcp file : " + aa.ToString());
                MessageBox.Show("We could not fetch the tcp file. Please restart this app.", NewDetails.app_name, MessageBoxButtons.OK, MessageBoxIcon.Information);
                Program.restart();
            }
        }

        private void pictureBox1_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }

        private void pictureBox2_Click(object sender, EventArgs e)
        {
            this.WindowState = FormWindowState.Minimized;
        }

        /// <summary>
        /// This handler repeats the checks in btn_nxt_Click and is the one wired to the Next
        /// button.
        /// </summary>
        private void btn_next_Click(object sender, EventArgs e)
        {
            Error.error("Final TCP Path " + copied_path);
            if (copied_path == string.Empty)
            {
                MessageBox.Show("Please click 'COPY FILE LOCATION' button to select tcp path.", "Select File!", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            if (MessageBox.Show("Before we finish, please make sure that you should be able to configure this app to see your live data without any interruption.\n\nAre you sure to proceed?", "TCP configuration", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            if (!bg_tally_finder.IsBusy)
                bg_tally_finder.RunWorkerAsync();
        }

        private void TCPLoad_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Closing this form ends the whole application.
            Application.Exit();
        }

        private void bg_tally_finder_DoWork(object sender, DoWorkEventArgs e)
        {
            string check_tally = "0";
            JObject end_res = tb_details();
            if (end_res.Property("LICENSEINFO") != null)
            {
                // DoWork result codes: "0" means the reply had no LICENSEINFO element (this
                // includes the fallback reply UseWebRequest returns when the request fails), "1"
                // means licence info was present but not both licensed and gold, "2" means
                // licensed mode and gold.
                JObject licensedata = (JObject)end_res["LICENSEINFO"];
                check_tally = "1";
                if (licensedata.Property("IS_LICENSED_MODE") != null)
                {
                    // The response values are lower-cased before the comparison, so "Yes", "YES"
                    // and "yes" all count as yes.
                    if (licensedata["IS_LICENSED_MODE"].ToString().ToLower() == "yes")
                    {
                        // IS_GOLD is read only after IS_LICENSED_MODE is found, and without its
                        // own Property check; if the element is absent the indexer returns null
                        // and ToString throws inside DoWork, which RunWorkerCompleted then sees as
                        // e.Error.
                        check_tally = licensedata["IS_GOLD"].ToString().ToLower() == "yes" ? "2" : "1";
                    }
                }
            }

            e.Result = check_tally;
        }

        private JObject tb_details()
        {
            string tally_company_fetch_for_imports = @"<ENVELOPE><HEADER>
                        <VERSION>1</VERSION>
                        <TALLYREQUEST>Export</TALLYREQUEST>
                        <TYPE>Data</TYPE>
                        <ID>TSTI_LicenseInfo</ID>
                        </HEADER>
                        <BODY>
                        <DESC>
                        <STATICVARIABLES>
                        <EXPLODEFLAG>Yes</EXPLODEFLAG>
                        <SVEXPORTFORMAT>$$SysName:XML</SVEXPORTFORMAT>
                        </STATICVARIABLES>
                        <TDL>
                        <TDLMESSAGE>
                        <REPORT NAME = ""TSTI_LicenseInfo"" ISMODIFY = ""No"" ISFIXED = ""No"" 
                                ISINITIALIZE = ""No"" ISOPTION = ""No"" ISINTERNAL = ""No"">
                        <FORMS>TSTI_LicenseInfo</FORMS >
                        </REPORT>
                        <FORM NAME = ""TSTI_LicenseInfo"" ISMODIFY = ""No"" ISFIXED = ""No"" 
                                ISINITIALIZE = ""No"" ISOPTION = ""No"" ISINTERNAL = ""No"">
                        <TOPPARTS>TSTI_LicenseInfo</TOPPARTS>
                        <XMLTAG>""LicenseInfo""</XMLTAG>
                        </FORM>
                        <PART NAME = ""TSTI_LicenseInfo"" ISMODIFY = ""No"" ISFIXED = ""No"" 
                                ISINITIALIZE = ""No"" ISOPTION = ""No"" ISINTERNAL = ""No"">
                        <TOPLINES>TSTI_LicenseInfo</TOPLINES>
                        <SCROLLED>Vertical</SCROLLED>
                        </PART>
                        <LINE NAME = ""TSTI_LicenseInfo"" ISMODIFY = ""No"" ISFIXED = ""No"" 
                                ISINITIALIZE = ""No"" ISOPTION = ""No"" ISINTERNAL = ""No"">
                        <RIGHTFIELD>is_silver, is_gold, is_licensed_mode</RIGHTFIELD>
                        </LINE>

                        <FIELD NAME = ""is_silver"" ISMODIFY = ""No"" ISFIXED = ""No"" 
                                ISINITIALIZE = ""No"" ISOPTION = ""No"" ISINTERNAL = ""No"">
                        <SET>$$LicenseInfo:IsSilver</SET>
                        <XMLTAG>""is_silver""</XMLTAG>
                        </FIELD>

                        <FIELD NAME = ""is_gold"" ISMODIFY = ""No"" ISFIXED = ""No"" 
                                ISINITIALIZE = ""No"" ISOPTION = ""No"" ISINTERNAL = ""No"">
                        <SET>$$LicenseInfo:IsGold</SET>
                        <XMLTAG>""is_gold""</XMLTAG>
                        </FIELD>

                        <FIELD NAME = ""is_licensed_mode"" ISMODIFY = ""No"" ISFIXED = ""No"" 
                                ISINITIALIZE = ""No"" ISOPTION = ""No"" ISINTERNAL = ""No"">
                        <SET>$$LicenseInfo:IsLicensedMode</SET>
                        <XMLTAG>""is_licensed_mode""</XMLTAG>
                        </FIELD>

                        </TDLMESSAGE>
                        </TDL></DESC>
                        </BODY>
                        </ENVELOPE>";
            string json;

            string responseFromTally;
            responseFromTally = UseWebRequest(tally_company_fetch_for_imports);
            // A second request sent straight after the licence query, naming the report "TSReset";
            // its reply is ignored.
            delete_log("TSReset");
            XmlDocument doc = new XmlDocument();
            // Setting XmlResolver to null stops LoadXml from resolving external entities or DTDs
            // named in the server's reply.
            doc.XmlResolver = null;
            // LoadXml throws if the reply is not well-formed XML; the exception reaches the worker
            // and arrives as e.Error, so neither branch in RunWorkerCompleted runs.
            doc.LoadXml(responseFromTally);
            // SerializeXmlNode keeps the element names as JSON property names, so the lookups in
            // DoWork depend on the exact upper-case tag names in the reply, for example
            // LICENSEINFO and IS_LICENSED_MODE.
            json = Newtonsoft.Json.JsonConvert.SerializeXmlNode(doc);
            return JObject.Parse(json);

        }

        private void delete_log(string task)
        {
            string delete_log = "<ENVELOPE><HEADER><TALLYREQUEST>Export Data</TALLYREQUEST></HEADER><BODY><EXPORTDATA><REQUESTDESC><REPORTNAME>" + task + "</REPORTNAME><STATICVARIABLES><EXPLODEFLAG>NO</EXPLODEFLAG><SVEXPORTFORMAT>$$SysName:XML</SVEXPORTFORMAT></STATICVARIABLES></REQUESTDESC></EXPORTDATA></BODY></ENVELOPE>";
            UseWebRequest(delete_log);
        }

        public string UseWebRequest(string xml, bool toEntity = true)
        {
            string resp = string.Empty;
            try
            {
                ServicePointManager.Expect100Continue = true;
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls
                                                       | SecurityProtocolType.Tls11
                                                       | SecurityProtocolType.Tls12;
                HttpWebRequest tally = (HttpWebRequest)WebRequest.Create(string.Format("http://{0}:{1}", NewDetails.default_host(), NewDetails.default_port_no()));
                tally.Method = "POST";
                tally.ContentType = "application/x-www-form-urlencoded";
                StreamWriter writer = new StreamWriter(tally.GetRequestStream());
                // With toEntity false, entity references are turned back into characters before
                // sending, for example "&amp;" becomes "&".
                if (!toEntity)//255 or 254 data atrribute error.
                    xml = EntityConversion(xml, false);
                writer.Write(xml);
                writer.Close();
                HttpWebResponse tallyres = (HttpWebResponse)tally.GetResponse();
                StreamReader sr = new StreamReader(tallyres.GetResponseStream(), System.Text.Encoding.UTF8);
                resp = sr.ReadToEnd();
            }
            catch (Exception xe)
            {
                error("ERROR WHILE GETTING RESPONSE FROM TALLY AS XML REQUEST " + xe.Message, "TCP CONFIG");
                // On any failure a fixed XML reply is returned so the caller can still parse it;
                // it has no LICENSEINFO element, so DoWork reports "0".
                resp = "<RESPONSE><LINEERROR>Could not find Tally</LINEERROR></RESPONSE>";
            }
            return resp;
        }

        /// <summary>
        /// The order of replacements matters. When encoding, "&amp;" is replaced first so the
        /// ampersands added by later replacements are not encoded a second time; for example "&lt;"
        /// becomes "&amp;lt;" and not "&amp;amp;lt;". When decoding, "&amp;amp;" is replaced first,
        /// so "&amp;amp;lt;" becomes "&amp;lt;" and then "&lt;".
        /// </summary>
        public string EntityConversion(string importXml, bool toEntity = true)
        {
            if (toEntity)
            {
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
            AppError.error("TCP LOAD " + msg, content);
        }

        private void bg_tally_finder_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                string check = e.Result.ToString();
                // "0" and "1" are handled the same way: a new marker config file is written and
                // the finish screen opens.
                if (check == "0" || check == "1")
                {
                    string config_path = NewDetails.set_config_path();
                    var o12 = new { is_tcp_loaded = 0 };
                    // The file is deleted first and then written fresh, so it only ever holds the
                    // new content.
                    if (File.Exists(config_path + @"\add_config.tmp"))
                    {
                        File.Delete(config_path + @"\add_config.tmp");
                    }
                    // The written value is al<int>(0), serialized to JSON and then passed through
                    // NewDetails.crypt.
                    File.WriteAllText(config_path + @"\add_config.tmp", NewDetails.crypt(JsonConvert.SerializeObject(o12)));
                    Finish f = new Finish();
                    f.Show();
                    // The form is hidden rather than closed, because closing it would fire
                    // FormClosed, and FormClosed exits the application.
                    this.Hide();
                }
                else if (check == "2")
                {
                    MessageBox.Show("You are the multi user. Please configure the tcp file in your control centre.", NewDetails.app_name, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    string config_path = NewDetails.set_config_path();
                    var o12 = new { is_tcp_loaded = 0 };
                    if (File.Exists(config_path + @"\add_config.tmp"))
                    {
                        File.Delete(config_path + @"\add_config.tmp");
                    }
                    File.WriteAllText(config_path + @"\add_config.tmp", NewDetails.crypt(JsonConvert.SerializeObject(o12)));
                    // copied_path ends in TCP\Tally.tcp, so its parent is the TCP folder; Explorer
                    // opens there so the user can find the file.
                    DirectoryInfo a = Directory.GetParent(copied_path);
                    Process.Start("explorer.exe", a.FullName);
                    Finish f = new Finish();
                    f.Show();
                    this.Hide();
                }
            }
        }

        private IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(TCPLoad));
            this.load_pan = new Panel();
            this.panel1 = new Panel();
            this.metroLabel1 = new MetroLabel();
            this.label1 = new Label();
            this.btn_copy = new Button();
            this.btn_next = new Button();
            this.pictureBox3 = new PictureBox();
            this.pictureBox2 = new PictureBox();
            this.pictureBox1 = new PictureBox();
            this.bg_tally_finder = new BackgroundWorker();
            this.load_pan.SuspendLayout();
            this.panel1.SuspendLayout();
            ((ISupportInitialize)(this.pictureBox3)).BeginInit();
            ((ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // load_pan
            // 
            this.load_pan.BackColor = System.Drawing.Color.FromArgb(41, 41, 49);
            this.load_pan.Controls.Add(this.panel1);
            this.load_pan.Controls.Add(this.pictureBox3);
            this.load_pan.Controls.Add(this.pictureBox2);
            this.load_pan.Controls.Add(this.pictureBox1);
            this.load_pan.Location = new System.Drawing.Point(-3, -2);
            this.load_pan.Margin = new Padding(2);
            this.load_pan.Name = "load_pan";
            this.load_pan.Size = new System.Drawing.Size(649, 479);
            this.load_pan.TabIndex = 0;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.metroLabel1);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.btn_copy);
            this.panel1.Controls.Add(this.btn_next);
            this.panel1.Location = new System.Drawing.Point(-6, 44);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(658, 423);
            this.panel1.TabIndex = 24;
            // 
            // metroLabel1
            // 
            this.metroLabel1.FontWeight = MetroLabelWeight.Regular;
            this.metroLabel1.ForeColor = System.Drawing.Color.FromArgb(49, 49, 58);
            this.metroLabel1.Location = new System.Drawing.Point(25, 60);
            this.metroLabel1.Name = "metroLabel1";
            this.metroLabel1.Size = new System.Drawing.Size(599, 196);
            this.metroLabel1.TabIndex = 23;
            this.metroLabel1.Text = resources.GetString("metroLabel1.Text");
            this.metroLabel1.UseCustomBackColor = true;
            this.metroLabel1.UseCustomForeColor = true;
            this.metroLabel1.UseStyleColors = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Segoe UI", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.FromArgb(49, 49, 58);
            this.label1.Location = new System.Drawing.Point(26, 16);
            this.label1.Margin = new Padding(2, 0, 2, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(300, 25);
            this.label1.TabIndex = 8;
            this.label1.Text = "How load TCP file into Tally.ERP 9?";
            // 
            // btn_copy
            // 
            this.btn_copy.BackColor = System.Drawing.SystemColors.Control;
            this.btn_copy.Cursor = Cursors.Hand;
            this.btn_copy.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn_copy.Location = new System.Drawing.Point(369, 372);
            this.btn_copy.Margin = new Padding(2);
            this.btn_copy.Name = "btn_copy";
            this.btn_copy.Size = new System.Drawing.Size(140, 32);
            this.btn_copy.TabIndex = 11;
            this.btn_copy.Text = "Copy File Location";
            this.btn_copy.UseVisualStyleBackColor = false;
            this.btn_copy.Click += new EventHandler(this.btn_copy_Click);
            // 
            // btn_next
            // 
            this.btn_next.BackColor = System.Drawing.SystemColors.Control;
            this.btn_next.Cursor = Cursors.Hand;
            this.btn_next.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn_next.Location = new System.Drawing.Point(526, 372);
            this.btn_next.Margin = new Padding(2);
            this.btn_next.Name = "btn_next";
            this.btn_next.Size = new System.Drawing.Size(99, 32);
            this.btn_next.TabIndex = 12;
            this.btn_next.Text = "Next";
            this.btn_next.UseVisualStyleBackColor = false;
            this.btn_next.Click += new EventHandler(this.btn_next_Click);
            // 
            // pictureBox3
            // 
            this.pictureBox3.Image = global::SolveVan.Properties.Resources.inspec_window_logo_1;
            this.pictureBox3.Location = new System.Drawing.Point(8, 5);
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.Size = new System.Drawing.Size(31, 33);
            this.pictureBox3.SizeMode = PictureBoxSizeMode.Zoom;
            this.pictureBox3.TabIndex = 23;
            this.pictureBox3.TabStop = false;
            // 
            // pictureBox2
            // 
            this.pictureBox2.Cursor = Cursors.Hand;
            this.pictureBox2.Image = global::SolveVan.Properties.Resources.ti_minimize;
            this.pictureBox2.Location = new System.Drawing.Point(602, 8);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(12, 12);
            this.pictureBox2.SizeMode = PictureBoxSizeMode.Zoom;
            this.pictureBox2.TabIndex = 7;
            this.pictureBox2.TabStop = false;
            this.pictureBox2.Click += new EventHandler(this.pictureBox2_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Cursor = Cursors.Hand;
            this.pictureBox1.Image = global::SolveVan.Properties.Resources.ti_close;
            this.pictureBox1.Location = new System.Drawing.Point(624, 8);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(12, 12);
            this.pictureBox1.SizeMode = PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 6;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Click += new EventHandler(this.pictureBox1_Click);
            // 
            // bg_tally_finder
            // 
            this.bg_tally_finder.WorkerReportsProgress = true;
            this.bg_tally_finder.WorkerSupportsCancellation = true;
            this.bg_tally_finder.DoWork += new DoWorkEventHandler(this.bg_tally_finder_DoWork);
            this.bg_tally_finder.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.bg_tally_finder_RunWorkerCompleted);
            // 
            // TCPLoad
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(643, 474);
            this.Controls.Add(this.load_pan);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new Padding(2);
            this.Movable = false;
            this.Name = "TCPLoad";
            this.Padding = new Padding(15, 60, 15, 16);
            this.Resizable = false;
            this.ShadowType = MetroFormShadowType.None;
            this.Text = "SolveVan";
            this.FormClosed += new FormClosedEventHandler(this.TCPLoad_FormClosed);
            this.Load += new EventHandler(this.TCPLoad_Load);
            this.load_pan.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((ISupportInitialize)(this.pictureBox3)).EndInit();
            ((ISupportInitialize)(this.pictureBox2)).EndInit();
            ((ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
        }

        private Panel load_pan;
        private PictureBox pictureBox2;
        private PictureBox pictureBox1;
        private Label label1;
        private Button btn_next;
        private Button btn_copy;
        private BackgroundWorker bg_tally_finder;
        private PictureBox pictureBox3;
        private Panel panel1;
        private MetroLabel metroLabel1;
    }
    internal class TimezonInfo
    {
        public TimezonInfo()
        {
        }
    }
}
