namespace SolveVan
{
    partial class Home
    {
        private System.ComponentModel.IContainer components = null;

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Home));
            this.bg_loginer = new System.ComponentModel.BackgroundWorker();
            this.pan_side_bar = new System.Windows.Forms.Panel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.hme_time = new System.Windows.Forms.Timer(this.components);
            this.home_pan_header = new System.Windows.Forms.Panel();
            this.home_login = new System.Windows.Forms.Panel();
            this.lbl_password = new MetroFramework.Controls.MetroLabel();
            this.non_vi = new System.Windows.Forms.PictureBox();
            this.visible = new System.Windows.Forms.PictureBox();
            this.lbl_email = new MetroFramework.Controls.MetroLabel();
            this.txt_user = new System.Windows.Forms.TextBox();
            this.txt_pass = new System.Windows.Forms.TextBox();
            this.forgot = new MetroFramework.Controls.MetroLabel();
            this.create_acc = new MetroFramework.Controls.MetroLabel();
            this.dont_have = new MetroFramework.Controls.MetroLabel();
            this.login = new MetroFramework.Controls.MetroLabel();
            this.home_btn_sign_in = new System.Windows.Forms.Panel();
            this.sign_in = new MetroFramework.Controls.MetroLabel();
            this.pan_pass = new System.Windows.Forms.Panel();
            this.pan_user = new System.Windows.Forms.Panel();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.pic_close_window = new System.Windows.Forms.PictureBox();
            this.pan_side_bar.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.home_pan_header.SuspendLayout();
            this.home_login.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.non_vi)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.visible)).BeginInit();
            this.home_btn_sign_in.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic_close_window)).BeginInit();
            this.SuspendLayout();
            // 
            // bg_loginer
            // 
            this.bg_loginer.WorkerReportsProgress = true;
            this.bg_loginer.WorkerSupportsCancellation = true;
            this.bg_loginer.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bg_loginer_DoWork);
            this.bg_loginer.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bg_loginer_RunWorkerCompleted);
            // 
            // pan_side_bar
            // 
            this.pan_side_bar.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(49)))), ((int)(((byte)(49)))), ((int)(((byte)(58)))));
            this.pan_side_bar.Controls.Add(this.pictureBox1);
            this.pan_side_bar.Location = new System.Drawing.Point(3, 0);
            this.pan_side_bar.Name = "pan_side_bar";
            this.pan_side_bar.Size = new System.Drawing.Size(313, 472);
            this.pan_side_bar.TabIndex = 9;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(22, 86);
            this.pictureBox1.Margin = new System.Windows.Forms.Padding(2);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(276, 269);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 10;
            this.pictureBox1.TabStop = false;
            // 
            // home_pan_header
            // 
            this.home_pan_header.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(233)))), ((int)(((byte)(234)))));
            this.home_pan_header.Controls.Add(this.home_login);
            this.home_pan_header.Controls.Add(this.pictureBox3);
            this.home_pan_header.Controls.Add(this.pan_side_bar);
            this.home_pan_header.Controls.Add(this.pic_close_window);
            this.home_pan_header.Location = new System.Drawing.Point(-3, 4);
            this.home_pan_header.Name = "home_pan_header";
            this.home_pan_header.Size = new System.Drawing.Size(777, 463);
            this.home_pan_header.TabIndex = 3;
            // 
            // home_login
            // 
            this.home_login.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.home_login.BackColor = System.Drawing.Color.White;
            this.home_login.Controls.Add(this.lbl_password);
            this.home_login.Controls.Add(this.non_vi);
            this.home_login.Controls.Add(this.visible);
            this.home_login.Controls.Add(this.lbl_email);
            this.home_login.Controls.Add(this.txt_user);
            this.home_login.Controls.Add(this.txt_pass);
            this.home_login.Controls.Add(this.forgot);
            this.home_login.Controls.Add(this.create_acc);
            this.home_login.Controls.Add(this.dont_have);
            this.home_login.Controls.Add(this.login);
            this.home_login.Controls.Add(this.home_btn_sign_in);
            this.home_login.Controls.Add(this.pan_pass);
            this.home_login.Controls.Add(this.pan_user);
            this.home_login.Location = new System.Drawing.Point(375, 70);
            this.home_login.Name = "home_login";
            this.home_login.Size = new System.Drawing.Size(340, 334);
            this.home_login.TabIndex = 11;
            // 
            // lbl_password
            // 
            this.lbl_password.AutoSize = true;
            this.lbl_password.BackColor = System.Drawing.Color.White;
            this.lbl_password.FontWeight = MetroFramework.MetroLabelWeight.Regular;
            this.lbl_password.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(170)))), ((int)(((byte)(170)))), ((int)(((byte)(170)))));
            this.lbl_password.Location = new System.Drawing.Point(43, 163);
            this.lbl_password.Name = "lbl_password";
            this.lbl_password.Size = new System.Drawing.Size(67, 19);
            this.lbl_password.TabIndex = 12;
            this.lbl_password.Text = "Password";
            this.lbl_password.UseCustomBackColor = true;
            this.lbl_password.UseCustomForeColor = true;
            this.lbl_password.UseStyleColors = true;
            // 
            // non_vi
            // 
            this.non_vi.Cursor = System.Windows.Forms.Cursors.Hand;
            this.non_vi.Image = global::SolveVan.Properties.Resources.nvisible;
            this.non_vi.Location = new System.Drawing.Point(276, 183);
            this.non_vi.Name = "non_vi";
            this.non_vi.Size = new System.Drawing.Size(17, 24);
            this.non_vi.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.non_vi.TabIndex = 6;
            this.non_vi.TabStop = false;
            this.non_vi.Click += new System.EventHandler(this.non_vi_Click);
            // 
            // visible
            // 
            this.visible.Cursor = System.Windows.Forms.Cursors.Hand;
            this.visible.Image = global::SolveVan.Properties.Resources.visible;
            this.visible.Location = new System.Drawing.Point(276, 183);
            this.visible.Name = "visible";
            this.visible.Size = new System.Drawing.Size(17, 24);
            this.visible.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.visible.TabIndex = 7;
            this.visible.TabStop = false;
            this.visible.Click += new System.EventHandler(this.visible_Click);
            // 
            // lbl_email
            // 
            this.lbl_email.AutoSize = true;
            this.lbl_email.FontWeight = MetroFramework.MetroLabelWeight.Regular;
            this.lbl_email.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(170)))), ((int)(((byte)(170)))), ((int)(((byte)(170)))));
            this.lbl_email.Location = new System.Drawing.Point(43, 93);
            this.lbl_email.Name = "lbl_email";
            this.lbl_email.Size = new System.Drawing.Size(41, 19);
            this.lbl_email.TabIndex = 11;
            this.lbl_email.Text = "Email";
            this.lbl_email.UseCustomBackColor = true;
            this.lbl_email.UseCustomForeColor = true;
            this.lbl_email.UseStyleColors = true;
            // 
            // txt_user
            // 
            this.txt_user.BackColor = System.Drawing.Color.White;
            this.txt_user.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txt_user.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txt_user.Location = new System.Drawing.Point(48, 120);
            this.txt_user.Name = "txt_user";
            this.txt_user.Size = new System.Drawing.Size(247, 15);
            this.txt_user.TabIndex = 5;
            this.txt_user.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txt_user_KeyUp);
            // 
            // txt_pass
            // 
            this.txt_pass.BackColor = System.Drawing.Color.White;
            this.txt_pass.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txt_pass.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txt_pass.Location = new System.Drawing.Point(48, 188);
            this.txt_pass.Name = "txt_pass";
            this.txt_pass.PasswordChar = '•';
            this.txt_pass.Size = new System.Drawing.Size(222, 15);
            this.txt_pass.TabIndex = 5;
            this.txt_pass.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txt_pass_KeyUp);
            // 
            // forgot
            // 
            this.forgot.AutoSize = true;
            this.forgot.Cursor = System.Windows.Forms.Cursors.Hand;
            this.forgot.FontSize = MetroFramework.MetroLabelSize.Small;
            this.forgot.ForeColor = System.Drawing.Color.Wheat;
            this.forgot.Location = new System.Drawing.Point(14, 305);
            this.forgot.Name = "forgot";
            this.forgot.Size = new System.Drawing.Size(96, 15);
            this.forgot.TabIndex = 10;
            this.forgot.Text = "forgot password?";
            this.forgot.UseCustomBackColor = true;
            this.forgot.UseCustomForeColor = true;
            this.forgot.UseStyleColors = true;
            this.forgot.Visible = false;
            // 
            // create_acc
            // 
            this.create_acc.AutoSize = true;
            this.create_acc.Cursor = System.Windows.Forms.Cursors.Hand;
            this.create_acc.FontSize = MetroFramework.MetroLabelSize.Small;
            this.create_acc.ForeColor = System.Drawing.Color.Wheat;
            this.create_acc.Location = new System.Drawing.Point(226, 305);
            this.create_acc.Name = "create_acc";
            this.create_acc.Size = new System.Drawing.Size(99, 15);
            this.create_acc.TabIndex = 9;
            this.create_acc.Text = "Create an Account";
            this.create_acc.UseCustomBackColor = true;
            this.create_acc.UseCustomForeColor = true;
            this.create_acc.UseStyleColors = true;
            this.create_acc.Visible = false;
            // 
            // dont_have
            // 
            this.dont_have.AutoSize = true;
            this.dont_have.FontSize = MetroFramework.MetroLabelSize.Small;
            this.dont_have.ForeColor = System.Drawing.Color.Wheat;
            this.dont_have.Location = new System.Drawing.Point(140, 306);
            this.dont_have.Name = "dont_have";
            this.dont_have.Size = new System.Drawing.Size(89, 15);
            this.dont_have.TabIndex = 8;
            this.dont_have.Text = "Not Registered?";
            this.dont_have.UseCustomBackColor = true;
            this.dont_have.UseCustomForeColor = true;
            this.dont_have.UseStyleColors = true;
            this.dont_have.Visible = false;
            // 
            // login
            // 
            this.login.AutoSize = true;
            this.login.FontSize = MetroFramework.MetroLabelSize.Tall;
            this.login.FontWeight = MetroFramework.MetroLabelWeight.Bold;
            this.login.ForeColor = System.Drawing.Color.Black;
            this.login.Location = new System.Drawing.Point(71, 37);
            this.login.Name = "login";
            this.login.Size = new System.Drawing.Size(199, 25);
            this.login.TabIndex = 1;
            this.login.Text = "Login to your account";
            this.login.UseCustomBackColor = true;
            this.login.UseCustomForeColor = true;
            this.login.UseStyleColors = true;
            // 
            // home_btn_sign_in
            // 
            this.home_btn_sign_in.AutoSize = true;
            this.home_btn_sign_in.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(47)))), ((int)(((byte)(86)))), ((int)(((byte)(233)))));
            this.home_btn_sign_in.Controls.Add(this.sign_in);
            this.home_btn_sign_in.Cursor = System.Windows.Forms.Cursors.Hand;
            this.home_btn_sign_in.Location = new System.Drawing.Point(47, 235);
            this.home_btn_sign_in.Name = "home_btn_sign_in";
            this.home_btn_sign_in.Size = new System.Drawing.Size(247, 40);
            this.home_btn_sign_in.TabIndex = 7;
            this.home_btn_sign_in.Click += new System.EventHandler(this.home_btn_sign_in_Click);
            // 
            // sign_in
            // 
            this.sign_in.AutoSize = true;
            this.sign_in.FontSize = MetroFramework.MetroLabelSize.Tall;
            this.sign_in.FontWeight = MetroFramework.MetroLabelWeight.Regular;
            this.sign_in.ForeColor = System.Drawing.Color.White;
            this.sign_in.Location = new System.Drawing.Point(95, 6);
            this.sign_in.Name = "sign_in";
            this.sign_in.Size = new System.Drawing.Size(67, 25);
            this.sign_in.TabIndex = 0;
            this.sign_in.Text = "Sign In";
            this.sign_in.UseCustomBackColor = true;
            this.sign_in.UseCustomForeColor = true;
            this.sign_in.UseStyleColors = true;
            this.sign_in.Click += new System.EventHandler(this.sign_in_Click);
            // 
            // pan_pass
            // 
            this.pan_pass.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(96)))), ((int)(((byte)(173)))));
            this.pan_pass.Location = new System.Drawing.Point(47, 209);
            this.pan_pass.Name = "pan_pass";
            this.pan_pass.Size = new System.Drawing.Size(247, 2);
            this.pan_pass.TabIndex = 6;
            // 
            // pan_user
            // 
            this.pan_user.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(96)))), ((int)(((byte)(173)))));
            this.pan_user.Location = new System.Drawing.Point(47, 141);
            this.pan_user.Name = "pan_user";
            this.pan_user.Size = new System.Drawing.Size(247, 2);
            this.pan_user.TabIndex = 4;
            // 
            // pictureBox3
            // 
            this.pictureBox3.Image = global::SolveVan.Properties.Resources.app_background;
            this.pictureBox3.Location = new System.Drawing.Point(359, 62);
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.Size = new System.Drawing.Size(372, 365);
            this.pictureBox3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox3.TabIndex = 10;
            this.pictureBox3.TabStop = false;
            // 
            // pic_close_window
            // 
            this.pic_close_window.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(47)))), ((int)(((byte)(86)))), ((int)(((byte)(233)))));
            this.pic_close_window.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pic_close_window.Image = ((System.Drawing.Image)(resources.GetObject("pic_close_window.Image")));
            this.pic_close_window.Location = new System.Drawing.Point(728, 11);
            this.pic_close_window.Name = "pic_close_window";
            this.pic_close_window.Size = new System.Drawing.Size(32, 30);
            this.pic_close_window.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pic_close_window.TabIndex = 8;
            this.pic_close_window.TabStop = false;
            this.pic_close_window.Click += new System.EventHandler(this.pic_close_window_Click);
            // 
            // Home
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(774, 466);
            this.ControlBox = false;
            this.Controls.Add(this.home_pan_header);
            this.DisplayHeader = false;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Movable = false;
            this.Name = "Home";
            this.Padding = new System.Windows.Forms.Padding(20, 30, 20, 20);
            this.ShadowType = MetroFramework.Forms.MetroFormShadowType.None;
            this.Text = "SolveVan";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Home_FormClosed);
            this.Load += new System.EventHandler(this.Home_Load);
            this.pan_side_bar.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.home_pan_header.ResumeLayout(false);
            this.home_login.ResumeLayout(false);
            this.home_login.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.non_vi)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.visible)).EndInit();
            this.home_btn_sign_in.ResumeLayout(false);
            this.home_btn_sign_in.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic_close_window)).EndInit();
            this.ResumeLayout(false);

        }

        private System.ComponentModel.BackgroundWorker bg_loginer;
        private System.Windows.Forms.PictureBox pic_close_window;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Panel pan_side_bar;
        private System.Windows.Forms.Timer hme_time;
        private System.Windows.Forms.Panel home_pan_header;
        private System.Windows.Forms.PictureBox pictureBox3;
        private System.Windows.Forms.Panel home_login;
        private MetroFramework.Controls.MetroLabel lbl_password;
        private System.Windows.Forms.PictureBox non_vi;
        private System.Windows.Forms.PictureBox visible;
        private MetroFramework.Controls.MetroLabel lbl_email;
        private System.Windows.Forms.TextBox txt_user;
        private System.Windows.Forms.TextBox txt_pass;
        private MetroFramework.Controls.MetroLabel forgot;
        private MetroFramework.Controls.MetroLabel create_acc;
        private MetroFramework.Controls.MetroLabel dont_have;
        private MetroFramework.Controls.MetroLabel login;
        private System.Windows.Forms.Panel home_btn_sign_in;
        private MetroFramework.Controls.MetroLabel sign_in;
        private System.Windows.Forms.Panel pan_pass;
        private System.Windows.Forms.Panel pan_user;
    }
}
