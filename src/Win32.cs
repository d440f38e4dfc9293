/*
 * Declares the shell32 SHGetFileInfo import and the SHFILEINFO struct it fills, laid out in field
 * order with the name and type strings held inline at fixed lengths.
 */
using System;
using System.Runtime.InteropServices;

namespace WindowsApplication1
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct SHFILEINFO
    {
        public IntPtr hIcon;
        public int iIcon;
        public uint dwAttributes;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string szDisplayName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
        public string szTypeName;
    }

    public class Win32
    {
        /// <summary>
        /// CharSet.Auto on both the import and the struct keeps their string widths matching
        /// whichever entry point is chosen.
        /// </summary>
        [DllImport("shell32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, ref SHFILEINFO psfi, uint cbSizeFileInfo, uint uFlags);
    }
}
