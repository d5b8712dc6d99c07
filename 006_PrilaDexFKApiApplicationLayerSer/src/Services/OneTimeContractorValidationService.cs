/*
 * Checks a document being copied to another year: when its contractor id marks a one-time
 * contractor, the repository is asked whether a contractor with the document's NIP exists in the
 * target year. If none is found, one warning naming the new year is returned; in every other case
 * the list comes back empty, never null.
 */
using System.Collections.Generic;

using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.FK.Api.BusinessLayer.DTO;
using PrilaDex.FK.Api.BusinessLayer.Enums;
using PrilaDex.FK.Api.Interfaces.Repositories;
using PrilaDex.FK.Api.Interfaces.Services;

namespace PrilaDex.FK.Api.ApplicationLayer.Server.Services
{
    public class OneTimeContractorValidationService : IOneTimeContractorValidationService
    {
        readonly IOneTimeContractorRepository oneTimeContractorRepository;

        /// <summary>
        /// Contractor ids at or above this value are treated as one-time contractors; lower ids
        /// skip the repository check.
        /// </summary>
        int minOneTimeContractorId = 1000000;

        public OneTimeContractorValidationService(
            IOneTimeContractorRepository oneTimeContractorRepository)
        {
            this.oneTimeContractorRepository = oneTimeContractorRepository;
        }

        public List<DataFieldMessage> OneTimeContractorExsistingValidation(DocumentDTO documentsCopiedToAnotherYear, YearIterator yearIterator, string newYearName)
        {
            List<DataFieldMessage> listMessages = new List<DataFieldMessage>();

            // Target year id is the document's YearId plus the iterator's numeric value, for
            // example 5 + 1 = 6; it is cast back to short for the repository call.
            YearIterator newYearId = (YearIterator)(documentsCopiedToAnotherYear.YearId + (short)yearIterator);

            if (documentsCopiedToAnotherYear.ContractorId >= minOneTimeContractorId
                && oneTimeContractorRepository.OneTimeContractorForPeriodExists(documentsCopiedToAnotherYear.Nip, (short)newYearId) == false)
            {
                listMessages.Add(new DataFieldMessage($"Brak kontrahenta incydentalnego w {newYearName} roku", string.Empty, MessageSeverity.Warning));
            }

            return listMessages;
        }
    }
}
