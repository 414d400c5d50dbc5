/*
 * Turns JSON ledger records into XML import envelopes, posts each one over HTTP to the host and
 * port supplied by NewDetails, and converts the XML reply into JSON to build one
 * ImportMasterStatus per record. send_ledger drives the flow. struct_ledger nests the header, the
 * request description and content_tag's LEDGER message, xmlResponse posts the result through
 * UseWebRequest, and delete_log then posts the log-clearing request from TallyXmlRequest.
 * UseWebRequest stores the port in portNo, which UseDeleteRequest reuses, so an import request has
 * to run before any delete request. The remaining protected helpers build signed amounts, dates,
 * transaction types and file paths that depend on vch_type.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SolveVan
{
    internal class FormatLedger
    {
        /// <summary>
        /// Holds the envelope most recently built by send_ledger and is overwritten for each
        /// record.
        /// </summary>
        private string request = string.Empty;
        private string response = string.Empty;
        protected string company = string.Empty;
        private string guid = string.Empty;
        private string cid = string.Empty;
        /// <summary>
        /// Cleared at the start of every UseWebRequest call. On failure it stays empty while the
        /// fallback LINEERROR text is returned instead.
        /// </summary>
        private string responseFromTally = string.Empty;
        /// <summary>
        /// Written only by UseWebRequest and read by UseDeleteRequest, so the delete request goes
        /// to the port of the latest import request.
        /// </summary>
        private string portNo = string.Empty;

        /// <summary>
        /// vch_type is "0" for a receipt and "1" for a payment (FormatReceipt): with "0" sign_amt keeps
        /// amounts, sign_reverse_amt negates them and UseWebRequest logs errors as Receipt.
        /// </summary>
        private string defaultStatus = "0";
        private string defaultVchId = "0";
        protected string vch_type = "0";

        /// <summary>
        /// company goes into SVCURRENTCOMPANY and into error log text. guid and cid are used only
        /// to build folders in set_path.
        /// </summary>
        public FormatLedger(string company, string guid, string cid)
        {
            this.company = company;
            this.guid = guid;
            this.cid = cid;
        }

        /// <summary>
        /// Every element must be an object with an "id" and a "data" object. The reply must have a
        /// RESPONSE root, because res_tag is cast from it and then dereferenced. Statuses come back
        /// in input order, and an empty array returns an empty result without logging. Connection
        /// failures arrive as the LINEERROR fallback from UseWebRequest, so they become "e"
        /// statuses instead of exceptions.
        /// </summary>
        public Array send_ledger(JArray _mDataArray)
        {
            List<ImportMasterStatus> _mPushDataList = new List<ImportMasterStatus>();
            if (_mDataArray.Count > 0)
            {
                for (int i = 0; i < _mDataArray.Count; i++)
                {
                    ImportMasterStatus _mPush = new ImportMasterStatus();
                    JObject _mResObject = (JObject)_mDataArray[i];
                    request = struct_ledger(_mResObject);
                    JObject res_json = JObject.Parse(xmlResponse(request));
                    if (res_json.Count > 0)
                    {
                        // ToUpper and Replace leave these literals unchanged, so the lookup key is
                        // simply "RESPONSE", and likewise for the other keys below.
                        JObject res_tag = (JObject)res_json["RESPONSE".ToUpper().Replace(" ", "").ToString()];
                        _mPush.id = _mResObject["id"].ToString();
                        // The LINEERROR branch gives status "0", imp_status "e" and the server's
                        // text as reason. The UseWebRequest fallback therefore produces the "Could
                        // not find..." reason.
                        if (res_tag.Property("LINEERROR".ToUpper().Replace(" ", "").ToString()) != null)
                        {
                            _mPush.status = "0";
                            _mPush.imp_status = "e";
                            _mPush.reason = res_tag["LINEERROR".ToUpper().Replace(" ", "").ToString()].ToString();
                        }
                        else
                        {
                            // If neither flag equals "1", status stays "0", reason is empty and
                            // imp_status is never set. If both are "1", the IGNORED block runs
                            // last and wins, giving status "1" with imp_status "i".
                            string created = "0";
                            _mPush.reason = "";
                            if (res_tag.Property("CREATED".ToUpper().Replace(" ", "")) != null && res_tag["CREATED".ToUpper().Replace(" ", "")].ToString() == "1")
                            {
                                created = res_tag["CREATED".ToUpper().Replace(" ", "")].ToString();
                                _mPush.reason = "Ledger Created";
                                _mPush.imp_status = "c";
                            }

                            if (res_tag.Property("IGNORED".ToUpper().Replace(" ", "")) != null && res_tag["IGNORED".ToUpper().Replace(" ", "")].ToString() == "1")
                            {
                                created = res_tag["IGNORED".ToUpper().Replace(" ", "")].ToString();
                                _mPush.reason = "Ledger Ingored Causing Duplicate Prevention";
                                _mPush.imp_status = "i";
                            }
                            _mPush.status = created;
                        }
                        _mPush.id = _mResObject["id"].ToString();
                        _mPushDataList.Add(_mPush);
                        // The log is cleared after each record that got a reply, and once more
                        // after the loop.
                        delete_log("TSReset");
                    }
                }
                // The logged count is the number of input elements, not the number of records that
                // were actually created.
                AppError.error("Ledger entries imported to tally : nos " + _mDataArray.Count().ToString(), "IMPORT LEDGER");
                delete_log("TSReset");
            }
            return _mPushDataList.ToArray();
        }

        /// <summary>
        /// Prefers the first fixed drive whose root lacks "c" and otherwise uses the first fixed
        /// drive. The result is
        /// &lt;drive&gt;SolveVan\Entries\Receipts\&lt;guid&gt;\&lt;cid&gt;\&lt;yyyy&gt;\&lt;yyyyMMddHHmmss&gt;.xml,
        /// and the year folder is created if missing.
        /// </summary>
        protected string set_path()
        {
            // This is the fallback used when no fixed drive qualifies in the loop below. It is
            // empty if the machine has no fixed drive at all.
            string _mDrive = default_drive();

            DriveInfo[] allDrives = DriveInfo.GetDrives();

            if (allDrives.Count() > 0)
            {
                foreach (DriveInfo d in allDrives)
                {
                    if (!d.Name.ToLower().Contains("c") && d.DriveType == DriveType.Fixed)
                    {
                        _mDrive = d.Name;
                        break;
                    }
                }
            }
            // guid passes through NewDetails.remove_special, while cid is inserted exactly as
            // given.
            _mDrive = _mDrive + "SolveVan\\Entries\\Receipts\\" + NewDetails.remove_special(guid) + "\\" + cid + "\\" + DateTime.Now.ToString("yyyy");
            if (!Directory.Exists(_mDrive))
            {
                // CreateDirectory also creates every missing parent folder along the path.
                Directory.CreateDirectory(_mDrive);
            }
            // Only the path is returned and the file itself is not created. Two calls within the
            // same second produce the same name.
            _mDrive = _mDrive + "\\" + set_title();
            return _mDrive;
        }

        /// <summary>
        /// The timestamp has one-second resolution: 14 digits followed by ".xml".
        /// </summary>
        private string set_title()
        {
            return DateTime.Now.ToString("yyyyMMddHHmmss") + ".xml";
        }

        /// <summary>
        /// Returns the root of the first fixed drive, which includes its trailing backslash, and
        /// set_path's string concatenation relies on that. With no fixed drive it returns "", so
        /// set_path builds a path relative to the working directory.
        /// </summary>
        public string default_drive()
        {
            string p = string.Empty;
            DriveInfo[] allDrives = DriveInfo.GetDrives();

            if (allDrives.Count() > 0)
            {
                foreach (DriveInfo d in allDrives)
                {
                    if (d.DriveType == DriveType.Fixed)
                    {
                        p = d.Name;
                        break;
                    }
                }
            }
            return p;
        }

        /// <summary>
        /// The nesting is ENVELOPE, then HEADER, then BODY containing IMPORTDATA, which holds
        /// REQUESTDESC followed by REQUESTDATA. No XML declaration is written.
        /// </summary>
        public string struct_ledger(JObject _mResObject)
        {
            return new StringBuilder()
                                .Append(openTag("ENVELOPE"))
                                .Append(set_header())
                                .Append(set_body(_mResObject))
                                .Append(closeTag("ENVELOPE"))
                                .ToString();
        }

        private string set_body(JObject _mResObject)
        {
            return new StringBuilder()
                                .Append(openTag("BODY"))
                                .Append(openTag("IMPORTDATA"))
                                .Append(set_request_desc())
                                .Append(set_request_data(_mResObject))
                                .Append(closeTag("IMPORTDATA"))
                                .Append(closeTag("BODY"))
                                .ToString();
        }

        private string set_request_data(JObject _mResObject)
        {
            return new StringBuilder()
                                .Append(openTag("REQUESTDATA"))
                                .Append(content_tag(_mResObject))
                                .Append(closeTag("REQUESTDATA"))
                                .ToString();
        }

        /// <summary>
        /// "name" is required, while every other field is optional. address_1 to address_3 are
        /// checked as properties, and the other fields are checked with the indexer, so a missing
        /// key adds nothing, but a key holding JSON null yields an empty element.
        /// </summary>
        private string content_tag(JObject data_obj)
        {
            JObject parse_data = (JObject)data_obj["data"];
            string data = string.Empty;

            data += "<TALLYMESSAGE xmlns:UDF=\"TallyUDF\">";
            // Escaping the name through EntityConversion keeps quotes in it from ending the NAME
            // attribute early.
            data += "<LEDGER NAME=\"" + EntityConversion(parse_data["name"].ToString(), false) + "\" RESERVEDNAME=\"\">";
            // openTag uppercases its whole argument, so the attribute is written as TYPE="STRING".
            // closeTag is given only the element name.
            data += openTag("ADDRESS.LIST TYPE=\"String\"");
            if (parse_data.Property("address_1") != null)
            {
                data += single_tag("ADDRESS", EntityConversion(parse_data["address_1"].ToString(), false));
            }

            if (parse_data.Property("address_2") != null)
            {
                data += single_tag("ADDRESS", EntityConversion(parse_data["address_2"].ToString(), false));
            }

            if (parse_data.Property("address_3") != null)
            {
                data += single_tag("ADDRESS", EntityConversion(parse_data["address_3"].ToString(), false));
            }
            data += closeTag("ADDRESS.LIST");

            data += openTag("MAILINGNAME.LIST TYPE=\"String\"");
            data += single_tag("MAILINGNAME", EntityConversion(parse_data["name"].ToString(), false));
            data += closeTag("MAILINGNAME.LIST");

            if (parse_data["email"] != null)
            {
                data += single_tag("EMAIL", EntityConversion(parse_data["email"].ToString(), false));
            }

            if (parse_data["country"] != null)
            {
                data += single_tag("COUNTRYNAME", EntityConversion(parse_data["country"].ToString(), false));
            }

            if (parse_data["group"] != null)
            {
                data += single_tag("PARENT", EntityConversion(parse_data["group"].ToString(), false));
            }

            // TAXTYPE and ISBILLWISEON are fixed values that are sent for every ledger.
            data += single_tag("TAXTYPE", "OTHERS");

            if (parse_data["mobile"] != null)
            {
                data += single_tag("LEDGERMOBILE", EntityConversion(parse_data["mobile"].ToString(), false));
            }

            if (parse_data["state"] != null)
            {
                data += single_tag("LEDSTATENAME", EntityConversion(parse_data["state"].ToString(), false));
            }

            if (parse_data.Property("notes") != null && parse_data["notes"] != null)
            {
                data += single_tag("NARRATION", EntityConversion(parse_data["notes"].ToString(), false));
            }

            data += single_tag("ISBILLWISEON", "YES");

            data += openTag("LANGUAGENAME.LIST");
            data += openTag("NAME.LIST TYPE=\"String\"");
            data += single_tag("NAME", EntityConversion(parse_data["name"].ToString(), false));
            data += closeTag("NAME.LIST");
            data += single_tag("LANGUAGEID", "1033");
            data += closeTag("LANGUAGENAME.LIST");
            data += closeTag("LEDGER");
            data += closeTag("TALLYMESSAGE");
            return data;
        }

        /// <summary>
        /// This is the mirror of sign_amt: with vch_type "0", "250.00" becomes "-250.00", and with
        /// "1" the amount is returned unchanged. The minus sign is prepended as text and the value
        /// is never parsed.
        /// </summary>
        protected string sign_reverse_amt(string amt)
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
        /// A type of 0 gives "MOB/NEW/" and any other value gives "MOB/ADV/". M, d and H are not
        /// zero-padded, so the length of the suffix varies.
        /// </summary>
        protected string adgen(int type)
        {
            return "MOB/" + (type == 0 ? "NEW" : "ADV") + "/" + DateTime.Now.ToString("yyMdHmss");
        }

        /// <summary>
        /// The text after the first "#" is used, so "3#Cheque" becomes "Cheque", and for receipts
        /// (vch_type "0") any value containing "cheque" becomes "Cheque/DD". For a payment,
        /// "3#Cheque" stays "Cheque", and a value with nothing after the "#" yields "".
        /// </summary>
        protected string set_trans_type(string t_type)
        {
            if (t_type.Contains("#"))
            {
                t_type = t_type.Split('#')[1];
                t_type = (t_type.ToLower().Contains("cheque") && vch_type == "0") ? "Cheque/DD" : t_type;
            }

            if (t_type.ToLower().Contains("cheque") && vch_type == "0")
            {
                return "Cheque/DD";
            }
            else
            {
                return t_type;
            }
        }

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
        /// The OS version is reduced to its digits. On "64", the 64-bit name is probed by actually
        /// opening it, and the plain name is tried if that fails. On "32", the plain name is used
        /// without probing, and any other value, or two failed probes, returns "".
        /// </summary>
        private string set_data_source_name()
        {
            string osv = NewDetails.int_only(NewDetails.get_osv());
            string port = NewDetails.default_port_no();
            string dsn = string.Empty;
            if (osv == "64")
            {
                if (is_this_dsn("TallyODBC64_" + port))
                {
                    dsn = "TallyODBC64_" + port;
                }
                else if (is_this_dsn("TallyODBC_" + port))
                {
                    dsn = "TallyODBC_" + port;
                }
            }
            else if (osv == "32")
            {
                dsn = "TallyODBC_" + port;
            }
            return dsn;
        }

        /// <summary>
        /// A successful open is closed immediately. A failure is logged with the marker "2" for
        /// names containing "64" and "1" otherwise, and returns false.
        /// </summary>
        private bool is_this_dsn(string dsn)
        {
            System.Data.Odbc.OdbcConnection conn = new System.Data.Odbc.OdbcConnection("DSN=" + dsn);
            bool con = false;
            try
            {
                conn.Open();
                con = true;
                conn.Close();
            }
            catch (Exception e)
            {
                AppError.error("COULD NOT ABLE TO CONNECT " + (dsn.Contains("64") ? "2" : "1") + " PORT CAUSING " + e.ToString(), "PORTCON " + company);
                con = false;
            }
            return con;
        }

        private string emptyTag(string element)
        {
            return "<" + element.ToUpper().ToString() + "/>";
        }

        /// <summary>
        /// Non-empty content must match "yyyy-MM-dd HH:mm:ss" exactly, or ParseExact throws a
        /// FormatException. Only the date is kept, as yyyyMMdd, and empty content yields an empty
        /// element.
        /// </summary>
        protected string single_date_tag(string tag, string content)
        {
            string trans = string.Empty;
            if (content != string.Empty)
            {
                trans = DateTime.ParseExact(content, "yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture).ToString("yyyyMMdd");
            }
            return openTag(tag) + trans + closeTag(tag);
        }

        /// <summary>
        /// Works like single_date_tag, but the input is the date alone in "yyyy-MM-dd" form.
        /// </summary>
        protected string single_date_cheque_tag(string tag, string content)
        {
            string trans = string.Empty;
            if (content != string.Empty)
            {
                trans = DateTime.ParseExact(content, "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture).ToString("yyyyMMdd");
            }
            return openTag(tag) + trans + closeTag(tag);
        }

        /// <summary>
        /// The content is inserted without escaping, which is why content_tag passes values through
        /// EntityConversion first.
        /// </summary>
        protected string single_tag(string tag, string content)
        {
            return openTag(tag) + content + closeTag(tag);
        }

        /// <summary>
        /// The company name goes through NewDetails.format_conversion, not EntityConversion.
        /// </summary>
        private string set_request_desc()
        {
            return "<REQUESTDESC>" +
                    "<REPORTNAME>All Masters</REPORTNAME>" +
                    "<STATICVARIABLES>" +
                    "<SVCURRENTCOMPANY>" + NewDetails.format_conversion(company) + "</SVCURRENTCOMPANY>" +
                    "<IMPORTDUPS>@@DupIgnore</IMPORTDUPS>" +
                    "</STATICVARIABLES>" +
                    "</REQUESTDESC>";
        }

        protected string set_header()
        {
            return "<HEADER>" +
                    "<TALLYREQUEST>Import Data</TALLYREQUEST>" +
                    "</HEADER>";
        }

        protected string openTag(string element)
        {
            return "<" + element.ToUpper().ToString() + ">";
        }

        protected string closeTag(string element)
        {
            return "</" + element.ToUpper().ToString() + ">";
        }

        /// <summary>
        /// Clearing XmlResolver stops LoadXml from fetching any external DTDs or entities. A reply
        /// that is not well-formed XML makes LoadXml throw, and that exception reaches
        /// send_ledger's caller. SerializeXmlNode keys the JSON by the root element name, which is
        /// why send_ledger looks up "RESPONSE".
        /// </summary>
        protected string xmlResponse(string parse_string)
        {
            responseFromTally = UseWebRequest(parse_string, false);
            string xmlRes = responseFromTally;
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(xmlRes);
            return JObject.Parse(JsonConvert.SerializeXmlNode(doc)).ToString();
        }

        /// <summary>
        /// The Expect100Continue and SecurityProtocol settings are process-wide and affect every
        /// later request. Any failure is logged as Receipt or Payment according to vch_type, clears
        /// the log and returns a fixed LINEERROR reply, so callers always receive XML.
        /// </summary>
        public string UseWebRequest(string xml, bool toEntity = false)
        {
            responseFromTally = string.Empty;
            try
            {
                ServicePointManager.Expect100Continue = true;
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                portNo = NewDetails.default_port_no();
                HttpWebRequest res = (HttpWebRequest)WebRequest.Create(string.Format("http://{0}:{1}", NewDetails.default_host(), portNo));
                res.ContentType = "text/xml; charset=utf-8";
                res.Method = "POST";

                StreamWriter requestWriter = new StreamWriter(res.GetRequestStream());
                requestWriter.Write(xml);
                requestWriter.Close();

                StreamReader responseReader = new StreamReader(res.GetResponse().GetResponseStream());
                responseFromTally = responseReader.ReadToEnd();
            }
            catch (Exception e)
            {
                AppError.error(company + " ERROR AT IMPORTING " + (vch_type == "0" ? "Receipt" : "Payment") + " ENTRIES TO TALLY " + e.ToString(), "I" + (vch_type == "0" ? "Receipt" : "Payment"));
                delete_log("TSReset");
                return "<RESPONSE><LINEERROR>Could not find Tally, Please Turn On Tally or Configure Port Number</LINEERROR></RESPONSE>";
            }
            return responseFromTally;
        }

        /// <summary>
        /// With toEntity true, the same five entities are turned back into their characters,
        /// starting with "&amp;amp;".
        /// </summary>
        public string EntityConversion(string importXml, bool toEntity = false)
        {
            if (toEntity == false)
            {
                // "&" is replaced first so the entities added by the later replacements are not
                // escaped again. "A&B <x>" becomes "A&amp;B &lt;x&gt;".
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
        /// The task name appears only in UseDeleteRequest's error log.
        /// </summary>
        protected void delete_log(string task)
        {
            UseDeleteRequest(task, TallyXmlRequest.clear_tallyhttp_log(), false);
        }

        /// <summary>
        /// A Timeout of -1 means the call waits indefinitely for a reply. A failure is logged and
        /// turned into the LINEERROR text. delete_log ignores the returned string.
        /// </summary>
        public string UseDeleteRequest(string task, string xml, bool toEntity = false)
        {
            string del_response = string.Empty;
            try
            {
                ServicePointManager.Expect100Continue = true;
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                HttpWebRequest res = (HttpWebRequest)WebRequest.Create(string.Format("http://{0}:{1}", NewDetails.default_host(), portNo));
                res.Method = "POST";
                res.ContentType = "application/x-www-form-urlencoded";
                res.Timeout = -1;
                res.KeepAlive = true;
                StreamWriter requestWriter = new StreamWriter(res.GetRequestStream());
                requestWriter.Write(xml);
                requestWriter.Close();
                del_response = new StreamReader(res.GetResponse().GetResponseStream(), Encoding.UTF8).ReadToEnd();
            }
            catch (Exception e)
            {
                AppError.error("Request Terminated while performing " + task + " causing " + e.Message, "ERROR");
                del_response = "<RESPONSE><LINEERROR>Could not find Tally, Please Turn On Tally or Configure Port Number</LINEERROR></RESPONSE>";
            }
            return del_response;
        }
    }
}
