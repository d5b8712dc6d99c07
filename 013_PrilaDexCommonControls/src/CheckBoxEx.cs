/*
 * Check box for grid cells that ignores clicks and the Space key while the grid column of its cell
 * is read-only.
 */
using DevExpress.Xpf.Grid;
using System.Windows.Input;

namespace PrilaDex.Common.Controls
{
    public class CheckBoxEx : System.Windows.Controls.CheckBox
    {
        protected override void OnPreviewKeyUp(KeyEventArgs e)
        {
            if (e.Key == Key.Space && IsReadOnly) { e.Handled = true;  return; }
            base.OnPreviewKeyUp(e);
        }

        protected override void OnClick()
        {
            if (IsReadOnly) { return; }
            base.OnClick();
        }

        private bool IsReadOnly
        {
            get
            {
                // False when DataContext is not grid cell data or its column is not a GridColumn.
                return (this.DataContext as EditGridCellData)?.Column is GridColumn column && column.ReadOnly;
            }
        }
    }
}
