namespace SolveVan
{
    partial class ProcessDialog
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProcessDialog));
            this.pan_bg_loader_container = new MetroFramework.Controls.MetroPanel();
            this.pan_bg_loader = new MetroFramework.Controls.MetroPanel();
            this.pan_bg_load_caption = new MetroFramework.Controls.MetroLabel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.lbl_status_indicator = new MetroFramework.Controls.MetroLabel();
            this.pan_bg_loader_container.SuspendLayout();
            this.pan_bg_loader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // pan_bg_loader_container
            // 
            this.pan_bg_loader_container.Controls.Add(this.pan_bg_loader);
            this.pan_bg_loader_container.HorizontalScrollbarBarColor = true;
            this.pan_bg_loader_container.HorizontalScrollbarHighlightOnWheel = false;
            this.pan_bg_loader_container.HorizontalScrollbarSize = 8;
            this.pan_bg_loader_container.Location = new System.Drawing.Point(-7, -6);
            this.pan_bg_loader_container.Margin = new System.Windows.Forms.Padding(2);
            this.pan_bg_loader_container.Name = "pan_bg_loader_container";
            this.pan_bg_loader_container.Size = new System.Drawing.Size(375, 173);
            this.pan_bg_loader_container.TabIndex = 0;
            this.pan_bg_loader_container.UseCustomBackColor = true;
            this.pan_bg_loader_container.UseCustomForeColor = true;
            this.pan_bg_loader_container.UseStyleColors = true;
            this.pan_bg_loader_container.VerticalScrollbarBarColor = true;
            this.pan_bg_loader_container.VerticalScrollbarHighlightOnWheel = false;
            this.pan_bg_loader_container.VerticalScrollbarSize = 8;
            // 
            // pan_bg_loader
            // 
            this.pan_bg_loader.BackColor = System.Drawing.Color.Black;
            this.pan_bg_loader.Controls.Add(this.lbl_status_indicator);
            this.pan_bg_loader.Controls.Add(this.pan_bg_load_caption);
            this.pan_bg_loader.Controls.Add(this.pictureBox1);
            this.pan_bg_loader.HorizontalScrollbarBarColor = true;
            this.pan_bg_loader.HorizontalScrollbarHighlightOnWheel = false;
            this.pan_bg_loader.HorizontalScrollbarSize = 8;
            this.pan_bg_loader.Location = new System.Drawing.Point(11, 11);
            this.pan_bg_loader.Margin = new System.Windows.Forms.Padding(2);
            this.pan_bg_loader.Name = "pan_bg_loader";
            this.pan_bg_loader.Size = new System.Drawing.Size(352, 150);
            this.pan_bg_loader.TabIndex = 2;
            this.pan_bg_loader.UseCustomBackColor = true;
            this.pan_bg_loader.UseCustomForeColor = true;
            this.pan_bg_loader.UseStyleColors = true;
            this.pan_bg_loader.VerticalScrollbarBarColor = true;
            this.pan_bg_loader.VerticalScrollbarHighlightOnWheel = false;
            this.pan_bg_loader.VerticalScrollbarSize = 8;
            // 
            // pan_bg_load_caption
            // 
            this.pan_bg_load_caption.AutoSize = true;
            this.pan_bg_load_caption.BackColor = System.Drawing.Color.White;
            this.pan_bg_load_caption.FontSize = MetroFramework.MetroLabelSize.Tall;
            this.pan_bg_load_caption.FontWeight = MetroFramework.MetroLabelWeight.Regular;
            this.pan_bg_load_caption.Location = new System.Drawing.Point(129, 51);
            this.pan_bg_load_caption.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.pan_bg_load_caption.Name = "pan_bg_load_caption";
            this.pan_bg_load_caption.Size = new System.Drawing.Size(118, 25);
            this.pan_bg_load_caption.TabIndex = 3;
            this.pan_bg_load_caption.Text = "Progressing...";
            this.pan_bg_load_caption.UseCustomBackColor = true;
            this.pan_bg_load_caption.UseCustomForeColor = true;
            this.pan_bg_load_caption.UseStyleColors = true;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(37, 50);
            this.pictureBox1.Margin = new System.Windows.Forms.Padding(2);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(88, 51);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 2;
            this.pictureBox1.TabStop = false;
            // 
            // lbl_status_indicator
            // 
            this.lbl_status_indicator.AutoSize = true;
            this.lbl_status_indicator.Location = new System.Drawing.Point(129, 80);
            this.lbl_status_indicator.Name = "lbl_status_indicator";
            this.lbl_status_indicator.Size = new System.Drawing.Size(81, 19);
            this.lbl_status_indicator.TabIndex = 4;
            this.lbl_status_indicator.Text = "metroLabel1";
            this.lbl_status_indicator.UseCustomBackColor = true;
            this.lbl_status_indicator.UseCustomForeColor = true;
            this.lbl_status_indicator.UseStyleColors = true;
            // 
            // ProcessDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(362, 160);
            this.Controls.Add(this.pan_bg_loader_container);
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "ProcessDialog";
            this.Padding = new System.Windows.Forms.Padding(15, 60, 15, 16);
            this.ShadowType = MetroFramework.Forms.MetroFormShadowType.None;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "SolveVan";
            this.Load += new System.EventHandler(this.ProcessDialog_Load);
            this.pan_bg_loader_container.ResumeLayout(false);
            this.pan_bg_loader.ResumeLayout(false);
            this.pan_bg_loader.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private MetroFramework.Controls.MetroPanel pan_bg_loader_container;
        private MetroFramework.Controls.MetroPanel pan_bg_loader;
        private System.Windows.Forms.PictureBox pictureBox1;
        public MetroFramework.Controls.MetroLabel pan_bg_load_caption;
        private MetroFramework.Controls.MetroLabel lbl_status_indicator;
    }
}
