/*
 * Shared helpers for the test classes. They give the server folder and URL, make a single current
 * site through Form1.saveTheSite, and open a fresh pair of remote and local folders. All tests
 * share Settings.Default and Form1's static fields, so the assembly attribute runs them one at a
 * time.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using UpperDAV.Properties;
using WindowsApplication1;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace UpperDAV.Tests
{
    // The test server of tests/server/dav.sh, and a site of it made through the program's own Form1.saveTheSite.
    static class Dav
    {
        /// <summary>
        /// UPPERDAV_DAV_RUN overrides the server's run folder; files written under Folder are
        /// listed at Url.
        /// </summary>
        public static readonly string Folder = Path.Combine(Environment.GetEnvironmentVariable("UPPERDAV_DAV_RUN") ?? "/tmp/upperdav-dav", "dav");
        public const string Url = "http://127.0.0.1:8088/dav/";

        /// <summary>
        /// crypto and ignoreCert are "0"/"1" flags stored as strings in the account record.
        /// </summary>
        public static void UseSite(string url, string crypto = "0", string ignoreCert = "0")
        {
            AddDialog dlg = new AddDialog();
            dlg.m_sitename = "test";
            dlg.m_url = url;
            dlg.m_userid = "upper";
            dlg.m_passwd = "davpass";
            dlg.m_authtype = "Basic";
            dlg.m_bCrypto = crypto;
            dlg.m_cryptoPasswd = "crypto-passwd-0123";
            dlg.m_ignoreServerCert = ignoreCert;
            // A fresh empty list makes this site the only account; the null passed to saveTheSite
            // adds it rather than replacing a named site.
            Settings.Default.m_accountLists = new StringCollection();
            Form1.saveTheSite(dlg, null);
            Settings.Default.m_currentAccountName = "test";
        }

        // A new folder on the server, opened as the remote folder shown; a new local folder as m_currentDir.
        public static string OpenNewFolders(string crypto = "0")
        {
            // w_makedir creates the folder under m_currentUrl, so that URL is set first.
            UseSite(Url, crypto);
            string name = "t" + Guid.NewGuid().ToString("N").Substring(0, 8);
            Settings.Default.m_currentUrl = Url;
            Assert.True(Webdav.w_makedir(name));
            // Listing the new folder also makes it the current remote URL.
            Form1.m_remote_iss = Webdav.GetRemoteFiles(Url + name + "/");
            // FullName gives the absolute path; getLocalFiles then fills m_iss for it.
            Settings.Default.m_currentDir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), name)).FullName;
            Form1.getLocalFiles(Settings.Default.m_currentDir);
            return (name);
        }
    }
}
