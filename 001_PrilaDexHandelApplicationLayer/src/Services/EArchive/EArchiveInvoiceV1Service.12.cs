/*
 * Builds the seller, buyer and footer parts of an e-archive invoice DTO from a sale document, the
 * company data and the contractor records. GetSellerFromCompanyData and GetBuyerFromSaleDocument
 * each call IsViesTransaction, which decides whether a tax-ID prefix is added. The VAT helpers
 * share the vatRates field: whichever runs first loads every rate from the repository once, and
 * later calls reuse that list. The companyData field and the repositories must be set before any
 * of these methods run.
 */
using PrilaDex.Company.Interfaces.DTO;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.Enums;
using PrilaDex.Handel.Interfaces.Repositories.Departments;
using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;
using PrilaDex.Subjects.Interfaces.Contractors.Repositories;
using System;
using System.Collections.Generic;
using System.Linq;
using Symfonia.PL.Common.eArchive.API.Tools;
using dto = Symfonia.PL.Common.eArchive.DTO;
using PrilaDex.Handel.Core.Interfaces.Repositories.Contractors;
using PrilaDex.Handel.Core.Interfaces.Repositories.Products;
using PrilaDex.Handel.Core.Interfaces.Services.Documents;
using dbo = PrilaDex.Handel.Interfaces.DBO;

namespace PrilaDex.Handel.ApplicationLayer.Services.EArchive
{
    public partial class EArchiveInvoiceV1Service : PrilaDex.Handel.ApplicationLayer.Interfaces.EArchive.IEArchiveInvoiceService
    {
        #region Private Fields



        #endregion Private Fields

        #region Private Methods

        /// <summary>
        /// Adds contact and personal data from the contractor record to a buyer built elsewhere. If
        /// no contractor is found, the email, phone, PESEL and name fields are set to null,
        /// replacing any earlier values.
        /// </summary>
        private void AssignContractorInformation(dto.Podmiot nabywca, dbo.Documents.SaleDocumentDBO saledocument)
        {
            if (saledocument.ContractorId == null)
                return;

            // The null-conditional on the repository yields a null contractor when the repository
            // is missing. The assignments below then write nulls instead of throwing.
            var contractor = contractorsRepository?.GetContractor(saledocument.ContractorId.Value);
            nabywca.Email = contractor?.Contact?.Email;
            nabywca.Telefon = contractor?.Contact?.Telephone1;

            // Creates the identification block only when it is missing, so a NIP or full name set
            // earlier is kept.
            if (nabywca.DaneIdentyfikacyjne == null)
                nabywca.DaneIdentyfikacyjne = new dto.Podmiot.TDaneIdentyfikacyjne();

            nabywca.DaneIdentyfikacyjne.Pesel = contractor?.PESEL;
            nabywca.DaneIdentyfikacyjne.ImiePierwsze = contractor?.FirstName;
            nabywca.DaneIdentyfikacyjne.Nazwisko = contractor?.Surname;
        }

        /// <summary>
        /// Replaces invoice.Sprzedawca with a seller built from companyData and writes a new
        /// footer. Both steps overwrite what the invoice held before.
        /// </summary>
        private void AssignCompanyDataToSprzedawca(dto.Faktura invoice, dbo.Documents.SaleDocumentDBO saledocument)
        {
            var viesTransaction = IsViesTransaction(saledocument?.Contractor?.Id, companyData);
            invoice.Sprzedawca = GetSellerFromCompanyData(companyData, viesTransaction);

            // The BDO number goes into the footer only when the work parameter allows printing it;
            // otherwise the footer gets an empty string.
            invoice.Stopka = new dto.Stopka
            {
                PelnaNazwa = companyData.Name,
                BDO = workParametersRepository.CanPrintBDORegistrationNumber() ? companyData.Bdo : string.Empty,
                KRS = companyData.Krs,
                REGON = companyData.Regon,
            };
        }

        /// <summary>
        /// Collects the codes of documents related through the DK table. Only documents with type
        /// id 33 and Buffer equal to 0 are kept. A null result from the service gives an empty
        /// list.
        /// </summary>
        private List<string> GetInventoryDocuments(int documentId)
        {
            var inventoryDocuments = new List<string>();

            var inventorys = relatedDocumentsService.GetRelatedDocumentsForDocument(documentId, Tables.DK);

            if (inventorys != null)
            {
                foreach (var inventory in inventorys)
                {
                    if (inventory.DocumentTypeId == 33 && inventory.Buffer == 0)
                    {
                        inventoryDocuments.Add(inventory.DocumentCode);
                    }
                }
            }
            return inventoryDocuments;
        }

        /// <summary>
        /// Builds the buyer from the address snapshot stored on the sale document. The postal
        /// address comes from that snapshot, and the correspondence address comes from the current
        /// contractor record.
        /// </summary>
        private dto.Podmiot GetBuyerFromSaleDocument(dbo.Documents.SaleDocumentDBO saledocument)
        {
            var viesTransaction = IsViesTransaction(saledocument.Contractor.Id, companyData);

            var podmiot = new dto.Podmiot
            {
                PrefixPodatnika = viesTransaction ? KsefContractFormater.GetPrefixFromNIP(saledocument.ContractorAddress?.Nip) : null,
                NrKlienta = saledocument.Contractor?.Code,
            };

            // FormatNIP receives the country code here, while the seller path passes the VIES
            // prefix in the same argument position.
            podmiot.DaneIdentyfikacyjne = new dto.Podmiot.TDaneIdentyfikacyjne
            {
                NIP = KsefContractFormater.FormatNIP(saledocument.ContractorAddress?.Nip, saledocument.ContractorAddress?.CountryCode),
                PelnaNazwa = saledocument.ContractorAddress?.ContractorName
            };

            // The null-conditional operators inside this block repeat the check above, so every
            // field here comes from one non-null address.
            if (saledocument.ContractorAddress != null)
            {
                podmiot.Adres = new dto.Adres
                {
                    KodKraju = saledocument.ContractorAddress?.CountryCode,
                    Ulica = saledocument.ContractorAddress?.Street,
                    NrDomu = saledocument.ContractorAddress?.HouseNumber,
                    NrLokalu = saledocument.ContractorAddress?.FlatNumber,
                    KodPocztowy = saledocument.ContractorAddress?.PostalCode,
                    Miejscowosc = saledocument.ContractorAddress?.City,
                };
            }

            if (saledocument.Contractor?.Id > 0)
            {
                var contractor = contractorsRepository.GetContractor(saledocument.Contractor.Id);
                if (contractor != null)
                {
                    var corespondenceAddress = contractor.Addresses.FirstOrDefault(x => x.Name.ToLower() == "adres korespondencyjny");
                    // The correspondence address is used only when at least one of its fields has
                    // non-whitespace text. For example, an address with only its name filled in
                    // and every other field empty is skipped, and AdresKoresp stays null.
                    if (corespondenceAddress != null && !string.IsNullOrWhiteSpace(corespondenceAddress.ApartmentNo + corespondenceAddress.HouseNo + corespondenceAddress.Place + corespondenceAddress.PostalCode + corespondenceAddress.PostOffice + corespondenceAddress.Province + corespondenceAddress.Street))
                    {
                        podmiot.AdresKoresp = new dto.Adres
                        {
                            KodKraju = corespondenceAddress.Country,
                            Wojewodztwo = corespondenceAddress.Province,
                            Ulica = corespondenceAddress.Street,
                            NrDomu = corespondenceAddress.HouseNo,
                            NrLokalu = corespondenceAddress.ApartmentNo,
                            KodPocztowy = corespondenceAddress.PostalCode,
                            Miejscowosc = corespondenceAddress.Place,
                        };
                    }
                }
            }
            return podmiot;
        }

        /// <summary>
        /// Builds the seller from company data. The country code comes from a lookup of the
        /// company's country name; if the country is not found, KodKraju is null.
        /// </summary>
        private dto.Podmiot GetSellerFromCompanyData(CompanyData companyData, bool viesTransaction)
        {
            var podmiot = new dto.Podmiot
            {
                PrefixPodatnika = viesTransaction ? KsefContractFormater.GetPrefixFromNIP(companyData.NipUE) : null,
                Email = companyData.TeleITContact?.Email,
                Telefon = companyData.TeleITContact?.Telephone1,
            };

            podmiot.DaneIdentyfikacyjne = new dto.Podmiot.TDaneIdentyfikacyjne
            {
                NIP = KsefContractFormater.FormatNIP(companyData.Nip, podmiot.PrefixPodatnika),
                Pesel = companyData.Pesel,
                ImiePierwsze = companyData.CompanyPersonKind == PrilaDex.Company.Interfaces.DTO.CompanyPersonKind.Person ? companyData.PersonFirstName : "",
                Nazwisko = companyData.CompanyPersonKind == PrilaDex.Company.Interfaces.DTO.CompanyPersonKind.Person ? companyData.PersonSurname : "",
                PelnaNazwa = companyData.Name,
            };

            if (companyData.Address != null)
            {
                var country = countryRepository.GetByName(companyData.Address.Country);

                podmiot.Adres = new dto.Adres
                {
                    KodKraju = country?.Shortcut,
                    Ulica = companyData.Address.Street,
                    NrDomu = companyData.Address.HouseNo,
                    NrLokalu = companyData.Address.ApartmentNo,
                    Miejscowosc = companyData.Address.City,
                    KodPocztowy = companyData.Address.PostCode,
                    Wojewodztwo = companyData.Address.Province,
                    Powiat = companyData.Address.District,
                    Gmina = companyData.Address.Commune,
                    Poczta = companyData.Address.PostOffice
                };
            }

            return podmiot;
        }

        /// <summary>
        /// Returns true only when both the contractor and the company are marked for VIES. A null
        /// buyer id returns false without reading the repository.
        /// </summary>
        private bool IsViesTransaction(int? buyerId, CompanyData companyData)
        {
            if (buyerId == null)
                return false;

            var contractor = contractorsRepository.GetContractor((int)buyerId);
            return contractor.VIES && companyData.Vies;
        }

        /// <summary>
        /// Prefers the city of the document's department and falls back to the company address city
        /// when there is no department or its city is null or empty.
        /// </summary>
        private string GetIssueCity(PrilaDex.Handel.Interfaces.DBO.Documents.SaleDocumentDBO saleDocument)
        {
            var issueCity = "";

            if (saleDocument.DepartmentId.HasValue)
                issueCity = departmentRepository.GetById((int)saleDocument.DepartmentId).DepartmentCity;

            if (string.IsNullOrEmpty(issueCity))
                issueCity = companyData.Address.City;

            return issueCity;
        }

        /// <summary>
        /// Returns the first cached rate of the given type, or null when no rate has that type.
        /// </summary>
        private VatRate GetBySubTyp(VatRateType vatRateType)
        {
            if (vatRates == null)
                vatRates = vatRatesRepository.GetAll();

            return vatRates.Where(x => x.Type == vatRateType).FirstOrDefault();
        }

        private string GetVatRateNameById(int id)
        {
            if (vatRates == null)
                vatRates = vatRatesRepository.GetAll();

            var vatRate = vatRates.Where(x => x.Id == id).FirstOrDefault();
            if (vatRate == null)
            {
                return "";
            }

            // Strips spaces and percent signs so the name can be read as a number, for example "
            // 23% " becomes "23".
            var vatRateName = vatRate.Name.ToString().Trim().Replace("%", "");
            return vatRateName;
        }

        private int GetVatRateIdByType(VatRateType type)
        {
            if (vatRates == null)
                vatRates = vatRatesRepository.GetAll();

            // When no rate has the type, the method returns 0, which means "not found" to callers.
            var vatRate = vatRates.Where(x => x.Type == type).FirstOrDefault();
            if (vatRate == null)
            {
                return 0;
            }

            return vatRate.Id;
        }

        /// <summary>
        /// Reads the JPK_OSS own field as a bool. "True" or "false" in any letter case parse
        /// normally; null or any other text gives false, because TryParse leaves result false when
        /// it fails.
        /// </summary>
        private bool GetOssProcedureDocumentOwnFieldValue()
        {
            var value = GetDocumentOwnFieldValue("JPK_OSS");
            var convertToBool = bool.TryParse(value?.ToString(), out bool result);

            return result;
        }

        /// <summary>
        /// Turns a VAT rate name into a number: a rate named "23%" gives 23, and an unknown id
        /// gives "" and so 0. The TryParse overload used here reads the text with the current
        /// culture's number format.
        /// </summary>
        private decimal SetOssRate(int vatRateId)
        {
            var convertOssRate = decimal.TryParse(GetVatRateNameById(vatRateId), out decimal ossRate);

            return ossRate;
        }

        private string GetOssVatName()
        {
            return "OSS";
        }

        #endregion Private Methods
    }
}
