/*
 * Pulls company data from an XML export server on port 9000 and re-posts it as JSON to a set of
 * upload endpoints. When the form loads, GetCompanies asks the server for its company list and
 * fills the list box. Selecting a company, including the automatic selection of the first one,
 * calls start_executing. That method walks _mAPIS in order, fetches the matching export report
 * through xmlResponse and UseWebRequest, and hands the converted JSON to one send_ method per
 * endpoint. Each sender maps upper-cased, space-free element names onto model objects, accepts
 * both the single-object and array shapes that XML-to-JSON conversion produces, and posts through
 * go_to_server, some in fixed-size pages. The senders share the xmlString, responsefromServer,
 * response and comGuid fields, so calls must stay sequential.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SQLite;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace SolveVan
{
    /// <summary>
    /// Form that is both the user interface and the whole sync engine. Its fields carry request
    /// text, replies and the current company GUID from one method to the next, so one instance can
    /// run only one sync at a time, and methods must run in the order start_executing calls them.
    /// </summary>
    public class Progress : MetroFramework.Forms.MetroForm
    {
        public string logFile;
        public System.Text.StringBuilder sb;
        #region Fields
        private string[] _tasks = new string[]{
                "ExpDebtorsJson" , "ExpCreditorJson" ,"ExpItemJson","ExpAssetJson","ExpTrialBalJson",
                "ExpVoucherTypeJson" , "ExpVoucherJson","ExpVchBalJson"
            };
        /// <summary>
        /// Request envelope about to be sent. GetCompanies and xmlResponse assign it, and
        /// UseWebRequest writes this field's text to the request stream, so it has to be assigned
        /// before each call to UseWebRequest.
        /// </summary>
        private string xmlString = string.Empty;
        private string tallyPath = string.Empty;
        /// <summary>
        /// Set to 9000 at the start of every UseWebRequest call, so any value assigned elsewhere is
        /// overwritten before it is used in a URL.
        /// </summary>
        private string portNo = string.Empty;
        /// <summary>
        /// Last raw reply from the export server. UseWebRequest empties it at the start of each
        /// call and stores the body on success, and GetCompanies runs its company-name regex over
        /// this text.
        /// </summary>
        private string responsefromServer = string.Empty;
        private string csvfolder = string.Empty;
        private string csvfile = string.Empty;
        private string strConnString = string.Empty;
        private string sql_select = string.Empty;
        /// <summary>
        /// GUID of the company being uploaded, read from the export's COMPANY element. Most senders
        /// overwrite it from their own report before posting, but send_sd only reads it, so send_sd
        /// depends on send_company, first in _mAPIS, having set it earlier in the same run. Nothing
        /// clears it between runs, so a failed read leaves the previous value in place.
        /// </summary>
        private string comGuid = string.Empty;
        /// <summary>
        /// Body of the most recent upload reply from go_to_server. Each sender overwrites it and
        /// parses it only to check the reply's shape.
        /// </summary>
        private string response = string.Empty;
        /// <summary>
        /// Display text of the selected list-box item, set by the selection handler and passed on
        /// to start_executing as the company to export.
        /// </summary>
        private string company_name = string.Empty;
        public string xlstrConnString = string.Empty;
        /// <summary>
        /// Common prefix for every upload endpoint. Each sender appends one endpoint name, either
        /// from _mAPIS or as a literal, so changing this value moves every upload at once.
        /// </summary>
        private string _base_url = "http://192.168.1.2/apitest/index.php/api/v1/";
        /// <summary>
        /// Endpoint names in the order start_executing visits them, and the order matters:
        /// put_company_info comes first because send_company sets comGuid, which the
        /// put_customer_info sender uses without reading COMPANY itself. Each of these twelve names
        /// has a matching case in start_executing. A name added without a case falls to the default
        /// branch and is skipped.
        /// </summary>
        private string[] _mAPIS = new string[]{
                "put_company_info" , "put_customer_info" ,"put_customer_group","put_sundry_creditors","put_sundry_creditors_group",
                "put_items_info","put_item_group","put_trial_balance_group_info","put_grouping","vch_type",
                "put_sales_voucher_info","put_voucher_info"
            };
        private List<string> notOpenComList = new List<string>();
        public string TallyLicence = "YOUR_TALLY_LICENCE";
        #endregion

        #region Initializers
        /// <summary>
        /// The constructor only builds the controls. The company list is fetched later by the Load
        /// handler, so no network work happens while the form object is being constructed.
        /// </summary>
        public Progress()
        {
            // Creates the list box, progress bar and status label and wires the Load and
            // SelectedIndexChanged handlers. Every method that touches those controls depends on
            // this call having run first.
            InitializeComponent();

        }
        #endregion


        #region Event Handlers
        /// <summary>
        /// Bound to the form's Load event, which fires before the form is first shown. GetCompanies
        /// ends by selecting the first company, and that selection starts start_executing, so the
        /// first company's complete upload runs synchronously inside this handler, before the
        /// window appears.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            GetCompanies();
        }


        /// <summary>
        /// Escapes the five XML special characters when toEntity is true and unescapes them when it
        /// is false, using plain string replacement. When escaping, &amp; is replaced first so that
        /// the &amp; inside entities added by later steps is not escaped again: "A&amp;B &lt;X&gt;"
        /// becomes "A&amp;amp;B &amp;lt;X&amp;gt;". xmlResponse uses this to place a company name
        /// inside SVCURRENTCOMPANY without breaking the request XML, and UseWebRequest uses the
        /// false direction on the body.
        /// </summary>
        public string EntityConversion(string importXml, bool toEntity = true)
        {
            if (toEntity)
            {
                // This replacement has to stay first; moved after the others, it would turn the
                // &lt; produced below into &amp;lt;.
                importXml = importXml.Replace("&", "&amp;");
                importXml = importXml.Replace("\"", "&quot;");
                importXml = importXml.Replace("'", "&apos;");
                importXml = importXml.Replace(">", "&gt;");
                importXml = importXml.Replace("<", "&lt;");
                return importXml;
            }
            else
            {
                importXml = importXml.Replace("&amp;", "&");
                importXml = importXml.Replace("&quot;", "\"");
                importXml = importXml.Replace("&apos;", "'");
                importXml = importXml.Replace("&gt;", ">");
                importXml = importXml.Replace("&lt;", "<");
                return importXml;
            }
        }

        /// <summary>
        /// Asks the export server for its ListOfCompanies report and fills lstBoxCompanies. The
        /// reply is converted to JSON only to see which root element came back: RESPONSE means an
        /// error text to show, and ENVELOPE means success. The names themselves are then taken with
        /// a regex straight from the raw reply text. With any other root, the only visible change
        /// is that the status label becomes visible.
        /// </summary>
        public void GetCompanies()
        {
            // This request carries no SVCURRENTCOMPANY element, unlike the ones built in
            // xmlResponse, so it is not tied to any company. It is stored in the field because
            // UseWebRequest sends the field.
            this.xmlString = "<ENVELOPE>" +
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
            // Returns either the server's reply or UseWebRequest's fallback document and does not
            // throw, so transport failures reach the RESPONSE check below as ordinary XML.
            this.responsefromServer = this.UseWebRequest(xmlString);

            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            // LoadXml needs well-formed XML with a single root element. A reply that fails this
            // throws here, and nothing in this method catches it.
            doc.LoadXml(this.responsefromServer);

            // SerializeXmlNode wraps the content under a property named after the root element, so
            // checking for a RESPONSE or an ENVELOPE property tells which kind of document
            // arrived.
            Newtonsoft.Json.Linq.JObject jsonObj = Newtonsoft.Json.Linq.JObject.Parse(Newtonsoft.Json.JsonConvert.SerializeXmlNode(doc));
            txt_p_status.Visible = true;
            // The fallback document built by UseWebRequest has a RESPONSE root, so an unreachable
            // server lands in this branch and its LINEERROR text becomes the status.
            if (jsonObj.Property("RESPONSE") != null)
            {
                // LINEERROR holds the error text. Every pair of adjacent single quotes is removed
                // from it before it is shown in the status label.
                string lineError = jsonObj["RESPONSE"]["LINEERROR"].ToString().Replace("''", "");
                this.txt_p_status.Text = lineError.ToString();
            }
            else if (jsonObj.Property("ENVELOPE") != null)
            {
                // The marquee progress bar is shown here. The only place that hides it again is
                // the end of start_executing, after a whole upload run.
                this.txt_p_status.Text = "Progressing...";
                this.m_progress.Visible = true;
                this.lstBoxCompanies.Text = "";
                // The list is cleared before refilling, so calling this method again replaces the
                // names instead of appending a second copy.
                this.lstBoxCompanies.Items.Clear();
                // Names are read with a case-insensitive regex over the raw reply text rather than
                // from the JSON. Group 1 of each match is the text between the CompanyName tags,
                // and it stops at the first '<'.
                foreach (System.Text.RegularExpressions.Match match in System.Text.RegularExpressions.Regex.Matches(responsefromServer, "<CompanyName>([^<]*)</CompanyName>", System.Text.RegularExpressions.RegexOptions.IgnoreCase))
                {
                    // Duplicates are detected by comparing the untrimmed match with items already
                    // added, while the items themselves are stored trimmed.
                    if (!this.lstBoxCompanies.Items.Contains(match.Groups[1].Value))
                    {
                        this.lstBoxCompanies.Items.Add(match.Groups[1].Value.Trim());
                    }
                }

                if (this.lstBoxCompanies.Items.Count > 0)
                {
                    // Setting the index raises SelectedIndexChanged, so this line is what starts
                    // the upload of the first company. When no names were found nothing is
                    // selected and no upload starts.
                    this.lstBoxCompanies.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Posts the xmlString field to the export server at NewDetails.default_host() on port 9000
        /// and returns the reply text. When toEntity is false, the field is first unescaped with
        /// EntityConversion and the result is stored back into the field. Any exception, whether
        /// from connecting, writing or reading, is written to the console and replaced by a small
        /// RESPONSE document whose LINEERROR reports the server as not found. This method therefore
        /// never throws.
        /// </summary>
        public string UseWebRequest(string xml, bool toEntity = true)
        {
            responsefromServer = string.Empty;
            try
            {
                this.portNo = "9000";
                System.Net.ServicePointManager.Expect100Continue = true;
                // ServicePointManager settings are process-wide, so these also apply to
                // go_to_server and to any other HttpWebRequest in the process, not only to this
                // call.
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls | System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;
                // The URL is rebuilt on every call, so a change in the host returned by
                // NewDetails.default_host() takes effect on the next request.
                System.Net.HttpWebRequest httpWebRequest = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(string.Format("http://{0}:{1}", NewDetails.default_host(), this.portNo));
                httpWebRequest.Method = "POST";
                httpWebRequest.ContentType = "application/x-www-form-urlencoded";
                System.IO.StreamWriter streamWriter = new System.IO.StreamWriter(httpWebRequest.GetRequestStream());
                // Only the false case alters the body. With the default true, the field is sent
                // exactly as the caller built it, with values already escaped there.
                if (!toEntity)
                {
                    this.xmlString = this.EntityConversion(this.xmlString, false);
                }
                streamWriter.Write(this.xmlString);
                // Closing the writer completes the request body. GetResponse on the next line
                // sends the request and waits for the reply, so it must come after this.
                streamWriter.Close();
                System.IO.StreamReader streamReader = new System.IO.StreamReader((httpWebRequest.GetResponse() as System.Net.HttpWebResponse).GetResponseStream());
                this.responsefromServer = streamReader.ReadToEnd();
            }
            catch (Exception exception)
            {
                System.Console.Write(exception.ToString());
                // The fallback has a RESPONSE root, so GetCompanies shows its LINEERROR.
                // xmlResponse wraps it in ENVELOPE like any other reply, which leaves a RESPONSE
                // property and no COMPANY property for the senders to read.
                return "<RESPONSE>" +
                                    "<LINEERROR>Could not find Tally, Please Turn On Tally or Configure Port Number</LINEERROR>" +
                                "</RESPONSE>";
            }
            return this.responsefromServer;
        }


        #endregion

        /// <summary>
        /// Uploads one company. For each endpoint name in _mAPIS, it requests the export report
        /// named in that case (xmlResponse prefixes it with "TS "), converts it to JSON and passes
        /// it, with the full endpoint URL, to the matching sender. Reports are fetched again for
        /// every endpoint: ExpDebtorsJson three times, and ExpCreditorJson and ExpItemJson twice
        /// each. Everything runs synchronously on the UI thread.
        /// </summary>
        private void start_executing(string company)
        {
            for (int api_index = 0; api_index < _mAPIS.Length; api_index++)
            {
                // This empty object is always replaced by the xmlResponse result before it is
                // used, because every name in _mAPIS has a case.
                Newtonsoft.Json.Linq.JObject _mXMLResult = new Newtonsoft.Json.Linq.JObject();
                switch (_mAPIS[api_index])
                {
                    case "put_company_info":
                        // Company details come from the debtors report. send_company reads its
                        // COMPANY element and sets comGuid for the senders that follow.
                        _mXMLResult = xmlResponse("ExpDebtorsJson", company);
                        send_company(_mXMLResult, _base_url + _mAPIS[api_index]);
                        break;

                    case "put_customer_info":
                        // send_sd uses the comGuid left by the previous step instead of reading
                        // COMPANY from this report.
                        _mXMLResult = xmlResponse("ExpDebtorsJson", company);
                        send_sd(_mXMLResult, _base_url + _mAPIS[api_index]);
                        break;

                    case "put_customer_group":
                        _mXMLResult = xmlResponse("ExpDebtorsJson", company);
                        send_sdg(_mXMLResult, _base_url + _mAPIS[api_index]);
                        break;

                    case "put_sundry_creditors":
                        _mXMLResult = xmlResponse("ExpCreditorJson", company);
                        send_sc(_mXMLResult, _base_url + _mAPIS[api_index]);
                        break;

                    case "put_sundry_creditors_group":
                        _mXMLResult = xmlResponse("ExpCreditorJson", company);
                        send_scg(_mXMLResult, _base_url + _mAPIS[api_index]);
                        break;

                    case "put_items_info":
                        _mXMLResult = xmlResponse("ExpItemJson", company);
                        send_i(_mXMLResult, _base_url + _mAPIS[api_index]);
                        break;

                    case "put_item_group":
                        _mXMLResult = xmlResponse("ExpItemJson", company);
                        send_ig(_mXMLResult, _base_url + _mAPIS[api_index]);
                        break;

                    // put_grouping comes after put_trial_balance_group_info in _mAPIS even though
                    // its case is written first here. The array order, not the case order, decides
                    // when each upload runs.
                    case "put_grouping":
                        _mXMLResult = xmlResponse("ExpAssetJson", company);
                        send_ass(_mXMLResult, _base_url + _mAPIS[api_index]);
                        break;

                    case "put_trial_balance_group_info":
                        _mXMLResult = xmlResponse("ExpTrialBalJson", company);
                        send_trial(_mXMLResult, _base_url + _mAPIS[api_index]);
                        break;

                    case "vch_type":
                        _mXMLResult = xmlResponse("ExpVoucherTypeJson", company);
                        send_v_type(_mXMLResult, _base_url + _mAPIS[api_index]);
                        break;

                    case "put_sales_voucher_info":
                        // Sales vouchers are sent in pages of 100 by send_sales' helper, so this
                        // single step can make several requests.
                        _mXMLResult = xmlResponse("ExpVoucherJson", company);
                        send_sales(_mXMLResult, _base_url + _mAPIS[api_index]);
                        break;

                    case "put_voucher_info":
                        _mXMLResult = xmlResponse("ExpVchBalJson", company);
                        send_v_info(_mXMLResult, _base_url + _mAPIS[api_index]);
                        break;

                    default:
                        break;
                }
            }
            // Reached after the last sender returns. An exception that escapes any sender skips
            // these lines, which leaves the progress bar visible and the status text unchanged.
            this.m_progress.Visible = false;
            this.txt_p_status.Text = "Done";
        }

        

     
        /// <summary>
        /// Uploads outstanding bills from the ExpVchBalJson report. It reads the company GUID, then
        /// handles RECEIVABLE and PAYABLES separately. Each can hold one party, which arrives as an
        /// object, or several, which arrive as an array. A single party goes to import_vouchers_obj
        /// and a list goes to the paged import_vouchers. Both of them post to put_voucher_info
        /// themselves.
        /// </summary>
        private void send_v_info(Newtonsoft.Json.Linq.JObject _mXMLResult, string p)
        {
            // Every lookup key in this class is built as literal.ToUpper().Replace(" ", ""), so
            // "Company" reads COMPANY and "Party Name" reads PARTYNAME. Property() and the indexer
            // match names case-sensitively. A guarded read of a missing element therefore yields
            // empty text, while an unguarded read such as this one throws NullReferenceException.
            comGuid = _mXMLResult["Company".ToUpper().Replace(" ", "")]["guid".ToUpper().Replace(" ", "")].ToString();
            if ((_mXMLResult.Property("Receivable".ToUpper().Replace(" ", ""))) != null)
            {
                // Re-parsing the token's text gives an independent copy whose runtime type, object
                // or array, shows whether the XML held one party or several.
                Newtonsoft.Json.Linq.JToken _mParse = Newtonsoft.Json.Linq.JToken.Parse(_mXMLResult["Receivable".ToUpper().Replace(" ", "")].ToString());
                if (_mParse is Newtonsoft.Json.Linq.JObject)
                {
                    Newtonsoft.Json.Linq.JObject _mParseObj = _mParse as Newtonsoft.Json.Linq.JObject;
                    // A lone party is posted in one request, with no paging.
                    import_vouchers_obj(_mParseObj, "Receivable");
                }
                else if (_mParse is Newtonsoft.Json.Linq.JArray)
                {
                    Newtonsoft.Json.Linq.JArray _mParseArray = _mParse as Newtonsoft.Json.Linq.JArray;
                    // Paging starts at index 0, and import_vouchers then calls itself for each
                    // following page.
                    import_vouchers(0, _mParseArray, "Receivable");
                }
            }

            // PAYABLES is checked independently of RECEIVABLE, so a report that contains both
            // sends both groups.
            if ((_mXMLResult.Property("Payables".ToUpper().Replace(" ", ""))) != null)
            {
                Newtonsoft.Json.Linq.JToken _mParse = Newtonsoft.Json.Linq.JToken.Parse(_mXMLResult["Payables".ToUpper().Replace(" ", "")].ToString());
                if (_mParse is Newtonsoft.Json.Linq.JObject)
                {
                    Newtonsoft.Json.Linq.JObject _mParseObj = _mParse as Newtonsoft.Json.Linq.JObject;
                    import_vouchers_obj(_mParseObj, "Payables");
                }
                else
                {
                    Newtonsoft.Json.Linq.JArray _mParseArray = (Newtonsoft.Json.Linq.JArray)_mParse;
                    import_vouchers(0, _mParseArray, "Payables");
                }
            }
            else
            {
                MessageBox.Show("No pending bills found");
            }
        }

        /// <summary>
        /// Builds and posts a payload with one party for put_voucher_info. The party gets its name
        /// and bills only when it has a BILLS element, and the bills may be one object or an array,
        /// mapped by getBills_obj or getBills. The party entry is added to details whether or not
        /// BILLS was present. The company GUID comes from comGuid as set by send_v_info.
        /// </summary>
        private void import_vouchers_obj(Newtonsoft.Json.Linq.JObject _mParseObj, string p2)
        {
            List<CustomerInfo> customerList = new List<CustomerInfo>();
            List<string> error = new List<string>();
            Newtonsoft.Json.Linq.JObject _mParse = _mParseObj;
            CustomerInfo customer = new CustomerInfo();
            if (_mParse.Property("Bills".ToUpper().Replace(" ", "")) != null)
            {
                customer.party_name = _mParse.Property("Party Name".ToUpper().Replace(" ", "")) != null ? _mParse["Party Name".ToUpper().Replace(" ", "")].ToString() : "";
                // BILLS follows the same one-or-many rule as the parties: one bill gives an
                // object, several give an array.
                Newtonsoft.Json.Linq.JToken bills = Newtonsoft.Json.Linq.JToken.Parse(_mParse["Bills".ToUpper().Replace(" ", "")].ToString());
                if (bills is Newtonsoft.Json.Linq.JObject)
                {
                    customer.bills = getBills_obj(bills as Newtonsoft.Json.Linq.JObject);
                }
                else if (bills is Newtonsoft.Json.Linq.JArray)
                {
                    customer.bills = getBills(bills as Newtonsoft.Json.Linq.JArray);
                }
            }
            else
            {
                error.Add(_mParse["Party Name".ToUpper().Replace(" ", "")].ToString());
            }
            // Added even when BILLS was absent, so such a party appears in details with neither a
            // name nor bills set.
            customerList.Add(customer);
            // Payload shape shared by the voucher uploads: the two keys, the details array of
            // parties, comGuid and a fixed user id.
            var customerObj = new
            {
                server_key = NewDetails._mapi_key,
                client_key = "YOUR_CLIENT_KEY",
                details = customerList.ToArray(),
                company_guid = comGuid,
                user_id = "12457898653"
            };

            MessageBox.Show(Newtonsoft.Json.JsonConvert.SerializeObject(customerObj));
            try
            {
                // The endpoint is fixed to put_voucher_info here rather than taken from the
                // caller.
                response = go_to_server(_base_url + "put_voucher_info", Newtonsoft.Json.JsonConvert.SerializeObject(customerObj).ToString());
                // Parsing the reply and casting its data member serves as the success check. A
                // reply that is not a JSON object, including the exception text that go_to_server
                // returns after a WebException, throws into the catch below. A missing data member
                // casts to null without throwing, and a data member that is not an array throws
                // InvalidCastException.
                Newtonsoft.Json.Linq.JArray result = (Newtonsoft.Json.Linq.JArray)Newtonsoft.Json.Linq.JObject.Parse(response)["data"];
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Maps one bill object to a VoucherModel and returns it as a one-element array. This
        /// covers the case where the XML held exactly one bill; getBills covers several. Both
        /// return Array, so either result can be stored in the same CustomerInfo.bills field.
        /// </summary>
        private Array getBills_obj(Newtonsoft.Json.Linq.JObject jObject)
        {
            List<VoucherModel> bills_list = new List<VoucherModel>();
            var mCus_child = jObject;
            // Every field falls back to empty text when its element is missing. BILLNUMBER maps to
            // bill_no and PENDINGAMOUNT to pending_balance. type comes from the sign of the
            // opening balance: "-1500.00" gives Receivable, "2000.00" or "0" gives Payable, and a
            // missing OPENINGBALANCE gives empty text.
            VoucherModel bills = new VoucherModel
            {
                bill_date = mCus_child.Property("Bill Date".ToUpper().Replace(" ", "")) != null ? mCus_child["Bill Date".ToUpper().Replace(" ", "")].ToString() : "",
                bill_no = mCus_child.Property("Bill Number".ToUpper().Replace(" ", "")) != null ? mCus_child["Bill Number".ToUpper().Replace(" ", "")].ToString() : "",
                opening_balance = mCus_child.Property("Opening Balance".ToUpper().Replace(" ", "")) != null ? mCus_child["Opening Balance".ToUpper().Replace(" ", "")].ToString() : "",
                pending_balance = mCus_child.Property("Pending Amount".ToUpper().Replace(" ", "")) != null ? mCus_child["Pending Amount".ToUpper().Replace(" ", "")].ToString() : "",
                due_date = mCus_child.Property("Due Date".ToUpper().Replace(" ", "")) != null ? mCus_child["Due Date".ToUpper().Replace(" ", "")].ToString() : "",
                type = mCus_child.Property("Opening Balance".ToUpper().Replace(" ", "")) != null ? (mCus_child["Opening Balance".ToUpper().Replace(" ", "")].ToString().StartsWith("-") ? "Receivable" : "Payable") : "",
                vch_type = mCus_child.Property("Vch Type".ToUpper().Replace(" ", "")) != null ? mCus_child["Vch Type".ToUpper().Replace(" ", "")].ToString() : "",
                is_advance = mCus_child.Property("Is Advance".ToUpper().Replace(" ", "")) != null ? mCus_child["Is Advance".ToUpper().Replace(" ", "")].ToString() : "",
            };
            bills_list.Add(bills);
            return bills_list.ToArray();
        }

        /// <summary>
        /// Posts parties from an array in pages of 50 and calls itself for the next page after each
        /// successful post. With 120 parties, index 0 sends 0–49, 50 sends 50–99, 100 sends
        /// 100–119, and the call with 150 does nothing because 150 is not below 120. An empty array
        /// sends nothing. A failed post is shown in a message box and stops the remaining pages,
        /// because the recursive call sits inside the try.
        /// </summary>
        private void import_vouchers(int _index, Newtonsoft.Json.Linq.JArray _mParseArray, string type)
        {
            List<CustomerInfo> customerList = new List<CustomerInfo>();
            List<string> error = new List<string>();
            int USER_PAGE_LIMIT = 50;
            int DB_COUNT = _mParseArray.Count;

            // _MAX_ALLOWED is the exclusive end of this page, clamped to the array length. For
            // _index 100 with 120 parties it is min(150, 120) = 120.
            int _MAX_ALLOWED = (_index + USER_PAGE_LIMIT) > DB_COUNT ? DB_COUNT : (_index + USER_PAGE_LIMIT);
            if (_index < DB_COUNT)
            {
                for (int parent_index = _index; parent_index < _MAX_ALLOWED; parent_index++)
                {
                    // Elements are read by position and cast, so each party entry has to be an
                    // object.
                    Newtonsoft.Json.Linq.JObject _mParse = (Newtonsoft.Json.Linq.JObject)_mParseArray[parent_index];
                    CustomerInfo customer = new CustomerInfo();
                    if (_mParse.Property("Bills".ToUpper().Replace(" ", "")) != null)
                    {
                        customer.party_name = _mParse.Property("Party Name".ToUpper().Replace(" ", "")) != null ? _mParse["Party Name".ToUpper().Replace(" ", "")].ToString() : "";
                        // As in import_vouchers_obj, one bill arrives as an object and several as
                        // an array.
                        Newtonsoft.Json.Linq.JToken bills = Newtonsoft.Json.Linq.JToken.Parse(_mParse["Bills".ToUpper().Replace(" ", "")].ToString());
                        if (bills is Newtonsoft.Json.Linq.JObject)
                        {
                            customer.bills = getBills_obj(bills as Newtonsoft.Json.Linq.JObject);
                        }
                        else if (bills is Newtonsoft.Json.Linq.JArray)
                        {
                            customer.bills = getBills(bills as Newtonsoft.Json.Linq.JArray);
                        }
                    }
                    else
                    {
                        error.Add(_mParse["Party Name".ToUpper().Replace(" ", "")].ToString());
                    }
                    // Added whether or not BILLS was present, the same rule import_vouchers_obj
                    // follows.
                    customerList.Add(customer);
                }
                // A new payload is built for each page, so details holds only this page's parties.
                // company_guid is the same comGuid value on every page.
                var customerObj = new
                {
                    server_key = NewDetails._mapi_key,
                    client_key = "YOUR_CLIENT_KEY",
                    details = customerList.ToArray(),
                    company_guid = comGuid,
                    user_id = "12457898653"
                };
                try
                {
                    response = go_to_server(_base_url + "put_voucher_info", Newtonsoft.Json.JsonConvert.SerializeObject(customerObj).ToString());
                    Newtonsoft.Json.Linq.JArray result = (Newtonsoft.Json.Linq.JArray)Newtonsoft.Json.Linq.JObject.Parse(response)["data"];
                    // The step of 50 must equal USER_PAGE_LIMIT. If the two differ, pages either
                    // overlap or skip parties.
                    import_vouchers(_index + 50, _mParseArray, type);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.ToString());
                }
            }
        }

        /// <summary>
        /// Maps each bill object in the array to a VoucherModel using the same field rules as
        /// getBills_obj. Children&lt;JObject&gt;() yields only object elements, so a string or null
        /// entry in the array is skipped instead of causing an error.
        /// </summary>
        private Array getBills(Newtonsoft.Json.Linq.JArray _mVoucherArray)
        {
            List<VoucherModel> bills_list = new List<VoucherModel>();
            foreach (Newtonsoft.Json.Linq.JObject mCus_childRaw in _mVoucherArray.Children<Newtonsoft.Json.Linq.JObject>())
            {
                var mCus_child = mCus_childRaw;
                // Same mapping and sign rule as getBills_obj: an OPENINGBALANCE starting with '-'
                // marks the bill Receivable, and any other value that is present marks it Payable.
                VoucherModel bills = new VoucherModel
                {
                    bill_date = mCus_childRaw.Property("Bill Date".ToUpper().Replace(" ", "")) != null ? mCus_child["Bill Date".ToUpper().Replace(" ", "")].ToString() : "",
                    bill_no = mCus_childRaw.Property("Bill Number".ToUpper().Replace(" ", "")) != null ? mCus_child["Bill Number".ToUpper().Replace(" ", "")].ToString() : "",
                    opening_balance = mCus_childRaw.Property("Opening Balance".ToUpper().Replace(" ", "")) != null ? mCus_child["Opening Balance".ToUpper().Replace(" ", "")].ToString() : "",
                    pending_balance = mCus_childRaw.Property("Pending Amount".ToUpper().Replace(" ", "")) != null ? mCus_child["Pending Amount".ToUpper().Replace(" ", "")].ToString() : "",
                    due_date = mCus_childRaw.Property("Due Date".ToUpper().Replace(" ", "")) != null ? mCus_child["Due Date".ToUpper().Replace(" ", "")].ToString() : "",
                    type = mCus_childRaw.Property("Opening Balance".ToUpper().Replace(" ", "")) != null ? ((mCus_child["Opening Balance".ToUpper().Replace(" ", "")].ToString().StartsWith("-")) ? "Receivable" : "Payable") : "",
                    vch_type = mCus_childRaw.Property("Vch Type".ToUpper().Replace(" ", "")) != null ? mCus_child["Vch Type".ToUpper().Replace(" ", "")].ToString() : "",
                    is_advance = mCus_childRaw.Property("Is Advance".ToUpper().Replace(" ", "")) != null ? mCus_child["Is Advance".ToUpper().Replace(" ", "")].ToString() : "",
                };
                bills_list.Add(bills);
            }
            return bills_list.ToArray();
        }

        /// <summary>
        /// Uploads sales vouchers from the ExpVoucherJson report. It stores the company GUID, then
        /// sends a VOUCHER array through the paged sales_voucher_info_array starting at 0, or a
        /// single VOUCHER object through sales_voucher_info_obj. Both helpers post to
        /// put_sales_voucher_info themselves and use the comGuid stored here.
        /// </summary>
        private void send_sales(Newtonsoft.Json.Linq.JObject _mXMLResult, string p)
        {
            this.comGuid = _mXMLResult["Company".ToUpper().Replace(" ", "")]["guid".ToUpper().Replace(" ", "")].ToString();

            // Only the array and object shapes are handled. A VOUCHER holding any other kind of
            // token sends nothing.
            Newtonsoft.Json.Linq.JToken _mParse = Newtonsoft.Json.Linq.JToken.Parse(_mXMLResult["Voucher".ToUpper().Replace(" ", "")].ToString());
            if (_mParse is Newtonsoft.Json.Linq.JArray)
            {
                Newtonsoft.Json.Linq.JArray _mParseArray = _mParse as Newtonsoft.Json.Linq.JArray;
                sales_voucher_info_array(_mParseArray, 0);
            }
            else if (_mParse is Newtonsoft.Json.Linq.JObject)
            {
                sales_voucher_info_obj(_mParse as Newtonsoft.Json.Linq.JObject);
            }
        }

        /// <summary>
        /// Builds a payload with one voucher: the header fields, then item lines from ITEMDETAILS
        /// and ledger lines from LEDGERDETAILS, each of which may be one object or an array. The
        /// voucher's VCHPARENT is passed down so that every item line carries it as vch_type.
        /// </summary>
        private void sales_voucher_info_obj(Newtonsoft.Json.Linq.JObject jObject)
        {
            List<Sales_List> sales_list = new List<Sales_List>();
            var mCus_child = jObject;
            // Header fields default to empty text when missing. AMOUNT maps to amt, VCHTYPE to
            // voucher_type and VCHPARENT to vouc_parent.
            Sales_List sales = new Sales_List
            {
                voucher_no = mCus_child.Property("VoucherNo".ToUpper().Replace(" ", "")) != null ? mCus_child["VoucherNo".ToUpper().Replace(" ", "")].ToString() : "",
                date = mCus_child.Property("Date".ToUpper().Replace(" ", "")) != null ? mCus_child["Date".ToUpper().Replace(" ", "")].ToString() : "",
                voucher_type = mCus_child.Property("VchType".ToUpper().Replace(" ", "")) != null ? mCus_child["VchType".ToUpper().Replace(" ", "")].ToString() : "",
                vouc_parent = mCus_child.Property("VchParent".ToUpper().Replace(" ", "")) != null ? mCus_child["VchParent".ToUpper().Replace(" ", "")].ToString() : "",
                party = mCus_child.Property("Party".ToUpper().Replace(" ", "")) != null ? mCus_child["Party".ToUpper().Replace(" ", "")].ToString() : "",
                amt = mCus_child.Property("Amount".ToUpper().Replace(" ", "")) != null ? mCus_child["Amount".ToUpper().Replace(" ", "")].ToString() : "",
                master_id = mCus_child.Property("MasterId".ToUpper().Replace(" ", "")) != null ? mCus_child["MasterId".ToUpper().Replace(" ", "")].ToString() : "",
                voucher_id = mCus_child.Property("VoucherId".ToUpper().Replace(" ", "")) != null ? mCus_child["VoucherId".ToUpper().Replace(" ", "")].ToString() : "",
            };
            if ((mCus_child.Property("Item Details".ToUpper().Replace(" ", ""))) != null)
            {
                Newtonsoft.Json.Linq.JToken item_details = Newtonsoft.Json.Linq.JToken.Parse(mCus_child["Item Details".ToUpper().Replace(" ", "")].ToString());
                if (item_details is Newtonsoft.Json.Linq.JArray)
                {
                    // VCHPARENT is looked up again here so that the items get the same value the
                    // header stored in vouc_parent, or empty text when it is missing.
                    sales.item_details = getItems(item_details as Newtonsoft.Json.Linq.JArray, mCus_child.Property("VchParent".ToUpper().Replace(" ", "")) != null ? ((mCus_child["VchParent".ToUpper().Replace(" ", "")]).ToString()) : "");
                }
                else if (item_details is Newtonsoft.Json.Linq.JObject)
                {
                    sales.item_details = getItemsObj(item_details as Newtonsoft.Json.Linq.JObject, mCus_child.Property("VchParent".ToUpper().Replace(" ", "")) != null ? ((mCus_child["VchParent".ToUpper().Replace(" ", "")]).ToString()) : "");
                }
            }

            if ((mCus_child.Property("Ledger Details".ToUpper().Replace(" ", ""))) != null)
            {
                Newtonsoft.Json.Linq.JToken ledger_details = Newtonsoft.Json.Linq.JToken.Parse(mCus_child["Ledger Details".ToUpper().Replace(" ", "")].ToString());
                if (ledger_details is Newtonsoft.Json.Linq.JArray)
                {
                    // The shape test uses the re-parsed copy, but the cast reads the original
                    // token. Both have the same type, so the cast always matches the branch taken.
                    sales.ledger_details = getLedger((Newtonsoft.Json.Linq.JArray)mCus_child["Ledger Details".ToUpper().Replace(" ", "")]);
                }
                else if (ledger_details is Newtonsoft.Json.Linq.JObject)
                {
                    sales.ledger_details = getLedger_Obj((Newtonsoft.Json.Linq.JObject)mCus_child["Ledger Details".ToUpper().Replace(" ", "")]);
                }
            }
            sales_list.Add(sales);
            // last_alter_id is a fixed literal in every sales payload rather than a value read
            // from the voucher. Unlike the other uploads, this payload has no user_id.
            var salesObj = new
            {
                last_alter_id = "1234567890",
                server_key = NewDetails._mapi_key,
                client_key = "YOUR_CLIENT_KEY",
                company_guid = this.comGuid,
                details = sales_list.ToArray(),
            };
            try
            {
                response = go_to_server(_base_url + "put_sales_voucher_info", Newtonsoft.Json.JsonConvert.SerializeObject(salesObj).ToString());
                // The same reply-shape check used by the other uploads. Failures here or inside
                // go_to_server reach the message box below.
                Newtonsoft.Json.Linq.JArray result = (Newtonsoft.Json.Linq.JArray)Newtonsoft.Json.Linq.JObject.Parse(response)["data"];
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Sends vouchers in pages of 100. Each call maps vouchers from _index up to _MAX_ALLOWED,
        /// posts them, and, if the post and its check succeed, calls itself with _MAX_ALLOWED as
        /// the new start. With 250 vouchers the starts are 0, 100 and 200, sending 100, 100 and 50,
        /// and the call starting at 250 sends nothing. A failed page stops all later pages.
        /// </summary>
        private void sales_voucher_info_array(Newtonsoft.Json.Linq.JArray _mArray, int _index)
        {
            List<Sales_List> sales_list = new List<Sales_List>();
            int USER_PAGE_LIMIT = 100;
            // Enumerable.Count over the array's tokens, which gives the same value as the Count
            // property.
            int DB_COUNT = _mArray.Count();

            int _MAX_ALLOWED = (_index + USER_PAGE_LIMIT) > DB_COUNT ? DB_COUNT : (_index + USER_PAGE_LIMIT);


            if (_index < DB_COUNT)
            {
                for (int a = _index; a < _MAX_ALLOWED; a++)
                {
                    // Elements are taken by position and cast, so every voucher entry must be an
                    // object. The Children<JObject>() filtering used in getItems does not apply
                    // here.
                    Newtonsoft.Json.Linq.JObject mCus_child = (Newtonsoft.Json.Linq.JObject)_mArray[a];
                    Sales_List sales = new Sales_List
                    {
                        voucher_no = mCus_child.Property("VoucherNo".ToUpper().Replace(" ", "")) != null ? mCus_child["VoucherNo".ToUpper().Replace(" ", "")].ToString() : "",
                        date = mCus_child.Property("Date".ToUpper().Replace(" ", "")) != null ? mCus_child["Date".ToUpper().Replace(" ", "")].ToString() : "",
                        voucher_type = mCus_child.Property("VchType".ToUpper().Replace(" ", "")) != null ? mCus_child["VchType".ToUpper().Replace(" ", "")].ToString() : "",
                        vouc_parent = mCus_child.Property("VchParent".ToUpper().Replace(" ", "")) != null ? mCus_child["VchParent".ToUpper().Replace(" ", "")].ToString() : "",
                        party = mCus_child.Property("Party".ToUpper().Replace(" ", "")) != null ? mCus_child["Party".ToUpper().Replace(" ", "")].ToString() : "",
                        amt = mCus_child.Property("Amount".ToUpper().Replace(" ", "")) != null ? mCus_child["Amount".ToUpper().Replace(" ", "")].ToString() : "",
                        master_id = mCus_child.Property("MasterId".ToUpper().Replace(" ", "")) != null ? mCus_child["MasterId".ToUpper().Replace(" ", "")].ToString() : "",
                        voucher_id = mCus_child.Property("VoucherId".ToUpper().Replace(" ", "")) != null ? mCus_child["VoucherId".ToUpper().Replace(" ", "")].ToString() : "",

                    };
                    // ITEMDETAILS and LEDGERDETAILS are optional. A voucher without them is sent
                    // with item_details or ledger_details left unset.
                    if ((mCus_child.Property("Item Details".ToUpper().Replace(" ", "")) != null))
                    {
                        Newtonsoft.Json.Linq.JToken item_details = Newtonsoft.Json.Linq.JToken.Parse(mCus_child["Item Details".ToUpper().Replace(" ", "")].ToString());
                        if (item_details is Newtonsoft.Json.Linq.JArray)
                        {
                            sales.item_details = getItems(item_details as Newtonsoft.Json.Linq.JArray, mCus_child.Property("VchParent".ToUpper().Replace(" ", "")) != null ? ((mCus_child["VchParent".ToUpper().Replace(" ", "")]).ToString()) : "");
                        }
                        else if (item_details is Newtonsoft.Json.Linq.JObject)
                        {
                            sales.item_details = getItemsObj(item_details as Newtonsoft.Json.Linq.JObject, mCus_child.Property("VchParent".ToUpper().Replace(" ", "")) != null ? ((mCus_child["VchParent".ToUpper().Replace(" ", "")]).ToString()) : "");
                        }
                    }

                    if ((mCus_child.Property("Ledger Details".ToUpper().Replace(" ", ""))) != null)
                    {
                        Newtonsoft.Json.Linq.JToken ledger_details = Newtonsoft.Json.Linq.JToken.Parse(mCus_child["Ledger Details".ToUpper().Replace(" ", "")].ToString());
                        if (ledger_details is Newtonsoft.Json.Linq.JArray)
                        {
                            sales.ledger_details = getLedger((Newtonsoft.Json.Linq.JArray)mCus_child["Ledger Details".ToUpper().Replace(" ", "")]);
                        }
                        else if (ledger_details is Newtonsoft.Json.Linq.JObject)
                        {
                            sales.ledger_details = getLedger_Obj((Newtonsoft.Json.Linq.JObject)mCus_child["Ledger Details".ToUpper().Replace(" ", "")]);
                        }
                    }
                    sales_list.Add(sales);


                }
                // A new payload per page, all carrying the company_guid that send_sales stored.
                var salesObj = new
                {
                    last_alter_id = "1234567890",
                    server_key = NewDetails._mapi_key,
                    client_key = "YOUR_CLIENT_KEY",
                    company_guid = this.comGuid,
                    details = sales_list.ToArray(),
                };

                try
                {
                    response = go_to_server(_base_url + "put_sales_voucher_info", Newtonsoft.Json.JsonConvert.SerializeObject(salesObj).ToString());
                    Newtonsoft.Json.Linq.JArray result = (Newtonsoft.Json.Linq.JArray)Newtonsoft.Json.Linq.JObject.Parse(response)["data"];
                    // The next start is the previous page's end, so pages stay adjacent and the
                    // recursion stops once the start reaches the voucher count. Because of this,
                    // USER_PAGE_LIMIT can change without touching this call.
                    sales_voucher_info_array(_mArray, _MAX_ALLOWED);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("result " + ex.ToString());
                }

            }

        }


        

        /// <summary>
        /// Maps each object in an item-details array to a SoldedItemArray and stamps it with the
        /// caller's vch_type, which is the voucher's VCHPARENT. IGSTRATE goes to item_gst, AMOUNT
        /// to solded_rate, DISCOUNTRATE to dis_rate and HSNCODE to hsn_code. Missing elements
        /// become empty text, and non-object entries are skipped by Children&lt;JObject&gt;().
        /// </summary>
        public Array getItems(Newtonsoft.Json.Linq.JArray mItemsArray, string vch_type)
        {
            List<SoldedItemArray> solded_list = new List<SoldedItemArray>();
            foreach (Newtonsoft.Json.Linq.JObject mCus_childRaw in mItemsArray.Children<Newtonsoft.Json.Linq.JObject>())
            {
                var mCus_child = mCus_childRaw;
                SoldedItemArray solded = new SoldedItemArray();
                solded.item_gst = mCus_childRaw.Property("IGST Rate".ToUpper().Replace(" ", "")) != null ? mCus_child["IGST Rate".ToUpper().Replace(" ", "")].ToString() : "";
                solded.item_name = mCus_childRaw.Property("ItemName".ToUpper().Replace(" ", "")) != null ? mCus_child["ItemName".ToUpper().Replace(" ", "")].ToString() : "";
                solded.qty = mCus_childRaw.Property("Qty".ToUpper().Replace(" ", "")) != null ? mCus_child["Qty".ToUpper().Replace(" ", "")].ToString() : "";
                solded.rate = mCus_childRaw.Property("Rate".ToUpper().Replace(" ", "")) != null ? mCus_child["Rate".ToUpper().Replace(" ", "")].ToString() : "";
                solded.solded_rate = mCus_childRaw.Property("Amount".ToUpper().Replace(" ", "")) != null ? mCus_child["Amount".ToUpper().Replace(" ", "")].ToString() : "";
                solded.hsn_code = mCus_childRaw.Property("HSN Code".ToUpper().Replace(" ", "")) != null ? mCus_child["HSN Code".ToUpper().Replace(" ", "")].ToString() : "";
                solded.dis_rate = mCus_childRaw.Property("Discount Rate".ToUpper().Replace(" ", "")) != null ? mCus_child["Discount Rate".ToUpper().Replace(" ", "")].ToString() : "";
                solded.vch_type = vch_type;
                solded_list.Add(solded);
            }
            return solded_list.ToArray();
        }

        /// <summary>
        /// Single-item counterpart of getItems, used for vouchers whose item details were one
        /// object. It returns a one-element array, so a voucher's item_details has the same type
        /// either way.
        /// </summary>
        public Array getItemsObj(Newtonsoft.Json.Linq.JObject mItemsArray, string vch_type)
        {
            List<SoldedItemArray> solded_list = new List<SoldedItemArray>();
            var mCus_child = mItemsArray;
            SoldedItemArray solded = new SoldedItemArray();
            solded.item_gst = mCus_child.Property("IGST Rate".ToUpper().Replace(" ", "")) != null ? mCus_child["IGST Rate".ToUpper().Replace(" ", "")].ToString() : "";
            solded.item_name = mCus_child.Property("ItemName".ToUpper().Replace(" ", "")) != null ? mCus_child["ItemName".ToUpper().Replace(" ", "")].ToString() : "";
            solded.qty = mCus_child.Property("Qty".ToUpper().Replace(" ", "")) != null ? mCus_child["Qty".ToUpper().Replace(" ", "")].ToString() : "";
            solded.rate = mCus_child.Property("Rate".ToUpper().Replace(" ", "")) != null ? mCus_child["Rate".ToUpper().Replace(" ", "")].ToString() : "";
            solded.solded_rate = mCus_child.Property("Amount".ToUpper().Replace(" ", "")) != null ? mCus_child["Amount".ToUpper().Replace(" ", "")].ToString() : "";
            solded.hsn_code = mCus_child.Property("HSN Code".ToUpper().Replace(" ", "")) != null ? mCus_child["HSN Code".ToUpper().Replace(" ", "")].ToString() : "";
            solded.dis_rate = mCus_child.Property("Discount Rate".ToUpper().Replace(" ", "")) != null ? mCus_child["Discount Rate".ToUpper().Replace(" ", "")].ToString() : "";
            solded.vch_type = vch_type;
            solded_list.Add(solded);

            return solded_list.ToArray();
        }



        /// <summary>
        /// Maps each ledger line, its LEDGERNAME and LEDGERAMOUNT, and, when BILLALLOCATIONS is
        /// present, its allocations, which may arrive as an array or as a single object. The loop
        /// casts every element to JObject by index, so every entry in the ledger array must be an
        /// object.
        /// </summary>
        public Array getLedger(Newtonsoft.Json.Linq.JArray _mLedgerArray)
        {
            List<LedgerArray> legders_list = new List<LedgerArray>();
            for (int count = 0; count < _mLedgerArray.Count; count++)
            {
                Newtonsoft.Json.Linq.JObject mCus_child = (Newtonsoft.Json.Linq.JObject)_mLedgerArray[count];
                LedgerArray legders = new LedgerArray();
                legders.name = mCus_child.Property("Ledger Name".ToUpper().Replace(" ", "")) != null ? mCus_child["Ledger Name".ToUpper().Replace(" ", "")].ToString() : "";
                legders.amt = mCus_child.Property("Ledger Amount".ToUpper().Replace(" ", "")) != null ? mCus_child["Ledger Amount".ToUpper().Replace(" ", "")].ToString() : "";
                if ((mCus_child.Property("Bill Allocations".ToUpper().Replace(" ", "")) != null))
                {
                    Newtonsoft.Json.Linq.JToken _mBillAlloc = Newtonsoft.Json.Linq.JToken.Parse(mCus_child["Bill Allocations".ToUpper().Replace(" ", "")].ToString());
                    if (_mBillAlloc is Newtonsoft.Json.Linq.JArray)
                    {
                        legders.bill_alloc = alloc_bills(_mBillAlloc as Newtonsoft.Json.Linq.JArray);
                    }
                    else if (_mBillAlloc is Newtonsoft.Json.Linq.JObject)
                    {
                        legders.bill_alloc = alloc_bills_obj(_mBillAlloc as Newtonsoft.Json.Linq.JObject);
                    }
                }
                legders_list.Add(legders);
            }
            return legders_list.ToArray();
        }

        /// <summary>
        /// Version of getLedger for a single ledger line, returning a one-element array. Its
        /// allocations follow the same object-or-array rule.
        /// </summary>
        public Array getLedger_Obj(Newtonsoft.Json.Linq.JObject _mLedgerArray)
        {
            List<LedgerArray> legders_list = new List<LedgerArray>();
            Newtonsoft.Json.Linq.JObject mCus_child = _mLedgerArray;
            LedgerArray legders = new LedgerArray();
            legders.name = mCus_child.Property("Ledger Name".ToUpper().Replace(" ", "")) != null ? mCus_child["Ledger Name".ToUpper().Replace(" ", "")].ToString() : "";
            legders.amt = mCus_child.Property("Ledger Amount".ToUpper().Replace(" ", "")) != null ? mCus_child["Ledger Amount".ToUpper().Replace(" ", "")].ToString() : "";
            if ((mCus_child.Property("Bill Allocations".ToUpper().Replace(" ", "")) != null))
            {
                Newtonsoft.Json.Linq.JToken _mBillAlloc = Newtonsoft.Json.Linq.JToken.Parse(mCus_child["Bill Allocations".ToUpper().Replace(" ", "")].ToString());
                if (_mBillAlloc is Newtonsoft.Json.Linq.JArray)
                {
                    legders.bill_alloc = alloc_bills(_mBillAlloc as Newtonsoft.Json.Linq.JArray);
                }
                else if (_mBillAlloc is Newtonsoft.Json.Linq.JObject)
                {
                    legders.bill_alloc = alloc_bills_obj(_mBillAlloc as Newtonsoft.Json.Linq.JObject);
                }
            }
            legders_list.Add(legders);
            return legders_list.ToArray();
        }




        /// <summary>
        /// Maps each allocation object to a BillAllocation from BILLNO, BILLTYPE, BILLAMOUNT and
        /// BILLDATE, using empty text for any element that is missing. Non-object entries are
        /// skipped.
        /// </summary>
        public Array alloc_bills(Newtonsoft.Json.Linq.JArray _mBill_alloc)
        {
            List<BillAllocation> bills = new List<BillAllocation>();
            foreach (Newtonsoft.Json.Linq.JObject mCus_childRaw in _mBill_alloc.Children<Newtonsoft.Json.Linq.JObject>())
            {
                var mCus_child = mCus_childRaw;
                BillAllocation billAlloc = new BillAllocation
                {
                    b_no = mCus_childRaw.Property("Bill No".ToUpper().Replace(" ", "")) != null ? mCus_child["Bill No".ToUpper().Replace(" ", "")].ToString() : "",
                    b_type = mCus_childRaw.Property("Bill Type".ToUpper().Replace(" ", "")) != null ? mCus_child["Bill Type".ToUpper().Replace(" ", "")].ToString() : "",
                    b_amount = mCus_childRaw.Property("Bill Amount".ToUpper().Replace(" ", "")) != null ? mCus_child["Bill Amount".ToUpper().Replace(" ", "")].ToString() : "",
                    b_date = mCus_childRaw.Property("Bill Date".ToUpper().Replace(" ", "")) != null ? mCus_child["Bill Date".ToUpper().Replace(" ", "")].ToString() : "",
                };
                bills.Add(billAlloc);
            }
            return bills.ToArray();
        }

        /// <summary>
        /// Version for a single allocation, returning a one-element array so that bill_alloc has
        /// the same type as the array case.
        /// </summary>
        public Array alloc_bills_obj(Newtonsoft.Json.Linq.JObject _mBill_alloc)
        {
            List<BillAllocation> bills = new List<BillAllocation>();
            BillAllocation billAlloc = new BillAllocation();
            var mCus_child = _mBill_alloc;
            billAlloc.b_no = mCus_child.Property("Bill No".ToUpper().Replace(" ", "")) != null ? mCus_child["Bill No".ToUpper().Replace(" ", "")].ToString() : "";
            billAlloc.b_type = mCus_child.Property("Bill Type".ToUpper().Replace(" ", "")) != null ? mCus_child["Bill Type".ToUpper().Replace(" ", "")].ToString() : "";
            billAlloc.b_amount = mCus_child.Property("Bill Amount".ToUpper().Replace(" ", "")) != null ? mCus_child["Bill Amount".ToUpper().Replace(" ", "")].ToString() : "";
            billAlloc.b_date = mCus_child.Property("Bill Date".ToUpper().Replace(" ", "")) != null ? mCus_child["Bill Date".ToUpper().Replace(" ", "")].ToString() : "";
            bills.Add(billAlloc);
            return bills.ToArray();
        }



        /// <summary>
        /// Uploads voucher types from the VOUCHERTYPES element of ExpVoucherTypeJson. Each entry
        /// becomes a VoucherType from NAME, GROUP, CLOSINGBALANCE, LASTDATE, TOTALVOUCHERS,
        /// CANCELLED, MASTERID and ALTERID. All entries then go to vch_type in a single post, with
        /// no paging.
        /// </summary>
        private void send_v_type(Newtonsoft.Json.Linq.JObject _mXMLResult , string url)
        {
            List<VoucherType> vouchers = new List<VoucherType>();
            comGuid = _mXMLResult["Company".ToUpper().Replace(" ", "")]["guid".ToUpper().Replace(" ", "")].ToString();

            Newtonsoft.Json.Linq.JToken _mParse = Newtonsoft.Json.Linq.JToken.Parse(_mXMLResult["VoucherTypes".ToUpper().Replace(" ", "")].ToString());
            if (_mParse is Newtonsoft.Json.Linq.JObject)
            {
                VoucherType vouchers_child = new VoucherType();
                Newtonsoft.Json.Linq.JObject _mParseObj = _mParse as Newtonsoft.Json.Linq.JObject;
                vouchers_child.vch_name = _mParseObj.Property("Name".ToUpper().Replace(" ", "")) != null ? _mParseObj["Name".ToUpper().Replace(" ", "")].ToString() : "";
                vouchers_child.vch_group = _mParseObj.Property("Group".ToUpper().Replace(" ", "")) != null ? _mParseObj["Group".ToUpper().Replace(" ", "")].ToString() : "";
                vouchers_child.closing_balance = _mParseObj.Property("Closing Balance".ToUpper().Replace(" ", "")) != null ? _mParseObj["Closing Balance".ToUpper().Replace(" ", "")].ToString() : "";
                vouchers_child.last_date = _mParseObj.Property("LastDate".ToUpper().Replace(" ", "")) != null ? _mParseObj["LastDate".ToUpper().Replace(" ", "")].ToString() : "";
                vouchers_child.tot_vouchers = _mParseObj.Property("TotalVouchers".ToUpper().Replace(" ", "")) != null ? _mParseObj["TotalVouchers".ToUpper().Replace(" ", "")].ToString() : "";
                vouchers_child.is_cancelled = _mParseObj.Property("Cancelled".ToUpper().Replace(" ", "")) != null ? _mParseObj["Cancelled".ToUpper().Replace(" ", "")].ToString() : "";
                vouchers_child.master_id = _mParseObj.Property("MasterId".ToUpper().Replace(" ", "")) != null ? _mParseObj["MasterId".ToUpper().Replace(" ", "")].ToString() : "";
                vouchers_child.alter_id = _mParseObj.Property("AlterId".ToUpper().Replace(" ", "")) != null ? _mParseObj["AlterId".ToUpper().Replace(" ", "")].ToString() : "";

                vouchers.Add(vouchers_child);
            }
            else if (_mParse is Newtonsoft.Json.Linq.JArray)
            {
                // The array branch reads the original VOUCHERTYPES token rather than the re-parsed
                // copy. Both are arrays here, so the result is the same.
                Newtonsoft.Json.Linq.JArray _mVoucherArray = (Newtonsoft.Json.Linq.JArray)_mXMLResult["VoucherTypes".ToUpper().Replace(" ", "")];
                foreach (Newtonsoft.Json.Linq.JObject mCus_childRaw in _mVoucherArray.Children<Newtonsoft.Json.Linq.JObject>())
                {
                    VoucherType vouchers_child = new VoucherType();
                    var _mParseObj = mCus_childRaw;
                    vouchers_child.vch_name = _mParseObj.Property("Name".ToUpper().Replace(" ", "")) != null ? _mParseObj["Name".ToUpper().Replace(" ", "")].ToString() : "";
                    vouchers_child.vch_group = _mParseObj.Property("Group".ToUpper().Replace(" ", "")) != null ? _mParseObj["Group".ToUpper().Replace(" ", "")].ToString() : "";
                    vouchers_child.closing_balance = _mParseObj.Property("Closing Balance".ToUpper().Replace(" ", "")) != null ? _mParseObj["Closing Balance".ToUpper().Replace(" ", "")].ToString() : "";
                    vouchers_child.last_date = _mParseObj.Property("LastDate".ToUpper().Replace(" ", "")) != null ? _mParseObj["LastDate".ToUpper().Replace(" ", "")].ToString() : "";
                    vouchers_child.tot_vouchers = _mParseObj.Property("TotalVouchers".ToUpper().Replace(" ", "")) != null ? _mParseObj["TotalVouchers".ToUpper().Replace(" ", "")].ToString() : "";
                    vouchers_child.is_cancelled = _mParseObj.Property("Cancelled".ToUpper().Replace(" ", "")) != null ? _mParseObj["Cancelled".ToUpper().Replace(" ", "")].ToString() : "";
                    vouchers_child.master_id = _mParseObj.Property("MasterId".ToUpper().Replace(" ", "")) != null ? _mParseObj["MasterId".ToUpper().Replace(" ", "")].ToString() : "";
                    vouchers_child.alter_id = _mParseObj.Property("AlterId".ToUpper().Replace(" ", "")) != null ? _mParseObj["AlterId".ToUpper().Replace(" ", "")].ToString() : "";

                    vouchers.Add(vouchers_child);
                }
            }

            // All voucher types go in one request regardless of how many there are.
            var v_typeObj = new
            {
                server_key = NewDetails._mapi_key,
                client_key = "YOUR_CLIENT_KEY",
                company_guid = this.comGuid,
                details = vouchers.ToArray(),
                user_id = "12457898653",
            };

            try
            {
                // The endpoint is written as a literal here, and it equals the url that
                // start_executing passed in.
                response = go_to_server(_base_url + "vch_type", Newtonsoft.Json.JsonConvert.SerializeObject(v_typeObj).ToString());
                Newtonsoft.Json.Linq.JArray result = (Newtonsoft.Json.Linq.JArray)Newtonsoft.Json.Linq.JObject.Parse(response)["data"];
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Uploads trial balance groups from ExpTrialBalJson. Each entry under TRIALBALANCEGROUP
        /// becomes a Trialbalance_group with its GROUPNAME, PARENT and CLOSINGBALANCE. The
        /// company's BOOKSFROM and BOOKSTO are read from COMPANY and copied into every row. All
        /// rows go in one post to put_trial_balance_group_info.
        /// </summary>
        private void send_trial(Newtonsoft.Json.Linq.JObject _mXMLResult, string url)
        {
            List<Trialbalance_group> customers = new List<Trialbalance_group>();
            comGuid = _mXMLResult["Company".ToUpper().Replace(" ", "")]["guid".ToUpper().Replace(" ", "")].ToString();

            Newtonsoft.Json.Linq.JToken _mParse = Newtonsoft.Json.Linq.JToken.Parse(_mXMLResult["TrialBalance Group".ToUpper().Replace(" ", "")].ToString());
            if (_mParse is Newtonsoft.Json.Linq.JObject)
            {
                Newtonsoft.Json.Linq.JObject _mParseObj = _mParse as Newtonsoft.Json.Linq.JObject;
                Trialbalance_group customer = new Trialbalance_group();
                customer.group_name = _mParseObj.Property("Group Name".ToUpper().Replace(" ", "")) != null ? _mParseObj["Group Name".ToUpper().Replace(" ", "")].ToString() : "";
                // Every occurrence of the two-character sequence U+0004 followed by a space is
                // removed from the parent name. The Contains test only skips the Replace when no
                // such sequence exists, so the result is the same as always calling Replace.
                customer.parent = _mParseObj.Property("Parent".ToUpper().Replace(" ", "")) != null ? ((_mParseObj["Parent".ToUpper().Replace(" ", "")].ToString().Contains("\u0004 ")) ? (_mParseObj["Parent".ToUpper().Replace(" ", "")].ToString().Replace("\u0004 ", "")) : _mParseObj["Parent".ToUpper().Replace(" ", "")].ToString()) : "";
                customer.closing_balance = _mParseObj.Property("Closing Balance".ToUpper().Replace(" ", "")) != null ? _mParseObj["Closing Balance".ToUpper().Replace(" ", "")].ToString() : "";
                // BOOKSFROM and BOOKSTO are read without presence checks, so COMPANY must carry
                // both, or this line throws for every row.
                customer.book_from = _mXMLResult["Company".ToUpper().Replace(" ", "")]["Books From".ToUpper().Replace(" ", "")].ToString();
                customer.book_to = _mXMLResult["Company".ToUpper().Replace(" ", "")]["Books To".ToUpper().Replace(" ", "")].ToString();
                customers.Add(customer);
            }
            else if (_mParse is Newtonsoft.Json.Linq.JArray)
            {
                Newtonsoft.Json.Linq.JArray _mParseArray = _mParse as Newtonsoft.Json.Linq.JArray;
                foreach (Newtonsoft.Json.Linq.JObject mCus_childRaw in _mParseArray.Children<Newtonsoft.Json.Linq.JObject>())
                {
                    Trialbalance_group customer = new Trialbalance_group();
                    var _mParseObj = mCus_childRaw;
                    customer.group_name = _mParseObj.Property("Group Name".ToUpper().Replace(" ", "")) != null ? _mParseObj["Group Name".ToUpper().Replace(" ", "")].ToString() : "";
                    customer.parent = _mParseObj.Property("Parent".ToUpper().Replace(" ", "")) != null ? ((_mParseObj["Parent".ToUpper().Replace(" ", "")].ToString().Contains("\u0004 ")) ? (_mParseObj["Parent".ToUpper().Replace(" ", "")].ToString().Replace("\u0004 ", "")) : _mParseObj["Parent".ToUpper().Replace(" ", "")].ToString()) : "";
                    customer.closing_balance = _mParseObj.Property("Closing Balance".ToUpper().Replace(" ", "")) != null ? _mParseObj["Closing Balance".ToUpper().Replace(" ", "")].ToString() : "";
                    customer.book_from = _mXMLResult["Company".ToUpper().Replace(" ", "")]["Books From".ToUpper().Replace(" ", "")].ToString();
                    customer.book_to = _mXMLResult["Company".ToUpper().Replace(" ", "")]["Books To".ToUpper().Replace(" ", "")].ToString();
                    customers.Add(customer);
                }
            }

            var trialObj = new
            {
                server_key = NewDetails._mapi_key,
                client_key = "YOUR_CLIENT_KEY",
                company_guid = comGuid,
                details = customers.ToArray(),
                user_id = "12457898653",
            };

            try
            {
                response = go_to_server(_base_url + "put_trial_balance_group_info", Newtonsoft.Json.JsonConvert.SerializeObject(trialObj).ToString());
                Newtonsoft.Json.Linq.JArray result = (Newtonsoft.Json.Linq.JArray)Newtonsoft.Json.Linq.JObject.Parse(response)["data"];
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Uploads account groupings from ExpAssetJson. It checks five group kinds in a fixed
        /// order, and for each kind present in the report it calls grouping, which makes its own
        /// put_grouping post. A report holding all five kinds makes five posts, and one holding
        /// none makes none.
        /// </summary>
        private void send_ass(Newtonsoft.Json.Linq.JObject _mXMLResult, string p)
        {
            string[] types = { "Cash Group", "Bank Group", "BankOD Group", "Sales Accounts", "Purchase Accounts" };
            Newtonsoft.Json.Linq.JObject _mAcc = _mXMLResult;
            // Each iteration reads COMPANY and sets comGuid again. The value is the same every
            // time, and grouping reads it from the field.
            foreach (string type in types)
            {
                Newtonsoft.Json.Linq.JObject comJson = (Newtonsoft.Json.Linq.JObject)_mAcc["Company".ToUpper().Replace(" ", "")];
                comGuid = comJson["guid".ToUpper().Replace(" ", "").ToString()].ToString();
                // Each case tests the key its own label produces, for example "BankOD Group" tests
                // BANKODGROUP, so the switch comes down to calling grouping for every key present
                // in the report.
                switch (type)
                {
                    case "Cash Group":
                        if ((_mAcc.Property("Cash Group".ToUpper().Replace(" ", ""))) != null)
                        {
                            // grouping receives the key form, so acc_type in the payload is
                            // CASHGROUP, BANKGROUP, BANKODGROUP, SALESACCOUNTS or
                            // PURCHASEACCOUNTS.
                            grouping(type.ToUpper().Replace(" ", "").ToString(), _mAcc, comJson);
                        }
                        break;
                    case "Bank Group":
                        if ((_mAcc.Property("Bank Group".ToUpper().Replace(" ", ""))) != null)
                        {
                            grouping(type.ToUpper().Replace(" ", "").ToString(), _mAcc, comJson);
                        }
                        break;
                    case "BankOD Group":
                        if ((_mAcc.Property("BankOD Group".ToUpper().Replace(" ", ""))) != null)
                        {
                            grouping(type.ToUpper().Replace(" ", "").ToString(), _mAcc, comJson);
                        }
                        break;
                    case "Sales Accounts":
                        if ((_mAcc.Property("Sales Accounts".ToUpper().Replace(" ", ""))) != null)
                        {
                            grouping(type.ToUpper().Replace(" ", "").ToString(), _mAcc, comJson);
                        }
                        break;
                    case "Purchase Accounts":
                        if ((_mAcc.Property("Purchase Accounts".ToUpper().Replace(" ", ""))) != null)
                        {
                            grouping(type.ToUpper().Replace(" ", "").ToString(), _mAcc, comJson);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Maps the entries under one group key into Cash_group rows and posts them to
        /// put_grouping. Each row holds NAME, PARENT, CLOSING and OPENING, the company's books
        /// dates, and the key itself as acc_type. The caller has already checked that the key
        /// exists, and the entries may be one object or an array.
        /// </summary>
        public void grouping(string type, Newtonsoft.Json.Linq.JObject _mCash_in, Newtonsoft.Json.Linq.JObject _company)
        {
            List<Cash_group> group = new List<Cash_group>();
            // type is already in key form, so it indexes the report directly, without the
            // upper-case conversion used elsewhere.
            Newtonsoft.Json.Linq.JToken _mParse = Newtonsoft.Json.Linq.JToken.Parse(_mCash_in[type].ToString());
            if (_mParse is Newtonsoft.Json.Linq.JObject)
            {
                Cash_group group_child = new Cash_group();
                Newtonsoft.Json.Linq.JObject _mParseObj = _mParse as Newtonsoft.Json.Linq.JObject;
                group_child.name = _mParseObj.Property("Name".ToUpper().Replace(" ", "")) != null ? _mParseObj["Name".ToUpper().Replace(" ", "")].ToString() : "";
                group_child.parent = _mParseObj.Property("Parent".ToUpper().Replace(" ", "")) != null ? _mParseObj["Parent".ToUpper().Replace(" ", "")].ToString() : "";
                group_child.closing_balance = _mParseObj.Property("Closing".ToUpper().Replace(" ", "")) != null ? _mParseObj["Closing".ToUpper().Replace(" ", "")].ToString() : "";
                group_child.opening_balance = _mParseObj.Property("Opening".ToUpper().Replace(" ", "")) != null ? _mParseObj["Opening".ToUpper().Replace(" ", "")].ToString() : "";
                // Books dates come from the company object passed in and are read without presence
                // checks.
                group_child.book_from = _company["Books From".ToUpper().Replace(" ", "")].ToString();
                group_child.book_to = _company["Books To".ToUpper().Replace(" ", "")].ToString();
                group_child.acc_type = type;
                group.Add(group_child);
            }
            else if (_mParse is Newtonsoft.Json.Linq.JArray)
            {
                Newtonsoft.Json.Linq.JArray _mParseArray = _mParse as Newtonsoft.Json.Linq.JArray;
                foreach (Newtonsoft.Json.Linq.JObject mCus_childRaw in _mParseArray.Children<Newtonsoft.Json.Linq.JObject>())
                {
                    Cash_group group_child = new Cash_group();
                    var _mParseObj = mCus_childRaw;
                    group_child.name = _mParseObj.Property("Name".ToUpper().Replace(" ", "")) != null ? _mParseObj["Name".ToUpper().Replace(" ", "")].ToString() : "";
                    group_child.parent = _mParseObj.Property("Parent".ToUpper().Replace(" ", "")) != null ? _mParseObj["Parent".ToUpper().Replace(" ", "")].ToString() : "";
                    group_child.closing_balance = _mParseObj.Property("Closing".ToUpper().Replace(" ", "")) != null ? _mParseObj["Closing".ToUpper().Replace(" ", "")].ToString() : "";
                    group_child.opening_balance = _mParseObj.Property("Opening".ToUpper().Replace(" ", "")) != null ? _mParseObj["Opening".ToUpper().Replace(" ", "")].ToString() : "";
                    group_child.book_from = _company["Books From".ToUpper().Replace(" ", "")].ToString();
                    group_child.book_to = _company["Books To".ToUpper().Replace(" ", "")].ToString();
                    group_child.acc_type = type;
                    group.Add(group_child);
                }
            }

            // company_guid comes from the shared field, which send_ass set just before calling
            // this method.
            var cashObj = new
            {
                server_key = NewDetails._mapi_key,
                client_key = "YOUR_CLIENT_KEY",
                company_guid = comGuid,
                details = group.ToArray(),
                user_id = "12457898653",
            };
            try
            {
                response = go_to_server(_base_url + "put_grouping", Newtonsoft.Json.JsonConvert.SerializeObject(cashObj).ToString());
                Newtonsoft.Json.Linq.JArray result = (Newtonsoft.Json.Linq.JArray)Newtonsoft.Json.Linq.JObject.Parse(response)["data"];
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Uploads stock item groups from the STOCKITEMGROUP element of ExpItemJson in a single
        /// post to put_item_group. Each group gives its name, its parent with U+0004-space
        /// sequences removed, its closing value, purchase and sale quantities and values, and its
        /// master id.
        /// </summary>
        private void send_ig(Newtonsoft.Json.Linq.JObject _mXMLResult, string url)
        {
            comGuid = _mXMLResult["Company".ToUpper().Replace(" ", "")]["guid".ToUpper().Replace(" ", "")].ToString();

            Newtonsoft.Json.Linq.JToken _mParse = Newtonsoft.Json.Linq.JToken.Parse(_mXMLResult["Stock Item Group".ToUpper().Replace(" ", "")].ToString());


            List<ItemGroupInfo> ItemGroup = new List<ItemGroupInfo>();
            if (_mParse is Newtonsoft.Json.Linq.JArray)
            {
                // The token text is parsed once more into a second copy, and the loop then walks
                // only that copy's object children.
                Newtonsoft.Json.Linq.JArray mParseArray = Newtonsoft.Json.Linq.JArray.Parse(_mParse.ToString());

                foreach (Newtonsoft.Json.Linq.JObject mCus_childRaw in mParseArray.Children<Newtonsoft.Json.Linq.JObject>())
                {
                    ItemGroupInfo Item_child = new ItemGroupInfo();
                    var _mParseObj = mCus_childRaw;
                    Item_child.child_name = _mParseObj.Property("Name".ToUpper().Replace(" ", "")) != null ? _mParseObj["Name".ToUpper().Replace(" ", "")].ToString() : "";
                    Item_child.parent_name = _mParseObj.Property("Parent".ToUpper().Replace(" ", "")) != null ? (_mParseObj["Parent".ToUpper().Replace(" ", "")].ToString().Contains("\u0004 ") ? (_mParseObj["Parent".ToUpper().Replace(" ", "")].ToString().Replace("\u0004 ", "").ToString()) : _mParseObj["Parent".ToUpper().Replace(" ", "")].ToString()) : "";
                    Item_child.item_group_closing = _mParseObj.Property("Closing".ToUpper().Replace(" ", "")) != null ? _mParseObj["Closing".ToUpper().Replace(" ", "")].ToString() : "";
                    Item_child.purc_qty = _mParseObj.Property("PurcQty".ToUpper().Replace(" ", "")) != null ? _mParseObj["PurcQty".ToUpper().Replace(" ", "")].ToString() : "";
                    Item_child.purc_value = _mParseObj.Property("PurcValue".ToUpper().Replace(" ", "")) != null ? _mParseObj["PurcValue".ToUpper().Replace(" ", "")].ToString() : "";
                    Item_child.sale_qty = _mParseObj.Property("Saleqty".ToUpper().Replace(" ", "")) != null ? _mParseObj["Saleqty".ToUpper().Replace(" ", "")].ToString() : "";
                    Item_child.sale_value = _mParseObj.Property("SaleValue".ToUpper().Replace(" ", "")) != null ? _mParseObj["SaleValue".ToUpper().Replace(" ", "")].ToString() : "";
                    Item_child.master_id = _mParseObj.Property("MasterId".ToUpper().Replace(" ", "")) != null ? _mParseObj["MasterId".ToUpper().Replace(" ", "")].ToString() : "";
                    ItemGroup.Add(Item_child);
                }
            }
            else if (_mParse is Newtonsoft.Json.Linq.JObject)
            {
                Newtonsoft.Json.Linq.JObject _mParseObj = _mParse as Newtonsoft.Json.Linq.JObject;
                ItemGroupInfo Item_child = new ItemGroupInfo();
                Item_child.child_name = _mParseObj.Property("Name".ToUpper().Replace(" ", "")) != null ? _mParseObj["Name".ToUpper().Replace(" ", "")].ToString() : "";
                Item_child.parent_name = _mParseObj.Property("Parent".ToUpper().Replace(" ", "")) != null ? (_mParseObj["Parent".ToUpper().Replace(" ", "")].ToString().Contains("\u0004 ") ? (_mParseObj["Parent".ToUpper().Replace(" ", "")].ToString().Replace("\u0004 ", "").ToString()) : _mParseObj["Parent".ToUpper().Replace(" ", "")].ToString()) : "";
                Item_child.item_group_closing = _mParseObj.Property("Closing".ToUpper().Replace(" ", "")) != null ? _mParseObj["Closing".ToUpper().Replace(" ", "")].ToString() : "";
                Item_child.purc_qty = _mParseObj.Property("PurcQty".ToUpper().Replace(" ", "")) != null ? _mParseObj["PurcQty".ToUpper().Replace(" ", "")].ToString() : "";
                Item_child.purc_value = _mParseObj.Property("PurcValue".ToUpper().Replace(" ", "")) != null ? _mParseObj["PurcValue".ToUpper().Replace(" ", "")].ToString() : "";
                Item_child.sale_qty = _mParseObj.Property("Saleqty".ToUpper().Replace(" ", "")) != null ? _mParseObj["Saleqty".ToUpper().Replace(" ", "")].ToString() : "";
                Item_child.sale_value = _mParseObj.Property("SaleValue".ToUpper().Replace(" ", "")) != null ? _mParseObj["SaleValue".ToUpper().Replace(" ", "")].ToString() : "";
                Item_child.master_id = _mParseObj.Property("MasterId".ToUpper().Replace(" ", "")) != null ? _mParseObj["MasterId".ToUpper().Replace(" ", "")].ToString() : "";
                ItemGroup.Add(Item_child);
            }

            var itemGroupObj = new
            {
                server_key = NewDetails._mapi_key,
                client_key = "YOUR_CLIENT_KEY",
                company_guid = comGuid,
                details = ItemGroup.ToArray(),
                user_id = "12457898653",
            };

            try
            {
                response = go_to_server(_base_url + "put_item_group", Newtonsoft.Json.JsonConvert.SerializeObject(itemGroupObj).ToString());
                Newtonsoft.Json.Linq.JArray result = (Newtonsoft.Json.Linq.JArray)Newtonsoft.Json.Linq.JObject.Parse(response)["data"];
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Uploads stock items from the ITEMMASTER element of ExpItemJson. Several items go through
        /// import_items_array in pages of 200, and a single item goes through import_items_object.
        /// comGuid is set first and used by both paths.
        /// </summary>
        private void send_i(Newtonsoft.Json.Linq.JObject _mXMLResult , string url)
        {
            Newtonsoft.Json.Linq.JToken comJson = _mXMLResult["Company".ToUpper().Replace(" ", "")];
            comGuid = comJson["guid".ToUpper().Replace(" ", "")].ToString();
            Newtonsoft.Json.Linq.JToken _mParse = Newtonsoft.Json.Linq.JToken.Parse(_mXMLResult["Item Master".ToUpper().Replace(" ", "")].ToString());
            if (_mParse is Newtonsoft.Json.Linq.JArray)
            {
                Newtonsoft.Json.Linq.JArray mParseArray = Newtonsoft.Json.Linq.JArray.Parse(_mParse.ToString());
                import_items_array(0, mParseArray);
            }
            else if (_mParse is Newtonsoft.Json.Linq.JObject)
            {
                import_items_object(_mParse as Newtonsoft.Json.Linq.JObject, url);
            }
        }


        /// <summary>
        /// Posts one item to put_items_info. NAME is read without a presence check, so it must
        /// exist. Other missing elements become empty text.
        /// </summary>
        private void import_items_object(Newtonsoft.Json.Linq.JObject _mItemArray, string url)
        {
            List<ItemModel> item_list = new List<ItemModel>();
            Newtonsoft.Json.Linq.JObject mCus_child = _mItemArray;
            // CLOSING, PURCQTY and SALEQTY keep only the text before the first space, so "12 kg"
            // becomes "12" and a value starting with a space becomes empty text. PURCVALUE and
            // SALEVALUE are sent as read.
            ItemModel items = new ItemModel
            {
                item_name = mCus_child["Name".ToUpper().Replace(" ", "")].ToString(),
                item_tax = mCus_child.Property("Tax".ToUpper().Replace(" ", "")) != null ? mCus_child["Tax".ToUpper().Replace(" ", "")].ToString() : "",
                item_uom = mCus_child.Property("UOM".ToUpper().Replace(" ", "")) != null ? mCus_child["UOM".ToUpper().Replace(" ", "")].ToString() : "",
                item_hsn_code = mCus_child.Property("HSN".ToUpper().Replace(" ", "")) != null ? mCus_child["HSN".ToUpper().Replace(" ", "")].ToString() : "",
                item_closing = mCus_child.Property("Closing".ToUpper().Replace(" ", "")) != null ? (mCus_child["Closing".ToUpper().Replace(" ", "")].ToString().Contains(" ") ? mCus_child["Closing".ToUpper().Replace(" ", "")].ToString().Split(' ')[0].ToString() : mCus_child["Closing".ToUpper().Replace(" ", "")].ToString()) : "",
                item_group = mCus_child.Property("Group".ToUpper().Replace(" ", "")) != null ? mCus_child["Group".ToUpper().Replace(" ", "")].ToString() : "",
                purc_qty = mCus_child.Property("PurcQty".ToUpper().Replace(" ", "")) != null ? (mCus_child["PurcQty".ToUpper().Replace(" ", "")].ToString().Contains(" ") ? mCus_child["PurcQty".ToUpper().Replace(" ", "")].ToString().Split(' ')[0].ToString() : mCus_child["PurcQty".ToUpper().Replace(" ", "")].ToString()) : "",
                purc_value = mCus_child.Property("PurcValue".ToUpper().Replace(" ", "")) != null ? mCus_child["PurcValue".ToUpper().Replace(" ", "")].ToString() : "",
                sale_qty = mCus_child.Property("Saleqty".ToUpper().Replace(" ", "")) != null ? (mCus_child["Saleqty".ToUpper().Replace(" ", "")].ToString().Contains(" ") ? mCus_child["Saleqty".ToUpper().Replace(" ", "")].ToString().Split(' ')[0].ToString() : mCus_child["Saleqty".ToUpper().Replace(" ", "")].ToString()) : "",
                sale_value = mCus_child.Property("SaleValue".ToUpper().Replace(" ", "")) != null ? mCus_child["SaleValue".ToUpper().Replace(" ", "")].ToString() : "",
                master_id = mCus_child.Property("MasterId".ToUpper().Replace(" ", "")) != null ? mCus_child["MasterId".ToUpper().Replace(" ", "")].ToString() : "",
            };
            item_list.Add(items);

            var itemObj = new
            {
                server_key = NewDetails._mapi_key,
                client_key = "YOUR_CLIENT_KEY",
                company_guid = comGuid,
                details = item_list.ToArray(),
                user_id = "12457898653",
            };
            try
            {
                response = go_to_server(_base_url + "put_items_info", Newtonsoft.Json.JsonConvert.SerializeObject(itemObj).ToString());
                Newtonsoft.Json.Linq.JArray result = (Newtonsoft.Json.Linq.JArray)Newtonsoft.Json.Linq.JObject.Parse(response)["data"];
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Posts items in pages of 200 using recursion. 450 items give pages 0–199, 200–399 and
        /// 400–449, and the call starting at 450 stops because 450 is not below 450. The next call
        /// is made after the try/catch, so a failed page is reported and the following pages are
        /// still sent, unlike the voucher and sales pagers. An empty array posts nothing.
        /// </summary>
        private void import_items_array(int _index, Newtonsoft.Json.Linq.JArray _mParseArray)
        {

            List<ItemModel> item_list = new List<ItemModel>();

            int DB_COUNT = _mParseArray.Count;
            int USER_PAGE_LIMIT = 200;
            int _MAX_ALLOWED = (_index + USER_PAGE_LIMIT) > DB_COUNT ? DB_COUNT : (_index + USER_PAGE_LIMIT);

            if (_MAX_ALLOWED <= DB_COUNT)
            {
                // This test ends the recursion: once _index reaches the array length, _MAX_ALLOWED
                // equals _index and nothing more is sent.
                if (_index < _MAX_ALLOWED)
                {
                    for (int a = _index; a < _MAX_ALLOWED; a++)
                    {
                        Newtonsoft.Json.Linq.JObject mCus_child = (Newtonsoft.Json.Linq.JObject)_mParseArray[a];
                        // Same mapping as import_items_object, including the required NAME and the
                        // first-token rule for the closing value and quantities.
                        ItemModel items = new ItemModel
                        {
                            item_name = mCus_child["Name".ToUpper().Replace(" ", "")].ToString(),
                            item_tax = mCus_child.Property("Tax".ToUpper().Replace(" ", "")) != null ? mCus_child["Tax".ToUpper().Replace(" ", "")].ToString() : "",
                            item_uom = mCus_child.Property("UOM".ToUpper().Replace(" ", "")) != null ? mCus_child["UOM".ToUpper().Replace(" ", "")].ToString() : "",
                            item_hsn_code = mCus_child.Property("HSN".ToUpper().Replace(" ", "")) != null ? mCus_child["HSN".ToUpper().Replace(" ", "")].ToString() : "",
                            item_closing = mCus_child.Property("Closing".ToUpper().Replace(" ", "")) != null ? (mCus_child["Closing".ToUpper().Replace(" ", "")].ToString().Contains(" ") ? mCus_child["Closing".ToUpper().Replace(" ", "")].ToString().Split(' ')[0].ToString() : mCus_child["Closing".ToUpper().Replace(" ", "")].ToString()) : "",
                            item_group = mCus_child.Property("Group".ToUpper().Replace(" ", "")) != null ? mCus_child["Group".ToUpper().Replace(" ", "")].ToString() : "",
                            purc_qty = mCus_child.Property("PurcQty".ToUpper().Replace(" ", "")) != null ? (mCus_child["PurcQty".ToUpper().Replace(" ", "")].ToString().Contains(" ") ? mCus_child["PurcQty".ToUpper().Replace(" ", "")].ToString().Split(' ')[0].ToString() : mCus_child["PurcQty".ToUpper().Replace(" ", "")].ToString()) : "",
                            purc_value = mCus_child.Property("PurcValue".ToUpper().Replace(" ", "")) != null ? mCus_child["PurcValue".ToUpper().Replace(" ", "")].ToString() : "",
                            sale_qty = mCus_child.Property("Saleqty".ToUpper().Replace(" ", "")) != null ? (mCus_child["Saleqty".ToUpper().Replace(" ", "")].ToString().Contains(" ") ? mCus_child["Saleqty".ToUpper().Replace(" ", "")].ToString().Split(' ')[0].ToString() : mCus_child["Saleqty".ToUpper().Replace(" ", "")].ToString()) : "",
                            sale_value = mCus_child.Property("SaleValue".ToUpper().Replace(" ", "")) != null ? mCus_child["SaleValue".ToUpper().Replace(" ", "")].ToString() : "",
                            master_id = mCus_child.Property("MasterId".ToUpper().Replace(" ", "")) != null ? mCus_child["MasterId".ToUpper().Replace(" ", "")].ToString() : "",
                        };
                        item_list.Add(items);
                    }
                    var itemObj = new
                    {
                        server_key = NewDetails._mapi_key,
                        client_key = "YOUR_CLIENT_KEY",
                        company_guid = comGuid,
                        details = item_list.ToArray(),
                        user_id = "12457898653",
                    };
                    try
                    {
                        response = go_to_server(_base_url + "put_items_info", Newtonsoft.Json.JsonConvert.SerializeObject(itemObj).ToString());
                        Newtonsoft.Json.Linq.JArray result = (Newtonsoft.Json.Linq.JArray)Newtonsoft.Json.Linq.JObject.Parse(response)["data"];
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.ToString());
                    }
                    // Called outside the try, so later pages are sent even when this page's post
                    // or check failed.
                    import_items_array(_MAX_ALLOWED, _mParseArray);
                }
            }
        }

        /// <summary>
        /// Uploads creditor groups from the CREDITORGROUP element of ExpCreditorJson, in one post
        /// to the url that start_executing built. Each entry becomes an SCGroupInfo with name,
        /// parent, turnovers, master id, closing balance and overdue. Unlike the debtor groups, the
        /// parent is sent exactly as read.
        /// </summary>
        private void send_scg(Newtonsoft.Json.Linq.JObject _mXMLResult, string url)
        {
            List<SCGroupInfo> customers = new List<SCGroupInfo>();
            comGuid = _mXMLResult["Company".ToUpper().Replace(" ", "")]["guid".ToUpper().Replace(" ", "")].ToString();

            Newtonsoft.Json.Linq.JToken _mParse = Newtonsoft.Json.Linq.JToken.Parse(_mXMLResult["Creditor Group".ToUpper().Replace(" ", "")].ToString());
            if (_mParse is Newtonsoft.Json.Linq.JObject)
            {
                Newtonsoft.Json.Linq.JObject _mParseObj = _mParse as Newtonsoft.Json.Linq.JObject;
                SCGroupInfo customer = new SCGroupInfo();
                customer.name = _mParseObj.Property("Name".ToUpper().Replace(" ", "")) != null ? _mParseObj["Name".ToUpper().Replace(" ", "")].ToString() : "";
                customer.parent = _mParseObj.Property("Parent".ToUpper().Replace(" ", "")) != null ? _mParseObj["Parent".ToUpper().Replace(" ", "")].ToString() : "";
                customer.debit_turnover = _mParseObj.Property("Dedit Turnover".ToUpper().Replace(" ", "")) != null ? _mParseObj["Dedit Turnover".ToUpper().Replace(" ", "")].ToString() : "";
                customer.credit_turnover = _mParseObj.Property("Credit Turnover".ToUpper().Replace(" ", "")) != null ? _mParseObj["Credit Turnover".ToUpper().Replace(" ", "")].ToString() : "";
                customer.master_id = _mParseObj.Property("MasterId".ToUpper().Replace(" ", "")) != null ? _mParseObj["MasterId".ToUpper().Replace(" ", "")].ToString() : "";
                customer.closing_bal = _mParseObj.Property("Closing Balance".ToUpper().Replace(" ", "")) != null ? _mParseObj["Closing Balance".ToUpper().Replace(" ", "")].ToString() : "";
                customer.overdue = _mParseObj.Property("Overdue".ToUpper().Replace(" ", "")) != null ? _mParseObj["Overdue".ToUpper().Replace(" ", "")].ToString() : "";
                customers.Add(customer);
            }
            else if (_mParse is Newtonsoft.Json.Linq.JArray)
            {
                Newtonsoft.Json.Linq.JArray mParseArray = Newtonsoft.Json.Linq.JArray.Parse(_mParse.ToString());
                foreach (Newtonsoft.Json.Linq.JObject mCus_childRaw in mParseArray.Children<Newtonsoft.Json.Linq.JObject>())
                {
                    SCGroupInfo customer = new SCGroupInfo();
                    var _mParseObj = mCus_childRaw;
                    customer.name = _mParseObj.Property("Name".ToUpper().Replace(" ", "")) != null ? _mParseObj["Name".ToUpper().Replace(" ", "")].ToString() : "";
                    customer.parent = _mParseObj.Property("Parent".ToUpper().Replace(" ", "")) != null ? _mParseObj["Parent".ToUpper().Replace(" ", "")].ToString() : "";
                    customer.debit_turnover = _mParseObj.Property("Dedit Turnover".ToUpper().Replace(" ", "")) != null ? _mParseObj["Dedit Turnover".ToUpper().Replace(" ", "")].ToString() : "";
                    customer.credit_turnover = _mParseObj.Property("Credit Turnover".ToUpper().Replace(" ", "")) != null ? _mParseObj["Credit Turnover".ToUpper().Replace(" ", "")].ToString() : "";
                    customer.master_id = _mParseObj.Property("MasterId".ToUpper().Replace(" ", "")) != null ? _mParseObj["MasterId".ToUpper().Replace(" ", "")].ToString() : "";
                    customer.closing_bal = _mParseObj.Property("Closing Balance".ToUpper().Replace(" ", "")) != null ? _mParseObj["Closing Balance".ToUpper().Replace(" ", "")].ToString() : "";
                    customer.overdue = _mParseObj.Property("Overdue".ToUpper().Replace(" ", "")) != null ? _mParseObj["Overdue".ToUpper().Replace(" ", "")].ToString() : "";
                    customers.Add(customer);
                }
            }

            var sCObj = new
            {
                server_key = NewDetails._mapi_key,
                client_key = "YOUR_CLIENT_KEY",
                company_guid = comGuid,
                details = customers.ToArray(),
                user_id = "12457898653",
            };
            try
            {
                // Posts to the url passed in, which start_executing built from _base_url and
                // put_sundry_creditors_group.
                response = go_to_server(url, Newtonsoft.Json.JsonConvert.SerializeObject(sCObj).ToString());
                Newtonsoft.Json.Linq.JArray result = (Newtonsoft.Json.Linq.JArray)Newtonsoft.Json.Linq.JObject.Parse(response)["data"];
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Uploads suppliers from the SUPPLIERS element of ExpCreditorJson in one post. Each
        /// supplier carries name, group, GSTIN, phone, mobile, address, contact person, closing
        /// balance, turnovers, master id, overdue, credit days and last transaction date. NAME has
        /// no presence check, so every supplier entry must carry it.
        /// </summary>
        private void send_sc(Newtonsoft.Json.Linq.JObject _mXMLResult , string url)
        {
            List<Sundry_creditors> customers = new List<Sundry_creditors>();
            comGuid = _mXMLResult["Company".ToUpper().Replace(" ", "")]["guid".ToUpper().Replace(" ", "")].ToString();

            // One supplier arrives as an object and several as an array. The array branch below
            // reads the original SUPPLIERS token, which is an array in that case too.
            Newtonsoft.Json.Linq.JToken _mParse = Newtonsoft.Json.Linq.JToken.Parse(_mXMLResult["Suppliers".ToUpper().Replace(" ", "")].ToString());
            if (_mParse is Newtonsoft.Json.Linq.JObject)
            {
                Newtonsoft.Json.Linq.JObject _mParseObj = _mParse as Newtonsoft.Json.Linq.JObject;
                Sundry_creditors customer = new Sundry_creditors();
                customer.name = _mParseObj["Name".ToUpper().Replace(" ", "")].ToString();
                customer.group_name = _mParseObj.Property("Group".ToUpper().Replace(" ", "")) != null ? _mParseObj["Group".ToUpper().Replace(" ", "")].ToString() : "";
                customer.gst_no = _mParseObj.Property("GSTIN".ToUpper().Replace(" ", "")) != null ? _mParseObj["GSTIN".ToUpper().Replace(" ", "")].ToString() : "";
                customer.phone_lane = _mParseObj.Property("Phone".ToUpper().Replace(" ", "")) != null ? _mParseObj["Phone".ToUpper().Replace(" ", "")].ToString() : "";
                customer.phone_mob = _mParseObj.Property("Mobile".ToUpper().Replace(" ", "")) != null ? _mParseObj["Mobile".ToUpper().Replace(" ", "")].ToString() : "";
                customer.address = _mParseObj.Property("Address".ToUpper().Replace(" ", "")) != null ? _mParseObj["Address".ToUpper().Replace(" ", "")].ToString() : "";
                customer.contact_person = _mParseObj.Property("Contact Person".ToUpper().Replace(" ", "")) != null ? _mParseObj["Contact Person".ToUpper().Replace(" ", "")].ToString() : "";
                customer.closing_balance = _mParseObj.Property("Closing Balance".ToUpper().Replace(" ", "")) != null ? _mParseObj["Closing Balance".ToUpper().Replace(" ", "")].ToString() : "";
                customer.debit_turnover = _mParseObj.Property("Dedit Turnover".ToUpper().Replace(" ", "")) != null ? _mParseObj["Dedit Turnover".ToUpper().Replace(" ", "")].ToString() : "";
                customer.credit_turnover = _mParseObj.Property("Credit Turnover".ToUpper().Replace(" ", "")) != null ? _mParseObj["Credit Turnover".ToUpper().Replace(" ", "")].ToString() : "";
                customer.master_id = _mParseObj.Property("MasterId".ToUpper().Replace(" ", "")) != null ? _mParseObj["MasterId".ToUpper().Replace(" ", "")].ToString() : "";
                customer.overdue = _mParseObj.Property("Overdue".ToUpper().Replace(" ", "")) != null ? _mParseObj["Overdue".ToUpper().Replace(" ", "")].ToString() : "";
                customer.credit_days = _mParseObj.Property("Credit days".ToUpper().Replace(" ", "")) != null ? _mParseObj["Credit days".ToUpper().Replace(" ", "")].ToString() : "";
                customer.last_trans_date = _mParseObj.Property("Last Trans date".ToUpper().Replace(" ", "")) != null ? _mParseObj["Last Trans date".ToUpper().Replace(" ", "")].ToString() : "";
                customers.Add(customer);
            }
            else if (_mParse is Newtonsoft.Json.Linq.JArray)
            {
                Newtonsoft.Json.Linq.JArray _mParseArray = (Newtonsoft.Json.Linq.JArray)_mXMLResult["Suppliers".ToUpper().Replace(" ", "")];
                foreach (Newtonsoft.Json.Linq.JObject mCus_childRaw in _mParseArray.Children<Newtonsoft.Json.Linq.JObject>())
                {
                    Sundry_creditors customer = new Sundry_creditors();
                    var _mParseObj = mCus_childRaw;
                    customer.name = _mParseObj["Name".ToUpper().Replace(" ", "")].ToString();
                    customer.group_name = _mParseObj.Property("Group".ToUpper().Replace(" ", "")) != null ? _mParseObj["Group".ToUpper().Replace(" ", "")].ToString() : "";
                    customer.gst_no = _mParseObj.Property("GSTIN".ToUpper().Replace(" ", "")) != null ? _mParseObj["GSTIN".ToUpper().Replace(" ", "")].ToString() : "";
                    customer.phone_lane = _mParseObj.Property("Phone".ToUpper().Replace(" ", "")) != null ? _mParseObj["Phone".ToUpper().Replace(" ", "")].ToString() : "";
                    customer.phone_mob = _mParseObj.Property("Mobile".ToUpper().Replace(" ", "")) != null ? _mParseObj["Mobile".ToUpper().Replace(" ", "")].ToString() : "";
                    customer.address = _mParseObj.Property("Address".ToUpper().Replace(" ", "")) != null ? _mParseObj["Address".ToUpper().Replace(" ", "")].ToString() : "";
                    customer.contact_person = _mParseObj.Property("Contact Person".ToUpper().Replace(" ", "")) != null ? _mParseObj["Contact Person".ToUpper().Replace(" ", "")].ToString() : "";
                    customer.closing_balance = _mParseObj.Property("Closing Balance".ToUpper().Replace(" ", "")) != null ? _mParseObj["Closing Balance".ToUpper().Replace(" ", "")].ToString() : "";
                    customer.debit_turnover = _mParseObj.Property("Dedit Turnover".ToUpper().Replace(" ", "")) != null ? _mParseObj["Dedit Turnover".ToUpper().Replace(" ", "")].ToString() : "";
                    customer.credit_turnover = _mParseObj.Property("Credit Turnover".ToUpper().Replace(" ", "")) != null ? _mParseObj["Credit Turnover".ToUpper().Replace(" ", "")].ToString() : "";
                    customer.master_id = _mParseObj.Property("MasterId".ToUpper().Replace(" ", "")) != null ? _mParseObj["MasterId".ToUpper().Replace(" ", "")].ToString() : "";
                    customer.overdue = _mParseObj.Property("Overdue".ToUpper().Replace(" ", "")) != null ? _mParseObj["Overdue".ToUpper().Replace(" ", "")].ToString() : "";
                    customer.credit_days = _mParseObj.Property("Credit days".ToUpper().Replace(" ", "")) != null ? _mParseObj["Credit days".ToUpper().Replace(" ", "")].ToString() : "";
                    customer.last_trans_date = _mParseObj.Property("Last Trans date".ToUpper().Replace(" ", "")) != null ? _mParseObj["Last Trans date".ToUpper().Replace(" ", "")].ToString() : "";
                    customers.Add(customer);
                }
            }

            var customerObj = new
            {
                server_key = NewDetails._mapi_key,
                client_key = "YOUR_CLIENT_KEY",
                details = customers.ToArray(),
                company_guid = comGuid,
                user_id = "12457898653"
            };
            try
            {
                // Posts to the url built by start_executing from _base_url and
                // put_sundry_creditors.
                response = go_to_server(url, Newtonsoft.Json.JsonConvert.SerializeObject(customerObj).ToString());
                Newtonsoft.Json.Linq.JArray result = (Newtonsoft.Json.Linq.JArray)Newtonsoft.Json.Linq.JObject.Parse(response)["data"];

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }



        /// <summary>
        /// Uploads debtor groups from the DEBTORGROUP element of ExpDebtorsJson in one post, with
        /// parents cleaned of U+0004-space sequences as in send_trial. DEBTORGROUP must be present,
        /// because it is parsed before comGuid is read.
        /// </summary>
        private void send_sdg(Newtonsoft.Json.Linq.JObject _mXMLResult,string url)
        {
            List<SDGroupInfo> customers = new List<SDGroupInfo>();
            Newtonsoft.Json.Linq.JToken _mParse = Newtonsoft.Json.Linq.JToken.Parse(_mXMLResult["Debtor Group".ToUpper().Replace(" ", "")].ToString());
            comGuid = _mXMLResult["Company".ToUpper().Replace(" ", "")]["guid".ToUpper().Replace(" ", "")].ToString();

            if (_mParse is Newtonsoft.Json.Linq.JObject)
            {
                Newtonsoft.Json.Linq.JObject _mParseObj = _mParse as Newtonsoft.Json.Linq.JObject;
                SDGroupInfo customer = new SDGroupInfo();
                customer.name = _mParseObj.Property("Name".ToUpper().Replace(" ", "")) != null ? _mParseObj["Name".ToUpper().Replace(" ", "")].ToString() : "";
                customer.parent = _mParseObj.Property("Parent".ToUpper().Replace(" ", "")) != null ? ((_mParseObj["Parent".ToUpper().Replace(" ", "")].ToString().Contains("\u0004 ")) ? (_mParseObj["Parent".ToUpper().Replace(" ", "")].ToString().Replace("\u0004 ", "").ToString()) : _mParseObj["Parent".ToUpper().Replace(" ", "")].ToString()) : "";
                customer.debit_turnover = _mParseObj.Property("Dedit Turnover".ToUpper().Replace(" ", "")) != null ? _mParseObj["Dedit Turnover".ToUpper().Replace(" ", "")].ToString() : "";
                customer.credit_turnover = _mParseObj.Property("Credit Turnover".ToUpper().Replace(" ", "")) != null ? _mParseObj["Credit Turnover".ToUpper().Replace(" ", "")].ToString() : "";
                customer.master_id = _mParseObj.Property("MasterId".ToUpper().Replace(" ", "")) != null ? _mParseObj["MasterId".ToUpper().Replace(" ", "")].ToString() : "";
                customer.overdue = _mParseObj.Property("Overdue".ToUpper().Replace(" ", "")) != null ? _mParseObj["Overdue".ToUpper().Replace(" ", "")].ToString() : "";
                customer.closing_balance = _mParseObj.Property("Closing Balance".ToUpper().Replace(" ", "")) != null ? _mParseObj["Closing Balance".ToUpper().Replace(" ", "")].ToString() : "";
                customers.Add(customer);
            }

            else if ( _mParse is Newtonsoft.Json.Linq.JArray)
            {
                Newtonsoft.Json.Linq.JArray _mParseArray = _mParse as Newtonsoft.Json.Linq.JArray;
                foreach (Newtonsoft.Json.Linq.JObject mCus_childRaw in _mParseArray.Children<Newtonsoft.Json.Linq.JObject>())
                {
                    SDGroupInfo customer = new SDGroupInfo();
                    var _mParseObj = mCus_childRaw;
                    customer.name = _mParseObj.Property("Name".ToUpper().Replace(" ", "")) != null ? _mParseObj["Name".ToUpper().Replace(" ", "")].ToString() : "";
                    customer.parent = _mParseObj.Property("Parent".ToUpper().Replace(" ", "")) != null ? ((_mParseObj["Parent".ToUpper().Replace(" ", "")].ToString().Contains("\u0004 ")) ? (_mParseObj["Parent".ToUpper().Replace(" ", "")].ToString().Replace("\u0004 ", "").ToString()) : _mParseObj["Parent".ToUpper().Replace(" ", "")].ToString()) : "";
                    customer.debit_turnover = _mParseObj.Property("Dedit Turnover".ToUpper().Replace(" ", "")) != null ? _mParseObj["Dedit Turnover".ToUpper().Replace(" ", "")].ToString() : "";
                    customer.credit_turnover = _mParseObj.Property("Credit Turnover".ToUpper().Replace(" ", "")) != null ? _mParseObj["Credit Turnover".ToUpper().Replace(" ", "")].ToString() : "";
                    customer.master_id = _mParseObj.Property("MasterId".ToUpper().Replace(" ", "")) != null ? _mParseObj["MasterId".ToUpper().Replace(" ", "")].ToString() : "";
                    customer.overdue = _mParseObj.Property("Overdue".ToUpper().Replace(" ", "")) != null ? _mParseObj["Overdue".ToUpper().Replace(" ", "")].ToString() : "";
                    customer.closing_balance = _mParseObj.Property("Closing Balance".ToUpper().Replace(" ", "")) != null ? _mParseObj["Closing Balance".ToUpper().Replace(" ", "")].ToString() : "";
                    customers.Add(customer);
                }
            }

            var sGObj = new
            {
                server_key = NewDetails._mapi_key,
                client_key = "YOUR_CLIENT_KEY",
                company_guid = comGuid,
                details = customers.ToArray(),
                user_id = "12457898653",
            };

            try
            {
                response = go_to_server(url, Newtonsoft.Json.JsonConvert.SerializeObject(sGObj).ToString());
                Newtonsoft.Json.Linq.JArray result = (Newtonsoft.Json.Linq.JArray)Newtonsoft.Json.Linq.JObject.Parse(response)["data"];
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }



        /// <summary>
        /// Uploads customers from the PARTIES element of ExpDebtorsJson. Each entry becomes a
        /// DataModel with cus_id fixed to "0" and twenty-one text fields, and all of them go in one
        /// post with no paging. This sender never reads COMPANY: its company_guid is whatever
        /// comGuid holds, which send_company has just set in the same run.
        /// </summary>
        private void send_sd(Newtonsoft.Json.Linq.JObject _mXMLResult,string url)
        {

            List<DataModel> customers = new List<DataModel>();

            // One party arrives as an object and several as an array; both shapes are handled
            // below with the same field mapping.
            Newtonsoft.Json.Linq.JToken _mParse = Newtonsoft.Json.Linq.JToken.Parse(_mXMLResult["Parties".ToUpper().Replace(" ", "")].ToString());
            if (_mParse is Newtonsoft.Json.Linq.JArray)
            {
                Newtonsoft.Json.Linq.JArray mParseArray = Newtonsoft.Json.Linq.JArray.Parse(_mParse.ToString());
                foreach (Newtonsoft.Json.Linq.JObject mCus_childRaw in mParseArray.Children<Newtonsoft.Json.Linq.JObject>())
                {
                    DataModel customer = new DataModel();
                    var _mParseObj = mCus_childRaw;
                    customer.cus_id = "0";
                    customer.cus_name = _mParseObj["Name".ToUpper().Replace(" ", "")].ToString();
                    // GROUP is stored in parent, PHONE in phone and MOBILE in contact_no. NAME, on
                    // the line above, has no presence check, so every party must carry it.
                    customer.parent = _mParseObj.Property("Group".ToUpper().Replace(" ", "")) != null ? _mParseObj["Group".ToUpper().Replace(" ", "")].ToString() : "";
                    customer.phone = _mParseObj.Property("Phone".ToUpper().Replace(" ", "")) != null ? _mParseObj["Phone".ToUpper().Replace(" ", "")].ToString() : "";
                    customer.contact_no = _mParseObj.Property("Mobile".ToUpper().Replace(" ", "")) != null ? _mParseObj["Mobile".ToUpper().Replace(" ", "")].ToString() : "";
                    customer.address = _mParseObj.Property("Address".ToUpper().Replace(" ", "")) != null ? _mParseObj["Address".ToUpper().Replace(" ", "")].ToString() : "";
                    customer.closing_balance = _mParseObj.Property("Closing Balance".ToUpper().Replace(" ", "")) != null ? _mParseObj["Closing Balance".ToUpper().Replace(" ", "")].ToString() : "";
                    customer.debit_turnover = _mParseObj.Property("Dedit Turnover".ToUpper().Replace(" ", "")) != null ? _mParseObj["Dedit Turnover".ToUpper().Replace(" ", "")].ToString() : "";
                    customer.credit_turnover = _mParseObj.Property("Credit Turnover".ToUpper().Replace(" ", "")) != null ? _mParseObj["Credit Turnover".ToUpper().Replace(" ", "")].ToString() : "";
                    customer.contact_person = _mParseObj.Property("Contact Person".ToUpper().Replace(" ", "")) != null ? _mParseObj["Contact Person".ToUpper().Replace(" ", "")].ToString() : "";
                    customer.opening_balance = _mParseObj.Property("Opening Balance".ToUpper().Replace(" ", "")) != null ? _mParseObj["Opening Balance".ToUpper().Replace(" ", "")].ToString() : "";
                    customer.credit_days = _mParseObj.Property("Credit days".ToUpper().Replace(" ", "")) != null ? _mParseObj["Credit days".ToUpper().Replace(" ", "")].ToString() : "";
                    customer.credit_limit = _mParseObj.Property("Credit Limit".ToUpper().Replace(" ", "")) != null ? _mParseObj["Credit Limit".ToUpper().Replace(" ", "")].ToString() : "";
                    customer.email_cc = _mParseObj.Property("Email CC".ToUpper().Replace(" ", "")) != null ? _mParseObj["Email CC".ToUpper().Replace(" ", "")].ToString() : "";
                    customer.last_trans_date = _mParseObj.Property("Last Trans date".ToUpper().Replace(" ", "")) != null ? _mParseObj["Last Trans date".ToUpper().Replace(" ", "")].ToString() : "";
                    customer.gst_no = _mParseObj.Property("GSTIN".ToUpper().Replace(" ", "")) != null ? _mParseObj["GSTIN".ToUpper().Replace(" ", "")].ToString() : "";
                    customer.state = _mParseObj.Property("State".ToUpper().Replace(" ", "")) != null ? _mParseObj["State".ToUpper().Replace(" ", "")].ToString() : "";
                    customer.district = _mParseObj.Property("District".ToUpper().Replace(" ", "")) != null ? _mParseObj["District".ToUpper().Replace(" ", "")].ToString() : "";
                    customer.overdue = _mParseObj.Property("Overdue".ToUpper().Replace(" ", "")) != null ? _mParseObj["Overdue".ToUpper().Replace(" ", "")].ToString() : "";
                    customer.cus_email = _mParseObj.Property("Email".ToUpper().Replace(" ", "")) != null ? _mParseObj["Email".ToUpper().Replace(" ", "")].ToString() : "";
                    customer.overdue_days = _mParseObj.Property("Overdue Days".ToUpper().Replace(" ", "")) != null ? _mParseObj["Overdue Days".ToUpper().Replace(" ", "")].ToString() : "";
                    customer.master_id = _mParseObj.Property("MasterId".ToUpper().Replace(" ", "")) != null ? _mParseObj["MasterId".ToUpper().Replace(" ", "")].ToString() : "";
                    customers.Add(customer);
                }
            }
            else if (_mParse is Newtonsoft.Json.Linq.JObject)
            {
                Newtonsoft.Json.Linq.JObject _mParseObj = _mParse as Newtonsoft.Json.Linq.JObject;
                DataModel customer = new DataModel();
                customer.cus_id = "0";
                customer.cus_name = _mParseObj["Name".ToUpper().Replace(" ", "")].ToString();
                customer.parent = _mParseObj.Property("Group".ToUpper().Replace(" ", "")) != null ? _mParseObj["Group".ToUpper().Replace(" ", "")].ToString() : "";
                customer.phone = _mParseObj.Property("Phone".ToUpper().Replace(" ", "")) != null ? _mParseObj["Phone".ToUpper().Replace(" ", "")].ToString() : "";
                customer.contact_no = _mParseObj.Property("Mobile".ToUpper().Replace(" ", "")) != null ? _mParseObj["Mobile".ToUpper().Replace(" ", "")].ToString() : "";
                customer.address = _mParseObj.Property("Address".ToUpper().Replace(" ", "")) != null ? _mParseObj["Address".ToUpper().Replace(" ", "")].ToString() : "";
                customer.closing_balance = _mParseObj.Property("Closing Balance".ToUpper().Replace(" ", "")) != null ? _mParseObj["Closing Balance".ToUpper().Replace(" ", "")].ToString() : "";
                customer.debit_turnover = _mParseObj.Property("Dedit Turnover".ToUpper().Replace(" ", "")) != null ? _mParseObj["Dedit Turnover".ToUpper().Replace(" ", "")].ToString() : "";
                customer.credit_turnover = _mParseObj.Property("Credit Turnover".ToUpper().Replace(" ", "")) != null ? _mParseObj["Credit Turnover".ToUpper().Replace(" ", "")].ToString() : "";
                customer.contact_person = _mParseObj.Property("Contact Person".ToUpper().Replace(" ", "")) != null ? _mParseObj["Contact Person".ToUpper().Replace(" ", "")].ToString() : "";
                customer.opening_balance = _mParseObj.Property("Opening Balance".ToUpper().Replace(" ", "")) != null ? _mParseObj["Opening Balance".ToUpper().Replace(" ", "")].ToString() : "";
                customer.credit_days = _mParseObj.Property("Credit days".ToUpper().Replace(" ", "")) != null ? _mParseObj["Credit days".ToUpper().Replace(" ", "")].ToString() : "";
                customer.credit_limit = _mParseObj.Property("Credit Limit".ToUpper().Replace(" ", "")) != null ? _mParseObj["Credit Limit".ToUpper().Replace(" ", "")].ToString() : "";
                customer.email_cc = _mParseObj.Property("Email CC".ToUpper().Replace(" ", "")) != null ? _mParseObj["Email CC".ToUpper().Replace(" ", "")].ToString() : "";
                customer.last_trans_date = _mParseObj.Property("Last Trans date".ToUpper().Replace(" ", "")) != null ? _mParseObj["Last Trans date".ToUpper().Replace(" ", "")].ToString() : "";
                customer.gst_no = _mParseObj.Property("GSTIN".ToUpper().Replace(" ", "")) != null ? _mParseObj["GSTIN".ToUpper().Replace(" ", "")].ToString() : "";
                customer.state = _mParseObj.Property("State".ToUpper().Replace(" ", "")) != null ? _mParseObj["State".ToUpper().Replace(" ", "")].ToString() : "";
                customer.district = _mParseObj.Property("District".ToUpper().Replace(" ", "")) != null ? _mParseObj["District".ToUpper().Replace(" ", "")].ToString() : "";
                customer.overdue = _mParseObj.Property("Overdue".ToUpper().Replace(" ", "")) != null ? _mParseObj["Overdue".ToUpper().Replace(" ", "")].ToString() : "";
                customer.cus_email = _mParseObj.Property("Email".ToUpper().Replace(" ", "")) != null ? _mParseObj["Email".ToUpper().Replace(" ", "")].ToString() : "";
                customer.overdue_days = _mParseObj.Property("Overdue Days".ToUpper().Replace(" ", "")) != null ? _mParseObj["Overdue Days".ToUpper().Replace(" ", "")].ToString() : "";
                customer.master_id = _mParseObj.Property("MasterId".ToUpper().Replace(" ", "")) != null ? _mParseObj["MasterId".ToUpper().Replace(" ", "")].ToString() : "";
                customers.Add(customer);
            }

            var customerObj = new
            {
                server_key = NewDetails._mapi_key,
                client_key = "YOUR_CLIENT_KEY",
                details = customers.ToArray(),
                company_guid = comGuid,
                user_id = "12457898653"
            };
            try
            {
                response = go_to_server(url, Newtonsoft.Json.JsonConvert.SerializeObject(customerObj).ToString());
                Newtonsoft.Json.Linq.JArray result = (Newtonsoft.Json.Linq.JArray)Newtonsoft.Json.Linq.JObject.Parse(response)["data"];

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }

        }

        #region Reusable Methods

        /// <summary>
        /// Requests the export report "TS " + task for one company and returns it as a JObject. The
        /// company name is escaped into SVCURRENTCOMPANY, and the reply is wrapped in an extra
        /// ENVELOPE element before parsing. The returned object's properties are the reply's
        /// top-level element names. Senders index COMPANY and their data elements directly, so a
        /// reply without them, such as the fallback, which appears as a RESPONSE property, throws
        /// inside the sender rather than here.
        /// </summary>
        private Newtonsoft.Json.Linq.JObject xmlResponse(string task, string company)
        {
            // The report name is "TS " followed by the task, so task ExpItemJson requests report
            // "TS ExpItemJson". EXPLODEFLAG is set to Yes in every request built here.
            this.xmlString = "<ENVELOPE>" +
                                        "<HEADER>" +
                                                "<TALLYREQUEST>Export Data</TALLYREQUEST>" +
                                        "</HEADER>" +
                                        "<BODY>" +
                                                "<EXPORTDATA>" +
                                                    "<REQUESTDESC>" +
                                                        "<REPORTNAME>TS " + task + "</REPORTNAME>" +
                                                            "<STATICVARIABLES>" +
                                                                "<EXPLODEFLAG>Yes</EXPLODEFLAG>" +
                                                                "<SVCURRENTCOMPANY>" + this.EntityConversion(company) + "</SVCURRENTCOMPANY>" +
                                                                "<SVEXPORTFORMAT>$$SysName:XML</SVEXPORTFORMAT>" +
                                                            "</STATICVARIABLES>" +
                                                    "</REQUESTDESC>" +
                                                 "</EXPORTDATA>" +
                                        "</BODY>" +
                                  "</ENVELOPE>";
            this.responsefromServer = this.UseWebRequest(xmlString);

            // The wrapper gives LoadXml exactly one root, so a reply made of several sibling
            // elements still loads.
            string root = "<ENVELOPE>" + this.responsefromServer + "</ENVELOPE>";

            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            doc.LoadXml(root);

            // SerializeXmlNode turns repeated sibling elements into an array and a single element
            // into an object. That is why every sender checks for both shapes.
            return (Newtonsoft.Json.Linq.JObject)Newtonsoft.Json.Linq.JObject.Parse(Newtonsoft.Json.JsonConvert.SerializeXmlNode(doc))["ENVELOPE"];
        }

        /// <summary>
        /// Uploads the company header from COMPANY as a one-element details array. The header holds
        /// name, guid, state, from date, inventory flag, cash flows, closing profit, books dates
        /// and last entry. It also sets comGuid, which send_sd relies on. Only
        /// NullReferenceException is caught, which covers a missing COMPANY element or GUID, and
        /// the upload reply is not examined.
        /// </summary>
        private void send_company(Newtonsoft.Json.Linq.JObject _mXMLResult , string url)
        {
            try
            {
                List<Company> company = new List<Company>();

                // The COMPANY token's text is parsed into a separate object. A missing COMPANY
                // makes the ToString call throw NullReferenceException, which the catch below
                // reports.
                Newtonsoft.Json.Linq.JObject jsonCompanies = (Newtonsoft.Json.Linq.JObject)Newtonsoft.Json.Linq.JObject.Parse(_mXMLResult["Company".ToUpper().Replace(" ", "")].ToString());

                // GUID is read without a presence check, so a COMPANY without GUID goes to the
                // catch before anything is posted.
                comGuid = jsonCompanies["guid".ToUpper().Replace(" ", "")].ToString();

                Company comp = new Company
                {
                    name = jsonCompanies.Property("Name".ToUpper().Replace(" ", "")) != null ? jsonCompanies["Name".ToUpper().Replace(" ", "")].ToString() : "",
                    guid = jsonCompanies.Property("guid".ToUpper().Replace(" ", "")) != null ? jsonCompanies["guid".ToUpper().Replace(" ", "")].ToString() : "",
                    state = jsonCompanies.Property("State".ToUpper().Replace(" ", "")) != null ? jsonCompanies["State".ToUpper().Replace(" ", "")].ToString() : "",
                    from_date = jsonCompanies.Property("From".ToUpper().Replace(" ", "")) != null ? jsonCompanies["From".ToUpper().Replace(" ", "")].ToString() : "",
                    is_inventory = jsonCompanies.Property("IsInventory".ToUpper().Replace(" ", "")) != null ? jsonCompanies["IsInventory".ToUpper().Replace(" ", "")].ToString() : "",
                    cash_out_flow = jsonCompanies.Property("CashOutFlow".ToUpper().Replace(" ", "")) != null ? jsonCompanies["CashOutFlow".ToUpper().Replace(" ", "")].ToString() : "",
                    closing_profit = jsonCompanies.Property("ClosingProfit".ToUpper().Replace(" ", "")) != null ? jsonCompanies["ClosingProfit".ToUpper().Replace(" ", "")].ToString() : "",
                    cash_in_flow = jsonCompanies.Property("CashInFlow".ToUpper().Replace(" ", "")) != null ? jsonCompanies["CashInFlow".ToUpper().Replace(" ", "")].ToString() : "",
                    books_from = jsonCompanies.Property("Books From".ToUpper().Replace(" ", "")) != null ? jsonCompanies["Books From".ToUpper().Replace(" ", "")].ToString() : "",
                    books_to = jsonCompanies.Property("Books To".ToUpper().Replace(" ", "")) != null ? jsonCompanies["Books To".ToUpper().Replace(" ", "")].ToString() : "",
                    last_entry = jsonCompanies.Property("Last Entry".ToUpper().Replace(" ", "")) != null ? jsonCompanies["Last Entry".ToUpper().Replace(" ", "")].ToString() : "",
                    user_id = "1",
                };
                company.Add(comp);

                // Unlike the other payloads, this one has no company_guid member; the guid travels
                // inside details.
                var companiesObj = new
                {
                    user_id = "12345679892",
                    server_key = NewDetails._mapi_key,
                    client_key = "YOUR_CLIENT_KEY",
                    details = company.ToArray()
                };

                // The reply is discarded. A failed post shows only go_to_server's WebException
                // message box.
                go_to_server(url, Newtonsoft.Json.JsonConvert.SerializeObject(companiesObj).ToString());
            }
            catch (NullReferenceException ex)
            {
                MessageBox.Show("Cant Sync because "+ex.ToString());
            }
        }

        /// <summary>
        /// Posts a JSON string to url and returns the reply body. Only WebException is handled: the
        /// exception is shown in a message box and its text is returned, so callers receive a
        /// non-JSON string and their own parse of it fails, which shows a second message box.
        /// GetResponse raises WebException for error status codes, so the body of an error reply is
        /// never returned as a normal result.
        /// </summary>
        private string go_to_server(string url, string parse_me)
        {
            try
            {
                // Repeats the process-wide settings that UseWebRequest also makes, so the
                // protocols are set whichever of the two runs first.
                System.Net.ServicePointManager.Expect100Continue = true;
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls | System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;

                var httpWebRequest = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(url);
                httpWebRequest.ContentType = "application/json";
                httpWebRequest.Method = "POST";

                // The using block disposes the writer, which closes the request stream before
                // GetResponse is called. The explicit Flush and Close only make that happen
                // earlier.
                using (var streamWriter = new System.IO.StreamWriter(httpWebRequest.GetRequestStream()))
                {
                    streamWriter.Write(parse_me);
                    streamWriter.Flush();
                    streamWriter.Close();
                }

                using (var streamReader = new System.IO.StreamReader((httpWebRequest.GetResponse() as System.Net.HttpWebResponse).GetResponseStream()))
                {
                    return streamReader.ReadToEnd().ToString();
                }
            }
            catch (System.Net.WebException ex)
            {
                MessageBox.Show("\n" + ex.ToString());
                // Returning the exception text keeps the caller running into its own parse step,
                // which then fails and ends in that caller's catch.
                return ex.ToString();
            }
        }

       
        #endregion
        //Reusable Methods

        private void lstBoxCompanies_SelectedIndexChanged_1(object sender, EventArgs e)
        {
            // GetItemText returns the item's display text, which is the trimmed company name that
            // GetCompanies added.
            this.company_name = this.lstBoxCompanies.GetItemText(this.lstBoxCompanies.SelectedItem);
            // Every selection change, including the automatic first selection in GetCompanies,
            // runs the complete upload for the chosen company synchronously before this handler
            // returns.
            start_executing(this.company_name);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Standard designer disposal: components is disposed only when it exists, and the
            // form's controls are disposed through base.Dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lstBoxCompanies = new System.Windows.Forms.ListBox();
            this.m_progress = new MetroFramework.Controls.MetroProgressBar();
            this.txt_p_status = new MetroFramework.Controls.MetroLabel();
            this.SuspendLayout();
            // 
            // lstBoxCompanies
            // 
            this.lstBoxCompanies.FormattingEnabled = true;
            this.lstBoxCompanies.ItemHeight = 16;
            this.lstBoxCompanies.Location = new System.Drawing.Point(455, 38);
            this.lstBoxCompanies.Margin = new System.Windows.Forms.Padding(4);
            this.lstBoxCompanies.Name = "lstBoxCompanies";
            this.lstBoxCompanies.Size = new System.Drawing.Size(241, 68);
            this.lstBoxCompanies.TabIndex = 0;
            this.lstBoxCompanies.SelectedIndexChanged += new System.EventHandler(this.lstBoxCompanies_SelectedIndexChanged_1);
            // 
            // m_progress
            // 
            this.m_progress.Location = new System.Drawing.Point(27, 247);
            this.m_progress.Margin = new System.Windows.Forms.Padding(4);
            this.m_progress.Name = "m_progress";
            this.m_progress.ProgressBarStyle = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.m_progress.Size = new System.Drawing.Size(671, 28);
            this.m_progress.TabIndex = 1;
            this.m_progress.Visible = false;
            // 
            // txt_p_status
            // 
            this.txt_p_status.AutoSize = true;
            this.txt_p_status.FontSize = MetroFramework.MetroLabelSize.Tall;
            this.txt_p_status.Location = new System.Drawing.Point(23, 202);
            this.txt_p_status.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.txt_p_status.Name = "txt_p_status";
            this.txt_p_status.Size = new System.Drawing.Size(117, 25);
            this.txt_p_status.TabIndex = 2;
            this.txt_p_status.Text = "Progressing...";
            this.txt_p_status.Visible = false;
            // 
            // Progress
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(724, 298);
            this.Controls.Add(this.txt_p_status);
            this.Controls.Add(this.m_progress);
            this.Controls.Add(this.lstBoxCompanies);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "Progress";
            this.Padding = new System.Windows.Forms.Padding(27, 74, 27, 25);
            this.Text = "Tally Inspec";
            this.Load += new System.EventHandler(this.Form1_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Holds the company names; its SelectedIndexChanged handler starts an upload run.
        /// </summary>
        private System.Windows.Forms.ListBox lstBoxCompanies;
        /// <summary>
        /// Marquee bar shown by GetCompanies after a successful company query and hidden at the end
        /// of start_executing.
        /// </summary>
        private MetroFramework.Controls.MetroProgressBar m_progress;
        /// <summary>
        /// Status label that shows the company query's error text, "Progressing..." during a run,
        /// or "Done" after start_executing completes.
        /// </summary>
        private MetroFramework.Controls.MetroLabel txt_p_status;
        #endregion
    }
}
