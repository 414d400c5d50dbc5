using System;
using System.ComponentModel;
using System.Drawing;
using System.Net;
using System.Net.Security;
using System.Net.NetworkInformation;
using System.Security.Cryptography.X509Certificates;
using System.IO;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using MetroFramework.Forms;
using System.Globalization;

namespace SolveVan
{
    public class Expiry : MetroForm
    {
        // store values
        PerformDemo _mDemo;    

        private System.ComponentModel.IContainer components;
        private Panel pan_expiry;
        private Panel pan_main_bg;
        private Label label1;
        private Label label2;
        private MetroFramework.Controls.MetroButton btn_okay;
        private MetroFramework.Controls.MetroButton btn_valid;
        private PictureBox pictureBox1;
        private PictureBox pictureBox2;
        private BackgroundWorker bg_vty;

        public Expiry(PerformDemo _mDemo)
        {
            InitializeComponent();
            this._mDemo = _mDemo;
        }

        private void Expiry_Load(object sender, EventArgs e)
        {
            this._mDemo.Hide();
        }

        private void btn_okay_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }

        internal static string check_validity()
        {
            var p = new { rtok = NewDetails.setRandomToken(10), mapi = NewDetails._mapi_key, atok = NewDetails.admin_access() };

            string json = go_to_server(URLs.check_validity, JsonConvert.SerializeObject(p));
            if (json != null)
            {
                if (json.StartsWith("{"))
                {
                    JObject _jp = JObject.Parse(json);

                    return _jp.ToString();
                }
                else
                {
                    return "0";
                }
            }

            return "0";
        }

        internal static string go_to_server(string url, string parse_me)
        {
            try
            {
                ServicePointManager.Expect100Continue = true;
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.ContentType = "application/json";
                request.Method = "POST";

                using (StreamWriter sw = new StreamWriter(request.GetRequestStream()))
                {
                    sw.Write(parse_me);
                    sw.Flush();
                    sw.Close();
                }

                string responseData = String.Empty;

                using (StreamReader sr = new StreamReader(((HttpWebResponse)request.GetResponse()).GetResponseStream()))
                {
                    responseData = sr.ReadToEnd().ToString();
                }

                return responseData;
            }
            catch (WebException e)
            {
                AppError.error("ERROR AT CHECKING VALIDITY PERIOD OF USER " + e.Message, "Checking validity");
                return e.ToString();
            }
        }

        private void pictureBox1_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }

        private void pictureBox2_Click(object sender, EventArgs e)
        {
            this.WindowState = FormWindowState.Minimized;
        }

        private void bg_vty_DoWork(object sender, DoWorkEventArgs e)
        {
            e.Result = check_validity();
        }

        private void bg_vty_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            btn_valid.Text = "Check validity";

            if (!(e.Cancelled))
            {
                if (e.Result != null)
                {
                    string jsonstr = e.Result.ToString();

                    // check for "v" -> verification input control..
                    if (jsonstr != "0")
                    {
                        JObject supdate = JObject.Parse(jsonstr);

                        if (supdate["status"].ToString() == "1" && supdate.Property("date") != null)
                        {

                            DateTime exp = DateTime.ParseExact(supdate["date"].ToString(), "yyyy-MM-dd", CultureInfo.InvariantCulture);

                            DateTime current = DateTime.ParseExact(DateTime.Now.ToString("yyyy-MM-dd"), "yyyy-MM-dd", CultureInfo.InvariantCulture);

                            if (exp.CompareTo(current) > 0)
                            {
                                MessageBox.Show("Your validity period is extended to " + exp.ToString("dd MMM yyyy"), "SolveVan", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                Splash spl = new Splash();
                                spl.Show();
                                this.Hide();
                            }
                            else
                            {
                                MessageBox.Show("We are sorry to say that still your validity period is expired.", "Elnorix", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }

                           
                        }
                        else
                        {
                            MessageBox.Show("Unable to get your validity period.", "Elnorix", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                    else
                    {
                        MessageBox.Show("Unable to get your validity period.", "Elnorix", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                else
                {
                    MessageBox.Show("Unable to get your validity period.", "Elnorix", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

            }
            else
            {
                MessageBox.Show("Unable to get your validity period.", "Elnorix", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btn_valid_Click(object sender, EventArgs e)
        {
            // will start the work if the network is available.
            if (NetworkInterface.GetIsNetworkAvailable())
            {
                if (!bg_vty.IsBusy)
                {
                    btn_valid.Text = "Checking for validity...";
                    // checking the validity
                    bg_vty.RunWorkerAsync();
                }
            }
            else
            {
                MessageBox.Show("Cannot check your validity period at offline.", "Elnorix", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Expiry));
            this.pan_expiry = new System.Windows.Forms.Panel();
            this.pan_main_bg = new System.Windows.Forms.Panel();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.btn_valid = new MetroFramework.Controls.MetroButton();
            this.btn_okay = new MetroFramework.Controls.MetroButton();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.bg_vty = new System.ComponentModel.BackgroundWorker();
            this.pan_expiry.SuspendLayout();
            this.pan_main_bg.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // pan_expiry
            // 
            this.pan_expiry.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(49)))), ((int)(((byte)(49)))), ((int)(((byte)(58)))));
            this.pan_expiry.Controls.Add(this.pan_main_bg);
            this.pan_expiry.Location = new System.Drawing.Point(-5, -2);
            this.pan_expiry.Name = "pan_expiry";
            this.pan_expiry.Size = new System.Drawing.Size(469, 230);
            this.pan_expiry.TabIndex = 0;
            // 
            // pan_main_bg
            // 
            this.pan_main_bg.BackColor = System.Drawing.Color.White;
            this.pan_main_bg.Controls.Add(this.pictureBox2);
            this.pan_main_bg.Controls.Add(this.pictureBox1);
            this.pan_main_bg.Controls.Add(this.btn_valid);
            this.pan_main_bg.Controls.Add(this.btn_okay);
            this.pan_main_bg.Controls.Add(this.label2);
            this.pan_main_bg.Controls.Add(this.label1);
            this.pan_main_bg.Location = new System.Drawing.Point(3, 7);
            this.pan_main_bg.Name = "pan_main_bg";
            this.pan_main_bg.Size = new System.Drawing.Size(469, 230);
            this.pan_main_bg.TabIndex = 1;
            // 
            // pictureBox2
            // 
            this.pictureBox2.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox2.Image = global::SolveVan.Properties.Resources.inus__1_;
            this.pictureBox2.Location = new System.Drawing.Point(403, 9);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(17, 17);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox2.TabIndex = 5;
            this.pictureBox2.TabStop = false;
            this.pictureBox2.Click += new System.EventHandler(this.pictureBox2_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox1.Image = global::SolveVan.Properties.Resources.close_primary;
            this.pictureBox1.Location = new System.Drawing.Point(435, 9);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(17, 17);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 4;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Click += new System.EventHandler(this.pictureBox1_Click);
            // 
            // btn_valid
            // 
            this.btn_valid.FontWeight = MetroFramework.MetroButtonWeight.Regular;
            this.btn_valid.Location = new System.Drawing.Point(177, 166);
            this.btn_valid.Name = "btn_valid";
            this.btn_valid.Size = new System.Drawing.Size(144, 29);
            this.btn_valid.TabIndex = 3;
            this.btn_valid.Text = "Check validity";
            this.btn_valid.UseCustomBackColor = true;
            this.btn_valid.UseCustomForeColor = true;
            this.btn_valid.UseSelectable = true;
            this.btn_valid.UseStyleColors = true;
            this.btn_valid.Click += new System.EventHandler(this.btn_valid_Click);
            // 
            // btn_okay
            // 
            this.btn_okay.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btn_okay.FontWeight = MetroFramework.MetroButtonWeight.Regular;
            this.btn_okay.Location = new System.Drawing.Point(337, 166);
            this.btn_okay.Name = "btn_okay";
            this.btn_okay.Size = new System.Drawing.Size(102, 29);
            this.btn_okay.TabIndex = 2;
            this.btn_okay.Text = "Okay";
            this.btn_okay.UseCustomBackColor = true;
            this.btn_okay.UseCustomForeColor = true;
            this.btn_okay.UseSelectable = true;
            this.btn_okay.UseStyleColors = true;
            this.btn_okay.Click += new System.EventHandler(this.btn_okay_Click);
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(49)))), ((int)(((byte)(49)))), ((int)(((byte)(58)))));
            this.label2.Location = new System.Drawing.Point(25, 66);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(414, 65);
            this.label2.TabIndex = 1;
            this.label2.Text = "Your validity period has been end from now. Here after your data may not be send " +
    "to server. If you want to continue the process, please make the payment to exten" +
    "d the validity.\r\n";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Segoe UI", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(49)))), ((int)(((byte)(49)))), ((int)(((byte)(58)))));
            this.label1.Location = new System.Drawing.Point(25, 19);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(134, 30);
            this.label1.TabIndex = 0;
            this.label1.Text = "Elnorix Agnet";
            // 
            // bg_vty
            // 
            this.bg_vty.WorkerSupportsCancellation = true;
            this.bg_vty.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bg_vty_DoWork);
            this.bg_vty.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bg_vty_RunWorkerCompleted);
            // 
            // Expiry
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(460, 222);
            this.Controls.Add(this.pan_expiry);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Expiry";
            this.ShadowType = MetroFramework.Forms.MetroFormShadowType.None;
            this.Text = "Expiry";
            this.Load += new System.EventHandler(this.Expiry_Load);
            this.pan_expiry.ResumeLayout(false);
            this.pan_main_bg.ResumeLayout(false);
            this.pan_main_bg.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
