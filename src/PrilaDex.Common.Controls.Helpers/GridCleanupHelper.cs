using System.Windows.Data;
using DevExpress.Xpf.Grid;

namespace PrilaDex.Common.Controls.Helpers
{
    /// <summary>
    /// Detaches a disposed side-bar grid (or its view) from its data and bindings.
    /// </summary>
    public static class GridCleanupHelper
    {
        public static void OnDispose(DataControlBase grid)
        {
            if (grid == null)
                return;
            BindingOperations.ClearAllBindings(grid);
            grid.ItemsSource = null;
        }

        public static void OnDispose(DataViewBase view)
        {
            if (view == null)
                return;
            CleanupHelper.ClearInputBindings(view.InputBindings);
            BindingOperations.ClearAllBindings(view);
        }
    }
}
