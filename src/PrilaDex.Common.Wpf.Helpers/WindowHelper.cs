using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace PrilaDex.Common.Wpf.Helpers
{
    /// <summary>Facts about windows and the screen that WPF does not give directly.</summary>
    public static class WindowHelper
    {
        [StructLayout(LayoutKind.Sequential)]
        private struct RECT
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }

        [DllImport("user32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool GetWindowRect(IntPtr hWnd, out RECT rect);

        /// <summary>The system's display scale: 1 at 96 DPI, 1.5 at 144 DPI ...</summary>
        public static double GetSystemScaleDpi()
        {
            using (var graphics = Graphics.FromHwnd(IntPtr.Zero))
            {
                return graphics.DpiX / 96.0;
            }
        }

        /// <summary>
        /// The native window's place and size on the screen, in device pixels; without such a window
        /// (no handle, or it is gone) the working area of the primary screen.
        /// </summary>
        public static Rectangle GetWindowSizeAndLocation(IntPtr windowHandle)
        {
            if (windowHandle != IntPtr.Zero && GetWindowRect(windowHandle, out RECT rect))
            {
                return Rectangle.FromLTRB(rect.Left, rect.Top, rect.Right, rect.Bottom);
            }

            return System.Windows.Forms.Screen.PrimaryScreen.WorkingArea;
        }
    }
}
