/*
 * Builds an XML import request as a single string, writes it to a timestamped file on a local
 * fixed drive, and returns that file's path. The constructor splits the company string into a
 * name, used inside the request, and two parts that become folder names. create_binder composes
 * the envelope around five caller-supplied fragments, then picks a drive and folder and writes the
 * text there. The tag helpers uppercase tag names and strip their spaces.
 */
using System;
using System.IO;
using System.Linq;

namespace SolveVan
{
    class TallyWriteBinder
    {
        CRHelper helper;
        string company, guid, cid,p_company;
        /// <summary>
        /// With the " ~ " marker, input "Acme ~ G1 ~ 7" becomes "Acme=G1=7" and splits into
        /// p_company "Acme", guid "G1" and cid "7". Without the marker, all three fields stay
        /// unset.
        /// </summary>
        public TallyWriteBinder(string company)
        {
            helper = new CRHelper(NewDetails.generate_key());
            if (company.Contains(" ~ ")) 
            {
                company = company.Replace(" ~ ", "=");
                string[] cdetails = company.Split('=');
                p_company = cdetails[0];
                if (cdetails.Length > 1)
                {
                    this.guid = cdetails[1];
                    this.cid = cdetails[2];
                }
            }

        }

        /// <summary>
        /// The fragments go into REQUESTDATA verbatim and unescaped, in the order so, po, rpt, p,
        /// s. File.WriteAllText replaces any existing file at the chosen path.
        /// </summary>
        public string create_binder(string so, string po, string rpt, string p, string s)
        {
            string toret = struct_request(so, po, rpt, p, s);
            string rpath = set_path();
            File.WriteAllText(rpath, toret);
            return rpath;
        }

        /// <summary>
        /// Starts from the first fixed drive. It then takes the first fixed drive whose name has no
        /// letter "c" in either case, and keeps the default if none qualifies.
        /// </summary>
        string set_path()
        {
            string toret = default_drive();
            DriveInfo[] dd = DriveInfo.GetDrives();
            if(dd.Count() > 0)
            {
                foreach(DriveInfo d in dd)
                {
                    if(!(d.Name.ToLower().Contains("c")) && d.DriveType == DriveType.Fixed)
                    {
                        toret = d.Name;
                        break;
                    }
                }
            }
            // Gives one folder per guid, cid and year, such as "<drive>SolveVan\Entries\Final
            // Entreis\<guid>\<cid>\<yyyy>". The drive root already ends in a backslash.
            toret = toret + @"SolveVan\Entries\Final Entreis\" + NewDetails.remove_special(guid) + @"\" + cid + @"\" + DateTime.Now.ToString("yyyy");
            
            // WriteAllText does not create missing folders, so the folder must exist before
            // create_binder writes.
            if (!Directory.Exists(toret))
            {
                Directory.CreateDirectory(toret);
            }
            toret = toret + @"\" + set_title();
            return toret;
        }

        /// <summary>
        /// The name has one-second resolution, so two binders written within the same second share
        /// a path, and the later write replaces the earlier.
        /// </summary>
        string set_title()
        {
            return DateTime.Now.ToString("yyyyMMddHHmmss") + ".xml";
        }

        /// <summary>
        /// Returns an empty string when no fixed drive exists. set_path then builds a path relative
        /// to the working directory.
        /// </summary>
        public string default_drive()
        {
            string toret = string.Empty;
            DriveInfo[] dd = DriveInfo.GetDrives();
            if (dd.Count() > 0)
            {
                foreach (DriveInfo d in dd)
                {
                    if (d.DriveType == DriveType.Fixed)
                    {
                        toret = d.Name;
                        break;
                    }
                }
            }
            return toret;
        }

        /// <summary>
        /// Builds ENVELOPE &gt; HEADER, then BODY &gt; IMPORTDATA &gt; REQUESTDESC followed by the
        /// data fragments in REQUESTDATA.
        /// </summary>
        public string struct_request(string so, string po, string rpt, string p, string s)
        {
            string c = string.Empty;
            c = c + open_tag("ENVELOPE");
            c = c + set_header("Import Data");
            c = c + open_tag("BODY");
                c = c + open_tag("IMPORTDATA");
                    c = c + set_request_desc();
                    c = c + set_request_data(so, po, rpt, p, s);
                c = c + close_tag("IMPORTDATA");
            c = c + close_tag("BODY");
            c = c + close_tag("ENVELOPE");
            return c;
        }

        string set_request_data(string so, string po, string rpt, string p, string s)
        {
            string toret = open_tag("REQUESTDATA") + so + po + rpt;
            toret = toret + p + s + close_tag("REQUESTDATA");
            return toret;
        }

        string set_header(string type)
        {
            string toret = open_tag("HEADER");
            toret = toret + open_tag("TALLYREQUEST") + type + close_tag("TALLYREQUEST");
            toret = toret + close_tag("HEADER");
            return toret;
        }
       /// <summary>
       /// For example, "Import Data" becomes "&lt;IMPORTDATA&gt;". case_open_tag instead keeps the
       /// name exactly as given.
       /// </summary>
       string open_tag(string tag)
       {
           return "<" + tag.ToUpper().Replace(" ", "") + ">";
       }

       string case_open_tag(string tag)
       {
           return "<" + tag + ">";
       }

       string close_tag(string tag)
       {
           return "</" + tag.ToUpper().Replace(" ", "") + ">";
       }

       /// <summary>
       /// The company name is passed through NewDetails.format_conversion before it is placed in
       /// SVCURRENTCOMPANY.
       /// </summary>
       string set_request_desc()
       {
           string toret = string.Empty;
           NewDetails.format_conversion(p_company);
           toret = toret + open_tag("REQUESTDESC");
               toret = toret + open_tag("REPORTNAME") + "Vouchers" + close_tag("REPORTNAME");
               toret = toret + open_tag("STATICVARIABLES");
                   toret = toret + open_tag("SVCURRENTCOMPANY") + NewDetails.format_conversion(p_company) + close_tag("SVCURRENTCOMPANY");
               toret = toret + close_tag("STATICVARIABLES");
           toret = toret + close_tag("REQUESTDESC");
           return toret;
       }
    }
}
