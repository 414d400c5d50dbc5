namespace SolveVan
{
    partial class AlertMessage
    {
        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.alert_pan_bg = new MetroFramework.Controls.MetroPanel();
            this.btn_okay = new MetroFramework.Controls.MetroPanel();
            this.txt_okay = new MetroFramework.Controls.MetroLabel();
            this.txt_message = new MetroFramework.Controls.MetroLabel();
            this.txt_header = new MetroFramework.Controls.MetroLabel();
            this.alert_pan_bg.SuspendLayout();
            this.btn_okay.SuspendLayout();
            this.SuspendLayout();
            // 
            // alert_pan_bg
            // 
            this.alert_pan_bg.Controls.Add(this.btn_okay);
            this.alert_pan_bg.Controls.Add(this.txt_message);
            this.alert_pan_bg.Controls.Add(this.txt_header);
            this.alert_pan_bg.Dock = System.Windows.Forms.DockStyle.Fill;
            this.alert_pan_bg.Name = "alert_pan_bg";
            this.alert_pan_bg.UseCustomBackColor = true;
            // 
            // btn_okay
            // 
            this.btn_okay.Controls.Add(this.txt_okay);
            this.btn_okay.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btn_okay.Location = new System.Drawing.Point(370, 125);
            this.btn_okay.Name = "btn_okay";
            this.btn_okay.Size = new System.Drawing.Size(108, 34);
            this.btn_okay.UseCustomBackColor = true;
            this.btn_okay.Click += new System.EventHandler(this.btn_okay_Click);
            // 
            // txt_okay
            // 
            this.txt_okay.AutoSize = true;
            this.txt_okay.FontWeight = MetroFramework.MetroLabelWeight.Regular;
            this.txt_okay.Location = new System.Drawing.Point(33, 7);
            this.txt_okay.Name = "txt_okay";
            this.txt_okay.Text = "Okay";
            this.txt_okay.UseCustomBackColor = true;
            this.txt_okay.UseCustomForeColor = true;
            this.txt_okay.Click += new System.EventHandler(this.btn_okay_Click);
            // 
            // txt_message
            // 
            this.txt_message.AutoSize = true;
            this.txt_message.Location = new System.Drawing.Point(24, 68);
            this.txt_message.Name = "txt_message";
            this.txt_message.UseCustomBackColor = true;
            this.txt_message.UseCustomForeColor = true;
            this.txt_message.UseMnemonic = false;
            // 
            // txt_header
            // 
            this.txt_header.AutoSize = true;
            this.txt_header.FontSize = MetroFramework.MetroLabelSize.Tall;
            this.txt_header.Location = new System.Drawing.Point(24, 31);
            this.txt_header.Name = "txt_header";
            this.txt_header.UseCustomBackColor = true;
            this.txt_header.UseCustomForeColor = true;
            this.txt_header.UseMnemonic = false;
            // 
            // AlertMessage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(500, 181);
            this.Controls.Add(this.alert_pan_bg);
            this.Name = "AlertMessage";
            this.Text = "AlertMessage";
            this.Load += new System.EventHandler(this.AlertMessage_Load);
            this.alert_pan_bg.ResumeLayout(false);
            this.alert_pan_bg.PerformLayout();
            this.btn_okay.ResumeLayout(false);
            this.btn_okay.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        private MetroFramework.Controls.MetroPanel alert_pan_bg;
        private MetroFramework.Controls.MetroPanel btn_okay;
        private MetroFramework.Controls.MetroLabel txt_okay;
        private MetroFramework.Controls.MetroLabel txt_message;
        private MetroFramework.Controls.MetroLabel txt_header;
    }
}
