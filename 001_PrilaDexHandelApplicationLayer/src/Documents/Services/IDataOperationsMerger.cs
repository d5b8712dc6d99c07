/*
 * Combines several lists of data operations, passed as a params array, into one list.
 */
using PrilaDex.Common.Metadata.API.DTO;
using System.Collections.Generic;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
    public interface IDataOperationsMerger
    {
        IList<DataOperation> Merge(params IList<DataOperation>[] operations);
    }
}
