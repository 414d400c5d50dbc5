/*
 * Copies accounting data for one company from Tally into the local SQLite database that d_db
 * wraps. Data arrives in two ways. The xml* methods send an export ENVELOPE for a named report
 * through UseWebRequest and return the reply as a JObject. deleted_vch_info and v_balance call a
 * stored procedure over the _mTallyCon ODBC connection and read its rows directly. Each row or
 * JSON entry becomes column/value pairs in the shared _mColumns map, written with d_db.insert or
 * d_db.update inside a d_db transaction that is committed even when the loop fails partway;
 * progress goes to addCompany.bg_cpy_add and status text to error.
 */
using MetroFramework;
using MetroFramework.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.Data.SQLite;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using System.Globalization;

namespace SolveVan {
    partial class LSDTransfer {
        /// <summary>
        /// Status flag. send_pending_by_array sets it to 1 when it finishes a non-empty pending
        /// list with res above 0, and to 0 when it throws. v_balance sets it to 1 when at least one
        /// bill is inserted. Every other path, including a failing v_balance, leaves it unchanged.
        /// </summary>
        int cont;
        string[] _mAPIS = { "company", "vch_type", "put_temp_godown", "put_godowns", "pending_sorder", "pending_porder", "put_dnote", "put_rnote", "put_item_group_xml", "put_item_group_odbc", "put_items_xml", "put_items_odbc", "put_customer_group_xml", "put_customer_group_odbc", "put_customer_xml", "put_customer_odbc", "vouchers", "balance", "delete", "company", "2" };

        Dictionary<string, string> alter_ids = new Dictionary<string, string>();
        Dictionary<string, string> tax_types = new Dictionary<string, string>();
        string company = string.Empty;
        string guid = string.Empty;
        string db_name = string.Empty;
        string lst_voucher_date = "";
        /// <summary>
        /// Holds the last export request built by the xml* methods. user_delete and delete_log
        /// declare a local of the same name, so they leave this field alone.
        /// </summary>
        string xmlString = string.Empty;
        string sl_guid = string.Empty;
        /// <summary>
        /// Raw reply text of the most recent UseWebRequest call made by the xml* methods,
        /// overwritten on each call.
        /// </summary>
        string responsefromServer = string.Empty;
        string portNo = string.Empty;
        string master = "0";
        string sql = string.Empty;
        string where = string.Empty;
        string dataDB = string.Empty;
        string from_date = string.Empty;
        string to_date = string.Empty;
        string private_id = "0";
        /// <summary>
        /// Master ids whose is_cancelled flag delete_voucher set to "2" (cancels) or "3"
        /// (optionals). An id is appended for each successful update.
        /// </summary>
        List<int> cancels = new List<int>();
        List<int> optionals = new List<int>();
        /// <summary>
        /// Ledger master ids and the id ranges setup_ledger_master cuts from them. v_balance
        /// replaces both with empty lists before a run.
        /// </summary>
        List<int> master_ids = new List<int>();
        List<DM> master_ids_dms = new List<DM>();
        string pr_voucher_date = string.Empty;
        string min_from = string.Empty;
        string is_started = "0";
        DateTime dt_lst_obj;
        DateTime dt_min_obj;
        int total_days;
        CRHelper helper;
        int max_master;
        int max_alter;
        int entered;
        /// <summary>
        /// Period bounds passed verbatim to Tally: as TISVFrom/TISVTo in xmlParams and as the two
        /// arguments of _TISBills in v_balance.
        /// </summary>
        string parse_bfrom = string.Empty;
        string parse_bto = string.Empty;
        int inc_limit;
        int ina_limit;
        /// <summary>
        /// Shared column/value map that the insert and update builders fill. Each builder clears it
        /// before use, deleted_info also clears it afterwards, and set_deleted_id swaps in a new
        /// instance, so no caller may keep entries in it across those calls.
        /// </summary>
        Dictionary<string, string> _mColumns;
        DBManipulation d_db;
        JObject _mWhere;
        int isAllocated;
        List<string> fields;
        /// <summary>
        /// Last change count that set_deleted_id recorded for the "delete" row.
        /// </summary>
        string max_delete = string.Empty;
        JObject t_cmp;
        /// <summary>
        /// ODBC connection to Tally. deleted_vch_info and v_balance open it at their start, close
        /// it at their end, and close it again in their catch blocks.
        /// </summary>
        OdbcConnection _mTallyCon;
        AddCompany addCompany;

        DCBManipulation c_db;

        private int temp_gd;
        private string limit;
        /// <summary>
        /// Built with the same constructor arguments; start_executing forwards to it.
        /// </summary>
        DataTransfer dt;

        /// <summary>
        /// Stores the company context and connects d_db to the database for this company, guid and
        /// db_name at once, so the methods below can query it with no further setup. min_from
        /// starts equal to parse_bfrom.
        /// </summary>
        public LSDTransfer(string company, string guid, string db_name, string b_from, string b_to, string parse_bfrom, string parse_bto, DCBManipulation c_db, AddCompany addCompany) {
            dt = new DataTransfer(company, guid, db_name, b_from, b_to, parse_bfrom, parse_bto, c_db, addCompany);
            this.addCompany = addCompany;
            this.company = company;
            this.guid = guid;
            this.db_name = db_name;
            _mColumns = new Dictionary<string, string>();
            this.c_db = c_db;
            this.d_db = new DBManipulation();
            this.d_db.connectDB(company, guid, db_name);
            this.helper = new CRHelper(NewDetails.generate_key());
            this.parse_bfrom = parse_bfrom;
            this.min_from = parse_bfrom;
            this.parse_bto = parse_bto;
            t_cmp = new JObject();
        }

        /// <summary>
        /// Rewrites a "yyyy-MM-dd" date as "d-M-yyyy", which drops the leading zeros of day and
        /// month. Null or empty input is returned unchanged, and any other shape makes ParseExact
        /// throw a FormatException.
        /// </summary>
        string tally_format(string date) {
            if (date != null && date != "") {
                date = DateTime.ParseExact(date, "yyyy-MM-dd", CultureInfo.InvariantCulture).ToString("d-M-yyyy");
            }
            return date;
        }

        /// <summary>
        /// Runs the DataTransfer built in the constructor and returns its result unchanged.
        /// </summary>
        public int start_executing() {
            return dt.start_executing();
        }

        /// <summary>
        /// Splits im_index into DM ranges of it_def_interval entries and appends them to im_lists,
        /// recursing once per full slice. Each DM holds the first and last value of its slice, so
        /// it bounds the slice only if im_index is sorted. Before the first call it_index must be 0
        /// and it_def_cnt must equal it_def_interval. Example with 1200 ids and an interval of 500:
        /// slices 0-499 and 500-999 are full, then it_def_cnt becomes 1500, which exceeds 1200, so
        /// the else branch adds 1000-1199. An empty list adds nothing.
        /// </summary>
        void setup_item_master() {
            DM dm = new DM();
            if (im_index.Count >= it_def_cnt) {
                dm.min = im_index[it_index];
                dm.max = im_index[(it_index + it_def_interval) - 1];
                it_index += it_def_interval;
                it_def_cnt = it_index + it_def_interval;
                im_lists.Add(dm);
                setup_item_master();
            } else {
                if (it_index < im_index.Count) {
                    dm.min = im_index[it_index];
                    dm.max = im_index[im_index.Count - 1];
                    im_lists.Add(dm);
                }
            }
        }

        /// <summary>
        /// Same slicing as setup_item_master, over master_ids into master_ids_dms, using ld_index,
        /// ld_def_cnt and ld_def_interval. v_balance sets these to 0, 500 and 500, which is the
        /// start state this recursion expects.
        /// </summary>
        void setup_ledger_master() {
            DM dm = new DM();
            if (master_ids.Count >= ld_def_cnt) {
                dm.min = master_ids[ld_index];
                dm.max = master_ids[(ld_index + ld_def_interval) - 1];
                ld_index += ld_def_interval;
                ld_def_cnt = ld_index + ld_def_interval;
                master_ids_dms.Add(dm);
                setup_ledger_master();
            } else {
                if (ld_index < master_ids.Count) {
                    dm.min = master_ids[ld_index];
                    dm.max = master_ids[master_ids.Count - 1];
                    master_ids_dms.Add(dm);
                }
            }
        }

        /// <summary>
        /// Looks up a voucher's party name by the reference number, date and parent type read from
        /// data_obj. Returns an empty string when no voucher matches.
        /// </summary>
        String get_ledger_name(JObject data_obj, string ono, string odate, string o_type) {
            string ledger_name = string.Empty;
            // execute_query receives the where object and the joiner "AND" for the "?"
            // placeholder.
            string sql_qry = "SELECT DISTINCT " + Variables.name + " FROM " + Variables.tb_vouchers + " WHERE ? ";
            JObject where = new JObject();
            where[Variables.ref_no] = setValues(data_obj, ono);
            where[Variables.vch_date] = formatDate(data_obj, odate);
            where[Variables.vouc_parent] = formatValues(o_type);
            SQLiteDataReader sqlite_datareader = d_db.execute_query(sql_qry, where, "AND");
            if (sqlite_datareader.HasRows) {
                // When several distinct names match, the loop keeps the last row read.
                while (sqlite_datareader.Read()) {
                    ledger_name = sqlite_datareader[Variables.name].ToString();
                }
            }
            sqlite_datareader.Close();
            return ledger_name;
        }

        /// <summary>
        /// Writes each entry of the token's pending-order array into the pending-order table,
        /// tagged with type and with the company guid from setCompany. Each entry needs an item
        /// that matches its master id. Its party name comes from a voucher lookup and its customer
        /// group from the ledger table. All inserts share one d_db transaction.
        /// </summary>
        void send_pending_by_array(JObject token, string company, string type) {
            bool in_tx = false;
            try {
                JObject cmp = setCompany(token);
                int res = 0;
                int val;
                // The key is always SOPENDING whatever type is, because ToUpper and Replace are
                // applied to a fixed string.
                var ms_nt = (JArray)token["SOPending".ToUpper().Replace(" ", "")];
                d_db.begin_transaction();
                in_tx = true;
                // If the token has no such key, ms_nt is null and ToList throws after the
                // transaction has begun, so control moves to the catch.
                if (ms_nt.ToList().Count > 0) {
                    foreach (JObject ms in ms_nt) {
                        _mColumns.Clear();
                        List<string> itm_pen_dets = get_item_dets(ms, "TSITEMMASTERID");
                        // Entries whose item master id is missing or unknown are skipped, but they
                        // still set res to 1 and so count as success.
                        if (itm_pen_dets != null && itm_pen_dets.Count() > 0) {
                            _mColumns.Add(Variables.vch_no, setValues(ms, "TSSONO"));
                            _mColumns.Add(Variables.vch_date, formatDate(ms, "TSSODATE"));
                            _mColumns.Add(Variables.due_date, formatNameDate(ms, "DORDUEON"));
                            _mColumns.Add(Variables.name, formatValues(get_ledger_name(ms, "TSSONO", "TSSODATE", type)));
                            JObject cWhere = new JObject();
                            // cus_group is looked up in the ledger table with the already
                            // formatted party name as customer_name.
                            cWhere[Variables.customer_name] = _mColumns[Variables.name];
                            _mColumns.Add(Variables.cus_group, formatValues(d_db.get_single_value(Variables.tb_ledger, Variables.cus_group, cWhere, "")));
                            // If several items match, only the first name/group pair is used.
                            _mColumns.Add(Variables.item_name, formatValues(itm_pen_dets[0]));
                            _mColumns.Add(Variables.item_group, formatValues(itm_pen_dets[1]));
                            _mColumns.Add(Variables.order_qty, setValues(ms, "ORDQTY"));
                            _mColumns.Add(Variables.pending_qty, setValues(ms, "DORPNDGQTY"));
                            _mColumns.Add(Variables.item_rate, setValues(ms, "DORRATE"));
                            // The amount is rate times pending quantity, from total_amt, or empty
                            // when either value is missing.
                            _mColumns.Add(Variables.amt, formatValues(total_amt(ms, "DORRATE", "DORPNDGQTY")));
                            _mColumns.Add(Variables.type, formatValues(type));
                            _mColumns.Add(Variables.guid, setValues(cmp, "guid"));
                            _mColumns.Add(Variables.c_time, formatValues(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
                            val = d_db.insert(Variables.tb_pending_order, _mColumns);
                            // res is never reset, so one successful insert or one skipped entry
                            // anywhere in the list makes the whole run report success.
                            if (val > 0) {
                                res = val;
                            }
                        } else {
                            res = 1;
                        }
                    }
                    if (res > 0) {
                        cont = 1;
                        error(company + " Pending " + type + " is inserted", company);
                    } else {
                        error("Failed to insert pending " + type + " for " + company, company);
                    }
                } else {
                    // cont keeps its previous value when the array is empty.
                    res = 1;
                    error(company + " No pending " + type + " were found", company);
                }
                // The commit runs even after the failure message. An exception skips it, and the
                // catch then commits what was written.
                in_tx = false;
                d_db.commit();
            } catch (Exception e) {
                cont = 0;
                error("ERROR AT INSERTING PENDING " + type + " INA FORMAT CAUSING " + e.Message, company);
                if (in_tx) {
                    d_db.commit();
                }
            }

        }

        /// <summary>
        /// Returns the item name and group for the item master id stored under key in data_obj, as
        /// a name/group pair per matching row. Returns null when the key is absent, its value is
        /// empty or no item matches.
        /// </summary>
        List<string> get_item_dets(JObject data_obj, string key) {

            List<string> itm_dets = null;
            // Keys are upper-cased with spaces removed, so "Ts Item" and "TSITEM" read the same
            // property.
            string ent_val = data_obj.Property(key.ToUpper().Replace(" ", "")) != null ? data_obj[key.ToUpper().Replace(" ", "")].ToString() : "";
            if (ent_val != "") {
                string sql_qry = "SELECT " + Variables.item_name + ", " + Variables.item_group + " FROM " + Variables.tb_item + " WHERE ? ";
                JObject WhereObj = new JObject();
                WhereObj[Variables.master_id] = ent_val;
                SQLiteDataReader reader = d_db.execute_query(sql_qry, WhereObj, "AND");
                if (reader.HasRows) {
                    itm_dets = new List<string>();
                    while (reader.Read()) {
                        itm_dets.Add(reader[Variables.item_name].ToString());
                        itm_dets.Add(reader[Variables.item_group].ToString());
                    }
                }
                reader.Close();
            }
            return itm_dets;
        }

        /// <summary>
        /// Finds an item by name and returns its master id, group and unit per matching row.
        /// Returns null for an empty name or no match, so callers must check for null before
        /// indexing.
        /// </summary>
        List<string> get_item_dets_by_name(string key) {
            List<string> itm_dets = null;
            if (key != "") {
                string sql_qry = "SELECT " + Variables.master_id + ", " + Variables.item_group + ", " + Variables.uom + " FROM " + Variables.tb_item + " WHERE ? ";
                JObject WhereObj = new JObject();
                WhereObj[Variables.item_name] = formatValues(key);
                SQLiteDataReader reader = d_db.execute_query(sql_qry, WhereObj, "AND");
                if (reader.HasRows) {
                    itm_dets = new List<string>();
                    while (reader.Read()) {
                        itm_dets.Add(reader[Variables.master_id].ToString());
                        itm_dets.Add(reader[Variables.item_group].ToString());
                        itm_dets.Add(reader[Variables.uom].ToString());
                    }
                }
                reader.Close();
            }
            return itm_dets;
        }

        /// <summary>
        /// Multiplies rate by pending quantity as floats and returns the product as text, or an
        /// empty string when either value is missing. Example: rate "10" and quantity "3 Nos" give
        /// quantity "3" and result "30".
        /// </summary>
        String total_amt(JObject data_obj, string rate, string p_qty) {
            string i_rate = data_obj.Property(rate.ToUpper().Replace(" ", "")) != null ? data_obj[rate.ToUpper().Replace(" ", "")].ToString() : "";
            string i_p_qty = data_obj.Property(p_qty.ToUpper().Replace(" ", "")) != null ? data_obj[p_qty.ToUpper().Replace(" ", "")].ToString() : "";
            i_p_qty = i_p_qty != "" ? get_float_qty(i_p_qty) : i_p_qty;
            if (i_rate != "" && i_p_qty != "") {
                // float.Parse uses the current culture and throws on text it cannot read; the
                // caller's catch reports that.
                return (float.Parse(i_rate) * float.Parse(i_p_qty)).ToString();
            } else {
                return "";
            }
        }

        /// <summary>
        /// Turns a quantity with unit text into a number. Each run of characters other than digits
        /// and "_" becomes one ".", and then trailing dots are dropped. A leading "-" is kept. For
        /// example, "12.5 Nos" becomes "12.5." and then "12.5", and "3 Nos" becomes "3." and then "3".
        /// </summary>
        String get_float_qty(String ip_qty) {
            // The sign is split off first because format_qty would otherwise turn "-" into a dot:
            // "-3 Nos" would become ".3." and then ".3" instead of "-3".
            string sign = ip_qty.StartsWith("-") ? "-" : "";
            ip_qty = format_qty(ip_qty.Substring(sign.Length));
            return sign + ip_qty.TrimEnd('.');
        }

        String format_qty(string qty) {
            return Regex.Replace(qty, "[^0-9_]+", ".");
        }

        /// <summary>
        /// Sets NewDetails.at to at, asks Tally for the named report through UseDeleteRequest with
        /// no company set, and then reports 100% progress.
        /// </summary>
        void user_delete(string task, int at) {
            NewDetails.at = at.ToString();
            string xmlString = "<ENVELOPE><HEADER><TALLYREQUEST>Export Data</TALLYREQUEST></HEADER><BODY><EXPORTDATA><REQUESTDESC><REPORTNAME>" + task + "</REPORTNAME><STATICVARIABLES><EXPLODEFLAG>No</EXPLODEFLAG><SVEXPORTFORMAT>$$SysName:XML</SVEXPORTFORMAT></STATICVARIABLES></REQUESTDESC></EXPORTDATA></BODY></ENVELOPE>";
            UseDeleteRequest(task, xmlString, false);
            addCompany.bg_cpy_add.ReportProgress(100);
        }

        /// <summary>
        /// Same request as user_delete, without setting NewDetails.at or reporting progress.
        /// </summary>
        void delete_log(string task) {
            string xmlString = "<ENVELOPE><HEADER><TALLYREQUEST>Export Data</TALLYREQUEST></HEADER><BODY><EXPORTDATA><REQUESTDESC><REPORTNAME>" + task + "</REPORTNAME><STATICVARIABLES><EXPLODEFLAG>No</EXPLODEFLAG><SVEXPORTFORMAT>$$SysName:XML</SVEXPORTFORMAT></STATICVARIABLES></REQUESTDESC></EXPORTDATA></BODY></ENVELOPE>";
            UseDeleteRequest(task, xmlString, false);
        }


        /// <summary>
        /// Applies the change entries that _TISCacheFinder returns for the company, passing it the
        /// highest sno already stored in the deleted-info table. A "delete" entry marks the voucher
        /// with is_cancelled "1" and logs it as inactive. Any other entry is logged as inactive
        /// when its voucher is flagged "2", as active when flagged "0", and ignored when neither
        /// matches. The last row's CHCnt is stored as the new sno, and the ids of deleted vouchers
        /// are stored as a range afterwards.
        /// </summary>
        void deleted_vch_info(string company, string url, int at) {
            NewDetails.at = at.ToString();
            addCompany.bg_cpy_add.ReportProgress(0);
            List<int> del_mids = new List<int>();
            int limit_val = 0;
            string max_del_sno = string.Empty;
            // CAST makes MAX compare sno as numbers. On an empty table MAX yields NULL, the reader
            // gives an empty string, limit_val stays 0, and 0 is passed to the procedure.
            string sql = "SELECT MAX(CAST(" + Variables.sno + " AS INTEGER)) AS " + Variables.sno + " FROM " + Variables.tb_deleted_info;
            SQLiteDataReader sqlite_datareader = d_db.execute_query(sql, null, "AND");
            if (sqlite_datareader.HasRows) {
                while (sqlite_datareader.Read()) {
                    max_del_sno = sqlite_datareader[Variables.sno].ToString();
                }
            }
            sqlite_datareader.Dispose();
            if (max_del_sno != null && max_del_sno != "") {
                limit_val = Convert.ToInt32(max_del_sno);
            }
            bool in_tx = false;
            OdbcCommand odbccommand = null;
            OdbcDataReader reader = null;
            try {
                setup_company(company);
                _mTallyCon.Open();
                // Doubles single quotes so the name fits inside the SQL string literal; for
                // example, A'B becomes A''B.
                string safe_company = company == null ? company : company.Replace("'", "''");
                odbccommand = new OdbcCommand("CALL _TISCacheFinder('" + safe_company + "', " + limit_val + ")", _mTallyCon);
                odbccommand.CommandType = CommandType.StoredProcedure;
                reader = odbccommand.ExecuteReader();
                if (reader.HasRows) {
                    fields = find_fields(reader);
                    int rowAffected = reader.RecordsAffected;
                    int count = 0;
                    d_db.begin_transaction();
                    in_tx = true;
                    while (reader.Read()) {
                        count++;
                        _mColumns.Clear();
                        // CHAt is lower-cased once here, so the comparison below ignores case.
                        string altAct = setOdbcValues(reader, "CHAt").ToLower();
                        string chMID = setOdbcValues(reader, "CHMid");
                        int pass1;
                        if (altAct != "" && altAct.ToLower() == "delete") {
                            pass1 = 1;
                        } else {
                            pass1 = 0;
                        }
                        if (pass1 == 1) {
                            // delete_voucher with "1" only updates is_cancelled. The id is kept
                            // for the range, and the entry logged, only when a voucher row was
                            // actually updated.
                            if (delete_voucher(chMID, "1") > 0) {
                                del_mids.Add(Convert.ToInt32(chMID));
                                deleted_info(reader, 0);
                            }
                            // Runs when count reaches the reader's RecordsAffected and stores that
                            // row's CHCnt through set_deleted_id inside the open transaction.
                            if (rowAffected == count) {
                                set_deleted_id(setOdbcValues(reader, "CHCnt"));
                            }
                        } else {
                            JObject _mWhere = new JObject();
                            _mWhere[Variables.master_id] = formatValues(chMID);
                            _mWhere[Variables.is_cancelled] = formatValues("2");
                            // A voucher flagged "2" is logged with is_active 0. Failing that, one
                            // flagged "0" is logged with is_active 1.
                            if (d_db.get_where(Variables.tb_vouchers, _mWhere)) {
                                deleted_info(reader, 0);
                            } else {
                                _mWhere.Remove(Variables.is_cancelled);
                                _mWhere[Variables.is_cancelled] = formatValues("0");
                                if (d_db.get_where(Variables.tb_vouchers, _mWhere)) {
                                    deleted_info(reader, 1);
                                }
                            }
                            if (rowAffected == count) {
                                set_deleted_id(setOdbcValues(reader, "CHCnt"));
                            }
                        }
                        setup_progress(count, rowAffected);
                    }
                    // If an exception is thrown mid-loop, the catch below commits the rows
                    // written so far.
                    in_tx = false;
                    d_db.commit();
                    error("Caches have been refreshed", company);
                } else {
                    error("No caches have been found", company);
                }
                reader.Close();
                odbccommand.Dispose();
                _mTallyCon.Close();
            } catch (Exception e) {
                error(("error while re-fetch the catches causing " + e.Message).ToUpper(), company);
                if (reader != null) {
                    reader.Close();
                }
                if (odbccommand != null) {
                    odbccommand.Dispose();
                }
                if (_mTallyCon != null) {
                    _mTallyCon.Close();
                }
                if (in_tx) {
                    d_db.commit();
                }
            }
            // This also runs after the catch, so ids collected before a failure are still saved as
            // a range.
            if (del_mids.Count() > 0) {
                set_non_acc_vouchers(del_mids, "delete");
            }
        }

        /// <summary>
        /// Lower-cases t; an empty string is returned as is.
        /// </summary>
        public string is_deleted(string t) {
            if (t == string.Empty) {
                return "";
            }
            return t.ToLower();
        }

        /// <summary>
        /// Appends a row for the reader's current row to the deleted-info table. It then sets
        /// m_time and is_active on every row with the same master id, so earlier log rows for that
        /// voucher take the new active state.
        /// </summary>
        void deleted_info(OdbcDataReader t_reader, int is_active) {
            _mColumns.Clear();
            _mColumns.Add(Variables.sno, formatValues(setOdbcValues(t_reader, "CHCnt")));
            _mColumns.Add(Variables.master_id, formatValues(setOdbcValues(t_reader, "CHMid")));
            _mColumns.Add(Variables.deleted_by, formatValues(setOdbcValues(t_reader, "CHDUr")));
            _mColumns.Add(Variables.deleted_date, formatValues(setOdbcValues(t_reader, "CHDt")));
            // type is "1" for a delete action and "2" for any other.
            _mColumns.Add(Variables.type, formatValues(setOdbcValues(t_reader, "CHAt").ToLower() == "delete" ? "1" : "2"));
            _mColumns.Add(Variables.c_time, formatValues(DateTime.Now.ToString("dd-MM-yyyy-HH-mm-ss")));
            // is_active is written in the insert only when it is non-zero; the update below sets
            // it in both cases.
            if (is_active != 0)
                _mColumns.Add(Variables.is_active, formatValues("1"));
            d_db.insert(Variables.tb_deleted_info, _mColumns);
            _mColumns.Clear();
            JObject _mWhere = new JObject();
            _mWhere[Variables.master_id] = formatValues(setOdbcValues(t_reader, "CHMid"));
            _mColumns.Add(Variables.m_time, formatValues(DateTime.Now.ToString("dd-MM-yyyy-HH-mm-ss")));
            _mColumns.Add(Variables.is_active, formatValues(is_active.ToString()));
            d_db.update(Variables.tb_deleted_info, _mColumns, _mWhere);
            _mColumns.Clear();
        }

        /// <summary>
        /// Stores the smallest and largest id of list as id_from and id_to in the deleted-voucher
        /// row of type v, updating that row if present or inserting it with sno "0". list must not
        /// be empty, since list[0] is read. It is sorted in place, so the caller's list changes
        /// order.
        /// </summary>
        void set_non_acc_vouchers(List<int> list, string v) {
            list.Sort((x, y) => x.CompareTo(y));
            // The message names only the first letter of v, so "delete" gives "FOR D".
            error(("Values are ready to sort to show non accounting vouchers " + (string.IsNullOrEmpty(v) ? "" : "for " + v.Substring(0, 1))).ToUpper(), company);
            JObject _mWhere = new JObject();
            _mWhere[Variables.type] = formatValues(v);
            bool did_has = d_db.get_where(Variables.tb_del_vch, _mWhere);
            Dictionary<string, string> columns = new Dictionary<string, string>();
            columns.Add(Variables.id_from, formatValues(list[0].ToString()));
            columns.Add(Variables.id_to, formatValues(list[list.Count() - 1].ToString()));
            if (did_has) {
                d_db.update(Variables.tb_del_vch, columns, _mWhere);
            } else {
                // A new row gets sno "0". When set_deleted_id has already run for "delete", the
                // row exists and its sno is kept.
                columns.Add(Variables.sno, formatValues("0"));
                columns.Add(Variables.type, formatValues(v));
                d_db.insert(Variables.tb_del_vch, columns);
            }
        }

        /// <summary>
        /// Remembers lst_value in max_delete and upserts the "delete" row of the deleted-voucher
        /// table with sno set to it. id_from and id_to of an existing row stay as they were.
        /// </summary>
        void set_deleted_id(string lst_value) {
            max_delete = lst_value;
            JObject _mWhere = new JObject();
            _mWhere[Variables.type] = formatValues("delete");
            bool cur_r = d_db.get_where(Variables.tb_del_vch, _mWhere);
            // Replaces the shared _mColumns with a new map rather than clearing it.
            _mColumns = new Dictionary<string, string>();
            _mColumns.Add(Variables.sno, formatValues(lst_value));
            _mColumns.Add(Variables.type, formatValues("delete"));
            if (cur_r) {
                d_db.update(Variables.tb_del_vch, _mColumns, _mWhere);
            } else {
                d_db.insert(Variables.tb_del_vch, _mColumns);
            }
        }

        /// <summary>
        /// Removes or flags a voucher by master id. remove_type "4" deletes its rows from the
        /// vouchers table and five child tables; any other value is written to is_cancelled of the
        /// voucher row. For a flag it returns the number of updated rows, and for "4" it returns 0.
        /// </summary>
        int delete_voucher(string master_id, string remove_type) {
            int result = 0;
            if (remove_type == "4") {

                string sql_qry = "DELETE FROM table WHERE ? ";
                List<string> Arr = new List<string>();
                Arr.Add(Variables.tb_vouchers);
                Arr.Add(Variables.tb_voucher_ledger);
                Arr.Add(Variables.tb_voucher_items);
                Arr.Add(Variables.tb_voucher_bills);
                Arr.Add(Variables.tb_voucher_bank);
                Arr.Add(Variables.tb_voucher_item_batch);
                JObject where = new JObject();
                where[Variables.master_id] = formatValues(master_id);
                foreach (var item in Arr) {
                    // Replace swaps the word table in the template for each table name, giving one
                    // DELETE per table with the same master id condition.
                    d_db.delete_values(sql_qry.Replace("table", item), where);
                }

            } else {
                List<string> Arr = new List<string>();
                Arr.Add(Variables.tb_vouchers);
                JObject where = new JObject();
                where[Variables.master_id] = formatValues(master_id);
                Dictionary<string, string> columns = new Dictionary<string, string>();
                columns.Add(Variables.is_cancelled, formatValues(remove_type));
                foreach (string item in Arr) {
                    result = d_db.update(item, columns, where);
                }
                // Ids are recorded only when the update changed a row, and only for "2" and "3".
                // Convert.ToInt32 throws if master_id is not an integer.
                if (result > 0){
                    if (remove_type == "2") {
                        cancels.Add(Convert.ToInt32(master_id));
                    } else if (remove_type == "3") {
                        optionals.Add(Convert.ToInt32(master_id));
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Requests report "TS " + task for company, with limit as ParamDelSno, and returns the
        /// reply's ENVELOPE content as a JObject. It overwrites xmlString and responsefromServer.
        /// </summary>
        JObject xmlDeleteResponse(string company, int limit, string task = "ExpVchDeleteLog") {
            xmlString = "<ENVELOPE><HEADER><TALLYREQUEST>Export Data</TALLYREQUEST></HEADER><BODY><EXPORTDATA><REQUESTDESC><REPORTNAME>TS "+task+"</REPORTNAME><STATICVARIABLES><EXPLODEFLAG>Yes</EXPLODEFLAG><SVCURRENTCOMPANY>" + company + "</SVCURRENTCOMPANY><ParamDelSno>" + limit.ToString() + "</ParamDelSno><SVEXPORTFORMAT>$$SysName:XML</SVEXPORTFORMAT></STATICVARIABLES></REQUESTDESC></EXPORTDATA></BODY></ENVELOPE>";
            responsefromServer = UseWebRequest(task, xmlString, false);
            // Wrapping the reply in one ENVELOPE element gives it a single root, so a reply made
            // of several top-level elements still loads.
            string responsedatareceived = "<ENVELOPE>" + responsefromServer + "</ENVELOPE>";
            XmlDocument xmldoc = new XmlDocument();
            xmldoc.LoadXml(responsedatareceived);
            // Json.NET turns the XML into JSON. If ENVELOPE has no child elements its value is not
            // an object and the cast yields null, so callers must check for null.
            return JObject.Parse(JsonConvert.SerializeXmlNode(xmldoc))["ENVELOPE"] as JObject;
        }
        /// <summary>
        /// Rebuilds the outstanding-bills table from Tally's _TISBills procedure for the period
        /// parse_bfrom to parse_bto. Each bill becomes one row with its party, voucher type, bill
        /// number, dates, and opening and closing balances.
        /// </summary>
        void v_balance(string base_url, int at) {
            NewDetails.at = at.ToString();
            addCompany.bg_cpy_add.ReportProgress(0);
            // Resets the state setup_ledger_master reads, so a later slicing of master_ids starts
            // at the first id with ranges of 500.
            ld_index = 0;
            ld_def_cnt = 500;
            ld_def_interval = 500;
            master_ids = new List<int>();
            master_ids_dms = new List<DM>();
            int res = 0;
            // The old rows are deleted before the transaction begins and before Tally is queried.
            // A failed run therefore leaves the table empty, or holding only the bills committed
            // before the failure.
            if (d_db.has_rows(Variables.tb_voucher_bal)) {
                d_db.delete(Variables.tb_voucher_bal);
            }
            bool in_tx = false;
            OdbcCommand odbccommand = null;
            OdbcDataReader reader = null;
            try {
                _mTallyCon.Open();
                setup_company(company);
                // The bounds go into the call text verbatim, with no quoting.
                odbccommand = new OdbcCommand("CALL _TISBills(" + parse_bfrom + ", " + parse_bto + ")", _mTallyCon);
                odbccommand.CommandType = CommandType.StoredProcedure;
                reader = odbccommand.ExecuteReader();
                if (reader.HasRows) {
                    int rowAffected = reader.RecordsAffected;
                    int count = 0;
                    fields = find_fields(reader);
                    d_db.begin_transaction();
                    in_tx = true;
                    while (reader.Read()) {
                        string op_due_date = formatOdbcDate(null, reader, "BllDueDate");
                        count++;
                        _mColumns.Clear();
                        _mColumns.Add(Variables.bill_id, formatValues(setOdbcValues(reader, "BllId")));
                        _mColumns.Add(Variables.name, formatValues(setOdbcValues(reader, "BllPartyName")));
                        _mColumns.Add(Variables.vch_type, formatValues(setOdbcValues(reader, "BllVchType")));
                        _mColumns.Add(Variables.vouc_parent, formatValues(setOdbcValues(reader, "BllVchParent")));
                        _mColumns.Add(Variables.parent, formatValues(setOdbcValues(reader, "BllPartyParent")));
                        _mColumns.Add(Variables.party_id, formatValues(setOdbcValues(reader, "BllPartyID")));
                        _mColumns.Add(Variables.bill_no, formatValues(setOdbcValues(reader, "BllNo")));
                        _mColumns.Add(Variables.bill_date, formatValues(formatOdbcDate(null, reader, "BllDate")));
                        _mColumns.Add(Variables.opening_balance, formatValues(setOdbcValues(reader, "BllOpeningBalance")));
                        _mColumns.Add(Variables.pending_balance, formatValues(setOdbcValues(reader, "BllClosingBalance")));
                        // A bill without a due date uses its bill date as the due date.
                        _mColumns.Add(Variables.due_date, formatValues(op_due_date != "" ? op_due_date : formatOdbcDate(null, reader, "BllDate")));
                        _mColumns.Add(Variables.is_advanced, formatValues(setOdbcValues(reader, "BllIsAdvance")));
                        _mColumns.Add(Variables.type, formatValues(""));
                        _mColumns.Add(Variables.guid, formatValues(guid));
                        // c_time here uses the format yyyy-MM-dd-HH-mm-ss, unlike the
                        // dd-MM-yyyy-HH-mm-ss of deleted_info.
                        _mColumns.Add(Variables.c_time, formatValues(DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss")));
                        if (d_db.insert(Variables.tb_voucher_bal, _mColumns) > 0) {
                            res = 1;
                        }
                        setup_progress(count, rowAffected);
                    }
                    in_tx = false;
                    d_db.commit();
                }
                reader.Close();
                odbccommand.Dispose();
                _mTallyCon.Close();
                // res stays 0 when the procedure returns no rows or no insert succeeds, and that
                // case also produces the connection-failure message.
                if (res > 0) {
                    cont = 1;
                    error(company + " Outstanding details were inserted", company);
                } else {
                    error("Tally connection failed while importing Outstanding Details", company);
                }
            } catch (Exception e) {
                error("ERROR WHILE INSERTING OUT BALANCES CAUSING " + e.Message, company);
                if (reader != null) {
                    reader.Close();
                }
                if (odbccommand != null) {
                    odbccommand.Dispose();
                }
                if (_mTallyCon != null) {
                    _mTallyCon.Close();
                }
                if (in_tx) {
                    d_db.commit();
                }
            }


        }

        /// <summary>
        /// Requests report "TS " + task for company with the period from parse_bfrom and parse_bto,
        /// ParamAlter set to alterCNT, ParamMasterMax set to limitCNT and an empty ParamCurDate.
        /// The reply is wrapped and converted as in xmlDeleteResponse.
        /// </summary>
        JObject xmlParams(string task, string company, int alterCNT, int limitCNT, string from_date, string to_date, string type, string min_date) {
            xmlString = "<ENVELOPE><HEADER><TALLYREQUEST>Export Data</TALLYREQUEST></HEADER><BODY><EXPORTDATA><REQUESTDESC><REPORTNAME>TS " + task + "</REPORTNAME><STATICVARIABLES><EXPLODEFLAG>Yes</EXPLODEFLAG><SVCURRENTCOMPANY>" + company + "</SVCURRENTCOMPANY>"
                    + "<TISVFrom>" + parse_bfrom + "</TISVFrom>"
                    + "<TISVTo>" + parse_bto + "</TISVTo>"
                    + "<ParamAlter>" + alterCNT.ToString() + "</ParamAlter>"
                    + "<ParamMasterMax>" + limitCNT.ToString() + "</ParamMasterMax>"
                    + "<ParamCurDate></ParamCurDate>"
                    + "<SVEXPORTFORMAT>$$SysName:XML</SVEXPORTFORMAT></STATICVARIABLES></REQUESTDESC></EXPORTDATA></BODY></ENVELOPE>";
            responsefromServer = UseWebRequest(task, xmlString, false);
            string responsedatareceived = "<ENVELOPE>" + responsefromServer + "</ENVELOPE>";
            XmlDocument xmldoc = new XmlDocument();
            xmldoc.LoadXml(responsedatareceived);
            return JObject.Parse(JsonConvert.SerializeXmlNode(xmldoc))["ENVELOPE"] as JObject;
        }

        /// <summary>
        /// Same request, with TSTIGMas set to master in place of the period and alter limits.
        /// </summary>
        JObject xmlGDParams(string task, string company, string master) {
            xmlString = "<ENVELOPE><HEADER><TALLYREQUEST>Export Data</TALLYREQUEST></HEADER><BODY><EXPORTDATA><REQUESTDESC><REPORTNAME>TS " + task + "</REPORTNAME><STATICVARIABLES><EXPLODEFLAG>Yes</EXPLODEFLAG><SVCURRENTCOMPANY>" + company + "</SVCURRENTCOMPANY>"
                        + "<TSTIGMas>" + master + "</TSTIGMas>"
                        + "<SVEXPORTFORMAT>$$SysName:XML</SVEXPORTFORMAT></STATICVARIABLES></REQUESTDESC></EXPORTDATA></BODY></ENVELOPE>";
            responsefromServer = UseWebRequest(task, xmlString, false);
            string responsedatareceived = "<ENVELOPE>" + responsefromServer + "</ENVELOPE>";
            XmlDocument xmldoc = new XmlDocument();
            xmldoc.LoadXml(responsedatareceived);
            return JObject.Parse(JsonConvert.SerializeXmlNode(xmldoc))["ENVELOPE"] as JObject;
        }

        /// <summary>
        /// Plain request for report "TS " + task for company, with no extra variables, converted
        /// like the others.
        /// </summary>
        JObject xmlResponse(string task, string company) {
            xmlString = "<ENVELOPE><HEADER><TALLYREQUEST>Export Data</TALLYREQUEST></HEADER><BODY><EXPORTDATA><REQUESTDESC><REPORTNAME>TS " + task + "</REPORTNAME><STATICVARIABLES><EXPLODEFLAG>Yes</EXPLODEFLAG><SVCURRENTCOMPANY>" + company + "</SVCURRENTCOMPANY><SVEXPORTFORMAT>$$SysName:XML</SVEXPORTFORMAT></STATICVARIABLES></REQUESTDESC></EXPORTDATA></BODY></ENVELOPE>";
            responsefromServer = UseWebRequest(task, xmlString, false);
            string responsedatareceived = "<ENVELOPE>" + responsefromServer + "</ENVELOPE>";
            XmlDocument xmldoc = new XmlDocument();
            xmldoc.LoadXml(responsedatareceived);
            return JObject.Parse(JsonConvert.SerializeXmlNode(xmldoc))["ENVELOPE"] as JObject;
        }

        
    }
}
