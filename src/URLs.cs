/*
 * Holds the HTTP endpoint addresses the program calls, each built once as a public static string
 * by appending a fixed path to a base address. Both bases, base_url and sync_base_url, read the
 * SOLVEVAN_BASE_URL environment variable and fall back to the same default when it is unset. Every
 * endpoint is fixed when the type is first touched, and the fields are initialized in the order
 * they are written.
 */
using SolveVan.Database;
using SolveVan.Login;
using SolveVan.MainScreen;
using SolveVan.SecureConnections.Cryptography;
using SolveVan.Updater;
using SolveVan.functions;
using SolveVan.TrayBookmark;
using System.Windows.Forms;
using System.Net;
using System.Net.Http;
using System.IO;
using MetroFramework.Controls;
using System.Data.SQLite;
using static System.Net.WebRequestMethods;
using file = System.IO.File;
using MetroFramework.Forms;
using System.Security.Cryptography;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SolveVan
{
    class URLs
    {
        public URLs() { }

        // Connection strings
        public static string base_url = System.Environment.GetEnvironmentVariable("SOLVEVAN_BASE_URL") ?? "https://sync-service.example/";
        /// <summary>
        /// Static initializers run top to bottom, so base_url already holds its value here. If it
        /// were moved below this line, login would read null and come out as just "v1/auth/login".
        /// No separator is inserted between base and path, so the base must end with a slash;
        /// without one, the host name runs straight into "v1/auth/login".
        /// </summary>
        public static string login = base_url + "v1/auth/login";
        public static string logout = base_url + "v1/auth/logout";
        public static string admin_company = base_url + "v1/upload/put_admin_company";
        public static string upload_db = base_url + "v1/upload/db";
        public static string get_approval = base_url + "v1/upload/approval";
        public static string get_entries = base_url + "v1/import_entries/vouchers";
        public static string set_status = base_url + "v1/import_entries/status";
        public static string delete_db = base_url + "v1/company/delete";
        /// <summary>
        /// Unlike the neighbouring endpoints, this path and modify_object start with "api/" rather
        /// than "v1/".
        /// </summary>
        public static string check_validity = base_url + "api/v1/user_valid_period";
        public static string update_url = base_url + "v1/update/download";
        public static string check_for_updates = base_url + "v1/update/check";
        public static string get_tcp = base_url + "v1/auth/tcp_file";
        public static string modify_object = base_url + "api/import/modify_object";
        /// <summary>
        /// Ends in "?", so text appended directly after it becomes the query string with no further
        /// separator.
        /// </summary>
        public static string find_updater = base_url + "setup/setup/find_needer?";

        // API URLS
        public static string sync_base_url = System.Environment.GetEnvironmentVariable("SOLVEVAN_BASE_URL") ?? "https://sync-service.example/";

        /// <summary>
        /// Values are concatenated at type initialization. Assigning a new sync_base_url at run
        /// time leaves this URL and every URL below it pointing at the old base.
        /// </summary>
        public static string get_company_list = sync_base_url + "v1/company";
        public static string get_company_id = sync_base_url + "v1/company/check";
        public static string post_company = sync_base_url + "v1/company/update";

        /// <summary>
        /// Most entities come in pairs: a v1/last_insert path and a v1/upload path with the same
        /// suffix, for example ledger or item_group. godown_stocks, reports and voucher_number have
        /// only an upload path.
        /// </summary>
        public static string lst_ledger_id = sync_base_url + "v1/last_insert/ledger";
        public static string post_ledger = sync_base_url + "v1/upload/ledger";

        public static string lst_group_id = sync_base_url + "v1/last_insert/ledger_group";
        public static string post_group = sync_base_url + "v1/upload/ledger_group";

        public static string lst_vctype_id = sync_base_url + "v1/last_insert/voucher_type";
        public static string post_vchtyp = sync_base_url + "v1/upload/voucher_type";

        public static string lst_stkcate_id = sync_base_url + "v1/last_insert/stock_category";
        public static string post_stkcate = sync_base_url + "v1/upload/stock_category";

        public static string lst_stkgroup_id = sync_base_url + "v1/last_insert/item_group";
        public static string post_stkgroup = sync_base_url + "v1/upload/item_group";

        public static string lst_stkitem_id = sync_base_url + "v1/last_insert/stock_item";
        public static string post_stkitem = sync_base_url + "v1/upload/stock_item";

        public static string lst_voucher_id = sync_base_url + "v1/last_insert/voucher";
        public static string post_voucher = sync_base_url + "v1/upload/voucher";

        public static string lst_delete_id = sync_base_url + "v1/last_insert/delete";
        public static string post_delete = sync_base_url + "v1/upload/delete";

        public static string lst_godown_id = sync_base_url + "v1/last_insert/godown";
        public static string post_godown = sync_base_url + "v1/upload/godown";

        public static string post_godown_stocks = sync_base_url + "v1/upload/godown_stocks";
        public static string post_report = sync_base_url + "v1/upload/reports";

        public static string post_voucher_number = sync_base_url + "v1/upload/voucher_number";
    }
}
