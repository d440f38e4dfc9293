/*
 * Edits one site entry. The caller fills the public m_ fields, shows the form, and reads the
 * fields back when the result is OK. Load copies the fields into the controls. Stored passwords
 * are masked with asterisks unless the m_innerFlag setting is set, and the TextChanged handlers
 * are hooked only after that copy, so filling the boxes does not count as an edit. ok_Click
 * validates the input, writes it back into the fields and sets DialogResult; a failed check
 * returns with the dialog still open. Flags travel as the strings "1" and "0".
 */
using System;
using System.Windows.Forms;

namespace WindowsApplication1
{
    public partial class AddDialog : System.Windows.Forms.Form
    {
        /// <summary>
        /// The defaults describe a new site: empty strings, flags off and add mode. m_othersitename
        /// starts null, so the caller has to assign an array before OK is pressed, because ok_Click
        /// reads its Length.
        /// </summary>
        public AddDialog()
        {
            InitializeComponent();
            m_sitename = "";
            m_url = "";
            m_userid = "";
            m_passwd = "";
            m_authtype = "";
            m_bCrypto = "0";
            m_cryptoPasswd = "";
            m_linklocalfolder = "0";
            m_localfolder = "";
            m_othersitename = null;
            m_bAdd = true;
            m_passwdChanged = false;
            m_cryptpasswdChanged = false;
            m_ignoreServerCert = "0";
        }

        private void Load_AddDialog(object sender, EventArgs e)
        {
            // m_bAdd false switches the title to the edit wording; the designer title is the one
            // for adding.
            if (m_bAdd == false) this.Text = "サイトの変更";

            sitename.Text = m_sitename;
            urlbox.Text = m_url;
            userid.Text = m_userid;

            if (UpperDAV.Properties.Settings.Default.m_innerFlag)
            {
                passwd.Text = m_passwd;
            }
            else
            {
                // The real password never reaches the box; a stored 5-character password shows as
                // five asterisks.
                passwd.Text = makeAsterChars(m_passwd.Length);
            }
            authtype.Text = m_authtype;

            if (m_bCrypto == "1")
            {
                docrypto.CheckState = CheckState.Checked;
            }
            else
            {
                docrypto.CheckState = CheckState.Unchecked;
            }

            if (UpperDAV.Properties.Settings.Default.m_innerFlag)
            {
                cryptoPasswd.Text = m_cryptoPasswd;
            }
            else
            {
                cryptoPasswd.Text = makeAsterChars(m_cryptoPasswd.Length);
            }

            if (m_bCrypto == "1")
            {
                cryptoPasswd.Enabled = true;
            }
            else
            {
                cryptoPasswd.Enabled = false;
            }

            if (m_linklocalfolder == "1")
            {
                linkLocalFolder.CheckState = CheckState.Checked;
            }
            else
            {
                linkLocalFolder.CheckState = CheckState.Unchecked;
            }
            localFolder.Text = m_localfolder;


            if (m_ignoreServerCert == "1")
            {
                ignoreServerCert.CheckState = CheckState.Checked;
            }
            else
            {
                ignoreServerCert.CheckState = CheckState.Unchecked;
            }


            sitename.Focus();
            // A blank or unmatched m_authtype leaves nothing selected, so the first entry, Basic,
            // is picked.
            if (authtype.SelectedIndex < 0) authtype.SelectedIndex = 0;

            // Attached after the boxes are filled, so the two changed flags only record edits made
            // by the user.
            passwd.TextChanged  += new EventHandler(passwd_TextChanged);
            cryptoPasswd.TextChanged  += new EventHandler(cryptoPasswd_TextChanged);
        }
        private void cryptoPasswd_TextChanged(object sender, EventArgs e)
        {
             m_cryptpasswdChanged = true;
        }
        private void passwd_TextChanged(object sender, EventArgs e)
        {
            m_passwdChanged = true;
        }
        private void Closed_AddDialog(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
        }

        private void ok_Click(object sender, System.EventArgs e)
        {
            // The upper bound of 80 matches the box's MaxLength.
            if (sitename.Text.Length <= 0 || sitename.Text.Length > 80)
            {
                Console.Beep(300, 100);
                sitename.Focus();
                return;
            }

            int i;
            // Linear search for a duplicate name; the loop breaks on a match, so i below Length
            // afterwards means a clash.
            for (i = 0; i < m_othersitename.Length; i++)
            {
                if (sitename.Text == m_othersitename[i]) break;
            }
            if (i < m_othersitename.Length)
            {
                MessageBox.Show("すでに同名のサイト名があります。サイト名を変更してください");
                sitename.Focus();
                return;
            }

            if (urlbox.Text == "" || urlbox.Text.Length > 1000)
            {
                Console.Beep(300, 100);
                urlbox.Focus();
                return;
            }
            if (authtype.Text == "")
            {
                Console.Beep(300, 30);
                authtype.Focus();
                return;
            }

            m_sitename = sitename.Text;
            m_url = urlbox.Text;
            m_userid = userid.Text;
            // An untouched box keeps the stored password, since its text may be only mask
            // asterisks. An edited box that contains '*' is rejected because it could still hold
            // mask characters, so a password with '*' in it cannot be entered here.
            if (m_passwdChanged)
            {
                if (passwd.Text.Contains("*"))
                {
                    Console.Beep(300, 30);
                    passwd.Focus();
                    passwd.SelectAll();
                    return;
                }
                m_passwd = passwd.Text;
            }

            m_authtype = authtype.Text;
            if (docrypto.Checked)
            {
                m_bCrypto = "1";
            }
            else
            {
                m_bCrypto = "0";
            }
            if (m_cryptpasswdChanged)
            {
                if (cryptoPasswd.Text.Contains("*"))
                {
                    Console.Beep(300, 30);
                    cryptoPasswd.Focus();
                    cryptoPasswd.SelectAll();
                    return;
                }
                m_cryptoPasswd = cryptoPasswd.Text;
            }

            // Tests the stored crypto password, so an unchanged value from before also counts: 9
            // characters fail and 10 pass. Fields assigned above already hold the new values when
            // this returns.
            if (docrypto.Checked && m_cryptoPasswd.Length < 10) {
                cryptoPasswd.Focus();
                cryptoPasswd.SelectAll();
                MessageBox.Show("暗号パスワードを10文字以上で設定してください。");
                return;
            }

            if (linkLocalFolder.Checked)
            {
                m_linklocalfolder = "1";
            }
            else
            {
                m_linklocalfolder = "0";
            }
            m_localfolder = localFolder.Text;

            if (ignoreServerCert.Checked)
            {
                m_ignoreServerCert = "1";
            }
            else
            {
                m_ignoreServerCert = "0";
            }

            // Setting DialogResult on a modal form closes it and hands OK back to the caller.
            this.DialogResult = DialogResult.OK;
        }

        private void cancel_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }

        /// <summary>
        /// Keeps the crypto password box usable only while encryption is ticked, matching the state
        /// Load sets.
        /// </summary>
        private void docrypto_Click(object sender, System.EventArgs e)
        {
            if (docrypto.Checked)
            {
                cryptoPasswd.Enabled = true;
            }
            else
            {
                cryptoPasswd.Enabled = false;
            }

        }

        private void siteaddRef_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog fbd = new FolderBrowserDialog();
            fbd.Description = "フォルダを指定してください。";
            fbd.RootFolder = System.Environment.SpecialFolder.Desktop;
            // Browsing starts at the m_currentDir setting; the text box changes only if the user
            // confirms.
            fbd.SelectedPath = UpperDAV.Properties.Settings.Default.m_currentDir;
            fbd.ShowNewFolderButton = false;
            if (fbd.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
            {
                localFolder.Text = fbd.SelectedPath;
            }
        }

        string makeAsterChars(int count)
        {
            string pw = "";
            // Capped at 1000, the MaxLength of the password boxes.
            for (int i = 0; i < count && i < 1000; i++) {
                pw += "*";
            }
            return pw;
        }
        private void linkTrial_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            System.Diagnostics.Process.Start("http://www.shop-vendor.example/upperdav/apply.html");
        }

        private void linkEddisk_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            System.Diagnostics.Process.Start("http://www.tools-vendor.example/eddisk/edk_apply.html");
        }
    }
}
