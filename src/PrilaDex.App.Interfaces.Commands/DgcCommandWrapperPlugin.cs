using System;
using System.Windows.Input;

namespace PrilaDex.App.Interfaces.Commands
{
    /// <summary>
    /// A command of a dynamic grid's toolbar and context menu that takes the grid's parameter (a CommandParameterWithParent of the grid) as it comes.
    /// </summary>
    public class DgcCommandWrapperPlugin<T> : CommandWrapperPlugin<T>
    {
        public DgcCommandWrapperPlugin(ICommand command, Func<bool> isVisible, Func<bool> isVisibleInContextMenu)
            : base(command, isVisible, isVisibleInContextMenu)
        {
        }
    }
}
