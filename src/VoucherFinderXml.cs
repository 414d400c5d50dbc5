/*
 * Builds the text of an XML export request asking for vouchers that match a date, a SERVERID value
 * and a voucher type inside one named company; nothing here sends it. date_convert reshapes the
 * date before it is spliced in. company and type pass through NewDetails.format_conversion, while
 * id goes in as given.
 */
using System;
using SolveVan.api;
using file = System.IO.File;
using System.Net.Http;
using System.IO;
using Newtonsoft.Json.Linq;
using System.Data.SQLite;
using SolveVan.lib;
using SolveVan.functions;
using SolveVan.Database;
using System.Globalization;

namespace SolveVan
{
    class VoucherFinderXml

    {
        /// <summary>
        /// Null passes through unchanged, and the request then gets an empty FILTERDATE. Any other
        /// input must match yyyy-MM-dd HH:mm:ss exactly, or ParseExact throws FormatException; that
        /// includes an empty string or a date without its time. The time part is dropped, leaving
        /// eight digits in yyyyMMdd order.
        /// </summary>
        public static string date_convert(string value)
        {
            if (value != null) { 
                value = DateTime.ParseExact(value, "yyyy-MM-dd HH:mm:ss",
           CultureInfo.InvariantCulture).ToString("yyyyMMdd");
            }
            return value;
        }
        /// <summary>
        /// The three STATICVARIABLES values feed the get_voucher formula. It keeps a voucher only
        /// when its date, TSSERVERAUTOID and TSSERVERIMPORTTYPE all equal those values, and the
        /// collection fetches just Date and MasterID. Each variable name appears three times: as a
        /// tag, as a ## reference and in a VARIABLE declaration. Renaming one means changing all
        /// three.
        /// </summary>
        public static string generate_vch_exists_request(string date,string company,string id,string type)
        {
            return
                "<?xml version=\"1.0\" encoding=\"UTF - 8\"?>" +
                    "<ENVELOPE>" +
                      "<HEADER>" +
                         "<VERSION> 1 </VERSION>" +
                         "<TALLYREQUEST> Export </TALLYREQUEST>" +
                         "<TYPE> COLLECTION </TYPE>" +
                         "<ID> Vouchers </ID>" +
                      "</HEADER>" +
                      "<BODY>" +
                         "<DESC>" +
                           "<STATICVARIABLES>" +
                             "<SVEXPORTFORMAT>$$SysName: XML </SVEXPORTFORMAT>" +
                             "<SVCURRENTCOMPANY>" + NewDetails.format_conversion(company) + " </SVCURRENTCOMPANY>" +
                         "<FILTERDATE TYPE = \"DATE\"> " + date_convert(date) + " </FILTERDATE>" +
                         "<SERVERID TYPE = \"STRING\"> " + id + " </SERVERID>" +
                         "<VCHTYPE TYPE = \"STRING\"> " + NewDetails.format_conversion(type) + " </VCHTYPE>" +
                       "</STATICVARIABLES>" +
                       "<TDL>" +
                         "<TDLMESSAGE>" +
                               "<COLLECTION NAME = \"Vouchers\" ISMODIFY = \"No\" ISFIXED = \"No\" ISINITIALIZE = \"Yes\" ISOPTION = \"No\" ISINTERNAL = \"No\">" +
                       " <TYPE> Vouchers </TYPE>" +
                       $" <FETCH> Date </FETCH>" +
                       " <FETCH> MasterID </FETCH>" +
                       $"<FILTER> get_voucher </FILTER>" +
                       "</COLLECTION>" +
                             "<SYSTEM TYPE = \"FORMULAE\" NAME = \"get_voucher\">" +
                       "$Date = ##FILTERDATE AND $TSSERVERAUTOID = ##SERVERID AND $TSSERVERIMPORTTYPE = ##VCHTYPE" +
                         "</SYSTEM>" +
                             "<VARIABLE NAME = \"FILTERDATE\">" +
                                "<TYPE> DATE </TYPE>" +
                              "</VARIABLE>" +
                             "<VARIABLE NAME = \"SERVERID\">" +
                                "<TYPE> STRING </TYPE>" +
                              "</VARIABLE>" +
                             "<VARIABLE NAME = \"VCHTYPE\">" +
                                "<TYPE> STRING </TYPE>" +
                              "</VARIABLE>" +
                         "</TDLMESSAGE>" +
                       "</TDL>" +
                     "</DESC>" +
                   "</BODY>" +
                 "</ENVELOPE> ";
        }
    }
}
