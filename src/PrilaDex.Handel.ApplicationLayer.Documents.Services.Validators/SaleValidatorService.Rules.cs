// The checks of SaleValidatorService that its part file calls and does not hold (ValidateJPK_V7,
// ValidateContractorVies, ValidateUser), written from the messages BaseDocumentMessages keeps for them and
// the services the validator is given for them (the JPK_V7 attribute service, company data, contractors).
using System.Linq;
using PrilaDex.Handel.ApplicationLayer.Documents.Consts;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using SaleDocument = PrilaDex.Handel.Interfaces.Metadata.DTO.SaleDocument;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Validators
{
    public partial class SaleValidatorService
    {
        /// <summary>A margin invoice should carry one of the JPK_V7 attributes MR_T or MR_UZ.</summary>
        private void ValidateJPK_V7(SaleDocument doc)
        {
            if (!_mapper.IsMargin(doc.BaseType.Value))
                return;

            var attributes = doc.JPK_V7.Value;
            if (!_jpk_v7ServiceWithGui.ContainsAttribute(attributes, "MR_T") && !_jpk_v7ServiceWithGui.ContainsAttribute(attributes, "MR_UZ"))
            {
                doc.JPK_V7.AddWarning(BaseDocumentMessages.IncorrectJPK_V7AtributesForMarginInvoice);
            }
        }

        /// <summary>
        /// An intra-EU supply (a position marked VatUE) needs the card-index contractor and the company to be
        /// registered in VIES; either missing gives a warning.
        /// </summary>
        private void ValidateContractorVies(SaleDocument doc)
        {
            if (!doc.DocumentPositions.GetItems<SalePositionLight>(SalePositionLight.Props).Any(p => p.VatUE))
                return;

            if (doc.ContractorId.Value.HasValue)
            {
                var contractor = _contractorsRepository.GetContractor(doc.ContractorId.Value.Value);
                if (contractor != null && !contractor.VIES)
                {
                    doc.ContractorId.AddWarning(BaseDocumentMessages.ContractorNotInVies);
                }
            }

            if (_companyDataService.GetCompanyData()?.Vies != true)
            {
                doc.ContractorId.AddWarning(BaseDocumentMessages.CompanyNotInVies);
            }
        }

        /// <summary>
        /// The document is issued by the user who created it (IssuerId and IssuerLogin, set from the logged-on
        /// user when the document is made): a document without its issuer is pointed out.
        /// </summary>
        private void ValidateUser(SaleDocument doc)
        {
            if (doc.IssuerId.Value == 0 && string.IsNullOrEmpty(doc.IssuerLogin.Value))
            {
                doc.IssuerLogin.AddWarning("Nie określono użytkownika wystawiającego dokument.");
            }
        }
    }
}
