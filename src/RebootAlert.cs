using MetroFramework.Forms;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SQLite;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Windows.Forms;

namespace SolveVan
{
    public class RebootAlert : MetroForm
    {
        SQLiteConnection _mVerCon;
        CRHelper helper;
        private IContainer components;
        private Panel panel1;
        private Label label1;
        private Panel panel2;
        private Label label2;
        private PictureBox pictureBox1;
        private System.Windows.Forms.Button btn_restart;
        private Timer refresh_timer;
        private PictureBox pictureBox2;
        int i = 5;
        string version = "vctrl", updaterPath = string.Empty, appver = string.Empty, osver = string.Empty, install = string.Empty, global_db = string.Empty;

        public RebootAlert(string updater_path)
        {
            this.InitializeComponent();
            this.updaterPath = updater_path;
            this.helper = new CRHelper(NewDetails.generate_key());
        }
        private void btn_restart_Click(object sender, EventArgs e)
        {
            delete_if_exists();
            if (Directory.Exists(updaterPath))
            {
                string ivalue = updaterPath + "\\.tempres.txt";
                if (File.Exists(ivalue))
                {
                    btn_restart.Text = "Please wait";
                    string new_ver = File.ReadAllText(ivalue);
                    if (new_ver != null && new_ver.StartsWith("{"))
                    {
                        JObject obj = JObject.Parse(new_ver);
                        this.appver = obj["version"].ToString();
                        this.osver = NewDetails.get_osv();
                        modify_config();
                        delete_if_exists();
                    }
                }
                refresh();
                Directory.Delete(updaterPath, true);
            }
        }
        private void start_encrypt()
        {
            List<EncryptCompanyData> _encryptList = new List<EncryptCompanyData>();

            if (File.Exists(global_db + ".db"))
            {
                string old_db = global_db + ".db";
                string new_db = old_db.Replace("companies", "temp_companies");
                if (File.Exists(new_db))
                {
                    File.Delete(new_db);
                }
                File.Copy(old_db, new_db);

                string db_loc = new_db.Replace(".db", "");
                //GET DATA FROM NEW DB
                SQLiteConnection _com = new SQLiteConnection("Data Source=" + db_loc + ".db;Version=3;New=false;Compress=true;");
                _com.Open();
                string enQ = "SELECT " + Variables.id + ", " + Variables.company_name + ", " + Variables.guid + ", " + Variables.db_name + ", " +
                Variables.comp_state + ", CAST(" + Variables.from_date + " AS TEXT) AS " + Variables.from_date + ", " +
                Variables.is_inventory + ", " + Variables.cash_in_flow + ", " + Variables.cash_out_flow + ", " + Variables.closing_profit + ", CAST(" +
                Variables.books_from + " AS TEXT) AS " + Variables.books_from + ", CAST(" + Variables.books_to + " AS TEXT) AS " + Variables.books_to + ", " + Variables.gst_no + ", " +
                Variables.add_1 + ", " + Variables.add_2 + ", " + Variables.add_3 + ", " + Variables.add_4 + ", " +
                Variables.add_5 + ", " + Variables.country + ", " + Variables.pincode + ", " +
                Variables.vch_master + ", " + Variables.vch_alter + ", " + Variables.ledger_alter + ", " + Variables.unique_id + ", " +
                Variables.master_id + ", CAST(" + Variables.c_time + " AS TEXT) AS " + Variables.c_time + ", CAST(" + Variables.m_time + " AS TEXT) AS " + Variables.m_time + " FROM " + Variables.tb_company;
                SQLiteCommand enCmd = _com.CreateCommand();
                enCmd.CommandText = enQ;
                SQLiteDataReader enRes = enCmd.ExecuteReader();
                if (enRes.HasRows)
                {
                    while (enRes.Read())
                    {
                        EncryptCompanyData _encrData = new EncryptCompanyData();
                        _encrData.unique_id = enRes[Variables.unique_id].ToString();
                        _encrData.company_id = enRes[Variables.master_id].ToString();
                        _encrData.name = enRes[Variables.company_name].ToString();
                        _encrData.guid = enRes[Variables.guid].ToString();
                        _encrData.db_name = enRes[Variables.db_name].ToString();
                        _encrData.state = enRes[Variables.comp_state].ToString();
                        _encrData.from_date = enRes[Variables.from_date].ToString();
                        _encrData.is_inventory = enRes[Variables.is_inventory].ToString();
                        _encrData.cash_in_flow = enRes[Variables.cash_in_flow].ToString();
                        _encrData.cash_out_flow = enRes[Variables.cash_out_flow].ToString();
                        _encrData.closing_profit = enRes[Variables.closing_profit].ToString();
                        _encrData.books_from = enRes[Variables.books_from].ToString();
                        _encrData.books_to = enRes[Variables.books_to].ToString();
                        _encrData.gst_no = enRes[Variables.gst_no].ToString();
                        _encrData.add_1 = enRes[Variables.add_1].ToString();
                        _encrData.add_2 = enRes[Variables.add_2].ToString();
                        _encrData.add_3 = enRes[Variables.add_3].ToString();
                        _encrData.add_4 = enRes[Variables.add_4].ToString();
                        _encrData.add_5 = enRes[Variables.add_5].ToString();
                        _encrData.country = enRes[Variables.country].ToString();
                        _encrData.pincode = enRes[Variables.pincode].ToString();
                        _encrData.vch_master_id = enRes[Variables.vch_master].ToString();
                        _encrData.vch_alter_id = enRes[Variables.vch_alter].ToString();
                        _encrData.ledger_alter_id = enRes[Variables.ledger_alter].ToString();
                        _encrData.c_time = enRes[Variables.c_time].ToString();
                        _encrData.m_time = enRes[Variables.m_time].ToString();
                        _encryptList.Add(_encrData);
                    }
                }
                enRes.Close();
                enCmd.Dispose();
                _com.Close();

                //INSERT ALL ENCRYPT DATA in OLD DB
                if (_encryptList.Count() > 0)
                {
                    _com = null;
                    _com = new SQLiteConnection("Data Source=" + global_db + ".db;Version=3;New=false;Compress=true;");
                    _com.Open();
                    SQLiteTransaction trans = _com.BeginTransaction();
                    string erase_q = "DROP TABLE IF EXISTS " + Variables.tb_company;
                    manipulate_company(erase_q, _com);
                    manipulate_company(DBTable.companies, _com);

                    for (int i = 0; i < _encryptList.Count(); i++)
                    {
                        EncryptCompanyData data = _encryptList[i];
                        Dictionary<string, string> col_arr_val = new Dictionary<string, string>();
                        col_arr_val.Add(Variables.company_name, formatValues(helper.Encrypt(data.name)));
                        col_arr_val.Add(Variables.guid, formatValues(helper.Encrypt(data.guid)));
                        col_arr_val.Add(Variables.comp_state, formatValues(helper.Encrypt(data.state)));
                        col_arr_val.Add(Variables.last_trans_date, formatValues(helper.Encrypt(data.to_date)));
                        col_arr_val.Add(Variables.db_name, formatValues(helper.Encrypt(data.db_name)));
                        col_arr_val.Add(Variables.email, formatValues(helper.Encrypt(data.email)));
                        col_arr_val.Add(Variables.website, formatValues(helper.Encrypt(data.website)));
                        col_arr_val.Add(Variables.phone_no, formatValues(helper.Encrypt(data.phone_no)));
                        col_arr_val.Add(Variables.mobile_no, formatValues(helper.Encrypt(data.mobile_no)));
                        col_arr_val.Add(Variables.is_inventory, formatValues(helper.Encrypt(data.is_inventory)));
                        col_arr_val.Add(Variables.closing_profit, formatValues(helper.Encrypt(data.closing_profit)));
                        col_arr_val.Add(Variables.cash_in_flow, formatValues(helper.Encrypt(data.cash_in_flow)));
                        col_arr_val.Add(Variables.cash_out_flow, formatValues(helper.Encrypt(data.cash_out_flow)));
                        col_arr_val.Add(Variables.from_date, formatValues(helper.Encrypt(data.from_date)));
                        col_arr_val.Add(Variables.books_from, formatValues(helper.Encrypt(data.books_from)));
                        col_arr_val.Add(Variables.books_to, formatValues(helper.Encrypt(data.books_to)));
                        col_arr_val.Add(Variables.gst_no, formatValues(helper.Encrypt(data.gst_no)));
                        col_arr_val.Add(Variables.add_1, formatValues(helper.Encrypt(data.add_1)));
                        col_arr_val.Add(Variables.add_2, formatValues(helper.Encrypt(data.add_2)));
                        col_arr_val.Add(Variables.add_3, formatValues(helper.Encrypt(data.add_3)));
                        col_arr_val.Add(Variables.add_4, formatValues(helper.Encrypt(data.add_4)));
                        col_arr_val.Add(Variables.add_5, formatValues(helper.Encrypt(data.add_5)));
                        col_arr_val.Add(Variables.country, formatValues(helper.Encrypt(data.country)));
                        col_arr_val.Add(Variables.pincode, formatValues(helper.Encrypt(data.pincode)));
                        col_arr_val.Add(Variables.vch_master, formatValues(helper.Encrypt(data.vch_master_id)));
                        col_arr_val.Add(Variables.vch_alter, formatValues(helper.Encrypt(data.vch_alter_id)));
                        col_arr_val.Add(Variables.ledger_alter, formatValues(helper.Encrypt(data.ledger_alter_id)));
                        col_arr_val.Add(Variables.master_id, formatValues(helper.Encrypt(data.company_id)));
                        col_arr_val.Add(Variables.unique_id, formatValues(helper.Encrypt(data.unique_id)));
                        col_arr_val.Add(Variables.c_time, formatValues(data.c_time));
                        col_arr_val.Add(Variables.m_time, formatValues(data.m_time));
                        string in_com_q = insert(Variables.tb_company, col_arr_val);
                        SQLiteCommand incmd = _com.CreateCommand();
                        incmd.CommandText = in_com_q;
                        incmd.ExecuteNonQuery();
                        incmd.Dispose();
                    }
                    trans.Commit();
                    _com.Close();
                    AppError.error("DB Alteration has done ", "Update");
                }
                else
                {
                    AppError.error("No other companies were found in list", "Update");
                }

                if (File.Exists(db_loc + ".db"))
                {
                    File.Delete(db_loc + ".db");
                }
            }
        }
        private void manipulate_company(string tbl_cpy, SQLiteConnection con)
        {
            try
            {
                SQLiteCommand _cmd = con.CreateCommand();
                _cmd.CommandText = tbl_cpy;
                _cmd.ExecuteNonQuery();
                _cmd.Dispose();
            }
            catch (Exception er)
            {
                error("ERROR WHILE REWRITING DATABASE IN COMPANY CAUSING " + er.Message, "R Alert UQ");
            }
        }
        private string formatValues(string element)
        {
            if (element != "")
            {
                if (element.Contains("'"))
                {
                    return "'" + element.Replace("'", "''") + "'";
                }
                else
                {
                    return "'" + element + "'";
                }
            }
            else
            {
                return "'" + element + "'";
            }
        }
        //INSERT
        public string insert(string table, Dictionary<string, string> colValues)
        {
            string res = string.Empty;
            res = "INSERT INTO " + table;
            string collums = string.Empty, valR = string.Empty;
            collums = "(";
            valR = "VALUES (";
            for (int i = 0; i < colValues.Count(); i++)
            {
                KeyValuePair<string, string> data = colValues.ElementAt(i);
                collums += data.Key;
                valR += data.Value;
                if ((i + 1) < colValues.Count())
                {
                    collums += ",";
                    valR += ",";
                }
                else
                {
                    collums += ") ";
                    valR += ")";
                }
            }
            res = res + collums + valR;
            return res;
        }
        private void modify_config()
        {
            string public_dir = Environment.GetEnvironmentVariable("public");
            if (File.Exists(public_dir + "\\.appdata\\.config.txt"))
            {
                JObject res = JObject.Parse(NewDetails.remove(File.ReadAllText(public_dir + "\\.appdata\\.config.txt")));
                if (res != null)
                {
                    if (res.Property("import") == null)
                    {
                        res["import"] = "0";
                    }
                }
                NewDetails.add(res.ToString(), "config");
            }
        }
        private void update_queries()
        {
            try
            {
                _mVerCon = new SQLiteConnection("Data Source=" + set_db() + ";Version=3;New=false;Compress=True;");
                _mVerCon.Open();
                _mVerCon.ChangePassword(NewDetails.crypt(version));
            }
            catch (Exception wme)
            {
                error("ERROR AT OPENING VCN FILE " + wme.Message, "R Alert UQ");
                _mVerCon = new SQLiteConnection("Data Source=" + set_db() + ";Password=" + NewDetails.crypt(version) + ";Version=3;New=false;Compress=True;");
                _mVerCon.Open();
            }
            SQLiteCommand cmd = _mVerCon.CreateCommand();
            cmd.CommandText = DBTable.vctrl;
            cmd.ExecuteNonQuery();
            cmd.Dispose();
            string query = "SELECT " + Variables.aver + " FROM " + Variables.tb_vctrl + " WHERE " + Variables.id + " = 1";
            SQLiteCommand qry_cmd = _mVerCon.CreateCommand();
            qry_cmd.CommandText = query;
        }
        private void error(string msg, string content)
        {
            AppError.error("R Alert " + msg, content);
        }
        private void refresh()
        {
            refresh_timer.Enabled = true;
            refresh_timer.Interval = 1000;
            refresh_timer.Start();
        }
        private void delete_if_exists()
        {
            string data_dir = Environment.GetEnvironmentVariable("public") + "\\Public Data\\data";
            if (Directory.Exists(data_dir))
            {
                string foldername = NewDetails.admin_access();
                if (modify_db_old(data_dir + "\\" + NewDetails.admin_access()))
                {
                    start_encrypt();
                }
                else if (modify_db_new(data_dir + "\\" + NewDetails.admin_access()))
                {
                    start_encrypt();
                }
                //CLEANING JUNK
                try
                {
                    string comp_ver = "", db_nam = "", guid = "", file_path = "";
                    SQLiteConnection bing = new SQLiteConnection("Data Source=" + data_dir + "\\" + NewDetails.admin_access() + "\\companies.db;Version=3;New=false;Compress=true;");
                    bing.Open();
                    string lQ = "SELECT " + Variables.version + ", " + Variables.guid + ", " + Variables.db_name + " FROM " + Variables.tb_company;
                    SQLiteCommand locate = bing.CreateCommand();
                    locate.CommandText = lQ;
                    SQLiteDataReader lRes = locate.ExecuteReader();
                    if (lRes.HasRows)
                    {
                        while (lRes.Read())
                        {
                            comp_ver = helper.Decrypt(lRes[Variables.version].ToString());
                            db_nam = helper.Decrypt(lRes[Variables.db_name].ToString());
                            guid = helper.Decrypt(lRes[Variables.guid].ToString());
                            if (comp_ver != null && comp_ver != "" && Convert.ToInt32(comp_ver) < 32)
                            {
                                file_path = data_dir + "\\" + foldername + "\\" + NewDetails.remove_special(guid) + "\\" + db_nam + ".db";
                                if (File.Exists(file_path))
                                {
                                    File.Delete(file_path);
                                }
                            }
                        }
                    }
                    lRes.Close();
                    locate.Dispose();
                    bing.Close();
                }
                catch (Exception er)
                {
                    error("ERROR WHILE MODIFING DATABASE IN COMPANY CAUSING " + er.ToString(), "R Alert UQ");
                    //SAFE GUARD DELETE
                    string[] _forl = Directory.GetDirectories(data_dir);
                    for (int d = 0; d < _forl.Count(); d++)
                    {
                        string[] folders = Directory.GetDirectories(_forl[d]);
                        for (int inter = 0; inter < folders.Count(); inter++)
                        {
                            Directory.Delete(folders[inter], true);
                        }
                    }
                }
                modify_rights();
            }
            AppError.error("DB ATTRIBUTES HAS MODIFIED SUCCESSFULLY", "Update");
        }
        private void modify_rights()
        {
            try
            {
                string user_name = Environment.UserDomainName + "\\" + Environment.UserName;
                RegistrySecurity sec = new RegistrySecurity();
                sec.AddAccessRule(new RegistryAccessRule(user_name, RegistryRights.SetValue |
                RegistryRights.CreateSubKey | RegistryRights.ReadPermissions | RegistryRights.ChangePermissions, InheritanceFlags.None,
                        PropagationFlags.None, AccessControlType.Allow));
                RegistryKey regKey = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run", true);
                regKey.SetAccessControl(sec);
                regKey.DeleteSubKey("SolveVan", false);
            }
            catch (Exception e)
            {
                AppError.error("FAILED TO REMOVE RIGHTS TO THE THIS USER " + Environment.UserName + " CAUSING " + e.Message, "PERMISSION REGISTER");
            }
        }
        private bool modify_db_old(string path)
        {
            bool a = false;
            try
            {
                string account_pass = NewDetails.crypt("companies");
                path = path + "\\" + "companies";
                global_db = path;
                SQLiteConnection _com = new SQLiteConnection("Data Source=" + path + ".db;Password=" + account_pass + ";Version=3;New=false;Compress=True;");
                _com.Open();
                _com.ChangePassword("");
                _com.Close();
                a = true;
            }
            catch (Exception er)
            {
                AppError.error("OLD DB CANNOT BE MODIFIED CAUSING : " + er.Message, "Update");
            }
            return a;
        }
        private bool modify_db_new(string path)
        {
            bool a = false;
            try
            {
                string foldername = helper.name_encrypt(NewDetails.admin_access());
                path = path + "\\" + "companies";
                global_db = path;
                SQLiteConnection _com = new SQLiteConnection("Data Source=" + path + ".db;Password=" + foldername + ";Version=3;New=false;Compress=True;");
                _com.Open();
                _com.ChangePassword("");
                _com.Close();
                a = true;
            }
            catch (Exception er)
            {
                AppError.error("NEW DB CANNOT BE MODIFIED CAUSING : " + er.Message, "Update");
            }
            return a;
        }
        private void setup_version()
        {
            SQLiteCommand _cmd;
            SQLiteDataReader _res;
            try
            {
                _mVerCon = new SQLiteConnection("Data Source=" + set_db() + ";Version=3;New=false;Compress=True;");
                _mVerCon.Open();
                _mVerCon.ChangePassword(NewDetails.crypt(version));
            }
            catch (Exception wme)
            {
                error("ERROR AT OPENING VCN FILE " + wme.Message, "R Alert SVersion");
                _mVerCon = new SQLiteConnection("Data Source=" + set_db() + ";Password=" + NewDetails.crypt(version) + ";Version=3;New=false;Compress=True;");
                _mVerCon.Open();
            }
            _cmd = _mVerCon.CreateCommand();
            _cmd.CommandText = DBTable.vctrl;
            _cmd.ExecuteNonQuery();
            _cmd.Dispose();
            SQLiteCommand qry_cmd = _mVerCon.CreateCommand();
            qry_cmd.CommandText = "SELECT * FROM " + Variables.tb_vctrl + " WHERE id = '1'";
            _res = qry_cmd.ExecuteReader();
            qry_cmd.Dispose();
            if (_res.HasRows)
            {
                _cmd = _mVerCon.CreateCommand();
                _cmd.CommandText = set_update();
            }
            else
            {
                _cmd = _mVerCon.CreateCommand();
                _cmd.CommandText = set_insert();
            }
            _cmd.ExecuteNonQuery();
            _res.Close();
            _cmd.Dispose();
            _mVerCon.Close();
        }
        private string set_db()
        {
            string location = Environment.GetEnvironmentVariable("public");
            string db = location + "\\.appdata";
            if (!Directory.Exists(db))
            {
                //Directory Not Exists!
                Directory.CreateDirectory(db);
                DirectoryInfo _info = new DirectoryInfo(db);
                _info.Attributes = FileAttributes.Hidden;
            }
            return db + "\\.vcndata";
        }
        private void set_file_rights(string dirfile)
        {
            DirectoryInfo info = new DirectoryInfo(dirfile);
            DirectorySecurity sec = info.GetAccessControl();
            sec.AddAccessRule(new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), FileSystemRights.FullControl, InheritanceFlags.ObjectInherit | InheritanceFlags.ContainerInherit, PropagationFlags.NoPropagateInherit, AccessControlType.Allow));
            info.SetAccessControl(sec);
        }
        private string set_update()
        {
            return "UPDATE " + Variables.tb_vctrl + " SET " + Variables.aver + " = " + formatValues(appver) + ", " + Variables.over + "=" + formatValues(osver) + " WHERE id = '1'";
        }

        private void refresh_timer_Tick(object sender, EventArgs e)
        {
            i--;
            btn_restart.Text = "Okay ( " + i.ToString() + " )";
            if (i == 0)
            {
                refresh_timer.Stop();
                Splash spl = new Splash();
                spl.Show();
                this.Hide();
            }
        }

        private void RebootAlert_Load(object sender, EventArgs e)
        {
            base.TopMost = true;
            load_tcp();
        }
        public void load_tcp()
        {
            string con_path = NewDetails.set_config_path();
            var datas = new { is_tcp_loaded = 0 };
            if (!File.Exists(con_path + "\\add_config.tmp"))
            {
                File.WriteAllText(con_path + "\\add_config.tmp", NewDetails.crypt(JsonConvert.SerializeObject(datas)));
            }
        }
        private void check_has_updater()
        {
            this.Hide();
            string dir = loc();
            if (!File.Exists(NewDetails.updater_path))
            {
                if (File.Exists(dir))
                {
                    File.Delete(dir);
                }
                string url = "https://downloads.example/assets/checker/desktop/updater/TI_Installer.exe";

                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                using (WebClient wc = new WebClient())
                {
                    wc.DownloadFile(url, dir);
                }
                ProcessStartInfo si = new ProcessStartInfo();
                string bat_path = set_cmd(dir);
                string args = "/c " + bat_path;
                si.FileName = "cmd.exe";
                si.Verb = "runas";
                si.Arguments = args;
                si.WindowStyle = ProcessWindowStyle.Hidden;
                si.CreateNoWindow = true;
                si.UseShellExecute = false;
                si.RedirectStandardOutput = true;
                si.RedirectStandardError = true;
                Process proc = Process.Start(si);
                proc.WaitForExit();
                string stdout = proc.StandardOutput.ReadToEnd();
                string stdout2 = proc.StandardError.ReadToEnd();
                if (proc.ExitCode == 0)
                {
                    if (File.Exists(bat_path))
                    {
                        File.Delete(bat_path);
                    }
                    string loc = install + "SolveVan installer.exe";
                    string _data_path = Path.Combine(NewDetails.setup_path(), "data_config.tmp");
                    if (File.Exists(_data_path))
                    {
                        File.Delete(_data_path);
                    }
                    File.WriteAllText(_data_path, NewDetails.crypt(loc));
                    this.Show();
                }
                else
                {
                    Directory.Delete(updaterPath, true);
                    Splash spl = new Splash();
                    spl.Show();
                    this.Hide();
                }
            }
            else
            {
                this.Show();
            }
        }
        private string loc()
        {
            DriveInfo[] allDrives = DriveInfo.GetDrives();
            string res = string.Empty;
            foreach (DriveInfo d in allDrives)
            {
                if (!d.Name.ToLower().Contains("c"))
                {
                    res = d.Name;
                    break;
                }
            }
            res = Path.Combine(res, "TI_Installer.exe");
            return res;
        }
        private string set_cmd(string exe_location)
        {
            string envir = Environment.GetEnvironmentVariable("public");
            string named = "tiuinit.bat";
            string full_path = Path.Combine(envir, named);
            if (File.Exists(full_path))
            {
                File.Delete(full_path);
            }
            string content = "\"" + exe_location + "\"" + "/VERYSILENT /NOCANCEL /DIR=\"" + installing_path() + "\"";
            File.WriteAllText(full_path, content);
            return full_path;
        }
        private string installing_path()
        {
            // Dynamics Path Setting
            string appdir = NewDetails.isHigh() ? Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) : Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
            this.install = appdir + "\\" + "SolveVan Installer" + "\\";
            return install;
        }

        private void RebootAlert_FormClosed(object sender, FormClosedEventArgs e)
        {
            Application.Exit();
        }

        private void pictureBox2_Click(object sender, EventArgs e)
        {
            this.WindowState = FormWindowState.Minimized;
        }
        //INSERT AND UPDATE QRY
        private string set_insert()
        {
            return "INSERT INTO " + Variables.tb_vctrl + "(" + Variables.aver + "," + Variables.over + ") VALUES (" + formatValues(appver) + ", " + formatValues(osver) + ")";
        }
        private string go_to_server(string url)
        {
            string response = string.Empty;
            try
            {
                ServicePointManager.Expect100Continue = true;
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                var http = (HttpWebRequest)WebRequest.Create(url);
                http.ContentType = "application/json";
                http.Method = "GET";
                using (StreamReader stResponse = new StreamReader(http.GetResponse().GetResponseStream()))
                {
                    response = stResponse.ReadToEnd().ToString();
                }
            }
            catch (WebException wex)
            {
                error("ERROR AT GETTING RESPONSE FROM SERVER " + wex.Message, "SERVER RA Response");
            }
            return response;
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RebootAlert));
            this.panel1 = new System.Windows.Forms.Panel();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.btn_restart = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.refresh_timer = new System.Windows.Forms.Timer(this.components);
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(7)))), ((int)(((byte)(170)))), ((int)(((byte)(249)))));
            this.panel1.Controls.Add(this.pictureBox2);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Location = new System.Drawing.Point(-4, -4);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(471, 204);
            this.panel1.TabIndex = 0;
            // 
            // pictureBox2
            // 
            this.pictureBox2.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox2.Image = global::SolveVan.Properties.Resources.minus_close;
            this.pictureBox2.Location = new System.Drawing.Point(433, 16);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(25, 18);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox2.TabIndex = 3;
            this.pictureBox2.TabStop = false;
            this.pictureBox2.Click += new System.EventHandler(this.pictureBox2_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Segoe UI", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.Black;
            this.label1.Location = new System.Drawing.Point(15, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(221, 20);
            this.label1.TabIndex = 2;
            this.label1.Text = "Update Manager - SolveVan";
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.White;
            this.panel2.Controls.Add(this.btn_restart);
            this.panel2.Controls.Add(this.label2);
            this.panel2.Controls.Add(this.pictureBox1);
            this.panel2.Location = new System.Drawing.Point(12, 44);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(446, 152);
            this.panel2.TabIndex = 1;
            // 
            // btn_restart
            // 
            this.btn_restart.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(7)))), ((int)(((byte)(170)))), ((int)(((byte)(249)))));
            this.btn_restart.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btn_restart.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn_restart.ForeColor = System.Drawing.Color.White;
            this.btn_restart.Location = new System.Drawing.Point(323, 91);
            this.btn_restart.Name = "btn_restart";
            this.btn_restart.Size = new System.Drawing.Size(102, 34);
            this.btn_restart.TabIndex = 4;
            this.btn_restart.Text = "Okay";
            this.btn_restart.UseVisualStyleBackColor = false;
            this.btn_restart.Click += new System.EventHandler(this.btn_restart_Click);
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = System.Drawing.Color.Black;
            this.label2.Location = new System.Drawing.Point(58, 29);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(355, 48);
            this.label2.TabIndex = 3;
            this.label2.Text = "SolveVan has been updated recently. So please Restart your Tally to config pe" +
    "nding components and click below Okay Button fix all other pending components. ";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(16, 29);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(32, 33);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // refresh_timer
            // 
            this.refresh_timer.Tick += new System.EventHandler(this.refresh_timer_Tick);
            // 
            // RebootAlert
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(462, 200);
            this.Controls.Add(this.panel1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Movable = false;
            this.Name = "RebootAlert";
            this.Resizable = false;
            this.ShadowType = MetroFramework.Forms.MetroFormShadowType.None;
            this.Text = "SolveVan";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.RebootAlert_FormClosed);
            this.Load += new System.EventHandler(this.RebootAlert_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
