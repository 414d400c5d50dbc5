/*
 * Runs the login screen. It checks that both fields are filled and that a network interface is up,
 * then runs the login on bg_loginer while the modal lp dialog blocks the form. The worker posts
 * JSON to the login URL and saves the reply through NewDetails. When the reply names a company
 * archive, the worker downloads and unpacks it under the Public folder, rekeys the .db files it
 * finds, and rebuilds companies.db with encrypted values. It returns a short state string, and the
 * completion handler turns that string into a message or opens PerformDemo; failure paths call
 * deleteAll to wipe downloaded data.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows.Forms;
using MetroFramework;
using MetroFramework.Controls;
using MetroFramework.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Data.SQLite;
using MetroFramework.Components;
using System.Net.NetworkInformation;
using System.IO.Compression;
using System.Net.Security;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Security.Cryptography.X509Certificates;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Security.Cryptography;

namespace SolveVan
{
    public partial class Home : MetroForm
    {
        /// <summary>
        /// Sent as API_KEY in the login body that parse_me builds; no other shown method reads it.
        /// </summary>
        private string app_key = "YOUR_APP_KEY";
        /// <summary>
        /// Column names returned by the TempCompanies query. get_value and get_default_value check
        /// membership here, so a column outside the SELECT yields a default instead of an
        /// IndexOutOfRangeException. Home_Load starts it empty and find_fields replaces it.
        /// </summary>
        private List<string> fields;
        /// <summary>
        /// Holds only the latest alert window; each alert call replaces the reference and leaves
        /// earlier windows open.
        /// </summary>
        private AlertMessage _mAlert;
        private string local_path;
        private bool net;
        private SyncProcess _mProcess;
        private Form objForm;
        /// <summary>
        /// Progress dialog that click_for_log shows modally while bg_loginer runs;
        /// bg_loginer_RunWorkerCompleted closes it, which lets the ShowDialog call return.
        /// </summary>
        private LoginProgress lp;
        /// <summary>
        /// These SQLite objects are fields rather than locals so the catch block in
        /// bg_loginer_DoWork can close the connections when an exception interrupts the
        /// company-table copy.
        /// </summary>
        private SQLiteConnection temp_company;
        private SQLiteConnection company_db;
        private SQLiteCommand temp_select_cmd;
        private SQLiteCommand create_cmd;
        private SQLiteDataReader temp_reader;
        private SQLiteTransaction str;

        public Home()
        {
            // Must run first, because every later line and every handler touches controls the
            // designer creates.
            InitializeComponent();
            _mProcess = new SyncProcess();
            // Takes a snapshot of the working directory at construction time; a later change of
            // the current directory does not update it.
            local_path = Environment.CurrentDirectory;
        }

        private void Home_Load(object sender, EventArgs e)
        {
            fields = new List<string>();
            // The form reads network availability once here, but click_for_log checks again before
            // each attempt, so this value does not gate logins.
            ShowInTaskbar = true;
            net = checkInternetCon();
            MaximizeBox = false;
            MinimizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;

            lp = new LoginProgress();
            pan_user.BackColor = APPColors._mShadow;
            pan_pass.BackColor = APPColors._mShadow;
            dont_have.ForeColor = APPColors._mBlack;
            create_acc.ForeColor = APPColors._mLBlue;
            forgot.ForeColor = APPColors._mBlack;
            home_login.BackColor = APPColors._mWhite;
            // The GotFocus handlers are attached only at the end of this method, so this initial
            // focus does not fire txt_user_got. The next two lines apply its highlight by hand,
            // which overrides the shadow colour set a few lines above.
            txt_user.Focus();
            pan_user.BackColor = APPColors._mLGParrot;
            lbl_email.ForeColor = APPColors._mLGParrot;

            // Starts with the password masked, so the closed-eye icon is the one shown.
            visible_status(false);
            // Focus handlers are wired here rather than in the designer. Each pair gives a field's
            // underline panel and label the highlight colour on focus and the muted colour on
            // leave.
            txt_user.GotFocus += new EventHandler(txt_user_got);
            txt_user.LostFocus += new EventHandler(txt_user_leave);
            txt_pass.GotFocus += new EventHandler(txt_pass_got);
            txt_pass.LostFocus += new EventHandler(txt_pass_leave);
        }
        private void txt_user_got(object sender, EventArgs e)
        {
            pan_user.BackColor = APPColors._mLGParrot;
            lbl_email.ForeColor = APPColors._mLGParrot;
        }
        private void txt_user_leave(object sender, EventArgs e)
        {
            lbl_email.ForeColor = APPColors._mLetterShadow;
            pan_user.BackColor = APPColors._mLetterShadow;
        }

        private void txt_pass_leave(object sender, EventArgs e)
        {
            pan_pass.BackColor = APPColors._mLetterShadow;
            lbl_password.ForeColor = APPColors._mLetterShadow;
        }
        private void txt_pass_got(object sender, EventArgs e)
        {
            pan_pass.BackColor = APPColors._mLGParrot;
            lbl_password.ForeColor = APPColors._mLGParrot;
        }
        /// <summary>
        /// visible and non_vi sit at the same point (276,183), so this method shows exactly one of
        /// them. false masks the text with '•', and true sets PasswordChar to '\0', which in
        /// WinForms turns masking off. Clicking the icon that is showing flips the state.
        /// </summary>
        private void visible_status(bool status)
        {
            if (!status)
            {
                visible.Visible = false;
                non_vi.Visible = true;
                txt_pass.PasswordChar = '•';
            }
            else
            {
                non_vi.Visible = false;
                visible.Visible = true;
                txt_pass.PasswordChar = '\0';
            }
        }

        /// <summary>
        /// Scales the whole source into a new width×height bitmap and does not keep the aspect
        /// ratio; a 200×100 image resized to 50×50 shrinks four times horizontally and twice
        /// vertically. The caller owns the returned Bitmap and should dispose it.
        /// </summary>
        public static Bitmap ResizeImage(Image image, int width, int height)
        {
            Rectangle destRect = new Rectangle(0, 0, width, height);
            Bitmap destImage = new Bitmap(width, height);
            // Copying the source DPI keeps the result at the same physical size when it is drawn
            // with DPI-aware calls.
            destImage.SetResolution(image.HorizontalResolution, image.VerticalResolution);
            using (Graphics graphics = Graphics.FromImage(destImage))
            {
                graphics.CompositingMode = CompositingMode.SourceCopy;
                graphics.CompositingQuality = CompositingQuality.HighQuality;
                graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                graphics.SmoothingMode = SmoothingMode.HighQuality;
                graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
                using (ImageAttributes wrapMode = new ImageAttributes())
                {
                    // TileFlipXY makes the bicubic filter sample mirrored pixels past the image
                    // edge instead of transparent ones, which stops a faint border from appearing
                    // along the edges.
                    wrapMode.SetWrapMode(WrapMode.TileFlipXY);
                    graphics.DrawImage(image, destRect, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, wrapMode);
                }
            }
            return destImage;
        }
        private void close_tile_Click(object sender, EventArgs e)
        {
            // Ends the message loop for every open form, not just this one.
            Application.Exit();
        }

        private void txt_user_Click(object sender, EventArgs e)
        {
            // Clears the text only when it equals the placeholder word, matched without regard to
            // case, so "Email" and "EMAIL" both clear. Any other text is kept.
            if ((txt_user.Text.ToString()).ToLower() == "email")
                txt_user.Text = "";
        }

        private void pass_tile_Enter(object sender, EventArgs e)
        {
            // While this tile has focus the password shows as plain text; pass_tile_Leave masks it
            // again with '•'.
            txt_pass.PasswordChar = '\0';
        }


        private void pass_tile_Leave(object sender, EventArgs e)
        {
            txt_pass.PasswordChar = '•';
        }

        public bool checkInternetCon()
        {
            // Only reports that some non-loopback interface is up. It does not reach the server,
            // so go_to_server can still fail after this returns true.
            return NetworkInterface.GetIsNetworkAvailable();
        }

        private void sign_in_Click(object sender, EventArgs e)
        {
            click_for_log();
        }
        /// <summary>
        /// Validation order is email, then password, then network, and it stops at the first
        /// failure. Text made only of spaces passes both empty-string checks.
        /// </summary>
        private void click_for_log()
        {
            if (txt_user.Text == "")
            {
                txt_user.Text = "";
                show_msg("Entered Email Id is incorrect", MessageBoxIcon.Information);
                txt_user.Focus();                
                return;
            }
            if (txt_pass.Text == "")
            {
                txt_pass.Text = "";
                show_msg("Entered Password is incorrect", MessageBoxIcon.Information);
                txt_pass.Focus();
                return;
            }
            if (NetworkInterface.GetIsNetworkAvailable())
            {
                    try
                    {
                        // The IsBusy guard stops a second Enter or click from starting the worker
                        // twice, which would throw InvalidOperationException.
                        if (!bg_loginer.IsBusy)
                        {
                            // ShowDialog throws InvalidOperationException on a form that is
                            // already visible, so lp is hidden first.
                            if (lp.Visible)
                            { lp.Hide(); }
                            // The worker must start before ShowDialog, because ShowDialog blocks
                            // here until bg_loginer_RunWorkerCompleted closes lp. The completion
                            // event runs on the UI thread through the dialog's message loop.
                            bg_loginer.RunWorkerAsync();
                            lp.ShowDialog();
                        }
                    }
                    catch (Exception ex)
                    {
                        // The error is only logged; the user sees no message and lp may not have
                        // been shown.
                        AppError.error("ERROR AT LOGIN " + ex.Message, "User Login");
                    }
                }
            else
            {

                // Non-modal alert, so the user can retry at once.
                alert("Connection Failed!", "You cannot login at this time, Because of Network error.");

            }
        }
        private void set_directory_control(string dirpath)
        {
            // Directory permission entries exist only on Windows; elsewhere the call throws.
            if (Environment.OSVersion.Platform != PlatformID.Win32NT) return;
            DirectoryInfo dInfo = new DirectoryInfo(dirpath);
            DirectorySecurity dSecurity = dInfo.GetAccessControl();
            // Grants Everyone (WorldSid) full control. NoPropagateInherit together with
            // ContainerInherit|ObjectInherit passes the rule to the folder's direct children only,
            // not to deeper descendants.
            dSecurity.AddAccessRule(new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), FileSystemRights.FullControl, InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit, PropagationFlags.NoPropagateInherit, AccessControlType.Allow));
            dInfo.SetAccessControl(dSecurity);
        }
        /// <summary>
        /// Asks the admin_company endpoint to create the user's company database. A non-JSON reply,
        /// a status other than "1" or an exception leads to deleteAll and "login_failed".
        /// "inserted" returns "login_done" when NewDetails.hasDBFinal accepts the returned c_id,
        /// and "exists" returns "cpy_exists". Any other data status, or a false hasDBFinal, leaves
        /// the result as an empty string.
        /// </summary>
        private string createDB(JObject _mObj)
        {           
            string status = string.Empty;
            var obj = new
            {
                m_id = "1568503955",
                mapi_key = NewDetails._mapi_key,
                user = txt_user.Text,
                key = NewDetails.access_token()
            };
            string _mResult = go_to_server(URLs.admin_company, JsonConvert.SerializeObject(obj));
            // A body that does not start with "{", such as an HTML error page, is treated the same
            // as no reply.
            if (_mResult == null || (_mResult != null && !_mResult.StartsWith("{")))
            {
                status = deleteAll();
            }
            else
            if (_mResult != null && _mResult.StartsWith("{"))
            {
                try
                {
                    JObject _mResultObj = JObject.Parse(_mResult);
                    // When "status" is missing, indexing returns null and ToString throws
                    // NullReferenceException, which the catch below turns into deleteAll.
                    if (_mResultObj["status"].ToString() == "1")
                    {
                        string m_status = _mResultObj["data"][0]["status"].ToString();
                        if (m_status == "inserted")
                        {
                            if (NewDetails.hasDBFinal(JsonConvert.SerializeObject(new
                            {
                                cmp_id = _mResultObj["data"][0]["c_id"].ToString()
                            }).ToString(), "db_checker"))
                                status = "login_done";
                        }
                        else if (m_status == "exists")
                        {
                            status = "cpy_exists";
                        }
                    }
                    else
                    {
                        status = deleteAll();
                    }
                }
                catch (Exception ex)
                {
                    AppError.error("ERROR AT CREATING INDIVIDUAL DB FOR THE USER " + ex.Message,"CREATE DB");
                    status = deleteAll();
                }
            }
            return status;
        }

        /// <summary>
        /// Deletes the whole "Public Data" tree and every file directly inside .appdata whose
        /// lowercased path contains neither ".vcndata" nor ".config". For example, ".config.txt" is
        /// kept and ".db_checker.txt" is deleted. Subfolders of .appdata are left alone.
        /// </summary>
        private string deleteAll()
        {
            try
            {
                string _m_path = Environment.GetEnvironmentVariable("Public");
                if (Directory.Exists(_m_path + "\\Public Data"))
                    Directory.Delete(_m_path + "\\Public Data", true);
                if (Directory.Exists(_m_path + "\\.appdata"))
                {
                    string[] files = Directory.GetFiles(_m_path + "\\.appdata");
                    if (files.Count() > 0)
                    {
                        for (int f = 0; f < files.Count(); f++)
                        {
                            if (File.Exists(files[f]))
                            {
                                if (!files[f].ToLower().Contains(".vcndata") && !files[f].ToLower().Contains(".config"))
                                {
                                    File.Delete(files[f]);
                                }
                            }
                        }
                    }
                }
            }
            catch (FileNotFoundException ex)
            {
                AppError.error("ERROR AT DELETING UNWANTED LGN FILE " + ex.Message, "User Login");
            }
            // Every normal return gives "login_failed", so callers use this method both as cleanup
            // and as their failure status.
            return "login_failed";
        }

        /// <summary>
        /// Starts a 3000 ms UI-thread timer whose Tick handler has an empty body. Each call
        /// subscribes the handler once more.
        /// </summary>
        private void startService()
        {
            hme_time.Interval = 3000;
            hme_time.Enabled = true;
            this.hme_time.Tick += new System.EventHandler(this.timer1_Tick);
        }
        private void timer1_Tick(object sender, System.EventArgs e)
        {
        }
        public void alert(string header, string message)
        {
            // Show, not ShowDialog, so the alert does not block the login form.
            _mAlert = new AlertMessage(header, message);
            _mAlert.Show();
        }
        /// <summary>
        /// Builds a 10-character salt from Random.Next(0, 9). The upper bound is exclusive, so each
        /// digit is 0 to 8. The salt is sent with the credentials and build number, and the method
        /// returns go_to_server's text.
        /// </summary>
        private string parse_me(string user, string pwd)
        {
            Random random = new Random();
            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < 10; i++)
            {
                builder.Append(random.Next(0, 9).ToString());
            }
            var obj = new
            {
                salt = builder.ToString(),
                API_KEY = app_key,
                username = user,
                password = pwd,
                build_no = NewDetails.version,
            };
            return go_to_server(URLs.login, JsonConvert.SerializeObject(obj));
        }
        private string go_to_server(string url, string parse_me)
        {
            try
            {
                // These ServicePointManager settings are process-wide, so they also apply to every
                // later request, including WebClient.DownloadFile in bg_loginer_DoWork.
                ServicePointManager.Expect100Continue = true;
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls
               | SecurityProtocolType.Tls11
               | SecurityProtocolType.Tls12;
                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
                httpWebRequest.ContentType = "application/json";
                httpWebRequest.Method = "POST";
                // Disposing the writer closes the request stream. The body must be fully written
                // before GetResponse sends the request.
                using (StreamWriter streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
                {
                    streamWriter.Write(parse_me);
                    streamWriter.Flush();
                    streamWriter.Close();
                }
                // GetResponse throws WebException for error HTTP statuses as well as network
                // failures, so both end in the catch below. Other exceptions, such as
                // UriFormatException from a malformed URL, propagate to the caller.
                using (StreamReader streamReader = new StreamReader(((HttpWebResponse)httpWebRequest.GetResponse()).GetResponseStream()))
                {
                    return streamReader.ReadToEnd().ToString();
                }
            }
            catch (WebException ex)
            {
                AppError.error("ERROR AT FETHCING LOGIN RESPONSE FROM SERVER " + ex.Message, "User Login");
                // Callers get JSON with status "0" instead of an exception. In bg_loginer_DoWork
                // that reply has no "msg", so the result becomes "login_failed".
                return default_error();
            }
        }
        private string default_error()
        {
            // Serializes to {"status":"0"}.
            return JsonConvert.SerializeObject(new JObject() {
                { "status","0"}
            });
        }
        private void home_btn_sign_in_Click(object sender, EventArgs e)
        {
            click_for_log();
        }

        /// <summary>
        /// Runs on the worker thread. It sets e.Result to one of the state strings handled in
        /// bg_loginer_RunWorkerCompleted, or leaves it null. A null result, or an exception thrown
        /// outside the inner try, sends the completion handler to its generic failure branch, which
        /// calls deleteAll.
        /// </summary>
        private void bg_loginer_DoWork(object sender, DoWorkEventArgs e)
        {
            string _mResult = parse_me(txt_user.Text, txt_pass.Text);
            if (_mResult != null && !_mResult.Equals(""))
            {
                // JObject.Parse sits outside the inner try, so a non-JSON body surfaces as e.Error
                // in the completion handler.
                JObject _mResultObj = JObject.Parse(_mResult);
                // A status other than 1 or 0 matches neither branch and leaves e.Result null.
                if (int.Parse(_mResultObj["status"].ToString()) == 1)
                {
                    JArray _mDataArray = (JArray)_mResultObj["data"];
                    // login_id "0" means the server refused the login. An unknown log_status falls
                    // through to the return below with e.Result still null.
                    if (_mDataArray[0]["user_details"][0]["login_id"].ToString() == "0")
                    {
                        string lMessage = _mDataArray[0]["user_details"][0]["log_status"].ToString();
                        switch (lMessage)
                        {
                            case "wrong":
                                e.Result = "l_wrong";
                                return;
                            case "block":
                                e.Result = "l_block";
                                return;
                            case "denied":
                                e.Result = "l_denied";
                                return;
                            default:
                                break;
                        }
                        return;
                    }
                    try
                    {
                        // Stores the full reply under "appkey". When this returns false, nothing
                        // else in the block runs and e.Result stays null.
                        bool status = NewDetails.add(_mResultObj.ToString(), "appkey");
                        if (status)
                        {
                            JObject user_details = (JObject)_mResultObj["data"][0]["user_details"][0];
                            if (user_details.Property("def_cnt") != null)
                            {
                                // Convert.ToInt32 throws FormatException on a non-numeric def_cnt,
                                // which the catch below handles.
                                NewDetails.def_count = Convert.ToInt32(user_details["def_cnt"]);
                                // .config.txt is decoded with NewDetails.remove. def_cnt is
                                // rewritten as a string and saved back through NewDetails.add
                                // under "config". A missing file throws into the catch below.
                                JObject config_json = JObject.Parse(NewDetails.remove(File.ReadAllText(Environment.GetEnvironmentVariable("Public") + "\\.appdata\\.config.txt")));
                                if (config_json != null)
                                {
                                    if (config_json.Property("def_cnt") != null)
                                        config_json.Remove("def_cnt");
                                    config_json["def_cnt"] = NewDetails.def_count.ToString();
                                    NewDetails.add(config_json.ToString(), "config");
                                }
                            }
                            // The value serves as the main database file name and as the name of
                            // the folder expected inside the downloaded archive.
                            string filename = NewDetails.admin_access();
                            Get_sqlitedb.get_sqlitedb(filename);
                            string _mCompany = _mDataArray[0]["company"].ToString();
                            string _m_LGN_Path = string.Empty;
                            // company holds the archive URL; "0" and "null" mean there is nothing
                            // to download, so the import is skipped.
                            if (_mCompany != null && _mCompany != "0" && _mCompany != "null")
                            {

                                string _m_path = Environment.GetEnvironmentVariable("Public");
                                // The folder and its access rule are created only on first use.
                                // Later logins reuse the folder and only reset it to hidden.
                                if (!Directory.Exists(_m_path + "\\Public Data"))
                                {
                                    Directory.CreateDirectory(_m_path + "\\Public Data");
                                    set_directory_control(_m_path + "\\Public Data");
                                }
                                _m_LGN_Path = _m_path + "\\Public Data";
                                DirectoryInfo dir_info = new DirectoryInfo(_m_LGN_Path);
                                dir_info.Attributes = FileAttributes.Hidden;
                                // data is wiped and recreated on every login because
                                // ZipFile.ExtractToDirectory throws IOException when a file it
                                // would write already exists.
                                if (Directory.Exists(_m_LGN_Path + "\\" + "data"))
                                    Directory.Delete(_m_LGN_Path + "\\" + "data", true);
                                Directory.CreateDirectory(_m_LGN_Path + "\\" + "data");
                                _m_LGN_Path += "\\" + "data";
                                string company_zippath = _mCompany;
                                using (WebClient _mWebClient = new WebClient())
                                {
                                    if (File.Exists(_m_LGN_Path + "\\cpy.zip"))
                                        File.Delete(_m_LGN_Path + "\\cpy.zip");
                                    // Blocks the worker until the download ends. A failure throws
                                    // WebException into the catch below, which runs deleteAll and
                                    // leaves e.Result null.
                                    _mWebClient.DownloadFile(company_zippath, _m_LGN_Path + "\\cpy.zip");
                                }
                                string company_db_path = _m_LGN_Path + "\\" + filename;
                                if (File.Exists(company_db_path))
                                    File.Delete(company_db_path);
                                ZipFile.ExtractToDirectory(_m_LGN_Path + "\\cpy.zip", _m_LGN_Path + "\\");
                                if (File.Exists(_m_LGN_Path + "\\cpy.zip"))
                                    File.Delete(_m_LGN_Path + "\\cpy.zip");
                                // One key serves both the database password and the per-value
                                // encryption below.
                                CRHelper cr_helper = new CRHelper(NewDetails.generate_key());                                
                                DirectoryInfo dir = new DirectoryInfo(_m_LGN_Path + "\\" + NewDetails.admin_access());
                                // Only .db files directly inside each immediate subfolder of the
                                // admin folder are rekeyed. Files lying directly in the admin
                                // folder, such as companies.db, are not.
                                if (dir.GetDirectories().Count() > 0)//looping admin
                                {
                                    System.IO.DirectoryInfo[] dirs = dir.GetDirectories();
                                    string formated=cr_helper.name_encrypt(NewDetails.reverse(NewDetails.admin_access()));
                                    foreach (System.IO.DirectoryInfo d in dirs)//group
                                    {
                                        System.IO.FileInfo[] files = d.GetFiles();
                                        if (files.Count() > 0)
                                        {
                                            foreach (System.IO.FileInfo f in files)//files
                                            {
                                                if (f.Exists && f.Extension == ".db")
                                                {
                                                    try
                                                    {
                                                        SQLiteConnection temp_db = new SQLiteConnection("Data Source=" + (string)f.FullName + ";Version=3;New=false;Compress=True;");
                                                        temp_db.Open();
                                                        // Opens the file with no password and sets the new
                                                        // one, so the archive's databases must arrive
                                                        // unencrypted. A failure is logged per file, and the
                                                        // loop moves on to the remaining files.
                                                        temp_db.ChangePassword(formated);
                                                        temp_db.Close();
                                                    }
                                                    catch(Exception ex)
                                                    {
                                                        AppError.error("ERROR WHILE FORMATTING DATABASE CAUSING "+ex.ToString(), "DB LOGIN");
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }

                                // companies.db is renamed to TempCompanies.db to serve as the
                                // source. A fresh companies.db is then built at the original path
                                // from DBTable.companies and filled with encrypted rows.
                                string temp_company_path = _m_LGN_Path + "\\" + NewDetails.admin_access() + "\\" + "companies.db";
                                if (File.Exists(temp_company_path))
                                {
                                    File.Move(temp_company_path, temp_company_path.Replace("companies", "TempCompanies"));
                                    temp_company_path = temp_company_path.Replace("companies", "TempCompanies");
                                    temp_company = new SQLiteConnection("Data Source=" + (string)temp_company_path + ";Version=3;New=false;Compress=True;");                                
                                    temp_company.Open();
                                    string select_query = string.Empty;
                                    // The CAST(... AS TEXT) columns make the provider return the
                                    // stored text instead of converting date columns, so ToString
                                    // reproduces the original value.
                                    select_query = "SELECT " + Variables.id + "," + Variables.company_name + ", " + Variables.guid + ", " + Variables.db_name + ", " + Variables.comp_state + ", CAST(" + Variables.from_date + " AS TEXT) AS " + Variables.from_date + "," + Variables.is_inventory + ", " + Variables.cash_in_flow + ", " + Variables.cash_out_flow + ", " + Variables.closing_profit + ", CAST(" + Variables.books_from + " AS TEXT) AS " + Variables.books_from + ", CAST(" + Variables.books_to + " AS TEXT) AS " + Variables.books_to + ", " + Variables.gst_no + ", " + Variables.add_1 + ", " + Variables.add_2 + ", " + Variables.add_3 + ", " + Variables.add_4 + ", " + Variables.add_5 + ", " + Variables.pincode + ", " + Variables.website + ", " + Variables.email + ", " + Variables.mobile_no + ", " + Variables.phone_no + ", " + Variables.country + ", " + Variables.vch_master + ", " + Variables.vch_alter + ", " + Variables.ledger_alter + ", " + Variables.master_id + ", " + Variables.max_cache + ", " + Variables.tz_info + ", " + Variables.is_upadated + ", " + Variables.version + ", CAST(created_time AS TEXT) AS created_time, CAST(modified_time AS TEXT) AS modified_time FROM " + Variables.tb_company;
                                    temp_select_cmd = temp_company.CreateCommand();
                                    temp_select_cmd.CommandText = select_query;
                                    temp_reader = temp_select_cmd.ExecuteReader();
                                    // With no rows, no new companies.db is created, yet
                                    // TempCompanies.db is still deleted below.
                                    if (temp_reader.HasRows)
                                    {
                                        fields = find_fields(temp_reader);
                                        temp_company_path = temp_company_path.Replace("TempCompanies", "companies");
                                        company_db = new SQLiteConnection("Data Source = " + (string)temp_company_path + ";Version=3;New=false;Compress=True;");
                                        company_db.Open();
                                        create_cmd = company_db.CreateCommand();
                                        create_cmd.CommandText = DBTable.companies;
                                        create_cmd.ExecuteNonQuery();
                                        create_cmd.Dispose();
                                        // All inserts share one transaction. If an insert throws,
                                        // the catch closes company_db without Commit, and closing
                                        // a connection with an open transaction rolls it back.
                                        str = company_db.BeginTransaction();
                                        while (temp_reader.Read())
                                        {
                                            var insert_query = string.Empty;
                                            // Every value except created_time and modified_time
                                            // goes through CRHelper.Encrypt and
                                            // NewDetails.formatValues. basic_name and
                                            // last_trans_date are not in the SELECT, so get_value
                                            // gives "" for them. The old id column is written into
                                            // unique_id.
                                            insert_query = "INSERT INTO " + Variables.tb_company + "(" + Variables.company_name + ", " + Variables.basic_name + ", " + Variables.guid + ", " + Variables.db_name + ", " + Variables.comp_state + ", " + Variables.from_date + ", " + Variables.last_trans_date + ", " + Variables.is_inventory + ", " + Variables.cash_in_flow + ", " + Variables.cash_out_flow + ", " + Variables.closing_profit + ", " + Variables.books_from + ", " + Variables.books_to + ", " + Variables.gst_no + ", " + Variables.add_1 + ", " + Variables.add_2 + ", " + Variables.add_3 + ", " + Variables.add_4 + ", " + Variables.add_5 + ", " + Variables.pincode + ", " + Variables.website + ", " + Variables.email + ", " + Variables.mobile_no + ", " + Variables.phone_no + ", " + Variables.country + ", " + Variables.vch_master + ", " + Variables.vch_alter + ", " + Variables.ledger_alter + ", " + Variables.unique_id + ", " + Variables.master_id + ", " + Variables.max_cache + ", " + Variables.tz_info + ", " + Variables.is_upadated + ", " + Variables.version + ", " + Variables.c_time + ", " + Variables.m_time + ") VALUES(" + NewDetails.formatValues(cr_helper.Encrypt(get_value(temp_reader, Variables.company_name))) + ", " + NewDetails.formatValues(cr_helper.Encrypt(get_value(temp_reader, Variables.basic_name))) + "," + NewDetails.formatValues(cr_helper.Encrypt(get_value(temp_reader, Variables.guid))) + "," + NewDetails.formatValues(cr_helper.Encrypt(get_value(temp_reader, Variables.db_name))) + ", " + NewDetails.formatValues(cr_helper.Encrypt(get_value(temp_reader, Variables.comp_state))) + ", " + NewDetails.formatValues(cr_helper.Encrypt(get_value(temp_reader, Variables.from_date))) + ", " + NewDetails.formatValues(cr_helper.Encrypt(get_value(temp_reader, Variables.last_trans_date))) + ", " + NewDetails.formatValues(cr_helper.Encrypt(get_value(temp_reader, Variables.is_inventory))) + ", " + NewDetails.formatValues(cr_helper.Encrypt(get_value(temp_reader, Variables.cash_in_flow))) + ", " + NewDetails.formatValues(cr_helper.Encrypt(get_value(temp_reader, Variables.cash_out_flow))) + ", " + NewDetails.formatValues(cr_helper.Encrypt(get_value(temp_reader, Variables.closing_profit))) + ", " + NewDetails.formatValues(cr_helper.Encrypt(get_value(temp_reader, Variables.books_from))) + ", " + NewDetails.formatValues(cr_helper.Encrypt(get_value(temp_reader, Variables.books_to))) + ", " + NewDetails.formatValues(cr_helper.Encrypt(get_value(temp_reader, Variables.gst_no))) + ", " + NewDetails.formatValues(cr_helper.Encrypt(get_value(temp_reader, Variables.add_1))) + ", " + NewDetails.formatValues(cr_helper.Encrypt(get_value(temp_reader, Variables.add_2))) + ", " + NewDetails.formatValues(cr_helper.Encrypt(get_value(temp_reader, Variables.add_3))) + ", " + NewDetails.formatValues(cr_helper.Encrypt(get_value(temp_reader, Variables.add_4))) + ", " + NewDetails.formatValues(cr_helper.Encrypt(get_value(temp_reader, Variables.add_5))) + ", " + NewDetails.formatValues(cr_helper.Encrypt(get_value(temp_reader, Variables.pincode))) + ", " + NewDetails.formatValues(cr_helper.Encrypt(get_value(temp_reader, Variables.website))) + ", " + NewDetails.formatValues(cr_helper.Encrypt(get_value(temp_reader, Variables.email))) + ", " + NewDetails.formatValues(cr_helper.Encrypt(get_value(temp_reader, Variables.mobile_no))) + ", " + NewDetails.formatValues(cr_helper.Encrypt(get_value(temp_reader, Variables.phone_no))) + ", " + NewDetails.formatValues(cr_helper.Encrypt(get_value(temp_reader, Variables.country))) + ", " + NewDetails.formatValues(cr_helper.Encrypt(get_value(temp_reader, Variables.vch_master))) + ", " + NewDetails.formatValues(cr_helper.Encrypt(get_value(temp_reader, Variables.vch_alter))) + ", " + NewDetails.formatValues(cr_helper.Encrypt(get_value(temp_reader, Variables.ledger_alter))) + ", " + NewDetails.formatValues(cr_helper.Encrypt(get_value(temp_reader, Variables.id))) + ", " + NewDetails.formatValues(cr_helper.Encrypt(get_value(temp_reader, Variables.master_id))) + ", " + NewDetails.formatValues(cr_helper.Encrypt(get_value(temp_reader, Variables.max_cache))) + ", " + NewDetails.formatValues(cr_helper.Encrypt(get_value(temp_reader, Variables.tz_info))) + ", " + NewDetails.formatValues(cr_helper.Encrypt(get_default_value(temp_reader, Variables.is_upadated))) + ", " + NewDetails.formatValues(cr_helper.Encrypt(get_value(temp_reader, Variables.version))) + ", " + NewDetails.formatValues(temp_reader["created_time"].ToString()) + ", " + NewDetails.formatValues(temp_reader["modified_time"].ToString()) + ")";
                                            SQLiteCommand create_cmd1 = company_db.CreateCommand();
                                            create_cmd1.CommandText = insert_query;
                                            create_cmd1.ExecuteNonQuery();
                                            create_cmd1.Dispose();
                                        }
                                        str.Commit();
                                        company_db.Close();                                        
                                    }
                                    temp_reader.Close();
                                    temp_select_cmd.Dispose();
                                    temp_company.Close();
                                    // Replace is case-sensitive. When temp_company_path still ends
                                    // in "TempCompanies.db", it has no lowercase "companies" and
                                    // stays the same, so the temp file is found and deleted in
                                    // both cases.
                                    if (File.Exists(temp_company_path.Replace("companies", "TempCompanies")))
                                    {
                                        File.Delete(temp_company_path.Replace("companies", "TempCompanies"));
                                        Error.error("new login initiated");
                                    }
                                }
                            }                           
                            // .db_checker.txt must exist at this point; a missing file throws into
                            // the catch below. has_db "0" sends the login on to createDB to create
                            // the main database.
                            JObject _mDBChecker = JObject.Parse(NewDetails.remove(File.ReadAllText(Environment.GetEnvironmentVariable("Public") + "\\.appdata\\.db_checker.txt")));
                            if (_mDBChecker["has_db"].ToString() == "0")
                            {
                                e.Result = createDB(_mResultObj);//main DB
                            }
                            else
                            {
                                // status is always true here, because this code sits inside if
                                // (status), so this branch always yields "login_done".
                                if (status)
                                    e.Result = "login_done";
                            }


                        }
                    }
                    catch (Exception ex)
                    {
                        // Closes the connection fields if a partial import left them open.
                        // e.Result stays null, so the completion handler also runs deleteAll and
                        // shows the generic failure message.
                        if (company_db != null)
                            company_db.Close();
                        if (temp_company != null)
                            temp_company.Close();
                        AppError.error("ERROR WHILE LOGIN " + ex.Message, "User Login");
                        deleteAll();
                    }
                }
                else if (int.Parse(_mResultObj["status"].ToString()) == 0)
                {
                    // The server's msg text reaches the completion handler's default case and is
                    // shown to the user unchanged.
                    e.Result = _mResultObj["msg"] != null ? _mResultObj["msg"].ToString() : "login_failed";
                    return;
                }
            }
            else
            {
                e.Result = "u_format";
            }
        }
        /// <summary>
        /// Returns "" for columns outside the SELECT. A NULL value becomes DBNull, whose ToString
        /// is also "".
        /// </summary>
        private string get_value(SQLiteDataReader _mRead,string key)
        {
            if(!fields.Contains(key))
                return "";
            else
                return _mRead[key].ToString();
        }
        /// <summary>
        /// Same as get_value, but a column outside the SELECT yields "0"; only is_upadated uses it.
        /// </summary>
        private string get_default_value(SQLiteDataReader _mRead,string key)
        {
            if (!fields.Contains(key))
                return "0";
            else
                return _mRead[key].ToString();
        }
        /// <summary>
        /// Collects the result column names in SELECT order, using aliases where they exist; for
        /// example, CAST(from_date AS TEXT) AS from_date is listed as "from_date".
        /// </summary>
        private List<string> find_fields(SQLiteDataReader _mRead)
        {
            List<string> _mFields = new List<string>();
            for(int i=0;i<_mRead.FieldCount;i++)
            {
                _mFields.Add(_mRead.GetName(i));
            }
            return _mFields;
        }

        private void txt_user_KeyUp(object sender, KeyEventArgs e)
        {           
           if (e.KeyCode == Keys.Enter||e.KeyCode==Keys.Return)
           {
                // Moves to the next tab stop, wrapping after the last one.
                SelectNextControl(sender as Control, true, true, true, true);
           }
        }

        private void txt_pass_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Return)
            {
                // click_for_log blocks inside lp.ShowDialog until the worker finishes, so the
                // focus move runs only after the attempt ends.
                click_for_log();
                SelectNextControl(sender as Control, true, true, true, true);
            }
        }

        private void visible_Click(object sender, EventArgs e)
        {
            // The open-eye icon shows while the text is visible; clicking it masks the password
            // again.
            visible_status(false);
        }

        private void non_vi_Click(object sender, EventArgs e)
        {
            visible_status(true);
        }

        private void Home_FormClosed(object sender, FormClosedEventArgs e)
        {            
            // Closing the login form ends the whole application, which is why a successful login
            // hides this form instead of closing it.
            Application.Exit();
        }

        private void bg_loginer_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Closing lp first ends the ShowDialog call in click_for_log, so it runs before any
            // message box.
            lp.Close();
            string result_state = string.Empty;
            // Error is checked first because reading Result after a worker exception throws
            // TargetInvocationException. Short-circuit && skips Result in that case.
            if (e.Error == null && e.Result != null)
            {
                result_state = e.Result.ToString();
                switch (result_state)
                {
                    case "l_wrong":
                        txt_pass.Text = "";
                        txt_user.Text = "";
                        txt_user.Focus();
                        show_msg("Entered Email ID or Password is incorrect", MessageBoxIcon.Information);
                        break;
                    case "l_block":
                        txt_pass.Text = "";
                        txt_user.Text = "";
                        txt_user.Focus();
                        show_msg("User has been blocked by the Admin. You cannot login by this id", MessageBoxIcon.Information);
                        break;
                    case "l_denied":
                        txt_pass.Text = "";
                        txt_user.Text = "";
                        txt_user.Focus();
                        show_msg("User has been blocked by the Admin. You cannot login by this id", MessageBoxIcon.Information);
                        break;
                    case "u_format":
                        txt_pass.Text = "";
                        txt_user.Text = "";
                        txt_user.Focus();
                        show_msg("Entered Email ID or Password is incorrect", MessageBoxIcon.Information);
                        break;
                    case "login_done":
                        // Opens PerformDemo and hides Home. Closing Home instead would fire
                        // Home_FormClosed and exit the application.
                        PerformDemo pre = new PerformDemo(1);
                        pre.Show();
                        this.Hide();
                        break;//Login Done
                    case "login_failed":
                        txt_pass.Text = "";
                        txt_user.Text = "";
                        txt_user.Focus();
                        show_msg("Not able to login. Try Later", MessageBoxIcon.Information);
                        break;//Download or connection faliure
                    case "cpy_exists":
                        txt_pass.Text = "";
                        txt_user.Text = "";
                        txt_user.Focus();
                        show_msg("Unable to allocate the space for this user", MessageBoxIcon.Information);
                        break;
                    // Shows any other state as the message text. This covers server messages from
                    // the status-0 branch and the empty string createDB can return.
                    default:
                        txt_pass.Text = "";
                        txt_user.Text = "";
                        txt_user.Focus();
                        show_msg(result_state, MessageBoxIcon.Information);
                        break;
                }
            }
            else
            {
                // Covers worker exceptions and null results. deleteAll removes any files the
                // attempt downloaded before the fields are cleared.
                deleteAll();
                show_msg("Not able to login. Try Later", MessageBoxIcon.Information);
                txt_user.Text = "";
                txt_pass.Text = "";
                txt_user.Focus();
            }
        }
        private void show_msg(string msg, MessageBoxIcon icon)
        {
            // Modal message box titled with NewDetails.app_name.
            MessageBox.Show(msg, NewDetails.app_name, MessageBoxButtons.OK, icon);
        }

        private void pic_close_window_Click(object sender, EventArgs e)
        {
            // The close icon quits the whole application, not just this form.
            Application.Exit();
        }
        private void login_me()
        {
        }
    }
}
