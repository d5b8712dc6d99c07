/*
 * Checks a contractor's tax number against three registries and turns each answer into a severity
 * plus a Polish message for the user. The KAS check goes through the UI checks service and can
 * carry the date the answer is valid for. The VIES and VAT checks go through the synchronization
 * service. A failed lookup becomes a Warning for KAS or an Error for VIES and VAT, using the
 * registry's own error text or a generic "not found" text. Every successful lookup is reported
 * with Normal severity.
 */
using System;
using System.Text;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Subjects.Interfaces.Contractors.Services;
using PrilaDex.Subjects.Interfaces.TaxPayer.DTO;
using PrilaDex.Subjects.Interfaces.TaxPayer.Enums;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
    public class ContractorStatusCheckerService : IContractorStatusCheckerService
    {
        private readonly IContractorsSynchronizationService contractorsSynchronizationService;
        private readonly IContractorChecksUIService contractorChecksUIService;

        public ContractorStatusCheckerService(IContractorsSynchronizationService contractorsSynchronizationService,
            IContractorChecksUIService contractorChecksUIService)
        {
            this.contractorsSynchronizationService = contractorsSynchronizationService;
            this.contractorChecksUIService = contractorChecksUIService;
        }

        /// <summary>
        /// There are three outcomes: a null result gives Normal with a null message, so there is
        /// nothing to show; missing ResultData gives a Warning; otherwise the VAT status is
        /// formatted with the ValidAt date.
        /// </summary>
        public (MessageSeverity Severity, string Message) CheckStatusInKas(string contractorNip, int contractorId)
        {
            var resultVat = contractorChecksUIService.CheckContractorStatusInTaxPayerRegistry(contractorNip, contractorId);

            if (resultVat == null)
            {
                return (MessageSeverity.Normal, null);
            }
            if (resultVat.ResultData == null)
            {
                var sb = new System.Text.StringBuilder();
                // When an error code is present, a line saying the lookup module could not be
                // started comes first. The " KAS" suffix is added only to the generic fallback
                // text.
                if (!string.IsNullOrEmpty(resultVat.ErrorCode))
                {
                    sb.AppendLine("Nie udało się uruchomić modułu pobierania danych kontrahenta w rejestrze podatników KAS.");
                }
                sb.AppendLine(GetErrorMessage(resultVat.ErrorMessage, " KAS"));
                return (MessageSeverity.Warning, sb.ToString());
            }
            return ProcessStatusVatResult(resultVat.ResultData.StatusVat, contractorNip, resultVat.ValidAt);
        }

        public (MessageSeverity Severity, string Message) CheckStatusInVatVies(string contractorNip)
        {
            var resultVatVies = contractorsSynchronizationService.GetContractorStatusViesFromVatRegistry(contractorNip);
            // The null-conditional covers both a null result and missing data. With a null result,
            // ErrorMessage is also null, so the fallback text is used.
            if (resultVatVies?.ResultData == null)
            {
                var msg = GetErrorMessage(resultVatVies?.ErrorMessage);
                return (MessageSeverity.Error, msg);
            }
            return ProcessViesResult(resultVatVies.ResultData, contractorNip);
        }

        /// <summary>
        /// This works like the KAS path but passes no ValidAt, so the message never names a date.
        /// </summary>
        public (MessageSeverity Severity, string Message) CheckStatusInVat(string contractorNip)
        {
            var result = contractorsSynchronizationService.GetContractorStatusVatFromVatRegistry(contractorNip);
            if (result == null || result.ResultData == null)
            {
                var msg = GetErrorMessage(result?.ErrorMessage);
                return (MessageSeverity.Error, msg);
            }
            return ProcessStatusVatResult(result.ResultData, contractorNip);
        }

        private (MessageSeverity Severity, string Message) ProcessViesResult(ViesInfoDTO vies, string contractorNip)
        {
            // An invalid number still gets Normal severity. Only a valid one has the registered
            // data appended after a blank line.
            string validVATNummer = vies.Valid ? $"posiada aktywny numer" : $"NIE MA aktywnego numeru";
            var msg = $"Kontrahent posiadający NIP {contractorNip} {validVATNummer} VAT (VIES).";
            if (vies.Valid)
            {
                msg += $"{Environment.NewLine}{Environment.NewLine}{vies.RegisteredData}";
            }
            return (MessageSeverity.Normal, msg);
        }

        private (MessageSeverity Severity, string Message) ProcessStatusVatResult(TaxPayerStatus statusVat, string contractorNip, DateTime? validAt = null)
        {
            string status = statusVat == TaxPayerStatus.NonRegistered ? $"NIE JEST" : $"jest";
            // The date phrase appears only when validAt is given and falls on a day other than
            // today, formatted with the current culture's short date. For example, yesterday's
            // date yields "na dzień: <date>", while today yields an empty string.
            string validAtText = validAt != null && validAt.Value.Date != DateTime.Today ? $"na dzień: {validAt.Value.Date.ToShortDateString()}" : "";
            // For NonRegistered the negation "NIE JEST" carries the meaning and no status name is
            // added. Any other status has its name lowercased.
            string statusName = statusVat != TaxPayerStatus.NonRegistered ? GetTaxPayerStatusName(statusVat).ToLower() : "";

            string msg = $"Kontrahent posiadający NIP {contractorNip} {status} zarejestrowany {validAtText} jako podatnik VAT {statusName}.";
            return (MessageSeverity.Normal, msg);
        }

        /// <summary>
        /// A non-empty message from the registry wins over the generic text, which ends with the
        /// given suffix.
        /// </summary>
        private string GetErrorMessage(string errorMessage, string sufix = "")
        {
            if (!string.IsNullOrEmpty(errorMessage))
            {
                return errorMessage;
            }

            return $"Nie znaleziono danych kontrahenta w rejestrze podatników{sufix}.";
        }

        /// <summary>
        /// Any status outside the three listed throws InvalidOperationException.
        /// ProcessStatusVatResult never sends NonRegistered here.
        /// </summary>
        private string GetTaxPayerStatusName(TaxPayerStatus taxPayerStatus)
        {
            switch (taxPayerStatus)
            {
                case TaxPayerStatus.Acitve:
                    return $"Czynny";
                case TaxPayerStatus.Released:
                    return $"Zwolniony";
                case TaxPayerStatus.NonRegistered:
                    return $"Niezarejestrowany";
                default:
                    throw new InvalidOperationException();
            }
        }
    }
}
