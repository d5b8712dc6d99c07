/*
 * Declares what a foreign order details view exposes: adding tab items, its DevExpress positions
 * grid, and position grid columns.
 */
using DevExpress.Xpf.Grid;

namespace PrilaDex.Handel.Interfaces.Views.Documents
{
    public interface IForeignOrderDetailsMasterView{

        /// <summary>
        /// The tab item is typed object, so any object type can be passed.
        /// </summary>
        void RegisterTabItem(object tabItem);

        GridControl GetPositionsGrid();

        void RegisterPositionGridColumn(GridColumn column);
    }
}
