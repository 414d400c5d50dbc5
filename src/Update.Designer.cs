namespace SolveVan
{
    partial class Update
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Timer update_remainder;
        private System.Windows.Forms.NotifyIcon ti_updater_service;
        private System.Windows.Forms.Panel update_bg;
        private System.Windows.Forms.Button btn_new;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.NotifyIcon notifyIcon1;
        private System.Windows.Forms.Button Update_click;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Update));
            this.update_remainder = new System.Windows.Forms.Timer(this.components);
            this.ti_updater_service = new System.Windows.Forms.NotifyIcon(this.components);
            this.update_bg = new System.Windows.Forms.Panel();
            this.Update_click = new System.Windows.Forms.Button();
            this.btn_new = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.update_bg.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // ti_updater_service
            // 
            this.ti_updater_service.Icon = ((System.Drawing.Icon)(resources.GetObject("ti_updater_service.Icon")));
            this.ti_updater_service.Text = "SolveVan";
            this.ti_updater_service.MouseClick += new System.Windows.Forms.MouseEventHandler(this.ti_updater_service_MouseClick);
            // 
            // update_bg
            // 
            this.update_bg.BackColor = System.Drawing.Color.FromArgb(49, 49, 58);
            this.update_bg.Controls.Add(this.Update_click);
            this.update_bg.Controls.Add(this.btn_new);
            this.update_bg.Controls.Add(this.label3);
            this.update_bg.Controls.Add(this.label2);
            this.update_bg.Controls.Add(this.label1);
            this.update_bg.Controls.Add(this.pictureBox1);
            this.update_bg.Location = new System.Drawing.Point(1, 2);
            this.update_bg.Name = "update_bg";
            this.update_bg.Size = new System.Drawing.Size(482, 192);
            this.update_bg.TabIndex = 1;
            // 
            // Update_click
            // 
            this.Update_click.Cursor = System.Windows.Forms.Cursors.Hand;
            this.Update_click.Location = new System.Drawing.Point(184, 142);
            this.Update_click.Name = "Update_click";
            this.Update_click.Size = new System.Drawing.Size(100, 31);
            this.Update_click.TabIndex = 12;
            this.Update_click.Text = "Update";
            this.Update_click.UseVisualStyleBackColor = true;
            this.Update_click.Click += new System.EventHandler(this.Update_Click);
            // 
            // btn_new
            // 
            this.btn_new.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btn_new.Location = new System.Drawing.Point(13, 142);
            this.btn_new.Name = "btn_new";
            this.btn_new.Size = new System.Drawing.Size(53, 40);
            this.btn_new.TabIndex = 11;
            this.btn_new.Text = "Click to Update";
            this.btn_new.UseVisualStyleBackColor = true;
            this.btn_new.Visible = false;
            this.btn_new.Click += new System.EventHandler(this.btn_new_Click);
            // 
            // label3
            // 
            this.label3.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.ForeColor = System.Drawing.Color.White;
            this.label3.Location = new System.Drawing.Point(98, 101);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(282, 17);
            this.label3.TabIndex = 9;
            this.label3.Text = "New version available, click update to continue";
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Segoe UI", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = System.Drawing.Color.White;
            this.label2.Location = new System.Drawing.Point(152, 64);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(162, 25);
            this.label2.TabIndex = 8;
            this.label2.Text = "Update Available";
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Segoe UI", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.White;
            this.label1.Location = new System.Drawing.Point(7, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(184, 32);
            this.label1.TabIndex = 7;
            this.label1.Text = "SolveVan";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(461, 13);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(15, 15);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 6;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Visible = false;
            this.pictureBox1.Click += new System.EventHandler(this.pictureBox1_Click);
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon1.Icon")));
            this.notifyIcon1.Text = "SolveVan";
            // 
            // Update
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(485, 195);
            this.Controls.Add(this.update_bg);
            this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Movable = false;
            this.Name = "Update";
            this.Resizable = false;
            this.ShadowType = MetroFramework.Forms.MetroFormShadowType.None;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "SolveVan  ";
            this.Load += new System.EventHandler(this.Form1_Load);
            this.update_bg.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
