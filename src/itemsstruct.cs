/*
 * One listing entry, local or remote. Directories are recognised by the Directory bit in atr.
 */
using System;
using System.IO;

namespace WindowsApplication1
{
    public struct itemsstruct
    {
        public string path;
        public string fname;
        public DateTime lastwtime;
        public long len;
        public string ext;
        public FileAttributes atr;
    }
}
