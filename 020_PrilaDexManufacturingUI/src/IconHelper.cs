/*
 * Fetches the shell icon for a file path through SHGetFileInfo with the SHGFI_ICON flag and wraps
 * the returned handle in an Icon.
 */
using System.Drawing;

namespace PrilaDex.Manufacturing.UI
{
    internal class IconHelper
    {
        public static Icon GetIcon(string path)
        {
            var shinfo = new SHFILEINFO();

            var result = Win32.SHGetFileInfo(path, 0, ref shinfo, (uint)System.Runtime.InteropServices.Marshal.SizeOf(shinfo),
                Win32.SHGFI_ICON);

            var ico = System.Drawing.Icon.FromHandle(shinfo.hIcon);
            return ico;
        }
    }
}
