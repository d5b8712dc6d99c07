namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    using PrilaDex.Common.Metadata.API.DTO;

    /// <summary>
    /// Each method returns the severity of the result and a message for the user.
    /// </summary>
    public interface IContractorStatusCheckerService
    {
        (MessageSeverity messageSeverity, string messageText) CheckStatusInKas(string contractorNip, int contractorId);

        (MessageSeverity messageSeverity, string messageText) CheckStatusInVatVies(string contractorNip);

        (MessageSeverity messageSeverity, string messageText) CheckStatusInVat(string contractorNip);
    }
}
