namespace SolveVan
{
    partial class register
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(register));
            this.reg_pan_title = new MetroFramework.Controls.MetroPanel();
            this.pic_close_window = new System.Windows.Forms.PictureBox();
            this.reg_pan = new MetroFramework.Controls.MetroPanel();
            this.metroLabel6 = new MetroFramework.Controls.MetroLabel();
            this.metroLabel5 = new MetroFramework.Controls.MetroLabel();
            this.metroLabel4 = new MetroFramework.Controls.MetroLabel();
            this.metroLabel3 = new MetroFramework.Controls.MetroLabel();
            this.metroLabel2 = new MetroFramework.Controls.MetroLabel();
            this.txt_pwd = new MetroFramework.Controls.MetroTextBox();
            this.txt_email = new MetroFramework.Controls.MetroTextBox();
            this.txt_cno = new MetroFramework.Controls.MetroTextBox();
            this.txt_lname = new MetroFramework.Controls.MetroTextBox();
            this.txt_fname = new MetroFramework.Controls.MetroTextBox();
            this.reg_pan_sign = new MetroFramework.Controls.MetroPanel();
            this.lbl_sign_up = new MetroFramework.Controls.MetroLabel();
            this.metroLabel1 = new MetroFramework.Controls.MetroLabel();
            this.reg_pan_bottom = new MetroFramework.Controls.MetroPanel();
            this.reg_pan_title.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pic_close_window)).BeginInit();
            this.reg_pan.SuspendLayout();
            this.reg_pan_sign.SuspendLayout();
            this.SuspendLayout();
            // 
            // reg_pan_title
            // 
            this.reg_pan_title.Controls.Add(this.pic_close_window);
            this.reg_pan_title.Controls.Add(this.reg_pan);
            this.reg_pan_title.Controls.Add(this.reg_pan_bottom);
            this.reg_pan_title.HorizontalScrollbarBarColor = true;
            this.reg_pan_title.HorizontalScrollbarHighlightOnWheel = false;
            this.reg_pan_title.HorizontalScrollbarSize = 12;
            this.reg_pan_title.Location = new System.Drawing.Point(0, 0);
            this.reg_pan_title.Margin = new System.Windows.Forms.Padding(4);
            this.reg_pan_title.Name = "reg_pan_title";
            this.reg_pan_title.Size = new System.Drawing.Size(1035, 578);
            this.reg_pan_title.TabIndex = 0;
            this.reg_pan_title.UseCustomBackColor = true;
            this.reg_pan_title.UseCustomForeColor = true;
            this.reg_pan_title.UseStyleColors = true;
            this.reg_pan_title.VerticalScrollbarBarColor = true;
            this.reg_pan_title.VerticalScrollbarHighlightOnWheel = false;
            this.reg_pan_title.VerticalScrollbarSize = 13;
            // 
            // pic_close_window
            // 
            this.pic_close_window.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pic_close_window.Image = ((System.Drawing.Image)(resources.GetObject("pic_close_window.Image")));
            this.pic_close_window.Location = new System.Drawing.Point(971, 14);
            this.pic_close_window.Margin = new System.Windows.Forms.Padding(4);
            this.pic_close_window.Name = "pic_close_window";
            this.pic_close_window.Size = new System.Drawing.Size(43, 37);
            this.pic_close_window.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pic_close_window.TabIndex = 9;
            this.pic_close_window.TabStop = false;
            this.pic_close_window.Click += new System.EventHandler(this.pic_close_window_Click);
            // 
            // reg_pan
            // 
            this.reg_pan.Controls.Add(this.metroLabel6);
            this.reg_pan.Controls.Add(this.metroLabel5);
            this.reg_pan.Controls.Add(this.metroLabel4);
            this.reg_pan.Controls.Add(this.metroLabel3);
            this.reg_pan.Controls.Add(this.metroLabel2);
            this.reg_pan.Controls.Add(this.txt_pwd);
            this.reg_pan.Controls.Add(this.txt_email);
            this.reg_pan.Controls.Add(this.txt_cno);
            this.reg_pan.Controls.Add(this.txt_lname);
            this.reg_pan.Controls.Add(this.txt_fname);
            this.reg_pan.Controls.Add(this.reg_pan_sign);
            this.reg_pan.Controls.Add(this.metroLabel1);
            this.reg_pan.HorizontalScrollbarBarColor = true;
            this.reg_pan.HorizontalScrollbarHighlightOnWheel = false;
            this.reg_pan.HorizontalScrollbarSize = 12;
            this.reg_pan.Location = new System.Drawing.Point(83, 73);
            this.reg_pan.Margin = new System.Windows.Forms.Padding(4);
            this.reg_pan.Name = "reg_pan";
            this.reg_pan.Size = new System.Drawing.Size(868, 433);
            this.reg_pan.TabIndex = 2;
            this.reg_pan.UseCustomBackColor = true;
            this.reg_pan.UseCustomForeColor = true;
            this.reg_pan.UseStyleColors = true;
            this.reg_pan.VerticalScrollbarBarColor = true;
            this.reg_pan.VerticalScrollbarHighlightOnWheel = false;
            this.reg_pan.VerticalScrollbarSize = 13;
            // 
            // metroLabel6
            // 
            this.metroLabel6.AutoSize = true;
            this.metroLabel6.FontSize = MetroFramework.MetroLabelSize.Tall;
            this.metroLabel6.FontWeight = MetroFramework.MetroLabelWeight.Regular;
            this.metroLabel6.Location = new System.Drawing.Point(45, 315);
            this.metroLabel6.Name = "metroLabel6";
            this.metroLabel6.Size = new System.Drawing.Size(107, 25);
            this.metroLabel6.TabIndex = 18;
            this.metroLabel6.Text = "Expiry Date";
            this.metroLabel6.Visible = false;
            // 
            // metroLabel5
            // 
            this.metroLabel5.AutoSize = true;
            this.metroLabel5.FontSize = MetroFramework.MetroLabelSize.Tall;
            this.metroLabel5.FontWeight = MetroFramework.MetroLabelWeight.Regular;
            this.metroLabel5.Location = new System.Drawing.Point(123, 253);
            this.metroLabel5.Name = "metroLabel5";
            this.metroLabel5.Size = new System.Drawing.Size(123, 25);
            this.metroLabel5.TabIndex = 17;
            this.metroLabel5.Text = "No of licence";
            // 
            // metroLabel4
            // 
            this.metroLabel4.AutoSize = true;
            this.metroLabel4.FontSize = MetroFramework.MetroLabelSize.Tall;
            this.metroLabel4.FontWeight = MetroFramework.MetroLabelWeight.Regular;
            this.metroLabel4.Location = new System.Drawing.Point(123, 201);
            this.metroLabel4.Name = "metroLabel4";
            this.metroLabel4.Size = new System.Drawing.Size(54, 25);
            this.metroLabel4.TabIndex = 16;
            this.metroLabel4.Text = "State";
            // 
            // metroLabel3
            // 
            this.metroLabel3.AutoSize = true;
            this.metroLabel3.FontSize = MetroFramework.MetroLabelSize.Tall;
            this.metroLabel3.FontWeight = MetroFramework.MetroLabelWeight.Regular;
            this.metroLabel3.Location = new System.Drawing.Point(123, 149);
            this.metroLabel3.Name = "metroLabel3";
            this.metroLabel3.Size = new System.Drawing.Size(79, 25);
            this.metroLabel3.TabIndex = 15;
            this.metroLabel3.Text = "Address";
            // 
            // metroLabel2
            // 
            this.metroLabel2.AutoSize = true;
            this.metroLabel2.FontSize = MetroFramework.MetroLabelSize.Tall;
            this.metroLabel2.FontWeight = MetroFramework.MetroLabelWeight.Regular;
            this.metroLabel2.Location = new System.Drawing.Point(123, 97);
            this.metroLabel2.Name = "metroLabel2";
            this.metroLabel2.Size = new System.Drawing.Size(144, 25);
            this.metroLabel2.TabIndex = 14;
            this.metroLabel2.Text = "Company name";
            // 
            // txt_pwd
            // 
            this.txt_pwd.CustomButton.Image = null;
            this.txt_pwd.CustomButton.Location = new System.Drawing.Point(235, 2);
            this.txt_pwd.CustomButton.Name = "";
            this.txt_pwd.CustomButton.Size = new System.Drawing.Size(25, 25);
            this.txt_pwd.CustomButton.Style = MetroFramework.MetroColorStyle.Blue;
            this.txt_pwd.CustomButton.TabIndex = 1;
            this.txt_pwd.CustomButton.Theme = MetroFramework.MetroThemeStyle.Light;
            this.txt_pwd.CustomButton.UseSelectable = true;
            this.txt_pwd.CustomButton.Visible = false;
            this.txt_pwd.FontSize = MetroFramework.MetroTextBoxSize.Tall;
            this.txt_pwd.Lines = new string[0];
            this.txt_pwd.Location = new System.Drawing.Point(213, 315);
            this.txt_pwd.MaxLength = 32767;
            this.txt_pwd.Name = "txt_pwd";
            this.txt_pwd.PasswordChar = '\0';
            this.txt_pwd.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txt_pwd.SelectedText = "";
            this.txt_pwd.SelectionLength = 0;
            this.txt_pwd.SelectionStart = 0;
            this.txt_pwd.ShortcutsEnabled = true;
            this.txt_pwd.Size = new System.Drawing.Size(263, 30);
            this.txt_pwd.TabIndex = 13;
            this.txt_pwd.UseSelectable = true;
            this.txt_pwd.Visible = false;
            this.txt_pwd.WaterMarkColor = System.Drawing.Color.FromArgb(((int)(((byte)(109)))), ((int)(((byte)(109)))), ((int)(((byte)(109)))));
            this.txt_pwd.WaterMarkFont = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Pixel);
            // 
            // txt_email
            // 
            this.txt_email.CustomButton.Image = null;
            this.txt_email.CustomButton.Location = new System.Drawing.Point(235, 2);
            this.txt_email.CustomButton.Name = "";
            this.txt_email.CustomButton.Size = new System.Drawing.Size(25, 25);
            this.txt_email.CustomButton.Style = MetroFramework.MetroColorStyle.Blue;
            this.txt_email.CustomButton.TabIndex = 1;
            this.txt_email.CustomButton.Theme = MetroFramework.MetroThemeStyle.Light;
            this.txt_email.CustomButton.UseSelectable = true;
            this.txt_email.CustomButton.Visible = false;
            this.txt_email.FontSize = MetroFramework.MetroTextBoxSize.Tall;
            this.txt_email.Lines = new string[0];
            this.txt_email.Location = new System.Drawing.Point(373, 253);
            this.txt_email.MaxLength = 32767;
            this.txt_email.Name = "txt_email";
            this.txt_email.PasswordChar = '\0';
            this.txt_email.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txt_email.SelectedText = "";
            this.txt_email.SelectionLength = 0;
            this.txt_email.SelectionStart = 0;
            this.txt_email.ShortcutsEnabled = true;
            this.txt_email.Size = new System.Drawing.Size(263, 30);
            this.txt_email.TabIndex = 12;
            this.txt_email.UseSelectable = true;
            this.txt_email.WaterMarkColor = System.Drawing.Color.FromArgb(((int)(((byte)(109)))), ((int)(((byte)(109)))), ((int)(((byte)(109)))));
            this.txt_email.WaterMarkFont = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Pixel);
            // 
            // txt_cno
            // 
            this.txt_cno.CustomButton.Image = null;
            this.txt_cno.CustomButton.Location = new System.Drawing.Point(235, 2);
            this.txt_cno.CustomButton.Name = "";
            this.txt_cno.CustomButton.Size = new System.Drawing.Size(25, 25);
            this.txt_cno.CustomButton.Style = MetroFramework.MetroColorStyle.Blue;
            this.txt_cno.CustomButton.TabIndex = 1;
            this.txt_cno.CustomButton.Theme = MetroFramework.MetroThemeStyle.Light;
            this.txt_cno.CustomButton.UseSelectable = true;
            this.txt_cno.CustomButton.Visible = false;
            this.txt_cno.FontSize = MetroFramework.MetroTextBoxSize.Tall;
            this.txt_cno.Lines = new string[0];
            this.txt_cno.Location = new System.Drawing.Point(373, 201);
            this.txt_cno.MaxLength = 32767;
            this.txt_cno.Name = "txt_cno";
            this.txt_cno.PasswordChar = '\0';
            this.txt_cno.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txt_cno.SelectedText = "";
            this.txt_cno.SelectionLength = 0;
            this.txt_cno.SelectionStart = 0;
            this.txt_cno.ShortcutsEnabled = true;
            this.txt_cno.Size = new System.Drawing.Size(263, 30);
            this.txt_cno.TabIndex = 11;
            this.txt_cno.UseSelectable = true;
            this.txt_cno.WaterMarkColor = System.Drawing.Color.FromArgb(((int)(((byte)(109)))), ((int)(((byte)(109)))), ((int)(((byte)(109)))));
            this.txt_cno.WaterMarkFont = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Pixel);
            // 
            // txt_lname
            // 
            this.txt_lname.CustomButton.Image = null;
            this.txt_lname.CustomButton.Location = new System.Drawing.Point(235, 2);
            this.txt_lname.CustomButton.Name = "";
            this.txt_lname.CustomButton.Size = new System.Drawing.Size(25, 25);
            this.txt_lname.CustomButton.Style = MetroFramework.MetroColorStyle.Blue;
            this.txt_lname.CustomButton.TabIndex = 1;
            this.txt_lname.CustomButton.Theme = MetroFramework.MetroThemeStyle.Light;
            this.txt_lname.CustomButton.UseSelectable = true;
            this.txt_lname.CustomButton.Visible = false;
            this.txt_lname.FontSize = MetroFramework.MetroTextBoxSize.Tall;
            this.txt_lname.Lines = new string[0];
            this.txt_lname.Location = new System.Drawing.Point(373, 149);
            this.txt_lname.MaxLength = 32767;
            this.txt_lname.Name = "txt_lname";
            this.txt_lname.PasswordChar = '\0';
            this.txt_lname.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txt_lname.SelectedText = "";
            this.txt_lname.SelectionLength = 0;
            this.txt_lname.SelectionStart = 0;
            this.txt_lname.ShortcutsEnabled = true;
            this.txt_lname.Size = new System.Drawing.Size(263, 30);
            this.txt_lname.TabIndex = 10;
            this.txt_lname.UseSelectable = true;
            this.txt_lname.WaterMarkColor = System.Drawing.Color.FromArgb(((int)(((byte)(109)))), ((int)(((byte)(109)))), ((int)(((byte)(109)))));
            this.txt_lname.WaterMarkFont = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Pixel);
            // 
            // txt_fname
            // 
            this.txt_fname.CustomButton.Image = null;
            this.txt_fname.CustomButton.Location = new System.Drawing.Point(235, 2);
            this.txt_fname.CustomButton.Name = "";
            this.txt_fname.CustomButton.Size = new System.Drawing.Size(25, 25);
            this.txt_fname.CustomButton.Style = MetroFramework.MetroColorStyle.Blue;
            this.txt_fname.CustomButton.TabIndex = 1;
            this.txt_fname.CustomButton.Theme = MetroFramework.MetroThemeStyle.Light;
            this.txt_fname.CustomButton.UseSelectable = true;
            this.txt_fname.CustomButton.Visible = false;
            this.txt_fname.FontSize = MetroFramework.MetroTextBoxSize.Tall;
            this.txt_fname.Lines = new string[0];
            this.txt_fname.Location = new System.Drawing.Point(373, 97);
            this.txt_fname.MaxLength = 32767;
            this.txt_fname.Name = "txt_fname";
            this.txt_fname.PasswordChar = '\0';
            this.txt_fname.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txt_fname.SelectedText = "";
            this.txt_fname.SelectionLength = 0;
            this.txt_fname.SelectionStart = 0;
            this.txt_fname.ShortcutsEnabled = true;
            this.txt_fname.Size = new System.Drawing.Size(263, 30);
            this.txt_fname.TabIndex = 9;
            this.txt_fname.UseSelectable = true;
            this.txt_fname.WaterMarkColor = System.Drawing.Color.FromArgb(((int)(((byte)(109)))), ((int)(((byte)(109)))), ((int)(((byte)(109)))));
            this.txt_fname.WaterMarkFont = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Pixel);
            // 
            // reg_pan_sign
            // 
            this.reg_pan_sign.Controls.Add(this.lbl_sign_up);
            this.reg_pan_sign.HorizontalScrollbarBarColor = true;
            this.reg_pan_sign.HorizontalScrollbarHighlightOnWheel = false;
            this.reg_pan_sign.HorizontalScrollbarSize = 12;
            this.reg_pan_sign.Location = new System.Drawing.Point(350, 328);
            this.reg_pan_sign.Margin = new System.Windows.Forms.Padding(4);
            this.reg_pan_sign.Name = "reg_pan_sign";
            this.reg_pan_sign.Size = new System.Drawing.Size(152, 42);
            this.reg_pan_sign.TabIndex = 10;
            this.reg_pan_sign.UseCustomBackColor = true;
            this.reg_pan_sign.UseCustomForeColor = true;
            this.reg_pan_sign.UseStyleColors = true;
            this.reg_pan_sign.VerticalScrollbarBarColor = true;
            this.reg_pan_sign.VerticalScrollbarHighlightOnWheel = false;
            this.reg_pan_sign.VerticalScrollbarSize = 13;
            // 
            // lbl_sign_up
            // 
            this.lbl_sign_up.AutoSize = true;
            this.lbl_sign_up.FontWeight = MetroFramework.MetroLabelWeight.Regular;
            this.lbl_sign_up.Location = new System.Drawing.Point(18, 11);
            this.lbl_sign_up.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lbl_sign_up.Name = "lbl_sign_up";
            this.lbl_sign_up.Size = new System.Drawing.Size(119, 20);
            this.lbl_sign_up.TabIndex = 15;
            this.lbl_sign_up.Text = "Create Company";
            this.lbl_sign_up.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lbl_sign_up.UseCustomBackColor = true;
            this.lbl_sign_up.UseCustomForeColor = true;
            this.lbl_sign_up.UseStyleColors = true;
            this.lbl_sign_up.Click += new System.EventHandler(this.lbl_sign_up_Click);
            // 
            // metroLabel1
            // 
            this.metroLabel1.AutoSize = true;
            this.metroLabel1.FontSize = MetroFramework.MetroLabelSize.Tall;
            this.metroLabel1.FontWeight = MetroFramework.MetroLabelWeight.Regular;
            this.metroLabel1.Location = new System.Drawing.Point(351, 29);
            this.metroLabel1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.metroLabel1.Name = "metroLabel1";
            this.metroLabel1.Size = new System.Drawing.Size(165, 25);
            this.metroLabel1.TabIndex = 2;
            this.metroLabel1.Text = "Register Company";
            // 
            // reg_pan_bottom
            // 
            this.reg_pan_bottom.HorizontalScrollbarBarColor = true;
            this.reg_pan_bottom.HorizontalScrollbarHighlightOnWheel = false;
            this.reg_pan_bottom.HorizontalScrollbarSize = 12;
            this.reg_pan_bottom.Location = new System.Drawing.Point(0, 199);
            this.reg_pan_bottom.Margin = new System.Windows.Forms.Padding(4);
            this.reg_pan_bottom.Name = "reg_pan_bottom";
            this.reg_pan_bottom.Size = new System.Drawing.Size(1035, 375);
            this.reg_pan_bottom.TabIndex = 2;
            this.reg_pan_bottom.UseCustomBackColor = true;
            this.reg_pan_bottom.UseCustomForeColor = true;
            this.reg_pan_bottom.UseStyleColors = true;
            this.reg_pan_bottom.VerticalScrollbarBarColor = true;
            this.reg_pan_bottom.VerticalScrollbarHighlightOnWheel = false;
            this.reg_pan_bottom.VerticalScrollbarSize = 13;
            // 
            // register
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1032, 574);
            this.ControlBox = false;
            this.Controls.Add(this.reg_pan_title);
            this.DisplayHeader = false;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Movable = false;
            this.Name = "register";
            this.Padding = new System.Windows.Forms.Padding(27, 37, 27, 25);
            this.ShadowType = MetroFramework.Forms.MetroFormShadowType.None;
            this.Text = "Register";
            this.Load += new System.EventHandler(this.register_Load);
            this.reg_pan_title.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pic_close_window)).EndInit();
            this.reg_pan.ResumeLayout(false);
            this.reg_pan.PerformLayout();
            this.reg_pan_sign.ResumeLayout(false);
            this.reg_pan_sign.PerformLayout();
            this.ResumeLayout(false);

        }

        private MetroFramework.Controls.MetroPanel reg_pan_title;
        private MetroFramework.Controls.MetroPanel reg_pan_bottom;
        private MetroFramework.Controls.MetroPanel reg_pan;
        private MetroFramework.Controls.MetroLabel metroLabel1;
        private MetroFramework.Controls.MetroPanel reg_pan_sign;
        private MetroFramework.Controls.MetroLabel lbl_sign_up;
        private System.Windows.Forms.PictureBox pic_close_window;
        private MetroFramework.Controls.MetroTextBox txt_fname;
        private MetroFramework.Controls.MetroTextBox txt_pwd;
        private MetroFramework.Controls.MetroTextBox txt_email;
        private MetroFramework.Controls.MetroTextBox txt_cno;
        private MetroFramework.Controls.MetroTextBox txt_lname;
        private MetroFramework.Controls.MetroLabel metroLabel6;
        private MetroFramework.Controls.MetroLabel metroLabel5;
        private MetroFramework.Controls.MetroLabel metroLabel4;
        private MetroFramework.Controls.MetroLabel metroLabel3;
        private MetroFramework.Controls.MetroLabel metroLabel2;
    }
}
