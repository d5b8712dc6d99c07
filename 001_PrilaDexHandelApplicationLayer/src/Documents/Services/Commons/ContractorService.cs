/*
 * Applies contractor changes to documents and serves contractor lookups for address and
 * bank-account data. ChangeContractor clears or sets the contractor, then either merges buffered
 * data or tells the user about the address. For sale documents with positions it can also
 * recalculate percent discounts from the new contractor's discount. The other methods read
 * repositories, or open the contractor's bank accounts through the navigator.
 */
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Repositories.Contractors;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Subjects.Interfaces.Contractors.Repositories;
using PrilaDex.Handel.Interfaces.HmfInterop;
using System;
using System.Linq;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
    public class ContractorService : IContractorService
    {
        private readonly IContractorsRepository contractorsRepository;
        private readonly IBufferDataServiceWithGui bufferDataService;
        private readonly IShowMessage showMessage;
        private readonly ISalePositionCalculationService salePositionCalculationService;
        private readonly IContractorAddressInfoWithGui contractorAddressInfo;
        private readonly IContractorBankAccountRepository contractorBankAccountRepository;
        private readonly IHmfNavigator hmfNavigator;

        public ContractorService(
            IContractorsRepository contractorsRepository,
            IBufferDataServiceWithGui bufferDataService,
            IShowMessage showMessage,
            ISalePositionCalculationService salePositionCalculationService,
            IContractorAddressInfoWithGui contractorAddressInfo,
            IContractorBankAccountRepository contractorBankAccountRepository,
            IHmfNavigator hmfNavigator)
        {
            this.contractorsRepository = contractorsRepository;
            this.bufferDataService = bufferDataService;
            this.showMessage = showMessage;
            this.salePositionCalculationService = salePositionCalculationService;
            this.contractorAddressInfo = contractorAddressInfo;
            this.contractorBankAccountRepository = contractorBankAccountRepository;
            this.hmfNavigator = hmfNavigator;
        }

        public void ChangeContractor(ChangeContractorParams changeParams)
        {
            // A null or zero id means the contractor was removed; the old id is passed so the
            // document can clear what belongs to it.
            if (changeParams.NewContractorId == 0 || changeParams.NewContractorId == null)
            {
                changeParams.Document.ClearContractor(changeParams.OldContractorId);
                return;
            }

            var contractor = this.contractorsRepository.GetContractor(changeParams.NewContractorId.Value);
            // An unknown id throws ArgumentException instead of leaving the document without a
            // contractor.
            changeParams.Document.SetContractor(contractor ?? throw new ArgumentException($"Brak kontrahenta z id {changeParams.NewContractorId}"), changeParams.OldContractorId);

            // The address notice is shown only when buffered data was not included.
            if (this.bufferDataService.IncludeBufferData(changeParams.Document, changeParams.OperationArgs) == false)
            {
                this.contractorAddressInfo.InformIfNeeded(changeParams.Document);
            }

            // Discount recalculation applies only to sale documents that are not advance invoices
            // and have at least one position.
            if (changeParams.Document is not SaleBaseDocument doc || doc.IsAdvanceInvoice() || doc.DocumentPositions.Count <= 0)
            {
                return;
            }

            // Documents of base type 40 that have a related receipt keep their discounts.
            if (doc.BaseType.Value == 40 && doc.GetRelatedReceipt() != null)
            {
                return;
            }

            var result = this.showMessage.ShowQuestion("Czy przeliczyć rabaty dla wszystkich pozycji na podstawie warunków sprzedaży nowego kontrahenta ?", null);

            // Only an explicit Yes recalculates: the new contractor's discount is applied to all
            // positions as a percent discount, and a null FieldPath is passed as an empty string.
            if (result == MessageResult.Yes)
            {
                var discount = this.salePositionCalculationService.GetContractorDiscount(contractor.Id);
                var fieldPath = changeParams.FieldPath ?? string.Empty;
                this.salePositionCalculationService.ExecutePositionsRecalculate(new PositionsRecalculateRequest
                {
                    FieldPath = fieldPath,
                    Document = doc,
                    Calculation = Handel.BusinessLayer.Enums.RecalculateVariant.PercentDiscount,
                    NewDiscount = discount,
                });
            }
        }

        public void SetContractorAddressData(InventoryDocument doc)
        {
            var contractorId = doc.ContractorId.Value;
            
            // Documents without a contractor are left unchanged.
            if (contractorId is null)
            {
                return;
            }

            var contractor = this.contractorsRepository.GetContractor(contractorId.Value);

            // The address is matched by name against the document's AddressName; with no match,
            // the document's address stays as it was.
            var address = contractor.Addresses.FirstOrDefault(a => a.Name == doc.AddressName.Value);

            if (address is not null)
            {
                doc.ContractorData.Address.CopyFrom(address);
            }
        }

        public int GetBankAccountId(int contractorId)
        {
            // -1 is returned unchanged, so callers get -1 both for this input and when no default
            // account exists.
            if (contractorId == -1)
            {
                return contractorId;
            }

            var bankAccount = this.contractorBankAccountRepository
                .GetBankAccounts(contractorId)
                .FirstOrDefault(a => a.IsDefault);

            // The first account marked IsDefault wins; when there is none, the result is -1.
            return bankAccount?.Id ?? -1;
        }

        public void DisplayContractorBankAccounts(int contractorId)
        {
            // Zero means no contractor, so no view is opened.
            if (contractorId == 0)
            {
                return;
            }

            this.hmfNavigator.DisplayContractorBankAccounts(contractorId);
        }
    }
}
