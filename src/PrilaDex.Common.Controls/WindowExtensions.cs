using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace PrilaDex.Common.Controls
{
    /// <summary>
    /// Removes a command (close, minimize, maximize) from a window's system menu, once the window
    /// has its handle (SourceInitialized or later).
    /// </summary>
    public static class WindowExtensions
    {
        private const uint MF_BYCOMMAND = 0x00000000;

        [DllImport("user32.dll")]
        private static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);

        [DllImport("user32.dll")]
        private static extern bool DeleteMenu(IntPtr hMenu, uint uPosition, uint uFlags);

        public static void RemoveMenuItem(this Window window, MenuCommand command)
        {
            if (window == null)
                return;
            IntPtr handle = new WindowInteropHelper(window).Handle;
            if (handle == IntPtr.Zero)
                return;
            IntPtr menu = GetSystemMenu(handle, false);
            if (menu != IntPtr.Zero)
                DeleteMenu(menu, (uint)command, MF_BYCOMMAND);
        }
    }
}
