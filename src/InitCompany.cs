/*
 * Fetches the details of one company from a local HTTP service as XML, stores them in a SQLite
 * company table, and reports them to a remote JSON server. The constructor splits the binder
 * string into name, guid and number, and store_company is the entry point: it sets the port, then
 * calls send_company, which creates the table and calls set_company_xml. That method posts the
 * request through UseDeleteRequest, turns each company node into the column dictionary _mColumns
 * through helper.Encrypt and formatValues, and inserts or updates rows inside one dcb transaction.
 * It then asks the server for a company id through GetCompanyId and go_to_server, and posts the
 * stored details through postCompany. The fields cont, company_id, local_company_id, _mColumns and
 * dt_split_format are rewritten during a run, and store_company must run before UseDeleteRequest
 * because only it sets port_no. set_company_ODBC fills the same columns from an ODBC reader on
 * tally_con.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Odbc;
using System.Data.SQLite;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;

namespace SolveVan
{
    /// <summary>
    /// Each instance serves the one company named by its binder, and the fields below are
    /// overwritten while a fetch runs, so two fetches on one instance would share and overwrite the
    /// same state.
    /// </summary>
    class InitCompany
    {
        //DA1 declaration parts
        //DA1 ---- declare private field and properties ---- START
        //----------------- String datatypes --------------------
        string from_date = string.Empty;
        /// <summary>
        /// Together with from_date, this must be an exact yyyyMMdd string, because format_limit
        /// parses it with ParseExact and the parse error aborts the row loop in set_company_xml.
        /// </summary>
        string to_date = string.Empty;
        /// <summary>
        /// Kept exactly as passed in, with its " ~ " separators, before the constructor splits it.
        /// </summary>
        string binder = string.Empty;
        /// <summary>
        /// Left empty until store_company fills it from NewDetails.default_port_no(), and
        /// UseDeleteRequest puts it into the request URL.
        /// </summary>
        string port_no = string.Empty;
        string company = string.Empty;
        /// <summary>
        /// Second part of the binder, used with the lower-cased name to build db_name.
        /// </summary>
        string guid = string.Empty;
        string formal = string.Empty;
        string b_from = string.Empty;
        string b_to = string.Empty;
        /// <summary>
        /// Third part of the binder, the same text as formal, and passed to the fetch methods as
        /// the company number.
        /// </summary>
        string c_number = string.Empty;
        /// <summary>
        /// Overwritten by every read_from_xml_date call with the first symbol that
        /// NewDetails.get_symbols finds in the value, so its contents only hold for the value being
        /// parsed.
        /// </summary>
        string dt_split_format = "-";
        /// <summary>
        /// Stays "NEW" unless the update branch of set_company_xml gets an id from the server, and
        /// postCompany only runs when it differs from "NEW".
        /// </summary>
        public string company_id = "NEW";
        /// <summary>
        /// Row id of the company in the local table, taken from the matched row on update or from
        /// dcb.insert_id on insert.
        /// </summary>
        public string local_company_id = string.Empty;
        /// <summary>
        /// Stored in each company row and built in the constructor from guid plus the lower-cased
        /// company name.
        /// </summary>
        public string db_name = string.Empty;
        //----------------- String datatypes --------------------

        //--------------- List and Dictory declartions ---------
        List<string> fields; private readonly Dictionary<string, string> _mColumns;
        //--------------- List and Dictory declartions ---------

        //--------------- INT declaration ----------------
        int cont;
        //--------------- INT declaration ----------------

        //--------------- Database Manipulation -------------------
        DCBManipulation dcb;
        /// <summary>
        /// Created in the constructor with a key from NewDetails.generate_key(), and encrypts every
        /// stored value and decrypts values read back from the table.
        /// </summary>
        CRHelper helper;
        /// <summary>
        /// Must be an open connection before set_company_ODBC runs, since that method calls
        /// CreateCommand on it directly.
        /// </summary>
        OdbcConnection tally_con;
        /// <summary>
        /// Written into every row as JSON by setup_time.
        /// </summary>
        TimeZoneInfo u_time;
        //--------------- Database Manipulation -------------------
        //DA1 ---- declare private field and properties ---- END

        //DA2 Default Constructor initiated from Interactive Class ---- START
        //----------- initiated from Local Data Transfer-Interactive class DA1 --------
        public InitCompany(string from_date, string to_date, string binder, TimeZoneInfo u_time)
        {
            // The binder must hold at least three parts split by " ~ ", or the index reads below
            // throw IndexOutOfRangeException. For example, "Shop ~ g1 ~ 7" becomes "Shop=g1=7", so
            // company is "Shop", guid is "g1", and formal and c_number are both "7".
            _mColumns = new Dictionary<string, string>();
            this.from_date = from_date;
            this.to_date = to_date;
            this.binder = binder;
            // Only the parameter is rewritten here; the field keeps the raw text because it was
            // assigned on the line above.
            binder = binder.Replace(" ~ ", "=");
            // Splitting on '=' also splits any '=' inside the company name, which would move the
            // guid and number to later indexes.
            string[] split = binder.Split('=');
            company = split[0];
            guid = split[1];
            formal = split[2];
            c_number = split[2];
            // db_name is later encrypted and saved in the company row.
            db_name = NewDetails.remove_special(guid + company.ToLower());
            this.u_time = u_time;
            dcb = new DCBManipulation();
            // The helper's key is fixed for the lifetime of this instance, so values encrypted
            // during one run are decrypted with the same key later in that run.
            helper = new CRHelper(NewDetails.generate_key());
        } //----------- initiated from Local Data Transfer-Interactive class DA1 --------
        //DA2 Default Constructor initiated from Interactive Class ---- END


        //DA3 CONNECT METHODS ON FLY USAGE ================ START
        public bool connect_cpy(string arg)
        {
            // Returns whatever dcb.connectDB reports for the given argument; the connection this
            // opens is the one that store_company closes at the end.
            return dcb.connectDB(arg);
        }

        //DA3 CONNECT METHODS ON FLY USAGE ================ END

        //DA4 public side method to access Company informations ---- START
        public int store_company() {
            // Set first because every later UseDeleteRequest call builds its URL from port_no.
            port_no = NewDetails.default_port_no();
            error(company + " is started its work ", company);
            try
            {
                //DA4.1 Performing Company job ---- START
                cont = send_company();
                //DA4.1 Performing Company job ---- END
            }
            catch (Exception e)
            {
                // send_company handles its own errors, so this only logs an exception raised
                // outside its try block; cont then keeps its previous value.
                error("ERROR REQUEST FOUND AT COMPANY CAUSING " + e.Message.ToUpper(), company);
            }

            // Logged whether or not the fetch succeeded, since the catch above does not return.
            error(company + " is done its work ", company);
            // The database is closed after every run, even a failed one, so the next run needs a
            // new connect_cpy call.
            try
            {
                //DA4.2 closing FLE DB connection ---- START
                dcb.closeDB();
                //DA4.2 closing FLE DB connection ---- END

            }
            catch (Exception e)
            {
                error("ERROR AT DB CLOSE CAUSEING " + e.Message, company);
                // A close failure overrides the fetch result, so the caller gets 2 even after rows
                // were stored.
                cont = 2;
            }
            // The clear-log request goes through the same local endpoint; its response is ignored,
            // and on failure only a log line is written.
            UseDeleteRequest("Log Delete", TallyXmlRequest.clear_tallyhttp_log());
            // Returns what send_company gave (1 when a row was inserted or updated, 0 when nothing
            // was stored, 2 when table setup failed), unless the close step set 2.
            return cont;
       } //DA4 public side method to access Company informations ---- END

        //DA5 Invocking Server request controller - main process --------- START
        internal string go_to_server(string url, string parse_me)
        {
            // Only WebException is caught, so other exceptions, such as an invalid URL, reach the
            // caller.
            try
            {
                //------Latest Server Request Without Certificate »»»»»»»»»»»»»» START
                ServicePointManager.Expect100Continue = true;
                // ServicePointManager settings are static, so these values apply to every later
                // request made in the process, including the local ones.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.ContentType = "application/json";
                request.Method = "POST";
                // The body is written and the request stream closed before GetResponse, which the
                // request needs to send a POST body.
                using (var streamWriter = new StreamWriter(request.GetRequestStream()))
                {
                    streamWriter.Write(parse_me);
                    streamWriter.Flush();
                    streamWriter.Close();
                }

                // GetResponse throws WebException for error status codes, so a server error ends
                // up in the catch instead of returning a body.
                var httpResponse = (HttpWebResponse)request.GetResponse();
                using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
                {
                    return streamReader.ReadToEnd().ToString();
                }
                //------Latest Server Request Without Certificate »»»»»»»»»»»»»» END
            }
            catch (WebException e)
            {
                //DA5.1 Error occurred with Server =========
                error("ERROR AT FETCHING RESPONSE FROM SERVER " + e.ToString(), url.Replace("" + URLs.base_url, "").Replace("/", "").ToUpper());
                // The exception text is returned in place of a body; it does not start with "{",
                // so callers that check for JSON reject it.
                return e.ToString();
                //DA5.1 Error occurred with Server ==========
            }
        } //DA5 Invocking Server request controller - main process ---------------- END

        //DA6 Send and Get CompanyID from Server -------START
        private string GetCompanyId(string cmp_company, string cmp_guid, string cmp_masterid)
        {
            // Stays empty when the reply is empty or not JSON, so callers can get "", "NEW" or a
            // real id.
            string companyid = string.Empty;
            JObject jCmp = new JObject();
            // The server receives plain, decrypted name, guid and master id, since the caller
            // decrypts them before calling.
            jCmp["access_token"] = NewDetails.admin_access();
            jCmp["name"] = cmp_company;
            jCmp["guid"] = cmp_guid;
            jCmp["master_id"] = cmp_masterid;

            //------------------------------------------------
            string jResult = go_to_server(URLs.get_company_id, JsonConvert.SerializeObject(jCmp));
            if (jResult != "" && jResult.StartsWith("{"))
            {
                JObject g_result = JObject.Parse(jResult);
                // A reply without a status field makes this cast throw, and the exception goes to
                // the caller's catch.
                if ((bool)g_result["status"])
                {
                    // The id comes from data.id in the JSON reply; for example,
                    // {"status":true,"data":{"id":12}} yields "12".
                    companyid = g_result["data"]["id"].ToString();
                    error(cmp_company, "COMPANY ID RECEIVED : " + companyid);
                }
                else
                {
                    // "NEW" marks a company the server does not know, and it blocks the later
                    // postCompany call.
                    companyid = "NEW";
                    error(cmp_company, "COMPANY ID NOT RECEIVED");
                }
            }
            return companyid;
        }

        //DA6 Send and Get CompanyID from Server --------END

        //Main process of sending Company Information ---------- START
        private int send_company()
        {
            // 0 means no row was stored, 1 means set_company_xml reported a stored row, and 2
            // means table setup threw.
            int send_status = 0;

            try
            {
                dcb.create_table(DBTable.companies);
                //--PRAGMA Method to check for specific column in sqlite is already exists ----------
                List<String> col_company = new List<string>();
                setup_pragma(col_company, Variables.tb_company);
                _mColumns.Clear();
                // set_company_xml catches its own exceptions and returns 0 on failure, so a failed
                // fetch still gives status 0 here, not 2.
                int pull_state = set_company_xml(from_date, to_date, company, c_number, guid);
                if (pull_state > 0)
                {
                    send_status = 1;
                }
                error(company + " fetched company details",company);
            }

            catch (Exception e)
            {
                // cont is set to 0 here, but store_company replaces it with the returned 2.
                send_status = 2;
                cont = 0;
                error("ERROR AT COMPANY FETCHING " + e.Message,company);
            }
            return send_status;
        }

        //Main process of sending Company Information ---------- END

        //Main ODBC XML request for Fetching --------------- START
        //Gets COMPANY details as XML request as per company Start date and End date --- START
        private int set_company_xml(string book_from, string book_to, string company, string c_number, string guid)
        {
            // Holds the return value of the last insert or update, so with several company nodes
            // only the last one decides the result.
            int cmpStatus = 0;
            try
            {
                // The request XML is built by TallyXmlRequest.build_company from the company name
                // and the two book dates.
                string _request = TallyXmlRequest.build_company(company, book_from, book_to);
                // UseDeleteRequest either returns the service reply or a fixed RESPONSE/LINEERROR
                // document, both of which start with "<".
                string mRequest = UseDeleteRequest("Company", _request);
                if (mRequest != "" && mRequest.StartsWith("<"))
                {
                    // Drops the "UDF:" prefix from tags, so "<UDF:X>" becomes "<X>".
                    mRequest = mRequest.Contains("UDF:") ? mRequest.Replace("UDF:", "") : mRequest;
                    string match_string = @"<(\/)?\w+:";
                    // Every match of "<" or "</" followed by a word and a colon is replaced by an
                    // empty string, and the angle bracket and slash go with it.
                    mRequest = Regex.Replace(mRequest, match_string, string.Empty, RegexOptions.Compiled);
                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(mRequest);
                    // The fallback error document has root RESPONSE, so it fails this test and
                    // only the "Unable to get response" message is logged.
                    if (doc.FirstChild.Name == "ENVELOPE")
                    {
                        // The inner XML of DATA is loaded as its own document, so it must have
                        // exactly one root element, whose children are the company nodes.
                        string body_data = doc["ENVELOPE"]["BODY"]["DATA"].InnerXml;
                        XmlDocument dtCompany = new XmlDocument();
                        dtCompany.LoadXml(body_data);
                        XmlElement root = dtCompany.DocumentElement;
                        int rootCount = root.ChildNodes.Count;
                        if (rootCount > 0)
                        {
                            //Read Each Child nodes with their COMPANY INDEX --------------- START
                            dcb.begin_transaction(); //BEGIN	
                            // One table row is written per child node of the DATA root.
                            for (int i = 0; i < rootCount; ++i)
                            {
                                // Clearing is needed on every pass because Dictionary.Add throws
                                // on a key already present from the previous company.
                                _mColumns.Clear();
                                XmlNode child = root.ChildNodes[i];
                                
                                // Each value is read as text, encrypted, then turned into a quoted
                                // SQL literal by formatValues, so the dictionary holds
                                // ready-to-use SQL values.
                                _mColumns.Add(Variables.company_name, formatValues(helper.Encrypt(read_from_xml_text(child, "NAME"))));
                                _mColumns.Add(Variables.basic_name, formatValues(helper.Encrypt(read_from_xml_text(child, "BASICCOMPANYFORMALNAME"))));
                                _mColumns.Add(Variables.gst_no, formatValues(helper.Encrypt(read_from_xml_text(child, "COMPANYGST"))));
                                _mColumns.Add(Variables.corporateidentityno, formatValues(helper.Encrypt(read_from_xml_text(child, "CORPORATEIDENTITYNO"))));
                                _mColumns.Add(Variables.add_1, formatValues(helper.Encrypt(read_from_xml_text(child, "_ADDRESS1"))));
                                _mColumns.Add(Variables.add_2, formatValues(helper.Encrypt(read_from_xml_text(child, "_ADDRESS2"))));
                                _mColumns.Add(Variables.add_3, formatValues(helper.Encrypt(read_from_xml_text(child, "_ADDRESS3"))));
                                _mColumns.Add(Variables.add_4, formatValues(helper.Encrypt(read_from_xml_text(child, "_ADDRESS4"))));
                                _mColumns.Add(Variables.add_5, formatValues(helper.Encrypt(read_from_xml_text(child, "_ADDRESS5"))));
                                _mColumns.Add(Variables.cur_name, formatValues(helper.Encrypt(read_from_xml_text(child, "MAILINGNAME"))));
                                _mColumns.Add(Variables.cur_symbol, formatValues(helper.Encrypt(read_from_xml_text(child, "CURRENCYNAME"))));
                                _mColumns.Add(Variables.comp_state, formatValues(helper.Encrypt(read_from_xml_text(child, "STATENAME"))));
                                // read_from_xml_date turns an eight-digit yyyyMMdd value into
                                // yyyy-MM-dd, and returns the raw text when parsing fails.
                                _mColumns.Add(Variables.last_trans_date, formatValues(helper.Encrypt(read_from_xml_date(child, "LASTVOUCHERDATE", "yyyyMMdd"))));
                                _mColumns.Add(Variables.email, formatValues(helper.Encrypt(read_from_xml_text(child, "EMAIL"))));
                                _mColumns.Add(Variables.website, formatValues(helper.Encrypt(read_from_xml_text(child, "WEBSITE"))));
                                _mColumns.Add(Variables.phone_no, formatValues(helper.Encrypt(read_from_xml_text(child, "PHONENUMBER"))));
                                _mColumns.Add(Variables.mobile_no, formatValues(helper.Encrypt(read_from_xml_text(child, "MOBILENUMER"))));
                                // Stored as "1" when the node reads "yes" in any letter case, and
                                // "0" otherwise, including when the node is missing.
                                _mColumns.Add(Variables.is_inventory, formatValues(helper.Encrypt(read_from_xml_bool_int(child, "ISINVENTORYON"))));
                                // These three amounts go through NewDetails.remove_multi_currency
                                // before encryption.
                                _mColumns.Add(Variables.closing_profit, formatValues(helper.Encrypt(NewDetails.remove_multi_currency(read_from_xml_text(child, "CLOSINGPROFIT")))));
                                _mColumns.Add(Variables.cash_in_flow, formatValues(helper.Encrypt(NewDetails.remove_multi_currency(read_from_xml_text(child, "CASHINFLOW")))));
                                _mColumns.Add(Variables.cash_out_flow, formatValues(helper.Encrypt(NewDetails.remove_multi_currency(read_from_xml_text(child, "CASHOUTFLOW")))));
                                _mColumns.Add(Variables.from_date, formatValues(helper.Encrypt(read_from_xml_date(child, "BOOKSFROM", "yyyyMMdd"))));
                                // The book range comes from the constructor's dates, not from the
                                // XML, and a date not in yyyyMMdd form throws here and ends the
                                // whole loop.
                                _mColumns.Add(Variables.books_from, formatValues(helper.Encrypt(format_limit(book_from))));
                                _mColumns.Add(Variables.books_to, formatValues(helper.Encrypt(format_limit(book_to))));
                                _mColumns.Add(Variables.country, formatValues(helper.Encrypt(read_from_xml_text(child, "COUNTRYNAME"))));
                                _mColumns.Add(Variables.pincode, formatValues(helper.Encrypt(read_from_xml_text(child, "PINCODE"))));
                                _mColumns.Add(Variables.vch_master, formatValues(helper.Encrypt(read_from_xml_text(child, "CMPVCHID"))));
                                _mColumns.Add(Variables.vch_alter, formatValues(helper.Encrypt(read_from_xml_text(child, "ALTVCHID"))));
                                _mColumns.Add(Variables.ledger_alter, formatValues(helper.Encrypt(read_from_xml_text(child, "ALTMSTID"))));
                                _mColumns.Add(Variables.version, formatValues(helper.Encrypt(NewDetails.get_current_version())));
                                // Every stored company row is flagged with an encrypted "1".
                                _mColumns.Add(Variables.is_upadated, formatValues(helper.Encrypt("1")));
                                _mColumns.Add(Variables.tz_info, formatValues(helper.Encrypt(setup_time(u_time))));
                                _mColumns.Add(Variables.db_name, formatValues(helper.Encrypt(db_name)));
                                //Read Each Child nodes with their COMPANY INDEX --------------- END

                                //Checking in Ofle DB and insert update----------- START START
                                JObject jCmp = new JObject();
                                // The lookup key is guid plus company number, encrypted and quoted
                                // the same way as the stored values, so matching depends on
                                // Encrypt giving the same output for the same input.
                                jCmp[Variables.guid] = formatValues(helper.Encrypt(read_from_xml_text(child, "GUID")));
                                jCmp[Variables.master_id] = formatValues(helper.Encrypt(read_from_xml_text(child, "COMPANYNUMBER")));
                                // get_where decides between updating an existing row and inserting
                                // a new one.
                                if (dcb.get_where(Variables.tb_company, jCmp))
                                {
                                    // The guid and master id are encrypted again and their single
                                    // quotes doubled, so the WHERE clause compares against the
                                    // stored encrypted text.
                                    string company_query = $"SELECT id,company_name,guid,master_id FROM {Variables.tb_company} "
                                        + $"WHERE guid='"+ helper.Encrypt(read_from_xml_text(child, "GUID")).Replace("'", "''") + "' AND master_id='"+ helper.Encrypt(read_from_xml_text(child, "COMPANYNUMBER")).Replace("'", "''") +"'";
                                    using (SQLiteDataReader reader = dcb.execute_query(company_query))
                                    {
                                        if (reader.HasRows)
                                        {
                                            // When several rows match, the ids left in place are
                                            // those of the last row read.
                                            while (reader.Read())
                                            {
                                                // GetCompanyId is only reached for companies already
                                                // in the table, so a first-time insert leaves
                                                // company_id as it was.
                                                local_company_id = reader["id"].ToString();
                                                //-------------SEND_COMPANY_NAME_ID---------
                                                company_id = GetCompanyId(helper.Decrypt(reader["company_name"].ToString()), helper.Decrypt(reader["guid"].ToString()), helper.Decrypt(reader["master_id"].ToString()));
                                            }
                                        }
                                    }
                                    
                                    // The modified time is added only on update, in the
                                    // "yyyy-MM-dd HH-mm-ss" form with dashes in the time part,
                                    // such as "14-05-09" for 2:05:09 pm.
                                    _mColumns.Add(Variables.m_time, formatValues(DateTime.Now.ToString("yyyy-MM-dd HH-mm-ss")));
                                    // Rows are matched by the same guid and master id literals
                                    // used in the lookup.
                                    cmpStatus = dcb.update(Variables.tb_company, _mColumns, jCmp);
                                }
                                else
                                {
                                    // guid and master_id are only added on insert, since an update
                                    // leaves the key columns as they are.
                                    _mColumns.Add(Variables.guid, formatValues(helper.Encrypt(read_from_xml_text(child, "GUID"))));
                                    _mColumns.Add(Variables.master_id, formatValues(helper.Encrypt(read_from_xml_text(child, "COMPANYNUMBER"))));
                                    _mColumns.Add(Variables.c_time, formatValues(DateTime.Now.ToString("yyyy-MM-dd HH-mm-ss")));
                                    // The id must be read right after the insert, before any other
                                    // insert on the connection changes it.
                                    cmpStatus = dcb.insert(Variables.tb_company, _mColumns);
                                    // dcb.insert_id returns the id of the row just inserted.
                                    local_company_id = dcb.insert_id(Variables.tb_company);
                                    // Stores the new row's own id, encrypted, in unique_id, using
                                    // a second update keyed by guid and master id.
                                    dcb.update(Variables.tb_company, new Dictionary<string, string> { { Variables.unique_id, formatValues(helper.Encrypt(local_company_id)) } }, jCmp);
                                }
                                //Checking in Ofle DB and insert update----------- START END
                            }
                            // Committed once after the loop; an exception inside the loop skips
                            // this commit and jumps to the catch.
                            dcb.commit(); //END END
                            // Only the last row's status is tested, and cont becomes 1, though
                            // send_company's return value replaces it in store_company.
                            if (cmpStatus > 0)
                            {
                                //-------------POST_COMPANY_DETAILS_UPDATES---------
                                
                                cont = 1;
                                // Logged for every stored result, before any server post.
                                error(company + " Company Main Inserted", company);
                                // After a first-time insert company_id is still "NEW", so nothing
                                // is posted until a later run takes the update branch.
                                if (company_id != "NEW") {
                                    // The token and company id are passed in a JObject that
                                    // postCompany copies into its request.
                                    JObject jlst_id = new JObject();
                                    jlst_id["access_token"] = NewDetails.admin_access();
                                    jlst_id["company_id"] = company_id;
                                    // The same dcb connection and the local row id are handed to
                                    // the post builder.
                                    postCompany(dcb, jlst_id, local_company_id);
                                }
                            }
                            else{
                                // Reached when the last insert or update returned zero or less.
                                error(company + " Companies are not inserted", company);
                            }
                        }
                    }
                    else
                    {
                        // Reached for the fallback LINEERROR document and any reply whose first
                        // node is not ENVELOPE.
                        error("Unable to the get response from Tally", company);
                    }
                }
            }
            catch (Exception e)
            {
                //Catch Block Error Handling ---------- START
                error("ERROR AT GETTING PRIMARY COMPANY INFO CAUSING " + e.ToString(), company);
                //Catch Block Error Handling ---------- END
            }
            // Returns 0 when the reply was not XML, had no company nodes, or any step threw.
            return cmpStatus;
        }
        //Gets COMPANY details as XML request as per company Start date and End date --- END

        private void postCompany(DCBManipulation manipulation, JObject jo_lst_id, string local_company_id) {
            // All failures, including network and JSON errors, are logged and end here, so the
            // caller never sees an exception.
            try {
                //-------------POST_COMPANY_UPDATE_GET_RESPONSE---------
                //--------convert dbresults to json on group by company age
                //--------- server url post
                SolveVan.PostObjects.PostCompanyObjectsUpdate post_cmp = new PostObjects.PostCompanyObjectsUpdate(manipulation, local_company_id);
                // The array of records to send comes from PostCompanyObjectsUpdate, built over the
                // same connection and local company id.
                JArray jPCmp = post_cmp.generate_post_company();
                // An empty array means nothing is sent to the server.
                if (jPCmp.Count() > 0) {
                    JObject jcmp_result = new JObject();
                    jcmp_result["access_token"] = jo_lst_id["access_token"];
                    jcmp_result["company_id"] = jo_lst_id["company_id"];
                    jcmp_result["params"] = jPCmp;
                    // The body carries access_token, company_id and the records under "params".
                    string jresult = go_to_server(URLs.post_company, JsonConvert.SerializeObject(jcmp_result));
                    // A JSON reply with status false is not logged, while a reply that is not
                    // JSON, such as the exception text from go_to_server, is logged as a server
                    // error.
                    if (jresult != "" && jresult.StartsWith("{")) {
                        JObject g_result = JObject.Parse(jresult);
                        // A JSON reply without a status field makes this cast throw, and the catch
                        // below logs it.
                        if ((bool)g_result["status"])
                        {
                            //DA2.2 When true then update
                            error("POST COMPANY", "SUCCESS: UPDATED COMPANY DETAILS");
                        }
                    }
                    else
                    {
                        //DA2.2 When false or error then server when update value
                        error("POST COMPANY", "SERVER ERROR RECEIVED");
                    }
                }
                else
                {
                    // Logged when the builder returned no records.
                    error("POST COMPANY", "NO RECORD TO UPDATE");
                }
            }
            catch (Exception e) {
                // The full exception text is logged with "POST COMPANY" as the tag.
                error("POST COMPANY", e.ToString());
            }
        }

        /// <summary>
        /// Reads the text of the first child that matches the XPath v relative to mXml, and returns
        /// "" when there is none.
        /// </summary>
        private string read_from_xml_text(XmlNode mXml, string v)
        {
            // Callers rely on getting "" rather than null for missing nodes, since formatValues
            // and the parsers call string methods on the result.
            string value = "";
            if (mXml.SelectSingleNode(v) != null)
            {
                value = mXml.SelectSingleNode(v).InnerText;
                value = (value != null) ? value : "";
                // Removes only one leading space and only from values longer than one character,
                // so "  ABC" becomes " ABC" and a lone " " stays as it is.
                if (value != "" && value.StartsWith(" ") && value.Length > 1) //remove first space from value
                {
                    value = value.Substring(1);
                } 
            }
            return value;
        }
        /// <summary>
        /// Returns yyyy-MM-dd text when the value matches format, the raw text when parsing fails,
        /// and "" when the node is missing or empty.
        /// </summary>
        private string read_from_xml_date(XmlNode mXml, string v, string format = "yyyyMMdd")
        {
            // The text is read first, so a missing node gives "" and skips parsing entirely.
            string value = read_from_xml_text(mXml, v);
            try
            {
                // Uses only the first symbol that NewDetails.get_symbols finds, and stores it in
                // the shared field for the separator swap below.
                dt_split_format = NewDetails.get_symbols(value);
                if (dt_split_format != "") {
                    // Keeps the first character, so a string of several symbols is cut down to one
                    // separator.
                    dt_split_format = dt_split_format.ToCharArray()[0].ToString();
                }
                
                if (value != "")
                {
                    // Only formats that contain "-" are changed, so the default "yyyyMMdd" is
                    // never rewritten here.
                    if (value.Contains(dt_split_format) && format != "" && format.Contains("-"))
                    {
                        format = format.Replace("-", dt_split_format);
                    }
                    // InvariantCulture makes the parse independent of the machine's regional
                    // settings; for example, eight digits in yyyyMMdd form come out with dashes
                    // between year, month and day.
                    value = DateTime.ParseExact(value, format, CultureInfo.InvariantCulture).ToString("yyyy-MM-dd");
                }
            }
            catch (Exception c)
            {
                // A failed parse is logged, and the unparsed text still goes on to be stored.
                error("ERROR WHILE CONVERTING DATE FORMAT FROM " + value + " CAUSING " + c.ToString(), company);
            }
            return value;
        }
        /// <summary>
        /// Maps "yes" in any letter case to "1", and any other text, including a missing node, to
        /// "0".
        /// </summary>
        private string read_from_xml_bool_int(XmlNode mXml, string v)
        {
            string value = read_from_xml_text(mXml, v);
            int return_value = ((value != "") && value.ToLower() == "yes") ? 1 : 0;
            return return_value.ToString();
        }

        //Fetch Company details through Tally ODBC API -------- START
        private int set_company_ODBC(string book_from, string book_to, string company, string c_number, string guid)
        {
            // As in set_company_xml, this keeps the status of the last insert or update.
            int cmpStatus = 0;
            try
            {
                //setup query and fetch and close-------- START
                OdbcCommand _mCommand = tally_con.CreateCommand();
                // Field names start with "$", and setOdbcValues looks them up later by the names
                // the reader reports.
                string query = "";
                query = "SELECT $Name, $BasicCompanyFormalName,$guid,$CompanyNumber,"
                            + "$GSTRegNumber:TaxUnit:($ExciseUnitName:Company:$Name) as gstin,"
                            + "$BOOKSFROM,$STARTINGFROM,"
                            + "$_Address1, $_Address2, $_Address3, $_Address4, $_Address5,$PinCode,"
                            + "$StateName,$CountryName,$CurrencyName, $FormalName,$LASTVOUCHERDATE,$email,$website,$phonenumber,$mobilenumbers,$IncomeTaxNumber,$IsInventoryOn$isgston,"
                            + "$ClosingProfit,$CashInFlow,$CashOutFlow,"
                            + "$CmpVchid,$AltvchId,$altMstId "
                            + "FROM ";

                // NewDetails.query_builder adds the source after FROM, based on the company name
                // and "Company".
                query = NewDetails.query_builder(query, company, "Company");
                // The company number goes in unquoted while the guid is quoted with its single
                // quotes doubled, and a null guid is treated as "".
                query = query + " WHERE $CompanyNumber = " + c_number + " AND $Guid = '" + (guid ?? "").Replace("'", "''") + "' ";
                _mCommand.CommandText = query;
                // The reader is closed at the end of the try block; when an exception is thrown
                // earlier, the close below is skipped.
                OdbcDataReader _mRead = _mCommand.ExecuteReader();
                
                //setup query and fetch and close-------- END

                if (_mRead.HasRows)
                {
                    //---------------------//----------------------
                    //Find data reader fields ----------------- START
                    fields = find_fields(_mRead);
                    //Find data reader fields ----------------- END
                    //---------------------//----------------------
                    dcb.begin_transaction();
                    // Each reader row becomes one insert or update, all inside one transaction.
                    while (_mRead.Read())
                    {
                        //Prepares column and Checks for Existance Update or Insertion
                        _mColumns.Clear();
                        //Prepares column and Checks for Existance Update or Insertion
                        _mColumns.Add(Variables.company_name, formatValues(helper.Encrypt(setOdbcValues(_mRead, "$Name"))));
                        // setOdbcValues returns "" for any key the reader did not report, so
                        // missing fields are stored as encrypted empty strings.
                        _mColumns.Add(Variables.basic_name, formatValues(helper.Encrypt(setOdbcValues(_mRead, "$BasicCompanyFormalName"))));
                        _mColumns.Add(Variables.add_1, formatValues(helper.Encrypt(setOdbcValues(_mRead, "$_Address1"))));
                        _mColumns.Add(Variables.add_2, formatValues(helper.Encrypt(setOdbcValues(_mRead, "$_Address2"))));
                        _mColumns.Add(Variables.add_3, formatValues(helper.Encrypt(setOdbcValues(_mRead, "$_Address3"))));
                        _mColumns.Add(Variables.add_4, formatValues(helper.Encrypt(setOdbcValues(_mRead, "$_Address4"))));
                        _mColumns.Add(Variables.add_5, formatValues(helper.Encrypt(setOdbcValues(_mRead, "$_Address5"))));
                        _mColumns.Add(Variables.gst_no, formatValues(helper.Encrypt(setOdbcValues(_mRead, "$gstin"))));
                        // The empty key matches no reported column name, so this column always
                        // gets the encrypted empty string.
                        _mColumns.Add(Variables.cur_name, formatValues(helper.Encrypt(setOdbcValues(_mRead, ""))));
                        _mColumns.Add(Variables.cur_symbol, formatValues(helper.Encrypt(setOdbcValues(_mRead, "$CurrencyName"))));
                        _mColumns.Add(Variables.comp_state, formatValues(helper.Encrypt(setOdbcValues(_mRead, "$StateName"))));
                        // Dates here are parsed with the current culture's short date plus long
                        // time pattern, unlike the XML path's yyyyMMdd format.
                        _mColumns.Add(Variables.last_trans_date, formatValues(helper.Encrypt(formatOdbcDate("", _mRead, "$LASTVOUCHERDATE"))));
                        _mColumns.Add(Variables.email, formatValues(helper.Encrypt(setOdbcValues(_mRead, "$email"))));
                        _mColumns.Add(Variables.website, formatValues(helper.Encrypt(setOdbcValues(_mRead, "$website"))));
                        _mColumns.Add(Variables.phone_no, formatValues(helper.Encrypt(setOdbcValues(_mRead, "$phonenumber"))));
                        _mColumns.Add(Variables.mobile_no, formatValues(helper.Encrypt(setOdbcValues(_mRead, "$mobilenumbers"))));
                        // Unlike the XML path, the raw field text is stored here without being
                        // turned into 1 or 0.
                        _mColumns.Add(Variables.is_inventory, formatValues(helper.Encrypt(setOdbcValues(_mRead, "$IsInventoryOn"))));
                        _mColumns.Add(Variables.closing_profit, formatValues(helper.Encrypt(NewDetails.remove_multi_currency(setOdbcValues(_mRead, "$ClosingProfit")))));
                        _mColumns.Add(Variables.cash_in_flow, formatValues(helper.Encrypt(NewDetails.remove_multi_currency(setOdbcValues(_mRead, "$CashInFlow")))));
                        _mColumns.Add(Variables.cash_out_flow, formatValues(helper.Encrypt(NewDetails.remove_multi_currency(setOdbcValues(_mRead, "$CashOutFlow")))));
                        _mColumns.Add(Variables.from_date, formatValues(helper.Encrypt(formatOdbcDate("", _mRead, "$STARTINGFROM"))));
                        _mColumns.Add(Variables.books_from, formatValues(helper.Encrypt(format_limit(book_from))));
                        _mColumns.Add(Variables.books_to, formatValues(helper.Encrypt(format_limit(book_to))));
                        _mColumns.Add(Variables.country, formatValues(helper.Encrypt(setOdbcValues(_mRead, "$CountryName"))));
                        _mColumns.Add(Variables.pincode, formatValues(helper.Encrypt(setOdbcValues(_mRead, "$PinCode"))));
                        _mColumns.Add(Variables.vch_master, formatValues(helper.Encrypt(setOdbcValues(_mRead, "$CmpVchid"))));
                        _mColumns.Add(Variables.vch_alter, formatValues(helper.Encrypt(setOdbcValues(_mRead, "$AltvchId"))));
                        _mColumns.Add(Variables.ledger_alter, formatValues(helper.Encrypt(setOdbcValues(_mRead, "$altMstId"))));
                        _mColumns.Add(Variables.version, formatValues(helper.Encrypt(NewDetails.get_current_version())));
                        _mColumns.Add(Variables.is_upadated, formatValues(helper.Encrypt("1")));
                        // Unlike set_company_xml, this path does not add db_name, GetCompanyId or
                        // unique_id.
                        _mColumns.Add(Variables.tz_info, formatValues(helper.Encrypt(setup_time(u_time))));
                        //Prepares column and Checks for Existance Update or Insertion

                        //Insertion and Update in FLE --------- START
                        JObject jCmp = new JObject();
                        // The match key is built the same way as in the XML path, so rows written
                        // by either path are found by the other.
                        jCmp[Variables.guid] = formatValues(helper.Encrypt(setOdbcValues(_mRead, "$guid")));
                        jCmp[Variables.master_id] = formatValues(helper.Encrypt(setOdbcValues(_mRead, "$CompanyNumber")));
                        // An existing row gets only an update with the modified time, and no
                        // server id is fetched here.
                        if (dcb.get_where(Variables.tb_company, jCmp))
                        {
                            //if row exists then Update process -------- START
                            _mColumns.Add(Variables.m_time, formatValues(DateTime.Now.ToString("yyyy-MM-dd HH-mm-ss")));
                            // The key columns are not part of _mColumns on update, so guid and
                            // master_id keep their stored values.
                            cmpStatus = dcb.update(Variables.tb_company, _mColumns, jCmp);
                            //if row exists then Update process -------- END
                        }
                        else
                        {
                            //if row not exists then Insert process -------- START
                            _mColumns.Add(Variables.guid, formatValues(helper.Encrypt(setOdbcValues(_mRead, "$guid"))));
                            // Key columns and the creation time are added only for new rows.
                            _mColumns.Add(Variables.master_id, formatValues(helper.Encrypt(setOdbcValues(_mRead, "$CompanyNumber"))));
                            _mColumns.Add(Variables.c_time, formatValues(DateTime.Now.ToString("yyyy-MM-dd HH-mm-ss")));
                            cmpStatus = dcb.insert(Variables.tb_company, _mColumns);
                            //if row not exists then Insert process -------- END
                        }
                        //Insertion and Update in FLE ---------END
                    }
                    // Committed after the last row; an exception in the loop skips it and goes to
                    // the catch.
                    dcb.commit();
                }
                // The command is disposed only after the reader is closed.
                _mRead.Close();
                _mCommand.Dispose();
               
            }
            catch (Exception e)
            {
                // Any error is logged, and the method returns whatever status it had reached.
                error("ERROR FETCHING COMPANY DETAILS " + e.ToString(), company);
            }
            //return processed function state ------- END
            return cmpStatus;
        } //Fetch Company details through Tally ODBC API

        //Main ODBC XML request for Fetching --------------- END

        //DAx1 setup_time from current company id ------------- START
        private string setup_time(TimeZoneInfo u_time)
        {
            // Produces JSON such as {"id":"...","name":"..."} from the time zone's Id and
            // DisplayName.
            JObject jTime = new JObject();
            jTime["id"] = u_time.Id;
            jTime["name"] = u_time.DisplayName;
            return JsonConvert.SerializeObject(jTime);
        }
        //DAx1 setup_time from current company id ------------- END

        //-----#Extra methods for Initiate Main Data Sending#-----
        //CXX5 format_limit books from and all date into formatted books------- START
        private string format_limit(string l_date)
        {
            // Throws FormatException unless l_date is exactly eight digits in yyyyMMdd form, and
            // otherwise inserts dashes between year, month and day.
            return DateTime.ParseExact(l_date, "yyyyMMdd", CultureInfo.InvariantCulture).ToString("yyyy-MM-dd");
        }

        /// <summary>
        /// Every log line carries the "OFLE DATA FETCHER " prefix; note that GetCompanyId passes
        /// the company name as the statement and the message as the second argument.
        /// </summary>
        public void error(string statement, string company)
        {
            AppError.error("OFLE DATA FETCHER " + statement, company);
        }
        /// <summary>
        /// Sends the request to Tally and returns its response
        /// </summary>
        public string UseDeleteRequest(string task, string xml, bool toEntity = false)
        {
            // Any failure replaces the result with a fixed RESPONSE/LINEERROR document, so callers
            // always get XML-looking text.
            string result = string.Empty;
            try {
                // These are the same process-wide settings that go_to_server applies.
                ServicePointManager.Expect100Continue = true;
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(string.Format("http://{0}:{1}", NewDetails.default_host(), port_no));
                req.Method = "POST";
                req.ContentType = "application/x-www-form-urlencoded";
                // A timeout of -1 means infinite, so a service that never answers blocks this call
                // forever.
                req.Timeout = -1;
                req.KeepAlive = true;

                // The writer is closed before GetResponse so that the whole body is sent.
                var sw = new StreamWriter(req.GetRequestStream());
                sw.Write(xml);
                sw.Close();

                HttpWebResponse resp = (HttpWebResponse)req.GetResponse();
                // The reply is read as UTF-8 whatever charset the response declares.
                result = new StreamReader(resp.GetResponseStream(), Encoding.UTF8).ReadToEnd();
            }
            catch (Exception e) {
                error("Request Terminated while performing " + task + " causing " + e.Message, company);
                // This document starts with "<" but its root is RESPONSE, so set_company_xml logs
                // it as "no response" and skips the parse.
                result = "<RESPONSE><LINEERROR>Could not find Tally, Please Turn On Tally or Configure Port Number</LINEERROR></RESPONSE>";
            }
            return result;
        }
        /// <summary>
        /// Escapes ampersands, double quotes and apostrophes as XML entities.
        /// </summary>
        public string EntityConversion(string importXml, bool toEntity = true)
        {
            //CR2.8 Entity convert Renamed-----------------XXX START
            importXml = importXml.Replace("&", "&amp;");
            // "&" is replaced first so that the ampersands of the entities added here are not
            // escaped again; for example, a&"b becomes a&amp;&quot;b.
            importXml = importXml.Replace("\"", "&quot;");
            importXml = importXml.Replace("'", "&apos;");
            //CR2.8 Entity convert Renamed-----------------XXX END
            return importXml;
        }
        private void setup_pragma(List<string> columns, string tb_company)
        {
            string _mPragma = "PRAGMA TABLE_INFO(" + tb_company + ")";
            // The reader is disposed by using, even when reading throws.
            using (SQLiteDataReader _mReader = dcb.execute_query(_mPragma)) {
                if (_mReader.HasRows)
                {
                    while (_mReader.Read())
                    {
                        columns.Add(_mReader["name"].ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Matching is case-sensitive, so a column name that differs only in letter case is
        /// reported as missing.
        /// </summary>
        private bool is_existing(List<string> columns, string column)
        {
            return columns.Contains(column);
        }

        //OS2 FIND DATAREADER FIELDS INITIATE START ----------------
        private List<string> find_fields(OdbcDataReader _mRead)
        {
            // Names are collected in ordinal order, which setOdbcValues relies on when it indexes
            // the reader by name.
            List<string> _mFields = new List<string>();
            for (int i = 0; i < _mRead.FieldCount; ++i)
            {
                _mFields.Add(_mRead.GetName(i));
            }
            return _mFields;
        }
        //OS2 FIND DATAREADER FIELDS INITIATE END ------------------

        //OS1 FORMATTING STRING COLUMN DATA INITIATE START--------------
        private string formatValues(string element)
        {
            //CR2.7 Unicode for 4 character prefix removed -----XXX START
            element = unicodeReplace(element);
            //CR2.7 Unicode for 4 character prefix removed -----XXX END
            if (element != "")
            {
                // Single quotes are doubled so the result can be pasted into SQL, for example ab'c
                // becomes 'ab''c'.
                if (element.Contains("'"))
                {
                    // Both branches wrap the value in quotes, so an empty value becomes ''.
                    return "'" + element.Replace("'", "''") + "'";
                }
                return "'" + element + "'";
            }
            return "'" + element + "'";
        }
        //OS1 FORMATTING STRING COLUMN DATA INITIATE END-----------

        //OS3 ODBC SET DATA READER VALUE INITIATE START --------------------
        private string setOdbcValues(OdbcDataReader _mRead, string key)
        {
            // The key is found among the reader's column names ignoring case, so "$NAME" and
            // "$Name" hit the same column.
            int index = fields.FindIndex(x => x.Equals(key, StringComparison.OrdinalIgnoreCase));
            // DBNull turns into "" through ToString(), the same as a missing column.
            string mValue = (index >= 0) ? _mRead[fields[index]].ToString() : "";
            //CR2.7 Unicode for 4 character prefix removed -----XXX START
            mValue = unicodeReplace(mValue);
            //CR2.7 Unicode for 4 character prefix removed -----XXX END
            return mValue;
        }
        //OS3 ODBC SET DATA READER VALUE INITIATE END ----------------------
        //CR2.7 Unicode for 4 character prefix removed from Value -----XXX START
        private string unicodeReplace(string value)
        {
            // Removes every occurrence of the character (char)4 followed by a space, for example
            // "(char)4 ABC" becomes "ABC", and leaves the text unchanged otherwise.
            if (value.Contains("" + (char)4 + " "))
            {
                // Only the two-character pair is removed, so a (char)4 without a following space
                // stays.
                return value.Replace("" + (char)4 + " ", "");
            }
            return value;
        }
        //CR2.7 Unicode for 4 character prefix removed from Value -----XXX END

        //OS5 FORMAT ODBC DATE TO GIVEN STANDARD INITIATE START-----------------
        public string formatOdbcDate(string test, OdbcDataReader _mRead, string key)
        {
            // Uses the same case-insensitive column lookup as setOdbcValues.
            int index = fields.FindIndex(x => x.Equals(key, StringComparison.OrdinalIgnoreCase));
            // Returns "" for a missing column or DBNull, which skips the date parse.
            string mValue = (index >= 0) ? _mRead[fields[index]].ToString() : "";
            if (mValue != "" && mValue != string.Empty)
            {
                // Throws FormatException when the text does not match the culture pattern, and the
                // catch in set_company_ODBC ends the row loop.
                return formatted_date(mValue);
            }
            return mValue;
        }

        private string formatted_date(string mValue)
        {
            // ParseExact is given the pattern from set_date_time_format, then the result is
            // written as yyyy-MM-dd.
            return DateTime.ParseExact(mValue, set_date_time_format(), CultureInfo.InvariantCulture).ToString("yyyy-MM-dd");
        }
        private string set_date_time_format() {
            // Builds the pattern from the current culture, for example "M/d/yyyy h:mm:ss tt" under
            // en-US, so the result depends on the machine's regional settings.
            string datepattern = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
            string longtime = CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern;
            // A single space joins the date and time parts, and the reader text must use that
            // exact layout.
            return datepattern + " " + longtime;
        }
        //OS5 FORMAT ODBC DATE TO GIVEN STANDARD INITIATE END-------------------
        //-----#Extra methods for Initiate Main Data Sending#-----
    }
}
