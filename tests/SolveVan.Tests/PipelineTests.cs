using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace SolveVan.Tests
{
    /// <summary>The company pull into SQLite and the receipt/payment import into Tally.</summary>
    public class PipelineTests
    {
        const string Guid = "6f1d2c3b-1111-2222-3333-444455556666";

        static readonly JArray Entries = JArray.Parse(@"[
            {""id"":""9005"",""name"":""ABC Traders"",""date"":""2024-03-09 11:00:00"",""narration"":""Collected on visit"",""receipt_no"":""R-0001"",""amount"":""1180.00"",""is_advance"":false,
             ""ledger_name"":""Cash"",""trans_type"":""1#Cash"",""cheque_no"":"""",""cheque_date"":"""",""bank_name"":""""},
            {""id"":""9006"",""name"":""XYZ Suppliers"",""date"":""2024-03-10 15:20:00"",""narration"":""Paid on delivery"",""receipt_no"":""PY-0001"",""amount"":""590.00"",""is_advance"":true,
             ""ledger_name"":""State Bank"",""trans_type"":""2#Cheque"",""cheque_no"":""000123"",""cheque_date"":""2024-03-10"",""bank_name"":""SBI""}]");

        public PipelineTests() { TestEnv.Clean(); }

        /// <summary>Signs in against the cloud stand-in as Home does, and points the config at the Tally stand-in.</summary>
        static void SignIn(string import = "0")
        {
            TestEnv.StartServer();
            string reply = new WebClient { Headers = { [HttpRequestHeader.ContentType] = "application/json" } }.UploadString(URLs.login,
                JsonConvert.SerializeObject(new { username = "demo@example.com", password = "demo123", build_no = NewDetails.version }));
            NewDetails.add(reply, "appkey");
            NewDetails.add(JsonConvert.SerializeObject(new { port = "9000", localhost = "127.0.0.1", import = import }), "config");
            Get_sqlitedb.get_sqlitedb(NewDetails.admin_access());
        }

        const string Item = "Demo Co ~ " + Guid + " ~ 2023-04-01 ~ 2024-03-31 ~ 10000 ~ 2023-04-01";

        static int Pull(AddCompany page = null) => new Initiate(Item, page ?? new AddCompany()).start();

        [Fact]
        public void Adding_a_company_pulls_tally_into_its_database_and_a_resync_upgrades_an_older_one()
        {
            TestEnv.StartTally();
            SignIn();
            Assert.Equal(1, Pull());

            var helper = new CRHelper(NewDetails.generate_key());
            var registry = new DCBManipulation();
            registry.connectDB("companies");
            string db_name, vch_alter;
            using (var reader = registry.execute_query("SELECT * FROM " + Variables.tb_company))
            {
                Assert.True(reader.Read());
                db_name = helper.Decrypt(reader[Variables.db_name].ToString());
                vch_alter = helper.Decrypt(reader[Variables.vch_alter].ToString());
                Assert.Equal(reader[Variables.id].ToString(), helper.Decrypt(reader[Variables.unique_id].ToString()));
            }
            registry.closeDB();
            var db = new DBManipulation();
            db.connectDB("Demo Co", Guid, db_name);
            foreach (string table in new[] { Variables.tb_company, Variables.tb_voucher_type, Variables.tb_temp_godowns, Variables.tb_item_group, Variables.tb_stock_category,
                Variables.tb_item, Variables.tb_groups, Variables.tb_ledger, Variables.tb_vouchers, Variables.tb_report_12 })
                Assert.True(db.get_row_count("SELECT COUNT(*) FROM " + table) > 0, table + " is empty");
            Assert.Equal(db.find_aggregate(Variables.tb_vouchers, Variables.alter_id, Variables.int_, Variables.ag_max), vch_alter);
            // every inventory line, the discounted one among them
            Assert.Equal(12, db.get_row_count("SELECT COUNT(*) FROM " + Variables.tb_voucher_items));

            // a stock-category table from before its inward/outward value columns
            db.execute_non_query("DROP TABLE " + Variables.tb_stock_category);
            db.execute_non_query(DBTable.stock_category.Replace(Variables.inward_value + " TEXT NOT NULL DEFAULT 0, ", "").Replace(Variables.outward_value + " TEXT NOT NULL DEFAULT 0, ", ""));
            db.closeDB();
            Assert.Equal(1, Pull());
            db.connectDB("Demo Co", Guid, db_name);
            Assert.True(db.get_row_count("SELECT COUNT(" + Variables.inward_value + ") FROM " + Variables.tb_stock_category) > 0);
            db.closeDB();
        }

        [Fact]
        public void A_bare_expiry_date_and_credit_period_are_read_and_a_resync_that_loses_tally_partway_keeps_the_stored_masters()
        {
            TestEnv.StartTally();
            SignIn();
            TestEnv.Tally("UPDATE mst_stockitem SET expiry_period = '1Mar2025' WHERE master_id = 301");
            TestEnv.Tally("UPDATE mst_bill SET credit_period = '30' WHERE name = 'OB-2'");
            Assert.Equal(1, Pull());
            var db = new DBManipulation();
            db.connectDB("Demo Co", Guid, new InitCompany(null, null, Item, null).db_name);
            string[] tables = { Variables.tb_item, Variables.tb_voucher_type, Variables.tb_temp_godowns, Variables.tb_item_group,
                Variables.tb_stock_category, Variables.tb_groups, Variables.tb_ledger, Variables.tb_company };
            Func<string> counts = () => string.Join(",", tables.Select(t => db.get_row_count("SELECT COUNT(*) FROM " + t)));
            string stored = counts();
            Assert.Equal("3,12,2,2,2,13,13,1", stored);
            Assert.Contains("2025-03-01", db.get_single_value(Variables.tb_item, Variables.batch_info, new JObject { [Variables.master_id] = "'301'" }));

            // Tally goes away as the voucher-type step starts: each master keeps the last pull.
            var page = new AddCompany();
            page.bg_cpy_add.ProgressChanged += (s, e) => { if (NewDetails.at == "2") TestEnv.Run("stubs/tally/stop.sh", "9000"); };
            Pull(page);
            Assert.Equal(stored, counts());
            db.closeDB();
        }

        [Fact]
        public void Calls_without_a_filter_take_every_row_and_a_missing_value_reads_zero()
        {
            SignIn();
            var db = new DBManipulation();
            db.connectDB("Defaults", "defaults", "defaults");
            db.createMultitable();
            Assert.False(db.get_where(Variables.tb_indexer));
            Assert.Equal("0", db.get_single_value(Variables.tb_indexer, Variables.a));
            db.insert(Variables.tb_indexer, new Dictionary<string, string> { { Variables.a, "'7'" } });
            db.insert(Variables.tb_indexer, new Dictionary<string, string> { { Variables.a, "'9'" } });
            Assert.Equal(2, db.update(Variables.tb_indexer, new Dictionary<string, string> { { Variables.is_done, "'1'" } }));
            Assert.Equal(2, db.get_row_count("SELECT COUNT(*) FROM " + Variables.tb_indexer + " WHERE " + Variables.is_done + "='1'"));
            Assert.True(db.get_where(Variables.tb_indexer));
            db.closeDB();
        }

        [Fact]
        public void Mobile_receipts_are_imported_into_tally_one_voucher_each()
        {
            TestEnv.StartTally();
            SignIn();
            var unknown = (JObject)Entries[0].DeepClone();
            unknown["id"] = "9007";
            unknown["ledger_name"] = "No Such Cash";
            var status = (ImportStatus[])new FormatReceipt("Demo Co", Guid, "55", "receipt").send_receipt(new JArray(Entries[0], unknown));
            Assert.Equal(new[] { "9005:1", "9007:0" }, status.Select(s => s.id + ":" + s.status));
            Assert.NotEqual("0", status[0].tid);
        }

        [Fact]
        public void Receipts_and_payments_in_file_mode_become_one_voucher_import_file()
        {
            SignIn("1");
            Array status = new FormatReceipt("Demo Co", Guid, "55", "receipt").send_receipt(new JArray(Entries[0]));
            Assert.Equal("9005", ((ImportStatus)status.GetValue(0)).id);
            string receipt = File.ReadAllText(NewDetails.secured_rpath);
            Assert.Contains("Entries/Receipts", NewDetails.secured_rpath.Replace('\\', '/'));
            Assert.Contains("<SVCURRENTCOMPANY>Demo Co</SVCURRENTCOMPANY>", receipt);
            Assert.Contains("<VOUCHER VCHTYPE=\"Receipt\" ACTION=\"Create\"><DATE>20240309</DATE>", receipt);
            Assert.Matches("<LEDGERNAME>ABC Traders</LEDGERNAME><ISDEEMEDPOSITIVE>No</ISDEEMEDPOSITIVE><AMOUNT>1180.00</AMOUNT><BILLALLOCATIONS.LIST><NAME>MOB/NEW/[0-9]+</NAME><BILLTYPE>New Ref</BILLTYPE>", receipt);
            Assert.Contains("<LEDGERNAME>Cash</LEDGERNAME><ISDEEMEDPOSITIVE>Yes</ISDEEMEDPOSITIVE><AMOUNT>-1180.00</AMOUNT></ALLLEDGERENTRIES.LIST>", receipt);

            new FormatReceipt("Demo Co", Guid, "55", "payment").send_receipt(new JArray(Entries[1]));
            string payment = File.ReadAllText(NewDetails.secured_rpath);
            Assert.Matches("<LEDGERNAME>XYZ Suppliers</LEDGERNAME><ISDEEMEDPOSITIVE>Yes</ISDEEMEDPOSITIVE><AMOUNT>-590.00</AMOUNT><BILLALLOCATIONS.LIST><NAME>MOB/ADV/[0-9]+</NAME><BILLTYPE>Advance</BILLTYPE>", payment);
            Assert.Contains("<LEDGERNAME>State Bank</LEDGERNAME><ISDEEMEDPOSITIVE>No</ISDEEMEDPOSITIVE><AMOUNT>590.00</AMOUNT><BANKALLOCATIONS.LIST>", payment);
            Assert.Contains("<INSTRUMENTDATE>20240310</INSTRUMENTDATE><TRANSACTIONTYPE>Cheque</TRANSACTIONTYPE>", payment);
            Assert.Contains("<INSTRUMENTNUMBER>000123</INSTRUMENTNUMBER>", payment);
            // one run's receipts and payments share the file
            Assert.Contains("<VOUCHER VCHTYPE=\"Receipt\"", payment);
            NewDetails.secured_rpath = ""; // as MobileSync leaves it once bound
        }
    }
}
