/*
 * Checks whether a document, or any document reachable from it through chains of related
 * documents, has a related document of one of the given types whose Buffer field equals 1. It also
 * opens a correction document in view mode through the forms navigator.
 */
using PrilaDex.Common.Interfaces.CardIndex;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.Interfaces.Services.Documents;
using System;
using PrilaDex.Handel.Interfaces.Enums;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Handel.Interfaces;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons {
    public class BaseDocumentCorrectionService : IBaseDocumentCorrectionService {
        private readonly ICardIndexFormsNavigator formsNavigator;
        private readonly IRelatedDocumentsRepository relatedDocumentsRepository;

        #region ctor
        public BaseDocumentCorrectionService(ICardIndexFormsNavigator formsNavigator, IRelatedDocumentsRepository relatedDocumentsRepository) {
            this.formsNavigator = formsNavigator;
            this.relatedDocumentsRepository = relatedDocumentsRepository;
        }
        #endregion
        /// <summary>
        /// Returns null without opening anything when the id is 0; otherwise opens the form named
        /// by tradeViewName in View state for that id.
        /// </summary>
        public CardIndexViewOpenResult OpenCorrectionDoc(int correctionId, string tradeViewName) {
            if (correctionId == 0) {
                return null;
            }

            OpenEditFormArgs openFormArgs = new OpenEditFormArgs(tradeViewName, FormState.View, correctionId);
            return formsNavigator.OpenForm(openFormArgs);
        }

        public bool HasRelatedPublishedDocsInBuffer(int docId, Tables table, List<int> relatedTypes) {
            return HasRelatedPublishedDocsInBuffer(docId, table, relatedTypes, new HashSet<Tuple<int, int>>());
        }

        /// <summary>
        /// Depth-first search over related documents. checkedDocuments is shared across the whole
        /// recursion and keyed by (Id, DocumentTypeId), so a document reached through several
        /// paths, or through a cycle, is expanded only once.
        /// </summary>
        private bool HasRelatedPublishedDocsInBuffer(int docId, Tables table, List<int> relatedTypes, HashSet<Tuple<int, int>> checkedDocuments) {
            var relatedDocuments = relatedDocumentsRepository.GetRelatedDocumentsForDocument(docId, table);

            // Direct hits are tested first, so a match one level down returns before any deeper
            // lookup.
            if (relatedDocuments.Any(d => d.Buffer == 1 && relatedTypes.Contains(d.DocumentTypeId))) {
                return true;
            }

            foreach (var relatedDocument in relatedDocuments) {
                if (checkedDocuments.Add(new Tuple<int, int>(relatedDocument.Id, relatedDocument.DocumentTypeId))) {
                    // The related document's type id is cast to Tables and used as the table for
                    // its own lookup.
                    if (HasRelatedPublishedDocsInBuffer(relatedDocument.Id, (Tables)relatedDocument.DocumentTypeId, relatedTypes, checkedDocuments)) {
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
