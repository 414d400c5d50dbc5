using MetroFramework;
using MetroFramework.Components;
using MetroFramework.Forms;
using System;
using MetroFramework.Controls;
using System.Windows.Forms;
using System.Net;
using System.Xml;
using System.IO;
using System.Data.SQLite;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Text;
using System.Diagnostics;
using System.Drawing;
using System.Security.AccessControl;
using System.Security.Principal;
using System.IO.Compression;
using System.Text.RegularExpressions;


namespace SolveVan
{
    public partial class Update : MetroForm
    {
        string[] arguments;
        StringBuilder _mBuildText;
        SQLiteConnection _mVerCon;
        private string global_path;
        private PerformDemo _mParamDemo;
        string startup_loc = string.Empty;
        private string parent_loc = string.Empty;
        private string tcp_path = string.Empty;
        private string appver = string.Empty;
        private string osver = string.Empty;
        string version = "vctrl";
        string install = string.Empty;
        public Update(PerformDemo _mDemo)
        {
            InitializeComponent();
            if (_mDemo != null)
            {
                _mParamDemo = _mDemo;
            }
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            Rectangle screen = Screen.GetWorkingArea(this);
            Location = new Point(screen.Right - Size.Width, screen.Bottom - Size.Height);
            if (_mParamDemo != null)
            {
                _mParamDemo.Hide();
            }
            update_bg.BackColor = APPColors._mPrimary;
            update_remainder.Enabled = false;
            update_remainder.Interval = 600000;
            delete_short_cut();
            Hide();
            check_update();
        }

        private void delete_short_cut()
        {
            startup_loc = Environment.GetFolderPath(Environment.SpecialFolder.Startup);
            if (File.Exists(startup_loc + @"\SolveVan.lnk"))
            {
                File.Delete(startup_loc + @"\SolveVan.lnk");
                Error.error("Shortcut File Removed");
            }
        }

        private void kill_process()
        {
            var process = Process.GetProcesses();
            if (process.Count() > 0)
            {
                foreach (var p in process)
                {
                    if (p.ProcessName == "SolveVan")
                    {
                        p.Kill();
                        Error.error("Process killed successfully");
                        break;
                    }
                }
            }
        }

        private void label4_Click(object sender, EventArgs e)
        {

        }

        private void update_remainder_Tick(object sender, EventArgs e)
        {
            update_remainder.Stop();
            if (WindowState != FormWindowState.Normal)
            {
                Show();
                ti_updater_service.Visible = false;
                ShowInTaskbar = true;
                ShowIcon = true;
                WindowState = FormWindowState.Normal;
            }
        }

        private void btn_remaind_Click(object sender, EventArgs e)
        {
            init_timer();
        }

        private void init_timer()
        {
            WindowState = FormWindowState.Minimized;
            update_remainder.Enabled = true;
            update_remainder.Start();
        }

        private void pictureBox1_Click(object sender, EventArgs e)
        {
            init_timer();
        }

        private void Form1_Resize(object sender, EventArgs e)
        {
            if (WindowState == FormWindowState.Minimized)
            {
                Hide();
                ti_updater_service.Visible = true;
                ShowInTaskbar = false;
                ShowIcon = false;
            }
        }

        private void ti_updater_service_MouseClick(object sender, MouseEventArgs e)
        {
            Show();
            ti_updater_service.Visible = false;
            ShowInTaskbar = true;
            ShowIcon = true;
            WindowState = FormWindowState.Normal;
            update_remainder.Stop();
        }

        private void btn_new_Click(object sender, EventArgs e)
        {
            if (File.Exists(global_path))
            {
                var flag = false;
                string loc = null;
                string process_path = null;
                if (File.Exists(NewDetails.updater_path))
                {
                    flag = true;
                    process_path = NewDetails.remove(File.ReadAllText(NewDetails.updater_path));
                }
                else
                {
                    loc = this.loc();
                    if (File.Exists(loc))
                    {
                        File.Delete(loc);
                    }
                    
                    var url = @"https://assets.example/development/agent_installer/agent_dev_setup_x64.exe";
                    using (WebClient client = new WebClient())
                    {
                        client.DownloadFile(new Uri(url), loc);
                    }
                    var cmd_path = set_cmd(loc);
                    Process p = Process.Start(new ProcessStartInfo()
                    {
                        FileName = "cmd.exe",
                        Verb = "runas",
                        Arguments = "/c \"" + cmd_path + "\"",
                        WindowStyle = ProcessWindowStyle.Hidden,
                        CreateNoWindow = true,
                        UseShellExecute = false,
                        RedirectStandardOutput = true,
                        RedirectStandardError = true
                    });
                    p.WaitForExit();
                    p.StandardOutput.ReadToEnd();
                    p.StandardError.ReadToEnd();
                    if (p.ExitCode == 0)
                    {
                        if (File.Exists(cmd_path))
                        {
                            File.Delete(cmd_path);
                        }
                        flag = true;
                        if (NewDetails.isHigh())
                        {
                            process_path = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86);
                        }
                        else
                        {
                            process_path = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
                        }
                        process_path = process_path + @"\SolveVan Installer\SolveVan installer.exe";
                    }
                }

                if (flag)
                {
                    Process.Start(new ProcessStartInfo()
                    {
                        FileName = process_path,
                        Arguments = "\"" + global_path + "\"",
                        CreateNoWindow = true,
                        WindowStyle = ProcessWindowStyle.Hidden
                    });
                }
            }
            else
            {
                MessageBox.Show("Can't Update app, Try Later", "Update Failed!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
            Application.Exit();
        } 

        private void setup_functions(string updaterPath)
        {
            updaterPath = updaterPath.Replace(@"\SolveVan.exe", "");
            if (Directory.Exists(updaterPath))
            {
                var filePath = updaterPath + @"\.tempres.txt";
                if (File.Exists(filePath))
                {
                    var filedata = File.ReadAllText(filePath);
                    if (filedata != null && filedata.StartsWith("{"))
                    {
                        var response = JObject.Parse(filedata);
                        if (response.Property("js") != null)
                        {
                            var server_response = get_from_server(response["js"].ToString());
                            if (server_response != null && server_response.StartsWith("{"))
                            {
                                var jsonResp = JObject.Parse(server_response);
                                if (jsonResp.Property("alter_table") != null)
                                {
                                    var j_array = JArray.Parse(jsonResp["alter_table"].ToString());
                                    if (j_array.Count() > 0)
                                    {
                                        try
                                        {
                                            DCBManipulation manip = new DCBManipulation();
                                            manip.connectDB("companies");
                                            for (int i = 0; i < j_array.Count(); i++)
                                            {
                                                var data = j_array[i].ToString();
                                                manip.execute_non_query(data);
                                            }
                                            manip.closeDB();
                                        }
                                        catch (Exception ex)
                                        {
                                            Error.error("UP S Function  - Error At updating data " + ex.Message);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        private string get_from_server(string url)
        {
            var data = string.Empty;
            try
            {
                ServicePointManager.Expect100Continue = true;
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                HttpWebRequest httpWebRequest2 = (HttpWebRequest)WebRequest.Create(url);
                httpWebRequest2.ContentType = @"application/json";
                httpWebRequest2.Method = "GET";

                var response = (HttpWebResponse)httpWebRequest2.GetResponse();
                using (var streamReader = new StreamReader(response.GetResponseStream()))
                {
                    data = streamReader.ReadToEnd().ToString();
                }
            }
            catch (WebException e)
            {
                Error.error("ERROR WHILE GETTING UPDATER FROM SERVER " + e.Message);
            }
            return data;
        }

        private void write_data(string g_path, JObject response)
        {
            g_path = g_path.Replace(@"\SolveVan.exe", "");
            if (Directory.Exists(g_path))
            {
                File.WriteAllText(g_path + @"\.tempres.txt", response.ToString());
            }

        }

        private static string GetTemporaryFileName()
        {
            string path = Path.Combine(Path.GetTempPath(), "TIU");
            if (Directory.Exists(path))
            {
                Directory.Delete(path, recursive: true);
            }
            Directory.CreateDirectory(path);
            return path;
        }

        private void download_exe(string exe_path)
        {
            var location = GetTemporaryFileName();
            if (!Directory.Exists(location))
            {
                set_file_rights(location);
            }
            using (WebClient client = new WebClient())
            {
                if (File.Exists(location + @"\SolveVan.exe"))
                {
                    File.Delete(location + @"\SolveVan.exe");
                }
                global_path = location + @"\SolveVan.exe";
                client.DownloadFile(exe_path, location + @"\SolveVan.exe");
                Error.error("New app initiated");
            }
        }

        private void download_tcp(string tcp_url)
        {
            var location = set_tcp_path();
            using (WebClient client = new WebClient())
            {
                if (File.Exists(location + @"\TCP.zip"))
                {
                    File.Delete(location + @"\TCP.zip");
                }
                var zipLoc = location + @"\TCP.zip";
                client.DownloadFile(tcp_url, zipLoc);
                string zipPath = zipLoc;
                if (Directory.Exists(location + @"\TCP"))
                {
                    Directory.Delete(location + @"\TCP", true);
                }
                ZipFile.ExtractToDirectory(zipLoc, zipPath.Replace("TCP.zip", ""));
                if (File.Exists(zipPath))
                {
                    File.Delete(zipPath);
                }
                Error.error("UP TCP file updated successfully");
            }
        }
        private string set_tcp_path()
        {
            var basePath = Environment.GetEnvironmentVariable("Public");
            var location = basePath + @"\Tallykit";
            if (!Directory.Exists(location))
            {
                Directory.CreateDirectory(location);
                DirectoryInfo info = new DirectoryInfo(basePath + @"\Tallykit");
                info.Attributes = FileAttributes.Hidden;
                set_file_rights(location);
            }
            return location;
        }
        private void set_file_rights(string dirfile)
        {
            // Directory permission entries exist only on Windows; elsewhere the call throws.
            if (Environment.OSVersion.Platform != PlatformID.Win32NT) return;
            var dInfo = new DirectoryInfo(dirfile);
            var dSecurity = dInfo.GetAccessControl();
            dSecurity.AddAccessRule(new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), FileSystemRights.FullControl, InheritanceFlags.ObjectInherit | InheritanceFlags.ContainerInherit, PropagationFlags.NoPropagateInherit, AccessControlType.Allow));
            dInfo.SetAccessControl(dSecurity);
        }

        private string setRandonToken(int limit)
        {
            var random = new Random();
            _mBuildText = new StringBuilder();
            for (int a = 0; a < limit; a++)
            {
                _mBuildText.Append(random.Next(0, 9).ToString());
            }
            return _mBuildText.ToString();
        }

        public static string get_osv()
        {
            var osv = Environment.Is64BitOperatingSystem ? "64" : "32";
            return int_only(osv);
        }
        public static string int_only(string osv)
        {
            return Regex.Replace(osv, "[^0-9_]+", "");
        }

        private string go_to_server(string url, string parse_me)
        {
            var data = string.Empty;
            try
            {
                ServicePointManager.Expect100Continue = true;
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                HttpWebRequest httpWebRequest2 = (HttpWebRequest)WebRequest.Create(url);

                httpWebRequest2.ContentType = @"application/json";
                httpWebRequest2.Method = "POST";

                using (StreamWriter streamWriter = new StreamWriter(httpWebRequest2.GetRequestStream()))
                {
                    streamWriter.Write(parse_me);
                    streamWriter.Flush();
                    streamWriter.Close();
                }
                var response = (HttpWebResponse)httpWebRequest2.GetResponse();
                using (var streamReader = new StreamReader(response.GetResponseStream()))
                {
                    data = streamReader.ReadToEnd().ToString();
                }
            }
            catch (WebException e)
            {
                Error.error("ERROR AT GETTING RESPONSE FROM SERVER " + e.Message);
            }
            return data;
        }

        private void setup_version()
        {
            try
            {
                _mVerCon = new SQLiteConnection("Data Source=" + set_db() + ";Version=3;New=false;Compress=True;");
                _mVerCon.Open();
                _mVerCon.ChangePassword(NewDetails.crypt(version));
            }
            catch (Exception e)
            {
                Error.error("UP Error occured while initiate VCN file " + e.Message);
                _mVerCon = new SQLiteConnection("Data Source=" + set_db() + ";Password=" + NewDetails.crypt(version) + ";Version=3;New=false;Compress=True;");
                _mVerCon.Open();
            }

            SQLiteCommand createVer = _mVerCon.CreateCommand();
            createVer.CommandText = DBTable.vctrl;
            createVer.ExecuteNonQuery();
            createVer.Dispose();

            SQLiteCommand chekverTbl = _mVerCon.CreateCommand();
            chekverTbl.CommandText = "SELECT * FROM " + Variables.tb_vctrl + " WHERE id = '1'";
            SQLiteDataReader reader = chekverTbl.ExecuteReader();
            chekverTbl.Dispose();
            if (reader.HasRows)
            {
                createVer = _mVerCon.CreateCommand();
                createVer.CommandText = set_update();
            }
            else
            {
                createVer = _mVerCon.CreateCommand();
                createVer.CommandText = set_insert();
            }
            createVer.Parameters.AddWithValue("@aver", appver);
            createVer.Parameters.AddWithValue("@over", osver);
            createVer.ExecuteNonQuery();
            reader.Close();
            createVer.Dispose();
            _mVerCon.Close();
        }

        private string set_update()
        {
            return "UPDATE " + Variables.tb_vctrl + " SET " + Variables.aver + " = " +
                "@aver, " + Variables.over + "=@over WHERE id = '1'";
        }

        private string set_insert()
        {
            return "INSERT INTO " + Variables.tb_vctrl + "(" + Variables.aver + "," + Variables.over + ") " +
                            "VALUES (@aver, @over)";

        }

        private string set_db()
        {
            var baseAd = Environment.GetEnvironmentVariable("public");
            baseAd += @"\.appdata";
            if (!Directory.Exists(baseAd))
            {
                Directory.CreateDirectory(baseAd);
                DirectoryInfo info = new DirectoryInfo(baseAd);
                info.Attributes = FileAttributes.Hidden;
            }
            return baseAd + @"\.vcndata";
        }

        private JObject tb_details()
        {
            var envelopeStr = "<ENVELOPE><HEADER>\r\n                        <VERSION>1</VERSION>\r\n                        <TALLYREQUEST>Export</TALLYREQUEST>\r\n                        <TYPE>Data</TYPE>\r\n                        <ID>TSTI_LicenseInfo</ID>\r\n                        </HEADER>\r\n                        <BODY>\r\n                        <DESC>\r\n                        <STATICVARIABLES>\r\n                        <EXPLODEFLAG>Yes</EXPLODEFLAG>\r\n                        <SVEXPORTFORMAT>$$SysName:XML</SVEXPORTFORMAT>\r\n                        </STATICVARIABLES>\r\n                        <TDL>\r\n                        <TDLMESSAGE>\r\n                        <REPORT NAME = \"TSTI_LicenseInfo\" ISMODIFY = \"No\" ISFIXED = \"No\" \r\n                                ISINITIALIZE = \"No\" ISOPTION = \"No\" ISINTERNAL = \"No\">\r\n                        <FORMS>TSTI_LicenseInfo</FORMS >\r\n                        </REPORT>\r\n                        <FORM NAME = \"TSTI_LicenseInfo\" ISMODIFY = \"No\" ISFIXED = \"No\" \r\n                                ISINITIALIZE = \"No\" ISOPTION = \"No\" ISINTERNAL = \"No\">\r\n                        <TOPPARTS>TSTI_LicenseInfo</TOPPARTS>\r\n                        <XMLTAG>\"LicenseInfo\"</XMLTAG>\r\n                        </FORM>\r\n                        <PART NAME = \"TSTI_LicenseInfo\" ISMODIFY = \"No\" ISFIXED = \"No\" \r\n                                ISINITIALIZE = \"No\" ISOPTION = \"No\" ISINTERNAL = \"No\">\r\n                        <TOPLINES>TSTI_LicenseInfo</TOPLINES>\r\n                        <SCROLLED>Vertical</SCROLLED>\r\n                        </PART>\r\n                        <LINE NAME = \"TSTI_LicenseInfo\" ISMODIFY = \"No\" ISFIXED = \"No\" \r\n                                ISINITIALIZE = \"No\" ISOPTION = \"No\" ISINTERNAL = \"No\">\r\n                        <RIGHTFIELD>is_silver, is_gold, is_licensed_mode, module_path</RIGHTFIELD>\r\n                        </LINE>\r\n\r\n                        <FIELD NAME = \"is_silver\" ISMODIFY = \"No\" ISFIXED = \"No\" \r\n                                ISINITIALIZE = \"No\" ISOPTION = \"No\" ISINTERNAL = \"No\">\r\n                        <SET>$$LicenseInfo:IsSilver</SET>\r\n                        <XMLTAG>\"is_silver\"</XMLTAG>\r\n                        </FIELD>\r\n\r\n                        <FIELD NAME = \"is_gold\" ISMODIFY = \"No\" ISFIXED = \"No\" \r\n                                ISINITIALIZE = \"No\" ISOPTION = \"No\" ISINTERNAL = \"No\">\r\n                        <SET>$$LicenseInfo:IsGold</SET>\r\n                        <XMLTAG>\"is_gold\"</XMLTAG>\r\n                        </FIELD>\r\n\r\n                        <FIELD NAME = \"is_licensed_mode\" ISMODIFY = \"No\" ISFIXED = \"No\" \r\n                                ISINITIALIZE = \"No\" ISOPTION = \"No\" ISINTERNAL = \"No\">\r\n                        <SET>$$LicenseInfo:IsLicensedMode</SET>\r\n                        <XMLTAG>\"is_licensed_mode\"</XMLTAG>\r\n                        </FIELD>\r\n\r\n                        <FIELD NAME = \"module_path\" ISMODIFY = \"No\" ISFIXED = \"No\" \r\n                                ISINITIALIZE = \"No\" ISOPTION = \"No\" ISINTERNAL = \"No\">\r\n                        <SET>$$SysInfo:ModuleName</SET>\r\n                        <XMLTAG>\"ModuleName\"</XMLTAG>\r\n                         </FIELD>\r\n   \r\n\r\n                        </TDLMESSAGE>\r\n                        </TDL></DESC>\r\n                        </BODY>\r\n                        </ENVELOPE>";

            var data = UseWebRequest(envelopeStr);
            delete_log("TSReset");
            XmlDocument xmldoc = new XmlDocument();
            xmldoc.XmlResolver = null;
            xmldoc.LoadXml(data);
            return JObject.Parse(JsonConvert.SerializeXmlNode(xmldoc));
        }
        private void delete_log(string task)
        {
            var xml = "<ENVELOPE><HEADER><TALLYREQUEST>Export Data</TALLYREQUEST></HEADER><BODY><EXPORTDATA><REQUESTDESC>" +
                "<REPORTNAME>" + task + "</REPORTNAME>" +
                "<STATICVARIABLES>" +
                "<EXPLODEFLAG>NO</EXPLODEFLAG>" +
                "<SVEXPORTFORMAT>$$SysName:XML</SVEXPORTFORMAT>" +
                "</STATICVARIABLES>" +
                "</REQUESTDESC>" +
                "</EXPORTDATA>" +
                "</BODY>" +
                "</ENVELOPE>";
            UseWebRequest(xml);
        }

        public string UseWebRequest(string xml, bool toEntity = true)
        {
            var data = string.Empty;
            try
            {
                ServicePointManager.Expect100Continue = true;
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                HttpWebRequest httpPost = (HttpWebRequest)WebRequest.Create("http://" + NewDetails.default_host() + ":" + NewDetails.default_port_no());
                httpPost.Method = "POST";
                httpPost.ContentType = "application/x-www-form-urlencoded";

                var streamWriter = new StreamWriter(httpPost.GetRequestStream());

                if (!toEntity)
                {
                    xml = EntityConversion(xml, false);
                }

                streamWriter.Write(xml);
                streamWriter.Close();
                data = new StreamReader(((HttpWebResponse)httpPost.GetResponse()).GetResponseStream(), Encoding.UTF8).ReadToEnd();
            }
            catch (Exception ex)
            {
                Error.error("ERROR WHILE GETTING RESPONSE FROM TALLY AS XML REQUEST UP : " + ex.Message);
                data = "<RESPONSE><LINEERROR>Could not find Tally</LINEERROR></RESPONSE>";
            }
            return data;
        }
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
        public void check_update()
        {
            try
            {
                var tokenObj = new
                {
                    Token = setRandonToken(10),
                    is_admin_access = NewDetails.admin_access(),
                    process_arch = NewDetails.process_arch(),
                    migration_required = "No",
                    license_type = stn_type()
                };
                var response = Newtonsoft.Json.JsonConvert.SerializeObject(tokenObj);
                var json_string = go_to_server(URLs.update_url, response);
                if (json_string != string.Empty && json_string.StartsWith("{"))
                {
                    var json_response = JObject.Parse(json_string);

                    if (json_response["status"].ToString() == "1" && json_response["token"].ToString() == _mBuildText.ToString())
                    {
                        download_exe(json_response["exe"].ToString());
                        download_tcp(json_response["tcp"].ToString());
                        write_data(global_path, json_response);
                        btn_new.Text = "Click to Update";
                        Show();
                    }
                    else
                    {
                        MessageBox.Show("Can't Update app, Try Later", "Update Failed!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    }
                }
                else
                {
                    MessageBox.Show("Can't Update app, Try Later", "Update Failed!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                }
            }
            catch (Exception e)
            {
                Error.error("UP PAGE ERROR AT UPDATING APP " + e.Message);
            }
        }
        private object stn_type()
        {
            var ltype = "s";
            var lic_Data = tb_details();
            if (lic_Data.Property("LICENSEINFO") != null)
            {
                var lic = (JObject)lic_Data["LICENSEINFO"];
                if (lic.Property("IS_LICENSED_MODE") != null && lic["IS_LICENSED_MODE"].ToString().ToLower() == "yes")
                {
                    if (lic.Property("IS_GOLD") != null && lic["IS_GOLD"].ToString().ToLower() == "yes")
                    {
                        ltype = "g";
                    }
                    else
                    {
                        ltype = "s";
                    }
                }
            }
            return ltype;
        }
        private string set_cmd(string exe_location)
        {
            var fileName = "tiuinit.bat";
            var location = Path.Combine(Path.Combine(Path.GetTempPath(), "TIU"), fileName);
            if (File.Exists(location))
            {
                File.Delete(location);
            }
            var batchPath = "TIMEOUT /t 3 /nobreak > NUL \r\n";
            batchPath += "TASKKILL /IM \"SolveVan.exe\" > NUL \r\n";
            batchPath += "\"" + exe_location + "\"/VERYSILENT /NOCANCEL /DIR=\"" + installed_path() + "\"\r\n";
            batchPath += "cd\\ \r\n";
            batchPath += "TIMEOUT /t 3 /nobreak > NUL \r\n";
            batchPath += "cd " + installed_path() + "\r\n";
            batchPath += "SolveVan.exe\r\n";
            batchPath += "Exit";
            File.WriteAllText(location, batchPath);
            return location;
        }
        private string installed_path()
        {
            var loc = Application.StartupPath;
            return install = loc;
        }

        private string installing_path()
        {
            string process_path = NewDetails.isHigh() ? Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) : Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
            return install = process_path + @"\SolveVan\";
        }

        private string loc()
        {
            string location = string.Empty;
            foreach (var letter in DriveInfo.GetDrives())
            {
                if (!letter.Name.ToLower().Contains("c") && letter.DriveType == DriveType.Fixed)
                {
                    location = letter.Name;
                    break;
                }
            }
            location = System.IO.Path.Combine(location, "TI_Installer.exe");
            return location;
        }
        private void restart()
        {
            Error.error("Inside Restart Start");
            var Info = new ProcessStartInfo();
            Info.Arguments = "/C ping 127.0.0.1 -n 15 && \"" + Application.ExecutablePath + "\"";
            Info.WindowStyle = ProcessWindowStyle.Hidden;
            Info.CreateNoWindow = true;
            Info.FileName = "cmd.exe";
            Process.Start(Info);
            Error.error("Inside Restart End");
            Application.Exit();
            Error.error("Inside Restart Exit");
        }

        private void Update_Click(object sender, EventArgs e)
        {
            if (File.Exists(global_path))
            {
                string location = null;
                location = System.IO.Path.Combine(new string[] { global_path });
                string cmdLoc = set_cmd(location);
                Process.Start(new ProcessStartInfo()
                {
                    FileName = "cmd.exe",
                    Verb = "runas",
                    Arguments = "/c " + cmdLoc,
                    WindowStyle = ProcessWindowStyle.Hidden,
                    CreateNoWindow = true,
                    UseShellExecute = false
                });
                Environment.Exit(0);
            }
            else
            {
                MessageBox.Show("Can't Update app, Try Later", "Update Failed!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        } 
    }
}
