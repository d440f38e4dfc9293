/*
 * Drives AddDialog through its own controls and checks what saveTheSite stores. A new site must
 * read back with every field, while its two passwords are stored in another form. Editing a site
 * must replace only that record, keep its Digest type and password, and carry a rename into the
 * current account name. An empty site name must keep the dialog from closing with OK.
 */
using System.Windows.Forms;
using UpperDAV.Properties;
using WindowsApplication1;
using Xunit;

namespace UpperDAV.Tests
{
    public class SiteTests
    {
        /// <summary>
        /// Searches child controls recursively and takes the first match; a name with no match
        /// throws.
        /// </summary>
        internal static T Find<T>(Form form, string name) where T : Control
        {
            return ((T)form.Controls.Find(name, true)[0]);
        }

        /// <summary>
        /// Each field gets a value built from name, so a field stored in the wrong place shows up
        /// in the read-back record.
        /// </summary>
        static AddDialog AddTheSite(string name, string authtype)
        {
            AddDialog dlg = new AddDialog();
            // The dialog is given the names already saved.
            dlg.m_othersitename = Form1.getSiteNames(null);
            // Showing the dialog makes its buttons visible and selectable, which PerformClick
            // needs before it raises Click.
            dlg.Show();
            Find<TextBox>(dlg, "sitename").Text = name;
            Find<TextBox>(dlg, "urlbox").Text = "http://dav.invalid/" + name + "/";
            Find<TextBox>(dlg, "userid").Text = "user-" + name;
            Find<TextBox>(dlg, "passwd").Text = "pass-" + name;
            Find<ComboBox>(dlg, "authtype").Text = authtype;
            Find<CheckBox>(dlg, "docrypto").Checked = true;
            Find<TextBox>(dlg, "cryptoPasswd").Text = "crypto-" + name + "-0123456789";
            Find<CheckBox>(dlg, "linkLocalFolder").Checked = true;
            Find<TextBox>(dlg, "localFolder").Text = "/tmp/" + name;
            Find<CheckBox>(dlg, "ignoreServerCert").Checked = true;
            Find<Button>(dlg, "ok").PerformClick();
            Assert.Equal(DialogResult.OK, dlg.DialogResult);
            Form1.saveTheSite(dlg, null);
            dlg.Close();
            return (dlg);
        }

        [Fact]
        public void AnAddedSiteIsReadBackWithEveryFieldAndItsPasswordsScrambled()
        {
            // With no list at all, saveTheSite must create one, since index 0 is read afterwards.
            Settings.Default.m_accountLists = null;
            AddTheSite("site1", "Basic");

            // Fields come back in record order: name, URL, user, password, auth type, crypto flag,
            // crypto password, link flag, local folder, certificate flag; each checked box reads
            // as "1".
            Assert.Equal(new string[] { "site1", "http://dav.invalid/site1/", "user-site1", "pass-site1", "Basic", "1",
                "crypto-site1-0123456789", "1", "/tmp/site1", "1" }, Webdav.GetIarec("site1"));
            // Records are tab-separated, with the two passwords at indexes 3 and 6.
            string[] stored = Settings.Default.m_accountLists[0].Split('\t');
            Assert.NotEqual("pass-site1", stored[3]);
            Assert.NotEqual("crypto-site1-0123456789", stored[6]);
        }

        [Fact]
        public void EditingADigestSiteKeepsDigestAndReplacesOnlyThatSite()
        {
            Settings.Default.m_accountLists = null;
            AddTheSite("site1", "Digest");
            AddTheSite("site2", "Basic");
            // Kept so the edit can be shown to leave site2's stored record unchanged.
            string site2 = Settings.Default.m_accountLists[1];
            Settings.Default.m_currentAccountName = "site1";

            // The dialog is filled from site1's record; only the name is changed before OK.
            AddDialog dlg = Form1.makeEditDialog(Webdav.GetIarec("site1"));
            dlg.Show();
            Find<TextBox>(dlg, "sitename").Text = "site1b";
            Find<Button>(dlg, "ok").PerformClick();
            // Passing the old name replaces that record in place at index 0, and because site1 is
            // current, the current account name follows the rename.
            Form1.saveTheSite(dlg, "site1");
            dlg.Close();

            Assert.Equal(new string[] { "site1b", "site2" }, Form1.getSiteNames(null));
            string[] iare = Webdav.GetIarec("site1b");
            Assert.Equal("Digest", iare[4]);
            Assert.Equal("pass-site1", iare[3]);
            Assert.Equal(site2, Settings.Default.m_accountLists[1]);
            Assert.Equal("site1b", Settings.Default.m_currentAccountName);
        }

        [Fact]
        public void AddDialogRefusesAnEmptySiteName()
        {
            // A URL is filled in but the name is left empty.
            AddDialog dlg = new AddDialog();
            dlg.m_othersitename = new string[0];
            dlg.Show();
            Find<TextBox>(dlg, "urlbox").Text = "http://dav.invalid/";
            Find<Button>(dlg, "ok").PerformClick();
            Assert.Equal(DialogResult.None, dlg.DialogResult);
            dlg.Close();
        }
    }
}
