using System.Windows;
using DevExpress.Xpf.Grid;

namespace PrilaDex.FK.Api.CurrencyStorageModule.View
{
    /// <summary>The table view of the currency storage grids: it keeps the view model of its grid and of the module.</summary>
    public class CurrencyStorageTableView : TableView
    {
        public static readonly DependencyProperty CurrentGridVMProperty =
            DependencyProperty.Register(nameof(CurrentGridVM), typeof(object), typeof(CurrencyStorageTableView));

        public static readonly DependencyProperty CurrentVMProperty =
            DependencyProperty.Register(nameof(CurrentVM), typeof(object), typeof(CurrencyStorageTableView));

        public object CurrentGridVM
        {
            get { return GetValue(CurrentGridVMProperty); }
            set { SetValue(CurrentGridVMProperty, value); }
        }

        public object CurrentVM
        {
            get { return GetValue(CurrentVMProperty); }
            set { SetValue(CurrentVMProperty, value); }
        }
    }
}
