/*
 * Talks to a WebDAV server for a two-pane file manager. It lists folders with PROPFIND, uploads
 * with PUT, downloads with GET, creates folders with MKCOL, and moves and deletes resources. Every
 * network operation first loads the current account's tab-separated record through GetIarec and
 * copies its user, password and auth type into static fields. It then builds a per-request
 * CredentialCache and, when enabled, a proxy from MakeProxy. Remote targets are built by appending
 * names to the stored current URL, which GetRemoteFiles updates after a successful listing. Folder
 * transfers walk the tree root first, check existence with a depth-0 PROPFIND before creating or
 * writing, and turn most errors into message boxes with null or false returns.
 */
using System;
using System.IO;
using System.Net;
using System.CodeDom.Compiler;
using System.Collections;
using Microsoft.CSharp;
using System.Text;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Xml;
using System.Security.Cryptography;
using System.Web;
using System.Threading;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using UpperDAV.Properties;

namespace WindowsApplication1
{
    /// <summary>
    /// All members are static, so the credential fields, the cancel and error flags, the download
    /// buffer and the overwrite-prompt flag are shared by every call; one operation's values stay
    /// in place until the next operation overwrites them.
    /// </summary>
    public class Webdav
    {
        /// <summary>
        /// Holds the WebClient of the latest PUT or GET; each call to w_put and w_get replaces it
        /// with a new instance.
        /// </summary>
        public static WebClient m_webC = null;
        /// <summary>
        /// Set by the completion handlers and reset to false just before each upload or download; a
        /// true value after the call makes w_put and w_get return a failure without showing the
        /// error dialog.
        /// </summary>
        public static bool m_bCanceled = false;
        /// <summary>
        /// Filled from fields 2, 3 and 4 of the account record at the start of each operation and
        /// read when that operation builds its NetworkCredential.
        /// </summary>
        public static string m_userid;
        public static string m_passwd;
        public static string m_authtype;
        /// <summary>
        /// Set to true only by wc_UploadDataCompleted when an upload ended with an error and was
        /// not cancelled; w_put resets it before each upload and reports it through its bReqError
        /// output, which is what lets PutTheFile retry.
        /// </summary>
        private static bool m_bReqError = false;

        /// <summary>
        /// Key text that srcPasswd and UnscrPasswd pass to EncryptData and DecryptData, so changing
        /// it makes previously stored account passwords unreadable.
        /// </summary>
        private static string m_innerPasswd = "YOUR_INNER_KEY";
        /// <summary>
        /// When true, single-file and folder transfers ask before overwriting an existing target;
        /// answering Ignore in that dialog sets it to false, so the rest of the batch proceeds
        /// without asking.
        /// </summary>
        public static bool m_bCheckOW;

        /// <summary>
        /// Three-way result of an existence check: Yes when the resource exists and is of the
        /// expected kind, No when it is absent or of the other kind, Error when the check itself
        /// failed.
        /// </summary>
        public enum EXISTTHEURLRET { Yes, No, Error };


        /// <summary>
        /// Process-wide certificate check installed by w_propfind. A certificate with no policy
        /// errors is accepted. Otherwise a web request is still accepted when field 9 of the
        /// current account record is "1"; if not, the user is told how to turn the check off for
        /// the site and the connection is refused.
        /// </summary>
        private static bool RemoteCertificateValidationCallback(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            if (sslPolicyErrors == System.Net.Security.SslPolicyErrors.None)
            {
                return (true);
            }

            if (sender is System.Net.WebRequest)
            {
                // The record is read again on every failing handshake, so a change to the account
                // list applies without reinstalling the callback.
                string[] iare = GetIarec(global::UpperDAV.Properties.Settings.Default.m_currentAccountName);
                if (iare[9] == "1")
                {
                    return (true);
                }
                // Other senders skip this branch and are refused without a message.
                MessageBox.Show("サーバー証明書関連でエラーが発生しました。信頼できるサイトであれば、サイトの設定・変更で、「サーバー証明書をチェックしない」をONすると回避できます");
            }
            return (false);
        }

        /// <summary>
        /// Depth "1" asks WebDAV for the collection itself plus its immediate children; x_propfind
        /// expects that extra self entry and drops it.
        /// </summary>
        private static string w_propfind(string url)
        {
            return (w_propfind(url, "1"));
        }

        /// <summary>
        /// Sends an allprop PROPFIND and returns the raw XML multistatus body. It returns null for
        /// an empty URL or on any failure, in which case the exception text is shown in a message
        /// box. Credentials come from the static fields, so the caller must load the account record
        /// first.
        /// </summary>
        private static string w_propfind(string url, string depth)
        {
            if (string.IsNullOrEmpty(url))
            {
                return (null);
            }

            try
            {
                // ServerCertificateValidationCallback is global to the process; installing it only
                // when nothing is set leaves any handler already registered in place.
                if (ServicePointManager.ServerCertificateValidationCallback == null)
                {
                    ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(RemoteCertificateValidationCallback);
                }

                Uri uri = new Uri(url);
                HttpWebRequest rqst = (HttpWebRequest)WebRequest.Create(uri);

                if (UpperDAV.Properties.Settings.Default.m_bUseProxy)
                {
                    // When MakeProxy returns null, the request has no proxy and connects directly.
                    rqst.Proxy = MakeProxy();
                }

                // allprop asks for every property, including the resourcetype, href,
                // getlastmodified and getcontentlength elements that the parsers read.
                string query = "<?xml version='1.0'?><a:propfind xmlns:a='DAV:'><a:allprop/></a:propfind>";

                NetworkCredential myCreds = new NetworkCredential(m_userid, m_passwd);

                CredentialCache myCache = new CredentialCache();
                // The credential is keyed on this URI and the account's auth scheme name, so it is
                // offered only for a challenge of that scheme.
                myCache.Add(uri, m_authtype, myCreds);
                rqst.Credentials = myCache;

                rqst.KeepAlive = true;
                rqst.Headers.Set("Pragma", "no-cache");
                rqst.Headers.Set("Translate", "f");
                rqst.Headers.Set("Depth", depth);
                rqst.ContentType = "text/xml";
                rqst.ContentLength = query.Length;
                // 1200 * 1000 milliseconds gives a 20-minute timeout.
                rqst.Timeout = 1200 * 1000;

                rqst.Method = "PROPFIND";
                //(ここまでに行うべき requestの処理をすべて行う)

                byte[] buffer = System.Text.Encoding.ASCII.GetBytes(query);

                // The ASCII byte count replaces the earlier ContentLength. It has to be set before
                // GetRequestStream, because the body length is fixed once the stream is opened.
                rqst.ContentLength = buffer.Length;
                Stream strmRqst = rqst.GetRequestStream();
                strmRqst.Write(buffer, 0, buffer.Length);
                strmRqst.Close();

                // GetResponse throws a WebException for error statuses such as 401 or 404, which
                // lands in the catch below.
                HttpWebResponse objWResponse = (HttpWebResponse)rqst.GetResponse();

                using (Stream strmWResponse = objWResponse.GetResponseStream())
                using (StreamReader stmReader = new StreamReader(strmWResponse))
                {
                    // The body is decoded by the StreamReader's default UTF-8 handling and
                    // returned whole.
                    return (stmReader.ReadToEnd());
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
                return (null);
            }
        }

        /// <summary>
        /// Runs the same PROPFIND as w_propfind with a chosen depth, but reports failures through
        /// the ref parameters instead of message boxes. It sets bproterr and scode when the server
        /// answered with an HTTP error status, and sets emsg to the exception text for every
        /// failure. w_existtheurl uses this to tell a 404 (absent) from a real error. This method
        /// does not install the certificate callback.
        /// </summary>
        private static string w_propfindsx(string url, string depth, ref bool bproterr, ref System.Net.HttpStatusCode scode, ref string emsg)
        {
            // The flag and message are reset first, so a caller sees false and an empty message on
            // success; scode keeps the caller's value unless a protocol error occurs.
            bproterr = false;
            emsg = "";
            if (string.IsNullOrEmpty(url))
            {
                return (null);
            }

            try
            {
                Uri uri = new Uri(url);
                HttpWebRequest rqst = (HttpWebRequest)WebRequest.Create(uri);

                if (UpperDAV.Properties.Settings.Default.m_bUseProxy)
                {
                    rqst.Proxy = MakeProxy();
                }

                string query = "<?xml version='1.0'?><a:propfind xmlns:a='DAV:'><a:allprop/></a:propfind>";

                NetworkCredential myCreds = new NetworkCredential(m_userid, m_passwd);

                CredentialCache myCache = new CredentialCache();
                myCache.Add(uri, m_authtype, myCreds);
                rqst.Credentials = myCache;

                rqst.KeepAlive = true;
                rqst.Headers.Set("Pragma", "no-cache");
                rqst.Headers.Set("Translate", "f");
                rqst.Headers.Set("Depth", depth);
                rqst.ContentType = "text/xml";
                rqst.ContentLength = query.Length;
                rqst.Timeout = 1200 * 1000;

                rqst.Method = "PROPFIND";
                //(ここまでに行うべき requestの処理をすべて行う)

                byte[] buffer = System.Text.Encoding.ASCII.GetBytes(query);

                rqst.ContentLength = buffer.Length;
                Stream strmRqst = rqst.GetRequestStream();
                strmRqst.Write(buffer, 0, buffer.Length);
                strmRqst.Close();

                HttpWebResponse objWResponse = (HttpWebResponse)rqst.GetResponse();

                using (Stream strmWResponse = objWResponse.GetResponseStream())
                using (StreamReader stmReader = new StreamReader(strmWResponse))
                {
                    return (stmReader.ReadToEnd());
                }
            }
            catch (WebException e)
            {
                // Only ProtocolError carries an HttpWebResponse with a status code; timeouts and
                // connection or name-resolution failures have none, so bproterr stays false for
                // them.
                if (e.Status == WebExceptionStatus.ProtocolError)
                {
                    bproterr = true;
                    scode = ((HttpWebResponse)e.Response).StatusCode;
                    // Closing the error response releases the connection it holds.
                    e.Response.Close();
                }
                emsg = e.ToString();
                return (null);
            }
            catch (Exception e)
            {
                emsg = e.ToString();
                return (null);
            }
        }

        /// <summary>
        /// Turns a depth-1 multistatus body into itemsstruct entries for the children of url and
        /// drops the response that describes url itself. A response is kept only when it has a
        /// resourcetype, an href and a getlastmodified element, plus getcontentlength for files.
        /// The array is sized for all responses but one, filled in order, and trimmed when entries
        /// were skipped.
        /// </summary>
        private static itemsstruct[] x_propfind(string xstr, string url)
        {
            Uri uri = new Uri(url);
            string path = uri.AbsolutePath;
            string absuri = uri.AbsoluteUri;
            string authconpath = uri.GetLeftPart(UriPartial.Authority);
            itemsstruct[] outitems = new itemsstruct[0];
            int foundindex = 0;
            int founditemnum = 0;
            try
            {
                XmlDocument xmldoc = new XmlDocument();
                xmldoc.LoadXml(xstr);
                XmlNodeList nlist = xmldoc.GetElementsByTagName("response", "DAV:");
                founditemnum = nlist.Count;
                // A single response can only be the folder itself, so an empty folder yields an
                // empty array.
                if (founditemnum == 1)
                {
                    return (outitems);
                }
                // One slot fewer than the response count, because the self entry is expected to be
                // skipped.
                outitems = new itemsstruct[founditemnum - 1];
                for (int i = 0; i < founditemnum; i++)
                {
                    // Stops once every slot is filled, so foundindex never writes past the array.
                    if (foundindex >= (founditemnum - 1))
                    {
                        break;
                    }
                    XmlNode node = nlist.Item(i);
                    string tstr = node.OuterXml;
                    XmlDocument xdoc = new XmlDocument();
                    xdoc.LoadXml(tstr);
                    // Responses without a resourcetype element are not kept.
                    XmlNodeList tlist = xdoc.GetElementsByTagName("resourcetype", "DAV:");
                    if (tlist.Count > 0)
                    {
                        bool bDir = false;
                        XmlNode tnode = tlist.Item(0);
                        string foo = tnode.InnerXml;
                        // A collection has a collection child inside resourcetype, while a file's
                        // resourcetype is empty; the lower-cased substring test finds that child
                        // whatever namespace prefix the server used.
                        if (foo.ToLower().Contains("collection"))
                        {
                            bDir = true;
                        }
                        tlist = xdoc.GetElementsByTagName("href", "DAV:");
                        if (tlist.Count > 0)
                        {
                            tnode = tlist.Item(0);
                            foo = tnode.InnerXml;
                            // Absolute hrefs are compared with the full request URI and relative
                            // ones with its path, ignoring case, to recognise and skip the
                            // folder's own entry.
                            if (foo.Contains("://"))
                            {
                                if (string.Compare(foo, absuri, true) == 0)
                                {
                                    continue;
                                }
                            }
                            else if (string.Compare(foo, path, true) == 0)
                            {
                                continue;
                            }
                            // Decoding turns escapes into characters, e.g. "/dav/a%20b.txt"
                            // becomes "/dav/a b.txt". A relative result is then prefixed with the
                            // scheme and host.
                            foo = HttpUtility.UrlDecode(foo);
                            if (foo.Contains("://"))
                            {
                                outitems[foundindex].path = foo;
                            }
                            else
                            {
                                outitems[foundindex].path = authconpath + foo;
                            }
                            if (bDir)
                            {
                                // Collection hrefs end with "/", and GetFileName of "/dav/sub/"
                                // would be empty; trimming gives "/dav/sub" and thus the name
                                // "sub".
                                foo = foo.TrimEnd(new char[] { '/' });
                            }
                            outitems[foundindex].fname = HttpUtility.UrlDecode(Path.GetFileName(foo));

                            tlist = xdoc.GetElementsByTagName("getlastmodified", "DAV:");
                            if (tlist.Count > 0)
                            {
                                tnode = tlist.Item(0);
                                foo = tnode.InnerXml;
                                // The date must be in RFC 1123 form. Any other text throws, which
                                // ends the whole parse through the outer catch and keeps only the
                                // entries already completed.
                                System.DateTime dt = DateTime.ParseExact(foo, "R", System.Globalization.CultureInfo.InvariantCulture);
                                outitems[foundindex].lastwtime = dt;
                                if (bDir)
                                {
                                    outitems[foundindex].len = 0;
                                }
                                else
                                {
                                    tlist = xdoc.GetElementsByTagName("getcontentlength", "DAV:");
                                    if (tlist.Count <= 0)
                                    {
                                        // A file without getcontentlength is dropped. foundindex
                                        // does not advance, so the next kept entry overwrites this
                                        // partly filled slot.
                                        continue;
                                    }
                                    tnode = tlist.Item(0);
                                    foo = tnode.InnerXml;
                                    // long.Parse throws on a non-numeric length, which ends the
                                    // parse the same way a bad date does.
                                    outitems[foundindex].len = long.Parse(foo);
                                }
                                if (bDir)
                                {
                                    // Folders get a fixed label in the type column instead of an
                                    // extension.
                                    foo = "フォルダ";
                                }
                                else
                                {
                                    foo = Path.GetExtension(outitems[foundindex].fname);
                                }
                                outitems[foundindex].ext = foo;
                                if (bDir)
                                {
                                    outitems[foundindex].atr = FileAttributes.Directory;
                                }
                                else
                                {
                                    outitems[foundindex].atr = 0;
                                }
                                // Reached only for a complete entry; responses that lack
                                // getlastmodified also leave foundindex unchanged.
                                foundindex++;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
            // Trims the array to the entries actually kept. Example: 5 responses give a 4-slot
            // array; if one file lacked its length, foundindex ends at 3 and a 3-element copy is
            // returned. After a parse exception, the completed prefix is returned the same way.
            if ((foundindex != (founditemnum - 1)) && (founditemnum > 0))
            {
                itemsstruct[] ritems = new itemsstruct[foundindex];
                for (int i = 0; i < foundindex; i++)
                {
                    ritems[i] = outitems[i];
                }
                return (ritems);
            }
            return (outitems);
        }

        /// <summary>
        /// Works like x_propfind but keeps every response, including the one for url itself, and
        /// sizes the array to the full response count. With a depth-0 reply this yields just the
        /// target resource, which X_IsDirectory reads at index 0.
        /// </summary>
        private static itemsstruct[] x_propfindSx(string xstr, string url)
        {
            Uri uri = new Uri(url);
            string path = uri.AbsolutePath;
            string authconpath = uri.GetLeftPart(UriPartial.Authority);
            itemsstruct[] outitems = new itemsstruct[0];
            int foundindex = 0;
            int founditemnum = 0;
            try
            {
                XmlDocument xmldoc = new XmlDocument();
                xmldoc.LoadXml(xstr);
                XmlNodeList nlist = xmldoc.GetElementsByTagName("response", "DAV:");
                founditemnum = nlist.Count;
                // No slot is held back here because no self entry is skipped; an empty multistatus
                // gives an empty array.
                outitems = new itemsstruct[founditemnum];
                for (int i = 0; i < founditemnum; i++)
                {
                    if (foundindex >= (founditemnum))
                    {
                        break;
                    }
                    XmlNode node = nlist.Item(i);
                    string tstr = node.OuterXml;
                    XmlDocument xdoc = new XmlDocument();
                    xdoc.LoadXml(tstr);
                    XmlNodeList tlist = xdoc.GetElementsByTagName("resourcetype", "DAV:");
                    if (tlist.Count > 0)
                    {
                        bool bDir = false;
                        XmlNode tnode = tlist.Item(0);
                        string foo = tnode.InnerXml;
                        if (foo.ToLower().Contains("collection"))
                        {
                            bDir = true;
                        }
                        tlist = xdoc.GetElementsByTagName("href", "DAV:");
                        if (tlist.Count > 0)
                        {
                            tnode = tlist.Item(0);
                            foo = tnode.InnerXml;
                            // There is no self-entry comparison in this variant, so the href is
                            // decoded straight away.
                            foo = HttpUtility.UrlDecode(foo);
                            if (foo.Contains("://"))
                            {
                                outitems[foundindex].path = foo;
                            }
                            else
                            {
                                outitems[foundindex].path = authconpath + foo;
                            }
                            if (bDir)
                            {
                                foo = foo.TrimEnd(new char[] { '/' });
                            }
                            outitems[foundindex].fname = HttpUtility.UrlDecode(Path.GetFileName(foo));

                            tlist = xdoc.GetElementsByTagName("getlastmodified", "DAV:");
                            if (tlist.Count > 0)
                            {
                                tnode = tlist.Item(0);
                                foo = tnode.InnerXml;
                                System.DateTime dt = DateTime.ParseExact(foo, "R", System.Globalization.CultureInfo.InvariantCulture);
                                outitems[foundindex].lastwtime = dt;
                                if (bDir)
                                {
                                    outitems[foundindex].len = 0;
                                }
                                else
                                {
                                    tlist = xdoc.GetElementsByTagName("getcontentlength", "DAV:");
                                    if (tlist.Count <= 0)
                                    {
                                        continue;
                                    }
                                    tnode = tlist.Item(0);
                                    foo = tnode.InnerXml;
                                    outitems[foundindex].len = long.Parse(foo);
                                }
                                if (bDir)
                                {
                                    foo = "フォルダ";
                                }
                                else
                                {
                                    foo = Path.GetExtension(outitems[foundindex].fname);
                                }
                                outitems[foundindex].ext = foo;
                                if (bDir)
                                {
                                    outitems[foundindex].atr = FileAttributes.Directory;
                                }
                                else
                                {
                                    outitems[foundindex].atr = 0;
                                }
                                foundindex++;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
            // Same trimming as in x_propfind, but checked against the full response count.
            if ((foundindex != (founditemnum)) && (founditemnum > 0))
            {
                itemsstruct[] ritems = new itemsstruct[foundindex];
                for (int i = 0; i < foundindex; i++)
                {
                    ritems[i] = outitems[i];
                }
                return (ritems);
            }
            return (outitems);
        }

        /// <summary>
        /// Lists a remote folder for the UI. It loads the current account's credentials, runs a
        /// depth-1 PROPFIND, records url as the current remote folder and parses the children. It
        /// then rebuilds Form1's index array and small image list with one image per item, in item
        /// order. It returns null when url is null, no account URL is set, no account record is
        /// found or the request failed.
        /// </summary>
        public static itemsstruct[] GetRemoteFiles(string url)
        {
            if ((url == null) || string.IsNullOrEmpty(Form1.getCurrentAccountUrl()))
            {
                return (null);
            }

            string[] iare;
            // Record fields used here: 2 is the user, 3 the password and 4 the auth type; GetIarec
            // has already unscrambled the password.
            iare = GetIarec(global::UpperDAV.Properties.Settings.Default.m_currentAccountName);
            if (iare == null)
            {
                return (null);
            }

            m_userid = iare[2];
            m_passwd = iare[3];
            m_authtype = iare[4];

            string foo = w_propfind(url);
            if (foo == null)
            {
                return (null);
            }

            // Stored only after the request succeeded; w_put, w_makedir, W_ExistTheFolder,
            // getTheUrl and w_modifyDatePx all build their targets from this value.
            global::UpperDAV.Properties.Settings.Default.m_currentUrl = url;
            itemsstruct[] outitems = x_propfind(foo, url);
            // m_remote_rindex starts as the identity mapping 0..n-1, and images are added in item
            // order, so image i belongs to item i.
            Form1.m_remote_rindex = new int[outitems.Length];
            Form1.m_remote_imageListSmall = new ImageList();
            System.Drawing.Bitmap dirbmp = global::UpperDAV.Properties.Resources.fldimg;
            Form1.m_remote_imageListSmall.ColorDepth = ColorDepth.Depth32Bit;
            SHFILEINFO shinfo;
            shinfo = new SHFILEINFO();

            for (int i = 0; i < outitems.Length; i++)
            {
                Form1.m_remote_rindex[i] = i;
                if ((outitems[i].atr & FileAttributes.Directory) == FileAttributes.Directory)
                {
                    Form1.m_remote_imageListSmall.Images.Add(dirbmp);
                }
                else
                {
                    // Files get the shell's icon for their extension, returned in shinfo; its
                    // hIcon handle is converted to a bitmap for the image list.
                    IntPtr hImg = Win32.SHGetFileInfo(Path.GetExtension(outitems[i].fname),
                                            0,
                                            ref shinfo,
                                            (uint)Marshal.SizeOf(shinfo),
                                            0x4111);
                    Icon icon = Icon.FromHandle(shinfo.hIcon);
                    Form1.m_remote_imageListSmall.Images.Add(icon.ToBitmap());
                }
            }
            return (outitems);
        }

        //本家と若干違うが、本質的には同じ
        public static itemsstruct[] GetRemoteFilesSx(string url)
        {
            // Loads the account, sends the PROPFIND and parses the reply as GetRemoteFiles does,
            // but leaves the stored current URL and Form1's lists untouched.
            if ((url == null) || string.IsNullOrEmpty(Form1.getCurrentAccountUrl()))
            {
                return (null);
            }

            string[] iare;
            iare = GetIarec(global::UpperDAV.Properties.Settings.Default.m_currentAccountName);
            if (iare == null)
            {
                return (null);
            }

            m_userid = iare[2];
            m_passwd = iare[3];
            m_authtype = iare[4];

            string foo = w_propfind(url);
            if (foo == null)
            {
                return (null);
            }
            itemsstruct[] outitems = x_propfind(foo, url);
            return (outitems);
        }

        /// <summary>
        /// Returns the full URLs of the non-folder entries directly under url. It returns null when
        /// the listing failed and an empty array when there are no files. A first pass counts the
        /// files so the result array has exactly the right size; a second pass fills it in listing
        /// order.
        /// </summary>
        public static string[] w_ListUpFiles(string url)
        {
            itemsstruct[] outitems = GetRemoteFilesSx(url);
            if (outitems == null)
            {
                return (null);
            }

            int filenum = 0;
            for (int i = 0; i < outitems.Length; i++)
            {
                if ((outitems[i].atr & FileAttributes.Directory) == FileAttributes.Directory)
                {
                    continue;
                }
                filenum++;
            }
            string[] rst = new string[filenum];
            if (filenum == 0)
            {
                return (rst);   //0件
            }
            int index = 0;
            for (int i = 0; i < outitems.Length; i++)
            {
                if ((outitems[i].atr & FileAttributes.Directory) == FileAttributes.Directory)
                {
                    continue;
                }
                rst[index] = outitems[i].path;
                index++;
            }
            return rst;
        }

        /// <summary>
        /// Mirror of w_ListUpFiles that keeps only the entries with the Directory attribute, using
        /// the same null-on-failure and empty-array conventions.
        /// </summary>
        public static string[] w_ListUpSubDirectories(string url)
        {
            itemsstruct[] outitems = GetRemoteFilesSx(url);
            if (outitems == null)
            {
                return (null);
            }

            int dirnum = 0;
            for (int i = 0; i < outitems.Length; i++)
            {
                if ((outitems[i].atr & FileAttributes.Directory) != FileAttributes.Directory)
                {
                    continue;
                }
                dirnum++;
            }
            string[] rst = new string[dirnum];
            if (dirnum == 0)
            {
                return (rst);   //0件
            }
            int index = 0;
            for (int i = 0; i < outitems.Length; i++)
            {
                if ((outitems[i].atr & FileAttributes.Directory) != FileAttributes.Directory)
                {
                    continue;
                }
                rst[index] = outitems[i].path;
                index++;
            }
            return rst;
        }

        /// <summary>
        /// Depth-first walk that appends every folder below url to subFolders, each parent before
        /// its own children. When the top-level listing fails it returns null, the foreach then
        /// throws, and the catch returns false. A nested call's result is not checked, so a failure
        /// below the top level only ends that branch.
        /// </summary>
        public static bool w_ListUpAllSubDirectories(string url, ref ArrayList subFolders)
        {
            try
            {
                string[] folders = w_ListUpSubDirectories(url);
                foreach (string folder in folders)
                {
                    // Each folder is added before recursing into it, so the list comes out in
                    // pre-order.
                    subFolders.Add(folder);
                    w_ListUpAllSubDirectories(folder,ref subFolders);
                }
            }
            catch
            {
                return (false);
            }
            return (true);
        }

        /// <summary>
        /// Finds the account record whose first tab-separated field equals aname and returns its
        /// fields, with the password (field 3) and the encryption password (field 6) unscrambled.
        /// When several records match, the first one wins. It returns null for an empty name, a
        /// missing list or no match.
        /// </summary>
        public static string[] GetIarec(string aname)
        {
            if (string.IsNullOrEmpty(aname) || (UpperDAV.Properties.Settings.Default.m_accountLists == null))
            {
                return (null);
            }
            string[] iare = null;
            int index = 0;
            for (index = 0; index < UpperDAV.Properties.Settings.Default.m_accountLists.Count; index++)
            {
                string rec = UpperDAV.Properties.Settings.Default.m_accountLists[index];
                // Field 0, the account name, is compared with an exact, case-sensitive string
                // comparison.
                iare = rec.Split(new char[] { '\t' });
                if (aname == iare[0])
                {
                    //account名一致
                    break;
                }
            }
            // The loop breaks with index on the match; running off the end leaves index equal to
            // Count, which means not found. Example: with 3 records and a match at position 1,
            // index is 1, which is below 3.
            if (index < UpperDAV.Properties.Settings.Default.m_accountLists.Count)
            {
                // Split returns a new array, so only this returned array is unscrambled; the
                // stored settings keep the scrambled text produced by srcPasswd.
                iare[3] = UnscrPasswd(iare[3]);
                iare[6] = UnscrPasswd(iare[6]);
                return (iare);
            }
            return (null);
        }

        /// <summary>
        /// Uploads one local file into the current remote folder under its own name. It returns
        /// true when the file was uploaded or deliberately skipped. It returns false to stop the
        /// caller after a read failure, a clash with a remote folder, Cancel, or a failed upload.
        /// </summary>
        public static bool PutTheFile(string path)
        {
            string outmsg = "";
            // 500 * 1024 * 1024 = 524,288,000 bytes is passed to EddCom.ReadTheFileEx as the size
            // limit; a null result ends the upload with false.
            int maxbufsize = 500 * 1024 * 1024;
            byte[] buf = EddCom.ReadTheFileEx(path, maxbufsize, out outmsg);
            if (buf == null)
            {
                return (false);
            }
            FileInfo fi;
            try
            {
                fi = new FileInfo(path);
                DateTime dt = fi.LastWriteTime;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
                return (false);
            }
            string fname = Path.GetFileName(path);
            // A remote folder with the same name as the file stops the upload with false.
            if (Form1.ExistTheDirSx_Remote(fname))
            {
                string sx = string.Format("{0} と同名のフォルダがあるため、アップロードできません。",fname);
                MessageBox.Show(sx);
                return (false);
            }

            if (m_bCheckOW)
            {
                if (Form1.ExistTheFileSx_Remote(fname))
                {
                    string foo = string.Format("{0} は既に存在します。上書きしてよろしいですか？",fname);
                    EmsgBox emsg = new EmsgBox();
                    emsg.m_msg = foo;
                    DialogResult ret = emsg.ShowDialog();
                    // No skips this file but returns true, so a batch goes on. Cancel returns
                    // false to stop. Ignore turns off further prompts. Any other answer falls
                    // through to the upload.
                    if (ret == DialogResult.No)
                    {
                        return (true);
                    }
                    else if (ret == DialogResult.Cancel)
                    {
                        return (false);
                    }
                    else if (ret == DialogResult.Ignore)
                    {
                        m_bCheckOW = false;
                    }
                }
            }

            // At most two attempts. Only a request error reported through breqerror gets a second
            // try; any other failure returns false at once, and two request errors in a row end
            // with the message below.
            for (int i = 0; i < 2; i++)
            {
                bool breqerror;
                // fname is a plain file name here, so the target lies directly under the current
                // remote folder.
                bool putret = w_put(buf, fname, out breqerror);
                if ((!putret) && (!breqerror))
                {
                    return false;
                }
                if (putret)
                {
                    return (true);
                }
            }
            MessageBox.Show("要求は中止されました。再試行してみてください。\nなお、サーバー側の許容サイズを超えている可能性もあります。");
            return (false);
        }

        private static bool PutTheFileEx(string basepath, string path)
        {
            string outmsg = "";
            int maxbufsize = 500 * 1024 * 1024;
            byte[] buf = EddCom.ReadTheFileEx(path, maxbufsize, out outmsg);
            if (buf == null)
            {
                return (false);
            }
            FileInfo fi;
            try
            {
                fi = new FileInfo(path);
                DateTime dt = fi.LastWriteTime;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
                return (false);
            }
            // Expects path to start with basepath; the Substring just cuts off basepath.Length
            // characters.
            int ipos = basepath.Length;
            string fname = path.Substring(ipos);
            if (fname.StartsWith("\\"))
            {
                fname = fname.Substring(1);
            }

            for (int i = 0; i < 2; i++)
            {
                bool breqerror;
                bool putret = w_put(buf, fname, out breqerror);
                if ((!putret) && (!breqerror))
                {
                    return false;
                }
                if (putret)
                {
                    return (true);
                }
            }
            MessageBox.Show("要求は中止されました。再試行してみてください。\nなお、サーバー側の許容サイズを超えている可能性もあります。");
            return (false);
        }

        /// <summary>
        /// PUTs buf to the current URL plus fname, first encrypting it with the password in field 6
        /// when field 5 of the account record is "1". It returns true on success or when the user
        /// chooses to ignore an error, and false on cancel or failure. bReqError is set only when
        /// the completion handler flagged an error, which PutTheFile treats as retryable.
        /// </summary>
        private static bool w_put(byte[] buf, string fname,out bool bReqError)
        {
            bReqError = false;
            string url = Settings.Default.m_currentUrl;

            if (!url.EndsWith("/"))
                url = url + '/';
            url = url + fname;
            Uri uri = new Uri(url);

            string[] iare;
            iare = GetIarec(global::UpperDAV.Properties.Settings.Default.m_currentAccountName);
            if (iare == null)
            {
                return (false);
            }

            m_userid = iare[2];
            m_passwd = iare[3];
            m_authtype = iare[4];
            string bcrypto = iare[5];
            string cryptopasswd = iare[6];

            try
            {
                if (bcrypto == "1")
                {
                    // The body is encrypted before the WebClient is created, so the server
                    // receives only ciphertext and w_get must decrypt it with the same password.
                    buf = EncryptData(buf, cryptopasswd);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
                return (false);
            }

            try
            {
                m_webC = new WebClient();
                if (Settings.Default.m_bUseProxy)
                {
                    m_webC.Proxy = MakeProxy();
                }

                // アップロード完了イベントハンドラを登録する
                m_webC.UploadDataCompleted += new UploadDataCompletedEventHandler(wc_UploadDataCompleted);

                NetworkCredential myCreds = new NetworkCredential(m_userid, m_passwd);
                CredentialCache myCache = new CredentialCache();
                myCache.Add(uri, m_authtype, myCreds);
                m_webC.Credentials = myCache;

                // Both flags are reset before the call, so values left by an earlier transfer
                // cannot leak into this result.
                m_bCanceled = false;
                m_bReqError = false;
                // UploadData blocks until the PUT finishes, and the flags are read only after it
                // returns.
                m_webC.UploadData(url, "PUT", buf);
                if (m_bCanceled == true)
                {
                    return (false);
                }
                if (m_bReqError == true)
                {
                    bReqError = true;
                    return (false);
                }
            }
            catch (WebException e)
            {
                // A request aborted while m_bCanceled is set ends quietly. Any other web error
                // asks the user, and Yes returns true so a batch treats this file as done.
                if ((m_bCanceled == true) && (e.Status == WebExceptionStatus.RequestCanceled))
                {
                    return (false);
                }
                string foo = url;
                foo += "\r\nへのアップロード中に、次のエラーが発生しました。\n\r無視して続行しますか？\r\n\r\n";
                foo += e.ToString();
                if (MessageBox.Show(foo, "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                {
                    return (true);
                }
                return (false);
            }
            return (true);
        }

        /// <summary>
        /// Upload completion handler. It records cancellation in m_bCanceled, records an error that
        /// was not a cancellation in m_bReqError, and signals the AutoResetEvent passed as the user
        /// state.
        /// </summary>
        private static void wc_UploadDataCompleted(object sender, UploadDataCompletedEventArgs e)
        {
            AutoResetEvent aHandle = (AutoResetEvent)e.UserState;

            if (e.Cancelled)
            {
                m_bCanceled = true;
            }
            else
            {
                m_bCanceled = false;
            }
            if ((e.Cancelled == false) && (e.Error != null))
            {
                m_bReqError = true;
            }
            aHandle.Set();  // 待機状態を開放    
        }

        //ダイレクトに使われるときもあるため注意
        public static bool w_makedir(string dname)
        {
            // Creates folder dname under the current URL with MKCOL. It shows the error and
            // returns false when no account record is found or the server rejects the request.
            string url = Settings.Default.m_currentUrl;

            if (!url.EndsWith("/"))
                url = url + '/';
            url = url + dname;
            if (!url.EndsWith("/"))
                url = url + '/';

            Uri uri = new Uri(url);
            HttpWebRequest rqst;
            HttpWebResponse objWResponse;

            string[] iare;
            iare = GetIarec(global::UpperDAV.Properties.Settings.Default.m_currentAccountName);
            if (iare == null)
            {
                return (false);
            }

            m_userid = iare[2];
            m_passwd = iare[3];
            m_authtype = iare[4];

            try
            {
                rqst = (HttpWebRequest)WebRequest.Create(uri);
                if (Settings.Default.m_bUseProxy)
                {
                    rqst.Proxy = MakeProxy();
                }

                NetworkCredential myCreds = new NetworkCredential(m_userid, m_passwd);
                CredentialCache myCache = new CredentialCache();
                myCache.Add(uri, m_authtype, myCreds);
                rqst.Credentials = myCache;

                rqst.Method = "MKCOL";
                objWResponse = (HttpWebResponse)rqst.GetResponse();
                // Only a successful response reaches this point; its body is not read.
                objWResponse.Close();
            }
            catch (WebException e)
            {
                MessageBox.Show(e.ToString());
                return (false);
            }
            return (true);
        }

        /// <summary>
        /// Uploads local folder fpath into the current remote folder, keeping the folder name; when
        /// Form1.m_bContainSubfolder is set, all its descendant folders are included. Each folder
        /// in the list is checked remotely, created with MKCOL if absent, and then has its files
        /// uploaded. The first failure stops the walk and returns false. Per-file progress goes to
        /// worker with kstr as a prefix.
        /// </summary>
        public static bool PutTheFolder(string fpath, BackgroundWorker worker, string kstr)
        {
            string bpath = Path.GetDirectoryName(fpath);
            string dname = Path.GetFileName(fpath);
            string[] sdirs = new string[0];
            if (Form1.m_bContainSubfolder)
            {
                try
                {
                    sdirs = Directory.GetDirectories(fpath, "*", SearchOption.AllDirectories);
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.ToString());
                    return (false);
                }
            }
            if (m_bCheckOW)
            {
                if (Form1.ExistTheDirSx_Remote(dname))
                {
                    string foo = string.Format("{0} は既に存在します。サブフォルダも含めて上書きしますが、よろしいですか？",dname);
                    if (!Form1.m_bContainSubfolder)
                    {
                        foo = string.Format("{0} は既に存在します。上書きしますが、よろしいですか？",dname);
                    }
                    EmsgBox emsg = new EmsgBox();
                    emsg.m_msg = foo;
                    DialogResult ret = emsg.ShowDialog();
                    // Same prompt rules as PutTheFile: No skips the whole folder with true, Cancel
                    // stops with false, and Ignore stops further prompts.
                    if (ret == DialogResult.No)
                    {
                        return (true);
                    }
                    else if (ret == DialogResult.Cancel)
                    {
                        return (false);
                    }
                    else if (ret == DialogResult.Ignore)
                    {
                        m_bCheckOW = false;
                    }
                }
            }
            string[] fpathlist = new string[sdirs.Length + 1];
            // The root folder is placed first so it exists remotely before any subfolder or file
            // under it is sent.
            fpathlist[0] = fpath;
            int i;
            for (i = 0; i < sdirs.Length; i++)
            {
                fpathlist[i + 1] = sdirs[i];
            }

            int bplen = bpath.Length;
            for (i = 0; i < fpathlist.Length; i++)
            {
                string spath = fpathlist[i].Substring(bplen);
                if (spath.StartsWith("\\"))
                {
                    spath = spath.Substring(1);
                }

                EXISTTHEURLRET existret = W_ExistTheFolder(spath);
                // An existence-check error, including a remote file with the folder's name, ends
                // the upload at once.
                if (existret == EXISTTHEURLRET.Error)
                {
                    return (false);
                }
                if (existret == EXISTTHEURLRET.No)
                {
                    // A failed MKCOL breaks out of the loop, and the check after the loop turns
                    // that into false.
                    if (!w_makedir(spath))
                    {
                        break;
                    }
                }
                if (!PutFilesInTheFolder(bpath, fpathlist[i], worker, kstr))
                {
                    break;
                }
            }
            // i stays below the list length only after a break, which is how a failure is told
            // apart from a full pass.
            if (i < fpathlist.Length)
            {
                return (false);
            }
            return (true);
        }

        /// <summary>
        /// Uploads the files directly inside fpath, without subfolders, in the order of the array
        /// from Directory.GetFiles. It reports "kstr : path" before each file and stops at the
        /// first failure.
        /// </summary>
        private static bool PutFilesInTheFolder(string basepath, string fpath, BackgroundWorker worker, string kstr)
        {
            string[] files;
            try
            {
                files = Directory.GetFiles(fpath, "*");
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
                return (false);
            }
            int i;
            for (i = 0; i < files.Length; i++)
            {
                string foostr = kstr;
                foostr += " : ";
                foostr += files[i];
                // This call always passes 100 as the percentage; the message text carries the
                // actual progress.
                worker.ReportProgress(100, foostr);

                if(!PutTheFileEx(basepath, files[i])){
                    break;
                }
            }
            if (i < files.Length)
            {
                return (false);
            }
            return (true);
        }

        /// <summary>
        /// Checks whether folder dname exists under the current URL. The trailing slash makes
        /// w_existtheurlPx treat the target as a folder.
        /// </summary>
        public static Webdav.EXISTTHEURLRET W_ExistTheFolder(string dname)
        {
            string url = Settings.Default.m_currentUrl;

            if (!url.EndsWith("/"))
                url = url + '/';
            url = url + dname;
            if (!url.EndsWith("/"))
                url = url + '/';
            return (w_existtheurlPx(url));
        }

        /// <summary>
        /// For a folder URL, it first checks that no file exists at the same name without the
        /// slash. Such a file is reported and returns Error, so the caller does not try MKCOL over
        /// it. Otherwise the result of checking url itself is returned.
        /// </summary>
        public static Webdav.EXISTTHEURLRET w_existtheurlPx(string url)
        {
            if (url.EndsWith("/"))
            {
                //フォルダであることを否定する。
                string foo = url.Substring(0, url.Length - 1);
                // Without the slash, w_existtheurl expects a file, so Yes here means a non-folder
                // resource occupies that name.
                EXISTTHEURLRET fret = w_existtheurl(foo);
                if (fret == EXISTTHEURLRET.Error)
                {
                    return (EXISTTHEURLRET.Error);
                }
                if (fret == EXISTTHEURLRET.Yes)
                {
                    string msg = string.Format("フォルダ {0} と同名のファイルがあるため処理できません",url);
                    MessageBox.Show(msg);
                    return (EXISTTHEURLRET.Error);
                }
            }
            return (w_existtheurl(url));
        }

        /// <summary>
        /// Runs a depth-0 PROPFIND on url and compares the kind of resource found with what the
        /// trailing slash asked for. A 404 gives No; any other failure shows the error and gives
        /// Error. Examples: ".../sub/" that is a collection gives Yes; ".../sub" that is a
        /// collection gives No; ".../a.txt" that is a file gives Yes.
        /// </summary>
        public static Webdav.EXISTTHEURLRET w_existtheurl(string url)
        {
            if (string.IsNullOrEmpty(Form1.getCurrentAccountUrl()))
            {
                return (EXISTTHEURLRET.Error);
            }

            string[] iare;
            iare = GetIarec(global::UpperDAV.Properties.Settings.Default.m_currentAccountName);
            if (iare == null)
            {
                return (EXISTTHEURLRET.Error);
            }

            m_userid = iare[2];
            m_passwd = iare[3];
            m_authtype = iare[4];

            bool bforcedir = false;
            if (url.EndsWith("/"))
            {
                bforcedir = true;
            }

            bool bproterr = false;
            HttpStatusCode scode = HttpStatusCode.OK;
            string emsg = "";
            string foo = w_propfindsx(url, "0", ref bproterr,ref scode,ref emsg);
            if (foo == null)
            {
                // A 404 means nothing is there, which is a normal No and not an error.
                if (bproterr && (scode == HttpStatusCode.NotFound))
                {
                    return (EXISTTHEURLRET.No);
                }
                MessageBox.Show(emsg);
                return (EXISTTHEURLRET.Error);
            }
            // If the reply yields no parsed item, X_IsDirectory returns false, so the resource
            // counts as a file.
            bool bdir = X_IsDirectory(foo, url);
            if (bdir && bforcedir)
            {
                return (EXISTTHEURLRET.Yes);
            }
            if(!bdir && !bforcedir){
                return (EXISTTHEURLRET.Yes);
            }
            return (EXISTTHEURLRET.No);
        }

        /// <summary>
        /// Returns true when the first parsed response carries the Directory attribute; an empty or
        /// unparseable reply gives false.
        /// </summary>
        public static bool X_IsDirectory(string xstr, string url)
        {
            itemsstruct[] items = x_propfindSx(xstr, url);
            if ((items == null) || (items.Length <= 0))
            {
                return (false);
            }
            if ((items[0].atr & FileAttributes.Directory) == FileAttributes.Directory)
            {
                return (true);
            }
            return (false);
        }

        /// <summary>
        /// Sends MOVE from furl to turl and leaves the move itself to the server. It shows the
        /// error and returns false on a web error or when no account record is found.
        /// </summary>
        public static bool w_Move(string furl, string turl)
        {
            Uri fUri = new Uri(furl);
            Uri tUri = new Uri(turl);
            HttpWebRequest rqst;
            HttpWebResponse objWResponse;

            string[] iare;
            iare = GetIarec(global::UpperDAV.Properties.Settings.Default.m_currentAccountName);
            if (iare == null)
            {
                return (false);
            }

            m_userid = iare[2];
            m_passwd = iare[3];
            m_authtype = iare[4];

            try
            {
                rqst = (HttpWebRequest)WebRequest.Create(fUri);
                if (Settings.Default.m_bUseProxy)
                {
                    rqst.Proxy = MakeProxy();
                }

                NetworkCredential myCreds = new NetworkCredential(m_userid, m_passwd);
                CredentialCache myCache = new CredentialCache();
                // The credential is keyed on the source URI, because that is where the request is
                // sent.
                myCache.Add(fUri, m_authtype, myCreds);
                rqst.Credentials = myCache;

                rqst.Method = "MOVE";
                // AbsoluteUri gives the escaped, absolute form of turl that the Destination header
                // carries.
                rqst.Headers.Set("Destination", tUri.AbsoluteUri);
                objWResponse = (HttpWebResponse)rqst.GetResponse();
                objWResponse.Close();
            }
            catch (WebException e)
            {
                MessageBox.Show(e.ToString());
                return (false);
            }
            return (true);
        }

        public static string getTheUrl(string name, bool bDir)
        {
            string url = Settings.Default.m_currentUrl;
            if (!url.EndsWith("/"))
            {
                url = url + '/';
            }
            url = url + name;
            if (bDir)
            {
                if (!url.EndsWith("/"))
                    url = url + '/';
            }
            else
            {
                if (url.EndsWith("/"))
                {
                    url = url.Substring(0, url.Length - 1);
                }
            }
            return (url);
        }

        /// <summary>
        /// Sends DELETE on url. It shows the error and returns false on a web error or when no
        /// account record is found.
        /// </summary>
        public static bool w_Delete(string url)
        {
            Uri uri = new Uri(url);
            HttpWebRequest rqst;
            HttpWebResponse objWResponse;

            string[] iare;
            iare = GetIarec(global::UpperDAV.Properties.Settings.Default.m_currentAccountName);
            if (iare == null)
            {
                return (false);
            }

            m_userid = iare[2];
            m_passwd = iare[3];
            m_authtype = iare[4];

            try
            {
                rqst = (HttpWebRequest)WebRequest.Create(uri);
                if (Settings.Default.m_bUseProxy)
                {
                    rqst.Proxy = MakeProxy();
                }

                NetworkCredential myCreds = new NetworkCredential(m_userid, m_passwd);
                CredentialCache myCache = new CredentialCache();
                myCache.Add(uri, m_authtype, myCreds);
                rqst.Credentials = myCache;

                rqst.Method = "DELETE";
                objWResponse = (HttpWebResponse)rqst.GetResponse();
                objWResponse.Close();
            }
            catch (WebException e)
            {
                MessageBox.Show(e.ToString());
                return (false);
            }
            return (true);
        }

        /// <summary>
        /// Downloads url into the current local folder, named after the URL's last segment. It
        /// returns true on success, when the user skips the file, or when the user chose to ignore
        /// a download error. It returns false when a local folder has that name, on Cancel, or on
        /// any other failure.
        /// </summary>
        public static bool GetTheFile_Remote(string url)
        {
            string fname = Form1.getLastFileOrFolderName_Url(url);
            if (Form1.ExistTheDirSx(fname))
            {
                string sx = string.Format("{0} と同名のフォルダがあるため、ダウンロードできません。", fname);
                MessageBox.Show(sx);
                return (false);
            }
            if (m_bCheckOW)
            {
                if (Form1.ExistTheFileSx(fname))
                {
                    string foo = string.Format("{0} は既に存在します。上書きしてよろしいですか？",fname);
                    EmsgBox emsg = new EmsgBox();
                    emsg.m_msg = foo;
                    DialogResult ret = emsg.ShowDialog();
                    if (ret == DialogResult.No)
                    {
                        return (true);
                    }
                    else if (ret == DialogResult.Cancel)
                    {
                        return (false);
                    }
                    else if (ret == DialogResult.Ignore)
                    {
                        m_bCheckOW = false;
                    }
                }
            }
            bool breqerror = false;
            byte[] rstbuf = w_get(url, out breqerror);
            if (rstbuf == null)
            {
                if (breqerror)
                {
                    // breqerror is set when the user answered Yes to continue after a download or
                    // decryption error, so the file is skipped without stopping a batch.
                    return (true);
                }
                return (false);
            }
            // The target is Settings' current local directory plus the name, and
            // EddCom.WriteTheFileEx receives the whole buffer.
            string localpath = global::UpperDAV.Properties.Settings.Default.m_currentDir;
            if (!localpath.EndsWith("\\"))
            {
                localpath += "\\";
            }
            localpath += fname;
            string retmsg = "";
            if (!EddCom.WriteTheFileEx(localpath, rstbuf, rstbuf.Length, out retmsg))
            {
                MessageBox.Show(retmsg);
                return (false);
            }
            return (true);
        }

        public static bool GetTheFileEx_Remote(string baseurl, string url)
        {
            int ipos = baseurl.Length;
            string dname = url.Substring(ipos);
            if (dname.StartsWith("/"))
            {
                dname = dname.Substring(1);
            }
            // A relative name with a ".." segment is refused before anything is fetched.
            if (IsOutsideTheFolder(dname))
            {
                return (false);
            }
            bool breqerror = false;
            byte[] rstbuf = w_get(url, out breqerror);
            if (rstbuf == null)
            {
                if (breqerror)
                {
                    return (true);
                }
                return (false);
            }
            string localpath = global::UpperDAV.Properties.Settings.Default.m_currentDir;
            if (!localpath.EndsWith("\\"))
            {
                localpath += "\\";
            }
            localpath += dname;
            string retmsg = "";
            if (!EddCom.WriteTheFileEx(localpath, rstbuf, rstbuf.Length, out retmsg))
            {
                MessageBox.Show(retmsg);
                return (false);
            }
            return (true);
        }

        //ダウンロード先のフォルダの外 (".." を含む相対パス) なら知らせて true
        private static bool IsOutsideTheFolder(string relpath)
        {
            // Splitting on both separators catches both "../" and "..\" forms. Only a segment
            // exactly equal to ".." counts, so "a/../b" is refused while "a..b/c" passes.
            if (Array.IndexOf(relpath.Split(new char[] { '/', '\\' }), "..") < 0)
            {
                return (false);
            }
            MessageBox.Show(string.Format("{0} はダウンロード先のフォルダの外を指しているため、ダウンロードできません。", relpath));
            return (true);
        }

        /// <summary>
        /// Downloads every file directly inside remote folder url, reporting "kstr : url" before
        /// each one, and stops at the first failure; a failed listing returns false.
        /// </summary>
        private static bool GetFilesInTheFolder_Remote(string baseurl, string url, BackgroundWorker worker, string kstr)
        {
            string[] files;
            try
            {
                files = w_ListUpFiles(url);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
                return (false);
            }
            if (files == null)
            {
                return (false);
            }
            int i;
            for (i = 0; i < files.Length; i++)
            {
                string foostr = kstr;
                foostr += " : ";
                foostr += files[i];
                worker.ReportProgress(100, foostr);

                if (!GetTheFileEx_Remote(baseurl, files[i]))
                {
                    break;
                }
            }
            if (i < files.Length)
            {
                return (false);
            }
            return (true);
        }

        /// <summary>
        /// Downloads remote folder url and all its subfolders into the current local folder. It
        /// gathers the subfolder URLs depth-first and asks before overwriting an existing local
        /// folder. Then, root first, it creates each local directory and downloads that folder's
        /// files.
        /// </summary>
        public static bool GetTheFolder_Remote(string url, BackgroundWorker worker, string kstr)
        {
            // baseurl is the parent of url, so local paths start with the folder's own name.
            string baseurl = Form1.getParentFolderUrl(url);
            string dname = Form1.getLastFileOrFolderName_Url(url);
            ArrayList list = new ArrayList();
            if (!w_ListUpAllSubDirectories(url, ref list))
            {
                return (false);
            }
            // ToArray with typeof(string) returns a string[] in insertion order, i.e. pre-order.
            string[] sdirs = (string[])list.ToArray(typeof(string));
            if (m_bCheckOW)
            {
                if (Form1.ExistTheDirSx(dname))
                {
                    string foo = string.Format("{0} は既に存在します。サブフォルダも含めて上書きしますが、よろしいですか？",dname);
                    EmsgBox emsg = new EmsgBox();
                    emsg.m_msg = foo;
                    DialogResult ret = emsg.ShowDialog();
                    if (ret == DialogResult.No)
                    {
                        return (true);
                    }
                    else if (ret == DialogResult.Cancel)
                    {
                        return (false);
                    }
                    else if (ret == DialogResult.Ignore)
                    {
                        m_bCheckOW = false;
                    }
                }
            }
            string[] fpathlist = new string[sdirs.Length + 1];
            fpathlist[0] = url;
            int i;
            for (i = 0; i < sdirs.Length; i++)
            {
                fpathlist[i + 1] = sdirs[i];
            }

            int bplen = baseurl.Length;
            for (i = 0; i < fpathlist.Length; i++)
            {
                string spath = fpathlist[i].Substring(bplen);
                if (spath.StartsWith("/"))
                {
                    spath = spath.Substring(1);
                }
                // Replacing backslashes keeps the relative path in one separator style for the
                // check and the local path built from it.
                spath = spath.Replace('\\', '/');
                if (IsOutsideTheFolder(spath))
                {
                    return (false);
                }
                string localpath = global::UpperDAV.Properties.Settings.Default.m_currentDir;
                if (!localpath.EndsWith("\\"))
                {
                    localpath += "\\";
                }
                localpath += spath;
                if (!Directory.Exists(localpath))
                {
                    try
                    {
                        // A failed CreateDirectory stops the whole download with false.
                        Directory.CreateDirectory(localpath);
                    }
                    catch
                    {
                        return (false);
                    }
                }
                // A folder's files are fetched only after its local directory exists.
                if (!GetFilesInTheFolder_Remote(baseurl, fpathlist[i], worker, kstr))
                {
                    break;
                }
            }
            if (i < fpathlist.Length)
            {
                return (false);
            }
            return (true);
        }

        /// <summary>
        /// GETs url and decrypts it with the password in field 6 when field 5 of the account record
        /// is "1"; it returns the bytes or null. On null, errorignore tells the caller whether the
        /// user chose to continue past the error (true) or the transfer should stop (false). A
        /// cancelled download returns null with false.
        /// </summary>
        private static byte[] w_get(string url,out bool errorignore)
        {
            errorignore = false;
            Uri uri = new Uri(url);

            string[] iare;
            iare = GetIarec(global::UpperDAV.Properties.Settings.Default.m_currentAccountName);
            if (iare == null)
            {
                return (null);
            }

            m_userid = iare[2];
            m_passwd = iare[3];
            m_authtype = iare[4];
            string bcrypto = iare[5];
            string cryptopasswd = iare[6];

            try
            {
                m_webC = new WebClient();
                if (Settings.Default.m_bUseProxy)
                {
                    m_webC.Proxy = MakeProxy();
                }

                // ダウンロード完了イベントハンドラを登録する
                m_webC.DownloadDataCompleted += new System.Net.DownloadDataCompletedEventHandler(m_webC_DownloadDataCompleted);

                NetworkCredential myCreds = new NetworkCredential(m_userid, m_passwd);
                CredentialCache myCache = new CredentialCache();
                myCache.Add(uri, m_authtype, myCreds);
                m_webC.Credentials = myCache;

                m_bCanceled = false;
                // DownloadData blocks and returns the body, which is kept in the shared
                // m_downLoadBuf that the completion handler also writes.
                m_downLoadBuf = m_webC.DownloadData(uri);
                if (m_bCanceled == true)
                {
                    return (null);
                }
            }
            catch (WebException e)
            {
                // A request aborted while m_bCanceled is set ends quietly; any other web error
                // asks whether to continue.
                if ((m_bCanceled == true) && (e.Status == WebExceptionStatus.RequestCanceled))
                {
                    return (null);
                }
                string foo = url;
                foo += "\r\nからのダウンロード中に、次のエラーが発生しました。\n\r無視して続行しますか？\r\n\r\n";
                foo += e.ToString();
                if (MessageBox.Show(foo, "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                {
                    errorignore = true;
                }
                return (null);
            }
            try
            {
                if (bcrypto == "1")
                {
                    // A wrong password or a body that was never encrypted can make decryption
                    // throw; the user can then skip the file or stop.
                    m_downLoadBuf = DecryptData(m_downLoadBuf, cryptopasswd);
                }
            }
            catch (Exception e)
            {
                string foo = url;
                foo += "\r\nからの復号化で、次のエラーが発生しました。\n\r無視して続行しますか？\r\n\r\n";
                foo += e.ToString();
                if (MessageBox.Show(foo, "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                {
                    errorignore = true;
                }
                return (null);
            }
            return (m_downLoadBuf);
        }

        /// <summary>
        /// Shared buffer holding the last downloaded body; each download overwrites it.
        /// </summary>
        private static byte[] m_downLoadBuf;

        /// <summary>
        /// Download completion handler. It clears the buffer, then sets m_bCanceled on cancel or on
        /// error, showing the error text in the latter case; otherwise it stores the result.
        /// Finally it signals the AutoResetEvent passed as the user state.
        /// </summary>
        private static void m_webC_DownloadDataCompleted(object sender, DownloadDataCompletedEventArgs e)
        {
            AutoResetEvent aHandle = (AutoResetEvent)e.UserState;
            m_downLoadBuf = null;
            if (e.Cancelled)
            {
                m_bCanceled = true;
            }
            else if (e.Error != null)
            {
                string foo = e.Error.ToString();
                MessageBox.Show(foo);
                m_bCanceled = true;
            }
            else
            {
                m_bCanceled = false;
                m_downLoadBuf = e.Result;
            }
            aHandle.Set();  // 待機状態を開放    
        }

        /// <summary>
        /// Encrypts with RijndaelManaged at its default settings (256-bit key, 128-bit block, CBC
        /// mode, PKCS7 padding); ConvToKeyIV derives both the key and the IV from the same
        /// password.
        /// </summary>
        private static byte[] EncryptData(byte[] source, string cryptopasswd)
        {
            RijndaelManaged rijndael = new RijndaelManaged();
            rijndael.Key = ConvToKeyIV(cryptopasswd, rijndael.Key.Length);
            rijndael.IV = ConvToKeyIV(cryptopasswd, rijndael.IV.Length);

            MemoryStream ms = new MemoryStream();
            // Closing the CryptoStream flushes the final padded block into ms; reading ms before
            // the close would lose that tail.
            CryptoStream cryptoStream = new CryptoStream(ms, rijndael.CreateEncryptor(), CryptoStreamMode.Write);
            cryptoStream.Write(source, 0, source.Length);
            cryptoStream.Close();

            byte[] buf = ms.ToArray();
            ms.Close();
            return (buf);
        }

        /// <summary>
        /// Exact inverse of EncryptData with the same key and IV derivation. A wrong password
        /// normally fails the padding check and throws a CryptographicException.
        /// </summary>
        private static byte[] DecryptData(byte[] source, string cryptopasswd)
        {
            RijndaelManaged rijndael = new RijndaelManaged();
            rijndael.Key = ConvToKeyIV(cryptopasswd, rijndael.Key.Length);
            rijndael.IV = ConvToKeyIV(cryptopasswd, rijndael.IV.Length);

            MemoryStream ms = new MemoryStream();
            CryptoStream cryptoStream = new CryptoStream(ms, rijndael.CreateDecryptor(), CryptoStreamMode.Write);
            cryptoStream.Write(source, 0, source.Length);
            cryptoStream.Close();

            byte[] buf = ms.ToArray();
            ms.Close();
            return (buf);
        }

        /// <summary>
        /// Turns a password into exactly newSize bytes. The UTF-16LE bytes are copied and
        /// zero-padded when they fit; otherwise they are folded in by XOR, wrapping around.
        /// </summary>
        private static byte[] ConvToKeyIV(string cryptopaswd, int newSize)
        {
            // Example: "abc" becomes 61 00 62 00 63 00, so a 32-byte key holds those six bytes
            // followed by 26 zeros, and the 16-byte IV starts with the same six bytes.
            byte[] tmp = System.Text.Encoding.Unicode.GetBytes(cryptopaswd);
            byte[] bret = new byte[newSize];

            if (tmp.Length <= newSize)
            {
                for (int i = 0; i < tmp.Length; i++)
                {
                    bret[i] = tmp[i];
                }
            }
            else
            {
                int nowindex = 0;
                for (int i = 0; i < tmp.Length; i++)
                {
                    // Example: a 20-character password gives 40 bytes; bytes 32 to 39 are XORed
                    // onto positions 0 to 7 of the 32-byte key, and the rest stay as copied.
                    bret[nowindex++] ^= tmp[i];
                    if (nowindex >= bret.Length)
                    {
                        nowindex = 0;
                    }
                }
            }
            return (bret);
        }

        /// <summary>
        /// Builds the URL of fname under the current folder after dropping one leading slash or
        /// backslash, then passes it to w_modifyDate.
        /// </summary>
        private static string w_modifyDatePx(string fname, DateTime dt)
        {
            string url = Settings.Default.m_currentUrl;
            if (!url.EndsWith("/"))
                url = url + '/';
            if (fname.StartsWith("/"))
            {
                fname = fname.Substring(1);
            }
            if (fname.StartsWith("\\"))
            {
                fname = fname.Substring(1);
            }
            url = url + fname;

            return (w_modifyDate(url, dt));
        }

        /// <summary>
        /// Sends a PROPPATCH that sets getlastmodified to dt and returns the server's response
        /// body. It returns null for an empty URL, when no account is set or found, or on failure.
        /// </summary>
        private static string w_modifyDate(string url, DateTime dt)
        {
            if (string.IsNullOrEmpty(url))
            {
                return (null);
            }
            // The "R" format writes the value as given with a "GMT" suffix and does not convert
            // local time.
            string timestr = dt.ToString("R");

            if (string.IsNullOrEmpty(Form1.getCurrentAccountUrl()))
            {
                return (null);
            }

            string[] iare;
            iare = GetIarec(global::UpperDAV.Properties.Settings.Default.m_currentAccountName);
            if (iare == null)
            {
                return (null);
            }

            m_userid = iare[2];
            m_passwd = iare[3];
            m_authtype = iare[4];


            try
            {
                Uri uri = new Uri(url);
                HttpWebRequest rqst = (HttpWebRequest)WebRequest.Create(uri);

                if (UpperDAV.Properties.Settings.Default.m_bUseProxy)
                {
                    rqst.Proxy = MakeProxy();
                }

                // The date is spliced into the XML as is; RFC 1123 text has no characters that
                // need XML escaping.
                string query = "<?xml version='1.0'?><a:propertyupdate xmlns:a='DAV:'><a:set><a:prop><a:getlastmodified>" +  timestr + "</a:getlastmodified></a:prop></a:set></a:propertyupdate>";

                NetworkCredential myCreds = new NetworkCredential(m_userid, m_passwd);

                CredentialCache myCache = new CredentialCache();
                myCache.Add(uri, m_authtype, myCreds);
                rqst.Credentials = myCache;

                rqst.KeepAlive = true;
                rqst.Headers.Set("Pragma", "no-cache");
                rqst.Headers.Set("Translate", "f");
                rqst.ContentType = "text/xml";
                rqst.ContentLength = query.Length;
                rqst.Timeout = 1200 * 1000;

                rqst.Method = "PROPPATCH";
                //(ここまでに行うべき requestの処理をすべて行う)

                byte[] buffer = System.Text.Encoding.ASCII.GetBytes(query);

                rqst.ContentLength = buffer.Length;
                Stream strmRqst = rqst.GetRequestStream();
                strmRqst.Write(buffer, 0, buffer.Length);
                strmRqst.Close();

                HttpWebResponse objWResponse = (HttpWebResponse)rqst.GetResponse();

                using (Stream strmWResponse = objWResponse.GetResponseStream())
                using (StreamReader stmReader = new StreamReader(strmWResponse))
                {
                    return (stmReader.ReadToEnd());
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
                return (null);
            }
        }

        /// <summary>
        /// Builds the proxy from the settings, adding credentials only when a proxy user id is set.
        /// It returns null when proxying is off, or after showing the error when the proxy URL is
        /// invalid.
        /// </summary>
        private static WebProxy MakeProxy()
        {
            if (!UpperDAV.Properties.Settings.Default.m_bUseProxy)
            {
                return (null);
            }
            try
            {
                WebProxy myWebProxy = new WebProxy(UpperDAV.Properties.Settings.Default.m_proxyUrl);
                // An empty user id leaves the proxy without credentials.
                if (UpperDAV.Properties.Settings.Default.m_proxyUserid.Length > 0)
                {
                    myWebProxy.Credentials = new NetworkCredential(UpperDAV.Properties.Settings.Default.m_proxyUserid, UpperDAV.Properties.Settings.Default.m_proxyPasswd);
                }
                return (myWebProxy);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
                return (null);
            }
        }

        /// <summary>
        /// Scrambles a password for storage: its UTF-8 bytes are encrypted with the inner key and
        /// returned as Base64. An empty input gives "", and so does an encryption failure, after a
        /// message.
        /// </summary>
        public static string srcPasswd(string purepasswd)
        {
            if (string.IsNullOrEmpty(purepasswd))
            {
                return ("");
            }
            try
            {
                byte[] foos = System.Text.Encoding.UTF8.GetBytes(purepasswd);
                byte[] buf = EncryptData(foos, m_innerPasswd);
                string destpasswd = Convert.ToBase64String(buf);
                return (destpasswd);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
                return ("");
            }
        }

        /// <summary>
        /// Reverses srcPasswd. Input that is not valid Base64 or does not decrypt shows the error
        /// and returns "", which GetIarec then passes on as the password.
        /// </summary>
        public static string UnscrPasswd(string scrpasswd)
        {
            if (string.IsNullOrEmpty(scrpasswd))
            {
                return ("");
            }
            try
            {
                byte[] buf;
                // FromBase64String throws a FormatException on invalid text, which is handled by
                // the catch below.
                buf = Convert.FromBase64String(scrpasswd);
                byte[] foos = DecryptData(buf, m_innerPasswd);
                string clearpasswd = System.Text.Encoding.UTF8.GetString(foos);
                return (clearpasswd);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
                return ("");
            }
        }
    }
}
