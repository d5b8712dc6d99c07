using System;

namespace PrilaDex.Handel.Interfaces.Services
{
    /// <summary>
    /// The active desktop (start page) of the trade module: its address, shown and hidden on demand
    /// (ActiveDesktopViewModel forwards its commands here).
    /// </summary>
    public interface IActiveDesktopUIService
    {
        Uri UriSource { get; }

        void Show();

        void Hide();
    }
}
