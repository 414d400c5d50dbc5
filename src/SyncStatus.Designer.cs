namespace SolveVan
{
    partial class SyncStatus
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SyncStatus));
            this.panel1 = new System.Windows.Forms.Panel();
            this.sync_pb__info = new System.Windows.Forms.PictureBox();
            this.txt_msg_caption = new MetroFramework.Controls.MetroLabel();
            this.txt_head_caption = new MetroFramework.Controls.MetroLabel();
            this.sync_pb__error = new System.Windows.Forms.PictureBox();
            this.bg_syn_reset = new System.ComponentModel.BackgroundWorker();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sync_pb__info)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sync_pb__error)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.sync_pb__info);
            this.panel1.Controls.Add(this.txt_msg_caption);
            this.panel1.Controls.Add(this.txt_head_caption);
            this.panel1.Controls.Add(this.sync_pb__error);
            this.panel1.Location = new System.Drawing.Point(-1, -1);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(359, 124);
            this.panel1.TabIndex = 0;
            // 
            // sync_pb__info
            // 
            this.sync_pb__info.Image = global::SolveVan.Properties.Resources.ti_info;
            this.sync_pb__info.Location = new System.Drawing.Point(15, 15);
            this.sync_pb__info.Name = "sync_pb__info";
            this.sync_pb__info.Size = new System.Drawing.Size(20, 20);
            this.sync_pb__info.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.sync_pb__info.TabIndex = 3;
            this.sync_pb__info.TabStop = false;
            // 
            // txt_msg_caption
            // 
            this.txt_msg_caption.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(49)))), ((int)(((byte)(49)))), ((int)(((byte)(58)))));
            this.txt_msg_caption.Location = new System.Drawing.Point(41, 38);
            this.txt_msg_caption.Name = "txt_msg_caption";
            this.txt_msg_caption.Size = new System.Drawing.Size(295, 70);
            this.txt_msg_caption.TabIndex = 2;
            this.txt_msg_caption.Text = "Operation failed while syncing data to server \r\nand data returned to client";
            this.txt_msg_caption.UseCustomBackColor = true;
            this.txt_msg_caption.UseCustomForeColor = true;
            this.txt_msg_caption.UseStyleColors = true;
            // 
            // txt_head_caption
            // 
            this.txt_head_caption.AutoSize = true;
            this.txt_head_caption.FontWeight = MetroFramework.MetroLabelWeight.Bold;
            this.txt_head_caption.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(49)))), ((int)(((byte)(49)))), ((int)(((byte)(58)))));
            this.txt_head_caption.Location = new System.Drawing.Point(38, 16);
            this.txt_head_caption.Name = "txt_head_caption";
            this.txt_head_caption.Size = new System.Drawing.Size(97, 19);
            this.txt_head_caption.TabIndex = 1;
            this.txt_head_caption.Text = "SolveVan";
            this.txt_head_caption.UseCustomBackColor = true;
            this.txt_head_caption.UseCustomForeColor = true;
            this.txt_head_caption.UseStyleColors = true;
            // 
            // sync_pb__error
            // 
            this.sync_pb__error.Image = global::SolveVan.Properties.Resources.ti_error;
            this.sync_pb__error.Location = new System.Drawing.Point(15, 15);
            this.sync_pb__error.Name = "sync_pb__error";
            this.sync_pb__error.Size = new System.Drawing.Size(20, 20);
            this.sync_pb__error.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.sync_pb__error.TabIndex = 0;
            this.sync_pb__error.TabStop = false;
            // 
            // bg_syn_reset
            // 
            this.bg_syn_reset.WorkerReportsProgress = true;
            this.bg_syn_reset.WorkerSupportsCancellation = true;
            this.bg_syn_reset.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bg_syn_reset_DoWork);
            this.bg_syn_reset.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bg_syn_reset_RunWorkerCompleted);
            // 
            // SyncStatus
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(358, 120);
            this.ControlBox = false;
            this.Controls.Add(this.panel1);
            this.DisplayHeader = false;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Movable = false;
            this.Name = "SyncStatus";
            this.Padding = new System.Windows.Forms.Padding(20, 30, 20, 20);
            this.Resizable = false;
            this.ShadowType = MetroFramework.Forms.MetroFormShadowType.AeroShadow;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "SolveVan";
            this.Load += new System.EventHandler(this.StatusInfo_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sync_pb__info)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sync_pb__error)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.PictureBox sync_pb__error;
        private MetroFramework.Controls.MetroLabel txt_head_caption;
        private MetroFramework.Controls.MetroLabel txt_msg_caption;
        private System.ComponentModel.BackgroundWorker bg_syn_reset;
        private System.Windows.Forms.PictureBox sync_pb__info;
    }
}
