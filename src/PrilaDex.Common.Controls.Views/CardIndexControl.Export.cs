using PrilaDex.Common.Interfaces;

namespace PrilaDex.Common.Controls.Views
{
    /// <summary>
    /// The card index control is the IExport a card index command finds among its sources: it
    /// exports its grid with ExportGridDataToExcel().
    /// </summary>
    public partial class CardIndexControl : IExport
    {
    }
}
