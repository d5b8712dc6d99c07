/*
 * Looks up a classification definition by its Guid, the same key the classification data
 * repository takes.
 */
using System;
using PrilaDex.Common.Business.Interfaces.Classifications.DTO;


namespace PrilaDex.Common.Business.Interfaces.Classifications.Repositories
{
    public interface IClassificationRepository
    {
        Classification GetClassification(Guid classificationGuid);
    }
}
