using PrilaDex.Handel.BusinessLayer.Entities.History;

namespace PrilaDex.Handel.Interfaces.Services.History
{
    /// <summary>
    /// Shows entry details for a given change history record.
    /// </summary>
    public interface IEntityHistoryDetailsViewer
    {
        /// <summary>
        /// Shows given change entry.
        /// </summary>
        /// <param name="changeHistoryDto">History record to show.</param>
        /// <param name="showModal">Whether to show history details window modally.</param>
        void Show(ChangeHistory changeHistoryDto, bool showModal);
    }
}
