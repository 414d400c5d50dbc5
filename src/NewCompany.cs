using System;

namespace SolveVan
{
    /// <summary>
    /// The choices SyncConfigDialog makes for a company being added: the sync period and the
    /// time zone, and whether the user confirmed.
    /// </summary>
    public class NewCompany
    {
        public bool is_add;
        public string from_date;
        public string to_date;
        public TimeZoneInfo u_time;
    }
}
