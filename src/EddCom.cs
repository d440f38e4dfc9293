/*
 * Reads and writes whole files as byte arrays, reporting failure through a null or false return
 * plus an out message instead of throwing.
 */
using System;
using System.IO;

namespace WindowsApplication1
{
    public class EddCom
    {
        public static byte[] ReadTheFileEx(string path, int maxsize, out string msg)
        {
            msg = "";
            try
            {
                FileInfo fi = new FileInfo(path);
                // The size is checked before reading, so an oversized file is never loaded. msg
                // stays empty on success.
                if (fi.Length > maxsize)
                {
                    msg = string.Format("{0} は {1} バイトを超えているため読み込めません。", path, maxsize);
                    return (null);
                }
                return (File.ReadAllBytes(path));
            }
            catch (Exception e)
            {
                msg = e.Message;
                return (null);
            }
        }

        public static bool WriteTheFileEx(string path, byte[] buf, int len, out string msg)
        {
            msg = "";
            try
            {
                // FileMode.Create overwrites any existing file, and only the first len bytes of
                // buf are written.
                using (FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write))
                {
                    fs.Write(buf, 0, len);
                }
            }
            catch (Exception e)
            {
                msg = e.Message;
                return (false);
            }
            return (true);
        }
    }
}
