using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using Xunit;

namespace SolveVan.Tests
{
    /// <summary>
    /// The windows' jobs under Mono, driven through their own handlers, with the message boxes
    /// and dialogs they open answered as a user would.
    /// </summary>
    public class UiTests
    {
        public UiTests() { TestEnv.Clean(); TestEnv.StartServer(); }

        // ---- the jobs ----

        [Fact]
        public void Sign_in_opens_the_main_window_and_the_ended_validity_puts_Expiry_over_it()
        {
            Ui(() =>
            {
                PerformDemo demo = SignIn("wrong");
                Until(() => Open<Expiry>() != null);
                Assert.False(demo.Visible);
                // no page, and so no page's timer, behind the ended period
                Assert.Empty(Get<System.Collections.Generic.List<MetroFramework.Forms.MetroForm>>(demo, "_mFormList"));
                Assert.True(File.Exists(TestEnv.Public + "/.appdata/.appkey.txt"));
            });
        }

        [Fact]
        public void Menu_entries_host_their_pages_in_the_main_window()
        {
            Ui(() =>
            {
                Assert.IsType<AddCompany>(Page(0));
                PerformDemo demo = Open<PerformDemo>();
                Panel pages = Get<Panel>(demo, "ad_pan_forms");
                foreach (var page in new[] { Tuple.Create(1, typeof(TallySettings)), Tuple.Create(2, typeof(MobileSync)) })
                {
                    Call(demo, "selected_item", page.Item1);
                    Assert.IsType(page.Item2, pages.Controls.Cast<Control>().Single());
                }
                Call(demo, "pic_support_Click", null, EventArgs.Empty);
                Assert.EndsWith(" GB", Get<Label>(pages.Controls.OfType<InfoAbout>().Single(), "ab_lbl_ram_size").Text);
            });
        }

        [Fact]
        public void Alert_shows_its_message_until_Okay()
        {
            Ui(() =>
            {
                new Home().alert("Connection Failed!", "You cannot login at this time");
                AlertMessage alert = Open<AlertMessage>();
                Assert.Equal("You cannot login at this time", Get<Label>(alert, "txt_message").Text);
                Call(alert, "btn_okay_Click", null, EventArgs.Empty);
                Assert.False(alert.Visible);
            });
        }

        [Fact]
        public void Start_runs_the_TCP_wizard_first_then_Splash_and_RebootAlert_after_an_update()
        {
            TestEnv.StartTally();
            Ui(() =>
            {
                File.Delete(NewDetails.set_config_path() + "/add_config.tmp");
                Directory.CreateDirectory(TestEnv.Public + "/Tallykit");
                // The placeholder kit the README's start lays down.
                Process.Start("python3", "-c \"import zipfile; zipfile.ZipFile('" + TestEnv.Public + "/Tallykit/TCP.zip','w').writestr('TCP/Tally.tcp','')\"").WaitForExit();
                Form wizard = Program.first_form();
                wizard.Show();
                using (Answer(DialogResult.Yes))
                {
                    Call(wizard, "btn_copy_Click", null, EventArgs.Empty);
                    Call(wizard, "btn_next_Click", null, EventArgs.Empty);
                }
                Until(() => Open<Finish>() != null);
                Assert.IsType<Splash>(Program.first_form());

                string tiu = Path.Combine(Path.GetTempPath(), "TIU");
                Directory.CreateDirectory(tiu);
                File.WriteAllText(tiu + "/.tempres.txt", "{\"version\":\"2.0.1\"}");
                try { Assert.IsType<RebootAlert>(Program.first_form()); }
                finally { File.Delete(tiu + "/.tempres.txt"); }
            });
        }

        [Fact]
        public void Saved_Tally_settings_restart_the_program()
        {
            Ui(() =>
            {
                string restarted = FakeMono();
                Func<bool> exited = ExitCancelled();
                TallySettings settings = (TallySettings)Page(1);
                Get<TextBox>(settings, "txt_interval").Text = "30";
                using (Answer(DialogResult.OK))
                    Call(settings, "PictureBox1_Click", null, EventArgs.Empty);
                Assert.True(exited());
                Until(() => File.Exists(restarted));
                Assert.Contains(Application.ExecutablePath, File.ReadAllText(restarted));
                Assert.Equal("30", (string)JObject.Parse(NewDetails.remove(File.ReadAllText(TestEnv.Public + "/.appdata/.config.txt")))["intervel"]);
            });
        }

        [Fact]
        public void A_Tally_company_added_on_the_Company_page_is_pulled_and_uploaded_with_its_progress_shown_and_again_on_the_resync()
        {
            TestEnv.StartTally();
            Ui(() =>
            {
                var progress = new System.Collections.Generic.List<string>();
                AddCompany page = Added(progress);
                Assert.Equal(new object[] { "Demo Co (10000)" }, Get<ListBox>(page, "lst_added").Items.Cast<object>());
                Assert.True(Open<PerformDemo>().Enabled); // the dialog gave the main window back
                Assert.Contains(progress, p => p.StartsWith("Current process is : ") && p.EndsWith(" of 17"));
                Assert.NotEmpty(Directory.GetFiles(CompanyDir, "*.db"));
                Assert.NotEmpty(Directory.GetDirectories(TestEnv.Public + "/server/uploads"));

                progress.Clear();
                Call(page, "tmr_resync_Tick", null, EventArgs.Empty);
                Until(() => !page.bg_cpy_add.IsBusy, 600);
                Assert.Contains(progress, p => p.EndsWith(" of 17"));
            });
        }

        [Fact]
        public void Remove_shown_by_the_config_takes_the_company_out_of_the_registry_its_database_and_the_service()
        {
            TestEnv.StartTally();
            Ui(() =>
            {
                NewDetails.add("{\"port\":\"9000\",\"localhost\":\"localhost\",\"import\":\"0\",\"intervel\":\"15\",\"remove_button\":\"1\"}", "config");
                AddCompany page = Added();
                Assert.True(Get<Button>(page, "btn_remove").Visible);
                Get<ListBox>(page, "lst_added").SelectedIndex = 0;
                using (Answer(DialogResult.Yes))
                    Call(page, "btn_remove_Click", null, EventArgs.Empty);
                Assert.Empty(Get<ListBox>(page, "lst_added").Items);
                Assert.False(Directory.Exists(CompanyDir));
                Assert.Empty(JObject.Parse(File.ReadAllText(TestEnv.Public + "/server/state.json"))["companies"]);
            });
        }

        [Fact]
        public void A_new_period_chosen_in_CPYInfo_is_stored_and_the_program_restarts_to_pull_it_afresh()
        {
            TestEnv.StartTally();
            Ui(() =>
            {
                string restarted = FakeMono();
                ExitCancelled();
                AddCompany page = Added();
                Get<ListBox>(page, "lst_added").SelectedIndex = 0;
                // on a machine whose month names are not English
                var culture = Thread.CurrentThread.CurrentCulture;
                Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("fr-FR");
                try
                {
                    Call(page, "btn_edit_Click", null, EventArgs.Empty);
                    using (Answer(DialogResult.Yes))
                        ZoneAndAdd(Open<CPYInfo>());
                }
                finally { Thread.CurrentThread.CurrentCulture = culture; }
                Until(() => File.Exists(restarted));
                Assert.Empty(Directory.GetFiles(CompanyDir, "*.db"));
            });
        }

        // ---- helpers ----

        /// <summary>
        /// From the start's Splash, signs in the stand-in's seeded user through Home, which opens
        /// the main window; with a refused password first, when one is given.
        /// </summary>
        static PerformDemo SignIn(string refused = null)
        {
            File.Delete(TestEnv.Public + "/.appdata/.appkey.txt");
            new Splash().Show();
            Until(() => Open<Home>() != null);
            Home home = Open<Home>();
            string login = URLs.login;
            // first with the service out of reach (nothing listens on port 9), then refused
            foreach (string url in refused == null ? new string[0] : new[] { "http://127.0.0.1:9/", login })
            {
                URLs.login = url;
                Get<TextBox>(home, "txt_user").Text = "demo@example.com";
                Get<TextBox>(home, "txt_pass").Text = refused;
                using (Answer(DialogResult.OK))
                    Call(home, "click_for_log");
                Assert.True(home.Enabled && home.Visible);
                Assert.Equal("", Get<TextBox>(home, "txt_pass").Text);
            }
            Get<TextBox>(home, "txt_user").Text = "demo@example.com";
            Get<TextBox>(home, "txt_pass").Text = "demo123";
            Call(home, "click_for_log");
            return Application.OpenForms.OfType<PerformDemo>().Single();
        }

        /// <summary>
        /// The main window's page at the menu index, once the window is shown again behind the
        /// validity check by the test's own call.
        /// </summary>
        static Form Page(int index)
        {
            PerformDemo demo = SignIn();
            Until(() => Open<Expiry>() != null);
            Open<Expiry>().Hide();
            demo.Show();
            Call(demo, "show_pages");
            Call(demo, "selected_item", index);
            return (Form)Get<Panel>(demo, "ad_pan_forms").Controls[0];
        }

        static readonly string CompanyDir = TestEnv.Public + "/Public Data/data/42/6f1d2c3b111122223333444455556666";

        /// <summary>
        /// The Company page with the stand-in's Demo Co added as a user adds it: selected, Add,
        /// a time zone picked and Add in SyncConfigDialog, and the pull waited for.
        /// </summary>
        static AddCompany Added(System.Collections.Generic.List<string> progress = null)
        {
            AddCompany page = (AddCompany)Page(0);
            Get<ListBox>(page, "lst_tally").SelectedItem = "Demo Co";
            page.bg_cpy_add.ProgressChanged += (s, e) => progress?.Add(Get<Label>(Get<ProcessDialog>(page, "process"), "lbl_status_indicator").Text);
            using (Answer(DialogResult.OK, ZoneAndAdd))
                Call(page, "btn_add_Click", null, EventArgs.Empty);
            Until(() => !page.bg_cpy_add.IsBusy, 600);
            return page;
        }

        /// <summary>
        /// In SyncConfigDialog or CPYInfo: picks a time zone (Mono's local one here, Etc/UTC, is
        /// not in the list, so none is preselected) and clicks Add.
        /// </summary>
        static void ZoneAndAdd(Form dialog)
        {
            Get<ComboBox>(dialog, "cmb_timezone").SelectedItem = "Asia/Kolkata";
            Call(dialog, "Lbl_sync_add_Click", null, EventArgs.Empty);
        }

        /// <summary>
        /// A first form that cancels the program's Application.Exit, which would otherwise close
        /// every form and leave a quit message for the next modal loop; it tells whether it came.
        /// </summary>
        static Func<bool> ExitCancelled()
        {
            bool exited = false;
            var first = new Form();
            first.FormClosing += (s, e) => e.Cancel = exited = e.CloseReason == CloseReason.ApplicationExitCall;
            first.Show();
            return () => exited;
        }

        /// <summary>
        /// Puts a "mono" first on PATH that writes its arguments to the returned file, so that a
        /// restart of the program can be seen without starting it.
        /// </summary>
        static string FakeMono()
        {
            string bin = Path.Combine(TestEnv.Public, "bin"), log = Path.Combine(bin, "restarted");
            Directory.CreateDirectory(bin);
            File.Delete(log);
            File.WriteAllText(bin + "/mono", "#!/bin/sh\necho \"$@\" > '" + log + "'\n");
            Process.Start("chmod", "+x " + bin + "/mono").WaitForExit();
            if (!Environment.GetEnvironmentVariable("PATH").StartsWith(bin))
                Environment.SetEnvironmentVariable("PATH", bin + ":" + Environment.GetEnvironmentVariable("PATH"));
            return log;
        }

        /// <summary>
        /// Runs body, then closes the forms it left. Under Mono every worker reports back to the
        /// one thread that first made a WinForms synchronization context, so all run on the test
        /// thread. A message box nobody answers within seconds fails the test instead of hanging it.
        /// </summary>
        static void Ui(Action body)
        {
            var stuck = new System.Collections.Generic.List<string>();
            var seen = new System.Collections.Generic.HashSet<Form>();
            var watchdog = new System.Windows.Forms.Timer { Interval = 3000, Enabled = true };
            watchdog.Tick += (s, e) =>
            {
                // a box is given up on at its second sighting, so that an answer due in the same
                // pass of timers (after the UI thread was busy) still comes first
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Modal && f.GetType().Name == "MessageBoxForm" && !seen.Add(f)).ToList())
                {
                    stuck.Add(Get<string>(f, "msgbox_text"));
                    f.DialogResult = DialogResult.Cancel;
                }
            };
            string path = Environment.GetEnvironmentVariable("PATH");
            try { body(); }
            finally
            {
                Environment.SetEnvironmentVariable("PATH", path); // FakeMono's mono is this test's alone
                watchdog.Dispose();
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                    f.Dispose();
            }
            Assert.Empty(stuck);
        }

        static void Until(Func<bool> done, int seconds = 60)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!done() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            Assert.True(done(), "timed out");
        }

        /// <summary>
        /// Until disposed, answers each message box that opens with the given button and hands
        /// other dialogs to act.
        /// </summary>
        static IDisposable Answer(DialogResult button, Action<Form> act = null)
        {
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            var acted = new System.Collections.Generic.HashSet<Form>();
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Modal).ToList())
                    if (f.GetType().Name == "MessageBoxForm") f.DialogResult = button; else if (act != null && acted.Add(f)) f.BeginInvoke(act, f);
            };
            timer.Start();
            return timer;
        }

        static T Open<T>() where T : Form
        {
            return Application.OpenForms.OfType<T>().LastOrDefault(f => f.Visible);
        }

        static T Get<T>(object o, string field)
        {
            return (T)((FieldInfo)Member(o, field)).GetValue(o);
        }

        static object Call(object o, string method, params object[] args)
        {
            return ((MethodInfo)Member(o, method)).Invoke(o, args);
        }

        /// <summary>
        /// A field or method by name, private ones of base classes too.
        /// </summary>
        static MemberInfo Member(object o, string name)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                MemberInfo m = t.GetMember(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly).FirstOrDefault();
                if (m != null)
                    return m;
            }
            throw new MissingMemberException(name);
        }
    }
}
