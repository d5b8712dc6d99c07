/*
 * Copies a document to another year and returns the resulting field messages.
 */
using System.Collections.Generic;
using PrilaDex.Common.Metadata.API.DTO;

namespace PrilaDex.FK.Api.Interfaces.Services
{
    public interface ICopyDocumentToAnotherYearService
    {
        List<DataFieldMessage> CopyDocumentToAnotherYear(int documentId, short yearId, short yearIterator);
    }
}
