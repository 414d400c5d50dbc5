// Type 0 - error icon, any other type - info icon

using System;
using MetroFramework.Forms;

namespace SolveVan
{
    public partial class SyncStatus : MetroForm
    {
        int type = 0;
        string msg;
        private string header;

        /// <summary>
        /// Stores the values only; both icons are hidden here, and Load picks one and fills in the
        /// labels.
        /// </summary>
        public SyncStatus(int type, string message, string header)
        {
            InitializeComponent();
            this.type = type;
            this.msg = message;
            this.header = header;
            this.sync_pb__info.Visible = false;
            this.sync_pb__error.Visible = false;
        }

        private void bg_syn_reset_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // Runs on a worker thread, so the five-second wait does not freeze the form.
            System.Threading.Thread.Sleep(5000);
        }

        private void bg_syn_reset_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // Hides rather than closes, so the form object stays alive after the wait.
            Hide();
        }

        private void StatusInfo_Load(object sender, EventArgs e)
        {
            if (type == 0)
            {
                sync_pb__info.Visible = false;
                sync_pb__error.Visible = true;
            }
            else
            {
                sync_pb__info.Visible = true;
                sync_pb__error.Visible = false;
            }

            var screen_rectangle = System.Windows.Forms.Screen.GetWorkingArea(this);
            int x_axis = screen_rectangle.Right - this.Size.Width;
            // Example: a 1920-wide work area and a 358-wide form give 1562, minus 15, so x is
            // 1547.
            x_axis = x_axis - x_axis / 100; // slide left proportional to resolution
            int y_axis = screen_rectangle.Bottom - this.Size.Height;
            // Example: a 1040-high work area and a 120-high form give 920, minus 18, so y is 902.
            y_axis = y_axis - (y_axis * 2 / 100); // slide up proportional to resolution
            this.Location = new System.Drawing.Point(x_axis, y_axis);
            txt_msg_caption.Text = msg;
            txt_head_caption.Text = header;

            // RunWorkerAsync throws if the worker is already running, so it only starts when idle.
            if (!bg_syn_reset.IsBusy)
                bg_syn_reset.RunWorkerAsync();

        }
    }
}
