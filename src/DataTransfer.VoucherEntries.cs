/*
 * Pulls one batch of voucher entries as XML from a web request and stores them in a local SQLite
 * database. transfer_data wraps and parses the response, then walks each entry inside one
 * transaction. An entry of an accepted type is written to the vouchers table, and insert_ledgers
 * and insert_stocks write its child rows. Those two call each other for nested LEDGERDETAILS and
 * ITEMDETAILS nodes, and they add bill, bank and batch rows. Every insert reuses the shared
 * _mColumns map and clears it first, so each caller must finish its own insert before calling
 * down. Every entry, or only some, also updates a single-row indexer table that records how far
 * the sync has got.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SQLite;
using System.Globalization;
using System.IO.Compression;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;


namespace SolveVan
{
    partial class DataTransfer
    {
        /// <summary>
        /// Fetches, parses and stores the vouchers for one request window. A non-empty current_date
        /// means a single-day pull; otherwise start and end only label the log messages. db_check
        /// switches between progress-bar reporting and per-day skip messages. cur_lst_id sets an
        /// upper alter-id bound when the local database is absent.
        /// </summary>
        private void transfer_data(string company, string don_from, string don_to, string current_date, string start, string end, bool db_check, string task, string cur_lst_id)
        {
            // Written into the indexer's is_done column: "0" for a dated, single-day pull and "1"
            // when current_date is empty.
            string is_optional = (current_date != "") ? "0" : "1";
            int res = 0;
            // Row id of the voucher last inserted in this call, passed to children as their
            // vch_id; "0" until a non-cancelled insert succeeds.
            string insert_id = "0";
            
            /*insert vouchers*/
            string url = TallyXmlRequest.build_first_voucher_request(company, don_from, don_to, current_date, cur_lst_id, "0");

            // A null or non-XML response goes to the final else, which only logs a skip message
            // when db_check is false.
            string response = UseWebRequest(task, url, false);
            if (response != null && response.StartsWith("<"))
            {
                // Removing the "UDF:" prefix turns prefixed tag names into plain ones, because
                // XmlDocument rejects an element prefix that has no namespace declaration.
                response = (response.Contains("UDF:")) ? response.Replace("UDF:", "") : response;

                if (response != "" && !response.StartsWith("<RESPONSE>"))
                {
                    // Wrapping the entries gives the fragment one root, so sibling voucher
                    // elements load as one document. A <RESPONSE> reply is left unwrapped and ends
                    // up in the "Unidentified response" branch below.
                    response = "<ENVELOPE>" + response + "</ENVELOPE>";
                }
                
                string pattern = "";
                response = Regex.Replace(response, pattern, string.Empty, RegexOptions.Compiled);
                
                XmlDocument xd = new XmlDocument();
                xd.LoadXml(response);
                

                // Only an ENVELOPE root is treated as voucher data; each of its child nodes is one
                // voucher entry.
                if (xd.FirstChild.Name == "ENVELOPE")
                {                    
                    XmlElement root = xd.DocumentElement;
                    int entries_count = root.ChildNodes.Count;

                    if (!db_check)
                    {
                        error(company + " Total number of entries on " + current_date + " is " + entries_count, company);
                    }
                    else
                    {
                        error(company + " Total number of entries between " + start + " and " + end + " is " + entries_count, company);
                    }

                    if (entries_count > 0)
                    {
                        // All inserts and updates for this batch share one transaction, committed
                        // after the loop. The loop can end normally or through either break, and
                        // entries processed before a break are still committed.
                        d_db.begin_transaction();

                        for (int i = 0; i < entries_count; i++ )
                        {
                            // t_count is the ALTERID of the last entry in the response. It is
                            // recomputed on every pass but is the same each time, and it is stored
                            // in the indexer's t_cnt column.
                            XmlNode last_child_node = root.ChildNodes[entries_count - 1];
                            string t_count = read_from_xml_text(last_child_node, "ALTERID");

                            // Clears columns left over from the previous entry's nested inserts
                            // before this entry is built.
                            _mColumns.Clear();

                            XmlNode xn = root.ChildNodes[i];
                            string alter_id = read_from_xml_text(xn, "ALTERID");
                            string master_id = read_from_xml_text(xn, "MASTERID");

                            error("Received Master and Alter " + master_id + ", " + alter_id + ", " + t_count, company);

                            // With a local database present, the batch stops at the first entry
                            // whose alter id exceeds max_vch_id, and is_done tells the caller that
                            // the voucher sync is complete.
                            if (local_db_exists && max_vch_id < Convert.ToInt32(alter_id))
                            {
                                error(company + " Voucher Transaction Terminated", company);
                                is_done = true;
                                break;
                            }

                            if (!local_db_exists)
                            {
                                // Without a local database, the upper bound is the last entry's
                                // alter id when cur_lst_id is "0", and cur_lst_id otherwise. For
                                // example, with cur_lst_id "100", an entry with alter id 101 stops
                                // the loop; with cur_lst_id "0" and a last ALTERID of 120, an
                                // entry at 130 stops it.
                                if (cur_lst_id == "0" ? Convert.ToInt32(t_count) < Convert.ToInt32(alter_id) : Convert.ToInt32(cur_lst_id) < Convert.ToInt32(alter_id))
                                {
                                    error(company + " " + current_date + "  transaction terminated causing id overload", company);
                                    break;
                                }
                            }

                            string exp_view = read_from_xml_text(xn, "EXPVIEW");
                            // Entries with no EXPVIEW, or with a type that type_accept refuses,
                            // are not stored as vouchers; the else branch at the bottom only
                            // advances the indexer.
                            if (exp_view != "" && type_accept(exp_view))
                            {
                                // A cancelled entry moves the indexer to this alter id before it
                                // is stored. The ISOPTIONAL branch below runs the same update, and
                                // entries that are neither do not touch the indexer here.
                                if (read_from_xml_text(xn, "ISCANCEL").ToLower() == "yes")
                                {
                                    string c_query = string.Empty;
                                    string t_cnt = alter_id;

                                    // The UPDATE has no WHERE clause, so it rewrites every indexer
                                    // row. Together with the INSERT-when-empty path, this keeps
                                    // the table as a single progress record.
                                    if (d_db.get_where(Variables.tb_indexer, null))
                                    {
                                        c_query = "UPDATE " + Variables.tb_indexer + " SET " + Variables.a + " = '" + sql_escape(t_cnt) + "', "
                                                + Variables.is_done + " = '" + is_optional + "', " + Variables.vch_date + " = '" + sql_escape(current_date) + "', "
                                                + Variables.t_cnt + " = '" + sql_escape(t_count) + "'";

                                        d_db.execute_non_query(c_query);
                                    }
                                    else
                                    {
                                        c_query = "INSERT INTO " + Variables.tb_indexer + "(" + Variables.a + ", "
                                                + Variables.is_done + ", " + Variables.vch_date + ", " + Variables.t_cnt
                                                + ") VALUES ('" + sql_escape(t_cnt) + "', '" + is_optional + "', '" + sql_escape(current_date) + "', '" + sql_escape(t_count) + "')";

                                        d_db.execute_non_query(c_query);
                                    }
                                }
                                else if (read_from_xml_text(xn, "ISOPTIONAL").ToLower() == "yes")
                                {
                                    string u_query = string.Empty;
                                    string t_cnt = alter_id;

                                    if (d_db.get_where(Variables.tb_indexer, null))
                                    {
                                        u_query = "UPDATE " + Variables.tb_indexer + " SET " + Variables.a + " = '" + sql_escape(t_cnt) + "', " 
                                                + Variables.is_done + " = '" + is_optional + "', " + Variables.vch_date + " = '" + sql_escape(current_date) + "', " 
                                                + Variables.t_cnt + " = '" + sql_escape(t_count) + "'";

                                        d_db.execute_non_query(u_query);
                                    }
                                    else
                                    {
                                        u_query = "INSERT INTO " + Variables.tb_indexer + "(" + Variables.a + ", " 
                                                + Variables.is_done + ", " + Variables.vch_date + ", " + Variables.t_cnt 
                                                + ") VALUES ('" + sql_escape(t_cnt) + "', '" + is_optional + "', '" + sql_escape(current_date) + "', '" + sql_escape(t_count) + "')";

                                        d_db.execute_non_query(u_query);
                                    }
                                }
                                
                                // The ISCANCEL flag as an integer; the branches below treat 0 as a
                                // live voucher and any other value as cancelled.
                                int is_cancelled = int.Parse(read_from_xml_bool_int(xn, "ISCANCEL"));

                                JObject _where = new JObject();
                                _where[Variables.master_id] = formatValues(master_id);

                                // An entry whose master_id is already stored is a re-sent or
                                // altered voucher. The old data is removed first so that the
                                // insert below replaces it instead of duplicating it.
                                if (d_db.get_where(Variables.tb_vouchers, _where))
                                {
                                    if (is_cancelled == 0)
                                    {
                                        // For a live voucher, delete_voucher clears the old data.
                                        // For a cancelled one, only the header row is dropped
                                        // here; its ledger, item and batch rows are kept and
                                        // re-stamped after the new insert.
                                        delete_voucher(master_id, "4");
                                    }
                                    else
                                    {
                                        string d_query = "DELETE FROM vouchers WHERE master_id='" + sql_escape(master_id) + "'";
                                        d_db.execute_non_query(d_query);
                                    }

                                    // Marks the master_id's row in the deleted-info table as
                                    // active, with a modification time formatted
                                    // day-month-year-hour-minute-second.
                                    _mColumns.Add(Variables.m_time, formatValues(DateTime.Now.ToString("dd-MM-yyyy-HH-mm-ss")));
                                    _mColumns.Add(Variables.is_active, formatValues("1"));
                                    d_db.update(Variables.tb_deleted_info, _mColumns, _where);

                                    // Clears the deleted-info columns so that they do not leak
                                    // into the voucher row built next.
                                    _mColumns.Clear();
                                }

                                // private_id, dt_split_format and vch_dt are instance fields, not
                                // locals, so their values remain set after this entry is
                                // processed.
                                private_id = read_from_xml_text(xn, "PARTYID");
                                
                                _mColumns.Add(Variables.guid, formatValues(guid));

                                dt_split_format = NewDetails.get_symbols(read_from_xml_text(xn, "DATE"));
                                // Keeps only the first separator character returned for the
                                // voucher date. An empty result from get_symbols would make the
                                // [0] index throw.
                                dt_split_format = dt_split_format.ToCharArray()[0].ToString();
                                _mColumns.Add(Variables.vch_no, formatValues(read_from_xml_text(xn, "VOUCHERNO")));
                                _mColumns.Add(Variables.ref_no, formatValues(read_from_xml_text(xn, "REFERENCENO")));
                                _mColumns.Add(Variables.mobile_user, formatValues(read_from_xml_text(xn, "TISVMUSR")));
                                _mColumns.Add(Variables.sales_user, formatValues(read_from_xml_text(xn, "SALESOWNERNAME")));
                                _mColumns.Add(Variables.is_mobile_entry, formatValues(read_from_xml_bool_int(xn, "TISVISMOB")));
                                _mColumns.Add(Variables.is_delivered, formatValues(read_from_xml_bool_int(xn, "TISVISDEL")));

                                // get_vch_date parses with the exact pattern yyyy-MM-dd, so
                                // read_from_xml_date must return that form; any other shape throws
                                // FormatException.
                                vch_dt = get_vch_date(read_from_xml_date(xn, "DATE", "d-M-yyyy"));

                                _mColumns.Add(Variables.vch_date, formatValues(read_from_xml_date(xn, "DATE", "d-M-yyyy")));
                                _mColumns.Add(Variables.ref_date, formatValues(read_from_xml_date(xn, "REFERENCEDATE", "d-M-yyyy")));
                                
                                string vch_pos = read_from_xml_text(xn, "VCHPOSITION");
                                _mColumns.Add(Variables.sort_position, formatValues(vch_pos));

                                string vch_type_id = read_from_xml_text(xn, "TSVCHID");
                                _mColumns.Add(Variables.vtype_id, formatValues(vch_type_id));

                                // TSVCHID is looked up as a master_id in the voucher-type table.
                                // The result always holds the name and reserved_name keys, empty
                                // when no row matches, so the two index reads below cannot fail on
                                // a missing key.
                                Dictionary<string, string> res_vch = get_voucher_type_info_by_pos(vch_type_id);
                                _mColumns.Add(Variables.vch_type, formatValues(res_vch[Variables.name]));
                                _mColumns.Add(Variables.vouc_parent, formatValues(res_vch[Variables.reserved_name]));

                                _mColumns.Add(Variables.party_id, formatValues(private_id));
                                Dictionary<string, string> res_party = get_ledger_info(private_id);
                                _mColumns.Add(Variables.name, formatValues(res_party[Variables.customer_name]));
                                _mColumns.Add(Variables.parent, formatValues(res_party[Variables.cus_group]));

                                _mColumns.Add(Variables.narration, formatValues(read_from_xml_text(xn, "NARRATION")));

                                _mColumns.Add(Variables.m_name, formatValues(month(read_from_xml_date(xn, "DATE", "d-M-yyyy"))));
                                _mColumns.Add(Variables.amt, formatValues(NewDetails.remove_multi_currency(read_from_xml_text(xn, "AMOUNT"))));
                                _mColumns.Add(Variables.is_optional, formatValues(read_from_xml_bool_int(xn, "ISOPTIONAL")));
                                _mColumns.Add(Variables.is_cancelled, formatValues(read_from_xml_bool_int(xn, "ISCANCEL")));
                                _mColumns.Add(Variables.is_post_dated, formatValues(read_from_xml_bool_int(xn, "ISPOSTDATED")));
                                _mColumns.Add(Variables.exp_view, formatValues(exp_view));

                                _mColumns.Add(Variables.state, formatValues(read_from_xml_text(xn, "STATENAME")));
                                _mColumns.Add(Variables.state_code, formatValues(read_from_xml_text(xn, "STATECODE")));
                                _mColumns.Add(Variables.supply_state, formatValues(read_from_xml_text(xn, "PLACEOFSUPPLY")));
                                _mColumns.Add(Variables.supply_state_code, formatValues(read_from_xml_text(xn, "SUPPLYSTATECODE")));
                                _mColumns.Add(Variables.consignee_state, formatValues(read_from_xml_text(xn, "TSCONSIGNEESTATENAME")));
                                _mColumns.Add(Variables.consignee_state_code, formatValues(read_from_xml_text(xn, "TSCONSIGNEESTATECODE")));
                                _mColumns.Add(Variables.country, formatValues(read_from_xml_text(xn, "TSCOUNTRYOFRESIDENCE")));
                                // Packs several dispatch and order fields of the entry into one
                                // additional-info value through additional_info_xml.
                                _mColumns.Add(Variables.additional_info, formatValues(additional_info_xml(xn, "DESTINATION", "DOCUMENTNO", "BLNO", "BLDT", "MOTERVEHICLE", "DESPATCH", "DUEPAYMENT", "ORDERREFERENCE")));
                                _mColumns.Add(Variables.tod_info, formatValues(tod_info_xml(xn, "ORDERTERMS")));
                                _mColumns.Add(Variables.buyer_info, formatValues(buyer_info_xml(xn, "TSBPARTYNAME", "BUYERGST", "TSADDRESS")));
                                _mColumns.Add(Variables.consignee_info, formatValues(consignee_info_xml(xn, "BUYERNAME", "TSCONSIGNEEGSTIN", "BUYERADDRESS")));
                                // combine_info reuses buyer_info_xml with the BUYER* tags, whereas
                                // buyer_info reads the party's own name and address tags.
                                _mColumns.Add(Variables.combine_info, formatValues(buyer_info_xml(xn, "BUYERNAME", "BUYERGST", "BUYERADDRESS")));

                                _mColumns.Add(Variables.alter_id, formatValues(alter_id));
                                _mColumns.Add(Variables.master_id, formatValues(master_id));
                                _mColumns.Add(Variables.c_time, formatValues(DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss")));

                                // Each vouchers row is inserted once per entry, and child rows are
                                // attached only when the insert reports at least one affected row.
                                res = d_db.insert(Variables.tb_vouchers, _mColumns);

                                if (res > 0)
                                {
                                    string vch_query = string.Empty;
                                    if (is_cancelled == 0)
                                    {
                                        // Fetches the new voucher's row id before any child
                                        // inserts run, because each child row stores it as vch_id.
                                        insert_id = d_db.insert_id(Variables.tb_vouchers);

                                        if(xn.SelectSingleNode("LEDGERDETAILS")!=null)
                                        {
                                            // The entry's EXPVIEW is passed as the voucher type,
                                            // which later decides whether bill allocations are
                                            // stored for each ledger.
                                            insert_ledgers(xn, master_id, alter_id, insert_id, exp_view);
                                        }

                                        if (xn.SelectSingleNode("ITEMDETAILS") != null)
                                        {
                                            insert_stocks(xn, master_id, alter_id, insert_id, "Stock", "");
                                        }
                                    }
                                    else
                                    {
                                        // A cancelled voucher keeps its earlier ledger, item and
                                        // batch rows, which are re-stamped with the new alter id.
                                        // Its bill and bank rows are deleted outright.
                                        vch_query = "UPDATE voucher_ledger SET alter_id='" + sql_escape(alter_id) + "' WHERE master_id='" + sql_escape(master_id) + "'";
                                        d_db.execute_non_query(vch_query);

                                        vch_query = "UPDATE voucher_items SET alter_id='" + sql_escape(alter_id) + "' WHERE master_id='" + sql_escape(master_id) + "'";
                                        d_db.execute_non_query(vch_query);

                                        vch_query = "UPDATE voucher_item_batch SET alter_id='" + sql_escape(alter_id) + "' WHERE master_id='" + sql_escape(master_id) + "'";
                                        d_db.execute_non_query(vch_query);

                                        vch_query = "DELETE FROM voucher_bills WHERE master_id='" + sql_escape(master_id) + "'";
                                        d_db.execute_non_query(vch_query);

                                        vch_query = "DELETE FROM voucher_bank WHERE master_id='" + sql_escape(master_id) + "'";
                                        d_db.execute_non_query(vch_query);
                                    }
                                }
                            }
                            else
                            {
                                // Entries that are skipped still move the indexer to their alter
                                // id, so a later resume starts after them.
                                string c_query = string.Empty;
                                string t_cnt = alter_id;

                                if (d_db.get_where(Variables.tb_indexer, null))
                                {
                                    c_query = "UPDATE " + Variables.tb_indexer + " SET " + Variables.a + " = '" + sql_escape(t_cnt) + "', "
                                            + Variables.is_done + " = '" + is_optional + "', " + Variables.vch_date + " = '" + sql_escape(current_date) + "', "
                                            + Variables.t_cnt + " = '" + sql_escape(t_count) + "'";
                                            
                                    d_db.execute_non_query(c_query);
                                }
                                else
                                {
                                    c_query = "INSERT INTO " + Variables.tb_indexer + "(" + Variables.a + ", "
                                            + Variables.is_done + ", " + Variables.vch_date + ", " + Variables.t_cnt
                                            + ") VALUES ('" + sql_escape(t_cnt) + "', '" + is_optional + "', '" + sql_escape(current_date) + "', '" + sql_escape(t_count) + "')";
                                    
                                    d_db.execute_non_query(c_query);
                                }
                            }

                            // The progress bar advances only in db_check mode, counting entries
                            // from 1 to entries_count.
                            if (db_check && entries_count > 0)
                                setup_progress(i + 1, entries_count);
                        }
                        d_db.commit();
                    }
                    else
                    {
                        if (!db_check)
                            error(company + " Entries Skipped on " + current_date, company);
                    }
                }
                else
                {
                    // Reached when the parsed root is not ENVELOPE, for example an unwrapped
                    // <RESPONSE> reply.
                    if (!db_check)
                        error(company + " Entries Skipped on " + current_date, company);

                    error("Unidentified response received from tally for " + task, company);
                }
            }
            else
            {
                if (!db_check)
                    error(company + " Entries Skipped on " + current_date, company);
            }
        }

        /// <summary>
        /// Doubles each single quote so that a value can sit inside a single-quoted SQL literal,
        /// for example it's becomes it''s. A null input is returned as null, which string
        /// concatenation treats as empty.
        /// </summary>
        private static string sql_escape(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }

        /// <summary>
        /// Looks up a voucher type's name and reserved name by master_id. It returns empty strings
        /// for both when no row matches.
        /// </summary>
        private Dictionary<string, string> get_voucher_type_info_by_pos(string vch_position)
        {
            Dictionary<string, string> res_vch = new Dictionary<string, string>();
            string query = "SELECT " + Variables.name + ", " + Variables.reserved_name + " FROM " + Variables.tb_voucher_type + " WHERE " + Variables.master_id + " = '" + sql_escape(vch_position) + "' LIMIT 1 ";
            // The defaults guarantee both keys exist, so callers can index the result even on a
            // miss.
            res_vch.Add(Variables.name, "");
            res_vch.Add(Variables.reserved_name, "");

            SQLiteDataReader res = d_db.execute_query(query, null, "AND");

            if (res.HasRows)
            {
                // Clearing the defaults before Read lets the loop Add the real values without a
                // duplicate-key error. LIMIT 1 keeps the loop to a single pass.
                res_vch.Clear();
                while (res.Read())
                {
                    res_vch.Add(Variables.name, res[Variables.name].ToString());
                    res_vch.Add(Variables.reserved_name, res[Variables.reserved_name].ToString());
                }
            }
            // Closing the reader before returning frees it for the next query on the same
            // connection.
            res.Close();
            return res_vch;
        }

        /******************************Insertion Part Starts Here*******************************/
        private void insert_ledgers(XmlNode mXml, string master_id, string alter_id, string insert_id, string voucher_type)
        {
            // Writes one voucher_ledger row for each LEDGERDETAILS child of the node. Each row
            // then gets its bill, bank and nested item rows, linked through the new ledger row id.
            // voucher_type receives the entry's EXPVIEW from transfer_data, or "Stock" when called
            // from insert_stocks.
            string ledger_insert_id = "0";
            XmlNodeList mLedgerDetails = mXml.SelectNodes("LEDGERDETAILS");
            
            if (mLedgerDetails.Count > 0)
            {
                foreach (XmlNode each_ledger in mLedgerDetails)
                {
                    // Nested insert_bills, insert_banks and insert_stocks calls from the previous
                    // pass overwrite _mColumns, so the map is cleared at the start of every
                    // ledger.
                    _mColumns.Clear();

                    string party_id = read_from_xml_text(each_ledger, "PARTYID");
                    Dictionary<string, string> res = get_ledger_info(party_id);

                    // When a local database exists, each distinct ledger party id is collected
                    // once in party_ids; repeats are skipped by the Contains check.
                    if (local_db_exists && !party_ids.Contains(party_id))
                    {
                        party_ids.Add(party_id);
                    }

                    _mColumns.Add(Variables.l_name, formatValues(res[Variables.customer_name]));
                    _mColumns.Add(Variables.tax_type, formatValues(read_from_xml_text(each_ledger, "TAXTYPE")));
                    _mColumns.Add(Variables.gst_header, formatValues(read_from_xml_text(each_ledger, "GDTYPE")));
                    _mColumns.Add(Variables.invoice_rate, formatValues(read_from_xml_text(each_ledger, "EXPBASICRATE")));
                    _mColumns.Add(Variables.l_amt, formatValues(NewDetails.remove_multi_currency(read_from_xml_text(each_ledger, "LEDGERAMOUNT"))));
                    _mColumns.Add(Variables.alter_id, formatValues(alter_id));
                    _mColumns.Add(Variables.master_id, formatValues(master_id));
                    _mColumns.Add(Variables.party_id, formatValues(party_id));
                    _mColumns.Add(Variables.vch_id, formatValues(insert_id));
                    _mColumns.Add(Variables.guid, formatValues(guid));
                    _mColumns.Add(Variables.c_time, formatValues(DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss")));

                    if (d_db.insert(Variables.tb_voucher_ledger, _mColumns) > 0)
                    {
                        // The ledger row id becomes the parent link (ledger_id or bill_ledger_id)
                        // for the bill and bank rows written below.
                        ledger_insert_id = d_db.insert_id(Variables.tb_voucher_ledger);

                        // Bill allocations are stored only when allocation_type accepts the
                        // voucher type; bank allocations and nested items do not depend on it.
                        if (each_ledger.SelectSingleNode("BILLALLOCATIONS") != null && allocation_type(voucher_type))
                        {
                            insert_bills(each_ledger, master_id, alter_id, ledger_insert_id, insert_id, party_id);
                        }

                        if (each_ledger.SelectSingleNode("BANKALLOCATIONS") != null)
                        {
                            insert_banks(each_ledger, master_id, alter_id, ledger_insert_id, insert_id, party_id);
                        }

                        if (each_ledger.SelectSingleNode("ITEMDETAILS") != null)
                        {
                            // Item details nested under a ledger go back into insert_stocks. This
                            // mutual recursion follows the XML as deep as it nests.
                            insert_stocks(each_ledger, master_id, alter_id, insert_id, voucher_type, ledger_insert_id);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes one voucher_bank row for each BANKALLOCATIONS child of a ledger node. Each row is
        /// tied to the voucher, the ledger row and the ledger's party.
        /// </summary>
        private void insert_banks(XmlNode xn_ledger, string master_id, string alter_id, string ledger_insert_id, string insert_id, string party_id)
        {
            XmlNodeList mBankDetails = xn_ledger.SelectNodes("BANKALLOCATIONS");
            if (mBankDetails.Count > 0)
            {
                foreach (XmlNode each_bank in mBankDetails)
                {
                    _mColumns.Clear();
                    
                    string bank_party = read_from_xml_text(each_bank, "LEDBANKPARTYID");
                    // A blank bank party id stores an empty name. A non-blank id whose lookup
                    // returns no entries adds no name column at all, so the row is inserted
                    // without it.
                    if (bank_party != "")
                    {
                        Dictionary<string, string> res = get_ledger_info(bank_party);
                        if (res.Count > 0)
                        {
                            _mColumns.Add(Variables.name, formatValues(res[Variables.customer_name]));
                        }
                    }
                    else
                    {
                        _mColumns.Add(Variables.name, formatValues(""));
                    }

                    _mColumns.Add(Variables.alloc_name, formatValues(read_from_xml_text(each_bank, "ALLOCNAME")));
                    _mColumns.Add(Variables.acc_no, formatValues(read_from_xml_text(each_bank, "ACCNO")));
                    _mColumns.Add(Variables.bank_name, formatValues(read_from_xml_text(each_bank, "BANK")));
                    _mColumns.Add(Variables.ifsc, formatValues(read_from_xml_text(each_bank, "IFSC")));
                    _mColumns.Add(Variables.branch, formatValues(read_from_xml_text(each_bank, "BRANCH")));
                    _mColumns.Add(Variables.cheque_no, formatValues(read_from_xml_text(each_bank, "CHEQUENO")));
                    _mColumns.Add(Variables.cheque_date, formatValues(read_from_xml_date(each_bank, "CHEQUEDT", "d-M-yyyy")));
                    _mColumns.Add(Variables.transaction_type, formatValues(read_from_xml_text(each_bank, "TRANSACTIONTYPE")));
                    _mColumns.Add(Variables.payment_favouring, formatValues(read_from_xml_text(each_bank, "PAYMENTFAVOURING")));
                    _mColumns.Add(Variables.alter_id, formatValues(alter_id));
                    _mColumns.Add(Variables.master_id, formatValues(master_id));
                    _mColumns.Add(Variables.vch_id, formatValues(insert_id));
                    _mColumns.Add(Variables.ledger_id, formatValues(ledger_insert_id));
                    _mColumns.Add(Variables.guid, formatValues(guid));
                    _mColumns.Add(Variables.party_id, formatValues(party_id));
                    // The creation time here is formatted as year-month-day-hour:minute:second,
                    // with colons in the time part.
                    _mColumns.Add(Variables.c_time, formatValues(DateTime.Now.ToString("yyyy-MM-dd-HH:mm:ss")));

                    d_db.insert(Variables.tb_voucher_bank, _mColumns);
                }
            }
        }

        /// <summary>
        /// Writes one voucher_bills row for each BILLALLOCATIONS child of a ledger node. The row's
        /// amount has multi-currency text removed, and it is linked to the voucher through vch_id
        /// and to the ledger row through bill_ledger_id.
        /// </summary>
        private void insert_bills(XmlNode xn_ledger, string master_id, string alter_id, string ledger_insert_id, string insert_id, string party_id)
        {
            XmlNodeList mBillDetails = xn_ledger.SelectNodes("BILLALLOCATIONS");
            if (mBillDetails.Count > 0)
            {
                foreach (XmlNode each_bill in mBillDetails)
                {
                    _mColumns.Clear();
                    _mColumns.Add(Variables.bill_id, formatValues(read_from_xml_text(each_bill, "BILLID")));
                    _mColumns.Add(Variables.bill_date, formatValues(read_from_xml_date(each_bill, "BILLDATE", "d-M-yyyy")));
                    _mColumns.Add(Variables.due_date, formatValues(read_from_xml_date(each_bill, "BILLDUE", "d-M-yyyy")));
                    _mColumns.Add(Variables.bill_type, formatValues(read_from_xml_text(each_bill, "BILLTYPE")));
                    _mColumns.Add(Variables.amt, formatValues(NewDetails.remove_multi_currency(read_from_xml_text(each_bill, "BILLAMOUNT"))));
                    _mColumns.Add(Variables.master_id, formatValues(master_id));
                    _mColumns.Add(Variables.alter_id, formatValues(alter_id));
                    _mColumns.Add(Variables.bill_no, formatValues(read_from_xml_text(each_bill, "BILLNO")));
                    _mColumns.Add(Variables.party_id, formatValues(party_id));
                    _mColumns.Add(Variables.vch_id, formatValues(insert_id));
                    _mColumns.Add(Variables.bill_ledger_id, formatValues(ledger_insert_id));
                    _mColumns.Add(Variables.guid, formatValues(guid));
                    _mColumns.Add(Variables.c_time, formatValues(DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss")));
                    d_db.insert(Variables.tb_voucher_bills, _mColumns);
                }
            }
        }

        /// <summary>
        /// Converts a yyyy-MM-dd string into a DateTime using the invariant culture, so the result
        /// does not depend on the machine's locale. Any other layout throws FormatException.
        /// </summary>
        private DateTime get_vch_date(string dts)
        {
            return DateTime.ParseExact(dts, "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Writes one voucher_items row for each ITEMDETAILS child. The parameter insertId is the
        /// voucher row id, while the local insert_id holds each new item row id for that item's
        /// batch rows. Nested ledgers receive the voucher id, not the item id, and are typed
        /// "Stock".
        /// </summary>
        private void insert_stocks(XmlNode mXml, string master_id, string alter_id, string insertId, string voucher_type, string ledger_insert_id)
        {
            string insert_id = "0";
            XmlNodeList mLstDetails = mXml.SelectNodes("ITEMDETAILS");
            if (mLstDetails.Count > 0)
            {
                foreach (XmlNode list in mLstDetails)
                {
                    _mColumns.Clear();

                    string stock_id = read_from_xml_text(list, "STOCKID");

                    // Item name and group come from the local item lookup by STOCKID, not from the
                    // XML entry.
                    Dictionary<string, string> results = get_item_info(stock_id);
                    _mColumns.Add(Variables.item_name, formatValues(results[Variables.item_name]));
                    _mColumns.Add(Variables.item_group, formatValues(results[Variables.item_group]));
                    
                        _mColumns.Add(Variables.item_qty, formatValues(read_from_xml_text(list, "QTY")));
                        _mColumns.Add(Variables.actual_qty, formatValues(read_from_xml_text(list, "ACTUALQTY")));
                        _mColumns.Add(Variables.item_rate, formatValues(NewDetails.remove_multi_currency(read_from_xml_text(list, "RATE"))));
                        _mColumns.Add(Variables.mrp_rate, formatValues(NewDetails.remove_multi_currency(read_from_xml_text(list, "TSITEMMRP"))));
                        _mColumns.Add(Variables.item_hsn, formatValues(read_from_xml_text(list, "HSNCODE")));
                        _mColumns.Add(Variables.item_gst, formatValues(read_from_xml_text(list, "IGSTRATE")));
                    
                    // stock_aas reads the item's own LEDGERDETAILS. Missing customer_name or
                    // master_id keys are stored as empty strings, so the stock_account and
                    // ledger_id columns are always present.
                    Dictionary<string, string> stock_ledger = stock_aas(list, "LEDGERDETAILS");
                    if (stock_ledger.ContainsKey(Variables.customer_name))
                    {
                        _mColumns.Add(Variables.stock_account, formatValues(stock_ledger[Variables.customer_name]));
                    }
                    else
                    {
                        _mColumns.Add(Variables.stock_account, formatValues(""));
                    }

                    if (stock_ledger.ContainsKey(Variables.master_id))
                    {
                        _mColumns.Add(Variables.ledger_id, formatValues(stock_ledger[Variables.master_id]));
                    }
                    else
                    {
                        _mColumns.Add(Variables.ledger_id, formatValues(""));
                    }
                    stock_ledger.Clear();
                    
                    _mColumns.Add(Variables.dis_rate, formatValues(percentage_xml(list, "DISCOUNTRATE")));
                    _mColumns.Add(Variables.dis_amt, formatValues(set_drate_xml(list, "DISCOUNTRATE", "RATE")));
                    // set_trate reads the quantity and discount amount already placed in
                    // _mColumns, so those two Adds must stay above this line.
                    _mColumns.Add(Variables.dis_qamt, formatValues(set_trate(_mColumns[Variables.item_qty], _mColumns[Variables.dis_amt])));
                    _mColumns.Add(Variables.item_invoice_price, formatValues(NewDetails.remove_multi_currency(read_from_xml_text(list, "AMOUNT"))));
                    _mColumns.Add(Variables.alter_id, formatValues(alter_id));
                    _mColumns.Add(Variables.master_id, formatValues(master_id));
                    _mColumns.Add(Variables.bud, formatValues(item_description_xml(list, "BUDESC")));
                    _mColumns.Add(Variables.stock_id, formatValues(stock_id));
                    _mColumns.Add(Variables.vch_id, formatValues(insertId));
                    _mColumns.Add(Variables.guid, formatValues(guid));
                    _mColumns.Add(Variables.c_time, formatValues(DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss")));
                    
                    if (d_db.insert(Variables.tb_voucher_items, _mColumns) > 0)
                    {
                        // Fetched before the nested calls, because the insert_ledgers call below
                        // clears and refills _mColumns and inserts rows of its own.
                        insert_id = d_db.insert_id(Variables.tb_voucher_items);

                        if (list.SelectSingleNode("LEDGERDETAILS") != null)
                        {
                            insert_ledgers(list, master_id, alter_id, insertId, "Stock");
                        }

                        if (list.SelectSingleNode("BATCHDETAILS") != null)
                        {
                            // Batch rows receive both the item row id and the voucher row id, plus
                            // the stock id.
                            insert_batch(list, master_id, alter_id, insert_id, insertId, stock_id);
                        }
                    }
                }
            }
        }

        /******************************Insertion Part Ends Here*******************************/
    }
}
