using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using Xunit;

namespace SolveVan.Tests
{
    /// <summary>
    /// Import of mobile entries into Tally: MobileSync's worker against the Tally stand-in (XML and
    /// ODBC) and the cloud stand-in's seeded entries for the demo company.
    /// </summary>
    public class MobileSyncTests
    {
        const string Guid = "6f1d2c3b-1111-2222-3333-444455556666";
        readonly DateTime started = DateTime.Now.AddSeconds(-1);

        public MobileSyncTests()
        {
            TestEnv.Clean();
            TestEnv.StartTally();
            TestEnv.StartServer();
            Config("0");
            NewDetails.add("{\"status\":1,\"data\":[{\"user_name\":\"Demo User\",\"user_details\":[{\"login_id\":\"42\",\"access_token\":\"tok-demo-7f3a9c\"}]}]}", "appkey");
        }

        static void Config(string import)
        {
            NewDetails.add("{\"port\":\"9000\",\"localhost\":\"127.0.0.1\",\"import\":\"" + import + "\"}", "config");
        }

        /// <summary>The added companies, as the company registry keeps them.</summary>
        static MobileSync Page(string guid)
        {
            var dcm = new DCBManipulation();
            var helper = new CRHelper(NewDetails.generate_key());
            dcm.connectDB("companies");
            dcm.create_table(DBTable.companies);
            dcm.delete(Variables.tb_company);
            dcm.insert(Variables.tb_company, new Dictionary<string, string> {
                { Variables.company_name, NewDetails.formatValues(helper.Encrypt("Demo Co")) },
                { Variables.guid, NewDetails.formatValues(helper.Encrypt(guid)) },
                { Variables.master_id, NewDetails.formatValues(helper.Encrypt("10000")) },
                { Variables.comp_state, "'1'" } });
            dcm.closeDB();
            return new MobileSync(new PerformDemo(1));
        }

        /// <summary>One run of the worker for the first company; its result code.</summary>
        static string Sync(MobileSync page)
        {
            string result = null;
            page.bg_mobile_entries.RunWorkerCompleted += (s, e) => result = (string)e.Result;
            page.mobile_sync(0);
            for (var until = DateTime.Now.AddMinutes(2); result == null && DateTime.Now < until; Thread.Sleep(10))
                Application.DoEvents();
            return result;
        }

        static JArray Entries()
        {
            return (JArray)JObject.Parse(File.ReadAllText(TestEnv.Public + "/server/state.json"))["entries"][Guid];
        }

        [Fact]
        public void Sync_imports_the_mobile_entries_into_tally_and_reports_them_back()
        {
            MobileSync page = Page(Guid);
            Assert.Equal("0", Sync(page));

            JObject sale = (JObject)Entries().First(e => (string)e["type"] == "sales");
            Assert.True((bool)sale["imported"]);
            Assert.Equal("1", (string)sale["import_status"]);
            Assert.Equal("ABC Traders", TestEnv.Tally("SELECT party FROM vch WHERE vchtype = 'BFM Sales' AND master_id = " + (string)sale["tid"]));
            // The same run creates the ledger made on mobile and alters a voucher and a ledger.
            Assert.Equal("Sundry Debtors", TestEnv.Tally("SELECT parent FROM mst_ledger WHERE name = 'Mobile Mart'"));
            Assert.Equal("Yes", TestEnv.Tally("SELECT is_delivered FROM vch WHERE master_id = 501"));
            Assert.Equal("12.2958", TestEnv.Tally("SELECT latitude FROM mst_ledger WHERE master_id = 101"));
            // A bulk order keeps its paise and its described line; one for an item that Tally doesn't hold fails alone.
            Assert.Equal("1234567.89", TestEnv.Tally("SELECT amount FROM vch_item WHERE description = 'Red & Blue'"));
            Assert.Equal("0", (string)Entries().Single(e => (string)e["entry"]["id"] == "9011")["import_status"]);
            Assert.All(Entries().Where(e => new[] { "ledger", "vch", "lgr" }.Contains((string)e["type"])),
                e => Assert.Equal("1", (string)e["import_status"]));
            // A second run finds nothing new to import.
            string changes = TestEnv.Tally("SELECT MAX(alter_id) FROM vch") + TestEnv.Tally("SELECT MAX(alter_id) FROM mst_ledger");
            Assert.Equal("0", Sync(page));
            Assert.Equal(changes, TestEnv.Tally("SELECT MAX(alter_id) FROM vch") + TestEnv.Tally("SELECT MAX(alter_id) FROM mst_ledger"));
            Assert.StartsWith("Last sync on: ", Page(Guid).Controls.Find("mob_lbl_lst_sync", true)[0].Text);
            Assert.All(Entries(), e => Assert.True((bool)e["imported"], (string)e["type"]));
        }

        [Fact]
        public void Nothing_is_imported_in_educational_mode_or_when_the_company_is_not_open()
        {
            TestEnv.Tally("UPDATE settings SET value = 'Yes' WHERE name = 'IsEducationalMode'");
            try { Assert.Equal("8", Sync(Page(Guid))); }
            finally { TestEnv.Tally("UPDATE settings SET value = 'No' WHERE name = 'IsEducationalMode'"); }
            // Open in Tally means the same name and GUID over ODBC.
            Assert.Equal("6", Sync(Page("6f1d2c3b-0000-0000-0000-000000000000")));
            Assert.All(Entries(), e => Assert.False((bool)e["imported"]));
        }

        [Fact]
        public void File_mode_writes_one_combined_import_file()
        {
            Config("1");
            try
            {
                MobileSync page = Page(Guid);
                Assert.Equal("0", Sync(page));
                Assert.Equal("0", Sync(page));
                // Bound once: no path is left for the next run to bind again.
                Assert.Equal("", NewDetails.secured_rpath);
            }
            finally { Config("0"); }
            string file = Directory.GetFiles("/SolveVan/Entries/Final Entreis", "*.xml", SearchOption.AllDirectories)
                .Single(f => File.GetLastWriteTime(f) >= started);
            var xml = new System.Xml.XmlDocument();
            xml.Load(file);
            var types = xml.SelectNodes("/ENVELOPE/BODY/IMPORTDATA/REQUESTDATA/TALLYMESSAGE/VOUCHER").Cast<System.Xml.XmlElement>()
                .Select(v => v.GetAttribute("VCHTYPE")).OrderBy(t => t);
            Assert.Equal(new[] { "BFM Purchase", "BFM Purchase Order", "BFM Sales", "BFM Sales Order", "BFM Sales Order", "BFM Sales Order", "Payment", "Receipt" }, types);
            // The buyer's party details are sent once, not followed by the ledger's.
            Assert.All(xml.SelectNodes("//VOUCHER[@VCHTYPE='BFM Sales' or @VCHTYPE='BFM Sales Order']").Cast<System.Xml.XmlElement>(),
                v => Assert.Equal(1, v.SelectNodes("PARTYNAME").Count));
        }
    }
}
