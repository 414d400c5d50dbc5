using System.Data.Odbc;
using System.IO;
using System.Linq;
using System.Net;
using Newtonsoft.Json.Linq;
using Xunit;

namespace SolveVan.Tests
{
    /// <summary>
    /// Upload of a pulled company to the cloud stand-in through FrmAppSync, as AddCompany's worker
    /// runs it after Initiate's pull from the Tally stand-in.
    /// </summary>
    public class UploadTests
    {
        const string Guid = "6f1d2c3b-1111-2222-3333-444455556666";
        const string Item = "Demo Co ~ " + Guid + " ~ 2023-04-01 ~ 2024-03-31 ~ 10000 ~ 2023-04-01";

        public UploadTests()
        {
            TestEnv.Clean();
            TestEnv.StartTally();
            TestEnv.StartServer();
            NewDetails.add("{\"port\":\"9000\",\"localhost\":\"127.0.0.1\"}", "config");
            NewDetails.add("{\"status\":1,\"data\":[{\"user_name\":\"Demo User\",\"user_details\":[{\"login_id\":\"42\",\"access_token\":\"tok-demo-7f3a9c\"}]}]}", "appkey");
        }

        /// <summary>What the stand-in holds for the company, by kind ("log": one entry per upload).</summary>
        static JArray Stored(string kind)
        {
            string file = Path.Combine(Directory.GetDirectories(Path.Combine(TestEnv.Public, "server", "uploads")).Single(), kind + ".json");
            return File.Exists(file) ? JArray.Parse(File.ReadAllText(file)) : new JArray();
        }

        static void PullAndUpload()
        {
            Assert.Equal(1, new Initiate(Item, new AddCompany()).start());
            FrmAppSync.upload(Item);
        }

        [Fact]
        public void A_pulled_company_is_stored_in_the_cloud_kind_by_kind()
        {
            NewDetails.transfer_limit = 4; // vouchers go in pages
            PullAndUpload();
            var db = new DBManipulation();
            db.connectDB("Demo Co", Guid, new InitCompany(null, null, Item, null).db_name);
            foreach (var kind in new[] { new[] { "ledger", Variables.tb_ledger }, new[] { "ledger_group", Variables.tb_groups }, new[] { "voucher_type", Variables.tb_voucher_type },
                new[] { "stock_category", Variables.tb_stock_category }, new[] { "item_group", Variables.tb_item_group }, new[] { "stock_item", Variables.tb_item },
                new[] { "godown", Variables.tb_temp_godowns }, new[] { "voucher", Variables.tb_vouchers }, new[] { "godown_stocks", Variables.tb_godown_stock } })
                Assert.True(db.get_row_count("SELECT COUNT(*) FROM " + kind[1]) == Stored(kind[0]).Count, kind[0]);
            db.closeDB();
            var sale = Stored("voucher").First(v => (string)v["master_id"] == "501");
            Assert.Equal(new[] { "ABC Traders", "CGST", "SGST", "Sales Account" }, sale["voucher_ledger"].Select(l => (string)l["l_name"]).OrderBy(n => n, System.StringComparer.Ordinal));
            Assert.Equal("Widget", (string)sale["voucher_items"].Single()["item_name"]);
            Assert.Contains(Stored("ledger"), l => (string)l["cus_name"] == "ABC Traders" && l["bills"].Any());
            Assert.NotEmpty(Stored("reports"));
            Assert.NotEmpty(Stored("voucher_number"));
        }

        [Fact]
        public void A_resync_uploads_only_a_new_voucher_a_deleted_one_and_what_they_touched()
        {
            PullAndUpload();
            int sent = Stored("log").Count;
            new WebClient().UploadString("http://127.0.0.1:9000/", "<ENVELOPE><HEADER><TALLYREQUEST>Import Data</TALLYREQUEST></HEADER><BODY><IMPORTDATA><REQUESTDATA><TALLYMESSAGE>"
                + "<VOUCHER VCHTYPE=\"Sales\" ACTION=\"Create\"><DATE>20240310</DATE><PARTYLEDGERNAME>Sharma Stores</PARTYLEDGERNAME>"
                + "<ALLLEDGERENTRIES.LIST><LEDGERNAME>Sharma Stores</LEDGERNAME><AMOUNT>-500.00</AMOUNT></ALLLEDGERENTRIES.LIST>"
                + "<ALLINVENTORYENTRIES.LIST><STOCKITEMNAME>Gadget</STOCKITEMNAME><RATE>250.00/Nos</RATE><BILLEDQTY>2 Nos</BILLEDQTY><AMOUNT>500.00</AMOUNT>"
                + "<ACCOUNTINGALLOCATIONS.LIST><LEDGERNAME>Sales Account</LEDGERNAME><AMOUNT>500.00</AMOUNT></ACCOUNTINGALLOCATIONS.LIST></ALLINVENTORYENTRIES.LIST>"
                + "</VOUCHER></TALLYMESSAGE></REQUESTDATA></IMPORTDATA></BODY></ENVELOPE>");
            using (var con = new OdbcConnection("DSN=TallyODBC64_9000"))
            {
                con.Open();
                foreach (string delete in new[] { "vch_bill WHERE line_id IN (SELECT id FROM vch_ledger WHERE vch_id = 511)", "vch_batch WHERE item_id IN (SELECT id FROM vch_item WHERE vch_id = 511)",
                    "vch_item WHERE vch_id = 511", "vch_ledger WHERE vch_id = 511", "vch WHERE master_id = 511" })
                    new OdbcCommand("DELETE FROM " + delete, con).ExecuteNonQuery();
            }
            PullAndUpload();
            // Changed only: the new sale, the deleted credit note, the ledgers (Sharma Stores, and
            // ABC Traders, CGST, SGST, Sales Account) and items (Gadget, Widget) they touched.
            // Groups go whole, and once.
            var log = Stored("log").Skip(sent).ToDictionary(e => (string)e["kind"], e => (int)e["count"]);
            Assert.Equal(new[] { 1, 1, 5, 2, Stored("ledger_group").Count }, new[] { "voucher", "delete", "ledger", "stock_item", "ledger_group" }.Select(k => log[k]));
            Assert.Equal("Sharma Stores", (string)Stored("voucher").Last()["name"]);
            Assert.Equal("511", (string)Stored("delete").Single()["master_id"]);
            Assert.False(Variables.has_changes || Variables.has_deleted_vouchers);
        }
    }
}
