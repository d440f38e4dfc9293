/*
 * Drives a two-pane file window: the local folder on one side and a remote folder listed through
 * the Webdav class on the other, with site accounts stored as tab-separated records in Settings.
 * Each pane keeps its items in a static array plus a separate index array that is sorted instead
 * of the items, so row i of a list view shows iss[rindex[i]]. Uploads and downloads run on
 * backgroundWorker1, which keeps the transfer buttons disabled until it completes and then reloads
 * the receiving pane. Remote actions are refused while Settings.Default.m_currentUrl is empty.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using UpperDAV.Properties;

namespace WindowsApplication1
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Listing of the current local folder. getLocalFiles replaces it wholesale, and it is
        /// never sorted itself.
        /// </summary>
        public static itemsstruct[] m_iss = new itemsstruct[0];
        public static itemsstruct[] m_remote_iss = new itemsstruct[0];
        /// <summary>
        /// Display order for m_iss: a permutation of its indices, filled as identity by
        /// getLocalFiles and sorted in place by showTheItems.
        /// </summary>
        public static int[] m_rindex = new int[0];
        public static int[] m_remote_rindex = new int[0];
        public static ImageList m_remote_imageListSmall = new ImageList();
        /// <summary>
        /// Sort key shared by both panes: the column number times two, with bit 0 toggling the
        /// direction. Clicking column 1 gives 2, and clicking it again gives 3.
        /// </summary>
        public static int i_sorttype = 0;
        /// <summary>
        /// Copied from the containSubfolder check box when an upload starts. It is public static,
        /// so it can be read from outside the form.
        /// </summary>
        public static bool m_bContainSubfolder = false;
        /// <summary>
        /// Direction of the running or last transfer, read by DoWork and by RunWorkerCompleted to
        /// decide which pane to refresh.
        /// </summary>
        bool m_bUpload;

        public Form1()
        {
            InitializeComponent();
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            // The OnTrial dialog is shown modally and must be closed before any settings are read
            // or lists are filled.
            OnTrial ontrial = new OnTrial();
            ontrial.ShowDialog();

            // A stored folder that no longer exists falls back to My Documents, so showLocalFiles
            // has a readable starting point.
            if (!Directory.Exists(Settings.Default.m_currentDir))
            {
                Settings.Default.m_currentDir = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            }
            // No remote folder is open at start-up. The empty URL makes startTransfer,
            // checkTheName and remoteup refuse until one is opened.
            Settings.Default.m_currentUrl = "";
            showSiteList();
            sitelist.Text = Settings.Default.m_currentAccountName;
            showLocalFiles();
        }

        private void Form1_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Persists settings changed during the session, such as the current folder and
            // account.
            Settings.Default.Save();
        }

        public static string getCurrentAccountUrl()
        {
            // Field 1 holds the URL, the same position dlg.m_url takes in saveTheSite's record. A
            // null record yields null.
            string[] iare = Webdav.GetIarec(Settings.Default.m_currentAccountName);
            if (iare == null)
            {
                return (null);
            }
            return (iare[1]);
        }

        public static string getParentFolderUrl(string url)
        {
            string foo = url.TrimEnd(new char[] { '/' });
            int ipos = foo.LastIndexOf('/');
            if (ipos < foo.IndexOf("://") + 3)
            {
                return (url);
            }
            return (foo.Substring(0, ipos + 1));
        }

        public static string getLastFileOrFolderName_Url(string url)
        {
            string foo = url.TrimEnd(new char[] { '/' });
            return (foo.Substring(foo.LastIndexOf('/') + 1));
        }

        public static bool ExistTheDirSx(string name)
        {
            // Resolved relative to the current local folder, not the process working directory.
            return (Directory.Exists(Path.Combine(Settings.Default.m_currentDir, name)));
        }

        public static bool ExistTheFileSx(string name)
        {
            return (File.Exists(Path.Combine(Settings.Default.m_currentDir, name)));
        }

        public static bool ExistTheDirSx_Remote(string name)
        {
            return (existTheRemoteItem(name, true));
        }

        public static bool ExistTheFileSx_Remote(string name)
        {
            return (existTheRemoteItem(name, false));
        }

        private static bool existTheRemoteItem(string name, bool bDir)
        {
            // Linear scan of the last loaded remote listing. A file and a folder with the same
            // name are told apart by bDir.
            foreach (itemsstruct item in m_remote_iss)
            {
                if ((item.fname == name) && (isDirectory(item) == bDir))
                {
                    return (true);
                }
            }
            return (false);
        }

        private static bool isDirectory(itemsstruct item)
        {
            return ((item.atr & FileAttributes.Directory) == FileAttributes.Directory);
        }

        public static string[] getSiteNames(string exceptname)
        {
            ArrayList names = new ArrayList();
            if (Settings.Default.m_accountLists != null)
            {
                foreach (string str in Settings.Default.m_accountLists)
                {
                    // Each account record is tab-separated, with the site name as its first field.
                    string name = str.Split(new char[] { '\t' })[0];
                    // With exceptname null every record is kept, so the result lines up one-to-one
                    // with positions in m_accountLists.
                    if (name != exceptname)
                    {
                        names.Add(name);
                    }
                }
            }
            return ((string[])names.ToArray(typeof(string)));
        }

        //oldname が null なら追加、それ以外はそのサイトを置き換える
        public static void saveTheSite(AddDialog dlg, string oldname)
        {
            // This field order is the order makeEditDialog reads back by index 0 to 9. Both
            // passwords pass through Webdav.srcPasswd before being stored.
            string rec = string.Join("\t", new string[] { dlg.m_sitename, dlg.m_url, dlg.m_userid, Webdav.srcPasswd(dlg.m_passwd), dlg.m_authtype,
                dlg.m_bCrypto, Webdav.srcPasswd(dlg.m_cryptoPasswd), dlg.m_linklocalfolder, dlg.m_localfolder, dlg.m_ignoreServerCert });
            // Because getSiteNames(null) keeps every record in order, this index is also the
            // position in m_accountLists. A null or unknown oldname gives -1, and the record is
            // appended.
            int index = Array.IndexOf(getSiteNames(null), oldname);
            if (Settings.Default.m_accountLists == null)
            {
                Settings.Default.m_accountLists = new StringCollection();
            }
            if (index < 0)
            {
                Settings.Default.m_accountLists.Add(rec);
            }
            else
            {
                Settings.Default.m_accountLists[index] = rec;
                // Renaming the active site keeps m_currentAccountName pointing at the same record.
                if (Settings.Default.m_currentAccountName == oldname)
                {
                    Settings.Default.m_currentAccountName = dlg.m_sitename;
                }
            }
            // Saved immediately, not only when the form closes.
            Settings.Default.Save();
        }

        private void showSiteList()
        {
            sitelist.Items.Clear();
            sitelist.Items.AddRange(getSiteNames(null));
        }

        private void siteadd_Click(object sender, EventArgs e)
        {
            AddDialog dlg = new AddDialog();
            dlg.m_othersitename = getSiteNames(null);
            if (dlg.ShowDialog(this) != DialogResult.OK)
            {
                return;
            }
            saveTheSite(dlg, null);
            showSiteList();
            sitelist.Text = dlg.m_sitename;
        }

        public static AddDialog makeEditDialog(string[] iare)
        {
            AddDialog dlg = new AddDialog();
            dlg.m_bAdd = false;
            dlg.m_sitename = iare[0];
            dlg.m_url = iare[1];
            dlg.m_userid = iare[2];
            dlg.m_passwd = iare[3];
            dlg.m_authtype = iare[4];
            dlg.m_bCrypto = iare[5];
            dlg.m_cryptoPasswd = iare[6];
            dlg.m_linklocalfolder = iare[7];
            dlg.m_localfolder = iare[8];
            dlg.m_ignoreServerCert = iare[9];
            dlg.m_othersitename = getSiteNames(iare[0]);
            return (dlg);
        }

        private string[] getSelectedIarec()
        {
            // Looks up the record for whatever is typed or selected in sitelist. An unknown name
            // beeps and returns focus to the box, and callers abort on null.
            string[] iare = Webdav.GetIarec(sitelist.Text);
            if (iare == null)
            {
                Console.Beep(300, 100);
                sitelist.Focus();
            }
            return (iare);
        }

        private void sitemodify_Click(object sender, EventArgs e)
        {
            string[] iare = getSelectedIarec();
            if (iare == null)
            {
                return;
            }
            AddDialog dlg = makeEditDialog(iare);
            if (dlg.ShowDialog(this) != DialogResult.OK)
            {
                return;
            }
            // Passing the old name replaces the existing record in place, even when the site was
            // renamed.
            saveTheSite(dlg, iare[0]);
            showSiteList();
            sitelist.Text = dlg.m_sitename;
        }

        private void connect_Click(object sender, EventArgs e)
        {
            string[] iare = getSelectedIarec();
            if (iare == null)
            {
                return;
            }
            Settings.Default.m_currentAccountName = iare[0];
            // Field 7 set to "1" switches the local pane to the folder in field 8 on connect.
            if (iare[7] == "1")
            {
                Settings.Default.m_currentDir = iare[8];
                showLocalFiles();
            }
            // Remote state is cleared and the empty pane drawn before fetching. A null result from
            // GetRemoteFiles therefore leaves an empty list rather than the previous site's items.
            Settings.Default.m_currentUrl = "";
            m_remote_iss = new itemsstruct[0];
            m_remote_rindex = new int[0];
            showRemoteFiles();
            openRemoteFolder(getCurrentAccountUrl());
        }

        public static void getLocalFiles(string dir)
        {
            // Throws if the folder is missing or unreadable. showLocalFiles catches that and keeps
            // the previous listing on screen.
            FileSystemInfo[] fis = new DirectoryInfo(dir).GetFileSystemInfos();
            m_iss = new itemsstruct[fis.Length];
            m_rindex = new int[fis.Length];
            for (int i = 0; i < fis.Length; i++)
            {
                // Identity order. showTheItems sorts this index array, never m_iss.
                m_rindex[i] = i;
                m_iss[i].path = fis[i].FullName;
                m_iss[i].fname = fis[i].Name;
                m_iss[i].lastwtime = fis[i].LastWriteTime;
                m_iss[i].atr = fis[i].Attributes;
                if (isDirectory(m_iss[i]))
                {
                    // Folders get size 0 and a fixed type label in place of an extension.
                    m_iss[i].len = 0;
                    m_iss[i].ext = "フォルダ";
                }
                else
                {
                    // The cast holds because directories took the other branch.
                    m_iss[i].len = ((FileInfo)fis[i]).Length;
                    m_iss[i].ext = fis[i].Extension;
                }
            }
        }

        private void showLocalFiles()
        {
            try
            {
                getLocalFiles(Settings.Default.m_currentDir);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return;
            }
            // The path label and list are updated only after a successful read.
            localpath.Text = Settings.Default.m_currentDir;
            showTheItems(localview, m_iss, m_rindex, new AintComparer(), false);
        }

        private void openRemoteFolder(string url)
        {
            // A null result leaves the current remote listing and path display untouched.
            itemsstruct[] items = Webdav.GetRemoteFiles(url);
            if (items == null)
            {
                return;
            }
            m_remote_iss = items;
            showRemoteFiles();
        }

        private void showRemoteFiles()
        {
            remotepath.Text = Settings.Default.m_currentUrl;
            // The image list is reassigned on every redraw. Image indexes refer to positions in
            // m_remote_iss.
            remoteview.SmallImageList = m_remote_imageListSmall;
            showTheItems(remoteview, m_remote_iss, m_remote_rindex, new AintComparer_Remote(), true);
        }

        private static void showTheItems(ListView view, itemsstruct[] iss, int[] rindex, IComparer comparer, bool bImage)
        {
            // Sorts the caller's index array in place, so it keeps the displayed order afterwards.
            // The comparer compares indices, not items.
            Array.Sort(rindex, comparer);
            view.BeginUpdate();
            view.Items.Clear();
            for (int i = 0; i < rindex.Length; i++)
            {
                itemsstruct item = iss[rindex[i]];
                // Row i shows iss[rindex[i]]. With bImage, the image index is the item's position
                // in iss, so images stay with their items after sorting.
                ListViewItem lvi = new ListViewItem(item.fname, bImage ? rindex[i] : -1);
                lvi.SubItems.Add(item.lastwtime.ToString("yyyy/MM/dd HH:mm"));
                // Folders show a blank size, and files are grouped by thousands, e.g. 1234567 as
                // 1,234,567 in a comma-grouping culture.
                lvi.SubItems.Add(isDirectory(item) ? "" : item.len.ToString("#,0"));
                lvi.SubItems.Add(item.ext);
                view.Items.Add(lvi);
            }
            view.EndUpdate();
        }

        private static itemsstruct[] getSelectedItems(ListView view, itemsstruct[] iss, int[] rindex)
        {
            itemsstruct[] items = new itemsstruct[view.SelectedIndices.Count];
            for (int i = 0; i < items.Length; i++)
            {
                // Maps a selected row back through rindex. This is valid only while rindex still
                // has the order the view was last drawn with.
                items[i] = iss[rindex[view.SelectedIndices[i]]];
            }
            return (items);
        }

        private void listview_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // Clicking the current sort column flips bit 0, the direction. Any other column starts
            // at its even value.
            if (i_sorttype / 2 == e.Column)
            {
                i_sorttype ^= 1;
            }
            else
            {
                i_sorttype = e.Column * 2;
            }
            // Both panes are redrawn because they share i_sorttype.
            showTheItems(localview, m_iss, m_rindex, new AintComparer(), false);
            showRemoteFiles();
        }

        private void localview_DoubleClick(object sender, EventArgs e)
        {
            itemsstruct[] items = getSelectedItems(localview, m_iss, m_rindex);
            // Only the first selected item is considered, and only if it is a folder.
            if ((items.Length > 0) && isDirectory(items[0]))
            {
                Settings.Default.m_currentDir = items[0].path;
                showLocalFiles();
            }
        }

        private void localup_Click(object sender, EventArgs e)
        {
            // GetParent returns null at a drive root, where the button does nothing.
            DirectoryInfo parent = Directory.GetParent(Settings.Default.m_currentDir);
            if (parent != null)
            {
                Settings.Default.m_currentDir = parent.FullName;
                showLocalFiles();
            }
        }

        private void remoteview_DoubleClick(object sender, EventArgs e)
        {
            itemsstruct[] items = getSelectedItems(remoteview, m_remote_iss, m_remote_rindex);
            if ((items.Length > 0) && isDirectory(items[0]))
            {
                openRemoteFolder(items[0].path);
            }
        }

        private void remoteup_Click(object sender, EventArgs e)
        {
            // Needs an open remote folder. At the server root getParentFolderUrl returns the same
            // URL, so the folder is just reloaded.
            if (Settings.Default.m_currentUrl != "")
            {
                openRemoteFolder(getParentFolderUrl(Settings.Default.m_currentUrl));
            }
        }

        private void upload_Click(object sender, EventArgs e)
        {
            // Snapshot of the check box taken on the UI thread at the moment of the click.
            m_bContainSubfolder = containSubfolder.Checked;
            startTransfer(true, getSelectedItems(localview, m_iss, m_rindex));
        }

        private void download_Click(object sender, EventArgs e)
        {
            startTransfer(false, getSelectedItems(remoteview, m_remote_iss, m_remote_rindex));
        }

        private void startTransfer(bool bUpload, itemsstruct[] items)
        {
            // Refused with a beep when nothing is selected, no remote folder is open, or a
            // transfer is still running. RunWorkerAsync would throw if the worker were busy.
            if ((items.Length <= 0) || (Settings.Default.m_currentUrl == "") || backgroundWorker1.IsBusy)
            {
                Console.Beep(300, 100);
                return;
            }
            m_bUpload = bUpload;
            // The buttons stay disabled until backgroundWorker1_RunWorkerCompleted re-enables
            // them.
            upload.Enabled = false;
            download.Enabled = false;
            cancel.Enabled = true;
            backgroundWorker1.RunWorkerAsync(items);
        }

        public static bool transferTheItems(itemsstruct[] items, bool bUpload, BackgroundWorker worker)
        {
            Webdav.m_bCheckOW = true;
            string kstr = bUpload ? "アップロード" : "ダウンロード";
            foreach (itemsstruct item in items)
            {
                // The progress percentage is always 100. ProgressChanged uses only the message,
                // which is the direction label plus the path.
                worker.ReportProgress(100, kstr + " : " + item.path);
                bool ret;
                if (bUpload)
                {
                    // Folders go to the folder calls, which also receive the worker and label for
                    // progress. Files go to the single-file calls.
                    ret = isDirectory(item) ? Webdav.PutTheFolder(item.path, worker, kstr) : Webdav.PutTheFile(item.path);
                }
                else
                {
                    ret = isDirectory(item) ? Webdav.GetTheFolder_Remote(item.path, worker, kstr) : Webdav.GetTheFile_Remote(item.path);
                }
                // The batch stops at the first failed item, and later items are not attempted.
                if (!ret)
                {
                    return (false);
                }
            }
            return (true);
        }

        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            // The boolean result is not used. An exception thrown here reaches RunWorkerCompleted
            // as e.Error.
            transferTheItems((itemsstruct[])e.Argument, m_bUpload, (BackgroundWorker)sender);
        }

        private void backgroundWorker1_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Runs on the UI thread, so the status label can be updated directly.
            status.Text = (string)e.UserState;
        }

        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            upload.Enabled = true;
            download.Enabled = true;
            cancel.Enabled = false;
            status.Text = "";
            // The error is shown but not rethrown, and the refresh below still runs.
            if (e.Error != null)
            {
                MessageBox.Show(e.Error.ToString());
            }
            // Reloads the pane that received files: the remote folder after an upload, the local
            // folder after a download.
            if (m_bUpload)
            {
                openRemoteFolder(Settings.Default.m_currentUrl);
            }
            else
            {
                showLocalFiles();
            }
        }

        private void cancel_Click(object sender, EventArgs e)
        {
            // Sets the Webdav cancel flag and, if a web client exists, cancels its pending
            // asynchronous operation.
            Webdav.m_bCanceled = true;
            if (Webdav.m_webC != null)
            {
                Webdav.m_webC.CancelAsync();
            }
        }

        private bool checkTheName()
        {
            // Requires a non-empty name and an open remote folder. Otherwise it beeps and focuses
            // the name box.
            if ((newname.Text.Length <= 0) || (Settings.Default.m_currentUrl == ""))
            {
                Console.Beep(300, 100);
                newname.Focus();
                return (false);
            }
            return (true);
        }

        private void makedir_Click(object sender, EventArgs e)
        {
            if (checkTheName())
            {
                // The folder name is passed as typed, and the listing is reloaded afterwards to
                // show the result.
                Webdav.w_makedir(newname.Text);
                openRemoteFolder(Settings.Default.m_currentUrl);
            }
        }

        private void rename_Click(object sender, EventArgs e)
        {
            itemsstruct[] items = getSelectedItems(remoteview, m_remote_iss, m_remote_rindex);
            if ((items.Length > 0) && checkTheName())
            {
                // Only the first selected item is renamed. Its folder flag is passed to both
                // getTheUrl calls.
                bool bDir = isDirectory(items[0]);
                Webdav.w_Move(Webdav.getTheUrl(items[0].fname, bDir), Webdav.getTheUrl(newname.Text, bDir));
                openRemoteFolder(Settings.Default.m_currentUrl);
            }
        }

        private void delete_Click(object sender, EventArgs e)
        {
            itemsstruct[] items = getSelectedItems(remoteview, m_remote_iss, m_remote_rindex);
            if ((items.Length <= 0) || (MessageBox.Show("選択した項目を削除してよろしいですか？", "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes))
            {
                return;
            }
            foreach (itemsstruct item in items)
            {
                // Deletion stops at the first failure, but the listing is still reloaded below so
                // any deletes that completed are visible.
                if (!Webdav.w_Delete(Webdav.getTheUrl(item.fname, isDirectory(item))))
                {
                    break;
                }
            }
            openRemoteFolder(Settings.Default.m_currentUrl);
        }
    }
}
