/*
 * Holds an id with its status, import status and reason, all as strings.
 */
namespace SolveVan
{
    class ImportMasterStatus
    {
        public string id;
        public string status;
        public string imp_status;
        public string reason;
    }
}
