/*
 * Orders integer indices into Form1.m_iss for the local file list. Directories always sort before
 * files. Within each group, the static Form1.i_sorttype picks the key: even values sort ascending
 * and the next odd value reverses the order. Both arguments must be boxed ints that are valid
 * indices.
 */
using System;
using System.Collections;
using System.IO;

namespace WindowsApplication1
{
    public class AintComparer : IComparer
    {
        public int Compare(Object x, Object y)
        {
            int objx, objy;

            objx = (int)x;
            objy = (int)y;

            int ret = 0;

            // Bit test on the attribute flags; an entry with Directory set counts as a folder
            // whatever other bits are set.
            bool isdirx = (Form1.m_iss[objx].atr & FileAttributes.Directory) == FileAttributes.Directory;
            bool isdiry = (Form1.m_iss[objy].atr & FileAttributes.Directory) == FileAttributes.Directory;

            if (isdirx && !isdiry)
            {
                //ディレクトリが先
                return -1;
            }
            else if (!isdirx && isdiry)
            {
                return 1;
            }

            // 0/1 is name, 2/3 last write time, 4/5 length, 6/7 extension. Any other value returns
            // 0, so all entries of the same kind compare equal. Example: type 5 with lengths 10
            // and 20 gives -(-1) = 1, putting the larger file first.
            if (Form1.i_sorttype == 0) ret = String.Compare(Form1.m_iss[objx].fname, Form1.m_iss[objy].fname);
            else if (Form1.i_sorttype == 1) ret = -String.Compare(Form1.m_iss[objx].fname, Form1.m_iss[objy].fname);
            else if (Form1.i_sorttype == 2) ret = DateTime.Compare(Form1.m_iss[objx].lastwtime, Form1.m_iss[objy].lastwtime);
            else if (Form1.i_sorttype == 3) ret = -DateTime.Compare(Form1.m_iss[objx].lastwtime, Form1.m_iss[objy].lastwtime);
            else if (Form1.i_sorttype == 4) ret = Form1.m_iss[objx].len.CompareTo(Form1.m_iss[objy].len);
            else if (Form1.i_sorttype == 5) ret = -Form1.m_iss[objx].len.CompareTo(Form1.m_iss[objy].len);
            else if (Form1.i_sorttype == 6) ret = String.Compare(Form1.m_iss[objx].ext, Form1.m_iss[objy].ext);
            else if (Form1.i_sorttype == 7) ret = -String.Compare(Form1.m_iss[objx].ext, Form1.m_iss[objy].ext);

            return ret;
        }
    }
}
