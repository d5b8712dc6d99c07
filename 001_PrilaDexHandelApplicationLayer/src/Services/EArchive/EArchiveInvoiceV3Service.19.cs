using AutoMapper;
using PrilaDex.CommonDocuments.Client.Models.Operational;
using PrilaDex.Handel.ApplicationLayer.Helpers;
using PrilaDex.Handel.ApplicationLayer.Interfaces.EArchive;
using PrilaDex.Handel.BusinessLayer.Connectors.Interfaces;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.BusinessLayer.Extensions;
using PrilaDex.Handel.BusinessLayer.Helpers;
using PrilaDex.Handel.Interfaces.EArchive;
using PrilaDex.Handel.Interfaces.FA;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.Interfaces.Services;
using PrilaDex.Handel.Interfaces.Tradesystem;
using PrilaDex.Subjects.Interfaces.Metadata.DTO;
using PrilaDex.Tools.DTO.FA;
using PrilaDex.Users.Interfaces;
using PrilaDex.Utils.Extenders;
using Symfonia.Common.Dictionaries;
using Symfonia.PL.Common.eArchive.DTO;
using Symfonia.PL.Common.eArchive.DTO.FA3;
using Symfonia.PL.Vindication.ApplicationLayer.Services.GlobalConfirmation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Documents;
using Struct = Symfonia.Common.StructTree.Struct;
using FormatResult = PrilaDex.Tools.Platform.FormatCoding.FormatResult;
using SaleDocument = PrilaDex.Handel.Interfaces.Metadata.DTO.SaleDocument;

namespace PrilaDex.Handel.ApplicationLayer.Services.EArchive
{
	public partial class EArchiveInvoiceV3Service : IEArchiveInvoiceService
	{
        /// <summary>
        /// Methods mapping values from enum Symfonia.PL.Common.eArchive.DTO.Enums.KsefTransportV2Ladunek to Symfonia.PL.Common.eArchive.DTO.Ladunek
        /// </summary>
        private Ladunek? GetCargoKind(Symfonia.PL.Common.eArchive.DTO.Enums.KsefTransportV2Ladunek kind)
        {
            // This is a one-to-one mapping by member name. Any member not listed, including the
            // "other" cargo kind handled by the caller, returns null so that the caller can leave
            // the field unset.
            switch (kind)
            {
                case Symfonia.PL.Common.eArchive.DTO.Enums.KsefTransportV2Ladunek.ArtykulyDokumentujaceSciecieDrzew:
                    return Ladunek.ArtykulyDokumentujaceSciecieDrzew;
                case Symfonia.PL.Common.eArchive.DTO.Enums.KsefTransportV2Ladunek.ArtykulyRzeznicze:
                    return Ladunek.ArtykulyRzeznicze;
                case Symfonia.PL.Common.eArchive.DTO.Enums.KsefTransportV2Ladunek.Ciecz:
                    return Ladunek.Ciecz;
                case Symfonia.PL.Common.eArchive.DTO.Enums.KsefTransportV2Ladunek.Gaz:
                    return Ladunek.Gaz;
                case Symfonia.PL.Common.eArchive.DTO.Enums.KsefTransportV2Ladunek.ProduktyDlaMlodychZwierzat:
                    return Ladunek.ProduktyDlaMlodychZwierzat;
                case Symfonia.PL.Common.eArchive.DTO.Enums.KsefTransportV2Ladunek.ProduktySypkie:
                    return Ladunek.ProduktySypkie;
                case Symfonia.PL.Common.eArchive.DTO.Enums.KsefTransportV2Ladunek.PrzesyłkiElementarne:
                    return Ladunek.PrzesyłkiElementarne;
                case Symfonia.PL.Common.eArchive.DTO.Enums.KsefTransportV2Ladunek.ŚwiezeLubSchłodzonePrzetworyZPodrobow:
                    return Ladunek.ŚwiezeLubSchłodzonePrzetworyZPodrobow;
                case Symfonia.PL.Common.eArchive.DTO.Enums.KsefTransportV2Ladunek.ŚwiezeLubSchłodzonePrzetworyZMiesa:
                    return Ladunek.ŚwiezeLubSchłodzonePrzetworyZMiesa;
                case Symfonia.PL.Common.eArchive.DTO.Enums.KsefTransportV2Ladunek.TowaryOporoweTransportoweLubUrządzeniaWChłodnictwieLubKlimatyzacji:
                    return Ladunek.TowaryOporoweTransportoweLubUrządzeniaWChłodnictwieLubKlimatyzacji;
                case Symfonia.PL.Common.eArchive.DTO.Enums.KsefTransportV2Ladunek.TowaryOporoweTransportoweLubUrządzeniaWChłodnictwieLubKlimatyzacjiKlasaT1:
                    return Ladunek.TowaryOporoweTransportoweLubUrządzeniaWChłodnictwieLubKlimatyzacjiKlasaT1;
                case Symfonia.PL.Common.eArchive.DTO.Enums.KsefTransportV2Ladunek.TowaryOporoweTransportoweLubUrządzeniaWChłodnictwieLubKlimatyzacjiKlasaT2:
                    return Ladunek.TowaryOporoweTransportoweLubUrządzeniaWChłodnictwieLubKlimatyzacjiKlasaT2;
                case Symfonia.PL.Common.eArchive.DTO.Enums.KsefTransportV2Ladunek.TowaryOporoweTransportoweLubUrządzeniaWChłodnictwieLubKlimatyzacjiKlasaT3:
                    return Ladunek.TowaryOporoweTransportoweLubUrządzeniaWChłodnictwieLubKlimatyzacjiKlasaT3;
                case Symfonia.PL.Common.eArchive.DTO.Enums.KsefTransportV2Ladunek.TowaryOporoweTransportoweLubUrządzeniaWChłodnictwieLubKlimatyzacjiKlasaT4:
                    return Ladunek.TowaryOporoweTransportoweLubUrządzeniaWChłodnictwieLubKlimatyzacjiKlasaT4;
                case Symfonia.PL.Common.eArchive.DTO.Enums.KsefTransportV2Ladunek.TowaryOporoweTransportoweLubUrządzeniaWChłodnictwieLubKlimatyzacjiKlasaT5:
                    return Ladunek.TowaryOporoweTransportoweLubUrządzeniaWChłodnictwieLubKlimatyzacjiKlasaT5;
                case Symfonia.PL.Common.eArchive.DTO.Enums.KsefTransportV2Ladunek.TowaryOporoweTransportoweLubUrządzeniaWChłodnictwieLubKlimatyzacjiKlasaT6:
                    return Ladunek.TowaryOporoweTransportoweLubUrządzeniaWChłodnictwieLubKlimatyzacjiKlasaT6;
                case Symfonia.PL.Common.eArchive.DTO.Enums.KsefTransportV2Ladunek.TowaryWTemperaturze15TransportowaneBezJejRegulacji:
                    return Ladunek.TowaryWTemperaturze15TransportowaneBezJejRegulacji;
                case Symfonia.PL.Common.eArchive.DTO.Enums.KsefTransportV2Ladunek.TranportWszkoJezdnyLubOdpadyPrzemyslowe:
                    return Ladunek.TranportWszkoJezdnyLubOdpadyPrzemyslowe;
                case Symfonia.PL.Common.eArchive.DTO.Enums.KsefTransportV2Ladunek.TransportZwierzatMlodych:
                    return Ladunek.TransportZwierzatMlodych;
                case Symfonia.PL.Common.eArchive.DTO.Enums.KsefTransportV2Ladunek.ŻywnośćPodobnaDoArtykulowOgrzewczych:
                    return Ladunek.ŻywnośćPodobnaDoArtykulowOgrzewczych;
                default:
                    return null;
            }
        }

        private string TrimString(string value, int count)
        {
            // A null or empty input is returned unchanged. For example, ("ABCDEF", 3) gives "ABC",
            // and ("AB", 3) gives "AB".
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }
            if (value.Length <= count)
            {
                return value;
            }
            return value.Substring(0, count);
        }

        /// <summary>
        /// Saving Transport 
        /// </summary>
        private void SetTransport(FakturaV3 invoice, PrilaDex.Handel.Interfaces.Metadata.DTO.TradeBaseDocument tradeBaseDocument)
        {
            // Id must have a value. Without stored additional info, nothing in the transport
            // section is created.
            var additionalInfo = _ksefAdditionalInfoRepository.GetAdditionalInfoByDocumentId(tradeBaseDocument.Id.Value);
            if (additionalInfo != null)
            {
                if (invoice.WarunkiTransakcji == null)
                {
                    invoice.WarunkiTransakcji = new WarunkiTransakcjiV3();
                }
                // The Transport list is created as soon as additional info exists, so it may stay
                // empty when the document has no transport orders.
                if (invoice.WarunkiTransakcji.Transport == null)
                {
                    invoice.WarunkiTransakcji.Transport = new List<WarunkiTransakcjiV3.TransportV3>();
                }
                var orderTransports = _ksefAdditionalInfoTransportOrdersRepository.GetAdditionalInfoTransportOrdersByKsefAdditionalInfoId(additionalInfo.Id);
                if (orderTransports != null && orderTransports.Any())
                {
                    foreach (var orderTransport in orderTransports)
                    {
                        var tm = new WarunkiTransakcjiV3.TransportV3();
                        // TransportType.Value and the enum cast below need TransportType to have a
                        // value. Reading .Value on a null nullable throws
                        // InvalidOperationException and stops the whole invoice build.
                        if (orderTransport.TransportType.Value == KsefTransportV2RodzajTransportu.Other_transport)
                        {
                            tm.TransportInny = true;
                            // Free-text descriptions are cut to 50 characters to fit the e-invoice
                            // field.
                            tm.OpisInnegoTransportu = TrimString(orderTransport.OtherTransportDescription, 50);
                        }
                        else
                        {
                            tm.TransportInny = false;

                            // The cast maps between two enums by underlying numeric value, so the
                            // two enum declarations must keep matching values.
                            var transport = GetTransportKnind((Symfonia.PL.Common.eArchive.DTO.Enums.KsefTransportV2RodzajTransportu)orderTransport.TransportType.Value);
                            if (transport!=null)
                            {
                                // An unmapped transport kind leaves RodzajTransportu at its
                                // default while TransportInny is false.
                                tm.RodzajTransportu = transport.Value;
                            }
                        }
                        if (orderTransport.CargoDescription == Interfaces.EArchive.Enums.Fa.v3.KsefTransportV2Ladunek.Inny)
                        {
                            tm.OpisInnegoLadunku = TrimString(orderTransport.OtherCargoDescription, 50);
                            tm.LadunekInny = true;
                        }
                        else
                        {
                            tm.LadunekInny = false;
                            // The cast relies on the interface enum and the DTO enum sharing
                            // numeric values. A value GetCargoKind does not know yields null, and
                            // OpisLadunku is then left unset.
                            var result = GetCargoKind((Symfonia.PL.Common.eArchive.DTO.Enums.KsefTransportV2Ladunek)orderTransport.CargoDescription);
                            if (result != null)
                            {
                                tm.OpisLadunku = result.Value;
                            }
                        }
                        if (!String.IsNullOrEmpty(orderTransport.TransportOrderNumber))
                        {
                            tm.NrZleceniaTransportu = orderTransport.TransportOrderNumber;
                        }
                        if (!String.IsNullOrEmpty(orderTransport.PackageUnit))
                        {
                            tm.JednostkaOpakowania = orderTransport.PackageUnit;
                        }
                        if (orderTransport.StartDate!=null)
                        {
                            tm.DataGodzRozpTransportu = orderTransport.StartDate.Value;
                        }
                        if (orderTransport.EndDate!=null)
                        {
                            tm.DataGodzZakTransportu = orderTransport.EndDate.Value;
                        }
                        
                        var carrier=GetCarrierData(orderTransport);
                        if (carrier!=null)
                        {
                            tm.Przewoznik = carrier;
                        }

                        // Each leg carries at most one intermediate address, so WysylkaPrzez holds
                        // zero or one entry per transport.
                        var intAdr = GetIntermediateAddress(orderTransport);
                        if (intAdr != null)
                        {
                            if (tm.WysylkaPrzez == null)
                            {
                                tm.WysylkaPrzez = new List<AdresV3>();
                            }

                            tm.WysylkaPrzez.Add(intAdr);                            
                        }
                        
                        var delAdr= GetDeliveryAddress(orderTransport);
                        if (delAdr!=null)
                        {
                            tm.WysylkaDo = delAdr;
                        }

                        var sendAdr= GetOriginAddress(orderTransport);
                        if (sendAdr!=null)
                        {
                            tm.WysylkaZ = sendAdr;
                        }

                        // One TransportV3 element is added per stored transport order, in
                        // repository order. Nothing is deduplicated.
                        invoice.WarunkiTransakcji.Transport.Add(tm);
                    }
                }
            }
        }

        private string GetTrimmedNumber(string orderNumber)
        {
            // Unlike TrimString, an empty string becomes null here, so an empty reference is
            // omitted from the output rather than written as an empty value.
            if (String.IsNullOrEmpty(orderNumber))
            {
                return null;
            }
            // Numbers longer than 256 characters are cut. For example, a 300-character number
            // keeps its first 256 characters.
            int maxStringLength = 256;
            if (orderNumber?.Length > maxStringLength)
            {
                return orderNumber.Substring(0, maxStringLength);
            }            
            return orderNumber;           
        }
        /// <summary>
        /// Saving Contracts and Orders 
        /// </summary>
        private void SetContractAndOrder(FakturaV3 invoice, PrilaDex.Handel.Interfaces.Metadata.DTO.TradeBaseDocument tradeBaseDocument)
        {
            if (invoice.WarunkiTransakcji == null)
            {
                invoice.WarunkiTransakcji = new WarunkiTransakcjiV3();
            }
            KsefAdditionalInfoEntity additionalInfo = _ksefAdditionalInfoRepository.GetAdditionalInfoByDocumentId(tradeBaseDocument.Id.Value);
            if (additionalInfo != null)
            {
                // Both values are copied even when null, so a null in the additional info clears
                // anything set earlier on WarunkiTransakcji.
                invoice.WarunkiTransakcji.WalutaUmowna = additionalInfo.ContractualCurrency;
                invoice.WarunkiTransakcji.KursUmowny = additionalInfo.ContractualExchangeRate;
                var orderList = _ksefAdditionalInfoContractAndOrderRepository.GetKsefAdditionalInfoOrderByKsefAdditionalInfoId(additionalInfo.Id);
                if (orderList != null && orderList.Any())
                {
                    foreach (var item in orderList)
                    {
                        // The list is created lazily, so Zamowienia stays null when there are no
                        // orders. The same holds for Umowy below.
                        if (invoice.WarunkiTransakcji.Zamowienia == null)
                        {
                            invoice.WarunkiTransakcji.Zamowienia = new List<WarunkiTransakcjiV3.ZamowieniaV3>();
                        }
                        invoice.WarunkiTransakcji.Zamowienia.Add(new WarunkiTransakcjiV3.ZamowieniaV3()
                        {
                            DataZamowienia = item.ReferenceDate,
                            NrZamowienia = GetTrimmedNumber(item.ReferenceNumber),
                        });
                    }
                }
                var contractList = _ksefAdditionalInfoContractAndOrderRepository.GetKsefAdditionalInfoContractsByKsefAdditionalInfoId(additionalInfo.Id);
                if (contractList != null && contractList.Any())
                {
                    foreach (var item in contractList)
                    {
                        if (invoice.WarunkiTransakcji.Umowy == null)
                        {
                            invoice.WarunkiTransakcji.Umowy = new List<WarunkiTransakcjiV3.UmowyV3>();
                        }
                        invoice.WarunkiTransakcji.Umowy.Add(new WarunkiTransakcjiV3.UmowyV3()
                        {
                            DataUmowy = item.ReferenceDate,
                            NrUmowy = GetTrimmedNumber(item.ReferenceNumber),
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Saving Product batches element into invoice
        /// </summary>
        private void SetProductBatches(FakturaV3 invoice, PrilaDex.Handel.Interfaces.Metadata.DTO.TradeBaseDocument tradeBaseDocument)
        {
            if (invoice.WarunkiTransakcji == null)
            {
                invoice.WarunkiTransakcji = new WarunkiTransakcjiV3();
            }
            KsefAdditionalInfoEntity additionalInfo = _ksefAdditionalInfoRepository.GetAdditionalInfoByDocumentId(tradeBaseDocument.Id.Value);
            if (additionalInfo == null)
            {
                return;
            }

            if (!String.IsNullOrEmpty(additionalInfo.TermsOfDelivery))
            {
                invoice.WarunkiTransakcji.WarunkiDostawy = GetTrimmedNumber(additionalInfo.TermsOfDelivery);
            }
            // The flag is written only when true. A false value leaves whatever
            // PodmiotPosredniczacy already holds.
            if (additionalInfo.IsIntermediarySelected)
            {
                invoice.WarunkiTransakcji.PodmiotPosredniczacy = additionalInfo.IsIntermediarySelected;
            }
            List<KsefAdditionalInfoBatchEntity> productBatchList = _ksefAdditionalInfoBatchRepository.GetAdditionalInfoBatchByKsefAdditionalInfoId(additionalInfo.Id);
            if (productBatchList != null && productBatchList.Any())
            {
                // Take up to 1000 batch numbers, skipping null or empty ones
                invoice.WarunkiTransakcji.NrPartiiTowaru = productBatchList
                    .Where(x => !String.IsNullOrEmpty(x.ProductBatchNumber?.Trim()))
                    .Select(x => GetTrimmedNumber(x.ProductBatchNumber))
                    .Take(1000)
                    .ToList();
            }
        }

        /// <summary>
        /// Saving all trasaction conditions element into invoice
        /// </summary>
        private void SetTransactionConditions(FakturaV3 invoice, PrilaDex.Handel.Interfaces.Metadata.DTO.TradeBaseDocument tradeBaseDocument)
        {
            if (tradeBaseDocument == null)
            {
                return;
            }
            // Only sale documents get transaction terms. Other document types return with
            // WarunkiTransakcji untouched.
            if (!(tradeBaseDocument is SaleDocument))
            {
                return;
            }
            // Each step looks up the additional info again by document id. Each step also creates
            // WarunkiTransakcji if it is missing, so the steps do not depend on one another for
            // that object.
            SetForeginOrdersForTransactionConditions(invoice, tradeBaseDocument);
            SetTransport(invoice, tradeBaseDocument);
            SetProductBatches(invoice, tradeBaseDocument);
            SetContractAndOrder(invoice, tradeBaseDocument);
        }

        /// <summary>
        /// Saving settlements element into invoice
        /// </summary>
        private RozliczenieV3 GetSettlement(PrilaDex.Handel.Interfaces.Metadata.DTO.TradeBaseDocument tradeBaseDocument)
        {
            var additionalInfo = _ksefAdditionalInfoRepository.GetAdditionalInfoByDocumentId(tradeBaseDocument.Id.Value);
            if (additionalInfo == null)
            {
                return null;
            }
            // Both lists start empty so the loops can add to them without null checks.
            var rozlic = new RozliczenieV3()
            {
                Obciazenia = new List<RozliczenieV3.ObciazenieV3>(),
                Odliczenia = new List<RozliczenieV3.OdliczenieV3>()
            };
            var chargeList = _ksefAdditionalInfoChargeRepository.GetKsefAdditionalInfoChargesByKsefAdditionalInfoId(additionalInfo.Id);
            if (chargeList != null && chargeList.Any())
            {
                foreach (var item in chargeList)
                {
                    var chrgr = new RozliczenieV3.ObciazenieV3();
                    // Amount and reason are copied as stored, with no trimming and no sign check.
                    chrgr.KwotaObciazenia = item.Amount;
                    chrgr.PowodObciazenia = item.Reason;
                    rozlic.Obciazenia.Add(chrgr);
                }
            }
            var deductionList = _ksefAdditionalInfoDeductionRepository.GetKsefAdditionalInfoDeductionsByKsefAdditionalInfoId(additionalInfo.Id);
            if (deductionList != null && deductionList.Any())
            {
                foreach (var item in deductionList)
                {
                    var abate = new RozliczenieV3.OdliczenieV3();
                    abate.KwotaOdliczenia = item.Amount;
                    abate.PowodOdliczenia = item.Reason;
                    rozlic.Odliczenia.Add(abate);
                }
            }
            // A settlement with neither charges nor deductions is reported as null, so no empty
            // settlement element is emitted. A null is also returned when no additional info
            // exists.
            if (!rozlic.Obciazenia.Any() && !rozlic.Odliczenia.Any())
            {
                rozlic = null;
            }
            return rozlic;
        }
        /// <summary>
        /// Zdefniowanie czy podmiot powinien zostać zaraportowany jako polski, zagraniczny czy firma z UE, a co za tym idzię określono czym NIP powinien być w wysyłanej fakturze w elemencie podmiotu np element Podmiot1.NIP czy Podmiot1.KodUE.
        /// W przypadku podania internalId jest to Third-PartyNoId, nip jak jako 'NIP', nipUE jako 'VATID'
        /// </summary>
        private (PartyIdentifierType Type, string Value) GetPartyIdentifierTypeForIncidentContractor(
            string internalId,
            string normalizedNip,
            string normalizedNipUe,
            string nip,
            string receiverCountry,
            bool vies,
            bool isCountryFromEu,
			bool isThirdPartyWithoutIdSetting)
        {
            string customerNipValue = null;
            // The checks below run in priority order and the first match wins: internal id, then
            // Polish NIP, then EU VAT number, then any other tax number, else none. Only the
            // "Other" branch fills the value, so every other type returns a null value and the
            // caller must take the identifier from elsewhere.
            PartyIdentifierType customerNipType;
            if (!string.IsNullOrWhiteSpace(internalId))
            {
                customerNipType = PartyIdentifierType.Internal;
            }
            else if (!string.IsNullOrWhiteSpace(normalizedNip) && string.Equals(receiverCountry, "PL", StringComparison.OrdinalIgnoreCase))
            {
                customerNipType = PartyIdentifierType.Nip;
            }
            else if (!string.IsNullOrWhiteSpace(normalizedNipUe) && !string.Equals(receiverCountry, "PL", StringComparison.OrdinalIgnoreCase) && vies && isCountryFromEu)
            {
                customerNipType = PartyIdentifierType.NipUe;
            }
            else if (!string.IsNullOrWhiteSpace(nip))
            {
                customerNipType = PartyIdentifierType.Other;
                // When the raw number starts with the receiver country code, the first two
                // characters are cut off. For example, nip "DE123456789" with receiverCountry "DE"
                // gives "123456789". The cut is always two characters, whatever the length of
                // receiverCountry. A number shorter than two characters is kept as is.
                if (!string.IsNullOrEmpty(receiverCountry) && nip.Length >= 2 && nip.StartsWith(receiverCountry, StringComparison.OrdinalIgnoreCase))
                {
                    customerNipValue = nip.Substring(2);
                }
                else
                {
                    customerNipValue = nip;
                }
            }
            else
            {
                customerNipType = PartyIdentifierType.None;
            }
			// This setting overrides every branch above and forces None. customerNipValue is not
			// cleared, so an "Other" number can still come back paired with the None type.
			if (isThirdPartyWithoutIdSetting)
			{
				customerNipType =  PartyIdentifierType.None;
			}
			return (customerNipType, customerNipValue);
        }
    }
}
