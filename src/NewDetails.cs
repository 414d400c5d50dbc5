using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace SolveVan
{
    /// <summary>
    /// Shared settings, login values and text helpers. Files are kept under the Public folder in
    /// .appdata, each stored through crypt so that remove gives the text back.
    /// </summary>
    static class NewDetails
    {
        public static string g_p = Environment.GetEnvironmentVariable("Public");
        public static string _mapi_key = "YOUR_APP_KEY";
        public static string version = "32";
        public static string app_name = "SolveVan";
        public static string pro = "SolveVan";

        public static string syncInterval = "15";
        public static string mobSyncInterval = "5";
        public static bool c_interval;
        public static bool m_interval;
        public static bool notify_status = true;
        public static bool is_boot_minimize = true;
        public static bool show_remove_Btn;
        public static int def_count = 10;

        public static string secured_spath = "";
        public static string secured_ppath = "";
        public static string secured_tspath = "";
        public static string secured_tppath = "";
        public static string secured_rpath = "";

        public static string at = "0";
        public static int total_count;
        public static List<string> addons = new List<string>();
        public static int transfer_limit = 100;
        public static string updater_path = Path.Combine(setup_path(), "data_config.tmp");

        // Stored files -------------------------------------------------------------------------

        public static bool add(string content, string name)
        {
            try
            {
                string dir = g_p + "\\.appdata";
                if (!Directory.Exists(dir))
                {
                    new DirectoryInfo(Directory.CreateDirectory(dir).FullName).Attributes = FileAttributes.Hidden;
                }
                File.WriteAllText(dir + "\\." + name + ".txt", crypt(content));
                return true;
            }
            catch (Exception e)
            {
                AppError.error("CANNOT WRITE " + name + " " + e.Message, "ERROR");
                return false;
            }
        }

        public static string remove(string stored)
        {
            return new CRHelper(generate_key()).Decrypt(stored);
        }

        public static string crypt(string plain)
        {
            return new CRHelper(generate_key()).Encrypt(plain);
        }

        public static bool hasDBFinal(string json, string name)
        {
            JObject checker = JObject.Parse(json);
            checker["has_db"] = "1";
            return add(checker.ToString(Formatting.None), name);
        }

        public static string generate_key()
        {
            return "SolveVan#Desktop";
        }

        public static string reverse(string s)
        {
            return new string(s.Reverse().ToArray());
        }

        // Login values, from the stored login reply -------------------------------------------

        private static JToken login_reply()
        {
            return JObject.Parse(remove(File.ReadAllText(g_p + "\\.appdata\\.appkey.txt")))["data"][0];
        }

        public static string access_token()
        {
            return login_reply()["user_details"][0]["access_token"].ToString();
        }

        public static string admin_access()
        {
            return login_reply()["user_details"][0]["login_id"].ToString();
        }

        public static string user()
        {
            return login_reply()["user_name"].ToString();
        }

        public static void tally_def_cpy_count()
        {
            try
            {
                def_count = Convert.ToInt32(login_reply()["user_details"][0]["def_cnt"].ToString());
            }
            catch (Exception)
            {
                def_count = 10;
            }
        }

        // Settings, from the stored config -----------------------------------------------------

        private static JObject config()
        {
            return JObject.Parse(remove(File.ReadAllText(g_p + "\\.appdata\\.config.txt")));
        }

        public static string default_host()
        {
            JObject c = config();
            return (c["localhost"] ?? c["host"] ?? "localhost").ToString();
        }

        public static string default_port_no()
        {
            return (config()["port"] ?? "9000").ToString();
        }

        public static bool tally_data_binder()
        {
            return (config()["import"] ?? "0").ToString() == "0";
        }

        public static bool tally_optional_binder()
        {
            return (config()["optional"] ?? "1").ToString() == "1";
        }

        public static bool is_mobile_sync_enabled()
        {
            return !string.IsNullOrEmpty(mobSyncInterval);
        }

        // Paths and environment ----------------------------------------------------------------

        public static string setup_path()
        {
            return Directory.CreateDirectory(g_p + "\\.appdata").FullName;
        }

        public static string set_config_path()
        {
            return setup_path();
        }

        public static string get_osv()
        {
            return Update.get_osv();
        }

        public static string int_only(string value)
        {
            return Update.int_only(value);
        }

        public static bool isHigh()
        {
            return Environment.Is64BitOperatingSystem;
        }

        public static string process_arch()
        {
            return Environment.Is64BitProcess ? "64" : "32";
        }

        public static string get_current_version()
        {
            return version;
        }

        public static string setRandomToken(int limit)
        {
            return MobileSync.set_random_token(limit);
        }

        // Text and values ----------------------------------------------------------------------

        public static string format_conversion(string text)
        {
            return new FormatLedger(null, null, null).EntityConversion(text, false);
        }

        public static string formatValues(string element)
        {
            return DBManipulation.formatValues(element);
        }

        public static string remove_special(string value)
        {
            return DBManipulation.id(value);
        }

        /// <summary>
        /// A foreign-currency amount such as "-$ 500.00 @ ₹ 74.50/$ = -₹ 37250.00" keeps the part
        /// after "=", and a currency symbol before the number is dropped: "-37250.00". Units and
        /// rates ("250.00/Nos", "120 Nos") pass unchanged for split to cut.
        /// </summary>
        public static string remove_multi_currency(string amount)
        {
            if (string.IsNullOrEmpty(amount))
                return "";
            if (amount.Contains("="))
                amount = amount.Substring(amount.LastIndexOf('=') + 1);
            return Regex.Replace(amount.Trim(), @"^(-?)\s*[^\d\s.\-]+\s*(?=[\d.])", "$1");
        }

        public static string currency_format(string amount)
        {
            double value;
            if (double.TryParse(amount, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                return value.ToString("0.00", CultureInfo.InvariantCulture);
            return amount;
        }

        public static string split(string value, char separator, int index)
        {
            if (string.IsNullOrEmpty(value))
                return "";
            string[] parts = value.Split(separator);
            return index < parts.Length ? parts[index] : "";
        }

        public static string get_symbols(string value)
        {
            return Regex.Replace(value ?? "", @"[\p{L}\p{N}]", "");
        }

        public static string string_only(string value)
        {
            return Regex.Replace(value, "[^a-zA-Z_]+", "");
        }

        /// <summary>
        /// Completes an ODBC "SELECT ... FROM" with the collection. Tally's ODBC answers for the
        /// company that is open, so the company needs no part in the table name.
        /// </summary>
        public static string query_builder(string select_from, string company, string table)
        {
            return select_from.TrimEnd() + " " + table;
        }
    }
}
