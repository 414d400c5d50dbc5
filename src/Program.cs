using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace SolveVan
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(first_form());
        }

        /// <summary>
        /// After an update (Update writes %TEMP%\TIU\.tempres.txt) the first form is RebootAlert; on
        /// a first run (no add_config.tmp yet, which TCPLoad writes) the TCP wizard with the kit the
        /// installer lays down; otherwise Splash.
        /// </summary>
        internal static Form first_form()
        {
            string updater = Path.Combine(Path.GetTempPath(), "TIU");
            if (File.Exists(updater + "\\.tempres.txt"))
                return new RebootAlert(updater);
            if (!File.Exists(NewDetails.set_config_path() + "\\add_config.tmp"))
                return new TCPLoad(NewDetails.g_p + "\\Tallykit\\TCP.zip");
            return new Splash();
        }

        /// <summary>
        /// Starts the program again and ends this one. On Windows a hidden cmd waits about a second
        /// (ping -n 2) so this instance can exit first; elsewhere, where there is no cmd.exe, the
        /// program is started through mono.
        /// </summary>
        internal static void restart()
        {
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                Process.Start(new ProcessStartInfo { Arguments = "/C ping 127.0.0.1 -n 2 && \"" + Application.ExecutablePath + "\"", WindowStyle = ProcessWindowStyle.Hidden, CreateNoWindow = true, FileName = "cmd.exe" });
            else
                Process.Start(new ProcessStartInfo("mono", "\"" + Application.ExecutablePath + "\"") { UseShellExecute = false });
            Application.Exit();
        }
    }
}
