namespace SolveVan
{
    partial class SyncConfigDialog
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
            this.panel1 = new System.Windows.Forms.Panel();
            this.cmb_ending = new MetroFramework.Controls.MetroComboBox();
            this.metroLabel3 = new MetroFramework.Controls.MetroLabel();
            this.cmb_starting = new MetroFramework.Controls.MetroComboBox();
            this.metroLabel2 = new MetroFramework.Controls.MetroLabel();
            this.cmb_timezone = new MetroFramework.Controls.MetroComboBox();
            this.metroLabel1 = new MetroFramework.Controls.MetroLabel();
            this.lbl_sync_cancel = new MetroFramework.Controls.MetroLabel();
            this.lbl_sync_add = new MetroFramework.Controls.MetroLabel();
            this.lbl_sync_cpy = new MetroFramework.Controls.MetroLabel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.cmb_ending);
            this.panel1.Controls.Add(this.metroLabel3);
            this.panel1.Controls.Add(this.cmb_starting);
            this.panel1.Controls.Add(this.metroLabel2);
            this.panel1.Controls.Add(this.cmb_timezone);
            this.panel1.Controls.Add(this.metroLabel1);
            this.panel1.Controls.Add(this.lbl_sync_cancel);
            this.panel1.Controls.Add(this.lbl_sync_add);
            this.panel1.Controls.Add(this.lbl_sync_cpy);
            this.panel1.Controls.Add(this.panel3);
            this.panel1.Controls.Add(this.panel2);
            this.panel1.ForeColor = System.Drawing.Color.FromArgb(0, 150, 124);
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(408, 313);
            this.panel1.TabIndex = 0;
            // 
            // cmb_ending
            // 
            this.cmb_ending.Enabled = false;
            this.cmb_ending.FormattingEnabled = true;
            this.cmb_ending.ItemHeight = 23;
            this.cmb_ending.Location = new System.Drawing.Point(138, 201);
            this.cmb_ending.Name = "cmb_ending";
            this.cmb_ending.Size = new System.Drawing.Size(252, 29);
            this.cmb_ending.TabIndex = 13;
            this.cmb_ending.UseSelectable = true;
            // 
            // metroLabel3
            // 
            this.metroLabel3.AutoSize = true;
            this.metroLabel3.BackColor = System.Drawing.Color.White;
            this.metroLabel3.FontWeight = MetroFramework.MetroLabelWeight.Regular;
            this.metroLabel3.Location = new System.Drawing.Point(10, 206);
            this.metroLabel3.Name = "metroLabel3";
            this.metroLabel3.Size = new System.Drawing.Size(65, 19);
            this.metroLabel3.TabIndex = 12;
            this.metroLabel3.Text = "End Date";
            // 
            // cmb_starting
            // 
            this.cmb_starting.DropDownHeight = 100;
            this.cmb_starting.FormattingEnabled = true;
            this.cmb_starting.IntegralHeight = false;
            this.cmb_starting.ItemHeight = 23;
            this.cmb_starting.Location = new System.Drawing.Point(138, 143);
            this.cmb_starting.Name = "cmb_starting";
            this.cmb_starting.Size = new System.Drawing.Size(252, 29);
            this.cmb_starting.TabIndex = 11;
            this.cmb_starting.UseSelectable = true;
            // 
            // metroLabel2
            // 
            this.metroLabel2.AutoSize = true;
            this.metroLabel2.FontWeight = MetroFramework.MetroLabelWeight.Regular;
            this.metroLabel2.Location = new System.Drawing.Point(10, 148);
            this.metroLabel2.Name = "metroLabel2";
            this.metroLabel2.Size = new System.Drawing.Size(74, 19);
            this.metroLabel2.TabIndex = 10;
            this.metroLabel2.Text = "From Date";
            // 
            // cmb_timezone
            // 
            this.cmb_timezone.DropDownHeight = 100;
            this.cmb_timezone.FormattingEnabled = true;
            this.cmb_timezone.IntegralHeight = false;
            this.cmb_timezone.ItemHeight = 23;
            this.cmb_timezone.Location = new System.Drawing.Point(138, 87);
            this.cmb_timezone.Name = "cmb_timezone";
            this.cmb_timezone.Size = new System.Drawing.Size(252, 29);
            this.cmb_timezone.TabIndex = 9;
            this.cmb_timezone.UseCustomBackColor = true;
            this.cmb_timezone.UseCustomForeColor = true;
            this.cmb_timezone.UseSelectable = true;
            this.cmb_timezone.UseStyleColors = true;
            // 
            // metroLabel1
            // 
            this.metroLabel1.AutoSize = true;
            this.metroLabel1.FontWeight = MetroFramework.MetroLabelWeight.Regular;
            this.metroLabel1.Location = new System.Drawing.Point(10, 91);
            this.metroLabel1.Name = "metroLabel1";
            this.metroLabel1.Size = new System.Drawing.Size(115, 19);
            this.metroLabel1.TabIndex = 8;
            this.metroLabel1.Text = "Default Timezone";
            // 
            // lbl_sync_cancel
            // 
            this.lbl_sync_cancel.AutoSize = true;
            this.lbl_sync_cancel.BackColor = System.Drawing.Color.Transparent;
            this.lbl_sync_cancel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lbl_sync_cancel.FontWeight = MetroFramework.MetroLabelWeight.Bold;
            this.lbl_sync_cancel.ForeColor = System.Drawing.Color.FromArgb(47, 86, 233);
            this.lbl_sync_cancel.Location = new System.Drawing.Point(256, 274);
            this.lbl_sync_cancel.Name = "lbl_sync_cancel";
            this.lbl_sync_cancel.Size = new System.Drawing.Size(53, 19);
            this.lbl_sync_cancel.TabIndex = 6;
            this.lbl_sync_cancel.Text = "Cancel";
            this.lbl_sync_cancel.UseCustomBackColor = true;
            this.lbl_sync_cancel.UseCustomForeColor = true;
            this.lbl_sync_cancel.UseStyleColors = true;
            this.lbl_sync_cancel.Click += new System.EventHandler(this.Lbl_sync_cancel_Click);
            // 
            // lbl_sync_add
            // 
            this.lbl_sync_add.AutoSize = true;
            this.lbl_sync_add.BackColor = System.Drawing.Color.Transparent;
            this.lbl_sync_add.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lbl_sync_add.FontWeight = MetroFramework.MetroLabelWeight.Bold;
            this.lbl_sync_add.ForeColor = System.Drawing.Color.FromArgb(47, 86, 233);
            this.lbl_sync_add.Location = new System.Drawing.Point(339, 274);
            this.lbl_sync_add.Name = "lbl_sync_add";
            this.lbl_sync_add.Size = new System.Drawing.Size(37, 19);
            this.lbl_sync_add.TabIndex = 5;
            this.lbl_sync_add.Text = "Add";
            this.lbl_sync_add.UseCustomBackColor = true;
            this.lbl_sync_add.UseCustomForeColor = true;
            this.lbl_sync_add.UseStyleColors = true;
            this.lbl_sync_add.Click += new System.EventHandler(this.Lbl_sync_add_Click);
            // 
            // lbl_sync_cpy
            // 
            this.lbl_sync_cpy.AutoSize = true;
            this.lbl_sync_cpy.FontWeight = MetroFramework.MetroLabelWeight.Bold;
            this.lbl_sync_cpy.ForeColor = System.Drawing.Color.FromArgb(47, 86, 233);
            this.lbl_sync_cpy.Location = new System.Drawing.Point(10, 20);
            this.lbl_sync_cpy.Name = "lbl_sync_cpy";
            this.lbl_sync_cpy.Size = new System.Drawing.Size(117, 19);
            this.lbl_sync_cpy.TabIndex = 4;
            this.lbl_sync_cpy.Text = "Demo Company";
            this.lbl_sync_cpy.UseCustomBackColor = true;
            this.lbl_sync_cpy.UseCustomForeColor = true;
            this.lbl_sync_cpy.UseStyleColors = true;
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.panel3.Location = new System.Drawing.Point(4, 255);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(400, 1);
            this.panel3.TabIndex = 2;
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.FromArgb(224, 224, 244);
            this.panel2.Location = new System.Drawing.Point(4, 59);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(400, 1);
            this.panel2.TabIndex = 0;
            // 
            // SyncConfigDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(407, 313);
            this.ControlBox = false;
            this.Controls.Add(this.panel1);
            this.DisplayHeader = false;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Movable = false;
            this.Name = "SyncConfigDialog";
            this.Padding = new System.Windows.Forms.Padding(20, 30, 20, 20);
            this.Resizable = false;
            this.ShadowType = MetroFramework.Forms.MetroFormShadowType.AeroShadow;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "SolveVan";
            this.Theme = MetroFramework.MetroThemeStyle.Default;
            this.Load += new System.EventHandler(this.SyncConfigDialog_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel3;
        private MetroFramework.Controls.MetroLabel lbl_sync_cpy;
        private MetroFramework.Controls.MetroLabel lbl_sync_add;
        private MetroFramework.Controls.MetroLabel lbl_sync_cancel;
        private MetroFramework.Controls.MetroLabel metroLabel1;
        private MetroFramework.Controls.MetroComboBox cmb_ending;
        private MetroFramework.Controls.MetroLabel metroLabel3;
        private MetroFramework.Controls.MetroComboBox cmb_starting;
        private MetroFramework.Controls.MetroLabel metroLabel2;
        private MetroFramework.Controls.MetroComboBox cmb_timezone;
    }
}
