using MetroFramework.Forms;

namespace SolveVan
{
    partial class CompRemove : MetroForm
    {
        private global::System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.alert_pan_bg = new MetroFramework.Controls.MetroPanel();
            this.btn_not_now = new MetroFramework.Controls.MetroPanel();
            this.txt_not_now = new MetroFramework.Controls.MetroLabel();
            this.btn_okay = new MetroFramework.Controls.MetroPanel();
            this.txt_okay = new MetroFramework.Controls.MetroLabel();
            this.txt_message = new MetroFramework.Controls.MetroLabel();
            this.txt_header = new MetroFramework.Controls.MetroLabel();
            this.alert_pan_bg.SuspendLayout();
            this.btn_not_now.SuspendLayout();
            this.btn_okay.SuspendLayout();
            this.SuspendLayout();
            // 
            // alert_pan_bg
            // 
            this.alert_pan_bg.Controls.Add(this.btn_not_now);
            this.alert_pan_bg.Controls.Add(this.btn_okay);
            this.alert_pan_bg.Controls.Add(this.txt_message);
            this.alert_pan_bg.Controls.Add(this.txt_header);
            this.alert_pan_bg.HorizontalScrollbarBarColor = true;
            this.alert_pan_bg.HorizontalScrollbarHighlightOnWheel = false;
            this.alert_pan_bg.HorizontalScrollbarSize = 10;
            this.alert_pan_bg.Location = new System.Drawing.Point(-2, -4);
            this.alert_pan_bg.Name = "alert_pan_bg";
            this.alert_pan_bg.Size = new System.Drawing.Size(505, 189);
            this.alert_pan_bg.TabIndex = 1;
            this.alert_pan_bg.UseCustomBackColor = true;
            this.alert_pan_bg.UseCustomForeColor = true;
            this.alert_pan_bg.UseStyleColors = true;
            this.alert_pan_bg.VerticalScrollbarBarColor = true;
            this.alert_pan_bg.VerticalScrollbarHighlightOnWheel = false;
            this.alert_pan_bg.VerticalScrollbarSize = 10;
            // 
            // btn_not_now
            // 
            this.btn_not_now.Controls.Add(this.txt_not_now);
            this.btn_not_now.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btn_not_now.HorizontalScrollbarBarColor = true;
            this.btn_not_now.HorizontalScrollbarHighlightOnWheel = false;
            this.btn_not_now.HorizontalScrollbarSize = 10;
            this.btn_not_now.Location = new System.Drawing.Point(241, 125);
            this.btn_not_now.Name = "btn_not_now";
            this.btn_not_now.Size = new System.Drawing.Size(108, 34);
            this.btn_not_now.TabIndex = 5;
            this.btn_not_now.UseCustomBackColor = true;
            this.btn_not_now.UseCustomForeColor = true;
            this.btn_not_now.UseStyleColors = true;
            this.btn_not_now.VerticalScrollbarBarColor = true;
            this.btn_not_now.VerticalScrollbarHighlightOnWheel = false;
            this.btn_not_now.VerticalScrollbarSize = 10;
            this.btn_not_now.Click += new System.EventHandler(this.btn_not_now_Click);
            // 
            // txt_not_now
            // 
            this.txt_not_now.AutoSize = true;
            this.txt_not_now.FontWeight = MetroFramework.MetroLabelWeight.Regular;
            this.txt_not_now.Location = new System.Drawing.Point(22, 7);
            this.txt_not_now.Name = "txt_not_now";
            this.txt_not_now.Size = new System.Drawing.Size(64, 19);
            this.txt_not_now.TabIndex = 2;
            this.txt_not_now.Text = "Not Now";
            this.txt_not_now.UseCustomBackColor = true;
            this.txt_not_now.UseCustomForeColor = true;
            this.txt_not_now.UseStyleColors = true;
            this.txt_not_now.Click += new System.EventHandler(this.txt_not_now_Click);
            // 
            // btn_okay
            // 
            this.btn_okay.Controls.Add(this.txt_okay);
            this.btn_okay.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btn_okay.HorizontalScrollbarBarColor = true;
            this.btn_okay.HorizontalScrollbarHighlightOnWheel = false;
            this.btn_okay.HorizontalScrollbarSize = 10;
            this.btn_okay.Location = new System.Drawing.Point(370, 125);
            this.btn_okay.Name = "btn_okay";
            this.btn_okay.Size = new System.Drawing.Size(108, 34);
            this.btn_okay.TabIndex = 4;
            this.btn_okay.UseCustomBackColor = true;
            this.btn_okay.UseCustomForeColor = true;
            this.btn_okay.UseStyleColors = true;
            this.btn_okay.VerticalScrollbarBarColor = true;
            this.btn_okay.VerticalScrollbarHighlightOnWheel = false;
            this.btn_okay.VerticalScrollbarSize = 10;
            this.btn_okay.Click += new System.EventHandler(this.btn_okay_Click);
            // 
            // txt_okay
            // 
            this.txt_okay.AutoSize = true;
            this.txt_okay.FontWeight = MetroFramework.MetroLabelWeight.Regular;
            this.txt_okay.Location = new System.Drawing.Point(33, 7);
            this.txt_okay.Name = "txt_okay";
            this.txt_okay.Size = new System.Drawing.Size(41, 19);
            this.txt_okay.TabIndex = 2;
            this.txt_okay.Text = "Okay";
            this.txt_okay.UseCustomBackColor = true;
            this.txt_okay.UseCustomForeColor = true;
            this.txt_okay.UseStyleColors = true;
            this.txt_okay.Click += new System.EventHandler(this.txt_okay_Click);
            // 
            // txt_message
            // 
            this.txt_message.AutoSize = true;
            this.txt_message.Location = new System.Drawing.Point(24, 68);
            this.txt_message.Name = "txt_message";
            this.txt_message.Size = new System.Drawing.Size(238, 19);
            this.txt_message.TabIndex = 3;
            this.txt_message.Text = "Do you want to remove this company ?";
            this.txt_message.UseCustomBackColor = true;
            this.txt_message.UseCustomForeColor = true;
            this.txt_message.UseMnemonic = false;
            this.txt_message.UseStyleColors = true;
            // 
            // txt_header
            // 
            this.txt_header.AutoSize = true;
            this.txt_header.FontSize = MetroFramework.MetroLabelSize.Tall;
            this.txt_header.Location = new System.Drawing.Point(24, 31);
            this.txt_header.Name = "txt_header";
            this.txt_header.Size = new System.Drawing.Size(53, 25);
            this.txt_header.TabIndex = 2;
            this.txt_header.Text = "Alert!";
            this.txt_header.UseCustomBackColor = true;
            this.txt_header.UseCustomForeColor = true;
            this.txt_header.UseMnemonic = false;
            this.txt_header.UseStyleColors = true;
            // 
            // CompRemove
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(500, 181);
            this.Controls.Add(this.alert_pan_bg);
            this.Name = "CompRemove";
            this.Text = "CompRemove";
            this.Load += new System.EventHandler(this.CompRemove_Load);
            this.alert_pan_bg.ResumeLayout(false);
            this.alert_pan_bg.PerformLayout();
            this.btn_not_now.ResumeLayout(false);
            this.btn_not_now.PerformLayout();
            this.btn_okay.ResumeLayout(false);
            this.btn_okay.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        private MetroFramework.Controls.MetroPanel alert_pan_bg;
        private MetroFramework.Controls.MetroPanel btn_not_now;
        private MetroFramework.Controls.MetroLabel txt_not_now;
        private MetroFramework.Controls.MetroPanel btn_okay;
        private MetroFramework.Controls.MetroLabel txt_okay;
        private MetroFramework.Controls.MetroLabel txt_message;
        private MetroFramework.Controls.MetroLabel txt_header;
    }
}
