/*
 * Builds a `FakturaV3` invoice structure from a stored sale or purchase document. `FillInvoice`
 * reads the document and its KSeF additional info, then resolves the two parties and applies the
 * contact and address settings to them. It then fills positions, header, annotations, correction,
 * payment, footer, third parties and settlement, and finally the VAT summary. Per-call state lives
 * in instance fields (`documentOwnFields`, `xDokument`, `xDokumentSpKorygowany`), and the COM
 * objects among them are released in a `finally` block. The `IsPositionToOmit` overloads and
 * `IsContractNotCorrectedPosition` decide which positions of a correction document are left out.
 */
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Company.Interfaces.DTO;
using PrilaDex.Company.Interfaces.Services;
using PrilaDex.Handel.ApplicationLayer.Interfaces.DTO;
using PrilaDex.Handel.ApplicationLayer.Interfaces.EArchive;
using PrilaDex.Handel.BusinessLayer.DTO;
using PrilaDex.Handel.BusinessLayer.Services;
using PrilaDex.Handel.Interfaces.DTO;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Services.KSeF;
using Symfonia.PL.Common.eArchive.DTO;
using Symfonia.PL.Common.eArchive.DTO.FA3;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.Handel.ApplicationLayer.Services.EArchive
{
    public partial class EArchiveInvoiceV3Service : IEArchiveInvoiceService
    {
        #region Methods
        /// <summary>
        /// Fills the passed invoice in place, so `invoice` must be a `FakturaV3` instance.
        /// `invoiceBoundType` picks the document class and the COM object type, and decides which
        /// side is seller and which is buyer.
        /// </summary>
        public void FillInvoice(IFakturaDTO invoice, int id, InvoiceBoundEnumType invoiceBoundType)
        {
            try
            {
                TradeBaseDocument document = null;
                OperationResult opResult = null;
                if (invoiceBoundType == InvoiceBoundEnumType.SaleInvoice)
                {
                    document = metadataDTOFactory.Empty<SaleDocument>();
                    opResult = document.Read(id);
                }

                if (invoiceBoundType == InvoiceBoundEnumType.PurchaseInvoice)
                {
                    document = metadataDTOFactory.Empty<PurchaseDocument>();
                    opResult = document.Read(id);
                }

                // When reading fails, the exception text is the id message followed by only the
                // error-severity messages from the read result, one per line.
                if (!document.IsValid())
                {
                    string exceptionMessage = $"Nie udało się odczytać dokumentu o identyfikatorze '{id}'. ";
                    if (opResult.IsError)
                    {
                        exceptionMessage += string.Join(Environment.NewLine, opResult.Messages.Where(x => x.Severity == Common.Metadata.API.DTO.MessageSeverity.Error).Select(x => x.Message));
                    }
                    throw new Exception(exceptionMessage);
                }

                // Read by the same id as the document and later passed to `GetPayment`.
                var ksefAdditionalInfo = metadataDTOFactory.Empty<KsefAdditionalInfo>();
                var opKsefResult = ksefAdditionalInfo.Read(id);

                ksefAdditionalInfo.Update(null, true);

                if (invoiceBoundType == InvoiceBoundEnumType.SaleInvoice)
                {
                    // Own fields and the COM document are stored in instance fields rather than
                    // passed on, so the builder calls below run with this state in place.
                    documentOwnFields = GetDocumentOwnFields(document.Id.Value, invoiceBoundType);
                    xDokument = xFactory.NewObject("BDokumentSp");
                    // The COM object is loaded through a filter string, for example `id=42`.
                    xDokument.Load($@"id={id}");
                }

                if (invoiceBoundType == InvoiceBoundEnumType.PurchaseInvoice)
                {
                    documentOwnFields = GetDocumentOwnFields(document.Id.Value, invoiceBoundType);
                    xDokument = xFactory.NewObject("BDokumentZk");
                    xDokument.Load($@"id={id}");
                }

                FakturaV3 fakturaV3 = invoice as FakturaV3;
                var issueDate = document.IssueDate.Value.GetValueOrDefault();
                var companyData = companyDataService.GetCompanyData(issueDate);
                // The VIES flag is computed once and reused for the parties, the correction and
                // the positions.
                bool contractorIsFromViesUE = IsViesTransaction(document.ContractorId.Value, companyData);
                (bool isPodmiot3, ContractorJSTSellerDTO jstSeller) = GetJstSellerData(document);

                if (invoiceBoundType == InvoiceBoundEnumType.SaleInvoice)
                {
                    fakturaV3.Sprzedawca = GetSellerForSaleDocument(companyData, contractorIsFromViesUE, isPodmiot3, jstSeller);
                    fakturaV3.Nabywca = GetBuyer(document, contractorIsFromViesUE, true);
                }
                else if (invoiceBoundType == InvoiceBoundEnumType.PurchaseInvoice)
                {
                    // For a purchase invoice the roles swap: the contractor is built with
                    // `GetBuyer` and placed as `Sprzedawca`, and the company data is built with
                    // `GetSeller` and placed as `Nabywca`.
                    fakturaV3.Sprzedawca = GetBuyer(document, contractorIsFromViesUE, true);
                    fakturaV3.Nabywca = GetSeller(companyData, contractorIsFromViesUE, false);
                }

                // These settings run before the buyer's country code is read below, so the checks
                // see the parties as adjusted here.
                _ksefContactInformationSettingService.ManageFirstPartyContactInformationBySetting(fakturaV3.Sprzedawca);
                _ksefContactInformationSettingService.ManageSecondPartyContactInformationBySetting(fakturaV3.Nabywca);
                _ksefCorrespondenceAddressService.ManageSecondPartyCorrespondenceAddressBySetting(fakturaV3.Nabywca);

                // The country code is compared after `ToUpper`, so "pl" also counts. A missing
                // buyer, address or code yields false, because null is not equal to "PL".
                var isPolish = fakturaV3.Nabywca?.Adres?.KodKraju?.ToUpper() == "PL";
                var isCountryFromUe = IsCountryFromUe(fakturaV3.Nabywca?.Adres?.KodKraju, document);
                var isViesTransaction = contractorIsFromViesUE;

                // Positions are set before the header, because `GetHeader` receives the partly
                // filled invoice.
                SetPositionsAndOrder(fakturaV3, document, isPolish, isCountryFromUe, isViesTransaction);
                fakturaV3.Naglowek = GetHeader(fakturaV3, document, companyData);
                fakturaV3.Adnotacje = GetAdnotations(document);
                fakturaV3.Korekta = GetCorrectedDocument(document, contractorIsFromViesUE, companyData, isPodmiot3, jstSeller, invoiceBoundType);
                fakturaV3.Platnosc = GetPayment(document, ksefAdditionalInfo);
                fakturaV3.Stopka = GetFooter(companyData, document);
                var (trzeciePodmioty, ksefTrzeciePodmioty) = GetThirdParty(document);
                fakturaV3.TrzeciPodmiot = trzeciePodmioty;
                fakturaV3.Rozliczenie = GetSettlement(document);

                // Runs after `GetThirdParty` and `GetHeader`, since it needs both the third
                // parties and the header.
                SetReceiverNipInAdditionaInfo(ksefTrzeciePodmioty, fakturaV3.Naglowek, document);
                SetTransactionConditions(fakturaV3, document);
                _ksefPositionUniqueNumberSettingService.SetPositionsUniqueNumberBySetting(fakturaV3, GetOrderedPositionsFromDocument, document);

                // A row whose rate string is exactly the bare NP or 0% code (prefix plus code) has
                // no tax category. Such a row stops the export, with a hint that matches the
                // document type.
                if (fakturaV3.Wiersze.Any(x => x.StawkaPodatku == $"{VatRatePrefix}{NpVatRateCode}" || x.StawkaPodatku == $"{VatRatePrefix}{ZeroVatRateCode}"))
                {
                    if (invoiceBoundType == InvoiceBoundEnumType.SaleInvoice)
                    {
                        throw new Exception($"W dokumencie {fakturaV3.Naglowek.Numer} znajdują się pozycje ze stawką VAT NP/0% bez kategorii podatkowej. W celu nadania kategorii wykonaj operację grupową z Kartoteki Sprzedaż - Zmiana kategorii podatkowej dla stawki VAT NP/0%.");
                    }
                    else if (invoiceBoundType == InvoiceBoundEnumType.PurchaseInvoice)
                    {
                        throw new Exception($"W dokumencie {fakturaV3.Naglowek.Numer} znajdują się pozycje ze stawką VAT NP/0% bez kategorii podatkowej. Wybierz kategorię podatkową we właściwościach pozycji w klasycznym oknie dokumentu.");
                    }
                }
                // `Zamowienie` or its rows may be null; comparing with `true` turns that null into
                // false, so no exception is thrown then.
                if (fakturaV3.Zamowienie?.Wiersze?.Any(x => x.StawkaPodatku == $"{VatRatePrefix}{NpVatRateCode}" || x.StawkaPodatku == $"{VatRatePrefix}{ZeroVatRateCode}") == true)
                {
                    throw new Exception($"W dokumencie {fakturaV3.Naglowek.Numer} znajdują się pozycje zamówienia/kontraktu ze stawką VAT NP/0% bez kategorii podatkowej. W celu nadania kategorii wykonaj operację grupową z Kartoteki Sprzedaż - Zmiana kategorii podatkowej dla stawki VAT NP/0%.");
                }

                // The VAT summary is built last, only after the rate checks have passed.
                var positionsNpZeroToVat = GetPositionsNPZeroToVatSummary(document);
                fakturaV3.PodsumowanieVat = GetVatSummary(document, positionsNpZeroToVat);
            }
            finally
            {
                // Runs on success and on exceptions alike. Clearing the field after the final
                // release keeps a later call from using an object already released.
                if (xDokument != null)
                {
                    System.Runtime.InteropServices.Marshal.FinalReleaseComObject(xDokument);
                    xDokument = null;
                }

                // The corrected-document COM object may have been set by the builders during this
                // call; it is released the same way.
                if (xDokumentSpKorygowany != null)
                {
                    System.Runtime.InteropServices.Marshal.FinalReleaseComObject(xDokumentSpKorygowany);
                    xDokumentSpKorygowany = null;
                }
            }
        }

        /// <summary>
        /// Each overload maps its position type to the flag-based overload below. A null position
        /// is always omitted.
        /// </summary>
        private bool IsPositionToOmit(bool isCorrection, TradeBasePositionLight documentPosition, bool isSaleDocument)
        {
            return documentPosition == null
                ? true
                : IsPositionToOmit(isCorrection, documentPosition.Compensation, documentPosition.IsCorrectedPosition, documentPosition.IsNewCorrectPosition, documentPosition.IsCorrectionPosition, isSaleDocument);
        }

        private bool IsPositionToOmit(bool isCorrection, SalePosition documentPosition)
        {
            // Sale positions always pass `isSaleDocument` as true, and their flags are read
            // through `.Value`.
            return documentPosition == null
                ? true
                : IsPositionToOmit(isCorrection, documentPosition.Compensation.Value, documentPosition.IsCorrectedPosition.Value, documentPosition.IsNewCorrectPosition.Value, documentPosition.IsCorrectionPosition.Value, isSaleDocument: true);
        }

        private bool IsPositionToOmit(bool isCorrection, BasePosition documentPosition, bool isSaleDocument)
        {
            return documentPosition == null
                ? true
                : IsPositionToOmit(isCorrection, documentPosition.Compensation.Value, documentPosition.IsCorrectedPosition.Value, documentPosition.IsNewCorrectPosition.Value, documentPosition.IsCorrectionPosition.Value, isSaleDocument);
        }

        /// <summary>
        /// Only correction documents omit positions; for any other document the result is false. On
        /// a purchase correction, compensation 1 counts the position as corrected. Example:
        /// purchase correction, compensation 1, all three flags false: the fix gives true, so the
        /// result is false and the position is kept. The same flags on a sale correction give true,
        /// so the position is omitted.
        /// </summary>
        private bool IsPositionToOmit(bool isCorrection, int documentPositionCompensation, bool documentPositionIsCorrectedPosition, bool documentPositionIsNewCorrectPosition, bool documentPositionIsCorrectionPosition, bool isSaleDocument)
        {
            bool? positionCompensationFix = isSaleDocument == false && isCorrection && documentPositionCompensation == 1
                ? true
                : default(bool?);
            bool isCorrectedPosition = positionCompensationFix ?? documentPositionIsCorrectedPosition;

            return isCorrection && !documentPositionIsNewCorrectPosition && !isCorrectedPosition && !documentPositionIsCorrectionPosition;
        }

        /// <summary>
        /// True only on a correction document for a non-null position with none of the three
        /// correction flags set. Unlike `IsPositionToOmit`, a null position here yields false, and
        /// compensation is not considered.
        /// </summary>
        private bool IsContractNotCorrectedPosition(SalePositionLight documentPosition, bool isCorrection)
        {
            return isCorrection && documentPosition != null
                && !documentPosition.IsCorrectionPosition
                && !documentPosition.IsCorrectedPosition
                && !documentPosition.IsNewCorrectPosition;

        }
        #endregion Methods
    }
}
