using System;
using System.Windows;
using System.Windows.Interop;

namespace PrilaDex.Common.Interfaces
{
    /// <summary>The window handle of the program's main window (none before it exists).</summary>
    public class MainWindowHandleProvider : IMainWindowHandleProvider
    {
        public IntPtr GetMainWindowHandle()
        {
            var window = System.Windows.Application.Current?.MainWindow;
            return window == null ? IntPtr.Zero : new WindowInteropHelper(window).Handle;
        }
    }
}
