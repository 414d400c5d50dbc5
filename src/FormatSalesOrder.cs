/*
 * Converts a JSON array of sales or purchase orders into XML import envelopes for an accounting
 * server. Ledger, stock item, godown and voucher-type names are looked up over an ODBC connection,
 * and the XML is sent by HTTP POST. The constructor picks a DSN and builds the connection.
 * send_sos_order opens it, makes sure the BFM voucher type exists, then for each order refills the
 * shared ledger_list with set_ledger_list before content_tag reads it to build that order's
 * voucher. If NewDetails.tally_data_binder is true, each voucher is posted at once and the reply's
 * CREATED and LASTVCHID become its status; otherwise all vouchers go into one envelope saved to a
 * timestamped file whose path is stored in NewDetails. The fields price_list, defaultStatus,
 * defaultVchId, responseFromTally and portNo are overwritten on every order or request, so
 * interleaved calls on one instance would mix them.
 */
using System;
using System.Collections.Generic;
using System.Data.Odbc;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SolveVan
{
    /// <summary>
    /// Holds one company, GUID, cid and import type for its lifetime. Some branches test im_type
    /// against "purchase_order" (voucher type name, deemed flag, amount signs) and others against
    /// "sales_order" (file folder, NewDetails path, party ledger sign), so only those two values
    /// give consistent output.
    /// </summary>
    class FormatSalesOrder
    {
        #region Member Variable
        /// <summary>
        /// Company name passed to every NewDetails.query_builder call and every XML request, and
        /// written as SVCURRENTCOMPANY in the request description.
        /// </summary>
        private String i_company;
        /// <summary>
        /// One ODBC connection shared by every lookup helper. send_sos_order opens it before the
        /// first lookup and closes it after the last, so the query helpers only work between those
        /// two calls.
        /// </summary>
        private OdbcConnection ledger_con;
        /// <summary>
        /// Party ledger record for the current order, keyed n1 (the $Name column), a1 to a5
        /// (address lines), s_name, c_name and gst_no. set_ledger_list replaces it for each order;
        /// content_tag and the address builders read it and index n1, s_name, c_name and gst_no
        /// directly.
        /// </summary>
        private Dictionary<string, string> ledger_list;
        private string request = string.Empty;
        private string response = string.Empty;
        private string company = string.Empty;
        private string guid = string.Empty;
        private string cid = string.Empty;
        /// <summary>
        /// Raw reply of the latest UseWebRequest call; it is cleared at the start of each call.
        /// </summary>
        private string responseFromTally = string.Empty;
        /// <summary>
        /// Set from NewDetails.default_port_no inside UseWebRequest. UseDeleteRequest reuses it, so
        /// it holds a port only after at least one UseWebRequest call.
        /// </summary>
        private string portNo = string.Empty;
        /// <summary>
        /// Status and voucher id reported when the server reply lacks CREATED or LASTVCHID.
        /// send_sos_order resets both to "0" before each order in the direct-post branch.
        /// </summary>
        private string defaultStatus = "0";
        private string defaultVchId = "0";
        private string im_type = string.Empty;
        /// <summary>
        /// Price list of the last item handled by set_inventory_list; content_tag writes it as
        /// PRICELEVEL when it is non-empty.
        /// </summary>
        private string price_list = "";
        #endregion

        #region Constructor
        /// <summary>
        /// Stores the identifiers and builds the ODBC connection without opening it. If
        /// set_dsn_name finds no DSN, the connection string is "DSN=" with nothing after it.
        /// </summary>
        public FormatSalesOrder(string company, string guid, string cid, string im_type)
        {
            i_company = company;
            this.guid = guid;
            this.cid = cid;
            this.im_type = im_type;
            ledger_con = new OdbcConnection("DSN=" + set_dsn_name());
        }

        /// <summary>
        /// Picks the DSN from the OS bitness and the default port. On "64" it tries the
        /// 64-bit-named DSN for the port, then the plain one, testing each by opening it. On "32"
        /// it returns the plain name untested. On any other value, or when both 64-bit probes fail,
        /// it returns an empty string.
        /// </summary>
        private string set_dsn_name()
        {
            string osv = NewDetails.int_only(NewDetails.get_osv());
            string port_no = NewDetails.default_port_no();
            string dsn_name = string.Empty;

            if (osv == "64")
            {
                if (is_this_dsn("TallyODBC64_" + port_no))
                {
                    dsn_name = "TallyODBC64_" + port_no;
                }
                else if (is_this_dsn("TallyODBC_" + port_no))
                {
                    dsn_name = "TallyODBC_" + port_no;
                }
            }
            else if (osv == "32")
            {
                dsn_name = "TallyODBC_" + port_no;
            }

            return dsn_name;
        }

        /// <summary>
        /// Tests a DSN by opening and closing a separate connection, so each candidate costs one
        /// full connection attempt. Any exception is logged under PORTCON and counts as not usable.
        /// </summary>
        private bool is_this_dsn(string dsn)
        {
            OdbcConnection testing_con = new OdbcConnection("DSN=" + dsn);
            bool is_valid = false;
            try
            {
                testing_con.Open();
                is_valid = true;
                testing_con.Close();
            }
            catch (Exception ex)
            {
                AppError.error("COULD NOT ABLE TO CONNECT " + (dsn.Contains("64") ? "2" : "1") + " PORT CAUSING " + ex.Message, "PORTCON " + company);
                is_valid = false;
            }

            return is_valid;
        }
        #endregion

        #region Convert
        /// <summary>
        /// Entry point. Each order object needs pid, name and id, and its party ledger must be
        /// found through ODBC; otherwise the order is skipped and gets no entry in the result. The
        /// result has one ImportStatus per order kept, in input order, holding id, status and tid.
        /// </summary>
        public Array send_sos_order(JArray sos_array)
        {
            List<ImportStatus> json_res = new List<ImportStatus>();

            // Has to come before check_vchtype_exists, which may query this connection through
            // get_odbc_parent.
            ledger_con.Open();
            // Makes sure the BFM voucher type for im_type exists before any voucher refers to it
            // by name.
            check_vchtype_exists(im_type);

            // Posts the ledger import built by TallyXmlRequest for this company before any
            // voucher; the reply goes into the response field.
            string bfm_ledger_request = TallyXmlRequest.import_BFMLedger(i_company);
            response = UseWebRequest(bfm_ledger_request, false);

            // When true, each order becomes its own envelope, posted now, and its status comes
            // from the reply. When false, all orders go into one envelope written to a file and
            // are reported as status "1" without being sent to the server here.
            if (NewDetails.tally_data_binder())
            {
                foreach (JObject sos_obj in sos_array.Children<JObject>())
                {
                    // Reset per order so that a reply without CREATED or LASTVCHID reports "0" and
                    // not the previous order's value.
                    price_list = "";
                    defaultStatus = "0"; defaultVchId = "0";
                    var json = new ImportStatus();

                    // Refills ledger_list. If no ledger row matches, the dictionary stays empty
                    // and the order is skipped.
                    this.set_ledger_list(sos_obj["pid"].ToString(), sos_obj["name"].ToString());
                    if (ledger_list != null && ledger_list.Count() > 0)
                    {
                        string soap = struct_request(sos_obj);

                        // xmlResponse posts the envelope and turns the XML reply into JSON text. A
                        // reply that is not well-formed XML makes LoadXml throw out of this
                        // method.
                        JObject parse_json = JObject.Parse(xmlResponse(soap));

                        if (parse_json.Count > 0)
                        {
                            // The key expressions here and below normalize to RESPONSE, CREATED
                            // and LASTVCHID unchanged, since they are already upper case with no
                            // spaces.
                            JObject json_subRes = (JObject)parse_json["RESPONSE".ToUpper().Replace(" ", "")];
                            json.id = sos_obj["id"].ToString();
                            // Example: a reply with CREATED 1 and LASTVCHID 245 gives status "1"
                            // and tid "245". The LINEERROR reply that UseWebRequest returns when
                            // the server is unreachable has neither key, so the order reports "0"
                            // and "0".
                            if (json_subRes.Property("CREATED".ToUpper().Replace(" ", "")) != null)
                            {
                                defaultStatus = json_subRes["CREATED".ToUpper().Replace(" ", "")].ToString();
                            }

                            if (json_subRes.Property("LASTVCHID".ToUpper().Replace(" ", "")) != null)
                            {
                                defaultVchId = json_subRes["LASTVCHID".ToUpper().Replace(" ", "")].ToString();
                            }

                            json.status = defaultStatus;
                            json.tid = defaultVchId;
                            json.id = sos_obj["id"].ToString();
                            json_res.Add(json);
                        }
                    }
                }
            }
            else
            {
                // Batch branch: the envelope head is built once, each kept order's TALLYMESSAGE is
                // appended after REQUESTDATA, and the closing tags are added only if at least one
                // order was kept.
                string soap = string.Empty;
                string importXml = string.Empty;
                importXml += open_tag("ENVELOPE");
                importXml += set_header("Import Data");
                importXml += open_tag("BODY");
                importXml += open_tag("IMPORTDATA");
                importXml += set_request_desc();
                importXml += open_tag("REQUESTDATA");

                foreach (JObject sos_obj in sos_array.Children<JObject>())
                {
                    var json = new ImportStatus();

                    // Same per-order party lookup and skip rule as the direct-post branch.
                    this.set_ledger_list(sos_obj["pid"].ToString(), sos_obj["name"].ToString());
                    if (ledger_list != null && ledger_list.Count() > 0)
                    {
                        // content_tag reads the ledger_list filled just above, so these two calls
                        // must stay in this order.
                        soap += content_tag(sos_obj);

                        // Status "1" and tid "0" are fixed values, because this branch gets no
                        // server reply for the order.
                        json.status = "1";
                        json.tid = "0";
                        json.id = sos_obj["id"].ToString();
                        json_res.Add(json);
                    }

                }
                // If no order was kept, nothing is written and the NewDetails path for this
                // im_type is set to empty, so it no longer points at an earlier batch's file.
                if (soap != "")
                {
                    importXml += soap;
                    importXml += close_tag("REQUESTDATA");
                    importXml += close_tag("IMPORTDATA");
                    importXml += close_tag("BODY");
                    importXml += close_tag("ENVELOPE");

                    // set_path also creates the year folder the file goes into.
                    string soap_path = set_path();

                    File.WriteAllText(soap_path, importXml);
                    // "sales_order" sets the sales path; every other im_type sets the purchase
                    // path.
                    if (im_type == "sales_order")
                    {
                        NewDetails.secured_spath = soap_path;
                    }
                    else
                    {
                        NewDetails.secured_ppath = soap_path;
                    }
                }
                else
                {
                    importXml = "";
                    if (im_type == "sales_order")
                    {
                        NewDetails.secured_spath = "";
                    }
                    else
                    {
                        NewDetails.secured_ppath = "";
                    }
                }
            }

            // Closing here ends the period in which the ODBC lookup helpers can run.
            ledger_con.Close();

            // Asks the server to clear its HTTP log after the batch. UseDeleteRequest catches its
            // own failures and only logs them.
            delete_log("TSReset");

            return json_res.ToArray();
        }

        /// <summary>
        /// Builds &lt;drive&gt;SolveVan\Entries\&lt;Salesorder or Purchaseorder&gt;\&lt;cleaned
        /// guid&gt;\&lt;cid&gt;\&lt;year&gt;\&lt;timestamp&gt;.xml. Example: on drive D:\ with
        /// im_type sales_order and cid 12, this gives
        /// D:\SolveVan\Entries\Salesorder\&lt;guid&gt;\12\&lt;year&gt;\&lt;yyyyMMddHHmmss&gt;.xml.
        /// </summary>
        private string set_path()
        {
            string drive1 = this.default_drive();

            DriveInfo[] allDrives = DriveInfo.GetDrives();

            if (allDrives.Count() > 0)
            {
                foreach (DriveInfo d in allDrives)
                {
                    // Takes the first fixed drive whose lower-cased name has no "c" in it, so C:\
                    // is passed over. If there is no such drive, the first fixed drive from
                    // default_drive is kept.
                    if (!d.Name.ToLower().Contains("c") && d.DriveType == System.IO.DriveType.Fixed)
                    {
                        drive1 = d.Name;
                        break;
                    }
                }
            }

            drive1 += "SolveVan\\Entries\\" + (im_type == "sales_order" ? "Salesorder" : "Purchaseorder") + "\\" + NewDetails.remove_special(guid) + "\\" + cid + "\\" + DateTime.Now.ToString("yyyy");

            // Only the year folder is created; the file name is appended afterwards, so
            // CreateDirectory never sees it.
            if (!Directory.Exists(drive1)) { Directory.CreateDirectory(drive1); }

            drive1 += "\\" + set_title();

            return drive1;
        }

        /// <summary>
        /// The timestamp resolves to the second, so two batches written to the same folder within
        /// one second get the same name, and File.WriteAllText replaces the earlier file.
        /// </summary>
        private string set_title()
        {
            return DateTime.Now.ToString("yyyyMMddHHmmss") + ".xml";
        }

        /// <summary>
        /// First fixed drive in GetDrives order. With no fixed drive it returns an empty string,
        /// and set_path then builds a path relative to the working directory.
        /// </summary>
        public string default_drive()
        {
            string drive1 = String.Empty;
            DriveInfo[] allDrives = DriveInfo.GetDrives();
            if (allDrives.Count() > 0)
            {
                foreach (DriveInfo d in allDrives)
                {
                    if (d.DriveType == System.IO.DriveType.Fixed)
                    {
                        drive1 = d.Name;
                        break;
                    }
                }
            }

            return drive1;
        }

        /// <summary>
        /// Asks the server whether the BFM voucher type exists. If the reply's DATA has no child
        /// elements, it finds the voucher type reserved as Sales Order or Purchase Order through
        /// ODBC and imports the BFM type under it. Bill-wise is "Yes" for sales and "No" for
        /// purchase.
        /// </summary>
        private void check_vchtype_exists(string type)
        {
            string ins_name = type == "purchase_order" ? "BFM Purchase Order" : "BFM Sales Order";

            string request = TallyXmlRequest.request_vouchertype_exists(i_company, ins_name);

            string response = UseWebRequest(request, false);

            // An empty reply, or one not starting with "<", skips the whole check. The
            // unreachable-server reply starts with <RESPONSE>, so it passes this test and is then
            // skipped because its root is not ENVELOPE.
            if(response != "" && response.StartsWith("<"))
            {
                // Removes the UDF: prefix, since LoadXml rejects a prefix with no namespace
                // declaration.
                response = (response.Contains("UDF:")) ? response.Replace("UDF:", ""): response;

                var xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(response);

                if (xmlDoc.FirstChild.Name == "ENVELOPE")
                {
                    // DATA's inner XML is parsed as its own document, so it must have exactly one
                    // root element. The voucher type counts as missing when that root has no
                    // children.
                    string json_data = xmlDoc["ENVELOPE"]["BODY"]["DATA"].InnerXml;

                    var xml_data = new XmlDocument();
                    xml_data.LoadXml(json_data);

                    if (xml_data.DocumentElement.ChildNodes.Count == 0)
                    {
                        // The parent name comes through the open ledger_con. If no voucher type
                        // has that reserved name, the result is "" and nothing is imported.
                        string parent_ins = get_odbc_parent("VoucherType", type == "purchase_order" ? "Purchase Order" : "Sales Order");

                        string enable_bill_wise = type == "purchase_order" ? "No" : "Yes";

                        if (parent_ins != "")
                        {
                            string vouchertype_xml = TallyXmlRequest.import_vouchertype(i_company, ins_name, parent_ins, enable_bill_wise);

                            // Assigns the response field, not the local response declared above.
                            this.response = UseWebRequest(vouchertype_xml, false);
                        }
                    }
                    else
                    {
                        AppError.error("Voucher type " + ins_name + " already exists", i_company);
                    }
                }
            }

        }

        /// <summary>
        /// Returns the $Name of the last VoucherType row whose $ReservedName equals reserved_name,
        /// or "" when no row matches.
        /// </summary>
        private string get_odbc_parent(string table, string reserved_name)
        {
            string parent = "";
            string query = ("SELECT $Name FROM");
            query = NewDetails.query_builder(query, i_company, "VoucherType");
            query += " WHERE $ReservedName = '" + reserved_name + "'";

            OdbcCommand cmd = ledger_con.CreateCommand();
            cmd.CommandText = query;
            OdbcDataReader rdr = cmd.ExecuteReader();
            if (rdr.HasRows)
            {
                while (rdr.Read())
                {
                    parent = rdr["$Name"].ToString();
                }
            }
            rdr.Close();
            cmd.Dispose();
            return parent;
        }

        /// <summary>
        /// Builds one TALLYMESSAGE/VOUCHER for an order, taking any party detail the order leaves
        /// out from ledger_list. The order must carry id, is_accounting_invoice, date, narration,
        /// t_amt, gross_amount, cgst, sgst, igst and item_details. Content comes in this order:
        /// entry mode, address lists, date, party, consignee and supplier tags, references and
        /// despatch, ledger entries, inventory entries, and PRICELEVEL last.
        /// </summary>
        private string content_tag(JObject sos_obj)
        {
            AppError.error("Received " + im_type + " id is " + sos_obj["id"].ToString(), company);
            string ins_name = im_type == "purchase_order" ? "BFM Purchase Order" : "BFM Sales Order";

            string importXml = string.Empty;
            importXml += case_open_tag("TALLYMESSAGE xmlns:UDF=\"TallyUDF\"");
            importXml += case_open_tag("VOUCHER VCHTYPE=\"" + ins_name + "\" ACTION=\"Create\" OBJVIEW=\"Invoice Voucher View\"");
            // is_accounting_invoice is cast to bool. True gives Accounting Invoice entry mode;
            // false gives Item Invoice.
            if ((bool)sos_obj["is_accounting_invoice"])
            {
                importXml += "<VCHENTRYMODE>Accounting Invoice</VCHENTRYMODE>";
            }
            else
            {
                importXml += "<VCHENTRYMODE>Item Invoice</VCHENTRYMODE>";
            }
             
            importXml += set_address_list(sos_obj);
            importXml += set_basic_address_list(sos_obj);

            // set_plain_date parses the order date with the current culture and writes it as
            // yyyyMMdd.
            importXml += set_plain_date("DATE", sos_obj["date"].ToString());

            string deemed;

            // buyer holds a JSON array, either as an array token or as JSON text, and both parse
            // the same way. Each object in it writes its own PARTYNAME, STATENAME,
            // COUNTRYOFRESIDENCE, PLACEOFSUPPLY and PARTYGSTIN. A field that is missing or empty
            // falls back to ledger_list, with s_name used for both state and place of supply.
            if (sos_obj.Property("buyer") != null && sos_obj["buyer"].ToString() != "")
            {
                foreach (JObject json in JArray.Parse(sos_obj["buyer"].ToString()).Children<JObject>())
                {
                    if (json.Property("name") != null && json["name"].ToString() != "")
                    {
                        importXml += set_single("PARTYNAME", NewDetails.format_conversion(json["name"].ToString()));
                    }
                    else
                    {
                        importXml += set_single("PARTYNAME", NewDetails.format_conversion(ledger_list["n1"].ToString()));
                    }

                    if (json.Property("state") != null && json["state"].ToString() != "")
                    {
                        importXml += set_single("STATENAME", NewDetails.format_conversion(json["state"].ToString()));
                    }
                    else
                    {
                        importXml += set_single("STATENAME", NewDetails.format_conversion(ledger_list["s_name"].ToString()));
                    }

                    if (json.Property("country") != null && json["country"].ToString() != "")
                    {
                        importXml += set_single("COUNTRYOFRESIDENCE", NewDetails.format_conversion(json["country"].ToString()));
                    }
                    else
                    {
                        importXml += set_single("COUNTRYOFRESIDENCE", NewDetails.format_conversion(ledger_list["c_name"].ToString()));
                    }

                    if (json.Property("place_of_supply") != null && json["place_of_supply"].ToString() != "")
                    {
                        importXml += set_single("PLACEOFSUPPLY", NewDetails.format_conversion(json["place_of_supply"].ToString()));
                    }
                    else
                    {
                        importXml += set_single("PLACEOFSUPPLY", NewDetails.format_conversion(ledger_list["s_name"].ToString()));
                    }

                    if (json.Property("gst_no") != null && json["gst_no"].ToString() != "")
                    {
                        importXml += set_single("PARTYGSTIN", NewDetails.format_conversion(json["gst_no"].ToString()));
                    }
                    else
                    {
                        // The GSTIN fallback from ledger_list goes in as is, without
                        // format_conversion, unlike the name, state and country fallbacks.
                        importXml += set_single("PARTYGSTIN", ledger_list["gst_no"].ToString());
                    }
                }
            }
            else
            {
                // With no buyer, all five party tags come from the party ledger alone.
                importXml += set_single("STATENAME", NewDetails.format_conversion(ledger_list["s_name"].ToString()));
                importXml += set_single("COUNTRYOFRESIDENCE", NewDetails.format_conversion(ledger_list["c_name"].ToString()));
                importXml += set_single("PARTYGSTIN", ledger_list["gst_no"].ToString());
                importXml += set_single("PLACEOFSUPPLY", NewDetails.format_conversion(ledger_list["s_name"].ToString()));
                importXml += set_single("PARTYNAME", NewDetails.format_conversion(ledger_list["n1"].ToString()));
            }

            // Each consignee object writes BASICBUYERNAME, CONSIGNEESTATENAME and CONSIGNEEGSTIN,
            // with the same ledger_list fallbacks. The consignee address lines were written
            // earlier by set_basic_address_list.
            if (sos_obj.Property("consignee") != null && sos_obj["consignee"].ToString() != "")
            {
                foreach (JObject json in JArray.Parse(sos_obj["consignee"].ToString()).Children<JObject>())
                {
                    if (json.Property("name") != null && json["name"].ToString() != "")
                    {
                        importXml += set_single("BASICBUYERNAME", NewDetails.format_conversion(json["name"].ToString()));
                    }
                    else
                    {
                        importXml += set_single("BASICBUYERNAME", NewDetails.format_conversion(ledger_list["n1"].ToString()));
                    }

                    if (json.Property("state") != null && json["state"].ToString() != "")
                    {
                        importXml += set_single("CONSIGNEESTATENAME", NewDetails.format_conversion(json["state"].ToString()));
                    }
                    else
                    {
                        importXml += set_single("CONSIGNEESTATENAME", NewDetails.format_conversion(ledger_list["s_name"].ToString()));
                    }

                    if (json.Property("gst_no") != null && json["gst_no"].ToString() != "")
                    {
                        importXml += set_single("CONSIGNEEGSTIN", NewDetails.format_conversion(json["gst_no"].ToString()));
                    }
                    else
                    {
                        importXml += set_single("CONSIGNEEGSTIN", ledger_list["gst_no"].ToString());
                    }


                }
            }
            else
            {
                importXml += set_single("CONSIGNEESTATENAME", NewDetails.format_conversion(ledger_list["s_name"].ToString()));
                importXml += set_single("CONSIGNEEGSTIN", ledger_list["gst_no"].ToString());
                importXml += set_single("BASICBUYERNAME", NewDetails.format_conversion(ledger_list["n1"].ToString()));
            }

            // supplier_info writes the same five party tags as buyer. When both keys are present,
            // both sets appear in the voucher, buyer's first.
            if (sos_obj.Property("supplier_info") != null && sos_obj["supplier_info"].ToString() != "")
            {
                foreach (JObject json in JArray.Parse(sos_obj["supplier_info"].ToString()).Children<JObject>())
                {
                    if (json.Property("name") != null && json["name"].ToString() != "")
                    {
                        importXml += set_single("PARTYNAME", NewDetails.format_conversion(json["name"].ToString()));
                    }
                    else
                    {
                        importXml += set_single("PARTYNAME", NewDetails.format_conversion(ledger_list["n1"].ToString()));
                    }

                    if (json.Property("state") != null && json["state"].ToString() != "")
                    {
                        importXml += set_single("STATENAME", NewDetails.format_conversion(json["state"].ToString()));
                    }
                    else
                    {
                        importXml += set_single("STATENAME", NewDetails.format_conversion(ledger_list["s_name"].ToString()));
                    }

                    if (json.Property("country") != null && json["country"].ToString() != "")
                    {
                        importXml += set_single("COUNTRYOFRESIDENCE", NewDetails.format_conversion(json["country"].ToString()));
                    }
                    else
                    {
                        importXml += set_single("COUNTRYOFRESIDENCE", NewDetails.format_conversion(ledger_list["c_name"].ToString()));
                    }

                    if (json.Property("place_of_supply") != null && json["place_of_supply"].ToString() != "")
                    {
                        importXml += set_single("PLACEOFSUPPLY", NewDetails.format_conversion(json["place_of_supply"].ToString()));
                    }
                    else
                    {
                        importXml += set_single("PLACEOFSUPPLY", NewDetails.format_conversion(ledger_list["s_name"].ToString()));
                    }

                    if (json.Property("gst_no") != null && json["gst_no"].ToString() != "")
                    {
                        importXml += set_single("PARTYGSTIN", NewDetails.format_conversion(json["gst_no"].ToString()));
                    }
                    else
                    {
                        importXml += set_single("PARTYGSTIN", ledger_list["gst_no"].ToString());
                    }

                }
            }
            else if (sos_obj.Property("buyer") == null || sos_obj["buyer"].ToString() == "")
            {
                importXml += set_single("STATENAME", NewDetails.format_conversion(ledger_list["s_name"].ToString()));
                importXml += set_single("COUNTRYOFRESIDENCE", NewDetails.format_conversion(ledger_list["c_name"].ToString()));
                importXml += set_single("PARTYGSTIN", ledger_list["gst_no"].ToString());
                importXml += set_single("PLACEOFSUPPLY", NewDetails.format_conversion(ledger_list["s_name"].ToString()));
                importXml += set_single("PARTYNAME", NewDetails.format_conversion(ledger_list["n1"].ToString()));

            }
            // narration is required; it passes through format_conversion like the other free text.
            importXml += set_single("NARRATION", NewDetails.format_conversion(sos_obj["narration"].ToString()));

            importXml += set_single("VOUCHERTYPENAME", ins_name);
            // Falls back to the fixed text BFM-005 only when invoice_no is absent. An empty
            // invoice_no is written as an empty REFERENCE.
            importXml += set_single("REFERENCE", sos_obj.Property("invoice_no") != null ? sos_obj["invoice_no"].ToString() : "BFM-005");
            importXml += set_single("PARTYLEDGERNAME", NewDetails.format_conversion(ledger_list["n1"].ToString()));
            importXml += set_single("BASICBASEPARTYNAME", NewDetails.format_conversion(ledger_list["n1"].ToString()));
            importXml += set_single("PERSISTEDVIEW", "Invoice Voucher View");
            importXml += set_plain_date("EFFECTIVEDATE", sos_obj["date"].ToString());

            // mode_of_payment is copied verbatim into BASICDUEDATEOFPYMT.
            if (sos_obj.Property("mode_of_payment") != null && sos_obj["mode_of_payment"].ToString() != "")
            {
                importXml += set_single("BASICDUEDATEOFPYMT", sos_obj["mode_of_payment"].ToString());
            }

            if (sos_obj.Property("other_reference") != null && sos_obj["other_reference"].ToString() != "")
            {
                importXml += set_single("BASICORDERREF", sos_obj["other_reference"].ToString());
            }

            if (sos_obj.Property("terms_of_delivery") != null && sos_obj["terms_of_delivery"].ToString() != "")
            {
                // Written as a literal because the list tag carries a TYPE attribute, and open_tag
                // would uppercase it and remove its spaces.
                importXml += "<BASICORDERTERMS.LIST TYPE = \"String\"><BASICORDERTERMS>" + NewDetails.format_conversion(sos_obj["terms_of_delivery"].ToString()) + "</BASICORDERTERMS></BASICORDERTERMS.LIST>";
            }

            if (sos_obj.Property("despatch_detail") != null && sos_obj["despatch_detail"].ToString() != "")
            {
                // despatch_detail is one JSON object, not an array. Each non-empty field adds one
                // shipping tag, and its date goes through set_plain_date to yyyyMMdd.
                JObject despacth_detail = JObject.Parse(sos_obj["despatch_detail"].ToString());
                if (despacth_detail.Property("despatch_no") != null && despacth_detail["despatch_no"].ToString() != "")
                {
                    importXml += set_single("BASICSHIPDOCUMENTNO", NewDetails.format_conversion(despacth_detail["despatch_no"].ToString()));
                }
                if (despacth_detail.Property("despatch_through") != null && despacth_detail["despatch_through"].ToString() != "")
                {
                    importXml += set_single("BASICSHIPPEDBY", NewDetails.format_conversion(despacth_detail["despatch_through"].ToString()));
                }
                if (despacth_detail.Property("destination") != null && despacth_detail["destination"].ToString() != "")
                {
                    importXml += set_single("BASICFINALDESTINATION", NewDetails.format_conversion(despacth_detail["destination"].ToString()));
                }
                if (despacth_detail.Property("bill_landing_or_lrr") != null && despacth_detail["bill_landing_or_lrr"].ToString() != "")
                {
                    importXml += set_single("BILLOFLADINGNO", NewDetails.format_conversion(despacth_detail["bill_landing_or_lrr"].ToString()));
                }
                if (despacth_detail.Property("motor_vehicle") != null && despacth_detail["motor_vehicle"].ToString() != "")
                {
                    importXml += set_single("BASICSHIPVESSELNO", NewDetails.format_conversion(despacth_detail["motor_vehicle"].ToString()));
                }
                if (despacth_detail.Property("date") != null && despacth_detail["date"].ToString() != "")
                {
                    importXml += set_plain_date("BILLOFLADINGDATE", despacth_detail["date"].ToString());
                }
            }

            if (NewDetails.tally_optional_binder())
            {
                importXml += set_single("ISOPTIONAL", "Yes");
            }

            // deemed is "Yes" for purchase orders and "No" for anything else. It sets
            // ISDEEMEDPOSITIVE and a leading minus on every non-party amount below, while the
            // party entry gets the opposite sign from the two-argument set_ledger_entries.
            deemed = (im_type == "purchase_order") ? "Yes" : "No";

            // t_amt is the party total. This overload always writes ISPARTYLEDGER Yes and, unlike
            // the three-argument one, writes the entry even when the amount is zero.
            importXml += set_ledger_entries(NewDetails.format_conversion(ledger_list["n1"].ToString()), sos_obj["t_amt"].ToString());

            // Only the key matching the order type is read: purchase_ledger_params for purchase,
            // sales_ledger_params otherwise. If only the other key is present, sos_obj[params_key]
            // is null and nothing is added.
            if (sos_obj.Property("sales_ledger_params") != null || sos_obj.Property("purchase_ledger_params") != null)
            {
                string params_key = (deemed == "Yes") ? "purchase_ledger_params" : "sales_ledger_params";
                string ledger_params = sos_obj[params_key] != null ? sos_obj[params_key].ToString() : "";
                if (!string.IsNullOrEmpty(ledger_params))
                {
                    JArray params_array = JArray.Parse(ledger_params);
                    if (params_array.Count() > 0)
                    {
                        foreach (JObject lp_obj in params_array.Children<JObject>())
                        {
                            // Each entry needs amt and id. An id with no matching Ledger master is
                            // dropped, and set_ledger_entries drops an amount of zero.
                            double lp_amt = double.Parse(lp_obj["amt"].ToString());
                            string lp_id = lp_obj["id"].ToString();
                            string lp_name = get_ledger_name(lp_id, "Ledger");
                            if (lp_name != "")
                            {
                                importXml += set_ledger_entries(lp_name, lp_amt.ToString(), deemed);
                            }
                        }
                    }
                }
            }

            double gross_amt = double.Parse(sos_obj["gross_amount"].ToString());
            double cgst_amt = double.Parse(sos_obj["cgst"].ToString());
            double sgst_amt = double.Parse(sos_obj["sgst"].ToString());
            double igst_amt = double.Parse(sos_obj["igst"].ToString());

            // Tax entries use the fixed ledger names CGST, SGST and IGST, and a zero amount writes
            // no entry. Example: cgst 90, sgst 90, igst 0 gives only CGST and SGST entries, each
            // 90.00 for sales or -90.00 for purchase.
            importXml += set_ledger_entries("CGST", sos_obj["cgst"].ToString(), deemed);
            importXml += set_ledger_entries("SGST", sos_obj["sgst"].ToString(), deemed);
            importXml += set_ledger_entries("IGST", sos_obj["igst"].ToString(), deemed);

            // item_details must be a JSON array, or the cast throws. set_inventory_list also sets
            // price_list as a side effect.
            importXml += this.set_inventory_list(sos_obj, (JArray)sos_obj["item_details"], deemed);

            // price_list holds the last item's value, so PRICELEVEL reflects only the final item.
            // If that item's price list is missing or empty, no tag is written.
            if(price_list != "")
            {
                importXml += set_single("PRICELEVEL",  NewDetails.format_conversion(price_list));
            }

            importXml += close_tag("VOUCHER");
            importXml += close_tag("TALLYMESSAGE");
            return importXml;
        }
        /// <summary>
        /// Looks up a voucher type name by the order's vch_type master id through ODBC, keeping the
        /// last matching row. With no vch_type or no match, it returns BFM Sales Order for
        /// "sales_order" and BFM Purchase Order otherwise.
        /// </summary>
        private string set_vch_type(JObject sos_obj)
        {
            string vchTypeName = "";
            if (sos_obj.Property("vch_type") != null && sos_obj["vch_type"].ToString() != "")
            {
                string vchType = ("SELECT $Name FROM");
                vchType = NewDetails.query_builder(vchType, i_company, "VoucherType");
                vchType += " WHERE $MasterID = " + sql_id(sos_obj["vch_type"].ToString());

                OdbcCommand cmd = ledger_con.CreateCommand();
                cmd.CommandText = vchType;
                OdbcDataReader rdr = cmd.ExecuteReader();
                if (rdr.HasRows)
                {
                    while (rdr.Read())
                    {
                        vchTypeName = rdr["$Name"].ToString();
                    }
                }
                rdr.Close();
                cmd.Dispose();
            }
            if (vchTypeName == "")
            {
                vchTypeName = im_type == "sales_order" ? "BFM Sales Order" : "BFM Purchase Order";
            } 
            return vchTypeName;
        }

        /// <summary>
        /// Replaces ledger_list with the party ledger found by master id when pid is not "0", and
        /// by name otherwise. A pid that is not an integer becomes 0 through sql_id. Name lookups
        /// remove every dot. A name containing an apostrophe goes in double quotes with its double
        /// quotes removed; other names go in single quotes. Example: pid "0" and name "A.B's" query
        /// $Name = "AB's".
        /// </summary>
        private void set_ledger_list(string pid, string pname)
        {
            ledger_list = new Dictionary<string, string>();

            string ledger = ("SELECT $Name, $OnlyAlias, $_Address1, $_Address2, $_Address3, $_Address4, $_Address5, $LedStateName, $CountryName, $PartyGSTIN FROM");
            ledger = NewDetails.query_builder(ledger, i_company, "Ledger");
            if (pid != "0")
            {
                ledger += " WHERE $MasterId = " + sql_id(pid);
            }
            else
            {
                if (pname.Contains("'"))
                {
                    ledger += " WHERE $Name = \"" + (pname.Contains(".") ? pname.Replace(".", "") : pname).Replace("\"", "") + "\"";
                }
                else
                {
                    ledger += " WHERE $Name = '" + (pname.Contains(".") ? pname.Replace(".", "") : pname) + "'";
                }
            }

            OdbcCommand cmd = ledger_con.CreateCommand();
            cmd.CommandText = ledger;
            OdbcDataReader rdr = cmd.ExecuteReader();
            if (rdr.HasRows)
            {
                // Exactly one matching row is expected. A second row makes Add throw on the
                // duplicate "n1" key.
                while (rdr.Read())
                {
                    var lname = rdr["$Name"];
                    ledger_list.Add("n1", rdr["$Name"].ToString());
                    ledger_list.Add("a1", rdr["$_Address1"].ToString());
                    ledger_list.Add("a2", rdr["$_Address2"].ToString());
                    ledger_list.Add("a3", rdr["$_Address3"].ToString());
                    ledger_list.Add("a4", rdr["$_Address4"].ToString());
                    ledger_list.Add("a5", rdr["$_Address5"].ToString());
                    ledger_list.Add("s_name", rdr["$LedStateName"].ToString());
                    ledger_list.Add("c_name", rdr["$CountryName"].ToString());
                    ledger_list.Add("gst_no", rdr["$PartyGSTIN"].ToString());
                }
            }
            rdr.Close();
            cmd.Dispose();
        }

        /// <summary>
        /// Returns the $Name of the master in the given table with that master id (last row wins),
        /// or "" when none matches. content_tag calls it with table "Ledger" for extra ledger
        /// params.
        /// </summary>
        private string get_ledger_name(string ledger_id, string table)
        {
            string retval = "";
            string ledger = "SELECT $Name FROM ";
            ledger = NewDetails.query_builder(ledger, i_company, table);
            ledger += " WHERE $MasterID = " + sql_id(ledger_id);
            OdbcCommand cmd = ledger_con.CreateCommand();
            cmd.CommandText = ledger;
            OdbcDataReader rdr = cmd.ExecuteReader();
            if (rdr.HasRows)
            {
                while (rdr.Read())
                {
                    retval = rdr["$Name"].ToString();
                }
            }
            rdr.Close();
            cmd.Dispose();
            return retval;
        }

        /// <summary>
        /// Writes one LEDGERENTRIES.LIST for a non-party ledger, or an empty string when the amount
        /// parses to zero. l_type is copied into ISDEEMEDPOSITIVE, ISPARTYLEDGER and
        /// ISLASTDEEMEDPOSITIVE, and "Yes" prefixes a minus. Example: ("CGST", "90", "Yes") gives
        /// AMOUNT -90.00, and ("CGST", "0", "No") gives "".
        /// </summary>
        private string set_ledger_entries(string l_name, string l_amt, string l_type)
        {
            string importXml = "";
            if (double.Parse(l_amt) != 0)
            {
                importXml = open_tag("LEDGERENTRIES.LIST");
                importXml += set_single("LEDGERNAME", l_name);
                importXml += set_single("ISDEEMEDPOSITIVE", l_type);
                importXml += set_single("ISPARTYLEDGER", l_type);
                importXml += set_single("ISLASTDEEMEDPOSITIVE", l_type);
                importXml += set_single("AMOUNT", (l_type == "Yes" ? "-" : "") + amt_format(double.Parse(l_amt)));
                importXml += close_tag("LEDGERENTRIES.LIST");
            }
            return importXml;
        }

        /// <summary>
        /// Wraps one order's voucher in ENVELOPE, HEADER, BODY and IMPORTDATA with the company
        /// request description. This is the same layout the batch branch of send_sos_order builds
        /// by hand for many orders.
        /// </summary>
        public string struct_request(JObject sos_obj)
        {
            string importXml = string.Empty;
            importXml += open_tag("ENVELOPE");
            importXml += set_header("Import Data");
            importXml += open_tag("BODY");
            importXml += open_tag("IMPORTDATA");
            importXml += set_request_desc();
            importXml += set_request_data(sos_obj);
            importXml += close_tag("IMPORTDATA");
            importXml += close_tag("BODY");
            importXml += close_tag("ENVELOPE");
            return importXml;
        }

        /// <summary>
        /// REQUESTDATA holding exactly one TALLYMESSAGE.
        /// </summary>
        private string set_request_data(JObject sos_obj)
        {
            string request_data = string.Empty;
            request_data += open_tag("REQUESTDATA");
            request_data += content_tag(sos_obj);
            request_data += close_tag("REQUESTDATA");
            return request_data;
        }

        /// <summary>
        /// Writes one ALLINVENTORYENTRIES.LIST per item, with the stock item name, signed amount,
        /// optional discount, rate, quantities, optional description, one batch allocation and one
        /// accounting allocation. Each item needs iid, i_name, uom, amt, dst and qty, plus p_ledger
        /// for purchase or s_ledger for sales. An empty array writes nothing.
        /// </summary>
        private string set_inventory_list(JObject sos_obj, JArray item_details, string deemed)
        {
            string inventory_string = string.Empty;
            if (item_details.Count() > 0)
            {
                foreach (JObject inv_obj in item_details.Children<JObject>())
                {
                    // Overwritten on every item, so only the last item's price_list is left for
                    // content_tag.
                    price_list = (inv_obj.Property("price_list") != null) ? inv_obj["price_list"].ToString() : "";
                    // get_item_det returns a flat list holding base units, name and alias for each
                    // matching row. Index 1 is the first row's name, used instead of i_name when
                    // any row matched.
                    List<String> item_det = get_item_det(inv_obj["iid"].ToString(), inv_obj["i_name"].ToString());
                    string itemName = NewDetails.format_conversion(item_det.Count > 1 ? item_det[1] : inv_obj["i_name"].ToString());
                    string uom = inv_obj["uom"].ToString();

                    inventory_string += open_tag("ALLINVENTORYENTRIES.LIST");
                    inventory_string += set_single("STOCKITEMNAME", itemName);
                    inventory_string += set_single("ISDEEMEDPOSITIVE", deemed);
                    inventory_string += set_single("ISLASTDEEMEDPOSITIVE", deemed);
                    inventory_string += set_single("AMOUNT", (deemed == "Yes" ? "-" : "") + amt_format(double.Parse(inv_obj["amt"].ToString())));

                    // dst is a percentage, and empty or "0" means no discount. With a discount,
                    // DISCOUNT gets a % sign and set_rate raises the rate back to the undiscounted
                    // price.
                    string discount = inv_obj["dst"].ToString();
                    if (discount != "" && discount != "0")
                    {
                        inventory_string += set_single("DISCOUNT", discount + "%");
                        inventory_string += set_rate("RATE", inv_obj["qty"].ToString(), inv_obj["amt"].ToString(), uom, discount);
                    }
                    else
                    {
                        inventory_string += set_rate("RATE", inv_obj["qty"].ToString(), inv_obj["amt"].ToString(), uom, discount);
                    }

                    // ACTUALQTY uses a_qty unless it is missing or exactly "0"; BILLEDQTY always
                    // uses qty. Example: qty 10, a_qty 12 and uom Nos give ACTUALQTY "12 Nos" and
                    // BILLEDQTY "10 Nos".
                    string actual_qty = (inv_obj.Property("a_qty") != null && !inv_obj["a_qty"].ToString().Equals("0")) ? inv_obj["a_qty"].ToString() : inv_obj["qty"].ToString();

                    inventory_string += set_single("ACTUALQTY", actual_qty + " " + uom);
                    inventory_string += set_single("BILLEDQTY", inv_obj["qty"].ToString() + " " + uom);

                    // The description block is written whenever the key exists, even if its value
                    // is empty.
                    if (inv_obj.Property("item_desc") != null)
                    {
                         inventory_string += case_open_tag("BASICUSERDESCRIPTION.LIST TYPE=\"STRING\"");
                        inventory_string += set_single("BASICUSERDESCRIPTION", NewDetails.format_conversion(inv_obj["item_desc"].ToString()));
                        inventory_string += close_tag("BASICUSERDESCRIPTION.LIST");
                    }

                    inventory_string += open_tag("BATCHALLOCATIONS.LIST");
                    inventory_string += set_single("GODOWNNAME", set_gdn(inv_obj));
                    inventory_string += set_single("BATCHNAME", "Primary Batch");
                    // ORDERNO is "BFM -" (with a space) plus invoice_no, or "BFM-" plus the party
                    // pid when invoice_no is absent.
                    if (sos_obj.Property("invoice_no") != null)
                    {
                        inventory_string += set_single("ORDERNO", "BFM -" + sos_obj["invoice_no"].ToString());
                    }
                    else
                    {
                        inventory_string += set_single("ORDERNO", "BFM-" + sos_obj["pid"].ToString());

                    }
                    inventory_string += set_single("AMOUNT", (deemed == "Yes" ? "-" : "") + amt_format(double.Parse(inv_obj["amt"].ToString())));
                    // Inside the batch allocation both quantities use qty, unlike the item-level
                    // ACTUALQTY above.
                    inventory_string += set_single("ACTUALQTY", inv_obj["qty"].ToString() + " " + uom);
                    inventory_string += set_single("BILLEDQTY", inv_obj["qty"].ToString() + " " + uom);

                    // Here the order date must be exactly yyyy-MM-dd HH:mm:ss, while
                    // set_plain_date elsewhere accepts any date the current culture can parse.
                    inventory_string += set_name_date("ORDERDUEDATE", sos_obj["date"].ToString());

                    inventory_string += close_tag("BATCHALLOCATIONS.LIST");

                    inventory_string += open_tag("ACCOUNTINGALLOCATIONS.LIST");
                    // The accounting allocation names the item's own p_ledger or s_ledger, with
                    // LEDGERFROMITEM set to No.
                    inventory_string += set_single("LEDGERNAME", NewDetails.format_conversion((deemed == "Yes") ? inv_obj["p_ledger"].ToString() : inv_obj["s_ledger"].ToString()));
                    inventory_string += set_single("LEDGERFROMITEM", "No");
                    inventory_string += set_single("ISDEEMEDPOSITIVE", deemed);
                    inventory_string += set_single("ISLASTDEEMEDPOSITIVE", deemed);
                    inventory_string += set_single("AMOUNT", (deemed == "Yes" ? "-" : "") + amt_format(double.Parse(inv_obj["amt"].ToString())));
                    inventory_string += close_tag("ACCOUNTINGALLOCATIONS.LIST");


                    inventory_string += close_tag("ALLINVENTORYENTRIES.LIST");

                }
            }
            return inventory_string;
        }

        /// <summary>
        /// Godown name for the item's gdn_id through ODBC (last row wins). A missing, empty or "0"
        /// gdn_id, or no matching row, gives Main Location.
        /// </summary>
        private string set_gdn(JObject inv_obj)
        {
            string gdn_str = "Main Location";
            if (inv_obj.Property("gdn_id") != null)
            {
                string gdn_id = inv_obj["gdn_id"].ToString();

                if (gdn_id != "" && gdn_id != "0")
                {

                    string gdn_qr = ("SELECT $Name FROM");
                    gdn_qr = NewDetails.query_builder(gdn_qr, i_company, "Godown");
                    gdn_qr += " WHERE $MasterID = " + sql_id(gdn_id);

                    OdbcCommand cmd = ledger_con.CreateCommand();
                    cmd.CommandText = gdn_qr;
                    OdbcDataReader rdr = cmd.ExecuteReader();
                    if (rdr.HasRows)
                    {
                        while (rdr.Read())
                        {
                            gdn_str = rdr["$Name"].ToString();
                        }
                    }
                    rdr.Close();
                    cmd.Dispose();
                }
            }
            return gdn_str;
        }

        /// <summary>
        /// Picks a unit. When uom is given, both candidates equal it and it is returned unchanged.
        /// Otherwise it uses item_det[0], compared against item_det[2] when present. If the two
        /// differ and the second is not "No", the first goes through NewDetails.string_only, then
        /// every "of" and then the second unit's text are removed from it.
        /// </summary>
        private string get_uom(List<string> item_det, JObject inv_obj)
        {
            string sos_uom;
            string real_uom;

            if (inv_obj.Property("uom") != null && inv_obj["uom"].ToString() != "")
            {
                sos_uom = inv_obj["uom"].ToString();
                real_uom = inv_obj["uom"].ToString();
            }
            else
            {
                sos_uom = item_det[0];
                real_uom = item_det.Count() > 2 ? item_det[2] : sos_uom;
            }

            if (sos_uom != real_uom && real_uom != "No")
            {
                sos_uom = NewDetails.string_only(sos_uom);
                sos_uom = sos_uom.Contains("of") ? sos_uom.Replace("of", "") : sos_uom;
                if (real_uom != null && real_uom != "")
                {
                    sos_uom = sos_uom.Replace(real_uom, "");
                }
            }
            return sos_uom;
        }

        /// <summary>
        /// Reformats an exact yyyy-MM-dd HH:mm:ss value as d-MMM-yyyy, with the month abbreviation
        /// from the current culture. Any other input format throws FormatException.
        /// </summary>
        private string set_name_date(string tag, string value)
        {
            DateTime createdTime = DateTime.ParseExact(value, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            return set_single(tag, createdTime.ToString("d-MMM-yyyy"));
        }

        /// <summary>
        /// The rate is amount divided by quantity, raised for a discount as rate*100/(100-dst),
        /// formatted by amt_format and followed by /uom. Example: amt 900, qty 10 and dst 10 give
        /// 90, then 9000/90 = 100, written as &lt;RATE&gt;100.00/Nos&lt;/RATE&gt;.
        /// </summary>
        private string set_rate(string tag, string qty, string amt, string uom, string discount)
        {
            bool is_discount_alive = discount != "" && discount != "0";
            double space = double.Parse(qty);
            double res = double.Parse(amt) / space;
            if (is_discount_alive)
            {
                res = (res * 100) / (100 - double.Parse(discount));
            }
            string ftv = amt_format(res);
            return open_tag(tag) + ftv + "/" + uom + close_tag(tag);
        }

        /// <summary>
        /// Two decimals, no forced leading digit, current-culture separator. 1234.5 gives
        /// "1234.50", 0.5 gives ".50", and 0 gives ".00".
        /// </summary>
        private string amt_format(double rate)
        {
            return string.Format("{0:#.00}", rate);
        }


        /// <summary>
        /// Queries StockItem by master id, or also by name when name is non-empty (joined with OR),
        /// and adds three strings per matching row: base units, name, alias. Callers index into
        /// this flat list, so several matching rows make it longer but indexes 0 to 2 stay the
        /// first row's.
        /// </summary>
        private List<String> get_item_det(string iid, string name)
        {
            List<String> item_det = new List<string>();
            string item_qr = ("SELECT $Name, $OnlyAlias, $BaseUnits, $VatBaseUnit FROM");
            item_qr = NewDetails.query_builder(item_qr, i_company, "StockItem");
            item_qr += " WHERE $MasterId = " + sql_id(iid) + " ";
            if (name != "")
            {
                item_qr += " OR ";
                if (name.Contains("'"))
                {
                    item_qr += " $Name = \"" + name.Replace("\"", "") + "\"";
                }
                else
                {
                    item_qr += " $Name = '" + name + "'";
                }
            }

            OdbcCommand cmd = ledger_con.CreateCommand();
            cmd.CommandText = item_qr;
            OdbcDataReader rdr = cmd.ExecuteReader();
            if (rdr.HasRows)
            {
                while (rdr.Read())
                {
                    item_det.Add(rdr["$BaseUnits"].ToString());
                    item_det.Add(rdr["$Name"].ToString());
                    item_det.Add(rdr["$OnlyAlias"].ToString());
                }
            }
            rdr.Close();
            cmd.Dispose();
            return item_det;
        }

        /// <summary>
        /// Normalizes an id before it is placed in a query. Text that parses as a 64-bit integer is
        /// written back in invariant digits; anything else becomes "0", including empty text,
        /// decimals such as "12.0" and values beyond long range. Example: " 42 " gives "42", "-7"
        /// gives "-7" and "abc" gives "0".
        /// </summary>
        private string sql_id(string value)
        {
            long id;
            if (long.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out id))
            {
                return id.ToString(CultureInfo.InvariantCulture);
            }
            return "0";
        }
        #endregion

        /// <summary>
        /// Party ledger entry. "sales_order" writes deemed-positive Yes and a negative amount; any
        /// other im_type writes No and a positive amount. ISPARTYLEDGER is Yes in both cases, and a
        /// zero amount is still written. Example: sales_order with t_amt 1180 gives AMOUNT
        /// -1180.00.
        /// </summary>
        private string set_ledger_entries(string l_name, string l_amt)
        {
            if (im_type == "sales_order")
            {
                return open_tag("LEDGERENTRIES.LIST") +
                set_single("LEDGERNAME", l_name) +
                set_single("ISDEEMEDPOSITIVE", "Yes") +
                set_single("ISPARTYLEDGER", "Yes") +
                set_single("ISLASTDEEMEDPOSITIVE", "Yes") +
                set_single("AMOUNT", "-" + amt_format(double.Parse(l_amt))) +
                close_tag("LEDGERENTRIES.LIST");
            }
            else
            {
                return open_tag("LEDGERENTRIES.LIST") +
                set_single("LEDGERNAME", l_name) +
                set_single("ISDEEMEDPOSITIVE", "No") +
                set_single("ISPARTYLEDGER", "Yes") +
                set_single("ISLASTDEEMEDPOSITIVE", "No") +
                set_single("AMOUNT", amt_format(double.Parse(l_amt))) +
                close_tag("LEDGERENTRIES.LIST");
            }
        }

        /// <summary>
        /// The value goes in exactly as given; callers run most free text through
        /// NewDetails.format_conversion first. The tag name gets open_tag's normalization.
        /// </summary>
        private string set_single(string tag, string value)
        {
            return open_tag(tag) + value + close_tag(tag);
        }

        /// <summary>
        /// Parses with the current culture and writes yyyyMMdd. A null value writes an empty
        /// element; text that cannot be parsed throws FormatException.
        /// </summary>
        private string set_plain_date(string tag, string value)
        {
            if (value != null)
            {
                value = DateTime.Parse(value).ToString("yyyyMMdd");
            }
            return open_tag(tag) + value + close_tag(tag);
        }

        /// <summary>
        /// BASICBUYERADDRESS.LIST gets one line per consignee object's address (each object needs
        /// an address key), or else the party ledger's non-empty a1 to a5 in order. The wrapper is
        /// always written, even when empty.
        /// </summary>
        private string set_basic_address_list(JObject sos_obj)
        {
            string addressString = string.Empty;
            if (sos_obj.Property("consignee") != null && sos_obj["consignee"].ToString() != "")
            {
                JArray param_details = JArray.Parse(sos_obj["consignee"].ToString());
                if (param_details.Count > 0)
                {
                    foreach (JObject json in param_details.Children<JObject>())
                    {
                        addressString += open_tag("BASICBUYERADDRESS") + NewDetails.format_conversion(json["address"].ToString()) + close_tag("BASICBUYERADDRESS");
                    }
                }
            }
            else
            {
                if (ledger_list.ContainsKey("a1") && ledger_list["a1"].ToString() != string.Empty)
                {
                    addressString += open_tag("BASICBUYERADDRESS") + NewDetails.format_conversion(ledger_list["a1"].ToString()) + close_tag("BASICBUYERADDRESS");
                }

                if (ledger_list.ContainsKey("a2") && ledger_list["a2"].ToString() != string.Empty)
                {
                    addressString += open_tag("BASICBUYERADDRESS") + NewDetails.format_conversion(ledger_list["a2"].ToString()) + close_tag("BASICBUYERADDRESS");
                }

                if (ledger_list.ContainsKey("a3") && ledger_list["a3"].ToString() != string.Empty)
                {
                    addressString += open_tag("BASICBUYERADDRESS") + NewDetails.format_conversion(ledger_list["a3"].ToString()) + close_tag("BASICBUYERADDRESS");
                }

                if (ledger_list.ContainsKey("a4") && ledger_list["a4"].ToString() != string.Empty)
                {
                    addressString += open_tag("BASICBUYERADDRESS") + NewDetails.format_conversion(ledger_list["a4"].ToString()) + close_tag("BASICBUYERADDRESS");
                }

                if (ledger_list.ContainsKey("a5") && ledger_list["a5"].ToString() != string.Empty)
                {
                    addressString += open_tag("BASICBUYERADDRESS") + NewDetails.format_conversion(ledger_list["a5"].ToString()) + close_tag("BASICBUYERADDRESS");
                }
            }


            // case_open_tag keeps the TYPE attribute's spacing and case, which open_tag would
            // strip.
            string address_list = case_open_tag("BASICBUYERADDRESS.LIST TYPE=\"String\"");


            address_list += addressString;
            address_list += close_tag("BASICBUYERADDRESS.LIST");

            return address_list;
        }


        /// <summary>
        /// ADDRESS.LIST comes from buyer addresses, else supplier_info addresses, else ledger lines
        /// a1 to a5. Only the first source present is used, and each buyer or supplier object needs
        /// an address key.
        /// </summary>
        private string set_address_list(JObject sos_obj)
        {
            string addressString = string.Empty;

            if (sos_obj.Property("buyer") != null && sos_obj["buyer"].ToString() != "")
            {
                JArray param_details = JArray.Parse(sos_obj["buyer"].ToString());
                if (param_details.Count > 0)
                {
                    foreach (JObject json in param_details.Children<JObject>())
                    {
                        addressString += open_tag("ADDRESS") + NewDetails.format_conversion(json["address"].ToString()) + close_tag("ADDRESS");
                    }
                }
            }
            else if (sos_obj.Property("supplier_info") != null && sos_obj["supplier_info"].ToString() != "")
            {
                JArray param_details = JArray.Parse(sos_obj["supplier_info"].ToString());
                if (param_details.Count > 0)
                {
                    foreach (JObject json in param_details.Children<JObject>())
                    {
                        addressString += open_tag("ADDRESS") + NewDetails.format_conversion(json["address"].ToString()) + close_tag("ADDRESS");
                    }
                }
            }
            else
            {
                if (ledger_list.ContainsKey("a1") && ledger_list["a1"].ToString() != string.Empty)
                {
                    addressString += open_tag("ADDRESS") + NewDetails.format_conversion(ledger_list["a1"].ToString()) + close_tag("ADDRESS");
                }

                if (ledger_list.ContainsKey("a2") && ledger_list["a2"].ToString() != string.Empty)
                {
                    addressString += open_tag("ADDRESS") + NewDetails.format_conversion(ledger_list["a2"].ToString()) + close_tag("ADDRESS");
                }

                if (ledger_list.ContainsKey("a3") && ledger_list["a3"].ToString() != string.Empty)
                {
                    addressString += open_tag("ADDRESS") + NewDetails.format_conversion(ledger_list["a3"].ToString()) + close_tag("ADDRESS");
                }

                if (ledger_list.ContainsKey("a4") && ledger_list["a4"].ToString() != string.Empty)
                {
                    addressString += open_tag("ADDRESS") + NewDetails.format_conversion(ledger_list["a4"].ToString()) + close_tag("ADDRESS");
                }

                if (ledger_list.ContainsKey("a5") && ledger_list["a5"].ToString() != string.Empty)
                {
                    addressString += open_tag("ADDRESS") + NewDetails.format_conversion(ledger_list["a5"].ToString()) + close_tag("ADDRESS");
                }
            }

            string address_list = case_open_tag("ADDRESS.LIST TYPE=\"String\"");
            address_list += addressString;
            address_list += close_tag("ADDRESS.LIST");

            return address_list;
        }

        /// <summary>
        /// REQUESTDESC naming the Vouchers report and the current company; both the single-order
        /// and the batch envelopes use it.
        /// </summary>
        private string set_request_desc()
        {
            string request_desc = string.Empty;
            request_desc += open_tag("REQUESTDESC");
            request_desc += open_tag("REPORTNAME") + "Vouchers" + close_tag("REPORTNAME");
            request_desc += open_tag("STATICVARIABLES");
            request_desc += open_tag("SVCURRENTCOMPANY") + NewDetails.format_conversion(i_company) + close_tag("SVCURRENTCOMPANY");
            request_desc += close_tag("STATICVARIABLES");
            request_desc += close_tag("REQUESTDESC");

            return request_desc;
        }

        private string set_header(string type)
        {
            string header_desc = string.Empty;
            header_desc += open_tag("HEADER");
            header_desc += open_tag("TALLYREQUEST") + type + close_tag("TALLYREQUEST");
            header_desc += close_tag("HEADER");

            return header_desc;
        }

        /// <summary>
        /// Uppercases the tag and removes all spaces, so it only suits bare tag names. For example,
        /// "BASICBUYERADDRESS.LIST TYPE=\"String\"" would become
        /// BASICBUYERADDRESS.LISTTYPE="STRING", which is why tags with attributes go through
        /// case_open_tag.
        /// </summary>
        private string open_tag(string tag)
        {
            return "<" + tag.ToUpper().Replace(" ", "") + ">";
        }

        private string case_open_tag(string tag)
        {
            return "<" + tag + ">";
        }

        /// <summary>
        /// Same normalization as open_tag, so close_tag("ADDRESS.LIST") closes a case_open_tag that
        /// added attributes.
        /// </summary>
        private string close_tag(string tag)
        {
            return "</" + tag.ToUpper().Replace(" ", "") + ">";
        }

        /// <summary>
        /// Posts the envelope, loads the reply as XML and returns it as JSON text through
        /// JsonConvert.SerializeXmlNode. Example:
        /// &lt;RESPONSE&gt;&lt;CREATED&gt;1&lt;/CREATED&gt;&lt;/RESPONSE&gt; becomes
        /// {"RESPONSE":{"CREATED":"1"}}.
        /// </summary>
        private string xmlResponse(string parse_string)
        {
            responseFromTally = UseWebRequest(parse_string, false);
            string response = responseFromTally;
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(response);
            return JObject.Parse(JsonConvert.SerializeXmlNode(doc)).ToString();
        }

        public string UseWebRequest(string xml, bool toEntity = false)
        {
            responseFromTally = string.Empty;
            try
            {
                // Also stores the port for later UseDeleteRequest calls.
                portNo = NewDetails.default_port_no();
                // ServicePointManager settings are process-wide and apply to every later request
                // made in the process.
                ServicePointManager.Expect100Continue = true;
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                WebRequest webrequest = WebRequest.Create(string.Format("http://{0}:{1}", NewDetails.default_host(), portNo));
                webrequest.Method = "POST";
                webrequest.ContentType = "application/x-www-form-urlencoded";
                StreamWriter streamWriter = new StreamWriter(webrequest.GetRequestStream());
                streamWriter.Write(xml);
                streamWriter.Close();
                StreamReader streamReader = new StreamReader(webrequest.GetResponse().GetResponseStream());
                responseFromTally = streamReader.ReadToEnd();
            }
            catch (Exception ex)
            {
                AppError.error(company + " ERROR AT IMPORTING " + (im_type == "sales_order" ? "Sales Order" : "Purchase Order").ToUpper() + " ENTRIES TO TALLY " + ex.Message, im_type == "sales_order" ? "ISalesOrder" : "IPurchaseOrder");
                // delete_log goes through UseDeleteRequest, which catches its own failures and
                // never calls UseWebRequest, so this cannot loop back here.
                delete_log("TSReset");
                return "<RESPONSE><LINEERROR>Could not find Tally, Please Turn On Tally or Configure Port Number</LINEERROR></RESPONSE>";
            }
            return responseFromTally;
        }

        /// <summary>
        /// With false, each &amp; becomes &amp;amp;, so "A &amp; B" gives "A &amp;amp; B". With
        /// true, the five XML entities turn back into characters, &amp;amp; first.
        /// </summary>
        public string EntityConversion(string importXml, bool toEntity = false)
        {
            if (!toEntity)
            {
                importXml = importXml.Replace("&", "&amp;");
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

        #region "DeleteRequests"

        /// <summary>
        /// Sends the log-clearing request from TallyXmlRequest; task only appears in the error
        /// message.
        /// </summary>
        private void delete_log(string task)
        {
            UseDeleteRequest(task, TallyXmlRequest.clear_tallyhttp_log(), false);
        }

        /// <summary>
        /// The same POST as UseWebRequest, but with Timeout -1 (no timeout), keep-alive and UTF-8
        /// reply decoding. It uses the portNo last set by UseWebRequest. Failures are logged and
        /// return the same LINEERROR XML.
        /// </summary>
        public string UseDeleteRequest(string task, string xml, bool toEntity = false)
        {
            string result = string.Empty;
            try
            {
                ServicePointManager.Expect100Continue = true;
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                HttpWebRequest webrequest = (HttpWebRequest)WebRequest.Create(string.Format("http://{0}:{1}", NewDetails.default_host(), portNo));
                webrequest.Method = "POST";
                webrequest.ContentType = "application/x-www-form-urlencoded";
                webrequest.Timeout = -1;
                webrequest.KeepAlive = true;
                StreamWriter streamWriter = new StreamWriter(webrequest.GetRequestStream());
                streamWriter.Write(xml);
                streamWriter.Close();
                result = new StreamReader(webrequest.GetResponse().GetResponseStream(), System.Text.Encoding.UTF8).ReadToEnd();
            }
            catch (Exception ex)
            {
                AppError.error("Request Terminated while performing " + task + " causing " + ex.Message, "ERROR");
                result = "<RESPONSE><LINEERROR>Could not find Tally, Please Turn On Tally or Configure Port Number</LINEERROR></RESPONSE>";
            }
            return result;
        }

        #endregion
    }
}
