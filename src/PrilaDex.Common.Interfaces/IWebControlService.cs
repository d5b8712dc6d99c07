/*
 * Declares a hosted browser control with navigation to an address or to HTML text, printing, zoom
 * and visibility. It raises events when its context menu is created and when navigation completes.
 * GetControl returns the hosted control typed as object.
 */
using PrilaDex.App.Interfaces;
using PrilaDex.Common.Interfaces.StaticDependenciesWrappers.Windows;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Tools.StaticDependenciesWrappers.Windows;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using System;

namespace PrilaDex.Common.Interfaces
{
    public interface IWebControlService
    {
        event EventHandler ContextMenuCreateEvent;
        event EventHandler NavigationCompletedEvent;
        double ZoomFactor { get; set; }
        bool Visible { get; set; }
        void Cleanup(bool dispose);
        object GetControl();
        void Navigate(string uri);
        void NavigateToString(string htmlContent);
        void Print();
    }
}
