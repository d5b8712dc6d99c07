using System;
using System.Windows.Input;

namespace PrilaDex.App.Interfaces.Commands
{
    /// <summary>
    /// A command of a view's own toolbar (the scheduler's ...), run with the control the toolbar serves as its parameter.
    /// </summary>
    public class CustomToolbarCommandWrapperPlugin<T> : CommandWrapperPlugin<T>
    {
        public CustomToolbarCommandWrapperPlugin(ICommand command, Func<bool> isVisible, Func<bool> isVisibleInContextMenu)
            : base(command, isVisible, isVisibleInContextMenu)
        {
        }
    }
}
