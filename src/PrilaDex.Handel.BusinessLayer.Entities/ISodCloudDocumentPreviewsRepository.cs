// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.Entities
{
    /// <summary>
    /// Stores the cloud previews of documents, keyed by document guid (017
    /// SodCloudDocumentPreviewsRepository, 001 SodCloudDocumentPreviewsService).
    /// </summary>
    public interface ISodCloudDocumentPreviewsRepository
    {
        void Add(SodCloudDocumentPreview sodCloudDocumentPreview);

        SodCloudDocumentPreview GetById(Guid documentGuid);

        IList<SodCloudDocumentPreview> GetByList(IList<Guid> documentIds);

        bool IsExist(Guid documentGuid);
    }
}
