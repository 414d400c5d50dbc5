namespace SolveVan
{
    partial class Splash
    {
        private System.ComponentModel.IContainer components = null;
        private MetroFramework.Controls.MetroPanel sp_pan;
        private System.Windows.Forms.Timer sp_task;
        private System.Windows.Forms.PictureBox pictureBox1;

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Splash));
            this.sp_pan = new MetroFramework.Controls.MetroPanel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.sp_task = new System.Windows.Forms.Timer(this.components);
            this.sp_pan.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // sp_pan
            // 
            this.sp_pan.BackColor = System.Drawing.Color.Black;
            this.sp_pan.Controls.Add(this.pictureBox1);
            this.sp_pan.HorizontalScrollbarBarColor = true;
            this.sp_pan.HorizontalScrollbarHighlightOnWheel = false;
            this.sp_pan.HorizontalScrollbarSize = 10;
            this.sp_pan.Location = new System.Drawing.Point(0, 0);
            this.sp_pan.Name = "sp_pan";
            this.sp_pan.Size = new System.Drawing.Size(859, 552);
            this.sp_pan.TabIndex = 0;
            this.sp_pan.UseCustomBackColor = true;
            this.sp_pan.UseCustomForeColor = true;
            this.sp_pan.UseStyleColors = true;
            this.sp_pan.VerticalScrollbarBarColor = true;
            this.sp_pan.VerticalScrollbarHighlightOnWheel = false;
            this.sp_pan.VerticalScrollbarSize = 10;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::SolveVan.Properties.Resources.inspec_window_logo_1;
            this.pictureBox1.Location = new System.Drawing.Point(259, 124);
            this.pictureBox1.Margin = new System.Windows.Forms.Padding(2);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(322, 272);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 5;
            this.pictureBox1.TabStop = false;
            // 
            // Splash
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(856, 546);
            this.Controls.Add(this.sp_pan);
            this.DisplayHeader = false;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Splash";
            this.Padding = new System.Windows.Forms.Padding(20, 30, 20, 20);
            this.Resizable = false;
            this.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.ShadowType = MetroFramework.Forms.MetroFormShadowType.None;
            this.Text = "SolveVan";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Splash_FormClosed);
            this.Load += new System.EventHandler(this.Splash_Load);
            this.sp_pan.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
