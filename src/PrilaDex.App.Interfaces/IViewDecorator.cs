using System;
using System.Windows.Controls;

namespace PrilaDex.App.Interfaces
{
    /// <summary>
    /// A control that a frame puts around a view (zoom, settings): it holds the view, passes the
    /// title and the active state on to it and asks it before closing.
    /// </summary>
    public interface IViewDecorator : IAskBeforeClose, IClosingFrame, IDisposable
    {
        Control InnerControl { get; set; }

        void OnTitleChange(string title);

        bool IsActive { get; set; }

        event EventHandler IsActiveChanged;
    }
}
