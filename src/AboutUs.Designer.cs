namespace SolveVan
{
    partial class AboutUs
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.ab_pan_cont = new MetroFramework.Controls.MetroPanel();
            this.ab_con_header = new MetroFramework.Controls.MetroLabel();
            this.metroPanel1 = new MetroFramework.Controls.MetroPanel();
            this.ab_lbl_type_name = new MetroFramework.Controls.MetroLabel();
            this.ab_lbl_type = new MetroFramework.Controls.MetroLabel();
            this.ab_lbl_ram_size = new MetroFramework.Controls.MetroLabel();
            this.ab_lbl_ram = new MetroFramework.Controls.MetroLabel();
            this.ab_lbl_pro_name = new MetroFramework.Controls.MetroLabel();
            this.ab_lbl_pro = new MetroFramework.Controls.MetroLabel();
            this.ab_lbl_arch_name = new MetroFramework.Controls.MetroLabel();
            this.ab_lbl_arch = new MetroFramework.Controls.MetroLabel();
            this.ab_lbl_os_name = new MetroFramework.Controls.MetroLabel();
            this.ab_lbl_os = new MetroFramework.Controls.MetroLabel();
            this.ab_pan_cont.SuspendLayout();
            this.metroPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // ab_pan_cont
            // 
            this.ab_pan_cont.Controls.Add(this.ab_con_header);
            this.ab_pan_cont.Controls.Add(this.metroPanel1);
            this.ab_pan_cont.HorizontalScrollbarBarColor = true;
            this.ab_pan_cont.HorizontalScrollbarHighlightOnWheel = false;
            this.ab_pan_cont.HorizontalScrollbarSize = 10;
            this.ab_pan_cont.Location = new System.Drawing.Point(-1, -2);
            this.ab_pan_cont.Name = "ab_pan_cont";
            this.ab_pan_cont.Size = new System.Drawing.Size(540, 382);
            this.ab_pan_cont.TabIndex = 0;
            this.ab_pan_cont.UseCustomBackColor = true;
            this.ab_pan_cont.UseCustomForeColor = true;
            this.ab_pan_cont.UseStyleColors = true;
            this.ab_pan_cont.VerticalScrollbarBarColor = true;
            this.ab_pan_cont.VerticalScrollbarHighlightOnWheel = false;
            this.ab_pan_cont.VerticalScrollbarSize = 10;
            // 
            // ab_con_header
            // 
            this.ab_con_header.AutoSize = true;
            this.ab_con_header.FontSize = MetroFramework.MetroLabelSize.Tall;
            this.ab_con_header.FontWeight = MetroFramework.MetroLabelWeight.Regular;
            this.ab_con_header.Location = new System.Drawing.Point(24, 32);
            this.ab_con_header.Name = "ab_con_header";
            this.ab_con_header.Size = new System.Drawing.Size(183, 25);
            this.ab_con_header.TabIndex = 5;
            this.ab_con_header.Text = "System Configuration";
            this.ab_con_header.UseCustomBackColor = true;
            this.ab_con_header.UseCustomForeColor = true;
            this.ab_con_header.UseStyleColors = true;
            // 
            // metroPanel1
            // 
            this.metroPanel1.Controls.Add(this.ab_lbl_type_name);
            this.metroPanel1.Controls.Add(this.ab_lbl_type);
            this.metroPanel1.Controls.Add(this.ab_lbl_ram_size);
            this.metroPanel1.Controls.Add(this.ab_lbl_ram);
            this.metroPanel1.Controls.Add(this.ab_lbl_pro_name);
            this.metroPanel1.Controls.Add(this.ab_lbl_pro);
            this.metroPanel1.Controls.Add(this.ab_lbl_arch_name);
            this.metroPanel1.Controls.Add(this.ab_lbl_arch);
            this.metroPanel1.Controls.Add(this.ab_lbl_os_name);
            this.metroPanel1.Controls.Add(this.ab_lbl_os);
            this.metroPanel1.HorizontalScrollbarBarColor = true;
            this.metroPanel1.HorizontalScrollbarHighlightOnWheel = false;
            this.metroPanel1.HorizontalScrollbarSize = 10;
            this.metroPanel1.Location = new System.Drawing.Point(32, 83);
            this.metroPanel1.Name = "metroPanel1";
            this.metroPanel1.Size = new System.Drawing.Size(473, 270);
            this.metroPanel1.TabIndex = 4;
            this.metroPanel1.VerticalScrollbarBarColor = true;
            this.metroPanel1.VerticalScrollbarHighlightOnWheel = false;
            this.metroPanel1.VerticalScrollbarSize = 10;
            // 
            // ab_lbl_type_name
            // 
            this.ab_lbl_type_name.AutoSize = true;
            this.ab_lbl_type_name.FontWeight = MetroFramework.MetroLabelWeight.Regular;
            this.ab_lbl_type_name.Location = new System.Drawing.Point(205, 186);
            this.ab_lbl_type_name.Name = "ab_lbl_type_name";
            this.ab_lbl_type_name.Size = new System.Drawing.Size(119, 19);
            this.ab_lbl_type_name.TabIndex = 25;
            this.ab_lbl_type_name.Text = "Operating System";
            this.ab_lbl_type_name.UseCustomBackColor = true;
            this.ab_lbl_type_name.UseCustomForeColor = true;
            this.ab_lbl_type_name.UseStyleColors = true;
            // 
            // ab_lbl_type
            // 
            this.ab_lbl_type.AutoSize = true;
            this.ab_lbl_type.FontWeight = MetroFramework.MetroLabelWeight.Regular;
            this.ab_lbl_type.Location = new System.Drawing.Point(31, 186);
            this.ab_lbl_type.Name = "ab_lbl_type";
            this.ab_lbl_type.Size = new System.Drawing.Size(70, 19);
            this.ab_lbl_type.TabIndex = 24;
            this.ab_lbl_type.Text = "Host Type";
            this.ab_lbl_type.UseCustomBackColor = true;
            this.ab_lbl_type.UseCustomForeColor = true;
            this.ab_lbl_type.UseStyleColors = true;
            // 
            // ab_lbl_ram_size
            // 
            this.ab_lbl_ram_size.AutoSize = true;
            this.ab_lbl_ram_size.FontWeight = MetroFramework.MetroLabelWeight.Regular;
            this.ab_lbl_ram_size.Location = new System.Drawing.Point(205, 143);
            this.ab_lbl_ram_size.Name = "ab_lbl_ram_size";
            this.ab_lbl_ram_size.Size = new System.Drawing.Size(119, 19);
            this.ab_lbl_ram_size.TabIndex = 23;
            this.ab_lbl_ram_size.Text = "Operating System";
            this.ab_lbl_ram_size.UseCustomBackColor = true;
            this.ab_lbl_ram_size.UseCustomForeColor = true;
            this.ab_lbl_ram_size.UseStyleColors = true;
            // 
            // ab_lbl_ram
            // 
            this.ab_lbl_ram.AutoSize = true;
            this.ab_lbl_ram.FontWeight = MetroFramework.MetroLabelWeight.Regular;
            this.ab_lbl_ram.Location = new System.Drawing.Point(31, 143);
            this.ab_lbl_ram.Name = "ab_lbl_ram";
            this.ab_lbl_ram.Size = new System.Drawing.Size(36, 19);
            this.ab_lbl_ram.TabIndex = 22;
            this.ab_lbl_ram.Text = "Ram";
            this.ab_lbl_ram.UseCustomBackColor = true;
            this.ab_lbl_ram.UseCustomForeColor = true;
            this.ab_lbl_ram.UseStyleColors = true;
            // 
            // ab_lbl_pro_name
            // 
            this.ab_lbl_pro_name.AutoSize = true;
            this.ab_lbl_pro_name.FontWeight = MetroFramework.MetroLabelWeight.Regular;
            this.ab_lbl_pro_name.Location = new System.Drawing.Point(205, 100);
            this.ab_lbl_pro_name.Name = "ab_lbl_pro_name";
            this.ab_lbl_pro_name.Size = new System.Drawing.Size(119, 19);
            this.ab_lbl_pro_name.TabIndex = 21;
            this.ab_lbl_pro_name.Text = "Operating System";
            this.ab_lbl_pro_name.UseCustomBackColor = true;
            this.ab_lbl_pro_name.UseCustomForeColor = true;
            this.ab_lbl_pro_name.UseStyleColors = true;
            // 
            // ab_lbl_pro
            // 
            this.ab_lbl_pro.AutoSize = true;
            this.ab_lbl_pro.FontWeight = MetroFramework.MetroLabelWeight.Regular;
            this.ab_lbl_pro.Location = new System.Drawing.Point(31, 100);
            this.ab_lbl_pro.Name = "ab_lbl_pro";
            this.ab_lbl_pro.Size = new System.Drawing.Size(68, 19);
            this.ab_lbl_pro.TabIndex = 20;
            this.ab_lbl_pro.Text = "Processor";
            this.ab_lbl_pro.UseCustomBackColor = true;
            this.ab_lbl_pro.UseCustomForeColor = true;
            this.ab_lbl_pro.UseStyleColors = true;
            // 
            // ab_lbl_arch_name
            // 
            this.ab_lbl_arch_name.AutoSize = true;
            this.ab_lbl_arch_name.FontWeight = MetroFramework.MetroLabelWeight.Regular;
            this.ab_lbl_arch_name.Location = new System.Drawing.Point(205, 58);
            this.ab_lbl_arch_name.Name = "ab_lbl_arch_name";
            this.ab_lbl_arch_name.Size = new System.Drawing.Size(119, 19);
            this.ab_lbl_arch_name.TabIndex = 19;
            this.ab_lbl_arch_name.Text = "Operating System";
            this.ab_lbl_arch_name.UseCustomBackColor = true;
            this.ab_lbl_arch_name.UseCustomForeColor = true;
            this.ab_lbl_arch_name.UseStyleColors = true;
            // 
            // ab_lbl_arch
            // 
            this.ab_lbl_arch.AutoSize = true;
            this.ab_lbl_arch.FontWeight = MetroFramework.MetroLabelWeight.Regular;
            this.ab_lbl_arch.Location = new System.Drawing.Point(31, 58);
            this.ab_lbl_arch.Name = "ab_lbl_arch";
            this.ab_lbl_arch.Size = new System.Drawing.Size(83, 19);
            this.ab_lbl_arch.TabIndex = 18;
            this.ab_lbl_arch.Text = "Architecture";
            this.ab_lbl_arch.UseCustomBackColor = true;
            this.ab_lbl_arch.UseCustomForeColor = true;
            this.ab_lbl_arch.UseStyleColors = true;
            // 
            // ab_lbl_os_name
            // 
            this.ab_lbl_os_name.AutoSize = true;
            this.ab_lbl_os_name.FontWeight = MetroFramework.MetroLabelWeight.Regular;
            this.ab_lbl_os_name.Location = new System.Drawing.Point(205, 15);
            this.ab_lbl_os_name.Name = "ab_lbl_os_name";
            this.ab_lbl_os_name.Size = new System.Drawing.Size(119, 19);
            this.ab_lbl_os_name.TabIndex = 17;
            this.ab_lbl_os_name.Text = "Operating System";
            this.ab_lbl_os_name.UseCustomBackColor = true;
            this.ab_lbl_os_name.UseCustomForeColor = true;
            this.ab_lbl_os_name.UseStyleColors = true;
            // 
            // ab_lbl_os
            // 
            this.ab_lbl_os.AutoSize = true;
            this.ab_lbl_os.FontWeight = MetroFramework.MetroLabelWeight.Regular;
            this.ab_lbl_os.Location = new System.Drawing.Point(31, 15);
            this.ab_lbl_os.Name = "ab_lbl_os";
            this.ab_lbl_os.Size = new System.Drawing.Size(119, 19);
            this.ab_lbl_os.TabIndex = 16;
            this.ab_lbl_os.Text = "Operating System";
            this.ab_lbl_os.UseCustomBackColor = true;
            this.ab_lbl_os.UseCustomForeColor = true;
            this.ab_lbl_os.UseStyleColors = true;
            // 
            // AboutUs
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(535, 374);
            this.Controls.Add(this.ab_pan_cont);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Movable = false;
            this.Name = "AboutUs";
            this.Resizable = false;
            this.ShadowType = MetroFramework.Forms.MetroFormShadowType.None;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "SolveVan";
            this.Load += new System.EventHandler(this.AboutUs_Load);
            this.ab_pan_cont.ResumeLayout(false);
            this.ab_pan_cont.PerformLayout();
            this.metroPanel1.ResumeLayout(false);
            this.metroPanel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private MetroFramework.Controls.MetroPanel ab_pan_cont;
        private MetroFramework.Controls.MetroLabel ab_con_header;
        private MetroFramework.Controls.MetroPanel metroPanel1;
        private MetroFramework.Controls.MetroLabel ab_lbl_os;
        private MetroFramework.Controls.MetroLabel ab_lbl_os_name;
        private MetroFramework.Controls.MetroLabel ab_lbl_arch_name;
        private MetroFramework.Controls.MetroLabel ab_lbl_arch;
        private MetroFramework.Controls.MetroLabel ab_lbl_ram_size;
        private MetroFramework.Controls.MetroLabel ab_lbl_ram;
        private MetroFramework.Controls.MetroLabel ab_lbl_pro_name;
        private MetroFramework.Controls.MetroLabel ab_lbl_pro;
        private MetroFramework.Controls.MetroLabel ab_lbl_type_name;
        private MetroFramework.Controls.MetroLabel ab_lbl_type;
    }
}
