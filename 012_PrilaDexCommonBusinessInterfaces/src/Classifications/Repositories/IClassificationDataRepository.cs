/*
 * Reads and writes the dimension values kept for one data record within a classification, keyed by
 * the record id together with the classification Guid.
 */
using System;
using System.Collections.Generic;

using PrilaDex.Common.Business.Interfaces.Classifications.DTO;

namespace PrilaDex.Common.Business.Interfaces.Classifications.Repositories
{
    public interface IClassificationDataRepository
    {
        IEnumerable<DimensionValue> GetData(int dataId, Guid classificationGuid);

        void SetData(int dataId, Guid classificationGuid, IEnumerable<DimensionValue> dimsValues);
    }
}
