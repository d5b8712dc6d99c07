using System;

namespace PrilaDex.Handel.Interfaces.Services.KSeF
{
    /// <summary>
    /// Import customization runs as a session. Call StartImport first, then CustomizeDocument for
    /// each document, then FinishImport with the same session id.
    /// </summary>
    public interface IKSeFImportCustomizationService
    {
        /// <summary>
        /// Start customization session. All customization are done in an internal cache.
        /// </summary>
        /// <param name="context">Customization context</param>
        /// <returns>Import session identifier</returns>
        Guid StartImport(object context);

        /// <summary>
        /// Add new customization step to a already started customization session.
        /// </summary>
        /// <param name="importSession">Import session identifier</param>
        /// <param name="importDocumentInternalId">Customized document import identifier (internal id)</param>
        /// <param name="docId">Customized document identifier</param>
        void CustomizeDocument(Guid importSession, Guid importDocumentInternalId, int docId);

        /// <summary>
        /// Do the final customization and close customization session.
        /// </summary>
        /// <param name="importSession">Import session identifier</param>
        void FinishImport(Guid importSession);
    }
}
