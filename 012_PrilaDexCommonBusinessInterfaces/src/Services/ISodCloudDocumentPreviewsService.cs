/*
 * Stores XML previews of documents keyed by document Guid. It supports add, an existence check,
 * single and batch reads, and removal that reports success.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace PrilaDex.Common.Business.Interfaces.Services
{
    public interface ISodCloudDocumentPreviewsService
    {
        void Add(Guid documentGuid, XDocument sodDocumentPreview);

        bool IsExist(Guid documentGuid);

        XDocument GetById(Guid documentGuid);

        IList<Dictionary<Guid, XDocument>> GetByList(IList<Guid> documentGuids);

        bool Remove(Guid documentGuid);
    }
}
