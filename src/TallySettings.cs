/*
 * Shows a settings form that loads a host, a port, two sync intervals, an import method and an
 * optional flag from a JSON config file, lets the user edit them, and writes them back. On load,
 * setupPort reads the file, first writing defaults from config() if the file is missing. It fills
 * the fields and records the loaded interval texts and which interval boxes start enabled.
 * Clicking pictureBox1 runs validatePort, which calls updatePort only when every check passes.
 * updatePort compares the edits against the recorded state, sets the NewDetails flags, saves the
 * new JSON and restarts the program once the user confirms.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using MetroFramework.Forms;

namespace SolveVan
{
    public class TallySettings : MetroForm
    {
        /// <summary>
        /// Enabled state of the interval box at load; setupPort overwrites the true default, and
        /// updatePort compares it with the current state to detect a toggle.
        /// </summary>
        private bool csync_en = true;
        private bool msync_en = true;
        /// <summary>
        /// Set only inside setupPort's data block and read right after it; an empty box there means
        /// the interval starts disabled.
        /// </summary>
        private bool is_mob_empty;
        private bool is_sync_empty;
        /// <summary>
        /// Interval texts as loaded, so updatePort can tell whether the user changed them.
        /// </summary>
        private string s_inter = string.Empty;
        private string m_inter = string.Empty;
        /// <summary>
        /// Base folder for the config path parent + \.appdata\.config.txt, used by setupPort for
        /// both the existence check and the read.
        /// </summary>
        private string parent = string.Empty;
        public TallySettings()
        {
            InitializeComponent();
            parent = Environment.GetEnvironmentVariable("Public");
           
        }

        /// <summary>
        /// setupPort fills the fields before the focus handlers are attached.
        /// </summary>
        private void TallySettings_Load(object sender, EventArgs e)
        {
            setupPort();
            // Each field highlights its underline panel and label while focused and restores the
            // default colors when focus leaves.
            txt_host.GotFocus += new EventHandler(txt_host_got);
            txt_host.LostFocus += new EventHandler(txt_host_lost);
            txt_port.GotFocus += new EventHandler(txt_port_got);
            txt_port.LostFocus += new EventHandler(txt_port_lost);
            txt_interval.GotFocus += new EventHandler(txt_interval_got);
            txt_interval.LostFocus += new EventHandler(txt_interval_lost);
            txt_mob_sync.GotFocus += new EventHandler(txt_mob_sync_got);
            txt_mob_sync.LostFocus += new EventHandler(txt_mob_sync_lost);
        }

        /// <summary>
        /// Restores the shadow underline and the default label color; the other _lost handlers do
        /// the same for their own field.
        /// </summary>
        private void txt_mob_sync_lost(object sender, EventArgs e)
        {
            pan_mob_sync.BackColor = APPColors._mLetterShadow;
            lbl_con_msync.ForeColor = APPColors._mTextDefault;
        }

        private void txt_mob_sync_got(object sender, EventArgs e)
        {
            pan_mob_sync.BackColor = APPColors._mLGParrot;
            lbl_con_msync.ForeColor = APPColors._mLGParrot;
        }

        private void txt_interval_lost(object sender, EventArgs e)
        {
            pan_sync.BackColor = APPColors._mLetterShadow;
            lbl_con_sync.ForeColor = APPColors._mTextDefault;
        }

        private void txt_interval_got(object sender, EventArgs e)
        {
            pan_sync.BackColor = APPColors._mLGParrot;
            lbl_con_sync.ForeColor = APPColors._mLGParrot;
        }

        private void txt_port_lost(object sender, EventArgs e)
        {
            pan_port.BackColor = APPColors._mLetterShadow;
            lbl_con_port.ForeColor = APPColors._mTextDefault;
        }

        private void txt_port_got(object sender, EventArgs e)
        {
            pan_port.BackColor = APPColors._mLGParrot;
            lbl_con_port.ForeColor = APPColors._mLGParrot;
        }
        private void txt_host_lost(object sender, EventArgs e)
        {
            pan_host.BackColor = APPColors._mLetterShadow;
            lbl_con_host.ForeColor = APPColors._mTextDefault;
        }

        private void txt_host_got(object sender, EventArgs e)
        {
            pan_host.BackColor = APPColors._mLGParrot;
            lbl_con_host.ForeColor = APPColors._mLGParrot;
        }
        /// <summary>
        /// Loads the config into the form and sets the enabled state and icon of both interval
        /// boxes; the recorded fields it fills are what updatePort later diffs against.
        /// </summary>
        private void setupPort()
        {
            // A missing file is first created from config() under the key "config", so the read
            // below always has a file.
            if (!File.Exists(parent + @"\.appdata\.config.txt"))
            {
                // create file
                NewDetails.add(config(), "config");
            }
            // read from file and put into form
            // port , interval, localhost set
            JObject data = JObject.Parse(NewDetails.remove(File.ReadAllText(parent + @"\.appdata\.config.txt")));
            if (data != null) { 
            // Keys are read by their stored spellings; a missing intervel, localhost, port or
            // import key makes the indexer return null, and ToString then throws.
            txt_interval.Text = data["intervel"].ToString();
                s_inter = txt_interval.Text;
                // The mobile interval comes from NewDetails.mobSyncInterval, not from the file.
                txt_mob_sync.Text = NewDetails.mobSyncInterval;
                m_inter = txt_mob_sync.Text;
            txt_host.Text = data["localhost"].ToString();
            txt_port.Text = data["port"].ToString();
                // Import "0" selects Request; any other value selects the file option, whose radio
                // button the designer hides.
                if (data["import"].ToString() == "0")
                {
                    rad_conf_request.Checked = true;
                }
                else
                {
                    rad_conf_file.Checked = true;
                }
                // An absent optional key turns the toggle on, "0" turns it off and any other value
                // turns it on.
                if (data.Property("optional") != null)
                {
                    if (data["optional"].ToString() == "0")
                    {
                        tog_optional.Checked = false;
                    }
                    else
                    {
                        tog_optional.Checked = true;
                    }
                }
                else
                {
                    tog_optional.Checked = true;
                }

            is_mob_empty = txt_mob_sync.Text == "";
            is_sync_empty = txt_interval.Text == "";
        }
        // An empty mobile interval starts the box disabled with the pic_cond_msync icon; otherwise
        // the box is enabled and pic_cone_msync shows.
        if (is_mob_empty)
            {
               pic_cond_msync.Visible = true;
                pic_cone_msync.Visible = false;
                txt_mob_sync.Enabled = false;
            }
            else
            {
                pic_cond_msync.Visible = false;
                txt_mob_sync.Enabled = true;
                pic_cone_msync.Visible = true;
            }
        if (is_sync_empty)
        {
            pic_cond_sync.Visible = true;
            pic_cone_sync.Visible = false;
            txt_interval.Enabled = false;
        } else
        {
            pic_cond_sync.Visible = false;
            pic_cone_sync.Visible = true;
            txt_interval.Enabled = true;
        }
        // Snapshot of the starting enabled states, taken after both branches above have run.
        msync_en = (txt_mob_sync.Enabled);
        csync_en = (txt_interval.Enabled);
    }
        /// <summary>
        /// Checks host, then port, then the interval, then the mobile interval; the first failure
        /// clears and focuses that field and stops, and a disabled interval box is not checked at
        /// all.
        /// </summary>
        private void validatePort()
        {
            // for host check
            if (txt_host.Text == "")
            {
                txt_host.Text = "";
                txt_host.Focus();
                return;
            }
            // The port must be 1 to 6 characters; the KeyPress filter keeps typed input to digits.
            if (txt_port.Text == "" || (txt_port.Text.Length < 1 || txt_port.Text.Length > 6))
            {
                txt_port.Text = "";
                txt_port.Focus();
            }
            else
            {
                // Example: "10" parses to 10, which is below 15, so the box is cleared; "1440"
                // passes because both ends are allowed.
                if (txt_interval.Enabled)
                {
                    // The range is 15 to 1440 minutes, both ends allowed. Text that does not parse
                    // as an int, such as a value too long for it, counts as out of range.
                    if (txt_interval.Text == "" || parseInterval(txt_interval.Text) < 15 || parseInterval(txt_interval.Text) > 1440)
                    {
                        txt_interval.Text = "";
                        txt_interval.Focus();
                    }
                    else
                    {
                        if (txt_mob_sync.Enabled)
                        {
                            // The mobile range is 5 to 180 inclusive; for example "200" is cleared
                            // and focused.
                            if (txt_mob_sync.Text == "" || parseInterval(txt_mob_sync.Text) < 5 || parseInterval(txt_mob_sync.Text) > 180)
                            {
                                txt_mob_sync.Text = "";
                                txt_mob_sync.Focus();

                            }
                            else
                            {
                                updatePort();
                            }
                        }
                        else
                        {
                            updatePort();
                        }
                    }
                }
                else
                {
                    // With the interval box disabled, only the mobile interval decides whether
                    // updatePort runs.
                    if (txt_mob_sync.Enabled)
                    {
                        if (txt_mob_sync.Text == "" || parseInterval(txt_mob_sync.Text) < 5 || parseInterval(txt_mob_sync.Text) > 180)
                        {
                            txt_mob_sync.Text = "";
                            txt_mob_sync.Focus();

                        }
                        else
                        {
                            updatePort();
                        }
                    }
                    else
                    {
                        updatePort();
                    }
                }
            }
        }
        /// <summary>
        /// Returns -1 for empty or unparsable text, which is below both lower bounds, so such text
        /// always fails validation.
        /// </summary>
        private static int parseInterval(string text)
        {
            int value;
            return int.TryParse(text, out value) ? value : -1;
        }
        /// <summary>
        /// Publishes the new values and change flags on NewDetails, then saves the config and
        /// reports the result.
        /// </summary>
        private void updatePort()
        {
            NewDetails.syncInterval = txt_interval.Text;
            NewDetails.mobSyncInterval = txt_mob_sync.Text;
            // Example: loaded enabled and now disabled gives true because the state changed;
            // enabled at load and still enabled with 15 changed to 30 gives false; disabled both
            // times gives true only if the text differs from s_inter.
            NewDetails.c_interval = (!txt_interval.Enabled && csync_en == txt_interval.Enabled) ? (txt_interval.Text == s_inter) ? false : true : (csync_en == txt_interval.Enabled) ? false : true;
            // Set only by comparing text, whether or not the box's enabled state changed.
            NewDetails.m_interval = (txt_mob_sync.Text == m_inter) ? false : true;
            // A disabled box saves "" in its slot, so the next setupPort starts it disabled; the
            // file option saves import "1" and Request saves "0".
            if (NewDetails.add(JsonConvert.SerializeObject(new config_data(txt_port.Text, txt_host.Text, txt_interval.Enabled ? txt_interval.Text : "", rad_conf_file.Checked? "1": "0", tog_optional.Checked? "1": "0", txt_mob_sync.Enabled? txt_mob_sync.Text:"", NewDetails.notify_status ? "1" : "0")), "config"))
            {
                // The restart runs only after NewDetails.add reports success.
                if (MessageBox.Show("New details has been added successfully.", "Updated!", MessageBoxButtons.OK, MessageBoxIcon.Information) == DialogResult.OK)
                {
                    // The restart runs only after the user dismisses the success box with OK.
                    Program.restart();

                }
            }
            else
            {
                MessageBox.Show("Sorry, We cannot update new details at this point in time.", "Updated Failed!", MessageBoxButtons.OK, MessageBoxIcon.Error);

            }

        }
        /// <summary>
        /// Shows an AlertMessage with the two given texts without blocking the form.
        /// </summary>
        private void alert(string p1, string p2)
        {
            AlertMessage a = new AlertMessage(p1, p2);
            a.Show();
        }

        /// <summary>
        /// Lets control characters and digits through and discards every other key.
        /// </summary>
        private void pf_txt_set_port_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar))
            {
                e.Handled = true;
            }
        }
        private void pf_txt_set_port_TextChanged(object sender, EventArgs e) { }
        private void pf_txt_set_sync_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Defaults written when no config file exists: port 9000, host localhost and interval 15.
        /// </summary>
        private string config()
        {
            return JsonConvert.SerializeObject(new config_data("9000", "localhost", "15","5", "0", "0"));
        }

        /// <summary>
        /// Both icons sit at the same spot, so swapping their visibility acts as a check box; this
        /// one disables the interval box.
        /// </summary>
        private void Pic_cone_sync_Click(object sender, EventArgs e)
        {
            txt_interval.Enabled = false;
            pic_cond_sync.Visible = true;
            pic_cone_sync.Visible = false;
        }

        private void Pic_cone_msync_Click(object sender, EventArgs e)
        {
            txt_mob_sync.Enabled = false;
            pic_cond_msync.Visible = true;
            pic_cone_msync.Visible = false;
        }

        /// <summary>
        /// Re-enables the interval box and focuses it so the user can type at once.
        /// </summary>
        private void Pic_cond_sync_Click(object sender, EventArgs e)
        {
            txt_interval.Enabled = true;
            pic_cond_sync.Visible = false;
            pic_cone_sync.Visible = true;
            txt_interval.Focus();
        }

        /// <summary>
        /// Only digits and backspace (char 8) pass; text that gets past this filter is still
        /// rejected by parseInterval during validation.
        /// </summary>
        private void txt_interval_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!char.IsDigit(e.KeyChar) && e.KeyChar != (char)8)
            {
                e.Handled = true;
            }
        }

        private void txt_mob_sync_TextChanged(object sender, EventArgs e)
        {

        }

        private void txt_port_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!char.IsDigit(e.KeyChar) && e.KeyChar != (char)8)
            {
                e.Handled = true;
            }
        }

        private void txt_mob_sync_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!char.IsDigit(e.KeyChar) && e.KeyChar != (char)8)
            {
                e.Handled = true;
            }
        }

        private void txt_host_KeyPress(object sender, KeyPressEventArgs e)
        {

        }

        private void panel1_Paint(object sender, PaintEventArgs e)
        {
           
        }

        private void Pic_cond_msync_Click(object sender, EventArgs e)
        {
            txt_mob_sync.Enabled = true;
            pic_cond_msync.Visible = false;
            pic_cone_msync.Visible = true;
            txt_mob_sync.Focus();
        }

        /// <summary>
        /// Sets the toggle text to "Done" on every change, both on and off.
        /// </summary>
        private void MetroToggle1_CheckedChanged(object sender, EventArgs e)
        {
            tog_optional.Text = "Done";
        }

        /// <summary>
        /// The save button: runs validation, which saves only when every check passes.
        /// </summary>
        private void PictureBox1_Click(object sender, EventArgs e)
        {
            validatePort();
        }

        /// <summary>
        /// Disposes the designer component container along with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Windows Form Designer generated code
        /// <summary>
        /// Builds the controls; the "Demo" texts are replaced by setupPort, and the file-import
        /// radio button starts hidden.
        /// </summary>
        private void InitializeComponent()
        {
            this.tal_set_pan_cont = new MetroFramework.Controls.MetroPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.rad_conf_file = new MetroFramework.Controls.MetroRadioButton();
            this.lbl_con_optional = new System.Windows.Forms.Label();
            this.rad_conf_request = new MetroFramework.Controls.MetroRadioButton();
            this.lbl_con_import = new System.Windows.Forms.Label();
            this.tog_optional = new MetroFramework.Controls.MetroToggle();
            this.pic_cond_msync = new System.Windows.Forms.PictureBox();
            this.pic_cone_msync = new System.Windows.Forms.PictureBox();
            this.pic_cone_sync = new System.Windows.Forms.PictureBox();
            this.pic_cond_sync = new System.Windows.Forms.PictureBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.pf_lbl_tally_config = new MetroFramework.Controls.MetroLabel();
            this.txt_mob_sync = new System.Windows.Forms.TextBox();
            this.pan_mob_sync = new System.Windows.Forms.Panel();
            this.lbl_con_msync = new MetroFramework.Controls.MetroLabel();
            this.txt_interval = new System.Windows.Forms.TextBox();
            this.pan_sync = new System.Windows.Forms.Panel();
            this.txt_port = new System.Windows.Forms.TextBox();
            this.pan_port = new System.Windows.Forms.Panel();
            this.txt_host = new System.Windows.Forms.TextBox();
            this.pan_host = new System.Windows.Forms.Panel();
            this.lbl_con_port = new MetroFramework.Controls.MetroLabel();
            this.lbl_con_sync = new MetroFramework.Controls.MetroLabel();
            this.lbl_con_host = new MetroFramework.Controls.MetroLabel();
            this.tal_set_pan_cont.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pic_cond_msync)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic_cone_msync)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic_cone_sync)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic_cond_sync)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // tal_set_pan_cont
            // 
            this.tal_set_pan_cont.Controls.Add(this.panel1);
            this.tal_set_pan_cont.HorizontalScrollbarBarColor = true;
            this.tal_set_pan_cont.HorizontalScrollbarHighlightOnWheel = false;
            this.tal_set_pan_cont.HorizontalScrollbarSize = 10;
            this.tal_set_pan_cont.Location = new System.Drawing.Point(-1, -1);
            this.tal_set_pan_cont.Name = "tal_set_pan_cont";
            this.tal_set_pan_cont.Size = new System.Drawing.Size(722, 494);
            this.tal_set_pan_cont.TabIndex = 0;
            this.tal_set_pan_cont.UseCustomBackColor = true;
            this.tal_set_pan_cont.UseCustomForeColor = true;
            this.tal_set_pan_cont.UseStyleColors = true;
            this.tal_set_pan_cont.VerticalScrollbarBarColor = true;
            this.tal_set_pan_cont.VerticalScrollbarHighlightOnWheel = false;
            this.tal_set_pan_cont.VerticalScrollbarSize = 10;
            // 
            // panel1
            // 
            this.panel1.AutoScroll = true;
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.rad_conf_file);
            this.panel1.Controls.Add(this.lbl_con_optional);
            this.panel1.Controls.Add(this.rad_conf_request);
            this.panel1.Controls.Add(this.lbl_con_import);
            this.panel1.Controls.Add(this.tog_optional);
            this.panel1.Controls.Add(this.pic_cond_msync);
            this.panel1.Controls.Add(this.pic_cone_msync);
            this.panel1.Controls.Add(this.pic_cone_sync);
            this.panel1.Controls.Add(this.pic_cond_sync);
            this.panel1.Controls.Add(this.pictureBox1);
            this.panel1.Controls.Add(this.pf_lbl_tally_config);
            this.panel1.Controls.Add(this.txt_mob_sync);
            this.panel1.Controls.Add(this.pan_mob_sync);
            this.panel1.Controls.Add(this.lbl_con_msync);
            this.panel1.Controls.Add(this.txt_interval);
            this.panel1.Controls.Add(this.pan_sync);
            this.panel1.Controls.Add(this.txt_port);
            this.panel1.Controls.Add(this.pan_port);
            this.panel1.Controls.Add(this.txt_host);
            this.panel1.Controls.Add(this.pan_host);
            this.panel1.Controls.Add(this.lbl_con_port);
            this.panel1.Controls.Add(this.lbl_con_sync);
            this.panel1.Controls.Add(this.lbl_con_host);
            this.panel1.Location = new System.Drawing.Point(0, 1);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(654, 478);
            this.panel1.TabIndex = 16;
            this.panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.panel1_Paint);
            // 
            // rad_conf_file
            // 
            this.rad_conf_file.AutoSize = true;
            this.rad_conf_file.FontSize = MetroFramework.MetroCheckBoxSize.Medium;
            this.rad_conf_file.Location = new System.Drawing.Point(418, 247);
            this.rad_conf_file.Name = "rad_conf_file";
            this.rad_conf_file.Size = new System.Drawing.Size(77, 19);
            this.rad_conf_file.TabIndex = 122;
            this.rad_conf_file.Text = "XML File";
            this.rad_conf_file.UseSelectable = true;
            this.rad_conf_file.Visible = false;
            // 
            // lbl_con_optional
            // 
            this.lbl_con_optional.AutoSize = true;
            this.lbl_con_optional.Font = new System.Drawing.Font("Segoe UI Semibold", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_con_optional.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(49)))), ((int)(((byte)(49)))), ((int)(((byte)(58)))));
            this.lbl_con_optional.Location = new System.Drawing.Point(45, 290);
            this.lbl_con_optional.Name = "lbl_con_optional";
            this.lbl_con_optional.Size = new System.Drawing.Size(136, 20);
            this.lbl_con_optional.TabIndex = 121;
            this.lbl_con_optional.Text = "Import as Optional";
            // 
            // rad_conf_request
            // 
            this.rad_conf_request.AutoSize = true;
            this.rad_conf_request.FontSize = MetroFramework.MetroCheckBoxSize.Medium;
            this.rad_conf_request.Location = new System.Drawing.Point(518, 247);
            this.rad_conf_request.Name = "rad_conf_request";
            this.rad_conf_request.Size = new System.Drawing.Size(74, 19);
            this.rad_conf_request.TabIndex = 120;
            this.rad_conf_request.Text = "Request";
            this.rad_conf_request.UseSelectable = true;
            // 
            // lbl_con_import
            // 
            this.lbl_con_import.AutoSize = true;
            this.lbl_con_import.Font = new System.Drawing.Font("Segoe UI Semibold", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_con_import.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(49)))), ((int)(((byte)(49)))), ((int)(((byte)(58)))));
            this.lbl_con_import.Location = new System.Drawing.Point(45, 246);
            this.lbl_con_import.Name = "lbl_con_import";
            this.lbl_con_import.Size = new System.Drawing.Size(206, 20);
            this.lbl_con_import.TabIndex = 118;
            this.lbl_con_import.Text = "Mobile Entry Import Method";
            // 
            // tog_optional
            // 
            this.tog_optional.AutoSize = true;
            this.tog_optional.Location = new System.Drawing.Point(511, 290);
            this.tog_optional.Name = "tog_optional";
            this.tog_optional.Size = new System.Drawing.Size(80, 17);
            this.tog_optional.TabIndex = 117;
            this.tog_optional.Text = "Off";
            this.tog_optional.UseSelectable = true;
            // 
            // pic_cond_msync
            // 
            this.pic_cond_msync.Image = global::SolveVan.Properties.Resources.app_check_unnotify;
            this.pic_cond_msync.Location = new System.Drawing.Point(598, 200);
            this.pic_cond_msync.Name = "pic_cond_msync";
            this.pic_cond_msync.Size = new System.Drawing.Size(15, 15);
            this.pic_cond_msync.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pic_cond_msync.TabIndex = 116;
            this.pic_cond_msync.TabStop = false;
            this.pic_cond_msync.Click += new System.EventHandler(this.Pic_cond_msync_Click);
            // 
            // pic_cone_msync
            // 
            this.pic_cone_msync.Image = global::SolveVan.Properties.Resources.app_check_notify;
            this.pic_cone_msync.Location = new System.Drawing.Point(598, 200);
            this.pic_cone_msync.Name = "pic_cone_msync";
            this.pic_cone_msync.Size = new System.Drawing.Size(15, 15);
            this.pic_cone_msync.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pic_cone_msync.TabIndex = 115;
            this.pic_cone_msync.TabStop = false;
            this.pic_cone_msync.Click += new System.EventHandler(this.Pic_cone_msync_Click);
            // 
            // pic_cone_sync
            // 
            this.pic_cone_sync.Image = global::SolveVan.Properties.Resources.app_check_notify;
            this.pic_cone_sync.Location = new System.Drawing.Point(305, 201);
            this.pic_cone_sync.Name = "pic_cone_sync";
            this.pic_cone_sync.Size = new System.Drawing.Size(15, 15);
            this.pic_cone_sync.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pic_cone_sync.TabIndex = 114;
            this.pic_cone_sync.TabStop = false;
            this.pic_cone_sync.Click += new System.EventHandler(this.Pic_cone_sync_Click);
            // 
            // pic_cond_sync
            // 
            this.pic_cond_sync.Image = global::SolveVan.Properties.Resources.app_check_unnotify;
            this.pic_cond_sync.Location = new System.Drawing.Point(305, 201);
            this.pic_cond_sync.Name = "pic_cond_sync";
            this.pic_cond_sync.Size = new System.Drawing.Size(15, 15);
            this.pic_cond_sync.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pic_cond_sync.TabIndex = 113;
            this.pic_cond_sync.TabStop = false;
            this.pic_cond_sync.Click += new System.EventHandler(this.Pic_cond_sync_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox1.Image = global::SolveVan.Properties.Resources.app_fab;
            this.pictureBox1.Location = new System.Drawing.Point(511, 342);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Padding = new System.Windows.Forms.Padding(10);
            this.pictureBox1.Size = new System.Drawing.Size(80, 58);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 102;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Click += new System.EventHandler(this.PictureBox1_Click);
            // 
            // pf_lbl_tally_config
            // 
            this.pf_lbl_tally_config.AutoSize = true;
            this.pf_lbl_tally_config.FontSize = MetroFramework.MetroLabelSize.Tall;
            this.pf_lbl_tally_config.FontWeight = MetroFramework.MetroLabelWeight.Bold;
            this.pf_lbl_tally_config.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(49)))), ((int)(((byte)(49)))), ((int)(((byte)(58)))));
            this.pf_lbl_tally_config.Location = new System.Drawing.Point(24, 23);
            this.pf_lbl_tally_config.Name = "pf_lbl_tally_config";
            this.pf_lbl_tally_config.Size = new System.Drawing.Size(174, 25);
            this.pf_lbl_tally_config.TabIndex = 101;
            this.pf_lbl_tally_config.Text = "Tally Configuration";
            this.pf_lbl_tally_config.UseCustomBackColor = true;
            this.pf_lbl_tally_config.UseCustomForeColor = true;
            this.pf_lbl_tally_config.UseStyleColors = true;
            // 
            // txt_mob_sync
            // 
            this.txt_mob_sync.BackColor = System.Drawing.Color.White;
            this.txt_mob_sync.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txt_mob_sync.Font = new System.Drawing.Font("Segoe UI Semibold", 11.25F, System.Drawing.FontStyle.Bold);
            this.txt_mob_sync.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(49)))), ((int)(((byte)(49)))), ((int)(((byte)(58)))));
            this.txt_mob_sync.Location = new System.Drawing.Point(342, 190);
            this.txt_mob_sync.Name = "txt_mob_sync";
            this.txt_mob_sync.Size = new System.Drawing.Size(250, 20);
            this.txt_mob_sync.TabIndex = 94;
            this.txt_mob_sync.Text = "Demo";
            this.txt_mob_sync.TextChanged += new System.EventHandler(this.txt_mob_sync_TextChanged);
            this.txt_mob_sync.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txt_mob_sync_KeyPress);
            // 
            // pan_mob_sync
            // 
            this.pan_mob_sync.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(170)))), ((int)(((byte)(170)))), ((int)(((byte)(170)))));
            this.pan_mob_sync.Location = new System.Drawing.Point(342, 214);
            this.pan_mob_sync.Name = "pan_mob_sync";
            this.pan_mob_sync.Size = new System.Drawing.Size(250, 2);
            this.pan_mob_sync.TabIndex = 98;
            // 
            // lbl_con_msync
            // 
            this.lbl_con_msync.AutoSize = true;
            this.lbl_con_msync.FontSize = MetroFramework.MetroLabelSize.Small;
            this.lbl_con_msync.FontWeight = MetroFramework.MetroLabelWeight.Regular;
            this.lbl_con_msync.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(165)))), ((int)(((byte)(165)))), ((int)(((byte)(165)))));
            this.lbl_con_msync.Location = new System.Drawing.Point(339, 170);
            this.lbl_con_msync.Name = "lbl_con_msync";
            this.lbl_con_msync.Size = new System.Drawing.Size(155, 15);
            this.lbl_con_msync.TabIndex = 97;
            this.lbl_con_msync.Text = "BFM Sync Intervel (Minutes)";
            this.lbl_con_msync.UseCustomBackColor = true;
            this.lbl_con_msync.UseCustomForeColor = true;
            this.lbl_con_msync.UseStyleColors = true;
            // 
            // txt_interval
            // 
            this.txt_interval.BackColor = System.Drawing.Color.White;
            this.txt_interval.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txt_interval.Font = new System.Drawing.Font("Segoe UI Semibold", 11.25F, System.Drawing.FontStyle.Bold);
            this.txt_interval.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(49)))), ((int)(((byte)(49)))), ((int)(((byte)(58)))));
            this.txt_interval.Location = new System.Drawing.Point(49, 190);
            this.txt_interval.Name = "txt_interval";
            this.txt_interval.Size = new System.Drawing.Size(250, 20);
            this.txt_interval.TabIndex = 93;
            this.txt_interval.Text = "Demo";
            this.txt_interval.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txt_interval_KeyPress);
            // 
            // pan_sync
            // 
            this.pan_sync.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(170)))), ((int)(((byte)(170)))), ((int)(((byte)(170)))));
            this.pan_sync.Location = new System.Drawing.Point(49, 214);
            this.pan_sync.Name = "pan_sync";
            this.pan_sync.Size = new System.Drawing.Size(250, 2);
            this.pan_sync.TabIndex = 92;
            // 
            // txt_port
            // 
            this.txt_port.BackColor = System.Drawing.Color.White;
            this.txt_port.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txt_port.Font = new System.Drawing.Font("Segoe UI Semibold", 11.25F, System.Drawing.FontStyle.Bold);
            this.txt_port.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(49)))), ((int)(((byte)(49)))), ((int)(((byte)(58)))));
            this.txt_port.Location = new System.Drawing.Point(342, 118);
            this.txt_port.Name = "txt_port";
            this.txt_port.Size = new System.Drawing.Size(250, 20);
            this.txt_port.TabIndex = 91;
            this.txt_port.Text = "Demo";
            this.txt_port.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txt_port_KeyPress);
            // 
            // pan_port
            // 
            this.pan_port.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(170)))), ((int)(((byte)(170)))), ((int)(((byte)(170)))));
            this.pan_port.Location = new System.Drawing.Point(342, 142);
            this.pan_port.Name = "pan_port";
            this.pan_port.Size = new System.Drawing.Size(250, 2);
            this.pan_port.TabIndex = 90;
            // 
            // txt_host
            // 
            this.txt_host.BackColor = System.Drawing.Color.White;
            this.txt_host.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txt_host.Font = new System.Drawing.Font("Segoe UI Semibold", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txt_host.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(49)))), ((int)(((byte)(49)))), ((int)(((byte)(58)))));
            this.txt_host.Location = new System.Drawing.Point(49, 118);
            this.txt_host.Name = "txt_host";
            this.txt_host.Size = new System.Drawing.Size(250, 20);
            this.txt_host.TabIndex = 89;
            this.txt_host.Text = "Demo";
            this.txt_host.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txt_host_KeyPress);
            // 
            // pan_host
            // 
            this.pan_host.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(165)))), ((int)(((byte)(165)))), ((int)(((byte)(165)))));
            this.pan_host.Location = new System.Drawing.Point(49, 142);
            this.pan_host.Name = "pan_host";
            this.pan_host.Size = new System.Drawing.Size(250, 2);
            this.pan_host.TabIndex = 88;
            // 
            // lbl_con_port
            // 
            this.lbl_con_port.AutoSize = true;
            this.lbl_con_port.BackColor = System.Drawing.Color.Transparent;
            this.lbl_con_port.FontSize = MetroFramework.MetroLabelSize.Small;
            this.lbl_con_port.FontWeight = MetroFramework.MetroLabelWeight.Regular;
            this.lbl_con_port.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(165)))), ((int)(((byte)(165)))), ((int)(((byte)(165)))));
            this.lbl_con_port.Location = new System.Drawing.Point(339, 99);
            this.lbl_con_port.Name = "lbl_con_port";
            this.lbl_con_port.Size = new System.Drawing.Size(76, 15);
            this.lbl_con_port.TabIndex = 83;
            this.lbl_con_port.Text = "Port Number";
            this.lbl_con_port.UseCustomBackColor = true;
            this.lbl_con_port.UseCustomForeColor = true;
            this.lbl_con_port.UseStyleColors = true;
            // 
            // lbl_con_sync
            // 
            this.lbl_con_sync.AutoSize = true;
            this.lbl_con_sync.FontSize = MetroFramework.MetroLabelSize.Small;
            this.lbl_con_sync.FontWeight = MetroFramework.MetroLabelWeight.Regular;
            this.lbl_con_sync.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(165)))), ((int)(((byte)(165)))), ((int)(((byte)(165)))));
            this.lbl_con_sync.Location = new System.Drawing.Point(46, 170);
            this.lbl_con_sync.Name = "lbl_con_sync";
            this.lbl_con_sync.Size = new System.Drawing.Size(128, 15);
            this.lbl_con_sync.TabIndex = 82;
            this.lbl_con_sync.Text = "Sync Intervel (Minutes)";
            this.lbl_con_sync.UseCustomBackColor = true;
            this.lbl_con_sync.UseCustomForeColor = true;
            this.lbl_con_sync.UseStyleColors = true;
            // 
            // lbl_con_host
            // 
            this.lbl_con_host.AutoSize = true;
            this.lbl_con_host.FontSize = MetroFramework.MetroLabelSize.Small;
            this.lbl_con_host.FontWeight = MetroFramework.MetroLabelWeight.Regular;
            this.lbl_con_host.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(165)))), ((int)(((byte)(165)))), ((int)(((byte)(165)))));
            this.lbl_con_host.Location = new System.Drawing.Point(46, 99);
            this.lbl_con_host.Name = "lbl_con_host";
            this.lbl_con_host.Size = new System.Drawing.Size(58, 15);
            this.lbl_con_host.TabIndex = 81;
            this.lbl_con_host.Text = "Localhost";
            this.lbl_con_host.UseCustomBackColor = true;
            this.lbl_con_host.UseCustomForeColor = true;
            this.lbl_con_host.UseStyleColors = true;
            // 
            // TallySettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(653, 479);
            this.Controls.Add(this.tal_set_pan_cont);
            this.Movable = false;
            this.Name = "TallySettings";
            this.Resizable = false;
            this.ShadowType = MetroFramework.Forms.MetroFormShadowType.None;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "SolveVan";
            this.Load += new System.EventHandler(this.TallySettings_Load);
            this.tal_set_pan_cont.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pic_cond_msync)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic_cone_msync)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic_cone_sync)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic_cond_sync)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Container for designer components, disposed in Dispose when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private MetroFramework.Controls.MetroPanel tal_set_pan_cont;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.PictureBox pictureBox1;
        private MetroFramework.Controls.MetroLabel pf_lbl_tally_config;
        private System.Windows.Forms.TextBox txt_mob_sync;
        private System.Windows.Forms.Panel pan_mob_sync;
        private MetroFramework.Controls.MetroLabel lbl_con_msync;
        private System.Windows.Forms.TextBox txt_interval;
        private System.Windows.Forms.Panel pan_sync;
        private System.Windows.Forms.TextBox txt_port;
        private System.Windows.Forms.Panel pan_port;
        private System.Windows.Forms.TextBox txt_host;
        private System.Windows.Forms.Panel pan_host;
        private MetroFramework.Controls.MetroLabel lbl_con_port;
        private MetroFramework.Controls.MetroLabel lbl_con_sync;
        private MetroFramework.Controls.MetroLabel lbl_con_host;
        private System.Windows.Forms.PictureBox pic_cond_sync;
        private System.Windows.Forms.PictureBox pic_cone_sync;
        private System.Windows.Forms.PictureBox pic_cone_msync;
        private System.Windows.Forms.PictureBox pic_cond_msync;
        private MetroFramework.Controls.MetroToggle tog_optional;
        private System.Windows.Forms.Label lbl_con_import;
        private MetroFramework.Controls.MetroRadioButton rad_conf_request;
        private System.Windows.Forms.Label lbl_con_optional;
        private MetroFramework.Controls.MetroRadioButton rad_conf_file;
    }
}
