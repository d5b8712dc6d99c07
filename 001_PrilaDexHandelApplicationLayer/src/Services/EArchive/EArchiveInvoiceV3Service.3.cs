/*
 * Builds parts of the FA3 invoice structure for this service. It produces per-position VAT rows
 * for non-taxable (NP zero / NP difference) rates and VAT-procedure positions, and reads document
 * custom fields from the shared documentOwnFields dictionary by prefixed key. It also builds the
 * seller entity from company data and settings, and resolves the actual buyer, preferring the
 * non-payer contractor when one is flagged. Finally, it splits a contractor's tax number into the
 * domestic, EU-VAT, VIES and other-identifier slots, using the "Kraje" country dictionary to
 * decide which one is filled.
 */
using Newtonsoft.Json;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Handel.ApplicationLayer.Interfaces.EArchive;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Helpers;
using PrilaDex.Handel.BusinessLayer.Enums;
using Symfonia.PL.Common.eArchive.API.Tools;
using Symfonia.PL.Common.eArchive.DTO;
using Symfonia.PL.Common.eArchive.DTO.FA3;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using TStatusPodatnikaV3 = Symfonia.PL.Common.eArchive.DTO.FA3.PodmiotToV3.TStatusPodatnikaV3;
using TDaneIdentyfikacyjneV3 = Symfonia.PL.Common.eArchive.DTO.FA3.PodmiotV3Base.TDaneIdentyfikacyjneV3;
using TDaneKontaktoweV3 = Symfonia.PL.Common.eArchive.DTO.FA3.PodmiotV3Base.TDaneKontaktoweV3;

namespace PrilaDex.Handel.ApplicationLayer.Services.EArchive
{
    public partial class EArchiveInvoiceV3Service : IEArchiveInvoiceService
    {
        /// <summary>
        /// Returns position summary by rates.
        /// </summary>
        private List<(bool? czyNowyCOFRozliczenie, int stawkaId, string stawka, decimal? sumaWartoscBruttoNetto, decimal? sumaWartoscNetto, decimal? sumaWartoscVat, decimal? sumaWartoscVatPLN)> GetPositionsNPZeroToVatSummary(TradeBaseDocument tradeBaseDocument)
        {
            // Working list for the first pass. Besides the output fields it carries the advance
            // gross value, the corrected-position flag and the settling flag. The last tuple
            // element is filled by position with czyFakturaKoncowa, so jestPozycjaRozliczajaca
            // here means "final-invoice position with Compensation 1".
            var positionsSummary = new List<(bool? czyNowyCOFRozliczenie, int stawkaId, string stawka, decimal? sumaWartoscBruttoNetto, decimal? sumaWartoscNetto, decimal? sumaWartoscVat, decimal? sumaWartoscVatPLN, decimal? wartoscZaliczkiBruttoNetto, bool czyPozycjaKorygowana, bool jestPozycjaRozliczajaca)>();
            var isDocumentCorrection = tradeBaseDocument.IsCorrection.Value || tradeBaseDocument.IsGroupCorrection.Value;
            bool isSaleDocument = tradeBaseDocument is SaleDocument;
            // Only sale documents read the final-invoice flag. For purchase documents this is 0,
            // so czyFakturaKoncowa below is always false for them.
            int flagaKoncowa = isSaleDocument ? (short)xDokument.czyKoncowa : 0;

            // Both branches load positions through a property helper and drop set elements
            // (IsElementOfSet), so only top-level positions reach the loop.
            IEnumerable<TradeBasePositionLight> currentDocumentPositions = null;
            if (isSaleDocument)
            {
                currentDocumentPositions = ((SaleDocument)tradeBaseDocument)
                    .DocumentPositions
                    .GetItems<SalePositionLight>(SalePositionLightPropertyHelper.KsefVatNPZeroForVatSummary)
                    .Where(x => !x.IsElementOfSet);
            }
            else
            {
                currentDocumentPositions = ((PurchaseDocument)tradeBaseDocument)
                    .DocumentPositions
                    .GetItems<PurchasePositionLight>(TradeBasePositionLightPropertyHelper.KsefVatNPZeroForVatSummary)
                    .Where(x => !x.IsElementOfSet);
            }

            foreach (var item in currentDocumentPositions)
            {
                // A negative VatRateId is looked up by its absolute value. The same mirroring is
                // applied to stawkaId when the row is stored, so -5 and 5 produce the same id.
                var vatRate = vatRatesRepository.GetById(item.VatRateId < 0 ? -item.VatRateId : item.VatRateId);

                // Positions whose rate is not found are skipped. The rest qualify only for NP zero
                // or NP difference rates, or when the position itself uses the VAT procedure.
                if (vatRate != null)
                    if (vatRate.Type == VatRateType.P_NP_Zero || vatRate.Type == VatRateType.P_NP_Diff || item.ProcedureVat)
                    {

                        // This first value is true only on a purchase correction with Compensation
                        // 1. It is used only to seed czyPozycjaKorygowana, which then becomes true
                        // for such positions and otherwise takes IsCorrectedPosition.
                        bool? czyNowyCOFRozliczenie = isDocumentCorrection && !isSaleDocument && item.Compensation == 1 ? true : (bool?)null;
                        bool czyPozycjaKorygowana = czyNowyCOFRozliczenie ?? item.IsCorrectedPosition;

                        // The omission check applies only to NP rates. A VAT-procedure position
                        // with any other rate type is never dropped here.
                        if ((vatRate.Type == VatRateType.P_NP_Zero || vatRate.Type == VatRateType.P_NP_Diff) && IsPositionToOmit(isDocumentCorrection, item, isSaleDocument))
                            continue;

                        var salePosition = item as SalePositionLight;
                        // Advance gross is taken only from sale positions. For purchases it stays
                        // null and counts as 0 in the second pass.
                        decimal? wartoscZaliczkiBrutto = isSaleDocument && salePosition != null ? salePosition.AdvanceInvoiceValueGross : default(decimal?);

                        string stawka = null;
                        decimal? sumaWartoscBrutto = null;
                        decimal? sumaWartoscNetto = null;
                        decimal? sumaWartoscVat = null;
                        decimal? sumaWartoscVatPLN = null;
                        bool czyFakturaKoncowa = flagaKoncowa == 1 && item.Compensation == 1;
                        // Recomputed without the purchase-only condition. A sale correction with
                        // Compensation 1 is therefore also stored as a COF settlement, while its
                        // corrected flag still comes from IsCorrectedPosition.
                        czyNowyCOFRozliczenie = isDocumentCorrection && item.Compensation == 1 ? true : (bool?)null;

                        // For margin base types the rate name is left null, unless the OSS field
                        // below sets it.
                        if (!this.mapper.IsMargin((int)tradeBaseDocument.BaseType.Value))
                        {
                            stawka = VatRatePrefix + GetVatRateNameById(item.VatRateId, item.TaxCategoryId, item.ProcedureVat);
                        }

                        sumaWartoscBrutto = item.ValueGross;
                        sumaWartoscNetto = item.Value;
                        sumaWartoscVat = item.ValueVat;
                        sumaWartoscVatPLN = item.ValueVatPLN;


                        // When the OSS document field is set, its rate name replaces the one
                        // computed above, also on margin documents.
                        if (GetOssProcedureDocumentOwnFieldValue())
                        {
                            stawka = VatRatePrefix + GetOssVatName();
                        }

                        positionsSummary.Add((czyNowyCOFRozliczenie, item.VatRateId < 0 ? -item.VatRateId : item.VatRateId, stawka, sumaWartoscBrutto, sumaWartoscNetto, sumaWartoscVat,
                            sumaWartoscVatPLN, wartoscZaliczkiBrutto, czyPozycjaKorygowana, czyFakturaKoncowa));
                    }
            }

            var result = new List<(bool? czyNowyCOFRozliczenie, int stawkaId, string stawka, decimal? sumaWartoscBruttoNetto, decimal? sumaWartoscNetto, decimal? sumaWartoscVat, decimal? sumaWartoscVatPLN)>();

            // Second pass: there is one result row per stored position, and no grouping by rate
            // happens here. Each row gets its sign and advance adjustments.
            foreach (var position in positionsSummary)
            {
                bool jestPozycjaRozliczajaca = position.jestPozycjaRozliczajaca;
                bool czyKorektaCOF = position.czyPozycjaKorygowana && position.czyNowyCOFRozliczenie == true;

                // Final-invoice positions that are also COF settlements are dropped from the
                // result.
                if (jestPozycjaRozliczajaca && position.czyNowyCOFRozliczenie == true)
                    continue;

                // Corrected positions in a COF settlement are negated. Example: gross 100, net 80,
                // VAT 20 with no advance gives -100, -80, -20.
                bool odwrocZnak = !jestPozycjaRozliczajaca && czyKorektaCOF;
                decimal wartoscZaliczki = position.wartoscZaliczkiBruttoNetto.GetValueOrDefault();

                // The advance is subtracted after any sign flip, from both gross and net. Example:
                // gross 123 with an advance of 23 gives 100. A null sum stays null, because lifted
                // decimal arithmetic propagates null.
                decimal? sumaWartoscBrutto = (odwrocZnak ? -position.sumaWartoscBruttoNetto : position.sumaWartoscBruttoNetto) - wartoscZaliczki;
                decimal? sumaWartoscNetto = (odwrocZnak ? -position.sumaWartoscNetto : position.sumaWartoscNetto) - wartoscZaliczki;
                decimal? sumaWartoscVat = odwrocZnak ? -position.sumaWartoscVat : position.sumaWartoscVat;
                decimal? sumaWartoscVatPLN = odwrocZnak ? -position.sumaWartoscVatPLN : position.sumaWartoscVatPLN;

                // Rows that were sign-flipped report false for the COF flag. Other rows keep true
                // or null unchanged.
                result.Add((czyKorektaCOF ? false : position.czyNowyCOFRozliczenie, position.stawkaId, position.stawka, sumaWartoscBrutto, sumaWartoscNetto, sumaWartoscVat, sumaWartoscVatPLN));
            }

            return result;
        }

        /// <summary>
        /// Reads custom field values through the purchase or sale repository, depending on the
        /// bound type. Any other bound type, or an empty result, leaves an empty dictionary. Only
        /// the first returned row is used; if that row is not a dictionary, the `as` cast returns
        /// null.
        /// </summary>
        private IDictionary<string, object> GetDocumentOwnFields(int id, InvoiceBoundEnumType invoiceBoundType)
        {
            IDictionary<string, object> result = new Dictionary<string, object>();
            var customFields = invoiceBoundType == InvoiceBoundEnumType.PurchaseInvoice ? purchaseDocumentRepository.GetPurchaseDocumentClassificationsDimensionsValues(id)
                : invoiceBoundType == InvoiceBoundEnumType.SaleInvoice ? saleDocumentRepository.GetSaleDocumentClassificationsDimensionsValues(id)
                : null;

            if (customFields != null && customFields.Count > 0)
            {
                result = customFields[0] as IDictionary<string, object>;
            }

            return result;
        }

        /// <summary>
        /// Plain custom-field values are stored under "CDim_" plus the name. This returns null when
        /// the dictionary is unset or the key is absent.
        /// </summary>
        private object GetDocumentOwnFieldValue(string name)
        {
            object result = null;

            if (documentOwnFields != null)
            {
                documentOwnFields.TryGetValue($"CDim_{name}", out result);
            }

            return result;
        }

        /// <summary>
        /// Dictionary-type fields keep their selected value under "CDim_{name}_Val". A blank name
        /// or an unset dictionary returns false with value null.
        /// </summary>
        private bool TryGetClassificationDictionaryValue(string nazwa, out object value)
        {
            value = null;
            if (documentOwnFields == null || string.IsNullOrWhiteSpace(nazwa))
            {
                return false;
            }

            return documentOwnFields.TryGetValue($"CDim_{nazwa}_Val", out value);
        }


        /// <summary>
        /// Writes obj as indented JSON to "{id}-{name}.txt" in the executing assembly's directory,
        /// replacing any existing file with that name.
        /// </summary>
        private void SaveObjToText(int id, string name, object obj)
        {
            var sa = JsonConvert.SerializeObject(obj, Newtonsoft.Json.Formatting.Indented);
            File.WriteAllText(Path.Combine(new FileInfo(Assembly.GetExecutingAssembly().Location).Directory.ToString(), String.Format("{0}-{1}.txt", id, name)), sa);
        }

        /// <summary>
        /// Maps the taxpayer-status setting to a status object with exactly one flag set. A missing
        /// setting or any other selector value returns null, so no status is emitted.
        /// </summary>
        private TStatusPodatnikaV3 GetTaxpayerStatus()
        {
            var setting = _ksefAdditionalSettingsRepository.GetBySettingType(KsefAdditionalSettingsEnum.TaxpayerStatus);
            if (setting == null) return null;
            switch ((KsefAdditionalSettingsTaxpayerStatusEnum)setting.SettingSelector)
            {
                case KsefAdditionalSettingsTaxpayerStatusEnum.WLikwidacji:
                    return new TStatusPodatnikaV3 { WLikwidcji = true };
                case KsefAdditionalSettingsTaxpayerStatusEnum.WRestrukturyzacji:
                    return new TStatusPodatnikaV3 { WPostepowaniuRestr = true };
                case KsefAdditionalSettingsTaxpayerStatusEnum.UpadłoPodatnik:
                    return new TStatusPodatnikaV3 { WUpdalosci = true };
                case KsefAdditionalSettingsTaxpayerStatusEnum.WStanieSpadku:
                    return new TStatusPodatnikaV3 { WSpadku = true };
                default:
                    return null;
            }
        }

        /// <summary>
        /// The country code is found by looking up the company's country name and taking its
        /// shortcut. The GLN goes into the address and the EORI onto the entity.
        /// </summary>
        private PodmiotV3 GetSeller(PrilaDex.Company.Interfaces.DTO.CompanyData companyData, bool viesTransaction, bool isSale)
        {
            var countryCode = countryRepository.GetByName(companyData.Address.Country)?.Shortcut;
            var glnEori = _contractorGlnEoriService.GetGlnEoriForCompany();
            var gln = glnEori.Gln;
            var eori = glnEori.Eori;

            // The taxpayer prefix comes from the EU NIP only for VIES transactions, and FormatNIP
            // then receives that prefix. The taxpayer status is attached only when isSale is true.
            var seller = new PodmiotV3()
            {
                PrefixPodatnika = viesTransaction ? KsefContractFormater.GetPrefixFromNIP(companyData.NipUE) : null,
                NrEORI = eori,
                StatusPodatnika = isSale ? GetTaxpayerStatus() : null
            };

            seller.DaneIdentyfikacyjne = new TDaneIdentyfikacyjneV3()
            {
                NIP = KsefContractFormater.FormatNIP(companyData.Nip, seller.PrefixPodatnika),
                PelnaNazwa = companyData.Name,
                KodKraju = countryCode
            };


            if (companyData.Address != null)
            {
                seller.Adres = new AdresV3()
                {
                    KodKraju = countryCode,
                    AdresL1 = GetFullAddress(companyData.Address.Street, companyData.Address.HouseNo, companyData.Address.ApartmentNo, companyData.Address.PostCode, companyData.Address.City),
                    GLN = gln
                };
            }

            // One contact entry is added when either the email or the first telephone is
            // non-blank. The other field may be null.
            if (!string.IsNullOrWhiteSpace(companyData.TeleITContact?.Email) || !string.IsNullOrWhiteSpace(companyData.TeleITContact?.Telephone1))
            {
                seller.DaneKontaktowe = new List<TDaneKontaktoweV3>()
                {
                    new TDaneKontaktoweV3()
                    {
                        Email= companyData.TeleITContact?.Email,
                        Telefon = companyData.TeleITContact?.Telephone1
                    }
                };
            }




            return seller;
        }

        /// <summary>
        /// Empty parts collapse through trimming. Example: street "Long", house "5", apartment "",
        /// postcode "00-001", city "Town" gives "Long 5, 00-001 Town". If every part is empty, the
        /// result is "".
        /// </summary>
        private string GetFullAddress(string street, string houseNo, string apartmentNo, string postalCode, string city)
        {
            var fistPart = (street + " " + houseNo + "/" + apartmentNo).Trim(' ', '/');
            var secondPart = (postalCode + " " + city).Trim();
            return (fistPart + ", " + secondPart).Trim(' ', ',');
        }

        /// <summary>
        /// True only when both the buyer contractor and the company are marked VIES. A null buyer
        /// id returns false.
        /// </summary>
        private bool IsViesTransaction(int? buyerId, PrilaDex.Company.Interfaces.DTO.CompanyData companyData)
        {
            if (buyerId == null) return false;
            var buyer = contractorsRepository.GetContractor(buyerId.Value);
            return buyer.VIES && companyData.Vies;
        }

        /// <summary>
        /// For sale and purchase documents flagged as non-payer documents, the non-payer contractor
        /// is the buyer. Otherwise the document contractor is used. GetActualBuyerData below
        /// follows the same rule.
        /// </summary>
        private int? GetActualBuyerId(TradeBaseDocument tradeBaseDocument)
        {
            if ((tradeBaseDocument is SaleDocument || tradeBaseDocument is PurchaseDocument) && tradeBaseDocument.IsNonPayerContractorDocument.Value)
            {
                return tradeBaseDocument.NonPayerContractorId.Value;
            }

            return tradeBaseDocument.ContractorId.Value;
        }

        private DocumentContractorData GetActualBuyerData(TradeBaseDocument tradeBaseDocument)
        {
            if ((tradeBaseDocument is SaleDocument || tradeBaseDocument is PurchaseDocument) && tradeBaseDocument.IsNonPayerContractorDocument.Value)
            {
                return tradeBaseDocument.NonPayerContractorData;
            }

            return tradeBaseDocument.ContractorData;
        }

        /// <summary>
        /// EU membership is read from the "Kraje" dictionary element whose shortcut matches exactly
        /// (case-sensitive). With a DTO it reads the dynamic kraj_czyUE member; otherwise it reads
        /// the "kraj.czyUE" extended attribute via Convert.ToBoolean. An empty country, or no
        /// match, gives false.
        /// </summary>
        private bool IsCountryFromUe(string country, MetadataDTOWrapper dto)
        {
            if (!string.IsNullOrEmpty(country))
            {
                if (dto != null)
                {
                    dynamic dicElement = dto.GetDictionaryElements("Kraje", false, true).FirstOrDefault(x => x.Shortcut.Equals(country));
                    return ((bool?)dicElement?.kraj_czyUE).GetValueOrDefault();
                }
                else
                {
                    var dicElement = _dictionaryElementsRepository.GetElements("Kraje", true)?.FirstOrDefault(x => x.Shortcut.Equals(country))?.
                        ExtendedAttributes?.FirstOrDefault(x => x.Name == "kraj.czyUE");

                    return dicElement != null ? Convert.ToBoolean(dicElement.Value):false;
                    
                }


            }
            return false;
        }

        /// <summary>
        /// Only checks that the shortcut exists in the "Kraje" dictionary, not whether the country
        /// is in the EU. An empty country gives false.
        /// </summary>
        private bool IsCountryFromDictionary(string country, MetadataDTOWrapper dto)
        {
            var result = false;
            if (!string.IsNullOrEmpty(country))
            {
                if (dto != null)
                {
                    result = dto.GetDictionaryElements("Kraje", false, true).Any(x => x.Shortcut.Equals(country));
                   
                }
                else
                {
                    var dicElements = _dictionaryElementsRepository.GetElements("Kraje", true);
                    result= dicElements != null ? dicElements.Any(x => x.Shortcut.Equals(country)) : false;
                   
                }
            }
            

            return result;
        }

        /// <summary>
        /// The tuple is returned in a different order than the locals are named. The local nrVatUe
        /// fills the returned nipUe slot, countryShortcut fills viesNumberCrossSection, and the
        /// local nipUe fills the returned nrVatUe slot.
        /// </summary>
        private (string nipUe, string viesNumberCrossSection, string nrVatUe, string kraj, string inny) GetNipKodUeNrVatUeKrajIdInnyNrId(DocumentContractorData contractorData, int? contractorId)
        {
            //Local variable to get correct structure and vies number to XML
            string nipUe;
            string nrVatUe;
            string inny;

            // If the tax number starts with two letters, those letters are the country. Example:
            // "DE123456789" gives "DE". Otherwise the address country is used, and a null number
            // falls back to the address.
            var countryShortcut = Regex.IsMatch(contractorData.NIP.Value ?? string.Empty, "^[a-zA-Z][a-zA-Z].*$") ? contractorData.NIP.Value.Substring(0, 2) : contractorData.Address?.Country?.Value;
            // Despite its name, this holds dictionary membership. It decides whether FormatNIP
            // receives the country as a prefix.
            var isCountryFromUe = IsCountryFromDictionary(countryShortcut, contractorData);

            var nip = KsefContractFormater.FormatNIP(contractorData.NIP.Value ?? string.Empty, isCountryFromUe? countryShortcut:string.Empty);
            // Dots are stripped from the formatted number. All three number slots then start from
            // this value, and each branch nulls the ones that do not apply.
            var nip1 = new Regex("[.]").Replace(nip, "");

            inny = nipUe = nrVatUe = nip1;

            // A missing country counts as domestic.
            if (String.IsNullOrEmpty(countryShortcut))
            {
                countryShortcut = "PL";
            }

            // For a country not found in the dictionary, the "kraj" slot takes the raw address
            // country. Otherwise it takes the resolved shortcut.
            var countryShortcutPart = !isCountryFromUe? contractorData.Address?.Country?.Value:countryShortcut;

            // Domestic case: the returned tuple has only its first element, the plain number, set.
            // All other elements are null.
            if (countryShortcut == "PL")
            {
                // Krajowý --> NIP
                inny = null;
                countryShortcutPart = null;

                nipUe = null;
                countryShortcut = null;
            }
            else if (contractorId != null && IsCountryFromUe(countryShortcut,contractorData))
            {
                var contractor = contractorsRepository.GetContractor(contractorId.Value);

                // VIES contractor in an EU country: the result carries the country code as
                // viesNumberCrossSection and the number in the third slot. The "kraj" and "inny"
                // slots are null.
                if (contractor != null && contractor.VIES)
                {
                    // Transakce trojúhelníková  --> NIPUE
                    inny = null;
                    countryShortcutPart = null;
                    nrVatUe = null;
                }
                else
                {
                    // Transakce vnitro unijní --> KOD KRAJU + INNY
                    nipUe = null;
                    countryShortcut = null;
                    nrVatUe = null;
                }
            }
            else
            {
                // Transakce importu ze třetí země --> KOD KRAJU + INNY
                nipUe = null;
                countryShortcut = null;
                nrVatUe = null;
            }

            return (nrVatUe, countryShortcut, nipUe, countryShortcutPart, inny);
        }
    }
}
