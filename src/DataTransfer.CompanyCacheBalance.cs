/*
 * Pulls company details, deleted-voucher records and outstanding balances from a remote XML
 * service through UseWebRequest and writes them into SQLite through d_db, with set_company_xml
 * also writing a few encrypted values through c_db. Every fetcher builds its request with
 * TallyXmlRequest for the current company and the parse_bfrom/parse_bto range, strips "UDF:"
 * prefixes, checks for an ENVELOPE root and walks the child records inside one d_db transaction.
 * Each record is staged in the shared _mColumns dictionary, which every step clears before
 * filling. get_deleted_entries hands the voucher ids it deletes to voucher_bal_reversing, which
 * recomputes bills for the affected parties. Success is signalled by setting the shared cont field
 * to 1.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Xml;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

namespace SolveVan
{
    partial class DataTransfer
    {
        #region COMPANY
        /// <summary>
        /// Replaces the stored company rows with the records in the response, then copies the
        /// current maximum alter ids and max_delete, encrypted, into c_db's company row for
        /// db_name.
        /// </summary>
        private void set_company_xml(string request)
        {
            // Declared before the try so they exist, as empty strings, even if the first
            // find_aggregate throws.
            string ledalter = "", voucalter = "", vouchmastid = "";
            try
            {
                // The maxima are taken before the fetch, so the values saved with the company
                // describe the local ledger and voucher tables at the moment this sync ran.
                ledalter = d_db.find_aggregate(Variables.tb_ledger, Variables.alter_id, Variables.int_, Variables.ag_max, null, null);
                voucalter = d_db.find_aggregate(Variables.tb_vouchers, Variables.alter_id, Variables.int_, Variables.ag_max, null, null);
                vouchmastid = d_db.find_aggregate(Variables.tb_vouchers, Variables.master_id, Variables.int_, Variables.ag_max, null, null);
                // Matches the rows of defult_del_gst whose type is "Company"; they are cleared
                // together with the company table further down.
                JObject whereclause = new JObject();
                whereclause[Variables.type] = formatValues("Company");
                int rw = 0, inserted_c = 0;
                var xmlRR = TallyXmlRequest.build_company(company, parse_bfrom, parse_bto);
                var xml1 = UseWebRequest(request, xmlRR, false);
                // An empty reply, or one that is not XML, is skipped without any report; only a
                // non-ENVELOPE XML reply reaches the error branch below.
                if (xml1 != "" && xml1.StartsWith("<"))
                {
                    // XmlDocument rejects element names with an undeclared namespace prefix, so
                    // "UDF:" is removed before parsing rather than making LoadXml throw.
                    xml1 = xml1.Contains("UDF:") ? xml1.Replace("UDF:", "") : xml1;

                    XmlDocument xmldoc = new XmlDocument();

                    xmldoc.LoadXml(xml1);
                    if (xmldoc.FirstChild.Name == "ENVELOPE")
                    {
                        // DATA's inner XML is reparsed as a document of its own, so DATA must wrap
                        // exactly one element; several top-level elements make LoadXml throw and
                        // end in the catch block.
                        XmlNode xdd = xmldoc["ENVELOPE"]["BODY"]["DATA"];
                        string xdl = xdd.InnerXml;
                        XmlDocument xml_ = new XmlDocument();
                        xml_.LoadXml(xdl);
                        XmlElement rot = xml_.DocumentElement;
                        int actschl = rot.ChildNodes.Count;
                        // Old rows are removed before the record count is checked, so a reply
                        // whose DATA element has no children leaves the company table empty.
                        if (d_db.has_rows(Variables.tb_company))
                        {
                            d_db.delete(Variables.tb_company);
                            d_db.delete_values(defult_del_gst, whereclause);
                        }
                        if (actschl > 0)
                        {
                            // All company inserts share one transaction that is committed after
                            // the loop; the c_db work inside the loop uses its own transaction.
                            d_db.begin_transaction();
                            for (int i = 0; i < actschl; i++)
                            {
                                // _mColumns is a shared field, so it is cleared before each record
                                // to keep columns from the previous record out of this insert.
                                _mColumns.Clear();
                                XmlNode xml = rot.ChildNodes[i];
                                _mColumns.Add(Variables.company_name, formatValues(read_from_xml_text(xml, "NAME")));
                                _mColumns.Add(Variables.basic_name, formatValues(read_from_xml_text(xml, "BASICCOMPANYFORMALNAME")));
                                _mColumns.Add(Variables.gst_no, formatValues(read_from_xml_text(xml, "COMPANYGST")));
                                _mColumns.Add(Variables.corporateidentityno, formatValues(read_from_xml_text(xml, "CORPORATEIDENTITYNO")));
                                _mColumns.Add(Variables.add_1, formatValues(read_from_xml_text(xml, "_ADDRESS1")));
                                _mColumns.Add(Variables.add_2, formatValues(read_from_xml_text(xml, "_ADDRESS2")));
                                _mColumns.Add(Variables.add_3, formatValues(read_from_xml_text(xml, "_ADDRESS3")));
                                _mColumns.Add(Variables.add_4, formatValues(read_from_xml_text(xml, "_ADDRESS4")));
                                _mColumns.Add(Variables.add_5, formatValues(read_from_xml_text(xml, "_ADDRESS5")));
                                _mColumns.Add(Variables.cur_name, formatValues(read_from_xml_text(xml, "MAILINGNAME")));
                                _mColumns.Add(Variables.cur_symbol, formatValues(read_from_xml_text(xml, "CURRENCYNAME")));
                                _mColumns.Add(Variables.country, formatValues(read_from_xml_text(xml, "COUNTRYNAME")));
                                _mColumns.Add(Variables.comp_state, formatValues(read_from_xml_text(xml, "STATENAME")));
                                _mColumns.Add(Variables.state_code, formatValues(read_from_xml_text(xml, "STCODE")));
                                // Dates arrive as yyyyMMdd and are converted by read_from_xml_date
                                // before storage.
                                _mColumns.Add(Variables.last_trans_date, formatValues(read_from_xml_date(xml, "LASTVOUCHERDATE", "yyyyMMdd")));
                                _mColumns.Add(Variables.email, formatValues(read_from_xml_text(xml, "EMAIL")));
                                _mColumns.Add(Variables.website, formatValues(read_from_xml_text(xml, "WEBSITE")));
                                _mColumns.Add(Variables.phone_no, formatValues(read_from_xml_text(xml, "PHONENUMBER")));
                                _mColumns.Add(Variables.mobile_no, formatValues(read_from_xml_text(xml, "MOBILENUMBER")));
                                _mColumns.Add(Variables.is_inventory, formatValues(read_from_xml_bool_int(xml, "ISINVENTORYON")));
                                _mColumns.Add(Variables.is_billwise_on, formatValues(read_from_xml_bool_int(xml, "ISBILLWISEON")));
                                _mColumns.Add(Variables.is_stockcategory_on, formatValues(read_from_xml_bool_int(xml, "ISSTOCKCATEGORYON")));
                                _mColumns.Add(Variables.is_godown_on, formatValues(read_from_xml_bool_int(xml, "ISMULTIGODOWNON")));
                                _mColumns.Add(Variables.is_payroll_on, formatValues(read_from_xml_bool_int(xml, "ISPAYROLLON")));
                                _mColumns.Add(Variables.is_salesorder_on, formatValues(read_from_xml_bool_int(xml, "ISSALESORDERSON")));
                                _mColumns.Add(Variables.is_purchaseorder_on, formatValues(read_from_xml_bool_int(xml, "ISPURCORDERSON")));
                                _mColumns.Add(Variables.use_price_level, formatValues(read_from_xml_bool_int(xml, "USEPRICELEVELS")));
                                _mColumns.Add(Variables.is_gst_on, formatValues(read_from_xml_bool_int(xml, "ISGSTON")));
                                // Amounts pass through NewDetails.remove_multi_currency before
                                // storage; CASHINFLOW and CASHOUTFLOW below are handled the same
                                // way.
                                _mColumns.Add(Variables.closing_profit, formatValues(NewDetails.remove_multi_currency(read_from_xml_text(xml, "CLOSINGPROFIT"))));
                                _mColumns.Add(Variables.cash_in_flow, formatValues(NewDetails.remove_multi_currency(read_from_xml_text(xml, "CASHINFLOW"))));
                                _mColumns.Add(Variables.cash_out_flow, formatValues(NewDetails.remove_multi_currency(read_from_xml_text(xml, "CASHOUTFLOW"))));
                                _mColumns.Add(Variables.from_date, formatValues(read_from_xml_date(xml, "STARTINGFROM", "yyyyMMdd")));
                                // The book limits come from the requested range, not from the XML,
                                // and are reformatted from yyyyMMdd to yyyy-MM-dd by format_limit.
                                _mColumns.Add(Variables.books_from, formatValues(format_limit(parse_bfrom)));
                                _mColumns.Add(Variables.books_to, formatValues(format_limit(parse_bto)));
                                _mColumns.Add(Variables.pincode, formatValues(read_from_xml_text(xml, "PINCODE")));
                                // These three values are the maxima read before the fetch, so
                                // every record in this run stores the same snapshot.
                                _mColumns.Add(Variables.vch_master, formatValues(vouchmastid));
                                _mColumns.Add(Variables.vch_alter, formatValues(voucalter));
                                _mColumns.Add(Variables.ledger_alter, formatValues(ledalter));
                                _mColumns.Add(Variables.version, formatValues(NewDetails.get_current_version()));
                                _mColumns.Add(Variables.guid, formatValues(read_from_xml_text(xml, "GUID")));

                                // c_number is a field, so after the loop it holds the company
                                // number of the last record processed.
                                c_number = read_from_xml_text(xml, "COMPANYNUMBER");
                                _mColumns.Add(Variables.master_id, formatValues(c_number));
                                // The time part uses hyphens instead of colons, for example
                                // HH-mm-ss.
                                _mColumns.Add(Variables.c_time, formatValues(DateTime.Now.ToString("yyyy-MM-dd HH-mm-ss")));

                                // A positive return is treated as a successful insert; only then
                                // is the c_db row updated.
                                rw = d_db.insert(Variables.tb_company, _mColumns);
                                if (rw > 0)
                                {
                                    inserted_c = rw;
                                    if (inserted_c > 0)
                                    {
                                        error(company + " Company Sub inserted", company);
                                    }
                                    // The same alter ids are saved a second time, encrypted with
                                    // helper.Encrypt, together with max_delete.
                                    _mColumns.Clear();
                                    _mColumns.Add(Variables.ledger_alter, formatValues(helper.Encrypt(ledalter)));
                                    _mColumns.Add(Variables.vch_alter, formatValues(helper.Encrypt(voucalter)));
                                    _mColumns.Add(Variables.max_cache, formatValues(helper.Encrypt(max_delete)));
                                    JObject whrcls = new JObject();
                                    // The row is matched on the encrypted db_name, so the lookup
                                    // finds a row only if it was stored encrypted the same way.
                                    whrcls[Variables.db_name] = formatValues(helper.Encrypt(db_name));
                                    // The c_db update is committed right away, for each record,
                                    // independently of the still open d_db transaction.
                                    c_db.begin_transaction();
                                    rw = c_db.update(Variables.tb_company, _mColumns, whrcls);
                                    c_db.commit();
                                    // inserted_c is overwritten with the update result, so the
                                    // final success check depends on the c_db update, not on the
                                    // company insert.
                                    inserted_c = rw;
                                    if (rw > 0)
                                    {
                                        error(company + " Company Main Updated", company);
                                    }
                                    // Cleared after being saved so the same max_delete value is
                                    // not written again on the next sync.
                                    max_delete = "";
                                }
                                else
                                {
                                    error(company + " Company Main Details Not Inserted in Sqlite Table", company);
                                }
                            }
                            d_db.commit();
                            // inserted_c holds the result of the latest c_db update among the
                            // records whose insert succeeded. A failed insert leaves it unchanged,
                            // so cont becomes 1 only when that update touched at least one row.
                            if (inserted_c > 0)
                            {
                                cont = 1;
                                error(company + " Company 1 Inserted", company);
                            }
                            else
                            {
                                error(company + " Companies are not inserted", company);
                            }
                        }
                    }
                    else
                    {
                        error("Unable to the " + request + " response from tally", company);
                    }
                }
            }
            catch (Exception exxy)
            {
                // Any failure, including XML parse errors and a bad date in format_limit, is
                // reported here and the method returns normally.
                error("ERROR WHILE GETTING COMPANY LEVEL 1 DETAILS CAUSING " + exxy.ToString(), company);
            }
        }

        /// <summary>
        /// Converts a yyyyMMdd string to yyyy-MM-dd. ParseExact throws FormatException for any
        /// other shape, including an empty string.
        /// </summary>
        private string format_limit(string l_date)
        {
            return DateTime.ParseExact(l_date, "yyyyMMdd", CultureInfo.InvariantCulture).ToString("yyyy-MM-dd");
        }

        #endregion

        #region CACHE

        /// <summary>
        /// Refreshes DEL_VCH with the master ids from the voucher-delete request. Every local
        /// voucher still marked is_delivered='0' whose id is missing from that list is then
        /// recorded in the deleted-info table and marked delivered.
        /// </summary>
        private void get_deleted_xml(string request, int at)
        {
            // Publishes the step number and reports progress 0 so the progress display restarts
            // for this step.
            NewDetails.at = at.ToString();
            addCompany.bg_cpy_add.ReportProgress(0);
            int rw = 0, num = 0;
            try
            {
                var xmlRR = TallyXmlRequest.build_voucher_delete_request(company, parse_bfrom, parse_bto);
                var xml1 = UseWebRequest(request, xmlRR, false);
                if (xml1 != "" && xml1.StartsWith("<"))
                {
                    xml1 = xml1.Contains("UDF:") ? xml1.Replace("UDF:", "") : xml1;
                    string pattern = "";
                    xml1 = Regex.Replace(xml1, pattern, string.Empty, RegexOptions.Compiled);
                    XmlDocument xmldoc = new XmlDocument();
                    xmldoc.LoadXml(xml1);
                    if (xmldoc.FirstChild.Name == "ENVELOPE")
                    {
                        XmlNode xdd = xmldoc["ENVELOPE"]["BODY"]["DATA"];
                        string xdl = xdd.InnerXml;
                        XmlDocument xml_ = new XmlDocument();
                        xml_.LoadXml(xdl);
                        XmlElement rot = xml_.DocumentElement;
                        int actschl = rot.ChildNodes.Count;
                        // DEL_VCH is emptied on every run so that it mirrors only the latest
                        // response; the reconciliation below compares against it.
                        if (d_db.has_rows(Variables.tb_del_vch))
                        {
                            d_db.delete(Variables.tb_del_vch);
                        }
                        if (actschl > 0)
                        {
                            d_db.begin_transaction();
                            for (int i = 0; i < actschl; i++)
                            {
                                XmlNode xml = rot.ChildNodes[i];
                                _mColumns.Clear();
                                _mColumns.Add(Variables.sno, formatValues(read_from_xml_text(xml, "MASTERID")));
                                // The type column here holds the insert timestamp as
                                // dd-MM-yyyy-HH-mm-ss, not a type code.
                                _mColumns.Add(Variables.type, formatValues(DateTime.Now.ToString("dd-MM-yyyy-HH-mm-ss")));
                                num = d_db.insert(Variables.tb_del_vch, _mColumns);
                                if (num > 0)
                                {
                                    rw = num;
                                }
                                else
                                {
                                    error("logical error found while inserting Deleted Id", company);
                                }
                                // Progress is reported as records done out of the total, for
                                // example 3 of 12.
                                setup_progress(i + 1, actschl);
                            }
                            d_db.commit();
                            // rw keeps the last positive insert count, so the reconciliation runs
                            // if at least one id was stored and is skipped only when every insert
                            // failed.
                            if (rw > 0)
                            {
                                string count_str = "", vchid="";
                                int vch = 1;
                                cont = 1;
                                error(company + " All Master Id Inserted", company);
                                // The CAST makes the maximum numeric, so "10" ranks above "9". An
                                // empty table gives NULL, which reads back as "", so vch stays 1.
                                string query = "SELECT MAX(CAST(" + Variables.sno + " AS INTEGER)) AS " + Variables.sno + " FROM " + Variables.tb_deleted_info;
                                SQLiteDataReader reader = d_db.execute_query(query, null, "AND");
                                if (reader.HasRows)
                                {
                                    while (reader.Read())
                                    {
                                        count_str = reader[Variables.sno].ToString();
                                    }
                                }
                                reader.Dispose();
                                if (count_str != null && count_str != "")
                                {
                                    // New rows continue after the highest existing sno; with a
                                    // stored maximum of 41 the first row added here gets 42.
                                    vch = System.Convert.ToInt32(count_str) + 1;//add for voucher table deleted entries
                                }

                                #region cancel report corretion
                                // Selects the vouchers still marked undelivered whose master id
                                // did not appear in the list just stored in DEL_VCH.
                                query = "SELECT MASTER_ID FROM VOUCHERS WHERE is_delivered='0' AND MASTER_ID NOT IN (SELECT SNO FROM DEL_VCH)";//get all vchids not fetched by cache, check in cache
                                reader = d_db.execute_query(query, null, "AND");
                                if (reader.HasRows)
                                {
                                    // Every deleted-info insert and voucher update for this pass
                                    // shares one transaction, committed after the reader is
                                    // exhausted.
                                    d_db.begin_transaction();
                                    while (reader.Read())
                                    {
                                        vchid = reader[Variables.master_id].ToString();

                                        _mColumns.Clear();
                                        _mColumns.Add(Variables.sno, formatValues(vch.ToString()));
                                        // Type "1" is the same code deleted_info writes for a
                                        // "delete" action, so these rows are recorded as
                                        // deletions.
                                        _mColumns.Add(Variables.type, formatValues("1"));
                                        _mColumns.Add(Variables.master_id, formatValues(vchid));
                                        _mColumns.Add(Variables.is_active, formatValues("1"));

                                        num = d_db.insert(Variables.tb_deleted_info, _mColumns);//push vch to del_info
                                        // vch is incremented whether or not the insert succeeded,
                                        // so a failed insert leaves a gap in the sno sequence.
                                        vch++;
                                        if (num > 0)
                                        {
                                            // Marking the voucher delivered keeps it out of this
                                            // query on later runs, so each missing voucher is
                                            // recorded only once; single quotes are doubled to
                                            // keep the literal intact.
                                            query = "UPDATE VOUCHERS SET is_delivered='1' WHERE MASTER_ID='" + vchid.Replace("'", "''") + "'";//update voucher table
                                            d_db.execute_query(query, null, "AND");
                                        }
                                    }
                                    d_db.commit();
                                }
                                reader.Dispose();
                                #endregion
                            }
                            else
                            {
                                error(company + " Voucher Master Id details are not inserted", company);
                            }
                        }
                    }
                    else
                    {
                        error("Unable to the " + request + " response from tally", company);
                    }
                }
            }
            catch (Exception exccc)
            {
                error("ERROR AT MASTER ID FETCHING " + exccc.ToString(), company);
                // Undoes any open d_db transaction and clears cont so later steps see this one as
                // failed.
                d_db.rollback();
                cont = 0;
            }
        }

        /// <summary>
        /// Fetches the cache entries after the highest stored sno and applies each one. A "delete"
        /// action removes the voucher, while any other action is recorded as active or inactive
        /// depending on the voucher's is_cancelled value. The affected balances are then
        /// recomputed.
        /// </summary>
        private void get_deleted_entries(string request, int at)
        {
            NewDetails.at = at.ToString();
            addCompany.bg_cpy_add.ReportProgress(0);
            List<int> vchids = new List<int>();
            int num = 0, rw = 0;
            string count_str = string.Empty;
            List<string> deleted_vchid = new List<string>();
            try
            {
                // Same MAX(CAST(...)) lookup as in get_deleted_xml; an empty table leaves num at
                // 0, and num is passed to build_cache_request as the starting point.
                string query = "SELECT MAX(CAST(" + Variables.sno + " AS INTEGER)) AS " + Variables.sno + " FROM " + Variables.tb_deleted_info;
                SQLiteDataReader reader = d_db.execute_query(query, null, "AND");
                if (reader.HasRows)
                {
                    while (reader.Read())
                    {
                        count_str = reader[Variables.sno].ToString();
                    }
                }
                reader.Dispose();
                // Convert.ToInt32 throws on a non-numeric maximum, which sends control to the
                // catch block before any request is made.
                if (count_str != null && count_str != "")
                {
                    num = System.Convert.ToInt32(count_str);
                }
                var xmlRR = TallyXmlRequest.build_cache_request(company, parse_bfrom, parse_bto, num.ToString());
                string xml1 = UseWebRequest(request, xmlRR, false);
                if (xml1 != "" && xml1.StartsWith("<"))
                {
                    xml1 = xml1.Contains("UDF:") ? xml1.Replace("UDF:", "") : xml1;
                    XmlDocument xmldoc = new XmlDocument();
                    xmldoc.LoadXml(xml1);
                    if (xmldoc.FirstChild.Name == "ENVELOPE")
                    {
                        string xdl = xmldoc["ENVELOPE"]["BODY"]["DATA"].InnerXml;
                        XmlDocument xml_ = new XmlDocument();
                        xml_.LoadXml(xdl);
                        XmlElement rot = xml_.DocumentElement;
                        int actschl = rot.ChildNodes.Count;
                        if (actschl > 0)
                        {
                            d_db.begin_transaction();
                            for (int i = 0; i < actschl; i++)
                            {
                                _mColumns.Clear();
                                XmlNode xml = rot.ChildNodes[i];
                                // The action type is lowercased once here, so the comparison below
                                // is case-insensitive.
                                string del_act_typ = read_from_xml_text(xml, "TROFEOACTIONTYPE").ToLower(), master_id = read_from_xml_text(xml, "TROFEOMASTERID");
                                if (del_act_typ != "" && del_act_typ.ToLower() == "delete")//voucher related
                                {
                                    // Only a voucher that delete_voucher actually removed (return
                                    // above 0) is collected and recorded.
                                    if (delete_voucher(master_id, "1") > 0)
                                    {
                                        // Convert.ToInt32 throws for a non-numeric master id,
                                        // which aborts the whole batch through the catch block.
                                        vchids.Add(System.Convert.ToInt32(master_id));
                                        // deleted_vchid is kept free of duplicates for the balance
                                        // query, while vchids keeps every occurrence.
                                        if (!deleted_vchid.Contains(master_id))
                                        {
                                            deleted_vchid.Add(master_id);
                                        }
                                        // Passing 0 leaves is_active out of the insert;
                                        // deleted_info then sets it to 0 for every row with this
                                        // master id.
                                        deleted_info(xml, 0);
                                    }
                                    // Only the last record's delete count is passed to
                                    // set_deleted_id, in both branches, so the stored marker
                                    // reflects the end of the batch.
                                    if (i + 1 == actschl)
                                    {
                                        set_deleted_id(read_from_xml_text(xml, "TROFEODELETECOUNT"));
                                    }
                                }
                                else//other entries
                                {

                                    // For a non-delete action the voucher's is_cancelled value
                                    // decides the outcome. A value of "2" records the entry as
                                    // inactive (0), a value of "0" records it as active (1), and
                                    // any other state records nothing.
                                    JObject whrcls = new JObject();
                                    whrcls[Variables.master_id] = formatValues(master_id);
                                    whrcls[Variables.is_cancelled] = formatValues("2");

                                    if (d_db.get_where(Variables.tb_vouchers, whrcls))
                                    {
                                        deleted_info(xml, 0);
                                    }
                                    else
                                    {
                                        // The key is removed and set again with "0", so the second
                                        // lookup differs from the first only in the is_cancelled
                                        // value.
                                        whrcls.Remove(Variables.is_cancelled);
                                        whrcls[Variables.is_cancelled] = formatValues("0");

                                        if (d_db.get_where(Variables.tb_vouchers, whrcls))
                                        {
                                            deleted_info(xml, 1);
                                        }
                                    }
                                    if (i + 1 == actschl)
                                    {
                                        set_deleted_id(read_from_xml_text(xml, "TROFEODELETECOUNT"));
                                    }
                                }
                                setup_progress(i + 1, actschl);
                            }
                            d_db.commit();
                            if (rw > 0)
                            {
                                error("Caches have been refreshed", company);
                            }
                        }
                        else
                        {
                            // Reached when DATA holds no records; the balance recomputation below
                            // still runs.
                            error("No caches have been found", company);
                        }
                    }
                    else
                    {
                        error("Unable to the " + request + " response from tally", request);
                    }
                }
                // Runs after the commit and also when the response was empty or not XML, because
                // cancels and optionals can still supply voucher ids.
                voucher_bal_reversing(deleted_vchid);
            }
            catch (System.Exception exceptions)
            {
                error("ERROR WHILE GETTING DELETED ENTRIES CAUSING " + exceptions.ToString(), company);
                d_db.rollback();
            }
            // Placed outside the try, so ids collected before a failure are still passed on for
            // deletion.
            if (vchids.Count() > 0)
            {
                set_non_acc_vouchers(vchids, "delete");
            }
        }

        /// <summary>
        /// Adds the ids in cancels and optionals to the caller's list without duplicates, finds the
        /// distinct party ids booked on those vouchers and recalculates each party's bills with
        /// set_bills("BalFromCache", ...) in one transaction.
        /// </summary>
        private void voucher_bal_reversing(List<string> deleted_vchid)
        {
            int rid = 0;
            List<string> leds = new List<string>();
            try
            {
                if (cancels != null && cancels.Count() > 0)
                {
                    // cancels and optionals hold integers, so they are converted to strings to
                    // match the master ids collected from XML.
                    foreach (int str in cancels)
                    {
                        if (!deleted_vchid.Contains(str.ToString()))
                        {
                            deleted_vchid.Add(str.ToString());
                        }
                    }
                }
                if (optionals != null && optionals.Count() > 0)
                {
                    foreach (int str in optionals)
                    {
                        if (!deleted_vchid.Contains(str.ToString()))
                        {
                            deleted_vchid.Add(str.ToString());
                        }
                    }
                }
                if (deleted_vchid != null && deleted_vchid.Count() > 0)
                {
                    // The WHERE clause joins one equality per id with OR; ids 5 and 7 give
                    // master_id = '5' OR master_id = '7'.
                    string query = "SELECT DISTINCT voucher_ledger.party_id FROM voucher_ledger WHERE ";
                    int gg = 0;
                    foreach (var str in deleted_vchid)
                    {
                        query = query + " voucher_ledger.master_id = '" + str.Replace("'", "''") + "' ";
                        // OR is added only between terms, so the clause never ends with a dangling
                        // OR.
                        if ((gg + 1) < deleted_vchid.Count())
                        {
                            query += " OR ";
                        }
                        gg++;
                    }
                    SQLiteDataReader sql_reader = d_db.execute_query(query, null, null);
                    if (sql_reader.HasRows)
                    {
                        while (sql_reader.Read())
                        {
                            leds.Add(sql_reader["party_id"].ToString());
                        }
                    }
                    // With no matching parties no transaction is opened and nothing is reported.
                    if (leds.Count() > 0)
                    {
                        d_db.begin_transaction();
                        foreach (string str in leds)
                        {
                            // rid becomes 1 if any party's recalculation returned a positive
                            // count, and it stays 1 even if later parties return 0.
                            if (set_bills("BalFromCache", str) > 0)
                            {
                                rid = 1;
                            }
                        }
                        d_db.commit();
                    }
                    if (rid > 0)
                    {
                        error("Deleted entries with balances are inserted ", company);
                    }
                }
            }
            catch (Exception ex)
            {
                error("ERROR WHILE STORING DELETED ENTRIES WITH BALANCES CAUSING " + ex.ToString(), company);
                d_db.rollback();
            }
        }

        /// <summary>
        /// Inserts one deleted-info row from a cache record, then updates m_time and is_active on
        /// every row sharing its master id.
        /// </summary>
        private void deleted_info(XmlNode xml, int is_active)
        {
            string delt_time = read_from_xml_text(xml, "TROFEODELETEDATE");
            try
            {
                if (delt_time != "")
                {
                    // The first character returned by NewDetails.get_symbols is treated as the
                    // date separator and replaced with "-" everywhere, so the value can match the
                    // d-MMM-yy or d-MMM-yyyy patterns with a HH:mm:ss time.
                    string symb = NewDetails.get_symbols(delt_time);
                    if (symb != "")
                    {
                        symb = symb.ToCharArray()[0].ToString();
                        delt_time = delt_time.Replace(symb, "-");
                        // A successful parse rewrites the value as yyyy-MM-dd HH:mm:ss; two- and
                        // four-digit years are both accepted.
                        delt_time = DateTime.ParseExact(delt_time, new String[] { "d-MMM-yy HH:mm:ss", "d-MMM-yyyy HH:mm:ss" }, CultureInfo.InvariantCulture, DateTimeStyles.None).ToString("yyyy-MM-dd HH:mm:ss");
                    }
                }
            }
            catch (Exception ex)
            {
                // A parse failure is only reported. The insert below still runs and stores the
                // date with its separators already replaced.
                error("ERROR WHILE FORMATTING DELETED ENTRIES CAUSING " + ex.ToString(), company);
            }
            _mColumns.Clear();
            _mColumns.Add(Variables.sno, formatValues(read_from_xml_text(xml, "TROFEODELETECOUNT")));
            _mColumns.Add(Variables.master_id, formatValues(read_from_xml_text(xml, "TROFEOMASTERID")));
            _mColumns.Add(Variables.deleted_by, formatValues(read_from_xml_text(xml, "TROFEODELETEUSER")));
            _mColumns.Add(Variables.deleted_date, formatValues(delt_time));
            // Type "1" marks a delete action and "2" any other action, matching the branches in
            // get_deleted_entries.
            _mColumns.Add(Variables.type, formatValues(read_from_xml_text(xml, "TROFEOACTIONTYPE").ToLower() == "delete" ? "1" : "2"));
            _mColumns.Add(Variables.c_time, formatValues(DateTime.Now.ToString("dd-MM-yyyy-HH-mm-ss")));
            // is_active is added only when nonzero, and the update below sets it for both values.
            if (is_active != 0)
            {
                _mColumns.Add(Variables.is_active, formatValues("1"));
            }
            d_db.insert(Variables.tb_deleted_info, _mColumns);
            _mColumns.Clear();
            JObject whrcls = new JObject();
            whrcls[Variables.master_id] = formatValues(read_from_xml_text(xml, "TROFEOMASTERID"));
            _mColumns.Add(Variables.m_time, formatValues(DateTime.Now.ToString("dd-MM-yyyy-HH-mm-ss")));
            _mColumns.Add(Variables.is_active, formatValues(is_active.ToString()));
            // The update matches on master id alone, so older rows with the same master id get the
            // new is_active and m_time as well.
            d_db.update(Variables.tb_deleted_info, _mColumns, whrcls);
            _mColumns.Clear();
        }

        #endregion

        #region LEDGER or OUTSTANDING BALANCE

        /// <summary>
        /// Collects the party ids touched by vouchers from lsfl up to the day before b_to, and then
        /// recalculates bills. If there is no balance table or it is empty, every ledger is
        /// recalculated; otherwise only the collected party ids are.
        /// </summary>
        private void get_balance(string request, int at)
        {
            NewDetails.at = at.ToString();
            addCompany.bg_cpy_add.ReportProgress(0);
            try
            {
                string lsfl = "", lmfl = "";
                error("1 pre_form b : " + b_from, company);
                // Both error calls around this line print b_from before and after formatting, as a
                // trace of the value used.
                lsfl = format_date(b_from, "yyyy-MM-dd");
                error("1 pre_form a : " + b_from, company);
                if (local_db_exists)
                {
                    // The incremental fetch runs only when a local database exists and the
                    // formatted lsfl differs from parse_bfrom.
                    if (lsfl != parse_bfrom)
                    {
                        // b_to must be in yyyy-MM-dd. Moving back one day and switching to
                        // yyyyMMdd ends the range on the day before b_to, so the first of a month
                        // becomes the last day of the previous month.
                        DateTime tdt = DateTime.ParseExact(b_to, "yyyy-MM-dd", CultureInfo.InvariantCulture);
                        tdt = tdt.AddDays(-1);
                        lmfl = tdt.ToString("yyyyMMdd");
                        var reqs = TallyXmlRequest.build_bal_voucher_request(company, lsfl, lmfl, "", gbl_alter, "0");
                        var xmlr = UseWebRequest("Balancing", reqs, false);
                        // This check covers null; an empty reply fails StartsWith("<") and is
                        // skipped as well.
                        if (xmlr != null && xmlr.StartsWith("<"))
                        {
                            xmlr = xmlr.Contains("UDF:") ? xmlr.Replace("UDF:", "") : xmlr;
                            // Wrapping in ENVELOPE lets a reply with several top-level elements
                            // load as one document. A reply starting with <RESPONSE> is not
                            // wrapped, fails the ENVELOPE check and is ignored.
                            if (xmlr != "" && !xmlr.StartsWith("<RESPONSE>"))
                            {
                                xmlr = "<ENVELOPE>" + xmlr + "</ENVELOPE>";
                            }
                            XmlDocument xmldoc = new XmlDocument();
                            xmldoc.LoadXml(xmlr);
                            if (xmldoc.FirstChild.Name == "ENVELOPE")
                            {
                                XmlElement rot = xmldoc.DocumentElement;
                                int actschl = rot.ChildNodes.Count;
                                if (actschl > 0)
                                {
                                    error(company + " OLD LEDGER FILTERED " + actschl.ToString(), company);
                                    for (int i = 0; i < actschl; i++)
                                    {
                                        _mColumns.Clear();
                                        XmlNode xml = rot.ChildNodes[i];
                                        // Only children with at least one LEDGERDETAILS element
                                        // are examined; each of those elements gives one party id.
                                        if (xml.SelectSingleNode("LEDGERDETAILS") != null)
                                        {
                                            XmlNodeList nodeList = xml.SelectNodes("LEDGERDETAILS");
                                            if (nodeList.Count > 0)
                                            {
                                                foreach (XmlNode nd in nodeList)
                                                {
                                                    _mColumns.Clear();
                                                    string pid = read_from_xml_text(nd, "PARTYID");
                                                    // get_ledger_info runs for every party id, including
                                                    // ids already in party_ids.
                                                    get_ledger_info(pid);
                                                    // party_ids is a shared list, so the check keeps ids
                                                    // added earlier from being listed twice.
                                                    if (!party_ids.Contains(pid))
                                                    {
                                                        party_ids.Add(pid);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                //fresh bal fetching
                int bf = 0;
                error("Altered Count : " + party_ids.Count().ToString(), company);
                // A full rebuild is chosen when there is no balance database or the balance table
                // has no rows, whatever party_ids holds.
                if (!balance_db_exists || !d_db.has_rows(Variables.tb_voucher_bal))
                {
                    string whrcls = "";
                    // whrcls is empty, so the count covers the whole ledger table and serves only
                    // as the progress total.
                    string count = d_db.find_aggregate(Variables.tb_ledger, Variables.id, Variables.none_, Variables.ag_count, whrcls, "OR");
                    string query = "SELECT " + Variables.master_id + " FROM " + Variables.tb_ledger;
                    SQLiteDataReader sql_reader = d_db.execute_query(query + whrcls, null, "AND");
                    if (sql_reader.HasRows)
                    {
                        int row = 0, tot = System.Convert.ToInt32(count);
                        d_db.begin_transaction();
                        while (sql_reader.Read())
                        {
                            row++;
                            // bf turns 1 as soon as one ledger yields a positive result and stays
                            // 1 after that.
                            if (set_bills(request, sql_reader[Variables.master_id].ToString()) > 0)
                            {
                                bf = 1;
                            }
                            // Progress is reported only when the counted total is positive.
                            if (tot > 0)
                            {
                                setup_progress(row, tot);
                            }
                        }
                        d_db.commit();
                    }
                    sql_reader.Close();
                }
                else
                if (balance_db_exists && party_ids.Count() > 0)
                {
                    // Only the changed parties found above, together with any already in
                    // party_ids, are recalculated, all inside one transaction.
                    int count = party_ids.Count();
                    d_db.begin_transaction();
                    string query = ""; int row = 0;
                    for (int i = 0; i < count; i++)
                    {
                        query = query + " $MasterID = " + party_ids[i].ToString();
                        if (set_bills(request, party_ids[i].ToString()) > 0)
                        {
                            bf = 1;
                        }
                        if ((i + 1) < count)
                        {
                            query += " OR ";
                        }
                        setup_progress(i + 1, count);
                    }
                    d_db.commit();
                }
                // cont is set when any bill was written, or when a balance database exists and no
                // parties changed. Otherwise the step is reported as failed and cont is left as it
                // was.
                if (bf > 0)
                {
                    cont = 1;
                    error(company + " Balance Inserted", company);
                }
                else
                if (balance_db_exists && party_ids.Count() <= 0)
                {
                    cont = 1;
                    error(company + " Balance Updated", company);
                }
                else
                {
                    error("Tally connection failed while importing Outstanding Details", company);
                }
            }
            catch (Exception exc)
            {
                error("ERROR WHILE INSERTING OUT BALANCES CAUSING " + exc.ToString(), company);
                // Undoes any open d_db transaction so that no partial balance set is kept.
                d_db.rollback();
            }
        }

        #endregion
    }
}
