using System;
using MetroFramework.Forms;
using System.Security.Principal;

namespace SolveVan
{
    public partial class AboutUs : MetroForm
    {

        /// <summary>
        /// * Contructor of 'AboutUs' class. 
        /// * Used to initialize the component of AboutUs Form.
        /// </summary>
        public AboutUs()
        {
            InitializeComponent();

        }

        /// <summary>
        /// * This function is triggered when 'AboutUs' form is loaded.
        /// * Used to set the color values for the label's.
        /// * Calls 'configure' afterwards.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AboutUs_Load(object sender, EventArgs e)
        {
            // The designer sets UseCustomBackColor and UseCustomForeColor on these controls, which
            // lets MetroFramework apply the colours assigned here instead of its theme colours.
            ab_pan_cont.BackColor = APPColors._mWhite;
            ab_con_header.BackColor = APPColors._mWhite;
            ab_con_header.ForeColor = APPColors._mPrimary;
            ab_lbl_os.BackColor = APPColors._mWhite;
            ab_lbl_os.ForeColor = APPColors._mPrimary;
            ab_lbl_os_name.BackColor = APPColors._mWhite;
            ab_lbl_os_name.ForeColor = APPColors._mPrimary;
            ab_lbl_arch.BackColor = APPColors._mWhite;
            ab_lbl_arch.ForeColor = APPColors._mPrimary;
            ab_lbl_arch_name.BackColor = APPColors._mWhite;
            ab_lbl_arch_name.ForeColor = APPColors._mPrimary;
            ab_lbl_pro.BackColor = APPColors._mWhite;
            ab_lbl_pro.ForeColor = APPColors._mPrimary;
            ab_lbl_pro_name.BackColor = APPColors._mWhite;
            ab_lbl_pro_name.ForeColor = APPColors._mPrimary;
            ab_lbl_ram.BackColor = APPColors._mWhite;
            ab_lbl_ram.ForeColor = APPColors._mPrimary;
            ab_lbl_ram_size.BackColor = APPColors._mWhite;
            ab_lbl_ram_size.ForeColor = APPColors._mPrimary;
            ab_lbl_type.BackColor = APPColors._mWhite;
            ab_lbl_type.ForeColor = APPColors._mPrimary;
            ab_lbl_type_name.BackColor = APPColors._mWhite;
            ab_lbl_type_name.ForeColor = APPColors._mPrimary;
            // This runs after the colours are set, so any labels it fills in keep the same
            // colours.
            configure();

        }

        /// <summary>
        /// * Fills in the host configuration: operating system, architecture, processor, RAM and
        /// * host type.
        /// </summary>
        private void configure()
        {
            ab_lbl_os_name.Text = Environment.OSVersion.VersionString;
            ab_lbl_arch_name.Text = NewDetails.get_osv() + " bit";
            ab_lbl_pro_name.Text = Environment.ProcessorCount + " Core(s)";
            ab_lbl_ram_size.Text = ram_in_gb(new Microsoft.VisualBasic.Devices.ComputerInfo().TotalPhysicalMemory / 1024);
            ab_lbl_type_name.Text = who();
        }

        /// <summary>
        /// * Function is used to check the authentication permissions.
        /// </summary>
        /// <returns>string value of type user</returns>
        private string who()
        {
            WindowsIdentity user = WindowsIdentity.GetCurrent();
            WindowsPrincipal principal = new WindowsPrincipal(user);
            // Administrator is checked first because an administrator is normally also in the
            // Users role and would otherwise be reported as "User".
            if (principal.IsInRole(WindowsBuiltInRole.Administrator))
            {
                return "Admin";
            }
            else if (principal.IsInRole(WindowsBuiltInRole.User))
            {
                return "User";
            }
            else if (principal.IsInRole(WindowsBuiltInRole.Guest))
            {
                return "Guest";
            }
            else
            {
                // An account in none of the three roles is still reported as "User", so this
                // result does not prove membership of the Users role.
                return "User";
            }
        }

        /// <summary>
        /// * Function is used to convert memory size to GB.
        /// </summary>
        /// <param name="size"></param>
        /// <returns>memory size in GB</returns>
        private string ram_in_gb(double size)
        {
            // Dividing by 1048576 (2^20) and labelling the result GB assumes the size arrives in
            // kilobytes, e.g. 8388608 gives "8 GB". Math.Round with no mode rounds halves to even,
            // so 2.5 gives 2 and 3.5 gives 4.
            double temp = Math.Round((size / 1048576), 0);
            return (temp.ToString() + " GB");
        }
    }
}
