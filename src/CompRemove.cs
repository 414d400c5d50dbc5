/*
 * Confirmation dialog for removing an entry from one list box. The constructor stores the caption,
 * the message, an index and both lists; Load colors the controls and shows the caption and
 * message; each Okay handler copies the selected entry into the second list before deleting the
 * entry at the stored index from the first.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using MetroFramework.Forms;

namespace SolveVan
{
    public partial class CompRemove : MetroForm
    {
        private string header, message;

        private ListBox _mList ,_mListAvail;
        private int position;

        public CompRemove(string header, string message, int position, ListBox _mList, ListBox _mListAvail)
        {
            InitializeComponent();
       
            this.header = header;
            this.message = message;
            this.position = position;
            this._mListAvail = _mListAvail;
            this._mList = _mList;
        
            this.ShadowType = MetroFormShadowType.None;
        }
        private void CompRemove_Load(object sender, EventArgs e)
        {
            //PANEL
            this.alert_pan_bg.BackColor = APPColors._mToast;

            //TEXT COLOR
            this.txt_header.ForeColor = APPColors._mWhite;
            this.txt_message.ForeColor = APPColors._mWhite;

            //BUTTON
            this.btn_okay.BackColor = APPColors._mGParrot;
            this.txt_okay.ForeColor = APPColors._mWhite;
            this.btn_not_now.BackColor = APPColors._mGParrot;
            this.txt_not_now.ForeColor = APPColors._mWhite;

            //MESSAGE

            this.txt_header.Text = header;
            this.txt_message.Text = message;
        }

        private void btn_not_now_Click(object sender, EventArgs e)
        {
            // Hide keeps the form alive, so closing and disposing it is left to whoever created
            // it.
            this.Hide();
        }

        private void txt_not_now_Click(object sender, EventArgs e)
        {
            this.Hide();
        }

        private void btn_okay_Click(object sender, EventArgs e)
        {
            // An entry already present in the available list is not added again, so it stays
            // unique there.
            if (!(_mListAvail.Items.Contains(_mList.SelectedItem)))
            {
                _mListAvail.Items.Add(_mList.SelectedItem);
            }
            // Removal uses the stored position, not the selection, so position must index the
            // selected entry; an index outside the list makes RemoveAt throw.
            _mList.Items.RemoveAt(position);
            this.Hide();
        }

        /// <summary>
        /// Clicks on the label inside the panel run the same move as a click on the panel itself.
        /// </summary>
        private void txt_okay_Click(object sender, EventArgs e)
        {
            if (!(_mListAvail.Items.Contains(_mList.SelectedItem)))
            {
                _mListAvail.Items.Add(_mList.SelectedItem);
            }
            _mList.Items.RemoveAt(position);
            this.Hide();
        }
    }
}
