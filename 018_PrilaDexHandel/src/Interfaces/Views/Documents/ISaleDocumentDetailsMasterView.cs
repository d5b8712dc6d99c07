/*
 * Declares what a sale document details view exposes: adding tab items, its DevExpress positions
 * grid, and position grid columns.
 */
using DevExpress.Xpf.Grid;

namespace PrilaDex.Handel.Interfaces.Views.Documents
{
    public interface ISaleDocumentDetailsMasterView{

        void RegisterTabItem(object tabItem);

        GridControl GetPositionsGrid();

        void RegisterPositionGridColumn(GridColumn column);
    }
}
