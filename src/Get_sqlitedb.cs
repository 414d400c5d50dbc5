using Newtonsoft.Json;
using System.IO;

namespace SolveVan
{
    /// <summary>
    /// Opens, or creates, the signed-in user's company registry, and marks that the service has
    /// no company space for it yet when no marker exists.
    /// </summary>
    static class Get_sqlitedb
    {
        public static void get_sqlitedb(string admin_folder)
        {
            DCBManipulation registry = new DCBManipulation();
            registry.connectDB("companies");
            registry.create_table(DBTable.companies);
            registry.closeDB();
            if (!File.Exists(NewDetails.g_p + "\\.appdata\\.db_checker.txt"))
            {
                NewDetails.add(JsonConvert.SerializeObject(new { user = admin_folder, has_db = "0" }), "db_checker");
            }
        }
    }
}
