using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.Metadata.DTO;

namespace PrilaDex.Handel.Interfaces.Services.History
{
    /// <summary>
    ///     Defines entity change history record displaying functionality.
    /// </summary>
    public interface IEntityHistoryService
    {
        /// <summary>
        ///     Shows the change history for a given entity.
        /// </summary>
        /// <param name="entityId">Entity identifier.</param>
        /// <param name="dataName">Entity data name (ProperyType).</param>
        /// <param name="historyId">Optional history record to select, when window is opened.</param>
        /// <returns>Whether there was at least one change history record for given entity.</returns>
        bool ShowHistory(int entityId, string dataName, int? historyId = null);

        /// <summary>
        ///     Displays change history details window by a given change history record identifier.
        /// </summary>
        /// <param name="historyId">Change history record identifier.</param>
        /// <param name="showModal">Whether to show history details window modally.</param>
        void ShowHistoryDetails(int historyId, bool showModal);

        /// <summary>
        /// Adds new change record for document (except delete operation).
        /// </summary>
        /// <param name="entityId">Entity identifier.</param>
        /// <param name="dataName">Entity data name (ProperyType).</param>
        /// <param name="entityName">Name for history.</param>
        /// <param name="orginalXml">Entity before change in XML format.</param>
        /// <param name="currentXml">Entity after change in XML format.</param>
        /// <param name="modificationType">Change type(f.e. dataadd, modify).</param>
        /// <param name="modificationSource">Modification source (e.g. roast).</param>
        void UpdateHistory(int entityId, string dataName, string entityName, object orginalXml, object currentXml,
            ChangeHistoryModificationType modificationType, ChangeHistoryModificationSource? modificationSource);

        /// <summary>
        /// Adds new change record for existing document (except new documents and delete operation).
        /// </summary>
        /// <param name="dto">Document DTO.</param>
        /// <param name="orginalXml">Document before modification in XML format.</param>
        /// <param name="modificationType">Change type (f.e. dataadd, modify).</param>
        /// <param name="modificationSource">Modification source (e.g. toast).</param>
        void UpdateHistoryForExistingDocument<T>(T dto, object orginalXml, ChangeHistoryModificationType modificationType, ChangeHistoryModificationSource? modificationSource) where T : BaseDocument;
        /// <summary>
        /// Overload taking a document id instead of the DTO. T still fixes the document type.
        /// </summary>
        void UpdateHistoryForExistingDocument<T>(int docId, object orginalXml, ChangeHistoryModificationType modificationType, ChangeHistoryModificationSource? modificationSource = null)
            where T : BaseDocument;

        /// <summary>
        /// Adds new change record for document (delete operation).
        /// </summary>
        /// <param name="dto">Document DTO.</param>
        void UpdateHistoryForDocumentDeletion<T>(T dto) where T : BaseDocument;
    }
}
