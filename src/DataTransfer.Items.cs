/*
 * Imports item masters from a Tally server into the local SQLite store, by two routes.
 * get_item_xml posts an XML report request and parses the reply item by item. It fills the item
 * table and, from nested lists, the price list, MRP and GST detail tables, then copies item names
 * and groups onto pending orders. get_item_group_odbc reads stock groups over ODBC and updates the
 * existing item group rows by master id. Both reuse the shared _mColumns buffer and the d_db
 * transaction, post progress through setup_progress, and on any exception log it, roll back and
 * set cont to 0.
 */
using MetroFramework.Controls;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data.Odbc;
using System.Data.SQLite;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;

namespace SolveVan
{
    partial class DataTransfer
    {
        /// <summary>
        /// Fetches every stock item for the current company and period, rebuilds the local item
        /// tables from the reply, and leaves cont at 1 only if at least one item insert reported
        /// success. The request argument is the URL or endpoint that UseWebRequest posts to, and
        /// also appears in the failure message. The at argument is published through NewDetails.at
        /// before progress is reset to zero.
        /// </summary>
        private void get_item_xml(string request, int at)
        {
            NewDetails.at = at.ToString();
            addCompany.bg_cpy_add.ReportProgress(0);

            // Filter for the GST-details delete further down, so that only rows typed "Stocks" are
            // removed and GST rows written by other imports stay.
            JObject request_values = new JObject();
            request_values[Variables.type] = formatValues("Stocks");
            int status = 0, status1 = 0;
            try
            {
                // The addons list is read later to decide whether price lists are imported, so a
                // null list is replaced with an empty one and the Contains check cannot throw.
                if (addons == null)
                {
                    addons = new List<string>();
                }
                // Column names currently in the item table, filled by setup_pragma; each schema
                // query runs only when this list is non-empty and its column is missing from it.
                List<string> stockitem_needed_columns = new List<string>();
                setup_pragma(stockitem_needed_columns, Variables.tb_item);
                foreach (Queries var in new CompanyUpdates().stockitem_quries)
                {
                    if ((stockitem_needed_columns.Count() > 0 && !is_existing(stockitem_needed_columns, var.column)))
                    {
                        d_db.execute_non_query(var.query);
                    }
                }
                // The price-list table statement runs on every import, before any price-list rows
                // can be inserted.
                d_db.execute_non_query(DBTable.price_list);
                string collection_item = TallyXmlRequest.build_item_number_request(company, parse_bfrom, parse_bto, addons);
                string response_item_number = UseWebRequest(request, collection_item, false);
                // Only a non-empty reply whose first character is '<' is parsed; any other reply
                // leaves every table untouched and logs nothing.
                if (response_item_number != "" && response_item_number.StartsWith("<"))
                {
                    // Removing the "UDF:" prefix turns prefixed tags into plain element names,
                    // which XmlDocument can load without a namespace declaration for that prefix.
                    response_item_number = response_item_number.Contains("UDF:") ? response_item_number.Replace("UDF:", "") : response_item_number;
                    string remstr = "";
                    response_item_number = Regex.Replace(response_item_number, remstr, String.Empty, RegexOptions.Compiled);
                    XmlDocument Doc_Item_Number = new XmlDocument();
                    // A null XmlResolver stops the parser from fetching external entities or DTDs
                    // referenced by the reply.
                    Doc_Item_Number.XmlResolver = null;
                    Doc_Item_Number.LoadXml(response_item_number);
                    // Only a reply whose first node is ENVELOPE is processed; anything else is
                    // logged as an unreadable response.
                    if (Doc_Item_Number.FirstChild.Name == "ENVELOPE")
                    {
                        // The inner XML of ENVELOPE/BODY/DATA is reloaded as its own document, so
                        // DATA must hold exactly one root element; otherwise LoadXml throws and
                        // the catch block rolls back.
                        string xml_Item_Number = Doc_Item_Number["ENVELOPE"]["BODY"]["DATA"].InnerXml;
                        XmlDocument doc_body = new XmlDocument();
                        doc_body.XmlResolver = null;
                        doc_body.LoadXml(xml_Item_Number);
                        XmlElement xRoot_Item_Number = doc_body.DocumentElement;
                        int nodeCount_Item_Number = xRoot_Item_Number.ChildNodes.Count;
                        // Old items, MRP rows, price lists and stock GST rows are cleared only
                        // when the item table already holds rows. The import is a full replace,
                        // not a merge. These deletes run before the transaction opens.
                        if (d_db.has_rows(Variables.tb_item))
                        {
                            d_db.delete(Variables.tb_item);
                            d_db.delete(Variables.tb_mrp_details);
                            d_db.delete(Variables.tb_price_list);
                            d_db.delete_values(defult_del_gst, request_values);
                        }
                        if (nodeCount_Item_Number > 0)
                        {
                            // One transaction wraps every insert in the loop and is committed once
                            // after the last item, which keeps a large import to a single commit.
                            d_db.begin_transaction();
                            for (int i = 0; i < nodeCount_Item_Number; i++)
                            {
                                // _mColumns is a shared buffer; it is cleared here for the item
                                // row and again before each price-list, MRP and GST row, which
                                // reuse it after the item insert.
                                _mColumns.Clear();
                                XmlNode childNode = xRoot_Item_Number.ChildNodes[i];
                                _mColumns.Add(Variables.item_name, formatValues(read_from_xml_text(childNode, "STK_NAME")));
                                _mColumns.Add(Variables.alias_name, formatValues(read_from_xml_text(childNode, "STK_ALIAS")));
                                _mColumns.Add(Variables.item_group, formatValues(read_from_xml_text(childNode, "PARENT")));
                                _mColumns.Add(Variables.item_group_masterid, formatValues(read_from_xml_text(childNode, "PARENT_ID")));
                                string c_parent = read_from_xml_text(childNode, "PARENT");
                                // When PARENT equals the literal compared here, the hierarchy
                                // column is stored empty; any other parent is stored as read.
                                _mColumns.Add(Variables.p_hierarchy, formatValues(c_parent == "\x04 Primary" ? "" : c_parent));
                                _mColumns.Add(Variables.master_sc, formatValues(read_from_xml_text(childNode, "SCMASTER")));
                                _mColumns.Add(Variables.part_no, formatValues(get_part_no(childNode, "MPARTNO")));
                                _mColumns.Add(Variables.uom, formatValues(read_from_xml_text(childNode, "BASEUNITS")));
                                _mColumns.Add(Variables.al_uom, formatValues(read_from_xml_text(childNode, "ADDITIONALUNITS")));
                                _mColumns.Add(Variables.ls_party, formatValues(read_from_xml_text(childNode, "LASTSALEPARTY")));
                                _mColumns.Add(Variables.lp_party, formatValues(read_from_xml_text(childNode, "LASTPURCPARTY")));
                                _mColumns.Add(Variables.guid, formatValues(guid));
                                string val = "";
                                // Rate fields go through remove_multi_currency and then
                                // NewDetails.split on '/', index 0, so only the amount part before
                                // the unit is kept.
                                val = read_from_xml_text(childNode, "_CLOSINGRATE");
                                val = NewDetails.remove_multi_currency(val);
                                val = NewDetails.split(val, '/', 0);
                                _mColumns.Add(Variables.item_rate, formatValues(val));
                                val = read_from_xml_text(childNode, "_CLOSINGBALANCE");
                                // Quantity fields are cut at the first space with index 0, keeping
                                // the number without its unit; an empty closing quantity is stored
                                // as "0".
                                val = NewDetails.split(val, ' ', 0);
                                val = val == "" ? "0" : val;
                                _mColumns.Add(Variables.closing, formatValues(val));
                                _mColumns.Add(Variables.closing_value, formatValues(NewDetails.remove_multi_currency(read_from_xml_text(childNode, "_CLOSINGVALUE"))));
                                val = read_from_xml_text(childNode, "OPENINGRATE");
                                val = NewDetails.remove_multi_currency(val);
                                val = NewDetails.split(val, '/', 0);
                                _mColumns.Add(Variables.opening, formatValues(val));
                                val = read_from_xml_text(childNode, "OPENINGBALANCE");
                                val = NewDetails.split(val, ' ', 0);
                                val = val == "" ? "0" : val;
                                _mColumns.Add(Variables.opening_balance, formatValues(val));
                                _mColumns.Add(Variables.opening_value, formatValues(NewDetails.remove_multi_currency(read_from_xml_text(childNode, "OPENINGVALUE"))));
                                _mColumns.Add(Variables.ls_date, formatValues(read_from_xml_date(childNode, "_LASTSALEDATE", "yyyyMMdd")));
                                val = read_from_xml_text(childNode, "_LASTSALEPRICE");
                                val = NewDetails.remove_multi_currency(val);
                                val = NewDetails.split(val, '/', 0);
                                _mColumns.Add(Variables.ls_price, formatValues(val));
                                val = read_from_xml_text(childNode, "_LASTSALEQTY");
                                val = NewDetails.split(val, ' ', 0);
                                _mColumns.Add(Variables.ls_qty, formatValues(val));
                                _mColumns.Add(Variables.lp_date, formatValues(read_from_xml_date(childNode, "_LASTPURCDATE", "yyyyMMdd")));
                                val = read_from_xml_text(childNode, "_LASTPURCPRICE");
                                val = NewDetails.remove_multi_currency(val);
                                val = NewDetails.split(val, '/', 0);
                                _mColumns.Add(Variables.lp_price, formatValues(val));
                                val = read_from_xml_text(childNode, "_LASTPURCQTY");
                                val = NewDetails.split(val, ' ', 0);
                                _mColumns.Add(Variables.lp_qty, formatValues(val));
                                // The average prices and the outward quantity are kept in locals
                                // because the profit calculation below parses them again.
                                string avg_purcprice = read_from_xml_text(childNode, "AVGPURCPRICE");
                                avg_purcprice = NewDetails.remove_multi_currency(avg_purcprice);
                                avg_purcprice = NewDetails.split(avg_purcprice, '/', 0);
                                _mColumns.Add(Variables.avg_purcprice, formatValues(avg_purcprice));
                                string avg_saleprice = read_from_xml_text(childNode, "AVGSALEPRICE");
                                avg_saleprice = NewDetails.remove_multi_currency(avg_saleprice);
                                avg_saleprice = NewDetails.split(avg_saleprice, '/', 0);
                                _mColumns.Add(Variables.avg_saleprice, formatValues(avg_saleprice));
                                val = read_from_xml_text(childNode, "STANDARDPRICE");
                                val = NewDetails.remove_multi_currency(val);
                                val = NewDetails.split(val, '/', 0);
                                _mColumns.Add(Variables.item_ssp, formatValues(val));
                                val = read_from_xml_text(childNode, "STANDARDCOST");
                                val = NewDetails.remove_multi_currency(val);
                                val = NewDetails.split(val, '/', 0);
                                _mColumns.Add(Variables.item_spp, formatValues(val));
                                val = read_from_xml_text(childNode, "_INWARDQUANTITY");
                                val = NewDetails.split(val, ' ', 0);
                                _mColumns.Add(Variables.purchase_qty, formatValues(val));
                                _mColumns.Add(Variables.purchase_value, formatValues(NewDetails.remove_multi_currency(read_from_xml_text(childNode, "_INWARDVALUE"))));
                                string sale_qty = read_from_xml_text(childNode, "_OUTWARDQUANTITY");
                                sale_qty = NewDetails.split(sale_qty, ' ', 0);
                                _mColumns.Add(Variables.sale_qty, formatValues(sale_qty));
                                _mColumns.Add(Variables.sale_value, formatValues(NewDetails.remove_multi_currency(read_from_xml_text(childNode, "_OUTWARDVALUE"))));
                                // Profit is (average sale price − average purchase price) ×
                                // outward quantity, rounded to 2 places. Example: sale 12,
                                // purchase 10, quantity 5 gives (12 − 10) × 5 = 10. Any empty
                                // input counts as 0.
                                double ls, avg_pp, sale;
                                ls = avg_pp = sale = 0;
                                string profit = "", profit_per = "";
                                // double.Parse uses the current culture and throws on text that is
                                // not a number, for example a value with a leftover unit. That
                                // exception ends the whole import through the catch block.
                                if (!string.IsNullOrEmpty(avg_saleprice))
                                {
                                    ls = double.Parse(avg_saleprice);
                                }
                                if (!string.IsNullOrEmpty(avg_purcprice))
                                {
                                    avg_pp = double.Parse(avg_purcprice);
                                }
                                if (!string.IsNullOrEmpty(sale_qty))
                                {
                                    sale = double.Parse(sale_qty);
                                }
                                profit = Math.Round(((ls - avg_pp) * sale), 2).ToString();
                                // The percentage is computed only when profit is non-zero,
                                // otherwise it stays empty. Continuing the example, 10 / (10 × 5)
                                // × 100 = 20.
                                if (double.Parse(profit) != 0)
                                {
                                    profit_per = Math.Round(((double.Parse(profit) / (avg_pp * sale)) * 100), 2).ToString();
                                }
                                _mColumns.Add(Variables.profit, formatValues(profit));
                                _mColumns.Add(Variables.profit_per, formatValues(profit_per));
                                _mColumns.Add(Variables.denominator, formatValues(read_from_xml_text(childNode, "DENOMINATOR")));
                                _mColumns.Add(Variables.convertor, formatValues(read_from_xml_text(childNode, "CONVERSION")));
                                // The master id is kept in a local because _mColumns is cleared
                                // before the child rows, and each price-list, MRP and GST row is
                                // keyed to the item by this id.
                                string masterid = read_from_xml_text(childNode, "MASTERID");
                                _mColumns.Add(Variables.master_id, formatValues(masterid));
                                _mColumns.Add(Variables.alter_id, formatValues(read_from_xml_text(childNode, "ALTERID")));
                                _mColumns.Add(Variables.batch_info, formatValues(get_batch_info(childNode, "BATCHALLOCATIONS.LIST")));
                                _mColumns.Add(Variables.gst_alloc_type, formatValues(read_from_xml_text(childNode, "GSTTYPEOFSUPPLY")));
                                _mColumns.Add(Variables.c_time, formatValues(DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss")));
                                _mColumns.Add(Variables.item_hsn, formatValues(read_from_xml_text(childNode, "MHSN")));

                                // The three tax values are stored as one JSON object with keys c,
                                // s and i, each defaulting to "0" when its element is empty.
                                // Example: {"c":"9","s":"9","i":"18"}.
                                var mcgstDetails = new
                                {
                                    c = read_from_xml_text(childNode, "MCGSTDET") == "" ? "0" : read_from_xml_text(childNode, "MCGSTDET"),
                                    s = read_from_xml_text(childNode, "MSGSTDET") == "" ? "0" : read_from_xml_text(childNode, "MSGSTDET"),
                                    i = read_from_xml_text(childNode, "MIGSTDET") == "" ? "0" : read_from_xml_text(childNode, "MIGSTDET")
                                };
                                _mColumns.Add(Variables.item_tax, formatValues(JsonConvert.SerializeObject(mcgstDetails)));

                                // Child rows are written only when the item insert returned a
                                // positive value. status remembers the last positive result, so
                                // the success message after commit depends on at least one item
                                // going in.
                                status1 = d_db.insert(Variables.tb_item, _mColumns);
                                if (status1 > 0)
                                {
                                    status = status1;
                                    // Price lists are imported only when the caller asked for the
                                    // "price_list" addon. MRP and GST details below are imported
                                    // for every inserted item.
                                    if (addons.Contains("price_list"))
                                    {
                                        // The node test guards against an absent or empty
                                        // FULLPRICELIST.LIST. Each list contributes one row per
                                        // PRICELEVELLIST.LIST entry, all carrying the list's date
                                        // and price level name.
                                        if (childNode.SelectSingleNode("FULLPRICELIST.LIST") != null && childNode.SelectSingleNode("FULLPRICELIST.LIST").HasChildNodes)
                                        {
                                            XmlNodeList price_list = childNode.SelectNodes("FULLPRICELIST.LIST");
                                            if (price_list.Count > 0)
                                            {
                                                foreach (XmlNode c_price_list in price_list)
                                                {
                                                    string pdate = read_from_xml_date(c_price_list, "DATE", "yyyyMMdd");
                                                    string name = read_from_xml_text(c_price_list, "PRICELEVEL");
                                                    if (c_price_list.SelectSingleNode("PRICELEVELLIST.LIST") != null && c_price_list.SelectSingleNode("PRICELEVELLIST.LIST").HasChildNodes)
                                                    {
                                                        foreach (XmlNode c_price_list_in in c_price_list.SelectNodes("PRICELEVELLIST.LIST"))
                                                        {
                                                            _mColumns.Clear();
                                                            string rate = read_from_xml_text(c_price_list_in, "RATE");
                                                            rate = NewDetails.remove_multi_currency(rate);
                                                            // An explicit split here keeps the text before the
                                                            // first '/', so "120/Nos" is stored as "120".
                                                            if (rate != null && rate != "" && rate.Contains("/"))
                                                            {
                                                                rate = rate.Split('/')[0];
                                                            }

                                                            // The slab bounds drop one leading space and then
                                                            // everything from the next space. Example: " 10 Nos"
                                                            // becomes "10 Nos" and then "10". An empty bound
                                                            // stays empty.
                                                            string sfrom = read_from_xml_text(c_price_list_in, "STARTINGFROM");
                                                            if (sfrom != "")
                                                            {
                                                                if (sfrom.StartsWith(" "))
                                                                {
                                                                    sfrom = sfrom.Substring(1);
                                                                }
                                                                if (sfrom != null && sfrom != "" && sfrom.Contains(" "))
                                                                {
                                                                    sfrom = sfrom.Split(' ')[0];
                                                                }
                                                            }
                                                            string eat = read_from_xml_text(c_price_list_in, "ENDINGAT");
                                                            if (eat != "")
                                                            {
                                                                if (eat.StartsWith(" "))
                                                                {
                                                                    eat = eat.Substring(1);
                                                                }
                                                                if (eat != null && eat != "" && eat.Contains(" "))
                                                                {
                                                                    eat = eat.Split(' ')[0];
                                                                }
                                                            }
                                                            _mColumns.Add(Variables.discount, formatValues(read_from_xml_text(c_price_list_in, "DISCOUNT")));
                                                            _mColumns.Add(Variables.item_rate, formatValues(rate));
                                                            _mColumns.Add(Variables.starting_at, formatValues(sfrom));
                                                            _mColumns.Add(Variables.ending_at, formatValues(eat));
                                                            _mColumns.Add(Variables.master_id, formatValues(masterid));
                                                            _mColumns.Add(Variables.from_date, formatValues(pdate));
                                                            _mColumns.Add(Variables.name, formatValues(name));
                                                            // Price-list and MRP rows stamp c_time as
                                                            // "yyyy-MM-dd HH:mm:ss", while the item and GST rows
                                                            // use the dashed "yyyy-MM-dd-HH-mm-ss" form.
                                                            _mColumns.Add(Variables.c_time, formatValues(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));

                                                            d_db.insert(Variables.tb_price_list, _mColumns);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    // Each MRPDETAILS.LIST gives its FROMDATE to one row per
                                    // MRPRATEDETAILS.LIST entry, with the state name and the rate
                                    // cut at '/'.
                                    if (childNode.SelectSingleNode("MRPDETAILS.LIST") != null && childNode.SelectSingleNode("MRPDETAILS.LIST").HasChildNodes)
                                    {
                                        XmlNodeList MRPDETAILS_LIST = childNode.SelectNodes("MRPDETAILS.LIST");
                                        if (MRPDETAILS_LIST.Count > 0)
                                        {
                                            foreach (XmlNode mrp_details in MRPDETAILS_LIST)
                                            {
                                                string fromDate = read_from_xml_date(mrp_details, "FROMDATE", "yyyyMMdd");
                                                if (mrp_details.SelectSingleNode("MRPRATEDETAILS.LIST") != null && mrp_details.SelectSingleNode("MRPRATEDETAILS.LIST").HasChildNodes)
                                                {
                                                    foreach (XmlNode cMRP in mrp_details.SelectNodes("MRPRATEDETAILS.LIST"))
                                                    {
                                                        _mColumns.Clear();
                                                        string mrpval = read_from_xml_text(cMRP, "MRPRATE");
                                                        if (mrpval != null && mrpval != "" && mrpval.Contains("/"))
                                                        {
                                                            mrpval = mrpval.Split('/')[0];
                                                        }

                                                        _mColumns.Add(Variables.from_date, formatValues(fromDate));
                                                        _mColumns.Add(Variables.state, formatValues(read_from_xml_text(cMRP, "STATENAME")));
                                                        _mColumns.Add(Variables.mrp_rate, formatValues(mrpval));
                                                        _mColumns.Add(Variables.master_id, formatValues(masterid));
                                                        _mColumns.Add(Variables.c_time, formatValues(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
                                                        d_db.insert(Variables.tb_mrp_details, _mColumns);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    // GST details produce one row per STATEWISEDETAILS.LIST under
                                    // each GSTDETAILS.LIST, carrying that block's applicable-from
                                    // date, HSN code and description, taxability and non-GST flag.
                                    if (childNode.SelectSingleNode("GSTDETAILS.LIST") != null && childNode.SelectSingleNode("GSTDETAILS.LIST").HasChildNodes)
                                    {
                                        XmlNodeList GSTDETAILSLIST = childNode.SelectNodes("GSTDETAILS.LIST");
                                        if (GSTDETAILSLIST.Count > 0)
                                        {
                                            foreach (XmlNode gst in GSTDETAILSLIST)
                                            {
                                                string applicableFrom = read_from_xml_date(gst, "APPLICABLEFROM", "yyyyMMdd");
                                                string hsn_code = read_from_xml_text(gst, "HSNCODE");
                                                if (gst.SelectSingleNode("STATEWISEDETAILS.LIST") != null && gst.SelectSingleNode("STATEWISEDETAILS.LIST").HasChildNodes)
                                                {
                                                    foreach (XmlNode sym in gst.SelectNodes("STATEWISEDETAILS.LIST"))
                                                    {
                                                        string state_name = read_from_xml_text(sym, "STATENAME");
                                                        // The buffer is cleared once per state, so every
                                                        // rate read from that state's RATEDETAILS.LIST
                                                        // entries lands in the same row.
                                                        _mColumns.Clear();
                                                        if (sym.SelectSingleNode("RATEDETAILS.LIST") != null && sym.SelectSingleNode("RATEDETAILS.LIST").HasChildNodes)
                                                        {
                                                            foreach (XmlNode symin in sym.SelectNodes("RATEDETAILS.LIST"))
                                                            {
                                                                string Duty_head = read_from_xml_text(symin, "GSTRATEDUTYHEAD");
                                                                // An empty GSTRATE is stored as "0" so that each
                                                                // recognised duty head always yields a value.
                                                                string Valutaion_type = read_from_xml_text(symin, "GSTRATE") == "" ? "0" : read_from_xml_text(symin, "GSTRATE");
                                                                // Only the five duty heads listed map to columns;
                                                                // any other head is ignored and leaves no column for
                                                                // that rate.
                                                                switch (Duty_head)
                                                                {
                                                                    case "Central Tax":
                                                                        _mColumns.Add(Variables.cgst, formatValues(Valutaion_type));
                                                                        break;
                                                                    case "State Tax":
                                                                        _mColumns.Add(Variables.sgst, formatValues(Valutaion_type));
                                                                        break;
                                                                    case "Integrated Tax":
                                                                        _mColumns.Add(Variables.igst, formatValues(Valutaion_type));
                                                                        break;
                                                                    case "Cess":
                                                                        _mColumns.Add(Variables.cess, formatValues(Valutaion_type));
                                                                        break;
                                                                    case "Cess on Qty":
                                                                        _mColumns.Add(Variables.cess_qty, formatValues(Valutaion_type));
                                                                        break;
                                                                }
                                                            }
                                                        }
                                                        _mColumns.Add(Variables.state, formatValues(state_name));
                                                        _mColumns.Add(Variables.hsn_code, formatValues(hsn_code));
                                                        _mColumns.Add(Variables.hsn_desc, formatValues(read_from_xml_text(gst, "HSN")));
                                                        _mColumns.Add(Variables.taxability, formatValues(read_from_xml_text(gst, "TAXABILITY")));
                                                        _mColumns.Add(Variables.is_non_gst, formatValues(read_from_xml_bool_int(gst, "ISNONGSTGOODS")));
                                                        _mColumns.Add(Variables.from_date, formatValues(applicableFrom));
                                                        _mColumns.Add(Variables.master_id, formatValues(masterid));
                                                        _mColumns.Add(Variables.type, formatValues("Stocks"));
                                                        _mColumns.Add(Variables.c_time, formatValues(DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss")));
                                                        status1 = d_db.insert(Variables.tb_gst_details, _mColumns);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    error("Logical error found while inserting item entries", company);
                                }
                                // Progress is reported after every item, from 1 up to the node
                                // count, whether or not the insert succeeded.
                                setup_progress(i + 1, nodeCount_Item_Number);
                            }
                            d_db.commit();
                            if (status > 0)
                            {
                                cont = 1;
                                error(company + " Item details Inserted", company);
                                // After commit, every item's name and group are copied onto the
                                // pending orders whose stock_id equals the item's master id, so
                                // orders show the names just imported.
                                string u_query = "SELECT " + Variables.item_name + ", " + Variables.item_group + ", " + Variables.master_id + " FROM " + Variables.tb_item;
                                SQLiteDataReader reader = d_db.execute_query(u_query, null, null);
                                if (reader.HasRows)
                                {
                                    while (reader.Read())
                                    {
                                        _mColumns.Clear();
                                        _mColumns.Add(Variables.item_name, formatValues(reader[Variables.item_name].ToString()));
                                        _mColumns.Add(Variables.item_group, formatValues(reader[Variables.item_group].ToString()));
                                        JObject re_values = new JObject();
                                        re_values[Variables.stock_id] = formatValues((reader[Variables.master_id].ToString()));

                                        d_db.update(Variables.tb_pending_order, _mColumns, re_values);
                                    }
                                }
                                // The reader is closed only on this path; an exception inside the
                                // loop skips this line and goes to the catch block.
                                reader.Close();
                            }
                            else
                            {
                                error(company + " Item details are not inserted", company);
                            }
                        }
                    }
                    else
                    {
                        error("Unable to the " + request + " response from tally", company);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a parse error, an XML error or a database error, is
                // logged with the full exception text. The transaction is then rolled back and
                // cont is set to 0 so the caller can tell the import failed.
                error("ERROR AT ITEM FETCHING " + ex.ToString(), company);
                d_db.rollback();
                cont = 0;
            }
        }

        /// <summary>
        /// Returns the inner text of the last node matching key, or "" when the first match is
        /// absent or has no child nodes. With several part numbers, only the final one is kept.
        /// </summary>
        private string get_part_no(XmlNode mXml, string key)
        {
            string mresult = "";
            if (mXml.SelectSingleNode(key) != null && mXml.SelectSingleNode(key).HasChildNodes)
            {
                foreach (var item in mXml.SelectNodes(key))
                {
                    mresult = ((XmlNode)item).InnerText;
                }
            }

            return mresult;
        }

        /// <summary>
        /// Builds a JSON array for the item's batch allocations, holding the manufacture date,
        /// godown, batch name and a computed expiry date for each batch. Each batch object is
        /// serialized to a string before it is added, so the stored value is an array of JSON
        /// strings, not of objects. An item with no batches yields "".
        /// </summary>
        private string get_batch_info(XmlNode mXml, string key)
        {
            string mresult = "";
            if (mXml.SelectSingleNode(key) != null && mXml.SelectSingleNode(key).HasChildNodes)
            {
                if (mXml.SelectNodes(key).Count > 0)
                {
                    XmlNodeList batches = mXml.SelectNodes(key);
                    JArray mbat = new JArray();
                    foreach (XmlNode item in batches)
                    {
                        JObject b_info = new JObject();
                        string mfd = read_from_xml_date(item, "MFDON", "yyyyMMdd");
                        string expPeriod = read_from_xml_text(item, "EXPIRYPERIOD");

                        b_info.Add("MFDON", mfd);
                        b_info.Add("GODOWNNAME", read_from_xml_text(item, "GODOWNNAME"));
                        b_info.Add("BATCHNAME", read_from_xml_text(item, "BATCHNAME"));

                        if (mfd != "")
                        {
                            // The date returned by read_from_xml_date is parsed back with
                            // "yyyy-MM-dd". A non-empty result in any other form throws, and the
                            // whole item import then fails through the caller's catch block.
                            DateTime mfdParsed = DateTime.ParseExact(mfd, "yyyy-MM-dd", CultureInfo.InvariantCulture);
                            // The expiry is computed only when a manufacture date exists. Without
                            // one, the raw EXPIRYPERIOD text is stored unchanged.
                            if (expPeriod != "")
                            {
                                // Relative periods are added to the manufacture date. "10 Days"
                                // adds 10 days, "2 Weeks" adds 14 days, "6 Months" adds 6 calendar
                                // months and "1 Years" adds 1 year, each written back as
                                // yyyy-MM-dd. Convert.ToInt32 throws if anything besides the
                                // number is left after the unit is removed.
                                if (expPeriod.Contains("Days"))
                                {
                                    expPeriod = expPeriod.Replace(" Days", "");
                                    mfdParsed = mfdParsed.AddDays(Convert.ToInt32(expPeriod));
                                    expPeriod = mfdParsed.ToString("yyyy-MM-dd");
                                }
                                else if (expPeriod.Contains("Weeks"))
                                {
                                    expPeriod = expPeriod.Replace(" Weeks", "");
                                    mfdParsed = mfdParsed.AddDays(Convert.ToInt32(expPeriod) * 7);
                                    expPeriod = mfdParsed.ToString("yyyy-MM-dd");
                                }
                                else if (expPeriod.Contains("Months"))
                                {
                                    expPeriod = expPeriod.Replace(" Months", "");
                                    mfdParsed = mfdParsed.AddMonths(Convert.ToInt32(expPeriod));
                                    expPeriod = mfdParsed.ToString("yyyy-MM-dd");
                                }
                                else if (expPeriod.Contains("Years"))
                                {
                                    expPeriod = expPeriod.Replace(" Years", "");
                                    mfdParsed = mfdParsed.AddYears(Convert.ToInt32(expPeriod));
                                    expPeriod = mfdParsed.ToString("yyyy-MM-dd");
                                }
                                else
                                {
                                    // For any other text the period is treated as an absolute
                                    // date. The first character returned by
                                    // NewDetails.get_symbols, unless it is '-', is replaced with
                                    // '-' everywhere so that the date parts are dash-separated
                                    // before parsing.
                                    string result = NewDetails.get_symbols(expPeriod);
                                    result = result != "" ? result.Substring(0, 1) : result;
                                    if (result != "" && result != "-")
                                    {
                                        if (expPeriod.Contains(result))
                                        {
                                            expPeriod = expPeriod.Replace(result, "-");
                                        }
                                    }
                                    // When the piece NewDetails.split returns for index 2 of the
                                    // dash-separated text is two characters long, the date is read
                                    // with a two-digit year pattern; otherwise the four-digit year
                                    // pattern is used. Both patterns are applied to the element's
                                    // own text, not to the edited expPeriod.
                                    if (NewDetails.split(expPeriod, '-', 2).Length == 2)
                                    {
                                        expPeriod = read_from_xml_date(item, "EXPIRYPERIOD", "d-MMM-yy");
                                    }
                                    else
                                    {
                                        expPeriod = read_from_xml_date(item, "EXPIRYPERIOD", "d-MMM-yyyy");
                                    }
                                }
                            }
                        }
                        b_info.Add("EXPIRYPERIOD", expPeriod);
                        mbat.Add(Newtonsoft.Json.JsonConvert.SerializeObject(b_info));
                    }

                    mresult = JsonConvert.SerializeObject(mbat);
                }
            }

            return mresult;
        }

        /// <summary>
        /// Refreshes stock groups from Tally over ODBC by updating the item-group rows whose master
        /// id matches each returned group. Groups that have no local row are not inserted by this
        /// method.
        /// </summary>
        private void get_item_group_odbc(string request, int at)
        {
            NewDetails.at = at.ToString();
            addCompany.bg_cpy_add.ReportProgress(0);
            try
            {
                int returnValue = 0;
                int r_val = 0;
                // The ODBC connection is opened here and closed both after normal completion and
                // in the catch block.
                _mTallyCon.Open();
                OdbcCommand odbcCommand = _mTallyCon.CreateCommand();
                // The query text here lists the group fields only; NewDetails.query_builder
                // completes it with the company and the StockGroup collection.
                string companyCommand = "SELECT $name,$Onlyalias,$parent,$masterid:stockgroup:$parent,$parenthierarchy,$depth,$masterid,$alterid FROM ";
                companyCommand = NewDetails.query_builder(companyCommand, company, "StockGroup");
                odbcCommand.CommandText = companyCommand;
                OdbcDataReader odbcReader = odbcCommand.ExecuteReader();
                if (odbcReader.HasRows)
                {
                    int count = 0;
                    // RecordsAffected is used only as the total for progress reporting, and count
                    // supplies the current position.
                    int count_row = odbcReader.RecordsAffected;

                    d_db.begin_transaction();
                    // find_fields is called before rows are read, and its result is stored in
                    // fields; setOdbcValues reads each value by its field name.
                    fields = find_fields(odbcReader);
                    while (odbcReader.Read())
                    {
                        count++;
                        _mColumns.Clear();
                        _mColumns.Add(Variables.name, formatValues(setOdbcValues(odbcReader, "$Name")));
                        _mColumns.Add(Variables.alias_name, formatValues(setOdbcValues(odbcReader, "$Onlyalias")));
                        _mColumns.Add(Variables.parent, formatValues(setOdbcValues(odbcReader, "$Parent")));
                        _mColumns.Add(Variables.parent_id, formatValues(setOdbcValues(odbcReader, "$masterid:stockgroup:$parent")));
                        _mColumns.Add(Variables.depth, formatValues(setOdbcValues(odbcReader, "$depth")));
                        _mColumns.Add(Variables.p_hierarchy, formatValues(setOdbcValues(odbcReader, "$ParentHierarchy")));
                        _mColumns.Add(Variables.c_time, formatValues(DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss")));
                        JObject b_con = new JObject();
                        b_con[Variables.master_id] = formatValues(setOdbcValues(odbcReader, "$MasterId"));
                        // Each group updates the row whose master_id equals $MasterId. returnValue
                        // keeps the last positive update count, so a run in which no row matched
                        // is logged as a logical error.
                        r_val = d_db.update(Variables.tb_item_group, _mColumns, b_con);
                        if (r_val > 0)
                        {
                            returnValue = r_val;
                        }
                        setup_progress(count, count_row);
                    }
                    d_db.commit();
                    if (returnValue > 0)
                    {
                        error(company + " Item Group Updated", company);
                    }
                    else
                    {
                        error("Logical error found while importing Item Group details", company);
                    }
                }
                else
                {
                    // An empty result counts as a skip and not as a failure, and the log says so.
                    returnValue = 1;
                    error(company + " Item Group Skipped", company);
                }
                odbcReader.Close();
                odbcCommand.Dispose();
                _mTallyCon.Close();
            }
            catch (Exception ex)
            {
                // Any ODBC or database error clears cont, logs the exception, rolls back the
                // update transaction and closes the Tally connection.
                cont = 0;
                error("ERROR AT ITEM GROUP " + ex.ToString(), company);
                d_db.rollback();
                _mTallyCon.Close();
            }
        }
    }
}
