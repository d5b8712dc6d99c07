using System.Windows.Input;

namespace PrilaDex.App.Interfaces.Commands
{
    /// <summary>
    /// A command shown as a toolbar or menu button: its header, tooltip, image and visibility.
    /// </summary>
    public interface ICommandPlugin : ICommand
    {
        string HeaderInfo { get; set; }

        string ToolbarTipContent { get; set; }

        /// <summary>The name of the image resource of the button.</summary>
        string ImageSourceName { get; set; }

        bool ShowCommandLabel { get; set; }

        bool IsVisible { get; }

        bool IsVisibleInContextMenu { get; }
    }

    /// <summary>
    /// A command plug-in of the views that show items of type T.
    /// </summary>
    public interface ICommandPlugin<T> : ICommandPlugin
    {
    }
}
