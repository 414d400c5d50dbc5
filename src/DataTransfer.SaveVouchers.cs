/*
 * Copies voucher records from XML into local database tables, one transaction per batch, and
 * reports progress as it goes. Either voucher saver walks the XML child nodes and builds each
 * voucher row in the shared _mColumns dictionary, then inserts it. Using that row's insert id, it
 * calls the ledger, item, batch, bill and accounting-allocation savers, which reuse the same
 * dictionary. Because every saver clears _mColumns before filling it, each row must be inserted
 * before the next saver runs. The first voucher saver also keeps an indexer row holding the last
 * alter id, voucher date and batch total, and records deletions of vouchers that already exist.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.IO.Compression;
using System.Globalization;
using System.Windows.Forms;
using System.Data.SQLite;
using System.Diagnostics;
using MetroFramework.Controls;
using MetroFramework;
using System.Management;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using MetroFramework.Styles;

namespace SolveVan
{
    partial class DataTransfer
    {
        #region Luegers

        /// <summary>
        /// Names the voucher categories one per member, in alphabetical order; the savers below
        /// take the category as a plain string instead.
        /// </summary>
        enum Vocher_Types_List
        {
            Attendance,
            Contra,
            CreditNote,
            DebitNote,
            DeliveryNote,
            Journal,
            MaterialIn,
            MaterialOut,
            Memorandum,
            Payment,
            Payroll,
            PhysicalStock,
            Purchase,
            PurchaseOrder,
            Receipt,
            ReceiptNote,
            RejectionsIn,
            RejectionsOut,
            ReversingJournal,
            Sales,
            SalesOrder,
            StockJournal
        }

        #endregion

        #region Save Vouchers

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal, for example
        /// it's becomes it''s. A null input is returned as null rather than an empty string.
        /// </summary>
        private static string sql_literal(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        //Save Voucher

        private void save_vochers_data(XmlElement xe, int keycount, Boolean db_check,string vochType)
        {
            // Row count returned by the voucher insert; child rows are saved only when this shows
            // the insert succeeded.
            int vch_insert = 0;

            // Database id of the voucher row just inserted, passed to every child saver as the
            // link back to this voucher.
            string insertId = "0";


            try
            {
                Stopwatch time = Stopwatch.StartNew();
                // Everything below runs inside one transaction; an exception anywhere jumps to the
                // catch, which logs it and rolls the batch back.
                d_db.begin_transaction();

                // The loop reads children 0 to keycount - 1 by index, so keycount must not exceed
                // xe.ChildNodes.Count or the indexer throws and the whole batch is rolled back.
                for (int i = 0; i < keycount; i++)
                {
                    // Always the last child of the batch, so t_count is the same on every pass:
                    // the alter id of the final voucher. It is written as the indexer total.
                    var Ledger_xmlnode = xe.ChildNodes[keycount - 1];
                    string t_count = sql_literal(read_from_xml_text(Ledger_xmlnode, "ALTERID"));

                    // _mColumns is shared with the child savers and would still hold their last
                    // row, so it is emptied before this voucher's columns are added.
                    _mColumns.Clear();

                    XmlNode mXml = xe.ChildNodes[i];

                    #region Voucher Insert Block
                    // These three values are read once because they drive the branches below and
                    // are also stored in the voucher row and passed to the child savers.
                    string alter_id = read_from_xml_text(mXml, "ALTERID");
                    string master_id = read_from_xml_text(mXml, "VOUCHERMASTERID");
                    string exp_type = read_from_xml_text(mXml, "VCHTYPEPARENT");

                    #region Handle Versioned Data
                    //Cancelled voucher Check Block ISCANCELLED
                    if (exp_type != "")
                    {
                        // A cancelled or optional voucher has its old rows deleted and the indexer
                        // advanced, but it does not stop here. It still falls through and is
                        // stored again, carrying is_cancelled or is_optional set from the XML.
                        if (read_from_xml_text(mXml, "ISCANCELLED").ToLower() == "yes")
                        {
                            //Delete all Old data associated with this alter id and vocher id
                            delete_voucher(master_id,"2");
                            // The indexer update is done before the voucher is re-read, so the
                            // progress marker moves forward even if the insert below fails and the
                            // batch is rolled back.
                            string update_query = string.Empty;

                            string a, column_data;
                            a = sql_literal(alter_id);
                            column_data = sql_literal(read_from_xml_text(mXml, "DATE"));

                            // With a null filter, get_where only asks whether the indexer table
                            // has a row at all. The UPDATE below has no WHERE clause, so it
                            // rewrites every row, which keeps the table at a single marker row.
                            if (d_db.get_where(Variables.tb_indexer, null))
                            {
                                update_query = "UPDATE " + Variables.tb_indexer + " SET " + Variables.a + " = '" + a + "', " +
                                Variables.is_done + " = '" + is_index_done + "', " +
                                Variables.vch_date + " = '" + column_data + "', " +
                                Variables.t_cnt + " = '" + t_count + "'";

                                d_db.execute_non_query(update_query);
                            }
                            else
                            {
                                // First run for this database: no marker row exists yet, so one is
                                // created with the same four values.
                                update_query = "INSERT INTO " + Variables.tb_indexer + "(" + Variables.a +
                                    ", " + Variables.is_done + ", " + Variables.vch_date + ", " +
                                    Variables.t_cnt + ") VALUES ('" + a + "', '" + is_index_done +
                                    "', '" + column_data + "', '" + t_count + "')";

                                d_db.execute_non_query(update_query);
                            }
                        }
                        //case Optional//Delete
                        else if (read_from_xml_text(mXml, "ISOPTIONAL").ToLower() == "yes")
                        {
                            //Delete all Old data associated with this alter id and vocher id
                            delete_voucher(master_id,"3");
                            string update_query = string.Empty;

                            string a, column_data;
                            a = sql_literal(alter_id);
                            column_data = sql_literal(read_from_xml_text(mXml, "DATE"));

                            if (d_db.get_where(Variables.tb_indexer, null))
                            {
                                update_query = "UPDATE " + Variables.tb_indexer + " SET " + Variables.a + " = '" + a + "', " +
                                Variables.is_done + " = '" + is_index_done + "', " +
                                Variables.vch_date + " = '" + column_data + "', " +
                                Variables.t_cnt + " = '" + t_count + "'";

                                d_db.execute_non_query(update_query);
                            }
                            else
                            {
                                update_query = "INSERT INTO " + Variables.tb_indexer + "(" + Variables.a +
                                    ", " + Variables.is_done + ", " + Variables.vch_date + ", " +
                                    Variables.t_cnt + ") VALUES ('" + a + "', '" + is_index_done +
                                    "', '" + column_data + "', '" + t_count + "')";

                                d_db.execute_non_query(update_query);
                            }

                        }

                        //Delete if Exist
                        JObject selectQuery = new JObject();
                        // Looks up an existing voucher with this master id. If one is found, its
                        // old rows are removed so a re-sent voucher replaces its earlier copy
                        // instead of duplicating it.
                        selectQuery[Variables.master_id] = formatValues(master_id);
                        if (d_db.get_where(Variables.tb_vouchers, selectQuery))
                        {
                            delete_voucher(master_id,"4");
                            // The deletion time uses day-month-year order, unlike the year-first
                            // c_time written on new rows, so the two cannot be compared as text.
                            _mColumns.Add(Variables.m_time, formatValues(DateTime.Now.ToString("dd-MM-yyyy-HH-mm-ss")));
                            _mColumns.Add(Variables.is_active, formatValues("1"));
                            // Marks the deleted-info record for this master id as active, using
                            // the same master id filter as the lookup; the dictionary is cleared
                            // again so these two columns do not leak into the voucher row.
                            d_db.update(Variables.tb_deleted_info, _mColumns, selectQuery);
                            _mColumns.Clear();
                        }

                        #endregion

                       // private_id, dt_split_format and vch_dt are class fields rather than
                       // locals, so their values stay set for whatever code runs after this
                       // voucher.
                       private_id = read_from_xml_text(mXml, "VCHPARTYID");



                        // Takes the separator symbols of the converted date and keeps only the
                        // first one. If get_symbols returns an empty string, ToCharArray()[0]
                        // throws, and the whole batch is rolled back.
                        dt_split_format = NewDetails.get_symbols(read_from_xml_date(mXml, "DATE", "d-MMM-yyyy"));
                        dt_split_format = dt_split_format.ToCharArray()[0].ToString();
                        vch_dt = get_vch_date(read_from_xml_date(mXml, "DATE", "d-MMM-yyyy"));
                        string server_id = read_from_xml_text(mXml, "VOUCHERMASTERID");
                        // Every voucher row is stamped with the class-level guid, which is also
                        // written on bill and item rows, so all rows from one import share it.
                        _mColumns.Add(Variables.guid, formatValues(guid));
                        _mColumns.Add(Variables.vch_no, formatValues(read_from_xml_text(mXml, "VOUCHERNUMBER")));
                        _mColumns.Add(Variables.vch_date, formatValues(read_from_xml_date(mXml, "DATE", "d-MMM-yyyy")));
                        _mColumns.Add(Variables.ref_no, formatValues(read_from_xml_text(mXml, "REFERENCE")));
                        _mColumns.Add(Variables.ref_date, formatValues(read_from_xml_date(mXml, "REFERENCEDATE", "d-MMM-yyyy")));
                        _mColumns.Add(Variables.vch_type, formatValues(read_from_xml_text(mXml, "VOUCHERTYPE")));
                        _mColumns.Add(Variables.vouc_parent, formatValues(read_from_xml_text(mXml, "VCHTYPEPARENT")));
                        _mColumns.Add(Variables.vtype_id, formatValues(read_from_xml_text(mXml, "VOUCHERTYPEID")));
                        _mColumns.Add(Variables.party_id, formatValues(private_id));
                        _mColumns.Add(Variables.name, formatValues(read_from_xml_text(mXml, "PARTYNAME")));
                        _mColumns.Add(Variables.parent, formatValues(read_from_xml_text(mXml, "VCHPARTYPARENT")));
                        _mColumns.Add(Variables.narration, formatValues(read_from_xml_text(mXml, "NARRATION")));
                        // The month name is derived from the same DATE element as vch_date, so the
                        // two columns always agree.
                        _mColumns.Add(Variables.m_name, formatValues(month(read_from_xml_date(mXml, "DATE", "d-MMM-yyyy"))));
                        // The yes/no flags are stored through read_from_xml_bool_int, so they land
                        // as numbers rather than as the XML text.
                        _mColumns.Add(Variables.is_optional, formatValues(read_from_xml_bool_int(mXml, "ISOPTIONAL")));
                        _mColumns.Add(Variables.is_cancelled, formatValues(read_from_xml_bool_int(mXml, "ISCANCELLED")));
                        _mColumns.Add(Variables.is_post_dated, formatValues(read_from_xml_bool_int(mXml, "ISPOSTDATED")));
                        _mColumns.Add(Variables.exp_view, formatValues(exp_type));
                        _mColumns.Add(Variables.tod_info, formatValues(xml_split_text(mXml, "TERMSOFDELIVERY")));
                        _mColumns.Add(Variables.alter_id, formatValues(alter_id));
                        _mColumns.Add(Variables.master_id, formatValues(master_id));
                        // Keeps only the text before the first semicolon and drops thousands
                        // separators, for example "1,250.00;x" becomes "1250.00". An absent AMOUNT
                        // would make Split fail on null only if read_from_xml_text returned null.
                        _mColumns.Add(Variables.amt, formatValues(read_from_xml_text(mXml, "AMOUNT").Split(';').ToList()[0].Replace(",", "")));
                        // Pipe characters are stripped from the combined name, GSTIN and address
                        // text before storage.
                        _mColumns.Add(Variables.buyer_info, formatValues(buyer_info_xml(mXml, "PARTYNAME", "PARTYGSTIN", "BUYERADDRESS").Replace("|", "")));
                        _mColumns.Add(Variables.consignee_info, formatValues(consignee_info_xml(mXml, "CONSIGNEENAME", "CONSIGNEEGST", "CONSIGNEEADDRESS").Replace("|", "")));
                        _mColumns.Add(Variables.state, formatValues(read_from_xml_text(mXml, "BUYERSTATENAME")));
                        _mColumns.Add(Variables.country, formatValues(read_from_xml_text(mXml, "COUNTRYOFRESIDENCE")));
                        _mColumns.Add(Variables.supply_state, formatValues(read_from_xml_text(mXml, "PLACEOFSUPPLY")));
                        _mColumns.Add(Variables.consignee_state, formatValues(read_from_xml_text(mXml, "CONSIGNEESTATENAME")));
                        // Eight delivery and dispatch fields are packed into one additional_info
                        // column by additional_info_xml.
                        _mColumns.Add(Variables.additional_info, formatValues(additional_info_xml(mXml, "DESTINATION", "DOCUMENTNO",
                                                                                        "BLNO", "BLDT", "MOTERVEHICLE", "DESPATCH", "DUEPAYMENT", "ORDERREFERENCE")));
                        // Creation time, year-first so that text order matches time order.
                        _mColumns.Add(Variables.c_time, formatValues(DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss")));

                        // The whole row is inserted in one call; _mColumns must hold only this
                        // voucher's columns at this point.
                        vch_insert = d_db.insert(Variables.tb_vouchers, _mColumns);

                        // A failed insert skips the child rows and the indexer update for this
                        // voucher, but the loop carries on with the next one.
                        if (vch_insert > 0)
                        {
                            // Read straight after the insert so that it refers to this voucher;
                            // any later insert would change what insert_id returns.
                            insertId = d_db.insert_id(Variables.tb_vouchers);

                            //save vocher chaild elements
                            //Leger Accerounting
                            var ledgerList = mXml.SelectSingleNode("LEDGERENTRIES.LIST");
                            // Vouchers with no ledger list simply store no ledger rows. The ledger
                            // saver catches its own exceptions, so a failure there never reaches
                            // this method's rollback.
                            if (ledgerList != null)
                            {
                                save_vocher_legers(ledgerList.SelectNodes("LEDGERENTRIES"), master_id, alter_id, insertId, exp_type );

                            }

                            //ItemDetails
                            var itemList = mXml.SelectSingleNode("INVENTORYENTRIES.LIST");
                            // Inventory entries are saved with the fixed type "Stock". Like the
                            // ledger saver, the item saver swallows its own errors, so a failed
                            // item leaves the voucher committed.
                            if (itemList != null)
                            {
                                save_vocher_items(itemList.SelectNodes("INVENTORYENTRIES"), master_id, alter_id, insertId, "Stock");
                            }
                            string update_query = string.Empty;
                            string a, column_data;
                            a = sql_literal(alter_id);
                            column_data = sql_literal(read_from_xml_text(mXml, "DATE"));
                            // After a successful insert, the marker advances to this voucher's
                            // alter id and date, so an interrupted run can tell how far the import
                            // got.
                            if (d_db.get_where(Variables.tb_indexer, null))
                            {
                                update_query = "UPDATE " + Variables.tb_indexer + " SET " + Variables.a + " = '" + a + "', " +
                                Variables.is_done + " = '" + is_index_done + "', " +
                                Variables.vch_date + " = '" + column_data + "', " +
                                Variables.t_cnt + " = '" + t_count + "'";

                                d_db.execute_non_query(update_query);
                            }
                            else
                            {
                                update_query = "INSERT INTO " + Variables.tb_indexer + "(" + Variables.a +
                                    ", " + Variables.is_done + ", " + Variables.vch_date + ", " +
                                    Variables.t_cnt + ") VALUES ('" + a + "', '" + is_index_done +
                                    "', '" + column_data + "', '" + t_count + "')";

                                d_db.execute_non_query(update_query);
                            }

                        }
                    }
                    else
                    {
                        // A node with no VCHTYPEPARENT is not stored as a voucher, but the indexer
                        // still advances past its alter id.
                        string update_query = string.Empty;
                        string a, column_data;
                        a = sql_literal(alter_id);
                        column_data = sql_literal(read_from_xml_text(mXml, "DATE"));
                        if (d_db.get_where(Variables.tb_indexer, null))
                        {
                            update_query = "UPDATE " + Variables.tb_indexer + " SET " + Variables.a + " = '" + a + "', " +
                            Variables.is_done + " = '" + is_index_done + "', " +
                            Variables.vch_date + " = '" + column_data + "', " +
                            Variables.t_cnt + " = '" + t_count + "'";

                            d_db.execute_non_query(update_query);
                        }
                        else
                        {
                            update_query = "INSERT INTO " + Variables.tb_indexer + "(" + Variables.a +
                                ", " + Variables.is_done + ", " + Variables.vch_date + ", " +
                                Variables.t_cnt + ") VALUES ('" + a + "', '" + is_index_done +
                                "', '" + column_data + "', '" + t_count + "')";

                            d_db.execute_non_query(update_query);
                        }
                    }

                    //update progress bar
                    if (((db_check == true) && (keycount > 0)))
                    {
                        // Reports one-based progress, so the third of ten vouchers shows as 3 of
                        // 10. It runs only when db_check is true.
                        setup_progress(i + 1, keycount);
                    }
                    #endregion
                }
                // Nothing from this batch is visible until this commit; the catch below undoes the
                // batch instead.
                d_db.commit();

                time.Stop();
                // Logs the elapsed time, voucher type and record count through the error log
                // channel under its own heading.
                AppError.error("Voucher Insert Time: " + time.ElapsedMilliseconds + " ms Type:" + vochType + " Records:" + keycount.ToString(), "ACTUAL INSERT TEST");
            }
            catch (Exception e)
            {
                // Any exception thrown in this method's own code ends the batch, and rollback
                // discards every voucher row written so far in it.
                AppError.error(e.ToString(), "Voucher Insert Error");
                d_db.rollback();
            }
        }


        //Save Voucher

        private void save_vochers_data_optimised(XmlElement xe, int keycount, Boolean db_check,string vochType)
        {
            // Row count from the voucher insert; here child rows are saved only when it is exactly
            // 1.
            int vch_insert = 0;

            string insertId = "0";


            try
            {
                Stopwatch time = Stopwatch.StartNew();
                d_db.begin_transaction();

                // The loop has the same index rules as the first voucher saver: keycount must not
                // exceed the number of child nodes.
                for (int i = 0; i < keycount; i++)
                {
                    // The alter id of the last child is read on every pass; in this method it is
                    // not escaped and is not written anywhere.
                    var Ledger_xmlnode = xe.ChildNodes[(keycount - 1)];
                    String t_count = read_from_xml_text(Ledger_xmlnode, "ALTERID");

                    // The dictionary is emptied because the child savers leave their last row in
                    // it.
                    _mColumns.Clear();

                    XmlNode mXml = xe.ChildNodes[i];

                    #region Voucher Insert Block
                    // Existing rows for the master id are deleted whether or not the node has a
                    // VCHTYPEPARENT. A node without one is therefore removed and never
                    // re-inserted, and no indexer or deleted-info row is written here.
                    string alter_id = read_from_xml_text(mXml, "ALTERID");
                    string master_id = read_from_xml_text(mXml, "VOUCHERMASTERID");
                    string exp_type = read_from_xml_text(mXml, "VCHTYPEPARENT");

                    //Delete if Exist
                    delete_voucher(master_id,"4");
                    // Cancelled and optional vouchers get no special handling here; they are
                    // stored like any other voucher, with their flags taken from the XML.
                    if (exp_type != "")
                    {

                        private_id = read_from_xml_text(mXml, "VCHPARTYID");


                        // As in the first saver, an empty symbol string makes the [0] index throw,
                        // which rolls back the batch.
                        dt_split_format = NewDetails.get_symbols(read_from_xml_date(mXml, "DATE", "d-MMM-yyyy"));
                        dt_split_format = dt_split_format.ToCharArray()[0].ToString();
                        vch_dt = get_vch_date(read_from_xml_date(mXml, "DATE", "d-MMM-yyyy"));
                        string server_id = read_from_xml_text(mXml, "VOUCHERMASTERID");
                        _mColumns.Add(Variables.guid, formatValues(guid));
                        _mColumns.Add(Variables.vch_no, formatValues(read_from_xml_text(mXml, "VOUCHERNUMBER")));
                        _mColumns.Add(Variables.vch_date, formatValues(read_from_xml_date(mXml, "DATE", "d-MMM-yyyy")));
                        _mColumns.Add(Variables.ref_no, formatValues(read_from_xml_text(mXml, "REFERENCE")));
                        _mColumns.Add(Variables.ref_date, formatValues(read_from_xml_date(mXml, "REFERENCEDATE", "d-MMM-yyyy")));
                        _mColumns.Add(Variables.vch_type, formatValues(read_from_xml_text(mXml, "VOUCHERTYPE")));
                        _mColumns.Add(Variables.vouc_parent, formatValues(read_from_xml_text(mXml, "VCHTYPEPARENT")));
                        // This column is set only by this saver; the first voucher saver leaves
                        // vchtype_reserved_name out of the row.
                        _mColumns.Add(Variables.vchtype_reserved_name, formatValues(read_from_xml_text(mXml, "VCHTYPERESERVEDNAME")));
                        _mColumns.Add(Variables.vtype_id, formatValues(read_from_xml_text(mXml, "VOUCHERTYPEID")));
                        _mColumns.Add(Variables.party_id, formatValues(private_id));
                        _mColumns.Add(Variables.name, formatValues(read_from_xml_text(mXml, "PARTYNAME")));
                        _mColumns.Add(Variables.parent, formatValues(read_from_xml_text(mXml, "VCHPARTYPARENT")));
                        _mColumns.Add(Variables.narration, formatValues(read_from_xml_text(mXml, "NARRATION")));
                        _mColumns.Add(Variables.m_name, formatValues(month(read_from_xml_date(mXml, "DATE", "d-MMM-yyyy"))));
                        _mColumns.Add(Variables.is_optional, formatValues(read_from_xml_bool_int(mXml, "ISOPTIONAL")));
                        _mColumns.Add(Variables.is_cancelled, formatValues(read_from_xml_bool_int(mXml, "ISCANCELLED")));
                        _mColumns.Add(Variables.is_post_dated, formatValues(read_from_xml_bool_int(mXml, "ISPOSTDATED")));
                        _mColumns.Add(Variables.exp_view, formatValues(exp_type));
                        _mColumns.Add(Variables.tod_info, formatValues(xml_split_text(mXml, "TERMSOFDELIVERY")));
                        _mColumns.Add(Variables.alter_id, formatValues(alter_id));
                        _mColumns.Add(Variables.master_id, formatValues(master_id));
                        _mColumns.Add(Variables.amt, formatValues(read_from_xml_text(mXml, "AMOUNT").Split(';').ToList()[0].Replace(",", "")));
                        _mColumns.Add(Variables.buyer_info, formatValues(buyer_info_xml(mXml, "PARTYNAME", "PARTYGSTIN", "BUYERADDRESS").Replace("|", "")));
                        _mColumns.Add(Variables.consignee_info, formatValues(consignee_info_xml(mXml, "CONSIGNEENAME", "CONSIGNEEGST", "CONSIGNEEADDRESS").Replace("|", "")));
                        _mColumns.Add(Variables.state, formatValues(read_from_xml_text(mXml, "BUYERSTATENAME")));
                        _mColumns.Add(Variables.country, formatValues(read_from_xml_text(mXml, "COUNTRYOFRESIDENCE")));
                        _mColumns.Add(Variables.supply_state, formatValues(read_from_xml_text(mXml, "PLACEOFSUPPLY")));
                        _mColumns.Add(Variables.consignee_state, formatValues(read_from_xml_text(mXml, "CONSIGNEESTATENAME")));
                        _mColumns.Add(Variables.additional_info, formatValues(additional_info_xml(mXml, "DESTINATION", "DOCUMENTNO",
                                                                                        "BLNO", "BLDT", "MOTERVEHICLE", "DESPATCH", "DUEPAYMENT", "ORDERREFERENCE")));
                        _mColumns.Add(Variables.c_time, formatValues(DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss")));

                        vch_insert = d_db.insert(Variables.tb_vouchers, _mColumns);

                        // Child rows are written only when the insert reports exactly one affected
                        // row.
                        if (vch_insert == 1)
                        {
                            // Must be read before any child insert so it holds this voucher's id.
                            insertId = d_db.insert_id(Variables.tb_vouchers);

                            //save vocher chaild elements
                            //Leger Accerounting
                            var ledgerList = mXml.SelectSingleNode("LEDGERENTRIES.LIST");
                            // The ledger saver reuses _mColumns, so the voucher row must already
                            // be inserted, as it is above.
                            if (ledgerList != null)
                            {
                                save_vocher_legers(ledgerList.SelectNodes("LEDGERENTRIES"), master_id, alter_id, insertId, exp_type );
                            }

                            //ItemDetails
                            var itemList = mXml.SelectSingleNode("INVENTORYENTRIES.LIST");
                            // Items and their batches and accounting allocations are saved after
                            // the ledgers, all under the same voucher id.
                            if (itemList != null)
                            {
                                save_vocher_items(itemList.SelectNodes("INVENTORYENTRIES"), master_id, alter_id, insertId, "Stock");
                            }
                            string update_query = string.Empty;
                            string a, column_data;
                            a = alter_id;
                            column_data = read_from_xml_text(mXml, "DATE");

                        }
                    }

                    //update progress bar
                    if (((db_check == true) && (keycount > 0)))
                    {
                        // Progress is reported after each node, whether or not it was stored.
                        setup_progress(i + 1, keycount);
                    }
                    #endregion
                }
                // Commits the whole batch in one step; each voucher's delete and re-insert become
                // visible together.
                d_db.commit();

                time.Stop();

                AppError.error("Voucher Insert Time: " + time.ElapsedMilliseconds + " ms  Type:" + vochType + "  Records:" + keycount.ToString(), "INSERT LOG");

            }
            catch (Exception e)
            {
                // Only exceptions thrown in this method's own code reach here and roll back the
                // batch; the child savers catch and log their own.
                AppError.error(e.ToString(), "Voucher Insert Error");
                d_db.rollback();
            }
        }



        //save voucher Leges From All VOucher
        private void save_vocher_legers(XmlNodeList ledgerList, string master_id, string alter_id, string insert_Id, string voucher_type)
        {
            // Errors are logged and swallowed, so a bad ledger entry stops the remaining ledgers
            // of this voucher without undoing the voucher or the batch.
            try
            {

                // An empty list writes nothing.
                if (ledgerList.Count > 0)
                {
                    foreach (XmlNode mXml in ledgerList)
                    {
                        // Emptied per entry so each ledger row carries only its own columns.
                        _mColumns.Clear();
                        // The ledger id is kept in a local because it is also passed down as the
                        // party id of this ledger's bill rows.
                        string party_id = read_from_xml_text(mXml, "LEDGERID");
                        _mColumns.Add(Variables.l_name, formatValues(read_from_xml_text(mXml, "LEDGERNAME")));
                        _mColumns.Add(Variables.tax_type, formatValues(read_from_xml_text(mXml, "TAXTYPE")));
                        _mColumns.Add(Variables.gst_header, formatValues(read_from_xml_text(mXml, "GSTDUTYHEAD")));
                        _mColumns.Add(Variables.invoice_rate, formatValues(read_from_xml_text(mXml, "BASICRATEOFINVOICETAX")));
                        _mColumns.Add(Variables.alter_id, formatValues(alter_id));
                        _mColumns.Add(Variables.master_id, formatValues(master_id));
                        _mColumns.Add(Variables.party_id, formatValues(party_id));
                        _mColumns.Add(Variables.vch_id, formatValues(insert_Id));
                        // Thousands separators are removed before remove_multi_currency, so
                        // "1,500.00" is handed on as "1500.00".
                        _mColumns.Add(Variables.l_amt, formatValues(NewDetails.remove_multi_currency(read_from_xml_text(mXml, "LEDGERAMOUNT").Replace(",", ""))));

                        _mColumns.Add(Variables.c_time, formatValues(DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss")));


                        // The return value is not checked: the bill rows below are attempted even
                        // if this insert added nothing.
                        d_db.insert(Variables.tb_voucher_ledger, _mColumns);

                        //save bill allocations
                        var billList = mXml.SelectSingleNode("BILLALLOCATIONNS.LIST");
                        if (billList != null)
                        {
                            // The ledger's insert id is read right after its insert, so each bill
                            // row points at the ledger row it belongs to as well as at the
                            // voucher.
                            save_vocher_ledger_bills(billList.SelectNodes("BILLALLOCATIONS"), master_id, alter_id, d_db.insert_id(Variables.tb_voucher_ledger), insert_Id, party_id);
                        }
                    }
                }

            }
            catch (Exception e)
            {
                error(e.ToString(), "");
            }
        }


        /// <summary>
        /// Writes one bill row per allocation, linked to the voucher, the owning ledger row and the
        /// ledger's party id. Any exception is logged and ends the remaining bills of that ledger
        /// only.
        /// </summary>
        private void save_vocher_ledger_bills(XmlNodeList ledgerBillsList, string master_id, string alter_id, string ledger_insert_id, string insert_id, string party_id)
        {
            try
            {


                // An empty allocation list writes no bill rows.
                if (ledgerBillsList.Count > 0)
                {
                    foreach (XmlNode mXml in ledgerBillsList)
                    {
                        // The dictionary still holds the parent ledger's row, so it must be
                        // cleared before the bill columns are added.
                        _mColumns.Clear();
                        _mColumns.Add(Variables.bill_id, formatValues(read_from_xml_text(mXml, "BILLID")));
                        _mColumns.Add(Variables.bill_date, formatValues(read_from_xml_date(mXml, "BILLDATE", "d-MMM-yyyy")));
                        _mColumns.Add(Variables.bill_type, formatValues(read_from_xml_text(mXml, "BILLTYPE")));
                        _mColumns.Add(Variables.bill_no, formatValues(read_from_xml_text(mXml, "BILLNAME")));
                        _mColumns.Add(Variables.amt, formatValues(NewDetails.remove_multi_currency(read_from_xml_text(mXml, "BILLAMOUNT").Replace(",", ""))));
                        _mColumns.Add(Variables.master_id, formatValues(master_id));
                        _mColumns.Add(Variables.alter_id, formatValues(alter_id));
                        _mColumns.Add(Variables.party_id, formatValues(party_id));
                        _mColumns.Add(Variables.vch_id, formatValues(insert_id));
                        _mColumns.Add(Variables.bill_ledger_id, formatValues(ledger_insert_id));
                        _mColumns.Add(Variables.guid, formatValues(guid));
                        _mColumns.Add(Variables.c_time, formatValues(DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss")));
                        // Must run after Clear and before the insert, because it adds due_date
                        // straight into _mColumns. If it fails, the bill is stored without a
                        // due_date column.
                        set_due_date(mXml);
                        // The result is not checked; a failed insert moves on to the next
                        // allocation.
                        d_db.insert(Variables.tb_voucher_bills, _mColumns);
                    }
                }

            }
            catch (Exception e)
            {
                error(e.ToString(), "");
            }
        }

        /// <summary>
        /// Saves each inventory entry as an item row, then its batch allocations under the new item
        /// id, then its accounting allocations as ledger rows under the voucher id. An exception is
        /// logged and stops the remaining items of this voucher.
        /// </summary>
        private void save_vocher_items(XmlNodeList ledgerItemsList, string master_id, string alter_id, string insertId, string voucher_type)
        {
            // Holds the item row id that batches are attached to; it stays "0" until an item
            // insert succeeds.
            string item_insert_id = "0";

            try
            {

                if (ledgerItemsList.Count > 0)
                {
                    //insert item

                    foreach (XmlNode mXml in ledgerItemsList)
                    {
                        _mColumns.Clear();
                        String stock_item_id = read_from_xml_text(mXml, "STOCKITEMID");
                        // Name and group come from the stored stock item, not from the XML. If
                        // get_item_info returns a dictionary without these keys, the indexer
                        // throws and the remaining items are skipped.
                        Dictionary<string, string> item_info = get_item_info(read_from_xml_text(mXml, "STOCKITEMID"));
                        _mColumns.Add(Variables.item_name, formatValues(item_info[Variables.item_name]));
                        _mColumns.Add(Variables.item_group, formatValues(item_info[Variables.item_group]));
                        _mColumns.Add(Variables.item_qty, formatValues(read_from_xml_text(mXml, "BILLEDQTY").Replace(",", "")));
                        _mColumns.Add(Variables.actual_qty, formatValues(read_from_xml_text(mXml, "ACTUALQUANTITY").Replace(",", "")));
                        // Strips the "/Nos" unit suffix and commas before currency handling, so
                        // "1,200.00/Nos" becomes "1200.00". Rates given in other units keep their
                        // suffix.
                        _mColumns.Add(Variables.item_rate, formatValues(NewDetails.remove_multi_currency(read_from_xml_text(mXml, "STOCKITEMRATE").Replace("/Nos", "").Replace(",", ""))));
                        _mColumns.Add(Variables.mrp_rate, formatValues(NewDetails.remove_multi_currency(read_from_xml_text(mXml, "MRPRATE").Replace("/Nos", "").Replace(",", ""))));
                        _mColumns.Add(Variables.item_hsn, formatValues(read_from_xml_text(mXml, "HSNCODE")));
                        _mColumns.Add(Variables.item_gst, formatValues(read_from_xml_text(mXml, "IGSTRATE")));
                        // The percent sign is appended even when DISCOUNTRATE is empty, so a
                        // missing rate is stored as "%".
                        _mColumns.Add(Variables.dis_rate, formatValues(read_from_xml_text(mXml, "DISCOUNTRATE") + "%"));
                        // Discount amount is worked out by set_drate_xml from the discount rate
                        // and the item rate.
                        _mColumns.Add(Variables.dis_amt, formatValues(set_drate_xml(mXml, "DISCOUNTRATE", "STOCKITEMRATE")));
                        // Reads back the quantity and discount amount already added above, after
                        // formatValues, so these two lines must stay before this one.
                        _mColumns.Add(Variables.dis_qamt, formatValues(set_trate(_mColumns[Variables.item_qty], _mColumns[Variables.dis_amt])));
                        _mColumns.Add(Variables.item_invoice_price, formatValues(NewDetails.remove_multi_currency(read_from_xml_text(mXml, "STOCKITEMAMOUNT").Replace(",", ""))));
                        _mColumns.Add(Variables.alter_id, formatValues(alter_id));
                        _mColumns.Add(Variables.master_id, formatValues(master_id));
                        _mColumns.Add(Variables.stock_id, formatValues(read_from_xml_text(mXml, "STOCKITEMID")));
                        _mColumns.Add(Variables.vch_id, formatValues(insertId));
                        _mColumns.Add(Variables.guid, formatValues(guid));
                        //Stock Account
                        var accountList = mXml.SelectSingleNode("ACCOUNTINGALLOCATIONS.LIST");
                        // When an item has no accounting list, the ledger_id and stock_account
                        // columns are left out of the row entirely rather than set blank.
                        if (accountList != null)
                        {
                            // stock_acc_Ledger returns the account's master id and name under
                            // fixed keys; a missing key stores an empty string instead of failing.
                            Dictionary<string, string> retData = stock_acc_Ledger(accountList, "ACCOUNTINGALLOCATIONS");
                            if (retData.ContainsKey(Variables.master_id))
                            {
                                _mColumns.Add(Variables.ledger_id, formatValues(retData[Variables.master_id]));
                            }
                            else
                            {
                                _mColumns.Add(Variables.ledger_id, formatValues(""));
                            }
                            if (retData.ContainsKey(Variables.customer_name))
                            {
                                _mColumns.Add(Variables.stock_account, formatValues(retData[Variables.customer_name]));
                            }
                            else
                            {
                                _mColumns.Add(Variables.stock_account, formatValues(""));
                            }
                        }
                        // The item description is stored in the bud column.
                        _mColumns.Add(Variables.bud, formatValues(xml_split_desc_text(mXml, "STOCKITEMDESCRIPTION")));
                        _mColumns.Add(Variables.c_time, formatValues(DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss")));
                        // Inserted before the batch and accounting savers run, because both clear
                        // and reuse _mColumns.
                        int ret = d_db.insert(Variables.tb_voucher_items, _mColumns);
                        // Batches are saved only under a successfully inserted item, using that
                        // item's id together with the voucher id and stock item id.
                        if (ret > 0)
                        {
                            item_insert_id = d_db.insert_id(Variables.tb_voucher_items);
                            var batchlist = mXml.SelectSingleNode("BATCHALLOCATIONS.LIST");
                            if (batchlist != null)
                            {
                                insert_batch(batchlist, master_id, alter_id, item_insert_id, insertId, stock_item_id);
                            }
                        }

                        // The accounting allocations are saved whether or not the item insert
                        // succeeded, because they hang off the voucher id and not the item.
                        var ledger_allocation_list = mXml.SelectSingleNode("ACCOUNTINGALLOCATIONS.LIST");
                        if (ledger_allocation_list != null)
                        {
                            save_accounting_vocher_ledgers(ledger_allocation_list.SelectNodes("ACCOUNTINGALLOCATIONS"), insertId);
                        }


                    }
                }

            }
            catch (Exception e)
            {
                error(e.ToString(), "");
            }
        }



        //save leges From All VOucher
        private void save_accounting_vocher_ledgers(XmlNodeList ledgerList, string insert_Id)
        {
            // Works like the ledger-entry saver but gives no bill allocations, and its exceptions
            // are logged and swallowed the same way.
            try
            {

                // An empty list writes nothing.
                if (ledgerList.Count > 0)
                {
                    foreach (XmlNode mXml in ledgerList)
                    {
                        _mColumns.Clear();
                        string party_id = read_from_xml_text(mXml, "LEDGERID");
                        _mColumns.Add(Variables.l_name, formatValues(read_from_xml_text(mXml, "LEDGERNAME")));
                        _mColumns.Add(Variables.tax_type, formatValues(read_from_xml_text(mXml, "TAXTYPE")));
                        _mColumns.Add(Variables.gst_header, formatValues(read_from_xml_text(mXml, "GSTDUTYHEAD")));
                        _mColumns.Add(Variables.invoice_rate, formatValues(read_from_xml_text(mXml, "BASICRATEOFINVOICETAX")));
                        // The alter and master ids come from each allocation node itself rather
                        // than from the voucher, so they are blank when the node does not carry
                        // them.
                        _mColumns.Add(Variables.alter_id, formatValues(read_from_xml_text(mXml, "ALTERID")));
                        _mColumns.Add(Variables.master_id, formatValues(read_from_xml_text(mXml, "VOUCHERMASTERID")));
                        _mColumns.Add(Variables.party_id, formatValues(party_id));
                        _mColumns.Add(Variables.vch_id, formatValues(insert_Id));
                        _mColumns.Add(Variables.l_amt, formatValues(NewDetails.remove_multi_currency(read_from_xml_text(mXml, "LEDGERAMOUNT").Replace(",", ""))));

                        _mColumns.Add(Variables.c_time, formatValues(DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss")));


                        // Each allocation lands in the same table as ordinary ledger entries,
                        // linked by the voucher insert id alone.
                        d_db.insert(Variables.tb_voucher_ledger, _mColumns);



                    }
                }

            }
            catch (Exception e)
            {
                error(e.ToString(), "");
            }
        }








        /// <summary>
        /// Adds a due_date column to the current bill row in _mColumns. It handles a relative term
        /// such as "30 Days", an explicit date, or no value at all, and any failure leaves the
        /// column out.
        /// </summary>
        private void set_due_date(XmlNode mXml)
        {
            try
            {

                string bill_due_date = read_from_xml_text(mXml, "BILLDUEDATE");

                // An empty BILLDUEDATE falls to the final else, where the due date is set equal to
                // the bill date.
                if (bill_due_date != "")
                {
                    // Relative terms are matched by unit word, in the order Days, Weeks, Months,
                    // Years. The number must parse as an integer or Convert.ToInt32 throws and no
                    // due date is stored.
                    if (bill_due_date.Contains("Days"))
                    {
                        bill_due_date = bill_due_date.Replace(" Days", "");
                        // read_from_xml_date returns the bill date as yyyy-MM-dd, which is why it
                        // is parsed back with that exact pattern.
                        DateTime _old = DateTime.ParseExact(read_from_xml_date(mXml, "BILLDATE", "d-MMM-yyyy"), "yyyy-MM-dd", CultureInfo.InvariantCulture);
                        _old = _old.AddDays(Convert.ToInt32(bill_due_date));
                        _mColumns.Add(Variables.due_date, formatValues(_old.ToString("yyyy-MM-dd")));
                    }
                    else if (bill_due_date.Contains("Weeks"))
                    {
                        bill_due_date = bill_due_date.Replace(" Weeks", "");
                        DateTime _old = DateTime.ParseExact(read_from_xml_date(mXml, "BILLDATE", "d-MMM-yyyy"), "yyyy-MM-dd", CultureInfo.InvariantCulture);
                        // Weeks are turned into days, so "2 Weeks" adds 14 days to the bill date.
                        _old = _old.AddDays((Convert.ToInt32(bill_due_date) * 7));
                        _mColumns.Add(Variables.due_date, formatValues(_old.ToString("yyyy-MM-dd")));
                    }
                    else if (bill_due_date.Contains("Months"))
                    {
                        bill_due_date = bill_due_date.Replace(" Months", "");
                        DateTime _old = DateTime.ParseExact(read_from_xml_date(mXml, "BILLDATE", "d-MMM-yyyy"), "yyyy-MM-dd", CultureInfo.InvariantCulture);
                        // AddMonths keeps the day of month where it can and otherwise uses the
                        // last day of the target month, so a bill dated the 31st plus 1 month can
                        // end on the 30th.
                        _old = _old.AddMonths(Convert.ToInt32(bill_due_date));
                        _mColumns.Add(Variables.due_date, formatValues(_old.ToString("yyyy-MM-dd")));
                    }
                    else if (bill_due_date.Contains("Years"))
                    {
                        bill_due_date = bill_due_date.Replace(" Years", "");
                        DateTime _old = DateTime.ParseExact(read_from_xml_date(mXml, "BILLDATE", "d-MMM-yyyy"), "yyyy-MM-dd", CultureInfo.InvariantCulture);
                        _old = _old.AddYears(Convert.ToInt32(bill_due_date));
                        _mColumns.Add(Variables.due_date, formatValues(_old.ToString("yyyy-MM-dd")));
                    }
                    else
                    {
                        // Anything without a unit word is treated as an explicit date. Its first
                        // separator symbol is found; an empty result makes Substring throw, and
                        // the bill gets no due date.
                        string _split_symbol = NewDetails.get_symbols(bill_due_date);
                        _split_symbol = _split_symbol.Substring(0, 1);
                        // Any separator other than a dash is turned into dashes, so the split
                        // below can count date parts the same way for every format.
                        if (_split_symbol != "" && _split_symbol != "-")
                        {
                            if (bill_due_date.Contains(_split_symbol))
                            {
                                bill_due_date = bill_due_date.Replace(_split_symbol, "-");
                            }
                        }
                        // Throws when fewer than three parts remain, which leaves the bill with no
                        // due date. A two-digit year is read as d-MMM-yy, any other as d-MMM-yyyy.
                        if (bill_due_date.Split('-')[2].Length == 2)
                        {
                            _mColumns.Add(Variables.due_date, formatValues(read_from_xml_date(mXml, "BILLDUEDATE", "d-MMM-yy")));
                        }
                        else
                        {
                            _mColumns.Add(Variables.due_date, formatValues(read_from_xml_date(mXml, "BILLDUEDATE", "d-MMM-yyyy")));
                        }
                    }


                }
                else
                {

                    // With no due term, the bill date itself is used as the due date.
                    _mColumns.Add(Variables.due_date, formatValues(read_from_xml_date(mXml, "BILLDATE", "d-MMM-yyyy")));
                }

            }
            catch (Exception)
            {

            }
        }


        #endregion

        
    }
}
