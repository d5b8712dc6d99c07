using System;
using System.Windows.Controls;
using Prism;
using PrilaDex.App.Interfaces;

namespace PrilaDex.Common.Wpf.Interfaces
{
    /// <summary>
    /// A frame around a view in the shell (zoom ...): it holds the view, keeps its settings, hands
    /// on the activity, the closing question and the closing of the frame, and hears of title changes.
    /// </summary>
    public interface IViewDecorator : IActiveAware, IAskBeforeClose, IClosingFrame, IDisposable
    {
        Control InnerControl { get; set; }

        IControlSettingsService SettingsService { get; set; }

        void OnTitleChange(string title);
    }
}
