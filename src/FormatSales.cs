/*
 * Turns a JSON array of sales or purchase entries into XML voucher import messages, then either
 * posts each message over HTTP or writes all of them into one file on disk. The constructor
 * prepares an ODBC connection to a DSN found by probing. send_sales opens that connection and
 * makes sure the voucher type exists. For each entry it then reads the party ledger into the
 * shared ledger_list field, which content_tag and its helpers read while building the voucher.
 * Per-entry fields (price_list, item_amt, defaultStatus, defaultVchId) are reset for each entry
 * and written by the builders in the order content_tag calls them. Posted replies are converted
 * from XML to JSON to read the created count and the last voucher id.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data.Odbc;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace SolveVan
{
    class FormatSales
    {
        String request = string.Empty;
        String response = string.Empty;
        String company = string.Empty;
        /// <summary>
        /// Company name given to the constructor. It is the value placed into every ODBC query and
        /// every XML request, while company only appears in log text.
        /// </summary>
        String i_company;
        String guid = string.Empty;
        String cid = string.Empty;
        /// <summary>
        /// Holds the raw text of the last HTTP reply. UseWebRequest clears it at the start of each
        /// call and overwrites it.
        /// </summary>
        String responseFromTally = string.Empty;
        /// <summary>
        /// Set on each UseWebRequest call and reused by UseDeleteRequest, so delete requests go to
        /// the port read by the most recent UseWebRequest call.
        /// </summary>
        string portNo = string.Empty;
        /// <summary>
        /// Status and voucher id reported for the current entry. send_sales resets both to "0"
        /// before each posted entry and overwrites them only when the reply carries CREATED or
        /// LASTVCHID.
        /// </summary>
        string defaultStatus = "0", defaultVchId = "0";
        /// <summary>
        /// Written by set_inventory_list for every item, so after the loop it holds the last item's
        /// price_list, or "" if that item has none. For example, items [{price_list:"Retail"},{}]
        /// leave "", and content_tag then emits no PRICELEVEL tag.
        /// </summary>
        string price_list = "";
        /// <summary>
        /// Shared by every query method. send_sales opens it before the first query and closes it
        /// at the end, and ExecuteReader needs the connection open.
        /// </summary>
        private OdbcConnection ledger_con;
        /// <summary>
        /// Party ledger fields keyed n1, a1..a5, s_name, c_name and gst_no. It is rebuilt for each
        /// entry by set_ledger_list. content_tag indexes it directly, so it must be non-empty,
        /// which send_sales checks first.
        /// </summary>
        private Dictionary<String, String> ledger_list;
        /// <summary>
        /// Running total of item amounts for the current entry. set_inventory_list resets it to 0
        /// and adds each item's amount.
        /// </summary>
        private double item_amt = 0;
        /// <summary>
        /// "purchase" selects purchase voucher names, purchase ledgers and the sign of item
        /// amounts. "sales" selects the Mobile_Sales folder and the secured_tspath slot.
        /// </summary>
        private string im_type = string.Empty;

        /// <summary>
        /// Stores the identifiers used for requests and file paths and creates the shared
        /// connection without opening it.
        /// </summary>
        public FormatSales(string company, string guid, string cid, string im_type)
        {
            this.i_company = company;
            this.guid = guid;
            this.cid = cid;
            this.im_type = im_type;
            ledger_con = new OdbcConnection("DSN=" + set_dsn_name());
        }

        /// <summary>
        /// Builds a DSN name from the digits returned by NewDetails.get_osv and the default port
        /// number. For "64" it prefers TallyODBC64_&lt;port&gt; and falls back to
        /// TallyODBC_&lt;port&gt;, accepting a name only if a test connection opens. For "32" it
        /// returns TallyODBC_&lt;port&gt; without probing. For any other value, or when neither
        /// probe succeeds, it returns an empty string. Example: port 9000 and "64" try
        /// "TallyODBC64_9000" first.
        /// </summary>
        private String set_dsn_name()
        {
            String port_arc = NewDetails.int_only(NewDetails.get_osv());
            String port_no = NewDetails.default_port_no();
            String port_name = String.Empty;
            if (port_arc == "64")
            {
                if (is_this_dsn("TallyODBC64_" + port_no))
                    port_name = "TallyODBC64_" + port_no;
                else if (is_this_dsn("TallyODBC_" + port_no))
                    port_name = "TallyODBC_" + port_no;
            }
            else if (port_arc == "32")
                port_name = "TallyODBC_" + port_no;
            return port_name;
        }

        /// <summary>
        /// Reports whether a connection to the named DSN can be opened. It opens and closes a
        /// throwaway connection, and any exception is logged and turned into false rather than
        /// rethrown.
        /// </summary>
        bool is_this_dsn(String dsn)
        {
            // This local connection shadows the field of the same name, so probing never touches
            // the shared connection.
            OdbcConnection ledger_con = new OdbcConnection("DSN=" + dsn);
            bool stat = false;
            try
            {
                ledger_con.Open();
                stat = true;
                ledger_con.Close();
            }
            catch (Exception ex)
            {
                // The log text reports "2" for a DSN name containing "64" and "1" otherwise.
                AppError.error("COULD NOT ABLE TO CONNECT " + (dsn.Contains("64") ? "2" : "1") + " PORT CAUSING " + ex.Message, "PORTCON " + company);
                stat = false;
            }
            return stat;
        }

        /// <summary>
        /// Converts every entry of sos_array and returns one ImportStatus per entry that matched a
        /// ledger. An entry whose ledger is not found gets no status, so the result can be shorter
        /// than the input. The connection is opened at the start and closed at the end. An
        /// exception thrown in between leaves the method before the Close call.
        /// </summary>
        public Array send_sales(JArray sos_array)
        {
            var import_status_list = new List<ImportStatus>();
            // Must come before check_sales_exists, which may run an ODBC query through
            // get_odbc_parent.
            ledger_con.Open();
            // Chooses the mode: true posts each entry separately and reads the reply; false
            // gathers all entries into one envelope written to a file.
            bool tbinder = NewDetails.tally_data_binder();
            check_sales_exists(im_type);
            // This request is sent once, before any entry is processed; its reply overwrites the
            // response field.
            var bfm_send = TallyXmlRequest.import_BFMLedger(i_company);
            response = UseWebRequest(bfm_send);

            if (tbinder)
            {
                foreach (var sos_obj in sos_array.Children<JObject>())
                {
                    // Reset per entry so values from the previous entry never carry into this
                    // entry's status or PRICELEVEL.
                    price_list = "";
                    defaultStatus = "0"; defaultVchId = "0";
                    // Looks up by pid when pid is not "0", otherwise by name; the result replaces
                    // ledger_list.
                    set_ledger_list(sos_obj["pid"].ToString(), sos_obj["name"].ToString());
                    if (ledger_list != null && ledger_list.Count() > 0)
                    {
                        var status = new ImportStatus();
                        var xmlRequest = new StringBuilder();
                        // Each entry gets its own complete ENVELOPE built by struct_request.
                        xmlRequest.Append(struct_request(sos_obj));
                        // xmlResponse throws if the reply is not well-formed XML. A connection
                        // failure returns a LINEERROR reply instead, which parses but lacks
                        // CREATED, so the status stays "0".
                        string xmlreply = xmlResponse(xmlRequest.ToString());
                        JObject jsonResponse = JObject.Parse(xmlreply);
                        if(jsonResponse.Count>0)
                        {
                            // The key expressions reduce to the literal names RESPONSE, CREATED
                            // and LASTVCHID, matching the upper-case elements of the reply.
                            var jsonRespObj = (JObject)jsonResponse["RESPONSE".ToUpper().Replace(" ", "").ToString()];
                            status.id = sos_obj["id"].ToString();
                            // Example: a reply
                            // <RESPONSE><CREATED>1</CREATED><LASTVCHID>245</LASTVCHID></RESPONSE>
                            // gives status "1" and tid "245"; a missing element keeps its "0".
                            if (jsonRespObj.Property("CREATED".ToUpper().Replace(" ", "")) != null)
                                defaultStatus = jsonRespObj["CREATED".ToUpper().Replace(" ", "")].ToString();
                            if (jsonRespObj.Property("LASTVCHID".ToUpper().Replace(" ", "")) != null)
                                defaultVchId = jsonRespObj["LASTVCHID".ToUpper().Replace(" ", "")].ToString();
                            status.status = defaultStatus;
                            status.tid = defaultVchId;
                            status.id = sos_obj["id"].ToString();
                            import_status_list.Add(status);
                        }
                       
                        // Sends the delete_log request after each posted entry, in addition to the
                        // one sent at the end of the method.
                        delete_log("TSReset");
                    }
                    else
                        AppError.error("The ledger " + sos_obj["pid"].ToString() + " - " + sos_obj["name"].ToString() + " does not exist", company);

                }
            }
            else
            {
                // File mode: message bodies for all entries are concatenated into msg_value and
                // wrapped in a single envelope.
                string msg_value = "";
                var xmlRequest = new StringBuilder();
                xmlRequest.Append(open_tag("ENVELOPE"));
                xmlRequest.Append(set_header("Import Data"));
                xmlRequest.Append(open_tag("BODY"));
                xmlRequest.Append(open_tag("IMPORTDATA"));
                xmlRequest.Append(set_request_desc());
                xmlRequest.Append(open_tag("REQUESTDATA"));

                foreach (var sos_obj in sos_array.Children<JObject>())
                {
                    var status = new ImportStatus();
                    set_ledger_list(sos_obj["pid"].ToString(), sos_obj["name"].ToString());
                    if (ledger_list != null && ledger_list.Count() > 0 )
                    {
                        // In this mode the status is recorded as "1" with tid "0" when the voucher
                        // is added to the file, not from any server reply.
                        msg_value += content_tag(sos_obj);
                        status.status = "1";
                        status.tid = "0";
                        status.id = sos_obj["id"].ToString();
                        import_status_list.Add(status);
                    }
                }
                // The file is written only if at least one entry matched a ledger; otherwise the
                // stored path is cleared.
                if (msg_value != "")
                {
                    xmlRequest.Append(msg_value);
                    xmlRequest.Append(close_tag("REQUESTDATA"));
                    xmlRequest.Append(close_tag("IMPORTDATA"));
                    xmlRequest.Append(close_tag("BODY"));
                    xmlRequest.Append(close_tag("ENVELOPE"));
                    // set_path creates the target folder and returns a timestamped file name
                    // inside it.
                    var send_path = set_path();
                    File.WriteAllText(send_path, xmlRequest.ToString());
                    // The written path goes to secured_tspath for "sales" and to secured_tppath
                    // for any other im_type.
                    if (im_type == "sales")
                        NewDetails.secured_tspath = send_path;
                    else
                        NewDetails.secured_tppath = send_path;
                }
                else
                {
                    xmlRequest = new StringBuilder();
                    if (im_type == "sales")
                        NewDetails.secured_tspath = "";
                    else
                        NewDetails.secured_tppath = "";
                }
            }
            ledger_con.Close();
            // Sent in both modes, after the connection is closed.
            delete_log("TSReset");
            return import_status_list.ToArray();
         }

        /// <summary>
        /// Asks the server whether the voucher type named "BFM Purchase" (for "purchase") or "BFM
        /// Sales" (otherwise) exists. If the DATA section is empty, it creates the type under the
        /// parent found through ODBC. Replies that are empty or do not start with "&lt;" are
        /// ignored.
        /// </summary>
        private void check_sales_exists(string type)
        {
            string vType = (type == "purchase" ) ? "BFM Purchase" : "BFM Sales";
            var bfm_send = TallyXmlRequest.request_vouchertype_exists(i_company, vType);
            response = UseWebRequest(bfm_send);
            if (response != "" && response.StartsWith("<"))
            {
                // Removes "UDF:" so prefixed element names become plain ones, because XmlDocument
                // rejects a prefix that has no namespace declaration.
                response = (response.Contains("UDF:") ? response.Replace("UDF:", "") : response);
                var xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(response);
                if (xmlDoc.FirstChild.Name == "ENVELOPE")
                {
                    // LoadXml needs the inner XML of DATA to have exactly one root element; that
                    // root's child count decides whether the type exists.
                    string exists = xmlDoc["ENVELOPE"]["BODY"]["DATA"].InnerXml;
                    XmlDocument xmlDocBody = new XmlDocument();
                    xmlDocBody.LoadXml(exists);
                    if (xmlDocBody.DocumentElement.ChildNodes.Count == 0)
                    {
                        // Only "sales" looks up the reserved name "Sales"; every other type looks
                        // up "Purchase".
                        string get_bfm_odbc_id = get_odbc_parent("VoucherType", ((type == "sales") ? "Sales" : "Purchase"));
                        // Automatic numbering is "Yes" only for sales voucher types.
                        string bfm_auto_num = (type == "sales") ? "Yes" : "No";
                        // Nothing is created when no parent voucher type was found.
                        if (get_bfm_odbc_id != "")
                        {
                            var bfm_sent = TallyXmlRequest.import_vouchertype(i_company, vType, get_bfm_odbc_id, bfm_auto_num);
                            response = UseWebRequest(bfm_sent);
                        }
                    }
                    else AppError.error("Voucher type"+ vType+ "  already exists", i_company);
                        
                }
            }
        }
        /// <summary>
        /// Returns the $Name of a VoucherType row whose $ReservedName equals reserved_name. If
        /// several rows match, the last one read wins; an empty string means no match.
        /// </summary>
        private string get_odbc_parent(string table , string reserved_name)
        {
            string ledger_list = string.Empty;
            string qry = "SELECT $Name FROM";
            qry = NewDetails.query_builder(qry, i_company, "VoucherType");
            qry = qry + " WHERE $ReservedName = '" + reserved_name + "'";
            var qry_cmd_ldgr = ledger_con.CreateCommand();
            qry_cmd_ldgr.CommandText = qry;
            OdbcDataReader qry_dtr_ldgr = qry_cmd_ldgr.ExecuteReader();
            if (qry_dtr_ldgr.HasRows)
            {
                while (qry_dtr_ldgr.Read())
                {
                    ledger_list =qry_dtr_ldgr["$Name"].ToString();
                }
            }
            qry_dtr_ldgr.Close();
            qry_cmd_ldgr.Dispose();
            return ledger_list;
        }

        /// <summary>
        /// Picks the first fixed drive whose lower-cased name has no "c", falling back to
        /// default_drive. It then builds
        /// SolveVan\Entries\&lt;Mobile_Sales|Mobile_Purchase&gt;\&lt;guid&gt;\&lt;cid&gt;\&lt;year&gt;,
        /// creates the folder if needed and appends a timestamped file name. Example: fixed drives
        /// C:\ and D:\ give a path under "D:\SolveVan\Entries\".
        /// </summary>
        private String set_path()
        {
            String drive = default_drive();
            DriveInfo[] drives = DriveInfo.GetDrives();
            if (drives.Count() > 0)
            {
                foreach (DriveInfo d in drives)
                {
                    if (!d.Name.ToLower().Contains("c") && d.DriveType.Equals(DriveType.Fixed))
                    {
                        drive = d.Name;
                        break;
                    }
                }
            }
            // Only im_type "sales" maps to Mobile_Sales; every other value uses Mobile_Purchase.
            drive = drive + "SolveVan\\Entries\\"+ (im_type=="sales" ? "Mobile_Sales" : "Mobile_Purchase") +"\\" + NewDetails.remove_special(guid) + "\\" + cid + "\\" + DateTime.Now.ToString("yyyy");
            // CreateDirectory also creates every missing parent folder.
            if (!Directory.Exists(drive))
                Directory.CreateDirectory(drive);
            drive = drive + "\\" + set_title();
            return drive;
        }

        /// <summary>
        /// Names have one-second resolution, and File.WriteAllText replaces an existing file of the
        /// same name.
        /// </summary>
        private String set_title() { return DateTime.Now.ToString("yyyyMMddHHmmss") + ".xml"; }

        /// <summary>
        /// Returns the name of the first fixed drive. With no fixed drive it returns an empty
        /// string, and set_path then builds a path relative to the current directory.
        /// </summary>
        public String default_drive()
        {
            String drive = string.Empty;
            DriveInfo[] drives = DriveInfo.GetDrives();
            if (drives.Count() > 0)
            {
                foreach (DriveInfo d in drives)
                {
                    if (d.DriveType.Equals(DriveType.Fixed))
                    {
                        drive = d.Name;
                        break;
                    }
                }
            }
            return drive;
        }

        /// <summary>
        /// Builds one TALLYMESSAGE/VOUCHER element for an entry from the JSON fields and the ledger
        /// data in ledger_list. Party, consignee and supplier tags take the JSON values when
        /// present and non-blank, falling back to ledger fields. Items come from
        /// set_inventory_list, then the party ledger entry, optional extra ledgers and the CGST,
        /// SGST and IGST entries. It throws if required keys such as id, date, narration, u_name,
        /// t_amt, gross_amount, cgst, sgst, igst or item_details are missing or hold unparseable
        /// values.
        /// </summary>
        private String content_tag ( JObject sos_obj)
        {
            AppError.error("Received "+ im_type + " id is "+sos_obj["id"].ToString(), company);
            string vchnm = (im_type == "purchase") ? "BFM Purchase" : "BFM Sales";
            var msg_value = string.Empty; 
            // case_open_tag keeps case and spaces; open_tag would upper-case and strip spaces,
            // merging the attributes into the tag name.
            msg_value += case_open_tag("TALLYMESSAGE xmlns:UDF=\"TallyUDF\"");
            msg_value += case_open_tag("VOUCHER VCHTYPE=\"" + vchnm + "\" ACTION=\"Create\" OBJVIEW=\"Invoice Voucher View\"");
            // The cast requires is_accounting_invoice to be a boolean JSON value.
            if ((bool) sos_obj["is_accounting_invoice"])
                msg_value += "<VCHENTRYMODE>Accounting Invoice</VCHENTRYMODE>";
            else
                msg_value += "<VCHENTRYMODE>Item Invoice</VCHENTRYMODE>";
            msg_value += set_address_list(sos_obj);
            msg_value += set_basic_address_list(sos_obj);
            // ToString followed by JArray.Parse accepts either an embedded JSON array or a string
            // holding one. Each object in the array emits its own set of party tags.
            if ( sos_obj.Property("buyer") != null && sos_obj["buyer"].ToString() != "")
            {
                JArray buyer_array = JArray.Parse(sos_obj["buyer"].ToString());
                foreach (var buyer_obj in buyer_array.Children<JObject>())
                {
                    if (buyer_obj.Property("name") != null && buyer_obj["name"].ToString() != "")
                        msg_value += set_single("PARTYNAME", NewDetails.format_conversion(buyer_obj["name"].ToString()));
                    else
                        msg_value += set_single("PARTYNAME", NewDetails.format_conversion(ledger_list["n1"].ToString()));
                    if (buyer_obj.Property("state") != null && buyer_obj["state"].ToString() != "")
                        msg_value += set_single("STATENAME", NewDetails.format_conversion(buyer_obj["state"].ToString()));
                    else
                        msg_value += set_single("STATENAME", NewDetails.format_conversion(ledger_list["s_name"].ToString()));
                    if (buyer_obj.Property("country") != null && buyer_obj["country"].ToString() != "")
                        msg_value += set_single("COUNTRYOFRESIDENCE", NewDetails.format_conversion(buyer_obj["country"].ToString()));
                    else
                        msg_value += set_single("COUNTRYOFRESIDENCE", NewDetails.format_conversion(ledger_list["c_name"].ToString()));
                    if (buyer_obj.Property("place_of_supply") != null && buyer_obj["place_of_supply"].ToString() != "")
                        msg_value += set_single("PLACEOFSUPPLY", NewDetails.format_conversion(buyer_obj["place_of_supply"].ToString()));
                    else
                        msg_value += set_single("PLACEOFSUPPLY", NewDetails.format_conversion(ledger_list["s_name"].ToString()));
                    // The ledger fallback for the GSTIN is inserted without format_conversion,
                    // unlike the other fallbacks.
                    if (buyer_obj.Property("gst_no") != null && buyer_obj["gst_no"].ToString() != "")
                        msg_value += set_single("PARTYGSTIN", NewDetails.format_conversion(buyer_obj["gst_no"].ToString()));
                    else
                        msg_value += set_single("PARTYGSTIN", ledger_list["gst_no"].ToString());
                }
            }
            else
            {
                // No buyer: all party tags come from the matched ledger.
                msg_value += set_single("STATENAME", NewDetails.format_conversion(ledger_list["s_name"].ToString()));
                msg_value += set_single("COUNTRYOFRESIDENCE", NewDetails.format_conversion(ledger_list["c_name"].ToString()));
                msg_value += set_single("PARTYGSTIN", ledger_list["gst_no"].ToString());
                msg_value += set_single("PLACEOFSUPPLY", NewDetails.format_conversion(ledger_list["s_name"].ToString()));
                msg_value += set_single("PARTYNAME", NewDetails.format_conversion(ledger_list["n1"].ToString()));
            }

            // Consignee values fill the BASICBUYERNAME, CONSIGNEESTATENAME and CONSIGNEEGSTIN
            // tags, each falling back to the ledger.
            if (sos_obj.Property("consignee") != null && sos_obj["consignee"].ToString() != "")
            {
                JArray buyer_array = JArray.Parse(sos_obj["consignee"].ToString());
                foreach (var buyer_obj in buyer_array.Children<JObject>())
                {
                    if (buyer_obj.Property("name") != null && buyer_obj["name"].ToString() != "")
                        msg_value += set_single("BASICBUYERNAME", NewDetails.format_conversion(buyer_obj["name"].ToString()));
                    else
                        msg_value += set_single("BASICBUYERNAME", NewDetails.format_conversion(ledger_list["n1"].ToString()));
                    if (buyer_obj.Property("state") != null && buyer_obj["state"].ToString() != "")
                        msg_value += set_single("CONSIGNEESTATENAME", NewDetails.format_conversion(buyer_obj["state"].ToString()));
                    else
                        msg_value += set_single("CONSIGNEESTATENAME", NewDetails.format_conversion(ledger_list["s_name"].ToString()));

                    if (buyer_obj.Property("gst_no") != null && buyer_obj["gst_no"].ToString() != "")
                        msg_value += set_single("CONSIGNEEGSTIN", NewDetails.format_conversion(buyer_obj["gst_no"].ToString()));
                    else
                        msg_value += set_single("CONSIGNEEGSTIN", ledger_list["gst_no"].ToString());
                }
            }
            else
            {
                msg_value += set_single("CONSIGNEESTATENAME", NewDetails.format_conversion(ledger_list["s_name"].ToString()));
                msg_value += set_single("CONSIGNEEGSTIN", ledger_list["gst_no"].ToString());
                msg_value += set_single("BASICBUYERNAME", NewDetails.format_conversion(ledger_list["n1"].ToString()));
            }

            // When both buyer and supplier_info are present, both blocks emit PARTYNAME, STATENAME
            // and the other party tags, buyer first.
            if (sos_obj.Property("supplier_info") != null && sos_obj["supplier_info"].ToString() != "")
            {
                JArray buyer_array = JArray.Parse(sos_obj["supplier_info"].ToString());
                foreach (var buyer_obj in buyer_array.Children<JObject>())
                {
                    if (buyer_obj.Property("name") != null && buyer_obj["name"].ToString() != "")
                        msg_value += set_single("PARTYNAME", NewDetails.format_conversion(buyer_obj["name"].ToString()));
                    else
                        msg_value += set_single("PARTYNAME", NewDetails.format_conversion(ledger_list["n1"].ToString()));
                    if (buyer_obj.Property("state") != null && buyer_obj["state"].ToString() != "")
                        msg_value += set_single("STATENAME", NewDetails.format_conversion(buyer_obj["state"].ToString()));
                    else
                        msg_value += set_single("STATENAME", NewDetails.format_conversion(ledger_list["s_name"].ToString()));
                    if (buyer_obj.Property("country") != null && buyer_obj["country"].ToString() != "")
                        msg_value += set_single("COUNTRYOFRESIDENCE", NewDetails.format_conversion(buyer_obj["country"].ToString()));
                    else
                        msg_value += set_single("COUNTRYOFRESIDENCE", NewDetails.format_conversion(ledger_list["c_name"].ToString()));
                    if (buyer_obj.Property("place_of_supply") != null && buyer_obj["place_of_supply"].ToString() != "")
                        msg_value += set_single("PLACEOFSUPPLY", NewDetails.format_conversion(buyer_obj["place_of_supply"].ToString()));
                    else
                        msg_value += set_single("PLACEOFSUPPLY", NewDetails.format_conversion(ledger_list["s_name"].ToString()));
                    if (buyer_obj.Property("gst_no") != null && buyer_obj["gst_no"].ToString() != "")
                        msg_value += set_single("PARTYGSTIN", NewDetails.format_conversion(buyer_obj["gst_no"].ToString()));
                    else
                        msg_value += set_single("PARTYGSTIN", ledger_list["gst_no"].ToString());
                }
            }
            else if (sos_obj.Property("buyer") == null || sos_obj["buyer"].ToString() == "")
            {
                msg_value += set_single("STATENAME", NewDetails.format_conversion(ledger_list["s_name"].ToString()));
                msg_value += set_single("COUNTRYOFRESIDENCE", NewDetails.format_conversion(ledger_list["c_name"].ToString()));
                msg_value += set_single("PARTYGSTIN", ledger_list["gst_no"].ToString());
                msg_value += set_single("PLACEOFSUPPLY", NewDetails.format_conversion(ledger_list["s_name"].ToString()));
                msg_value += set_single("PARTYNAME", NewDetails.format_conversion(ledger_list["n1"].ToString()));
            }

            // set_plain_date reformats the entry date as yyyyMMdd; the same value is reused for
            // EFFECTIVEDATE.
            msg_value += set_plain_date("DATE", sos_obj["date"].ToString());
            msg_value += set_single("NARRATION", NewDetails.format_conversion(sos_obj["narration"].ToString()));
            msg_value += set_single("BASICORDERREF", NewDetails.format_conversion(sos_obj["u_name"].ToString()));
            msg_value += set_single("VOUCHERTYPENAME", vchnm);
            // REFERENCE is written as an empty element when invoice_no is absent.
            msg_value += set_single("REFERENCE", (sos_obj.Property("invoice_no") != null ? sos_obj["invoice_no"].ToString() : ""));
            // The party ledger and base party are always the matched ledger's name, even when
            // buyer data supplies a different PARTYNAME.
            msg_value += set_single("PARTYLEDGERNAME", NewDetails.format_conversion(ledger_list["n1"].ToString()));
            msg_value += set_single("BASICBASEPARTYNAME", NewDetails.format_conversion(ledger_list["n1"].ToString()));
            msg_value += set_single("PERSISTEDVIEW", "Invoice Voucher View");
            msg_value += set_plain_date("EFFECTIVEDATE", sos_obj["date"].ToString());
            msg_value += "<ISINVOICE>Yes</ISINVOICE>";

            // The payment mode text is written to BASICDUEDATEOFPYMT without format_conversion.
            if (!(sos_obj.Property("mode_of_payment") == null))
            {
                if (sos_obj["mode_of_payment"].ToString() != "")
                    msg_value += set_single("BASICDUEDATEOFPYMT", sos_obj["mode_of_payment"].ToString());
            }

            if (!(sos_obj.Property("other_reference") == null))
            {
                if (sos_obj["other_reference"].ToString() != "")
                    msg_value += set_single("BASICORDERREF", sos_obj["other_reference"].ToString());
            }

            if (!(sos_obj.Property("terms_of_delivery") == null))
            {
                if (sos_obj["terms_of_delivery"].ToString() != "")
                    msg_value = msg_value + "<BASICORDERTERMS.LIST TYPE = \"String\"><BASICORDERTERMS>" + NewDetails.format_conversion(sos_obj["terms_of_delivery"].ToString()) + "</BASICORDERTERMS></BASICORDERTERMS.LIST>";
            }

            // despatch_detail must hold a JSON object or a string holding one; each non-empty
            // field adds one shipping tag.
            if (!(sos_obj.Property("despatch_detail") == null) && sos_obj["despatch_detail"].ToString() != "")
            {
                JObject desp_det_obj = JObject.Parse(sos_obj["despatch_detail"].ToString());

                if (!(desp_det_obj.Property("despatch_no") == null))
                {
                    if (desp_det_obj["despatch_no"].ToString() != "")
                        msg_value += set_single("BASICSHIPDOCUMENTNO", NewDetails.format_conversion(desp_det_obj["despatch_no"].ToString()));
                }

                if (!(desp_det_obj.Property("despatch_through") == null))
                {
                    if (desp_det_obj["despatch_through"].ToString() != "")
                        msg_value += set_single("BASICSHIPPEDBY", NewDetails.format_conversion(desp_det_obj["despatch_through"].ToString()));
                }

                if (!(desp_det_obj.Property("destination") == null))
                {
                    if (desp_det_obj["destination"].ToString() != "")
                        msg_value += set_single("BASICFINALDESTINATION", NewDetails.format_conversion(desp_det_obj["destination"].ToString()));
                }

                if (!(desp_det_obj.Property("bill_landing_or_lrr") == null))
                {
                    if (desp_det_obj["bill_landing_or_lrr"].ToString() != "")
                        msg_value += set_single("BILLOFLADINGNO", NewDetails.format_conversion(desp_det_obj["bill_landing_or_lrr"].ToString()));
                }

                if (!(desp_det_obj.Property("motor_vehicle") == null))
                {
                    if (desp_det_obj["motor_vehicle"].ToString() != "") 
                        msg_value += set_single("BASICSHIPVESSELNO", NewDetails.format_conversion(desp_det_obj["motor_vehicle"].ToString()));
                }

                if (!(desp_det_obj.Property("date") == null))
                {
                    if (desp_det_obj["date"].ToString() != "")
                        msg_value += set_plain_date("BILLOFLADINGDATE", desp_det_obj["date"].ToString());
                }
            }

            // The e-way bill date falls back to the entry date when bill_date is missing or blank.
            if (!(sos_obj.Property("eway_detail") == null) && sos_obj["eway_detail"].ToString() != "")
            {
                string eway_str = string.Empty;
                JObject eway_obj = JObject.Parse(sos_obj["eway_detail"].ToString());
                if (!(eway_obj.Property("bill_no") == null))
                {
                    if (eway_obj["bill_no"].ToString() != "")
                        eway_str += set_single("BILLNUMBER", eway_obj["bill_no"].ToString());
                }    

                if (!(eway_obj.Property("bill_date") == null) && eway_obj["bill_date"].ToString() != "")
                    eway_str += set_plain_date("BILLDATE", eway_obj["bill_date"].ToString());
                else
                    eway_str += set_plain_date("BILLDATE", sos_obj["date"].ToString());

                if (!(eway_obj.Property("document_type") == null))
                {
                    if (eway_obj["document_type"].ToString() != "")
                        eway_str += set_single("DOCUMENTTYPE", eway_obj["document_type"].ToString());
                }

                if (!(eway_obj.Property("sub_type") == null))
                {
                    if (eway_obj["sub_type"].ToString() != "")
                        eway_str += set_single("SUBTYPE", eway_obj["sub_type"].ToString());
                }
                msg_value=msg_value + "<EWAYBILLDETAILS.LIST>" + eway_str + "</EWAYBILLDETAILS.LIST>";
            }
            if (NewDetails.tally_optional_binder())
                msg_value += set_single("ISOPTIONAL", "Yes");

            string isDeemedPositive = (im_type == "purchase") ? "Yes" : "No";
            // Must run before the PRICELEVEL check and before ex_val is computed, because
            // set_inventory_list writes both price_list and item_amt.
            msg_value += set_inventory_list(sos_obj, (JArray) sos_obj["item_details"], isDeemedPositive);
            if (price_list != "")
                msg_value += set_single("PRICELEVEL", NewDetails.format_conversion(price_list));
            // The party entry uses the flag opposite to the items: for sales it is "Yes", so
            // set_ledger_entries negates it. Example: t_amt 1180 on a sale gives AMOUNT
            // "-1180.00", while item amounts stay positive.
            msg_value += set_ledger_entries(NewDetails.format_conversion(ledger_list["n1"].ToString()), sos_obj["t_amt"].ToString(), (im_type == "purchase" ? "No" : "Yes"), sos_obj);

            if (sos_obj.Property("sales_ledger_params") != null || sos_obj.Property("purchase_ledger_params") != null)
            {
                // A purchase reads purchase_ledger_params and a sale reads sales_ledger_params,
                // whichever of the two keys let the check pass.
                String ledger_params = (isDeemedPositive == "Yes" ? sos_obj["purchase_ledger_params"].ToString() : sos_obj["sales_ledger_params"].ToString());
                if (ledger_params != String.Empty)
                {
                    var ledger_params_array = JArray.Parse(ledger_params);
                    if (ledger_params_array.Count() > 0)
                    {
                        foreach (var ledger_params_obj in ledger_params_array.Children<JObject>())
                        {
                            double l_amt = double.Parse(ledger_params_obj["amt"].ToString());
                            string l_id = ledger_params_obj["id"].ToString();
                            // Each extra ledger is resolved by master id, and ids with no matching
                            // ledger are skipped.
                            string l_name = get_master_name_by_id(l_id, "Ledger");
                            if (l_name != "")
                                msg_value += set_ledger_entries(l_name, l_amt.ToString(), isDeemedPositive, ledger_params_obj);
                        }
                    }
                }
            }

            // Each of these parses throws FormatException if gross_amount or a tax field is not
            // numeric.
            double gross_amount = double.Parse(sos_obj["gross_amount"].ToString());
            double cgst_amt = double.Parse(sos_obj["cgst"].ToString()), sgst_amt = double.Parse(sos_obj["sgst"].ToString()), igst_amt = double.Parse(sos_obj["igst"].ToString()), ex_val = 0.00;
            ex_val = item_amt - gross_amount;
            // Tax entries use the fixed ledger names CGST, SGST and IGST, and set_ledger_entries
            // omits any whose amount is zero.
            msg_value += set_ledger_entries("CGST", sos_obj["cgst"].ToString(), isDeemedPositive, sos_obj );
            msg_value += set_ledger_entries("SGST", sos_obj["sgst"].ToString(), isDeemedPositive, sos_obj);
            msg_value += set_ledger_entries("IGST", sos_obj["igst"].ToString(), isDeemedPositive, sos_obj);
            msg_value += close_tag("VOUCHER");
            msg_value += close_tag("TALLYMESSAGE");
            return msg_value;
        }

        /// <summary>
        /// Returns the name of the VoucherType whose master id equals vch_type. With no vch_type or
        /// no match, it returns "BFM Sales" for "sales" and "BFM Purchase" otherwise.
        /// </summary>
        private string set_vch_type(JObject sos_obj)
        {
            string ledger_list = string.Empty;
            if (sos_obj.Property("vch_type") != null && sos_obj["vch_type"].ToString() != "" )
            {
                string qry = "SELECT $Name FROM";
                qry = NewDetails.query_builder(qry, i_company, "VoucherType");
                qry = qry + " WHERE $MasterID = " + sql_id(sos_obj["vch_type"].ToString());
                var qry_cmd_ldgr = ledger_con.CreateCommand();
                qry_cmd_ldgr.CommandText = qry;
                OdbcDataReader qry_dtr_ldgr = qry_cmd_ldgr.ExecuteReader();
                if (qry_dtr_ldgr.HasRows)
                {
                    while (qry_dtr_ldgr.Read())
                    {
                        ledger_list = qry_dtr_ldgr["$Name"].ToString();
                    }
                }
                qry_dtr_ldgr.Close();
                qry_cmd_ldgr.Dispose();
            }

            if (ledger_list == "")
                ledger_list = (im_type == "sales") ? "BFM Sales" : "BFM Purchase";
            return ledger_list;
        }
        /// <summary>
        /// Replaces ledger_list with the fields of the ledger matched by master id (pid not "0") or
        /// by name. It is left empty when no row matches, which send_sales treats as a missing
        /// ledger.
        /// </summary>
        private void set_ledger_list(string pid, string pname)
        {
            ledger_list = new Dictionary<string, string>();
            string qry = "SELECT $Name, $OnlyAlias, $_Address1, $_Address2, $_Address3, $_Address4, $_Address5, $LedStateName, $CountryName, $PartyGSTIN FROM";
            qry = NewDetails.query_builder(qry, i_company, "Ledger");
            if (pid != "0")
            {
                // sql_id turns a non-numeric pid into "0".
                qry = qry + " WHERE $MasterId = " + sql_id(pid);
            }
            else if (pname != "")
            {
                // Dots are removed from the name. A name containing an apostrophe is wrapped in
                // double quotes with any double quotes removed; otherwise single quotes are used.
                // Example: "A's Traders." becomes $Name = "A's Traders".
                qry = pname.Contains("'") ? qry + " WHERE $Name = \"" + (pname.Contains(".") ? pname.Replace(".", "") : pname).Replace("\"", "") + "\"" : qry + " WHERE $Name = '" + (pname.Contains(".") ? pname.Replace(".", "") : pname) + "'";
            }
            else
            {
                // Reached only when pid is "0" and pname is empty, so it compares $Name with an
                // empty string.
                qry = qry + " WHERE $Name = '" + (pname.Contains(".") ? pname.Replace(".", "") : pname) + "'";
            }
            var qry_cmd_ldgr = ledger_con.CreateCommand();
            qry_cmd_ldgr.CommandText = qry;
            OdbcDataReader qry_dtr_ldgr = qry_cmd_ldgr.ExecuteReader();
            if (qry_dtr_ldgr.HasRows)
            {
                // Dictionary.Add throws ArgumentException on a second row, because the key "n1"
                // would repeat.
                while (qry_dtr_ldgr.Read())
                {
                    var name = qry_dtr_ldgr["$Name"];
                    ledger_list.Add("n1", qry_dtr_ldgr["$Name"].ToString());
                    ledger_list.Add("a1", qry_dtr_ldgr["$_Address1"].ToString());
                    ledger_list.Add("a2", qry_dtr_ldgr["$_Address2"].ToString());
                    ledger_list.Add("a3", qry_dtr_ldgr["$_Address3"].ToString());
                    ledger_list.Add("a4", qry_dtr_ldgr["$_Address4"].ToString());
                    ledger_list.Add("a5", qry_dtr_ldgr["$_Address5"].ToString());
                    ledger_list.Add("s_name", qry_dtr_ldgr["$LedStateName"].ToString());
                    ledger_list.Add("c_name", qry_dtr_ldgr["$CountryName"].ToString());
                    ledger_list.Add("gst_no", qry_dtr_ldgr["$PartyGSTIN"].ToString());
                }
            }
            qry_dtr_ldgr.Close();
            qry_cmd_ldgr.Dispose();
            return;
        }

        /// <summary>
        /// Returns id unchanged when long.TryParse accepts it and "0" otherwise, so only numeric
        /// text reaches the MasterId comparisons. Example: "12a" gives "0", "-5" stays "-5".
        /// </summary>
        private string sql_id(string id)
        {
            long number;
            return long.TryParse(id, out number) ? id : "0";
        }

        /// <summary>
        /// Returns the $Name of the row in the given table whose $MasterId equals id. The last row
        /// read wins, and an empty string means no match.
        /// </summary>
        public string get_master_name_by_id(string id, string table)
        {
            string ledger_list = string.Empty;
            string qry = "SELECT $Name FROM";
            qry = NewDetails.query_builder(qry, i_company, table);
            qry = qry + " WHERE $MasterId = " + sql_id(id);
            var qry_cmd_ldgr = ledger_con.CreateCommand();
            qry_cmd_ldgr.CommandText = qry;
            OdbcDataReader qry_dtr_ldgr = qry_cmd_ldgr.ExecuteReader();
            if (qry_dtr_ldgr.HasRows)
            {
                while (qry_dtr_ldgr.Read())
                {
                    ledger_list = qry_dtr_ldgr["$Name"].ToString();
                }
            }
            qry_dtr_ldgr.Close();
            qry_cmd_ldgr.Dispose();
            return ledger_list;
        }

        /// <summary>
        /// Wraps one entry's voucher in the full ENVELOPE/HEADER/BODY/IMPORTDATA structure, with
        /// the company set in REQUESTDESC.
        /// </summary>
        public String struct_request(JObject sos_obj)
        {
            return string.Empty + open_tag("ENVELOPE") + set_header("Import Data") + open_tag("BODY") +
                    open_tag("IMPORTDATA") + set_request_desc() + set_request_data(sos_obj) + close_tag("IMPORTDATA") + close_tag("BODY") + close_tag("ENVELOPE");
        }

        private String set_request_data(JObject sos_obj)
        {
            return string.Empty + open_tag("REQUESTDATA") + content_tag(sos_obj) + close_tag("REQUESTDATA");
        }

        /// <summary>
        /// Builds one ALLINVENTORYENTRIES.LIST per item, each holding one batch allocation and one
        /// accounting allocation. It also resets and refills item_amt and overwrites price_list per
        /// item. An empty item_details array returns an empty string and leaves item_amt at 0.
        /// </summary>
        private string set_inventory_list(JObject sos_obj, JArray item_details, string IsDeemed )
        {
            item_amt = 0;
            string acc_pieces = string.Empty;
            if (item_details.Count() > 0)
            {
                foreach (var inv_obj in item_details.Children<JObject>())
                {
                    price_list = inv_obj.Property("price_list") != null ? inv_obj["price_list"].ToString() : "";
                    // get_item_det returns [BaseUnits, Name, OnlyAlias] per row, so index 1 is the
                    // stock item name; without a match the JSON i_name is used.
                    List<string> item_det = get_item_det(inv_obj["iid"].ToString());
                    String ts_name = NewDetails.format_conversion(item_det.Count > 1 ? item_det[1] : inv_obj["i_name"].ToString());
                    String ts_uom_name = inv_obj["uom"].ToString();
                    acc_pieces += open_tag("ALLINVENTORYENTRIES.LIST");
                    acc_pieces += set_single("STOCKITEMNAME", ts_name);
                    acc_pieces += set_single("ISDEEMEDPOSITIVE", IsDeemed);
                    acc_pieces += set_single("ISLASTDEEMEDPOSITIVE", IsDeemed);
                    // amt_format gives two decimals, and the "-" is added for purchases. Example:
                    // amt "250" gives "-250.00" on a purchase and "250.00" on a sale.
                    acc_pieces += set_single("AMOUNT", (IsDeemed == "Yes" ? "-" : "") + amt_format(double.Parse(inv_obj["amt"].ToString())));
                    string item_disc = inv_obj.Property("dst") != null ? inv_obj["dst"].ToString() : "0";
                    // A missing dst counts as "0"; a real discount adds a percentage tag, and
                    // set_rate then grosses up the rate.
                    if (item_disc != "" && item_disc != "0")
                    {
                        acc_pieces += set_single("DISCOUNT", item_disc + "%");
                        acc_pieces += set_rate("RATE", inv_obj["qty"].ToString(), inv_obj["amt"].ToString(), ts_uom_name, item_disc);
                    }
                    else
                        acc_pieces += set_rate("RATE", inv_obj["qty"].ToString(), inv_obj["amt"].ToString(), ts_uom_name, item_disc);
                    // ACTUALQTY uses a_qty unless it is missing or exactly "0", while BILLEDQTY
                    // always uses qty.
                    string act_qty = inv_obj.Property("a_qty") != null && !inv_obj["a_qty"].ToString().Equals("0")  ? inv_obj["a_qty"].ToString() : inv_obj["qty"].ToString();
                    acc_pieces += set_single("ACTUALQTY", act_qty + " " + ts_uom_name);
                    acc_pieces += set_single("BILLEDQTY", inv_obj["qty"].ToString() + " " + ts_uom_name);

                    if (inv_obj.Property("item_desc") != null)
                    {
                        acc_pieces += case_open_tag("BASICUSERDESCRIPTION.LIST TYPE=\"STRING\"");
                        acc_pieces += set_single("BASICUSERDESCRIPTION", NewDetails.format_conversion(inv_obj["item_desc"].ToString()));
                        acc_pieces += close_tag("BASICUSERDESCRIPTION.LIST");
                    }

                    // The batch allocation always uses "Primary Batch", and its quantities come
                    // from qty even when a_qty differs.
                    acc_pieces += open_tag("BATCHALLOCATIONS.LIST");
                    acc_pieces += set_single("GODOWNNAME", set_gdn(inv_obj));
                    acc_pieces += set_single("BATCHNAME","Primary Batch");
                    acc_pieces += set_single("AMOUNT", (IsDeemed == "Yes" ? "-" : "") + amt_format(double.Parse(inv_obj["amt"].ToString())));
                    acc_pieces += set_single("ACTUALQTY", inv_obj["qty"].ToString() + " " + ts_uom_name);
                    acc_pieces += set_single("BILLEDQTY", inv_obj["qty"].ToString() + " " + ts_uom_name);
                    acc_pieces += close_tag("BATCHALLOCATIONS.LIST");

                    acc_pieces += open_tag("ACCOUNTINGALLOCATIONS.LIST");
                    // Purchases post the item to p_ledger and sales to s_ledger; the key is read
                    // from the item JSON.
                    acc_pieces += set_single("LEDGERNAME", NewDetails.format_conversion((IsDeemed == "Yes") ? inv_obj["p_ledger"].ToString() : inv_obj["s_ledger"].ToString()));
                    acc_pieces += set_single("ISDEEMEDPOSITIVE", IsDeemed);
                    acc_pieces += set_single("LEDGERFROMITEM", "No");
                    acc_pieces += set_single("ISLASTDEEMEDPOSITIVE", IsDeemed);
                    // An empty amt counts as 0.00 in the running total.
                    item_amt += double.Parse(inv_obj["amt"].ToString() == "" ? "0.00" : inv_obj["amt"].ToString());
                    acc_pieces += set_single("AMOUNT", (IsDeemed == "Yes" ? "-" : "") + amt_format(double.Parse(inv_obj["amt"].ToString())));
                    acc_pieces += close_tag("ACCOUNTINGALLOCATIONS.LIST");
                    acc_pieces += close_tag("ALLINVENTORYENTRIES.LIST");
                }
            }

            return acc_pieces;
        }

        /// <summary>
        /// Returns the godown name for gdn_id, or "Main Location" when the id is missing, blank,
        /// "0" or unmatched.
        /// </summary>
        private String set_gdn(JObject inv_obj)
        {
            var gdn_name = "Main Location";
            if (inv_obj.Property("gdn_id") != null)
            {
                string gdn_id = inv_obj["gdn_id"].ToString();
                if (gdn_id != "" && gdn_id != "0")
                {
                    string qry = "SELECT $Name FROM";
                    qry = NewDetails.query_builder(qry, i_company, "Godown");
                    qry = qry + " WHERE $MasterID = " + sql_id(gdn_id);
                    var qry_cmd_godowns = ledger_con.CreateCommand();
                    qry_cmd_godowns.CommandText = qry;
                    OdbcDataReader qry_dtr_godowns = qry_cmd_godowns.ExecuteReader();
                    if (qry_dtr_godowns.HasRows)
                    {
                        while (qry_dtr_godowns.Read())
                        {
                            gdn_name = qry_dtr_godowns["$Name"].ToString();
                        }
                    }
                    qry_dtr_godowns.Close();
                    qry_cmd_godowns.Dispose();
                }
            }
            return gdn_name;
        }

        /// <summary>
        /// Returns a unit text taken from the item's uom, or from item_det, where index 0 is
        /// BaseUnits and index 2 the alias. When the two differ and unit is not "No", val is passed
        /// through NewDetails.string_only and any "of" is removed. Only val is returned. item_det
        /// must be non-empty when uom is absent.
        /// </summary>
        private string get_uom(List<string> item_det, JObject inv_obj)
        {
            String val = "";
            String unit = "";
            if (inv_obj.Property("uom") != null && inv_obj["uom"].ToString() != "")
            {
                val = inv_obj["uom"].ToString();
                unit = inv_obj["uom"].ToString();
            }
            else
            {
                val = item_det[0];
                unit = item_det.Count() > 2 ? item_det[2] : val;
            }
            if (val != unit && unit != "No")
            {
                val = NewDetails.string_only(val);
                val = val.Contains("of") ? val.Replace("of", "") : val;
                if (unit != null && unit != "")
                    unit = val.Replace(unit, "");
            }
            return val;
        }
        /// <summary>
        /// Parses exactly "yyyy-MM-dd HH:mm:ss" with the invariant culture and writes the date as
        /// "d-MMM-yyyy"; other input formats throw FormatException.
        /// </summary>
        private String set_name_date(String tag, String value)
        {
            DateTime dateTime = DateTime.ParseExact(value, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            return set_single(tag, dateTime.ToString("d-MMM-yyyy"));
        }
        /// <summary>
        /// Computes the per-unit rate as amt / qty (the variable named rate holds the quantity).
        /// With a discount it grosses the rate back up to the price before discount. Example: qty
        /// 4, amt 360, discount 10: 360/4 = 90, then 90*100/(100-10) = 100, giving
        /// "&lt;RATE&gt;100.00/Nos&lt;/RATE&gt;" for uom "Nos". A zero qty gives a non-finite
        /// double rather than an exception.
        /// </summary>
        private String set_rate(String tag, String qty, String amt, String uom, string discount)
        {
            bool isDisc = (discount != "" && discount != "0");
            double rate = double.Parse(qty), rupees = (double.Parse(amt) / rate);
            if (isDisc)
                rupees = (rupees * 100) / (100 - double.Parse(discount));
            string value = amt_format(rupees);
            return open_tag(tag) + value + "/" + uom + close_tag(tag);
        }

        /// <summary>
        /// "#.00" always shows two decimals but drops a leading zero: 1180 gives "1180.00", 0.5
        /// gives ".50", 0 gives ".00". The decimal separator follows the current culture.
        /// </summary>
        private String amt_format(double rate)
        {
            return string.Format("{0:#.00}", rate);
        }

        /// <summary>
        /// Returns BaseUnits, Name and OnlyAlias for the stock item with the given master id,
        /// appending one triple per row read. The list is empty when nothing matches.
        /// </summary>
        private List<String> get_item_det(String iid)
        {
            var ledger_arr = new List<String>();
            string qry = "SELECT $Name, $OnlyAlias, $BaseUnits, $VatBaseUnit FROM";
            qry = NewDetails.query_builder(qry, i_company, "StockItem");
            qry = qry + " WHERE $MasterId = " + sql_id(iid);
            var qry_cmd_stock_item = ledger_con.CreateCommand();
            qry_cmd_stock_item.CommandText = qry;
            OdbcDataReader qry_dtr_stock_item = qry_cmd_stock_item.ExecuteReader();
            if (qry_dtr_stock_item.HasRows)
            {
                while (qry_dtr_stock_item.Read())
                {
                    ledger_arr.Add(qry_dtr_stock_item["$BaseUnits"].ToString());
                    ledger_arr.Add(qry_dtr_stock_item["$Name"].ToString());
                    ledger_arr.Add(qry_dtr_stock_item["$OnlyAlias"].ToString());
                }
            }
            qry_dtr_stock_item.Close();
            qry_cmd_stock_item.Dispose();
            return ledger_arr;
        }

        /// <summary>
        /// Returns an empty string for a zero amount, so zero-tax ledgers are left out. l_type is
        /// used for the deemed-positive flag, the party-ledger flag, and (as "Yes") the minus sign.
        /// double.Parse throws on non-numeric amounts.
        /// </summary>
        private String set_ledger_entries(String l_name, String l_amt, String l_type, JObject sos_obj)
        {
            var pieces = string.Empty;
            if ( double.Parse(l_amt)!=0)
            {
                pieces = open_tag("LEDGERENTRIES.LIST") + set_single("LEDGERNAME", l_name) + set_single("ISDEEMEDPOSITIVE", l_type)
                    + set_single("ISPARTYLEDGER", l_type) + set_single("ISLASTDEEMEDPOSITIVE", l_type);
                pieces += set_single("AMOUNT", ((l_type == "Yes") ? "-" : "") + amt_format(double.Parse(l_amt)));
                pieces += close_tag("LEDGERENTRIES.LIST");
            }
            return pieces;
        }

        /// <summary>
        /// Writes the value between normalised open and close tags without changing it.
        /// </summary>
        private string set_single(string tag, String value)
        {
            return open_tag(tag) + value + close_tag(tag);
        }

        /// <summary>
        /// A null value gives an empty element. Any other value must parse with DateTime.Parse
        /// under the current culture, or it throws FormatException.
        /// </summary>
        private string set_plain_date(string tag, string value)
        {
            if (value != null)
                value = DateTime.Parse(value).ToString("yyyyMMdd");
            return open_tag(tag) + value + close_tag(tag);
        }

        /// <summary>
        /// Writes consignee addresses, one BASICBUYERADDRESS per consignee object's "address", or
        /// else every non-empty ledger address line a1..a5 in order. The list wrapper is always
        /// written, even with no lines.
        /// </summary>
        private string set_basic_address_list(JObject sos_obj)
        {
            string pieces = string.Empty;
            if (sos_obj.Property("consignee") != null && sos_obj["consignee"].ToString() != "")
            {
                JArray buyer_array = JArray.Parse(sos_obj["consignee"].ToString());
                if (buyer_array.Count() > 0)
                {
                    foreach (var buyer_obj in buyer_array.Children<JObject>())
                        pieces = pieces + open_tag("BASICBUYERADDRESS") + NewDetails.format_conversion(buyer_obj["address"].ToString()) + close_tag("BASICBUYERADDRESS");
                }
            }
            else
            {
                if (ledger_list.ContainsKey("a1") && ledger_list["a1"].ToString() != string.Empty)
                    pieces = pieces + open_tag("BASICBUYERADDRESS") + NewDetails.format_conversion(ledger_list["a1"].ToString()) + close_tag("BASICBUYERADDRESS");
                if (ledger_list.ContainsKey("a2") && ledger_list["a2"].ToString() != string.Empty)
                    pieces = pieces + open_tag("BASICBUYERADDRESS") + NewDetails.format_conversion(ledger_list["a2"].ToString()) + close_tag("BASICBUYERADDRESS");
                if (ledger_list.ContainsKey("a3") && ledger_list["a3"].ToString() != string.Empty)
                    pieces = pieces + open_tag("BASICBUYERADDRESS") + NewDetails.format_conversion(ledger_list["a3"].ToString()) + close_tag("BASICBUYERADDRESS");
                if (ledger_list.ContainsKey("a4") && ledger_list["a4"].ToString() != string.Empty)
                    pieces = pieces + open_tag("BASICBUYERADDRESS") + NewDetails.format_conversion(ledger_list["a4"].ToString()) + close_tag("BASICBUYERADDRESS");
                if (ledger_list.ContainsKey("a5") && ledger_list["a5"].ToString() != string.Empty)
                    pieces = pieces + open_tag("BASICBUYERADDRESS") + NewDetails.format_conversion(ledger_list["a5"].ToString()) + close_tag("BASICBUYERADDRESS");
            }
            return case_open_tag("BASICBUYERADDRESS.LIST TYPE=\"String\"") + pieces + close_tag("BASICBUYERADDRESS.LIST");
        }

        /// <summary>
        /// Writes ADDRESS lines from buyer, else from supplier_info, else from the non-empty ledger
        /// address lines, inside an ADDRESS.LIST that is always written.
        /// </summary>
        private string set_address_list(JObject sos_obj)
        {
            string pieces = string.Empty;
            if (sos_obj.Property("buyer") != null && sos_obj["buyer"].ToString()!="")
            {
                JArray buyer_array = JArray.Parse(sos_obj["buyer"].ToString());
                if (buyer_array.Count() > 0)
                {
                    foreach (var buyer_obj in buyer_array.Children<JObject>())
                        pieces = pieces + open_tag("ADDRESS") + NewDetails.format_conversion(buyer_obj["address"].ToString()) + close_tag("ADDRESS");
                }
            }
            else if (sos_obj.Property("supplier_info") != null && sos_obj["supplier_info"].ToString() != "")
            {
                JArray buyer_array = JArray.Parse(sos_obj["supplier_info"].ToString());
                if (buyer_array.Count() > 0)
                {
                    foreach (var buyer_obj in buyer_array.Children<JObject>())
                        pieces = pieces + open_tag("ADDRESS") + NewDetails.format_conversion(buyer_obj["address"].ToString()) + close_tag("ADDRESS");
                }
            }
            else
            {
                if (ledger_list.ContainsKey("a1") && ledger_list["a1"].ToString() != string.Empty)
                    pieces = pieces + open_tag("ADDRESS") + NewDetails.format_conversion(ledger_list["a1"].ToString()) + close_tag("ADDRESS");
                if (ledger_list.ContainsKey("a2") && ledger_list["a2"].ToString() != string.Empty)
                    pieces = pieces + open_tag("ADDRESS") + NewDetails.format_conversion(ledger_list["a2"].ToString()) + close_tag("ADDRESS");
                if (ledger_list.ContainsKey("a3") && ledger_list["a3"].ToString() != string.Empty)
                    pieces = pieces + open_tag("ADDRESS") + NewDetails.format_conversion(ledger_list["a3"].ToString()) + close_tag("ADDRESS");
                if (ledger_list.ContainsKey("a4") && ledger_list["a4"].ToString() != string.Empty)
                    pieces = pieces + open_tag("ADDRESS") + NewDetails.format_conversion(ledger_list["a4"].ToString()) + close_tag("ADDRESS");
                if (ledger_list.ContainsKey("a5") && ledger_list["a5"].ToString() != string.Empty)
                    pieces = pieces + open_tag("ADDRESS") + NewDetails.format_conversion(ledger_list["a5"].ToString()) + close_tag("ADDRESS");
            }
            return case_open_tag("ADDRESS.LIST TYPE=\"String\"") + pieces + close_tag("ADDRESS.LIST");
        }

        /// <summary>
        /// Requests the "Vouchers" report with the company set as SVCURRENTCOMPANY, so imported
        /// vouchers go to that company.
        /// </summary>
        private String set_request_desc()
        {
            return open_tag("REQUESTDESC") + open_tag("REPORTNAME") + "Vouchers" + close_tag("REPORTNAME") +
                open_tag("STATICVARIABLES") + open_tag("SVCURRENTCOMPANY") + NewDetails.format_conversion(i_company) + close_tag("SVCURRENTCOMPANY") +
                    close_tag("STATICVARIABLES") + close_tag("REQUESTDESC");
        }

        private String set_header(string type)
        {
            return open_tag("HEADER") + open_tag("TALLYREQUEST") + type + close_tag("TALLYREQUEST") +
                close_tag("HEADER");
        }

        /// <summary>
        /// Upper-cases and removes spaces so every tag matches its close_tag form. Example: "basic
        /// order" gives "&lt;BASICORDER&gt;".
        /// </summary>
        private string open_tag(String tag)
        {
            return "<" + tag.ToUpper().Replace(" ", "") + ">";
        }

        /// <summary>
        /// Used where the tag carries attributes; it pairs with close_tag only when the name part
        /// is already upper-case without spaces.
        /// </summary>
        private string case_open_tag(String tag)
        {
            return "<" + tag + ">";
        }

        /// <summary>
        /// Applies the same normalisation as open_tag, so open_tag("x y") and close_tag("x y")
        /// always match.
        /// </summary>
        private string close_tag(String tag)
        {
            return "</" + tag.ToUpper().Replace(" ", "") + ">";
        }

        /// <summary>
        /// Posts the request, loads the reply as XML and converts it with
        /// JsonConvert.SerializeXmlNode. The result is re-serialised as indented JSON text.
        /// Example: &lt;RESPONSE&gt;&lt;CREATED&gt;1&lt;/CREATED&gt;&lt;/RESPONSE&gt; becomes
        /// {"RESPONSE":{"CREATED":"1"}}.
        /// </summary>
        private string xmlResponse (string parse_string)
        {
            responseFromTally = UseWebRequest(parse_string);
            var xml_content = responseFromTally;
            var xd = new XmlDocument();
            xd.LoadXml(xml_content);
            String jsonText = JsonConvert.SerializeXmlNode(xd);
            return JObject.Parse(jsonText).ToString();
        }

        public String UseWebRequest(String xml, Boolean toEntity = false)
        {
            responseFromTally = string.Empty;
            try
            {
                portNo = NewDetails.default_port_no();
                System.Net.ServicePointManager.Expect100Continue = true;
                // ServicePointManager settings are process-wide, so they apply to every request
                // the process makes afterwards.
                System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                var myReq = (HttpWebRequest)WebRequest.Create(string.Format("http://{0}:{1}", NewDetails.default_host(), portNo));
                myReq.Method = "POST";
                myReq.ContentType = "application/x-www-form-urlencoded";
                StreamWriter streamW = null;
                // The XML is written as the raw request body; closing the writer finishes the body
                // before GetResponse is called.
                streamW = new StreamWriter(myReq.GetRequestStream());
                streamW.Write(xml);
                streamW.Close();

                var httpResponse = (HttpWebResponse)myReq.GetResponse();
                StreamReader respReader = new StreamReader(httpResponse.GetResponseStream());
                responseFromTally = respReader.ReadToEnd();
            }
            catch (Exception ex)
            {
                AppError.error(company + " ERROR AT IMPORTING "+ (im_type == "sales_order" ? "Sales Order" : "Purchase Order").ToUpper() + " ENTRIES TO TALLY " + ex.Message, ((im_type == "sales_order") ? "ISalesOrder" : "IPurchaseOrder") );
                delete_log("TSReset");
                return "<RESPONSE><LINEERROR>Could not find Tally, Please Turn On Tally or Configure Port Number</LINEERROR></RESPONSE>";
            }
            return responseFromTally;
        }

        /// <summary>
        /// With toEntity false it only replaces &amp; with &amp;amp;. With true it decodes
        /// &amp;amp;, &amp;quot;, &amp;apos;, &amp;gt; and &amp;lt; in that order. Because
        /// &amp;amp; is handled first, "&amp;amp;lt;" becomes "&amp;lt;" and then "&lt;".
        /// </summary>
        public String EntityConversion(String importXml, Boolean toEntity = false)
        {
            if (!toEntity)
            { importXml = importXml.Replace("&", "&amp;"); }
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
        /// task is only a label for the error log written by UseDeleteRequest.
        /// </summary>
        private void delete_log(string task)
        {
            UseDeleteRequest(task, TallyXmlRequest.clear_tallyhttp_log(), false);
        }

        /// <summary>
        /// Posts xml to the same host and the last port read by UseWebRequest, with no timeout and
        /// keep-alive on, and reads the reply as UTF-8. Failures are logged under "ERROR" and
        /// return the fixed LINEERROR document.
        /// </summary>
        public string UseDeleteRequest(string task, String xml, Boolean toEntity = false)
        {
            var response = string.Empty;
            try
            {
                System.Net.ServicePointManager.Expect100Continue = true;
                System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                var myReq = (HttpWebRequest)WebRequest.Create(string.Format("http://{0}:{1}", NewDetails.default_host(), portNo));
                myReq.Method = "POST";
                myReq.ContentType = "application/x-www-form-urlencoded";
                // A timeout of -1 is Timeout.Infinite, so the call waits for the server without
                // limit.
                myReq.Timeout = -1;
                myReq.KeepAlive = true;
                StreamWriter streamW = null;
                streamW = new StreamWriter(myReq.GetRequestStream());
                streamW.Write(xml);
                streamW.Close();

                var httpResponse = (HttpWebResponse)myReq.GetResponse();
                StreamReader respReader = new StreamReader(httpResponse.GetResponseStream(), System.Text.Encoding.UTF8);
                response = respReader.ReadToEnd();
            }
            catch (Exception ex)
            {
                AppError.error("Request Terminated while performing " + task + " causing " + ex.Message, "ERROR");
                response = "<RESPONSE><LINEERROR>Could not find Tally, Please Turn On Tally or Configure Port Number</LINEERROR></RESPONSE>";
            }
            return response;
        }
    }
}
