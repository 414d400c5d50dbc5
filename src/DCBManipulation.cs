/*
 * Keeps one SQLite connection to a per-company database file and builds SQL text for reads,
 * inserts, updates and deletes by joining dictionary entries into clauses. connectDB must run
 * first: it stores the name and opens the connection that every other method uses, with the file
 * path built by set_cpy_path under a hidden "Public Data\data" folder. Where conditions arrive as
 * a JObject converted to a string dictionary and joined as "key = value" pairs with AND. The
 * joined text is either appended after WHERE or substituted for each "?" in a caller's query.
 * Failures in connectDB, create_table and createMultitable go to AppError through error; the other
 * methods let SQLite exceptions reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Data.SQLite;
using System.Text.RegularExpressions;

namespace SolveVan
{
    class DCBManipulation
    {
        /// <summary>
        /// Holds the where dictionary of the most recent call; each method that takes where
        /// parameters overwrites it.
        /// </summary>
        Dictionary<string, string> values;
        SQLiteConnection _mSQLConn;
        SQLiteDataReader _mSQLReader;
        /// <summary>
        /// Set by begin_transaction and used by commit, so commit needs begin_transaction to have
        /// run first on this instance.
        /// </summary>
        SQLiteTransaction _mSTR;
        string sql = string.Empty;
        string keys = string.Empty;
        string pairs = string.Empty;
        string where = string.Empty;
        string gdbn = string.Empty;
        string gmaster = string.Empty;
        CRHelper helper;
        /// <summary>
        /// Guards createMultitable so that a failed table build is retried at most once per outer
        /// call.
        /// </summary>
        bool _mTableRetry = false;

        public DCBManipulation()
        {
            // The helper's key comes from NewDetails.generate_key(); get_primary_name uses it to
            // encrypt names.
            helper = new CRHelper(NewDetails.generate_key());
        }

        public bool connectDB(string name)
        {
            bool result = false;
            gdbn = name;
            try
            {
                // The ".db" suffix is appended to the path from set_cpy_path, which strips the
                // name down to letters, digits and underscores.
                _mSQLConn = new SQLiteConnection(("Data Source=" + set_cpy_path(name) + ".db;Version=3;Cache Size=16777216;New=false;Compress=True;"));
                _mSQLConn.Open();
                result = true;
            }
            catch (SQLiteException e)
            {
                // On failure the method returns false and logs the message with the database name
                // as the reason.
                _mSQLConn = null;
                error("ERROR AT CONNECT DATABASE " + e.Message + " IN connect DB", name);
            }
            return result;
        }

        public int create_table(string table)
        {
            string name = helper.name_encrypt(NewDetails.admin_access());            
            int num = 0;
            try
            {
                // Runs whatever statement text the caller passes; on an SQLiteException it logs
                // and returns 0.
                SQLiteCommand command = _mSQLConn.CreateCommand();
                command.CommandText = table;
                num = command.ExecuteNonQuery();
                command.Dispose();
            }
            catch (SQLiteException e)
            {
                error("ERROR AT OPEN DATABASE " + e.Message + " Company Table", gdbn);
            }
            return num;
        }

        public SQLiteDataReader execute_query(string query, Newtonsoft.Json.Linq.JObject _mWhereParams = null)
        {
            string str = string.Empty;
            SQLiteDataReader temp;
            if (_mWhereParams != null)
            {
                // Values pass through setValues unchanged, so callers must supply any quotes
                // themselves. For example {"id":"'5'","kind":"'a'"} becomes "id = '5' AND kind =
                // 'a'", which then replaces every "?" in the query.
                values = _mWhereParams.ToObject<Dictionary<string, string>>();
                for (int x = 0; x < values.Count; x++)
                {
                    KeyValuePair<string, string> data = values.ElementAt(x);
                    str = str + data.Key + " = " + setValues(data.Value);
                    if ((x + 1) < values.Count)
                    {
                        str = str + " AND ";
                    }
                }
            }
            SQLiteCommand command = new SQLiteCommand(_mSQLConn);
            // Without where parameters the query runs exactly as given. The returned reader is
            // still open, and the caller must close it.
            command.CommandText = _mWhereParams != null ? query.Replace("?", str) : query;
            temp = command.ExecuteReader();
            command.Dispose();
            return temp;
        }

        public void execute_non_query(string query)
        {
            SQLiteCommand command = new SQLiteCommand(_mSQLConn);
            command.CommandText = query;
            command.ExecuteNonQuery();
            command.Dispose();
        }

        public void delete_values(string query, Newtonsoft.Json.Linq.JObject _mWhereParams)
        {
            string str = string.Empty;
            if (_mWhereParams != null)
            {
                // Unlike execute_query, this path quotes each value through formatValues, so
                // callers pass raw text: O'Neil becomes 'O''Neil'.
                values = _mWhereParams.ToObject<Dictionary<string, string>>();
                if (values.Count() > 0)
                {
                    for (int x = 0; x < values.Count(); x++)
                    {
                        KeyValuePair<string, string> data = values.ElementAt(x);
                        str = str + data.Key + " = " + formatValues(data.Value);
                        if ((x + 1) < values.Count)
                        {
                            str = str + " AND ";
                        }
                    }
                }
            }
            SQLiteCommand command = new SQLiteCommand(_mSQLConn);
            // With an empty JObject the joined text stays empty, and each "?" is replaced with
            // nothing.
            command.CommandText = _mWhereParams != null ? query.Replace("?", str) : query;
            command.ExecuteNonQuery();
            command.Dispose();
        }

        public bool get_where(string table, Newtonsoft.Json.Linq.JObject _mWhereParams)
        {
            // The statement is also kept in the sql field. The method reports only whether any row
            // matches and disposes the reader before returning.
            this.sql = "SELECT * FROM " + table;
            if (_mWhereParams != null)
            {
                this.sql = this.sql + " WHERE ";
                values = _mWhereParams.ToObject<Dictionary<string, string>>();
                for (int x = 0; x < values.Count; x++)
                {
                    KeyValuePair<string, string> data = values.ElementAt(x);
                    this.sql = this.sql + data.Key + " = " + setValues(data.Value);
                    if ((x + 1) < values.Count)
                    {
                        this.sql = this.sql + " AND ";
                    }
                }
            }
            SQLiteCommand command = new SQLiteCommand(_mSQLConn);
            command.CommandText = this.sql;
            SQLiteDataReader column = command.ExecuteReader();
            bool result = column.HasRows;
            column.Dispose();
            command.Dispose();
            return result;
        }

        public bool has_rows(string table)
        {
            SQLiteCommand command = new SQLiteCommand(_mSQLConn);
            command.CommandText = "SELECT * FROM " + table;
            SQLiteDataReader column = command.ExecuteReader();
            bool result = column.HasRows;
            column.Dispose();
            command.Dispose();
            return result;
        }

        /// <summary>
        /// Column values and where values both go through setValues unquoted. For example colValues
        /// {name:"'A'", qty:"2"} and where {id:"'7'"} give "UPDATE t SET name = 'A',qty = 2 WHERE
        /// id = '7'". The return value is the affected row count.
        /// </summary>
        public int update(string table, Dictionary<string, string> colValues, Newtonsoft.Json.Linq.JObject _mWhereParams)
        {
            this.sql = string.Empty;
            this.sql = "UPDATE " + table + " SET ";
            if (_mWhereParams != null)
            {
                values = _mWhereParams.ToObject<Dictionary<string, string>>();
            }
            for (int x = 0; x < colValues.Count; x++)
            {
                KeyValuePair<string, string> data = colValues.ElementAt(x);
                this.sql = this.sql + data.Key + " = " + setValues(data.Value);
                if ((x + 1) < colValues.Count)
                {
                    this.sql = this.sql + ",";
                }
            }
            if (_mWhereParams != null)
            {
                this.sql = this.sql + " WHERE ";
                for (int x = 0; x < values.Count; x++)
                {
                    KeyValuePair<string, string> data = values.ElementAt(x);
                    this.sql = this.sql + data.Key + " = " + setValues(data.Value);
                    if ((x + 1) < values.Count)
                    {
                        this.sql = this.sql + " AND ";
                    }
                }
            }
            SQLiteCommand command = new SQLiteCommand(_mSQLConn);
            command.CommandText = this.sql;
            var data2 = command.ExecuteNonQuery();
            command.Dispose();
            return data2;
        }

        public int insert(string table, Dictionary<string, string> colValues)
        {
            this.sql = string.Empty;
            this.sql = "INSERT INTO " + table;
            string keys = string.Empty;
            string pairs = string.Empty;
            keys = "(";
            pairs = "VALUES (";
            // The closing parentheses are added only on the last entry, so the statement is
            // complete only when colValues has at least one entry. Two entries a='x' and b='y'
            // give "INSERT INTO t(a,b) VALUES ('x','y')".
            for (int x = 0; x < colValues.Count; x++)
            {
                KeyValuePair<string, string> data = colValues.ElementAt(x);
                keys = keys + data.Key;
                pairs = pairs + setValues(data.Value);
                if ((x + 1) < colValues.Count)
                {
                    keys = keys + ",";
                    pairs = pairs + ",";
                }
                else
                {
                    keys = keys + ") ";
                    pairs = pairs + ")";
                }
            }
            SQLiteCommand command = new SQLiteCommand(_mSQLConn);
            command.CommandText = this.sql + keys + pairs;
            int data2 = command.ExecuteNonQuery();
            command.Dispose();
            return data2;
        }

        public void delete(string table)
        {
            List<string> cmd = new List<string>();
            cmd.Add("DELETE FROM " + table);
            // Removing the table's sqlite_sequence row resets its AUTOINCREMENT counter, so new
            // ids start again from 1 after the table is emptied.
            cmd.Add("DELETE FROM sqlite_sequence WHERE name = '" + table + "'");
            for (int the_cmd = 0; the_cmd < cmd.Count; the_cmd++)
            {
                SQLiteCommand command = new SQLiteCommand(_mSQLConn);
                command.CommandText = cmd[the_cmd];
                command.ExecuteNonQuery();
                command.Dispose();
            }

        }

        public string insert_id(string table)
        {
            string result = null;
            // This returns the highest id in the table, not the rowid of this connection's last
            // insert. It returns null when the table is empty.
            string last_insert_sql = "SELECT " + Variables.id + " FROM " + table + " ORDER BY " + Variables.id + " DESC LIMIT 1";
            SQLiteCommand command = new SQLiteCommand(_mSQLConn);
            command.CommandText = last_insert_sql;
            _mSQLReader = command.ExecuteReader();
            if (_mSQLReader.HasRows)
            {
                while (_mSQLReader.Read())
                {
                    result = _mSQLReader[Variables.id].ToString();
                }
            }
            _mSQLReader.Dispose();
            command.Dispose();
            return result;
        }

        /// <summary>
        /// Returns its input unchanged; the callers that use it rely on values that already carry
        /// their SQL quoting.
        /// </summary>
        private string setValues(string element)
        {
            return element;
        }

        private string set_cpy_path(string name)
        {
            string dirName = NewDetails.admin_access();
            string dirpath = string.Empty;
            // For example, if the "public" variable is C:\Users\Public, admin_access returns X and
            // the name is "acme-01", the result is C:\Users\Public\Public Data\data\X\acme01.
            string AppPath = Environment.GetEnvironmentVariable("public");
            if (!(Directory.Exists(AppPath + "\\Public Data")))
            {
                Directory.CreateDirectory(AppPath + "\\Public Data");
                // Permissions are set only when the folder is first created, not on later calls.
                set_directory_control(AppPath + "\\Public Data"); 
            }
            dirpath = AppPath + "\\Public Data";
            DirectoryInfo this_DirectoryInfo = new DirectoryInfo(dirpath);
            // This runs on every call and replaces all other attributes of the folder with Hidden
            // alone.
            this_DirectoryInfo.Attributes = FileAttributes.Hidden;
            if (!(Directory.Exists(dirpath + "\\data")))
            {
                Directory.CreateDirectory(dirpath + "\\data");
            }
            dirpath = dirpath + "\\data";
            if (!(Directory.Exists(dirpath + "\\" + dirName)))
            {
                Directory.CreateDirectory(dirpath + "\\" + dirName);
            }
            dirpath = dirpath + "\\" + dirName;
            dirpath = dirpath + "\\" + id(name);
            return dirpath;
        }

        private void set_directory_control(string dirpath)
        {
            // Directory permission entries exist only on Windows; elsewhere the call throws.
            if (Environment.OSVersion.Platform != PlatformID.Win32NT) return;
            DirectoryInfo this_DirectoryInfo = new DirectoryInfo(dirpath);
            DirectorySecurity dSecurity = this_DirectoryInfo.GetAccessControl();
            // Grants the Everyone group full control, inherited by files and subfolders.
            // NoPropagateInherit limits that inheritance to immediate children.
            dSecurity.AddAccessRule(new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), FileSystemRights.FullControl, InheritanceFlags.ObjectInherit | InheritanceFlags.ContainerInherit, PropagationFlags.NoPropagateInherit, AccessControlType.Allow));
            this_DirectoryInfo.SetAccessControl(dSecurity);
        }

        private string formatValues(string element)
        {
            // Both non-quote branches yield the same result; an empty string becomes ''.
            if (element != "")
            {
                if (element.Contains("\'"))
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

        public void createMultitable()
        {
            try
            {
                List<string> tbl_query = new List<string>();
                tbl_query.Add(DBTable.item);
                tbl_query.Add(DBTable.item_group);                
                tbl_query.Add(DBTable.ledger);
                tbl_query.Add(DBTable.group);
                tbl_query.Add(DBTable.voucher_type);
                tbl_query.Add(DBTable.vouchers);
                tbl_query.Add(DBTable.voucher_item);
                tbl_query.Add(DBTable.voucher_item_batch);
                tbl_query.Add(DBTable.voucher_ledger);
                tbl_query.Add(DBTable.voucher_bill);
                tbl_query.Add(DBTable.voucher_bal);
                tbl_query.Add(DBTable.del_vchid);
                tbl_query.Add(DBTable.voucher_bank);
                tbl_query.Add(DBTable.pending_order);
                tbl_query.Add(DBTable.indexer);                
                tbl_query.Add(DBTable.temp_godown);
                tbl_query.Add(DBTable.godown);
                // The statements run in list order on the open connection, and the first failure
                // stops the loop and jumps to the catch.
                for (int the_query = 0; the_query < tbl_query.Count; the_query++)
                {
                    SQLiteCommand command = _mSQLConn.CreateCommand();
                    command.CommandText = tbl_query[the_query];
                    command.ExecuteNonQuery();
                    command.Dispose();
                }
            }
            catch (SQLiteException e)
            {
                // The recovery closes the connection, reopens the same file without the Cache Size
                // option, and sets its password from NewDetails.crypt of the sanitized name. It
                // then retries the whole list once.
                _mSQLConn.Close();
                error("ERROR AT OPEN DATABASE " + e.Message + " CTable", gdbn);
                string p_2 = NewDetails.crypt(id(gdbn));
                _mSQLConn = new SQLiteConnection("Data Source=" + set_cpy_path(gdbn) + ".db;Version=3;New=false;Compress=True;");
                _mSQLConn.Open();
                _mSQLConn.ChangePassword(p_2);
                // If the retry fails too, the nested call's catch reopens the file again but does
                // not recurse, because the flag is still true. The flag is then cleared for later
                // calls.
                if (!_mTableRetry)
                {
                    _mTableRetry = true;
                    createMultitable();
                    _mTableRetry = false;
                }
            }
        }       

        string id(string id_value)
        {
            // Removes every character that is not an ASCII letter, digit or underscore; "my co.2"
            // becomes "myco2".
            string pattern = "[^a-zA-Z0-9_]+";
            return Regex.Replace(id_value, pattern, "");
        }

        public void error(string statement, string reason)
        {
            AppError.error(statement, reason);
        }

        public List<string> log_statement(string statement)
        {
            return new List<string>(){
                "LOG STATEMENT",
                "\n",
                "\n",
                "Error noted : \n\n" + DateTime.Now.ToString("dd MM yyyy - HH:mm:ss a"),
                "\n",
                statement,
                "\n\n"
            };
        }

        public void closeDB()
        {
            _mSQLConn.Close();
            // When the name contains '/', only the segment after the first '/' is logged:
            // "co/acme" logs "acme", and "a/b/c" logs "b".
            error("DB CLOSED SUCCESSFULLY", gdbn.Contains("/") ? gdbn.Split(new char[]{'/'})[1] : gdbn);
        }

        public SQLiteTransaction begin_transaction()
        {
            // The transaction is stored so that commit can find it; beginning another one replaces
            // the stored reference.
            _mSTR = _mSQLConn.BeginTransaction();
            return _mSTR;
        }

        public void commit()
        {
            _mSTR.Commit();
        }

        public string get_primary_name(string type, string name, string id)
        {
            string str = string.Empty;
            string sql = string.Empty;
            string needle = string.Empty;
            // "p", "i" and "g" select the ledger, item or temp-godown table with its name column.
            if (type == "p")
            {
                sql = "SELECT " + Variables.customer_name + " FROM " + Variables.tb_ledger + " WHERE ? ";
                needle = Variables.customer_name;
            }
            else if (type == "i")
            {
                sql = "SELECT " + Variables.item_name + " FROM " + Variables.tb_item + " WHERE ? ";
                needle = Variables.item_name;
            }
            else if (type == "g")
            {
                sql = "SELECT " + Variables.gn_name + " FROM " + Variables.tb_temp_godowns + " WHERE ? ";
                needle = Variables.gn_name;
            }
            Newtonsoft.Json.Linq.JObject last_insert_id = new Newtonsoft.Json.Linq.JObject();
            // The id is quoted by formatValues here, because execute_query passes values through
            // setValues unchanged.
            last_insert_id[Variables.master_id] = formatValues(id);
            SQLiteDataReader query = execute_query(sql, last_insert_id);
            if (query.HasRows)
            {
                while (query.Read())
                {
                    str = query[needle].ToString();
                }                
            }
            else
            {
                str = name;
            }
            query.Close();           
            // A found name that differs from the passed name is returned as is. When no row
            // matches, or the stored name equals the passed one, helper.Encrypt(name) is returned
            // instead.
            return name != str ? str : helper.Encrypt(name);
        }

        public string get_single_value(string table, string column, Newtonsoft.Json.Linq.JObject where, string deft)
        {
            // The default is returned when no row matches. When several rows match, the value from
            // the last one read wins.
            string result = deft;
            string query = "SELECT " + column + " FROM " + table;
            if (where != null)
            {
                // Where values are inserted through setValues unquoted, so text values must
                // already carry their quotes.
                query = query + " WHERE ? ";
            }
            SQLiteDataReader _db_r = execute_query(query, where);
            if (_db_r.HasRows)
            {
                while (_db_r.Read())
                {
                    result = _db_r[column].ToString();
                }
            }
            _db_r.Close();
            return result;
        }
    }
}
