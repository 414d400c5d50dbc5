/*
 * Lets the user change a company's synchronization period and default time zone, then writes the
 * choice to the local "companies" store and restarts the program. The constructor keeps the raw
 * entry string. CPYInfo_Load splits that string, fills the time-zone list from the system, builds
 * the yearly start dates with set_start and the single end date with set_final, which reads the
 * max_from that set_start leaves behind. Lbl_sync_add_Click encrypts the selected values with
 * helper, quotes them with formatValues, updates the company row, deletes the company's cached .db
 * file and restarts. UseWebRequest and EntityConversion post request XML to the configured host
 * and port.
 */
using MetroFramework.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Windows.Forms;
using static SolveVan.FrmAppSync;

namespace SolveVan
{
    public partial class CPYInfo : MetroForm
    {
        List<string> cpy_names;
        /// <summary>
        /// item holds the raw entry from the constructor; max_from is written by set_start as
        /// yyyy-MM-dd and read by set_final, so set_start must run first; bfrom_date is the
        /// formatted start date to preselect.
        /// </summary>
        string item = string.Empty, max_from = string.Empty, from_date = string.Empty, bfrom_date = string.Empty;
        /// <summary>
        /// to_date is the formatted end of the period; guid and cin identify the company row and
        /// are encrypted into the update key.
        /// </summary>
        string to_date = string.Empty, guid = string.Empty, cin = string.Empty;
        /// <summary>
        /// Built once from NewDetails.generate_key() and used to encrypt every key and value
        /// written in Lbl_sync_add_Click.
        /// </summary>
        CRHelper helper;
        List<string> nameModelsAdded, nameModelsAvail;
        DCBManipulation _mDBConn;
        /// <summary>
        /// System time-zone ids, collected in CPYInfo_Load and copied into cmb_timezone.
        /// </summary>
        List<string> times;

        public CPYInfo(string item)
        {
            // InitializeComponent runs first so the designer controls exist before the Load
            // handler touches them.
            InitializeComponent();
            this.item = item;
            times = new List<string>();
            cpy_names = new List<string>();
            helper = new CRHelper(NewDetails.generate_key());
        }

        /// <summary>
        /// Expects item to hold at least six parts joined by " ~ ": name, guid, period start,
        /// period end, cin and books-from date; with fewer parts the indexing below throws
        /// IndexOutOfRangeException.
        /// </summary>
        private void CPYInfo_Load(object sender, EventArgs e)
        {
            item = item.Replace(" ~ ", "=");
            string[] value = item.Split('=');

            this.lbl_sync_cpy.Text = value[0];
            guid = value[1];
            cin = value[4];
            // A bare year is padded to 1 April for the start and 31 March for the end, e.g. "2020"
            // as a start becomes "01 - April - 2020".
            from_date = format_date(value[2], 1);
            to_date = format_date(value[3], 0);

            TimeZoneInfo defaultTimeZone = TimeZoneInfo.Local;

            foreach (TimeZoneInfo timeZoneId in TimeZoneInfo.GetSystemTimeZones())
            {
                times.Add(timeZoneId.Id);
            }

            this.cmb_timezone.Items.AddRange(times.ToArray());

            // Shows the machine's local zone as the default choice.
            if (cmb_timezone.Items.Count > 0)
                this.cmb_timezone.Text = defaultTimeZone.Id;

            // set_start also sets max_from, which set_final reads below.
            this.cmb_starting.Items.AddRange(set_start(from_date, to_date));

            bfrom_date = format_date(value[5], 1);

            // Preselects the stored books-from date when it is one of the offered starts;
            // otherwise the last start, or index 0 when there is at most one.
            if (cmb_starting.Items.Contains(bfrom_date))
                cmb_starting.SelectedItem = bfrom_date;
            else
                cmb_starting.SelectedIndex = cmb_starting.Items.Count > 1 ? cmb_starting.Items.Count - 1 : 0;

            // The end list holds exactly one date: one year less a day after the last offered
            // start.
            cmb_ending.Items.Add(set_final(max_from, value[3]));

            // With only one item, both branches select that same date.
            if (cmb_ending.Items.Contains(to_date))
                cmb_ending.SelectedItem = to_date;
            else
                cmb_ending.SelectedIndex = 0;
        }

        private void Lbl_sync_cancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Lists the one-year steps from the period start as dd - MMMM - yyyy and leaves the last
        /// one in max_from as yyyy-MM-dd; the final step is added only when the end month is after
        /// March. Example: 01 - April - 2019 to 31 - March - 2022 gives diff 3; i=0 and i=1 add
        /// 2020 and 2021, and i=2 is skipped because month 3 is not above 3, so max_from is
        /// 2021-04-01.
        /// </summary>
        private object[] set_start(string from, string to)
        {
            max_from = string.Empty;

            List<string> years = new List<string>();

            // Both dates must be in the exact invariant dd - MMMM - yyyy form that format_date
            // produces, or ParseExact throws.
            DateTime eFrom = DateTime.ParseExact(from, "dd - MMMM - yyyy", System.Globalization.CultureInfo.InvariantCulture);
            int eStart = Convert.ToInt32(eFrom.ToString("yyyy"));

            DateTime eTo = DateTime.ParseExact(to, "dd - MMMM - yyyy", System.Globalization.CultureInfo.InvariantCulture);
            int eEnd = Convert.ToInt32(eTo.ToString("yyyy"));
            int mEnd = Convert.ToInt32(eTo.ToString("MM"));

            years.Add(eFrom.ToString("dd - MMMM - yyyy", System.Globalization.CultureInfo.InvariantCulture));

            int diff = eEnd - eStart;

            // When the end year is not after the start year, only the start itself is offered.
            if (diff > 0)
            {
                for (int i = 0; i < diff; i++)
                {
                    if ((i + 1 < diff) || (i + 1 == diff && mEnd > 3))
                    {
                        DateTime dd = eFrom.AddYears(1);
                        years.Add(dd.ToString("dd - MMMM - yyyy", System.Globalization.CultureInfo.InvariantCulture));
                        eFrom = dd;
                    }
                }
            }

            max_from = eFrom.ToString("yyyy-MM-dd");
            return years.ToArray();
        }

        /// <summary>
        /// Adds one year and takes away a day, e.g. 2021-04-01 gives 31 - March - 2022; from must
        /// be yyyy-MM-dd, as set_start leaves it.
        /// </summary>
        private string set_final(string from, string tp)
        {
            DateTime eFrom = DateTime.ParseExact(from, "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
            eFrom = eFrom.AddYears(1).AddDays(-1);
            return eFrom.ToString("dd - MMMM - yyyy", System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// dt_type 0 pads a bare year to 31 March and any other value to 1 April; a dt that already
        /// has '-' must be yyyy-MM-dd. Example: "2021" with 0 gives 31 - March - 2021.
        /// </summary>
        private string format_date(string dt, int dt_type)
        {
            if (!dt.Contains("-"))
                dt = dt_type == 0 ? $"{dt}-03-31" : $"{dt}-04-01";

            DateTime _date = DateTime.ParseExact(dt, "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
            return _date.ToString("dd - MMMM - yyyy", System.Globalization.CultureInfo.InvariantCulture);
        }

        private void CPYInfo_Shown(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Sends an export request naming task as the report, only when a company name is shown;
        /// the reply from UseWebRequest is discarded.
        /// </summary>
        private void delete_log(string task)
        {
            if (this.lbl_sync_cpy.Text != string.Empty)
            {
                string export = @"<ENVELOPE><HEADER><TALLYREQUEST>Export Data</TALLYREQUEST></HEADER>" +
                    "<BODY><EXPORTDATA><REQUESTDESC><REPORTNAME>" + task + "</REPORTNAME><STATICVARIABLES><EXPLODEFLAG>No</EXPLODEFLAG>" +
                    "<SVEXPORTFORMAT>$$SysName:XML</SVEXPORTFORMAT></STATICVARIABLES></REQUESTDESC></EXPORTDATA></BODY></ENVELOPE>";

                UseWebRequest(export);
            }
        }

        /// <summary>
        /// Posts xml to the host and port from NewDetails and returns the whole reply read as
        /// UTF-8. When toEntity is false, escaped entities in xml are turned back into characters
        /// before sending. Any exception, including a refused connection, returns a fixed
        /// RESPONSE/LINEERROR document instead of throwing, so callers see failure only as that
        /// text.
        /// </summary>
        public string UseWebRequest(string xml, bool toEntity = true)
        {
            string end_result = string.Empty;
            try
            {
                // These ServicePointManager settings are process-wide and affect every later
                // request in the program.
                ServicePointManager.Expect100Continue = true;
                ServicePointManager.SecurityProtocol =
                    SecurityProtocolType.Tls |
                    SecurityProtocolType.Tls11 |
                    SecurityProtocolType.Tls12;

                HttpWebRequest webRequest =
                    (HttpWebRequest)WebRequest.Create($"http://{NewDetails.default_host()}:{NewDetails.default_port_no()}");
                webRequest.Method = "POST";
                webRequest.ContentType = "application/x-www-form-urlencoded";

                // POST
                StreamWriter requestWriter = new StreamWriter(webRequest.GetRequestStream());
                if (!toEntity)
                    xml = EntityConversion(xml, false);

                requestWriter.Write(xml);
                requestWriter.Close();

                // Read
                StreamReader responseReader =
                    new StreamReader(webRequest.GetResponse().GetResponseStream(), System.Text.Encoding.UTF8);

                end_result = responseReader.ReadToEnd();
            }
            catch (Exception)
            {
                return "<RESPONSE><LINEERROR>Could not find Tally, Please Turn On Tally or Configure Port Number.</LINEERROR></RESPONSE>";
            }
            return end_result;
        }

        /// <summary>
        /// With toEntity true, escapes the five XML special characters; with false, turns the same
        /// five entities back into characters.
        /// </summary>
        public string EntityConversion(string importXml, bool toEntity = true)
        {
            if (toEntity)
            {
                // & is escaped first so the ampersands in entities added by the later replacements
                // are not escaped again; e.g. a<b becomes a&lt;b, not a&amp;lt;b.
                importXml = importXml.Replace("&", "&amp;");
                importXml = importXml.Replace("\"", "&quot;");
                importXml = importXml.Replace("\'", "&apos;");
                importXml = importXml.Replace(">", "&gt;");
                importXml = importXml.Replace("<", "&lt;");
            }
            else
            {
                importXml = importXml.Replace("&amp;", "&");
                importXml = importXml.Replace("&quot;", "\"");
                importXml = importXml.Replace("&apos;", "\'");
                importXml = importXml.Replace("&gt;", ">");
                importXml = importXml.Replace("&lt;", "<");
            }
            return importXml;
        }

        /// <summary>
        /// Asks for confirmation, then updates the company row matched by encrypted guid and cin
        /// with the new period, an update flag of "1", the current version and the chosen time
        /// zone. Only when at least one row changes does it delete the company's cached .db file
        /// and restart. Answering No closes the form; any exception is logged through error rather
        /// than shown.
        /// </summary>
        private void Lbl_sync_add_Click(object sender, EventArgs e)
        {
            DialogResult dr = MessageBox.Show("Based on your new selection period (" + this.cmb_starting.Items[cmb_starting.SelectedIndex] +
                " - " + cmb_ending.Items[cmb_ending.SelectedIndex]
                + "), Your company may take long time to complete the synchronization.\n\nDo you want to continue?",
                NewDetails.app_name, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);

            try
            {
                if (dr == DialogResult.Yes)
                {
                    _mDBConn = null;
                    _mDBConn = new DCBManipulation();

                    if (_mDBConn.connectDB("companies"))
                    {
                        JObject key = new JObject();
                        // Key values are encrypted and quoted the same way as stored values, so
                        // matching depends on helper producing the same text as when the row was
                        // written; CRHelper uses the key bytes as IV, so equal input gives equal
                        // output.
                        key[Variables.guid] = formatValues(helper.Encrypt(guid));
                        key[Variables.master_id] = formatValues(helper.Encrypt(cin));

                        Dictionary<string, string> val = new Dictionary<string, string>();
                        // Combo text is turned back into yyyy-MM-dd before encryption.
                        val.Add(Variables.books_from, formatValues(helper.Encrypt(reverse_format(this.cmb_starting.Items[cmb_starting.SelectedIndex].ToString()))));
                        val.Add(Variables.books_to, formatValues(helper.Encrypt(reverse_format(this.cmb_ending.Items[cmb_ending.SelectedIndex].ToString()))));
                        val.Add(Variables.is_upadated, formatValues(helper.Encrypt("1")));

                        val.Add(Variables.version, formatValues(helper.Encrypt(NewDetails.get_current_version())));
                        // The zone is looked up by its selected id and stored as JSON with id and
                        // name.
                        val.Add(Variables.tz_info, formatValues(helper.Encrypt(setup_time(TimeZoneInfo.FindSystemTimeZoneById(this.cmb_timezone.Items[cmb_timezone.SelectedIndex].ToString())))));

                        if (_mDBConn.update(Variables.tb_company, val, key) > 0)
                        {
                            // The path is the "public" environment variable plus Public Data\data
                            // and the admin access segment, then a folder named from the guid and
                            // a file named from the guid joined with the lower-cased company name,
                            // both passed through remove_special.
                            string COMMON_DIR = System.Environment.GetEnvironmentVariable("public");
                            COMMON_DIR = COMMON_DIR + @"\Public Data\data\" + NewDetails.admin_access();

                            var file_path = COMMON_DIR + @"\" + NewDetails.remove_special(guid) + @"\" + NewDetails.remove_special(guid + this.lbl_sync_cpy.Text.ToLower().ToString()) + ".db";
                            if (File.Exists(file_path))
                            {
                                // Forces a collection and runs pending finalizers so unreferenced
                                // objects that may still hold the file open release it before
                                // File.Delete.
                                GC.Collect();
                                GC.WaitForPendingFinalizers();
                                File.Delete(file_path);
                            }
                            restart_info();
                        }
                    }
                    // Closes the connection whether or not the connect and update succeeded.
                    _mDBConn.closeDB();
                }
                else
                {
                    this.Close();
                }
            }
            catch (Exception er)
            {
                error("ERROR WHILE REFRESHING THE COMPANY CAUSING : " + er.ToString(), "CPY REFRESH");
            }
        }

        private void restart_info()
        {
            Program.restart();
        }

        private void error(string msg, string content)
        {
            // Prefixes every logged message with ECPY before passing it to AppError.
            AppError.error("ECPY " + msg, content);
        }

        /// <summary>
        /// Inverse of format_date's output: 01 - April - 2020 becomes 2020-04-01.
        /// </summary>
        private string reverse_format(string v)
        {
            DateTime _date = DateTime.ParseExact(v, "dd - MMMM - yyyy", System.Globalization.CultureInfo.InvariantCulture);
            return _date.ToString("yyyy-MM-dd");
        }

        /// <summary>
        /// Removes every U+0004 control character that is followed by a space; other text is
        /// returned unchanged.
        /// </summary>
        private string unicodeReplace(string value)
        {
            if (value.Contains("\u0004 "))
                return value.Replace("\u0004 ", "");
            else
                return value;
        }

        /// <summary>
        /// After unicodeReplace, wraps the value in single quotes and doubles any quote inside;
        /// e.g. ab'c becomes 'ab''c' and an empty string becomes ''.
        /// </summary>
        private string formatValues(string element)
        {
            element = unicodeReplace(element);
            return element != "" ? element.Contains("'") ? "'" + element.Replace("'", "''") + "'" : "'" + element + "'" : "'" + element + "'";
        }

        /// <summary>
        /// Serializes the zone as a JSON object whose id is the zone id and whose name is its
        /// display name.
        /// </summary>
        private string setup_time(TimeZoneInfo u_time)
        {
            JObject details = new JObject()
            {
                ["id"] = u_time.Id,
                ["name"] = u_time.DisplayName
            };

            return JsonConvert.SerializeObject(details);
        }
    }
}
