/*
 * Declares checks of a contractor NIP in KAS, VAT VIES and VAT registers, each returning a
 * severity with a message.
 */
namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    using PrilaDex.Common.Metadata.API.DTO;

    public interface IContractorStatusCheckerService
    {
        (MessageSeverity Severity, string Message) CheckStatusInKas(string contractorNip, int contractorId);

        (MessageSeverity Severity, string Message) CheckStatusInVatVies(string contractorNip);

        (MessageSeverity Severity, string Message) CheckStatusInVat(string contractorNip);
    }
}
