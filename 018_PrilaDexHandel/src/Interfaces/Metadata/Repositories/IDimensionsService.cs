/*
 * Declares one call that copies dimensions from a base document. Its Obsolete attribute makes each
 * use raise a compiler warning that points to IDimensioningService.
 */
using System;
using PrilaDex.Dimensioning;
using PrilaDex.Handel.Interfaces.Metadata.DTO;

namespace PrilaDex.Handel.Interfaces.Metadata.Repositories
{
    public interface IDimensionsService
    {
        [Obsolete("Użyj metody z IDimensioningService")]
        void
            CopyDimensionsFromBaseDocument(int documentId, int userId, int? baseDocumentId, string bindToken);
    }
}
