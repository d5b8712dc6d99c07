using System;

namespace PrilaDex.Common.Interfaces
{
    /// <summary>
    /// The Win32 handle of the program's main window (the owner of dialogs).
    /// </summary>
    public interface IMainWindowHandleProvider
    {
        IntPtr GetMainWindowHandle();
    }
}
