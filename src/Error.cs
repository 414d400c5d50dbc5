using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace SolveVan
{
    class Error
    {


        public static void error(String statement, String ucompany = "Installer")
        {
            string appdata = Environment.GetEnvironmentVariable("Public");

            appdata += "\\.appdata\\log";
            if (!Directory.Exists(appdata))
            {
                Directory.CreateDirectory(appdata);
                var di = new DirectoryInfo(appdata.Replace("\\log",""));
                
                di.Attributes = FileAttributes.Hidden;
            }

            String file = "LOG" + DateTime.Now.ToString("ddMMyyyy");

            file += ".log";

            if (!File.Exists(appdata + "\\" + file))
            {
                File.Create(appdata + "\\" + file).Dispose();
            }

            try
            {
                File.AppendAllLines(appdata + "\\" + file, log_statement(statement, ucompany));
            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
            }
        }

        public static List<string> log_statement(String statement, String ucompany = "Installer")
        {
            List<string> s = new List<string>();

            s.Add("[" + DateTime.Now.ToString("dd MM yyyy - HH:mm:ss tt") + " " + ucompany +"]:" + "LOG STATEMENT");

            s.Add("[" + DateTime.Now.ToString("dd MM yyyy - HH:mm:ss tt") + " " + ucompany + "]:" + statement);

            s.Add("[" + DateTime.Now.ToString("dd MM yyyy - HH:mm:ss tt") + " " + ucompany + "]:" + "LOG STATEMENT END");

            return s;
        }
    }
}
