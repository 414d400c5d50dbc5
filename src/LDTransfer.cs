using System;

namespace SolveVan
{
    /// <summary>
    /// Local Data Transfer: stores the company in the registry through InitCompany, then runs the
    /// pull into the company's own database through LSDTransfer. The dates arrive as yyyy-MM-dd.
    /// </summary>
    class LDTransfer
    {
        string company = string.Empty;
        string guid = string.Empty;
        string book_from = string.Empty;
        string book_to = string.Empty;
        string c_number = string.Empty;
        AddCompany addCompany;

        public LDTransfer(string company, string guid, AddCompany addCompany, string book_from, string book_to, string c_number)
        {
            this.company = company;
            this.guid = guid;
            this.addCompany = addCompany;
            this.book_from = book_from;
            this.book_to = book_to;
            this.c_number = c_number;
        }

        public int start_transation()
        {
            InitCompany init = new InitCompany(book_from.Replace("-", ""), book_to.Replace("-", ""), company + " ~ " + guid + " ~ " + c_number, TimeZoneInfo.Local);
            init.connect_cpy("companies");
            if (init.store_company() != 1)
                return 0;
            DCBManipulation c_db = new DCBManipulation();
            c_db.connectDB("companies");
            int result = new LSDTransfer(company, guid, init.db_name, book_from, book_to, book_from.Replace("-", ""), book_to.Replace("-", ""), c_db, addCompany).start_executing();
            c_db.closeDB();
            return result;
        }
    }
}
