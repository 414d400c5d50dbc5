/*
 * Pulls accounting data for one company from a local XML export server and pushes it as JSON to a
 * remote REST API, writing progress and errors to a daily text log. Each export builds an ENVELOPE
 * request for a report named "TS " plus a task and posts it through UseWebRequest. The reply is
 * wrapped in one ENVELOPE root and converted with Json.NET, so a repeated element becomes a JArray
 * and a single one a JObject, which is why nearly every mapper has an object branch and an array
 * branch. Mappers copy uppercase, space-free keys into model objects and post them through
 * go_to_server with the key from NewDetails and the access token read in the constructor. Outcomes
 * travel through the shared cont field, which the senders set and start_executing reads to decide
 * whether to continue, and large arrays go out in batches by methods that call themselves with the
 * next start index.
 */
namespace SolveVan
{
    using MetroFramework;
    using MetroFramework.Forms;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Net.Http;
    using System.Net.Http.Headers;
    using System.Text;
    using System.Windows.Forms;
    using System.Xml;
    /// <summary>
    /// Keeps all state for one sync run in instance fields, such as the request text, the last
    /// reply, the column map and cont. Calls on one instance therefore share and overwrite that
    /// state.
    /// </summary>
    internal class SyncProcess
    {
        #region declarations        
        /// <summary>
        /// error() builds its own local path and neither reads nor sets this field.
        /// </summary>
        public string logFile;
        public StringBuilder sb;
        /// <summary>
        /// Report names for the export server; each is requested as "TS " followed by the name, and
        /// the methods below pass the same names as string literals.
        /// </summary>
        private string[] _tasks = new string[] { "ExpDebtorsJson", "ExpCreditorJson", "ExpItemJson", "ExpAssetJson", "ExpTrialBalJson", "ExpVoucherTypeJson", "ExpVoucherJson", "ExpVchBalJson" };
        /// <summary>
        /// Scratch strings shared by the request builders. xmlString is set by xmlResponse and
        /// xmlParams and then written out by UseWebRequest, and responsefromServer is replaced on
        /// every export call, so a reply must be used before the next request is made.
        /// </summary>
        private string xmlString = string.Empty, tallyPath = string.Empty, portNo = string.Empty, responsefromServer = string.Empty,
                     csvfolder = string.Empty, csvfile = string.Empty, strConnString = string.Empty,
                      sql_select = string.Empty, comGuid = string.Empty, response = string.Empty, company_name = String.Empty;
        /// <summary>
        /// Every remote endpoint is this base plus a name; checkResultstatus strips the base off
        /// again when it logs.
        /// </summary>
        private string _base_url = "https://apitest.example/index.php/api/v1/";
        /// <summary>
        /// Step names walked in order by start_executing. Position matters: index 0 must be the
        /// company step, because only the entry at index 0 may run while cont is 0.
        /// </summary>
        private string[] _mAPIS = new string[] { "put_company_info", "put_customer_info", "put_customer_group", "put_sundry_creditors", 
            "put_sundry_creditors_group", "put_items_info", "put_item_group", "put_trial_balance_group_info", "put_grouping", "vch_type",
        "put_sales_voucher_info","put_voucher_info","sales","receipts"
        };
        /// <summary>
        /// Company name the user picked; start() trims it and setCompany matches each company's
        /// NAME against it exactly.
        /// </summary>
        private string item = string.Empty;
        private List<string> notOpenComList = new List<string>();
        /// <summary>
        /// Column-to-value map for the local company table. It is shared across calls, so
        /// send_company clears it before refilling, since Dictionary.Add throws on a key left from
        /// an earlier call.
        /// </summary>
        private Dictionary<string, string> _mColumns;
        /// <summary>
        /// Local database helper; only the constructor that takes an item and an AddCompany creates
        /// it, so send_company and send_i need that constructor.
        /// </summary>
        private DBManipulation _mDBManipulation;
        public string xlstrConnString = string.Empty;
        /// <summary>
        /// _mWhere holds the name-and-GUID match used by send_company for lookup and update;
        /// _mDECRes holds the parsed app key JSON from the constructor.
        /// </summary>
        private JObject _mWhere, _mDECRes;
        public string TallyLicence = "TALLY_LICENCE_PLACEHOLDER";
        /// <summary>
        /// Result of the last local insert or update in send_company; a value above 0 counts that
        /// step as a success.
        /// </summary>
        private int isAllocated;
        private AddCompany addCompany;
        /// <summary>
        /// acc_token is sent as client_key in every remote payload; parent is the folder named by
        /// the "public" environment variable.
        /// </summary>
        private string dec_response = String.Empty, parent = string.Empty, acc_token = string.Empty, sql = string.Empty, where = string.Empty;
        /// <summary>
        /// Static, so every instance shares it: setCompany stores here the JSON text of the last
        /// company object it picked.
        /// </summary>
        public static string finalResult = String.Empty;
        /// <summary>
        /// Shared progress flag. It starts at 0; senders set 1 when the server answers status "1"
        /// and 0 on failure, and start_executing sets 3 when an export reply holds a RESPONSE
        /// element.
        /// </summary>
        private int cont;
        #endregion
        /// <summary>
        /// Sets up a full sync for one company entry. The app key file must exist and, after
        /// NewDetails.remove, parse as JSON holding data[0].user_details[0].access_token, or the
        /// constructor throws and no instance is made.
        /// </summary>
        public SyncProcess(string item, AddCompany addcompany)
        {
            this._mColumns = new Dictionary<string, string>();
            // Every file path in this class is built on this value; if the variable is unset,
            // parent is null and the concatenated paths begin directly with "\.appdata".
            this.parent = Environment.GetEnvironmentVariable("public");
            this.item = item;
            this.addCompany = addcompany;
            // The whole file text passes through NewDetails.remove before parsing; a missing file
            // or folder throws out of the constructor.
            this.dec_response = NewDetails.remove(File.ReadAllText(this.parent + "\\.appdata\\.appkey.txt"));
            this._mDECRes = JObject.Parse(this.dec_response);
            // A missing key yields a null token and the next indexer throws
            // NullReferenceException, so this JSON shape is a precondition.
            this.acc_token = _mDECRes["data"][0]["user_details"][0]["access_token"].ToString();
            this._mDBManipulation = new DBManipulation();
        }
        /// <summary>
        /// Sets only parent. acc_token stays empty and item and _mDBManipulation stay null, so
        /// start() throws on the null item and the database-backed steps cannot run on an instance
        /// made this way.
        /// </summary>
        public SyncProcess()
        {
            parent = Environment.GetEnvironmentVariable("public");
        }

        /// <summary>
        /// Trims the selected item to the text before " ~ ". Example: "Alpha ~ Beta" becomes
        /// "Alpha=Beta" and then "Alpha". Because the split is on "=", a name that already held "="
        /// is cut there too: "A=B ~ C" gives "A". It always returns 0.
        /// </summary>
        public int start()
        {
            // Only names containing " ~ " are changed; any other name is left exactly as it is.
            if (item.Contains(" ~ "))
            {
                item = item.Replace(" ~ ", "=");
                item = item.Split('=')[0];
            }

            return 0;
        }

        /// <summary>
        /// Asks the export server for report "TS " + task for one company and returns the converted
        /// ENVELOPE object. The company name goes through EntityConversion so characters such as
        /// &amp; or &lt; cannot break the request XML.
        /// </summary>
        private JObject xmlResponse(string task, string company)
        {
            xmlString = "<ENVELOPE><HEADER><TALLYREQUEST>Export Data</TALLYREQUEST></HEADER>" +
                "<BODY><EXPORTDATA><REQUESTDESC><REPORTNAME>TS " + task + "</REPORTNAME>" +
                "<STATICVARIABLES><EXPLODEFLAG>Yes</EXPLODEFLAG><SVCURRENTCOMPANY>" + EntityConversion(company) +
                "</SVCURRENTCOMPANY><SVEXPORTFORMAT>$$SysName:XML</SVEXPORTFORMAT></STATICVARIABLES>" +
                "</REQUESTDESC></EXPORTDATA></BODY></ENVELOPE>";

            // UseWebRequest writes the xmlString field assigned just above, not its xml argument,
            // so the assignment must come first.
            responsefromServer = UseWebRequest(task, xmlString);
            // The reply can have several top-level elements; one ENVELOPE root lets XmlDocument
            // load it. A failed request returns a RESPONSE block, which ends up as
            // ENVELOPE.RESPONSE and is the key callers test for.
            string data = "<ENVELOPE>" + responsefromServer + "</ENVELOPE>";
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(data);
            // Json.NET turns the XML into {"ENVELOPE": {...}}, with repeated child elements as
            // arrays and single ones as objects. Malformed XML makes LoadXml throw XmlException,
            // which this method does not catch.
            JObject obj = JObject.Parse(JsonConvert.SerializeXmlNode(doc));
            return (JObject)obj["ENVELOPE"];
        }
        /// <summary>
        /// Posts the xmlString field to the export server on port 9000 at NewDetails.default_host()
        /// and returns the reply text. On any exception it logs the task and returns a fixed
        /// RESPONSE/LINEERROR string instead of throwing, so callers must detect failure from the
        /// returned XML.
        /// </summary>
        public string UseWebRequest(string task, string xml, bool toEntity = true)
        {
            responsefromServer = string.Empty;
            // Everything from creating the request to reading the reply is inside the try, so a
            // refused connection or an HTTP error status lands in the catch.
            try
            {
                portNo = "9000";
                // These ServicePointManager settings are process-wide; go_to_server sets the same
                // values before its own requests.
                ServicePointManager.Expect100Continue = true;
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls11 |
         SecurityProtocolType.Tls12;
                // create request and set method as post...
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(string.Format(@"http://{0}:{1}", NewDetails.default_host(), portNo));
                // The body is sent as raw XML even though the content type names form encoding.
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                // Write the xml...
                StreamWriter myWriter = new StreamWriter(request.GetRequestStream());

                // When toEntity is false, the entities in xmlString are decoded in place before
                // sending, which also changes the field for any later use.
                if (!toEntity)
                {
                    xmlString = EntityConversion(xmlString, false);
                }
                myWriter.Write(this.xmlString);
                myWriter.Close();

                // Receiving response from Server..
                StreamReader sr = new StreamReader(((HttpWebResponse)request.GetResponse()).GetResponseStream());
                // responsefromServer keeps this text until the next call clears it at the top of
                // this method.
                responsefromServer = sr.ReadToEnd();

            }
            catch (Exception ex)
            {
                // The full exception text goes to the daily log together with the task name, for
                // example "ExpItemJson".
                error("Tally Connect for the request of " + task + " causing " + ex.ToString());
                // xmlResponse and xmlParams wrap this in ENVELOPE, so callers see a RESPONSE key;
                // start_executing then returns 3.
                return "<RESPONSE><LINEERROR>Could not find Tally, Please Turn On Tally or Configure Port Number</LINEERROR></RESPONSE>";
            }
            return responsefromServer;
        }
        /// <summary>
        /// Escapes the five XML special characters, or reverses the escaping when toEntity is
        /// false. In the escaping branch &amp; is replaced first, so the &amp; of entities added
        /// afterwards is not escaped again. Example: "R&amp;D &lt;x&gt;" becomes "R&amp;amp;D
        /// &amp;lt;x&amp;gt;", while text already holding "&amp;lt;" becomes "&amp;amp;lt;".
        /// </summary>
        public String EntityConversion(String importXml, Boolean toEntity = true)
        {
            // toEntity defaults to true, which is how xmlResponse and xmlParams call it for
            // company names.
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
                // Decoding starts with "&amp;", so "&amp;lt;" becomes "&lt;" and then "<". Text
                // that was escaped twice is therefore unescaped twice.
                importXml = importXml.Replace("&amp;", "&");
                importXml = importXml.Replace("&quot;", "\"");
                importXml = importXml.Replace("&apos;", "'");
                importXml = importXml.Replace("&gt;", ">");
                importXml = importXml.Replace("&lt;", "<");
            }
            return importXml;
        }

        /// <summary>
        /// Builds the block of lines that error() appends: a start marker, a timestamp in "dd MM
        /// yyyy - HH:mm:ss tt" form, the statement and an end marker. Every entry carries the
        /// "Error noted" heading, progress notes included.
        /// </summary>
        public List<string> log_statement(string statement)
        {
            return new List<string>()
            {
                "\n", "LOG STATEMENT", "\n", "Error noted : \n\n" + DateTime.Now.ToString("dd MM yyyy - HH:mm:ss tt"), "\n", statement, "\n", "LOG STATEMENT END", "\n"
            };
        }
        /// <summary>
        /// Returns a line of 70 hyphens, built one character at a time.
        /// </summary>
        string sp()
        {
            string spStr = "";
            for (int splen = 0; splen < 70; splen++)
            {
                spStr += "-";
            }
            return spStr;
        }
        /// <summary>
        /// Appends a log block to \.appdata\log\dd_MM_yyyy.txt under the "public" folder, one file
        /// per day. The folder and file are created when missing. Only the append sits in the try,
        /// so a failure there goes to the console and is not thrown, while a failure creating the
        /// folder or file reaches the caller.
        /// </summary>
        public void error(string statement)
        {
            string logFolder = Environment.GetEnvironmentVariable("public");
            logFolder += "\\.appdata\\log";
            if (!Directory.Exists(logFolder))
            {
                Directory.CreateDirectory(logFolder);
            }
            // A local named logFile; the public field of the same name is left alone.
            string logFile = DateTime.Now.ToString("dd_MM_yyyy");
            logFile += ".txt";
            if (!File.Exists(logFolder + "\\" + logFile))
            {
                // File.Create returns an open stream; Close releases it so AppendAllLines can open
                // the file.
                File.Create(logFolder + "\\" + logFile).Close();
            }
            try
            {
                File.AppendAllLines(logFolder + "\\" + logFile, log_statement(statement));
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Runs the steps in _mAPIS against one company and returns cont: 1 if the steps left it at
        /// 1, 0 if a step set it to 0 (the loop then stops at the next entry), or 3 if an export
        /// reply held a RESPONSE element. cont must be 0 on entry, so a second call on the same
        /// instance after a success breaks out at once and returns 1.
        /// </summary>
        private int start_executing(string company)
        {

            error("Initiate pulling from Tally");
            for (int i = 0; i < _mAPIS.Length; i++)
            {
                JObject obj = new JObject();
                // The first pass runs only while cont is 0, and each later one only while cont is
                // 1. So the later entries run only if the company step set cont to 1 through a
                // successful local insert or update. Any other value leaves the loop early and is
                // returned unchanged.
                if ((i == 0 && cont != 0) || (i != 0 && cont != 1))
                {
                    break;
                }
                // Only "put_company_info", "put_items_info" and "put_item_group" have a case here;
                // the other names fall into default and send nothing.
                switch (_mAPIS[i])
                {
                    // The company record comes from the ExpDebtorsJson report, whose reply holds
                    // the COMPANY element that setCompany reads.
                    case "put_company_info":
                        obj = xmlResponse("ExpDebtorsJson", company);
                        // "Response".ToUpper() is "RESPONSE", the key a failed UseWebRequest
                        // produces; any export error stops the run here with cont set to 3.
                        if (obj.Property("Response".ToUpper().ToString()) == null)
                        {
                            // send_company sets cont to 1 only after a successful local insert or
                            // update, which is what lets index 1 onward pass the check above.
                            send_company(obj, _base_url + _mAPIS[i]);
                        }
                        else
                        {
                            // Assigns 3 to cont and returns it in one step, so the "Progress has
                            // been done" log line is skipped.
                            return cont = 3;
                        }
                        break;
                    // Items are exported here; send_i sends them in batches and sets cont from the
                    // server's status.
                    case "put_items_info":
                        obj = xmlResponse("ExpItemJson", company);
                        if (obj.Property("Response".ToUpper().ToString()) == null)
                        {
                            send_i(obj, _base_url + _mAPIS[i]);
                        }
                        else
                        {
                            return cont = 3;
                        }
                        break;
                    case "put_item_group":
                        // The group data comes from a fresh ExpItemJson export, the same report
                        // the items step requested, so the server is asked for it a second time.
                        obj = xmlResponse("ExpItemJson", company);
                        if (obj.Property("Response".ToUpper().ToString()) == null)
                        {
                            send_ig(obj, _base_url + _mAPIS[i]);
                        }
                        else
                        {
                            return cont = 3;
                        }
                        break;
                    // Names without a case do nothing, and the loop moves on as long as cont is
                    // still 1.
                    default:
                        break;
                }
            }
            // Logged whether the loop finished or broke early, but not when a step returned 3.
            error("Progress has been done");
            return cont;
        }
        /// <summary>
        /// Asks the server for pending entries of one kind and hands them to the matching importer.
        /// The importers call back here after a status "1" acknowledgement, so the two repeat until
        /// the server's status is not "1" or the data array is empty. A reply that is not JSON
        /// makes JObject.Parse throw out of this method.
        /// </summary>
        private void import_entries(string url, string sec)
        {
            // last_alter_id is a fixed string here, not a value read from the server.
            var data = new { last_alter_id = "7896541230", server_key = NewDetails._mapi_key, client_key = acc_token, company_guid = comGuid, type = sec };
            JObject res = JObject.Parse(go_to_server(url, JsonConvert.SerializeObject(data).ToString()));
            // Only the sec values "sales" and "receipts" are handled; any other type is fetched
            // and then dropped.
            if (res["status"].ToString() == "1")
            {
                if (sec == "sales")
                {
                    // The cast requires data to be a JArray; another token type throws
                    // InvalidCastException out of import_entries.
                    tImport_sales((JArray)res["data"]);
                }
                else if (sec == "receipts")
                {
                    tImport_receipts((JArray)res["data"]);
                }
            }
        }

        /// <summary>
        /// Marks every fetched receipt id as handled and reports that to import_status. Because
        /// status is false, the ternary gives "1" for each entry. A JSON reply with status "1"
        /// triggers checkResultstatus and then another import_entries call for receipts.
        /// </summary>
        private void tImport_receipts(JArray _mReceiptEntries)
        {
            bool status = false;
            // With an empty array nothing is posted, which ends the loop with import_entries.
            if (_mReceiptEntries.Count > 0)
            {
                List<ImportStatus> status1 = new List<ImportStatus>();
                foreach (JObject _mReceiptEntry in _mReceiptEntries.Children<JObject>())
                {
                    ImportStatus stat = new ImportStatus();
                    // Each entry must have an id, or ToString on the missing token throws
                    // NullReferenceException.
                    stat.id = _mReceiptEntry["id"].ToString();
                    stat.status = (!status) ? "1" : "0";
                    status1.Add(stat);
                }


                // All ids go out in one request with type "receipts", together with the same fixed
                // last_alter_id.
                var entries = new { last_alter_id = "7896541230", server_key = NewDetails._mapi_key, client_key = acc_token, company_guid = comGuid, type = "receipts", details = status1.ToArray() };
                string result = go_to_server(_base_url + "import_status", JsonConvert.SerializeObject(entries).ToString());
                if (result != null)
                {
                    // go_to_server returns exception text on a WebException, so this check keeps
                    // such text away from JObject.Parse.
                    if (result.StartsWith("{"))
                    {
                        JObject obj = JObject.Parse(result);
                        if (obj["status"].ToString() == "1")
                        {
                            // This only sets cont to 1 and logs "import_status_receipts finished
                            // with 1"; no request is sent to that endpoint name, which serves only
                            // as a log label.
                            checkResultstatus(_base_url + "import_status_receipts", obj["status"].ToString());
                            import_entries(_base_url + "import_entries", "receipts");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same flow as tImport_receipts, for sales entries; here status is true, so each entry is
        /// again marked "1".
        /// </summary>
        private void tImport_sales(JArray _mSalesEntries)
        {
            bool status = true;
            if (_mSalesEntries.Count > 0)
            {
                List<ImportStatus> status1 = new List<ImportStatus>();
                foreach (JObject _mSalesEntry in _mSalesEntries.Children<JObject>())
                {
                    ImportStatus stat = new ImportStatus();
                    stat.id = _mSalesEntry["id"].ToString();
                    stat.status = (status) ? "1" : "0";
                    status1.Add(stat);
                }


                var entries = new { last_alter_id = "7896541230", server_key = NewDetails._mapi_key, client_key = acc_token, company_guid = comGuid, type = "sales", details = status1.ToArray() };
                string result = go_to_server(_base_url + "import_status", JsonConvert.SerializeObject(entries).ToString());
                if (result != null)
                {
                    if (result.StartsWith("{"))
                    {
                        JObject obj = JObject.Parse(result);
                        if (obj["status"].ToString() == "1")
                        {
                            // As with receipts, the URL serves only as the log label
                            // "import_status_sales".
                            checkResultstatus(_base_url + "import_status_sales", obj["status"].ToString());
                            import_entries(_base_url + "import_entries", "sales");
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Fetches markers from get_master_alter and then exports vouchers with report
        /// ExpVoucherJson, passing each result to send_sales. The ParamMaster and ParamAlter values
        /// in the export requests come from the local literals master_var and alter_var.
        /// </summary>
        private void sales(string company, string url)
        {
            // Both are strings parsed with int.Parse below; a value that is not a whole number
            // would throw FormatException.
            string master_var = "649676", alter_var = "0";
            var status = new { last_alter_id = "1234567890", server_key = NewDetails._mapi_key, client_key = acc_token, company_guid = comGuid };
            string result = go_to_server(_base_url + "get_master_alter", JsonConvert.SerializeObject(status).ToString());
            if (result != null && result.StartsWith("{"))
            {
                // Only replies that start with "{" are parsed, so a non-JSON reply, including the
                // exception text from go_to_server, is skipped.
                JObject obj = JObject.Parse(result);
                if (obj["status"].ToString() == "1")
                {
                    JArray _mData = (JArray)obj["data"];
                    if (_mData.Count > 0)
                    {
                        JObject _mCurrobj = (JObject)_mData[0];
                    }
                }
            }

            JObject _mXMLResult = null;

            // With the values set above, pass 0 sends ParamMaster 649676 and ParamAlter 0, and
            // pass 1 runs because master_var is not "0" and sends the same two values.
            for (int i = 0; i < 2; i++)
            {

                if (i == 0)
                {
                    _mXMLResult = xmlParams("ExpVoucherJson", company, int.Parse(master_var), 0);

                    // A RESPONSE key means the export failed; that pass is skipped without
                    // changing cont.
                    if (_mXMLResult.Property("Response".ToUpper().ToString()) == null)
                    {
                        send_sales(_mXMLResult, url);
                    }
                }
                else if (master_var != "0" && i == 1)
                {
                    _mXMLResult = xmlParams("ExpVoucherJson", company, int.Parse(master_var), int.Parse(alter_var));

                    if (_mXMLResult.Property("Response".ToUpper().ToString()) == null)
                    {
                        send_sales(_mXMLResult, url);
                    }
                }
            }
        }
        /// <summary>
        /// Builds the same request as xmlResponse with two extra static variables, ParamMaster and
        /// ParamAlter, holding the given counts as decimal text. Example: masterCNT 10 and alterCNT
        /// 0 give &lt;ParamMaster&gt;10&lt;/ParamMaster&gt;&lt;ParamAlter&gt;0&lt;/ParamAlter&gt;.
        /// </summary>
        private JObject xmlParams(string task, string company, int masterCNT, int alterCNT)
        {
            List<string> errorList = new List<string>();

            xmlString = "<ENVELOPE><HEADER><TALLYREQUEST>Export Data</TALLYREQUEST></HEADER>" +
                "<BODY><EXPORTDATA><REQUESTDESC><REPORTNAME>TS " + task + "</REPORTNAME>" +
                "<STATICVARIABLES><EXPLODEFLAG>Yes</EXPLODEFLAG><SVCURRENTCOMPANY>" + EntityConversion(company) +
                "</SVCURRENTCOMPANY><ParamMaster>" + masterCNT.ToString() + "</ParamMaster><ParamAlter>" + alterCNT.ToString() + "</ParamAlter><SVEXPORTFORMAT>$$SysName:XML</SVEXPORTFORMAT></STATICVARIABLES>" +
                "</REQUESTDESC></EXPORTDATA></BODY></ENVELOPE>";

            // UseWebRequest writes the xmlString field set just above.
            responsefromServer = UseWebRequest(task, xmlString);
            string data = "<ENVELOPE>" + responsefromServer + "</ENVELOPE>";
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(data);
            JObject obj = JObject.Parse(JsonConvert.SerializeXmlNode(doc));
            return (JObject)obj["ENVELOPE"];
        }
        /// <summary>
        /// Upserts the chosen company into the local companies table and sets cont: 1 when the
        /// insert or update returns more than 0, else 0. Only NullReferenceException is caught, for
        /// example when setCompany finds no match; other exceptions from the database helper or the
        /// mapping reach start_executing.
        /// </summary>
        private void send_company(JObject _mXMLResult, string url)
        {
            try
            {

                // connectDB and create_table run on every call, before any field is read from the
                // export.
                _mDBManipulation.connectDB("companies", "", "");
                _mDBManipulation.create_table(DBTable.companies);
                // _mColumns is shared; without this Clear a second call would hit an existing key
                // and Dictionary.Add would throw ArgumentException.
                _mColumns.Clear();

                // Company fields are read only after setCompany has chosen the object whose NAME
                // matches item.
                JObject compObj = setCompany(_mXMLResult);

                // setValues returns "" for a missing key, so every column is present in the map,
                // possibly empty.
                _mColumns.Add(Variables.comp_state, setValues(compObj, "State"));
                _mColumns.Add(Variables.from_date, setValues(compObj, "From"));
                _mColumns.Add(Variables.is_inventory, setValues(compObj, "IsInventory"));
                _mColumns.Add(Variables.closing_profit, setValues(compObj, "ClosingProfit"));
                _mColumns.Add(Variables.cash_in_flow, setValues(compObj, "CashInFlow"));
                _mColumns.Add(Variables.cash_out_flow, setValues(compObj, "CashOutFlow"));
                _mColumns.Add(Variables.books_from, setValues(compObj, "BooksFrom"));
                _mColumns.Add(Variables.books_to, setValues(compObj, "BooksTo"));
                _mColumns.Add(Variables.gst_no, setValues(compObj, "GSTIN"));
                _mColumns.Add(Variables.add_1, setValues(compObj, "Address1"));
                _mColumns.Add(Variables.add_2, setValues(compObj, "Address2"));
                _mColumns.Add(Variables.add_3, setValues(compObj, "Address3"));
                _mColumns.Add(Variables.add_4, setValues(compObj, "Address4"));
                _mColumns.Add(Variables.add_5, setValues(compObj, "Address5"));
                _mColumns.Add(Variables.country, setValues(compObj, "Country"));
                // "pincode" is uppercased to PINCODE like every other key, so its lower case here
                // makes no difference.
                _mColumns.Add(Variables.pincode, setValues(compObj, "pincode"));
                _mColumns.Add(Variables.vch_master, setValues(compObj, "VchMasterId"));
                _mColumns.Add(Variables.vch_alter, setValues(compObj, "VchAlterId"));
                _mColumns.Add(Variables.ledger_alter, setValues(compObj, "MasAlterId"));
                // Name and GUID together identify the row for both the lookup and the update.
                _mWhere = new JObject();
                _mWhere[Variables.company_name] = setValues(compObj, "Name");
                _mWhere[Variables.guid] = setValues(compObj, "guid");
                // get_where decides the branch: a match is updated with a modified time, and no
                // match is inserted with name, GUID and a created time. Both timestamps use the
                // yyyy-MM-dd-HH-mm-ss format.
                if (_mDBManipulation.get_where(Variables.tb_company, _mWhere))
                {
                    _mColumns.Add(Variables.m_time, DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss"));
                    isAllocated = _mDBManipulation.update(Variables.tb_company, _mColumns, _mWhere);
                }
                else
                {
                    _mColumns.Add(Variables.company_name, setValues(compObj, "Name"));
                    _mColumns.Add(Variables.guid, setValues(compObj, "guid"));
                    _mColumns.Add(Variables.c_time, DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss"));
                    isAllocated = _mDBManipulation.insert(Variables.tb_company, _mColumns);
                }

                // A zero or negative result leaves cont at 0, which makes start_executing stop
                // before index 1.
                if (isAllocated > 0)
                {
                    cont = 1;
                    createCompData(setValues(compObj, "guid"));
                }
                else
                {
                    cont = 0;
                }
                error("Finished company");
            }
            catch (NullReferenceException ex)
            {
                // Any null access in the mapping, such as an unmatched company, ends the step with
                // cont 0 and a log entry.
                cont = 0;
                error("Error at company " + ex.ToString());
            }
        }

        private void createCompData(string p)
        {
        }

        /// <summary>
        /// Reads a string from an export object by a readable key: the key is uppercased and its
        /// spaces removed, so "Books From" is looked up as "BOOKSFROM". A missing key yields ""
        /// rather than null, and a nested object comes back as its JSON text.
        /// </summary>
        private string setValues(JObject _mObj, string key)
        {
            if (_mObj.Property(key.ToUpper().Replace(" ", "")) == null)
            {
                return "";
            }
            return _mObj[key.ToUpper().Replace(" ", "")].ToString();


        }

        /// <summary>
        /// Picks the company object from the COMPANY element. A single company is used as is; with
        /// several, the first whose NAME equals item exactly, case included, is taken. If none
        /// matches, obj stays null and obj.ToString() throws NullReferenceException; a missing
        /// COMPANY key throws the same way earlier. The chosen object's JSON is also stored in
        /// finalResult.
        /// </summary>
        private JObject setCompany(JObject _mXMLResult)
        {

            JObject obj = null;

            JToken temp = JToken.Parse(_mXMLResult["Company".ToUpper().Replace(" ", "")].ToString());
            if (temp is JObject)
            {
                // Parsing the text again gives a separate object rather than a token inside
                // _mXMLResult.
                obj = JObject.Parse(temp.ToString());
            }
            else if (temp is JArray)
            {
                JArray _mJArray = JArray.Parse(temp.ToString());
                if (_mJArray.Count > 0)
                {
                    foreach (JObject _mCurrObj in _mJArray.Children<JObject>())
                    {
                        // An element without NAME throws NullReferenceException here, before any
                        // later element is checked.
                        if (_mCurrObj["Name".ToUpper().Replace(" ", "")].ToString() == item)
                        {
                            obj = _mCurrObj;
                            break;
                        }
                    }
                }

            }
            finalResult = obj.ToString();
            return obj;

        }
        /// <summary>
        /// Returns the GUID of the company setCompany picks; the same failures apply, and a missing
        /// GUID key throws NullReferenceException.
        /// </summary>
        public string getGUID(JObject _mXMLResult)
        {
            return setCompany(_mXMLResult)["guid".ToUpper().Replace(" ", "")].ToString();
        }
        /// <summary>
        /// Maps the PARTIES element into DataModel rows and posts them to url. A party without NAME
        /// throws before the try, so the exception leaves this method; missing optional keys become
        /// "". On a failed post or a non-JSON reply, cont is set to 0 and the error is logged.
        /// </summary>
        private void send_sd(JObject _mXMLResult, string url)
        {
            List<DataModel> dataModel = new List<DataModel>();

            // A missing PARTIES key throws NullReferenceException here, outside the try.
            JToken temp = JToken.Parse(_mXMLResult["Parties".ToUpper().Replace(" ", "")].ToString());
            if (temp is JArray)
            {
                JArray _mPartiesArray = (JArray)temp;
                // Children<JObject>() skips array elements that are not objects.
                foreach (JObject _mPartiesObject in _mPartiesArray.Children<JObject>())
                {
                    DataModel temp_1 = new DataModel();
                    // cus_id is always sent as "0".
                    temp_1.cus_id = "0";

                    temp_1.cus_name = _mPartiesObject["Name".ToUpper().Replace(" ", "")].ToString();
                    temp_1.parent = (_mPartiesObject.Property("Group".ToUpper().Replace(" ", "")) != null) ? _mPartiesObject["Group".ToUpper().Replace(" ", "")].ToString() : "";
                    temp_1.phone = (_mPartiesObject.Property("Phone".ToUpper().Replace(" ", "")) != null) ? _mPartiesObject["Phone".ToUpper().Replace(" ", "")].ToString() : "";
                    temp_1.contact_no = (_mPartiesObject.Property("Mobile".ToUpper().Replace(" ", "")) != null) ? _mPartiesObject["Mobile".ToUpper().Replace(" ", "")].ToString() : "";
                    temp_1.address = (_mPartiesObject.Property("Address".ToUpper().Replace(" ", "")) != null) ? _mPartiesObject["Address".ToUpper().Replace(" ", "")].ToString() : "";
                    temp_1.closing_balance = (_mPartiesObject.Property("Closing Balance".ToUpper().Replace(" ", "")) != null) ? _mPartiesObject["Closing Balance".ToUpper().Replace(" ", "")].ToString() : "";
                    // The key looked up is "DEDITTURNOVER", the uppercased form of this literal.
                    temp_1.debit_turnover = (_mPartiesObject.Property("Dedit Turnover".ToUpper().Replace(" ", "")) != null) ? _mPartiesObject["Dedit Turnover".ToUpper().Replace(" ", "")].ToString() : "";
                    // Like the other fields, this key is looked up as "CREDITTURNOVER".
                    temp_1.credit_turnover = (_mPartiesObject.Property("Credit Turnover".ToUpper().Replace(" ", "")) != null) ? _mPartiesObject["Credit Turnover".ToUpper().Replace(" ", "")].ToString() : "";
                    temp_1.contact_person = (_mPartiesObject.Property("Contact Person".ToUpper().Replace(" ", "")) != null) ? _mPartiesObject["Contact Person".ToUpper().Replace(" ", "")].ToString() : "";
                    temp_1.opening_balance = (_mPartiesObject.Property("Opening Balance".ToUpper().Replace(" ", "")) != null) ? _mPartiesObject["Opening Balance".ToUpper().Replace(" ", "")].ToString() : "";
                    temp_1.credit_days = (_mPartiesObject.Property("Credit days".ToUpper().Replace(" ", "")) != null) ? _mPartiesObject["Credit days".ToUpper().Replace(" ", "")].ToString() : "";
                    temp_1.credit_limit = (_mPartiesObject.Property("Credit Limit".ToUpper().Replace(" ", "")) != null) ? _mPartiesObject["Credit Limit".ToUpper().Replace(" ", "")].ToString() : "";
                    temp_1.email_cc = (_mPartiesObject.Property("Email CC".ToUpper().Replace(" ", "")) != null) ? _mPartiesObject["Email CC".ToUpper().Replace(" ", "")].ToString() : "";
                    temp_1.last_trans_date = (_mPartiesObject.Property("Last Trans date".ToUpper().Replace(" ", "")) != null) ? _mPartiesObject["Last Trans date".ToUpper().Replace(" ", "")].ToString() : "";
                    temp_1.gst_no = (_mPartiesObject.Property("GSTIN".ToUpper().Replace(" ", "")) != null) ? _mPartiesObject["GSTIN".ToUpper().Replace(" ", "")].ToString() : "";
                    temp_1.state = (_mPartiesObject.Property("State".ToUpper().Replace(" ", "")) != null) ? _mPartiesObject["State".ToUpper().Replace(" ", "")].ToString() : "";
                    temp_1.district = (_mPartiesObject.Property("District".ToUpper().Replace(" ", "")) != null) ? _mPartiesObject["District".ToUpper().Replace(" ", "")].ToString() : "";
                    temp_1.overdue = (_mPartiesObject.Property("Overdue".ToUpper().Replace(" ", "")) != null) ? _mPartiesObject["Overdue".ToUpper().Replace(" ", "")].ToString() : "";
                    temp_1.cus_email = (_mPartiesObject.Property("Email".ToUpper().Replace(" ", "")) != null) ? _mPartiesObject["Email".ToUpper().Replace(" ", "")].ToString() : "";
                    temp_1.overdue_days = (_mPartiesObject.Property("Overdue Days".ToUpper().Replace(" ", "")) != null) ? _mPartiesObject["Overdue Days".ToUpper().Replace(" ", "")].ToString() : "";
                    temp_1.master_id = (_mPartiesObject.Property("MasterId".ToUpper().Replace(" ", "")) != null) ? _mPartiesObject["MasterId".ToUpper().Replace(" ", "")].ToString() : "";

                    dataModel.Add(temp_1);
                }
            }
            else if (temp is JObject)
            {
                JObject _mPartiesObject = (JObject)temp;
                DataModel temp_1 = new DataModel();
                temp_1.cus_id = "0";

                temp_1.cus_name = _mPartiesObject["Name".ToUpper().Replace(" ", "")].ToString();
                temp_1.parent = (_mPartiesObject.Property("Group".ToUpper().Replace(" ", "")) != null) ? _mPartiesObject["Group".ToUpper().Replace(" ", "")].ToString() : "";
                temp_1.phone = (_mPartiesObject.Property("Phone".ToUpper().Replace(" ", "")) != null) ? _mPartiesObject["Phone".ToUpper().Replace(" ", "")].ToString() : "";
                temp_1.contact_no = (_mPartiesObject.Property("Mobile".ToUpper().Replace(" ", "")) != null) ? _mPartiesObject["Mobile".ToUpper().Replace(" ", "")].ToString() : "";
                temp_1.address = (_mPartiesObject.Property("Address".ToUpper().Replace(" ", "")) != null) ? _mPartiesObject["Address".ToUpper().Replace(" ", "")].ToString() : "";
                temp_1.closing_balance = (_mPartiesObject.Property("Closing Balance".ToUpper().Replace(" ", "")) != null) ? _mPartiesObject["Closing Balance".ToUpper().Replace(" ", "")].ToString() : "";
                temp_1.debit_turnover = (_mPartiesObject.Property("Dedit Turnover".ToUpper().Replace(" ", "")) != null) ? _mPartiesObject["Dedit Turnover".ToUpper().Replace(" ", "")].ToString() : "";
                temp_1.credit_turnover = (_mPartiesObject.Property("Credit Turnover".ToUpper().Replace(" ", "")) != null) ? _mPartiesObject["Credit Turnover".ToUpper().Replace(" ", "")].ToString() : "";
                temp_1.contact_person = (_mPartiesObject.Property("Contact Person".ToUpper().Replace(" ", "")) != null) ? _mPartiesObject["Contact Person".ToUpper().Replace(" ", "")].ToString() : "";
                temp_1.opening_balance = (_mPartiesObject.Property("Opening Balance".ToUpper().Replace(" ", "")) != null) ? _mPartiesObject["Opening Balance".ToUpper().Replace(" ", "")].ToString() : "";
                temp_1.credit_days = (_mPartiesObject.Property("Credit days".ToUpper().Replace(" ", "")) != null) ? _mPartiesObject["Credit days".ToUpper().Replace(" ", "")].ToString() : "";
                temp_1.credit_limit = (_mPartiesObject.Property("Credit Limit".ToUpper().Replace(" ", "")) != null) ? _mPartiesObject["Credit Limit".ToUpper().Replace(" ", "")].ToString() : "";
                temp_1.email_cc = (_mPartiesObject.Property("Email CC".ToUpper().Replace(" ", "")) != null) ? _mPartiesObject["Email CC".ToUpper().Replace(" ", "")].ToString() : "";
                temp_1.last_trans_date = (_mPartiesObject.Property("Last Trans date".ToUpper().Replace(" ", "")) != null) ? _mPartiesObject["Last Trans date".ToUpper().Replace(" ", "")].ToString() : "";
                temp_1.gst_no = (_mPartiesObject.Property("GSTIN".ToUpper().Replace(" ", "")) != null) ? _mPartiesObject["GSTIN".ToUpper().Replace(" ", "")].ToString() : "";
                temp_1.state = (_mPartiesObject.Property("State".ToUpper().Replace(" ", "")) != null) ? _mPartiesObject["State".ToUpper().Replace(" ", "")].ToString() : "";
                temp_1.district = (_mPartiesObject.Property("District".ToUpper().Replace(" ", "")) != null) ? _mPartiesObject["District".ToUpper().Replace(" ", "")].ToString() : "";
                temp_1.overdue = (_mPartiesObject.Property("Overdue".ToUpper().Replace(" ", "")) != null) ? _mPartiesObject["Overdue".ToUpper().Replace(" ", "")].ToString() : "";
                temp_1.cus_email = (_mPartiesObject.Property("Email".ToUpper().Replace(" ", "")) != null) ? _mPartiesObject["Email".ToUpper().Replace(" ", "")].ToString() : "";
                temp_1.overdue_days = (_mPartiesObject.Property("Overdue Days".ToUpper().Replace(" ", "")) != null) ? _mPartiesObject["Overdue Days".ToUpper().Replace(" ", "")].ToString() : "";
                temp_1.master_id = (_mPartiesObject.Property("MasterId".ToUpper().Replace(" ", "")) != null) ? _mPartiesObject["MasterId".ToUpper().Replace(" ", "")].ToString() : "";


                dataModel.Add(temp_1);
            }



            // company_guid comes from comGuid and user_id is a fixed string; the anonymous type's
            // property names become the JSON keys the server receives.
            var data = new { server_key = NewDetails._mapi_key, client_key = acc_token, details = dataModel.ToArray(), company_guid = comGuid, user_id = "12457898653" };

            try
            {
                // A WebException reply is exception text, so JObject.Parse throws and the catch
                // below sets cont to 0.
                response = go_to_server(url, JsonConvert.SerializeObject(data).ToString());
                JObject obj = JObject.Parse(response);
                // The cast throws if data is present but not an array; a missing data key gives
                // null without throwing.
                var _mData = (JArray)obj["data"];
                checkResultstatus(url, obj["status"].ToString());

            }
            catch (Exception ex)
            {
                cont = 0;
                error("Error at sundry deptors " + ex.ToString());
            }




        }

        /// <summary>
        /// Turns a server status into cont: "1" gives 1, and anything else, including "0" or "",
        /// gives 0. The log line names the endpoint without the base URL, for example "put_grouping
        /// finished with 1".
        /// </summary>
        private void checkResultstatus(string title, string p)
        {
            if (p == "1")
            {
                cont = 1;
            }
            else
            {
                cont = 0;
            }
            error(title.Replace(_base_url, "") + " finished with " + cont.ToString());
        }

        /// <summary>
        /// Maps DEBTORGROUP into SDGroupInfo rows and posts them. Here the catch only logs and
        /// leaves cont as it was; only a status other than "1" sets it to 0 through
        /// checkResultstatus.
        /// </summary>
        private void send_sdg(JObject _mXMLResult, string url)
        {
            List<SDGroupInfo> SDGroupInfo = new List<SDGroupInfo>();

            JToken temp = JToken.Parse(_mXMLResult["Debtor Group".ToUpper().Replace(" ", "")].ToString());
            if (temp is JObject)
            {
                JObject _mObj = (JObject)temp;
                SDGroupInfo temp_1 = new SDGroupInfo();
                temp_1.name = (_mObj.Property("Name".ToUpper().Replace(" ", "")) != null) ? _mObj["Name".ToUpper().Replace(" ", "")].ToString() : "";
                // PARENT loses every U+0004-plus-space pair; a value without one passes through
                // unchanged.
                temp_1.parent = (_mObj.Property("Parent".ToUpper().Replace(" ", "")) != null) ? (_mObj["Parent".ToUpper().Replace(" ", "")].ToString().Contains("\u0004 ")) ? _mObj["Parent".ToUpper().Replace(" ", "")].ToString().Replace("\u0004 ", "").ToString() : _mObj["Parent".ToUpper().Replace(" ", "")].ToString() : "";
                temp_1.debit_turnover = (_mObj.Property("Dedit Turnover".ToUpper().Replace(" ", "")) != null) ? _mObj["Dedit Turnover".ToUpper().Replace(" ", "")].ToString() : "";
                temp_1.credit_turnover = (_mObj.Property("Credit Turnover".ToUpper().Replace(" ", "")) != null) ? _mObj["Credit Turnover".ToUpper().Replace(" ", "")].ToString() : "";
                temp_1.master_id = (_mObj.Property("MasterId".ToUpper().Replace(" ", "")) != null) ? _mObj["MasterId".ToUpper().Replace(" ", "")].ToString() : "";
                temp_1.overdue = (_mObj.Property("Overdue".ToUpper().Replace(" ", "")) != null) ? _mObj["Overdue".ToUpper().Replace(" ", "")].ToString() : "";
                temp_1.closing_balance = (_mObj.Property("Closing Balance".ToUpper().Replace(" ", "")) != null) ? _mObj["Closing Balance".ToUpper().Replace(" ", "")].ToString() : "";
                SDGroupInfo.Add(temp_1);
            }
            else if (temp is JArray)
            {
                JArray _mObjArray = (JArray)temp;
                foreach (JObject _mObj in _mObjArray.Children<JObject>())
                {
                    SDGroupInfo temp_1 = new SDGroupInfo();
                    temp_1.name = (_mObj.Property("Name".ToUpper().Replace(" ", "")) != null) ? _mObj["Name".ToUpper().Replace(" ", "")].ToString() : "";
                    temp_1.parent = (_mObj.Property("Parent".ToUpper().Replace(" ", "")) != null) ? (_mObj["Parent".ToUpper().Replace(" ", "")].ToString().Contains("\u0004 ")) ? _mObj["Parent".ToUpper().Replace(" ", "")].ToString().Replace("\u0004 ", "").ToString() : _mObj["Parent".ToUpper().Replace(" ", "")].ToString() : "";
                    temp_1.debit_turnover = (_mObj.Property("Dedit Turnover".ToUpper().Replace(" ", "")) != null) ? _mObj["Dedit Turnover".ToUpper().Replace(" ", "")].ToString() : "";
                    temp_1.credit_turnover = (_mObj.Property("Credit Turnover".ToUpper().Replace(" ", "")) != null) ? _mObj["Credit Turnover".ToUpper().Replace(" ", "")].ToString() : "";
                    temp_1.master_id = (_mObj.Property("MasterId".ToUpper().Replace(" ", "")) != null) ? _mObj["MasterId".ToUpper().Replace(" ", "")].ToString() : "";
                    temp_1.overdue = (_mObj.Property("Overdue".ToUpper().Replace(" ", "")) != null) ? _mObj["Overdue".ToUpper().Replace(" ", "")].ToString() : "";
                    temp_1.closing_balance = (_mObj.Property("Closing Balance".ToUpper().Replace(" ", "")) != null) ? _mObj["Closing Balance".ToUpper().Replace(" ", "")].ToString() : "";
                    SDGroupInfo.Add(temp_1);
                }
            }
            var data = new { server_key = NewDetails._mapi_key, client_key = acc_token, company_guid = comGuid, details = SDGroupInfo.ToArray(), user_id = "12457898653" };
            try
            {
                response = go_to_server(url, JsonConvert.SerializeObject(data).ToString());
                JObject obj = JObject.Parse(response);
                var _mData = (JArray)obj["data"];
                checkResultstatus(url, obj["status"].ToString());
            }
            catch (Exception ex)
            {
                // Only the exception text is logged, without the endpoint name.
                error(ex.ToString());
            }
        }

        /// <summary>
        /// POSTs a JSON string to url and returns the reply body. Only WebException is caught, and
        /// its text is returned in place of a body, so callers get a string that does not start
        /// with "{" and that JObject.Parse rejects. HTTP error statuses surface as WebException
        /// from GetResponse; other exceptions reach the caller.
        /// </summary>
        private string go_to_server(string url, string parse_me)
        {
            try
            {
                ServicePointManager.Expect100Continue = true;
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls11 |
         SecurityProtocolType.Tls12;

                // A malformed url throws UriFormatException, which the WebException catch does not
                // handle.
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.ContentType = "application/json";
                request.Method = "POST";


                // The using block disposes the writer, which closes the request stream before
                // GetResponse is called.
                using (var streamWriter = new StreamWriter(request.GetRequestStream()))
                {
                    streamWriter.Write(parse_me);
                    streamWriter.Flush();
                    streamWriter.Close();
                }

                var httpResponse = (HttpWebResponse)request.GetResponse();
                using (StreamReader httpWebStreamReader = new StreamReader(httpResponse.GetResponseStream()))
                {
                    return httpWebStreamReader.ReadToEnd().ToString();
                }
            }
            catch (WebException ex)
            {
                error(ex.ToString());
                // The returned text starts with the exception type name, never with "{", which the
                // "{" checks in the import methods rely on.
                return ex.ToString();
            }

        }

        /// <summary>
        /// Sends the RECEIVABLE element and then the PAYABLES element, each through the
        /// single-object path or the batched path. For PAYABLES any token that is not an object is
        /// cast to JArray, so a plain value there throws InvalidCastException.
        /// </summary>
        private void send_v_info(JObject _mXMLResult, string p)
        {
            if (_mXMLResult.Property("Receivable".ToUpper().Replace(" ", "")) != null)
            {
                JToken temp = JToken.Parse(_mXMLResult["Receivable".ToUpper().Replace(" ", "")].ToString());
                if (temp is JObject)
                {
                    JObject _mParseObj = (JObject)temp;
                    import_vouchers_obj(_mParseObj, "Receivable");
                }
                else if (temp is JArray)
                {
                    JArray _mParseArray = (JArray)temp;
                    // Batches start at index 0; import_vouchers moves the start forward on each
                    // call.
                    import_vouchers(0, _mParseArray, "Receivable");
                }
            }

            if (_mXMLResult.Property("Payables".ToUpper().Replace(" ", "")) != null)
            {
                JToken temp = JToken.Parse(_mXMLResult["Payables".ToUpper().Replace(" ", "")].ToString());
                if (temp is JObject)
                {
                    JObject _mParseObj = (JObject)temp;
                    import_vouchers_obj(_mParseObj, "Payables");
                }
                else
                {
                    JArray _mParseArray = (JArray)temp;
                    import_vouchers(0, _mParseArray, "Payables");
                }
            }
        }
        /// <summary>
        /// Builds one CustomerInfo from a single party object and posts it to put_voucher_info.
        /// Without a BILLS key the party is still sent, with neither party_name nor bills filled,
        /// and its name is read from PARTYNAME, which must then exist or a NullReferenceException
        /// leaves this method.
        /// </summary>
        private void import_vouchers_obj(JObject _mParseObj, string p2)
        {
            List<CustomerInfo> _mCustomers = new List<CustomerInfo>();
            List<string> _mErrorData = new List<string>();
            JObject _mCurrObj = _mParseObj;
            CustomerInfo temp = new CustomerInfo();
            if (_mCurrObj.Property("Bills".ToUpper().Replace(" ", "")) != null)
            {
                temp.party_name = (_mCurrObj.Property("Party Name".ToUpper().Replace(" ", "")) != null) ? _mCurrObj["Party Name".ToUpper().Replace(" ", "")].ToString() : "";
                // BILLS may be one object or an array, depending on how many bill elements the
                // party had.
                JToken bill = JToken.Parse(_mCurrObj["Bills".ToUpper().Replace(" ", "")].ToString());
                if (bill is JObject)
                {
                    temp.bills = getBills_obj((JObject)bill);
                }
                else if (bill is JArray)
                {
                    temp.bills = getBills((JArray)bill);
                }
            }
            else
            {
                _mErrorData.Add(_mCurrObj["Party Name".ToUpper().Replace(" ", "")].ToString());
            }
            // The customer is added whether or not it had bills.
            _mCustomers.Add(temp);

            var data = new { server_key = NewDetails._mapi_key, client_key = acc_token, details = _mCustomers.ToArray(), company_guid = comGuid, user_id = "12457898653" };

            try
            {
                response = go_to_server(_base_url + "put_voucher_info", JsonConvert.SerializeObject(data).ToString());
                JObject obj = JObject.Parse(response);
                var _mData = (JArray)obj["data"];
                checkResultstatus(_base_url + "put_voucher_info", obj["status"].ToString());
            }
            catch (Exception ex)
            {
                cont = 0;
                error(ex.ToString());
            }
        }
        /// <summary>
        /// Maps one bill object into a one-element VoucherModel array, so both paths hand the same
        /// shape to CustomerInfo.bills.
        /// </summary>
        private Array getBills_obj(JObject jObject)
        {
            List<VoucherModel> _mVouchers = new List<VoucherModel>();
            JObject _mCurrObj = jObject;

            VoucherModel temp = new VoucherModel();
            temp.bill_date = (_mCurrObj.Property("Bill Date".ToUpper().Replace(" ", "")) != null) ? _mCurrObj["Bill Date".ToUpper().Replace(" ", "")].ToString() : "";
            temp.bill_no = (_mCurrObj.Property("Bill Number".ToUpper().Replace(" ", "")) != null) ? _mCurrObj["Bill Number".ToUpper().Replace(" ", "")].ToString() : "";
            temp.opening_balance = (_mCurrObj.Property("Opening Balance".ToUpper().Replace(" ", "")) != null) ? _mCurrObj["Opening Balance".ToUpper().Replace(" ", "")].ToString() : "";
            temp.pending_balance = (_mCurrObj.Property("Pending Amount".ToUpper().Replace(" ", "")) != null) ? _mCurrObj["Pending Amount".ToUpper().Replace(" ", "")].ToString() : "";
            temp.due_date = (_mCurrObj.Property("Due Date".ToUpper().Replace(" ", "")) != null) ? _mCurrObj["Due Date".ToUpper().Replace(" ", "")].ToString() : "";
            // type follows the sign of OPENINGBALANCE: "-1500.00" gives "Receivable", "1500.00"
            // gives "Payable", and a missing key gives "".
            temp.type = (_mCurrObj.Property("Opening Balance".ToUpper().Replace(" ", "")) != null) ? (_mCurrObj["Opening Balance".ToUpper().Replace(" ", "")].ToString().StartsWith("-")) ? "Receivable" : "Payable" : "";
            temp.vch_type = (_mCurrObj.Property("Vch Type".ToUpper().Replace(" ", "")) != null) ? _mCurrObj["Vch Type".ToUpper().Replace(" ", "")].ToString() : "";
            temp.is_advance = (_mCurrObj.Property("Is Advance".ToUpper().Replace(" ", "")) != null) ? _mCurrObj["Is Advance".ToUpper().Replace(" ", "")].ToString() : "";
            _mVouchers.Add(temp);

            return _mVouchers.ToArray();
        }

        /// <summary>
        /// Sends parties in batches of 50, starting at _index. Example with 120 entries: calls with
        /// 0, 50 and 100 send 50, 50 and 20, and the call with 120 sends nothing. Each call
        /// recurses for the next batch before its own checkResultstatus, so statuses are applied
        /// from the last batch back to the first and in a normal run cont ends with the first
        /// batch's status.
        /// </summary>
        private void import_vouchers(int _index, JArray _mParseArray, string type)
        {
            List<CustomerInfo> _mCustomers = new List<CustomerInfo>();
            List<string> _mErrorData = new List<string>();
            int _mDisplayInstances = 50;
            int _mLength = _mParseArray.Count;
            // The upper bound is capped at the array length: _index 100 with length 120 gives 120,
            // not 150.
            int _mDispLength = (_index + _mDisplayInstances > _mLength) ? _mLength : _index + _mDisplayInstances;

            if (_index < _mLength)
            {
                for (int i = _index; i < _mDispLength; i++)
                {
                    // The cast requires every element to be an object; a plain value throws
                    // InvalidCastException outside this call's try.
                    JObject _mCurrObj = (JObject)_mParseArray[i];
                    CustomerInfo temp = new CustomerInfo();
                    if (_mCurrObj.Property("Bills".ToUpper().Replace(" ", "")) != null)
                    {
                        temp.party_name = (_mCurrObj.Property("Party Name".ToUpper().Replace(" ", "")) != null) ? _mCurrObj["Party Name".ToUpper().Replace(" ", "")].ToString() : "";
                        JToken bill = JToken.Parse(_mCurrObj["Bills".ToUpper().Replace(" ", "")].ToString());
                        if (bill is JObject)
                        {
                            temp.bills = getBills_obj((JObject)bill);
                        }
                        else if (bill is JArray)
                        {
                            temp.bills = getBills((JArray)bill);
                        }
                    }
                    else
                    {
                        _mErrorData.Add(_mCurrObj["Party Name".ToUpper().Replace(" ", "")].ToString());
                    }
                    _mCustomers.Add(temp);
                }
                // One payload per batch, so a single request carries at most 50 parties.
                var data = new { server_key = NewDetails._mapi_key, client_key = acc_token, details = _mCustomers.ToArray(), company_guid = comGuid, user_id = "12457898653" };

                try
                {
                    response = go_to_server(_base_url + "put_voucher_info", JsonConvert.SerializeObject(data).ToString());
                    JObject obj = JObject.Parse(response);
                    var _mData = (JArray)obj["data"];

                    // Recursion happens only after this batch's reply parsed as JSON. A failure in
                    // a later batch sets cont to 0 there, but each outer call then overwrites cont
                    // with its own status as it returns.
                    import_vouchers(_mDispLength, _mParseArray, type);
                    checkResultstatus(_base_url + "put_voucher_info", obj["status"].ToString());
                }

                catch (Exception ex)
                {
                    cont = 0;
                    error(ex.ToString());
                }
            }

        }

        /// <summary>
        /// Array version of getBills_obj; Children&lt;JObject&gt;() skips any element that is not
        /// an object, so such entries are dropped rather than throwing.
        /// </summary>
        private Array getBills(JArray _mVoucherArray)
        {
            List<VoucherModel> _mVouchers = new List<VoucherModel>();
            foreach (JObject _mVoucherParam in _mVoucherArray.Children<JObject>())
            {
                JObject _mCurrObj = _mVoucherParam;
                VoucherModel temp = new VoucherModel();
                temp.bill_date = (_mVoucherParam.Property("Bill Date".ToUpper().Replace(" ", "")) != null) ? _mCurrObj["Bill Date".ToUpper().Replace(" ", "")].ToString() : "";
                temp.bill_no = (_mVoucherParam.Property("Bill Number".ToUpper().Replace(" ", "")) != null) ? _mCurrObj["Bill Number".ToUpper().Replace(" ", "")].ToString() : "";
                temp.opening_balance = (_mVoucherParam.Property("Opening Balance".ToUpper().Replace(" ", "")) != null) ? _mCurrObj["Opening Balance".ToUpper().Replace(" ", "")].ToString() : "";
                temp.pending_balance = (_mVoucherParam.Property("Pending Amount".ToUpper().Replace(" ", "")) != null) ? _mCurrObj["Pending Amount".ToUpper().Replace(" ", "")].ToString() : "";
                temp.due_date = (_mVoucherParam.Property("Due Date".ToUpper().Replace(" ", "")) != null) ? _mCurrObj["Due Date".ToUpper().Replace(" ", "")].ToString() : "";
                temp.type = (_mVoucherParam.Property("Opening Balance".ToUpper().Replace(" ", "")) != null) ? (_mVoucherParam["Opening Balance".ToUpper().Replace(" ", "")].ToString().StartsWith("-")) ? "Receivable" : "Payable" : "";
                temp.vch_type = (_mVoucherParam.Property("Vch Type".ToUpper().Replace(" ", "")) != null) ? _mVoucherParam["Vch Type".ToUpper().Replace(" ", "")].ToString() : "";
                temp.is_advance = (_mVoucherParam.Property("Is Advance".ToUpper().Replace(" ", "")) != null) ? _mVoucherParam["Is Advance".ToUpper().Replace(" ", "")].ToString() : "";
                _mVouchers.Add(temp);
            }

            return _mVouchers.ToArray();
        }

        /// <summary>
        /// Routes the VOUCHER element: several vouchers go to the batch sender at 100 per request,
        /// and a single voucher to the single sender. Without VOUCHER nothing is sent and cont is
        /// unchanged.
        /// </summary>
        private void send_sales(JObject _mXMLResult, string p)
        {

            // "Voucher" has no spaces, so ToUpper alone gives the same key as the Replace form
            // used elsewhere.
            if (_mXMLResult.Property("Voucher".ToUpper().ToString()) != null)
            {

                JToken temp = JToken.Parse(_mXMLResult["Voucher".ToUpper().Replace(" ", "")].ToString());
                if (temp is JArray)
                {
                    JArray _mArray = (JArray)temp;
                    // Starts at index 0; each batch call passes the next start index on.
                    sales_voucher_info_array(_mArray, 0);
                }
                else if (temp is JObject)
                {
                    sales_voucher_info_obj((JObject)temp);
                }
            }
        }

        /// <summary>
        /// Maps one voucher with its item and ledger lines into a Sales_List and posts it to
        /// put_sales_voucher_info, setting cont from the reply or to 0 on failure.
        /// </summary>
        private void sales_voucher_info_obj(JObject jObject)
        {
            List<Sales_List> sales_List = new List<Sales_List>();
            JObject _mCurrObj = jObject;
            Sales_List temp = new Sales_List();
            temp.voucher_no = (_mCurrObj.Property("VoucherNo".ToUpper().Replace(" ", "")) != null) ? _mCurrObj["VoucherNo".ToUpper().Replace(" ", "")].ToString() : "";
            temp.date = (_mCurrObj.Property("Date".ToUpper().Replace(" ", "")) != null) ? _mCurrObj["Date".ToUpper().Replace(" ", "")].ToString() : "";
            temp.voucher_type = (_mCurrObj.Property("VchType".ToUpper().Replace(" ", "")) != null) ? _mCurrObj["VchType".ToUpper().Replace(" ", "")].ToString() : "";
            temp.vouc_parent = (_mCurrObj.Property("VchParent".ToUpper().Replace(" ", "")) != null) ? _mCurrObj["VchParent".ToUpper().Replace(" ", "")].ToString() : "";
            temp.party = (_mCurrObj.Property("Party".ToUpper().Replace(" ", "")) != null) ? _mCurrObj["Party".ToUpper().Replace(" ", "")].ToString() : "";
            temp.amt = (_mCurrObj.Property("Amount".ToUpper().Replace(" ", "")) != null) ? _mCurrObj["Amount".ToUpper().Replace(" ", "")].ToString() : "";
            temp.master_id = (_mCurrObj.Property("MasterId".ToUpper().Replace(" ", "")) != null) ? _mCurrObj["MasterId".ToUpper().Replace(" ", "")].ToString() : "";
            temp.voucher_id = (_mCurrObj.Property("VoucherId".ToUpper().Replace(" ", "")) != null) ? _mCurrObj["VoucherId".ToUpper().Replace(" ", "")].ToString() : "";
            // The test uses "AlterId" and the read "AlterID"; both uppercase to ALTERID, so they
            // refer to the same key.
            temp.alter_id = (_mCurrObj.Property("AlterId".ToUpper().Replace(" ", "")) != null) ? _mCurrObj["AlterID".ToUpper().Replace(" ", "")].ToString() : "";

            if (_mCurrObj.Property("Item Details".ToUpper().Replace(" ", "")) != null)
            {
                JToken ItemArr = JToken.Parse(_mCurrObj["Item Details".ToUpper().Replace(" ", "")].ToString());
                if (ItemArr is JArray)
                {
                    // Each item line is tagged with the voucher's VCHPARENT as its vch_type, or ""
                    // when that key is absent.
                    temp.item_details = getItems((JArray)ItemArr, (_mCurrObj.Property("VchParent".ToUpper().Replace(" ", "")) != null) ? _mCurrObj["VchParent".ToUpper().Replace(" ", "")].ToString() : "");
                }
                else if (ItemArr is JObject)
                {
                    temp.item_details = getItemsObj((JObject)ItemArr, (_mCurrObj.Property("VchParent".ToUpper().Replace(" ", "")) != null) ? _mCurrObj["VchParent".ToUpper().Replace(" ", "")].ToString() : "");
                }
            }

            // LEDGERDETAILS, like ITEMDETAILS, is optional; without it ledger_details is not
            // assigned.
            if (_mCurrObj.Property("Ledger Details".ToUpper().Replace(" ", "")) != null)
            {
                JToken LedgerArr = JToken.Parse(_mCurrObj["Ledger Details".ToUpper().Replace(" ", "")].ToString());
                if (LedgerArr is JArray)
                {
                    temp.ledger_details = getLedger((JArray)LedgerArr);
                }
                else if (LedgerArr is JObject)
                {
                    temp.ledger_details = getLedger_Obj((JObject)LedgerArr);
                }
            }

            sales_List.Add(temp);

            // last_alter_id is a fixed string in this payload.
            var data_sales = new { last_alter_id = "1234567890", server_key = NewDetails._mapi_key, client_key = acc_token, company_guid = comGuid, details = sales_List.ToArray() };

            try
            {
                response = go_to_server(_base_url + "put_sales_voucher_info", JsonConvert.SerializeObject(data_sales).ToString());
                JObject obj1 = JObject.Parse(response);
                var _mData1 = (JArray)obj1["data"];
                checkResultstatus(_base_url + "put_sales_voucher_info", obj1["status"].ToString());
            }
            catch (Exception ex)
            {
                cont = 0;
                error(ex.ToString());
            }
        }

        /// <summary>
        /// Batch sender for vouchers, 100 per request. Example with 250 vouchers: calls with 0, 100
        /// and 200 send 100, 100 and 50, and the call with 250 stops. Like import_vouchers, it
        /// recurses before checkResultstatus, so in a normal run cont ends with the first batch's
        /// status.
        /// </summary>
        private void sales_voucher_info_array(JArray _mArray, int _index)
        {
            List<Sales_List> sales_List = new List<Sales_List>();
            int _mDispInstances = 100;
            int _mArrryCount = _mArray.Count();
            // Example: _index 200 with 250 vouchers gives 250, not 300.
            int _mDispCount = (_mDispInstances + _index > _mArrryCount) ? _mArrryCount : _mDispInstances + _index;
            if (_index < _mArrryCount)
            {
                for (int i = _index; i < _mDispCount; i++)
                {
                    JObject _mCurrObj = (JObject)_mArray[i];
                    Sales_List temp = new Sales_List();
                    temp.voucher_no = (_mCurrObj.Property("VoucherNo".ToUpper().Replace(" ", "")) != null) ? _mCurrObj["VoucherNo".ToUpper().Replace(" ", "")].ToString() : "";
                    temp.date = (_mCurrObj.Property("Date".ToUpper().Replace(" ", "")) != null) ? _mCurrObj["Date".ToUpper().Replace(" ", "")].ToString() : "";
                    temp.voucher_type = (_mCurrObj.Property("VchType".ToUpper().Replace(" ", "")) != null) ? _mCurrObj["VchType".ToUpper().Replace(" ", "")].ToString() : "";
                    temp.vouc_parent = (_mCurrObj.Property("VchParent".ToUpper().Replace(" ", "")) != null) ? _mCurrObj["VchParent".ToUpper().Replace(" ", "")].ToString() : "";
                    temp.party = (_mCurrObj.Property("Party".ToUpper().Replace(" ", "")) != null) ? _mCurrObj["Party".ToUpper().Replace(" ", "")].ToString() : "";
                    temp.amt = (_mCurrObj.Property("Amount".ToUpper().Replace(" ", "")) != null) ? _mCurrObj["Amount".ToUpper().Replace(" ", "")].ToString() : "";
                    temp.master_id = (_mCurrObj.Property("MasterId".ToUpper().Replace(" ", "")) != null) ? _mCurrObj["MasterId".ToUpper().Replace(" ", "")].ToString() : "";
                    temp.voucher_id = (_mCurrObj.Property("VoucherId".ToUpper().Replace(" ", "")) != null) ? _mCurrObj["VoucherId".ToUpper().Replace(" ", "")].ToString() : "";
                    temp.alter_id = (_mCurrObj.Property("AlterId".ToUpper().Replace(" ", "")) != null) ? _mCurrObj["AlterID".ToUpper().Replace(" ", "")].ToString() : "";

                    if (_mCurrObj.Property("Item Details".ToUpper().Replace(" ", "")) != null)
                    {
                        JToken ItemArr = JToken.Parse(_mCurrObj["Item Details".ToUpper().Replace(" ", "")].ToString());
                        if (ItemArr is JArray)
                        {
                            temp.item_details = getItems((JArray)ItemArr, (_mCurrObj.Property("VchParent".ToUpper().Replace(" ", "")) != null) ? _mCurrObj["VchParent".ToUpper().Replace(" ", "")].ToString() : "");
                        }
                        else if (ItemArr is JObject)
                        {
                            temp.item_details = getItemsObj((JObject)ItemArr, (_mCurrObj.Property("VchParent".ToUpper().Replace(" ", "")) != null) ? _mCurrObj["VchParent".ToUpper().Replace(" ", "")].ToString() : "");
                        }
                    }

                    if (_mCurrObj.Property("Ledger Details".ToUpper().Replace(" ", "")) != null)
                    {
                        JToken LedgerArr = JToken.Parse(_mCurrObj["Ledger Details".ToUpper().Replace(" ", "")].ToString());
                        if (LedgerArr is JArray)
                        {
                            temp.ledger_details = getLedger((JArray)LedgerArr);
                        }
                        else if (LedgerArr is JObject)
                        {
                            temp.ledger_details = getLedger_Obj((JObject)LedgerArr);
                        }
                    }

                    sales_List.Add(temp);
                }
                var data_sales = new { last_alter_id = "1234567890", server_key = NewDetails._mapi_key, client_key = acc_token, company_guid = comGuid, details = sales_List.ToArray() };

                try
                {
                    response = go_to_server(_base_url + "put_sales_voucher_info", JsonConvert.SerializeObject(data_sales).ToString());
                    JObject obj1 = JObject.Parse(response);
                    var _mData1 = (JArray)obj1["data"];

                    // An exception thrown by a later batch outside its own try, such as a failed
                    // cast, reaches this catch, sets cont to 0 and skips this batch's
                    // checkResultstatus.
                    sales_voucher_info_array(_mArray, _mDispCount);
                    checkResultstatus(_base_url + "put_sales_voucher_info", obj1["status"].ToString());
                }
                catch (Exception ex)
                {
                    cont = 0;
                    error("sales voucher info " + ex.ToString());
                }
            }
        }

        /// <summary>
        /// Maps each item line to a SoldedItemArray and copies vch_type onto every row; elements
        /// that are not objects are skipped by Children&lt;JObject&gt;().
        /// </summary>
        public Array getItems(JArray mItemsArray, string vch_type)
        {
            List<SoldedItemArray> _SoldedItems = new List<SoldedItemArray>();

            foreach (JObject item in mItemsArray.Children<JObject>())
            {
                SoldedItemArray temp = new SoldedItemArray();
                // item_gst reads the IGSTRATE key.
                temp.item_gst = (item.Property("IGST Rate".ToUpper().Replace(" ", "")) != null) ? item["IGST Rate".ToUpper().Replace(" ", "")].ToString() : "";
                temp.item_name = (item.Property("ItemName".ToUpper().Replace(" ", "")) != null) ? item["ItemName".ToUpper().Replace(" ", "")].ToString() : "";
                temp.qty = (item.Property("Qty".ToUpper().Replace(" ", "")) != null) ? item["Qty".ToUpper().Replace(" ", "")].ToString() : "";
                temp.rate = (item.Property("Rate".ToUpper().Replace(" ", "")) != null) ? item["Rate".ToUpper().Replace(" ", "")].ToString() : "";
                // solded_rate takes the line's AMOUNT, while rate takes RATE.
                temp.solded_rate = (item.Property("Amount".ToUpper().Replace(" ", "")) != null) ? item["Amount".ToUpper().Replace(" ", "")].ToString() : "";
                temp.hsn_code = (item.Property("HSN Code".ToUpper().Replace(" ", "")) != null) ? item["HSN Code".ToUpper().Replace(" ", "")].ToString() : "";
                temp.dis_rate = (item.Property("Discount Rate".ToUpper().Replace(" ", "")) != null) ? item["Discount Rate".ToUpper().Replace(" ", "")].ToString() : "";
                temp.vch_type = vch_type;

                _SoldedItems.Add(temp);
            }
            return _SoldedItems.ToArray();

        }
        /// <summary>
        /// Single-line version of getItems, returning a one-element array.
        /// </summary>
        public Array getItemsObj(JObject mItemsArray, string vch_type)
        {
            List<SoldedItemArray> _SoldedItems = new List<SoldedItemArray>();

            JObject item = mItemsArray;
            SoldedItemArray temp = new SoldedItemArray();
            temp.item_gst = (item.Property("IGST Rate".ToUpper().Replace(" ", "")) != null) ? item["IGST Rate".ToUpper().Replace(" ", "")].ToString() : "";
            temp.item_name = (item.Property("ItemName".ToUpper().Replace(" ", "")) != null) ? item["ItemName".ToUpper().Replace(" ", "")].ToString() : "";
            temp.qty = (item.Property("Qty".ToUpper().Replace(" ", "")) != null) ? item["Qty".ToUpper().Replace(" ", "")].ToString() : "";
            temp.rate = (item.Property("Rate".ToUpper().Replace(" ", "")) != null) ? item["Rate".ToUpper().Replace(" ", "")].ToString() : "";
            temp.solded_rate = (item.Property("Amount".ToUpper().Replace(" ", "")) != null) ? item["Amount".ToUpper().Replace(" ", "")].ToString() : "";
            temp.hsn_code = (item.Property("HSN Code".ToUpper().Replace(" ", "")) != null) ? item["HSN Code".ToUpper().Replace(" ", "")].ToString() : "";
            temp.dis_rate = (item.Property("Discount Rate".ToUpper().Replace(" ", "")) != null) ? item["Discount Rate".ToUpper().Replace(" ", "")].ToString() : "";
            temp.vch_type = vch_type;

            _SoldedItems.Add(temp);
            return _SoldedItems.ToArray();

        }
        /// <summary>
        /// Maps ledger lines to LedgerArray rows, each with its bill allocations when
        /// BILLALLOCATIONS is present. Unlike getItems, the index loop casts every element to
        /// JObject, so an element that is not an object throws InvalidCastException.
        /// </summary>
        public Array getLedger(JArray _mLedgerArray)
        {
            List<LedgerArray> _mledger = new List<LedgerArray>();
            for (int j = 0; j < _mLedgerArray.Count; j++)
            {
                JObject _mLedger = (JObject)_mLedgerArray[j];
                LedgerArray temp = new LedgerArray();
                temp.name = (_mLedger.Property("Ledger Name".ToUpper().Replace(" ", "")) != null) ? _mLedger["Ledger Name".ToUpper().Replace(" ", "")].ToString() : "";
                temp.amt = (_mLedger.Property("Ledger Amount".ToUpper().Replace(" ", "")) != null) ? _mLedger["Ledger Amount".ToUpper().Replace(" ", "")].ToString() : "";
                // Allocations may be a single object or an array; each form has its own mapper.
                if (_mLedger.Property("Bill Allocations".ToUpper().Replace(" ", "")) != null)
                {
                    JToken bill_allocs = JToken.Parse(_mLedger["Bill Allocations".ToUpper().Replace(" ", "")].ToString());
                    if (bill_allocs is JArray)
                    {
                        JArray _mBill_alloc = (JArray)bill_allocs;
                        temp.bill_alloc = alloc_bills(_mBill_alloc);
                    }
                    else if (bill_allocs is JObject)
                    {
                        JObject _mBill_alloc = (JObject)bill_allocs;
                        temp.bill_alloc = alloc_bills_obj((JObject)_mBill_alloc);
                    }
                }


                _mledger.Add(temp);
            }
            return _mledger.ToArray();

        }
        /// <summary>
        /// Single-ledger version of getLedger, returning a one-element array.
        /// </summary>
        public Array getLedger_Obj(JObject _mLedgerArray)
        {
            List<LedgerArray> _mledger = new List<LedgerArray>();

            JObject _mLedger = _mLedgerArray;
            LedgerArray temp = new LedgerArray();
            temp.name = (_mLedger.Property("Ledger Name".ToUpper().Replace(" ", "")) != null) ? _mLedger["Ledger Name".ToUpper().Replace(" ", "")].ToString() : "";
            temp.amt = (_mLedger.Property("Ledger Amount".ToUpper().Replace(" ", "")) != null) ? _mLedger["Ledger Amount".ToUpper().Replace(" ", "")].ToString() : "";
            if (_mLedger.Property("Bill Allocations".ToUpper().Replace(" ", "")) != null)
            {
                JToken bill_allocs = JToken.Parse(_mLedger["Bill Allocations".ToUpper().Replace(" ", "")].ToString());
                if (bill_allocs is JArray)
                {
                    JArray _mBill_alloc = (JArray)bill_allocs;
                    temp.bill_alloc = alloc_bills(_mBill_alloc);
                }
                else if (bill_allocs is JObject)
                {
                    JObject _mBill_alloc = (JObject)bill_allocs;
                    temp.bill_alloc = alloc_bills_obj((JObject)_mBill_alloc);
                }
            }
            _mledger.Add(temp);
            return _mledger.ToArray();

        }

        /// <summary>
        /// Maps each bill allocation object to a BillAllocation with number, type, amount and date;
        /// absent keys become "".
        /// </summary>
        public Array alloc_bills(JArray _mBill_alloc)
        {
            List<BillAllocation> _mAlloc_bills = new List<BillAllocation>();
            foreach (JObject d in _mBill_alloc.Children<JObject>())
            {
                BillAllocation temp = new BillAllocation();
                temp.b_no = (d.Property("Bill No".ToUpper().Replace(" ", "")) != null) ? d["Bill No".ToUpper().Replace(" ", "")].ToString() : "";
                temp.b_type = (d.Property("Bill Type".ToUpper().Replace(" ", "")) != null) ? d["Bill Type".ToUpper().Replace(" ", "")].ToString() : "";
                // b_amount is filled from the BILLAMOUNT key.
                temp.b_amount = (d.Property("Bill Amount".ToUpper().Replace(" ", "")) != null) ? d["Bill Amount".ToUpper().Replace(" ", "")].ToString() : "";
                temp.b_date = (d.Property("Bill Date".ToUpper().Replace(" ", "")) != null) ? d["Bill Date".ToUpper().Replace(" ", "")].ToString() : "";
                _mAlloc_bills.Add(temp);
            }
            return _mAlloc_bills.ToArray();
        }
        /// <summary>
        /// One-allocation version of alloc_bills, returning a one-element array.
        /// </summary>
        public Array alloc_bills_obj(JObject _mBill_alloc)
        {
            List<BillAllocation> _mAlloc_bills = new List<BillAllocation>();
            BillAllocation temp = new BillAllocation();
            JObject d = _mBill_alloc;
            temp.b_no = (d.Property("Bill No".ToUpper().Replace(" ", "")) != null) ? d["Bill No".ToUpper().Replace(" ", "")].ToString() : "";
            temp.b_type = (d.Property("Bill Type".ToUpper().Replace(" ", "")) != null) ? d["Bill Type".ToUpper().Replace(" ", "")].ToString() : "";
            // As in alloc_bills, b_amount is read from BILLAMOUNT.
            temp.b_amount = (d.Property("Bill Amount".ToUpper().Replace(" ", "")) != null) ? d["Bill Amount".ToUpper().Replace(" ", "")].ToString() : "";
            temp.b_date = (d.Property("Bill Date".ToUpper().Replace(" ", "")) != null) ? d["Bill Date".ToUpper().Replace(" ", "")].ToString() : "";
            _mAlloc_bills.Add(temp);

            return _mAlloc_bills.ToArray();
        }

        /// <summary>
        /// Maps VOUCHERTYPES into VoucherType rows and always posts them to _base_url + "vch_type",
        /// setting cont from the reply or to 0 on failure.
        /// </summary>
        private void send_v_type(JObject _mXMLResult, string url)
        {
            List<VoucherType> voucherType = new List<VoucherType>();
            // A missing VOUCHERTYPES key throws NullReferenceException here, outside the try, so
            // it leaves the method.
            JToken temp = JToken.Parse(_mXMLResult["VoucherTypes".ToUpper().Replace(" ", "")].ToString());
            if (temp is JObject)
            {
                VoucherType temp_1 = new VoucherType();
                JObject obj = (JObject)temp;
                temp_1.vch_name = (obj.Property("Name".ToUpper().Replace(" ", "")) != null) ? obj["Name".ToUpper().Replace(" ", "")].ToString() : "";
                temp_1.vch_group = (obj.Property("Group".ToUpper().Replace(" ", "")) != null) ? obj["Group".ToUpper().Replace(" ", "")].ToString() : "";
                temp_1.closing_balance = (obj.Property("Closing Balance".ToUpper().Replace(" ", "")) != null) ? obj["Closing Balance".ToUpper().Replace(" ", "")].ToString() : "";
                temp_1.last_date = (obj.Property("LastDate".ToUpper().Replace(" ", "")) != null) ? obj["LastDate".ToUpper().Replace(" ", "")].ToString() : "";
                temp_1.tot_vouchers = (obj.Property("TotalVouchers".ToUpper().Replace(" ", "")) != null) ? obj["TotalVouchers".ToUpper().Replace(" ", "")].ToString() : "";
                temp_1.is_cancelled = (obj.Property("Cancelled".ToUpper().Replace(" ", "")) != null) ? obj["Cancelled".ToUpper().Replace(" ", "")].ToString() : "";
                temp_1.master_id = (obj.Property("MasterId".ToUpper().Replace(" ", "")) != null) ? obj["MasterId".ToUpper().Replace(" ", "")].ToString() : "";
                temp_1.alter_id = (obj.Property("AlterId".ToUpper().Replace(" ", "")) != null) ? obj["AlterId".ToUpper().Replace(" ", "")].ToString() : "";
                voucherType.Add(temp_1);
            }
            else if (temp is JArray)
            {
                // The array branch walks the token inside _mXMLResult rather than the parsed temp;
                // both hold the same elements.
                foreach (JObject obj in _mXMLResult["VoucherTypes".ToUpper().Replace(" ", "")].Children<JObject>())
                {
                    VoucherType temp_1 = new VoucherType();
                    JObject obj_temp = obj;
                    temp_1.vch_name = (obj_temp.Property("Name".ToUpper().Replace(" ", "")) != null) ? obj_temp["Name".ToUpper().Replace(" ", "")].ToString() : "";
                    temp_1.vch_group = (obj_temp.Property("Group".ToUpper().Replace(" ", "")) != null) ? obj_temp["Group".ToUpper().Replace(" ", "")].ToString() : "";
                    temp_1.closing_balance = (obj_temp.Property("Closing Balance".ToUpper().Replace(" ", "")) != null) ? obj_temp["Closing Balance".ToUpper().Replace(" ", "")].ToString() : "";
                    temp_1.last_date = (obj_temp.Property("LastDate".ToUpper().Replace(" ", "")) != null) ? obj_temp["LastDate".ToUpper().Replace(" ", "")].ToString() : "";
                    temp_1.tot_vouchers = (obj_temp.Property("TotalVouchers".ToUpper().Replace(" ", "")) != null) ? obj_temp["TotalVouchers".ToUpper().Replace(" ", "")].ToString() : "";
                    temp_1.is_cancelled = (obj_temp.Property("Cancelled".ToUpper().Replace(" ", "")) != null) ? obj_temp["Cancelled".ToUpper().Replace(" ", "")].ToString() : "";
                    temp_1.master_id = (obj_temp.Property("MasterId".ToUpper().Replace(" ", "")) != null) ? obj_temp["MasterId".ToUpper().Replace(" ", "")].ToString() : "";
                    temp_1.alter_id = (obj_temp.Property("AlterId".ToUpper().Replace(" ", "")) != null) ? obj_temp["AlterId".ToUpper().Replace(" ", "")].ToString() : "";
                    voucherType.Add(temp_1);
                }
            }
            var data = new { server_key = NewDetails._mapi_key, client_key = acc_token, company_guid = comGuid, details = voucherType.ToArray(), user_id = "12457898653" };


            try
            {
                response = go_to_server(_base_url + "vch_type", JsonConvert.SerializeObject(data).ToString());
                JObject obj = JObject.Parse(response);
                var _mData = (JArray)obj["data"];
                checkResultstatus(_base_url + "vch_type", obj["status"].ToString());
            }
            catch (Exception ex)
            {
                cont = 0;
                error("Voucher type " + ex.ToString());
            }
        }

        /// <summary>
        /// Maps TRIALBALANCEGROUP rows and stamps each with the company's BOOKSFROM and BOOKSTO.
        /// setCompany runs before mapping, so an unmatched company throws before anything is sent,
        /// and a company without those two keys throws NullReferenceException outside the try.
        /// </summary>
        private void send_trial(JObject _mXMLResult, string url)
        {
            List<Trialbalance_group> trialbalance_group = new List<Trialbalance_group>();

            // A missing TRIALBALANCEGROUP key throws NullReferenceException here, before
            // setCompany runs.
            JToken temp = JToken.Parse(_mXMLResult["TrialBalance Group".ToUpper().Replace(" ", "")].ToString());
            JObject _mCompResult = setCompany(_mXMLResult);
            if (temp is JObject)
            {
                JObject _mJObject = (JObject)temp;
                Trialbalance_group temp_1 = new Trialbalance_group();
                temp_1.group_name = (_mJObject.Property("Group Name".ToUpper().Replace(" ", "")) != null) ? _mJObject["Group Name".ToUpper().Replace(" ", "")].ToString() : "";
                // Same U+0004-plus-space removal as in send_sdg.
                temp_1.parent = (_mJObject.Property("Parent".ToUpper().Replace(" ", "")) != null) ? (_mJObject["Parent".ToUpper().Replace(" ", "")].ToString().Contains("\u0004 ")) ? _mJObject["Parent".ToUpper().Replace(" ", "")].ToString().Replace("\u0004 ", "") : _mJObject["Parent".ToUpper().Replace(" ", "")].ToString() : "";
                temp_1.closing_balance = (_mJObject.Property("Closing Balance".ToUpper().Replace(" ", "")) != null) ? _mJObject["Closing Balance".ToUpper().Replace(" ", "")].ToString() : "";
                // BOOKSFROM and BOOKSTO are read with the indexer directly, so a missing key
                // throws rather than giving "".
                temp_1.book_from = _mCompResult["Books From".ToUpper().Replace(" ", "")].ToString();
                temp_1.book_to = _mCompResult["Books To".ToUpper().Replace(" ", "")].ToString();
                trialbalance_group.Add(temp_1);
            }
            else if (temp is JArray)
            {
                JArray _mTitleArray = (JArray)temp;
                foreach (JObject _mJObject in _mTitleArray.Children<JObject>())
                {
                    Trialbalance_group temp_1 = new Trialbalance_group();
                    temp_1.group_name = (_mJObject.Property("Group Name".ToUpper().Replace(" ", "")) != null) ? _mJObject["Group Name".ToUpper().Replace(" ", "")].ToString() : "";
                    temp_1.parent = (_mJObject.Property("Parent".ToUpper().Replace(" ", "")) != null) ? (_mJObject["Parent".ToUpper().Replace(" ", "")].ToString().Contains("\u0004 ")) ? _mJObject["Parent".ToUpper().Replace(" ", "")].ToString().Replace("\u0004 ", "") : _mJObject["Parent".ToUpper().Replace(" ", "")].ToString() : "";
                    temp_1.closing_balance = (_mJObject.Property("Closing Balance".ToUpper().Replace(" ", "")) != null) ? _mJObject["Closing Balance".ToUpper().Replace(" ", "")].ToString() : "";
                    temp_1.book_from = _mCompResult["Books From".ToUpper().Replace(" ", "")].ToString();
                    temp_1.book_to = _mCompResult["Books To".ToUpper().Replace(" ", "")].ToString();
                    trialbalance_group.Add(temp_1);
                }
            }

            var data = new { server_key = NewDetails._mapi_key, client_key = acc_token, details = trialbalance_group.ToArray(), company_guid = comGuid, user_id = "12457898653" };


            try
            {
                response = go_to_server(_base_url + "put_trial_balance_group_info", JsonConvert.SerializeObject(data).ToString());
                JObject obj = JObject.Parse(response);
                var _mData = (JArray)obj["data"];
                checkResultstatus(_base_url + "put_trial_balance_group_info", obj["status"].ToString());
            }
            catch (Exception ex)
            {
                cont = 0;
                error(ex.ToString());
            }
        }

        /// <summary>
        /// Sends up to five account groups. For each name whose uppercase, space-free key
        /// (CASHGROUP, BANKGROUP, BANKODGROUP, SALESACCOUNTS, PURCHASEACCOUNTS) exists in the
        /// export, grouping posts it separately, so cont ends with the status of the last group
        /// posted.
        /// </summary>
        private void send_ass(JObject _mXMLResult, string p)
        {
            string[] _acc_type = new string[] { "Cash Group", "Bank Group", "BankOD Group", "Sales Accounts", "Purchase Accounts" };
            var _mCash_in = _mXMLResult;
            foreach (string _mAcc in _acc_type)
            {
                // setCompany runs on every pass, so each pass also rewrites finalResult and can
                // throw if the company is not found.
                JObject _mCompResult = setCompany(_mXMLResult);
                switch (_mAcc)
                {
                    case "Cash Group":
                        if (_mCash_in.Property("Cash Group".ToUpper().Replace(" ", "")) != null)
                        {
                            grouping(_mAcc.ToUpper().Replace(" ", "").ToString(), _mCash_in, _mCompResult);
                        }
                        break;
                    case "Bank Group":
                        if (_mCash_in.Property("Bank Group".ToUpper().Replace(" ", "")) != null)
                        {
                            grouping(_mAcc.ToUpper().Replace(" ", "").ToString(), _mCash_in, _mCompResult);
                        }
                        break;
                    case "BankOD Group":
                        if (_mCash_in.Property("BankOD Group".ToUpper().Replace(" ", "")) != null)
                        {
                            grouping(_mAcc.ToUpper().Replace(" ", "").ToString(), _mCash_in, _mCompResult);
                        }
                        break;
                    case "Sales Accounts":
                        if (_mCash_in.Property("Sales Accounts".ToUpper().Replace(" ", "")) != null)
                        {
                            grouping(_mAcc.ToUpper().Replace(" ", "").ToString(), _mCash_in, _mCompResult);
                        }
                        break;
                    case "Purchase Accounts":
                        if (_mCash_in.Property("Purchase Accounts".ToUpper().Replace(" ", "")) != null)
                        {
                            grouping(_mAcc.ToUpper().Replace(" ", "").ToString(), _mCash_in, _mCompResult);
                        }
                        break;
                }
            }
        }
        /// <summary>
        /// Maps one group element to Cash_group rows tagged with acc_type and the company's book
        /// dates, and posts them to put_grouping. type is uppercased and stripped of spaces again,
        /// so "Bank Group" and "BANKGROUP" select the same key. A missing key throws
        /// NullReferenceException before the try.
        /// </summary>
        public void grouping(string type, JObject _mCash_in, JObject _company)
        {
            List<Cash_group> Group_1 = new List<Cash_group>();
            JToken temp = JToken.Parse(_mCash_in[type.ToUpper().Replace(" ", "")].ToString());
            if (temp is JObject)
            {
                Cash_group temp_1 = new Cash_group();
                JObject obj = (JObject)temp;
                temp_1.name = (obj.Property("Name".ToUpper().Replace(" ", "")) != null) ? obj["Name".ToUpper().Replace(" ", "")].ToString() : "";
                temp_1.parent = (obj.Property("Parent".ToUpper().Replace(" ", "")) != null) ? obj["Parent".ToUpper().Replace(" ", "")].ToString() : "";
                temp_1.closing_balance = (obj.Property("Closing".ToUpper().Replace(" ", "")) != null) ? obj["Closing".ToUpper().Replace(" ", "")].ToString() : "";
                temp_1.opening_balance = (obj.Property("Opening".ToUpper().Replace(" ", "")) != null) ? obj["Opening".ToUpper().Replace(" ", "")].ToString() : "";
                temp_1.book_from = _company["Books From".ToUpper().Replace(" ", "")].ToString();
                temp_1.book_to = _company["Books To".ToUpper().Replace(" ", "")].ToString();
                // acc_type receives type exactly as passed; from send_ass that is the uppercase
                // form, such as "BANKODGROUP".
                temp_1.acc_type = type;
                Group_1.Add(temp_1);
            }
            else if (temp is JArray)
            {
                JArray _JArray = (JArray)temp;
                foreach (JObject dt in _JArray.Children<JObject>())
                {
                    Cash_group temp_1 = new Cash_group();
                    JObject obj = dt;
                    temp_1.name = (obj.Property("Name".ToUpper().Replace(" ", "")) != null) ? obj["Name".ToUpper().Replace(" ", "")].ToString() : "";
                    temp_1.parent = (obj.Property("Parent".ToUpper().Replace(" ", "")) != null) ? obj["Parent".ToUpper().Replace(" ", "")].ToString() : "";
                    temp_1.closing_balance = (obj.Property("Closing".ToUpper().Replace(" ", "")) != null) ? obj["Closing".ToUpper().Replace(" ", "")].ToString() : "";
                    temp_1.opening_balance = (obj.Property("Opening".ToUpper().Replace(" ", "")) != null) ? obj["Opening".ToUpper().Replace(" ", "")].ToString() : "";
                    temp_1.book_from = _company["Books From".ToUpper().Replace(" ", "")].ToString();
                    temp_1.book_to = _company["Books To".ToUpper().Replace(" ", "")].ToString();
                    temp_1.acc_type = type;
                    Group_1.Add(temp_1);
                }
            }

            // All rows of one group go out in a single request; there is no batching here.
            var data = new { server_key = NewDetails._mapi_key, client_key = acc_token, company_guid = comGuid, details = Group_1.ToArray(), user_id = "12457898653" };
            try
            {
                response = go_to_server(_base_url + "put_grouping", JsonConvert.SerializeObject(data).ToString());
                JObject obj = JObject.Parse(response);
                var _mData = (JArray)obj["data"];
                checkResultstatus(_base_url + "put_grouping", obj["status"].ToString());
            }
            catch (Exception ex)
            {
                cont = 0;
                error("put grouping " + ex.ToString());
            }
        }

        /// <summary>
        /// Maps STOCKITEMGROUP into ItemGroupInfo rows and posts them to put_item_group. A failed
        /// post is logged, but the catch leaves cont unchanged, so start_executing may still see 1
        /// from the items step.
        /// </summary>
        private void send_ig(JObject _mXMLResult, string url)
        {

            JToken temp = JToken.Parse(_mXMLResult["Stock Item Group".ToUpper().Replace(" ", "")].ToString());
            List<ItemGroupInfo> ItemGroupInfo = new List<ItemGroupInfo>();
            if (temp is JArray)
            {
                // The array is parsed again from its text, giving a separate copy to iterate.
                JArray _mItemArray = JArray.Parse(temp.ToString());
                foreach (JObject _mItems in _mItemArray.Children<JObject>())
                {
                    ItemGroupInfo temp_1 = new ItemGroupInfo();
                    temp_1.child_name = (_mItems.Property("Name".ToUpper().Replace(" ", "")) != null) ? _mItems["Name".ToUpper().Replace(" ", "")].ToString() : "";
                    // Removes the U+0004-plus-space prefix. The object branch below does the
                    // same.
                    temp_1.parent_name = (_mItems.Property("Parent".ToUpper().Replace(" ", "")) != null) ? (_mItems["Parent".ToUpper().Replace(" ", "")].ToString().Contains("\u0004 ")) ? _mItems["Parent".ToUpper().Replace(" ", "")].ToString().Replace("\u0004 ", "").ToString() : _mItems["Parent".ToUpper().Replace(" ", "")].ToString() : "";
                    temp_1.item_group_closing = (_mItems.Property("Closing".ToUpper().Replace(" ", "")) != null) ? _mItems["Closing".ToUpper().Replace(" ", "")].ToString() : "";
                    temp_1.purc_qty = (_mItems.Property("PurcQty".ToUpper().Replace(" ", "")) != null) ? _mItems["PurcQty".ToUpper().Replace(" ", "")].ToString() : "";
                    temp_1.purc_value = (_mItems.Property("PurcValue".ToUpper().Replace(" ", "")) != null) ? _mItems["PurcValue".ToUpper().Replace(" ", "")].ToString() : "";
                    // The key looked up is "SALEQTY"; the lower case in the literal makes no
                    // difference after ToUpper.
                    temp_1.sale_qty = (_mItems.Property("Saleqty".ToUpper().Replace(" ", "")) != null) ? _mItems["Saleqty".ToUpper().Replace(" ", "")].ToString() : "";
                    temp_1.sale_value = (_mItems.Property("SaleValue".ToUpper().Replace(" ", "")) != null) ? _mItems["SaleValue".ToUpper().Replace(" ", "")].ToString() : "";
                    temp_1.master_id = (_mItems.Property("MasterId".ToUpper().Replace(" ", "")) != null) ? _mItems["MasterId".ToUpper().Replace(" ", "")].ToString() : "";
                    ItemGroupInfo.Add(temp_1);
                }
            }
            else if (temp is JObject)
            {
                JObject _mItems = (JObject)temp;
                ItemGroupInfo temp_1 = new ItemGroupInfo();
                temp_1.child_name = (_mItems.Property("Name".ToUpper().Replace(" ", "")) != null) ? _mItems["Name".ToUpper().Replace(" ", "")].ToString() : "";
                // The presence test and the reads all use "PARENT".
                temp_1.parent_name = (_mItems.Property("Parent".ToUpper().Replace(" ", "")) != null) ? (_mItems["Parent".ToUpper().Replace(" ", "")].ToString().Contains("\u0004 ")) ? _mItems["Parent".ToUpper().Replace(" ", "")].ToString().Replace("\u0004 ", "").ToString() : _mItems["Parent".ToUpper().Replace(" ", "")].ToString() : "";
                temp_1.item_group_closing = (_mItems.Property("Closing".ToUpper().Replace(" ", "")) != null) ? _mItems["Closing".ToUpper().Replace(" ", "")].ToString() : "";
                temp_1.purc_qty = (_mItems.Property("PurcQty".ToUpper().Replace(" ", "")) != null) ? _mItems["PurcQty".ToUpper().Replace(" ", "")].ToString() : "";
                temp_1.purc_value = (_mItems.Property("PurcValue".ToUpper().Replace(" ", "")) != null) ? _mItems["PurcValue".ToUpper().Replace(" ", "")].ToString() : "";
                temp_1.sale_qty = (_mItems.Property("Saleqty".ToUpper().Replace(" ", "")) != null) ? _mItems["Saleqty".ToUpper().Replace(" ", "")].ToString() : "";
                temp_1.sale_value = (_mItems.Property("SaleValue".ToUpper().Replace(" ", "")) != null) ? _mItems["SaleValue".ToUpper().Replace(" ", "")].ToString() : "";
                temp_1.master_id = (_mItems.Property("MasterId".ToUpper().Replace(" ", "")) != null) ? _mItems["MasterId".ToUpper().Replace(" ", "")].ToString() : "";
                ItemGroupInfo.Add(temp_1);
            }

            var data = new { server_key = NewDetails._mapi_key, client_key = acc_token, company_guid = comGuid, details = ItemGroupInfo.ToArray(), user_id = "12457898653" };
            try
            {
                response = go_to_server(_base_url + "put_item_group", JsonConvert.SerializeObject(data).ToString());
                JObject obj = JObject.Parse(response);
                var _mData = (JArray)obj["data"];
                checkResultstatus(_base_url + "put_item_group", obj["status"].ToString());
            }
            catch (Exception ex)
            {
                error("put_item_group " + ex.ToString());
            }
        }

        /// <summary>
        /// Clears the local item table, then sends the ITEMMASTER element: an array in batches of
        /// 200, or one object in a single request. setCompany also runs here; it stores finalResult
        /// and throws when the selected company cannot be found, before any item is sent.
        /// </summary>
        private void send_i(JObject _mXMLResult, string url)
        {
            // _mDBManipulation is null on an instance built with the parameterless constructor, so
            // this line needs the other constructor.
            if (_mDBManipulation.has_rows(Variables.tb_item))
            {
                _mDBManipulation.delete(Variables.tb_item);
            }

            JObject _mCompResult = setCompany(_mXMLResult);
            // A missing ITEMMASTER key throws NullReferenceException here, after the local table
            // has already been cleared.
            JToken temp = JToken.Parse(_mXMLResult["Item Master".ToUpper().Replace(" ", "")].ToString());

            if (temp is JArray)
            {
                JArray _mItemArray = JArray.Parse(temp.ToString());
                // Item batches always begin at index 0.
                import_items_array(0, _mItemArray);
            }
            else if (temp is JObject)
            {
                import_items_object((JObject)temp, url);
            }
        }

        /// <summary>
        /// Maps one item object and posts it to put_items_info; cont follows the reply's status or
        /// becomes 0 on failure. NAME is read without a presence test, so an item without it throws
        /// before the try.
        /// </summary>
        private void import_items_object(JObject _mItemArray, string url)
        {
            List<ItemModel> item = new List<ItemModel>();
            JObject _mItems = _mItemArray;
            ItemModel temp = new ItemModel();
            temp.item_name = _mItems["Name".ToUpper().Replace(" ", "")].ToString();
            temp.item_tax = (_mItems.Property("Tax".ToUpper().Replace(" ", "")) != null) ? _mItems["Tax".ToUpper().Replace(" ", "")].ToString() : "";
            temp.item_uom = (_mItems.Property("UOM".ToUpper().Replace(" ", "")) != null) ? _mItems["UOM".ToUpper().Replace(" ", "")].ToString() : "";
            temp.item_hsn_code = (_mItems.Property("HSN".ToUpper().Replace(" ", "")) != null) ? _mItems["HSN".ToUpper().Replace(" ", "")].ToString() : "";
            // Quantities keep only the text before the first space: "25 Nos" becomes "25", and a
            // value with no space is kept whole. Closing, PurcQty and Saleqty are cut this way;
            // PurcValue and SaleValue are not.
            temp.item_closing = (_mItems.Property("Closing".ToUpper().Replace(" ", "")) != null) ? _mItems["Closing".ToUpper().Replace(" ", "")].ToString().Contains(" ") ? _mItems["Closing".ToUpper().Replace(" ", "")].ToString().Split(' ')[0].ToString() : _mItems["Closing".ToUpper().Replace(" ", "")].ToString() : "";
            temp.item_group = (_mItems.Property("Group".ToUpper().Replace(" ", "")) != null) ? _mItems["Group".ToUpper().Replace(" ", "")].ToString() : "";
            temp.purc_qty = (_mItems.Property("PurcQty".ToUpper().Replace(" ", "")) != null) ? _mItems["PurcQty".ToUpper().Replace(" ", "")].ToString().Contains(" ") ? _mItems["PurcQty".ToUpper().Replace(" ", "")].ToString().Split(' ')[0].ToString() : _mItems["PurcQty".ToUpper().Replace(" ", "")].ToString() : "";
            temp.purc_value = (_mItems.Property("PurcValue".ToUpper().Replace(" ", "")) != null) ? _mItems["PurcValue".ToUpper().Replace(" ", "")].ToString() : "";
            temp.sale_qty = (_mItems.Property("Saleqty".ToUpper().Replace(" ", "")) != null) ? _mItems["Saleqty".ToUpper().Replace(" ", "")].ToString().Contains(" ") ? _mItems["Saleqty".ToUpper().Replace(" ", "")].ToString().Split(' ')[0].ToString() : _mItems["Saleqty".ToUpper().Replace(" ", "")].ToString() : "";
            temp.sale_value = (_mItems.Property("SaleValue".ToUpper().Replace(" ", "")) != null) ? _mItems["SaleValue".ToUpper().Replace(" ", "")].ToString() : "";
            temp.master_id = (_mItems.Property("MasterId".ToUpper().Replace(" ", "")) != null) ? _mItems["MasterId".ToUpper().Replace(" ", "")].ToString() : "";
            item.Add(temp);

            var data = new { server_key = NewDetails._mapi_key, client_key = acc_token, company_guid = comGuid, details = item.ToArray(), user_id = "12457898653" };

            try
            {
                response = go_to_server(_base_url + "put_items_info", JsonConvert.SerializeObject(data).ToString());
                JObject obj = JObject.Parse(response);
                var _mData = (JArray)obj["data"];
                checkResultstatus(_base_url + "put_items_info", obj["status"].ToString());
            }
            catch (Exception ex)
            {
                cont = 0;
                error("put_items_info " + ex.ToString());
            }
        }

        /// <summary>
        /// Batch sender for items, 200 per request. Example with 450 items: calls with 0, 200 and
        /// 400 send 200, 200 and 50, and the call with 450 sends nothing. An empty array sends
        /// nothing and leaves cont unchanged. Each call recurses before its checkResultstatus, so
        /// in a normal run cont ends with the first batch's status.
        /// </summary>
        private void import_items_array(int _index, JArray _mParseArray)
        {
            List<ItemModel> item = new List<ItemModel>();
            int _mLength = _mParseArray.Count;
            int _mDispInstances = 200;
            int _mDispLength = (_index + _mDispInstances > _mLength) ? _mLength : _index + _mDispInstances;

            // With _index equal to the length, _mDispLength is also the length, so the inner test
            // fails and the recursion ends.
            if (_index <= _mLength)
            {
                if (_index < _mDispLength)
                {
                    for (int j = _index; j < _mDispLength; j++)
                    {
                        // Empties the shared _mColumns map that send_company fills; the rows here
                        // are built as ItemModel objects instead.
                        _mColumns.Clear();
                        JObject _mItems = (JObject)_mParseArray[j];
                        ItemModel temp = new ItemModel();
                        // NAME has no presence test. A nameless item in the first batch throws out
                        // through send_i; in a later batch the previous call's catch takes it and
                        // sets cont to 0.
                        temp.item_name = _mItems["Name".ToUpper().Replace(" ", "")].ToString();
                        temp.item_tax = (_mItems.Property("Tax".ToUpper().Replace(" ", "")) != null) ? _mItems["Tax".ToUpper().Replace(" ", "")].ToString() : "";
                        temp.item_uom = (_mItems.Property("UOM".ToUpper().Replace(" ", "")) != null) ? _mItems["UOM".ToUpper().Replace(" ", "")].ToString() : "";
                        temp.item_hsn_code = (_mItems.Property("HSN".ToUpper().Replace(" ", "")) != null) ? _mItems["HSN".ToUpper().Replace(" ", "")].ToString() : "";
                        temp.item_closing = (_mItems.Property("Closing".ToUpper().Replace(" ", "")) != null) ? _mItems["Closing".ToUpper().Replace(" ", "")].ToString().Contains(" ") ? _mItems["Closing".ToUpper().Replace(" ", "")].ToString().Split(' ')[0].ToString() : _mItems["Closing".ToUpper().Replace(" ", "")].ToString() : "";
                        temp.item_group = (_mItems.Property("Group".ToUpper().Replace(" ", "")) != null) ? _mItems["Group".ToUpper().Replace(" ", "")].ToString() : "";
                        temp.purc_qty = (_mItems.Property("PurcQty".ToUpper().Replace(" ", "")) != null) ? _mItems["PurcQty".ToUpper().Replace(" ", "")].ToString().Contains(" ") ? _mItems["PurcQty".ToUpper().Replace(" ", "")].ToString().Split(' ')[0].ToString() : _mItems["PurcQty".ToUpper().Replace(" ", "")].ToString() : "";
                        temp.purc_value = (_mItems.Property("PurcValue".ToUpper().Replace(" ", "")) != null) ? _mItems["PurcValue".ToUpper().Replace(" ", "")].ToString() : "";
                        temp.sale_qty = (_mItems.Property("Saleqty".ToUpper().Replace(" ", "")) != null) ? _mItems["Saleqty".ToUpper().Replace(" ", "")].ToString().Contains(" ") ? _mItems["Saleqty".ToUpper().Replace(" ", "")].ToString().Split(' ')[0].ToString() : _mItems["Saleqty".ToUpper().Replace(" ", "")].ToString() : "";
                        temp.sale_value = (_mItems.Property("SaleValue".ToUpper().Replace(" ", "")) != null) ? _mItems["SaleValue".ToUpper().Replace(" ", "")].ToString() : "";
                        temp.master_id = (_mItems.Property("MasterId".ToUpper().Replace(" ", "")) != null) ? _mItems["MasterId".ToUpper().Replace(" ", "")].ToString() : "";
                        item.Add(temp);
                    }

                    var data = new { server_key = NewDetails._mapi_key, client_key = acc_token, company_guid = comGuid, details = item.ToArray(), user_id = "12457898653" };

                    try
                    {
                        response = go_to_server(_base_url + "put_items_info", JsonConvert.SerializeObject(data).ToString());
                        JObject obj = JObject.Parse(response);
                        var _mData = (JArray)obj["data"];

                        // The next batch starts where this one ended, so each index is sent
                        // exactly once in a run that does not fail.
                        import_items_array((_mDispLength), _mParseArray);
                        checkResultstatus(_base_url + "put_items_info", obj["status"].ToString());
                    }
                    catch (Exception ex)
                    {
                        cont = 0;
                        error("put_items_info " + ex.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Maps CREDITORGROUP into SCGroupInfo rows and posts them to url, setting cont from the
        /// reply or to 0 on failure. PARENT is copied as is here, without the U+0004 removal
        /// applied to debtor, stock item and trial balance groups.
        /// </summary>
        private void send_scg(JObject _mXMLResult, string url)
        {
            List<SCGroupInfo> SCGroupInfo = new List<SCGroupInfo>();

            // A missing CREDITORGROUP key throws NullReferenceException here, outside the try.
            JToken temp = JToken.Parse(_mXMLResult["Creditor Group".ToUpper().Replace(" ", "")].ToString());
            if (temp is JObject)
            {
                JObject _mObj = (JObject)temp;
                SCGroupInfo temp_1 = new SCGroupInfo();
                temp_1.name = (_mObj.Property("Name".ToUpper().Replace(" ", "")) != null) ? _mObj["Name".ToUpper().Replace(" ", "")].ToString() : "";
                temp_1.parent = (_mObj.Property("Parent".ToUpper().Replace(" ", "")) != null) ? _mObj["Parent".ToUpper().Replace(" ", "")].ToString() : "";
                temp_1.debit_turnover = (_mObj.Property("Dedit Turnover".ToUpper().Replace(" ", "")) != null) ? _mObj["Dedit Turnover".ToUpper().Replace(" ", "")].ToString() : "";
                temp_1.credit_turnover = (_mObj.Property("Credit Turnover".ToUpper().Replace(" ", "")) != null) ? _mObj["Credit Turnover".ToUpper().Replace(" ", "")].ToString() : "";
                temp_1.master_id = (_mObj.Property("MasterId".ToUpper().Replace(" ", "")) != null) ? _mObj["MasterId".ToUpper().Replace(" ", "")].ToString() : "";
                temp_1.closing_bal = (_mObj.Property("Closing Balance".ToUpper().Replace(" ", "")) != null) ? _mObj["Closing Balance".ToUpper().Replace(" ", "")].ToString() : "";
                temp_1.overdue = (_mObj.Property("Overdue".ToUpper().Replace(" ", "")) != null) ? _mObj["Overdue".ToUpper().Replace(" ", "")].ToString() : "";
                SCGroupInfo.Add(temp_1);
            }
            else if (temp is JArray)
            {
                // The array is parsed again from its text, giving a separate copy to iterate.
                JArray _mObjArray = JArray.Parse(temp.ToString());
                foreach (JObject _mObj in _mObjArray.Children<JObject>())
                {
                    SCGroupInfo temp_1 = new SCGroupInfo();
                    temp_1.name = (_mObj.Property("Name".ToUpper().Replace(" ", "")) != null) ? _mObj["Name".ToUpper().Replace(" ", "")].ToString() : "";
                    temp_1.parent = (_mObj.Property("Parent".ToUpper().Replace(" ", "")) != null) ? _mObj["Parent".ToUpper().Replace(" ", "")].ToString() : "";
                    temp_1.debit_turnover = (_mObj.Property("Dedit Turnover".ToUpper().Replace(" ", "")) != null) ? _mObj["Dedit Turnover".ToUpper().Replace(" ", "")].ToString() : "";
                    temp_1.credit_turnover = (_mObj.Property("Credit Turnover".ToUpper().Replace(" ", "")) != null) ? _mObj["Credit Turnover".ToUpper().Replace(" ", "")].ToString() : "";
                    temp_1.master_id = (_mObj.Property("MasterId".ToUpper().Replace(" ", "")) != null) ? _mObj["MasterId".ToUpper().Replace(" ", "")].ToString() : "";
                    temp_1.closing_bal = (_mObj.Property("Closing Balance".ToUpper().Replace(" ", "")) != null) ? _mObj["Closing Balance".ToUpper().Replace(" ", "")].ToString() : "";
                    temp_1.overdue = (_mObj.Property("Overdue".ToUpper().Replace(" ", "")) != null) ? _mObj["Overdue".ToUpper().Replace(" ", "")].ToString() : "";
                    SCGroupInfo.Add(temp_1);
                }
            }
            var data = new { server_key = NewDetails._mapi_key, client_key = acc_token, company_guid = comGuid, details = SCGroupInfo.ToArray(), user_id = "12457898653" };
            try
            {
                response = go_to_server(url, JsonConvert.SerializeObject(data).ToString());
                JObject obj = JObject.Parse(response);
                var _mData = (JArray)obj["data"];
                checkResultstatus(url, obj["status"].ToString());
            }
            catch (Exception ex)
            {
                cont = 0;
                error(url + " " + ex.ToString());
            }

        }

        /// <summary>
        /// Maps SUPPLIERS into Sundry_creditors rows and posts them to url, setting cont from the
        /// reply or to 0 on failure. NAME is read without a presence test, so a supplier without it
        /// throws NullReferenceException before the try; other missing keys become "".
        /// </summary>
        private void send_sc(JObject _mXMLResult, string url)
        {
            List<Sundry_creditors> Sundry_creditors = new List<Sundry_creditors>();

            JToken temp = JToken.Parse(_mXMLResult["Suppliers".ToUpper().Replace(" ", "")].ToString());
            if (temp is JObject)
            {
                JObject _mObj = (JObject)temp;
                Sundry_creditors temp_1 = new Sundry_creditors();
                temp_1.name = _mObj["Name".ToUpper().Replace(" ", "")].ToString();
                temp_1.group_name = (_mObj.Property("Group".ToUpper().Replace(" ", "")) != null) ? _mObj["Group".ToUpper().Replace(" ", "")].ToString() : "";
                temp_1.gst_no = (_mObj.Property("GSTIN".ToUpper().Replace(" ", "")) != null) ? _mObj["GSTIN".ToUpper().Replace(" ", "")].ToString() : "";
                // phone_lane takes PHONE and phone_mob takes MOBILE.
                temp_1.phone_lane = (_mObj.Property("Phone".ToUpper().Replace(" ", "")) != null) ? _mObj["Phone".ToUpper().Replace(" ", "")].ToString() : "";
                temp_1.phone_mob = (_mObj.Property("Mobile".ToUpper().Replace(" ", "")) != null) ? _mObj["Mobile".ToUpper().Replace(" ", "")].ToString() : "";
                temp_1.address = (_mObj.Property("Address".ToUpper().Replace(" ", "")) != null) ? _mObj["Address".ToUpper().Replace(" ", "")].ToString() : "";
                temp_1.contact_person = (_mObj.Property("Contact Person".ToUpper().Replace(" ", "")) != null) ? _mObj["Contact Person".ToUpper().Replace(" ", "")].ToString() : "";
                temp_1.closing_balance = (_mObj.Property("Closing Balance".ToUpper().Replace(" ", "")) != null) ? _mObj["Closing Balance".ToUpper().Replace(" ", "")].ToString() : "";
                temp_1.debit_turnover = (_mObj.Property("Dedit Turnover".ToUpper().Replace(" ", "")) != null) ? _mObj["Dedit Turnover".ToUpper().Replace(" ", "")].ToString() : "";
                temp_1.credit_turnover = (_mObj.Property("Credit Turnover".ToUpper().Replace(" ", "")) != null) ? _mObj["Credit Turnover".ToUpper().Replace(" ", "")].ToString() : "";
                temp_1.master_id = (_mObj.Property("MasterId".ToUpper().Replace(" ", "")) != null) ? _mObj["MasterId".ToUpper().Replace(" ", "")].ToString() : "";
                temp_1.overdue = (_mObj.Property("Overdue".ToUpper().Replace(" ", "")) != null) ? _mObj["Overdue".ToUpper().Replace(" ", "")].ToString() : "";
                temp_1.credit_days = (_mObj.Property("Credit days".ToUpper().Replace(" ", "")) != null) ? _mObj["Credit days".ToUpper().Replace(" ", "")].ToString() : "";
                temp_1.last_trans_date = (_mObj.Property("Last Trans date".ToUpper().Replace(" ", "")) != null) ? _mObj["Last Trans date".ToUpper().Replace(" ", "")].ToString() : "";
                Sundry_creditors.Add(temp_1);
            }
            else if (temp is JArray)
            {
                JArray _mObjArray = (JArray)temp;

                // Children<JObject>() skips array elements that are not objects.
                foreach (JObject _mObj in _mObjArray.Children<JObject>())
                {
                    Sundry_creditors temp_1 = new Sundry_creditors();
                    temp_1.name = _mObj["Name".ToUpper().Replace(" ", "")].ToString();
                    temp_1.group_name = (_mObj.Property("Group".ToUpper().Replace(" ", "")) != null) ? _mObj["Group".ToUpper().Replace(" ", "")].ToString() : "";
                    temp_1.gst_no = (_mObj.Property("GSTIN".ToUpper().Replace(" ", "")) != null) ? _mObj["GSTIN".ToUpper().Replace(" ", "")].ToString() : "";
                    temp_1.phone_lane = (_mObj.Property("Phone".ToUpper().Replace(" ", "")) != null) ? _mObj["Phone".ToUpper().Replace(" ", "")].ToString() : "";
                    temp_1.phone_mob = (_mObj.Property("Mobile".ToUpper().Replace(" ", "")) != null) ? _mObj["Mobile".ToUpper().Replace(" ", "")].ToString() : "";
                    temp_1.address = (_mObj.Property("Address".ToUpper().Replace(" ", "")) != null) ? _mObj["Address".ToUpper().Replace(" ", "")].ToString() : "";
                    temp_1.contact_person = (_mObj.Property("Contact Person".ToUpper().Replace(" ", "")) != null) ? _mObj["Contact Person".ToUpper().Replace(" ", "")].ToString() : "";
                    temp_1.closing_balance = (_mObj.Property("Closing Balance".ToUpper().Replace(" ", "")) != null) ? _mObj["Closing Balance".ToUpper().Replace(" ", "")].ToString() : "";
                    temp_1.debit_turnover = (_mObj.Property("Dedit Turnover".ToUpper().Replace(" ", "")) != null) ? _mObj["Dedit Turnover".ToUpper().Replace(" ", "")].ToString() : "";
                    temp_1.credit_turnover = (_mObj.Property("Credit Turnover".ToUpper().Replace(" ", "")) != null) ? _mObj["Credit Turnover".ToUpper().Replace(" ", "")].ToString() : "";
                    temp_1.master_id = (_mObj.Property("MasterId".ToUpper().Replace(" ", "")) != null) ? _mObj["MasterId".ToUpper().Replace(" ", "")].ToString() : "";
                    temp_1.overdue = (_mObj.Property("Overdue".ToUpper().Replace(" ", "")) != null) ? _mObj["Overdue".ToUpper().Replace(" ", "")].ToString() : "";
                    temp_1.credit_days = (_mObj.Property("Credit days".ToUpper().Replace(" ", "")) != null) ? _mObj["Credit days".ToUpper().Replace(" ", "")].ToString() : "";
                    temp_1.last_trans_date = (_mObj.Property("Last Trans date".ToUpper().Replace(" ", "")) != null) ? _mObj["Last Trans date".ToUpper().Replace(" ", "")].ToString() : "";
                    Sundry_creditors.Add(temp_1);
                }
            }
            // company_guid and user_id are sent the same way as in the other senders.
            var data = new { server_key = NewDetails._mapi_key, client_key = acc_token, details = Sundry_creditors.ToArray(), company_guid = comGuid, user_id = "12457898653" };

            try
            {
                response = go_to_server(url, JsonConvert.SerializeObject(data).ToString());
                JObject obj = JObject.Parse(response);
                var _mData = (JArray)obj["data"];
                checkResultstatus(url, obj["status"].ToString());

            }
            catch (Exception ex)
            {
                cont = 0;
                error(ex.ToString());
            }
        }
    }
}
