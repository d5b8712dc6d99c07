/*
 * Gathers a contractor's contact email addresses filtered by document type, either as a list or as
 * one string joined with a caller-given separator.
 */
using System.Collections.Generic;

using PrilaDex.Common.Business.Interfaces.ContactPersons.Enums;

namespace PrilaDex.Common.Business.Interfaces.ContactPerson
{
    public interface IContactPersonEmailService
    {
        /// <summary>
        /// The flag decides whether the main email address is included as well.
        /// </summary>
        List<string> GetEmailListFromContractorId(int contractorId, ContactPersonDocumentTypes type, bool useAlsoMainEmailAddress);

        string GetEmailsFromContractorId(int contractorId, ContactPersonDocumentTypes type, string spearator, bool useAlsoMainEmailAddress);
    }
}
