namespace SolveVan
{
    partial class PerformDemo
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PerformDemo));
            this.ad_pan_home = new System.Windows.Forms.Panel();
            this.ad_pan_forms = new System.Windows.Forms.Panel();
            this.ad_pan_menu = new System.Windows.Forms.Panel();
            this.pictureBox9 = new System.Windows.Forms.PictureBox();
            this.ad_pan_logout = new System.Windows.Forms.Panel();
            this.lbl_logout = new MetroFramework.Controls.MetroLabel();
            this.pictureBox7 = new System.Windows.Forms.PictureBox();
            this.lbl_dtime = new MetroFramework.Controls.MetroLabel();
            this.ad_pan_update = new System.Windows.Forms.Panel();
            this.lbl_cupdate = new MetroFramework.Controls.MetroLabel();
            this.pictureBox6 = new System.Windows.Forms.PictureBox();
            this.ad_pan_msync = new System.Windows.Forms.Panel();
            this.lbl_msync = new MetroFramework.Controls.MetroLabel();
            this.pictureBox5 = new System.Windows.Forms.PictureBox();
            this.ad_pan_config = new System.Windows.Forms.Panel();
            this.lbl_config = new MetroFramework.Controls.MetroLabel();
            this.pictureBox4 = new System.Windows.Forms.PictureBox();
            this.ad_pan_acomp = new System.Windows.Forms.Panel();
            this.lbl_ad_company = new MetroFramework.Controls.MetroLabel();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.ad_pan_action = new System.Windows.Forms.Panel();
            this.pic_feed = new System.Windows.Forms.PictureBox();
            this.pic_support = new System.Windows.Forms.PictureBox();
            this.pic_bug = new System.Windows.Forms.PictureBox();
            this.pictureBox8 = new System.Windows.Forms.PictureBox();
            this.lbl_user_name = new MetroFramework.Controls.MetroLabel();
            this.ad_pan_status = new System.Windows.Forms.Panel();
            this.ad_pic_tally_enable = new System.Windows.Forms.PictureBox();
            this.ad_pic_tally_disable = new System.Windows.Forms.PictureBox();
            this.ad_pic_net_disable = new System.Windows.Forms.PictureBox();
            this.ad_pic_net_enable = new System.Windows.Forms.PictureBox();
            this.lbl_tally = new MetroFramework.Controls.MetroLabel();
            this.lbl_net = new MetroFramework.Controls.MetroLabel();
            this.ad_pic_minimize = new System.Windows.Forms.PictureBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.txt_title = new MetroFramework.Controls.MetroLabel();
            this.ad_pan_home.SuspendLayout();
            this.ad_pan_menu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox9)).BeginInit();
            this.ad_pan_logout.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox7)).BeginInit();
            this.ad_pan_update.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).BeginInit();
            this.ad_pan_msync.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).BeginInit();
            this.ad_pan_config.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).BeginInit();
            this.ad_pan_acomp.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            this.ad_pan_action.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pic_feed)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic_support)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic_bug)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox8)).BeginInit();
            this.ad_pan_status.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ad_pic_tally_enable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ad_pic_tally_disable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ad_pic_net_disable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ad_pic_net_enable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ad_pic_minimize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.SuspendLayout();
            // 
            // ad_pan_home
            // 
            this.ad_pan_home.BackColor = System.Drawing.Color.White;
            this.ad_pan_home.Controls.Add(this.ad_pan_forms);
            this.ad_pan_home.Controls.Add(this.ad_pan_menu);
            this.ad_pan_home.Controls.Add(this.ad_pan_action);
            this.ad_pan_home.Controls.Add(this.ad_pan_status);
            this.ad_pan_home.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ad_pan_home.ForeColor = System.Drawing.Color.White;
            this.ad_pan_home.Location = new System.Drawing.Point(0, 0);
            this.ad_pan_home.Name = "ad_pan_home";
            this.ad_pan_home.Size = new System.Drawing.Size(923, 560);
            this.ad_pan_home.TabIndex = 0;
            // 
            // ad_pan_forms
            // 
            this.ad_pan_forms.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ad_pan_forms.Location = new System.Drawing.Point(206, 73);
            this.ad_pan_forms.Name = "ad_pan_forms";
            this.ad_pan_forms.Size = new System.Drawing.Size(717, 487);
            this.ad_pan_forms.TabIndex = 3;
            // 
            // ad_pan_menu
            // 
            this.ad_pan_menu.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(49)))), ((int)(((byte)(49)))), ((int)(((byte)(58)))));
            this.ad_pan_menu.Controls.Add(this.pictureBox9);
            this.ad_pan_menu.Controls.Add(this.ad_pan_logout);
            this.ad_pan_menu.Controls.Add(this.lbl_dtime);
            this.ad_pan_menu.Controls.Add(this.ad_pan_update);
            this.ad_pan_menu.Controls.Add(this.ad_pan_msync);
            this.ad_pan_menu.Controls.Add(this.ad_pan_config);
            this.ad_pan_menu.Controls.Add(this.ad_pan_acomp);
            this.ad_pan_menu.Dock = System.Windows.Forms.DockStyle.Left;
            this.ad_pan_menu.Location = new System.Drawing.Point(0, 73);
            this.ad_pan_menu.Name = "ad_pan_menu";
            this.ad_pan_menu.Size = new System.Drawing.Size(206, 487);
            this.ad_pan_menu.TabIndex = 2;
            // 
            // pictureBox9
            // 
            this.pictureBox9.Image = global::SolveVan.Properties.Resources.ti_calendar;
            this.pictureBox9.Location = new System.Drawing.Point(12, 458);
            this.pictureBox9.Name = "pictureBox9";
            this.pictureBox9.Size = new System.Drawing.Size(20, 20);
            this.pictureBox9.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox9.TabIndex = 7;
            this.pictureBox9.TabStop = false;
            // 
            // ad_pan_logout
            // 
            this.ad_pan_logout.Controls.Add(this.lbl_logout);
            this.ad_pan_logout.Controls.Add(this.pictureBox7);
            this.ad_pan_logout.Cursor = System.Windows.Forms.Cursors.Hand;
            this.ad_pan_logout.Dock = System.Windows.Forms.DockStyle.Top;
            this.ad_pan_logout.Location = new System.Drawing.Point(0, 176);
            this.ad_pan_logout.Name = "ad_pan_logout";
            this.ad_pan_logout.Size = new System.Drawing.Size(206, 44);
            this.ad_pan_logout.TabIndex = 4;
            this.ad_pan_logout.Click += new System.EventHandler(this.ad_pan_logout_Click);
            // 
            // lbl_logout
            // 
            this.lbl_logout.AutoSize = true;
            this.lbl_logout.BackColor = System.Drawing.Color.Transparent;
            this.lbl_logout.FontWeight = MetroFramework.MetroLabelWeight.Regular;
            this.lbl_logout.Location = new System.Drawing.Point(38, 12);
            this.lbl_logout.Name = "lbl_logout";
            this.lbl_logout.Size = new System.Drawing.Size(53, 19);
            this.lbl_logout.TabIndex = 12;
            this.lbl_logout.Text = "Logout";
            this.lbl_logout.UseCustomBackColor = true;
            this.lbl_logout.UseCustomForeColor = true;
            this.lbl_logout.UseStyleColors = true;
            this.lbl_logout.Click += new System.EventHandler(this.lbl_logout_Click);
            // 
            // pictureBox7
            // 
            this.pictureBox7.Location = new System.Drawing.Point(12, 11);
            this.pictureBox7.Name = "pictureBox7";
            this.pictureBox7.Size = new System.Drawing.Size(20, 20);
            this.pictureBox7.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox7.TabIndex = 11;
            this.pictureBox7.TabStop = false;
            // 
            // lbl_dtime
            // 
            this.lbl_dtime.AutoSize = true;
            this.lbl_dtime.BackColor = System.Drawing.Color.Transparent;
            this.lbl_dtime.FontWeight = MetroFramework.MetroLabelWeight.Regular;
            this.lbl_dtime.Location = new System.Drawing.Point(38, 459);
            this.lbl_dtime.Name = "lbl_dtime";
            this.lbl_dtime.Size = new System.Drawing.Size(155, 19);
            this.lbl_dtime.TabIndex = 8;
            this.lbl_dtime.Text = "18 05 2019 Wednesday";
            this.lbl_dtime.UseCustomBackColor = true;
            this.lbl_dtime.UseCustomForeColor = true;
            this.lbl_dtime.UseStyleColors = true;
            // 
            // ad_pan_update
            // 
            this.ad_pan_update.Controls.Add(this.lbl_cupdate);
            this.ad_pan_update.Controls.Add(this.pictureBox6);
            this.ad_pan_update.Cursor = System.Windows.Forms.Cursors.Hand;
            this.ad_pan_update.Dock = System.Windows.Forms.DockStyle.Top;
            this.ad_pan_update.Location = new System.Drawing.Point(0, 132);
            this.ad_pan_update.Name = "ad_pan_update";
            this.ad_pan_update.Size = new System.Drawing.Size(206, 44);
            this.ad_pan_update.TabIndex = 3;
            this.ad_pan_update.Click += new System.EventHandler(this.ad_pan_update_Click);
            // 
            // lbl_cupdate
            // 
            this.lbl_cupdate.AutoSize = true;
            this.lbl_cupdate.BackColor = System.Drawing.Color.Transparent;
            this.lbl_cupdate.FontWeight = MetroFramework.MetroLabelWeight.Regular;
            this.lbl_cupdate.Location = new System.Drawing.Point(38, 12);
            this.lbl_cupdate.Name = "lbl_cupdate";
            this.lbl_cupdate.Size = new System.Drawing.Size(106, 19);
            this.lbl_cupdate.TabIndex = 10;
            this.lbl_cupdate.Text = "System updates";
            this.lbl_cupdate.UseCustomBackColor = true;
            this.lbl_cupdate.UseCustomForeColor = true;
            this.lbl_cupdate.UseStyleColors = true;
            this.lbl_cupdate.Click += new System.EventHandler(this.lbl_cupdate_Click);
            // 
            // pictureBox6
            // 
            this.pictureBox6.Image = global::SolveVan.Properties.Resources.ti_cupdate;
            this.pictureBox6.Location = new System.Drawing.Point(12, 11);
            this.pictureBox6.Name = "pictureBox6";
            this.pictureBox6.Size = new System.Drawing.Size(20, 20);
            this.pictureBox6.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox6.TabIndex = 9;
            this.pictureBox6.TabStop = false;
            // 
            // ad_pan_msync
            // 
            this.ad_pan_msync.Controls.Add(this.lbl_msync);
            this.ad_pan_msync.Controls.Add(this.pictureBox5);
            this.ad_pan_msync.Cursor = System.Windows.Forms.Cursors.Hand;
            this.ad_pan_msync.Dock = System.Windows.Forms.DockStyle.Top;
            this.ad_pan_msync.Location = new System.Drawing.Point(0, 88);
            this.ad_pan_msync.Name = "ad_pan_msync";
            this.ad_pan_msync.Size = new System.Drawing.Size(206, 44);
            this.ad_pan_msync.TabIndex = 2;
            this.ad_pan_msync.Click += new System.EventHandler(this.ad_pan_msync_Click);
            // 
            // lbl_msync
            // 
            this.lbl_msync.AutoSize = true;
            this.lbl_msync.BackColor = System.Drawing.Color.Transparent;
            this.lbl_msync.FontWeight = MetroFramework.MetroLabelWeight.Regular;
            this.lbl_msync.Location = new System.Drawing.Point(38, 12);
            this.lbl_msync.Name = "lbl_msync";
            this.lbl_msync.Size = new System.Drawing.Size(83, 19);
            this.lbl_msync.TabIndex = 8;
            this.lbl_msync.Text = "Mobile Sync";
            this.lbl_msync.UseCustomBackColor = true;
            this.lbl_msync.UseCustomForeColor = true;
            this.lbl_msync.UseStyleColors = true;
            this.lbl_msync.Click += new System.EventHandler(this.lbl_msync_Click);
            // 
            // pictureBox5
            // 
            this.pictureBox5.Location = new System.Drawing.Point(12, 11);
            this.pictureBox5.Name = "pictureBox5";
            this.pictureBox5.Size = new System.Drawing.Size(20, 20);
            this.pictureBox5.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox5.TabIndex = 7;
            this.pictureBox5.TabStop = false;
            // 
            // ad_pan_config
            // 
            this.ad_pan_config.Controls.Add(this.lbl_config);
            this.ad_pan_config.Controls.Add(this.pictureBox4);
            this.ad_pan_config.Cursor = System.Windows.Forms.Cursors.Hand;
            this.ad_pan_config.Dock = System.Windows.Forms.DockStyle.Top;
            this.ad_pan_config.Location = new System.Drawing.Point(0, 44);
            this.ad_pan_config.Name = "ad_pan_config";
            this.ad_pan_config.Size = new System.Drawing.Size(206, 44);
            this.ad_pan_config.TabIndex = 1;
            this.ad_pan_config.Click += new System.EventHandler(this.ad_pan_config_Click);
            // 
            // lbl_config
            // 
            this.lbl_config.AutoSize = true;
            this.lbl_config.BackColor = System.Drawing.Color.Transparent;
            this.lbl_config.FontWeight = MetroFramework.MetroLabelWeight.Regular;
            this.lbl_config.Location = new System.Drawing.Point(38, 12);
            this.lbl_config.Name = "lbl_config";
            this.lbl_config.Size = new System.Drawing.Size(93, 19);
            this.lbl_config.TabIndex = 6;
            this.lbl_config.Text = "Configuration";
            this.lbl_config.UseCustomBackColor = true;
            this.lbl_config.UseCustomForeColor = true;
            this.lbl_config.UseStyleColors = true;
            this.lbl_config.Click += new System.EventHandler(this.lbl_config_Click);
            // 
            // pictureBox4
            // 
            this.pictureBox4.Location = new System.Drawing.Point(12, 11);
            this.pictureBox4.Name = "pictureBox4";
            this.pictureBox4.Size = new System.Drawing.Size(20, 20);
            this.pictureBox4.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox4.TabIndex = 5;
            this.pictureBox4.TabStop = false;
            // 
            // ad_pan_acomp
            // 
            this.ad_pan_acomp.Controls.Add(this.lbl_ad_company);
            this.ad_pan_acomp.Controls.Add(this.pictureBox3);
            this.ad_pan_acomp.Cursor = System.Windows.Forms.Cursors.Hand;
            this.ad_pan_acomp.Dock = System.Windows.Forms.DockStyle.Top;
            this.ad_pan_acomp.Location = new System.Drawing.Point(0, 0);
            this.ad_pan_acomp.Name = "ad_pan_acomp";
            this.ad_pan_acomp.Size = new System.Drawing.Size(206, 44);
            this.ad_pan_acomp.TabIndex = 0;
            this.ad_pan_acomp.Click += new System.EventHandler(this.ad_pan_acomp_Click);
            // 
            // lbl_ad_company
            // 
            this.lbl_ad_company.AutoSize = true;
            this.lbl_ad_company.BackColor = System.Drawing.Color.Transparent;
            this.lbl_ad_company.FontWeight = MetroFramework.MetroLabelWeight.Regular;
            this.lbl_ad_company.Location = new System.Drawing.Point(38, 12);
            this.lbl_ad_company.Name = "lbl_ad_company";
            this.lbl_ad_company.Size = new System.Drawing.Size(68, 19);
            this.lbl_ad_company.TabIndex = 4;
            this.lbl_ad_company.Text = "Company";
            this.lbl_ad_company.UseCustomBackColor = true;
            this.lbl_ad_company.UseCustomForeColor = true;
            this.lbl_ad_company.UseStyleColors = true;
            this.lbl_ad_company.Click += new System.EventHandler(this.lbl_ad_company_Click);
            // 
            // pictureBox3
            // 
            this.pictureBox3.Location = new System.Drawing.Point(12, 11);
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.Size = new System.Drawing.Size(20, 20);
            this.pictureBox3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox3.TabIndex = 3;
            this.pictureBox3.TabStop = false;
            // 
            // ad_pan_action
            // 
            this.ad_pan_action.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(49)))), ((int)(((byte)(49)))), ((int)(((byte)(58)))));
            this.ad_pan_action.Controls.Add(this.pic_feed);
            this.ad_pan_action.Controls.Add(this.pic_support);
            this.ad_pan_action.Controls.Add(this.pic_bug);
            this.ad_pan_action.Controls.Add(this.pictureBox8);
            this.ad_pan_action.Controls.Add(this.lbl_user_name);
            this.ad_pan_action.Dock = System.Windows.Forms.DockStyle.Top;
            this.ad_pan_action.Location = new System.Drawing.Point(0, 27);
            this.ad_pan_action.Name = "ad_pan_action";
            this.ad_pan_action.Size = new System.Drawing.Size(923, 46);
            this.ad_pan_action.TabIndex = 1;
            // 
            // pic_feed
            // 
            this.pic_feed.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pic_feed.Image = global::SolveVan.Properties.Resources.ti_feedback1;
            this.pic_feed.Location = new System.Drawing.Point(879, 14);
            this.pic_feed.Name = "pic_feed";
            this.pic_feed.Size = new System.Drawing.Size(18, 18);
            this.pic_feed.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pic_feed.TabIndex = 8;
            this.pic_feed.TabStop = false;
            this.pic_feed.Visible = false;
            // 
            // pic_support
            // 
            this.pic_support.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pic_support.Image = global::SolveVan.Properties.Resources.ti_contact;
            this.pic_support.Location = new System.Drawing.Point(792, 14);
            this.pic_support.Name = "pic_support";
            this.pic_support.Size = new System.Drawing.Size(18, 18);
            this.pic_support.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pic_support.TabIndex = 9;
            this.pic_support.TabStop = false;
            this.pic_support.Visible = false;
            this.pic_support.Click += new System.EventHandler(this.pic_support_Click);
            // 
            // pic_bug
            // 
            this.pic_bug.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pic_bug.Image = global::SolveVan.Properties.Resources.ti_bug_report;
            this.pic_bug.Location = new System.Drawing.Point(835, 14);
            this.pic_bug.Name = "pic_bug";
            this.pic_bug.Size = new System.Drawing.Size(18, 18);
            this.pic_bug.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pic_bug.TabIndex = 7;
            this.pic_bug.TabStop = false;
            this.pic_bug.Visible = false;
            // 
            // pictureBox8
            // 
            this.pictureBox8.Image = global::SolveVan.Properties.Resources.ti_user;
            this.pictureBox8.Location = new System.Drawing.Point(12, 12);
            this.pictureBox8.Name = "pictureBox8";
            this.pictureBox8.Size = new System.Drawing.Size(20, 20);
            this.pictureBox8.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox8.TabIndex = 5;
            this.pictureBox8.TabStop = false;
            // 
            // lbl_user_name
            // 
            this.lbl_user_name.AutoSize = true;
            this.lbl_user_name.BackColor = System.Drawing.Color.Transparent;
            this.lbl_user_name.FontWeight = MetroFramework.MetroLabelWeight.Regular;
            this.lbl_user_name.Location = new System.Drawing.Point(38, 12);
            this.lbl_user_name.Name = "lbl_user_name";
            this.lbl_user_name.Size = new System.Drawing.Size(227, 19);
            this.lbl_user_name.TabIndex = 6;
            this.lbl_user_name.Text = "Login ID : user@mail.example";
            this.lbl_user_name.UseCustomBackColor = true;
            this.lbl_user_name.UseCustomForeColor = true;
            this.lbl_user_name.UseStyleColors = true;
            // 
            // ad_pan_status
            // 
            this.ad_pan_status.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(41)))), ((int)(((byte)(49)))));
            this.ad_pan_status.Controls.Add(this.ad_pic_tally_enable);
            this.ad_pan_status.Controls.Add(this.ad_pic_tally_disable);
            this.ad_pan_status.Controls.Add(this.ad_pic_net_disable);
            this.ad_pan_status.Controls.Add(this.ad_pic_net_enable);
            this.ad_pan_status.Controls.Add(this.lbl_tally);
            this.ad_pan_status.Controls.Add(this.lbl_net);
            this.ad_pan_status.Controls.Add(this.ad_pic_minimize);
            this.ad_pan_status.Controls.Add(this.pictureBox2);
            this.ad_pan_status.Controls.Add(this.txt_title);
            this.ad_pan_status.Dock = System.Windows.Forms.DockStyle.Top;
            this.ad_pan_status.Location = new System.Drawing.Point(0, 0);
            this.ad_pan_status.Name = "ad_pan_status";
            this.ad_pan_status.Size = new System.Drawing.Size(923, 27);
            this.ad_pan_status.TabIndex = 0;
            // 
            // ad_pic_tally_enable
            // 
            this.ad_pic_tally_enable.Image = global::SolveVan.Properties.Resources.ti_enable1;
            this.ad_pic_tally_enable.Location = new System.Drawing.Point(534, 9);
            this.ad_pic_tally_enable.Name = "ad_pic_tally_enable";
            this.ad_pic_tally_enable.Size = new System.Drawing.Size(8, 8);
            this.ad_pic_tally_enable.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.ad_pic_tally_enable.TabIndex = 8;
            this.ad_pic_tally_enable.TabStop = false;
            // 
            // ad_pic_tally_disable
            // 
            this.ad_pic_tally_disable.Image = global::SolveVan.Properties.Resources.ti_disable;
            this.ad_pic_tally_disable.Location = new System.Drawing.Point(534, 9);
            this.ad_pic_tally_disable.Name = "ad_pic_tally_disable";
            this.ad_pic_tally_disable.Size = new System.Drawing.Size(8, 8);
            this.ad_pic_tally_disable.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.ad_pic_tally_disable.TabIndex = 7;
            this.ad_pic_tally_disable.TabStop = false;
            // 
            // ad_pic_net_disable
            // 
            this.ad_pic_net_disable.Image = global::SolveVan.Properties.Resources.ti_disable;
            this.ad_pic_net_disable.Location = new System.Drawing.Point(683, 9);
            this.ad_pic_net_disable.Name = "ad_pic_net_disable";
            this.ad_pic_net_disable.Size = new System.Drawing.Size(8, 8);
            this.ad_pic_net_disable.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.ad_pic_net_disable.TabIndex = 6;
            this.ad_pic_net_disable.TabStop = false;
            // 
            // ad_pic_net_enable
            // 
            this.ad_pic_net_enable.Image = global::SolveVan.Properties.Resources.ti_enable1;
            this.ad_pic_net_enable.Location = new System.Drawing.Point(683, 9);
            this.ad_pic_net_enable.Name = "ad_pic_net_enable";
            this.ad_pic_net_enable.Size = new System.Drawing.Size(8, 8);
            this.ad_pic_net_enable.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.ad_pic_net_enable.TabIndex = 3;
            this.ad_pic_net_enable.TabStop = false;
            // 
            // lbl_tally
            // 
            this.lbl_tally.AutoSize = true;
            this.lbl_tally.BackColor = System.Drawing.Color.Transparent;
            this.lbl_tally.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lbl_tally.FontWeight = MetroFramework.MetroLabelWeight.Regular;
            this.lbl_tally.ForeColor = System.Drawing.Color.White;
            this.lbl_tally.Location = new System.Drawing.Point(541, 3);
            this.lbl_tally.Name = "lbl_tally";
            this.lbl_tally.Size = new System.Drawing.Size(101, 19);
            this.lbl_tally.TabIndex = 5;
            this.lbl_tally.Text = "Tally connected";
            this.lbl_tally.UseCustomBackColor = true;
            this.lbl_tally.UseCustomForeColor = true;
            this.lbl_tally.UseStyleColors = true;
            this.lbl_tally.Click += new System.EventHandler(this.lbl_tally_Click);
            // 
            // lbl_net
            // 
            this.lbl_net.AutoSize = true;
            this.lbl_net.BackColor = System.Drawing.Color.Transparent;
            this.lbl_net.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lbl_net.FontWeight = MetroFramework.MetroLabelWeight.Regular;
            this.lbl_net.ForeColor = System.Drawing.Color.White;
            this.lbl_net.Location = new System.Drawing.Point(691, 3);
            this.lbl_net.Name = "lbl_net";
            this.lbl_net.Size = new System.Drawing.Size(128, 19);
            this.lbl_net.TabIndex = 4;
            this.lbl_net.Text = "Network connected";
            this.lbl_net.UseCustomBackColor = true;
            this.lbl_net.UseCustomForeColor = true;
            this.lbl_net.UseStyleColors = true;
            this.lbl_net.Click += new System.EventHandler(this.lbl_net_Click);
            // 
            // ad_pic_minimize
            // 
            this.ad_pic_minimize.Cursor = System.Windows.Forms.Cursors.Hand;
            this.ad_pic_minimize.Image = global::SolveVan.Properties.Resources.ti_minimize;
            this.ad_pic_minimize.Location = new System.Drawing.Point(865, 7);
            this.ad_pic_minimize.Name = "ad_pic_minimize";
            this.ad_pic_minimize.Size = new System.Drawing.Size(25, 13);
            this.ad_pic_minimize.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.ad_pic_minimize.TabIndex = 3;
            this.ad_pic_minimize.TabStop = false;
            this.ad_pic_minimize.Click += new System.EventHandler(this.ad_pic_minimize_Click);
            // 
            // pictureBox2
            // 
            this.pictureBox2.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox2.Image = global::SolveVan.Properties.Resources.ti_close;
            this.pictureBox2.Location = new System.Drawing.Point(895, 7);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(25, 13);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox2.TabIndex = 2;
            this.pictureBox2.TabStop = false;
            this.pictureBox2.Click += new System.EventHandler(this.pictureBox2_Click);
            // 
            // txt_title
            // 
            this.txt_title.AutoSize = true;
            this.txt_title.BackColor = System.Drawing.Color.Transparent;
            this.txt_title.FontWeight = MetroFramework.MetroLabelWeight.Regular;
            this.txt_title.Location = new System.Drawing.Point(4, 3);
            this.txt_title.Name = "txt_title";
            this.txt_title.Size = new System.Drawing.Size(72, 19);
            this.txt_title.TabIndex = 2;
            this.txt_title.Text = "SolveVan";
            this.txt_title.UseCustomBackColor = true;
            this.txt_title.UseCustomForeColor = true;
            this.txt_title.UseStyleColors = true;
            // 
            // PerformDemo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(923, 560);
            this.Controls.Add(this.ad_pan_home);
            this.DisplayHeader = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "PerformDemo";
            this.Padding = new System.Windows.Forms.Padding(0);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "SolveVan";
            this.Load += new System.EventHandler(this.AdminPanel_Load);
            this.Shown += new System.EventHandler(this.PerformDemo_Shown);
            this.ad_pan_home.ResumeLayout(false);
            this.ad_pan_menu.ResumeLayout(false);
            this.ad_pan_menu.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox9)).EndInit();
            this.ad_pan_logout.ResumeLayout(false);
            this.ad_pan_logout.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox7)).EndInit();
            this.ad_pan_update.ResumeLayout(false);
            this.ad_pan_update.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).EndInit();
            this.ad_pan_msync.ResumeLayout(false);
            this.ad_pan_msync.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).EndInit();
            this.ad_pan_config.ResumeLayout(false);
            this.ad_pan_config.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).EndInit();
            this.ad_pan_acomp.ResumeLayout(false);
            this.ad_pan_acomp.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            this.ad_pan_action.ResumeLayout(false);
            this.ad_pan_action.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pic_feed)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic_support)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic_bug)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox8)).EndInit();
            this.ad_pan_status.ResumeLayout(false);
            this.ad_pan_status.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ad_pic_tally_enable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ad_pic_tally_disable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ad_pic_net_disable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ad_pic_net_enable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ad_pic_minimize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel ad_pan_home;
        private System.Windows.Forms.Panel ad_pan_status;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.PictureBox ad_pic_minimize;
        private System.Windows.Forms.Panel ad_pan_action;
        private System.Windows.Forms.Panel ad_pan_menu;
        private MetroFramework.Controls.MetroLabel lbl_tally;
        private MetroFramework.Controls.MetroLabel lbl_net;
        private System.Windows.Forms.PictureBox ad_pic_net_enable;
        private System.Windows.Forms.PictureBox ad_pic_net_disable;
        private System.Windows.Forms.PictureBox ad_pic_tally_enable;
        private System.Windows.Forms.PictureBox ad_pic_tally_disable;
        private System.Windows.Forms.Panel ad_pan_acomp;
        private System.Windows.Forms.PictureBox pictureBox3;
        private MetroFramework.Controls.MetroLabel lbl_ad_company;
        private System.Windows.Forms.Panel ad_pan_config;
        private MetroFramework.Controls.MetroLabel lbl_config;
        private System.Windows.Forms.PictureBox pictureBox4;
        private System.Windows.Forms.Panel ad_pan_msync;
        private MetroFramework.Controls.MetroLabel lbl_msync;
        private System.Windows.Forms.PictureBox pictureBox5;
        private System.Windows.Forms.Panel ad_pan_update;
        private MetroFramework.Controls.MetroLabel lbl_cupdate;
        private System.Windows.Forms.PictureBox pictureBox6;
        private System.Windows.Forms.Panel ad_pan_logout;
        private MetroFramework.Controls.MetroLabel lbl_logout;
        private System.Windows.Forms.PictureBox pictureBox7;
        private System.Windows.Forms.PictureBox pictureBox8;
        private MetroFramework.Controls.MetroLabel lbl_user_name;
        private MetroFramework.Controls.MetroLabel txt_title;
        private System.Windows.Forms.PictureBox pictureBox9;
        private MetroFramework.Controls.MetroLabel lbl_dtime;
        private System.Windows.Forms.Panel ad_pan_forms;
        private System.Windows.Forms.PictureBox pic_bug;
        private System.Windows.Forms.PictureBox pic_feed;
        private System.Windows.Forms.PictureBox pic_support;
    }
}
