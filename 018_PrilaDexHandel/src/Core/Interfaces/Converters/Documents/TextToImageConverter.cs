/*
 * Turns a file name or path into the shell icon registered for its extension, as a WPF
 * BitmapSource. Only the extension reaches the shell, together with the use-file-attributes flag,
 * so the file itself need not exist. The native icon handle becomes a BitmapSource and is then
 * released.
 */
using System;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Interop;

namespace PrilaDex.Handel.Core.Interfaces.Converters.Documents
{
    public class TextToImageConverter : IValueConverter
    {
        #region implement icon file
        private const uint FLAG_ICON = 0x000000100;
        private const uint FLAG_USEFILEATTRIBUTES = 0x000000010;
        private const uint FLAG_FILE_ATTRIBUTE_NORMAL = 0x000000080;

        /// <summary>
        /// This asks the shell for an icon and tells it to judge by the given attributes instead of
        /// opening the file. That is what lets a bare extension work.
        /// </summary>
        private const uint flags = (FLAG_ICON | FLAG_USEFILEATTRIBUTES);

        [DllImport("Shell32.dll", EntryPoint = "SHGetFileInfo")]
        private static extern IntPtr SHGetFileInfo(string pszPath,
        uint dwFileAttributes, ref SHFILEINFO psfi, uint cbFileInfo, uint uFlags);

        [DllImport("User32.dll", EntryPoint = "DestroyIcon")]
        private static extern int DestroyIcon(IntPtr hIcon);

        /// <summary>
        /// The layout must match the native structure field for field. Both strings are
        /// fixed-length inline buffers of 256 and 80 characters.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        private struct SHFILEINFO
        {
            public const int NAMESIZE = 80;
            public IntPtr hIcon;
            public int iIcon;
            public uint dwAttributes;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string szDisplayName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string szTypeName;
        }
        #endregion
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            SHFILEINFO shinfo = new SHFILEINFO();
            // Value must be a string, or the cast throws. For example, "offer.pdf" sends ".pdf".
            // The struct's size is passed so the shell knows how much it may fill.
            SHGetFileInfo(Path.GetExtension((string)value), FLAG_FILE_ATTRIBUTE_NORMAL, ref shinfo, (uint)Marshal.SizeOf(shinfo), flags);

            // Int32Rect.Empty takes the whole icon, and the empty size options keep its own
            // dimensions.
            BitmapSource bitmapSource = Imaging.CreateBitmapSourceFromHIcon(shinfo.hIcon, System.Windows.Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());

            // This call must come after the bitmap is created, since CreateBitmapSourceFromHIcon
            // reads from this handle.
            DestroyIcon(shinfo.hIcon); // prevent memory leak

            return bitmapSource;
        }

        /// <summary>
        /// Converting back throws, so bind this converter one way only.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
