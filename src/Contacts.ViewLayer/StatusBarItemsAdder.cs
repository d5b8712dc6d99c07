using System.Collections.ObjectModel;
using Contacts.Interfaces.ViewsInterfaces;

namespace Contacts.ViewLayer
{
    /// <summary>
    /// The controls the module adds to the shell's status bar, on each side; the shell's status bar shows them
    /// (one instance in the container).
    /// </summary>
    public class StatusBarItemsAdder : IStatusBarItemsAdder
    {
        public ObservableCollection<object> LeftItems { get; } = new ObservableCollection<object>();

        public ObservableCollection<object> RightItems { get; } = new ObservableCollection<object>();

        public void AddControlToStatusBar(object control, StatusBarControlAlignment alignment)
        {
            var items = alignment == StatusBarControlAlignment.Left ? LeftItems : RightItems;
            if (!items.Contains(control))
                items.Add(control);
        }
    }
}
