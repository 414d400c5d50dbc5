/*
 * Pulls voucher rows over ODBC into the local voucher table, marks stored vouchers as refreshed,
 * and exchanges XML export envelopes with a local HTTP server. voucher_level reads a range of
 * alter ids, removes cancelled, optional or existing copies through delete_voucher, inserts the
 * rest into tb_vouchers, and records each alter id in the shared alter_ids map. set_refresh_status
 * takes a map of the same shape, flags matching voucher rows as updated and stores the last
 * processed alter id in the indexer table. get_mini_master, final_hit and UseFinalWebRequest build
 * and post export envelopes, while send_sales and send_last_sales route a parsed VOUCHER node to
 * array or single-object handlers. Several methods share instance fields such as d_db, company,
 * _mColumns, xmlString and responsefromServer.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using MetroFramework.Controls;
using MetroFramework;
using MetroFramework.Forms;
using System.Net;
using System.IO;
using System.Text;
using System.Xml;
using System.Linq;
using System.Windows.Forms;
using MetroFramework.Drawing;
using System.Data.SQLite;
using MetroFramework.Components;
using System.Data.Odbc;
using System.Threading;


namespace SolveVan
{
    partial class LSDTransfer
    {
        /// <summary>
        /// Flags each voucher whose alter id is a key in alter_ids as updated, inside one
        /// transaction committed after the loop. A null or empty map does nothing and opens no
        /// transaction. Only the keys are read; the map values play no part here.
        /// </summary>
        void set_refresh_status(Dictionary<string, string> alter_ids)
        {
            if (alter_ids != null && alter_ids.Count() > 0)
            {
                d_db.begin_transaction();
                for (int i = 0; i < alter_ids.Count; i++)
                {
                    // ElementAt follows the dictionary's enumeration order, so the key handled
                    // last is the one left in the indexer table when the loop ends.
                    KeyValuePair<string, string> pair = alter_ids.ElementAt(i);
                    Dictionary<string, string> _mColumnsToUpdate = new Dictionary<string, string>();
                    _mColumnsToUpdate.Add(Variables.is_upadated, formatValues("1"));

                    // tax_type is set to 1 only for alter ids that are also keys in the tax_types
                    // field; for other rows the column is left out of the update and keeps its
                    // stored value.
                    if (tax_types != null && tax_types.Count() > 0 && tax_types.ContainsKey(pair.Key))
                    {
                        _mColumnsToUpdate.Add(Variables.tax_type, formatValues("1"));
                    }
                    _mColumnsToUpdate.Add(Variables.m_time, formatValues(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
                    JObject _mWhere = new JObject();
                    // The update is keyed on alter_id alone, so every voucher row sharing that
                    // alter id is flagged.
                    _mWhere[Variables.alter_id] = formatValues(pair.Key);

                    d_db.update(Variables.tb_vouchers, _mColumnsToUpdate, _mWhere);

                    string _mSQLCommand = string.Empty;
                    // Single quotes are doubled because the alter id is spliced into raw SQL text
                    // below; for example, a key of 12'3 becomes 12''3.
                    string _mAlterID = pair.Key == null ? null : pair.Key.Replace("'", "''");
                    // get_where with a null filter checks whether the indexer table has any row at
                    // all. If it does, column a is overwritten in every row; otherwise one row is
                    // inserted. Either way, the table ends up holding the most recently processed
                    // alter id.
                    if (d_db.get_where(Variables.tb_indexer, null))
                    {
                        _mSQLCommand = "UPDATE " + Variables.tb_indexer + " SET " + Variables.a + " = '" + _mAlterID + "'";

                        d_db.execute_non_query(_mSQLCommand);
                    }
                    else
                    {
                        _mSQLCommand = "INSERT INTO " + Variables.tb_indexer + "(" + Variables.a + ") VALUES ('" + _mAlterID + "')";

                        d_db.execute_non_query(_mSQLCommand);
                    }
                }
                // A single commit covers every voucher update and indexer write made by this call.
                d_db.commit();
            }
        }

        /// <summary>
        /// Copies vouchers whose alter ids fall in the requested range from the ODBC source into
        /// tb_vouchers, within one local transaction. Returns "1" when at least one insert reported
        /// affected rows and "0" otherwise, including after any exception. The caller's columns
        /// dictionary is reused as the row buffer for each insert.
        /// </summary>
        string voucher_level(string start_index, string end_index, string from_date, string to_date, string url, OdbcConnection con, Dictionary<string, string> columns)
        {
            int rows = 0;
            int final_rows = 0;
            string current_id = "0";
            string sql_command = string.Empty;
            string flag = "0";
            try
            {
                sql_command = @"SELECT $VoucherNo, $ReferenceNo, $VoucherDate, $ReferenceDate, $VoucherType, $VoucherParent, $SortPosition, $PartyName, $PartyParent, $PartyID, $Amount, $BAddress, $BGst, $Dest, $DocNo, $BLNo, $BLDate, $BuyerName, $PlaceOfSupply, $SupplyStateCode, $StateName, $StateCode, $VeNo, $Vehicle, $ToP, $ORef, $ExpView, $IsDeleted, $IsCancelled, $IsOptional, $Narration, $ToDC_1, $ToDC_2, $ToDC_3, $ToDC_4, $ToDC_5, $ToDC_6,$MasterId, $Alterid FROM ";
                // query_builder supplies the source part of the query for this company, and the
                // WHERE clause is appended to its result.
                sql_command = NewDetails.query_builder(sql_command, company, "TallyVouchers");
                // An end_index of "0" means no upper bound. For example, start 500 with end 0
                // gives $Alterid >= 500, while start 500 with end 900 gives BETWEEN 500 AND 900,
                // which is inclusive at both ends.
                if (end_index != "0")
                {
                    sql_command += " WHERE $Alterid BETWEEN " + start_index + " AND " + end_index;
                }
                else
                {
                    sql_command += " WHERE $Alterid >= " + start_index;
                }

                OdbcCommand _mCommand = con.CreateCommand();
                _mCommand.CommandText = sql_command;
                OdbcDataReader _mReader = _mCommand.ExecuteReader();

                if (_mReader.HasRows)
                {
                    // The fields map is refreshed from this reader before the first row is read.
                    // The local transaction opens only when the source returned rows.
                    fields = find_fields(_mReader);
                    d_db.begin_transaction();
                    while (_mReader.Read())
                    {
                        string expView = setOdbcValues(_mReader, "$ExpView");
                        string alterID = setOdbcValues(_mReader, "$Alterid");
                        string cancel = setOdbcBoolValues(_mReader, "$IsCancelled");
                        string optional = setOdbcBoolValues(_mReader, "$IsOptional");
                        // Rows are kept only when $ExpView is nonempty and accepted by
                        // type_accept. Every other row goes to the final else branch, which
                        // records its alter id with "0" and sets isAllocated without inserting
                        // anything.
                        if (expView != "" && type_accept(expView))
                        {
                            // Cancelled vouchers are removed with code "2" and optional ones with
                            // code "3"; both are recorded with "0" as their local id and are not
                            // inserted. Cancellation is checked first, so a voucher that is both
                            // cancelled and optional takes code "2".
                            if (cancel != "" && cancel == "1")
                            {
                                alter_ids.Add(alterID, "0");
                                string masterID = setOdbcValues(_mReader, "$MasterId");
                                delete_voucher(masterID, "2");
                                isAllocated = 1;
                            }
                            else if (optional != "" && optional == "1")
                            {
                                alter_ids.Add(alterID, "0");
                                string masterID = setOdbcValues(_mReader, "$MasterId");
                                delete_voucher(masterID, "3");
                                isAllocated = 1;
                            }
                            else
                            {
                                JObject local_vForm = new JObject();
                                local_vForm[Variables.master_id] = formatValues(setOdbcValues(_mReader, "$MasterId"));
                                // If a voucher with the same master id is already stored, it is
                                // deleted with code "4" and its tb_deleted_info row is set active,
                                // so the insert below replaces the stored copy instead of adding a
                                // second one.
                                if (d_db.get_where(Variables.tb_vouchers, local_vForm))
                                {
                                    string masterID = setOdbcValues(_mReader, "$MasterId");
                                    delete_voucher(masterID, "4");
                                
                                    _mColumns.Add(Variables.m_time, formatValues(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
                                    _mColumns.Add(Variables.is_active, formatValues("1"));
                                    d_db.update(Variables.tb_deleted_info, _mColumns, local_vForm);
                                    // _mColumns is an instance field shared with other methods, so
                                    // it is emptied right after this update so these columns do
                                    // not carry over into the next one.
                                    _mColumns.Clear();
                                }
                                // Clearing first is required because Dictionary.Add throws when a
                                // key from the previous row is still present.
                                columns.Clear();
                                // pr_voucher_date is kept on the instance and holds the date of
                                // the most recently processed voucher.
                                pr_voucher_date = formatOdbcDate(null, _mReader, "$VoucherDate");
                                    columns.Add(Variables.vch_no, formatValues(setOdbcValues(_mReader, "$VoucherNo")));
                                    columns.Add(Variables.ref_no, formatValues(setOdbcValues(_mReader, "$ReferenceNo")));
                                    columns.Add(Variables.vch_date, formatValues(formatOdbcDate(null, _mReader, "$VoucherDate")));
                                    columns.Add(Variables.ref_date, formatValues(formatOdbcDate(null, _mReader, "$ReferenceDate")));
                                    columns.Add(Variables.vch_type, formatValues(setOdbcValues(_mReader, "$VoucherType")));
                                    columns.Add(Variables.vouc_parent, formatValues(setOdbcValues(_mReader, "$VoucherParent")));
                                    columns.Add(Variables.sort_position, formatValues(setOdbcValues(_mReader, "$SortPosition")));
                                    columns.Add(Variables.exp_view, formatValues(expView));
                                    columns.Add(Variables.name, formatValues(setOdbcValues(_mReader, "$PartyName")));
                                    columns.Add(Variables.parent, formatValues(setOdbcValues(_mReader, "$PartyParent")));
                                    columns.Add(Variables.party_id, formatValues(setOdbcValues(_mReader, "$PartyID")));
                                    columns.Add(Variables.amt, formatValues(setOdbcValues(_mReader, "$Amount")));
                                    // The month column is computed by month() from the raw
                                    // $VoucherDate value, not from the formatted date stored in
                                    // vch_date.
                                    columns.Add(Variables.m_name, formatValues(month(setOdbcValues(_mReader, "$VoucherDate"))));
                                    columns.Add(Variables.supply_state, formatValues(setOdbcValues(_mReader, "$PlaceOfSupply")));
                                    columns.Add(Variables.supply_state_code, formatValues(setOdbcValues(_mReader, "$SupplyStateCode")));
                                    columns.Add(Variables.state, formatValues(setOdbcValues(_mReader, "$StateName")));
                                    columns.Add(Variables.state_code, formatValues(setOdbcValues(_mReader, "$StateCode")));
                                    columns.Add(Variables.narration, formatValues(setOdbcValues(_mReader, "$Narration")));
                                    // New rows start with is_upadated set to 0; set_refresh_status
                                    // is what sets it to 1 by alter id.
                                    columns.Add(Variables.is_upadated, formatValues("0"));

                                    columns.Add(Variables.is_deleted, formatValues(setOdbcBoolValues(_mReader, "$IsDeleted")));
                                    columns.Add(Variables.is_cancelled, formatValues(setOdbcBoolValues(_mReader, "$IsCancelled")));
                                    columns.Add(Variables.is_optional, formatValues(setOdbcBoolValues(_mReader, "$IsOptional")));
                                    // buyer_info, additional_info and tod_info are stored as JSON
                                    // text built by the helpers below from this same reader row.
                                    columns.Add(Variables.buyer_info, formatValues(make_buyer(_mReader, "$BAddress", "$BGst", "$BuyerName")));
                                    columns.Add(Variables.additional_info, formatValues(make_additional(_mReader, "$Dest", "$DocNo", "$BLNo", "$BLDate", "$VeNo", "$Vehicle", "$ToP", "$ORef")));
                                    columns.Add(Variables.tod_info, formatValues(make_tod(_mReader, "$ToDC_1", "$ToDC_2", "$ToDC_3", "$ToDC_4", "$ToDC_5", "$ToDC_6")));
                                    columns.Add(Variables.master_id, formatValues(setOdbcValues(_mReader, "$MasterId")));
                                    columns.Add(Variables.alter_id, formatValues(setOdbcValues(_mReader, "$Alterid")));
                                    // The instance field guid is stamped on every inserted
                                    // voucher.
                                    columns.Add(Variables.guid, formatValues(guid));
                                    columns.Add(Variables.c_time, formatValues(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));

                                
                                
                                // rows is overwritten for each record, but final_rows keeps the
                                // last positive count, so the flag becomes "1" once any single
                                // insert succeeds.
                                rows = d_db.insert(Variables.tb_vouchers, columns);
                                // insert_id gives the new local row id, which becomes the value
                                // stored under this alter id. A row whose insert reports zero
                                // affected rows is not recorded in alter_ids.
                                current_id = d_db.insert_id(Variables.tb_vouchers);

                                if (rows > 0)
                                {
                                    final_rows = rows;
                                    alter_ids.Add(alterID, current_id);
                                }

                            }
                        }
                        else
                        {
                            alter_ids.Add(alterID, "0");
                            isAllocated = 1;
                        }
                    }
                    d_db.commit();
                }
                if (final_rows > 0)
                {
                    flag = "1";
                    // The log line prints end_index as given, so an open-ended range is logged as
                    // AND 0.
                    error("CAT1 Batch status refreshed between " + start_index + " AND " + end_index, company);

                }
                _mReader.Close();
                _mCommand.Dispose();
            }
            catch (Exception ex)
            {
                // Any failure, including a reader error partway through the loop, is logged with
                // the message and rolls back d_db's transaction. The method then returns "0".
                error("ERROR WHILE FETCHING CAT1 FROM " + company + " CAUSING " + ex.Message, company);
                d_db.rollback();

            }

            return flag;
        }


        /// <summary>
        /// Collects up to six column values in argument order, skipping empty ones, and returns
        /// them as a compact JSON array string. For example, the values A, empty, B, empty, empty,
        /// C give ["A","B","C"]. When all six are empty, it returns an empty string rather than [].
        /// </summary>
        string make_tod(OdbcDataReader reader, string tod1, string tod2, string tod3, string tod4, string tod5, string tod6)
        {
            JArray tod_col = new JArray();

            // The parameters arrive as column names and are overwritten with the row values those
            // columns hold.
            tod1 = setOdbcValues(reader, tod1);
            tod2 = setOdbcValues(reader, tod2);
            tod3 = setOdbcValues(reader, tod3);
            tod4 = setOdbcValues(reader, tod4);
            tod5 = setOdbcValues(reader, tod5);
            tod6 = setOdbcValues(reader, tod6);

            if (tod1 != "")
            {
                tod_col.Add(tod1);
            }
            if (tod2 != "")
            {
                tod_col.Add(tod2);
            }
            if (tod3 != "")
            {
                tod_col.Add(tod3);
            }
            if (tod4 != "")
            {
                tod_col.Add(tod4);
            }
            if (tod5 != "")
            {
                tod_col.Add(tod5);
            }
            if (tod6 != "")
            {
                tod_col.Add(tod6);
            }


            if (tod_col != null && tod_col.Count() >0)
            {
                return JsonConvert.SerializeObject(tod_col);
            }

            return "";
        }

        /// <summary>
        /// Builds a JSON object that holds only the nonempty fields, so a row with no data yields
        /// {}. With the call made in voucher_level, vehicle_no reads $VeNo, through reads $Vehicle
        /// and payment reads $ToP.
        /// </summary>
        string make_additional(OdbcDataReader reader, string dest, string doc_no, string bl_no, string bl_date, string vehicle_no, string through, string payment, string o_ref)
        {
            JObject add_info = new JObject();
            string de = setOdbcValues(reader, dest);
            string doc = setOdbcValues(reader, doc_no);
            string bl_now = setOdbcValues(reader, bl_no);
            // Only the bill-of-lading date is passed through formatOdbcDate; the other columns are
            // taken as plain values.
            string bl_dated = formatOdbcDate(null, reader, bl_date);
            string veh = setOdbcValues(reader, vehicle_no);
            string th = setOdbcValues(reader, through);
            string pay = setOdbcValues(reader, payment);
            string oref = setOdbcValues(reader, o_ref);
            if (de != "")
            {
                add_info["destination"] = de;
            }
            if (doc != "")
            {
                add_info["document_no"] = doc;
            }
            if (bl_now != "")
            {
                add_info["blad_no"] = bl_now;
            }
            if (bl_dated != "")
            {
                add_info["blad_date"] = bl_dated;
            }
            if (veh != "")
            {
                add_info["vehicle_no"] = veh;
            }
            if (th != "")
            {
                add_info["through"] = th;
            }
            if (pay != "")
            {
                add_info["terms_of_payment"] = pay;
            }
            if (oref != "")
            {
                add_info["other_reference"] = oref;
            }
            // JObject.ToString produces indented output, unlike the compact SerializeObject output
            // returned by make_tod and make_buyer.
            return add_info.ToString();
        }

        /// <summary>
        /// Returns the serialized empty JSON object {} without reading from the reader.
        /// </summary>
        string make_buyer(OdbcDataReader reader, string ads, string gst, string bname)
        {
            JObject b_info = new JObject();
            return JsonConvert.SerializeObject(b_info);
        }

        /// <summary>
        /// Splits a comma-separated address into lines of a JSON array. With more than five comma
        /// pieces, it packs them into exactly five lines: each line gets length/5 pieces, the first
        /// length%5 lines get one extra, and the pieces are rejoined with ", ". With two to five
        /// pieces, each piece becomes its own element, and a string without a comma becomes the
        /// only element.
        /// </summary>
        public JArray struct_ads(string str)
        {
            JArray mjarray = new JArray();
            string addr = "";
            List<string> temp = new List<string>();
            string[] splitted = { };
            int start = 0;
            int end = 0;
            int splits = 0;
            int left_out = 0;
            if (str.Split(',').Count() > 5)
            {
                splitted = str.Split(',');

                // For example, 12 pieces give splits of 2 and left_out of 2, so the lines take 3,
                // 3, 2, 2 and 2 pieces, covering all 12. Because the length is above 5, splits is
                // at least 1 and no group is empty.
                splits = splitted.Length / 5;
                left_out = splitted.Length % 5;

                for (int i = 0; i < splitted.Length; )
                {
                    start = i;
                    end = start + splits - 1;
                    if (left_out > 0)
                    {
                        end = end + 1;
                        left_out--;
                    }
                    addr = "";
                    for (int j = start; j <= end; j++)
                    {
                        string s1 = splitted[j].ToString();
                        if (j == start)
                        {
                            // Only a single leading space is dropped, and only from the first
                            // piece of each line; a piece made of just one space is kept as it is.
                            if (s1.StartsWith(" ") && s1.Length > 1)
                            {
                                s1 = s1.Substring(1);
                            }
                        }

                        addr = addr + s1;
                        if (j < end)
                        {
                            addr = addr + ", ";
                        }
                    }
                    temp.Add(addr);
                    // The index jumps past the group just consumed, so the groups cover the pieces
                    // in order without overlap.
                    i = end + 1;
                }
                for (int i = 0; i < temp.Count; i++)
                {
                    mjarray.Add(temp[i]);
                }
            }
            else if (str.Contains(","))
            {
                foreach (string s in str.Split(','))
                {
                    string sr = s;
                    // Each piece loses one leading space only if it has more than one character,
                    // the same rule used in the grouped branch.
                    if (s.StartsWith(" ") && s.Length > 1)
                    {
                        sr = s.Substring(1);
                    }
                    mjarray.Add(sr);
                }
            }
            else
            {
                mjarray.Add(str);
            }
            return mjarray;
        }

        /// <summary>
        /// Returns the text from setOdbcValues unchanged. voucher_level treats exactly "1" as true
        /// and any other value, including empty, as false.
        /// </summary>
        string setOdbcBoolValues(OdbcDataReader reader, string v)
        {
            string value = setOdbcValues(reader, v);
            return value;
        }
        /// <summary>
        /// Builds the company object from the parsed export and forwards the VOUCHER node, together
        /// with the company guid, to last_voucher_info_array or last_voucher_info_obj. Newtonsoft's
        /// XML-to-JSON conversion gives an array for repeated elements and an object for a single
        /// one, so both shapes are handled. When there is no VOUCHER property, nothing happens.
        /// </summary>
        void send_last_sales(JObject _mXMLResult, string url, string company_nm, int type)
        {
            JObject Company = setCompany(_mXMLResult);
            if (_mXMLResult.Property(Variables.voucher.ToUpper().ToString()) != null)
            {
                // The node is parsed again from its text, so the handlers receive a detached token
                // rather than a child of _mXMLResult.
                JToken voucher = JToken.Parse(_mXMLResult[Variables.voucher.ToUpper().Replace(" ", "")].ToString());
                if (voucher is JArray)
                {
                    JArray newArray = (JArray)voucher;

                    last_voucher_info_array(newArray, Company[Variables.guid.ToUpper().Replace(" ", "")].ToString(), company_nm, url, type);
                }
                else if (voucher is JObject)
                {
                    last_voucher_info_obj((JObject)voucher, Company[Variables.guid.ToUpper().Replace(" ", "")].ToString(), company_nm, url, type);
                }
            }

          }

        /// <summary>
        /// Posts an export request for the report named "TS " plus report, with alter_param as
        /// ParamNextAId, limit as ParamLimit and the parse_bfrom to parse_bto range. Returns the
        /// ALTER_START value inside the VCHMAXMIN_ID node, or "0" when that node is absent.
        /// </summary>
        string get_mini_master(string report, string alter_param,string limit)
        {
            // The envelope and the reply are kept in the shared xmlString and responsefromServer
            // fields, overwriting their earlier values.
            xmlString = "<ENVELOPE><HEADER><TALLYREQUEST>Export Data</TALLYREQUEST></HEADER><BODY><EXPORTDATA><REQUESTDESC><REPORTNAME>TS "+report+"</REPORTNAME><STATICVARIABLES><EXPLODEFLAG>No</EXPLODEFLAG><SVCURRENTCOMPANY>" + company + "</SVCURRENTCOMPANY><TISVFrom>"+parse_bfrom+"</TISVFrom><TISVTo>"+parse_bto+"</TISVTo><ParamNextAId>" + alter_param + "</ParamNextAId><ParamLimit>"+limit+"</ParamLimit><SVEXPORTFORMAT>$$SysName:XML</SVEXPORTFORMAT></STATICVARIABLES></REQUESTDESC></EXPORTDATA></BODY></ENVELOPE>";

            responsefromServer = UseWebRequest(report, xmlString, false);

            // The reply is wrapped in an outer ENVELOPE so that a response with several top-level
            // elements still loads as a single XML document.
            string xmlString1 = "<ENVELOPE>" + responsefromServer + "</ENVELOPE>";
            XmlDocument xml1 = new XmlDocument();
            xml1.LoadXml(xmlString1);

            var stax1 = Newtonsoft.Json.JsonConvert.SerializeXmlNode(xml1);
            JObject _mXMLResult = (JObject)JObject.Parse(stax1)["ENVELOPE"];

            if (_mXMLResult != null && _mXMLResult.Property(Variables.vchmaxmin_id.ToUpper().Replace(" ", "")) != null)
            {
                // The lookup keys are the Variables names upper-cased with spaces removed.
                return _mXMLResult[Variables.vchmaxmin_id.ToUpper().Replace(" ", "")][Variables.alter_start.ToUpper().Replace(" ", "")].ToString();
            }
            else
            {
                return "0";
            }

        }

        /// <summary>
        /// Sends an exploded export for "TS " plus report over the from to to dates with
        /// ParamNextAId 0. The raw reply is stored in the responsefromServer field; nothing is
        /// returned or parsed here. The local xmlString shadows the field, so the shared envelope
        /// is left untouched.
        /// </summary>
        public void final_hit(string report,string from,string to)
        {
            var xmlString = "<ENVELOPE><HEADER><TALLYREQUEST>Export Data</TALLYREQUEST></HEADER><BODY><EXPORTDATA><REQUESTDESC><REPORTNAME>TS " + report + "</REPORTNAME><STATICVARIABLES><EXPLODEFLAG>Yes</EXPLODEFLAG><SVCURRENTCOMPANY>" + company + "</SVCURRENTCOMPANY><SVFromDate>" + from + "</SVFromDate><SVToDate>" + to + "</SVToDate><ParamNextAId>0</ParamNextAId><SVEXPORTFORMAT>$$SysName:XML</SVEXPORTFORMAT></STATICVARIABLES></REQUESTDESC></EXPORTDATA></BODY></ENVELOPE>";

            responsefromServer = UseFinalWebRequest(report, xmlString);
        }
       
        /// <summary>
        /// Posts the XML over plain HTTP to the default host on the portNo field and returns the
        /// reply read as UTF-8. Any failure is logged and replaced by a fixed LINEERROR response,
        /// so callers always get XML text back instead of an exception.
        /// </summary>
        private string UseFinalWebRequest(string report, string xml)
        {
            // This local variable shadows the field of the same name; final_hit assigns the
            // returned value to that field.
            string responsefromServer = string.Empty;
            try
            {
                // ServicePointManager settings apply to the whole process, so they also affect
                // every request the application makes after this point.
                System.Net.ServicePointManager.Expect100Continue = true;
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls
                       | System.Net.SecurityProtocolType.Tls11
                       | System.Net.SecurityProtocolType.Tls12;
                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(string.Format("http://{0}:{1}", NewDetails.default_host(), portNo));

                httpWebRequest.Method = "POST";
                httpWebRequest.ContentType = "application/x-www-form-urlencoded";
                // A Timeout of -1 means infinite, so a server that never answers blocks this call
                // indefinitely.
                httpWebRequest.Timeout = -1;
                httpWebRequest.KeepAlive = true;
                StreamWriter streamWriter = new StreamWriter(httpWebRequest.GetRequestStream());
                // EntityConversion with false is applied to the body just before it is written to
                // the request stream.
                xml = EntityConversion(xml, false);
                streamWriter.Write(xml);
                streamWriter.Close();

                // Obtain Response
                HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                StreamReader streamReader = new StreamReader(httpWebResponse.GetResponseStream(), Encoding.UTF8);
                responsefromServer = streamReader.ReadToEnd();
                // delete_log("TSReset") runs only after a reply has been read in full; a failed
                // request skips it and goes to the error log instead.
                delete_log("TSReset");

            }
            catch (Exception e)
            {
                error("Request Terminated while performing " + report + " causing " + e.Message, this.company);
                responsefromServer = "<RESPONSE><LINEERROR>Could not find Tally, Please Turn On Tally or Configure Port Number</LINEERROR></RESPONSE>";
            }
            return responsefromServer;
        }

    
        /// <summary>
        /// Works like send_last_sales but forwards to voucher_info_array or voucher_info_obj,
        /// passing the extra at argument through unchanged.
        /// </summary>
        void send_sales(JObject _mXMLResult, string url, string company_nm, int type,int at)
        {
           
                JObject Company = setCompany(_mXMLResult);
                if (_mXMLResult.Property(Variables.voucher.ToUpper().ToString()) != null)
                {
                    JToken voucher = JToken.Parse(_mXMLResult[Variables.voucher.ToUpper().Replace(" ", "")].ToString());
                    if (voucher is JArray)
                    {
                        JArray newArray = (JArray)voucher;

                        voucher_info_array(newArray, Company[Variables.guid.ToUpper().Replace(" ", "")].ToString(), company_nm, url, type,at);
                    }
                    else if (voucher is JObject)
                    {
                        voucher_info_obj((JObject)voucher, Company[Variables.guid.ToUpper().Replace(" ", "")].ToString(), company_nm, url, type,at);
                    }
                }
              
            
        }

        
    }
}
