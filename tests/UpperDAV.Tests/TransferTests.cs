/*
 * Integration tests drive uploads and downloads through Form1, Webdav and Dav, then compare the
 * bytes on disk locally and under Dav.Folder. Each test first calls Dav.OpenNewFolders and reads
 * the server's copy from the subfolder whose name it returns. The tests share static state:
 * Settings.Default.m_currentDir, Form1.m_iss, Form1.m_remote_iss, Form1.m_bContainSubfolder and
 * Webdav.m_webC. A change one test makes to these stays in place for later tests.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Threading;
using UpperDAV.Properties;
using WindowsApplication1;
using Xunit;

namespace UpperDAV.Tests
{
    public class TransferTests
    {
        /// <summary>
        /// One progress-reporting worker is shared by every transferTheItems call.
        /// </summary>
        static readonly BackgroundWorker worker = new BackgroundWorker { WorkerReportsProgress = true };

        static byte[] Bytes(int size)
        {
            byte[] buf = new byte[size];
            // Seeding Random with the size makes the content repeatable, so Bytes(10) gives the
            // same ten bytes on every call.
            new Random(size).NextBytes(buf);
            return (buf);
        }

        // Uploads what the local folder holds, then downloads the remote folder's items into a new local folder.
        static string UploadAndDownload()
        {
            // This fills Form1.m_iss from the current folder; the upload on the next line sends
            // that list.
            Form1.getLocalFiles(Settings.Default.m_currentDir);
            Assert.True(Form1.transferTheItems(Form1.m_iss, true, worker));
            Form1.m_remote_iss = Webdav.GetRemoteFiles(Settings.Default.m_currentUrl);
            // Pointing m_currentDir at a fresh "-down" folder makes the download land apart from
            // the source files. The change is kept in Settings, so later calls start from there.
            Settings.Default.m_currentDir = Directory.CreateDirectory(Settings.Default.m_currentDir + "-down").FullName;
            Assert.True(Form1.transferTheItems(Form1.m_remote_iss, false, worker));
            return (Settings.Default.m_currentDir);
        }

        // The file as made, as stored on the server, and as downloaded again.
        static byte[][] UploadAndDownloadAFile(string crypto)
        {
            // Tests pass "0" for a plain site and "1" for an encrypted one.
            string name = Dav.OpenNewFolders(crypto);
            byte[] data = Bytes(100000);
            File.WriteAllBytes(Path.Combine(Settings.Default.m_currentDir, "a.bin"), data);
            string down = UploadAndDownload();
            return (new byte[][] { data, File.ReadAllBytes(Path.Combine(Dav.Folder, name, "a.bin")), File.ReadAllBytes(Path.Combine(down, "a.bin")) });
        }

        [Fact]
        public void AnUploadedFileComesBackTheSame()
        {
            byte[][] file = UploadAndDownloadAFile("0");
            Assert.Equal(file[0], file[1]);
            Assert.Equal(file[0], file[2]);
        }

        [Fact]
        public void AnEncryptedSiteStoresOtherBytesAndGivesTheFileBack()
        {
            byte[][] file = UploadAndDownloadAFile("1");
            Assert.NotEqual(file[0], file[1]);
            Assert.Equal(file[0], file[2]);
        }

        [Fact]
        public void FileHelpersRefuseAFileOverTheLimitAndAPathThatCannotBeWritten()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            string msg;
            // With a limit of 4 and 10 bytes, the write is expected to succeed and to read back as
            // exactly 4 bytes.
            Assert.True(EddCom.WriteTheFileEx(path, Bytes(10), 4, out msg));
            Assert.Equal(4, EddCom.ReadTheFileEx(path, 4, out msg).Length);
            // A read limit of 3 is below the stored 4 bytes, so the read must give null and a
            // message.
            Assert.Null(EddCom.ReadTheFileEx(path, 3, out msg));
            Assert.NotEqual("", msg);
            // The path names an existing file, so a child under it cannot be written.
            Assert.False(EddCom.WriteTheFileEx(Path.Combine(path, "x"), Bytes(10), 4, out msg));
            Assert.NotEqual("", msg);
        }

        [Fact]
        public void AFolderWithASubfolderGoesUpAndComesBackWhole()
        {
            string name = Dav.OpenNewFolders();
            string local = Path.Combine(Settings.Default.m_currentDir, "f");
            Directory.CreateDirectory(Path.Combine(local, "s"));
            File.WriteAllText(Path.Combine(local, "x.txt"), "x");
            File.WriteAllText(Path.Combine(local, "s", "y.txt"), "y");
            // This static flag lets the transfer take in the subfolder "s". It stays true for
            // later tests.
            Form1.m_bContainSubfolder = true;

            string down = UploadAndDownload();

            Assert.Equal("y", File.ReadAllText(Path.Combine(Dav.Folder, name, "f", "s", "y.txt")));
            Assert.Equal("x", File.ReadAllText(Path.Combine(down, "f", "x.txt")));
            Assert.Equal("y", File.ReadAllText(Path.Combine(down, "f", "s", "y.txt")));
        }

        [Fact]
        public void NewFolderRenameAndDeleteAreSeenOnTheServer()
        {
            string name = Dav.OpenNewFolders();
            string remote = Path.Combine(Dav.Folder, name);

            Assert.True(Webdav.w_makedir("n"));
            Assert.True(Directory.Exists(Path.Combine(remote, "n")));
            Assert.True(Webdav.w_Move(Webdav.getTheUrl("n", true), Webdav.getTheUrl("m", true)));
            Assert.Equal(new string[] { Path.Combine(remote, "m") }, Directory.GetDirectories(remote));
            Assert.True(Webdav.w_Delete(Webdav.getTheUrl("m", true)));
            Assert.Empty(Directory.GetDirectories(remote));
        }

        [Fact]
        public void CancelStopsTheUploadWithoutAnErrorBox()
        {
            string name = Dav.OpenNewFolders();
            // A 300 MB file keeps the upload running long enough to cancel it partway.
            File.WriteAllBytes(Path.Combine(Settings.Default.m_currentDir, "big.bin"), new byte[300 * 1024 * 1024]);
            Form1.getLocalFiles(Settings.Default.m_currentDir);
            System.Net.WebClient seen = Webdav.m_webC;
            bool ret = true;
            Thread transfer = new Thread(() => ret = Form1.transferTheItems(Form1.m_iss, true, worker));
            transfer.Start();
            // The transfer replaces Webdav.m_webC with its own client, so a change in the
            // reference means the upload has begun.
            while (Webdav.m_webC == seen)
            {
                Thread.Sleep(10);
            }
            Thread.Sleep(100);
            // The flag is raised before CancelAsync, so it is already set when the request aborts.
            Webdav.m_bCanceled = true;
            Webdav.m_webC.CancelAsync();
            Assert.True(transfer.Join(60000));
            // Deleting the big file before the asserts removes it even if they fail.
            File.Delete(Path.Combine(Settings.Default.m_currentDir, "big.bin"));
            Assert.False(ret);
            Assert.False(File.Exists(Path.Combine(Dav.Folder, name, "big.bin")));
        }
    }
}
