/*
 * Fills the transaction-conditions, settlement and third-party sections of an FA_v2 invoice from
 * the KSeF additional data stored for a trade document. SetTransactionConditions is the entry
 * point for transaction conditions. It runs only for sale documents and calls the foreign-order,
 * transport, batch and contract/order steps in that order. Each step creates
 * invoice.WarunkiTransakcji if needed and fetches the document's additional info again by document
 * id. GetSettlement builds charges and deductions, and GetThirdParty merges a receiver derived
 * from the document header with the stored other parties, mapped through CreateDaneIdentyfikacyjne
 * and MapRoleToRolaPodmiotu3.
 */
using PrilaDex.Handel.ApplicationLayer.Interfaces.EArchive;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Subjects.Interfaces.Contractors.DTO;
using Symfonia.PL.Common.eArchive.DTO;
using Symfonia.PL.Common.eArchive.DTO.Enums;
using System.Collections.Generic;
using System.Linq;
using KsefContractFormater = Symfonia.PL.Common.eArchive.API.Tools.KsefContractFormater;

namespace PrilaDex.Handel.ApplicationLayer.Services.EArchive
{
    /// <summary>
    /// Implementacja usługi odpowiedzialnej za obsługę faktur eArchive w wersji V2 (FA_v2) dla integracji z KSeF.
    /// </summary>
    public partial class EArchiveInvoiceV2Service : IEArchiveInvoiceService
    {
        /// <summary>
        /// Adds one TransportV2 entry to invoice.WarunkiTransakcji.Transport for each stored
        /// transport order, appending to any entries already present. When the document has no
        /// additional info or no transport orders, the Transport list is still created and stays
        /// empty.
        /// </summary>
        private void SetTransport(Symfonia.PL.Common.eArchive.DTO.FakturaV2 invoice, PrilaDex.Handel.Interfaces.Metadata.DTO.TradeBaseDocument tradeBaseDocument)
        {
            if (invoice.WarunkiTransakcji == null)
            {
                invoice.WarunkiTransakcji = new Symfonia.PL.Common.eArchive.DTO.WarunkiTransakcjiV2();
            }

            if (invoice.WarunkiTransakcji.Transport == null)
            {
                invoice.WarunkiTransakcji.Transport = new List<Symfonia.PL.Common.eArchive.DTO.WarunkiTransakcjiV2.TransportV2>();
            }

            // Each setter reads the additional info independently, so the transport section does
            // not depend on the other transaction-condition steps having run first.
            var ksefAdditionalInfo = _ksefAdditionalInfoRepository.GetAdditionalInfoByDocumentId(tradeBaseDocument.Id.Value);
            if (ksefAdditionalInfo != null)
            {
                var transportOrder = _ksefAdditionalInfoTransportOrdersRepository
                                .GetAdditionalInfoTransportOrdersByKsefAdditionalInfoId(ksefAdditionalInfo.Id);

                if (transportOrder != null && transportOrder.Any())
                {
                    foreach (var tOrder in transportOrder)
                    {
                        var transport = new Symfonia.PL.Common.eArchive.DTO.WarunkiTransakcjiV2.TransportV2();

                        // Transport type value 9 is the free-text case: TransportInny is set and
                        // only the description, cut to 50 characters, is sent. Every other value
                        // goes through GetTransportKnind, and a null result leaves
                        // RodzajTransportu unset.
                        if ((int)tOrder.TransportType.Value == 9)
                        {
                            transport.TransportInny = true;
                            transport.OpisInnegoTransportu = TrimString(tOrder.OtherTransportDescription, 50);
                        }
                        else
                        {
                            transport.TransportInny = false;
                            var transportKind = GetTransportKnind((KsefTransportV2RodzajTransportu)tOrder.TransportType.Value);
                            if (transportKind.HasValue)
                            {
                                transport.RodzajTransportu = (RodzajTransportu)transportKind;
                            }
                        }

                        // Cargo value 21 is handled like transport type 9: LadunekInny with a
                        // 50-character description. Any other value is mapped through
                        // GetCargoKind. A null CargoDescription does not equal 21, so it also
                        // takes the mapping branch.
                        if ((int?)tOrder.CargoDescription == 21)
                        {
                            transport.OpisInnegoLadunku = TrimString(tOrder.OtherCargoDescription, 50);
                            transport.LadunekInny = true;
                        }
                        else
                        {
                            transport.LadunekInny = false;
                            var cargoKind = GetCargoKind((KsefTransportV2Ladunek)tOrder.CargoDescription);
                            if (cargoKind.HasValue)
                            {
                                transport.OpisLadunku = (Ladunek)cargoKind;
                            }
                        }

                        // Optional text and date fields are copied only when present, so empty
                        // strings never overwrite the DTO defaults.
                        if (!string.IsNullOrEmpty(tOrder.TransportOrderNumber))
                        {
                            transport.NrZleceniaTransportu = tOrder.TransportOrderNumber;
                        }

                        if (!string.IsNullOrEmpty(tOrder.PackageUnit))
                        {
                            transport.JednostkaOpakowania = tOrder.PackageUnit;
                        }

                        if (tOrder.StartDate.HasValue)
                        {
                            transport.DataGodzRozpTransportu = tOrder.StartDate;
                        }

                        if (tOrder.EndDate.HasValue)
                        {
                            transport.DataGodzZakTransportu = tOrder.EndDate;
                        }

                        // Carrier and the three addresses come from helpers that return null when
                        // the order has no such data. A null result leaves that element out of the
                        // transport entry.
                        var transportCarrierData = GetCarrierData(tOrder);
                        if (transportCarrierData != null)
                        {
                            transport.Przewoznik = transportCarrierData;
                        }

                        var intermediateAddress = GetIntermediateAddress(tOrder);
                        if (intermediateAddress != null)
                        {
                            // The TransportV2 is new on each iteration, so WysylkaPrzez is created
                            // here and holds at most the one intermediate address of this order.
                            if (transport.WysylkaPrzez == null)
                            {
                                transport.WysylkaPrzez = new List<AdresV2>();
                            }
                            transport.WysylkaPrzez.Add(intermediateAddress);
                        }

                        var deliveryAddress = GetDeliveryAddress(tOrder);
                        if (deliveryAddress != null)
                        {
                            transport.WysylkaDo = deliveryAddress;
                        }

                        var originAddress = GetOriginAddress(tOrder);
                        if (originAddress != null)
                        {
                            transport.WysylkaZ = originAddress;
                        }

                        // The entry is added even when every optional field above was skipped, so
                        // each transport order yields exactly one Transport element.
                        invoice.WarunkiTransakcji.Transport.Add(transport);
                    }
                }
            }
        }

        /// <summary>
        /// Normalises reference text to at most 256 characters. Null or empty input becomes null.
        /// For example, a 300-character number returns its first 256 characters, and a 10-character
        /// one is returned unchanged.
        /// </summary>
        private string GetTrimmedNumber(string orderNumber)
        {
            if (string.IsNullOrEmpty(orderNumber))
            {
                return null;
            }
            var maxLength = 256;
            return orderNumber?.Length > maxLength
                ? orderNumber.Substring(0, maxLength)
                : orderNumber;
        }

        /// <summary>
        /// Copies the contractual currency and rate, then appends one order entry per stored order
        /// and one contract entry per stored contract. WalutaUmowna and KursUmowny are assigned
        /// whenever additional info exists, even if they are null there.
        /// </summary>
        private void SetContractAndOrder(Symfonia.PL.Common.eArchive.DTO.FakturaV2 invoice, PrilaDex.Handel.Interfaces.Metadata.DTO.TradeBaseDocument tradeBaseDocument)
        {
            if (invoice.WarunkiTransakcji == null)
            {
                invoice.WarunkiTransakcji = new Symfonia.PL.Common.eArchive.DTO.WarunkiTransakcjiV2();
            }

            var ksefAdditionalInfo = _ksefAdditionalInfoRepository.GetAdditionalInfoByDocumentId(tradeBaseDocument.Id.Value);
            if (ksefAdditionalInfo != null)
            {
                invoice.WarunkiTransakcji.WalutaUmowna = ksefAdditionalInfo.ContractualCurrency;
                invoice.WarunkiTransakcji.KursUmowny = ksefAdditionalInfo.ContractualExchangeRate;
                // The Zamowienia and Umowy lists are created lazily inside the loops, so they stay
                // null rather than empty when there are no stored orders or contracts.
                var contractOrders = _ksefAdditionalInfoContractAndOrderRepository.GetKsefAdditionalInfoOrderByKsefAdditionalInfoId(ksefAdditionalInfo.Id);

                if (contractOrders != null && contractOrders.Any())
                {
                    foreach (var order in contractOrders)
                    {
                        if (invoice.WarunkiTransakcji.Zamowienia == null)
                        {
                            invoice.WarunkiTransakcji.Zamowienia = new List<Symfonia.PL.Common.eArchive.DTO.WarunkiTransakcjiV2.ZamowieniaV2>();
                        }
                        // Order and contract numbers pass through GetTrimmedNumber. An empty
                        // reference number is therefore sent as null, not as an empty string.
                        invoice.WarunkiTransakcji.Zamowienia.Add(new Symfonia.PL.Common.eArchive.DTO.WarunkiTransakcjiV2.ZamowieniaV2
                        {
                            DataZamowienia = order.ReferenceDate,
                            NrZamowienia = GetTrimmedNumber(order.ReferenceNumber)
                        });
                    }
                }

                var contracts = _ksefAdditionalInfoContractAndOrderRepository.GetKsefAdditionalInfoContractsByKsefAdditionalInfoId(ksefAdditionalInfo.Id);

                if (contracts != null && contracts.Any())
                {
                    foreach (var contract in contracts)
                    {
                        if (invoice.WarunkiTransakcji.Umowy == null)
                        {
                            invoice.WarunkiTransakcji.Umowy = new List<Symfonia.PL.Common.eArchive.DTO.WarunkiTransakcjiV2.UmowyV2>();
                        }
                        invoice.WarunkiTransakcji.Umowy.Add(new Symfonia.PL.Common.eArchive.DTO.WarunkiTransakcjiV2.UmowyV2
                        {
                            DataUmowy = contract.ReferenceDate,
                            NrUmowy = GetTrimmedNumber(contract.ReferenceNumber)
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Sets delivery terms, the intermediary flag and product batch numbers. Unlike the other
        /// setters, it returns early when there is no additional info, leaving only an empty
        /// WarunkiTransakcji behind.
        /// </summary>
        private void SetProductBatches(Symfonia.PL.Common.eArchive.DTO.FakturaV2 invoice, PrilaDex.Handel.Interfaces.Metadata.DTO.TradeBaseDocument tradeBaseDocument)
        {
            if (invoice.WarunkiTransakcji == null)
            {
                invoice.WarunkiTransakcji = new Symfonia.PL.Common.eArchive.DTO.WarunkiTransakcjiV2();
            }

            var ksefAdditionalInfo = _ksefAdditionalInfoRepository.GetAdditionalInfoByDocumentId(tradeBaseDocument.Id.Value);
            if (ksefAdditionalInfo == null)
            {
                return;
            }

            // Delivery terms reuse GetTrimmedNumber, which limits them to 256 characters.
            if (!string.IsNullOrEmpty(ksefAdditionalInfo.TermsOfDelivery))
                invoice.WarunkiTransakcji.WarunkiDostawy = GetTrimmedNumber(ksefAdditionalInfo.TermsOfDelivery);

            // PodmiotPosredniczacy is written only when the flag is true, so a false value leaves
            // whatever the DTO already holds.
            if (ksefAdditionalInfo.IsIntermediarySelected)
                invoice.WarunkiTransakcji.PodmiotPosredniczacy = ksefAdditionalInfo.IsIntermediarySelected;

            // Batch numbers that are empty or whitespace-only are dropped. The rest are cut to 256
            // characters with their original whitespace kept, and only the first 1000 are used.
            // The result replaces any earlier NrPartiiTowaru list.
            var batches = _ksefAdditionalInfoBatchRepository.GetAdditionalInfoBatchByKsefAdditionalInfoId(ksefAdditionalInfo.Id);
            if (batches != null && batches.Any())
            {
                invoice.WarunkiTransakcji.NrPartiiTowaru = batches
                    .Where(x => !string.IsNullOrEmpty(x.ProductBatchNumber?.Trim()))
                    .Select(x => GetTrimmedNumber(x.ProductBatchNumber))
                    .Take(1000)
                    .ToList();
            }
        }

        /// <summary>
        /// Entry point for the transaction-conditions section. Null documents and any document that
        /// is not a SaleDocument are ignored, so purchase and other documents get no
        /// WarunkiTransakcji from here.
        /// </summary>
        private void SetTransactionConditions(Symfonia.PL.Common.eArchive.DTO.FakturaV2 invoice, PrilaDex.Handel.Interfaces.Metadata.DTO.TradeBaseDocument tradeBaseDocument)
        {
            if (tradeBaseDocument == null)
            {
                return;
            }

            if (tradeBaseDocument is not PrilaDex.Handel.Interfaces.Metadata.DTO.SaleDocument)
            {
                return;
            }

            // Foreign orders run first, followed by transport, batches and finally contracts and
            // orders. Each step only adds or sets its own properties on the shared
            // WarunkiTransakcji.
            SetForeginOrdersForTransactionConditions(invoice, tradeBaseDocument);

            SetTransport(invoice, tradeBaseDocument);

            SetProductBatches(invoice, tradeBaseDocument);

            SetContractAndOrder(invoice, tradeBaseDocument);
        }

        /// <summary>
        /// Metoda pobiera informacje o obciążeniach i odliczeniach rozliczenia faktury  z danych dodatkowych KSeF oraz przypisuje je do tworzonej faktury.
        /// </summary>
        /// <param name="tradeBaseDocument">Dokument do obsługi.</param>
        /// <returns>rozliczenie.</returns>
        private Symfonia.PL.Common.eArchive.DTO.Rozliczenie GetSettlement(PrilaDex.Handel.Interfaces.Metadata.DTO.TradeBaseDocument tradeBaseDocument)
        {
            // The settlement is always returned non-null, with both lists created up front. A
            // document without additional info yields two empty lists.
            Symfonia.PL.Common.eArchive.DTO.Rozliczenie rozliczenie = new Symfonia.PL.Common.eArchive.DTO.Rozliczenie();
            rozliczenie.Obciazenia = new List<Symfonia.PL.Common.eArchive.DTO.Rozliczenie.Obciazenie>();
            rozliczenie.Odliczenia = new List<Symfonia.PL.Common.eArchive.DTO.Rozliczenie.Odliczenie>();

            var ksefAdditionalInfo = _ksefAdditionalInfoRepository.GetAdditionalInfoByDocumentId(tradeBaseDocument.Id.Value);
            if (ksefAdditionalInfo == null)
            {
                return rozliczenie;
            }

            // Each stored charge becomes one Obciazenie with its amount and reason copied as is.
            // The same happens below for deductions into Odliczenia.
            var charges = _ksefAdditionalInfoChargeRepository.GetKsefAdditionalInfoChargesByKsefAdditionalInfoId(ksefAdditionalInfo.Id);
            if (charges != null && charges.Any())
            {
                foreach (var charge in charges)
                {
                    Symfonia.PL.Common.eArchive.DTO.Rozliczenie.Obciazenie obciazenieItem = new Symfonia.PL.Common.eArchive.DTO.Rozliczenie.Obciazenie();

                    obciazenieItem.KwotaObciazenia = charge.Amount;
                    obciazenieItem.PowodObciazenia = charge.Reason;

                    rozliczenie.Obciazenia.Add(obciazenieItem);
                }
            }
            var deductions = _ksefAdditionalInfoDeductionRepository.GetKsefAdditionalInfoDeductionsByKsefAdditionalInfoId(ksefAdditionalInfo.Id);
            if (deductions != null && deductions.Any())
            {
                foreach (var deduction in deductions)
                {
                    Symfonia.PL.Common.eArchive.DTO.Rozliczenie.Odliczenie odliczenie = new Symfonia.PL.Common.eArchive.DTO.Rozliczenie.Odliczenie();

                    odliczenie.KwotaOdliczenia = deduction.Amount;
                    odliczenie.PowodOdliczenia = deduction.Reason;

                    rozliczenie.Odliczenia.Add(odliczenie);
                }
            }
            return rozliczenie;
        }

        /// <summary>
        /// Metoda pobiera dane o stronach pośrednich do faktury z repozytorium i tworzy obiekt typu TrzeciPodmiotV2 z informacjami.
        /// </summary>
        /// <param name="tradeBaseDocument">Dokument do obsługi.</param>
        /// <returns>Lista stron pośrednich.</returns>
        private List<Symfonia.PL.Common.eArchive.DTO.TrzeciPodmiotV2> GetThirdParty(PrilaDex.Handel.Interfaces.Metadata.DTO.TradeBaseDocument tradeBaseDocument)
        {
            // Purchase documents return an empty list before any repository access. For other
            // documents, the header receiver is added first, then the stored other parties.
            var thirdParties = new List<Symfonia.PL.Common.eArchive.DTO.TrzeciPodmiotV2>();

            if (tradeBaseDocument is PrilaDex.Handel.Interfaces.Metadata.DTO.PurchaseDocument)
            {
                return thirdParties;
            }
            if (tradeBaseDocument != null)
            {
                // The header receiver is considered only when ReceiverId has no value.
                // CreateReceiverThirdParty may still return null, in which case nothing is added.
                var hasForeignContractor = tradeBaseDocument.ReceiverId.Value != null;
                if (!hasForeignContractor)
                {
                    var receiverThirdParty = CreateReceiverThirdParty(tradeBaseDocument);
                    if (receiverThirdParty is not null)
                    {
                        thirdParties.Add(receiverThirdParty);
                    }
                }
            }

            // Stored parties are mapped by MapToTrzeciPodmiotV2, which drops Recipient entries, so
            // only the header logic above produces a receiver.
            var otherPartiesDto = _ksefOtherPartyRepository.GetOtherPartiesByDocumentId(tradeBaseDocument.Id.Value);
            if (otherPartiesDto != null && otherPartiesDto.Count > 0)
            {
                thirdParties.AddRange(MapToTrzeciPodmiotV2(otherPartiesDto));
            }

            // For every party whose identification uses NrId, KodKraju is cleared after mapping.
            // This also applies to stored parties, whose KodKraju was set from CountryCode in
            // CreateDaneIdentyfikacyjne.
            foreach (var party in thirdParties)
            {
                if (!string.IsNullOrEmpty(party.DaneIdentyfikacyjne.NrId))
                {
                    party.DaneIdentyfikacyjne.KodKraju = null;
                }
            }

            return thirdParties;
        }

        /// <summary>
        /// Builds the receiver as a third party with role Odbiorca, or returns null when the
        /// receiver should not appear.
        /// </summary>
        private Symfonia.PL.Common.eArchive.DTO.TrzeciPodmiotV2 CreateReceiverThirdParty(PrilaDex.Handel.Interfaces.Metadata.DTO.TradeBaseDocument tradeBaseDocument)
        {
            var receiverThirdParty = new Symfonia.PL.Common.eArchive.DTO.TrzeciPodmiotV2();
            receiverThirdParty.DaneIdentyfikacyjne = new Symfonia.PL.Common.eArchive.DTO.TrzeciPodmiotV2.TDaneIdentyfikacyjneTrzeciPodmiotV2();
            // Missing NIPs become empty strings, so two absent NIPs compare as equal.
            var contractorNip = tradeBaseDocument.ContractorData.NIP.Value ?? string.Empty;
            var receiverNip = tradeBaseDocument.ReceiverData.NIP.Value ?? string.Empty;

            // Jeśli nazwy, NIPy i adresy kontrahenta i odbiorcy są identyczne, nie dodajemy strony pośredniej
            if (tradeBaseDocument.ContractorData.Name.Value.Equals(tradeBaseDocument.ReceiverData.Name.Value)
                && contractorNip.Equals(receiverNip))
            {
                // Contractor and receiver with the same name and NIP are skipped only when their
                // full addresses are also equal. If the contractor address is missing or the
                // addresses differ, the receiver is still built.
                string contractorAddress = tradeBaseDocument.ContractorData.Address?.GetFullAddress();
                string receiverAddress = tradeBaseDocument.ReceiverData.Address?.GetFullAddress();

                if (contractorAddress is not null && contractorAddress.Equals(receiverAddress))
                    return null;
            }
            else if (string.IsNullOrEmpty(tradeBaseDocument.ReceiverData.Name.Value))
            {
                // A receiver whose name and NIP differ from the contractor's but whose name is
                // empty is skipped. This check is not reached when name and NIP match.
                return null;
            }

            // With a KSeF department value, the receiver is identified by IdWew. IdWew is the
            // receiver NIP formatted by KsefContractFormater.FormatNIP for the receiver's country,
            // then a hyphen, then the department value. The name is taken from ReceiverAddressName
            // rather than the receiver's name.
            if (!string.IsNullOrEmpty(tradeBaseDocument.ReceiverData.KsefDepartmentValue.Value))
            {
                receiverThirdParty.DaneIdentyfikacyjne.IdWew = $"{KsefContractFormater.FormatNIP(receiverNip, tradeBaseDocument.ReceiverData.Address?.Country.Value)}-{tradeBaseDocument.ReceiverData.KsefDepartmentValue.Value}";
                receiverThirdParty.DaneIdentyfikacyjne.PelnaNazwa = tradeBaseDocument.ReceiverAddressName.Value;
            }
            else
            {
                // Without a department, the four-part tuple supplies NIP, KodUe, NrVatUe and NrId
                // in that order. KodKraju set here is later cleared by GetThirdParty if NrId is
                // filled.
                var nipKodUeNrVatUeNrId = GetNipKodUeNrVatUeNrId(tradeBaseDocument.ReceiverData, tradeBaseDocument.ReceiverId.Value);
                receiverThirdParty.DaneIdentyfikacyjne.NIP = nipKodUeNrVatUeNrId.Item1;
                receiverThirdParty.DaneIdentyfikacyjne.KodUe = nipKodUeNrVatUeNrId.Item2;
                receiverThirdParty.DaneIdentyfikacyjne.NrVatUe = nipKodUeNrVatUeNrId.Item3;
                receiverThirdParty.DaneIdentyfikacyjne.NrId = nipKodUeNrVatUeNrId.Item4;
                receiverThirdParty.DaneIdentyfikacyjne.KodKraju = tradeBaseDocument.ReceiverData.Address?.Country.Value;
                receiverThirdParty.DaneIdentyfikacyjne.PelnaNazwa = tradeBaseDocument.ReceiverData.Name.Value;
            }

            // The address is sent as a country code plus the whole address flattened into AdresL1.
            // It is omitted when the receiver has no address.
            if (tradeBaseDocument.ReceiverData.Address != null)
            {
                receiverThirdParty.Adres = new Symfonia.PL.Common.eArchive.DTO.AdresV2()
                {
                    KodKraju = tradeBaseDocument.ReceiverData.Address?.Country.Value,
                    AdresL1 = tradeBaseDocument.ReceiverData.Address?.GetFullAddress()
                };
            }

            receiverThirdParty.Rola = RolaPodmiotu3.Odbiorca;

            // The client number is looked up only when the receiver references a stored
            // contractor.
            if (tradeBaseDocument.ReceiverId.Value.HasValue)
            {
                Contractor contractor = contractorsRepository.GetContractor(tradeBaseDocument.ReceiverId.Value.Value);
                receiverThirdParty.NrKlienta = GetClientNumber(contractor);
            }

            return receiverThirdParty;
        }

        /// <summary>
        /// Maps stored other parties to FA_v2 third parties, skipping those with the Recipient
        /// role. Null or empty input gives an empty list.
        /// </summary>
        private List<Symfonia.PL.Common.eArchive.DTO.TrzeciPodmiotV2> MapToTrzeciPodmiotV2(List<PrilaDex.Handel.Interfaces.DTO.KsefOtherPartyDto> source)
        {
            if (source == null || source.Count == 0)
                return new List<Symfonia.PL.Common.eArchive.DTO.TrzeciPodmiotV2>();

            // ProcentowyUdzial is kept only for AdditionalBuyer and OpisRoliInnej only for
            // OtherParty. Rola is null for roles without a mapping in MapRoleToRolaPodmiotu3, and
            // OtherParty is one of them.
            return source
                .Where(x => x.Role != PrilaDex.Handel.BusinessLayer.Enums.KsefOtherPartyRole.Recipient)
                .Select(party => new Symfonia.PL.Common.eArchive.DTO.TrzeciPodmiotV2()
                {
                    Rola = MapRoleToRolaPodmiotu3(party.Role),
                    ProcentowyUdzial = party.Role == KsefOtherPartyRole.AdditionalBuyer ? party.SharePercentage : null,
                    OpisRoliInnej = party.Role == KsefOtherPartyRole.OtherParty ? party.RoleDescription : null,
                    NrKlienta = party.ContractorId.HasValue ? GetClientNumber(contractorsRepository.GetContractor(party.ContractorId.Value)) : null,
                    NrEORI = party.Eori,
                    DaneIdentyfikacyjne = CreateDaneIdentyfikacyjne(party),
                    Adres = new AdresV2()
                    {
                        KodKraju = party.CountryCode,
                        AdresL1 = party.Address,
                        GLN = party.Gln
                    },
                    DaneKontaktowe = new List<Symfonia.PL.Common.eArchive.DTO.PodmiotV2Base.TDaneKontaktoweV2>()
                    {
                        new Symfonia.PL.Common.eArchive.DTO.PodmiotV2Base.TDaneKontaktoweV2()
                        {
                            // Exactly one contact entry is always emitted, even when both email
                            // and phone are null.
                            Email = party.Email,
                            Telefon = party.Phone
                        }
                    }
                })
                .ToList();
        }

        /// <summary>
        /// KodKraju and the full name are always filled, and the identifier type then decides which
        /// single identification field is set. An identifier type not listed in the switch leaves
        /// only the name and country code.
        /// </summary>
        private Symfonia.PL.Common.eArchive.DTO.TrzeciPodmiotV2.TDaneIdentyfikacyjneTrzeciPodmiotV2 CreateDaneIdentyfikacyjne(PrilaDex.Handel.Interfaces.DTO.KsefOtherPartyDto party)
        {
            var daneId = new Symfonia.PL.Common.eArchive.DTO.TrzeciPodmiotV2.TDaneIdentyfikacyjneTrzeciPodmiotV2()
            {
                PelnaNazwa = party.Name,
                KodKraju = party.CountryCode,
            };

            switch (party.IdentifierType)
            {
                case PrilaDex.Handel.BusinessLayer.Enums.PartyIdentifierType.WithoutId:
                    daneId.BrakId = true;
                    break;
                case PrilaDex.Handel.BusinessLayer.Enums.PartyIdentifierType.Nip:
                    daneId.NIP = party.Nip;
                    break;
                case PrilaDex.Handel.BusinessLayer.Enums.PartyIdentifierType.EuVat:
                    // For an EU VAT identifier, the party's country code doubles as KodUe next to
                    // the EU VAT number.
                    daneId.KodUe = party.CountryCode;
                    daneId.NrVatUe = party.NipUE;
                    break;
                case PrilaDex.Handel.BusinessLayer.Enums.PartyIdentifierType.OtherTaxId:
                    // Other tax identifiers are passed through
                    // KsefOtherTaxIdHelper.NormalizeNrIdV2 before being stored as NrId.
                    daneId.NrId = PrilaDex.Handel.BusinessLayer.Helpers.KsefOtherTaxIdHelper.NormalizeNrIdV2(party.OtherTaxId);
                    break;
                case PrilaDex.Handel.BusinessLayer.Enums.PartyIdentifierType.InternalId:
                    daneId.IdWew = party.InternalId;
                    break;
            }

            return daneId;
        }

        /// <summary>
        /// Translates the stored party role to the FA_v2 role. Any role not listed here maps to
        /// null, so the Rola of such a party stays null.
        /// </summary>
        private static RolaPodmiotu3? MapRoleToRolaPodmiotu3(PrilaDex.Handel.BusinessLayer.Enums.KsefOtherPartyRole role) => role switch
        {
            PrilaDex.Handel.BusinessLayer.Enums.KsefOtherPartyRole.Factor => RolaPodmiotu3.Faktor,
            PrilaDex.Handel.BusinessLayer.Enums.KsefOtherPartyRole.Receiver => RolaPodmiotu3.Odbiorca,
            PrilaDex.Handel.BusinessLayer.Enums.KsefOtherPartyRole.OriginalEntity => RolaPodmiotu3.PodmiotPierwotny,
            PrilaDex.Handel.BusinessLayer.Enums.KsefOtherPartyRole.AdditionalBuyer => RolaPodmiotu3.DodatkowyNabywca,
            PrilaDex.Handel.BusinessLayer.Enums.KsefOtherPartyRole.InvoiceIssuer => RolaPodmiotu3.WystawcaFaktury,
            PrilaDex.Handel.BusinessLayer.Enums.KsefOtherPartyRole.Payer => RolaPodmiotu3.DokonujacyPlatnosci,
            PrilaDex.Handel.BusinessLayer.Enums.KsefOtherPartyRole.LocalGovernmentIssuer => RolaPodmiotu3.JstWystawca,
            PrilaDex.Handel.BusinessLayer.Enums.KsefOtherPartyRole.LocalGovernmentReceiver => RolaPodmiotu3.JstOdbiorca,
            PrilaDex.Handel.BusinessLayer.Enums.KsefOtherPartyRole.VatGroupMemberIssuer => RolaPodmiotu3.CzlonekGrupyVatWystawca,
            PrilaDex.Handel.BusinessLayer.Enums.KsefOtherPartyRole.VatGroupMemberReceiver => RolaPodmiotu3.CzlonekGrupyVatOdbiorca,
            _ => null
        };
    }
}
