using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;

namespace SolveVan
{
    internal class TallyXmlRequest
    {
        /// <summary>
        /// Exports pending orders. Type 1 selects sales orders. Any other value selects purchase
        /// orders, so 0, 2 or -1 all give purchase. The non_negative filter drops rows whose
        /// closing balance is negative.
        /// </summary>
        public static string pending_order(string company_name, int type)
        {          
            string tagname = type == 1 ? "TSSalesOrder" : "TSPurchaseOrder";
            string collec_type = type == 1 ? "SalesOrders" : "PurchaseOrders";
            return "<?xml version=\"1.0\" encoding=\"UTF - 8\"?>" +
            "<ENVELOPE>" +
            "<HEADER>" +
            "<VERSION> 1 </VERSION>" +
            "<TALLYREQUEST> Export </TALLYREQUEST>" +
            "<TYPE> COLLECTION </TYPE>" +
            "<ID> " + tagname + " </ID>" +
            "</HEADER>" +
            "<BODY>" +
            "<DESC>" +
            "<STATICVARIABLES>" +
            "<SVEXPORTFORMAT>$$SysName: XML </SVEXPORTFORMAT>" +
            "<SVCURRENTCOMPANY TYPE=\"STRING\"> " + NewDetails.format_conversion(company_name) + " </SVCURRENTCOMPANY>" +
            "</STATICVARIABLES>" +
            "<TDL>" +
            "<TDLMESSAGE>" +
            "<COLLECTION NAME = \"" + tagname + "\" ISMODIFY = \"No\" ISFIXED = \"No\" ISINITIALIZE = \"Yes\" ISOPTION = \"No\" ISINTERNAL = \"No\"><TYPE> " + collec_type + " </TYPE>" +
            "<FETCH> Date </FETCH>" +
            "<FETCH> Name </FETCH>" +
            "<METHOD>LedgerID:$MasterID:Ledger:$TrackLedger</METHOD>" +
            "<METHOD>StockID:$MasterID:StockItem:$Parent</METHOD>" +
            "<FETCH> Rate </FETCH>" +
            "<FETCH> Discount </FETCH>" +
            "<FETCH> OpeningValue </FETCH>" +
            "<FETCH> ClosingBalance </FETCH>" +
            "<FETCH> ClosingValue </FETCH>" +
            "<FETCH> OrderID </FETCH>" +
            "<FILTER> non_negative </FILTER>" +
            "</COLLECTION>" +
            "<SYSTEM TYPE = \"FORMULAE\" NAME = \"non_negative\"> NOT $$IsNegative:$ClosingBalance </SYSTEM>" +
            "</TDLMESSAGE>" +
            "</TDL>" +
            "</DESC>" +
            "</BODY>" +
            "</ENVELOPE> ";
        }
        /// <summary>
        /// Exports pending delivery tracking (type 1) or receipt tracking (any other value), with
        /// the same fields as pending_order plus TrackID.
        /// </summary>
        public static string pending_notes(string company_name, int type)
        {
            string tagname = type == 1 ? "TSDelivery" : "TSReceipt";
            string collec_type = type == 1 ? "Outwards Tracking Numbers" : "Inwards Tracking Numbers";
            return "<?xml version=\"1.0\" encoding=\"UTF - 8\"?>" +
            "<ENVELOPE>" +
            "<HEADER>" +
            "<VERSION> 1 </VERSION>" +
            "<TALLYREQUEST> Export </TALLYREQUEST>" +
            "<TYPE> COLLECTION </TYPE>" +
            "<ID> " + tagname + " </ID>" +
            "</HEADER>" +
            "<BODY>" +
            "<DESC>" +
            "<STATICVARIABLES>" +
            "<SVEXPORTFORMAT>$$SysName: XML </SVEXPORTFORMAT>" +
            "<SVCURRENTCOMPANY TYPE=\"STRING\"> " + NewDetails.format_conversion(company_name) + " </SVCURRENTCOMPANY>" +
            "</STATICVARIABLES>" +
            "<TDL>" +
            "<TDLMESSAGE>" +
            "<COLLECTION NAME = \"" + tagname + "\" ISMODIFY = \"No\" ISFIXED = \"No\" ISINITIALIZE = \"Yes\" ISOPTION = \"No\" ISINTERNAL = \"No\"><TYPE> " + collec_type + " </TYPE>" +
            "<FETCH> Date </FETCH>" +
            "<FETCH> Name </FETCH>" +
            "<METHOD>LedgerID:$MasterID:Ledger:$TrackLedger</METHOD>" +
            "<METHOD>StockID:$MasterID:StockItem:$Parent</METHOD>" +
            "<FETCH> Rate </FETCH>" +
            "<FETCH> Discount </FETCH>" +
            "<FETCH> OpeningValue </FETCH>" +
            "<FETCH> ClosingBalance </FETCH>" +
            "<FETCH> ClosingValue </FETCH>" +
            "<FETCH> OrderID </FETCH>" +
            "<FETCH> TrackID </FETCH>" +
            "<FILTER> non_negative </FILTER>" +
            "</COLLECTION>" +
            "<SYSTEM TYPE = \"FORMULAE\" NAME = \"non_negative\"> NOT $$IsNegative:$ClosingBalance </SYSTEM>" +
            "</TDLMESSAGE>" +
            "</TDL>" +
            "</DESC>" +
            "</BODY>" +
            "</ENVELOPE> ";
        }
        /// <summary>
        /// Turns a date such as "d-MMM-yyyy" (one- or two-digit day, three-letter English month)
        /// into the yyyyMMdd form Tally expects. It is invariant-culture, so the month abbreviation
        /// must be English regardless of the machine locale. Null and empty input come back
        /// unchanged.
        /// </summary>
        public static string dt_format(string date)
        {
            try
            {
                if ((date != null) && (date != ""))
                {
                    // ParseExact rejects any other layout, such as a two-digit year or a full
                    // month name.
                    date = DateTime.ParseExact(date, "d-MMM-yyyy", CultureInfo.InvariantCulture).ToString("yyyyMMdd");
                }
                return date;
            }

            catch (Exception)
            {
                // Unparseable input is returned as it came in, not replaced by a default. The raw
                // text then goes into the request, and Tally has to deal with it.
                return date;
            }
        }

        /// <summary>
        /// Exports stock groups with their parent MasterID and the opening, inward, outward and
        /// closing figures for the from_date to to_date period. The grp_alias method takes the
        /// second entry of the name list, which is where an alias sits when one exists.
        /// </summary>
        public static string build_itemgroup_number_request(string company_name, string from_date, string to_date)
        {
            return "<?xml version=\"1.0\" encoding=\"UTF - 8\"?>" +
            "<ENVELOPE>" +
             "<HEADER>" +
            "<VERSION> 1 </VERSION>" +
            "<TALLYREQUEST> Export </TALLYREQUEST>" +
            "<TYPE> COLLECTION </TYPE>" +
            "<ID> TSStockGroup </ID>" +
            "</HEADER>" +
            "<BODY>" +
            "<DESC>" +
            "<STATICVARIABLES>" +
            "<SVEXPORTFORMAT>$$SysName: XML </SVEXPORTFORMAT> " +
            "<SVCURRENTCOMPANY TYPE = \"STRING\" > " + NewDetails.format_conversion(company_name) + "</SVCURRENTCOMPANY>" +
            "<SVFROMDATE TYPE = \"DATE\"> " + from_date + " </SVFROMDATE>" +
            "<SVTODATE TYPE = \"DATE\"> " + to_date + " </SVTODATE>" +
            "</STATICVARIABLES>" +
            "<TDL>" +
            "<TDLMESSAGE>" +
            "<COLLECTION NAME = \"TSStockGroup\" ISMODIFY = \"No\" ISFIXED = \"No\" ISINITIALIZE = \"Yes\" ISOPTION = \"No\" ISINTERNAL = \"No\">" +
            "<TYPE> StockGroup </TYPE>" +
            "<METHOD>grp_name:$name</METHOD>" +
            "<METHOD>grp_alias:$$CollectionField:$name:2:name</METHOD>" +
            "<FETCH>PARENT</FETCH>" +
            "<METHOD>PARENT_ID:$masterid:StockGroup:$parent</METHOD>" +
            "<FETCH>parenthierarchy</FETCH>" +
            "<FETCH>DEPTH</FETCH>" +
            "<FETCH> _OpeningBalance </FETCH>" +
            "<FETCH> _OpeningValue </FETCH>" +
            "<FETCH> _ClosingBalance </FETCH>" +
            "<FETCH> _InwardQuantity </FETCH>" +
            "<FETCH> _InwardValue </FETCH>" +
            "<FETCH> _OutwardQuantity </FETCH>" +
            "<FETCH> _OutwardValue </FETCH>" +
            "<FETCH> Alterid </FETCH>" +
            "<FETCH> MasterId </FETCH>" +
            "<FETCH> _ClosingValue </FETCH>" +
            "<FETCH> GSTDetails.ApplicableFrom </FETCH>" +
            "<FETCH> GSTDetails.Taxability </FETCH>" +
            "<FETCH> GSTDetails.HSNCode </FETCH>" +
            "<FETCH> GSTDETAILS.ISNONGSTGOODS </FETCH>" +
            "<FETCH> GSTDetails.HSN </FETCH>" +
            "<FETCH> GSTDetails.Statewisedetails </FETCH>" +
            "</COLLECTION>" +
            "</TDLMESSAGE>" +
            "</TDL>" +
            "</DESC>" +
            "</BODY>" +
            "</ENVELOPE> ";
        }
        /// <summary>
        /// Exports stock categories with the same layout as stock groups, plus credit and debit
        /// totals for the period.
        /// </summary>
        public static string build_stkcategory_number_request(string company_name, string from_date, string to_date)
        {
            return "<?xml version=\"1.0\" encoding=\"UTF - 8\"?> " +
                                    "<ENVELOPE> " +
                                    "<HEADER> " +
                                    "<VERSION> 1 </VERSION> " +
                                    "<TALLYREQUEST> Export </TALLYREQUEST> " +
                                    "<TYPE> COLLECTION </TYPE> " +
                                    "<ID> TSStockCategory </ID> " +
                                    "</HEADER> " +
                                    "<BODY> " +
                                    "<DESC> " +
                                    "<STATICVARIABLES> " +
                                    "<SVEXPORTFORMAT>$$SysName: XML </SVEXPORTFORMAT>  " +
                                    "<SVEXPORTFORMAT>$$SysName: XML </SVEXPORTFORMAT>" +
                                    "<SVCURRENTCOMPANY> " + NewDetails.format_conversion(company_name) + " </SVCURRENTCOMPANY>" +
                                    "<SVFROMDATE TYPE = \"DATE\"> " + from_date + " </SVFROMDATE>" +
                                    "<SVTODATE TYPE = \"DATE\"> " + to_date + " </SVTODATE>" +
                                    "</STATICVARIABLES>" +
                                    "<TDL>" +
                                    "<TDLMESSAGE>" +
                                    "<COLLECTION NAME =\"TSStockCategory\" ISMODIFY = \"No\" ISFIXED = \"No\" ISINITIALIZE = \"Yes\" ISOPTION = \"No\" ISINTERNAL = \"No\"> " +
                                    "<TYPE> StockCategory </TYPE> " +
                                    "<METHOD>cat_name:$name</METHOD> " +
                                    "<METHOD>cat_alias:$$CollectionField:$name:2:name</METHOD> " +
                                    "<FETCH>PARENT</FETCH> " +
                                    "<METHOD>PARENT_ID:$masterid:StockCategory:$parent</METHOD> " +
                                    "<FETCH>parenthierarchy</FETCH> " +
                                    "<FETCH>DEPTH</FETCH> " +
                                    "<FETCH> _OpeningBalance </FETCH> " +
                                    "<FETCH> _OpeningValue </FETCH> " +
                                    "<FETCH> _ClosingBalance </FETCH> " +
                                    "<FETCH> _ClosingValue </FETCH> " +
                                    "<FETCH> _InwardValue </FETCH> " +
                                    "<FETCH> _OutwardValue </FETCH> " +
                                    "<FETCH> _credittotals </FETCH> " +
                                    "<FETCH> _debittotals </FETCH> " +
                                    "<FETCH> Alterid </FETCH> " +
                                    "<FETCH> MasterId </FETCH> " +
                                    "</COLLECTION> " +
                                    "</TDLMESSAGE> " +
                                    "</TDL> " +
                                    "</DESC> " +
                                    "</BODY> " +
                                    "</ENVELOPE> ";
        }

        /// <summary>
        /// Exports stock items. addons must not be null, because Count() throws on null. Only
        /// "price_list" is recognised, and it adds the full price list fetch. Any other entry is
        /// ignored.
        /// </summary>
        public static string build_item_number_request(string company_name, string from_date, string to_date, List<string> addons)
        {
            string additional_string = "";
            if (addons.Count() > 0)
            {
                // When the list has entries but no "price_list", the extra fetch string stays
                // empty.
                additional_string = addons.Contains("price_list") ? "<FETCH>FullPriceList.*</FETCH>" : "";
            }

            return "<?xml version=\"1.0\" encoding=\"UTF - 8\"?>" +
            "<ENVELOPE>" +
                "<HEADER> " +
                    "<VERSION> 1 </VERSION> " +
                    "<TALLYREQUEST> Export </TALLYREQUEST>" +
                    "<TYPE> COLLECTION </TYPE>" +
                    "<ID> TSStockItem </ID>" +
                "</HEADER>" +
                "<BODY>" +
                    "<DESC>" +
                        "<STATICVARIABLES>" +
                        "<SVEXPORTFORMAT>$$SysName: XML </SVEXPORTFORMAT>" +
                        "<SVCURRENTCOMPANY> " + NewDetails.format_conversion(company_name) + " </SVCURRENTCOMPANY>" +
                        "<SVFROMDATE TYPE = \"DATE\"> " + from_date + " </SVFROMDATE>" +
                        "<SVTODATE TYPE = \"DATE\"> " + to_date + " </SVTODATE>" +
                        "</STATICVARIABLES>" +
                        "<TDL>" +
                            "<TDLMESSAGE>" +
                                "<COLLECTION NAME = \"TSStockItem\" ISMODIFY = \"No\" ISFIXED = \"No\" ISINITIALIZE = \"Yes\" ISOPTION = \"No\" ISINTERNAL = \"No\">" +
                                    "<TYPE> StockItem </TYPE>" +
                                    "<METHOD>stk_name:$name</METHOD>" +
                                    "<METHOD>stk_alias:$$CollectionField:$name:2:name</METHOD>" +
                                    "<FETCH>PARENT</FETCH>" +
                                    "<METHOD>PARENT_ID:$masterid:StockGroup:$parent</METHOD>" +
                                    "<FETCH>parenthierarchy</FETCH>" +                                 
                                    "<METHOD>Mpartno  : $$FullListEx:\",\":MAILINGNAME:$MAILINGNAME</METHOD> " +
                                    "<FETCH> BaseUnits </FETCH>" +
                                    "<FETCH>ADDITIONALUNITS</FETCH>" +
                                    "<FETCH>LASTSALEPARTY</FETCH>" +
                                    "<FETCH>LASTPURCPARTY</FETCH>" +
                                    "<FETCH> OpeningRate </FETCH>" +
                                    "<FETCH> OpeningBalance </FETCH>" +
                                    "<FETCH> OpeningValue </FETCH>" +
                                    "<FETCH> _ClosingBalance </FETCH>" +
                                    "<FETCH> _InwardQuantity </FETCH>" +
                                    "<FETCH> _InwardValue </FETCH>" +
                                    "<FETCH> _OutwardQuantity </FETCH>" +
                                    "<FETCH> _OutwardValue </FETCH>" +
                                    "<FETCH> Alterid </FETCH>" +
                                    "<FETCH> MasterId </FETCH>" +
                                    "<FETCH> _ClosingValue </FETCH>" +
                                    "<FETCH> _ClosingRate </FETCH>" +
                                    "<FETCH> _LastSaleDate </FETCH>" +
                                    "<FETCH> _LastSalePrice </FETCH>" +
                                    "<FETCH> _LastSaleQty </FETCH>" +
                                    "<FETCH> _LastPurcDate </FETCH>" +
                                    "<FETCH> _LastPurcPrice </FETCH>" +
                                    "<FETCH> _LastPurcQty </FETCH>" +
                                    "<FETCH> avgpurcprice </FETCH>" +
                                    "<FETCH> avgsaleprice </FETCH>" +
                                    "<FETCH> StandardPrice </FETCH>" +
                                    "<FETCH> StandardCost </FETCH>" +
                                    "<FETCH> Denominator </FETCH>" +
                                    "<FETCH> Conversion </FETCH>" +
                                    "<METHOD> SCMASTER:$MasterId:StockCategory:$Category </METHOD>" +
                                    "<FETCH> GSTTYPEOFSUPPLY </FETCH>" +
                                    "<FETCH> Mrpdetails.Fromdate </FETCH>" +
                                    "<FETCH> MrpDetails.Mrpratedetails </FETCH>" +                         
                                    "<METHOD>MHSN :$GSTDetails[Last].HSNCode</METHOD>" +
                                    "<METHOD>MIGSTDet :$(StockItem, $Name).GstDetails[Last].STATEWISEDETAILS[1].RateDetails[1, @@IsIGST].GSTRate</METHOD>" +
                                    "<METHOD>MCGSTDet :$(StockItem, $Name).GstDetails[Last].STATEWISEDETAILS[1].RateDetails[1, @@IsCGST].GSTRate</METHOD>" +
                                    "<METHOD>MSGSTDet :$(StockItem, $Name).GstDetails[Last].STATEWISEDETAILS[1].RateDetails[1, @@IsSGST].GSTRate</METHOD>" +
                                    "<FETCH> BatchAllocations.* </FETCH>" +
                                    additional_string +
                                "</COLLECTION>" +
                                "</TDLMESSAGE>" +
                                "</TDL>" +
                                "</DESC>" +
                                "</BODY>" +
                                "</ENVELOPE>";
        }

        /// <summary>
        /// Exports ledger groups with parent and primary-group MasterIDs, so the group tree can be
        /// rebuilt by id.
        /// </summary>
        public static string build_ledgergroup_number_request(string company_name, string from_date, string to_date)
        {
            return "<?xml version=\"1.0\" encoding=\"UTF - 8\"?>" +
        "<ENVELOPE>" +
            "<HEADER> " +
                "<VERSION> 1 </VERSION> " +
                "<TALLYREQUEST> Export </TALLYREQUEST>" +
                "<TYPE> COLLECTION </TYPE>" +
                "<ID> TSGroups </ID>" +
            "</HEADER>" +
            "<BODY>" +
                "<DESC>" +
                    "<STATICVARIABLES>" +
                    "<SVEXPORTFORMAT>$$SysName: XML </SVEXPORTFORMAT>" +
                    "<SVCURRENTCOMPANY> " + NewDetails.format_conversion(company_name) + " </SVCURRENTCOMPANY>" +
                    "<SVFROMDATE TYPE = \"DATE\"> " + from_date + " </SVFROMDATE>" +
                    "<SVTODATE TYPE = \"DATE\"> " + to_date + " </SVTODATE>" +
                    "</STATICVARIABLES>" +
                    "<TDL>" +
                        "<TDLMESSAGE>" +
                            "<COLLECTION NAME = \"TSGroups\" ISMODIFY = \"No\" ISFIXED = \"No\" ISINITIALIZE = \"Yes\" ISOPTION = \"No\" ISINTERNAL = \"No\">" +
                                "<TYPE> Groups </TYPE>" +
                                "<METHOD>grp_name:$name</METHOD>" +
                                "<METHOD>grp_alias:$$CollectionField:$name:2:name</METHOD>" +
                                "<FETCH>PARENT</FETCH>" +
                                "<METHOD>PARENT_ID:$masterid:Groups:$parent</METHOD>" +
                                "<FETCH>parenthierarchy</FETCH>" +
                                "<FETCH>DEPTH</FETCH>" +
                                "<FETCH>ISDEEMEDPOSITIVE</FETCH>" +
                                "<FETCH>OverdueBills</FETCH>" +
						        "<FETCH>DebitTotals</FETCH>" +
						        "<FETCH>CreditTotals</FETCH>" +
						        "<FETCH>OpeningBalance</FETCH>" +
						        "<FETCH>ClosingBalance</FETCH>" +
						        "<FETCH>MasterId</FETCH>" +
						        "<FETCH>Alterid</FETCH>" +
						        "<FETCH>_PrimaryGroup</FETCH>" +
                                "<METHOD>primary_masterid:$masterid:Groups:$_PrimaryGroup</METHOD>" +
                                "<METHOD>RESERVER_NAME:$Reservedname:Groups:$_PrimaryGroup</METHOD>" +
						        "<FETCH>GSTDetails.ApplicableFrom</FETCH>" +
						        "<FETCH>GSTDetails.Taxability</FETCH>" +
						        "<FETCH>GSTDetails.HSNCode</FETCH>" +
                                "<FETCH> GSTDetails.ISNONGSTGOODS </FETCH>" +
                                "<FETCH>GSTDetails.GSTNATUREOFTRANSACTION</FETCH>" +
                                "<FETCH> GSTDetails.HSN </FETCH>" +
                                "<FETCH>GSTDetails.Statewisedetails</FETCH>" +
                             "</COLLECTION>" +
                        "</TDLMESSAGE>" +
                    "</TDL>" +
                "</DESC>" +
            "</BODY>" +
            "</ENVELOPE> ";
        }

        /// <summary>
        /// Exports godowns with stock quantities and values for the period.
        /// </summary>
        public static string build_godown_number_request(string company_name, string from_date, string to_date)
        {
            return "<?xml version=\"1.0\" encoding=\"UTF - 8\"?>" +
        "<ENVELOPE>" +
            "<HEADER> " +
                "<VERSION> 1 </VERSION> " +
                "<TALLYREQUEST> Export </TALLYREQUEST>" +
                "<TYPE> COLLECTION </TYPE>" +
                "<ID> TSGodown </ID>" +
            "</HEADER>" +
            "<BODY>" +
                "<DESC>" +
                    "<STATICVARIABLES>" +
                    "<SVEXPORTFORMAT>$$SysName: XML </SVEXPORTFORMAT>" +
                    "<SVCURRENTCOMPANY> " + NewDetails.format_conversion(company_name) + " </SVCURRENTCOMPANY>" +
                    "<SVFROMDATE TYPE = \"DATE\"> " + from_date + " </SVFROMDATE>" +
                    "<SVTODATE TYPE = \"DATE\"> " + to_date + " </SVTODATE>" +
                    "</STATICVARIABLES>" +
                    "<TDL>" +
                        "<TDLMESSAGE>" +
                            "<COLLECTION NAME = \"TSGodown\" ISMODIFY = \"No\" ISFIXED = \"No\" ISINITIALIZE = \"Yes\" ISOPTION = \"No\" ISINTERNAL = \"No\">" +
                                "<TYPE> GODOWN </TYPE>" +
                                "<METHOD>GDN_Name:$name</METHOD>" +
                                "<METHOD>GDN_alias:$$CollectionField:$name:2:name</METHOD>" +
                                "<FETCH>PARENT</FETCH>" +
                                "<METHOD>PARENT_ID:$masterid:godown:$parent</METHOD>" +
                                "<FETCH>parenthierarchy</FETCH>" +
                                "<FETCH>DEPTH</FETCH>" +
						        "<FETCH>DebitTotals</FETCH>" +
						        "<FETCH>CreditTotals</FETCH>" +
						        "<FETCH>OpeningBalance</FETCH>" +
                                "<FETCH>OpeningValue</FETCH>" +
						        "<FETCH>ClosingBalance</FETCH>" +
                                "<FETCH>ClosingValue</FETCH>" +
                                "<FETCH>InwardValue</FETCH>" +
                                "<FETCH>StkInQty</FETCH>" +
                                "<FETCH>OutwardValue</FETCH>" +
                                "<FETCH>StkOutQty</FETCH>" +
						        "<FETCH>MasterId</FETCH>" +
						        "<FETCH>Alterid</FETCH>" +
						        "<FETCH>_PrimaryGroup</FETCH>" +
                            "</COLLECTION>" +
                        "</TDLMESSAGE>" +
                    "</TDL>" +
                "</DESC>" +
            "</BODY>" +
            "</ENVELOPE> ";
        }

        /// <summary>
        /// Exports voucher types with the parent's MasterID and reserved name. The reserved name
        /// shows which built-in type a user-defined type descends from.
        /// </summary>
        public static string build_vouchertype_number_request(string company_name, string from_date, string to_date)
        {
            return "<?xml version=\"1.0\" encoding=\"UTF - 8\"?>" +
        "<ENVELOPE>" +
            "<HEADER> " +
                "<VERSION> 1 </VERSION> " +
                "<TALLYREQUEST> Export </TALLYREQUEST>" +
                "<TYPE> COLLECTION </TYPE>" +
                "<ID> TSVoucherType </ID>" +
            "</HEADER>" +
            "<BODY>" +
                "<DESC>" +
                    "<STATICVARIABLES>" +
                    "<SVEXPORTFORMAT>$$SysName: XML </SVEXPORTFORMAT>" +
                    "<SVCURRENTCOMPANY> " + NewDetails.format_conversion(company_name) + " </SVCURRENTCOMPANY>" +
                    "<SVFROMDATE TYPE = \"DATE\"> " + from_date + " </SVFROMDATE>" +
                    "<SVTODATE TYPE = \"DATE\"> " + to_date + " </SVTODATE>" +
                    "</STATICVARIABLES>" +
                    "<TDL>" +
                        "<TDLMESSAGE>" +
                            "<COLLECTION NAME = \"TSVoucherType\" ISMODIFY = \"No\" ISFIXED = \"No\" ISINITIALIZE = \"Yes\" ISOPTION = \"No\" ISINTERNAL = \"No\">" +
                                "<TYPE> VoucherType </TYPE>" +
                                "<METHOD>vch_name:$name</METHOD>" +
                                "<METHOD>vch_alias:$$CollectionField:$name:2:name</METHOD>" +
                                "<FETCH>PARENT</FETCH>" +
                                "<METHOD>PARENT_ID:$masterid:VoucherType:$parent</METHOD>" +
       "<METHOD>RESERVED_NAME:$reservedname:Vouchertype:$parent</METHOD>" +
                                "<FETCH>DEPTH</FETCH>" +
                                "<FETCH>ISDEEMEDPOSITIVE</FETCH>" +
                                "<FETCH>USEFORPOSINVOICE</FETCH>" +
						        "<FETCH>ISPOSVOUCHER</FETCH>" +
						        "<FETCH>SORTPOSITION</FETCH>" +
						        "<FETCH>CANCELLEDVOUCHERS</FETCH>" +
						        "<FETCH>TOTALVOUCHERS</FETCH>" +
						        "<FETCH>MasterId</FETCH>" +
						        "<FETCH>Alterid</FETCH>" +
						        "<FETCH>LASTVOUCHERDATE</FETCH>" +						        
                            "</COLLECTION>" +
                        "</TDLMESSAGE>" +
                    "</TDL>" +
                "</DESC>" +
            "</BODY>" +
            "</ENVELOPE> ";
        }

        /// <summary>
        /// Exports ledger masters changed after max_id. The filter keeps rows with $AlterID greater
        /// than max_id, and the sort orders them by AlterID ascending. The last row returned
        /// therefore carries the highest alter id, ready to use as the next max_id. The default "0"
        /// returns every ledger whose AlterID is above zero.
        /// </summary>
        public static string build_ledger_number_request(string company_name, string from_date, string to_date, string max_id = "0")
        {
            string str3 = "";
            string str4 = "";
            string str5 = "";
            // The FILTER and SORT are placed inside the COLLECTION, while the formula they name
            // (str3) is placed after it, inside TDLMESSAGE. Moving str3 inside the collection
            // would leave the name undefined where Tally looks it up.
            str4 = "<FILTER>max_alter</FILTER>";
            str5 = "<SORT>DEFAULT:$AlterID</SORT>";
                // For example, max_id "500" gives the formula "$AlterID>500". The value is
                // inserted as given, so it must be a bare number.
                str3 = "<SYSTEM TYPE = \"FORMULAE\" NAME = \"max_alter\"> $AlterID>" + max_id + " </SYSTEM>";

            return "<?xml version=\"1.0\" encoding=\"UTF - 8\"?>" +
            "<ENVELOPE>" +
                "<HEADER> " +
                    "<VERSION> 1 </VERSION> " +
                    "<TALLYREQUEST> Export </TALLYREQUEST>" +
                    "<TYPE> COLLECTION </TYPE>" +
                    "<ID> TSLedger </ID>" +
                "</HEADER>" +
                "<BODY>" +
                    "<DESC>" +
                        "<STATICVARIABLES>" +
                        "<SVEXPORTFORMAT>$$SysName: XML </SVEXPORTFORMAT>" +
                        "<SVCURRENTCOMPANY> " + NewDetails.format_conversion(company_name) + " </SVCURRENTCOMPANY>" +
                        "<SVFROMDATE TYPE = \"DATE\"> " + from_date + " </SVFROMDATE>" +
                        "<SVTODATE TYPE = \"DATE\"> " + to_date + " </SVTODATE>" +
                        "</STATICVARIABLES>" +
                        "<TDL>" +
                            "<TDLMESSAGE>" +
                                "<COLLECTION NAME = \"TSLedger\" ISMODIFY = \"No\" ISFIXED = \"No\" ISINITIALIZE = \"Yes\" ISOPTION = \"No\" ISINTERNAL = \"No\">" +
                                    "<TYPE> Ledger </TYPE>" +
                                    "<METHOD>led_name:$name</METHOD>" +
                                    "<METHOD>led_alias:$$CollectionField:$name:2:name</METHOD>" +
                                    "<FETCH>PARENT</FETCH>" +
                                    "<METHOD>PARENT_ID:$masterid:Groups:$parent</METHOD>" +
                                    "<FETCH>parenthierarchy</FETCH>" +
                                    "<FETCH>_PrimaryGroup</FETCH>" +
                                    "<METHOD>primary_masterid:$masterid:Groups:$_PrimaryGroup</METHOD>" +
                                    "<Method>LED_ADDRESS : $$FullListEx:&quot;,&quot;:Address:$Address</Method>" +
						            "<FETCH>ISBillwiseON</FETCH>" +
						            "<FETCH>LastVoucherDate</FETCH>" +
						            "<FETCH>CountryName</FETCH>" +
						            "<FETCH>PartyGSTIN</FETCH>" +
                                    "<FETCH>IncomeTaxNumber</FETCH>" +
						            "<FETCH>LedgerPhone</FETCH>" +
						            "<FETCH>LedgerMobile</FETCH>" +
                                    "<FETCH>LedgerContact</FETCH>" +
						            "<FETCH>LedStateName</FETCH>" +
                                    "<FETCH>PRICELEVEL</FETCH>" +
						            "<METHOD>LedStateCode:$$getGSTStateCode:$LedStateName</METHOD>" +
						            "<FETCH>Email</FETCH>" +
						            "<FETCH>EMailCC</FETCH>" +
						            "<FETCH>OpeningBalance</FETCH>" +
						            "<FETCH>ClosingBalance</FETCH>" +
						            "<FETCH>DebitTotals</FETCH>" +
						            "<FETCH>CreditTotals</FETCH>" +
						            "<FETCH>OverdueBills</FETCH>" +
						            "<FETCH>Totalassessableamount</FETCH>" +
						            "<FETCH>BillCreditPeriod</FETCH>" +
						            "<FETCH>CreditLimit</FETCH>" +
						            "<FETCH>MasterId</FETCH>" +
						            "<FETCH>Alterid</FETCH>" +
						            "<FETCH>BankDetails</FETCH>" +
						            "<FETCH>BankBranchName</FETCH>" +
						            "<FETCH>PINCODE</FETCH>" +
						            "<FETCH>IFSCode</FETCH>" +
						            "<FETCH>BankAccHolderName</FETCH>" +
						            "<FETCH>OnAccountValue</FETCH>" +
						            "<FETCH>TaxType</FETCH>" +
						            "<FETCH>GstDutyHead</FETCH>" +
						            "<FETCH>RateOfTaxCalculation</FETCH>" +
						            "<FETCH>VATDEALERNATURE</FETCH>" +
						            "<FETCH>ROUNDINGLIMIT</FETCH>" +
						            "<FETCH>ROUNDINGMETHOD</FETCH>" +
						            "<FETCH>APPROPRIATEFOR</FETCH>" +
						            "<FETCH>GSTAPPROPRIATETO</FETCH>" +
						            "<FETCH>EXCISEALLOCTYPE</FETCH>" +
                                    "<FETCH>GSTTYPEOFSUPPLY</FETCH>" +

						            "<FETCH>BillAllocations.YearEnd</FETCH>" +
						            "<FETCH>BillAllocations.Name</FETCH>" +
						            "<FETCH>BillAllocations.IsAdvance</FETCH>" +
						            "<FETCH>BillAllocations.OpeningBalance</FETCH>" +
						            "<FETCH>BillAllocations.BillDate</FETCH>" +
						            "<FETCH>BillAllocations.BillCreditPeriod</FETCH>" +
                                
						            "<FETCH>GSTDetails.ApplicableFrom</FETCH>" +
						            "<FETCH>GSTDetails.Taxability</FETCH>" +                                    
						            "<FETCH>GSTDetails.HSNCode</FETCH>" +
                                    "<FETCH>GSTDetails.ISNONGSTGOODS </FETCH>" +
                                    "<FETCH>GSTDetails.HSN </FETCH>" +
                                    "<FETCH>GSTDetails.GSTNATUREOFTRANSACTION</FETCH>" +
						            "<FETCH>GSTDetails.Statewisedetails</FETCH>" +
                                    "<FETCH>PAYMENTDETAILS.DEFAULTTRANSACTIONTYPE</FETCH>" +
                                    str4 +
                                    str5 +
                                "</COLLECTION>" +
                                str3 +
                            "</TDLMESSAGE>" +
                        "</TDL>" +
                    "</DESC>" +

                "</BODY>" +
                "</ENVELOPE> ";
        }

        /// <summary>
        /// Fetches only MasterID and the balance totals for ledgers, with the same filter and sort
        /// layout as build_ledger_number_request. Here max_id is written as the entire body of the
        /// max_alter formula, so the caller must pass a complete TDL condition, not just a number.
        /// </summary>
        public static string build_ledger_balance_request(string company_name, string from_date, string to_date, string max_id)
        {
            string str3 = "";
            string str4 = "";
            string str5 = "";
            str4 = "<FILTER>max_alter</FILTER>";
            str5 = "<SORT>DEFAULT:$AlterID</SORT>";
                str3 = "<SYSTEM TYPE = \"FORMULAE\" NAME = \"max_alter\">" + max_id + " </SYSTEM>";

            return "<?xml version=\"1.0\" encoding=\"UTF - 8\"?>" +
            "<ENVELOPE>" +
                "<HEADER> " +
                    "<VERSION> 1 </VERSION> " +
                    "<TALLYREQUEST> Export </TALLYREQUEST>" +
                    "<TYPE> COLLECTION </TYPE>" +
                    "<ID> TSLedger </ID>" +
                "</HEADER>" +
                "<BODY>" +
                    "<DESC>" +
                        "<STATICVARIABLES>" +
                        "<SVEXPORTFORMAT>$$SysName: XML </SVEXPORTFORMAT>" +
                        "<SVCURRENTCOMPANY> " + NewDetails.format_conversion(company_name) + " </SVCURRENTCOMPANY>" +
                        "<SVFROMDATE TYPE = \"DATE\"> " + from_date + " </SVFROMDATE>" +
                        "<SVTODATE TYPE = \"DATE\"> " + to_date + " </SVTODATE>" +
                        "</STATICVARIABLES>" +
                        "<TDL>" +
                            "<TDLMESSAGE>" +
                                "<COLLECTION NAME = \"TSLedger\" ISMODIFY = \"No\" ISFIXED = \"No\" ISINITIALIZE = \"Yes\" ISOPTION = \"No\" ISINTERNAL = \"No\">" +
                                    "<TYPE> Ledger </TYPE>" +
						            "<FETCH>MasterID</FETCH>" +
						            "<FETCH>OpeningBalance</FETCH>" +
						            "<FETCH>ClosingBalance</FETCH>" +
						            "<FETCH>DebitTotals</FETCH>" +
						            "<FETCH>CreditTotals</FETCH>" +
						            "<FETCH>OverdueBills</FETCH>" +
                                    str4 +
                                    str5 +
                                "</COLLECTION>" +
                                str3 +
                            "</TDLMESSAGE>" +
                        "</TDL>" +
                    "</DESC>" +
                "</BODY>" +
                "</ENVELOPE> ";
        }
        /// <summary>
        /// Calls a report named "TS ExpVchMasAltId" by ID only. That report must already exist in
        /// Tally's loaded TDL. id and limit are passed as string static variables, so the report
        /// decides how they are parsed and compared.
        /// </summary>
        public static string build_report_find_alter(string company_name, string from_date, string to_date, string id, string limit)
        {
            return "<?xml version=\"1.0\" encoding=\"UTF - 8\"?>" +
       "<ENVELOPE>" +
        "<HEADER>" +
        "<VERSION> 1 </VERSION>" +
        "<TALLYREQUEST> Export </TALLYREQUEST>" +
        "<TYPE> Data </TYPE>" +
        "<ID> TS ExpVchMasAltId </ID>" +
        "</HEADER>" +
            "<BODY>" +
            "<DESC>" +
            "<STATICVARIABLES>" +
            "<EXPLODEFLAG> Yes </EXPLODEFLAG>" +
            "<SVEXPORTFORMAT>$$SysName: XML </SVEXPORTFORMAT>" +
            "<SVCURRENTCOMPANY TYPE = \"STRING\"> " + NewDetails.format_conversion(company_name) + " </SVCURRENTCOMPANY>" +
            "<TISVFrom TYPE = \"DATE\"> " + from_date + " </TISVFrom>" +
            "<TISVTo TYPE = \"DATE\"> " + to_date + " </TISVTo>" +
            "<ParamLimit TYPE = \"STRING\"> " + limit + " </ParamLimit>" +
            "<ParamNextAId TYPE = \"STRING\"> "+id+" </ParamNextAId>" +
            "</STATICVARIABLES>" +
            "</DESC>" +
            "</BODY>" +
            "</ENVELOPE> ";
        }

        /// <summary>
        /// from_date and to_date are inserted as given, while current_date goes through dt_format.
        /// Only current_date may arrive in d-MMM-yyyy form. The other two must already be in the
        /// format the TDL report expects.
        /// </summary>
        public static string build_first_voucher_request(string company_name, string from_date, string to_date, string current_date, string alter = "0", string max = "0")
        {
            return "<?xml version=\"1.0\" encoding=\"UTF - 8\"?>" +
            "<ENVELOPE>" +
                "<HEADER> " +
                    "<VERSION> 1 </VERSION> " +
                    "<TALLYREQUEST> Export </TALLYREQUEST>" +
		            "<TYPE>Data</TYPE>" +
		            "<ID>TS ExpVoucherJson</ID>" +
                "</HEADER>" +
                "<BODY>" +
                    "<DESC>" +
                        "<STATICVARIABLES>" +
                        "<SVEXPORTFORMAT>$$SysName: XML </SVEXPORTFORMAT>" +
                        "<SVCURRENTCOMPANY> " + NewDetails.format_conversion(company_name) + " </SVCURRENTCOMPANY>" +
                        "<TISVFrom> " + from_date + " </TISVFrom>" +
                        "<TISVTo> " + to_date + " </TISVTo>" +
                        "<TISVCurrent> " + dt_format(current_date) + " </TISVCurrent>" +
				        "<ParamMasterMax>" + max + "</ParamMasterMax>" +
                        "<ParamAlter> " + alter + " </ParamAlter>" +
                        "<ExplodeFlag> Yes </ExplodeFlag>" +
                        "</STATICVARIABLES>" +
                    "</DESC>" +
                "</BODY>" +
                "</ENVELOPE> ";
        }

        /// <summary>
        /// Same parameters and date handling as build_first_voucher_request. Only the report ID
        /// differs.
        /// </summary>
        public static string build_bal_voucher_request(string company_name, string from_date, string to_date, string current_date, string alter = "0", string max = "0")
        {
            return "<?xml version=\"1.0\" encoding=\"UTF - 8\"?>" +
            "<ENVELOPE>" +
                "<HEADER> " +
                    "<VERSION> 1 </VERSION> " +
                    "<TALLYREQUEST> Export </TALLYREQUEST>" +
		            "<TYPE>Data</TYPE>" +
		            "<ID>TS ExpVoucherBalJson</ID>" +
                "</HEADER>" +
                "<BODY>" +
                    "<DESC>" +
                        "<STATICVARIABLES>" +
                        "<SVEXPORTFORMAT>$$SysName: XML </SVEXPORTFORMAT>" +
                        "<SVCURRENTCOMPANY> " + NewDetails.format_conversion(company_name) + " </SVCURRENTCOMPANY>" +
                        "<TISVFrom> " + from_date + " </TISVFrom>" +
                        "<TISVTo> " + to_date + " </TISVTo>" +
                        "<TISVCurrent> " + dt_format(current_date) + " </TISVCurrent>" +
				        "<ParamMasterMax>" + max + "</ParamMasterMax>" +
                        "<ParamAlter> " + alter + " </ParamAlter>" +
                        "<ExplodeFlag> Yes </ExplodeFlag>" +
                        "</STATICVARIABLES>" +
                    "</DESC>" +
                "</BODY>" +
                "</ENVELOPE> ";
        }
        /// <summary>
        /// report goes straight into the header ID. It must name an existing Tally report, and
        /// EXPLODEFLAG Yes asks for the detailed rows.
        /// </summary>
        public static string build_plbs(string company_name, string from_date, string to_date,string report)
        {
            return "<?xml version=\"1.0\" encoding=\"UTF - 8\" ?>" +
            "<ENVELOPE>" +
                "<HEADER> " +
                    "<VERSION> 1 </VERSION> " +
                    "<TALLYREQUEST> Export </TALLYREQUEST> " +
                    "<TYPE> Data </TYPE> " +
                    "<ID> " + report + "</ID>" +
                "</HEADER>" +
                "<BODY>" +
                    "<DESC>" +
                    "<STATICVARIABLES>" +
                    "<EXPLODEFLAG> Yes </EXPLODEFLAG>" +
                    "<SVCURRENTCOMPANY> " + NewDetails.format_conversion(company_name) + " </SVCURRENTCOMPANY>" +
                    "<SVFROMDATE TYPE = \"DATE\"> " + from_date + " </SVFROMDATE>" +
                    "<SVTODATE TYPE = \"DATE\"> " + to_date + " </SVTODATE>" +
                    "<SVEXPORTFORMAT>$$SysName: XML </SVEXPORTFORMAT>" +
                    "</STATICVARIABLES> " +
                    "</DESC>" +
                "</BODY>" +
            "</ENVELOPE> ";
        }
        /// <summary>
        /// Lists bills for a single party. The formula compares the MasterID of each bill's parent
        /// ledger with party_id, so party_id must be a ledger MasterID, not a ledger name. The
        /// ledger type is written "LEdger". TDL treats it the same as Ledger.
        /// </summary>
        public static string build_bills(string company_name, string from_date, string to_date,string party_id)
        {
            return "<?xml version=\"1.0\" encoding=\"UTF - 8\" ?>" +
                "<ENVELOPE>" +
                "<HEADER> " +
                    "<VERSION> 1 </VERSION> " +
                    "<TALLYREQUEST> Export </TALLYREQUEST>" +
                    "<TYPE> COLLECTION </TYPE>" +
                    "<ID> TSBills </ID>" +
                "</HEADER>" +
                "<BODY>" +
                    "<DESC> " +
                        "<STATICVARIABLES> " +
                        "<SVEXPORTFORMAT>$$SysName: XML </SVEXPORTFORMAT> " +
                        "<SVCURRENTCOMPANY> " + NewDetails.format_conversion(company_name) + " </SVCURRENTCOMPANY> " +
                        "<SVFROMDATE TYPE = \"DATE\"> " + from_date + " </SVFROMDATE> " +
                        "<SVTODATE TYPE = \"DATE\"> " + to_date + " </SVTODATE> " +
                    "</STATICVARIABLES>" +
                    "<TDL> " +
                        "<TDLMESSAGE> " +
                            "<COLLECTION NAME = \"TSBills\" ISMODIFY = \"No\" ISFIXED = \"No\" ISINITIALIZE = \"Yes\" ISOPTION = \"No\" ISINTERNAL = \"No\"> " +
                                "<TYPE> Bill </TYPE>" +
                                "<FETCH> BillId </FETCH>" +
                                "<FETCH> Name </FETCH>" +
                                "<FETCH> BillDate </FETCH>" +
                                "<FETCH> IsAdvance </FETCH>" +
                                "<FETCH> OpeningBalance </FETCH>" +
                                "<FETCH> ClosingBalance </FETCH>" +
                                "<FETCH> BillCreditPeriod </FETCH>" +
                                  "<METHOD> LCB:$ClosingBalance:LEdger:$Parent </METHOD>" +
                                   "<METHOD> LOB:$OpeningBalance:LEdger:$Parent </METHOD>" +
                                    "<METHOD> LID:$MasterID:LEdger:$Parent </METHOD>" +
                                     "<METHOD> VID:$MasterID:VoucherType:$LedgerEntries.VoucherTypeName </METHOD>" +
                                "<FILTER>max_alter</FILTER>" +
                            "</COLLECTION>" +
                            "<SYSTEM TYPE = \"FORMULAE\" NAME = \"max_alter\"> $MasterID:LEdger:$Parent=" + party_id + "</SYSTEM>" +
                        "</TDLMESSAGE>" +
                    "</TDL>" +
                    "</DESC>" +
                "</BODY>" +
            "</ENVELOPE> ";
        }

        /// <summary>
        /// Lists only the MasterId of every voucher in the period, sorted by MasterId. This gives a
        /// set of ids to compare against those held locally.
        /// </summary>
        public static string build_voucher_delete_request(string company_name, string from_date, string to_date)
        {
            return "<?xml version=\"1.0\" encoding=\"UTF - 8\"?>" +
        "<ENVELOPE>" +
        "<HEADER> " +
        "<VERSION> 1 </VERSION> " +
        "<TALLYREQUEST> Export </TALLYREQUEST>" +
        "<TYPE> COLLECTION </TYPE>" +
        "<ID> TSCacheRequest </ID>" +
        "</HEADER>" +
        "<BODY>" +
        "<DESC>" +
        "<STATICVARIABLES>" +
        "<SVEXPORTFORMAT>$$SysName: XML </SVEXPORTFORMAT>" +
        "<SVCURRENTCOMPANY> " + NewDetails.format_conversion(company_name) + " </SVCURRENTCOMPANY>" +
        "<SVFROMDATE TYPE = \"DATE\"> " + from_date + " </SVFROMDATE>" +
        "<SVTODATE TYPE = \"DATE\"> " + to_date + " </SVTODATE>" +
        "</STATICVARIABLES>" +
        "<TDL>" +
        "<TDLMESSAGE>" +
        "<COLLECTION NAME = \"TSCacheRequest\" ISMODIFY = \"No\" ISFIXED = \"No\" ISINITIALIZE = \"Yes\" ISOPTION = \"No\" ISINTERNAL = \"No\">" +
        "<TYPE> Voucher </TYPE>" +
		     "<FETCH>MasterId</FETCH>" +
            "<SORT>DEFAULT:$MASTERID</SORT>" +
        "</COLLECTION>" +
        "</TDLMESSAGE>" +
        "</TDL>" +
        "</DESC>" +
        "</BODY>" +
        "</ENVELOPE> ";
        }

        /// <summary>
        /// Reads the DeleteCancelMasterLogAgg collection, which is a child of the current company.
        /// Only entries whose TrofeoDeleteCount is greater than limit come back, sorted ascending.
        /// The caller can pass the highest count seen so far and store the last returned count for
        /// the next call. That object type must already be defined in Tally's loaded TDL.
        /// </summary>
        public static string build_cache_request(string company_name, string from_date, string to_date, string limit)
        {
            return "<?xml version=\"1.0\" encoding=\"UTF - 8\" ?>" +
        "<ENVELOPE>" +
        "<HEADER>" +
        "<VERSION> 1 </VERSION>" +
        "<TALLYREQUEST> Export </TALLYREQUEST>" +
        "<TYPE> COLLECTION </TYPE>" +
        "<ID> DeleteCancelMasterLogAgg </ID>" +
        "</HEADER>" +
        "<BODY>" +
        "<DESC>" +
        "<STATICVARIABLES>" +
        "<SVEXPORTFORMAT>$$SysName: XML </SVEXPORTFORMAT>" +
        "<SVCURRENTCOMPANY> " + NewDetails.format_conversion(company_name) + " </SVCURRENTCOMPANY>" +
        "</STATICVARIABLES>" +
        "<TDL>" +
        "<TDLMESSAGE>" +
        "<COLLECTION NAME = \"DeleteCancelMasterLogAgg\" ISMODIFY = \"No\" ISFIXED = \"No\" ISINITIALIZE = \"Yes\" ISOPTION = \"No\" ISINTERNAL = \"No\">" +
        "<TYPE> DeleteCancelMasterLogAgg:Company </TYPE>" +
        "<FETCH> Name </FETCH>" +
        "<FETCH> TrofeoDeleteCount </FETCH>" +
        "<FETCH> TrofeoMasterId </FETCH>" +
        "<FETCH> TrofeoActionType </FETCH>" +
        "<FETCH> TrofeoDeleteUser </FETCH>" +
        "<FETCH> TrofeoDeleteDate </FETCH>" +
        "<CHILDOF> ##SVCURRENTCOMPANY </CHILDOF>" +
        "<FILTER> max_sno </FILTER>" +
        "<SORT> Default:$TrofeoDeleteCount </SORT>" +
        "</COLLECTION>" +
        "<SYSTEM TYPE = \"FORMULAE\" NAME = \"max_sno\"> $TrofeoDeleteCount> " + limit + " </SYSTEM>" +
        "</TDLMESSAGE>" +
        "</TDL>" +
        "</DESC>" +
        "</BODY>" +
        "</ENVELOPE> ";
        }

        /// <summary>
        /// Returns only AltvchId for the company whose name matches company_name. The name is
        /// converted once for SVCURRENTCOMPANY and again inside the quoted filter, so both places
        /// must agree for the filter to match the selected company.
        /// </summary>
        public static string build_company_altid(string company_name, string from_date, string to_date)
        {
            return "<?xml version=\"1.0\" encoding=\"UTF - 8\" ?>" +
"<ENVELOPE>" +
"<HEADER> " +
"<VERSION> 1 </VERSION> " +
"<TALLYREQUEST> Export </TALLYREQUEST> " +
"<TYPE> COLLECTION </TYPE> " +
"<ID> TSCompany </ID> " +
"</HEADER>" +
"<BODY>" +
"<DESC> " +
"<STATICVARIABLES> " +
"<SVEXPORTFORMAT>$$SysName: XML </SVEXPORTFORMAT> " +
"<SVCURRENTCOMPANY> " + NewDetails.format_conversion(company_name) + " </SVCURRENTCOMPANY> " +
"<SVFROMDATE TYPE = \"DATE\"> " + from_date + " </SVFROMDATE> " +
"<SVTODATE TYPE = \"DATE\"> " + to_date + " </SVTODATE> " +
"</STATICVARIABLES> " +
"<TDL> " +
"<TDLMESSAGE> " +
"<COLLECTION NAME = \"TSCompany\" ISMODIFY = \"No\" ISFIXED = \"No\" ISINITIALIZE = \"Yes\" ISOPTION = \"No\" ISINTERNAL = \"No\"> " +
"<TYPE> Company </TYPE> " +
"<FETCH> AltvchId </FETCH> " +
"<FILTER> name_filter </FILTER> " +
"</COLLECTION> " +
"<SYSTEM TYPE = \"FORMULAE\" NAME = \"name_filter\"> $Name=\"" + NewDetails.format_conversion(company_name) + "\" </SYSTEM> " +
"</TDLMESSAGE> " +
"</TDL> " +
"</DESC>" +
"</BODY>" +
"</ENVELOPE>";
        }
        public static string build_company(string company_name, string from_date, string to_date)
        {
            return "<?xml version=\"1.0\" encoding=\"UTF - 8\" ?>" +
        "<ENVELOPE>" +
        "<HEADER> " +
        "<VERSION> 1 </VERSION> " +
        "<TALLYREQUEST> Export </TALLYREQUEST> " +
        "<TYPE> COLLECTION </TYPE> " +
        "<ID> TSCompany </ID> " +
        "</HEADER>" +
        "<BODY>" +
        "<DESC> " +
        "<STATICVARIABLES> " +
        "<SVEXPORTFORMAT>$$SysName: XML </SVEXPORTFORMAT> " +
        "<SVCURRENTCOMPANY> " + NewDetails.format_conversion(company_name) + " </SVCURRENTCOMPANY> " +
        "<SVFROMDATE TYPE = \"DATE\"> " + from_date + " </SVFROMDATE> " +
        "<SVTODATE TYPE = \"DATE\"> " + to_date + " </SVTODATE> " +
        "</STATICVARIABLES> " +
        "<TDL> " +
        "<TDLMESSAGE> " +
        "<COLLECTION NAME = \"TSCompany\" ISMODIFY = \"No\" ISFIXED = \"No\" ISINITIALIZE = \"Yes\" ISOPTION = \"No\" ISINTERNAL = \"No\"> " +
        "<TYPE> Company </TYPE> " +
        "<METHOD>name:$name</METHOD>" +
        "<FETCH> BasiccompanyFormalName </FETCH>" +
        "<FETCH> Guid </FETCH>" +
        "<COMPUTE> CompanyGst:@@CMPCurrGStNumber</COMPUTE>" +
        "<FETCH>CorporateIdentityNo</FETCH>" +
        "<FETCH> _Address1 </FETCH>" +
        "<FETCH> _Address2 </FETCH>" +
        "<FETCH> _Address3 </FETCH>" +
        "<FETCH> _Address4 </FETCH>" +
        "<FETCH> _Address5 </FETCH>" +
        "<FETCH> PinCode </FETCH>" +
        "<FETCH> StateName </FETCH>" +
                                "<METHOD>STCode:$$getGSTStateCode:$StateName</METHOD>" +
        "<FETCH> CountryName </FETCH>" +
        "<FETCH> Email </FETCH>" +
        "<FETCH> Website </FETCH>" +
        "<FETCH> PhoneNumber </FETCH>" +
        "<METHOD> MobileNumber:$MobileNo </METHOD>" +
        "<FETCH> BOOKSFROM </FETCH>" +
        "<FETCH> STARTINGFROM </FETCH>" +
        "<FETCH> CurrencyName </FETCH>" +
        "<METHOD>Formalname:$CurrFormalName:CURRENCY:$CurrencyName</METHOD>" +
        "<FETCH> Formalname </FETCH>" +
        "<FETCH> IncomeTaxNumber </FETCH>" +
        "<FETCH> IsInventoryOn </FETCH>" +
        "<FETCH> IsbillwiseOn </FETCH>" +
        "<FETCH> isstockcategoryon </FETCH>" +
        "<FETCH> IsMultiGodownOn </FETCH>" +
        "<FETCH> ispayrollon </FETCH>" +
        "<FETCH> issalesorderson </FETCH>" +
        "<FETCH> ispurcorderson </FETCH>" +
        "<FETCH> usepricelevels </FETCH>" +
        "<FETCH> isgston </FETCH>" +
        "<FETCH> CompanyNumber </FETCH>" +
        "<FETCH> LastVoucherDate </FETCH>" +
        "<FETCH> ClosingProfit </FETCH>" +
        "<FETCH> CashInFlow </FETCH>" +
        "<FETCH> CashOutFlow </FETCH>" +
        "<FETCH> CmpVchid </FETCH>" +
        "<FETCH> AltvchId </FETCH>" +
        "<FETCH> altMstId </FETCH>" +
        "<FILTER> comp_info </FILTER>" +

        "</COLLECTION>" +
        "<SYSTEM TYPE = \"FORMULAE\" NAME = \"comp_info\"> $Name=\"" + NewDetails.format_conversion(company_name) + "\" </SYSTEM>" +
        "</TDLMESSAGE>" +
        "</TDL>" +
        "</DESC>" +
        "</BODY>" +
        "</ENVELOPE>";
        }

        /// <summary>
        /// Has no SVCURRENTCOMPANY and no filter, so every company loaded in Tally comes back. This
        /// is what lets the agent list companies before one is chosen.
        /// </summary>
        public static string build_company_start()
        {
            return "<?xml version=\"1.0\" encoding=\"UTF - 8\" ?>" +
      "<ENVELOPE>" +
      "<HEADER> " +
      "<VERSION> 1 </VERSION> " +
      "<TALLYREQUEST> Export </TALLYREQUEST> " +
      "<TYPE> COLLECTION </TYPE> " +
      "<ID> TSCompany </ID> " +
      "</HEADER>" +
      "<BODY>" +
      "<DESC> " +
      "<STATICVARIABLES> " +
      "<SVEXPORTFORMAT>$$SysName: XML </SVEXPORTFORMAT> " +
      "</STATICVARIABLES> " +
      "<TDL> " +
      "<TDLMESSAGE> " +
      "<COLLECTION NAME = \"TSCompany\" ISMODIFY = \"No\" ISFIXED = \"No\" ISINITIALIZE = \"Yes\" ISOPTION = \"No\" ISINTERNAL = \"No\"> " +
      "<TYPE> Company </TYPE> " +
      "<FETCH> Name </FETCH>" +
      "<FETCH> BasicCompanyFormalName </FETCH>" +
      "<FETCH> Guid </FETCH>" +
      "<FETCH> BooksFrom </FETCH>" +
      "<FETCH> STARTINGFROM </FETCH>" +
      "<FETCH> LastVoucherDate </FETCH>" +
      "<FETCH> CompanyNumber </FETCH>" +
      "</COLLECTION>" +
      "</TDLMESSAGE>" +
      "</TDL>" +
      "</DESC>" +
      "</BODY>" +
      "</ENVELOPE>";
        }

        /// <summary>
        /// Same fields as build_company_start, filtered to one company by exact name. An empty
        /// result means no loaded company has that name.
        /// </summary>
        public static string build_company_opened(string companyName)
        {
            return "<?xml version=\"1.0\" encoding=\"UTF - 8\" ?>" +
                    "<ENVELOPE>" +
                    "<HEADER> " +
                    "<VERSION> 1 </VERSION> " +
                    "<TALLYREQUEST> Export </TALLYREQUEST> " +
                    "<TYPE> COLLECTION </TYPE> " +
                    "<ID> TSCompany </ID> " +
                    "</HEADER>" +
                    "<BODY>" +
                    "<DESC> " +
                    "<STATICVARIABLES> " +
                    "<SVEXPORTFORMAT>$$SysName: XML </SVEXPORTFORMAT> " +
                    "</STATICVARIABLES> " +
                    "<TDL> " +
                    "<TDLMESSAGE> " +
                    "<COLLECTION NAME = \"TSCompany\" ISMODIFY = \"No\" ISFIXED = \"No\" ISINITIALIZE = \"Yes\" ISOPTION = \"No\" ISINTERNAL = \"No\"> " +
                    "<TYPE> Company </TYPE> " +
                    "<FETCH> Name </FETCH>" +
                    "<FETCH> BasicCompanyFormalName </FETCH>" +
                    "<FETCH> Guid </FETCH>" +
                    "<FETCH> BooksFrom </FETCH>" +
                    "<FETCH> STARTINGFROM </FETCH>" +
                    "<FETCH> LastVoucherDate </FETCH>" +
                    "<FETCH> CompanyNumber </FETCH>" +
                    "<FILTER> cmpname </FILTER> " +
                    "</COLLECTION>" +

                    "<SYSTEM TYPE = \"FORMULAE\" NAME = \"cmpname\"> $Name=\"" + NewDetails.format_conversion(companyName) + "\" </SYSTEM>" +
                    "</TDLMESSAGE>" +
                    "</TDL>" +
                    "</DESC>" +
                    "</BODY>" +
                    "</ENVELOPE>";
        }

        /// <summary>
        /// Reads GST registration data from the Taxunit collection of the given company.
        /// </summary>
        public static string build_company_gstno(string company_name, string from_date, string to_date)
        {
            return "<?xml version=\"1.0\" encoding=\"UTF - 8\" ?>" +
        "<ENVELOPE>" +
        "<HEADER> " +
        "<VERSION> 1 </VERSION> " +
        "<TALLYREQUEST> Export </TALLYREQUEST> " +
        "<TYPE> COLLECTION </TYPE> " +
        "<ID> TSCompanyGST </ID> " +
        "</HEADER>" +
        "<BODY>" +
        "<DESC> " +
        "<STATICVARIABLES> " +
        "<SVEXPORTFORMAT>$$SysName: XML </SVEXPORTFORMAT> " +
        "<SVCURRENTCOMPANY> " + NewDetails.format_conversion(company_name) + " </SVCURRENTCOMPANY> " +
        "<SVFROMDATE TYPE = \"DATE\"> " + from_date + " </SVFROMDATE> " +
        "<SVTODATE TYPE = \"DATE\"> " + to_date + " </SVTODATE> " +
        "</STATICVARIABLES> " +
        "<TDL> " +
        "<TDLMESSAGE> " +
        "<COLLECTION NAME = \"TSCompanyGST\" ISMODIFY = \"No\" ISFIXED = \"No\" ISINITIALIZE = \"Yes\" ISOPTION = \"No\" ISINTERNAL = \"No\"> " +
        "<TYPE> Taxunit </TYPE> " +
        "<FETCH> GSTRegNumber </FETCH>" +
        "<FETCH> GSTDetails.ApplicableFrom </FETCH>" +
        "<FETCH> GSTDetails.Taxability </FETCH>" +
        "<FETCH> GSTDetails.HSNCode </FETCH>" +
        "<FETCH> GSTDetails.HSN </FETCH>" +
        "<FETCH> GSTDetails.Statewisedetails</FETCH>" +
        "</COLLECTION>" +
        "</TDLMESSAGE>" +
        "</TDL>" +
        "</DESC>" +
        "</BODY>" +
        "</ENVELOPE>";
        }

        /// <summary>
        /// Checks whether a voucher type with this name exists. An empty collection in the response
        /// means it does not. voucher_type is placed between single quotes without
        /// NewDetails.format_conversion, so the name is compared exactly as passed in.
        /// </summary>
        public static string request_vouchertype_exists(string company_name, string voucher_type)
        {
            string str3 = " $Name = '" + voucher_type + "' ";

            return "<?xml version=\"1.0\" encoding=\"UTF - 8\" ?>" +
    "<ENVELOPE>" +
    "<HEADER> " +
    "<VERSION> 1 </VERSION> " +
    "<TALLYREQUEST> Export </TALLYREQUEST> " +
    "<TYPE> COLLECTION </TYPE> " +
    "<ID> VoucherType </ID> " +
    "</HEADER>" +
    "<BODY>" +
    "<DESC> " +
    "<STATICVARIABLES> " +
    "<SVEXPORTFORMAT>$$SysName: XML </SVEXPORTFORMAT> " +
    "<SVCURRENTCOMPANY> " + NewDetails.format_conversion(company_name) + " </SVCURRENTCOMPANY> " +
    "</STATICVARIABLES> " +
    "<TDL> " +
    "<TDLMESSAGE> " +
    "<COLLECTION NAME = \"VoucherType\" ISMODIFY = \"No\" ISFIXED = \"No\" ISINITIALIZE = \"Yes\" ISOPTION = \"No\" ISINTERNAL = \"No\"> " +
    "<TYPE> VoucherType </TYPE> " +
    "<FETCH> Name </FETCH>" +
        "<FILTER> vch_names </FILTER>" +
        "</COLLECTION>" +
    "<SYSTEM TYPE = \"FORMULAE\" NAME = \"vch_names\"> " + str3 + " </SYSTEM>" +
    "</TDLMESSAGE>" +
    "</TDL>" +
    "</DESC>" +
    "</BODY>" +
    "</ENVELOPE>";
        }


        /// <summary>
        /// Imports one voucher type under parent with automatic numbering. Numbering starts at 1,
        /// is zero-filled to 3 digits and uses a fixed prefix from a fixed date. Isdeemed is
        /// written into ISDEEMEDPOSITIVE as given, so it should be a value Tally accepts there,
        /// such as Yes or No. voucher_type appears both in the NAME attribute and in the name list,
        /// so the two stay identical.
        /// </summary>
        public static string import_vouchertype(string company_name, string voucher_type, string parent,string Isdeemed)
        {
            return "<?xml version=\"1.0\" encoding=\"UTF - 8\" ?>" +
    "<ENVELOPE>" +
    "<HEADER><TALLYREQUEST> Import Data </TALLYREQUEST></HEADER>" +
    "<BODY><IMPORTDATA><REQUESTDESC><REPORTNAME> All Masters </REPORTNAME><STATICVARIABLES><SVCURRENTCOMPANY> " + NewDetails.format_conversion(company_name) + " </SVCURRENTCOMPANY></STATICVARIABLES></REQUESTDESC>" +
    "<REQUESTDATA><TALLYMESSAGE xmlns: UDF = \"TallyUDF\">" +
    " <VOUCHERTYPE NAME = \"" + voucher_type + "\" RESERVEDNAME = \"\"><PARENT> " + parent + " </PARENT>" +
    "<NUMBERINGMETHOD> Automatic </NUMBERINGMETHOD>" +
"<ASORIGINAL> Yes </ASORIGINAL>" +
"<ISDEEMEDPOSITIVE>" + Isdeemed + " </ISDEEMEDPOSITIVE>" +
"<PREVENTDUPLICATES> Yes </PREVENTDUPLICATES>" +
"<BEGINNINGNUMBER> 1 </BEGINNINGNUMBER>" +
        "<PREFILLZERO>Yes</PREFILLZERO>" +
    "<WIDTHOFNUMBER>3</WIDTHOFNUMBER>" +
    "<ISACTIVE>Yes</ISACTIVE>" +
    "<USEZEROENTRIES>Yes</USEZEROENTRIES>" +
    "<LANGUAGENAME.LIST><NAME.LIST TYPE = \"String\"><NAME> " + voucher_type + " </NAME></NAME.LIST><LANGUAGEID> 1033 </LANGUAGEID></LANGUAGENAME.LIST>" +
    "<PREFIXLIST.LIST><DATE>20210401</DATE><NAME>BFM-</NAME></PREFIXLIST.LIST> " +
    "</VOUCHERTYPE>" +
    "</TALLYMESSAGE>" +
    "</REQUESTDATA>" +
    "</IMPORTDATA>" +
    "</BODY>" +
    "</ENVELOPE> ";
        }

        /// <summary>
        /// Imports five fixed ledgers in one request: three GST duty ledgers under Duties &amp;
        /// Taxes, plus a sales and a purchase ledger. The parent group names must match groups that
        /// already exist in the company. Each ledger is sent in its own TALLYMESSAGE.
        /// </summary>
        public static string import_BFMLedger(string company_name)
        {
            return "<ENVELOPE>\r\n" +
                            "<HEADER>\r\n" +
                            "<TALLYREQUEST>Import Data</TALLYREQUEST>\r\n" +
                            "</HEADER>\r\n" +
                            "<BODY>\r\n" +
                            "<IMPORTDATA>\r\n" +
                            "<REQUESTDESC>\r\n" +
                            "<REPORTNAME>All Masters</REPORTNAME>\r\n" +
                            "<STATICVARIABLES>\r\n" +
                            "<SVCURRENTCOMPANY> " + NewDetails.format_conversion(company_name) + " </SVCURRENTCOMPANY>" +
                            "</STATICVARIABLES>\r\n" +
                            "</REQUESTDESC>\r\n" +
                            "<REQUESTDATA>\r\n" +
                            "<TALLYMESSAGE\r\n" +

                            "xmlns:UDF=\"TallyUDF\">\r\n" +
                            "<LEDGER NAME=\"CGST\" RESERVEDNAME=\"\">\r\n" +
                            "<PARENT>Duties &amp; Taxes</PARENT>\r\n" +
                            "<TAXTYPE>GST</TAXTYPE>\r\n" +
                            "<GSTDUTYHEAD>Central Tax</GSTDUTYHEAD>\r\n" +
                            "<ASORIGINAL>Yes</ASORIGINAL>\r\n" +
                            "<LANGUAGENAME.LIST>\r\n" +
                            "<NAME.LIST TYPE=\"String\">\r\n" +
                            "<NAME>CGST</NAME>\r\n" +
                            "</NAME.LIST>\r\n" +
                            "<LANGUAGEID> 1033</LANGUAGEID>\r\n" +
                            "</LANGUAGENAME.LIST>\r\n" +
                            "</LEDGER>\r\n" +
                            "</TALLYMESSAGE>\r\n" +
                            "<TALLYMESSAGE\r\n" +

                            "xmlns:UDF=\"TallyUDF\">\r\n" +
                            "<LEDGER NAME=\"SGST\" RESERVEDNAME=\"\">\r\n" +
                            "<PARENT>Duties &amp; Taxes</PARENT>\r\n" +
                            "<TAXTYPE>GST</TAXTYPE>\r\n" +
                            "<GSTDUTYHEAD>State Tax</GSTDUTYHEAD>\r\n" +
                            "<ASORIGINAL>Yes</ASORIGINAL>\r\n" +
                            "<LANGUAGENAME.LIST>\r\n" +
                            "<NAME.LIST TYPE=\"String\">\r\n" +
                            "<NAME>SGST</NAME>\r\n" +
                            "</NAME.LIST>\r\n" +
                            "<LANGUAGEID> 1033</LANGUAGEID>\r\n" +
                            "</LANGUAGENAME.LIST>\r\n" +
                            "</LEDGER>\r\n" +
                            "</TALLYMESSAGE>\r\n" +
                            "<TALLYMESSAGE\r\n" +

                            "xmlns:UDF=\"TallyUDF\">\r\n" +
                            "<LEDGER NAME=\"IGST\" RESERVEDNAME=\"\">\r\n" +
                            "<PARENT>Duties &amp; Taxes</PARENT>\r\n" +
                            "<TAXTYPE>GST</TAXTYPE>\r\n" +
                            "<GSTDUTYHEAD>Integrated Tax</GSTDUTYHEAD>\r\n" +
                            "<ASORIGINAL>Yes</ASORIGINAL>\r\n" +
                            "<LANGUAGENAME.LIST>\r\n" +
                            "<NAME.LIST TYPE=\"String\">\r\n" +
                            "<NAME>IGST</NAME>\r\n" +
                            "</NAME.LIST>\r\n" +
                            "<LANGUAGEID> 1033</LANGUAGEID>\r\n" +
                            "</LANGUAGENAME.LIST>\r\n" +
                            "</LEDGER>\r\n" +
                            "</TALLYMESSAGE>\r\n" +
                            "<TALLYMESSAGE\r\n" +

                            "xmlns:UDF=\"TallyUDF\">\r\n" +
                            "<LEDGER NAME=\"BFM Sales\" RESERVEDNAME=\"\">\r\n" +
                            "<PARENT>Sales Accounts</PARENT>\r\n" +
                            "<GSTAPPLICABLE>&#4; Applicable</GSTAPPLICABLE>\r\n" +
                            "<TAXTYPE>Others</TAXTYPE>\r\n" +
                            "<GSTTYPEOFSUPPLY>Goods</GSTTYPEOFSUPPLY>\r\n" +
                            "<ASORIGINAL>Yes</ASORIGINAL>\r\n" +
                            "<AFFECTSSTOCK>Yes</AFFECTSSTOCK>\r\n" +
                            "<LANGUAGENAME.LIST>\r\n" +
                            "<NAME.LIST TYPE=\"String\">\r\n" +
                            "<NAME>BFM Sales</NAME>\r\n" +
                            "</NAME.LIST>\r\n" +
                            "<LANGUAGEID> 1033</LANGUAGEID>\r\n" +
                            "</LANGUAGENAME.LIST>\r\n" +
                            "</LEDGER>\r\n" +
                            "</TALLYMESSAGE>\r\n" +
                            "<TALLYMESSAGE\r\n" +

                            "xmlns:UDF=\"TallyUDF\">\r\n" +
                            "<LEDGER NAME=\"BFM Purchase\" RESERVEDNAME=\"\">\r\n" +
                            "<PARENT>Purchase Accounts</PARENT>\r\n" +
                            "<GSTAPPLICABLE>&#4; Applicable</GSTAPPLICABLE>\r\n" +
                            "<TAXTYPE>Others</TAXTYPE>\r\n" +
                            "<GSTTYPEOFSUPPLY>Goods</GSTTYPEOFSUPPLY>\r\n" +
                            "<ASORIGINAL>Yes</ASORIGINAL>\r\n" +
                            "<AFFECTSSTOCK>Yes</AFFECTSSTOCK>\r\n" +
                            "<LANGUAGENAME.LIST>\r\n" +
                            "<NAME.LIST TYPE=\"String\">\r\n" +
                            "<NAME>BFM Purchase</NAME>\r\n" +
                            "</NAME.LIST>\r\n" +
                            "<LANGUAGEID> 1033</LANGUAGEID>\r\n" +
                            "</LANGUAGENAME.LIST>\r\n" +
                            "</LEDGER>\r\n" +
                            "</TALLYMESSAGE>\r\n" +
                            "</REQUESTDATA>\r\n" +
                            "</IMPORTDATA>\r\n" +
                            "</BODY>\r\n" +
                            "</ENVELOPE>";
        }
        /// <summary>
        /// Calls a Tally function by name with one parameter. method and field are inserted without
        /// escaping, so they must not contain XML markup characters.
        /// </summary>
        public static string build_tally_info(string method, string field)
        {
            return "<?xml version=\"1.0\" encoding=\"UTF - 8\" ?>" +
            "<ENVELOPE>" +
            "<HEADER> " +
            "<VERSION> 1 </VERSION> " +
            "<TALLYREQUEST> Export </TALLYREQUEST> " +
            "<TYPE> FUNCTION </TYPE> " +
            "<ID> " + method + " </ID> " +
            "</HEADER>" +
            "<BODY>" +
            "<DESC>" +
            "<FUNCPARAMLIST><PARAM>" + field + "</PARAM></FUNCPARAMLIST>" +
            "</DESC>" +
            "</BODY>" +
            "</ENVELOPE>";
        }

        /// <summary>
        /// Runs the "TS ExpCurrentComp" report. A normal response shows that this report's TDL is
        /// loaded in Tally, and the response also carries whatever that report exports.
        /// </summary>
        public static string tally_tdl_status()
        {
            return "<?xml version=\"1.0\" encoding=\"UTF - 8\" ?>" +
            "<ENVELOPE>" +
            "<HEADER> " +
            "<VERSION> 1 </VERSION> " +
            "<TALLYREQUEST> Export </TALLYREQUEST> " +
            "<TYPE> Data </TYPE> " +
            "<ID>TS ExpCurrentComp</ID> " +
            "</HEADER>" +
            "<BODY>" +
            "<DESC>" +
            "<STATICVARIABLES> " +
            "<EXPLODEFLAG> No </EXPLODEFLAG> " +
            "<SVEXPORTFORMAT>$$SysName: XML </SVEXPORTFORMAT> " +
            "</STATICVARIABLES>" +
            "</DESC>" +
            "</BODY>" +
            "</ENVELOPE> ";
        }

        /// <summary>
        /// Fills the voucher export template for one company and one voucher type and returns it as
        /// a string. It returns null whenever any step throws. That includes a template node
        /// missing under the expected path, and a null vochType, because vochType.ToUpper() throws
        /// before anything is returned. Callers must treat null as "no request built", not as an
        /// empty request.
        /// </summary>
        public static string get_vochers_xmlRequest(string company_name, string from_date, string to_date, string company_id, string vochType = null, string last_alter_id = "0")
        {
            try
            {
                // This first instance is replaced at once by the document from vocherXml(). Each
                // call gets its own parsed copy, so the InnerText edits below never carry over
                // into another request.
                XmlDocument xmldoc = new XmlDocument(); 
                xmldoc = vocherXml();
                string VchtypeTallyName = string.Empty;
                
                // Maps the agent's voucher type word to the Tally built-in name function used in
                // ChildOf and in the parent field. The match is case-sensitive. An unlisted value,
                // such as "sales" in lower case, leaves VchtypeTallyName empty. No exception
                // follows, so the request is still built with an empty ChildOf.
                switch (vochType)
                {
                    case "Sales":
                        VchtypeTallyName = "$$VchTypeSales";
                        break;
                    case "Purchase":
                        VchtypeTallyName = "$$VchTypePurchase";
                        break;
                    case "DebitNote":
                        VchtypeTallyName = "$$VchTypeDebitNote";
                        break;
                    case "CreditNote":
                        VchtypeTallyName = "$$VchTypeCreditNote";
                        break;
                    case "Receipt":
                        VchtypeTallyName = "$$VchTypeReceipt";
                        break;
                    case "Payment":
                        VchtypeTallyName = "$$VchTypePayment";
                        break;
                    case "Contra":
                        VchtypeTallyName = "$$VchTypeContra";
                        break;
                    case "Journal":
                        VchtypeTallyName = "$$VchTypeJournal";
                        break;
                    case "DeliveryNote":
                        VchtypeTallyName = "$$VchTypeDelNote";
                        break;
                    case "ReceiptNote":
                        VchtypeTallyName = "$$VchTypeRcptNote";
                        break;
                    case "Memorandum":
                        VchtypeTallyName = "$$VchTypeMemo";
                        break;
                    case "SalesOrder":
                        VchtypeTallyName = "$$VchTypeSalesOrder";
                        break;
                    case "PurchaseOrder":
                        VchtypeTallyName = "$$VchTypePurcOrder";
                        break;
                    case "MaterialIn":
                        VchtypeTallyName = "$$VchTypeJobMaterialReceive";
                        break;
                    case "MaterialOut":
                        VchtypeTallyName = "$$VchTypeJobMaterialIssue";
                        break;
                    case "PhysicalStock":
                        VchtypeTallyName = "$$VchTypePhysStock";
                        break;
                    case "RejectionsIn":
                        VchtypeTallyName = "$$VchTypeRejIn";
                        break;
                    case "RejectionsOut":
                        VchtypeTallyName = "$$VchTypeRejOut";
                        break;
                    case "StockJournal":
                        VchtypeTallyName = "$$VchTypeStockJrnl";
                        break;
                    case "ReversingJournal":
                        VchtypeTallyName = "$$VchTypeRevJrnl";
                        break;
                    case "Payroll":
                        VchtypeTallyName = "$$VchTypePayroll";
                        break;
                    case "Attendance":
                        VchtypeTallyName = "$$VchTypeAttendance";
                        break;
                }

                // Each XPath below must match a NAME attribute and element name in vocherXml()
                // exactly, including case and the spelling "ZZ_VocuherCollection". If a name in
                // the template changes and the path does not, SelectSingleNode returns null and
                // the assignment below throws.
                XmlNode companyFilter = xmldoc.SelectSingleNode("ENVELOPE/BODY/DESC/TDL/TDLMESSAGE/SYSTEM[@NAME='CompanyFilter']");
                XmlNode companyNameFilter = xmldoc.SelectSingleNode("ENVELOPE/BODY/DESC/TDL/TDLMESSAGE/SYSTEM[@NAME='CompanyNameFilter']");
                XmlNode fdate = xmldoc.SelectSingleNode("ENVELOPE/BODY/DESC/TDL/TDLMESSAGE/COLLECTION[@NAME='ZZ_VocuherCollection']/PARMVAR[@NAME='fromDate']");
                XmlNode tdate = xmldoc.SelectSingleNode("ENVELOPE/BODY/DESC/TDL/TDLMESSAGE/COLLECTION[@NAME='ZZ_VocuherCollection']/PARMVAR[@NAME='toDate']");
                XmlNode childOf = xmldoc.SelectSingleNode("ENVELOPE/BODY/DESC/TDL/TDLMESSAGE/COLLECTION[@NAME='ZZ_VocuherCollection']/ChildOf");
                XmlNode vchParent = xmldoc.SelectSingleNode("ENVELOPE/BODY/DESC/TDL/TDLMESSAGE/FIELD[@NAME='ZZ_VchTypeParent']/Set");
                XmlNode ReportTitle = xmldoc.SelectSingleNode("ENVELOPE/BODY/DESC/TDL/TDLMESSAGE/REPORT[@NAME='ZZ_VoucherSchema']/Title");
                XmlNode XMLTag = xmldoc.SelectSingleNode("ENVELOPE/BODY/DESC/TDL/TDLMESSAGE/LINE[@NAME='ZZ_VoucherInfo']/XMLTag");

                // The company GUID and name are placed inside TDL double quotes as given. A double
                // quote inside either value would end the TDL string early.
                companyFilter.InnerText = "$$ExactMatch:($Guid:Company:##SVCurrentCompany):\"" + company_id + "\"";
                // The company name here is not passed through NewDetails.format_conversion, unlike
                // in the other builders in this class.
                companyNameFilter.InnerText = "$$ExactMatch:($Name:Company:##SVCurrentCompany):\"" + company_name + "\"";
                // The dates are passed to $$Date as given, so they must already be in a form Tally
                // accepts. dt_format is not applied here.
                fdate.InnerText = "SVFromDate:Date:$$Date:\"" + from_date + "\"";
                tdate.InnerText = "SVToDate:Date:$$Date:\"" + to_date + "\"";
                childOf.InnerText = VchtypeTallyName;
                vchParent.InnerText = VchtypeTallyName;
                // The title and the XML tag both come from the caller's word. For "Sales", the tag
                // becomes "\"SALES\"", so each voucher line in the response is wrapped in a SALES
                // element.
                ReportTitle.InnerText = "\"Company wise " + vochType + "\"";
                // The null check does not happen here: a null vochType throws on ToUpper and ends
                // as a null return.
                XMLTag.InnerText = "\"" + vochType.ToUpper() + "\"";

                // "0" is the sentinel for a full export. The NextAlterId formula then stays empty
                // and no alter-id condition is written. Any other value narrows the export to
                // later alterations.
                if (last_alter_id != "0")
                {
                    XmlNode filter = xmldoc.SelectSingleNode("ENVELOPE/BODY/DESC/TDL/TDLMESSAGE/SYSTEM[@NAME='NextAlterId']");
                    // For example, last_alter_id "120" produces "$Alterid >120", so only vouchers
                    // altered after alter id 120 come back. The value is inserted as text, so it
                    // must be a plain number.
                    filter.InnerText = "$Alterid >" + last_alter_id;
                }

                // InnerXml has no XML declaration, unlike the string builders in this class,
                // because the template string has none.
                return xmldoc.InnerXml.ToString();

            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Holds the full TDL definition for the voucher schema report: report, forms, parts,
        /// lines, fields, the voucher collection and three formula placeholders.
        /// get_vochers_xmlRequest fills the placeholders. Attributes use single quotes so the C#
        /// literal needs no escaping for them. Any change to the markup must keep it well-formed,
        /// or LoadXml throws and the caller gets null.
        /// </summary>
        private static XmlDocument vocherXml()
        {
            string xml = "<ENVELOPE>" +
  "<HEADER>" +
    "<VERSION>1</VERSION>" +
    "<TALLYREQUEST>Export</TALLYREQUEST>" +
    "<TYPE>Data</TYPE>" +
    "<ID>ZZ_VoucherSchema</ID>" +
  "</HEADER>" +
  "<BODY>" +
    "<DESC>" +
      "<STATICVARIABLES>" +
        "<SVEXPORTFORMAT>$$SysName:XML</SVEXPORTFORMAT>" +
      "</STATICVARIABLES> " +
        "<TDL>" +
  		"<TDLMESSAGE>" +
		"<REPORT NAME='ZZ_VoucherSchema' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
    "<Use>GST Invoice Analysis Report_Variables</Use>" +
    "<Title></Title>" +
    "<Use>DSP Template</Use>" +
    "<Forms>VoucherSchema</Forms>" +
   "</REPORT>" +
   "<FORM NAME='VoucherSchema' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
    "<TopParts>ZZ_VoucherInfo</TopParts>" +
    "<Options>ZZ_VchInfo : @@VchTypeList</Options>" +
   "</FORM>" +
   "<FORM NAME='ZZ_VchInfo' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='Yes' ISINTERNAL='No'>" +
    "<Use>GST Invoice Analysis</Use>" +
    "<TopParts>ZZ_VoucherInfo</TopParts>" +
   "</FORM>" +
   "<PART NAME='ZZ_VoucherInfo' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
    "<TopLines>ZZ_VoucherInfo</TopLines>" +
    "<Repeat>ZZ_VoucherInfo : ZZ_VocuherCollection</Repeat>" +
    "<Scrolled>Vertical</Scrolled>" +
   "</PART>" +
   "<PART NAME='ZZ_LedgerInfo' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
    "<TopLines>ZZ_LedgerInfo</TopLines>" +
    "<Repeat>ZZ_LedgerInfo : LedgerEntries</Repeat>" +
    "<XMLTag>\"LedgerEntries.List\"</XMLTag>" +
   "</PART>" +
   "<PART NAME='ZZ_InventoryInfo' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
    "<TopLines>ZZ_InventoryInfo</TopLines>" +
    "<Repeat>ZZ_InventoryInfo: InventoryEntries</Repeat>" +
    "<XMLTag>\"InventoryEntries.List\"</XMLTag>" +
   "</PART>" +
   "<PART NAME='ZZ_BillInfo' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
    "<TopLines>ZZ_BillInfo</TopLines>" +
    "<Repeat>ZZ_BillInfo : BillAllocations</Repeat>" +
    "<XMLTag>\"BillAllocationns.List\"</XMLTag>" +
   "</PART>" +

    "<PART NAME='ZZ_BatchAllocations' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
    "<TOPLINES>ZZ_BatchAllocations</TOPLINES>" +
    "<REPEAT>ZZ_BatchAllocations : Batch Allocations</REPEAT>" +
    "<XMLTAG>\"BatchAllocations.List\"</XMLTAG>" +
   "</PART>" +

   "<PART NAME='ZZ_AccountingAllocations' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
    "<TopLines>ZZ_AccountingAllocationsInfo</TopLines>" +
    "<Repeat>ZZ_AccountingAllocationsInfo : AccountingAllocations</Repeat>" +
    "<XMLTag>\"AccountingAllocations.List\"</XMLTag>" +
   "</PART>" +
   "<PART NAME='ZZ_ItemDescription' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
    "<TOPLINES>ZZ_ItemDescription</TOPLINES>" +
     "<REPEAT>ZZ_ItemDescription:BasicUserDescription</REPEAT>" +
     "<SCROLLED>Vertical</SCROLLED>" +
    "</PART>" +

    "<PART NAME='ZZ_VoucherDelNotes' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
   "<TOPLINES>ZZ_VoucherDelNoteList</TOPLINES>" +
   "<REPEAT>ZZ_VoucherDelNoteList:InvoiceDelNotes</REPEAT>" +
   "<SCROLLED>Vertical</SCROLLED>" +
   "</PART>" +

   "<PART NAME='ZZ_VoucherOrders' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
   "<TOPLINES>ZZ_VoucherOrdersList</TOPLINES>" +
   "<REPEAT>ZZ_VoucherOrdersList:INVOICEORDERLIST</REPEAT>" +
   "<SCROLLED>Vertical</SCROLLED>" +
   "</PART>" +


   "<LINE NAME='ZZ_VoucherInfo' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
    "<Explode>ZZ_LedgerInfo  : Yes</Explode>" +
    "<Explode>ZZ_InventoryInfo  : Yes</Explode>" +
    "<EXPLODE>ZZ_VoucherDelNotes</EXPLODE>" +
    "<EXPLODE>ZZ_VoucherOrders</EXPLODE>" +
    "<XMLTag></XMLTag>" +
    "<LEFTFIELDS> ZZ_MasterID, ZZ_AlterID, ZZ_VchNo, ZZ_Date, ZZ_Reference,ZZ_ReferenceDate, ZZ_VoucherType, ZZ_VoucherTypeID, ZZ_VchTypeParent"
    + ",ZZ_VchTypeReservedName, ZZ_VchPartyname, ZZ_VchPartyParent, ZZ_VchPartyId, ZZ_PartyGSTIN, ZZ_BuyerAddress, ZZ_Consignee Address, ZZ_ConsigneeName, ZZ_ConsigneeGSTIN"
    + ", ZZ_VchIsOptional, ZZ_VchIscancelled, ZZ_VchIsPostdated, ZZ_VchNarration, ZZ_VchPartyLedgerName, ZZ_VchLedgerName, ZZ_VchAmount </LEFTFIELDS> " +
    "<LEFTFIELDS> ZZ_BuyerStateName, ZZ_BuyerCountry, ZZ_PlaceOfSupply, ZZ_ConsigneeStateName </LEFTFIELDS> " +
    "<LEFTFIELDS> ZZ_Mode Terms of payment, ZZ_Other Reference,ZZ_TermsOfDelivery </LEFTFIELDS>" +
    "<LEFTFIELDS> ZZ_Dispatch Documents No, ZZ_Dispatched Through, ZZ_Destination, ZZ_Bill of Lading No, ZZ_Bill of Lading Date, ZZ_Motor Vehicle No </LEFTFIELDS>" +
   "</LINE>" +

     "<LINE NAME='ZZ_ItemDescription' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
   "<LEFTFIELDS>ZZ_ItemDescrip</LEFTFIELDS>" +
   "<XMLTAG>\"BUDesc\"</XMLTAG>" +
   "</LINE>" +


   "<LINE NAME='ZZ_VoucherDelNoteList' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
   "<LEFTFIELDS>ZZ_DeliveryNote, ZZ_ShippingDate</LEFTFIELDS>" +
   "<XMLTAG>\"TSVoucherDelNotes\"</XMLTAG>" +
   "</LINE>" +

   "<LINE NAME='ZZ_VoucherOrdersList' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
   "<LEFTFIELDS>ZZ_VCHOrderNo,ZZ_VCHOrderDate,ZZ_OrderType</LEFTFIELDS>" +
   "<XMLTAG>\"TSVoucherOrders\"</XMLTAG>" +
   "</LINE>" +

   "<LINE NAME='ZZ_LedgerInfo' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
    "<LeftFields>ZZ_LedgerID, ZZ_LedgerName, ZZ_LedgerAmount, ZZ_LedgerTaxtype, ZZ_LedgerBasicRateofInvoiceTax, ZZ_LedgerGSTDutyHead</LeftFields>" +
    "<XMLTag>\"LedgerEntries\"</XMLTag>" +
    "<Explode>ZZ_BillInfo : Yes</Explode>" +
   "</LINE>" +

   "<LINE NAME='ZZ_InventoryInfo' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
    "<LEFTFIELDS>ZZ_StockItemID, ZZ_StockItemName, ZZ_StockItemParent, ZZ_StockAmount, ZZ_StockItemRate, ZZ_ActualQty, ZZ_BilledQty, " +
    " ZZ_MRPRate, ZZ_GSTItemHSNCode, ZZ_BasicUserDescription, ZZ_DiscountRate, ZZ_GSTClsfnIGSTRate</LEFTFIELDS>" +
    "<XMLTag>\"Inventory Entries\"</XMLTag>" +

"<EXPLODE>ZZ_BatchAllocations  : Yes</EXPLODE>" +
    "<Explode>ZZ_AccountingAllocations : Yes</Explode>" +
   "</LINE>" +

   "<LINE NAME='ZZ_BillInfo' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
    "<LeftFields>ZZ_BillId, ZZ_BIllName, ZZ_BillDate, ZZ_BillType, ZZ_BillAmount, ZZ_BillCreditPeriod</LeftFields>" +
    "<XMLTag>\"BillAllocations\"</XMLTag>" +
   "</LINE>" +

    "<LINE NAME='ZZ_BatchAllocations' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
    "<LEFTFIELDS>ZZ_SGID, ZZ_DGID, ZZ_MfdOn, ZZ_GodownName, ZZ_DestGodownName, ZZ_BatchName, ZZ_OrderNo, ZZ_TrackingNumber, ZZ_BatchAmount, ZZ_BatchActualQty, ZZ_BatchBilledQty" +
    ", ZZ_ExpiryPeriod, ZZ_OrderDueDate, ZZ_OrderPreClosureQty, ZZ_OrderPreClosureDate, ZZ_OrderPreClosureReason </LEFTFIELDS>" +
       "<XMLTAG > BATCHDETAILS </XMLTAG>" +
    "</LINE>" +

    "<LINE NAME='ZZ_AccountingAllocationsInfo' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
    "<LeftFields>ZZ_MasterID, ZZ_AlterID, ZZ_LedgerID, ZZ_LedgerName, ZZ_LedgerAmount, ZZ_LedgerTaxtype, ZZ_LedgerBasicRateofInvoiceTax, ZZ_LedgerGSTDutyHead</LeftFields>" +
    "<XMLTag>\"AccountingAllocations\"</XMLTag>" +
   "</LINE>" +
     "<FIELD NAME='ZZ_ItemDescrip' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
    "<USE>Name Field</USE>" +
    "<SET>$BasicUserDescription</SET>" +
    "<XMLTAG>\"Description\"</XMLTAG>" +
    "</FIELD>" +

    "<FIELD NAME='ZZ_DeliveryNote' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
    "<USE>Name Field</USE>" +
    "<SET>$BasicShipDeliveryNote</SET>" +
    "<XMLTAG>\"TSDeliveryNote\"</XMLTAG>" +
    "</FIELD>" +

    "<FIELD NAME='ZZ_ShippingDate' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
    "<USE>Short Date Field</USE>" +
    "<SET>$BasicShippingDate</SET>" +
    "<XMLTAG>\"TSShippingDate\"</XMLTAG>" +
    "</FIELD>" +

    "<FIELD NAME='ZZ_VCHOrderNo' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
    "<SET>$BASICPURCHASEORDERNO</SET>" +
    "<XMLTAG>\"TSORDERNO\"</XMLTAG>" +
    "</FIELD>" +

    "<FIELD NAME='ZZ_VCHOrderDate' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
    "<USE>Short Date Field</USE>" +
    "<SET>$BasicOrderDate</SET>" +
    "<XMLTAG>\"TSOrderDate\"</XMLTAG>" +
    "</FIELD>" +

    "<FIELD NAME='ZZ_Ordertype' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
    "<USE>Name Field</USE>" +
    "<SET>$OrderType</SET>" +
    "<XMLTAG>\"TSOrderType\"</XMLTAG>" +
    "</FIELD>" +

   "<FIELD NAME='ZZ_MasterID' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
    "<SET>$MasterID</SET>" +
    "<XMLTAG>\"VOUCHERMASTERID\"</XMLTAG>" +
    "</FIELD>" +

   "<FIELD NAME='ZZ_AlterID' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
    "<SET>$Alterid</SET>" +
    "<XMLTAG>\"ALTERID\"</XMLTAG>" +
    "</FIELD>" +

   "<FIELD NAME='ZZ_VchNo' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
    "<SET>$VoucherNumber</SET>" +
    "<XMLTAG>\"VOUCHERNUMBER\"</XMLTAG>" +
    "</FIELD>" +

   "<FIELD NAME='ZZ_Date' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
	 "<USE>Full Uni Date Field</USE>" +
    "<SET>$Date</SET>" +
    "<XMLTAG>\"DATE\"</XMLTAG>" +
    "</FIELD>" +

   "<FIELD NAME='ZZ_Reference' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
    "<SET>$Reference</SET>" +
    "<XMLTAG>\"REFERENCE\"</XMLTAG>" +
    "</FIELD>" +

   "<FIELD NAME='ZZ_ReferenceDate' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
    "<USE>Full Uni Date Field</USE>" +
    "<SET>$REFERENCEDATE</SET>" +
    "<XMLTAG>\"REFERENCEDATE\"</XMLTAG>" +
    "</FIELD>" +

   "<FIELD NAME='ZZ_VoucherType' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
    "<SET>$VoucherTypeName</SET>" +
    "<XMLTAG>\"VOUCHERTYPE\"</XMLTAG>" +
    "</FIELD>" +

   "<FIELD NAME='ZZ_VoucherTypeID' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
    "<SET>$VoucherTypeID</SET>" +
    "<XMLTAG>\"VOUCHERTYPEID\"</XMLTAG>" +
    "</FIELD>" +

   "<FIELD NAME='ZZ_VchTypeParent' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
    "<Set></Set>" + 
    "<XMLTAG>\"VCHTYPEPARENT\"</XMLTAG>" +
    "</FIELD>" +

        "<FIELD NAME='ZZ_VchTypeReservedName' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
    "<Set>$ReservedName:VoucherType:($Parent:Vouchertype:$VoucherTypeName)</Set>" +
    "<XMLTAG>\"VCHTYPERESERVEDNAME\"</XMLTAG>" +
    "</FIELD>" +

   "<FIELD NAME='ZZ_VchPartyname' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
    "<SET>$PartyLedgerName</SET>" +
    "<XMLTAG>\"PARTYNAME\"</XMLTAG>" +
    "</FIELD>" +

   "<FIELD NAME='ZZ_VchPartyParent' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
    "<SET>$VchPartyParent</SET>" +
    "<XMLTAG>\"VCHPARTYPARENT\"</XMLTAG>" +
    "</FIELD>" +

   "<FIELD NAME='ZZ_VchPartyId' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
    "<SET>$PartyID</SET>" +
    "<XMLTAG>\"VCHPARTYID\"</XMLTAG>" +
    "<BACKGROUND>Red</BACKGROUND>" +
    "</FIELD>" +

   "<FIELD NAME='ZZ_PartyGSTIN' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
    "<SET>$PartyGSTIN</SET>" +
    "<XMLTAG>\"PartyGSTIN\"</XMLTAG>" +
    "</FIELD>" +

   "<FIELD NAME='ZZ_BuyerAddress' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
    "<SET>$BuyerAddress</SET>" +
    "<XMLTAG>\"BUYERADDRESS\"</XMLTAG>" +
    "</FIELD>" +

   "<FIELD NAME='ZZ_Consignee Address' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
    "<SET>$ConsigneeAddress</SET>" +
    "<XMLTAG>\"CONSIGNEEADDRESS\"</XMLTAG>" +
    "</FIELD>" +

    "<FIELD NAME='ZZ_ConsigneeName' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
    "<SET>$BasicBuyerName</SET>" +
    "<XMLTAG>\"CONSIGNEEName\"</XMLTAG>" +
    "</FIELD>" +

   "<FIELD NAME='ZZ_ConsigneeGSTIN' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
    "<SET>$ConsigneeGSTIN</SET>" +
    "<XMLTAG>\"CONSIGNEEGST\"</XMLTAG>" +
    "</FIELD>" +

   "<FIELD NAME='ZZ_VchIsOptional' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
    "<SET>$IsOptional</SET>" +
    "<XMLTAG>\"ISOPTIONAL\"</XMLTAG>" +
    "</FIELD>" +

   "<FIELD NAME='ZZ_VchIscancelled' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
    "<SET>$Iscancelled</SET>" +
    "<XMLTAG>\"ISCANCELLED\"</XMLTAG>" +
    "</FIELD>" +

   "<FIELD NAME='ZZ_VchIsPostdated' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
    "<SET>$IsPostdated</SET>" +
    "<XMLTAG>\"ISPOSTDATED\"</XMLTAG>" +
    "</FIELD>" +

   "<FIELD NAME='ZZ_VchNarration' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
    "<SET>$Narration</SET>" +
    "<XMLTAG>\"NARRATION\"</XMLTAG>" +
    "</FIELD>" +

   "<FIELD NAME='ZZ_VchPartyLedgerName' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
    "<SET>$PartyLedgerName</SET>" +
    "<XMLTAG>\"PARTYLEDGERNAME\"</XMLTAG>" +
    "</FIELD>" +

   "<FIELD NAME='ZZ_VchLedgerName' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
    "<SET>$LedgerName</SET>" +
    "<XMLTAG>\"LEDGERNAME\"</XMLTAG>" +
    "</FIELD>" +

   "<FIELD NAME='ZZ_VchAmount' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
    "<USE>Amount  Field</USE>" +
    "<SET>$Amount</SET>" +
    "<XMLTAG>\"AMOUNT\"</XMLTAG>" +
    "</FIELD>" +

   "<FIELD NAME='ZZ_BuyerStateName' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
    "<SET>$StateName</SET>" +
    "<XMLTAG>\"BuyerStateName\"</XMLTAG>" +
    "</FIELD>" +

   "<FIELD NAME='ZZ_ConsigneeStateName' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
    "<SET>$ConsigneeStateName</SET>" +
    "<XMLTAG>\"ConsigneeStateName\"</XMLTAG>" +
    "</FIELD>" +

    "<FIELD NAME='ZZ_Mode Terms of payment' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
    "<SET>$BasicDueDateOfPymt</SET>" +
    "<XMLTAG>\"DuePayment\"</XMLTAG>" +
    "</FIELD>" +

    "<FIELD NAME='ZZ_Other Reference' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
    "<SET>$BasicOrderRef</SET>" +
    "<XMLTAG>\"OrderReference\"</XMLTAG>" +
    "<BACKGROUND>Red</BACKGROUND>" +
    "</FIELD>" +

    "<FIELD NAME='ZZ_TermsOfDelivery' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
    "<SET>$TERMSOFDELIVERY</SET>" +
    "<XMLTAG>\"TERMSOFDELIVERY\"</XMLTAG>" +
    "</FIELD>" +

    "<FIELD NAME='ZZ_Dispatch Documents No' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
    "<SET>$BasicShipDocumentNo</SET>" +
    "<XMLTAG>\"DocumentNo\"</XMLTAG>" +
    "</FIELD>" +

    "<FIELD NAME='ZZ_Dispatched Through' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
    "<SET>$BasicShippedBy</SET>" +
    "<XMLTAG>\"Despatch\"</XMLTAG>" +
    "</FIELD>" +

    "<FIELD NAME='ZZ_Destination' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
    "<SET>$BasicFinalDestination</SET>" +
    "<XMLTAG>\"Destination\"</XMLTAG>" +
    "</FIELD>" +

    "<FIELD NAME='ZZ_Bill of Lading No' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
    "<SET>$BillofLadingNo</SET>" +
    "<XMLTAG>\"BLNo\"</XMLTAG>" +
    "</FIELD>" +

    "<FIELD NAME='ZZ_Bill of Lading Date' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
    "<USE>Full Uni Date Field</USE>" +
    "<SET>$BillofLadingDate</SET>" +
    "<XMLTAG>\"BLDT\"</XMLTAG>" +
    "</FIELD>" +

    "<FIELD NAME='ZZ_Motor Vehicle No' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
    "<SET>$BasicShipVesselNo</SET>" +
    "<XMLTAG>\"MoterVehicle\"</XMLTAG>" +
    "</FIELD>" +


   "<FIELD NAME='ZZ_LedgerID' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
    "<SET>$MasterID:Ledger:$LedgerName</SET>" +
    "<XMLTAG>\"LEDGERID\"</XMLTAG>" +
    "</FIELD>" +

   "<FIELD NAME='ZZ_LedgerName' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
    "<SET>$LedgerName</SET>" +
    "<XMLTAG>\"LEDGERNAME\"</XMLTAG>" +
    "</FIELD>" +

   "<FIELD NAME='ZZ_LedgerAmount' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
    "<USE>Amount Field</USE>" +
    "<SET>$Amount</SET>" +
    "<XMLTAG>\"LEDGERAMOUNT\"</XMLTAG>" +
    "</FIELD>" +

   "<FIELD NAME='ZZ_LedgerTaxtype' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
    "<SET>$TaxType:Ledger:$LedgerName</SET>" +
    "<XMLTAG>\"TAXTYPE\"</XMLTAG>" +
    "</FIELD>" +

   "<FIELD NAME='ZZ_LedgerBasicRateofInvoiceTax' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
    "<SET>$BasicRateofInvoiceTax</SET>" +
    "<XMLTAG>\"BASICRATEOFINVOICETAX\"</XMLTAG>" +
    "</FIELD>" +

   "<FIELD NAME='ZZ_LedgerGSTDutyHead' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
    "<SET>$GSTDutyHead:Ledger:$LedgerName</SET>" +
    "<XMLTAG>\"GSTDUTYHEAD\"</XMLTAG>" +
    "</FIELD>" +

    "<FIELD NAME='ZZ_BillId' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
    "<SET>$BillId</SET>" +
    "<XMLTAG>\"BILLID\"</XMLTAG>" +
    "</FIELD>" +

   "<FIELD NAME='ZZ_BIllName' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
    "<SET>$Name</SET>" +
    "<XMLTAG>\"BILLNAME\"</XMLTAG>" +
    "</FIELD>" +

     "<FIELD NAME='ZZ_BillLedgerId' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
    "<SET>$MasterID:Ledger:$LedgerName</SET>" +
    "<XMLTAG>\"BILLLEDGERID\"</XMLTAG>" +
    "</FIELD>" +

   "<FIELD NAME='ZZ_BillDate' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
	 "<USE>Full Uni Date Field</USE>" +
    "<SET>$Date</SET>" +
    "<XMLTAG>\"BILLDATE\"</XMLTAG>" +
    "<BACKGROUND>Yellow</BACKGROUND>" +
    "</FIELD>" +

   "<FIELD NAME='ZZ_BillType' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
    "<SET>$BillType</SET>" +
    "<XMLTAG>\"BILLTYPE\"</XMLTAG>" +
    "</FIELD>" +

   "<FIELD NAME='ZZ_BillAmount' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
	 "<USE>Amount  Field</USE>" +
    "<SET>$Amount</SET>" +
    "<XMLTAG>\"BILLAMOUNT\"</XMLTAG>" +
    "</FIELD>" +

   "<FIELD NAME='ZZ_BillCreditPeriod' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
    "<SET>$BillCreditPeriod</SET>" +
    "<XMLTAG>\"BILLDUEDATE\"</XMLTAG>" +
    "<BACKGROUND>Yellow</BACKGROUND>" +
    "</FIELD>" +

   "<FIELD NAME='ZZ_StockItemID' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
    "<SET>$MasterID:StockItem:$StockItemName</SET>" +
    "<XMLTAG>\"STOCKITEMID\"</XMLTAG>" +
    "</FIELD>" +

   "<FIELD NAME='ZZ_StockItemName' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
    "<SET>$StockItemName</SET>" +
    "<XMLTAG>\"STOCKITEMNAME\"</XMLTAG>" +
    "</FIELD>" +


   "<FIELD NAME='ZZ_StockItemParent' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
    "<SET>$Parent:StockItem:$StockItemName</SET>" +
    "<XMLTAG>\"STOCKITEMPARENT\"</XMLTAG>" +
    "</FIELD>" +

   "<FIELD NAME='ZZ_StockAmount' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
	 "<USE>Amount Field</USE>" +
    "<SET>$Amount</SET>" +
    "<XMLTAG>\"STOCKITEMAMOUNT\"</XMLTAG>" +
    "</FIELD>" +

   "<FIELD NAME='ZZ_StockItemRate' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
    "<USE>Number Field</USE>" +
    "<SET>$Rate</SET>" +
    "<XMLTAG>\"STOCKITEMRATE\"</XMLTAG>" +
    "<FORMAT>\"Decimal:2, No Zero\"</FORMAT>" +
    "</FIELD>" +

   "<FIELD NAME='ZZ_ActualQty' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
    "<SET>$ActualQty</SET>" +
    "<XMLTAG>\"ACTUALQUANTITY\"</XMLTAG>" +
    "</FIELD>" +

   "<FIELD NAME='ZZ_BilledQty' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
    "<SET>$BilledQty</SET>" +
    "<XMLTAG>\"BILLEDQTY\"</XMLTAG>" +
    "<BACKGROUND>Green</BACKGROUND>" +
    "</FIELD>" +

   "<FIELD NAME='ZZ_MRPRate' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
    "<USE>Number Field</USE>" +
    "<SET>$MRPRATE</SET>" +
    "<XMLTAG>\"MRPRATE\"</XMLTAG>" +
    "<FORMAT>\"Decimal:2, No Zero\"</FORMAT>" +
    "</FIELD>" +

   "<FIELD NAME='ZZ_GSTItemHSNCode' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
    "<SET>$GSTItemHSNCodeEx</SET>" +
    "<XMLTAG>\"HSNCODE\"</XMLTAG>" +
    "</FIELD>" +


   "<FIELD NAME='ZZ_BasicUserDescription' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
    "<SET>$$FullListEx:\",\":BasicUserDescription:$BasicUserDescription</SET>" +
    "<XMLTAG>\"STOCKITEMDESCRIPTION\"</XMLTAG>" +
    "</FIELD>" +

   "<FIELD NAME='ZZ_DiscountRate' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
    "<USE>Number Field</USE>" +
    "<SET>$Discount</SET>" +
    "<XMLTAG>\"DISCOUNTRATE\"</XMLTAG>" +
    "</FIELD>" +

   "<FIELD NAME='ZZ_GSTClsfnIGSTRate' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
    "<SET>$GSTClsfnIGSTRateEx</SET>" +
    "<XMLTAG>\"IGSTRATE\"</XMLTAG>" +
    "</FIELD>" +


		"<FIELD NAME='ZZ_SGID' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
		"<USE>Number Field</USE>" +
    		"<SET>$MasterID:Godown:$GODOWNNAME</SET>" +
    		"<XMLTAG>\"SGID\"</XMLTAG>" +
		"</FIELD>" +

		"<FIELD NAME='ZZ_DGID' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
		"<USE>Number Field</USE>" +
    		"<SET>$MasterID:Godown:$DESTINATIONGODOWNNAME</SET>" +
    		"<XMLTAG>\"DGID\"</XMLTAG>" +
		"</FIELD>" +

		"<FIELD NAME='ZZ_MfdOn' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
		 "<USE>Full Uni Date Field</USE>" + 
   		 "<SET>$Mfdon</SET>" +
    		"<XMLTAG>\"STOCKMFD\"</XMLTAG>" +
		"</FIELD>" +

		"<FIELD NAME='ZZ_GodownName' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
    		"<SET>$GodownName</SET>" +
    		"<XMLTAG>\"GODOWNNAME\"</XMLTAG>" +
		"</FIELD>" +

		"<FIELD NAME='ZZ_DestGodownName' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
    		"<SET>$DestinationGodownName</SET>" +
    		"<XMLTAG>\"DestGodown\"</XMLTAG>" +
		"</FIELD>" +

		"<FIELD NAME='ZZ_BatchName' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
    		"<SET>$BatchName</SET>" +
    		"<XMLTAG>\"BATCHNAME\"</XMLTAG>" +
		"</FIELD>" +

		"<FIELD NAME='ZZ_OrderNo' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
		"<SET>$OrderNo</SET>" +
    		"<XMLTAG>\"StockOrderNo\"</XMLTAG>" +
		"</FIELD>" +

		"<FIELD NAME='ZZ_TrackingNumber' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
    		"<SET>$TrackingNumber</SET>" +
    		"<XMLTAG>\"TRACKINGNUMBER\"</XMLTAG>" +
		"</FIELD>" +

		"<FIELD NAME='ZZ_BatchAmount' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
		 "<USE>Amount Field</USE>" +
    		"<SET>$Amount</SET>" +
    		"<XMLTAG>\"AMOUNT\"</XMLTAG>" +
		"</FIELD>" +

		"<FIELD NAME='ZZ_BatchActualQty' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
    		"<SET>$ActualQty</SET>" +
    		"<XMLTAG>\"ACTUALQTY\"</XMLTAG>" +
		"</FIELD>" +

		"<FIELD NAME='ZZ_BatchBilledQty' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
    		"<SET>$BilledQty</SET>" +
    		"<XMLTAG>\"BQTY\"</XMLTAG>" +
		"</FIELD>" +

		"<FIELD NAME='ZZ_ExpiryPeriod' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
		"<SET>$ExpiryPeriod</SET>" +
    		"<XMLTAG>\"STOCKEXPIRY\"</XMLTAG>" +
		"</FIELD>" +

		"<FIELD NAME='ZZ_OrderDueDate' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
		 "<USE>Full Uni Date Field</USE>" + 
   		 "<SET>$OrderDueDate</SET>" +
    		"<XMLTAG>\"ORDERDUEDATE\"</XMLTAG>" +
		"</FIELD>" +

		"<FIELD NAME='ZZ_OrderPreClosureQty' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
		"<SET>$OrderPreClosureQty</SET>" +
    		"<XMLTAG>\"StockPCQty\"</XMLTAG>" +
		"</FIELD>" +

		"<FIELD NAME='ZZ_OrderPreClosureDate' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
		"<USE>Full Uni Date Field</USE>" +
    		"<SET>$OrderPreClosureDate</SET>" +
    		"<XMLTAG>\"StockPreCDate\"</XMLTAG>" +
		"</FIELD>" +

		"<FIELD NAME='ZZ_OrderPreClosureReason' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
		"<SET>$OrderPreClosureReason</SET>" +
    		"<XMLTAG>\"StockPreCReason\"</XMLTAG>" +
		"</FIELD>" +

		"<FIELD NAME='ZZ_Buyercountry' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
   		 "<SET>$COUNTRYOFRESIDENCE</SET>" +
    		"<XMLTAG>\"COUNTRYOFRESIDENCE\"</XMLTAG>" +
		"</FIELD>" +

		"<FIELD NAME='ZZ_PlaceOfSupply' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
    		"<SET>$PLACEOFSUPPLY</SET>" +
    		"<XMLTAG>\"PLACEOFSUPPLY\"</XMLTAG>" +
		"</FIELD>" +

   "<COLLECTION NAME='ZZ_VocuherCollection' ISMODIFY='No' ISFIXED='No' ISINITIALIZE='No' ISOPTION='No' ISINTERNAL='No'>" +
    "<Type>Vouchers   : VoucherType</Type>" +
    "<ChildOf></ChildOf>" +
    "<BelongsTo>Yes</BelongsTo>" +
	"<PARMVAR NAME='fromDate'></PARMVAR>" +
	"<PARMVAR NAME='toDate'></PARMVAR>" +
    "<NativeMethod>MasterID, AlterID, VoucherNumber, Date, VoucherTypeName, Reference,REFERENCEDATE</NativeMethod>" +
    "<NativeMethod>PartyName, PartyGSTIN, BasicBuyerName, ConsigneeGSTIN</NativeMethod>" +
    "<NativeMethod>STATENAME,COUNTRYOFRESIDENCE,CONSIGNEESTATENAME,PLACEOFSUPPLY</NativeMethod>" +
    "<NativeMethod>BasicOrderTerms.*, IsOptional, Iscancelled, IsPostdated</NativeMethod>" +
    "<NATIVEMETHOD> BasicShipDeliveryNote, BasicShippingDate, BasicShipDocumentNo, BasicShippedBy, BasicFinalDestination </NATIVEMETHOD> " +
    "<NATIVEMETHOD> BillofLadingNo, BillofLadingDate, BasicShipVesselNo, BasicDueDateOfPymt, BasicOrderRef </NATIVEMETHOD>" +
    "<NATIVEMETHOD> INVOICEORDERLIST.*, INVOICEDELNOTES.*</NATIVEMETHOD>" +
    "<NativeMethod>Narration, PartyLedgerName, BasicDueDateOfPymt, LedgerName, Amount</NativeMethod>" +
    "<NativeMethod>LedgerEntries.*, InventoryEntries.*,</NativeMethod>" +
    "<NativeMethod>LedgerEntries.BillAllocations.*, InventoryEntries.*AccountingAllocations.*</NativeMethod>" +
    "<NativeMethod>AllLedgerEntries.*,AllInventoryEntries.*</NativeMethod>" +
    "<Method>VoucherTypeID  : $MasterID:VoucherType:$VoucherTypeName</Method>" +
    "<Method>PartyId   : $MasterID:Ledger:$PartyLedgerName</Method>" +
    "<Method>VchPartyParent : $Parent:Ledger:$PartyLedgerName</Method>" +
    "<Method>BuyerAddress  : $$FullListEx:&quot;|&quot;:Address:$Address</Method>" +
    "<Method>ConsigneeAddress : $$FullListEx:&quot;|&quot;:BasicBuyerAddress:$BasicBuyerAddress</Method>" +
    "<Method>TERMSOFDELIVERY : $$FullListEx:&quot;|&quot;:BasicOrderTerms:$BasicOrderTerms</Method>" +
    "<Filters>CompanyFilter, CompanyNameFilter,NextAlterId</Filters>" +
   "</COLLECTION>" +

   "<SYSTEM TYPE='Formulae' NAME='CompanyFilter' ISMODIFY='No' ISFIXED='No' ISINTERNAL='No'></SYSTEM>" +
   "<SYSTEM TYPE='Formulae' NAME='CompanyNameFilter' ISMODIFY='No' ISFIXED='No' ISINTERNAL='No'></SYSTEM>" +
   "<SYSTEM TYPE='Formulae' NAME='NextAlterId' ISMODIFY='No' ISFIXED='No' ISINTERNAL='No'></SYSTEM>" +
		"</TDLMESSAGE>" +
      "</TDL>" +
    "</DESC>" +
  "</BODY></ENVELOPE>";
            // LoadXml parses the whole template on every call. The cost is paid per request, but
            // no shared document is ever mutated.
            XmlDocument xmldoc = new XmlDocument();
            // An XmlException from a malformed template is not caught here. It reaches the catch
            // in get_vochers_xmlRequest, which turns it into null.
            xmldoc.LoadXml(xml);
            return xmldoc;
        }

        /// <summary>
        /// Lists voucher numbers and master ids of vouchers under vchtype dated on or after
        /// least_date. The &gt;= keeps vouchers on that exact day. least_date is formatted as
        /// yyyyMMdd, so its time part is ignored.
        /// </summary>
        public static string get_BFM_vouchernumbers(string company_name, string vchtype, DateTime least_date)
        {
            string str = "<?xml version=\"1.0\" encoding=\"UTF - 8\"?>" +
            "<ENVELOPE>" +
            "<HEADER> " +
            "<VERSION> 1 </VERSION> " +
            "<TALLYREQUEST> Export </TALLYREQUEST> " +
            "<TYPE> COLLECTION </TYPE> " +
            "<ID> BFM_Voucher_numbers </ID> " +
            "</HEADER>" +
            "<BODY>" +
            "<DESC>" +
            "<STATICVARIABLES> " +
            "<SVEXPORTFORMAT>$$SysName: XML </SVEXPORTFORMAT>" +
            "<SVCURRENTCOMPANY TYPE=\"STRING\"> " + NewDetails.format_conversion(company_name) + " </SVCURRENTCOMPANY>" +
            "</STATICVARIABLES>" +
            "<TDL>" +
            "<TDLMESSAGE> " +
            "<COLLECTION NAME = \"BFM_Voucher_numbers\" ISMODIFY = \"No\" ISFIXED = \"No\" ISINITIALIZE = \"Yes\" ISOPTION = \"No\" ISINTERNAL = \"No\">"
            + "<TYPE>Vouchers : VoucherType</TYPE>"
            + "<CHILDOF>&quot;" + vchtype + "&quot;</CHILDOF>"
            + "<NATIVEMETHOD>VoucherNumber,Masterid</NATIVEMETHOD>"
            + "<FILTER> least_date </FILTER>" +
            "</COLLECTION>" +
            "<SYSTEM TYPE = \"FORMULAE\" NAME = \"least_date\"> $date>=$$Date:&quot;" + least_date.ToString("yyyyMMdd") + "&quot; </SYSTEM>" +
            "</TDLMESSAGE>" +
            "</TDL>" +
            "</DESC>" +
            "</BODY>" +
            "</ENVELOPE> ";
            return str;
        }

        /// <summary>
        /// Defines and runs a throwaway report whose After Export event calls TS_reset_log. That
        /// function opens tallyhttp.log for writing and truncates it, but only if the file exists.
        /// The relative path is resolved by Tally, not by this agent. Nothing is exported but the
        /// empty DELETELOG line.
        /// </summary>
        public static string clear_tallyhttp_log()
        {
            return "<?xml version=\"1.0\" encoding=\"UTF - 8\"?>" +
                                    "<ENVELOPE>" +
                                    "<HEADER> " +
                                    "<VERSION> 1 </VERSION> " +
                                    "<TALLYREQUEST> Export </TALLYREQUEST>" +
                                    "<TYPE> Data </TYPE>" +
                                    "<ID> TSReset </ID>" +
                                    "</HEADER>" +
                                    "<BODY>" +
                                    "<DESC>" +
                                    "<STATICVARIABLES>" +
                                    "<SVEXPORTFORMAT>$$SysName: XML </SVEXPORTFORMAT>" +
                                    "</STATICVARIABLES>" +
                                    "<TDL>" +
                                    "<TDLMESSAGE>" +
                                    "<REPORT NAME=\"TSReset\" ISMODIFY=\"No\" ISFIXED=\"No\" ISINITIALIZE=\"No\" ISOPTION=\"No\" ISINTERNAL=\"No\">" +
                                    "<Forms>TSReset</Forms>" +
                                    "<On>After Export:Yes:Call:TS_reset_log</On>" +
                                    "</REPORT>" +
                                    "<FORM NAME=\"TSReset\" ISMODIFY=\"No\" ISFIXED=\"No\" ISINITIALIZE=\"No\" ISOPTION=\"No\" ISINTERNAL=\"No\">" +
                                    "<TopParts>TSReset</TopParts>" +
                                    "</FORM>" +
                                    "<PART NAME=\"TSReset\" ISMODIFY=\"No\" ISFIXED=\"No\" ISINITIALIZE=\"No\" ISOPTION=\"No\" ISINTERNAL=\"No\">" +
                                    "<TopLines>TSReset</TopLines>" +
                                    "</PART>" +
                                    "<LINE NAME=\"TSReset\" ISMODIFY=\"No\" ISFIXED=\"No\" ISINITIALIZE=\"No\" ISOPTION=\"No\" ISINTERNAL=\"No\">" +
                                    "<LeftFields>TSReset</LeftFields>" +
                                    "<XMLTag>\"DELETELOG\"</XMLTag>" +
                                    "</LINE>" +
                                    "<FIELD NAME=\"TSReset\" ISMODIFY=\"No\" ISFIXED=\"No\" ISINITIALIZE=\"No\" ISOPTION=\"No\" ISINTERNAL=\"No\">" +
                                    "<Use>Short Name Field</Use>" +
                                    "</FIELD>" +
                                    "<FUNCTION NAME=\"TS_reset_log\" ISMODIFY=\"No\" ISFIXED=\"No\" ISINITIALIZE=\"No\" ISOPTION=\"No\" ISINTERNAL=\"No\">" +
                                    "<Variables>HttpFile  :String: &quot;tallyhttp.log&quot;</Variables>" +
                                    "<Action>000 : IF : $$IsFileExists:##HttpFile</Action>" +
                                    "<Action>005 :     Open File    : ##HttpFile    : Text         : Write</Action>" +
                                    "<Action>006 : Truncate File</Action>" +
                                    "<Action>020 : End If</Action>" +
                                    "</FUNCTION>" +
                                    "</TDLMESSAGE>" +
                                    "</TDL>" +
                                    "</DESC>" +
                                    "</BODY>" +
                                    "</ENVELOPE>";
        }
        /// <summary>
        /// Works out per-item stock for one godown over a date range. Every method goes through
        /// $$GodownItemValue, which takes the godown name and the GNFROM and GNTO bounds from the
        /// PARMVAR values. Items with no stock in that godown still appear, because the collection
        /// is all stock items.
        /// </summary>
        public static string build_godown_wise_stock(string company_name, string from_date, string to_date,string godown_name)
        {
            return "<?xml version=\"1.0\" encoding=\"UTF - 8\"?>" +
                    "<ENVELOPE>" +
                    "<HEADER> " +
                    "<VERSION> 1 </VERSION> " +
                    "<TALLYREQUEST> Export </TALLYREQUEST> " +
                    "<TYPE> COLLECTION </TYPE> " +
                    "<ID> _TISGDStock </ID> " +
                    "</HEADER>" +
                    "<BODY>" +
                    "<DESC> " +
                    "<STATICVARIABLES> " +
                    "<SVEXPORTFORMAT>$$SysName: XML </SVEXPORTFORMAT>" +
                    "<SVCURRENTCOMPANY TYPE=\"STRING\"> " + NewDetails.format_conversion(company_name) + " </SVCURRENTCOMPANY>" +
                    "</STATICVARIABLES>" +
                    "<TDL>" +
                    "<TDLMESSAGE> " +
                    "<COLLECTION NAME = \"_TISGDStock\" ISMODIFY = \"No\" ISFIXED = \"No\" ISINITIALIZE = \"Yes\" ISOPTION = \"No\" ISINTERNAL = \"No\">" +
                    "<PARMVAR>GName:String:&quot;" + NewDetails.format_conversion(godown_name) + "&quot;</PARMVAR>" +
                    "<PARMVAR>GNFROM:Date:&quot;" + from_date + "&quot;</PARMVAR>" +
                    "<PARMVAR>GNTO  :Date:&quot;" + to_date + "&quot;</PARMVAR>" +
                    "<TYPE>StockItem</TYPE>" +
                    "<METHOD>GDNITEM   : $Name</METHOD>" +
                    "<METHOD>GDNITEMID  : $MasterID</METHOD>" +
                    "<METHOD>GDNUOM   : $BaseUnits</METHOD>" +
                    "<METHOD>GDNNAME   : ##GName</METHOD>" +
                    "<METHOD>GDNOPENING  : $$Number:$$GodownItemValue:##GName:$Name:$$FromValue:##GNFROM:$$ToValue:##GNTO:$OpeningBalance</METHOD>" +
                    "<METHOD>GDNOPVALUE  : $$GodownItemValue:##GName:$Name:$$FromValue:##GNFROM:$$ToValue:##GNTO:$Openingvalue</METHOD>" +
                    "<METHOD>GDNCLOSING  : $$Number:$$GodownItemValue:##GName:$Name:$$FromValue:##GNFROM:$$ToValue:##GNTO:$ClosingBalance</METHOD>" +
                    "<METHOD>GDNCVALUE  : $$GodownItemValue:##GName:$Name:$$FromValue:##GNFROM:$$ToValue:##GNTO:$Closingvalue</METHOD>" +
                    "<METHOD>GMASTERID  : $MasterId:Godown:##GName</METHOD>" +
                    "</COLLECTION></TDLMESSAGE></TDL></DESC></BODY></ENVELOPE> ";
        }
    }
}
