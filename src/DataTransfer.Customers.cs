/*
 * Imports ledger masters and ledger groups from the accounting source into the local SQLite store
 * through the shared d_db helper. The XML path requests every ledger over HTTP and clears the
 * ledger, ledger GST and voucher balance tables. Then, inside one transaction, it inserts each
 * ledger with its state-wise GST rates, its bill allocations with computed due dates, an optional
 * on-account balance row and a JSON list of bank details, and finally copies ledger names and
 * groups onto pending orders. The ODBC path reads groups over the ODBC connection and updates
 * tb_groups rows by master id. Both methods share _mColumns as the scratch row, report progress
 * through setup_progress, log through error, and set cont to 1 on success or 0 on an exception.
 */
using MetroFramework;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data.Odbc;
using System.Data.SQLite;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;

namespace SolveVan
{
    internal partial class DataTransfer
    {
        /// <summary>
        /// Fetches every ledger as XML and rebuilds the local ledger data from the reply. request
        /// is passed to UseWebRequest and appears in the log when the reply is not an ENVELOPE; at
        /// is stored as text in NewDetails.at. Any exception anywhere in the body is logged, calls
        /// d_db.rollback and sets cont to 0, so a single malformed ledger node ends the whole batch
        /// rather than just that ledger.
        /// </summary>
        private void get_customer_xml(String request, int at)
        {
            // forceloaded is never set to true in this method, so the table clearing further down
            // runs on every call.
            Boolean forceloaded = false;
            // party_ids is cleared first, so it only holds master ids seen in this run.
            party_ids.Clear();
            NewDetails.at = at.ToString();

            addCompany.bg_cpy_add.ReportProgress(0);

            JObject delete_params = new JObject();
            delete_params[Variables.type] = formatValues("Ledger");

            // lid keeps the last positive ledger insert id and decides which message is logged
            // after the loop; fid takes each insert or update result in turn.
            int lid = 0, fid = 0;
            ledger_max_alter = "0";
            string opening_balance = "0";
            string orderno = string.Empty;

            try
            {
                // When the ledger table has rows, the highest alter id is read first; it is set
                // back to "0" once the tables are cleared below.
                if (d_db.has_rows(Variables.tb_ledger))
                {
                    ledger_max_alter = d_db.find_aggregate(Variables.tb_ledger, Variables.alter_id, Variables.int_, Variables.ag_max, null, "AND");
                }

                List<string> table_columns = new List<string>();
                // setup_pragma fills table_columns with the ledger table's current columns, which
                // the upgrade loop checks before adding any.
                setup_pragma(table_columns, Variables.tb_ledger);

                CompanyUpdates update = new CompanyUpdates();
                //To update the existing client sqlite db
                List<Queries> queries = update.ledger_quries;
                foreach (Queries query in queries)
                {
                    // Each upgrade query runs only when its column is absent; if no columns were
                    // found at all, none of them runs.
                    if (table_columns.Count() > 0 && !is_existing(table_columns, query.column))
                    {
                        d_db.execute_non_query(query.query);
                    }
                }

                // The request covers the current company and the period bounded by parse_bfrom and
                // parse_bto.
                String guid_request = TallyXmlRequest.build_ledger_number_request(company, parse_bfrom, parse_bto, "0");
                String guid_response = UseWebRequest(request, guid_request, false);
                // An empty reply, or one that does not start with '<', skips the whole import:
                // nothing is cleared, logged or committed, and cont is left as it was.
                if (guid_response != "" && guid_response.StartsWith("<"))
                {
                    guid_response = guid_response.Contains("UDF:") ? guid_response.Replace("UDF:", "") : guid_response;
                    string _tallytunes = "";
                    guid_response = Regex.Replace(guid_response, _tallytunes,
                        string.Empty,
                        RegexOptions.Compiled);
                    XmlDocument guids = new XmlDocument();
                    // With no resolver, loading fetches no DTDs or other external resources the
                    // reply may reference; the same applies to the second document below.
                    guids.XmlResolver = null;
                    guids.LoadXml(guid_response);
                    if (guids.FirstChild.Name == "ENVELOPE")
                    {
                        // The DATA element's inner markup is reparsed as its own document, so it
                        // must have a single top element; each child of that element is one
                        // ledger.
                        string _extracted = guids["ENVELOPE"]["BODY"]["DATA"].InnerXml;
                        XmlDocument _newXML = new XmlDocument();
                        _newXML.XmlResolver = null;
                        _newXML.LoadXml(_extracted);

                        XmlElement root = _newXML.DocumentElement;
                        int number_of_vouchers = root.ChildNodes.Count;
                        // The ledger table, the Ledger-type rows removed through defult_del_gst
                        // and the voucher balance table are cleared before any insert, so the
                        // stored ledgers come only from this reply.
                        if (!forceloaded)
                        {
                            d_db.delete(Variables.tb_ledger);
                            d_db.delete_values(defult_del_gst, delete_params);
                            //reset bill allocation table
                            d_db.delete(Variables.tb_voucher_bal);
                            ledger_max_alter = "0";
                        }
                        // A reply with no ledger children still clears the tables above, but opens
                        // no transaction and logs nothing.
                        if (number_of_vouchers > 0)
                        {
                            // One transaction covers every insert, update and delete for all
                            // ledgers; it is committed after the loop or rolled back in the catch.
                            d_db.begin_transaction();
                            for (int i = 0; i < number_of_vouchers; i++)
                            {
                                // _mColumns is shared scratch state, cleared before each row it
                                // builds; the GST, bill and on-account sections each clear it
                                // again before reuse.
                                _mColumns.Clear();
                                XmlNode node = root.ChildNodes[i];

                                // The primary group is also kept in a local for the on-account
                                // test further down, which looks for "SUNDRY" in it.
                                string primary_group = formatValues(read_from_xml_text(node, "_PRIMARYGROUP"));

                                _mColumns.Add(Variables.customer_name, formatValues(read_from_xml_text(node, "LED_NAME")));
                                _mColumns.Add(Variables.alias_name, formatValues(read_from_xml_text(node, "LED_ALIAS")));
                                _mColumns.Add(Variables.cus_group, formatValues(read_from_xml_text(node, "PARENT")));
                                _mColumns.Add(Variables.parent, formatValues(read_from_xml_text(node, "PARENT")));
                                _mColumns.Add(Variables.parent_id, formatValues(read_from_xml_text(node, "PARENT_ID")));
                                _mColumns.Add(Variables.primary_group, formatValues(read_from_xml_text(node, "_PRIMARYGROUP")));
                                _mColumns.Add(Variables.primary_group_id, formatValues(read_from_xml_text(node, "PRIMARY_MASTERID")));
                                _mColumns.Add(Variables.contact_person, formatValues(read_from_xml_text(node, "LEDGERCONTACT")));
                                _mColumns.Add(Variables.p_hierarchy, formatValues(read_from_xml_text(node, "PARENT")));
                                _mColumns.Add(Variables.price_list, formatValues(read_from_xml_text(node, "PRICELEVEL")));

                                _mColumns.Add(Variables.address, formatValues(read_from_xml_text(node, "LED_ADDRESS")));
                                _mColumns.Add(Variables.guid, formatValues(guid));

                                _mColumns.Add(Variables.last_trans_date, formatValues(read_from_xml_date(node, "LASTVOUCHERDATE", "yyyyMMdd")));
                                _mColumns.Add(Variables.state_code, formatValues(read_from_xml_text(node, "LEDSTATECODE")));
                                _mColumns.Add(Variables.country, formatValues(read_from_xml_text(node, "COUNTRYNAME")));
                                // Every amount field goes through remove_multi_currency before it
                                // is stored.
                                _mColumns.Add(Variables.overdue, formatValues(NewDetails.remove_multi_currency(read_from_xml_text(node, "OVERDUEBILLS"))));
                                _mColumns.Add(Variables.credit_days, formatValues(read_from_xml_text(node, "BILLCREDITPERIOD")));
                                _mColumns.Add(Variables.closing_balance, formatValues(NewDetails.remove_multi_currency(read_from_xml_text(node, "CLOSINGBALANCE"))));
                                opening_balance = NewDetails.remove_multi_currency(read_from_xml_text(node, "OPENINGBALANCE"));
                                _mColumns.Add(Variables.opening_balance, formatValues(opening_balance));
                                _mColumns.Add(Variables.debit_turnover, formatValues(NewDetails.remove_multi_currency(read_from_xml_text(node, "DEBITTOTALS"))));
                                _mColumns.Add(Variables.credit_turnover, formatValues(NewDetails.remove_multi_currency(read_from_xml_text(node, "CREDITTOTALS"))));
                                _mColumns.Add(Variables.credit_limit, formatValues(NewDetails.remove_multi_currency(read_from_xml_text(node, "CREDITLIMIT"))));
                                string is_billwise_on = formatValues(read_from_xml_bool_int(node, "ISBILLWISEON"));
                                _mColumns.Add(Variables.is_billwise_on, is_billwise_on);
                                _mColumns.Add(Variables.tax_type, formatValues(read_from_xml_text(node, "TAXTYPE")));
                                _mColumns.Add(Variables.head_of_gst, formatValues(read_from_xml_text(node, "GSTDUTYHEAD")));
                                _mColumns.Add(Variables.gst_tax, formatValues(read_from_xml_text(node, "RATEOFTAXCALCULATION")));
                                // A rounding method of "Not Applicable" is stored as an empty
                                // string, and the appropriate-for value below is treated the same
                                // way.
                                string rounding_method = unicodeReplace(read_from_xml_text(node, "ROUNDINGMETHOD"));
                                if (rounding_method == "Not Applicable")
                                {
                                    rounding_method = "";
                                }

                                _mColumns.Add(Variables.rounding_method, formatValues(rounding_method));
                                _mColumns.Add(Variables.rounding_limit, formatValues(read_from_xml_text(node, "ROUNDINGLIMIT")));
                                _mColumns.Add(Variables.vat_dealer_nature, formatValues(read_from_xml_text(node, "VATDEALERNATURE")));
                                string ledger_appropriate = unicodeReplace(read_from_xml_text(node, "APPROPRIATEFOR"));
                                if (ledger_appropriate == "Not Applicable")
                                {
                                    ledger_appropriate = "";
                                }
                                _mColumns.Add(Variables.appropriate_for, formatValues(ledger_appropriate));
                                _mColumns.Add(Variables.gst_appropriate, formatValues(read_from_xml_text(node, "GSTAPPROPRIATETO")));
                                _mColumns.Add(Variables.gst_alloc_type, formatValues(read_from_xml_text(node, "GSTTYPEOFSUPPLY")));

                                _mColumns.Add(Variables.bank_ifs_code, formatValues(read_from_xml_text(node, "IFSCODE")));
                                _mColumns.Add(Variables.bank_acc_no, formatValues(read_from_xml_text(node, "BANKDETAILS")));
                                _mColumns.Add(Variables.bank_branch, formatValues(read_from_xml_text(node, "BANKBRANCHNAME")));
                                _mColumns.Add(Variables.bank_holder_name, formatValues(read_from_xml_text(node, "BANKACCHOLDERNAME")));
                                _mColumns.Add(Variables.email, formatValues(read_from_xml_text(node, "EMAIL")));
                                _mColumns.Add(Variables.cc, formatValues(read_from_xml_text(node, "EMAILCC")));
                                _mColumns.Add(Variables.mobile_no, formatValues(read_from_xml_text(node, "LEDGERMOBILE")));
                                _mColumns.Add(Variables.gst_no, formatValues(read_from_xml_text(node, "PARTYGSTIN")));
                                _mColumns.Add(Variables.ledger_pan, formatValues(read_from_xml_text(node, "INCOMETAXNUMBER")));
                                _mColumns.Add(Variables.add_state, formatValues(read_from_xml_text(node, "LEDSTATENAME")));
                                _mColumns.Add(Variables.pincode, formatValues(read_from_xml_text(node, "PINCODE")));
                                _mColumns.Add(Variables.phone_no, formatValues(read_from_xml_text(node, "LEDGERPHONE")));
                                // The on-account value is read here but only used in the
                                // on-account section after the bill allocations.
                                string on_account_value = NewDetails.remove_multi_currency(read_from_xml_text(node, "ONACCOUNTVALUE"));


                                string master_id = read_from_xml_text(node, "MASTERID");
                                master_id.ToString();
                                // A master id is recorded in party_ids only when a local database
                                // exists, and only once per run.
                                if (local_db_exists && !party_ids.Contains(master_id))
                                {
                                    party_ids.Add(master_id);
                                }
                                _mColumns.Add(Variables.master_id, formatValues(master_id));
                                _mColumns.Add(Variables.alter_id, formatValues(read_from_xml_text(node, "ALTERID")));

                                // delete_params1 starts as a filter on this ledger's master id
                                // alone. type and under are added around each delete and removed
                                // right after, so when the bank details update reuses it, it again
                                // filters on the master id only.
                                JObject delete_params1 = new JObject();
                                delete_params1[Variables.master_id] = formatValues(master_id);
                                // If a row with this master id is still present, it and its
                                // Ledger-type GST rows are deleted so the insert below does not
                                // duplicate it.
                                if (d_db.get_where(Variables.tb_ledger, delete_params1))
                                {
                                    d_db.delete_values("DELETE FROM " + Variables.tb_ledger + " WHERE ? ", delete_params1);
                                    delete_params1[Variables.type] = formatValues("Ledger");
                                    d_db.delete_values("DELETE FROM " + Variables.tb_gst_details + " WHERE ? ", delete_params1);
                                    delete_params1.Remove(Variables.type);
                                }
                                //reset bill allocation table
                                delete_params1[Variables.under] = formatValues("Ledger");
                                // Bill rows for this master id under "Ledger" are deleted whether
                                // or not a ledger row existed, so a rerun does not stack
                                // allocations.
                                d_db.delete_values("DELETE FROM " + Variables.tb_voucher_bills + " WHERE ? ", delete_params1);
                                delete_params1.Remove(Variables.under);
                                _mColumns.Add(Variables.c_time, formatValues(DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss")));
                                // A positive return counts as success. Otherwise the error is
                                // logged, the GST, bill, on-account and bank steps for this ledger
                                // are skipped, and the loop moves on.
                                fid = d_db.insert(Variables.tb_ledger, _mColumns);
                                if (fid > 0)
                                {
                                    lid = fid;

                                    // Each GSTDETAILS.LIST gives an applicable-from date and an
                                    // HSN code. Each of its STATEWISEDETAILS.LIST children becomes
                                    // one tb_gst_details row that carries those values plus that
                                    // state's rates.
                                    if (node.SelectSingleNode("GSTDETAILS.LIST") != null && node.SelectSingleNode("GSTDETAILS.LIST").HasChildNodes)
                                    {

                                        XmlNodeList daywisegst = node.SelectNodes("GSTDETAILS.LIST");
                                        if (daywisegst.Count > 0)
                                        {
                                            foreach (XmlNode tallygst in daywisegst)
                                            {
                                                string basedon = read_from_xml_date(tallygst, "APPLICABLEFROM", "yyyyMMdd");
                                                string hsncode = read_from_xml_text(tallygst, "HSNCODE");

                                                if (tallygst.SelectSingleNode("STATEWISEDETAILS.LIST") != null && tallygst.SelectSingleNode("STATEWISEDETAILS.LIST").HasChildNodes)
                                                {
                                                    XmlNodeList ratedetails = tallygst.SelectNodes("STATEWISEDETAILS.LIST");
                                                    foreach (XmlNode ledcess in ratedetails)
                                                    {
                                                        string state = read_from_xml_text(ledcess, "STATENAME");
                                                        _mColumns.Clear();

                                                        if (ledcess.SelectSingleNode("RATEDETAILS.LIST") != null && ledcess.SelectSingleNode("RATEDETAILS.LIST").HasChildNodes)
                                                        {
                                                            XmlNodeList rate = ledcess.SelectNodes("RATEDETAILS.LIST");
                                                            foreach (XmlNode ledrate in rate)
                                                            {
                                                                string dutyhead = read_from_xml_text(ledrate, "GSTRATEDUTYHEAD");
                                                                string rates = read_from_xml_text(ledrate, "GSTRATE");
                                                                // Only the five listed duty heads are stored, each
                                                                // in its own column, and any other head is ignored.
                                                                // For example, rate entries of Central Tax 9 and
                                                                // State Tax 9 give a row with cgst 9 and sgst 9 and
                                                                // no igst entry.
                                                                switch (dutyhead)
                                                                {
                                                                    case "Central Tax":
                                                                        _mColumns.Add(Variables.cgst, formatValues(rates));
                                                                        break;
                                                                    case "State Tax":
                                                                        _mColumns.Add(Variables.sgst, formatValues(rates));
                                                                        break;
                                                                    case "Integrated Tax":
                                                                        _mColumns.Add(Variables.igst, formatValues(rates));
                                                                        break;
                                                                    case "Cess":
                                                                        _mColumns.Add(Variables.cess, formatValues(rates));
                                                                        break;
                                                                    case "Cess on Qty":
                                                                        _mColumns.Add(Variables.cess_qty, formatValues(rates));
                                                                        break;
                                                                }
                                                            }
                                                        }
                                                        // A state with no RATEDETAILS.LIST children still
                                                        // gets a row, with state, HSN and taxability fields
                                                        // but no rate columns.
                                                        _mColumns.Add(Variables.state, formatValues(state));
                                                        _mColumns.Add(Variables.hsn_code, formatValues(hsncode));
                                                        _mColumns.Add(Variables.hsn_desc, formatValues(read_from_xml_text(tallygst, "HSN")));
                                                        _mColumns.Add(Variables.taxability, formatValues(read_from_xml_text(tallygst, "TAXABILITY")));
                                                        _mColumns.Add(Variables.is_non_gst, formatValues(read_from_xml_bool_int(tallygst, "ISNONGSTGOODS")));
                                                        _mColumns.Add(Variables.gst_nature, formatValues(read_from_xml_text(tallygst, "GSTNATUREOFTRANSACTION")));
                                                        _mColumns.Add(Variables.from_date, formatValues(basedon));

                                                        _mColumns.Add(Variables.master_id, formatValues(master_id));
                                                        _mColumns.Add(Variables.type, formatValues("Ledger"));
                                                        _mColumns.Add(Variables.c_time, formatValues(DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss")));
                                                        fid = d_db.insert(Variables.tb_gst_details, _mColumns);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                   

                                    // bill_total sums the opening amounts of this ledger's bill
                                    // allocations, so the on-account row can take what is left of
                                    // the opening balance.
                                    double bill_total = 0.0;
                                    if (node.SelectSingleNode("BILLALLOCATIONS.LIST") != null && node.SelectSingleNode("BILLALLOCATIONS.LIST").HasChildNodes)
                                    {
                                        XmlNodeList billnodes = node.SelectNodes("BILLALLOCATIONS.LIST");
                                        if (billnodes.Count > 0)
                                        {
                                            foreach (XmlNode bill_alloc in billnodes)
                                            {
                                                _mColumns.Clear(); string bl_amt = NewDetails.remove_multi_currency(read_from_xml_text(bill_alloc, "OPENINGBALANCE"));
                                                double bl_amt_ = Convert.ToDouble(bl_amt);
                                                bill_total += bl_amt_;
                                                _mColumns.Add(Variables.bill_no, formatValues(read_from_xml_text(bill_alloc, "NAME")));
                                                _mColumns.Add(Variables.bill_date, formatValues(read_from_xml_date(bill_alloc, "BILLDATE", "yyyyMMdd")));
                                                // Every imported allocation is stored as a New Ref
                                                // bill against this ledger's master id.
                                                _mColumns.Add(Variables.bill_type, formatValues("New Ref"));
                                                _mColumns.Add(Variables.party_id, formatValues(master_id));
                                                _mColumns.Add(Variables.amt, formatValues(bl_amt));
                                                // BILLCREDITPERIOD holds either a count with a unit,
                                                // which is added to the bill date, or a date of its
                                                // own. When it is empty, the due date is the bill
                                                // date itself.
                                                orderno = read_from_xml_text(bill_alloc, "BILLCREDITPERIOD");
                                                if (orderno != "")
                                                {
                                                    // Unit counts are added to the parsed bill date: "30
                                                    // Days" adds 30 days, "2 Weeks" adds 14 days, "3
                                                    // Months" adds three calendar months and "1 Years"
                                                    // adds one year. ParseExact with "yyyy-MM-dd" needs
                                                    // read_from_xml_date to return that shape and throws
                                                    // otherwise; Convert.ToInt32 throws if the text left
                                                    // after removing the unit is not an integer.
                                                    if (orderno.Contains("Days"))
                                                    {
                                                        orderno = orderno.Replace(" Days", "");
                                                        DateTime date = DateTime.ParseExact(read_from_xml_date(bill_alloc, "BILLDATE", "yyyyMMdd"), "yyyy-MM-dd", CultureInfo.InvariantCulture);
                                                        date = date.AddDays(Convert.ToInt32(orderno));
                                                        _mColumns.Add(Variables.due_date, formatValues(date.ToString("yyyy-MM-dd")));
                                                    }
                                                    else if (orderno.Contains("Weeks"))
                                                    {
                                                        orderno = orderno.Replace(" Weeks", "");
                                                        DateTime date = DateTime.ParseExact(read_from_xml_date(bill_alloc, "BILLDATE", "yyyyMMdd"), "yyyy-MM-dd", CultureInfo.InvariantCulture);
                                                        date = date.AddDays(Convert.ToInt32(orderno) * 7);
                                                        _mColumns.Add(Variables.due_date, formatValues(date.ToString("yyyy-MM-dd")));
                                                    }
                                                    else if (orderno.Contains("Months"))
                                                    {
                                                        orderno = orderno.Replace(" Months", "");
                                                        DateTime date = DateTime.ParseExact(read_from_xml_date(bill_alloc, "BILLDATE", "yyyyMMdd"), "yyyy-MM-dd", CultureInfo.InvariantCulture);
                                                        date = date.AddMonths(Convert.ToInt32(orderno));
                                                        _mColumns.Add(Variables.due_date, formatValues(date.ToString("yyyy-MM-dd")));
                                                    }
                                                    else if (orderno.Contains("Years"))
                                                    {
                                                        orderno = orderno.Replace(" Years", "");
                                                        DateTime date = DateTime.ParseExact(read_from_xml_date(bill_alloc, "BILLDATE", "yyyyMMdd"), "yyyy-MM-dd", CultureInfo.InvariantCulture);
                                                        date = date.AddYears(Convert.ToInt32(orderno));
                                                        _mColumns.Add(Variables.due_date, formatValues(date.ToString("yyyy-MM-dd")));
                                                    }
                                                    else
                                                    {
                                                        // Otherwise the value is taken as a date. The first
                                                        // symbol get_symbols reports, unless it is already
                                                        // '-', is replaced by '-'. Whether the split then
                                                        // yields two parts picks the two-digit-year or the
                                                        // four-digit-year day-month-year format. The date
                                                        // itself is read again from the raw BILLCREDITPERIOD
                                                        // node, so the normalized orderno only drives that
                                                        // choice.
                                                        string symbols = NewDetails.get_symbols(orderno);
                                                        symbols = symbols != "" ? symbols.Substring(0, 1) : symbols;
                                                        if (symbols != "" && symbols != "-" && orderno.Contains(symbols))
                                                        {
                                                            orderno = orderno.Replace(symbols, "-");
                                                        }
                                                        if (NewDetails.split(orderno, '-', 2).Length == 2)
                                                        {
                                                            _mColumns.Add(Variables.due_date, formatValues(read_from_xml_date(bill_alloc, "BILLCREDITPERIOD", "d-MMM-yy")));
                                                        }
                                                        else
                                                        {
                                                            _mColumns.Add(Variables.due_date, formatValues(read_from_xml_date(bill_alloc, "BILLCREDITPERIOD", "d-MMM-yyyy")));
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    _mColumns.Add(Variables.due_date, formatValues(read_from_xml_date(bill_alloc, "BILLDATE", "yyyyMMdd")));
                                                }
                                                _mColumns.Add(Variables.master_id, formatValues(master_id));
                                                // Bill rows carry an empty alter id.
                                                _mColumns.Add(Variables.alter_id, formatValues(""));
                                                _mColumns.Add(Variables.under, formatValues("Ledger"));
                                                _mColumns.Add(Variables.c_time, formatValues(DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss")));
                                                fid = d_db.insert(Variables.tb_voucher_bills, _mColumns);
                                            }
                                        }
                                    }

                                    //Onaccount Entry for opening balance
                                    _mColumns.Clear();
                                    // An on-account row is considered only for bill-wise ledgers
                                    // whose primary group contains SUNDRY in any letter case. It
                                    // also needs the on-account value to parse to a non-zero
                                    // decimal; decimal.Parse throws on non-blank text that is not
                                    // a number.
                                    if (is_billwise_on.Contains("1") && primary_group.ToUpper().Contains("SUNDRY"))
                                    {
                                        decimal on_account_inv_bal;
                                        on_account_inv_bal = 0;
                                        if (!string.IsNullOrWhiteSpace(on_account_value))
                                            on_account_inv_bal = decimal.Parse(on_account_value);
                                        if (on_account_inv_bal != 0)
                                        {
                                            opening_balance = NewDetails.remove_multi_currency(opening_balance);
                                            double oa_total = Convert.ToDouble(opening_balance);
                                            // The on-account amount is the opening balance minus
                                            // the bill total. For example, an opening balance of
                                            // 1000 with bills of 300 and 200 gives 500. A result
                                            // of exactly 0 inserts nothing.
                                            oa_total = oa_total + (bill_total * -1);
                                            _mColumns.Add(Variables.bill_no, formatValues("Opening Balance"));
                                            _mColumns.Add(Variables.bill_date, formatValues(""));
                                            _mColumns.Add(Variables.bill_type, formatValues("On Account"));
                                            _mColumns.Add(Variables.party_id, formatValues(master_id));
                                            _mColumns.Add(Variables.amt, formatValues(oa_total.ToString()));
                                            _mColumns.Add(Variables.due_date, formatValues(""));
                                            _mColumns.Add(Variables.master_id, formatValues(master_id));
                                            _mColumns.Add(Variables.alter_id, formatValues(""));
                                            _mColumns.Add(Variables.under, formatValues("Ledger"));
                                            _mColumns.Add(Variables.c_time, formatValues(DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss")));
                                            if (oa_total != 0)
                                                fid = d_db.insert(Variables.tb_voucher_bills, _mColumns);
                                        }
                                    }

                                    //Cheque Details
                                    if (node.SelectSingleNode("PAYMENTDETAILS.LIST") != null && node.SelectSingleNode("PAYMENTDETAILS.LIST").HasChildNodes)
                                    {

                                        XmlNodeList cheque_details = node.SelectNodes("PAYMENTDETAILS.LIST");
                                        if (cheque_details.Count > 0)
                                        {
                                            _mColumns.Clear();
                                            JArray bank_outer_node = new JArray();
                                            var array_bank = "";
                                            // Each payment detail becomes a JSON object and is
                                            // kept only when its account number is non-empty. The
                                            // array, which is "[]" when none are kept, is written
                                            // to this ledger's bank info column.
                                            foreach (XmlNode bank_details in cheque_details)
                                            {
                                                JObject bank_inner_node = new JObject();
                                                bank_inner_node["bank_name"] = read_from_xml_text(bank_details, "BANKNAME");
                                                bank_inner_node["account_number"] = read_from_xml_text(bank_details, "ACCOUNTNUMBER");
                                                bank_inner_node["ifscode"] = read_from_xml_text(bank_details, "IFSCODE");
                                                bank_inner_node["favouring"] = read_from_xml_text(bank_details, "PAYMENTFAVOURING");
                                                bank_inner_node["swiftcode"] = read_from_xml_text(bank_details, "SWIFTCODE");
                                                bank_inner_node["isdefault"] = read_from_xml_text(bank_details, "SETASDEFAULT");
                                                bank_inner_node["transactionname"] = read_from_xml_text(bank_details, "TRANSACTIONNAME");
                                                if (!String.IsNullOrEmpty(((object)bank_inner_node["account_number"]).ToString()))
                                                {
                                                    bank_outer_node.Add(bank_inner_node);
                                                }
                                            }

                                            array_bank = JsonConvert.SerializeObject(bank_outer_node);
                                            _mColumns.Add(Variables.bank_info, formatValues(array_bank));
                                            // The update uses delete_params1, which at this point
                                            // filters on this ledger's master id only.
                                            fid = d_db.update(Variables.tb_ledger, _mColumns, delete_params1);
                                        }
                                    }
                                }
                                else { error("Logical error found while inserting ledger entries " + master_id, company); }
                                // Progress counts ledgers processed, so the last node reports
                                // number_of_vouchers out of number_of_vouchers.
                                setup_progress(i + 1, number_of_vouchers);
                            }
                            d_db.commit();
                            // cont becomes 1 only if at least one ledger insert succeeded; if none
                            // did, the commit still happens, the failure message is logged and
                            // cont keeps its previous value.
                            if (lid > 0)
                            {
                                cont = 1;
                                error(company + " Ledger Inserted", company);
                            }
                            else
                            {
                                error(company + " Ledger details are not inserted", company);
                            }
                            // After the commit, every pending order whose party id equals a stored
                            // ledger's master id gets that ledger's current name and group copied
                            // onto it.
                            string val = "SELECT " + Variables.customer_name + ", " + Variables.cus_group + ", " + Variables.master_id + " FROM " +
                            Variables.tb_ledger;
                            var reader = d_db.execute_query(val, null, null);

                            if (reader.HasRows)
                            {
                                while (reader.Read())
                                {
                                    _mColumns.Clear();
                                    _mColumns.Add(Variables.name, formatValues(reader[Variables.customer_name].ToString()));
                                    _mColumns.Add(Variables.cus_group, formatValues(reader[Variables.cus_group].ToString()));
                                    JObject delete_params2 = new JObject();
                                    delete_params2[Variables.party_id] = formatValues(reader[Variables.master_id].ToString());
                                    d_db.update(Variables.tb_pending_order, _mColumns, delete_params2);
                                }
                            }
                            reader.Close();
                        }
                    }
                    else
                    {
                        // This branch runs only when the reply parsed but its first node is not
                        // named ENVELOPE; the tables are left untouched in that case.
                        error("Unable to the " + request + " response from tally", company);
                    }

                }
            }
            catch(Exception end){
                error("ERROR AT LEDGER FETCHING " + end.ToString(), company);
                d_db.rollback();
                cont=0;
            }
        }

        /// <summary>
        /// Refreshes the stored ledger groups from the ODBC source, writing each returned group row
        /// to tb_groups by its master id through d_db.update inside one transaction. at is stored
        /// as text in NewDetails.at. Success sets cont to 1. An exception sets cont to 0, is
        /// logged, calls d_db.rollback and closes the connection.
        /// </summary>
        private void get_customer_group_odbc(String request, int at)
        {
            NewDetails.at = at.ToString();
            addCompany.bg_cpy_add.ReportProgress(0);
            try
            {
                int gid = 0, fid = 0;
                _mTallyCon.Open();
                //Load the databale with tally group infos
                OdbcCommand command = _mTallyCon.CreateCommand();
                // The select lists the group fields plus three lookups through related groups: the
                // parent's master id, the primary group's master id and the primary group's
                // reserved name. query_builder receives this text, which ends in FROM, together
                // with the company and "Groups".
                string query = "select $name,$Onlyalias,$parent,$masterid,$Alterid,$_primarygroup,$Parenthierarchy,$depth,$isdeemedpositive,$Masterid:groups:$Parent as parent_id,$Masterid:Groups:$_Primarygroup as primary_id,$Reservedname:Groups:$_PrimaryGroup as reserved_name FROM ";

                query = NewDetails.query_builder(query, company, "Groups");

                command.CommandText = query;
                OdbcDataReader reader = command.ExecuteReader();
                if (reader.HasRows)
                {
                    // fields is set from this reader before any row is read. setOdbcValues then
                    // reads each column by the expression it was selected with, such as
                    // "$Masterid:groups:$Parent", rather than by its alias.
                    fields = find_fields(reader);
                    d_db.begin_transaction();
                    // i counts rows for progress and is compared against rows, which is taken from
                    // the reader's RecordsAffected.
                    int i = 0, rows = reader.RecordsAffected;
                    while (reader.Read())
                    {
                        i++;
                        _mColumns.Clear();
                        _mColumns.Add(Variables.name, formatValues(setOdbcValues(reader, "$Name")));
                        _mColumns.Add(Variables.parent, formatValues(setOdbcValues(reader, "$Parent")));
                        _mColumns.Add(Variables.alias_name, formatValues(setOdbcValues(reader, "$Onlyalias")));
                        _mColumns.Add(Variables.parent_id, formatValues(setOdbcValues(reader, "$Masterid:groups:$Parent")));
                        _mColumns.Add(Variables.p_hierarchy, formatValues(setOdbcValues(reader, "$Parenthierarchy")));
                        _mColumns.Add(Variables.primary_group, formatValues(setOdbcValues(reader, "$_primarygroup")));
                        _mColumns.Add(Variables.primary_id, formatValues(setOdbcValues(reader, "$Masterid:Groups:$_Primarygroup")));
                        _mColumns.Add(Variables.reserved_name, formatValues(setOdbcValues(reader, "$Reservedname:Groups:$_PrimaryGroup")));
                        _mColumns.Add(Variables.isdeemedpositive, formatValues(setOdbcValues(reader, "$isdeemedpositive")));
                        _mColumns.Add(Variables.depth, formatValues(setOdbcValues(reader, "$depth")));
                        _mColumns.Add(Variables.c_time, formatValues(DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss")));
                        JObject delete_params = new JObject();
                        delete_params[Variables.master_id] = formatValues(setOdbcValues(reader, "$MasterId"));
                        // Each group is written with update keyed on master id, not with insert; a
                        // non-positive result is logged and the loop goes on to the next row.
                        fid = d_db.update(Variables.tb_groups, _mColumns, delete_params);
                        if (fid > 0)
                        {
                            gid = fid;
                        }
                        else
                        {
                            error("Logical error found while inserting ledger group", company);
                        }
                        setup_progress(i, rows);
                    }
                    d_db.commit();
                }
                // On the normal path, the reader, command and connection are closed only after the
                // commit.
                reader.Close();
                command.Dispose();
                _mTallyCon.Close();
                // gid stays 0 when the result set is empty or no update returned a positive value.
                // Both cases log the connection-failure message and leave cont unchanged.
                if (gid > 0)
                {
                    cont = 1;
                    error( company + " Ledger Group Updated", company);
                }
                else
                {
                    error("Tally conncection failed while performing Import L Group", company);
                }
            }
            catch (Exception e)
            {
                // The catch covers failures while opening the connection, running the query and
                // writing rows, and it closes the connection so the next call can open it again.
                cont=0;
                error("ERROR AT LEDGER GROUP " + e.ToString(), company);
                d_db.rollback();
                _mTallyCon.Close();
            }
            
        }
    }
}
