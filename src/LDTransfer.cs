namespace SolveVan
{
    class LDTransfer
    {
        public LDTransfer(string company, string guid, AddCompany addCompany, string book_from, string book_to, string c_number)
        {
        }

        public int start_transation()
        {
            throw new System.NotImplementedException();
        }
    }
}
