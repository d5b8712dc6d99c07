/*
 * CheckDocumentDefinitionExists returns a bool and gives messages through an out list, as the copy
 * validation service does. The active and match checks return their message lists directly. All
 * three receive the new year's name, presumably for use in the messages.
 */
using System.Collections.Generic;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.FK.Api.BusinessLayer.DTO;
using PrilaDex.FK.Api.BusinessLayer.Enums;

namespace PrilaDex.FK.Api.Interfaces.Services
{
    /// <summary>Checks that a document's definition exists, is active and matches in the target year.</summary>
    public interface IDocumentDefinitionValidationService
    {
        /// <summary>
        /// Returns false together with messages when the definition is missing. The other two
        /// checks depend on the definition being present.
        /// </summary>
        bool CheckDocumentDefinitionExists(DocumentDTO document, YearIterator yearIterator, string newYearName, out List<DataFieldMessage> validationMessages);
        List<DataFieldMessage> CheckDocumentDefinitionIsActive(DocumentDTO document, YearIterator yearIterator, string newYearName);
        List<DataFieldMessage> CheckDocumentsDefinitionsMatch(DocumentDTO document, YearIterator yearIterator, string newYearName);
    }
}
