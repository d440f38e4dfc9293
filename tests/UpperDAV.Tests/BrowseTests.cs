/*
 * Checks how folders are listed into itemsstruct arrays, both from the WebDAV test server and from
 * the local disk. It also checks the two sort comparers and the URL parent and last-name helpers,
 * and listing through a proxy or over HTTPS with the certificate check off. Results are read from
 * Form1's static fields and Settings.Default, which each listing call also writes. These tests
 * therefore depend on that shared state and not only on return values.
 */
using System;
using System.IO;
using UpperDAV.Properties;
using WindowsApplication1;
using Xunit;

namespace UpperDAV.Tests
{
    public class BrowseTests
    {
        /// <summary>
        /// Matches the folder MakeTheFolder builds: exactly two entries, "sub" a directory and
        /// "a.txt" a 3-byte file, since "abc" is written. A missing name yields a default struct
        /// from Array.Find, whose zero fields then fail the checks.
        /// </summary>
        static void AssertListsTheFolder(itemsstruct[] items)
        {
            Assert.Equal(2, items.Length);
            itemsstruct dir = Array.Find(items, x => x.fname == "sub");
            itemsstruct file = Array.Find(items, x => x.fname == "a.txt");
            Assert.Equal(FileAttributes.Directory, dir.atr & FileAttributes.Directory);
            Assert.Equal((FileAttributes)0, file.atr & FileAttributes.Directory);
            Assert.Equal(3, file.len);
            Assert.Equal(".txt", file.ext);
        }

        /// <summary>
        /// The random 8-hex-character suffix keeps repeated runs from reusing a folder left by an
        /// earlier run.
        /// </summary>
        static string MakeTheFolder(string parent)
        {
            string name = "b" + Guid.NewGuid().ToString("N").Substring(0, 8);
            Directory.CreateDirectory(Path.Combine(parent, name, "sub"));
            File.WriteAllText(Path.Combine(parent, name, "a.txt"), "abc");
            return (name);
        }

        [Fact]
        public void GetRemoteFilesListsTheFolderWithAnIconForEachItem()
        {
            // Points the current account at the plain HTTP test server, so the listing below
            // authenticates as that site.
            Dav.UseSite(Dav.Url);
            string name = MakeTheFolder(Dav.Folder);

            itemsstruct[] items = Webdav.GetRemoteFiles(Dav.Url + name + "/");

            AssertListsTheFolder(items);
            // Listing also records the folder as the current URL, sets the remote order to the
            // identity {0, 1}, and adds one small icon per item.
            Assert.Equal(Dav.Url + name + "/", Settings.Default.m_currentUrl);
            Assert.Equal(new int[] { 0, 1 }, Form1.m_remote_rindex);
            Assert.Equal(2, Form1.m_remote_imageListSmall.Images.Count);

            // a file over 2 GB is listed with its size
            using (FileStream big = File.Create(Path.Combine(Dav.Folder, name, "big.bin")))
            {
                // 3L << 30 is 3,221,225,472 bytes, above int.MaxValue (2,147,483,647), so the size
                // only survives if it is carried as a long all the way through.
                big.SetLength(3L << 30);
            }
            Assert.Equal(3L << 30, Array.Find(Webdav.GetRemoteFiles(Dav.Url + name + "/"), x => x.fname == "big.bin").len);
        }

        [Fact]
        public void TheLocalFolderIsListedIntoItems()
        {
            string name = MakeTheFolder(Path.GetTempPath());
            // getLocalFiles returns nothing; it fills the static m_iss and m_rindex that the
            // assertions read.
            Form1.getLocalFiles(Path.Combine(Path.GetTempPath(), name));
            AssertListsTheFolder(Form1.m_iss);
            Assert.Equal(new int[] { 0, 1 }, Form1.m_rindex);
        }

        [Fact]
        public void EachSortKindPutsFoldersFirstThenOrdersTheFiles()
        {
            // Two files and two folders, interleaved so that a correct order must move the folders
            // ahead of index 0.
            itemsstruct[] iss = new itemsstruct[4];
            iss[0] = new itemsstruct { fname = "b.txt", lastwtime = new DateTime(2020, 1, 1), len = 5, ext = ".txt" };
            iss[1] = new itemsstruct { fname = "z", atr = FileAttributes.Directory, ext = "フォルダ" };
            iss[2] = new itemsstruct { fname = "a.dat", lastwtime = new DateTime(2021, 1, 1), len = 10, ext = ".dat" };
            iss[3] = new itemsstruct { fname = "y", atr = FileAttributes.Directory, ext = "フォルダ" };
            Form1.m_iss = iss;
            Form1.m_remote_iss = iss;
            // the file first in each order: name, date, size, type, each ascending then descending
            int[] firstfile = { 2, 0, 0, 2, 0, 2, 2, 0 };
            // The files are at indexes 0 and 2, so 2 - firstfile[sorttype] is the other file,
            // which must come last.
            for (int sorttype = 0; sorttype < 8; sorttype++)
            {
                Form1.i_sorttype = sorttype;
                int[] rindex = { 0, 1, 2, 3 };
                int[] remote_rindex = { 0, 1, 2, 3 };
                Array.Sort(rindex, new AintComparer());
                Array.Sort(remote_rindex, new AintComparer_Remote());
                // Folders 1 and 3 must fill the first two slots, in either order, so only their
                // min and max are compared.
                Assert.Equal(new int[] { 1, 3 }, new int[] { Math.Min(rindex[0], rindex[1]), Math.Max(rindex[0], rindex[1]) });
                Assert.Equal(new int[] { firstfile[sorttype], 2 - firstfile[sorttype] }, new int[] { rindex[2], rindex[3] });
                // Both comparers read i_sorttype, one over m_iss and one over m_remote_iss; these
                // are the same array here, so their orders must agree.
                Assert.Equal(rindex, remote_rindex);
            }

            // sizes more than 2 GB apart, ascending
            iss[2].len = 3L << 30;
            // Sort type 4 is size ascending; with a gap wider than int's range, the 5-byte file
            // must still come first, turning {2, 0} into {0, 2}.
            Form1.i_sorttype = 4;
            int[] bysize = { 2, 0 };
            int[] remote_bysize = { 2, 0 };
            Array.Sort(bysize, new AintComparer());
            Array.Sort(remote_bysize, new AintComparer_Remote());
            Assert.Equal(new int[] { 0, 2 }, bysize);
            Assert.Equal(new int[] { 0, 2 }, remote_bysize);
        }

        [Fact]
        public void ParentAndLastNameOfFolderAndFileUrls()
        {
            // The last segment is dropped whether or not it ends in a slash; at the host root the
            // root itself comes back.
            Assert.Equal("http://h/dav/", Form1.getParentFolderUrl("http://h/dav/a/"));
            Assert.Equal("http://h/dav/", Form1.getParentFolderUrl("http://h/dav/x.txt"));
            Assert.Equal("http://h/", Form1.getParentFolderUrl("http://h/"));
            // The trailing slash of a folder URL is not part of the returned name.
            Assert.Equal("a", Form1.getLastFileOrFolderName_Url("http://h/dav/a/"));
            Assert.Equal("x.txt", Form1.getLastFileOrFolderName_Url("http://h/dav/x.txt"));
        }

        [Fact]
        public void ASiteIsListedThroughTheProxy()
        {
            // dav.test is a reserved name that does not resolve, so the listing can only succeed
            // if the request goes to the proxy, which is the test server's own address.
            Dav.UseSite("http://dav.test:8088/dav/");
            Settings.Default["m_bUseProxy"] = true;
            Settings.Default["m_proxyUrl"] = "http://127.0.0.1:8088";
            try
            {
                Assert.NotNull(Webdav.GetRemoteFiles(Form1.getCurrentAccountUrl()));
            }
            finally
            {
                // Settings.Default is shared by every test, so the proxy is turned off again even
                // when the listing throws.
                Settings.Default["m_bUseProxy"] = false;
            }
        }

        [Fact]
        public void AnHttpsSiteWithItsOwnCertificateIsListedWhenTheCheckIsOff()
        {
            // The third argument "1" turns the server certificate check off for this HTTPS site on
            // port 8443.
            Dav.UseSite("https://127.0.0.1:8443/dav/", "0", "1");
            Assert.NotNull(Webdav.GetRemoteFiles(Form1.getCurrentAccountUrl()));
        }
    }
}
