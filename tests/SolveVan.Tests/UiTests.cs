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
    /// The windows' jobs under Mono, driven through their own handlers on an STA thread, with the
    /// message boxes they open answered as a user would.
    /// </summary>
    public class UiTests
    {
        public UiTests() { TestEnv.StartServer(); }

        // ---- the jobs ----

        [Fact]
        public void Sign_in_opens_the_main_window_and_the_ended_validity_puts_Expiry_over_it()
        {
            Ui(() =>
            {
                PerformDemo demo = SignIn();
                Until(() => Open<Expiry>() != null);
                Assert.False(demo.Visible);
                Assert.True(File.Exists(TestEnv.Public + "/.appdata/.appkey.txt"));
            });
        }

        [Fact]
        public void Menu_entries_host_their_pages_in_the_main_window()
        {
            Ui(() =>
            {
                PerformDemo demo = SignIn();
                Until(() => Open<Expiry>() != null);
                // Behind the validity check: the test itself shows the window again.
                Open<Expiry>().Hide();
                demo.Show();
                Panel pages = Get<Panel>(demo, "ad_pan_forms");
                Type[] expected = { typeof(AddCompany), typeof(TallySettings), typeof(MobileSync) };
                for (int i = 0; i < expected.Length; i++)
                {
                    Call(demo, "selected_item", i);
                    Assert.IsType(expected[i], pages.Controls.Cast<Control>().Single());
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
                Answer(DialogResult.Yes);
                Call(wizard, "btn_copy_Click", null, EventArgs.Empty);
                Call(wizard, "btn_next_Click", null, EventArgs.Empty);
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
                var settings = new TallySettings();
                settings.Show();
                Get<TextBox>(settings, "txt_interval").Text = "30";
                Answer(DialogResult.OK);
                Call(settings, "PictureBox1_Click", null, EventArgs.Empty);
                Until(() => File.Exists(restarted));
                Assert.Contains(Application.ExecutablePath, File.ReadAllText(restarted));
                Assert.Equal("30", (string)JObject.Parse(NewDetails.remove(File.ReadAllText(TestEnv.Public + "/.appdata/.config.txt")))["intervel"]);
            });
        }

        // ---- helpers ----

        /// <summary>
        /// From the start's Splash, signs in the stand-in's seeded user through Home, which opens
        /// the main window.
        /// </summary>
        static PerformDemo SignIn()
        {
            File.Delete(TestEnv.Public + "/.appdata/.appkey.txt");
            new Splash().Show();
            Until(() => Open<Home>() != null);
            Home home = Open<Home>();
            Get<TextBox>(home, "txt_user").Text = "demo@example.com";
            Get<TextBox>(home, "txt_pass").Text = "demo123";
            Call(home, "click_for_log");
            return Application.OpenForms.OfType<PerformDemo>().Single();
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
        /// thread.
        /// </summary>
        static void Ui(Action body)
        {
            Console.WriteLine("thread " + Thread.CurrentThread.ManagedThreadId + " " + Thread.CurrentThread.GetApartmentState());
            try { body(); }
            finally
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                    f.Dispose();
            }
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
        /// Answers each message box that opens with the given button.
        /// </summary>
        static void Answer(DialogResult button)
        {
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.GetType().Name == "MessageBoxForm").ToList())
                    f.DialogResult = button;
            };
            timer.Start();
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
