using System.Drawing;
using System.Windows.Forms;

namespace SolveVan
{
    partial class Perform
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
            this.pf_pan_bg = new MetroFramework.Controls.MetroPanel();
            this.lstAvailCompanies = new System.Windows.Forms.ListBox();
            this.lstBoxCompanies = new System.Windows.Forms.ListBox();
            this.pf_btn_remove = new MetroFramework.Controls.MetroButton();
            this.pf_btn_add = new MetroFramework.Controls.MetroButton();
            this.lbl_new = new MetroFramework.Controls.MetroLabel();
            this.lbl_avail = new MetroFramework.Controls.MetroLabel();
            this.pf_pan_bott_container = new MetroFramework.Controls.MetroPanel();
            this.pf_bott_navigation = new MetroFramework.Controls.MetroPanel();
            this.pf_bott_logout = new MetroFramework.Controls.MetroPanel();
            this.mLbl_logout = new MetroFramework.Controls.MetroLabel();
            this.pf_bott_add_comp = new MetroFramework.Controls.MetroPanel();
            this.mLbl_comp = new MetroFramework.Controls.MetroLabel();
            this.pf_pan_up_ele = new MetroFramework.Controls.MetroPanel();
            this.pf_pan_header = new MetroFramework.Controls.MetroPanel();
            this.mLbl_title = new MetroFramework.Controls.MetroLabel();
            this.pf_pan_bg.SuspendLayout();
            this.pf_pan_bott_container.SuspendLayout();
            this.pf_bott_navigation.SuspendLayout();
            this.pf_bott_logout.SuspendLayout();
            this.pf_bott_add_comp.SuspendLayout();
            this.pf_pan_up_ele.SuspendLayout();
            this.pf_pan_header.SuspendLayout();
            this.SuspendLayout();
            // 
            // pf_pan_bg
            // 
            this.pf_pan_bg.Controls.Add(this.lstAvailCompanies);
            this.pf_pan_bg.Controls.Add(this.lstBoxCompanies);
            this.pf_pan_bg.Controls.Add(this.pf_btn_remove);
            this.pf_pan_bg.Controls.Add(this.pf_btn_add);
            this.pf_pan_bg.Controls.Add(this.lbl_new);
            this.pf_pan_bg.Controls.Add(this.lbl_avail);
            this.pf_pan_bg.Controls.Add(this.pf_pan_bott_container);
            this.pf_pan_bg.Controls.Add(this.pf_pan_up_ele);
            this.pf_pan_bg.HorizontalScrollbarBarColor = true;
            this.pf_pan_bg.HorizontalScrollbarHighlightOnWheel = false;
            this.pf_pan_bg.HorizontalScrollbarSize = 10;
            this.pf_pan_bg.Location = new System.Drawing.Point(0, 0);
            this.pf_pan_bg.Name = "pf_pan_bg";
            this.pf_pan_bg.Size = new System.Drawing.Size(777, 468);
            this.pf_pan_bg.TabIndex = 0;
            this.pf_pan_bg.UseCustomBackColor = true;
            this.pf_pan_bg.UseCustomForeColor = true;
            this.pf_pan_bg.UseStyleColors = true;
            this.pf_pan_bg.VerticalScrollbarBarColor = true;
            this.pf_pan_bg.VerticalScrollbarHighlightOnWheel = false;
            this.pf_pan_bg.VerticalScrollbarSize = 10;
            // 
            // lstAvailCompanies
            // 
            this.lstAvailCompanies.FormattingEnabled = true;
            this.lstAvailCompanies.Location = new System.Drawing.Point(434, 152);
            this.lstAvailCompanies.Name = "lstAvailCompanies";
            this.lstAvailCompanies.Size = new System.Drawing.Size(278, 147);
            this.lstAvailCompanies.TabIndex = 12;
            // 
            // lstBoxCompanies
            // 
            this.lstBoxCompanies.FormattingEnabled = true;
            this.lstBoxCompanies.Location = new System.Drawing.Point(56, 152);
            this.lstBoxCompanies.Name = "lstBoxCompanies";
            this.lstBoxCompanies.Size = new System.Drawing.Size(278, 147);
            this.lstBoxCompanies.TabIndex = 11;
            // 
            // pf_btn_remove
            // 
            this.pf_btn_remove.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pf_btn_remove.FontSize = MetroFramework.MetroButtonSize.Medium;
            this.pf_btn_remove.FontWeight = MetroFramework.MetroButtonWeight.Regular;
            this.pf_btn_remove.Location = new System.Drawing.Point(434, 324);
            this.pf_btn_remove.Name = "pf_btn_remove";
            this.pf_btn_remove.Size = new System.Drawing.Size(278, 42);
            this.pf_btn_remove.TabIndex = 10;
            this.pf_btn_remove.Text = "Remove";
            this.pf_btn_remove.UseCustomBackColor = true;
            this.pf_btn_remove.UseCustomForeColor = true;
            this.pf_btn_remove.UseSelectable = true;
            this.pf_btn_remove.UseStyleColors = true;
            this.pf_btn_remove.Click += new System.EventHandler(this.pf_btn_remove_Click);
            // 
            // pf_btn_add
            // 
            this.pf_btn_add.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pf_btn_add.DisplayFocus = true;
            this.pf_btn_add.FontSize = MetroFramework.MetroButtonSize.Medium;
            this.pf_btn_add.FontWeight = MetroFramework.MetroButtonWeight.Regular;
            this.pf_btn_add.Location = new System.Drawing.Point(56, 324);
            this.pf_btn_add.Name = "pf_btn_add";
            this.pf_btn_add.Size = new System.Drawing.Size(278, 42);
            this.pf_btn_add.TabIndex = 9;
            this.pf_btn_add.Text = "Add";
            this.pf_btn_add.UseCustomBackColor = true;
            this.pf_btn_add.UseCustomForeColor = true;
            this.pf_btn_add.UseSelectable = true;
            this.pf_btn_add.UseStyleColors = true;
            this.pf_btn_add.Click += new System.EventHandler(this.pf_btn_add_Click);
            this.pf_btn_add.MouseLeave += new System.EventHandler(this.pf_btn_add_MouseLeave);
            this.pf_btn_add.MouseHover += new System.EventHandler(this.pf_btn_add_MouseHover);
            // 
            // lbl_new
            // 
            this.lbl_new.AutoSize = true;
            this.lbl_new.FontSize = MetroFramework.MetroLabelSize.Tall;
            this.lbl_new.Location = new System.Drawing.Point(56, 114);
            this.lbl_new.Name = "lbl_new";
            this.lbl_new.Size = new System.Drawing.Size(161, 25);
            this.lbl_new.TabIndex = 5;
            this.lbl_new.Text = "What's New in Tally!";
            this.lbl_new.UseCustomBackColor = true;
            this.lbl_new.UseCustomForeColor = true;
            this.lbl_new.UseStyleColors = true;
            // 
            // lbl_avail
            // 
            this.lbl_avail.AutoSize = true;
            this.lbl_avail.FontSize = MetroFramework.MetroLabelSize.Tall;
            this.lbl_avail.Location = new System.Drawing.Point(434, 114);
            this.lbl_avail.Name = "lbl_avail";
            this.lbl_avail.Size = new System.Drawing.Size(181, 25);
            this.lbl_avail.TabIndex = 4;
            this.lbl_avail.Text = "Approved  Companies";
            this.lbl_avail.UseCustomBackColor = true;
            this.lbl_avail.UseCustomForeColor = true;
            this.lbl_avail.UseStyleColors = true;
            // 
            // pf_pan_bott_container
            // 
            this.pf_pan_bott_container.Controls.Add(this.pf_bott_navigation);
            this.pf_pan_bott_container.HorizontalScrollbarBarColor = true;
            this.pf_pan_bott_container.HorizontalScrollbarHighlightOnWheel = false;
            this.pf_pan_bott_container.HorizontalScrollbarSize = 10;
            this.pf_pan_bott_container.Location = new System.Drawing.Point(-1, 407);
            this.pf_pan_bott_container.Name = "pf_pan_bott_container";
            this.pf_pan_bott_container.Size = new System.Drawing.Size(777, 60);
            this.pf_pan_bott_container.TabIndex = 3;
            this.pf_pan_bott_container.UseCustomBackColor = true;
            this.pf_pan_bott_container.UseCustomForeColor = true;
            this.pf_pan_bott_container.UseStyleColors = true;
            this.pf_pan_bott_container.VerticalScrollbarBarColor = true;
            this.pf_pan_bott_container.VerticalScrollbarHighlightOnWheel = false;
            this.pf_pan_bott_container.VerticalScrollbarSize = 10;
            // 
            // pf_bott_navigation
            // 
            this.pf_bott_navigation.Controls.Add(this.pf_bott_logout);
            this.pf_bott_navigation.Controls.Add(this.pf_bott_add_comp);
            this.pf_bott_navigation.HorizontalScrollbarBarColor = true;
            this.pf_bott_navigation.HorizontalScrollbarHighlightOnWheel = false;
            this.pf_bott_navigation.HorizontalScrollbarSize = 10;
            this.pf_bott_navigation.Location = new System.Drawing.Point(0, 3);
            this.pf_bott_navigation.Name = "pf_bott_navigation";
            this.pf_bott_navigation.Size = new System.Drawing.Size(776, 58);
            this.pf_bott_navigation.TabIndex = 2;
            this.pf_bott_navigation.UseCustomBackColor = true;
            this.pf_bott_navigation.UseCustomForeColor = true;
            this.pf_bott_navigation.UseStyleColors = true;
            this.pf_bott_navigation.VerticalScrollbarBarColor = true;
            this.pf_bott_navigation.VerticalScrollbarHighlightOnWheel = false;
            this.pf_bott_navigation.VerticalScrollbarSize = 10;
            // 
            // pf_bott_logout
            // 
            this.pf_bott_logout.Controls.Add(this.mLbl_logout);
            this.pf_bott_logout.HorizontalScrollbarBarColor = true;
            this.pf_bott_logout.HorizontalScrollbarHighlightOnWheel = false;
            this.pf_bott_logout.HorizontalScrollbarSize = 10;
            this.pf_bott_logout.Location = new System.Drawing.Point(387, 0);
            this.pf_bott_logout.Name = "pf_bott_logout";
            this.pf_bott_logout.Size = new System.Drawing.Size(388, 57);
            this.pf_bott_logout.TabIndex = 5;
            this.pf_bott_logout.UseCustomBackColor = true;
            this.pf_bott_logout.UseCustomForeColor = true;
            this.pf_bott_logout.UseStyleColors = true;
            this.pf_bott_logout.VerticalScrollbarBarColor = true;
            this.pf_bott_logout.VerticalScrollbarHighlightOnWheel = false;
            this.pf_bott_logout.VerticalScrollbarSize = 10;
            this.pf_bott_logout.Click += new System.EventHandler(this.pf_bott_logout_Click);
            // 
            // mLbl_logout
            // 
            this.mLbl_logout.AutoSize = true;
            this.mLbl_logout.FontSize = MetroFramework.MetroLabelSize.Tall;
            this.mLbl_logout.Location = new System.Drawing.Point(164, 14);
            this.mLbl_logout.Name = "mLbl_logout";
            this.mLbl_logout.Size = new System.Drawing.Size(65, 25);
            this.mLbl_logout.TabIndex = 4;
            this.mLbl_logout.Text = "Logout";
            this.mLbl_logout.UseCustomBackColor = true;
            this.mLbl_logout.UseCustomForeColor = true;
            this.mLbl_logout.Click += new System.EventHandler(this.mLbl_logout_Click);
            // 
            // pf_bott_add_comp
            // 
            this.pf_bott_add_comp.Controls.Add(this.mLbl_comp);
            this.pf_bott_add_comp.HorizontalScrollbarBarColor = true;
            this.pf_bott_add_comp.HorizontalScrollbarHighlightOnWheel = false;
            this.pf_bott_add_comp.HorizontalScrollbarSize = 10;
            this.pf_bott_add_comp.Location = new System.Drawing.Point(1, 0);
            this.pf_bott_add_comp.Name = "pf_bott_add_comp";
            this.pf_bott_add_comp.Size = new System.Drawing.Size(388, 57);
            this.pf_bott_add_comp.TabIndex = 4;
            this.pf_bott_add_comp.UseCustomBackColor = true;
            this.pf_bott_add_comp.UseCustomForeColor = true;
            this.pf_bott_add_comp.UseStyleColors = true;
            this.pf_bott_add_comp.VerticalScrollbarBarColor = true;
            this.pf_bott_add_comp.VerticalScrollbarHighlightOnWheel = false;
            this.pf_bott_add_comp.VerticalScrollbarSize = 10;
            this.pf_bott_add_comp.Click += new System.EventHandler(this.pf_bott_add_comp_Click);
            // 
            // mLbl_comp
            // 
            this.mLbl_comp.AutoSize = true;
            this.mLbl_comp.FontSize = MetroFramework.MetroLabelSize.Tall;
            this.mLbl_comp.Location = new System.Drawing.Point(130, 13);
            this.mLbl_comp.Name = "mLbl_comp";
            this.mLbl_comp.Size = new System.Drawing.Size(121, 25);
            this.mLbl_comp.TabIndex = 3;
            this.mLbl_comp.Text = "Add Company";
            this.mLbl_comp.UseCustomBackColor = true;
            this.mLbl_comp.UseCustomForeColor = true;
            this.mLbl_comp.Click += new System.EventHandler(this.mLbl_comp_Click);
            // 
            // pf_pan_up_ele
            // 
            this.pf_pan_up_ele.Controls.Add(this.pf_pan_header);
            this.pf_pan_up_ele.HorizontalScrollbarBarColor = true;
            this.pf_pan_up_ele.HorizontalScrollbarHighlightOnWheel = false;
            this.pf_pan_up_ele.HorizontalScrollbarSize = 10;
            this.pf_pan_up_ele.Location = new System.Drawing.Point(1, 0);
            this.pf_pan_up_ele.Name = "pf_pan_up_ele";
            this.pf_pan_up_ele.Size = new System.Drawing.Size(773, 83);
            this.pf_pan_up_ele.TabIndex = 2;
            this.pf_pan_up_ele.UseCustomBackColor = true;
            this.pf_pan_up_ele.UseCustomForeColor = true;
            this.pf_pan_up_ele.UseStyleColors = true;
            this.pf_pan_up_ele.VerticalScrollbarBarColor = true;
            this.pf_pan_up_ele.VerticalScrollbarHighlightOnWheel = false;
            this.pf_pan_up_ele.VerticalScrollbarSize = 10;
            // 
            // pf_pan_header
            // 
            this.pf_pan_header.Controls.Add(this.mLbl_title);
            this.pf_pan_header.HorizontalScrollbarBarColor = true;
            this.pf_pan_header.HorizontalScrollbarHighlightOnWheel = false;
            this.pf_pan_header.HorizontalScrollbarSize = 10;
            this.pf_pan_header.Location = new System.Drawing.Point(-2, -1);
            this.pf_pan_header.Name = "pf_pan_header";
            this.pf_pan_header.Size = new System.Drawing.Size(776, 81);
            this.pf_pan_header.TabIndex = 2;
            this.pf_pan_header.UseCustomBackColor = true;
            this.pf_pan_header.UseCustomForeColor = true;
            this.pf_pan_header.UseStyleColors = true;
            this.pf_pan_header.VerticalScrollbarBarColor = true;
            this.pf_pan_header.VerticalScrollbarHighlightOnWheel = false;
            this.pf_pan_header.VerticalScrollbarSize = 10;
            // 
            // mLbl_title
            // 
            this.mLbl_title.AutoSize = true;
            this.mLbl_title.FontSize = MetroFramework.MetroLabelSize.Tall;
            this.mLbl_title.Location = new System.Drawing.Point(32, 28);
            this.mLbl_title.Name = "mLbl_title";
            this.mLbl_title.Size = new System.Drawing.Size(103, 25);
            this.mLbl_title.TabIndex = 2;
            this.mLbl_title.Text = "metroLabel1";
            this.mLbl_title.UseCustomBackColor = true;
            this.mLbl_title.UseCustomForeColor = true;
            // 
            // Perform
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(774, 466);
            this.ControlBox = false;
            this.Controls.Add(this.pf_pan_bg);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Movable = false;
            this.Name = "Perform";
            this.Resizable = false;
            this.ShadowType = MetroFramework.Forms.MetroFormShadowType.None;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Style = MetroFramework.MetroColorStyle.White;
            this.Text = "Perform";
            this.Load += new System.EventHandler(this.Perform_Load);
            this.pf_pan_bg.ResumeLayout(false);
            this.pf_pan_bg.PerformLayout();
            this.pf_pan_bott_container.ResumeLayout(false);
            this.pf_bott_navigation.ResumeLayout(false);
            this.pf_bott_logout.ResumeLayout(false);
            this.pf_bott_logout.PerformLayout();
            this.pf_bott_add_comp.ResumeLayout(false);
            this.pf_bott_add_comp.PerformLayout();
            this.pf_pan_up_ele.ResumeLayout(false);
            this.pf_pan_header.ResumeLayout(false);
            this.pf_pan_header.PerformLayout();
            this.ResumeLayout(false);

        }

        private MetroFramework.Controls.MetroPanel pf_pan_bg;
        private MetroFramework.Controls.MetroPanel pf_pan_up_ele;
        private MetroFramework.Controls.MetroPanel pf_pan_header;
        private MetroFramework.Controls.MetroLabel mLbl_title;
        private MetroFramework.Controls.MetroPanel pf_pan_bott_container;
        private MetroFramework.Controls.MetroPanel pf_bott_navigation;
        private MetroFramework.Controls.MetroPanel pf_bott_add_comp;
        private MetroFramework.Controls.MetroPanel pf_bott_logout;
        private MetroFramework.Controls.MetroLabel mLbl_logout;
        private MetroFramework.Controls.MetroLabel mLbl_comp;
        private MetroFramework.Controls.MetroLabel lbl_new;
        private MetroFramework.Controls.MetroLabel lbl_avail;
        private MetroFramework.Controls.MetroButton pf_btn_add;
        private MetroFramework.Controls.MetroButton pf_btn_remove;
        private System.Windows.Forms.ListBox lstAvailCompanies;
        private System.Windows.Forms.ListBox lstBoxCompanies;
    }
}
