/*
 * Copies ledger groups and stock items from a remote accounting source into the local SQLite store
 * held by d_db. The group routine sends a built request, parses the XML envelope, and rebuilds the
 * groups table and the group GST rows in one transaction. It also clears ledger data when any
 * group's alter id has moved past the stored maximum. The item routine reads changed stock items
 * over ODBC, updates the matching local item and voucher-item rows, loads item tax rates, and then
 * copies item names and groups onto pending orders. Both routines reuse the shared _mColumns
 * buffer, and each sets cont to 1 when its rows are written and to 0 when an exception is caught.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Net.Http;
using System.Xml;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Data.Odbc;
using System.Data.SQLite;
using System.Net.NetworkInformation;

namespace SolveVan
{
    partial class DataTransfer
    {
        /// <summary>
        /// Replaces every stored ledger group and its GST rows with the groups in the response to
        /// request; at is passed on to NewDetails.at for the progress display.
        /// </summary>
        private void get_customer_group_xml(string request, int at)
        {
            NewDetails.at = at.ToString();
            // Progress is reset to 0 before any work, and setup_progress later moves it forward
            // once per group.
            addCompany.bg_cpy_add.ReportProgress(0);

            string webData = "";
            // Filter that matches GST detail rows of type LGroup, so that only group GST rows are
            // deleted before the rebuild.
            JObject join = new JObject();
            join[Variables.type] = formatValues("LGroup");

            int i = 0, j = 0, uid_max = 0;
            bool trigger = false;
            // uid_max is the highest alter id among the groups already stored, and stays 0 when
            // the table is empty; an incoming ALTERID above it marks a changed group.
            if (d_db.has_rows(Variables.tb_groups))
            {
                uid_max = Convert.ToInt32(d_db.find_aggregate(Variables.tb_groups, Variables.alter_id, Variables.int_, Variables.ag_max));
            }

            try
            {
                string tsr = TallyXmlRequest.build_ledgergroup_number_request(company, parse_bfrom, parse_bto);

                webData = UseWebRequest(request, tsr, false);
                // An empty reply or one that does not start with '<' is not parsed, and nothing is
                // deleted or written.
                if (webData != "" && webData.StartsWith("<"))
                {
                    // Strips the UDF: prefix so that user-defined tags load as plain element names
                    // without a namespace prefix.
                    webData = webData.Contains("UDF:") ? webData.Replace("UDF:", "") : webData;
                    string end = "";
                    webData = Regex.Replace(webData, end, string.Empty, RegexOptions.Compiled);
                    //Convert it to XML
                    XmlDocument xDoc = new XmlDocument();
                    xDoc.LoadXml(webData);

                    if (xDoc.FirstChild.Name == "ENVELOPE")
                    {
                        // The inner XML of DATA is loaded as a document of its own, so DATA must
                        // hold exactly one wrapper element; the children of that element are the
                        // group records.
                        string data = xDoc["ENVELOPE"]["BODY"]["DATA"].InnerXml;
                        XmlDocument cus_gs = new XmlDocument();
                        cus_gs.LoadXml(data);

                        XmlElement root = cus_gs.DocumentElement;
                        int Count = root.ChildNodes.Count;
                        // Both the group table and the LGroup GST rows are cleared as soon as a
                        // valid envelope arrives, even when it holds no groups.
                        d_db.delete(Variables.tb_groups);
                        d_db.delete_values(defult_del_gst, join);
                        if (Count > 0)
                        {
                            d_db.begin_transaction();

                            for (int j_Count = 0; j_Count < Count; j_Count++)
                            {
                                // _mColumns is a shared buffer, so it is cleared before each
                                // group's columns are built.
                                _mColumns.Clear();

                                XmlNode function = root.ChildNodes[j_Count];

                                // Every group row in one run gets the same guid value.
                                _mColumns.Add(Variables.guid, formatValues(guid));
                                _mColumns.Add(Variables.name, formatValues(read_from_xml_text(function, "GRP_NAME")));
                                _mColumns.Add(Variables.parent, formatValues(read_from_xml_text(function, "PARENT")));
                                _mColumns.Add(Variables.parent_id, formatValues(read_from_xml_text(function, "PARENT_ID")));

                                _mColumns.Add(Variables.alias_name, formatValues(read_from_xml_text(function, "GRP_ALIAS")));
                                _mColumns.Add(Variables.primary_group, formatValues(read_from_xml_text(function, "_PRIMARYGROUP")));
                                string ph = read_from_xml_text(function, "PARENT");
                                // When PARENT equals the literal compared here, the hierarchy
                                // column is stored empty; any other parent is stored as given.
                                _mColumns.Add(Variables.p_hierarchy, formatValues(ph == "\u0004 Primary" ? "" : ph));

                                _mColumns.Add(Variables.primary_id, formatValues(read_from_xml_text(function, "PRIMARY_MASTERID")));
                                _mColumns.Add(Variables.reserved_name, formatValues(read_from_xml_text(function, "RESERVER_NAME")));
                                _mColumns.Add(Variables.isdeemedpositive, formatValues(read_from_xml_bool_int(function, "ISDEEMEDPOSITIVE")));
                                _mColumns.Add(Variables.depth, formatValues(read_from_xml_text(function, "DEPTH")));

                                // Turnover and balance fields pass through remove_multi_currency
                                // before they are stored.
                                _mColumns.Add(Variables.debit_turnover, formatValues(NewDetails.remove_multi_currency(read_from_xml_text(function, "DEBITTOTALS"))));
                                _mColumns.Add(Variables.credit_turnover, formatValues(NewDetails.remove_multi_currency(read_from_xml_text(function, "CREDITTOTALS"))));
                                _mColumns.Add(Variables.overdue, formatValues(NewDetails.remove_multi_currency(read_from_xml_text(function, "OVERDUEBILLS"))));
                                _mColumns.Add(Variables.opening_balance, formatValues(NewDetails.remove_multi_currency(read_from_xml_text(function, "OPENINGBALANCE"))));
                                _mColumns.Add(Variables.closing_balance, formatValues(NewDetails.remove_multi_currency(read_from_xml_text(function, "CLOSINGBALANCE"))));

                                string mid = read_from_xml_text(function, "MASTERID");
                                _mColumns.Add(Variables.master_id, formatValues(mid));
                                string aid = read_from_xml_text(function, "ALTERID");
                                _mColumns.Add(Variables.alter_id, formatValues(aid));
                                // A missing or non-numeric ALTERID makes Convert.ToInt32 throw,
                                // which sends control to the catch block and rolls back the
                                // transaction. Example: with a stored maximum of 120 and incoming
                                // alter ids 118 and 121, trigger becomes true on the second group.
                                if (Convert.ToInt32(aid) > uid_max)
                                {
                                    trigger = true;
                                }
                                _mColumns.Add(Variables.c_time, formatValues(DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss")));

                                // The insert result decides what happens next: a positive value
                                // allows the group's GST rows to be written, and anything else is
                                // logged as an error.
                                j = d_db.insert(Variables.tb_groups, _mColumns);
                                if (j > 0)
                                {
                                    // i keeps the last positive insert result, and after the loop
                                    // it decides which summary message is logged.
                                    i = j;
                                    // Updating GST Details
                                    if (function.SelectSingleNode("GSTDETAILS.LIST") != null && function.SelectSingleNode("GSTDETAILS.LIST").HasChildNodes)
                                    {
                                        // A group may carry several GSTDETAILS.LIST entries, and
                                        // each is expanded state by state below.
                                        XmlNodeList gstList = function.SelectNodes("GSTDETAILS.LIST");
                                        if (gstList.Count > 0)
                                        {
                                            foreach (XmlNode state_data in gstList)
                                            {
                                                // Date formatting to yyyy-mm-dd
                                                string af = read_from_xml_date(state_data, "APPLICABLEFROM", "yyyyMMdd");

                                                // HSN Code
                                                string hs = read_from_xml_text(state_data, "HSNCODE");

                                                // A GST entry with no state-wise list writes no GST
                                                // row at all.
                                                if (state_data.SelectSingleNode("STATEWISEDETAILS.LIST") != null && state_data.SelectSingleNode("STATEWISEDETAILS.LIST").HasChildNodes)
                                                {
                                                    foreach (XmlNode tax_state in state_data.SelectNodes("STATEWISEDETAILS.LIST"))
                                                    {
                                                        // Getting STATE
                                                        string sn = read_from_xml_text(tax_state, "STATENAME");
                                                        // Clearing here makes one GST row per state, while
                                                        // the rate lines under that state are merged into it
                                                        // by duty head.
                                                        _mColumns.Clear();

                                                        if (tax_state.SelectSingleNode("RATEDETAILS.LIST") != null && tax_state.SelectSingleNode("RATEDETAILS.LIST").HasChildNodes)
                                                        {
                                                            foreach (XmlNode tax_rate in tax_state.SelectNodes("RATEDETAILS.LIST"))
                                                            {
                                                                string ty = read_from_xml_text(tax_rate, "GSTRATEDUTYHEAD");
                                                                string val = read_from_xml_text(tax_rate, "GSTRATE");

                                                                // Combining Multi lists on one dictionary
                                                                switch (ty)
                                                                {
                                                                    // Duty heads other than these five are ignored, so
                                                                    // their rates are not stored.
                                                                    case "Central Tax":
                                                                        _mColumns.Add(Variables.cgst, formatValues(val));
                                                                        break;
                                                                    case "State Tax":
                                                                        _mColumns.Add(Variables.sgst, formatValues(val));
                                                                        break;
                                                                    case "Integrated Tax":
                                                                        _mColumns.Add(Variables.igst, formatValues(val));
                                                                        break;
                                                                    case "Cess":
                                                                        _mColumns.Add(Variables.cess, formatValues(val));
                                                                        break;
                                                                    case "Cess on Qty":
                                                                        _mColumns.Add(Variables.cess_qty, formatValues(val));
                                                                        break;
                                                                }
                                                            }
                                                        }

                                                        // Combining remaining details
                                                        _mColumns.Add(Variables.state, formatValues(sn));
                                                        // HSN code, description, taxability and nature come
                                                        // from the enclosing GST entry and are repeated on
                                                        // each state's row.
                                                        _mColumns.Add(Variables.hsn_code, formatValues(hs));
                                                        _mColumns.Add(Variables.hsn_desc, formatValues(read_from_xml_text(state_data, "HSN")));
                                                        _mColumns.Add(Variables.taxability, formatValues(read_from_xml_text(state_data, "TAXABILITY")));
                                                        _mColumns.Add(Variables.is_non_gst, formatValues(read_from_xml_bool_int(state_data, "ISNONGSTGOODS")));
                                                        _mColumns.Add(Variables.gst_nature, formatValues(read_from_xml_text(state_data, "GSTNATUREOFTRANSACTION")));
                                                        _mColumns.Add(Variables.from_date, formatValues(af));

                                                        // master_id links the GST row back to its group, and
                                                        // the type LGroup is what the delete filter at the
                                                        // top matches.
                                                        _mColumns.Add(Variables.master_id, formatValues(mid));
                                                        _mColumns.Add(Variables.type, formatValues("LGroup"));
                                                        _mColumns.Add(Variables.c_time, formatValues(DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss")));

                                                        // The result of this insert overwrites j, but j is
                                                        // not read again until the next group is inserted.
                                                        j = d_db.insert(Variables.tb_gst_details, _mColumns);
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

                                // Progress is reported as groups done out of the total; for
                                // example, after the third group of ten the call is
                                // setup_progress(3, 10).
                                setup_progress(j_Count + 1, Count);
                            }

                            // Removing Ledger details when a new group is altered
                            if (trigger)
                            {
                                // When any group changed, all ledger rows and Ledger-type GST rows
                                // are deleted inside the same transaction as the group rebuild.
                                JObject join2 = new JObject();
                                join2[Variables.type] = formatValues("Ledger");
                                d_db.delete(Variables.tb_ledger);
                                d_db.delete_values(defult_del_gst, join2);
                            }

                            // The commit covers the group inserts, the GST inserts and the ledger
                            // deletes together.
                            d_db.commit();

                            if (i > 0)
                            {
                                // cont is set to 1 only when at least one group insert returned a
                                // positive value.
                                cont = 1;
                                error(company + " Ledger Group Inserted", company);
                            }
                            else
                            {
                                error(company + " LGroup details are not inserted", company);
                            }
                        }
                    }

                    else
                    {
                        error("Unable to the " + request + " response from tally", request);
                    }
                }

            }

            catch (Exception err)
            {
                error("ERROR AT LEDGER GROUP FETCHING " + err.ToString(), company);
                // Rolls back whatever the open transaction holds and marks the transfer as failed
                // through cont.
                d_db.rollback();
                cont = 0;
            }

        }

        /// <summary>
        /// Refreshes local stock items whose alter id is above item_max_alter, then their GST
        /// rates, and finally the item names and groups on pending orders; at is passed on to
        /// NewDetails.at.
        /// </summary>
        private void get_item_odbc(string request, int at)
        {
            NewDetails.at = at.ToString();
            addCompany.bg_cpy_add.ReportProgress(0);

            int i = 0, j = 0;
            try
            {
                _mTallyCon.Open();
                OdbcCommand cmd = _mTallyCon.CreateCommand();
                // Each selected column is read back by its expression text through setOdbcValues,
                // so these names must match the keys used when the rows are read.
                string fu = @"SELECT $Name,$OnlyAlias, $Parent,$Masterid:stockgroup:$parent as parent_id, $Masterid:STOCKCATEGORY:$Category as category_id, $BaseUnits, $MasterId, $_LastSaleParty, $_LastPurcParty, 
                $AdditionalUnits,  $ParentHierarchy, $partno FROM ";
                fu = NewDetails.query_builder(fu, company, "StockItem");

                // Only items altered after item_max_alter are fetched, ordered by master id.
                fu = fu + " WHERE $AlterId > " + item_max_alter;

                fu += " ORDER BY $MasterId ASC";
                cmd.CommandText = fu;

                OdbcDataReader reader = cmd.ExecuteReader();
                if (reader.HasRows)
                {
                    string batch = "";
                    d_db.begin_transaction();
                    // fields is refreshed from each reader before its rows are read.
                    fields = find_fields(reader);
                    int fs = 0, ts = reader.RecordsAffected;
                    while (reader.Read())
                    {
                        fs++;
                        // The formatted MasterId serves as the match key both for voucher items
                        // (stock_id) and for the item table (master_id).
                        batch = formatValues(setOdbcValues(reader, "$MasterId"));

                        _mColumns.Clear();
                        _mColumns.Add(Variables.item_name, formatValues(setOdbcValues(reader, "$Name")));
                        _mColumns.Add(Variables.item_group, formatValues(setOdbcValues(reader, "$Parent")));
                        JObject join = new JObject();
                        join[Variables.stock_id] = batch;
                        // Voucher item rows for this stock item get the current name and group
                        // before the item row itself is updated.
                        d_db.update(Variables.tb_voucher_items, _mColumns, join);

                        _mColumns.Clear();

                        _mColumns.Add(Variables.item_name, formatValues(setOdbcValues(reader, "$Name")));
                        _mColumns.Add(Variables.alias_name, formatValues(setOdbcValues(reader, "$OnlyAlias")));
                        _mColumns.Add(Variables.part_no, formatValues(setOdbcValues(reader, "$partno")));
                        _mColumns.Add(Variables.item_group, formatValues(setOdbcValues(reader, "$Parent")));
                        _mColumns.Add(Variables.item_group_masterid, formatValues(setOdbcValues(reader, "$Masterid:stockgroup:$Parent")));
                        _mColumns.Add(Variables.p_hierarchy, formatValues(setOdbcValues(reader, "$ParentHierarchy")));
                        _mColumns.Add(Variables.master_sc, formatValues(setOdbcValues(reader, "$Masterid:STOCKCATEGORY:$Category")));
                        _mColumns.Add(Variables.uom, formatValues(setOdbcValues(reader, "$BaseUnits")));
                        _mColumns.Add(Variables.al_uom, formatValues(setOdbcValues(reader, "$AdditionalUnits")));
                        _mColumns.Add(Variables.ls_party, formatValues(setOdbcValues(reader, "$_LastSaleParty")));
                        _mColumns.Add(Variables.lp_party, formatValues(setOdbcValues(reader, "$_LastPurcParty")));
                        _mColumns.Add(Variables.c_time, formatValues(DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss")));

                        JObject join2 = new JObject();
                        join2[Variables.master_id] = batch;
                        // Items are updated, never inserted, so a changed item with no existing
                        // local row gets an update count of 0 and is logged as an error.
                        j = d_db.update(Variables.tb_item, _mColumns, join2);
                        if (j > 0)
                        {
                            i = j;
                        }

                        else
                        {
                            error("Logical error found while inserting item entries", company);
                        }
                        setup_progress(fs, ts);
                    }

                    d_db.commit();

                }

                else
                {
                    // With no changed items, i is set to 1 so that the tax refresh below still
                    // runs and cont still becomes 1.
                    i = 1;
                    error(company + " Item details were skipped", company);
                }


                // The first reader is closed before the same command is reused for the tax query.
                reader.Close();
                if (i > 0)
                {
                    cont = 1;

                    error(company + " Item Details Updated", company);

                    // GST - Item rate DATA
                    string fv = "SELECT $MasterId, $GSTInfFromdate, $GSTInfHSNCode, $GSTInfCGST, $GSTInfSGST, $GSTInfIGST FROM";
                    // The tax query has no alter-id filter, so the rate rows from this source are
                    // all applied on every run.
                    fv = NewDetails.query_builder(fv, company, "GSTItemRateDtlsSrc");

                    fv += " ORDER BY $MasterId ASC";
                    cmd.CommandText = fv;

                    OdbcDataReader reader2 = cmd.ExecuteReader();
                    if (reader2.HasRows)
                    {
                        fields = find_fields(reader2);
                        d_db.begin_transaction();
                        int fs = 0, ts = reader2.RecordsAffected;
                        while (reader2.Read())
                        {
                            fs++;
                            _mColumns.Clear();
                            // CGST, SGST and IGST are packed into a transact_tax object and stored
                            // as one JSON string in item_tax.
                            transact_tax tt = new transact_tax(setOdbcValues(reader2, "$GSTInfCGST"), setOdbcValues(reader2, "$GSTInfSGST"), setOdbcValues(reader2, "$GSTInfIGST"));
                            _mColumns.Add(Variables.item_hsn, formatValues(setOdbcValues(reader2, "$GSTInfHSNCode")));
                            _mColumns.Add(Variables.item_tax, formatValues(JsonConvert.SerializeObject(tt)));

                            JObject join = new JObject();
                            join[Variables.master_id] = formatValues(setOdbcValues(reader2, "$MasterId"));
                            // Tax values are written by matching master_id, so a rate row whose
                            // item is not stored locally changes nothing.
                            d_db.update(Variables.tb_item, _mColumns, join);
                            setup_progress(fs, ts);
                        }
                        d_db.commit();

                        error(company + " Item Tax Updated", company);
                    }

                }

                else
                {
                    error(company + " Item details are not inserted", company);
                }

                // The ODBC connection is closed before the last step, which reads only the local
                // database.
                cmd.Dispose();
                _mTallyCon.Close();

                // Updating item details in pending orders
                string query = "SELECT " + Variables.item_name + ", " + Variables.item_group + ", " + Variables.master_id + " FROM " + Variables.tb_item;
                SQLiteDataReader reader1 = null;
                reader1 = d_db.execute_query(query, null, null);
                if (reader1.HasRows)
                {
                    while (reader1.Read())
                    {
                        _mColumns.Clear();
                        _mColumns.Add(Variables.item_name, formatValues(reader1[Variables.item_name].ToString()));
                        _mColumns.Add(Variables.item_group, formatValues(reader1[Variables.item_group].ToString()));

                        // Matching orders by stock id
                        JObject join = new JObject();
                        join[Variables.stock_id] = formatValues(reader1[Variables.master_id].ToString());
                        // These pending-order updates run outside any transaction opened in this
                        // method.
                        d_db.update(Variables.tb_pending_order, _mColumns, join);
                    }
                }
                reader1.Close();

            }
            catch (Exception err)
            {
                error("ERROR AT ITEM FETCHING " + err.ToString(), company);
                // Rolls back the open local transaction and closes the ODBC connection before cont
                // is set to 0 to mark the failure.
                d_db.rollback();
                _mTallyCon.Close();
                cont = 0;
            }
        }

    }
}
