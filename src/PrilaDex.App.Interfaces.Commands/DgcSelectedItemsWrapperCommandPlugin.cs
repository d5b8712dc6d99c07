using System;
using System.Windows.Input;

namespace PrilaDex.App.Interfaces.Commands
{
    /// <summary>
    /// A command of a dynamic grid's toolbar and context menu that runs on the grid's selected items: the grid is the parameter's parent and gives their ids (ISelectedRowsIterator).
    /// </summary>
    public class DgcSelectedItemsWrapperCommandPlugin<T> : CommandWrapperPlugin<T>
    {
        public DgcSelectedItemsWrapperCommandPlugin(ICommand command, Func<bool> isVisible, Func<bool> isVisibleInContextMenu)
            : base(command, isVisible, isVisibleInContextMenu)
        {
        }
    }
}
