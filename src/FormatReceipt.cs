using Newtonsoft.Json.Linq;
using System;

namespace SolveVan
{
    class FormatReceipt
    {
        public FormatReceipt(string company, string guid, string cid, string vtype)
        {
        }

        public Array send_receipt(JArray entries)
        {
            throw new NotImplementedException();
        }
    }
}
