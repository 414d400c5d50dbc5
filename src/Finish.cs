/*
 * Shows a fixed-size MetroForm confirming that configuration has finished. Its Get Started button
 * opens a new Splash form and hides this one, and its close icon ends the application. The
 * minimize icon starts hidden, and InitializeComponent wires only the close, launch and Load
 * handlers.
 */
using MetroFramework;
using MetroFramework.Forms;
using System;
using System.Windows.Forms;
using SolveVan.Properties;

namespace SolveVan
{
    public class Finish : MetroFramework.Forms.MetroForm
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.PictureBox minimize_window;
        private System.Windows.Forms.PictureBox close_window;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label lbl_finish;
        private MetroFramework.Controls.MetroPanel finish_pan;
        private System.Windows.Forms.PictureBox pictureBox3;
        private System.Windows.Forms.Label lbl_launch_msg;
        private System.Windows.Forms.Label lbl_finish_msg;
        private System.Windows.Forms.Button btn_launch;

        public Finish()
        {
            InitializeComponent();
        }

        private void Finish_Load(object sender, EventArgs e)
        {
        }

        private void minimize_window_Click(object sender, EventArgs e)
        {
            WindowState = FormWindowState.Minimized;
        }

        private void btn_launch_Click(object sender, EventArgs e)
        {
            launch(new Splash());
        }

        private void launch(MetroForm _mform)
        {
            _mform.Show();
            // Hide keeps this instance alive instead of disposing it, so it stays in memory behind
            // the newly shown form.
            this.Hide();
        }

        private void close_window_Click_1(object sender, EventArgs e)
        {
            // Exit ends every message loop of the application, so hidden forms, including any left
            // by launch, close along with this one.
            System.Windows.Forms.Application.Exit();
        }

        /// <summary>
        /// InitializeComponent never assigns components, so it stays null here and only the base
        /// disposal runs.
        /// </summary>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Finish));
            this.finish_pan = new MetroFramework.Controls.MetroPanel();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.minimize_window = new System.Windows.Forms.PictureBox();
            this.close_window = new System.Windows.Forms.PictureBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btn_launch = new System.Windows.Forms.Button();
            this.lbl_launch_msg = new System.Windows.Forms.Label();
            this.lbl_finish_msg = new System.Windows.Forms.Label();
            this.lbl_finish = new System.Windows.Forms.Label();
            this.finish_pan.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.minimize_window)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.close_window)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // finish_pan
            // 
            this.finish_pan.BackColor = System.Drawing.Color.FromArgb(41, 41, 49);
            this.finish_pan.Controls.Add(this.pictureBox3);
            this.finish_pan.Controls.Add(this.minimize_window);
            this.finish_pan.Controls.Add(this.close_window);
            this.finish_pan.Controls.Add(this.panel1);
            this.finish_pan.HorizontalScrollbarBarColor = true;
            this.finish_pan.HorizontalScrollbarHighlightOnWheel = false;
            this.finish_pan.HorizontalScrollbarSize = 10;
            this.finish_pan.Location = new System.Drawing.Point(-6, -1);
            this.finish_pan.Name = "finish_pan";
            this.finish_pan.Size = new System.Drawing.Size(667, 471);
            this.finish_pan.TabIndex = 0;
            this.finish_pan.UseCustomBackColor = true;
            this.finish_pan.UseCustomForeColor = true;
            this.finish_pan.UseStyleColors = true;
            this.finish_pan.VerticalScrollbarBarColor = true;
            this.finish_pan.VerticalScrollbarHighlightOnWheel = false;
            this.finish_pan.VerticalScrollbarSize = 10;
            // 
            // pictureBox3
            // 
            this.pictureBox3.Image = global::SolveVan.Properties.Resources.inspec_window_logo_1;
            this.pictureBox3.Location = new System.Drawing.Point(8, 7);
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.Size = new System.Drawing.Size(18, 18);
            this.pictureBox3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox3.TabIndex = 15;
            this.pictureBox3.TabStop = false;
            // 
            // minimize_window
            // 
            this.minimize_window.Cursor = System.Windows.Forms.Cursors.Hand;
            this.minimize_window.Image = global::SolveVan.Properties.Resources.ti_minimize;
            this.minimize_window.Location = new System.Drawing.Point(606, 10);
            this.minimize_window.Name = "minimize_window";
            this.minimize_window.Size = new System.Drawing.Size(12, 12);
            this.minimize_window.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.minimize_window.TabIndex = 14;
            this.minimize_window.TabStop = false;
            this.minimize_window.Visible = false;
            // 
            // close_window
            // 
            this.close_window.Cursor = System.Windows.Forms.Cursors.Hand;
            this.close_window.Image = global::SolveVan.Properties.Resources.ti_close;
            this.close_window.Location = new System.Drawing.Point(627, 10);
            this.close_window.Name = "close_window";
            this.close_window.Size = new System.Drawing.Size(12, 12);
            this.close_window.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.close_window.TabIndex = 13;
            this.close_window.TabStop = false;
            this.close_window.Click += new System.EventHandler(this.close_window_Click_1);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.btn_launch);
            this.panel1.Controls.Add(this.lbl_launch_msg);
            this.panel1.Controls.Add(this.lbl_finish_msg);
            this.panel1.Controls.Add(this.lbl_finish);
            this.panel1.Location = new System.Drawing.Point(-3, 27);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(649, 455);
            this.panel1.TabIndex = 2;
            // 
            // btn_launch
            // 
            this.btn_launch.BackColor = System.Drawing.SystemColors.Control;
            this.btn_launch.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btn_launch.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn_launch.Location = new System.Drawing.Point(511, 381);
            this.btn_launch.Name = "btn_launch";
            this.btn_launch.Size = new System.Drawing.Size(95, 32);
            this.btn_launch.TabIndex = 17;
            this.btn_launch.Text = "Get Started";
            this.btn_launch.UseVisualStyleBackColor = false;
            this.btn_launch.Click += new System.EventHandler(this.btn_launch_Click);
            // 
            // lbl_launch_msg
            // 
            this.lbl_launch_msg.AutoSize = true;
            this.lbl_launch_msg.Font = new System.Drawing.Font("Segoe UI", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_launch_msg.ForeColor = System.Drawing.Color.FromArgb(49, 49, 58);
            this.lbl_launch_msg.Location = new System.Drawing.Point(38, 107);
            this.lbl_launch_msg.Name = "lbl_launch_msg";
            this.lbl_launch_msg.Size = new System.Drawing.Size(123, 20);
            this.lbl_launch_msg.TabIndex = 16;
            this.lbl_launch_msg.Text = "Happy Journey !!!";
            // 
            // lbl_finish_msg
            // 
            this.lbl_finish_msg.AutoSize = true;
            this.lbl_finish_msg.Font = new System.Drawing.Font("Segoe UI", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_finish_msg.ForeColor = System.Drawing.Color.FromArgb(49, 49, 58);
            this.lbl_finish_msg.Location = new System.Drawing.Point(38, 80);
            this.lbl_finish_msg.Name = "lbl_finish_msg";
            this.lbl_finish_msg.Size = new System.Drawing.Size(403, 20);
            this.lbl_finish_msg.TabIndex = 15;
            this.lbl_finish_msg.Text = "You have finished the configuration to run the SolveVan.";
            // 
            // lbl_finish
            // 
            this.lbl_finish.AutoSize = true;
            this.lbl_finish.Font = new System.Drawing.Font("Segoe UI", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_finish.ForeColor = System.Drawing.Color.FromArgb(49, 49, 58);
            this.lbl_finish.Location = new System.Drawing.Point(35, 26);
            this.lbl_finish.Name = "lbl_finish";
            this.lbl_finish.Size = new System.Drawing.Size(114, 37);
            this.lbl_finish.TabIndex = 14;
            this.lbl_finish.Text = "Success!";
            // 
            // Finish
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(643, 474);
            this.Controls.Add(this.finish_pan);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Finish";
            this.Resizable = false;
            this.ShadowType = MetroFramework.Forms.MetroFormShadowType.None;
            this.Text = "SolveVan";
            this.Load += new System.EventHandler(this.Finish_Load);
            this.finish_pan.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.minimize_window)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.close_window)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
