/*
 * Declares the shell32 SHGetFileInfo import and its flag constants; IconHelper passes SHGFI_ICON
 * on its own.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;

namespace PrilaDex.Manufacturing.UI
{
    internal class Win32
    {
        public const uint SHGFI_ICON = 0x000000100;     // get icon
        /// <summary>
        /// Large icon is the zero flag, so it is what you get whenever SHGFI_SMALLICON is not set.
        /// </summary>
        public const uint SHGFI_LARGEICON = 0x000000000;     // get large icon
        public const uint SHGFI_SMALLICON = 0x000000001;     // get small icon

        [DllImport("shell32.dll")]
        public static extern IntPtr SHGetFileInfo(string pszPath,
                                            uint dwFileAttributes,
                                            ref SHFILEINFO psfi,
                                            uint cbSizeFileInfo,
                                            uint uFlags);

    }
}
