/*
 * Creates, clones and looks up documents and their positions, generic over BaseDocument and
 * position types. Documents are created from either plain or UI operation arguments. XPath strings
 * map to data names, ushort table ids, position indexes and positions. Light positions can be
 * listed, added to a document and traced back to their full source row.
 */
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using System.Collections.Generic;

namespace PrilaDex.Handel.ApplicationLayer.Interfaces
{
    public interface IDocumentAllocator
    {
        T Create<T>(ExecuteOperationArgs operationArgs)
            where T : BaseDocument;

        T Create<T>(ExecuteUIOperationArgs operationArgs)
            where T : BaseDocument;

        T Clone<T>(T source) 
            where T : BaseDocument;

        string GetDocumentDataName(string dataXPath);

        ushort GetTableIdByDataXPath(string dataXPath);

        T GetDocumentPositionByPath<T>(ICollectionTypeWrapper collection
            , string fieldXPath
            , string dataXPath)
            where T : BasePosition;

        int GetDocumentPositionIndex(ICollectionTypeWrapper collection, string fieldXPath);

        IEnumerable<T> GetDocumentPositionsLight<T>(BaseDocument document)
            where T : BasePositionLight;

        void AddPositionLight(BaseDocument document, BasePositionLight basePosition);

        T GetXSourceRow<T>(BasePositionLight position)
            where T : BasePosition;
    }
}
