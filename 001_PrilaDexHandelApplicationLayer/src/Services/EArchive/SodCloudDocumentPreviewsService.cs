/*
 * Caches XML previews of documents keyed by document GUID and delegates storage to a repository.
 * Add inserts a preview only when none exists yet and stamps it with the local fetch time. Remove
 * checks that a preview exists before deleting it. Reads return the stored XDocument, or null when
 * nothing is found.
 */
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Common.Business.Interfaces.Services;
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace PrilaDex.Handel.ApplicationLayer.Services.EArchive
{
    public class SodCloudDocumentPreviewsService : ISodCloudDocumentPreviewsService
    {
        private readonly ISodCloudDocumentPreviewsRepository _repository;

        public SodCloudDocumentPreviewsService(ISodCloudDocumentPreviewsRepository sodCloudDocumentPreviewsRepository)
        {
            _repository = sodCloudDocumentPreviewsRepository;
        }

        public void Add(Guid documentGuid, XDocument sodDocumentPreview)
        {
            // An existing preview is never replaced, so a second Add for the same GUID does
            // nothing. The existence check and the insert are two separate repository calls.
            if (IsExist(documentGuid) == false)
            {
                SodCloudDocumentPreview sodCloudDocumentPreview = new SodCloudDocumentPreview
                {
                   DocumentGuid = documentGuid,
                   SodDocumentPreview = sodDocumentPreview,
                   DocumentFetchTime = DateTime.Now
                };
                _repository.Add(sodCloudDocumentPreview);
            }
        }

        public XDocument GetById(Guid documentGuid)
        {
            var result = _repository.GetById(documentGuid);
            // Returns null when the repository finds no entity for the GUID.
            return result?.SodDocumentPreview;
        }

        public IList<Dictionary<Guid, XDocument>> GetByList(IList<Guid> documentGuids)
        {
            // Each preview becomes its own one-entry dictionary, so the result is a list of single
            // pairs. If the repository returns the same GUID twice, it yields two entries instead
            // of a key clash.
            IList<Dictionary<Guid, XDocument>> result = new List<Dictionary<Guid, XDocument>>();

            foreach (var previews in _repository.GetByList(documentGuids))
            {
                result.Add(new Dictionary<Guid, XDocument>
                {
                    { previews.DocumentGuid, previews.SodDocumentPreview }
                });
            }
            return result;
        }

        public bool IsExist(Guid documentGuid)
        {
            return _repository.IsExist(documentGuid);
        }

        public bool Remove(Guid documentGuid)
        {
            if(IsExist(documentGuid))
            {
                return _repository.Remove(documentGuid);
            }
            return false;
        }
    }
}
