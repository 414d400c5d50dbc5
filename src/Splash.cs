/*
 * Startup window that prepares the machine and settings, then hands off to the main window. On
 * load it removes any old Startup-folder shortcut, adds the executable to the current user's Run
 * key, and makes sure the config and key files exist under the Public folder. It then loads config
 * values into NewDetails static fields, falling back to defaults for missing keys. A one-second
 * timer then opens either Home or PerformDemo, depending on whether an app key file exists. The
 * splash is hidden rather than closed, and closing it ends the application.
 */
using MetroFramework.Controls;
using MetroFramework.Forms;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Drawing;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;
using System.Windows.Forms;

namespace SolveVan
{
    /// <summary>
    /// Holds one static flag shared across the process; the constructor does nothing.
    /// </summary>
    class SharedPreferences
    {
        public static bool new_show;
        public SharedPreferences() { }
    }

    public partial class Splash : MetroForm
    {
        private Color white;
        private bool to_admin;
        /// <summary>
        /// Value of the "Public" environment variable; every settings file is read from or written
        /// under its .appdata subfolder.
        /// </summary>
        private String path;
        /// <summary>
        /// Incremented once for each failed config read in checkDefaultDetails.
        /// </summary>
        private int cnt = 1;

        public Splash()
        {
            InitializeComponent();
            white = Color.FromArgb(250, 250, 250);
            path = System.Environment.GetEnvironmentVariable("Public");
        }

        private void Splash_Load(object sender, EventArgs e)
        {
            // Remove file from startup if exists
            try
            {
                // Startup is now handled through the Run key below, so a leftover shortcut would
                // launch the app a second time.
                String file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Startup), "SolveVan.lnk");
                if (File.Exists(file))
                {
                    File.Delete(file);
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed here, so a permission problem never stops the
                // splash from loading.
                AppError.error("FAILED TO SET-REMOVE SHORTCUT KEY ON STARTUP CAUSING " + ex.Message, "PERMISSION REGISTER");
            }

            // Making sure is registered to startup
            try
            {
                String userName = Environment.UserDomainName + "\\" + Environment.UserName;
                // The key is opened writable because both its access rules and its values change
                // below.
                RegistryKey rk = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run", true);
                RegistrySecurity rs = rk.GetAccessControl();
                // Gives the signed-in user set-value, create-subkey, read-permission and
                // change-permission rights on the Run key before the value is written.
                rs.AddAccessRule(new RegistryAccessRule(userName, RegistryRights.SetValue | RegistryRights.CreateSubKey | RegistryRights.ReadPermissions | RegistryRights.ChangePermissions, InheritanceFlags.None, PropagationFlags.None, AccessControlType.Allow));
                rk.SetAccessControl(rs);
                rk.SetValue("SolveVan", Application.ExecutablePath);
            }
            catch (Exception ex)
            {
                AppError.error("FAILED TO SET RIGHTS TO THE THIS USER " + Environment.UserName + " CAUSING " + ex.Message, "PERMISSION REGISTER");
            }

            // The calls after this must run in this order: settings are loaded, then the target
            // window is chosen, then the timer is started.
            NewDetails.tally_def_cpy_count();
            checkDefaultDetails();
            move_to_admin();
            wait();
        }

        /// <summary>
        /// to_admin becomes true only when both the .appdata folder and .appkey.txt exist. In that
        /// case the splash starts minimized.
        /// </summary>
        private void move_to_admin()
        {
            if (Directory.Exists(path + "\\.appdata"))
            {
                if (File.Exists(path + "\\.appdata\\.appkey.txt"))
                {
                    to_admin = true;
                }
                else
                {
                    to_admin = false;
                }
            }
            else
            {
                to_admin = false;
            }

            if (to_admin)
            {
                WindowState = FormWindowState.Minimized;
            }
        }

        private void wait()
        {
            // Fires once after 1000 ms; the handler stops the timer on its first tick.
            sp_task.Interval = 1000;
            sp_task.Enabled = true;
            sp_task.Tick += new EventHandler(timer1_Tick);
        }

        /// <summary>
        /// Creates any missing files first, so the read below always has a config file to parse.
        /// </summary>
        private void checkDefaultDetails()
        {
            if (!File.Exists(path + "\\.appdata\\.config.txt"))
            {
                NewDetails.add(config(), "config");
            }

            if (!File.Exists(path + "\\.appdata\\.key.txt"))
            {
                NewDetails.add(key(), "key");
            }

            // SETS THE VALUES FROM THE CONFIG FILE.
            try
            {
                // The stored text goes through NewDetails.remove before parsing. The file is not
                // read as plain JSON.
                JObject rss = JObject.Parse(NewDetails.remove(File.ReadAllText(path + "\\.appdata\\.config.txt")));
                if (rss != null)
                {
                    // "intervel" is required: if it is absent, ToString on the null token throws
                    // and control goes to the catch block.
                    NewDetails.syncInterval = rss["intervel"].ToString();

                    // Mob Print Configuration default added on error case
                    if (rss.Property("mob_sync") != null)
                    {
                        NewDetails.mobSyncInterval = rss["mob_sync"].ToString();
                    }
                    else
                    {
                        // This fallback is 5, even though a freshly written config stores 15.
                        NewDetails.mobSyncInterval = "5";
                    }

                    // Due to last release not providing the def_count or the notify params
                    // we need to make sure on error that is handled
                    if (rss.Property("def_cnt") != null)
                    {
                        NewDetails.def_count = Convert.ToInt32(rss["def_cnt"].ToString());
                    }
                    else
                    {
                        NewDetails.def_count = 10;
                    }

                    if (rss.Property("notify") != null)
                    {
                        // Only the value 1 turns a flag on; any other integer turns it off, and
                        // text that is not a number throws into the catch block.
                        NewDetails.notify_status = Convert.ToInt32(rss["notify"].ToString()) == 1 ? true : false;
                    }
                    else
                    {
                        NewDetails.notify_status = true;
                    }

                    if (rss.Property("boot_minimize") != null)
                    {
                        NewDetails.is_boot_minimize = Convert.ToInt32(rss["boot_minimize"].ToString()) == 1 ? true : false;
                    }
                    else
                    {
                        NewDetails.is_boot_minimize = true;
                    }

                    if (rss.Property("remove_button") != null)
                    {
                        NewDetails.show_remove_Btn = Convert.ToInt32(rss["remove_button"].ToString()) == 1 ? true : false;
                    }
                    else
                    {
                        NewDetails.show_remove_Btn = false;
                    }

                }
            }
            catch (Exception ex)
            {
                AppError.error("Error while reading load pairs value causing ".ToUpper() + ex.ToString(), "LOAD ERROR");
                // Deleting the unreadable file means the recursive call sees it missing and writes
                // a fresh default config before reading again.
                File.Delete(path + "\\.appdata\\.config.txt");
                cnt++;
                checkDefaultDetails();
            }

        }

        private String key()
        {
            var row = new { version = "1" };
            String json_string = JsonConvert.SerializeObject(row);
            return json_string;
        }

        private String config()
        {
            // def_cnt takes whatever NewDetails.def_count holds when the file is written. The
            // other settings are stored as strings, with flags as "0" or "1".
            var row = new
            {
                def_cnt = NewDetails.def_count,
                port = "9000",
                localhost = "localhost",
                import = "0",
                intervel = "15",
                mob_sync = "15",
                auto_sync = "0",
                mob_auto_sync = "0",
                notify = "1",
                boot_minimize = "1",
                remove_button = "0"
            };
            String json = JsonConvert.SerializeObject(row);
            return json;
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // The timer is stopped first so that the next window is opened only once.
            sp_task.Stop();
            if (!to_admin)
            {
                launch_(new Home());
            }

            if (to_admin)
            {
                launch_(new PerformDemo(0));
            }

        }

        private void launch_(MetroForm _mForm)
        {
            _mForm.Show();
            // The splash is hidden, not closed, because closing it runs Splash_FormClosed and
            // exits the whole application.
            this.Hide();
        }

        /// <summary>
        /// Does the same as launch_, but is public and accepts any Form.
        /// </summary>
        public void launch_admin(Form f)
        {
            f.Show();
            this.Hide();
        }

        private void Splash_FormClosed(object sender, FormClosedEventArgs e)
        {
            Application.Exit();
        }
    }

}
