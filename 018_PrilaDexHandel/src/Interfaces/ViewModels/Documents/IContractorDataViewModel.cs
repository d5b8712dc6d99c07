/*
 * View-model contract for a document's contractor: id, name and shortcut are settable, while NIP
 * and address parts are read-only, and an incidental contractor is set from and read back as an
 * address DTO.
 */
using PrilaDex.Handel.Interfaces.DTO.Contractors;

namespace PrilaDex.Handel.Interfaces.ViewModels.Documents
{
    public interface IContractorDataViewModel
    {
        IContractorAddressDataDTO GetContractorAddressData();
        void SetIncidentalContractor(IContractorAddressDataDTO contractorData);
        bool IsIncidentalContractor { get; set; }
        bool ContractorCanNegotiatePrice { get; set; }
        int? ContractorId { get; set; }
        string ContractorName { get; set; }
        string ContractorShortcut { get; set; }
        string ContractorNip { get; }
        string ContractorStreet { get; }
        string ContractorStreetNumber { get; }
        string ContractorFlatNumber { get; }
        string ContractorPostalCode { get; }
        string ContractorCity { get; }
        string ContractorCountry { get; }

        event ContractorChanged ContractorChanged;
        /// <summary>
        /// Shares the ContractorChanged delegate with the event above, so one handler can serve
        /// both.
        /// </summary>
        event ContractorChanged ContractorDataChanged;
    }
}
