/*
 * Opens one SQLite database file per company and GUID, then runs SQL on that shared connection.
 * connectDB builds a nested folder path under the Public folder and opens the file with a derived
 * password. If that fails, it opens the file without one and then sets that password. The query
 * helpers turn JObject or dictionary pairs into WHERE, SET or VALUES text, joined by AND or a
 * given condition, and splice values in exactly as passed, so callers quote them first, for
 * example with formatValues. connectDB must run before any other method, and begin_transaction
 * before commit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using System.Data.Common;
using System.Data.SQLite;
using System.Windows.Forms;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text.RegularExpressions;
using System.Security.Cryptography;

namespace SolveVan
{
    class DBManipulation
    {
        /// <summary>
        /// Scratch dictionary that each WHERE builder overwrites with the pairs of its own call.
        /// </summary>
        private Dictionary<string, string> values;
        /// <summary>
        /// Shared by every query method; null until connectDB assigns it, and replaced whenever a
        /// failed open or create is retried.
        /// </summary>
        private SQLiteConnection _mSQLConn;
        private SQLiteDataReader _mSQLReader;
        /// <summary>
        /// Holds the transaction from the latest begin_transaction; commit and rollback act on it.
        /// </summary>
        private SQLiteTransaction _mSTR;
        private CRHelper helper;
        /// <summary>
        /// Shared by get_where, update and insert, which each reset it; other methods use a local
        /// of the same name instead.
        /// </summary>
        private string sql = string.Empty;
        private string keys = string.Empty;
        private string pairs = string.Empty;
        private string where = string.Empty;
        /// <summary>
        /// connectDB stores the database name, company name and GUID so the retry paths in
        /// create_table and createMultitable can rebuild the same file path and log under the same
        /// name.
        /// </summary>
        private string gdbn = string.Empty;
        private string gmaster = string.Empty;
        private string c_name = string.Empty;
        private string guid = string.Empty;
        /// <summary>
        /// setPath sets this to "1" when the .db file already exists on disk; nothing shown sets it
        /// back to "0".
        /// </summary>
        public string is_fresh = "0";

        public DBManipulation() {
            // The key-based helper built here derives the database password in connectDB,
            // create_table and createMultitable.
            helper = new CRHelper(NewDetails.generate_key());
        }

        /// <summary>
        /// The password expression here must match the one in the retry paths, because they apply
        /// it to the same file with ChangePassword.
        /// </summary>
        public void connectDB(string name,string guid, string db_name) {
            NewDetails.crypt(id(db_name));
            gdbn = db_name;
            c_name = name;
            this.guid = guid;
            string password =  helper.name_encrypt(NewDetails.reverse(NewDetails.admin_access()));
            try
            {
                // setPath returns the path without an extension, so ".db" is appended here; the
                // call also creates any missing folders and updates is_fresh.
                _mSQLConn = new System.Data.SQLite.SQLiteConnection("Data Source=" + setPath(guid, db_name) + ".db;Password=" + password + ";Cache Size=16777216;Version=3;New=false;Compress=True;");
                _mSQLConn.Open();
            }
            catch (SQLiteException e) {
                _mSQLConn = null;
                // If opening with the password fails, the file is reopened without one and
                // ChangePassword applies the derived password. An unprotected file is left
                // protected for later connects. A failure in this second open is not caught here.
                _mSQLConn = new System.Data.SQLite.SQLiteConnection("Data Source=" + setPath(guid, db_name) + ".db;Cache Size=16777216;Version=3;New=false;Compress=True;");
                _mSQLConn.Open();
                _mSQLConn.ChangePassword(password);
                error("ERROR AT CONNECT DATABASE " + e + " IN connect DB", name);
            }
        }
        /// <summary>
        /// Runs any statement text, not only CREATE TABLE, and returns the ExecuteNonQuery count;
        /// if both attempts fail it returns 0.
        /// </summary>
        public int create_table(string table)
        {
            string password = helper.name_encrypt(NewDetails.reverse(NewDetails.admin_access()));
            int rows = 0;
            try
            {
                SQLiteCommand command = _mSQLConn.CreateCommand();
                command.CommandText = table;
                rows = command.ExecuteNonQuery();
                command.Dispose();
            } catch (SQLiteException e) {
                // On failure the connection is closed, reopened without a password, re-protected
                // with ChangePassword, and the statement is tried once more; a second failure is
                // only logged.
                _mSQLConn.Close();
                _mSQLConn = null;
                _mSQLConn = new System.Data.SQLite.SQLiteConnection("Data Source=" + setPath(guid, gdbn) + ".db;Version=3;New=false;Compress=True;");
                _mSQLConn.Open();
                _mSQLConn.ChangePassword(password);
                error("ERROR AT OPEN DATABASE " + e.Message + " CTable", c_name);
                try
                {
                    SQLiteCommand retry = _mSQLConn.CreateCommand();
                    retry.CommandText = table;
                    rows = retry.ExecuteNonQuery();
                    retry.Dispose();
                }
                catch (SQLiteException retryError)
                {
                    error("ERROR AT CREATE TABLE " + retryError.Message + " CTable", c_name);
                }
            }
            return rows;
        }
        /// <summary>
        /// Every "?" in query, including any inside literals, is replaced with the joined pairs.
        /// With {"a":"'x'","b":"'y'"} and cond "OR" it becomes "a = 'x' OR b = 'y'". The caller
        /// owns the returned reader and must close it.
        /// </summary>
        public SQLiteDataReader execute_query(string query, JObject _mWhereParams, string cond="AND") {
            string pairs=string.Empty;
            if (_mWhereParams != null)
            {
                values = _mWhereParams.ToObject<Dictionary<string, string>>();
                for (int i = 0; i < values.Count; i++)
                {
                    KeyValuePair<string, string> pair = values.ElementAt(i);
                    pairs += pair.Key + " = " + setValues(pair.Value);
                    if (i + 1 < values.Count)
                    {
                        pairs += " " + cond + " ";
                    }
                }
            }
            SQLiteCommand command = _mSQLConn.CreateCommand();
            // With a null JObject the query runs as given; an empty JObject replaces "?" with
            // nothing.
            command.CommandText = _mWhereParams != null ? query.Replace("?", pairs) : query;
            SQLiteDataReader Reader = command.ExecuteReader();
            command.Dispose();
            return Reader;
        }
        /// <summary>
        /// Whether the query returns any row (has_rows takes a table); its reader is closed
        /// before returning.
        /// </summary>
        public bool query_has_rows(string query) {
            SQLiteDataReader reader = execute_query(query, null);
            bool rows = reader.HasRows;
            reader.Close();
            return rows;
        }
        /// <summary>
        /// Runs a statement whose result is not needed; any exception reaches the caller.
        /// </summary>
        public void execute_non_query(string query) {
            SQLiteCommand cmd = _mSQLConn.CreateCommand();
            cmd.CommandText = query;
            cmd.ExecuteNonQuery();
            cmd.Dispose();
        }
        /// <summary>
        /// Works like execute_query but always joins with AND and returns nothing. Each "?" in
        /// query receives the pairs.
        /// </summary>
        public void delete_values(string query,JObject _mWhereParams) {
            string pairs = string.Empty;
            if (_mWhereParams != null)
            {
                values = _mWhereParams.ToObject<Dictionary<string, string>>();
                if (values.Count() > 0)
                {
                    for (int i = 0; i < values.Count(); i++)
                    {
                        KeyValuePair<string, string> pair = values.ElementAt(i);
                        pairs += pair.Key + " = " + setValues(pair.Value);
                        if ((i + 1) < values.Count)
                        {
                            pairs += " AND ";
                        }
                    }
                }
            }
            SQLiteCommand command = _mSQLConn.CreateCommand();
            command.CommandText = _mWhereParams != null ? query.Replace("?", pairs) : query;
            command.ExecuteNonQuery();
            command.Dispose();
        }
        /// <summary>
        /// Builds "SELECT * FROM table WHERE k1 = v1 AND k2 = v2" in the shared sql field and
        /// reports only whether any row matched.
        /// </summary>
        public Boolean get_where(string table, JObject _mWhereParams = null) {
            bool result;
            sql = "SELECT * FROM " + table;
            if (_mWhereParams != null)
            {
                sql += " WHERE ";
                values = _mWhereParams.ToObject<Dictionary<string, string>>();
                for (int i = 0; i < values.Count; i++)
                {
                    KeyValuePair<string, string> pair = values.ElementAt(i);
                    sql += pair.Key + " = " + setValues(pair.Value);
                    if ((i + 1) < values.Count)
                    {
                        sql += " AND ";
                    }
                }
            }
            SQLiteCommand cmd = _mSQLConn.CreateCommand();
            cmd.CommandText = sql;
            DbDataReader fReader = cmd.ExecuteReader();
            result = fReader.HasRows;
            fReader.Dispose();
            cmd.Dispose();
            return result;
        }
        /// <summary>
        /// True when the table holds at least one row; the reader is disposed before returning.
        /// </summary>
        public Boolean has_rows(string table) {
            SQLiteCommand cmd = _mSQLConn.CreateCommand();
            cmd.CommandText = "SELECT * FROM " + table;
            DbDataReader fReader = cmd.ExecuteReader();
            bool result = fReader.HasRows;
            fReader.Dispose();
            cmd.Dispose();
            return result;
        }
        /// <summary>
        /// For {name:'A', qty:'2'} with where {id:'5'} it runs "UPDATE t SET name = 'A',qty = '2'
        /// WHERE id = '5'". Without where every row is updated. It returns the number of rows
        /// changed.
        /// </summary>
        public int update(string table, Dictionary<string, string> colValues, JObject _mWhereParams = null) {
            sql = string.Empty;
            sql = "UPDATE " + table + " SET ";
            for (var j = 0; j < colValues.Count; j++)
            {
                KeyValuePair<string, string> pair = colValues.ElementAt(j);
                sql += pair.Key + " = " + setValues(pair.Value);
                if ((j + 1) < colValues.Count)
                {
                    sql += ",";
                }
            }
            if (_mWhereParams != null)
            {
                values = _mWhereParams.ToObject<Dictionary<string, string>>();
                if (_mWhereParams != null)
                {
                    sql += " WHERE ";
                    for (var i = 0; i < values.Count; i++)
                    {
                        KeyValuePair<string, string> pair = values.ElementAt(i);
                        sql += pair.Key + " = " + setValues(pair.Value);
                        if ((i + 1) < values.Count)
                        {
                            sql += " AND ";
                        }
                    }
                }
            }
           
            SQLiteCommand cmd = _mSQLConn.CreateCommand();
            cmd.CommandText = sql;
            int rows = cmd.ExecuteNonQuery();
            cmd.Dispose();
            return rows;
        }
        /// <summary>
        /// For {a:'1', b:'2'} the text is "INSERT INTO t(a,b) VALUES ('1','2')". The closing
        /// brackets are added only on the last pair.
        /// </summary>
        public int insert(String table, Dictionary<string, string> colValues)
        {
            sql = string.Empty;
            sql = "INSERT INTO " + table;
            string keys = string.Empty;
            string pairs = string.Empty;
                keys = "(";
                pairs = "VALUES (";
                for (var i = 0; i < colValues.Count; i++)
                {
                    KeyValuePair<string, string> pair = colValues.ElementAt(i);
                    keys += pair.Key;
                    pairs += setValues(pair.Value);
                    if ((i + 1) < colValues.Count)
                    {
                        keys += ",";
                        pairs += ",";
                    }
                    else
                    {
                        keys += ") ";
                        pairs += ")";
                    }
                }
            SQLiteCommand cmd = _mSQLConn.CreateCommand();
            cmd.CommandText = sql + keys + pairs;
            int rows = cmd.ExecuteNonQuery();
            cmd.Dispose();
            return rows;
        }
        /// <summary>
        /// For aggregate "MAX", column "qty" and type 1 it runs "SELECT MAX(CAST(qty AS INTEGER))
        /// AS qty FROM t", so text values are compared as numbers. Any other type skips the cast.
        /// </summary>
        public string find_aggregate(string table, string column, int type, string aggregate, string where = null, string cond = "AND") {
            string result = "";
            string sql = "";
            if (type == 1)
            {
                sql = "SELECT " + aggregate + "(CAST(" + column + " AS INTEGER)) AS " + column + " FROM " + table;
            }
            else
            {
                sql = "SELECT " + aggregate + "(" + column + ") AS " + column + " FROM " + table;
            }
            if (where != null)
                sql +=  where;
            SQLiteDataReader reader = execute_query(sql, null, "AND");
            if (reader.HasRows)
            {
                // Keeps the last row's text. With no rows the result stays "", and a NULL
                // aggregate also gives "" through DBNull's ToString.
                while (reader.Read())
                {
                    result = reader[column].ToString();
                }
            }
            reader.Close();
            return result;
        }
        /// <summary>
        /// Empties the table, then removes its sqlite_sequence entry so an AUTOINCREMENT key starts
        /// again from 1.
        /// </summary>
        public void delete(string table) {
            List<string> list = new List<string>();
            list.Add("DELETE FROM " + table);
            list.Add("DELETE FROM sqlite_sequence WHERE name = '" + table + "'");
            for (int i = 0; i < list.Count; i++)
            { 
                SQLiteCommand cmd = _mSQLConn.CreateCommand();
                cmd.CommandText = list[i];
                cmd.ExecuteNonQuery();
                cmd.Dispose();
            }
        }
        /// <summary>
        /// Returns the largest Variables.id value as text, or null when the table is empty; it uses
        /// the shared reader field.
        /// </summary>
        public string insert_id(String table) {
            string result = null;
            string sql = "SELECT " + Variables.id + " FROM " + table + " ORDER BY " + Variables.id + " DESC LIMIT 1";
            SQLiteCommand cmd = _mSQLConn.CreateCommand();
            cmd.CommandText = sql;
            _mSQLReader = cmd.ExecuteReader();
            if (_mSQLReader.HasRows)
            {
                while (_mSQLReader.Read())
                {
                    result = _mSQLReader[Variables.id].ToString();
                }
            }
            _mSQLReader.Dispose();
            cmd.Dispose();
            return result;
        }
        /// <summary>
        /// Every builder passes values through here unchanged, so quoting and escaping must already
        /// be done by the caller.
        /// </summary>
        private string setValues(string element)
        {
            return element;
        }
        /// <summary>
        /// Builds Public\Public Data\data\&lt;key&gt;\&lt;id(guid)&gt;\&lt;id(name)&gt;, creating
        /// each missing folder. A GUID "ab-12" becomes the folder "ab12".
        /// </summary>
        private string setPath(string guid ,string name)
        {
            string key = NewDetails.admin_access();
            string filepath = string.Empty;
            string pub = Environment.GetEnvironmentVariable("public");
            if (!Directory.Exists(pub + "\\Public Data"))
            {
                Directory.CreateDirectory(pub + "\\Public Data");
                // Only a newly created Public Data folder gets the Everyone rule; an existing one
                // keeps its permissions.
                set_directory_control(pub + "\\Public Data");
            }
            filepath = pub + "\\Public Data";
            DirectoryInfo directoryInfo = new DirectoryInfo(filepath);
            // This assignment replaces all attributes with Hidden alone, and it runs on every
            // call.
            directoryInfo.Attributes = FileAttributes.Hidden;
 
            if (!Directory.Exists(filepath + "\\data")) {
                Directory.CreateDirectory(filepath + "\\data");
            }
            filepath += "\\data";
            if (!Directory.Exists(filepath + "\\" + key))
            {
                Directory.CreateDirectory(filepath + "\\" + key);
            }
            filepath += "\\" + key;
            if (!Directory.Exists(filepath + "\\" + id(guid)))
            {
                Directory.CreateDirectory(filepath + "\\" + id(guid));
            }
            filepath += "\\" + id(guid);
            filepath += "\\" + id(name);
            // Checked before the file is opened, so "1" means the database existed before this
            // connect.
            if (File.Exists(filepath + ".db"))
            {
                is_fresh = "1";
            }
            return filepath;
        }
        /// <summary>
        /// Adds one allow rule giving the Everyone SID full control. ObjectInherit and
        /// ContainerInherit pass it to files and subfolders, while NoPropagateInherit stops it at
        /// the immediate children.
        /// </summary>
        private void set_directory_control(string dirpath)
        {
            // Directory permission entries exist only on Windows; elsewhere the call throws.
            if (Environment.OSVersion.Platform != PlatformID.Win32NT) return;
            DirectoryInfo directoryInfo = new DirectoryInfo(dirpath);
            DirectorySecurity accessControl = directoryInfo.GetAccessControl();
            SecurityIdentifier everyoneSecurityIdentifier = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
            accessControl.AddAccessRule(new FileSystemAccessRule(everyoneSecurityIdentifier, FileSystemRights.FullControl, InheritanceFlags.ObjectInherit | InheritanceFlags.ContainerInherit, PropagationFlags.NoPropagateInherit, AccessControlType.Allow));
            directoryInfo.SetAccessControl(accessControl);
        }
        /// <summary>
        /// Wraps the value in single quotes and doubles any quote inside it, so O'Neil becomes
        /// 'O''Neil' and an empty string becomes ''.
        /// </summary>
        internal static string formatValues(string element)
        {
            if (element != "")
            {
                if (element.Contains("'"))
                {
                    return "'" + element.Replace("'", "''") + "'";
                }
                else
                {
                    return "'" + element + "'";
                }
            }
            else
            {
                return "'" + element + "'";
            }
        }
        /// <summary>
        /// Runs the DBTable statements in list order. On the first SQLiteException it reopens and
        /// re-protects the file like create_table, then reruns the whole list from the start.
        /// Statements that already succeeded therefore run a second time.
        /// </summary>
        public void createMultitable()
        {
            List<string> ct = new List<string>();
            try {
                ct.Add(DBTable.c_companies);
                ct.Add(DBTable.item);
                ct.Add(DBTable.item_group);
                ct.Add(DBTable.ledger);
                ct.Add(DBTable.group);
                ct.Add(DBTable.voucher_type);
                ct.Add(DBTable.vouchers);
                ct.Add(DBTable.voucher_item);
                ct.Add(DBTable.voucher_item_batch);
                ct.Add(DBTable.voucher_ledger);
                ct.Add(DBTable.voucher_bill);
                ct.Add(DBTable.voucher_bal);
                ct.Add(DBTable.del_vchid);
                ct.Add(DBTable.voucher_bank);
                ct.Add(DBTable.pending_order);
                ct.Add(DBTable.indexer);
                ct.Add(DBTable.temp_godown);
                ct.Add(DBTable.godown);
                ct.Add(DBTable.deleted_info);
                ct.Add(DBTable.gst_details);
                ct.Add(DBTable.mrp_details);
                ct.Add(DBTable.report_12);
                ct.Add(DBTable.temp_table);
                ct.Add(DBTable.price_list);
                ct.Add(DBTable.stock_category);
                for (int i = 0; i < ct.Count; i++)
                {
                    SQLiteCommand command = _mSQLConn.CreateCommand();
                    command.CommandText = ct[i];
                    command.ExecuteNonQuery();
                    command.Dispose();
                } 
            } catch (SQLiteException e) {
                string password = helper.name_encrypt(NewDetails.reverse(NewDetails.admin_access()));
                _mSQLConn.Close();
                error("ERROR AT OPEN DATABASE " + e.ToString(), c_name);
                _mSQLConn = null;
                _mSQLConn = new System.Data.SQLite.SQLiteConnection("Data Source=" + setPath(guid,gdbn) + ".db;Version=3;New=false;Compress=True;");
                _mSQLConn.Open();
                _mSQLConn.ChangePassword(password);
                try
                {
                    for (int i = 0; i < ct.Count; i++)
                    {
                        SQLiteCommand command = _mSQLConn.CreateCommand();
                        command.CommandText = ct[i];
                        command.ExecuteNonQuery();
                        command.Dispose();
                    }
                }
                catch (SQLiteException retryError)
                {
                    error("ERROR AT CREATE TABLES " + retryError.ToString(), c_name);
                }
            }
        }
        /// <summary>
        /// Strips every character except ASCII letters, digits and underscore: "My Co.-2" becomes
        /// "MyCo2". This keeps folder and file names in setPath free of separators.
        /// </summary>
        internal static string id(string id_value) {
            return Regex.Replace(id_value, "[^a-zA-Z0-9_]+", "");
        }
        /// <summary>
        /// All logging goes through AppError.error, including non-error messages such as the one in
        /// closeDB.
        /// </summary>
        public void error(string statement,string reason)
        {
            AppError.error(statement, reason);
        }
        /// <summary>
        /// Builds the lines of a log entry, with the current local time placed before the
        /// statement.
        /// </summary>
        public List<string> log_statement(string statement)
        {
            return new List<string>() { "LOG STATEMENT", "\n", "\n", "Error noted : \n\n" + DateTime.Now.ToString("dd MM yyyy - HH:mm:ss a"), "\n", statement, "\n\n" };
        }
        public void closeDB()
        {
            // Closes the shared connection; the same object can be opened again only by another
            // connectDB.
            _mSQLConn.Close();
            error("DB CLOSED SUCCESSFULLY", c_name);
        }
        /// <summary>
        /// Stores the new transaction for commit and rollback and also returns it to the caller.
        /// </summary>
        public SQLiteTransaction begin_transaction() {
            return _mSTR = _mSQLConn.BeginTransaction();
        }
        
        public void commit() {
            // Needs an earlier begin_transaction; before that _mSTR is null and this call throws.
            _mSTR.Commit();
        }
        /// <summary>Undoes the open transaction; with none open (or one already ended) it does nothing.</summary>
        public void rollback() {
            try { _mSTR?.Rollback(); } catch (Exception) { }
        }
        /// <summary>
        /// "p" reads a ledger name, "i" an item name and "g" a godown name, matching id against
        /// Variables.master_id. When no row matches, the given name is returned instead.
        /// </summary>
        public string get_primary_name(string type,string name, string id) {
            string result = string.Empty;
            string sql = string.Empty;
            string column = string.Empty;
            if (type == "p")
            {
                sql = "SELECT " + Variables.customer_name + " FROM " + Variables.tb_ledger + " WHERE ? ";
                column = Variables.customer_name;
            }
            else if (type == "i")
            {
                sql = "SELECT " + Variables.item_name + " FROM " + Variables.tb_item + " WHERE ? ";
                column = Variables.item_name;
            }
            else if (type == "g")
            {
                sql = "SELECT " + Variables.gn_name + " FROM " + Variables.tb_temp_godowns + " WHERE ? ";
                column = Variables.gn_name;
            }
            JObject _mWhereParams = new JObject();
            // The id is quoted here because execute_query splices values in as they are.
            _mWhereParams[Variables.master_id] = formatValues(id);
            SQLiteDataReader reader = execute_query(sql, _mWhereParams, "AND");
            if (reader.HasRows)
            {
                while (reader.Read()) {
                    result = reader[column].ToString();
                }
            }
            else {
                result = name;
            }
            reader.Close();
            return result;
        }
        /// <summary>
        /// With where, " WHERE ? " is appended for execute_query to fill. The last row's value is
        /// returned, or deft ("0" by default) when there are no rows.
        /// </summary>
        public string get_single_value(string table , string column,JObject where = null,string deft = "0") {
            string result = deft;
            string sql = "SELECT " + column + " FROM " + table;
            if (where != null) {
                sql = sql + " WHERE ? ";
            }
            SQLiteDataReader reader = execute_query(sql, where, "AND");
            if (reader.HasRows)
            {
                while (reader.Read())
                {
                    result = reader[column].ToString();
                }
            }
            reader.Close();
            return result; 
        }
        /// <summary>
        /// Fills "?" like execute_query, then converts the first column of the first row from
        /// ExecuteScalar to an int. An empty text result gives 0.
        /// </summary>
        public int get_row_count(string query, JObject _mWhereParams = null) {
            string pairs = string.Empty;
            if (_mWhereParams != null)
            {
                values = _mWhereParams.ToObject<Dictionary<string, string>>();
                for (int i = 0; i < values.Count; i++)
                {
                    KeyValuePair<string, string> pair = values.ElementAt(i);
                    pairs += pair.Key + " = " + setValues(pair.Value);
                    if (i + 1 < values.Count)
                    {
                        pairs += " AND ";
                    }
                }
            }
            DbCommand cmd = _mSQLConn.CreateCommand();
            cmd.CommandText = _mWhereParams != null ? query.Replace("?", pairs) : query;
            string rows = cmd.ExecuteScalar().ToString();
            if (rows != null && rows != "")
            {
                return Convert.ToInt32(rows);
            }
            return 0;
        }
    }
}
