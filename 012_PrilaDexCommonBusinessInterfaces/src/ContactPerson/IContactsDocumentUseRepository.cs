/*
 * Finds which of the given contacts are referenced by documents, and builds the failure text for
 * contacts that were not deleted, either as one string or as several.
 */
using System.Collections.Generic;

namespace PrilaDex.Common.Business.Interfaces.ContactPerson
{
    public interface IContactsDocumentUseRepository
    {
        IEnumerable<int> GetContactIdsUsedInDocuments(IEnumerable<int> contactIds);

        string GetContactDeleteFailMessage(IEnumerable<int> notDeletedContactIds);

        IEnumerable<string> GetContactDeleteFailMessages(IEnumerable<int> notDeletedContactIds);
    }
}
