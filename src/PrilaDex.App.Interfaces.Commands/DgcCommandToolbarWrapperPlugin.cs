using System.Windows.Input;

namespace PrilaDex.App.Interfaces.Commands
{
    /// <summary>
    /// A command of the toolbar of a dynamic grid shown inside a details view (attachments,
    /// activities, positions ...); always visible, in the toolbar and in the context menu.
    /// </summary>
    public class DgcCommandToolbarWrapperPlugin<T> : CommandWrapperPlugin<T>
    {
        public DgcCommandToolbarWrapperPlugin(ICommand command)
            : base(command)
        {
        }
    }
}
