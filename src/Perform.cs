/*
 * Shows the signed-in user's name and lets them move company names from a list fetched from a
 * local Tally server into a second list. The constructor sets the colours and a file path under
 * the user profile; Perform_Load reads that file, styles and sizes the controls, then calls
 * GetCompanies. GetCompanies builds a request in the xmlString field, and UseWebRequest posts that
 * field and returns either the reply or an error document with a RESPONSE root. The add and remove
 * buttons work on the two list boxes, and the footer handlers switch the highlight between two
 * tabs.
 */
using MetroFramework.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;

namespace SolveVan
{
    public partial class Perform : MetroForm
    {
        public Perform()
        {
            InitializeComponent();
            // Combined with path in Perform_Load to form the full file location, so path must keep
            // its leading backslash.
            parent = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
            path = "\\.appdata\\.appkey.txt";
            _mBlue = Color.FromArgb(60, 171, 247);
            _mWhite = Color.FromArgb(255, 255, 255);
            _mShadow = Color.FromArgb(210, 211, 212);
            _mBlack = Color.FromArgb(0, 0, 0);
            // Every background that Perform_Load treats as plain page colour reads _mBack, so
            // changing this one value recolours all of them together.
            _mBack = _mWhite;
        }
        string parent = string.Empty;
        string path = string.Empty;
        string xmlString = string.Empty;
        string tallyPath = string.Empty;

        Color _mBlue;
        Color _mWhite;
        Color _mShadow;
        Color _mBlack;
        Color _mBack;
        int bott_width;
        int bott_height;
        string portNo = string.Empty;
        string responsefromServer = string.Empty;

        private void Perform_Load(object sender, EventArgs e)
        {
            bott_width = pf_bott_navigation.Width;
            bott_height = pf_bott_navigation.Height;
            // Throws if the file is missing or the text returned by NewDetails.remove is not JSON;
            // the title needs a data array whose first element has user_name.
            JObject res = JObject.Parse(NewDetails.remove(File.ReadAllText(parent + path)));
            mLbl_title.Text = res["data"][0]["user_name"].ToString();
            pf_pan_bg.BackColor = _mBack;
            pf_pan_up_ele.BackColor = _mBlue;

            pf_pan_header.BackColor = _mWhite;

            pf_pan_bott_container.BackColor = _mBlue;

            pf_bott_navigation.BackColor = _mBlue;
            pf_bott_add_comp.BackColor = _mBlue;
            pf_bott_logout.BackColor = _mWhite;


            mLbl_comp.ForeColor = _mWhite;

            lbl_avail.ForeColor = _mBlack;
            lbl_avail.BackColor = _mBack;

            lbl_new.ForeColor = _mBlack;
            lbl_new.BackColor = _mBack;


            pf_btn_add.BackColor = _mWhite;
            pf_btn_add.ForeColor = _mBlack;

            pf_btn_remove.BackColor = _mWhite;
            pf_btn_remove.ForeColor = _mBlack;



            // Splits the navigation strip evenly between the two tabs, for example a width of 776
            // gives 388 each; integer division drops the odd pixel.
            pf_bott_add_comp.Width = bott_width / 2;
            pf_bott_add_comp.Height = bott_height;

            pf_bott_logout.Width = bott_width / 2;
            pf_bott_logout.Height = bott_height;
            GetCompanies();
        }

        /// <summary>
        /// The label handlers repeat the panel handlers so a click on either the label or the panel
        /// around it gives the same highlight.
        /// </summary>
        private void mLbl_comp_Click(object sender, EventArgs e)
        {
            pf_bott_add_comp.BackColor = _mBlue;
            pf_bott_logout.BackColor = _mWhite;
            mLbl_comp.ForeColor = _mWhite;
            mLbl_logout.ForeColor = _mBlack;

        }

        private void mLbl_logout_Click(object sender, EventArgs e)
        {
            pf_bott_add_comp.BackColor = _mWhite;
            pf_bott_logout.BackColor = _mBlue;
            mLbl_comp.ForeColor = _mBlack;
            mLbl_logout.ForeColor = _mWhite;
        }
        private void pf_bott_add_comp_Click(object sender, EventArgs e)
        {
            pf_bott_add_comp.BackColor = _mBlue;
            pf_bott_logout.BackColor = _mWhite;
            mLbl_comp.ForeColor = _mWhite;
            mLbl_logout.ForeColor = _mBlack;

        }

        private void pf_bott_logout_Click(object sender, EventArgs e)
        {
            pf_bott_add_comp.BackColor = _mWhite;
            pf_bott_logout.BackColor = _mBlue;
            mLbl_comp.ForeColor = _mBlack;
            mLbl_logout.ForeColor = _mWhite;
        }
        /// <summary>
        /// Together with MouseLeave, this swaps the button between blue-on-white text and its
        /// normal white look while the pointer is over it.
        /// </summary>
        private void pf_btn_add_MouseHover(object sender, EventArgs e)
        {
            pf_btn_add.BackColor = _mBlue;
            pf_btn_add.ForeColor = _mWhite;

        }
        private void pf_btn_add_MouseLeave(object sender, EventArgs e)
        {
            pf_btn_add.BackColor = _mWhite;
            pf_btn_add.ForeColor = _mBlack;

        }

        private void pf_btn_remove_Click(object sender, EventArgs e)
        {
            // Both checks are needed because SelectedIndex below must be valid; the confirmation
            // form receives both lists and the index rather than the item.
            if (lstAvailCompanies.Items.Count > 0 && lstAvailCompanies.SelectedItem != null)
            {
                CompRemove confirm = new CompRemove("Alert!", "Are you sure, you want to remove " + lstAvailCompanies.SelectedItem?.ToString() + " and it's details ?",lstAvailCompanies.SelectedIndex, lstAvailCompanies,lstBoxCompanies);
                confirm.Show();

            }
            else
            {
                alert("Connot Proceed!", "No other Companies were Found.");
            }
        }

        private void alert(string p1, string p2)
        {
            AlertMessage alert2 = new AlertMessage(p1, p2);
            alert2.Show();
        }

        public void GetCompanies()
        {
            // The request writes to the xmlString field because UseWebRequest sends that field and
            // not its xml argument, so it must be set before the call.
            xmlString = @"<ENVELOPE><HEADER><TALLYREQUEST>ExportData</TALLYREQUEST></HEADER><BODY><EXPORTDATA><REQUESTDESC><REPORTNAME>ListOfCompanies</REPORTNAME><STATICVARIABLES><SVEXPORTFORMAT>$$SysName:XML</SVEXPORTFORMAT></STATICVARIABLES></REQUESTDESC></EXPORTDATA></BODY></ENVELOPE>";
            responsefromServer = UseWebRequest(xmlString);
            XmlDocument xd = new XmlDocument();
            // LoadXml throws on a reply that is not XML; a reply whose root is neither RESPONSE
            // nor ENVELOPE leaves both lists unchanged.
            xd.LoadXml(responsefromServer);
            JObject jObj = JObject.Parse(JsonConvert.SerializeXmlNode(xd));

            // A RESPONSE root is also what UseWebRequest returns on any exception, so connection
            // failures end here with the LINEERROR text.
            if (jObj.Property("RESPONSE") != null)
            {
                string error = jObj["RESPONSE"]["LINEERROR"].ToString().Replace("''", "");
                alert("Error Identified!", error);
                return;
            }
            if (jObj.Property("ENVELOPE") != null)
            {

                lstBoxCompanies.Text = "";
                lstBoxCompanies.Items.Clear();
                // Names are taken from the raw reply text with a regex rather than from the parsed
                // JSON, and a repeated name is added only once.
                foreach (Match m in Regex.Matches(responsefromServer, "<CompanyName>([^<]*)</CompanyName>", RegexOptions.IgnoreCase))
                {
                    if (!lstBoxCompanies.Items.Contains(m.Groups[1].Value))
                        lstBoxCompanies.Items.Add(m.Groups[1].Value.Trim());

                }
                if (lstBoxCompanies.Items.Count > 0)
                {
                    lstBoxCompanies.SelectedIndex = 0;
                }

                // These three entries, Company 0 to Company 2, are added after the first item is
                // selected, so they appear even when the reply holds no names.
                for (int i = 0; i < 3; i++)
                {
                    lstBoxCompanies.Items.Add("Company " + i.ToString());
                }
            }
        }

        public string UseWebRequest(string xml, bool toEntity = true)
        {
            responsefromServer = string.Empty;
            try
            {
                portNo = "9000";
                ServicePointManager.Expect100Continue = true;
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

                var httpWebRequest = (HttpWebRequest)WebRequest.Create(string.Format("http://{0}:{1}", NewDetails.default_host(), portNo));
                httpWebRequest.Method = "POST";
                httpWebRequest.ContentType = "application/x-www-form-urlencoded";

                StreamWriter httpWebStreamWriter = new StreamWriter(httpWebRequest.GetRequestStream());
                if (!toEntity)
                {
                    // With toEntity false, entity escapes in the field are turned back into
                    // characters before sending; the default true sends the text as it is.
                    xmlString = EntityConversion(xmlString, false);
                }
                httpWebStreamWriter.Write(xmlString);
                httpWebStreamWriter.Close();

                var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                var streamReader = new StreamReader(httpResponse.GetResponseStream());
                responsefromServer = streamReader.ReadToEnd();
            }
            catch (Exception ex)
            {
                // Any exception, whether on connect, write or read, is printed and replaced by a
                // fixed error document instead of being thrown.
                Console.Write(ex.ToString());
                return ("<RESPONSE><LINEERROR>Could not find Tally, Please Turn On Tally or Configure Port Number.</LINEERROR></RESPONSE>");
            }
            return responsefromServer;
        }




        public string EntityConversion(string importXml, bool toEntity = true)
        {
            if (toEntity)
            {
                // The ampersand is replaced first so the escapes added after it are not escaped
                // again; for example a<b&c becomes a&lt;b&amp;c.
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

        private void pf_btn_add_Click(object sender, EventArgs e)
        {
            // Adding is refused when no network is available, even though adding only changes the
            // list in the form.
            if (NetworkInterface.GetIsNetworkAvailable())
            {
                if (lstBoxCompanies.SelectedItem == null)
                {
                    return;
                }
                // Duplicates are found by comparing the item text exactly, so a name can appear
                // only once in the approved list.
                if (!lstAvailCompanies.Items.Contains(lstBoxCompanies.SelectedItem.ToString()))
                {
                    lstAvailCompanies.Items.Add(lstBoxCompanies.SelectedItem.ToString());

                }
                else
                {
                    alert("Blocked!", "This company has already added into your list.");
                }
            }
            else
            {
                alert("Connection Failed!", "You cannot add company at this time, Because of Network error.");
            }

        }

    }
}
