/*
 * Sends per-record alteration requests to an accounting server over HTTP as XML and reports, for
 * each record, whether the server confirmed the change. send_object walks a JSON array, builds one
 * XML envelope per record with struct_vch (voucher alteration) or struct_ledger (ledger latitude
 * and longitude), posts it through xmlResponse and UseWebRequest, and reads the ALTERED count from
 * the reply. An ODBC connection is opened for the whole batch so struct_ledger can look up ledger
 * names. After each record and again at the end, delete_log posts a log-clearing request to the
 * same host. The shared portNo field is set by UseWebRequest and reused by UseDeleteRequest.
 */
using System;
using System.Collections.Generic;
using System.Data.Odbc;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
namespace SolveVan
{
    class FormatModifiedObject
    {
        /// <summary>
        /// ODBC connection used by get_name_by_party_id; created in the constructor but opened and
        /// closed only inside send_object, so name lookups work only while a batch is running.
        /// </summary>
        private OdbcConnection ledger_con;

        private string request = string.Empty;
        private string response = string.Empty;
        private string company = string.Empty;
        private string guid = string.Empty;
        private string cid = string.Empty;
        /// <summary>
        /// Holds the last raw reply from UseWebRequest; UseDeleteRequest uses its own local
        /// variable of the same name and never touches this field.
        /// </summary>
        string responseFromTally = string.Empty;
        /// <summary>
        /// Filled by UseWebRequest and read by UseDeleteRequest to build its URL, so before the
        /// first UseWebRequest call the delete request goes to a URL with an empty port.
        /// </summary>
        private string portNo = string.Empty;
        private string defaultStatus = "0";
        private string defaultVchId = "0";
        /// <summary>
        /// Direction flag read by sign_amt, sign_reverse_amt, set_trans_type and the error text in
        /// UseWebRequest; nothing shown here changes it from "0", which selects the Receipt
        /// wording. struct_vch declares a local of the same name and does not touch it.
        /// </summary>
        private string vch_type = "0";
        /// <summary>
        /// Only stores the identifiers and builds the connection string from the DSN picked by
        /// set_data_source_name, which probes DSNs by opening them; if no DSN is found the string
        /// ends as "DSN=" and the failure shows up later when send_object opens it.
        /// </summary>
        public FormatModifiedObject(string company, string guid, string cid)
        {
            this.company = company;
            this.guid = guid;
            this.cid = cid;
            ledger_con = new OdbcConnection("DSN=" + set_data_source_name());
        }
        /// <summary>
        /// Returns one ImportStatus per input element, in input order. status is "0" unless the
        /// server's ALTERED value says otherwise, and "1" when no request could be built. An empty
        /// array returns an empty result without opening the connection or sending anything.
        /// </summary>
        public Array send_object(JArray _mDataArray,string import_type)
        {
            string status="0";
            List<ImportStatus> importStatus = new List<ImportStatus>();
            // The connection is opened only when there is work, because struct_ledger needs it for
            // name lookups during the loop.
            if (_mDataArray.Count > 0) {
                ledger_con.Open();
                
                for (int i = 0; i < _mDataArray.Count;i++ ) {
                        // Reset each pass so a previous record's ALTERED value cannot carry over
                        // into this row.
                        status = "0";
                        ImportStatus importStatusRow = new ImportStatus();
                        JObject singleResponse = (JObject)_mDataArray[i];
                          // Any import_type other than "vch" or "lgr" leaves request holding the
                          // previous record's XML, or the initial empty string on the first pass.
                          if (import_type== "vch")
                            {
                                request = struct_vch(singleResponse);
                            }
                            else if (import_type == "lgr")
                            {
                                request = struct_ledger(singleResponse);
                            }
                           
                            // Builders return "" when required fields are missing or blank. Such
                            // records skip the server and take the else branch at the bottom,
                            // where they are marked "1".
                            if (request != "") {
                                XmlDocument xmlTally = new XmlDocument();
                                // Because request is non-empty here, this always posts the XML and
                                // parses the reply. On a transport failure UseWebRequest returns a
                                // RESPONSE/LINEERROR document, which parses fine and is routed to
                                // the else branch below.
                                xmlTally.LoadXml((request != "") ? xmlResponse(request) : default_response());
                                string dataTypeFromResponse = xmlTally.FirstChild.Name.ToString();
                                // Only a reply whose root element is ENVELOPE is inspected for a
                                // result. A RESPONSE root, such as the connection-failure text, or
                                // any other root falls through with status still "0".
                                if (dataTypeFromResponse != "RESPONSE" && dataTypeFromResponse == "ENVELOPE")
                                {
                                    try
                                    {
                                        // The XML is converted to JSON so the reply can be
                                        // navigated as ENVELOPE.BODY.DATA. If DATA is missing or
                                        // is plain text rather than an object, the cast or lookup
                                        // throws, the catch logs it, and status stays "0".
                                        JObject dataTag = (JObject)JObject.Parse(JsonConvert.SerializeXmlNode(xmlTally))["ENVELOPE"]["BODY"]["DATA"];
                                        if (dataTag.Property("IMPORTRESULT") != null)
                                        {
                                            JObject importResult = (JObject)dataTag["IMPORTRESULT"];
                                            if (importResult.Property("ALTERED") != null)
                                            {
                                                // ALTERED is copied as text. For example, a reply
                                                // containing <ALTERED>1</ALTERED> gives status "1",
                                                // and <ALTERED>0</ALTERED> gives "0".
                                                status = importResult["ALTERED"].ToString();
                                            }
                                        }
                                    }catch(Exception erroe) { AppError.error("UNABLE TO READ THE XML RESPONSE FROM TALLY CAUSING "+ erroe.ToString(), "MO" + import_type.ToUpper()); }
                                    
                                        importStatusRow.status = status;
                                        // tid prefers pid (ledger records) and falls back to
                                        // master_id (voucher records). A record with neither key
                                        // throws here, because the fallback indexer returns null.
                                        importStatusRow.tid = (singleResponse.Property("pid") != null) ? singleResponse["pid"].ToString(): singleResponse["master_id"].ToString();
                                        importStatusRow.id = singleResponse["id"].ToString();
                                        importStatus.Add(importStatusRow);
                                        delete_log("TSReset"); //clear log file in tally
                                }
                                else
                                {
                                    importStatusRow.status = status;
                                    importStatusRow.tid = (singleResponse.Property("pid") != null) ? singleResponse["pid"].ToString() : singleResponse["master_id"].ToString();
                                    importStatusRow.id = singleResponse["id"].ToString();
                                    importStatus.Add(importStatusRow);
                                    delete_log("TSReset");
                                }
                            }
                            else
                            {
                                // A record that produced no XML reports "1", the same value a
                                // successful ALTERED count of one gives, so callers see it as
                                // handled rather than failed.
                                importStatusRow.status = "1";
                                importStatusRow.tid = (singleResponse.Property("pid") != null) ? singleResponse["pid"].ToString() : singleResponse["master_id"].ToString();
                                importStatusRow.id = singleResponse["id"].ToString();
                                importStatus.Add(importStatusRow);
                                delete_log("TSReset");
                            }
                }
                // The logged count is the input size, not the number of records the server
                // actually altered.
                AppError.error(import_type.ToUpper()+" entries imported to tally : nos " + _mDataArray.Count().ToString(), "IMPORT MO "  + import_type.ToUpper());
                ledger_con.Close();
                // Clears the server log once more after the connection is closed; this runs only
                // when the array was non-empty.
                delete_log("TSReset"); //clear log file in tally
            }
            return importStatus.ToArray();
        }
        /// <summary>
        /// Builds a fallback &lt;RESPONSE&gt; document. In send_object it is chosen only when
        /// request is empty, which cannot happen at that point.
        /// </summary>
        private string default_response()
        {
          
            return single_tag("RESPONSE", "No Data Found");
        }

        /// <summary>
        /// Returns "" unless master_id, vch_type and vch_date are all present and non-empty.
        /// Otherwise it returns an Import/Vouchers envelope that alters the voucher matched by
        /// MASTERID and sets its TSISDelivered field to YES.
        /// </summary>
        public string struct_vch(JObject _mResObject)
        {
            string content = string.Empty;
            if (_mResObject.Property("master_id") != null && _mResObject.Property("vch_type") != null && _mResObject.Property("vch_date") != null)
            {
                string master_id = _mResObject["master_id"].ToString();
                string vch_type = _mResObject["vch_type"].ToString();
                string vch_date = _mResObject["vch_date"].ToString();
                if (master_id != "" && vch_type != "" && vch_date != "")
                {
                    content = content + openTag("ENVELOPE");
                    //HEADER 
                    content = content + openTag("HEADER");
                    content = content + single_tag("VERSION", "1");
                    content = content + single_tag("TALLYREQUEST", "Import");
                    content = content + single_tag("TYPE", "Data");
                    content = content + single_tag("ID", "Vouchers");
                    content = content + closeTag("HEADER");
                    //BODY 
                    content = content + openTag("BODY");
                    content = content + openTag("DESC");
                    content = content + closeTag("DESC");
                    content = content + openTag("DATA");
                    content = content + openTag("TALLYMESSAGE");
                        // vch_date must be exactly yyyy-MM-dd or ParseExact throws. format_date
                        // rewrites it as dd-MMM-yyyy, and ToUpper capitalises the month
                        // abbreviation. master_id and vch_type are upper-cased and then escaped so
                        // quotes or ampersands cannot break the attribute values.
                        content = content + "<VOUCHER DATE=\"" + format_date(vch_date, "yyyy-MM-dd").ToUpper() + "\" TAGNAME = \"MASTERID\"  TAGVALUE = \"" + EntityConversion(master_id.ToUpper(), false) + "\" ACTION = \"ALTER\"  VCHTYPE = \"" + EntityConversion(vch_type.ToUpper(), false) + "\">";
                        content = content + single_tag("TSISDelivered","YES");
                        content = content + closeTag("VOUCHER");
                    content = content + closeTag("TALLYMESSAGE");
                    content = content + closeTag("DATA");
                    content = content + closeTag("BODY");
                    content = content + closeTag("ENVELOPE");
                }
            }
            return content;
        }
       
        /// <summary>
        /// Builds a timestamped .xml file path and creates its directory as a side effect. The
        /// drive is the first fixed drive whose name has no "c" (for example D:\), or else
        /// default_drive's first fixed drive. Below it comes SolveVan\Entries\Receipts\&lt;cleaned
        /// guid&gt;\&lt;cid&gt;\&lt;current year&gt;, and set_title supplies the file name.
        /// </summary>
        private string set_path() {
           string baseDrivePath = default_drive();
            System.IO.DriveInfo[] allDrives = System.IO.DriveInfo.GetDrives();
            if (allDrives.Count() > 0)
            {
                foreach (System.IO.DriveInfo d in allDrives)
                {
                    // The test is on the whole lowercased drive name, so any name containing the
                    // letter c is skipped, not just the C: drive.
                    if (d.Name.ToLower().Contains("c") == false && d.DriveType == DriveType.Fixed)
                    {
                        baseDrivePath = d.Name;
                        break;
                    }
                }
            }
            //store vouchers in
            baseDrivePath = baseDrivePath + "SolveVan\\Entries\\Receipts\\" + NewDetails.remove_special(guid) + "\\" + cid + "\\" + DateTime.Now.ToString("yyyy");
               if (!Directory.Exists(baseDrivePath)) {
                   Directory.CreateDirectory(baseDrivePath);
               }
               baseDrivePath = baseDrivePath + "\\" + set_title();
               return baseDrivePath;
        }
        
        /// <summary>
        /// The file name is the current local time to the second plus .xml, so two calls within the
        /// same second produce the same name.
        /// </summary>
        private string set_title() {
            return DateTime.Now.ToString("yyyyMMddHHmmss")+".xml";
        }
        /// <summary>
        /// Returns the name of the first fixed drive DriveInfo reports, or "" when there is none,
        /// in which case set_path builds a relative path.
        /// </summary>
        public string default_drive()
        {
            string baseDrivePath = string.Empty;
            System.IO.DriveInfo[] allDrives = System.IO.DriveInfo.GetDrives();
            if (allDrives.Count() > 0)
            {
                foreach (System.IO.DriveInfo d in allDrives)
                {
                    if (d.DriveType == DriveType.Fixed)
                    {
                        baseDrivePath = d.Name;
                        break;
                    }
                }
            }
            return baseDrivePath;
        }

        public string struct_ledger(JObject _mResObject)
        {
            string content = string.Empty;
            if (_mResObject.Property("pid") != null && _mResObject.Property("cus_name") != null && _mResObject.Property("end_latlong") != null)
            {

                string pid = _mResObject["pid"].ToString();
                string name = _mResObject["cus_name"].ToString();
                string end_latlong = _mResObject["end_latlong"].ToString(); //{"lat":0,"long":0}
                // end_latlong is itself a JSON string. For example, {"lat":12.5,"long":77.1} gives
                // latitude "12.5" and longitude "77.1". A missing key gives "0", which makes the
                // record be skipped, and malformed JSON throws out of Parse.
                JObject latlong = (end_latlong != "") ? JObject.Parse(end_latlong) : new JObject();
                string latitude = (latlong.Property("lat") != null) ? latlong["lat"].ToString() : "0";
                string longitude = (latlong.Property("long") != null) ? latlong["long"].ToString() : "0";
                if (pid != "" && name != "" && end_latlong != "" && latitude!="0" && longitude!="0")
                {
                    //get ledger name by pid
                    name = get_name_by_party_id(pid, name);
                    content = content + openTag("ENVELOPE");
                    //HEADER 
                    content = content + openTag("HEADER");
                    content = content + single_tag("VERSION", "1");
                    content = content + single_tag("TALLYREQUEST", "Import");
                    content = content + single_tag("TYPE", "Data");
                    content = content + single_tag("ID", "All Masters");
                    content = content + closeTag("HEADER");
                    //BODY 
                    content = content + openTag("BODY");
                    content = content + openTag("DESC");
                    //General Setting
                    content = content + openTag("STATICVARIABLES");
                    content = content + single_tag("IMPORTDUPS", "@@DUPCOMBINE");
                    content = content + closeTag("STATICVARIABLES");
                    content = content + closeTag("DESC");
                    content = content + openTag("DATA");
                    content = content + openTag("TALLYMESSAGE");
                    // The ledger is matched by its upper-cased, escaped name, so this only works
                    // if the server matches ledger names without regard to case.
                    content = content + "<LEDGER NAME=\"" + EntityConversion(name.ToUpper(), false) + "\" ACTION = \"ALTER\" >";
                    content = content + single_tag("TS_LedLatitude", EntityConversion(latitude, false));
                    content = content + single_tag("TS_LedLongitude", EntityConversion(longitude, false));
                    content = content + closeTag("LEDGER");
                    content = content + closeTag("TALLYMESSAGE");
                    content = content + closeTag("DATA");
                    content = content + closeTag("BODY");
                    content = content + closeTag("ENVELOPE");
                }
            }
            return content;
        
        }

        /// <summary>
        /// Builds a query through NewDetails.query_builder. A party_id other than "0" filters by
        /// MasterId, and any other characters are dropped: "12a3" becomes 123, and an id with no
        /// digits at all leaves "WHERE $MasterId = " with nothing after it. A party_id of "0"
        /// filters by name, with single quotes doubled for the SQL literal.
        /// </summary>
        private string get_name_by_party_id(string party_id, string party_name)
        {
            string sql = "SELECT $Name FROM ";
            sql = NewDetails.query_builder(sql,company,"Ledger");
            if (party_id != "0")
            {
                sql = sql + " WHERE $MasterId = " + new string(party_id.Where(char.IsDigit).ToArray());
            }
            else
            {
                sql = sql + " WHERE $Name = '" + party_name.Replace("'", "''") + "'";
            }
            // The incoming name is the fallback. When the query returns no rows it is kept
            // unchanged, and when several rows match the last row read wins.
            string ledgerName = party_name;
            OdbcCommand ledger_cmd = ledger_con.CreateCommand();
            ledger_cmd.CommandText = sql;
            OdbcDataReader ledger_reader = ledger_cmd.ExecuteReader();
            if (ledger_reader.HasRows)
            {
                while (ledger_reader.Read())
                {
                    ledgerName = ledger_reader["$Name"].ToString();
                }
            }
            // The reader is closed and the command disposed explicitly, and the connection is left
            // open for the next record in the batch.
            ledger_reader.Close();
            ledger_cmd.Dispose();
            return ledgerName;
        }



        /// <summary>
        /// Wraps the request description and one ledger message in BODY/IMPORTDATA, giving the
        /// nested layout REQUESTDESC followed by REQUESTDATA.
        /// </summary>
        private string set_body(JObject _mResObject)
        {
            string content = string.Empty;
            content = content + openTag("BODY");
            content = content + openTag("IMPORTDATA");
            //Request Desc Tag
            content = content + set_request_desc();
            //Request Data Tag
            content = content + set_request_data(_mResObject);
            content = content + closeTag("IMPORTDATA");
            content = content + closeTag("BODY");
            return content;
        }
        
        private string set_request_data(JObject _mResObject)
        {
            string content = string.Empty;
            content = content + openTag("REQUESTDATA");
            content = content + content_tag(_mResObject);//xml trans entries
            content = content + closeTag("REQUESTDATA");
            return content;
        }
        //Content tags
        private string content_tag(JObject data_obj)
        {
            // Expects a "data" object with at least "name". A missing name throws at the first use
            // below, while the address, email, country, group, mobile and state keys are each
            // optional.
            JObject inside_json_obj = (JObject)data_obj["data"]; 
            string content = string.Empty;
            // The UDF namespace prefix is declared on TALLYMESSAGE so that child elements could
            // use UDF: names.
            content += "<TALLYMESSAGE xmlns:UDF=\"TallyUDF\">";
            content = content + "<LEDGER NAME=\""+EntityConversion(inside_json_obj["name"].ToString(),false)+"\" RESERVEDNAME=\"\">";
                // openTag upper-cases its whole argument, so the attribute text comes out as
                // TYPE="STRING". closeTag is given only the element name so the closing tag
                // matches.
                content += openTag("ADDRESS.LIST TYPE=\"String\"");
                if (inside_json_obj.Property("address_1")!=null) content += single_tag("ADDRESS", EntityConversion(inside_json_obj["address_1"].ToString(), false));
                if (inside_json_obj.Property("address_2")!= null) content += single_tag("ADDRESS", EntityConversion(inside_json_obj["address_2"].ToString(), false));
                if (inside_json_obj.Property("address_3") != null) content += single_tag("ADDRESS", EntityConversion(inside_json_obj["address_3"].ToString(), false));
                content += closeTag("ADDRESS.LIST");
                content += openTag("MAILINGNAME.LIST TYPE=\"String\"");
                content += single_tag("MAILINGNAME", EntityConversion(inside_json_obj["name"].ToString(), false));
                content += closeTag("MAILINGNAME.LIST");
                if (inside_json_obj["email"]!=null) content += single_tag("EMAIL", EntityConversion(inside_json_obj["email"].ToString(), false));
                if (inside_json_obj["country"] != null) content += single_tag("COUNTRYNAME", EntityConversion(inside_json_obj["country"].ToString(), false));
                if (inside_json_obj["group"] != null) content += single_tag("PARENT", EntityConversion(inside_json_obj["group"].ToString(), false));
                content += single_tag("TAXTYPE", "OTHERS");
                // Mobile is the one value written without entity escaping.
                if (inside_json_obj["mobile"] != null) content += single_tag("LEDGERMOBILE", inside_json_obj["mobile"].ToString());
                if (inside_json_obj["state"] != null) content += single_tag("LEDSTATENAME", EntityConversion(inside_json_obj["state"].ToString(), false));
                content += single_tag("ISBILLWISEON", "YES");
                content += openTag("LANGUAGENAME.LIST");
                content += openTag("NAME.LIST TYPE=\"String\"");
                content += single_tag("NAME", EntityConversion(inside_json_obj["name"].ToString(), false));
                content += closeTag("NAME.LIST");
                content += single_tag("LANGUAGEID", "1033");
                content += closeTag("LANGUAGENAME.LIST");

            content += closeTag("LEDGER");
            content += closeTag("TALLYMESSAGE");
            return content;
        
        }

        /// <summary>
        /// This is the mirror of sign_amt. With vch_type "1" the amount passes through, and with
        /// any other value it gets a leading minus, so "250" becomes "-250" while vch_type is "0".
        /// </summary>
        private string sign_reverse_amt(string amt)
        {
            if (vch_type == "1")
            {
                return amt;
            }
            else
            {
                return "-" + amt;
            }
        }

        /// <summary>
        /// Builds a reference of the form MOB/NEW/&lt;yyMdHmss&gt; for type 0 and
        /// MOB/ADV/&lt;yyMdHmss&gt; for any other type. Month, day and hour are not zero-padded, so
        /// the length of the stamp varies.
        /// </summary>
        private string adgen(int type)
        {
            return "MOB/" + (type == 0 ? "NEW" : "ADV") + "/" + DateTime.Now.ToString("yyMdHmss");
        }

        /// <summary>
        /// "Bank#Cheque" keeps the text after the first '#', giving "Cheque", which becomes
        /// "Cheque/DD" while vch_type is "0". Text without '#', such as "NEFT", is returned as-is,
        /// and a value ending in '#' becomes "".
        /// </summary>
        private string set_trans_type(string t_type)
        {
            if (t_type.Contains("#")) {
                t_type = t_type.Split('#')[1];
                t_type = (t_type.ToLower().Contains("cheque") && vch_type=="0") ? "Cheque/DD" : t_type;
            }
            return (t_type.ToLower().Contains("cheque") && vch_type=="0") ? "Cheque/DD" : t_type;
        }

        /// <summary>
        /// With vch_type "0" the amount is unchanged; otherwise a minus is prefixed, even to an
        /// amount that is already negative.
        /// </summary>
        public string sign_amt(string amt)
        {
            if (vch_type == "0")
            {
                return amt;
            }
            else
            {
                return "-" + amt;
            }
        }

        /// <summary>
        /// The DSN name is built from the OS bitness digits and the default port; with port 9000 on
        /// 64-bit, "TallyODBC64_9000" is tried first and then "TallyODBC_9000". On 32-bit the name
        /// is used without probing, and any other bitness value returns "".
        /// </summary>
        private string set_data_source_name()
        {
            string os = NewDetails.int_only(NewDetails.get_osv());
            string portNo = NewDetails.default_port_no();
            string odbc_dns = string.Empty;
            if (os == "64")
            {
                if (is_this_dsn("TallyODBC64_" + portNo) == true)
                {
                    odbc_dns = "TallyODBC64_" + portNo;
                }
                else if (is_this_dsn("TallyODBC_" + portNo) == true)
                {
                    odbc_dns = "TallyODBC_" + portNo;
                }
            }
            else if (os == "32")
            {
                odbc_dns = "TallyODBC_" + portNo;
            }
            return odbc_dns;
        }

        /// <summary>
        /// Probes a DSN by actually opening and closing a connection. Each failed probe is logged
        /// as an error before returning false.
        /// </summary>
        private bool is_this_dsn(string dsn)
        {
            OdbcConnection check = new OdbcConnection("DSN=" + dsn);
            bool status = false;
            try
            {
                check.Open();
                status = true;
                check.Close();
            }
            catch (Exception e)
            {
                // The log labels the attempt "2" whenever the DSN name contains "64" and "1"
                // otherwise.
                AppError.error("COULD NOT ABLE TO CONNECT " + (dsn.Contains("64") ? "2" : "1") + " PORT CAUSING " + e.Message, "PORTCON "+company);
                status = false;
            }
            return status;
        }

        private string emptyTag(string element)
        {
            string message = "<" + element.ToUpper() + "/>";
            return message;
        }
        /// <summary>
        /// Input must be exactly "yyyy-MM-dd HH:mm:ss", or ParseExact throws. The time part is
        /// dropped in the yyyyMMdd output, and an empty input gives an empty element.
        /// </summary>
        private string single_date_tag(string tag, string content)
        {
            string dateConversion = string.Empty;
            if (content != string.Empty)
            {
                dateConversion = DateTime.ParseExact(content, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture).ToString("yyyyMMdd");

            }
            return openTag(tag) + dateConversion + closeTag(tag);
        }
        /// <summary>
        /// Same as single_date_tag, but the input is date-only yyyy-MM-dd.
        /// </summary>
        private string single_date_cheque_tag(string tag, string content)
        {
            string dateConversion = string.Empty;
            if (content != string.Empty)
            {
                dateConversion = DateTime.ParseExact(content, "yyyy-MM-dd", CultureInfo.InvariantCulture).ToString("yyyyMMdd");

            }
            return openTag(tag) + dateConversion + closeTag(tag);
        }
        /// <summary>
        /// The content is inserted verbatim, so callers must escape it first, as most callers do
        /// through EntityConversion.
        /// </summary>
        private string single_tag(string tag, string content)
        {
            return openTag(tag) + content + closeTag(tag);
        }

        /// <summary>
        /// Converts between exact formats with the invariant culture, so the month abbreviation is
        /// always English. An empty string returns "" without parsing, and a value that does not
        /// match the format throws.
        /// </summary>
        public string format_date(string content,string format)
        {
            string dateConversion = string.Empty;
            if (content != string.Empty)
            {
                dateConversion = DateTime.ParseExact(content, format, CultureInfo.InvariantCulture).ToString("dd-MMM-yyyy");
            }
            return dateConversion;
        }

        private string set_request_desc()
        {
            return "<REQUESTDESC>"+
                        "<REPORTNAME>All Masters</REPORTNAME>"+
                        "<STATICVARIABLES>"+
                           "<SVCURRENTCOMPANY>"+NewDetails.format_conversion(company)+"</SVCURRENTCOMPANY>"+
                           "<IMPORTDUPS>@@DupIgnore</IMPORTDUPS>"+
                        "</STATICVARIABLES>"+
                    "</REQUESTDESC>";
            
        }
        
        private string set_header()
        {
            return "<HEADER>"+
                     "<TALLYREQUEST>Import Data</TALLYREQUEST>"+
                   "</HEADER>";
        }
        
        /// <summary>
        /// Element names are upper-cased, so "TSISDelivered" is written as &lt;TSISDELIVERED&gt;,
        /// and tag names are case-sensitive in XML.
        /// </summary>
        private string openTag(string element)
        {
            string message = "<" + element.ToUpper() + ">";
            return message;
        }
        private string closeTag(string element)
        {
            string message = "</" + element.ToUpper() + ">";
            return message;
        }
        private string xmlResponse(string parse_string)
        {
            // The field is cleared before the call so a failed request does not leave the previous
            // reply in place.
            responseFromTally = string.Empty;
            responseFromTally = UseWebRequest(parse_string, false);
            return responseFromTally;
        }
        public string UseWebRequest(string xml, bool toEntity = false)
        {
            responseFromTally = string.Empty;
            try
            {
                ServicePointManager.Expect100Continue = true;
                // These are process-wide ServicePointManager settings, so they also affect every
                // other web request the application makes.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                portNo = NewDetails.default_port_no();
                HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(string.Format("http://{0}:{1}", NewDetails.default_host(), portNo));
                webRequest.ContentType = "text/xml; charset=utf-8";
                webRequest.Method = "POST";

                StreamWriter requestWriter = new StreamWriter(webRequest.GetRequestStream());

                requestWriter.Write(xml);
                // Closing the writer flushes the body and ends the request stream, which has to
                // happen before GetResponse is called.
                requestWriter.Close();

                HttpWebResponse webResponse = (HttpWebResponse)webRequest.GetResponse();

                StreamReader respReader = new StreamReader(webResponse.GetResponseStream());
                responseFromTally = respReader.ReadToEnd();
            }
            catch (Exception e)
            {
                    AppError.error(company + " ERROR AT IMPORTING "+(vch_type=="0"?"Receipt":"Payment") +" ENTRIES TO TALLY " + e.Message, "I"+ (vch_type == "0" ? "Receipt" : "Payment"));
                    // The log clear here nests a second HTTP call inside the error path. If the
                    // host is unreachable it fails as well and only logs.
                    delete_log("TSReset"); //clear log file in tally
                    return ("<RESPONSE><LINEERROR>Could not find Tally, Please Turn On Tally or Configure Port Number</LINEERROR></RESPONSE>");
            }
            return ((responseFromTally));

        }
        /// <summary>
        /// With toEntity false, &amp; is replaced first so that the entities added afterwards are
        /// not escaped again: "A&amp;B &lt;C&gt;" becomes "A&amp;amp;B &amp;lt;C&amp;gt;". With
        /// toEntity true the same five entities are turned back into characters.
        /// </summary>
        public string EntityConversion(string importXml, bool toEntity = false)
        {
            //Latin Standards to use in tally
            if (toEntity == false)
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
        /// <summary>
        /// Sends the request body from TallyXmlRequest.clear_tallyhttp_log; task is used only as a
        /// label in the error log.
        /// </summary>
        private void delete_log(string task)
        {
            UseDeleteRequest(task,TallyXmlRequest.clear_tallyhttp_log());
        }

        /// <summary>
        /// Like UseWebRequest, except the body is sent as form-urlencoded, the request never times
        /// out, and the connection is kept alive. Errors are logged and turned into the same
        /// RESPONSE/LINEERROR text instead of being thrown.
        /// </summary>
        public string UseDeleteRequest(string task,string xml, bool toEntity = false)
        {
            string responseFromTally = string.Empty;
            try
            {
                ServicePointManager.Expect100Continue = true;
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                // Uses the portNo field rather than reading the default port again, so it depends
                // on UseWebRequest having already run.
                HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(string.Format("http://{0}:{1}", NewDetails.default_host(), portNo));
                webRequest.Method = "POST";
                webRequest.ContentType = "application/x-www-form-urlencoded";
                // A timeout of -1 means infinite, so an unresponsive server blocks this call and,
                // through delete_log, the send_object loop.
                webRequest.Timeout = -1;
                webRequest.KeepAlive = true;

                StreamWriter requestWriter = new StreamWriter(webRequest.GetRequestStream());

                requestWriter.Write(xml);
                requestWriter.Close();

                HttpWebResponse webResponse = (HttpWebResponse)webRequest.GetResponse();

                // The reply is decoded explicitly as UTF-8, whereas UseWebRequest relies on
                // StreamReader's default encoding detection.
                StreamReader respReader = new StreamReader(webResponse.GetResponseStream(), Encoding.UTF8);
                responseFromTally = respReader.ReadToEnd();
            }
            catch (Exception e)
            {
                AppError.error("Request Terminated while performing "+task+" causing " + e.Message, "ERROR");
                responseFromTally = ("<RESPONSE><LINEERROR>Could not find Tally, Please Turn On Tally or Configure Port Number</LINEERROR></RESPONSE>");
            }
            return responseFromTally;
        }
    }
}
