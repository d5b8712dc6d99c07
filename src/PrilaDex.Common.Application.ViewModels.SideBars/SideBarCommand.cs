using System.Windows.Input;

namespace PrilaDex.Common.Application.ViewModels.SideBars
{
    /// <summary>
    /// A button of a side bar: its command and the name of its icon resource.
    /// </summary>
    public class SideBarCommand
    {
        public SideBarCommand(ICommand command, string iconName)
        {
            Command = command;
            IconName = iconName;
        }

        public ICommand Command { get; }

        public string IconName { get; }
    }
}
