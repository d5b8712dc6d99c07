using System.Collections.ObjectModel;
using System.Linq;

namespace PrilaDex.Navigation.Interfaces
{
    /// <summary>
    /// The program's navigation tree: the items that modules register, kept by path and then by
    /// order, for the main window to show.
    /// </summary>
    public class InternalNavigationService : IInternalNavigationService
    {
        public ObservableCollection<InternalNavigationItem> Items { get; } = new ObservableCollection<InternalNavigationItem>();

        public void RegisterNavigationItem(InternalNavigationItem item)
        {
            var before = Items.FirstOrDefault(i => string.CompareOrdinal(i.Path, item.Path) > 0
                || (i.Path == item.Path && i.Order > item.Order));
            Items.Insert(before == null ? Items.Count : Items.IndexOf(before), item);
        }
    }
}
