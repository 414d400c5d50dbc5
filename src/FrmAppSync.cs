using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SolveVan.PostObjects;
using System;
using System.IO;
using System.Linq;
using System.Net;

namespace SolveVan
{
    /// <summary>
    /// Uploads one added company's local database to the cloud service, kind by kind: each kind asks
    /// its last_insert address for the newest alter id the service holds, and the records after it
    /// go to its upload address.
    /// </summary>
    static class FrmAppSync
    {
        /// <summary>
        /// Runs after a company's pull, with the item Initiate took ("name ~ guid ~ from ~ to ~
        /// number ~ books_from"). The database is the one InitCompany names for that item.
        /// </summary>
        public static void upload(string item)
        {
            string[] cpy = item.Replace(" ~ ", "=").Split('=');
            string company = cpy[0], guid = cpy[1], c_number = cpy[4];
            DBManipulation m = new DBManipulation();
            m.connectDB(company, guid, new InitCompany(null, null, item, null).db_name);
            try
            {
                JObject jCmp = new JObject();
                jCmp["access_token"] = NewDetails.admin_access();
                jCmp["name"] = company;
                jCmp["guid"] = guid;
                jCmp["master_id"] = c_number;
                JObject jlst_id = new JObject();
                jlst_id["access_token"] = NewDetails.admin_access();
                jlst_id["company_id"] = go_to_server(URLs.get_company_id, jCmp)["id"];

                // Each kind sends what changed by its own alter id, then (is_vch_diff) what the
                // vouchers after the service's newest voucher touched. Deletions go first and set
                // has_deleted_vouchers; a ledger or item pass sets has_changes, so ledgers come before
                // groups, and items before stock groups, categories and godowns, which then resend all.
                string vch_id = last_id(URLs.lst_voucher_id, jlst_id);
                post(URLs.post_delete, jlst_id, new PostDeleteObjects(m, last_id(URLs.lst_delete_id, jlst_id)).generate_post_delete());
                post(URLs.post_ledger, jlst_id, new PostLedgerObjects(m, last_id(URLs.lst_ledger_id, jlst_id)).generate_post_ledgers(),
                    new PostLedgerObjects(m, vch_id, true).generate_post_ledgers(), Variables.has_deleted_vouchers ? new PostLedgerObjects(m, "DELETED").generate_post_ledgers() : new JArray());
                post(URLs.post_group, jlst_id, new PostGroupObjects(m, last_id(URLs.lst_group_id, jlst_id)).generate_post_groups(),
                    new PostGroupObjects(m, vch_id, true).generate_post_groups());
                post(URLs.post_stkitem, jlst_id, new PostStkItemObjects(m, last_id(URLs.lst_stkitem_id, jlst_id)).generate_post_stkitem(),
                    new PostStkItemObjects(m, vch_id, true).generate_post_stkitem(), Variables.has_deleted_vouchers ? new PostStkItemObjects(m, "DELETED").generate_post_stkitem() : new JArray());
                post(URLs.post_stkgroup, jlst_id, new PostStkGroupObjects(m, last_id(URLs.lst_stkgroup_id, jlst_id)).generate_post_stkgroup(),
                    new PostStkGroupObjects(m, vch_id, true).generate_post_stkgroup());
                post(URLs.post_stkcate, jlst_id, new PostStkCateObjects(m, last_id(URLs.lst_stkcate_id, jlst_id)).generate_post_stkcate(),
                    new PostStkCateObjects(m, vch_id, true).generate_post_stkcate());
                post(URLs.post_godown, jlst_id, new PostGodownObjects(m, last_id(URLs.lst_godown_id, jlst_id)).generate_post_godowns(),
                    new PostGodownObjects(m, vch_id, true).generate_post_godowns());
                // Godown stocks, reports and voucher numbers have no resume point: each run sends them whole.
                post(URLs.post_godown_stocks, jlst_id, new PostGodownStocksObjects(m, "0").generate_post_godown_stocks());
                JArray vch_types = new PostVoucherTypeObjects(m, last_id(URLs.lst_vctype_id, jlst_id)).generate_post_vouchertype();
                post(URLs.post_vchtyp, jlst_id, vch_types);
                JArray vouchers;
                for (int start = 0; (vouchers = new PostVoucherObjects(m, vch_id, start).generate_post_voucher()).Count > 0; start += NewDetails.transfer_limit)
                    post(URLs.post_voucher, jlst_id, vouchers);
                post(URLs.post_report, jlst_id, new PostReportObjects(m).generate_post_report());
                post(URLs.post_voucher_number, jlst_id, vch_types.Select(t => new PostVoucherNumber(m, vch_id, company, t["name"].ToString()).generate_post_vouchernumber()).ToArray());
                error("UPLOAD DONE", company);
            }
            catch (Exception e)
            {
                error("UPLOAD STOPPED CAUSING " + e.Message, company);
            }
            finally
            {
                // The builders only set these flags; a run clears them for the next one.
                Variables.has_changes = false;
                Variables.has_deleted_vouchers = false;
                m.closeDB();
            }
        }

        private static string last_id(string url, JObject jlst_id)
        {
            return go_to_server(url, jlst_id)["last_id"].ToString();
        }

        /// <summary>
        /// Sends the records of one kind in the company update's body; an empty kind is not sent.
        /// </summary>
        private static void post(string url, JObject jlst_id, params JArray[] parts)
        {
            // A record two passes both picked is sent once.
            JArray records = new JArray(parts.SelectMany(part => part).Distinct(JToken.EqualityComparer));
            if (records.Count == 0)
                return;
            JObject jresult = new JObject();
            jresult["access_token"] = jlst_id["access_token"];
            jresult["company_id"] = jlst_id["company_id"];
            jresult["params"] = records;
            go_to_server(url, jresult);
        }

        /// <summary>
        /// POSTs the body and returns the reply's data. A reply without status 1 throws, which stops
        /// the run, so the service's last ids never skip records that were not taken.
        /// </summary>
        private static JToken go_to_server(string url, JObject body)
        {
            ServicePointManager.Expect100Continue = true;
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.ContentType = "application/json";
            request.Method = "POST";
            using (var streamWriter = new StreamWriter(request.GetRequestStream()))
                streamWriter.Write(JsonConvert.SerializeObject(body));
            using (var streamReader = new StreamReader(request.GetResponse().GetResponseStream()))
            {
                string jresult = streamReader.ReadToEnd();
                JObject g_result = jresult.StartsWith("{") ? JObject.Parse(jresult) : null;
                if (g_result != null && (bool)g_result["status"])
                    return g_result["data"];
                throw new WebException(url.Replace(URLs.base_url, "").ToUpper() + " REFUSED: " + jresult);
            }
        }

        private static void error(string statement, string company)
        {
            AppError.error("APP SYNC " + statement, company);
        }
    }
}
