using MetroFramework.Forms;
using System.Windows.Forms;

namespace SolveVan
{
    partial class CPYInfo : MetroForm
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
            this.panel2 = new System.Windows.Forms.Panel();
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
            this.panel4 = new System.Windows.Forms.Panel();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.White;
            this.panel2.Controls.Add(this.cmb_ending);
            this.panel2.Controls.Add(this.metroLabel3);
            this.panel2.Controls.Add(this.cmb_starting);
            this.panel2.Controls.Add(this.metroLabel2);
            this.panel2.Controls.Add(this.cmb_timezone);
            this.panel2.Controls.Add(this.metroLabel1);
            this.panel2.Controls.Add(this.lbl_sync_cancel);
            this.panel2.Controls.Add(this.lbl_sync_add);
            this.panel2.Controls.Add(this.lbl_sync_cpy);
            this.panel2.Controls.Add(this.panel3);
            this.panel2.Controls.Add(this.panel4);
            this.panel2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(150)))), ((int)(((byte)(124)))));
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(456, 319);
            this.panel2.TabIndex = 2;
            // 
            // cmb_ending
            // 
            this.cmb_ending.DropDownHeight = 100;
            this.cmb_ending.Enabled = false;
            this.cmb_ending.FormattingEnabled = true;
            this.cmb_ending.IntegralHeight = false;
            this.cmb_ending.ItemHeight = 23;
            this.cmb_ending.Location = new System.Drawing.Point(165, 205);
            this.cmb_ending.Name = "cmb_ending";
            this.cmb_ending.Size = new System.Drawing.Size(278, 29);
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
            this.cmb_starting.Location = new System.Drawing.Point(165, 147);
            this.cmb_starting.Name = "cmb_starting";
            this.cmb_starting.Size = new System.Drawing.Size(278, 29);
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
            this.cmb_timezone.Location = new System.Drawing.Point(165, 91);
            this.cmb_timezone.Name = "cmb_timezone";
            this.cmb_timezone.Size = new System.Drawing.Size(278, 29);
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
            this.lbl_sync_cancel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(47)))), ((int)(((byte)(86)))), ((int)(((byte)(233)))));
            this.lbl_sync_cancel.Location = new System.Drawing.Point(289, 282);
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
            this.lbl_sync_add.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(47)))), ((int)(((byte)(86)))), ((int)(((byte)(233)))));
            this.lbl_sync_add.Location = new System.Drawing.Point(374, 282);
            this.lbl_sync_add.Name = "lbl_sync_add";
            this.lbl_sync_add.Size = new System.Drawing.Size(58, 19);
            this.lbl_sync_add.TabIndex = 5;
            this.lbl_sync_add.Text = "Update";
            this.lbl_sync_add.UseCustomBackColor = true;
            this.lbl_sync_add.UseCustomForeColor = true;
            this.lbl_sync_add.UseStyleColors = true;
            this.lbl_sync_add.Click += new System.EventHandler(this.Lbl_sync_add_Click);
            // 
            // lbl_sync_cpy
            // 
            this.lbl_sync_cpy.AutoSize = true;
            this.lbl_sync_cpy.FontWeight = MetroFramework.MetroLabelWeight.Bold;
            this.lbl_sync_cpy.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(47)))), ((int)(((byte)(86)))), ((int)(((byte)(233)))));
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
            this.panel3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.panel3.Location = new System.Drawing.Point(4, 266);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(450, 1);
            this.panel3.TabIndex = 2;
            // 
            // panel4
            // 
            this.panel4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(244)))));
            this.panel4.Location = new System.Drawing.Point(4, 59);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(450, 1);
            this.panel4.TabIndex = 0;
            // 
            // CPYInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(455, 318);
            this.ControlBox = false;
            this.Controls.Add(this.panel2);
            this.DisplayHeader = false;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Movable = false;
            this.Name = "CPYInfo";
            this.Padding = new System.Windows.Forms.Padding(20, 30, 20, 20);
            this.Resizable = false;
            this.ShadowType = MetroFramework.Forms.MetroFormShadowType.AeroShadow;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "CPYInfo";
            this.Load += new System.EventHandler(this.CPYInfo_Load);
            this.Shown += new System.EventHandler(this.CPYInfo_Shown);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        private Panel panel2;
        private MetroFramework.Controls.MetroComboBox cmb_ending;
        private MetroFramework.Controls.MetroLabel metroLabel3;
        private MetroFramework.Controls.MetroComboBox cmb_starting;
        private MetroFramework.Controls.MetroLabel metroLabel2;
        private MetroFramework.Controls.MetroComboBox cmb_timezone;
        private MetroFramework.Controls.MetroLabel metroLabel1;
        private MetroFramework.Controls.MetroLabel lbl_sync_cancel;
        private MetroFramework.Controls.MetroLabel lbl_sync_add;
        private MetroFramework.Controls.MetroLabel lbl_sync_cpy;
        private Panel panel3;
        private Panel panel4;
    }
}
