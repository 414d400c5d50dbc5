using System;
using System.Net;
using System.Windows.Forms;

namespace SolveVan
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            // Under Mono a request's connection stays busy until its response is closed once
            // Expect100Continue is on, and the Tally requests leave theirs open: two would use up
            // the default limit and every later request would wait for ever.
            ServicePointManager.DefaultConnectionLimit = int.MaxValue;
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Splash());
        }
    }
}
