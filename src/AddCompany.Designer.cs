namespace SolveVan
{
    partial class AddCompany
    {
        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.add_pan_main = new MetroFramework.Controls.MetroPanel();
            this.lbl_tally = new MetroFramework.Controls.MetroLabel();
            this.lst_tally = new System.Windows.Forms.ListBox();
            this.lbl_added = new MetroFramework.Controls.MetroLabel();
            this.lst_added = new System.Windows.Forms.ListBox();
            this.btn_add = new MetroFramework.Controls.MetroButton();
            this.btn_edit = new MetroFramework.Controls.MetroButton();
            this.btn_remove = new MetroFramework.Controls.MetroButton();
            this.bg_cpy_add = new System.ComponentModel.BackgroundWorker();
            this.tmr_resync = new System.Windows.Forms.Timer();
            this.add_pan_main.SuspendLayout();
            this.SuspendLayout();
            // 
            // add_pan_main
            // 
            this.add_pan_main.BackColor = System.Drawing.Color.White;
            this.add_pan_main.Controls.Add(this.lbl_tally);
            this.add_pan_main.Controls.Add(this.lst_tally);
            this.add_pan_main.Controls.Add(this.lbl_added);
            this.add_pan_main.Controls.Add(this.lst_added);
            this.add_pan_main.Controls.Add(this.btn_add);
            this.add_pan_main.Controls.Add(this.btn_edit);
            this.add_pan_main.Controls.Add(this.btn_remove);
            this.add_pan_main.Dock = System.Windows.Forms.DockStyle.Fill;
            this.add_pan_main.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(49)))), ((int)(((byte)(49)))), ((int)(((byte)(58)))));
            this.add_pan_main.Name = "add_pan_main";
            this.add_pan_main.UseCustomBackColor = true;
            // 
            // lbl_tally
            // 
            this.lbl_tally.AutoSize = true;
            this.lbl_tally.FontSize = MetroFramework.MetroLabelSize.Tall;
            this.lbl_tally.FontWeight = MetroFramework.MetroLabelWeight.Bold;
            this.lbl_tally.Location = new System.Drawing.Point(31, 30);
            this.lbl_tally.Name = "lbl_tally";
            this.lbl_tally.Text = "Companies in Tally";
            // 
            // lst_tally
            // 
            this.lst_tally.Font = new System.Drawing.Font("Segoe UI", 11.25F);
            this.lst_tally.ItemHeight = 20;
            this.lst_tally.Location = new System.Drawing.Point(35, 67);
            this.lst_tally.Name = "lst_tally";
            this.lst_tally.Size = new System.Drawing.Size(280, 244);
            // 
            // lbl_added
            // 
            this.lbl_added.AutoSize = true;
            this.lbl_added.FontSize = MetroFramework.MetroLabelSize.Tall;
            this.lbl_added.FontWeight = MetroFramework.MetroLabelWeight.Bold;
            this.lbl_added.Location = new System.Drawing.Point(340, 30);
            this.lbl_added.Name = "lbl_added";
            this.lbl_added.Text = "Added Companies";
            // 
            // lst_added
            // 
            this.lst_added.Font = new System.Drawing.Font("Segoe UI", 11.25F);
            this.lst_added.ItemHeight = 20;
            this.lst_added.Location = new System.Drawing.Point(344, 67);
            this.lst_added.Name = "lst_added";
            this.lst_added.Size = new System.Drawing.Size(280, 244);
            // 
            // btn_add
            // 
            this.btn_add.Location = new System.Drawing.Point(35, 330);
            this.btn_add.Name = "btn_add";
            this.btn_add.Size = new System.Drawing.Size(100, 35);
            this.btn_add.Text = "Add";
            this.btn_add.Click += new System.EventHandler(this.btn_add_Click);
            // 
            // btn_edit
            // 
            this.btn_edit.Location = new System.Drawing.Point(344, 330);
            this.btn_edit.Name = "btn_edit";
            this.btn_edit.Size = new System.Drawing.Size(100, 35);
            this.btn_edit.Text = "Edit";
            this.btn_edit.Click += new System.EventHandler(this.btn_edit_Click);
            // 
            // btn_remove
            // 
            this.btn_remove.Location = new System.Drawing.Point(454, 330);
            this.btn_remove.Name = "btn_remove";
            this.btn_remove.Size = new System.Drawing.Size(100, 35);
            this.btn_remove.Text = "Remove";
            this.btn_remove.Visible = false;
            this.btn_remove.Click += new System.EventHandler(this.btn_remove_Click);
            // 
            // bg_cpy_add
            // 
            this.bg_cpy_add.WorkerReportsProgress = true;
            this.bg_cpy_add.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bg_cpy_add_DoWork);
            this.bg_cpy_add.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.bg_cpy_add_ProgressChanged);
            this.bg_cpy_add.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bg_cpy_add_RunWorkerCompleted);
            // 
            // tmr_resync
            // 
            this.tmr_resync.Tick += new System.EventHandler(this.tmr_resync_Tick);
            // 
            // AddCompany
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(653, 479);
            this.Controls.Add(this.add_pan_main);
            this.Movable = false;
            this.Name = "AddCompany";
            this.Resizable = false;
            this.ShadowType = MetroFramework.Forms.MetroFormShadowType.None;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "SolveVan";
            this.Load += new System.EventHandler(this.AddCompany_Load);
            this.add_pan_main.ResumeLayout(false);
            this.add_pan_main.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private MetroFramework.Controls.MetroPanel add_pan_main;
        private MetroFramework.Controls.MetroLabel lbl_tally;
        private System.Windows.Forms.ListBox lst_tally;
        private MetroFramework.Controls.MetroLabel lbl_added;
        private System.Windows.Forms.ListBox lst_added;
        private MetroFramework.Controls.MetroButton btn_add;
        private MetroFramework.Controls.MetroButton btn_edit;
        private MetroFramework.Controls.MetroButton btn_remove;
        public System.ComponentModel.BackgroundWorker bg_cpy_add;
        private System.Windows.Forms.Timer tmr_resync;
    }
}
