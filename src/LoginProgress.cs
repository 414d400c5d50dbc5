/*
 * Shows a fixed-size, non-movable dialog with a marquee progress bar captioned as authenticating
 * an account, then recolours its panels and caption from the shared APPColors palette when it
 * loads.
 */
using System;
using System.Windows.Forms;
using MetroFramework;
using MetroFramework.Controls;
using MetroFramework.Drawing;
using MetroFramework.Components;
using MetroFramework.Forms;
using System.Data.OleDb;
using System.Management;
using MetroFramework.Animation;

namespace SolveVan
{
    public partial class LoginProgress : MetroForm
    {
        public LoginProgress()
        {
            InitializeComponent();
        }

        private void LoginProgress_Load(object sender, EventArgs e)
        {
            // Load fires after InitializeComponent, so these assignments replace the designer's
            // caption and colours.
            pan_bg_load_caption.Text = "Authenticating your account";
            pan_bg_loader_container.BackColor = APPColors._mSkyBlue;
            pan_bg_loader.BackColor = APPColors._mPrimary;
            pan_bg_load_caption.BackColor = APPColors._mPrimary;
            pan_bg_load_caption.ForeColor = APPColors._mWhite;
        }
    }
}
