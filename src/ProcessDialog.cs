/*
 * A progress dialog that shows a caption and a status line. The constructor stores the title and a
 * task string derived from it. The Load handler applies application colors and shows the title.
 * set_progress and modify_title then update the text while the dialog is open.
 */
using System;
using System.Windows.Forms;

namespace SolveVan
{
    public partial class ProcessDialog : MetroFramework.Forms.MetroForm
    {
        private string title;
        private string task;
        public ProcessDialog(string title)
        {
            InitializeComponent();
            this.title = title;

            this.task = NewDetails.remove_special(title);
        }

        private void ProcessDialog_Load(object sender, EventArgs e)
        {
            pan_bg_loader_container.BackColor = APPColors._mGParrot;
            pan_bg_loader.BackColor = APPColors._mPrimary;
            pan_bg_load_caption.BackColor = APPColors._mPrimary;
            pan_bg_load_caption.ForeColor = APPColors._mWhite;

            lbl_status_indicator.BackColor = APPColors._mPrimary;
            lbl_status_indicator.ForeColor = APPColors._mWhite;

            // Replaces the designer's placeholder caption once the form loads.
            pan_bg_load_caption.Text = title;
        }

        public void set_progress(string total, string percentage)
        {
            // A null percentage shows total as plain text; ("10", "3") shows "Current process is :
            // 3 of 10".
            if (percentage == null)
            {
                lbl_status_indicator.Text = total;
            }
            else
            {
                lbl_status_indicator.Text = "Current process is : " + percentage + " of " + total;
            }
        }

        internal void modify_title(string caption)
        {
            title = caption;
            pan_bg_load_caption.Text = caption;
            // Recomputes task so it stays in step with the new title.
            this.task = NewDetails.remove_special(title);

        }
    }
}
