using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SQLite;
using System.Windows.Forms;
using System.IO;
using SolveVan;
using System.Security.AccessControl;
using Newtonsoft.Json.Linq;
using System.Text.RegularExpressions;

namespace SolveVan
{
    public class DMEManipulation
    {
        Dictionary<string, string> values = null;
        SQLiteConnection _mSQLConn;
        SQLiteDataReader _mSQLReader;
        SQLiteTransaction _mSTR;
        CRHelper helper;

        string sql        = String.Empty; // for Query handling
        string keys       = String.Empty; // for Inserting values
        string pairs      = String.Empty; // for Updating values
        string where      = String.Empty; // for Where clause/condition
        string gdbn       = String.Empty; // store dealer Name
        string gmaster    = String.Empty; // store master name

        
        public DMEManipulation()
        {
            helper = new CRHelper(NewDetails.generate_key());
        }

        /// <summary>
        /// This function is used to connect/create a dealer (client device) database.
        /// </summary>
        /// <param name="name">name of the dealer you want to create the database.</param>
        public void connectDB(String name)
        {
            string main = set_cpy_path(name);

            gdbn = name;
            try
            {
                _mSQLConn = new SQLiteConnection("Data Source=" + main + ".db;Version=3;New=false;Compress=True;");
                _mSQLConn.Open();
            }
            catch (SQLiteException e)
            {
                _mSQLConn = null;
                this.error("ERROR AT CONNECT DATABASE " + e.Message + " IN connect DB", name);
            }
        }

        /// <summary>
        /// If the Dealer database is not there in the device, this will help to create the database
        /// </summary>
        /// <param name="table">sql query statement for creating database</param>
        /// <returns># RETURNS INT AS TO CHECK IF THE DATABASE IS CREATED</returns>
        public int create_table(String table)
        {
            String cname             = helper.name_encrypt(NewDetails.admin_access());

            int kl                   = 0;

            try
            {
                SQLiteCommand samp = _mSQLConn.CreateCommand();
                samp.CommandText = table;
                kl = samp.ExecuteNonQuery();
                samp.Dispose();
            }
            catch (SQLiteException e)
            {
                this.error("ERROR AT OPEN DATABASE " + e.Message + " Company Table", gdbn);
            }
            return kl;
        }

        /// <summary>
        /// This function will help you to execute query with a base Select statement
        /// It should be done in query statement only with ?
        /// </summary>
        /// <param name="query">PREPARED QUERY STATEMENT</param>
        /// <param name="_mWhereParams">JSON PARSED VALUE</param>
        /// <returns>CUSTOM DATA READER CLASS</returns>
        public SQLiteDataReader execute_query(String query, JObject _mWhereParams)
        {
            String where = String.Empty;

            if(_mWhereParams != null)
            {
                values = _mWhereParams.ToObject<Dictionary<string, string>>();

                for (int i = 0; i < values.Count; i++)
                {
                    KeyValuePair<string, string> kvp = values.ElementAt(i);

                    where += kvp.Key + " = " + setValues(kvp.Value);

                    if (i + 1 < values.Count)
                        where += " AND ";
                                        
                }
            }
                       

            SQLiteCommand res      = _mSQLConn.CreateCommand();

            res.CommandText        = _mWhereParams != null ? query.Replace("?",where): query;

            SQLiteDataReader read  = res.ExecuteReader();

            res.Dispose();

            return read;
        }

        public void execute_non_query(String query)
        {
            SQLiteCommand res      = _mSQLConn.CreateCommand();

            res.CommandText        = query;

            res.ExecuteNonQuery();

            res.Dispose();
        }

        public void delete_values(String query , JObject  _mWhereParams)
        {
            String where = String.Empty;

            if (_mWhereParams != null)
            {
                values = _mWhereParams.ToObject<Dictionary<string, string>>();

                if (values.Count() > 0)
                {
                    for (int i = 0; i < values.Count(); i++)
                    {
                        KeyValuePair<string, string> kvp = values.ElementAt(i);

                        where += kvp.Key + " = " + formatValues(kvp.Value);

                        if (i + 1 < values.Count)
                            where += " AND ";

                    }
                }

                
            }

            SQLiteCommand res = _mSQLConn.CreateCommand();

            res.CommandText = _mWhereParams != null ? query.Replace("?", where) : query;

            res.ExecuteNonQuery();

            res.Dispose();
        }

        /// <summary>
        /// This method is used to get the whole values from the Table.If where paramater not specified it will be ignored.
        /// </summary>
        /// <param name="table">Name of the Table where you need to get the data</param>
        /// <param name="_mWhereParams">This JSON object value are conditions applied when the query is running</param>
        /// <returns></returns>

        public bool get_where(String table, JObject _mWhereParams)
        {
            sql = "SELECT * FROM " + table;

            if (_mWhereParams != null)
            {
                sql += " WHERE ";

                values = _mWhereParams.ToObject<Dictionary<string, string>>();

                for (int i = 0; i < values.Count; i++)
                {
                    KeyValuePair<string, string> kvp = values.ElementAt(i);

                    sql += kvp.Key + " = " + setValues(kvp.Value);

                    if (i + 1 < values.Count)
                        sql += " AND ";

                }

            }

            SQLiteCommand rvs = _mSQLConn.CreateCommand();

            rvs.CommandText = sql;

            var attr = rvs.ExecuteReader();

            bool ret = attr.HasRows;

            attr.Dispose();

            rvs.Dispose();

            return ret;
        }

        public bool has_rows(String table)
        {
            SQLiteCommand rvs = _mSQLConn.CreateCommand();

            rvs.CommandText = "SELECT * FROM " + table;

            var attr = rvs.ExecuteReader();

            bool ret = attr.HasRows;

            attr.Dispose();

            rvs.Dispose();

            return ret;
        }

        /// <summary>
        /// This method is used to update values from a database. To update, Specify the cond parameter as where condition 
        /// and then specify the values parameter in list, that needs to be updated
        /// </summary>
        /// <param name="table">Name of the Table where you need to update the data</param>
        /// <param name="colValues">This  value are Dictionary of set value</param>
        /// <param name="_mWhereParams">This JSON object value are conditions applied when the query is running</param>
        /// <returns></returns>
        public int update(String table, Dictionary<string, string>colValues, JObject _mWhereParams)
        {
            sql = String.Empty;
            sql = "UPDATE " + table + " SET ";

            values = _mWhereParams != null ? _mWhereParams.ToObject<Dictionary<string, string>>() : null;

            for (int i = 0; i < colValues.Count; i++)
            {
                KeyValuePair<string, string> kvp = colValues.ElementAt(i);

                sql += kvp.Key + " = " + setValues(kvp.Value);

                if (i + 1 < colValues.Count)
                    sql += ",";
            }

            int kl;

            if (_mWhereParams != null)
            {
                sql += " WHERE ";

                for (int i = 0; i < values.Count; i++)
                {
                    KeyValuePair<string, string> kvp = values.ElementAt(i);

                    sql += kvp.Key + " = " + setValues(kvp.Value);

                    if (i + 1 < values.Count)
                        sql += " AND ";

                }
            }

            SQLiteCommand rvs = _mSQLConn.CreateCommand();

            rvs.CommandText = sql;

            kl = rvs.ExecuteNonQuery();

            rvs.Dispose();

            return kl;
        }

        /// <summary>
        /// This method is used to Insert values to a particular table using key and value pair concept.
        /// </summary>
        /// <param name="table">Name of the table where you need to insert the data</param>
        /// <param name="colValues">This values are Dictionary of set value</param>
        /// <returns></returns>
        public int insert(String table, Dictionary<string, string> colValues)
        {
            sql = String.Empty;

            sql = "INSERT INTO " + table;

            String first  = String.Empty;
            String second = String.Empty;
            first         = "(";
            second        = "VALUES (";

            for (int i = 0; i < colValues.Count; i++)
            {
                KeyValuePair<string, string> kvp = colValues.ElementAt(i);

                first  += kvp.Key;
                second += setValues(kvp.Value);

                if (i + 1 < colValues.Count)
                {
                    first  += ",";
                    second += ",";
                }
                else
                {
                    first  += ") ";
                    second += ")";
                }
            }
            

            int kl;

            SQLiteCommand rvs = _mSQLConn.CreateCommand();

            rvs.CommandText = sql + first + second;

            kl = rvs.ExecuteNonQuery();

            rvs.Dispose();

            return kl;
        }

        /// <summary>
        /// This will clear all the history related to the table including Primary keyValues. 
        /// </summary>
        /// <param name="table">Name of the Table where you need to clear the data</param>
        public void delete(String table)
        {
            List<string> pFix = new List<string>();

            pFix.Add("DELETE FROM " + table);

            pFix.Add("DELETE FROM sqlite_sequence WHERE name = '" + table.Replace("'", "''") + "'");

            for (int i = 0; i < pFix.Count; i++)
            {
                SQLiteCommand rvs = _mSQLConn.CreateCommand();

                rvs.CommandText = pFix[i];

                rvs.ExecuteNonQuery();

                rvs.Dispose();
            }
        }

        /// <summary>
        /// This method is used to get inserted ID from the database. 
        /// </summary>
        /// <param name="table">Name of the table where you want to get Insert ID value.</param>
        /// <returns></returns>
        public String insert_id(String table)
        {
            String id        = null;
            String attribute = "SELECT " + Variables.id + " FROM " + table + " ORDER BY " + Variables.id + " DESC LIMIT 1";

            SQLiteCommand rvs = _mSQLConn.CreateCommand();

            rvs.CommandText   = attribute;

            _mSQLReader = rvs.ExecuteReader();

            if (_mSQLReader.HasRows)
            {

                while (_mSQLReader.Read())
                {
                    id = _mSQLReader[Variables.id].ToString();
                }
            }

            _mSQLReader.Dispose();

            rvs.Dispose();

            return id;
        }

        /// <summary>
        /// This is a control method that passes the value on unchanged
        /// </summary>
        /// <param name="element">Text to be set</param>
        /// <returns></returns>
        private String setValues(String element)
        {
            return element;
        }

        private String set_cpy_path(String name)
        {
            String conname = NewDetails.admin_access();

            string appdata = Environment.GetEnvironmentVariable("public");

            if(!Directory.Exists(appdata + "\\Mobile Entries"))
            {
                Directory.CreateDirectory(appdata + "\\Mobile Entries");
                set_directory_control(appdata + "\\Mobile Entries");
            }

            string tp = appdata + "\\Mobile Entries";

            var di = new DirectoryInfo(tp);

            di.Attributes = FileAttributes.Hidden;

            return tp + "\\" + id(name);
        }

        private void set_directory_control(String dirpath)
        {
            // Directory permission entries exist only on Windows; elsewhere the call throws.
            if (Environment.OSVersion.Platform != PlatformID.Win32NT) return;
            DirectoryInfo di = new DirectoryInfo(dirpath);

            DirectorySecurity ds = di.GetAccessControl();       
            
            ds.AddAccessRule(new FileSystemAccessRule(new System.Security.Principal.SecurityIdentifier(System.Security.Principal.WellKnownSidType.WorldSid, null), FileSystemRights.FullControl, InheritanceFlags.ObjectInherit | InheritanceFlags.ContainerInherit, PropagationFlags.NoPropagateInherit, AccessControlType.Allow));
            di.SetAccessControl(ds);
        }

        private String formatValues(String element)
        {
            if (element != "")
            {
                if(element.Contains("'"))
                    return "'" + element.Replace("'", "''") + "'";
                else
                    return "'" + element + "'";
            }
            else
                return "'"+ element + "'";
        }

        // this will just format the text to avoid illegal charecters.
        private String id(String id_value)    
        {
            return Regex.Replace(id_value, "[^a-zA-Z0-9_]+", "");
        }

        public void error(String statement, String reason)
        {
            AppError.error(statement, reason);
        }

        public List<string> log_statement(String statement)
        {
            return new List<string>()
            { 
                "LOG STATEMENT",
                "\n",
                "\n",
                "Error noted : \n\n" + DateTime.Now.ToString("dd MM yyyy - HH:mm:ss a"),
                "\n" ,
                statement,
                "\n\n"
            };
        }

        public void closeDB()
        {
            _mSQLConn.Close();

            error("DB CLOSED SUCCESSFULLY", gdbn.Contains("/") ? gdbn.Split('/')[1] : gdbn);
        }

        /// <summary>  
        /// Starting Transaction, so that we can improve satabase transactional speed.
        /// </summary>  
        public SQLiteTransaction begin_transaction()
        {
            return _mSTR = _mSQLConn.BeginTransaction();
        }

        /// <summary>  
        /// The commit will help to exectute the Transaction process and later it will stop the transaction.
        /// </summary>  
        public void commit()
        {
            _mSTR.Commit();
        }

        public string  get_primary_name(String type, String name , String id)
        {
            string q = String.Empty;
            string ret = String.Empty;
            string column = String.Empty;
            
            if (type == "p")
            {
                q = "SELECT " + Variables.customer_name + " FROM " + Variables.tb_ledger + " WHERE ? ";

                column = Variables.customer_name;
            }
            else if (type == "i")
            {
                q = "SELECT " + Variables.item_name + " FROM " + Variables.tb_item + " WHERE ? ";

                column = Variables.item_name;
            }
            else if (type == "g")
            {
                q = "SELECT " + Variables.gn_name + " FROM " + Variables.tb_temp_godowns + " WHERE ? ";

                column = Variables.gn_name;
            }

            JObject _mWP = new JObject();

            _mWP[Variables.master_id] = formatValues(id);

            SQLiteDataReader result = execute_query(q,_mWP);

            if (result.HasRows)
            {
                while (result.Read())
                {
                    ret = result[column].ToString();
                }
            }
            else
            {
                ret = name;
            }

            result.Close();

            return name == ret? helper.Encrypt(name): ret;
        }

        public string get_single_value(String table,String column, JObject where , string deft)
        {
            string ret = deft;
            string q = "SELECT " + column + " FROM " + table;

            if (where != null)
                q += " WHERE ? ";

            SQLiteDataReader result = execute_query(q,where);


            if (result.HasRows)
            {
                while (result.Read())
                {
                    ret = result[column].ToString();
                }
            }


            result.Close();

            return ret;
        }

    }
}
