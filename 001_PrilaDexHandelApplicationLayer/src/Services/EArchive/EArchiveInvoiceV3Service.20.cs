/*
 * Builds the third-party (Podmiot3) entries of an FA(3) e-invoice from a trade document, together
 * with the KsefOtherPartyDto records they were built from. GetThirdParty is the entry point. For a
 * sale document with no linked receiver id, it turns the header receiver data into incidental
 * entries through CreateIncidentalReceiversThirdParty. That method picks roles from the main
 * contractor's JST and VAT group flags and the tax authorization coherence setting. Those entries
 * are flattened into DTOs, and the parties stored for the document are appended after them.
 * MapToTrzeciPodmiotV3 and CreateDaneIdentyfikacyjne turn each DTO into a schema object,
 * reconciling the identifier type with the country prefix of the linked contractor's tax number.
 */
using System;
using System.Collections.Generic;
using Symfonia.PL.Common.eArchive.DTO.FA3;
using PrilaDex.Handel.ApplicationLayer.Interfaces.EArchive;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.Interfaces.Services.KSeF;
using PrilaDex.Subjects.Interfaces.Contractors.Repositories;
using PrilaDex.Subjects.Interfaces.Contractors.DTO;
using PrilaDex.Handel.Interfaces.DTO;
using PrilaDex.Handel.BusinessLayer.Enums;
using System.Text.RegularExpressions;
using PrilaDex.Handel.BusinessLayer.Helpers;
using System.Linq;
using Symfonia.PL.Common.eArchive.API.Tools;
using Symfonia.PL.Common.eArchive.DTO;

namespace PrilaDex.Handel.ApplicationLayer.Services.EArchive
{
    public partial class EArchiveInvoiceV3Service : IEArchiveInvoiceService
    {
        /// <summary>
        /// Returns the schema entries and the DTOs they came from. Both lists are appended together
        /// and mapped one-to-one, so element i of the first was built from element i of the second.
        /// </summary>
        private (List<TrzeciPodmiotV3>, List<KsefOtherPartyDto>) GetThirdParty(TradeBaseDocument tradeBaseDocument)
        {
            bool isThirdPartyWithoutIdSetting;
            List<KsefOtherPartyDto> usedOtherParties = new List<KsefOtherPartyDto>();
            List<TrzeciPodmiotV3> thirdParties = new List<TrzeciPodmiotV3>();


            // Purchase documents get two empty lists before any repository or setting is read.
            if (tradeBaseDocument is PurchaseDocument)
            {
                return (thirdParties, usedOtherParties);
            }

            //dodanie pozycji "Inny odbiorca" z danych w nagłówku - jeżeli nie ma Id Panika-1122
            if (tradeBaseDocument != null && tradeBaseDocument.ReceiverId.Value == null)
            {
                // The result is null when neither flag is set and the setting is None. In the
                // single-receiver case it may also hold an entry whose first item is null, because
                // that null is not filtered there. The Where below drops such entries.
                var items = CreateIncidentalReceiversThirdParty(tradeBaseDocument);

                var thirdPartyWithRoles = items?.Where(x => x.Item1 != null);
                if (thirdPartyWithRoles != null && thirdPartyWithRoles.Any())
                {
                    var setting = _ksefAdditionalSettingsRepository.GetBySettingType(KsefAdditionalSettingsEnum.TaxAuthorizationCoherence);
                    // A missing setting row yields selector 0. Entries get BrakId from this flag,
                    // and GetPartyIdentifierTypeForIncidentContractor also receives it.
                    KsefAdditionalSettingsReceiverEnum taxAuthorizationCoherence = (KsefAdditionalSettingsReceiverEnum)(setting?.SettingSelector ?? 0);

                    isThirdPartyWithoutIdSetting = taxAuthorizationCoherence == KsefAdditionalSettingsReceiverEnum.WithoutId;


                    // Each built entry is flattened back into a DTO so it goes through the same
                    // MapToTrzeciPodmiotV3 path as stored parties. Only the fields listed here are
                    // carried over, and the final entry is built from the DTO alone. The
                    // identifier type and other tax id are recomputed from the identification
                    // fields, the literal false flag and the EU check of the country code.
                    var newOtherParties = thirdPartyWithRoles.Select(x =>
                                {
                                    var idAndType = GetPartyIdentifierTypeForIncidentContractor(x.Item1.DaneIdentyfikacyjne?.IdWew, x.Item1.DaneIdentyfikacyjne?.NIP, x.Item1.DaneIdentyfikacyjne?.NrVatUe, x.Item1.DaneIdentyfikacyjne?.NrId, x.Item1.DaneIdentyfikacyjne?.KodKraju, false, IsCountryFromUe(x.Item1.DaneIdentyfikacyjne?.KodKraju, tradeBaseDocument), isThirdPartyWithoutIdSetting);

                                    var type = idAndType.Item1;
                                    var otherTaxId = idAndType.Item2;
                                    return new KsefOtherPartyDto
                                    {
                                        Role = x.Item2,
                                        Name = x.Item1.DaneIdentyfikacyjne?.PelnaNazwa,
                                        Nip = x.Item1.DaneIdentyfikacyjne?.NIP,
                                        NipUE = x.Item1.DaneIdentyfikacyjne?.NrVatUe,
                                        OtherTaxId = otherTaxId,
                                        InternalId = x.Item1.DaneIdentyfikacyjne?.IdWew,
                                        IdentifierType = type,
                                        CountryCode = x.Item1.DaneIdentyfikacyjne?.KodKraju,
                                        Address = x.Item1.Adres?.AdresL1
                                    };
                                }).ToList();

                    if (newOtherParties != null && newOtherParties.Any())
                    {
                        // Mapping the whole new list at once keeps thirdParties and
                        // usedOtherParties in the same order.
                        thirdParties.AddRange(MapToTrzeciPodmiotV3(newOtherParties));
                        usedOtherParties.AddRange(newOtherParties);
                    }

                }
            }


            // Stored parties are added for every sale document, whether or not incidental receiver
            // entries were created. They always come after the incidental ones.
            var existingOtherParties = _ksefOtherPartyRepository.GetOtherPartiesByDocumentId(tradeBaseDocument.Id.Value);
            if (existingOtherParties != null && existingOtherParties.Any())
            {
                thirdParties.AddRange(MapToTrzeciPodmiotV3(existingOtherParties));
                usedOtherParties.AddRange(existingOtherParties);
            }


            return (thirdParties, usedOtherParties);
        }

        /// <summary>
        /// Returns the (JST, VAT group) flags of the document's main contractor. Only sale
        /// documents with a contractor id are looked up. Any other document, or a contractor the
        /// repository does not return, gives (false, false).
        /// </summary>
        private (bool, bool) GetContractorJstGv(TradeBaseDocument tradeBaseDocument)
        {
            if (tradeBaseDocument is SaleDocument && tradeBaseDocument.ContractorId.Value != null)
            {
                Contractor contractor = contractorsRepository.GetContractor((int)tradeBaseDocument.ContractorId.Value);

                if (contractor != null)
                {
                    return (contractor.JST, contractor.VATGroup);
                }
            }
            return (false, false);
        }


        /// <summary>
        /// When the contractor has neither flag, a None setting returns null. Otherwise it returns
        /// one InvoiceReceiver entry with role Item1, which may itself be null. When the contractor
        /// has a flag, one entry is made per set flag even if the setting is None: Item7 as
        /// JstAnotherEntity, then Item9 as GroupMemberEntity. Null entries are dropped, so with
        /// both flags set you get at most two entries. With only JST set and a receiver that
        /// duplicates the contractor, the list is empty.
        /// </summary>
        private List<(TrzeciPodmiotV3, KsefOtherPartyRole)> CreateIncidentalReceiversThirdParty(TradeBaseDocument tradeBaseDocument)
        {
            (bool isJst, bool isGv) = GetContractorJstGv(tradeBaseDocument);

            var setting = _ksefAdditionalSettingsRepository.GetBySettingType(KsefAdditionalSettingsEnum.TaxAuthorizationCoherence);
            KsefAdditionalSettingsReceiverEnum taxAuthorizationCoherence = (KsefAdditionalSettingsReceiverEnum)(setting?.SettingSelector ?? 0);
            // Passed down so each created entry is marked BrakId when the setting is WithoutId.
            bool thirdPartyWithoutId = taxAuthorizationCoherence == KsefAdditionalSettingsReceiverEnum.WithoutId;

            if (!isJst && !isGv)
            {
                if (taxAuthorizationCoherence == KsefAdditionalSettingsReceiverEnum.None)
                {
                    return null;
                }
                var thirdParty = CreateIncidentalReceiverThirdParty(tradeBaseDocument, RolaPodmiotu3V3.Item1, thirdPartyWithoutId);


                return new List<(TrzeciPodmiotV3, KsefOtherPartyRole)>
                {
                    (thirdParty, KsefOtherPartyRole.InvoiceReceiver)
                };
            }


            var result = new List<(TrzeciPodmiotV3, KsefOtherPartyRole)>();

            if (isJst)
            {
                var thirdPartyJst = CreateIncidentalReceiverThirdParty(tradeBaseDocument, RolaPodmiotu3V3.Item7, thirdPartyWithoutId);
                if (thirdPartyJst != null)
                {
                    result.Add((thirdPartyJst, KsefOtherPartyRole.JstAnotherEntity));
                }
            }

            if (isGv)
            {
                var thirdPartyGv = CreateIncidentalReceiverThirdParty(tradeBaseDocument, RolaPodmiotu3V3.Item9, thirdPartyWithoutId);
                if (thirdPartyGv != null)
                {
                    result.Add((thirdPartyGv, KsefOtherPartyRole.GroupMemberEntity));
                }
            }

            return result;

        }
        /// <summary>
        /// Returns null when the receiver repeats the contractor. That means the same name, the
        /// same NIP with null treated as empty, and the same non-null full address. It also returns
        /// null when the receiver differs but has no name. Example: contractor and receiver both
        /// named "ABC", with NIPs null and "", match on name and NIP. With equal addresses the
        /// result is null; with different addresses an entry is built.
        /// </summary>
        private TrzeciPodmiotV3 CreateIncidentalReceiverThirdParty(TradeBaseDocument tradeBaseDocument, RolaPodmiotu3V3 role, bool thirdPartyWithoutId)
        {
            TrzeciPodmiotV3 thirdParty = new TrzeciPodmiotV3();

            thirdParty.DaneIdentyfikacyjne = new TrzeciPodmiotV3.TDaneIdentyfikacyjneTrzeciPodmiotV3();

            // Null NIPs become empty strings so that a null and an empty NIP compare equal, and so
            // they can be formatted later.
            string contractorNip = tradeBaseDocument.ContractorData.NIP.Value ?? string.Empty;
            string receiverNip = tradeBaseDocument.ReceiverData.NIP.Value ?? string.Empty;

            if (tradeBaseDocument.ContractorData.Name.Value.Equals(tradeBaseDocument.ReceiverData.Name.Value)
                && contractorNip.Equals(receiverNip))
            {
                string contractorAddress = tradeBaseDocument.ContractorData.Address?.GetFullAddress();
                string receiverAddress = tradeBaseDocument.ReceiverData.Address?.GetFullAddress();
                // A contractor without an address is never treated as a duplicate, so an entry is
                // still built for the receiver.
                if (contractorAddress != null && contractorAddress.Equals(receiverAddress))
                {
                    return null;
                }
            }
            else if (string.IsNullOrEmpty(tradeBaseDocument.ReceiverData.Name.Value))
            {
                return null;
            }

            string email = null;
            string phone = null;

            // With a KSeF department value, the party is identified only by an internal id. That
            // id is the formatted receiver NIP, a hyphen and the department value. The name comes
            // from ReceiverAddressName instead of the receiver name, and the NIP, VAT UE and
            // country fields stay unset.
            if (!string.IsNullOrEmpty(tradeBaseDocument.ReceiverData.KsefDepartmentValue.Value))
            {
                thirdParty.DaneIdentyfikacyjne.IdWew = KsefContractFormater.FormatNIP(receiverNip, tradeBaseDocument.ReceiverData.Address?.Country.Value) + "-" + tradeBaseDocument.ReceiverData.KsefDepartmentValue.Value;
                thirdParty.DaneIdentyfikacyjne.PelnaNazwa = tradeBaseDocument.ReceiverAddressName.Value;

                email = tradeBaseDocument.ReceiverData.EmailThirdParty.Value;
                phone = tradeBaseDocument.ReceiverData.TelThirdParty.Value;
            }
            else
            {
                // Otherwise the identifiers come from the receiver data. The fourth tuple item is
                // not used here, and the country code is taken from the receiver address.
                var receiverDataIds = GetNipKodUeNrVatUeKrajIdInnyNrId(tradeBaseDocument.ReceiverData, tradeBaseDocument.ReceiverId.Value);

                thirdParty.DaneIdentyfikacyjne.NIP = receiverDataIds.Item1;
                thirdParty.DaneIdentyfikacyjne.KodUe = receiverDataIds.Item2;
                thirdParty.DaneIdentyfikacyjne.NrVatUe = receiverDataIds.Item3;
                thirdParty.DaneIdentyfikacyjne.NrId = receiverDataIds.Item5;
                thirdParty.DaneIdentyfikacyjne.KodKraju = tradeBaseDocument.ReceiverData.Address?.Country.Value;
                thirdParty.DaneIdentyfikacyjne.PelnaNazwa = tradeBaseDocument.ReceiverData.Name.Value;

                email = tradeBaseDocument.ReceiverData.EmailThirdParty.Value;
                phone = tradeBaseDocument.ReceiverData.TelThirdParty.Value;
            }

            List<PodmiotV3Base.TDaneKontaktoweV3> contactInformation = null;
            // Contact data is attached only when the setting allows it. Otherwise DaneKontaktowe
            // is explicitly null.
            if (_ksefContactInformationSettingService.ShouldSendContactInformationForThirdParty())
            {
                contactInformation = _ksefContactInformationSettingService.GetContactInformationFromKsefOtherParty(email, phone);
            }
            thirdParty.DaneKontaktowe = contactInformation;

            if (tradeBaseDocument.ReceiverData.Address != null)
            {
                // The address is set only when the full address text is non-empty. Its country
                // code comes from the receiver address.
                if (!string.IsNullOrEmpty(tradeBaseDocument.ReceiverData.Address?.GetFullAddress()))
                {
                    thirdParty.Adres = new AdresV3 { KodKraju = tradeBaseDocument.ReceiverData.Address?.Country.Value, AdresL1 = tradeBaseDocument.ReceiverData.Address?.GetFullAddress() };
                }
            }

            thirdParty.Rola = role;

            // BrakId is set in addition to any identifiers filled in above, not instead of them.
            if (thirdPartyWithoutId)
            {
                thirdParty.DaneIdentyfikacyjne.BrakId = true;
            }

            // Client number and correspondence address need a receiver id. As called from
            // GetThirdParty, the receiver id is always null here, so both stay unset on that path.
            if (tradeBaseDocument.ReceiverId.Value != null)
            {
                var receiver = contractorsRepository.GetContractor((int)tradeBaseDocument.ReceiverId.Value);
                thirdParty.NrKlienta = GetClientNumber(receiver);

                var contractorCorrespondenceAddress = _ksefCorrespondenceAddressService.ShouldSendCorrespondenceAddressForThirdParty() ? GetCorrespondenceAddressForContractor(receiver) : null;
                thirdParty.AdresKoresp = contractorCorrespondenceAddress;
            }

            return thirdParty;
        }

        /// <summary>
        /// True when at least one of the two values is non-empty.
        /// </summary>
        private bool HasContactData(string email, string Phone)
            => !string.IsNullOrEmpty(email) || !string.IsNullOrEmpty(Phone);


        /// <summary>
        /// Both settings are read once per call rather than once per party. The Select yields
        /// exactly one entry per DTO in source order, and an empty or null source gives an empty
        /// list.
        /// </summary>
        private List<TrzeciPodmiotV3> MapToTrzeciPodmiotV3(List<KsefOtherPartyDto> source)
        {
            if (source == null || source.Count == 0)
                return new List<TrzeciPodmiotV3>();

            var shouldSendAddressForThirdParty = _ksefCorrespondenceAddressService.ShouldSendCorrespondenceAddressForThirdParty();
            var shouldSendContactInformationForThirdParty = _ksefContactInformationSettingService.ShouldSendContactInformationForThirdParty();

            return source.Select(party =>
            {
                // A contractor lookup is done for each party that has a ContractorId. Parties
                // without one get no client number.
                var contractor = party.ContractorId.HasValue
                    ? contractorsRepository.GetContractor(party.ContractorId.Value)
                    : null;

                string nrKlienta = contractor != null
                    ? GetClientNumber(contractor)
                    : null;

                bool isFromDirectory = party.PartyType == KsefOtherPartyType.ExistingOtherParty;

                // Only parties of type ExistingOtherParty get a correspondence address, and only
                // with the setting on. A null contractor yields null from
                // GetCorrespondenceAddressForContractor.
                var adresKoresp = isFromDirectory && shouldSendAddressForThirdParty
                    ? GetCorrespondenceAddressForContractor(contractor)
                    : null;

                var daneKontaktowe = shouldSendContactInformationForThirdParty
                    ? _ksefContactInformationSettingService.GetContactInformationFromKsefOtherParty(party.Email, party.Phone)
                    : null;

                // ProcentowyUdzial is filled only for the BenefitAmountShare role, and
                // OpisRoliInnej only for Other. Adres is null when the DTO's address or country
                // code is blank.
                var trzeciPodmiot = new TrzeciPodmiotV3
                {
                    Rola = MapRoleToRolaPodmiotu3(party.Role),
                    ProcentowyUdzial = party.Role == KsefOtherPartyRole.BenefitAmountShare ? party.SharePercentage : null,
                    OpisRoliInnej = party.Role == KsefOtherPartyRole.Other ? party.RoleDescription : null,
                    NrKlienta = nrKlienta,
                    NrEORI = party.Eori,
                    DaneIdentyfikacyjne = CreateDaneIdentyfikacyjne(party),
                    Adres = CreateAdres(party.Address, party.CountryCode, party.Gln),
                    AdresKoresp = adresKoresp,
                    DaneKontaktowe = daneKontaktowe
                };

                return trzeciPodmiot;
            }).ToList();
        }
        /// <summary>
        /// Starts from name and country, then writes exactly one identifier field chosen by the
        /// effective identifier type. The type may be switched between NIP and NIP_EU when the
        /// linked contractor's tax number carries a different EU country prefix.
        /// </summary>
        private TrzeciPodmiotV3.TDaneIdentyfikacyjneTrzeciPodmiotV3 CreateDaneIdentyfikacyjne(KsefOtherPartyDto party)
        {
            var dane = new TrzeciPodmiotV3.TDaneIdentyfikacyjneTrzeciPodmiotV3
            {
                PelnaNazwa = party.Name,
                KodKraju = party.CountryCode
            };

            var effectiveType = party.IdentifierType;
            string effectiveCountryCode = party.CountryCode;
            string effectiveNip = party.Nip;
            string effectiveNipUE = party.NipUE;

            // The reconciliation runs only for parties linked to a contractor whose stored country
            // code passes IsCountryFromUe.
            if (party.ContractorId.HasValue && IsCountryFromUe(party.CountryCode, null))
            {
                var contractor = contractorsRepository.GetContractor(party.ContractorId.Value);
                if (contractor != null)
                {
                    // NIP_UE is preferred over NIP, and hyphens, dots and spaces are stripped
                    // before checking the prefix. For example "DE 123-456" becomes "DE123456",
                    // whose first two letters are "DE".
                    string rawNipForEuCountryDetect = contractor.NIP_UE ?? contractor.NIP ?? string.Empty;
                    rawNipForEuCountryDetect = rawNipForEuCountryDetect.Replace("-", "").Replace(".", "").Replace(" ", "");

                    if (Regex.IsMatch(rawNipForEuCountryDetect, @"^[a-zA-Z][a-zA-Z].*$"))
                    {
                        string nipCountryCode = rawNipForEuCountryDetect.Substring(0, 2);
                        // A letter prefix that is not an EU code leaves the party's country
                        // unchanged, so the comparison below finds them equal and nothing is
                        // switched.
                        if (IsCountryFromUe(nipCountryCode, null))
                            effectiveCountryCode = nipCountryCode;

                        if (!string.Equals(party.CountryCode, effectiveCountryCode, StringComparison.OrdinalIgnoreCase))
                        {
                            // Example: a party with country "PL", type NIP and Nip "123", linked
                            // to a contractor with NIP_UE "DE123", gets prefix "DE". That differs
                            // and is not PL, so the type becomes NIP_EU with the number taken from
                            // Nip. The reverse branch turns NIP_EU into NIP when the prefix is PL.
                            if (!string.Equals(effectiveCountryCode, "PL", StringComparison.OrdinalIgnoreCase)
                                && effectiveType == PartyIdentifierType.NIP
                                && !string.IsNullOrEmpty(effectiveNip))
                            {
                                effectiveType = PartyIdentifierType.NIP_EU;
                                effectiveNipUE = effectiveNip;
                            }
                            else if (string.Equals(effectiveCountryCode, "PL", StringComparison.OrdinalIgnoreCase)
                                && effectiveType == PartyIdentifierType.NIP_EU
                                && !string.IsNullOrEmpty(effectiveNipUE))
                            {
                                effectiveType = PartyIdentifierType.NIP;
                                effectiveNip = effectiveNipUE;
                            }
                        }
                    }
                }
            }

            // Any identifier type without a case here leaves only name and country set.
            switch (effectiveType)
            {
                case PartyIdentifierType.None:
                    dane.BrakId = true;
                    break;

                case PartyIdentifierType.NIP:
                    dane.NIP = effectiveNip;
                    break;

                case PartyIdentifierType.NIP_EU:
                    dane.KodUe = effectiveCountryCode;
                    // KodUe carries the effective country separately, and the number is passed
                    // with that same country to RemoveTaxCountryCode.
                    dane.NrVatUe = KsefNipHelper.RemoveTaxCountryCode(effectiveNipUE, effectiveCountryCode);
                    break;

                case PartyIdentifierType.OtherTaxId:
                    // This uses the party's own country code, not the reconciled one.
                    dane.NrId = KsefOtherTaxIdHelper.NormalizeNrIdV3(party.OtherTaxId, party.CountryCode);
                    break;

                case PartyIdentifierType.InternalId:
                    dane.IdWew = party.InternalId;
                    break;
            }

            return dane;
        }
        /// <summary>
        /// Returns null unless both the address line and the country code are non-blank. GLN is
        /// copied as given, even if it is empty.
        /// </summary>
        private static AdresV3 CreateAdres(string address, string countryCode, string gln)
        {
            if (string.IsNullOrWhiteSpace(address) || string.IsNullOrWhiteSpace(countryCode))
                return null;

            return new AdresV3
            {
                KodKraju = countryCode,
                AdresL1 = address,
                GLN = gln
            };
        }

        /// <summary>
        /// Picks the first contractor address whose lowercased name equals
        /// ContractorCorrespondenceAddressCode. A null contractor or a null address list yields
        /// null.
        /// </summary>
        private AdresV3 GetCorrespondenceAddressForContractor(Contractor contractor)
        {
            if (contractor?.Addresses == null)
                return null;

            var ksefAddress = contractor.Addresses.FirstOrDefault(x => x.Name.ToLower() == ContractorCorrespondenceAddressCode);

            // At least one of the listed parts must be non-blank; the country alone is not enough.
            // Province and post office count toward this check but are not included in AdresL1.
            if (ksefAddress is not null && !string.IsNullOrWhiteSpace(ksefAddress.ApartmentNo + ksefAddress.HouseNo + ksefAddress.Place + ksefAddress.PostalCode + ksefAddress.PostOffice + ksefAddress.Province + ksefAddress.Street))
            {
                return new AdresV3
                {
                    KodKraju = ksefAddress.Country,
                    AdresL1 = GetFullAddress(ksefAddress.Street, ksefAddress.HouseNo, ksefAddress.ApartmentNo, ksefAddress.PostalCode, ksefAddress.Place)
                };
            }

            return null;

        }


    }



}
