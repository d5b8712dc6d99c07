/*
 * Builds the buyer entity and the header of an FA3 invoice from a trade document, and supplies
 * helpers that add extra description entries to that header. The buyer is assembled from the
 * document's contractor snapshot, the stored contractor record, a GLN/EORI lookup and any other
 * parties saved for the document. The header copies dates, currency and amounts. It then fills
 * DodatkowyOpis in a fixed order: the document description first, which replaces the list, then
 * entries that append to it. Several steps first check a setting from
 * _ksefAdditionalSettingsRepository and do nothing when it is missing or switched off.
 */
using PrilaDex.Company.Interfaces.DTO;
using PrilaDex.Handel.ApplicationLayer.Interfaces.EArchive;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.DTO;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.Interfaces.Services.Contractors;
using PrilaDex.Subjects.Interfaces.Contractors.DTO;
using Symfonia.PL.Common.eArchive.API.Tools;
using Symfonia.PL.Common.eArchive.DTO;
using Symfonia.PL.Common.eArchive.DTO.FA3;
using System;
using System.Collections.Generic;
using System.Linq;
using FA3 = Symfonia.PL.Common.eArchive.DTO.FA3;
using SaleDocument = PrilaDex.Handel.Interfaces.Metadata.DTO.SaleDocument;
using Contractor = PrilaDex.Subjects.Interfaces.Contractors.DTO.Contractor;
using Address = PrilaDex.Subjects.Interfaces.Contractors.DTO.Address;

namespace PrilaDex.Handel.ApplicationLayer.Services.EArchive
{
    public partial class EArchiveInvoiceV3Service : IEArchiveInvoiceService
    {
        /// <summary>
        /// The stored contractor is loaded only when the document has a buyer id. Name, NIP and the
        /// main address come from the document's own contractor snapshot. The stored record
        /// supplies the client number, the correspondence address and contacts.
        /// </summary>
        private FA3.PodmiotV3 GetBuyer(TradeBaseDocument tradeBaseDocument, bool viesTransaction, bool isGlnEoriFromCustomFields)
        {
            int? buyerId = GetActualBuyerId(tradeBaseDocument);
            // With no buyer id the contractor stays null, so every later use of it is guarded with
            // a null check or the ?. operator.
            Contractor contractor = buyerId.HasValue ? contractorsRepository.GetContractor(buyerId.Value) : null;
            DocumentContractorData documentContractorData = GetActualBuyerData(tradeBaseDocument);

            // Pobranie GLN i EORI
            var glnEori = _contractorGlnEoriService.GetGlnEoriForContractor(buyerId, isGlnEoriFromCustomFields);
            // GLN goes only into the main address below. EORI goes straight onto the buyer.
            var gln = glnEori.Gln;
            var eori = glnEori.Eori;

            // The taxpayer prefix is derived from the document NIP only for VIES transactions. A
            // null NIP is passed as an empty string.
            PodmiotV3 payment = new PodmiotV3
            {
                PrefixPodatnika = viesTransaction ? KsefContractFormater.GetPrefixFromNIP(documentContractorData.NIP.Value ?? string.Empty) : null,
                NrKlienta = GetClientNumber(contractor),
                NrEORI = eori
            };

            // The tuple unpacks the buyer's identification variants in one call, so NIP, EU code,
            // EU VAT number, country and other id stay consistent with each other.
            var (nip, kodUe, nrVatUe, kodKraju, nrId) = GetNipKodUeNrVatUeKrajIdInnyNrId(documentContractorData, buyerId);

            payment.DaneIdentyfikacyjne = new PodmiotV3.TDaneIdentyfikacyjneV3
            {
                NIP = nip,
                PelnaNazwa = documentContractorData.Name.Value,
                KodUe = kodUe,
                NrVatUe = nrVatUe,
                KodKraju = kodKraju,
                NrId = nrId
            };

            // A prefix is only meaningful with a number to qualify. When neither NIP nor EU VAT
            // number was produced, any VIES prefix set above is cleared.
            if (
                string.IsNullOrEmpty(payment.DaneIdentyfikacyjne.NIP)
                && string.IsNullOrEmpty(payment.DaneIdentyfikacyjne.NrVatUe)
            )
            {
                payment.PrefixPodatnika = null;
            }

            // Without an address in the snapshot the main address and its GLN are omitted
            // entirely.
            if (documentContractorData.Address != null)
            {
                payment.Adres = new AdresV3
                {
                    KodKraju = documentContractorData.Address?.Country.Value,
                    AdresL1 = documentContractorData.Address.GetFullAddress(),
                    GLN = gln
                };
            }

            // The address Name is lowercased before it is compared with
            // ContractorCorrespondenceAddressCode. Only the first match is used.
            Address address = contractor != null ? contractor.Addresses.FirstOrDefault(x => x.Name.ToLower() == ContractorCorrespondenceAddressCode) : null;

            // Concatenating the parts and testing for whitespace skips addresses whose every
            // textual part is blank. Country is not part of the test, so an address holding only a
            // country code produces no correspondence address.
            if (
                address != null
                && !string.IsNullOrWhiteSpace(
                    address.ApartmentNo
                    + address.HouseNo
                    + address.Place
                    + address.PostalCode
                    + address.PostOffice
                    + address.Province
                    + address.Street
                )
            )
            {
                payment.AdresKoresp = new AdresV3
                {
                    KodKraju = address.Country,
                    AdresL1 = GetFullAddress(address.Street, address.HouseNo, address.ApartmentNo, address.PostalCode, address.Place),
                };
            }

            // One contact entry is emitted, and only when the email or the first telephone is
            // non-blank. A contact with both blank adds nothing.
            if (contractor?.Contact != null)
            {
                if (
                    !string.IsNullOrWhiteSpace(contractor.Contact.Email)
                    || !string.IsNullOrWhiteSpace(contractor.Contact.Telephone1)
                )
                {
                    payment.DaneKontaktowe = new List<PodmiotV3.TDaneKontaktoweV3>
                    {
                        new PodmiotV3.TDaneKontaktoweV3
                        {
                            Email = contractor.Contact.Email,
                            Telefon = contractor.Contact.Telephone1
                        }
                    };
                }
            }

            // Domyślnie nie ma być wysyłany
            payment.JST = false;
            // Both flags start as false, so they are sent as false unless the other-party check
            // below finds a matching role.
            payment.GV = false;

            // Other parties are looked up only for sale documents. Every other document type keeps
            // both flags false.
            if (tradeBaseDocument is SaleDocument)
            {
                // The document Id is read with .Value, so a sale document reaching this point is
                // expected to have been saved.
                List<KsefOtherPartyDto> otherParties = _ksefOtherPartyRepository.GetOtherPartiesByDocumentId(tradeBaseDocument.Id.Value);

                // Any one other party with the JST role is enough to set the flag. The same holds
                // for the GV role below.
                if (otherParties.Any(x => x.Role == KsefOtherPartyRole.JST))
                    payment.JST = true;

                if (otherParties.Any(x => x.Role == KsefOtherPartyRole.GV))
                    payment.GV = true;
            }

            return payment;
        }

        /// <summary>
        /// Resolves the buyer id, decides the VIES case from it and the company data, then
        /// delegates to the overload above, which resolves the buyer id again.
        /// </summary>
        private FA3.PodmiotV3 GetBuyer(TradeBaseDocument tradeBaseDocument, CompanyData companyData, bool isGlnEoriFromCustomFields)
        {
            int? buyerId = GetActualBuyerId(tradeBaseDocument);
            bool viesTransaction = IsViesTransaction(buyerId, companyData);

            return GetBuyer(tradeBaseDocument, viesTransaction, isGlnEoriFromCustomFields);
        }

        /// <summary>
        /// The header reads invoice.Wiersze for custom fields and discount rows, so the invoice
        /// rows must be filled before this method runs.
        /// </summary>
        private FA3.NaglowekV3 GetHeader(FA3.FakturaV3 invoice, TradeBaseDocument tradeBaseDocument, CompanyData companyData)
        {
            SaleDocument saleDocument = tradeBaseDocument as SaleDocument;

            FA3.NaglowekV3 hV3 = new FA3.NaglowekV3
            {
                RodzajFaktury = GetInvoiceType(tradeBaseDocument.BaseType.Value, saleDocument != null && saleDocument.IsSettlementAdvances.Value, tradeBaseDocument.IsCorrection.Value)
            };

            // A missing issue date becomes DateTime.MinValue.Date rather than null.
            hV3.DataWystawienia = tradeBaseDocument.IssueDate.Value ?? DateTime.MinValue.Date;
            hV3.DataDostawy = tradeBaseDocument.OperationDate.Value;
            // An empty or null currency falls back to PolishCurrencyCode.
            hV3.KodWaluty = string.IsNullOrEmpty(tradeBaseDocument.Currency.Value) ? PolishCurrencyCode : tradeBaseDocument.Currency.Value;
            hV3.MiejsceWystaw = GetIssueCity(tradeBaseDocument, companyData);
            hV3.Numer = tradeBaseDocument.DocumentNumber.Value;
            hV3.WZ = GetInventoryDocuments(tradeBaseDocument);
            hV3.KwotaBrutto = tradeBaseDocument.ValueGross.Value;
            // FP and TP are true when the JPK_V7 marker string contains the given code. A null
            // marker string is treated as empty.
            hV3.FP = HasJPKDocumentMarker("FP", tradeBaseDocument.JPK_V7.Value ?? string.Empty);
            hV3.TP = HasJPKDocumentMarker("TP", tradeBaseDocument.JPK_V7.Value ?? string.Empty);
            // The invoice period starts as a single day equal to the issue date. It survives only
            // when a separate delivery date exists.
            hV3.OkresFaktury = new ZakresDatV3
            {
                DataDo = tradeBaseDocument.IssueDate.Value,
                DataOd = tradeBaseDocument.IssueDate.Value
            };
            hV3.FakturaZaliczkowa = GetAdvanceInvoices(saleDocument);

            // A delivery date that is missing or equal to the issue date adds nothing. In that
            // case both the delivery date and the period are dropped. Example: issue date and
            // operation date on the same day leave both fields null.
            if (!hV3.DataDostawy.HasValue || hV3.DataDostawy == hV3.DataWystawienia)
            {
                hV3.OkresFaktury = null;
                hV3.DataDostawy = null;
            }

            //Dodatkowe opisy
            SetDocumentDescription(hV3, tradeBaseDocument);
            // SetDocumentDescription on the previous line assigns DodatkowyOpis rather than
            // appending to it. It must therefore stay ahead of the steps below, which add to the
            // list.
            SetPositionsDeliveries(hV3, tradeBaseDocument);
            var ownFieldsFromDocumentAndCustomer = GetOwnFieldsWithValuesFromDocument(invoice.Wiersze, saleDocument);
            if (ownFieldsFromDocumentAndCustomer != null && ownFieldsFromDocumentAndCustomer.Any())
            {
                // Custom-field entries are appended when earlier steps left entries. Otherwise the
                // returned list itself becomes DodatkowyOpis.
                if (hV3.DodatkowyOpis != null && hV3.DodatkowyOpis.Any())
                {
                    hV3.DodatkowyOpis.AddRange(ownFieldsFromDocumentAndCustomer);
                }
                else
                {
                    hV3.DodatkowyOpis = ownFieldsFromDocumentAndCustomer;
                }
            }

            // Dodanie informacji o procentowym rabacie do formatek niestandardowych
            SetPercentDiscountInfo(hV3, invoice.Wiersze, saleDocument);

            //Kursy walut
            if (!string.IsNullOrEmpty(tradeBaseDocument.Currency.Value))
            {
                // The advance exchange rate is set only for documents in a foreign currency that
                // are bonus corrections or of type ZAL or KOR_ZAL. ExchangeRate is unwrapped with
                // .Value, so these documents must carry a rate.
                if (tradeBaseDocument.IsBonusCorrection.Value ||
                    hV3.RodzajFaktury == RodzajFaktury.ZAL.ToString() ||
                    hV3.RodzajFaktury == RodzajFaktury.KOR_ZAL.ToString())
                {
                    hV3.KursWalutyZaliczka = NormalizeScale(tradeBaseDocument.ExchangeRate.Value.Value, 2, 4);
                }
            }

            return hV3;
        }

        /// <summary>
        /// Dodaje informacje o procentowym rabacie do formatek niestandardowych 
        /// każdej pozycji dokumentu gdy rabat pozycji jest inny niż rabat poprzedniego korygowanego dokumentu
        /// </summary>
        /// <param name="header">Struktura KSEF, do której dodane zostaną formatki niestandardowe.</param>
        /// <param name="rows">Wiersze faktury, z zawartym unikalnym numerem (Guidem) odwołującym się do ordinal number dokumentu.</param>
        /// <param name="saleDocument">Dokument sprzedaży, na podstawie którego sprawdzane są pozycje dokumentu w celu dodania informacji o procentowym rabacie.</param>
        private void SetPercentDiscountInfo(FA3.NaglowekV3 header, List<FA3.WierszV3> rows, SaleBaseDocument saleDocument)
        {
            // A missing setting or a selector of 0 turns the whole feature off. The setting's bool
            // value then decides whether zero and negative discounts are sent too.
            var percentDiscountInfoSetting = _ksefAdditionalSettingsRepository.GetBySettingType(KsefAdditionalSettingsEnum.SendPercentDiscountsInCorrections);
            // Jeżeli nie ma ustawienia to znaczy, że nie wysyłamy rabatu i nie działamy dalej
            if ((percentDiscountInfoSetting?.SettingSelector ?? 0) == 0)
            {
                return;
            }
            var sendZeroAndNegativeSetting = percentDiscountInfoSetting?.SettingBoolUserValue ?? false;


            var percentDiscountInfo = GetPercentDiscountInfo(rows, saleDocument, sendZeroAndNegativeSetting);
            // Entries are appended after any existing ones, and the list is created first when no
            // earlier step made it.
            if (percentDiscountInfo != null && percentDiscountInfo.Any())
            {
                if (header.DodatkowyOpis == null)
                {
                    header.DodatkowyOpis = new List<DodatkowyOpisPolaV3>();
                }
                header.DodatkowyOpis.AddRange(percentDiscountInfo);
            }
        }

        /// <summary>
        /// Returns null both for a null position and for a position without a discount, so callers
        /// cannot tell these cases apart.
        /// </summary>
        private decimal? GetDiscountValue(SalePositionLight pos)
        {
            return pos?.Discount != null
                ? pos.Discount.Value
                : (decimal?)null;
        }

        /// <summary>
        /// Decides whether a position's percent discount should be reported and returns that
        /// discount. Reporting happens when the position is new in a correction, or when no
        /// corrected counterpart with an equal discount is found.
        /// </summary>
        private (bool ShouldSend, decimal? DiscountValue) ShouldSendDiscount(
            SalePositionLight pos,
            IList<SalePositionLight> positions,
            bool isCorrection)
        {
            // Missing input means nothing is sent.
            if (pos == null || positions == null)
            {
                return (ShouldSend: false, DiscountValue: null);
            }
            // Obsługiwane jest pozycja dodana NOWA po wystawieniu dokumentu
            if (pos.IsNewCorrectPosition)
            {
                // A position added in the correction has no counterpart, so its discount is always
                // sent, even when it is null.
                return (ShouldSend: true, GetDiscountValue(pos));
            }
            // The counterpart is searched for only in corrections. It must be a Compensation == 1
            // position of the same corrected document that matches by corrected position id or by
            // ordinal number. Outside corrections nothing matches, so the discount is always sent.
            SalePositionLight correctedPosition = positions
                .Where(x =>
                        isCorrection
                        && x.Compensation == 1
                        && x.CorrectedDocumentId == pos.CorrectedDocumentId
                        && (x.CorrectedPositionId == pos.CorrectedPositionId
                            || (x.CorrectedPositionId != pos.CorrectedPositionId
                                && x.OrdinalNumber == pos.OrdinalNumber)))
                .FirstOrDefault();
            var correctedDiscountValue = GetDiscountValue(correctedPosition);
            var positionDiscountValue = GetDiscountValue(pos);
            // Example: counterpart 5 and position 5 means not sent. Counterpart 3 and position 5
            // means sent with 5. No counterpart, or either value null, means sent with the
            // position's value.
            return correctedDiscountValue.HasValue && positionDiscountValue.HasValue && correctedDiscountValue.Value == positionDiscountValue.Value
                ? (ShouldSend: false, DiscountValue: positionDiscountValue)
                : (ShouldSend: true, DiscountValue: positionDiscountValue);
        }

        /// <summary>
        /// Pobiera Numer porządkowy pozycji faktury na podstawie unikalnego numeru (Guid).
        /// </summary>
        /// <param name="guid">Guid (KSEF Unikalny numer wiersza)</param>
        /// <param name="rows">Lista wierszy faktury.</param>
        private string GetOridinalNumberFromInvoicePosition(Guid guid, List<FA3.WierszV3> rows)
        {
            // Rows are matched by comparing UnikalnyNumer with the Guid text, ignoring case. With
            // no match the ordinal number is null and the entry carries no row number.
            var matchedRow = rows.FirstOrDefault(x => x.UnikalnyNumer.Equals(guid.ToString(), StringComparison.OrdinalIgnoreCase));
            return matchedRow?.Lp?.ToString();
        }

        /// <summary>
        /// Pobiera Formatki niestandardowe z informacją o procentowym rabacie
        /// </summary>
        /// <param name="rows">Informacje o wierszach dokumentu.</param>
        /// <param name="saleDocument">Informacje o dokumencie odniesienia wykorzystanym przy sprawdzeniu pozycji dokumentu.</param>
        /// <param name="sendNegativeAndZeroDiscount">czy wysyłamy informacje o procentowym rabacie, gdy jest on ujemny lub równy zero.</param>
        /// <returns>Formatka z informacją o ujemnym lub niezerowym rabacie.</returns>
        private List<DodatkowyOpisPolaV3> GetPercentDiscountInfo(List<FA3.WierszV3> rows, SaleBaseDocument saleDocument, bool sendNegativeAndZeroDiscount)
        {
            // Always returns a list, never null. A null document yields an empty list.
            List<DodatkowyOpisPolaV3> percentDiscountInfos = new List<DodatkowyOpisPolaV3>();

            if (saleDocument == null)
            {
                return percentDiscountInfos;
            }

            bool isCorrection = saleDocument.IsCorrection.Value;

            // The search in ShouldSendDiscount scans this same position list, so counterparts are
            // found among all positions, including those skipped below.
            IList<SalePositionLight> positions = saleDocument.DocumentPositions
                .GetItems<SalePositionLight>(SalePositionLight.Props);

            foreach (var position in positions)
            {
                // Set components, positions marked to omit and the corrected (before) positions
                // are skipped. Only one entry is produced per reportable position.
                if (
                    !position.IsElementOfSet
                    && !IsPositionToOmit(isCorrection, position, true)
                    && !position.IsCorrectedPosition
                )
                {
                    var (ShouldSend, DiscountValue) = ShouldSendDiscount(position, positions, isCorrection);

                    if (ShouldSend)
                    {
                        // A missing discount is treated as 0. It is then reported only when the
                        // setting allows zero and negative values.
                        var percentDiscount = DiscountValue.HasValue ? DiscountValue.Value : 0;
                        if (sendNegativeAndZeroDiscount || percentDiscount > 0)
                        {
                            // Invariant culture with "0.##" gives a dot separator and at most two
                            // decimals. For example, 12.50 becomes "12.5%" and 10 becomes "10%".
                            var percentDiscountString = percentDiscount.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture);
                            var ordinalNumber = GetOridinalNumberFromInvoicePosition(position.Guid, rows);
                            percentDiscountInfos.Add(new DodatkowyOpisPolaV3
                            {
                                NrWiersza = ordinalNumber,
                                Klucz = "Rabat procentowy",
                                Wartosc = percentDiscountString + "%",
                            });
                        }
                    }
                }
            }

            return percentDiscountInfos;
        }

        /// <summary>
        /// Adds the document description only for sale documents that are not corrections and have
        /// a non-empty description, when the AddDocumentDescription setting is on. This replaces
        /// any existing DodatkowyOpis list rather than appending to it.
        /// </summary>
        private void SetDocumentDescription(FA3.NaglowekV3 header, TradeBaseDocument tradeBaseDocument)
        {
            if (header == null || tradeBaseDocument == null)
            {
                return;
            }
            if (!(tradeBaseDocument is SaleDocument))
            {
                return;
            }

            var descriptionSetting = _ksefAdditionalSettingsRepository.GetBySettingType(KsefAdditionalSettingsEnum.AddDocumentDescription);
            if ((descriptionSetting?.SettingSelector ?? 0) == 0)
            {
                return;
            }

            if (!tradeBaseDocument.IsCorrection.Value && !string.IsNullOrEmpty(tradeBaseDocument.Description.Value))
            {
                header.DodatkowyOpis = new List<DodatkowyOpisPolaV3>()
                {
                    new DodatkowyOpisPolaV3()
                    {
                        Klucz = "Opis",
                        Wartosc = tradeBaseDocument.Description.Value
                    }
                };
            }
        }

        /// <summary>
        /// Picks one identifier by priority: internal id, then EU VAT number, then NIP, then other
        /// tax id. isNip is true only when NIP was chosen. Example: both NIP and EU VAT number set
        /// gives the EU number with isNip false. All empty gives (null, false).
        /// </summary>
        private (string identifier, bool isNip) GetTaxIdentifier(
            string nip,
            string nipUe,
            string internalId,
            string otherTaxId
        )
        {

            var taxIdentifier =
                !string.IsNullOrEmpty(internalId) ? (internalId, false) :
                !string.IsNullOrEmpty(nipUe) ? (nipUe, false) :
                !string.IsNullOrEmpty(nip) ? (nip, true) :
                !string.IsNullOrEmpty(otherTaxId) ? (otherTaxId, false) :
                (null, false);

            if (!string.IsNullOrEmpty(taxIdentifier.Item1))
            {
                return (taxIdentifier.Item1, taxIdentifier.Item2);
            }
            return (null, false);
        }

        /// <summary>
        /// Writes the identifiers of other parties with the Receiver, JST or GV role as description
        /// entries. This happens only for sale documents, and only when the setting's selector is
        /// exactly 1 and its bool value is true.
        /// </summary>
        private void SetReceiverNipInAdditionaInfo(
            List<KsefOtherPartyDto> otherParties,
            FA3.NaglowekV3 header,
            TradeBaseDocument tradeBaseDocument
        )
        {
            if (header == null || tradeBaseDocument == null)
            {
                return;
            }
            if (!(tradeBaseDocument is SaleDocument))
            {
                return;
            }
            if (!(otherParties?.Any((KsefOtherPartyDto x) => (x.Role == KsefOtherPartyRole.Receiver || x.Role == KsefOtherPartyRole.JST || x.Role == KsefOtherPartyRole.GV)) ?? false))
            {
                return;
            }

            var nipUeSetting = _ksefAdditionalSettingsRepository.GetBySettingType(KsefAdditionalSettingsEnum.Transaction_JST_UG_Receiver_NipOrIdentifier);
            // A missing setting defaults the selector to 2, so the method returns early as if the
            // feature were off.
            if ((nipUeSetting?.SettingSelector ?? 2) != 1)
            {
                return;
            }
            if (
                nipUeSetting?.SettingBoolUserValue != true
            )
            {
                return;
            }

            // Parties with no usable identifier are dropped. Distinct removes repeated
            // identifier-and-flag pairs, so two parties sharing one NIP yield a single entry.
            var validIdentifiers = otherParties
                .Where((KsefOtherPartyDto x) => (x.Role == KsefOtherPartyRole.Receiver || x.Role == KsefOtherPartyRole.JST || x.Role == KsefOtherPartyRole.GV))
                .Select((KsefOtherPartyDto x) => GetTaxIdentifier(x.Nip, x.NipUE, x.InternalId, x.OtherTaxId))
                .Where((x) => !string.IsNullOrEmpty(x.identifier))
                .Distinct();

            if (header.DodatkowyOpis == null)
            {
                header.DodatkowyOpis = new List<DodatkowyOpisPolaV3>();
            }

            foreach (var identifier in validIdentifiers)
            {
                // The key tells the reader whether the value is a NIP or some other identifier.
                var key = identifier.isNip
                    ? "NIP Odbiorcy"
                    : "Identyfikator Odbiorcy";
                header.DodatkowyOpis.Add(new DodatkowyOpisPolaV3
                {
                    Klucz = key,
                    Wartosc = identifier.identifier
                });
            }
        }

        /// <summary>
        /// Adds a delivery entry for a position unless the name is blank or the same position and
        /// name pair is already in the list. The deliveries list must not be null.
        /// </summary>
        private void InsertDeliveryInfo(List<DeliveryInfo> deliveries, int positionOrdinalNumber, string deliveryName)
        {
            if (!string.IsNullOrWhiteSpace(deliveryName))
            {
                var deliveryInfo = new DeliveryInfo
                {
                    PositionOrdinalNumber = positionOrdinalNumber,
                    DeliveryName = deliveryName
                };

                if (deliveries.Find(x => x.PositionOrdinalNumber == positionOrdinalNumber && x.DeliveryName == deliveryName) == null)
                {
                    deliveries.Add(deliveryInfo);
                }
            }
        }
    }
}
