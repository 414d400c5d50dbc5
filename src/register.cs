/*
 * Runs a company registration form. On load it fills in the default licence count and a read-only
 * expiry date. Clicking the sign-up label runs signupValidity, which checks the four visible text
 * boxes in order and then calls signup. signup serializes the entered details, posts them through
 * go_to_server, and branches on the status fields of the JSON reply. The close picture and the
 * failure paths hide the form; a successful insert opens PerformDemo instead. All error text goes
 * to the shared _mProcess instance.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using MetroFramework.Controls;
using MetroFramework.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SolveVan
{
    public partial class register : MetroForm
    {
        /// <summary>
        /// Receives error text from the close handler, signup and go_to_server.
        /// </summary>
        private SyncProcess _mProcess;
        private string local_path;
        /// <summary>
        /// Base address that signup prefixes to the put_admin_company endpoint name.
        /// </summary>
        private string _base_url = "http://apitest.vendor.example/index.php/api/v1/";
        public register()
        {
            InitializeComponent();
            local_path = Environment.CurrentDirectory;
            _mProcess = new SyncProcess();
        }

        /// <summary>
        /// Runs on the form's Load event, so the designer controls already exist when colours and
        /// default values are applied.
        /// </summary>
        private void register_Load(object sender, EventArgs e)
        {
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.StartPosition = FormStartPosition.CenterScreen;

            reg_pan_title.BackColor = APPColors._mPrimary;
            reg_pan_bottom.BackColor = APPColors._mShadow;
            reg_pan.BackColor = APPColors._mWhite;
            reg_pan_sign.BackColor = APPColors._mGParrot;
            lbl_sign_up.ForeColor = APPColors._mWhite;
            // txt_email holds the licence count, so "1" is the smallest value that signupValidity
            // accepts.
            txt_email.Text = "1";
            // txt_pwd shows the expiry date; the designer hides it and its label, and setting it
            // read-only keeps the computed value from being edited.
            txt_pwd.Text = setExpriry();
            txt_pwd.ReadOnly = true;
        }
        /// <summary>
        /// Returns the current local date moved one year ahead, formatted as a two-digit day,
        /// abbreviated month name and four-digit year.
        /// </summary>
        private string setExpriry()
        {
            DateTime dateTime = DateTime.Now;
            return dateTime.AddYears(1).ToString("dd MMM yyyy");
        }
        /// <summary>
        /// Removes two files under the folder named by the Public environment variable, then hides
        /// the form whether or not the deletes succeeded.
        /// </summary>
        private void pic_close_window_Click(object sender, EventArgs e)
        {
            try
            {
                File.Delete(Environment.GetEnvironmentVariable("Public") + "\\.appdata\\.appkey.txt");
                File.Delete(Environment.GetEnvironmentVariable("Public") + "\\.appdata\\.appcomp.txt");
            }
            catch(FileNotFoundException file)
            {
                _mProcess.error("Error identified while creating company : "+file.ToString());
            }
            this.Hide();
        }

        private void reg_txt_signin_Click(object sender, EventArgs e)
        {
            this.Hide();
        }

        private void lbl_sign_up_Click(object sender, EventArgs e)
        {
            signupValidity();
        }

        /// <summary>
        /// Checks name, address, state and licence count in that order and stops at the first
        /// failure, so at most one field is marked red and one message is shown per click.
        /// </summary>
        private void signupValidity()
        {
            if (this.txt_fname.Text == "")
            {
                this.txt_fname.Text = "";
                this.txt_fname.Focus();
                this.txt_fname.Style = MetroFramework.MetroColorStyle.Red;
                setMessage("Please enter primary company name");
                return;
            }
            if (this.txt_lname.Text == "")
            {
                this.txt_lname.Text = "";
                this.txt_lname.Focus();
                this.txt_lname.Style = MetroFramework.MetroColorStyle.Red;
                setMessage("Please enter valid address");
                return;
            }
            if (this.txt_cno.Text == "")
            {
                this.txt_cno.Text = "";
                this.txt_cno.Focus();
                this.txt_cno.Style = MetroFramework.MetroColorStyle.Red;
                setMessage("Please enter valid state");
                return;
            }
            int licenceCount;
            // Accepts only whole numbers of 1 or more: "3" passes, while "", "0", "-2" and "abc"
            // fail either the parse or the range test.
            if (this.txt_email.Text == "" || this.txt_email.Text == "0" || !int.TryParse(this.txt_email.Text, out licenceCount) || licenceCount < 1)
            {
                this.txt_email.Text = "";
                this.txt_email.Focus();
                this.txt_email.Style = MetroFramework.MetroColorStyle.Red;
                setMessage("Users count should more than 1");
                return;
            }
            signup();
        }
        private void setMessage(string title)
        {
            MessageBox.Show(title, "Non - valid detail", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }
        
        /// <summary>
        /// Sends a single-element array of NewComp, so the reply is read at data[0].
        /// </summary>
        private void signup()
        {
            List<NewComp> d = new List<NewComp>();
            NewComp nc = new NewComp();
            nc.company_name = this.txt_fname.Text;
            nc.company_address = this.txt_lname.Text;
            nc.state = this.txt_cno.Text;
            nc.no_of_license = this.txt_email.Text;
            d.Add(nc);

            var nd = new { admin_id = "1634976397", api_key = NewDetails._mapi_key, access_token = NewDetails.access_token(), data = d.ToArray() };

            // The call sits outside the try block, so only failures from parsing and reading the
            // reply reach the catch below.
            var response = go_to_server(_base_url + "put_admin_company", JsonConvert.SerializeObject(nd).ToString());
            try
            {
                JObject m = JObject.Parse(response);
                // A WebException in go_to_server produces status "2", which lands in the failure
                // branch that hides the form.
                if (m["status"].ToString() == "1")
                {
                    string inserted_value = m["data"][0]["status"].ToString();
                    // Any data[0].status other than "inserted" or "exists" leaves the form open
                    // with no message.
                    if (inserted_value == "inserted")
                    {
                        // Wraps the returned c_id in a small JSON object, giving text such as
                        // {"c_id":"42"} that is passed on to hasDBFinal.
                        var w = new { c_id = m["data"][0]["c_id"].ToString() };
                        string index = JsonConvert.SerializeObject(w).ToString();

                        // The success message and the switch to PerformDemo happen only when this
                        // returns true; on false the form stays as it is.
                        if (NewDetails.hasDBFinal(index, "db_checker") == true)
                        {
                            if (MessageBox.Show("Your company details have been added successfully", "Congrats", MessageBoxButtons.OK, MessageBoxIcon.Asterisk) == DialogResult.OK)
                            {
                                PerformDemo sm = new PerformDemo(1);
                                sm.Show();
                                this.Hide();
                            }
                        }
                    }
                    else if (inserted_value == "exists")
                    {
                        if (MessageBox.Show("Sorry!!! This company name already exists, please enter another name", "Try another name", MessageBoxButtons.OK, MessageBoxIcon.Exclamation) == DialogResult.OK)
                        {
                            this.txt_fname.Text = "";
                            this.txt_fname.Style = MetroFramework.MetroColorStyle.Red;
                            this.txt_fname.Focus();
                        }
                    }

                }
                else if (MessageBox.Show("Cannot create company, Try later ", "Failed", MessageBoxButtons.OK, MessageBoxIcon.Error) == DialogResult.OK)
                {
                    this.Hide();
                }
            }
            catch (Exception e)
            {
                try
                {
                    // These three files are deleted from the user profile folder, which is not
                    // where the close handler deletes its files.
                    File.Delete(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile) + "\\.appdata\\.appkey.txt");
                    File.Delete(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile) + "\\.appdata\\.appcomp.txt");
                    File.Delete(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile) + "\\.appdata\\.db_checker.txt");
                }
                catch (IOException file)
                {
                    _mProcess.error("Error identified while creating company : " + file.ToString());
                }
                if (MessageBox.Show("Cannot create company, Try later", "Failed", MessageBoxButtons.OK, MessageBoxIcon.Error) == DialogResult.OK)
                {
                    this.Hide();
                }
                _mProcess.error(e.ToString());
            }
        }

        /// <summary>
        /// Posts parse_me as a JSON body to url and returns the raw response text.
        /// </summary>
        private string go_to_server(string url, string parse_me)
        {
            try
            {
                // These ServicePointManager settings are process-wide and affect every later
                // request in the application, not only this one.
                ServicePointManager.Expect100Continue = true;
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
                httpWebRequest.ContentType = "application/json";
                httpWebRequest.Method = "POST";

                using (var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
                {
                    streamWriter.Write(parse_me);
                    streamWriter.Flush();
                    streamWriter.Close();
                }

                // GetResponse throws WebException for error HTTP statuses as well as for
                // connection failures, so both cases end in the catch below.
                var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
                {
                    string result = streamReader.ReadToEnd();
                    return result.ToString();
                }

            }
            catch (WebException e)
            {
                _mProcess.error("Register " + e.ToString());
                // Returns a JSON string with status "2" so that the caller can parse it like a
                // normal reply. Only WebException is caught here; any other exception propagates
                // to the caller.
                return JsonConvert.SerializeObject(new { status = "2" }).ToString();
            }

            
        }
    }
}
