/*
 * Validates a document copy for the target year. It returns a bool and puts the field messages in
 * an out list.
 */
using System.Collections.Generic;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.FK.Api.BusinessLayer.DTO;
using PrilaDex.FK.Api.BusinessLayer.Enums;

namespace PrilaDex.FK.Api.Interfaces.Services
{
    public interface ICopyDocumentToAnotherYearValidationService
    {
        bool DocumentValidation(DocumentDTO documentyCopy, YearIterator yearIterator, out List<DataFieldMessage> validationMessages);
    }
}
