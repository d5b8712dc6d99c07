using System;
using System.Windows.Input;

namespace PrilaDex.App.Interfaces.Commands
{
    /// <summary>
    /// A command of a dynamic grid's toolbar and context menu that runs on the grid's current item: its parameter carries the current item id with the grid as parent.
    /// </summary>
    public class DgcCurrentItemIdCommandWrapperPlugin<T> : CommandWrapperPlugin<T>
    {
        public DgcCurrentItemIdCommandWrapperPlugin(ICommand command, Func<bool> isVisible, Func<bool> isVisibleInContextMenu)
            : base(command, isVisible, isVisibleInContextMenu)
        {
        }
    }
}
