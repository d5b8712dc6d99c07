/*
 * Builds a document of the target type from a source document and its selected positions through a
 * named transform, or copies a document by id. Both calls return a tuple of the operation result
 * and the new document.
 */
using System.Collections.Generic;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Handel.Interfaces.Metadata.DTO;


namespace PrilaDex.Handel.Interfaces.Metadata.Services
{
    public interface IDocumentGenerationService
    {
        (OperationResult Result, TTarget Document) Generate<TTarget>(ExecuteOperationArgs operationArgs, BaseDocument sourceDocument, IList<int> selectedPositions, string transformName) where TTarget : BaseDocument;

        (OperationResult operationResult, T newDocument) CopyDocument<T>(int docId, string transformName) where T:BaseDocument;
    }
}
