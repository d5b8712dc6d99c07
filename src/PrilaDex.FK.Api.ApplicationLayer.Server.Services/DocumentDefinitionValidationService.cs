/*
 * Checks a document against the document definitions of the year that a YearIterator step leads
 * to. Each check gets the target year id as the document's YearId plus the step, then asks the
 * repository. The two definition reads match both shortcut and pattern, while the active check
 * matches the shortcut only. Failures become DataFieldMessages with no field name: errors for a
 * missing or inactive definition, and a warning when pattern or flags differ.
 */
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.FK.Api.BusinessLayer.DTO;
using PrilaDex.FK.Api.BusinessLayer.Enums;
using PrilaDex.FK.Api.Interfaces.Repositories;
using PrilaDex.FK.Api.Interfaces.Services;

namespace PrilaDex.FK.Api.ApplicationLayer.Server.Services
{
    /// <summary>
    /// A document copied to another year needs its type (shortcut and pattern) defined and active there; a definition
    /// that differs there from the document's year is told as a warning.
    /// </summary>
    public class DocumentDefinitionValidationService : IDocumentDefinitionValidationService
    {
        private readonly IDocumentDefinitionRepository documentDefinitionRepository;

        public DocumentDefinitionValidationService(IDocumentDefinitionRepository documentDefinitionRepository)
        {
            this.documentDefinitionRepository = documentDefinitionRepository;
        }

        /// <summary>
        /// Returns false with exactly one error message when no definition is found;
        /// validationMessages is always a new list, and it stays empty on success.
        /// </summary>
        public bool CheckDocumentDefinitionExists(DocumentDTO document, YearIterator yearIterator, string newYearName, out List<DataFieldMessage> validationMessages)
        {
            validationMessages = new List<DataFieldMessage>();
            if (Definition(document, yearIterator) != null)
                return true;
            validationMessages.Add(new DataFieldMessage($"Brak definicji dokumentu {document.Shortcut} w {newYearName} roku.", string.Empty, MessageSeverity.Error));
            return false;
        }

        public List<DataFieldMessage> CheckDocumentDefinitionIsActive(DocumentDTO document, YearIterator yearIterator, string newYearName)
        {
            var messages = new List<DataFieldMessage>();
            // Only the shortcut is compared among the target year's active definitions, so a
            // definition that is missing there is also reported here as inactive.
            if (!documentDefinitionRepository.ReadActiveSimpleDocumentDefinitions(NewYear(document, yearIterator)).Any(d => d.DocumentShortcut == document.Shortcut))
                messages.Add(new DataFieldMessage($"Definicja dokumentu {document.Shortcut} w {newYearName} roku jest nieaktywna.", string.Empty, MessageSeverity.Error));
            return messages;
        }

        public List<DataFieldMessage> CheckDocumentsDefinitionsMatch(DocumentDTO document, YearIterator yearIterator, string newYearName)
        {
            var messages = new List<DataFieldMessage>();
            // StayInCurrentYear adds 0, so this reads the definition of the document's own year.
            var current = Definition(document, YearIterator.StayInCurrentYear);
            var other = Definition(document, yearIterator);
            // Nothing is reported when either definition is missing; that case belongs to
            // CheckDocumentDefinitionExists.
            if (current != null && other != null && (current.Pattern != other.Pattern || current.Flags != other.Flags))
                messages.Add(new DataFieldMessage($"Definicja dokumentu {document.Shortcut} w {newYearName} roku różni się od definicji w roku dokumentu.", string.Empty, MessageSeverity.Warning));
            return messages;
        }

        /// <summary>
        /// Example: YearId 5 gives 6 with MoveToNextYear and 4 with MoveToPreviousYear.
        /// </summary>
        private static short NewYear(DocumentDTO document, YearIterator yearIterator) => (short)(document.YearId + (int)yearIterator);

        private DocumentDefinitionDTO Definition(DocumentDTO document, YearIterator yearIterator) =>
            documentDefinitionRepository.ReadDocumentDefinition(NewYear(document, yearIterator), document.Shortcut, document.Pattern);
    }
}
