using System;
using MetroFramework.Forms;

namespace SolveVan
{
    /// <summary>
    /// A small notice with a header, a message and one Okay button, laid out like CompRemove.
    /// </summary>
    public partial class AlertMessage : MetroForm
    {
        public AlertMessage(string header, string message)
        {
            InitializeComponent();
            this.ShadowType = MetroFormShadowType.None;
            this.txt_header.Text = header;
            this.txt_message.Text = message;
        }

        private void AlertMessage_Load(object sender, EventArgs e)
        {
            this.alert_pan_bg.BackColor = APPColors._mToast;
            this.txt_header.ForeColor = APPColors._mWhite;
            this.txt_message.ForeColor = APPColors._mWhite;
            this.btn_okay.BackColor = APPColors._mGParrot;
            this.txt_okay.ForeColor = APPColors._mWhite;
        }

        private void btn_okay_Click(object sender, EventArgs e)
        {
            this.Hide();
        }
    }
}
