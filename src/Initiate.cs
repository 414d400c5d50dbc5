using System;

namespace SolveVan
{
	class Initiate
	{
		AddCompany a_cpy;

		string cpy = string.Empty;
		string company = string.Empty;
		string guid = string.Empty;
		string book_from = string.Empty;
		string book_to = string.Empty;
		string cnumber = string.Empty;

		public Initiate(string company, AddCompany a_cpy)
		{
			if (company != null && a_cpy != null)
			{
				this.company = company;
				this.a_cpy = a_cpy;
			}
		}

		public int start()
		{
			if (company.Contains(" ~ ")) {
				company = company.Replace(" ~ ", "=");
				cpy = company.Split('=')[0];
				guid = company.Split('=')[1];
				book_from = company.Split('=')[5];
				book_to = company.Split('=')[3];
				cnumber = company.Split('=')[4];
			}
			//DA4 public side method to access Company informations ---- START
			LDTransfer ldT = new LDTransfer(cpy, guid, a_cpy,book_from,book_to, cnumber);
			return ldT.start_transation();
			//DA4 public side method to access Company informations ---- END
		}
	}
}
