using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;

namespace SolveVan
{
    /// <summary>
    /// Imports receipt (vtype "receipt") or payment (vtype "payment") entries made on mobile into
    /// Tally, one voucher per entry, through the receipt helpers of FormatLedger. Entry keys: id,
    /// name (party ledger), ledger_name (cash or bank ledger), amount, date ("yyyy-MM-dd HH:mm:ss"),
    /// narration, receipt_no, is_advance (bool), trans_type (e.g. "2#Cheque"), and for a bank
    /// ledger bank_name, cheque_no and cheque_date (yyyy-MM-dd). In file mode all entries go to
    /// one file under Entries\Receipts, published in NewDetails.secured_rpath.
    /// </summary>
    class FormatReceipt : FormatLedger
    {
        public FormatReceipt(string company, string guid, string cid, string vtype) : base(company, guid, cid)
        {
            vch_type = vtype == "payment" ? "1" : "0";
        }

        public Array send_receipt(JArray entries)
        {
            List<ImportStatus> import_status_list = new List<ImportStatus>();
            string msg_value = string.Empty;
            foreach (JObject entry in entries.Children<JObject>())
            {
                ImportStatus status = new ImportStatus { id = entry["id"].ToString(), status = "1", tid = "0" };
                if (NewDetails.tally_data_binder())
                {
                    JObject res = (JObject)JObject.Parse(xmlResponse(envelope(content_tag(entry))))["RESPONSE"];
                    status.status = res.Property("CREATED") != null ? res["CREATED"].ToString() : "0";
                    status.tid = res.Property("LASTVCHID") != null ? res["LASTVCHID"].ToString() : "0";
                    delete_log("TSReset");
                }
                else
                {
                    msg_value += content_tag(entry);
                }
                import_status_list.Add(status);
            }
            if (msg_value != "")
            {
                if (NewDetails.secured_rpath == "")
                {
                    NewDetails.secured_rpath = set_path();
                }
                else
                {
                    // Receipts and payments of one run share the file: the earlier entries stay.
                    string earlier = File.ReadAllText(NewDetails.secured_rpath);
                    int start = earlier.IndexOf("<REQUESTDATA>") + "<REQUESTDATA>".Length;
                    msg_value = earlier.Substring(start, earlier.IndexOf("</REQUESTDATA>") - start) + msg_value;
                }
                File.WriteAllText(NewDetails.secured_rpath, envelope(msg_value));
            }
            delete_log("TSReset");
            return import_status_list.ToArray();
        }

        private string envelope(string messages)
        {
            return openTag("ENVELOPE") + set_header() + openTag("BODY") + openTag("IMPORTDATA")
                + "<REQUESTDESC><REPORTNAME>Vouchers</REPORTNAME><STATICVARIABLES><SVCURRENTCOMPANY>" + NewDetails.format_conversion(company) + "</SVCURRENTCOMPANY></STATICVARIABLES></REQUESTDESC>"
                + single_tag("REQUESTDATA", messages) + closeTag("IMPORTDATA") + closeTag("BODY") + closeTag("ENVELOPE");
        }

        /// <summary>
        /// The party line carries the bill (a new reference, or an advance); the cash or bank line
        /// carries the instrument when a bank_name is given.
        /// </summary>
        private string content_tag(JObject entry)
        {
            string vch = vch_type == "0" ? "Receipt" : "Payment";
            string party = EntityConversion(entry["name"].ToString(), false);
            string amt = entry["amount"].ToString();
            string date = entry["date"].ToString();
            int adv = (bool)entry["is_advance"] ? 1 : 0;

            string data = "<TALLYMESSAGE xmlns:UDF=\"TallyUDF\"><VOUCHER VCHTYPE=\"" + vch + "\" ACTION=\"Create\">";
            data += single_date_tag("DATE", date) + single_date_tag("EFFECTIVEDATE", date) + single_tag("VOUCHERTYPENAME", vch) + single_tag("REFERENCE", EntityConversion(entry["receipt_no"].ToString(), false))
                + single_tag("PARTYLEDGERNAME", party) + single_tag("NARRATION", EntityConversion(entry["narration"].ToString(), false));
            data += openTag("ALLLEDGERENTRIES.LIST") + single_tag("LEDGERNAME", party) + single_tag("ISDEEMEDPOSITIVE", vch_type == "0" ? "No" : "Yes") + single_tag("AMOUNT", sign_amt(amt))
                + openTag("BILLALLOCATIONS.LIST") + single_tag("NAME", adgen(adv)) + single_tag("BILLTYPE", adv == 1 ? "Advance" : "New Ref") + single_tag("AMOUNT", sign_amt(amt)) + closeTag("BILLALLOCATIONS.LIST")
                + closeTag("ALLLEDGERENTRIES.LIST");
            data += openTag("ALLLEDGERENTRIES.LIST") + single_tag("LEDGERNAME", EntityConversion(entry["ledger_name"].ToString(), false)) + single_tag("ISDEEMEDPOSITIVE", vch_type == "0" ? "Yes" : "No") + single_tag("AMOUNT", sign_reverse_amt(amt));
            if (entry["bank_name"].ToString() != "")
            {
                data += openTag("BANKALLOCATIONS.LIST") + single_date_tag("DATE", date) + single_date_cheque_tag("INSTRUMENTDATE", entry["cheque_date"].ToString())
                    + single_tag("TRANSACTIONTYPE", set_trans_type(entry["trans_type"].ToString())) + single_tag("PAYMENTFAVOURING", party) + single_tag("BANKNAME", EntityConversion(entry["bank_name"].ToString(), false))
                    + single_tag("INSTRUMENTNUMBER", EntityConversion(entry["cheque_no"].ToString(), false)) + single_tag("AMOUNT", sign_reverse_amt(amt)) + closeTag("BANKALLOCATIONS.LIST");
            }
            return data + closeTag("ALLLEDGERENTRIES.LIST") + closeTag("VOUCHER") + closeTag("TALLYMESSAGE");
        }
    }
}
