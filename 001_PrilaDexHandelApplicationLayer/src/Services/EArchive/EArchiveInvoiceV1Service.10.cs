using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.CSharp.RuntimeBinder;

using PrilaDex.Handel.ApplicationLayer.Interfaces.EArchive;
using PrilaDex.Handel.Interfaces.DBO.Documents;
using PrilaDex.Handel.Interfaces.Enums;

using Symfonia.PL.Common.eArchive.DTO;

namespace PrilaDex.Handel.ApplicationLayer.Services.EArchive
{
    /// <summary>
    /// Implementacja <see cref="IEArchiveInvoiceService"/> dla V1.
    /// </summary>
    public partial class EArchiveInvoiceV1Service : IEArchiveInvoiceService
    {
        /// <summary>
        /// Nadpisuje stawki vat pozycji dokumentu zgodnie z ustawieniami wystawcy.
        /// Dla dokumentu bez vat ustawia na pozycjach nie podlega,
        /// dla dokumentu z ukrywaniem vat ustawia zwolniony z vat na pozycjach innych niż nie podlega.
        /// </summary>
        /// <param name="saleDocument">Dokument sprzedaży</param>
        private void CheckVatRatesForDocumentPositions(SaleDocumentDBO saleDocument)
        {
            // An empty or null position list leaves nothing to adjust; Positions is checked for
            // null here, while GetInvoiceItems iterates it without a check.
            var xCzyDokumentSprzedarzy = saleDocument.Positions == null || saleDocument.Positions.Count == 0;
            if (xCzyDokumentSprzedarzy
                || (xDokumentSp.CzyBezVat == 0 && xDokumentSp.CzyUkrywacVat == 0))
            {
                return;
            }

            foreach (var xPozycja in saleDocument.Positions)
            {
                // CzyBezVat is tested before CzyUkrywacVat, so when both flags are set every
                // position gets the not-subject rate.
                if (xDokumentSp.CzyBezVat != 0)
                {
                    // Dokument bez vat => wszystkie pozycje dostają nie podlega.
                    xPozycja.VatRateId = GetNoSubjectOfVatRateId();
                }
                else if (xDokumentSp.CzyUkrywacVat != 0)
                {
                    // Ukrywanie vat u wystawcy => pozycje inne niż nie podlega dostają zwolniony z vat.
                    if (xPozycja.VatRateId != GetNoSubjectOfVatRateId())
                    {
                        xPozycja.VatRateId = GetZeroVatRateId();
                    }
                }
            }
        }

        /// <summary>
        /// Pobiera Id stawki vat dla "Nie podlega".
        /// </summary>
        /// <returns>Id stawki vat</returns>
        private int GetNoSubjectOfVatRateId()
        {
            return GetVatRateIdByType(Handel.BusinessLayer.Enums.VatRateType.NoSubjectOfVat);
        }

        /// <summary>
        /// Pobiera Id stawki vat dla "Zwolniony z VAT".
        /// </summary>
        /// <returns>Id stawki vat</returns>
        private int GetZeroVatRateId()
        {
            return GetVatRateIdByType(Handel.BusinessLayer.Enums.VatRateType.Exempt);
        }

        /// <summary>
        /// Pobiera pozycje na fakturze.
        /// </summary>
        /// <param name="saleDocument">Dokument sprzedaży</param>
        /// <returns>Lista pozycji na fakturze</returns>
        private List<Wiersz> GetInvoiceItems(SaleDocumentDBO saleDocument)
        {
            var xPozycjaFaktury = new List<Wiersz>();
            foreach (var xPosition in saleDocument.Positions)
            {
                var xItem = new Wiersz
                {
                    UnikalnyNumer = xPosition.Guid.ToString(),
                    Nazwa = xPosition.Product?.Name,
                    PKWIU = xPosition.PKWiU,
                    CN = xPosition.PCN,
                    GTU = xPosition.JPK_V7,
                    JM = xPosition.UnitOfMeasurement,
                    Ilosc = xPosition.Quantity,
                    WartoscBrutto = xPosition.ValueGrossInCurrency,
                    Procedura = procedure?.ToString()
                };

                // For margin document types the net value, VAT rate, discount and VAT currency
                // rate are left unset on the row.
                if (!mapper.IsMargin((int)saleDocument.BaseType))
                {
                    xItem.WartoscNetto = xPosition.ValueNetInCurrency;
                    xItem.StawkaPodatku = GetVatRateNameById(xPosition.VatRateId ?? 0);
                    xItem.KwotaOpustu = 0;
                    xItem.KursWaluty = saleDocument.CurrencyRateVAT;
                }

                // Only one of the gross or net price is filled, according to the document price
                // kind; any other value leaves both prices empty.
                switch (saleDocument.PriceKind)
                {
                    case 1:
                        // Cena brutto.
                        xItem.CenaBrutto = xPosition.PriceInCurrency;
                        break;
                    case 2:
                        // Cena netto.
                        xItem.CenaNetto = xPosition.PriceInCurrency;
                        break;
                }

                // Ustawienie parametrów dla dokumentów one stop shop
                if (GetOssProcedureDocumentOwnFieldValue())
                {
                    // With the OSS procedure this replaces the rate name set above, so it has to
                    // stay after the margin block.
                    xItem.StawkaPodatku = GetOssVatName();
                    xItem.StawkaOSS = SetOssRate(xPosition.VatRateId ?? 0);
                }

                xPozycjaFaktury.Add(xItem);
            }

            return xPozycjaFaktury;
        }

        /// <summary>
        /// Przypisuje daty dostawy.
        /// </summary>
        /// <param name="invoice">Faktura</param>
        /// <param name="saleDocument">Dokument sprzedaży</param>
        private void AssignDeliveryDates(Faktura invoice, SaleDocumentDBO saleDocument)
        {
            // Domyślnie data dostawy na główce równa dacie sprzedaży.
            invoice.Naglowek.DataDostawy = saleDocument.OperationDate.Value;

            // Per-row dates are considered only when more than one related document of type 33
            // with Buffer equal to 0 exists; with zero or one such document the header keeps the
            // operation date.
            var xMoreThanOneReleaseDocument = relatedDocumentsService
                .GetRelatedDocumentsForDocument(saleDocument.Id, Tables.DK)
                .Count(x => x.Buffer == 0
                && x.DocumentTypeId == 33) > 1;

            if (xMoreThanOneReleaseDocument)
            {
                var xDeliveryDatesForPositions = GetDeliveryDatesForPositions(saleDocument, invoice.Wiersze);
                // A single position without a date keeps the sale date on the header for the whole
                // invoice, instead of mixing row dates with missing ones.
                if (xDeliveryDatesForPositions.Any(x => x.Value == null))
                {
                    // Jeżeli nie odnaleziono daty dostawy na pozycji to zostaje data sprzedaży na główce.
                    return;
                }

                // Jeżeli wszystkie daty dostawy takie same to zostaje data na główce.
                if (xDeliveryDatesForPositions.GroupBy(x => x.Value).Count() == 1)
                {
                    return;
                }

                // Daty dostawy ustawiamy na pozycjach.
                foreach (var xPosition in invoice.Wiersze)
                {
                    // Every row built in GetInvoiceItems takes UnikalnyNumer from a position Guid,
                    // and this lookup needs the dictionary from GetDeliveryDatesForPositions to
                    // have a key for each row's Guid, or the indexer throws.
                    xPosition.DataDostawy = xDeliveryDatesForPositions[new Guid(xPosition.UnikalnyNumer)];
                }

                // Once dates sit on the rows, the header date is cleared so the header and the
                // rows never both carry a delivery date.
                invoice.Naglowek.DataDostawy = null;
            }
        }
    }
}
