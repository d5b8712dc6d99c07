/*
 * Fills the transaction-conditions part of a FakturaV2 invoice with order references, and builds
 * carrier and address objects from a transport-orders entity.
 * SetForeginOrdersForTransactionConditions reads a stored additional setting and picks the order
 * source. The source is either related documents with type id 45 joined to order records from a
 * repository, or two custom fields whose definition ids come from that setting. Both paths create
 * WarunkiTransakcji and its Zamowienia list only when needed and then append, so entries already
 * on the invoice are kept. GetCarrierData combines IsCarrierPresent, identification data chosen by
 * tax-identifier type, and GetCarrierAddress, while the other address builders share
 * IsAddressNotSet.
 */
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Handel.ApplicationLayer.Interfaces.EArchive;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Helpers;
using Symfonia.PL.Common.eArchive.DTO;
using Symfonia.PL.Common.eArchive.DTO.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using TransactionConditionsDataExtendedEntity = PrilaDex.Handel.BusinessLayer.Entities.KsefAdditionalInfoTransportOrdersEntity;

namespace PrilaDex.Handel.ApplicationLayer.Services.EArchive
{
    public partial class EArchiveInvoiceV2Service : IEArchiveInvoiceService
    {
        /// <summary>
        /// Adds up to 100 order references taken from related documents that are out of buffer and
        /// have type id 45, but only for those that also have an order record in the repository.
        /// </summary>
        private void SetForeginOrdersDataForTransactionConditionsFromRelatedForeginOrders(FakturaV2 invoice, TradeBaseDocument tradeBaseDocument)
        {
            // Distinct compares the whole (Id, Number, Date) tuple, so the same Id listed with a
            // different number or date stays twice.
            List<(int Id, string Number, DateTime Date)> foreginOrders = tradeBaseDocument.RelatedDocuments.GetItems<RelatedDocumentLight>(RelatedDocumentLight.Props).Where(x => !x.InBuffer && x.DocumentTypeId == 45).Select(x => (x.Id, x.Number, x.Date)).Distinct().ToList();
            if (!foreginOrders.Any())
                return;

            List<int> ids = foreginOrders.Select(x => x.Id).ToList();
            // The repository is queried with the same type id 45 used to filter the related
            // documents.
            List<OrderOfIssuedDocument> relatedOrders = _orderOfIssuedDocumentsRepository.GetByDocumentIdList(ids, 45);

            int maxLimit = 100;

            // An inner join drops documents without an order record, and a document matching
            // several records appears once per record. SortOrder is the order record's Id and
            // breaks ties on date. For example, two orders from the same day with record ids 7 and
            // 3 come out with 3 first, and Number decides only if both are equal. Take runs after
            // sorting, so the earliest 100 are kept.
            List<(int Id, string Number, DateTime Date, int SortOrder)> orderedDocuments = foreginOrders
            .Join(relatedOrders,
                  ro => ro.Id,
                  od => od.Iddk,
                  (ro, od) => (ro.Id, ro.Number, ro.Date, SortOrder: od.Id))
            .OrderBy(x => x.Date)
                .ThenBy(x => x.SortOrder)
                .ThenBy(x => x.Number)
                .Take(maxLimit)
            .ToList();

            if (orderedDocuments.Any())
            {
                // Created only when there is something to add, so an invoice without matching
                // orders keeps WarunkiTransakcji as it was.
                if (invoice.WarunkiTransakcji == null) invoice.WarunkiTransakcji = new WarunkiTransakcjiV2();

                // The tuple is read by position: Item2 is Number and Item3 is Date, passed on with
                // its time part unchanged. The custom-field path instead truncates its date to the
                // day.
                foreach ((int, string, DateTime, int) item in orderedDocuments)
                {
                    // Checked on each pass, but it can only be null on the first one.
                    if (invoice.WarunkiTransakcji.Zamowienia == null)
                        invoice.WarunkiTransakcji.Zamowienia = new List<WarunkiTransakcjiV2.ZamowieniaV2>();

                    string number = GetTrimmedNumber(item.Item2);

                    invoice.WarunkiTransakcji.Zamowienia.Add(new WarunkiTransakcjiV2.ZamowieniaV2
                    {
                        NrZamowienia = number,
                        DataZamowienia = item.Item3
                    });
                }
            }
        }

        /// <summary>
        /// Builds at most one order entry from two custom fields chosen by definition id. A field
        /// counts only if its definition exists and is not read-only. Either id may be null, and
        /// then that part is skipped.
        /// </summary>
        private void SetForeginOrdersDataForTransactionConditionsFromDocumentFields(FakturaV2 invoice, TradeBaseDocument tradeBaseDocument, int? ownFieldOrderNumberId, int? ownFieldOrderDateId)
        {
            if (invoice is null || tradeBaseDocument is null)
                return;

            string number = null;
            if (ownFieldOrderNumberId.HasValue)
            {
                // GetCustomFieldsDefinitions may return null, which the ?. turns into a skipped
                // field. The value is looked up by the definition's symbol and converted with
                // ToString.
                CustomFieldDefinition cfn = tradeBaseDocument.GetCustomFieldsDefinitions()?.FirstOrDefault(d => d.Id == ownFieldOrderNumberId.Value && d.IsReadOnly is false);
                if (cfn is not null)
                {
                    string idValue = tradeBaseDocument.GetCustomFieldValueBySymbol(cfn.Symbol)?.ToString();
                    if (!string.IsNullOrEmpty(idValue))
                        number = idValue;
                }
            }

            string date = null;
            if (ownFieldOrderDateId.HasValue)
            {
                // The date goes through the same lookup as the number, so it arrives as text and
                // must be parsed below.
                CustomFieldDefinition cfd = tradeBaseDocument.GetCustomFieldsDefinitions()?.FirstOrDefault(d => d.Id == ownFieldOrderDateId.Value && d.IsReadOnly is false);
                if (cfd is not null)
                {
                    string dateValue = tradeBaseDocument.GetCustomFieldValueBySymbol(cfd.Symbol)?.ToString();
                    if (!string.IsNullOrEmpty(dateValue))
                        date = dateValue;
                }
            }

            // Any non-empty text adds an entry. If the number is empty and the date text does not
            // parse, the entry is added with neither property set.
            if (!string.IsNullOrEmpty(number) || !string.IsNullOrEmpty(date))
            {
                WarunkiTransakcjiV2.ZamowieniaV2 zamowieniaV2 = new WarunkiTransakcjiV2.ZamowieniaV2();

                if (!string.IsNullOrEmpty(number))
                    zamowieniaV2.NrZamowienia = GetTrimmedNumber(number);

                // DateTime.TryParse uses the current culture. The rebuilt DateTime keeps only
                // year, month and day, so a value carrying 14:30 becomes midnight of the same day,
                // with DateTimeKind left unspecified.
                if (!string.IsNullOrEmpty(date) && DateTime.TryParse(date, out DateTime valueDateTime))
                    zamowieniaV2.DataZamowienia = new DateTime(valueDateTime.Year, valueDateTime.Month, valueDateTime.Day);

                if (invoice.WarunkiTransakcji == null)
                    invoice.WarunkiTransakcji = new WarunkiTransakcjiV2();

                if (invoice.WarunkiTransakcji.Zamowienia == null)
                    invoice.WarunkiTransakcji.Zamowienia = new List<WarunkiTransakcjiV2.ZamowieniaV2>();

                invoice.WarunkiTransakcji.Zamowienia.Add(zamowieniaV2);
            }
        }
        /// <summary>
        /// Dispatches on the stored selector, and any selector matching neither case leaves the
        /// invoice untouched.
        /// </summary>
        private void SetForeginOrdersForTransactionConditions(FakturaV2 invoice, TradeBaseDocument tradeBaseDocument)
        {
            // A missing setting gives selector 0, which is cast to the enum like any other stored
            // value.
            Handel.BusinessLayer.Entities.KsefAdditionalSetting setting = _ksefAdditionalSettingsRepository.GetBySettingType(BusinessLayer.Enums.KsefAdditionalSettingsEnum.ForeginOrdersRelatedDocuments);
            BusinessLayer.Enums.KsefAdditionalSettingsForeginOrdersRelatedDocumentsEnum value = (BusinessLayer.Enums.KsefAdditionalSettingsForeginOrdersRelatedDocumentsEnum)(setting?.SettingSelector ?? 0);

            switch (value)
            {
                case BusinessLayer.Enums.KsefAdditionalSettingsForeginOrdersRelatedDocumentsEnum.RelatedDocuments:
                    SetForeginOrdersDataForTransactionConditionsFromRelatedForeginOrders(invoice, tradeBaseDocument);
                    break;
                case BusinessLayer.Enums.KsefAdditionalSettingsForeginOrdersRelatedDocumentsEnum.CustomField:
                    // SettingUserValue is passed as the number field's definition id and
                    // SettingUserValue2 as the date field's.
                    SetForeginOrdersDataForTransactionConditionsFromDocumentFields(invoice, tradeBaseDocument, setting?.SettingUserValue, setting?.SettingUserValue2);
                    break;
            }
        }
        /// <summary>
        /// Returns true when any carrier identity or address field is non-empty. Its address check
        /// uses CarrierCountryCode together with CarrierAddress and CarrierGln, while
        /// GetCarrierAddress reads CarrierCountry.
        /// </summary>
        private bool IsCarrierPresent(TransactionConditionsDataExtendedEntity carrier)
        {
            if (carrier is null)
                return false;

            return
            (
                !IsAddressNotSet(carrier.CarrierCountryCode, carrier.CarrierAddress, carrier.CarrierGln)
                || !string.IsNullOrEmpty(carrier.CarrierName)
                || !string.IsNullOrEmpty(carrier.CarrierNip)
                || !string.IsNullOrEmpty(carrier.CarrierVatEuNumber)
                || !string.IsNullOrEmpty(carrier.CarrierOtherTaxIdentifier)
                || !string.IsNullOrEmpty(carrier.CarrierCountryCode)
            );
        }
        /// <summary>
        /// Returns null when IsCarrierPresent is false; otherwise it always returns a PodmiotV2
        /// with DaneIdentyfikacyjne set, even if that ends up empty.
        /// </summary>
        private PodmiotV2 GetCarrierData(TransactionConditionsDataExtendedEntity carrier)
        {
            if (!IsCarrierPresent(carrier))
                return null;

            PodmiotV2 eventParticipantV2 = new PodmiotV2();
            PodmiotV2.TDaneIdentyfikacyjneV2 identificationData = new PodmiotV2.TDaneIdentyfikacyjneV2();

            if (!string.IsNullOrEmpty(carrier.CarrierName))
                identificationData.PelnaNazwa = carrier.CarrierName;

            // CarrierTaxIdentifierType must have a value here, since .Value is read directly. Type
            // 1 fills NIP, and type 2 fills NrVatUe with KodUe from CarrierCountryCode. Type 3
            // fills a normalized NrId with KodKraju, and type 4 sets BrakId. Any other value
            // leaves only the name.
            if (carrier.CarrierTaxIdentifierType.Value == 1)
            {
                if (!string.IsNullOrEmpty(carrier.CarrierNip))
                    identificationData.NIP = carrier.CarrierNip;
            }
            else if (carrier.CarrierTaxIdentifierType.Value == 2)
            {
                if (!string.IsNullOrEmpty(carrier.CarrierVatEuNumber))
                    identificationData.NrVatUe = carrier.CarrierVatEuNumber;
                if (!string.IsNullOrEmpty(carrier.CarrierCountryCode))
                    identificationData.KodUe = carrier.CarrierCountryCode;
            }
            else if (carrier.CarrierTaxIdentifierType.Value == 3)
            {
                if (!string.IsNullOrEmpty(carrier.CarrierOtherTaxIdentifier))
                    identificationData.NrId = KsefOtherTaxIdHelper.NormalizeNrIdV2(carrier.CarrierOtherTaxIdentifier);
                if (!string.IsNullOrEmpty(carrier.CarrierCountryCode))
                    identificationData.KodKraju = carrier.CarrierCountryCode;
            }
            else if (carrier.CarrierTaxIdentifierType.Value == 4)
            {
                identificationData.BrakId = true;
            }

            // Attached only when at least one of CarrierCountry, CarrierAddress or CarrierGln is
            // set, otherwise Adres stays unassigned.
            AdresV2 carrierAddress = GetCarrierAddress(carrier);
            if (carrierAddress is not null)
                eventParticipantV2.Adres = carrierAddress;

            eventParticipantV2.DaneIdentyfikacyjne = identificationData;

            return eventParticipantV2;
        }

        /// <summary>
        /// True only when all three are null or empty, so a single filled field counts as an
        /// address.
        /// </summary>
        private bool IsAddressNotSet(string countryCode, string address, string Gln)
        {
            return string.IsNullOrEmpty(countryCode) && string.IsNullOrEmpty(address) && string.IsNullOrEmpty(Gln);
        }

        private AdresV2 GetIntermediateAddress(TransactionConditionsDataExtendedEntity additionalInfo)
        {
            if (additionalInfo is null)
                return null;

            bool isAddressNotSet = IsAddressNotSet(additionalInfo.IntermediateAddressCountry, additionalInfo.IntermediateAddressLine1, additionalInfo.IntermediateAddressGLN);
            if (isAddressNotSet)
                return null;

            AdresV2 carrierAddress = new AdresV2();
            if (!string.IsNullOrEmpty(additionalInfo.IntermediateAddressCountry))
                carrierAddress.KodKraju = additionalInfo.IntermediateAddressCountry;
            if (!string.IsNullOrEmpty(additionalInfo.IntermediateAddressLine1))
                carrierAddress.AdresL1 = additionalInfo.IntermediateAddressLine1;
            if (!string.IsNullOrEmpty(additionalInfo.IntermediateAddressGLN))
                carrierAddress.GLN = additionalInfo.IntermediateAddressGLN;

            return carrierAddress;
        }

        private AdresV2 GetDeliveryAddress(TransactionConditionsDataExtendedEntity additionalInfo)
        {
            if (additionalInfo is null)
                return null;

            bool isAddressNotSet = IsAddressNotSet(additionalInfo.DeliveryAddressCountry, additionalInfo.DeliveryAddressLine1, additionalInfo.DeliveryAddressGLN);
            if (isAddressNotSet)
                return null;

            AdresV2 carrierAddress = new AdresV2();
            if (!string.IsNullOrEmpty(additionalInfo.DeliveryAddressCountry))
                carrierAddress.KodKraju = additionalInfo.DeliveryAddressCountry;
            if (!string.IsNullOrEmpty(additionalInfo.DeliveryAddressLine1))
                carrierAddress.AdresL1 = additionalInfo.DeliveryAddressLine1;
            if (!string.IsNullOrEmpty(additionalInfo.DeliveryAddressGLN))
                carrierAddress.GLN = additionalInfo.DeliveryAddressGLN;

            return carrierAddress;
        }

        private AdresV2 GetOriginAddress(TransactionConditionsDataExtendedEntity additionalInfo)
        {
            if (additionalInfo is null)
                return null;

            bool isAddressNotSet = IsAddressNotSet(additionalInfo.OriginAddressCountry, additionalInfo.OriginAddressLine1, additionalInfo.OriginAddressGLN);
            if (isAddressNotSet)
                return null;

            AdresV2 carrierAddress = new AdresV2();
            if (!string.IsNullOrEmpty(additionalInfo.OriginAddressCountry))
                carrierAddress.KodKraju = additionalInfo.OriginAddressCountry;
            if (!string.IsNullOrEmpty(additionalInfo.OriginAddressLine1))
                carrierAddress.AdresL1 = additionalInfo.OriginAddressLine1;
            if (!string.IsNullOrEmpty(additionalInfo.OriginAddressGLN))
                carrierAddress.GLN = additionalInfo.OriginAddressGLN;

            return carrierAddress;
        }

        /// <summary>
        /// Same pattern, using CarrierCountry, CarrierAddress and CarrierGln.
        /// </summary>
        private AdresV2 GetCarrierAddress(TransactionConditionsDataExtendedEntity additionalInfo)
        {
            if (additionalInfo is null)
                return null;

            bool isAddressNotSet = IsAddressNotSet(additionalInfo.CarrierCountry, additionalInfo.CarrierAddress, additionalInfo.CarrierGln);
            if (isAddressNotSet)
                return null;

            AdresV2 carrierAddress = new AdresV2();
            if (!string.IsNullOrEmpty(additionalInfo.CarrierCountry))
                carrierAddress.KodKraju = additionalInfo.CarrierCountry;
            if (!string.IsNullOrEmpty(additionalInfo.CarrierAddress))
                carrierAddress.AdresL1 = additionalInfo.CarrierAddress;
            if (!string.IsNullOrEmpty(additionalInfo.CarrierGln))
                carrierAddress.GLN = additionalInfo.CarrierGln;

            return carrierAddress;
        }

        /// <summary>
        /// Maps the internal transport kind to the output enum, one case per kind. Any other value,
        /// including an undefined number cast to the enum, returns null.
        /// </summary>
        private RodzajTransportu? GetTransportKnind(KsefTransportV2RodzajTransportu kind)
        {
            switch (kind)
            {
                case KsefTransportV2RodzajTransportu.Morski: return RodzajTransportu.MORSKI;
                case KsefTransportV2RodzajTransportu.Kolejowy: return RodzajTransportu.KOLEJOWY;
                case KsefTransportV2RodzajTransportu.Drogowy: return RodzajTransportu.DROGOWY;
                case KsefTransportV2RodzajTransportu.Lotniczy: return RodzajTransportu.LOTNICZY;
                case KsefTransportV2RodzajTransportu.PrzesylkaPocztowa: return RodzajTransportu.POCZTOWY;
                case KsefTransportV2RodzajTransportu.StaleInstalacjePrzesylowe: return RodzajTransportu.INSTALACJE_PRZESYLOWE;
                case KsefTransportV2RodzajTransportu.ZeglugaSrodladowa: return RodzajTransportu.ZEGLUGA_SRODLADOWA;
                default: return null;
            }
        }

        /// <summary>
        /// Maps the internal cargo kind to the output enum name for name. Unlisted values return
        /// null.
        /// </summary>
        private Ladunek? GetCargoKind(KsefTransportV2Ladunek kind)
        {
            switch (kind)
            {
                case KsefTransportV2Ladunek.Banka: return Ladunek.BANKA;
                case KsefTransportV2Ladunek.Beczka: return Ladunek.BECZKA;
                case KsefTransportV2Ladunek.Butla: return Ladunek.BUTLA;
                case KsefTransportV2Ladunek.Karton: return Ladunek.KARTON;
                case KsefTransportV2Ladunek.Kanister: return Ladunek.KANISTER;
                case KsefTransportV2Ladunek.Klatka: return Ladunek.KLATKA;
                case KsefTransportV2Ladunek.Kontener: return Ladunek.KONTENER;
                case KsefTransportV2Ladunek.Kosz: return Ladunek.KOSZ;
                case KsefTransportV2Ladunek.Lubianka: return Ladunek.LUBIANKA;
                case KsefTransportV2Ladunek.OpakowanieZbiorcze: return Ladunek.OPAKOWANIE_ZBIORCZE;
                case KsefTransportV2Ladunek.Paczka: return Ladunek.PACZKA;
                case KsefTransportV2Ladunek.Pakunek: return Ladunek.PAKUNEK;
                case KsefTransportV2Ladunek.Paleta: return Ladunek.PALETA;
                case KsefTransportV2Ladunek.Pojemnik: return Ladunek.POJEMNIK;
                case KsefTransportV2Ladunek.PojemnikMasoweStale: return Ladunek.POJEMNIK_MASOWE_STALE;
                case KsefTransportV2Ladunek.PojemnikMasowePlynne: return Ladunek.POJEMNIK_MASOWE_PLYNNE;
                case KsefTransportV2Ladunek.Pudelko: return Ladunek.PUDELKO;
                case KsefTransportV2Ladunek.Puszka: return Ladunek.PUSZKA;
                case KsefTransportV2Ladunek.Skrzynia: return Ladunek.SKRZYNIA;
                case KsefTransportV2Ladunek.Worek: return Ladunek.WOREK;
                default: return null;
            }
        }

        /// <summary>
        /// Keeps the first count characters. Null and empty input come back unchanged, and so does
        /// any string no longer than count. For example, "ABCDEFG" with 4 gives "ABCD", and a count
        /// of 0 gives an empty string. A negative count makes Substring throw for non-empty input.
        /// </summary>
        private string TrimString(string value, int count)
        {
            if (string.IsNullOrEmpty(value))
                return value;

            if (value.Length <= count)
                return value;

            return value.Substring(0, count);
        }
    }
}
