namespace SolveVan
{
    
    partial class LoginProgress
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

        public MetroFramework.Controls.MetroLabel pan_bg_load_caption;
        private MetroFramework.Controls.MetroPanel pan_bg_loader_container;
        private MetroFramework.Controls.MetroPanel pan_bg_loader;
        private System.Windows.Forms.ProgressBar progressBar1;
        private void InitializeComponent()
        {
            this.pan_bg_loader_container = new MetroFramework.Controls.MetroPanel();
            this.pan_bg_loader = new MetroFramework.Controls.MetroPanel();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.pan_bg_load_caption = new MetroFramework.Controls.MetroLabel();
            this.pan_bg_loader_container.SuspendLayout();
            this.pan_bg_loader.SuspendLayout();
            this.SuspendLayout();
            // 
            // pan_bg_loader_container
            // 
            this.pan_bg_loader_container.BackColor = System.Drawing.Color.FromArgb(7, 170, 249);
            this.pan_bg_loader_container.Controls.Add(this.pan_bg_loader);
            this.pan_bg_loader_container.HorizontalScrollbarBarColor = true;
            this.pan_bg_loader_container.HorizontalScrollbarHighlightOnWheel = false;
            this.pan_bg_loader_container.HorizontalScrollbarSize = 8;
            this.pan_bg_loader_container.Location = new System.Drawing.Point(-4, 2);
            this.pan_bg_loader_container.Margin = new System.Windows.Forms.Padding(2);
            this.pan_bg_loader_container.Name = "pan_bg_loader_container";
            this.pan_bg_loader_container.Size = new System.Drawing.Size(375, 173);
            this.pan_bg_loader_container.TabIndex = 2;
            this.pan_bg_loader_container.UseCustomBackColor = true;
            this.pan_bg_loader_container.UseCustomForeColor = true;
            this.pan_bg_loader_container.UseStyleColors = true;
            this.pan_bg_loader_container.VerticalScrollbarBarColor = true;
            this.pan_bg_loader_container.VerticalScrollbarHighlightOnWheel = false;
            this.pan_bg_loader_container.VerticalScrollbarSize = 8;
            // 
            // pan_bg_loader
            // 
            this.pan_bg_loader.BackColor = System.Drawing.Color.FromArgb(49, 49, 58);
            this.pan_bg_loader.Controls.Add(this.progressBar1);
            this.pan_bg_loader.Controls.Add(this.pan_bg_load_caption);
            this.pan_bg_loader.HorizontalScrollbarBarColor = true;
            this.pan_bg_loader.HorizontalScrollbarHighlightOnWheel = false;
            this.pan_bg_loader.HorizontalScrollbarSize = 8;
            this.pan_bg_loader.Location = new System.Drawing.Point(5, -1);
            this.pan_bg_loader.Margin = new System.Windows.Forms.Padding(2);
            this.pan_bg_loader.Name = "pan_bg_loader";
            this.pan_bg_loader.Size = new System.Drawing.Size(360, 158);
            this.pan_bg_loader.TabIndex = 2;
            this.pan_bg_loader.UseCustomBackColor = true;
            this.pan_bg_loader.UseCustomForeColor = true;
            this.pan_bg_loader.UseStyleColors = true;
            this.pan_bg_loader.VerticalScrollbarBarColor = true;
            this.pan_bg_loader.VerticalScrollbarHighlightOnWheel = false;
            this.pan_bg_loader.VerticalScrollbarSize = 8;
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(20, 84);
            this.progressBar1.MarqueeAnimationSpeed = 20;
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(320, 14);
            this.progressBar1.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.progressBar1.TabIndex = 4;
            // 
            // pan_bg_load_caption
            // 
            this.pan_bg_load_caption.AutoSize = true;
            this.pan_bg_load_caption.BackColor = System.Drawing.Color.FromArgb(49, 49, 58);
            this.pan_bg_load_caption.FontWeight = MetroFramework.MetroLabelWeight.Bold;
            this.pan_bg_load_caption.ForeColor = System.Drawing.Color.White;
            this.pan_bg_load_caption.Location = new System.Drawing.Point(21, 53);
            this.pan_bg_load_caption.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.pan_bg_load_caption.Name = "pan_bg_load_caption";
            this.pan_bg_load_caption.Size = new System.Drawing.Size(185, 19);
            this.pan_bg_load_caption.TabIndex = 3;
            this.pan_bg_load_caption.Text = "Authenticating your Account";
            this.pan_bg_load_caption.UseCustomBackColor = true;
            this.pan_bg_load_caption.UseCustomForeColor = true;
            this.pan_bg_load_caption.UseStyleColors = true;
            // 
            // LoginProgress
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(362, 160);
            this.Controls.Add(this.pan_bg_loader_container);
            this.Movable = false;
            this.Name = "LoginProgress";
            this.Resizable = false;
            this.ShadowType = MetroFramework.Forms.MetroFormShadowType.None;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "SolveVan";
            this.Load += new System.EventHandler(this.LoginProgress_Load);
            this.pan_bg_loader_container.ResumeLayout(false);
            this.pan_bg_loader.ResumeLayout(false);
            this.pan_bg_loader.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
