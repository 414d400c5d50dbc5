/*
 * Finds the earliest voucher date, other than today, among vouchers of the given type altered
 * after lst_alter_id, then requests that company's voucher numbers from that date through
 * TallyXmlRequest and DataTransfer.UseWebRequest. It returns each voucher's master id and number
 * as JSON. If no voucher matches, no request is sent. Any exception is logged with the company
 * name, and the array is returned as filled so far.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Data.SQLite;
using System.Xml;

namespace SolveVan.PostObjects {
    class PostVoucherNumber {
        private DBManipulation manipulation;
        private string lst_alter_id;
        private string cmpname;
        private string vchtype;

        internal PostVoucherNumber(DBManipulation manipulation, string lst_alter_id, string companyname, string vchtype) {
            this.manipulation = manipulation;
            this.lst_alter_id = lst_alter_id;
            this.cmpname = companyname;
            this.vchtype = vchtype;
        }

        /// <summary>
        /// generate the voucher numbers based on the date
        /// </summary>
        /// <returns></returns>
        internal JArray generate_post_vouchernumber() {
            JArray data_array = new JArray();
            string next_lesser_date = string.Empty;
            SQLiteDataReader reader = null;

            try {
                // Apostrophes in vchtype are doubled so the quoted literal stays intact, and a
                // null type becomes empty; ORDER BY vch_date ASC with LIMIT 1 yields the single
                // earliest date, so the loop reads at most one row.
                string command = "SELECT vch_no,vch_date FROM vouchers WHERE alter_id>" + lst_alter_id + " AND vch_type='" + (vchtype ?? "").Replace("'", "''") + "'" +
                    "  AND vch_date!=date() ORDER BY vch_date ASC LIMIT 1";
                reader = manipulation.execute_query(command, null, "AND");

                if (reader.HasRows) {
                    while (reader.Read()) {
                        next_lesser_date = reader.GetString(1).ToString();
                    }

                    // vch_date must be text in yyyy-MM-dd form; any other form makes ParseExact
                    // throw, and the catch logs it.
                    DateTime last_date = DateTime.ParseExact(next_lesser_date, "yyyy-MM-dd", CultureInfo.InvariantCulture);
                    string xml = TallyXmlRequest.get_BFM_vouchernumbers(cmpname, vchtype, last_date);

                    string response = DataTransfer.UseWebRequest("bfm", xml, false);

                    // Only a non-empty reply starting with '<' is parsed; anything else is dropped
                    // without logging and the array stays empty.
                    if (response != "" && response.StartsWith("<")) {
                        response = response.Contains("UDF:") ? response.Replace("UDF:", "") : response; //remove the udf duty, to avoid xml parsing error
                        // The alternation removes both the bare character reference and the form
                        // preceded by a space.
                        string unwanted_pattern = @"&#4;| &#4;";
                        //to avoid xml parsing error
                        response = Regex.Replace(response, unwanted_pattern, string.Empty, RegexOptions.Compiled);

                        XmlDocument mXml = new XmlDocument();
                        mXml.XmlResolver = null;
                        mXml.LoadXml(response);
                        if (mXml.FirstChild.Name == "ENVELOPE") {

                            // DATA's inner XML is loaded as its own document, so it must have a
                            // single root whose child nodes are one per voucher.
                            string body = mXml["ENVELOPE"]["BODY"]["DATA"].InnerXml;

                            XmlDocument vXml = new XmlDocument();
                            vXml.XmlResolver = null;
                            vXml.LoadXml(body);

                            XmlElement root = vXml.DocumentElement;
                            int voucherLength = root.ChildNodes.Count;

                            if (voucherLength > 0) {
                                for (int i = 0; i < voucherLength; i++) {
                                    XmlNode xNode = root.ChildNodes[i];
                                    JObject jobj = new JObject();
                                    jobj["master_id"] = read_from_xml_text(xNode, "MASTERID");
                                    jobj["vch_no"] = read_from_xml_text(xNode, "VOUCHERNUMBER");
                                    data_array.Add(jobj);
                                }
                            }
                        }
                        else {
                            // Logging happens only when the first node is not ENVELOPE; an
                            // envelope without vouchers just yields an empty array.
                            AppError.error("Unable to get response from tally", cmpname);
                        }
                    }
                }
                reader.Close();
            }
            catch (Exception e) {
                AppError.error("ERROR AT VOUCHER NUMBER FETCHING "+ e.ToString(), cmpname);
                // The null check covers a failure before execute_query returns a reader.
                reader?.Close();
            }
            return data_array;
        }

        /// <summary>
        /// Returns the inner text of the first node matching the XPath v, or empty when absent,
        /// dropping one leading space: ' 123' becomes '123', while a lone ' ' is kept.
        /// </summary>
        private string read_from_xml_text(XmlNode mXml, string v) {
            string xval = "";
            if (mXml.SelectSingleNode(v) != null) {
                xval = mXml.SelectSingleNode(v).InnerText;
                xval = (xval != null ? xval : "");
                if (xval != "" && xval.StartsWith(" ") && xval.Length > 1) { xval = xval.Substring(1); }
            }
            return xval;
        }

        /// <summary>
        /// Builds a quoted SQL literal after removing U+0004-plus-space sequences and one leading
        /// space, doubling apostrophes: it's becomes 'it''s' and empty input becomes ''.
        /// </summary>
        private string formatValues(string element) {
            element = unicodeReplace(element);
            element = (element != "" && element.StartsWith(" ") ? element.Substring(1) : element);
            if (element != "") {
                if (element.Contains("'")) {
                    return "'" + element.Replace("'", "''") + "'";
                }
                else {
                    return "'" + element + "'";
                }
            }
            else {
                return "'" + element + "'";
            }
        }

        private string unicodeReplace(string value) {
            if (value.Contains("\u0004 ")) {
                return value.Replace("\u0004 ", "");
            }
            else {
                return value;
            }
        }
    }
}
