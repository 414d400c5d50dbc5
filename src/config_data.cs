namespace SolveVan
{
    /// <summary>
    /// The config file's JSON model, as TallySettings saves it. The field names are the keys that
    /// Splash and TallySettings read back.
    /// </summary>
    class config_data
    {
        public string port;
        public string localhost;
        public string intervel;
        public string import;
        public string optional;
        public string mob_sync;
        public string notify;

        public config_data(string port, string localhost, string intervel, string import, string optional, string mob_sync, string notify = "1")
        {
            this.port = port;
            this.localhost = localhost;
            this.intervel = intervel;
            this.import = import;
            this.optional = optional;
            this.mob_sync = mob_sync;
            this.notify = notify;
        }
    }
}
