/*
 * Declares what an inventory document view exposes: adding tab items, its DevExpress positions
 * grid, and position grid columns.
 */
using DevExpress.Xpf.Grid;

namespace PrilaDex.Handel.Interfaces.Views.Documents
{
	public interface IInventoryDocumentMasterView
	{
	    void RegisterTabItem(object tabItem);

	    GridControl GetPositionsGrid();

	    void RegisterPositionGridColumn(GridColumn column);
    }
}
