/*
 * Declares a registry of related-document openers. Each registration pairs an open action with a
 * predicate, and OpenRelatedDocument receives a RelatedDocuments value.
 */
namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    using System;
    using PrilaDex.Handel.Interfaces.DTO;

    public interface ICustomRelatedDocumentsOpener
    {
        void RegisterRelatedDocument(Action<RelatedDocuments> openDocument, Func<RelatedDocuments, bool> canOpenDocument);

        void OpenRelatedDocument(RelatedDocuments relatedDocument);
    }
}
