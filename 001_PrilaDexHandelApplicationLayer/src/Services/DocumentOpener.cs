/*
 * Bundles a RelatedDocuments open action with the predicate that decides whether that action can
 * be used.
 */
using System;
using PrilaDex.Handel.Interfaces.DTO;

namespace PrilaDex.Handel.ApplicationLayer.Services
{
    internal class DocumentOpener
    {
        public DocumentOpener(Action<RelatedDocuments> openDocument, Func<RelatedDocuments, bool> canOpenDocument)
        {
            OpenDocument = openDocument;
            CanOpenDocument = canOpenDocument;
        }

        public Action<RelatedDocuments> OpenDocument { get; }
        public Func<RelatedDocuments, bool> CanOpenDocument { get; }
    }
}
