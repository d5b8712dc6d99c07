/*
 * Builds the seller, buyer and header sections of a V2 e-archive invoice from company data and a
 * trade document. The seller comes from company data and the buyer from the document's effective
 * contractor: the non-payer contractor when a sale or purchase document is flagged for one,
 * otherwise the regular contractor. A transaction counts as VIES only when both the buyer
 * contractor and the company are VIES-flagged. This decides the tax prefixes and how the buyer's
 * tax number is split across the NIP, KodUe, NrVatUe and NrId fields. The header's additional
 * description list is filled in a fixed order: the document description, then non-read-only custom
 * fields whose symbols are enabled in the database, then per-row percent discounts when a setting
 * turns them on.
 */
using PrilaDex.Company.Interfaces.DTO;
using PrilaDex.Handel.ApplicationLayer.Interfaces.EArchive;
using PrilaDex.Handel.ApplicationLayer.Services.Contractors;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Core.Interfaces.Repositories.Contractors;
using PrilaDex.Handel.Dal;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.Interfaces.Services.Contractors;
using PrilaDex.Subjects.Interfaces.Contractors.DTO;
using PrilaDex.Subjects.Interfaces.Contractors.Repositories;
using Symfonia.PL.Common.eArchive.API.Tools;
using Symfonia.PL.Common.eArchive.DTO;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Globalization;
using PrilaDex.Common.Business.Interfaces.Dictionaries.Repositories;
using PurchaseDocument = PrilaDex.Handel.Interfaces.Metadata.DTO.PurchaseDocument;
using SaleDocument = PrilaDex.Handel.Interfaces.Metadata.DTO.SaleDocument;
using Contractor = PrilaDex.Subjects.Interfaces.Contractors.DTO.Contractor;

namespace PrilaDex.Handel.ApplicationLayer.Services.EArchive
{
    public partial class EArchiveInvoiceV2Service : IEArchiveInvoiceService
    {

        /// <summary>
        /// Builds the seller entity. The tax prefix is taken from the EU VAT number only for VIES
        /// transactions and is then passed into NIP formatting. A contact entry is always added,
        /// with null email and phone when the company has no IT contact.
        /// </summary>
        private PodmiotV2 GetSeller(CompanyData companyData, bool viesTransaction)
        {
            // Looks up the country dictionary by the company's country name. The shortcut is null
            // when nothing matches, and that same value is used for both the identification and
            // the address country code.
            string sellerCountry = countryRepository.GetByName(companyData.Address.Country)?.Shortcut;
            // GLN and EORI for the company itself. GLN goes into the address and EORI onto the
            // entity.
            var (Gln, Eori) = _contractorGlnEoriService.GetGlnEoriForCompany();
            var seller = new PodmiotV2
            {
                PrefixPodatnika = viesTransaction ? KsefContractFormater.GetPrefixFromNIP(companyData.NipUE) : null,
                NrEORI = Eori
            };
            seller.DaneIdentyfikacyjne = new PodmiotV2Base.TDaneIdentyfikacyjneV2
            {
                NIP = KsefContractFormater.FormatNIP(companyData.Nip, seller.PrefixPodatnika),
                PelnaNazwa = companyData.Name,
                KodKraju = sellerCountry
            };
            if (companyData.Address != null)
            {
                seller.Adres = new AdresV2
                {
                    KodKraju = sellerCountry,
                    AdresL1 = GetFullAddress(companyData.Address.Street,
                        companyData.Address.HouseNo,
                        companyData.Address.ApartmentNo,
                        companyData.Address.PostCode,
                        companyData.Address.City),
                    GLN = Gln
                };
            }
            // Unlike the buyer, the seller always gets a contact list, even when both values are
            // null.
            var contactIt = companyData.TeleITContact;
            seller.DaneKontaktowe = new List<PodmiotV2Base.TDaneKontaktoweV2>
            {
                new PodmiotV2Base.TDaneKontaktoweV2
                {
                    Email = contactIt?.Email,
                    Telefon = contactIt?.Telephone1
                }
            };
            return seller;
        }

        /// <summary>
        /// Joins the address parts into one line and trims away separators left by empty parts.
        /// Example: "Main", "5", "", "00-001", "City" gives "Main 5/", trimmed to "Main 5", so the
        /// result is "Main 5, 00-001 City". When every part is empty the result is "".
        /// </summary>
        private string GetFullAddress(string street, string houseNo, string apartmentNo, string postalCode, string city) //po pierwszym przecinku może być już dowolna treść
        {
            // Trim only strips leading and trailing spaces and slashes, so a missing house number
            // with an apartment number present leaves "Main /3".
            string houseAndApartmentNo = (street + " " + houseNo + "/" + apartmentNo).Trim(' ', '/');
            string postalCodeAndCity = (postalCode + " " + city).Trim();
            return (houseAndApartmentNo + ", " + postalCodeAndCity).Trim(' ', ',');
        }

        /// <summary>
        /// Returns true only when a buyer id exists, that contractor has VIES set and the company
        /// has VIES set.
        /// </summary>
        private bool IsViesTransaction(int? buyerId, CompanyData companyData)
        {
            if (!buyerId.HasValue)
            {
                return false;
            }

            return contractorsRepository.GetContractor(buyerId.Value).VIES && companyData.Vies;
        }

        /// <summary>
        /// Uses the non-payer contractor only for sale or purchase documents whose non-payer flag
        /// is true. Every other document type uses ContractorId.
        /// </summary>
        private int? GetActualBuyerId(TradeBaseDocument tradeBaseDocument)
        {
            return (tradeBaseDocument is SaleDocument || tradeBaseDocument is PurchaseDocument) && tradeBaseDocument.IsNonPayerContractorDocument.Value ? tradeBaseDocument.NonPayerContractorId.Value : tradeBaseDocument.ContractorId.Value;
        }

        /// <summary>
        /// Same choice as GetActualBuyerId, so the buyer's id and its document snapshot data always
        /// refer to the same contractor.
        /// </summary>
        private DocumentContractorData GetActualBuyerData(TradeBaseDocument tradeBaseDocument)
        {
            return (tradeBaseDocument is SaleDocument || tradeBaseDocument is PurchaseDocument) && tradeBaseDocument.IsNonPayerContractorDocument.Value ? tradeBaseDocument.NonPayerContractorData : tradeBaseDocument.ContractorData;
        }

        /// <summary>
        /// Scans the "Kraje" dictionary for an element whose shortcut equals the code, compared
        /// case-sensitively. It returns that element's "kraj.czyUE" attribute, or false when the
        /// code is empty, not found, or has no such attribute.
        /// </summary>
        private bool IsCountryFromUe(string country)
        {
            if (!string.IsNullOrEmpty(country))
            {
                // The dictionary is fetched again on every call; nothing is cached here.
                var elems = _dictionaryElementsRepository.GetElements("Kraje", true);
                if (elems != null)
                {
                    foreach (var element in elems)
                    {
                        if (element.Shortcut.Equals(country))
                            return ((bool?)element.ExtendedAttributes?.FirstOrDefault(x => x.Name == "kraj.czyUE")?.Value).GetValueOrDefault();
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Splits the buyer's tax number by country. An empty country or "PL" returns only Nip. An
        /// EU country with a VIES contractor returns KodUe and NrVatUe. Any other case, including
        /// an EU country without a contractor id, returns only NrId. Example: country "DE" with a
        /// VIES contractor gives (null, "DE", number, null).
        /// </summary>
        private (string Nip, string KodUe, string NrVatUe, string NrId) GetNipKodUeNrVatUeNrId(DocumentContractorData contractorData, int? contractorId)
        {
            // A missing address leaves the country null, and the next block then treats it as
            // domestic.
            string contractorCountry = contractorData.Address?.Country.Value;
            string nip = contractorData.NIP.Value ?? string.Empty;
            string nipKodUe = KsefContractFormater.FormatNIP(nip, contractorCountry);
            // Removes every dot from the formatted number. All three non-null outcomes start from
            // this same string.
            string nipFinal = new Regex("[.]").Replace(nipKodUe, "");
            string nipNrId = nipFinal;
            string nipNrVatUe = nipFinal;
            string nipKodUeRes = nipFinal;
            // An unspecified country is treated as Poland, so the number goes into NIP.
            if (string.IsNullOrEmpty(contractorCountry))
            {
                contractorCountry = "PL";
            }
            if (contractorCountry == "PL")
            {
                nipNrId = null;
                nipNrVatUe = null;
                // For domestic buyers the country code is cleared, so KodUe stays empty.
                contractorCountry = null;
            }
            else
            {
                if (IsCountryFromUe(contractorCountry) && contractorId != null)
                {
                    // Re-reads the contractor to check its VIES flag. When the contractor is not
                    // found, it falls to the NrId-only branch.
                    var contractor = contractorsRepository.GetContractor(contractorId.Value);
                    if (contractor != null && contractor.VIES)
                    {
                        nipNrId = null;
                        nipKodUeRes = null;
                    }
                    else
                    {
                        nipNrVatUe = null;
                        contractorCountry = null;
                        nipKodUeRes = null;
                    }
                }
                else
                {
                    nipNrVatUe = null;
                    contractorCountry = null;
                    nipKodUeRes = null;
                }
            }
            return (nipKodUeRes, contractorCountry, nipNrVatUe, nipNrId);
        }

        /// <summary>
        /// Builds the buyer entity from the document's effective contractor. The contractor record
        /// supplies the client number, the correspondence address and the contact data. The
        /// document's own contractor snapshot supplies the name, tax numbers and main address.
        /// </summary>
        private PodmiotV2 GetBuyer(TradeBaseDocument tradeBaseDocument, bool viesTransaction, bool isGlnEoriFromCustomFields)
        {
            int? buyerId = GetActualBuyerId(tradeBaseDocument);
            // The contractor is null without an id, and the later null-conditional accesses then
            // skip the correspondence address and contact data.
            Contractor contractor = buyerId != null ? contractorsRepository.GetContractor(buyerId.Value) : null;
            DocumentContractorData contractorData = GetActualBuyerData(tradeBaseDocument);
            // The flag passed in decides where GLN and EORI are read from for this contractor.
            var (Gln, Eori) = _contractorGlnEoriService.GetGlnEoriForContractor(buyerId, isGlnEoriFromCustomFields);

            var buyer = new PodmiotV2
            {
                PrefixPodatnika = viesTransaction ? KsefContractFormater.GetPrefixFromNIP(contractorData.NIP.Value ?? string.Empty) : null,
                NrKlienta = GetClientNumber(contractor),
                NrEORI = Eori
            };
            var contractorNipData = GetNipKodUeNrVatUeNrId(contractorData, buyerId);
            // KodKraju carries the raw country value even for domestic buyers, whereas KodUe is
            // null for them.
            buyer.DaneIdentyfikacyjne = new PodmiotV2.TDaneIdentyfikacyjneV2
            {
                NIP = contractorNipData.Nip,
                PelnaNazwa = contractorData.Name.Value,
                KodUe = contractorNipData.KodUe,
                NrVatUe = contractorNipData.NrVatUe,
                KodKraju = contractorData.Address?.Country.Value,
                NrId = contractorNipData.NrId
            };
            if (contractorData.Address != null)
            {
                buyer.Adres = new AdresV2
                {
                    KodKraju = contractorData.Address?.Country.Value,
                    AdresL1 = contractorData.Address.GetFullAddress(),
                    GLN = Gln
                };
            }

            // adres do korespondencji jest opcjonalny, musi byc wypelniony conajmniej jedno pole adresu
            var invoiceAdress = contractor?.Addresses.FirstOrDefault(x => x.Name.ToLower() == "adres korespondencyjny");
            // Concatenating the fields means any single non-blank field qualifies the address.
            // Country is not part of the check, so an address holding only a country is skipped.
            if (invoiceAdress != null && !string.IsNullOrWhiteSpace(invoiceAdress.ApartmentNo +
                                                                     invoiceAdress.HouseNo +
                                                                     invoiceAdress.Place +
                                                                     invoiceAdress.PostalCode +
                                                                     invoiceAdress.PostOffice +
                                                                     invoiceAdress.Province +
                                                                     invoiceAdress.Street))
            {
                // The correspondence address uses the Place field as the city. Its country is
                // copied without being converted through the dictionary.
                buyer.AdresKoresp = new AdresV2
                {
                    KodKraju = invoiceAdress.Country,
                    AdresL1 = GetFullAddress(invoiceAdress.Street, invoiceAdress.HouseNo, invoiceAdress.ApartmentNo, invoiceAdress.PostalCode, invoiceAdress.Place)
                };
            }

            // The buyer's contact list is created only when the contractor has contact data.
            if (contractor?.Contact != null)
            {
                buyer.DaneKontaktowe = new List<PodmiotV2.TDaneKontaktoweV2>
                {
                    new PodmiotV2.TDaneKontaktoweV2
                    {
                        Email = contractor.Contact.Email,
                        Telefon = contractor.Contact.Telephone1
                    }
                };
            }

            return buyer;
        }



        /// <summary>
        /// Works out the VIES flag for the effective buyer, then delegates to the main GetBuyer
        /// overload.
        /// </summary>
        private PodmiotV2 GetBuyer(TradeBaseDocument tradeBaseDocument, CompanyData companyData, bool isGlnEoriFromCustomFields)
        {
            int? buyerId = GetActualBuyerId(tradeBaseDocument);
            bool viesTransaction = IsViesTransaction(buyerId, companyData);
            return GetBuyer(tradeBaseDocument, viesTransaction, isGlnEoriFromCustomFields);
        }

        /// <summary>
        /// Builds the invoice header. The advance flag only applies to sale documents with
        /// IsSettlementAdvances set, and it feeds into the invoice type. The invoice period starts
        /// and ends on the issue date. A missing currency is written as "PLN".
        /// </summary>
        private NaglowekV2 GetHeader(TradeBaseDocument tradeBaseDocument, CompanyData companyData)
        {
            SaleDocument saleDocument = tradeBaseDocument as SaleDocument;
            bool isAdvance = saleDocument != null && saleDocument.IsSettlementAdvances.Value;
            var header = new NaglowekV2
            {
                RodzajFaktury = GetInvoiceType(tradeBaseDocument.BaseType.Value, isAdvance, tradeBaseDocument.IsCorrection.Value),
                DataWystawienia = tradeBaseDocument.IssueDate.Value.GetValueOrDefault(),
                DataDostawy = tradeBaseDocument.OperationDate.Value,
                KodWaluty = string.IsNullOrEmpty(tradeBaseDocument.Currency.Value) ? "PLN" : tradeBaseDocument.Currency.Value,
                MiejsceWystaw = GetIssueCity(tradeBaseDocument, companyData),
                Numer = tradeBaseDocument.DocumentNumber.Value,
                WZ = GetInventoryDocuments(tradeBaseDocument),
                KwotaBrutto = tradeBaseDocument.ValueGross.Value,
                FP = HasJPKDocumentMarker("FP", tradeBaseDocument.JPK_V7.Value ?? string.Empty),
                TP = HasJPKDocumentMarker("TP", tradeBaseDocument.JPK_V7.Value ?? string.Empty),
                OkresFaktury = new ZakresDatV2
                {
                    DataDo = tradeBaseDocument.IssueDate.Value,
                    DataOd = tradeBaseDocument.IssueDate.Value,
                },
                FakturaZaliczkowa = GetAdvanceInvoices(saleDocument)
            };

            // The description becomes the first additional entry, under the key "Opis".
            if (!string.IsNullOrEmpty(tradeBaseDocument.Description.Value))
            {
                header.DodatkowyOpis = new List<DodatkowyOpisPolaV2>
                {
                    new DodatkowyOpisPolaV2
                    {
                        Klucz = "Opis",
                        Wartosc = tradeBaseDocument.Description.Value
                    }
                };
            }

            // Custom fields come only from sale documents, because saleDocument is null for other
            // types and then yields an empty list.
            List<DodatkowyOpisPolaV2> ownFields = GetOwnFieldsWithValuesFromDocument(saleDocument);
            if (ownFields != null && ownFields.Any())
            {
                // When there is no description, the custom field list itself becomes the header
                // list. Later discount entries are then appended to that same list object.
                if (header.DodatkowyOpis != null && header.DodatkowyOpis.Any())
                {
                    header.DodatkowyOpis.AddRange(ownFields);
                }
                else
                {
                    header.DodatkowyOpis = ownFields;
                }
            }

            // Runs after the custom fields, so discount rows always come last in DodatkowyOpis.
            SetPercentDiscountInfo(header, saleDocument);

            // The exchange rate is set only for ZAL and KOR_ZAL invoices with an explicit
            // currency, and that includes an explicit "PLN".
            if (!string.IsNullOrEmpty(tradeBaseDocument.Currency.Value))
            {
                if (header.RodzajFaktury == RodzajFaktury.ZAL.ToString() || header.RodzajFaktury == RodzajFaktury.KOR_ZAL.ToString())
                {
                    header.KursWalutyZaliczka = tradeBaseDocument.ExchangeRate.Value;
                }
            }

            return header;
        }

        /// <summary>
        /// Appends per-row discount entries only when the discount display setting exists with a
        /// non-zero selector.
        /// </summary>
        private void SetPercentDiscountInfo(NaglowekV2 header, SaleBaseDocument saleDocument)
        {
            var percentDiscountInfo = _ksefAdditionalSettingsRepository.GetBySettingType(KsefAdditionalSettingsEnum.WyświetlajRabatProcentowySeparatorniku);

            if ((percentDiscountInfo?.SettingSelector ?? 0) == 0)
            {
                return;
            }

            List<DodatkowyOpisPolaV2> percentDiscountInfoFields = GetPercentDiscountInfo(saleDocument);
            if (percentDiscountInfoFields != null && percentDiscountInfoFields.Any())
            {
                if (header.DodatkowyOpis == null)
                {
                    header.DodatkowyOpis = new List<DodatkowyOpisPolaV2>();
                }
                header.DodatkowyOpis.AddRange(percentDiscountInfoFields);
            }
        }

        /// <summary>
        /// Produces one "Rabat procentowy" entry per qualifying position. Returns an empty list for
        /// a null document.
        /// </summary>
        private List<DodatkowyOpisPolaV2> GetPercentDiscountInfo(SaleBaseDocument saleDocument)
        {
            List<DodatkowyOpisPolaV2> fieldsWithPercentDiscountValue = new List<DodatkowyOpisPolaV2>();
            if (saleDocument == null)
            {
                return fieldsWithPercentDiscountValue;
            }

            bool isCorrection = saleDocument.IsCorrection.Value;
            // The same position list is used both for iteration and for looking up counterpart
            // correction rows.
            var positions = saleDocument.DocumentPositions.GetItems<SalePositionLight>(SalePositionLight.Props);
            // The row counter advances only for positions that are not set elements. Rows without
            // a discount still advance it, so NrWiersza follows the visible position order.
            var counter = 1;
            foreach (var pos in positions)
            {
                if (pos.IsElementOfSet)
                {
                    continue;
                }
                // For corrections, looks up the compensating counterpart: the same corrected
                // document plus either the same corrected position or the same ordinal number. The
                // first match wins, and it can be the position itself.
                var posCompensation = positions.Where(x => isCorrection && x.Compensation == (int)CorrectionDocumentCompensatingEnum.Compensating &&
                x.CorrectedDocumentId == pos.CorrectedDocumentId &&
                (x.CorrectedPositionId == pos.CorrectedPositionId ||
                x.OrdinalNumber == pos.OrdinalNumber)).FirstOrDefault();

                // Same lookup as above, but for the counterpart still to be compensated.
                var posToCorrect = positions.Where(x => isCorrection && x.Compensation == (int)CorrectionDocumentCompensatingEnum.ToBeCompensated &&
                x.CorrectedDocumentId == pos.CorrectedDocumentId &&
                (x.CorrectedPositionId == pos.CorrectedPositionId ||
                x.OrdinalNumber == pos.OrdinalNumber)).FirstOrDefault();

                bool posCompensationContainsDiscount = isCorrection && posCompensation != null &&
                    posCompensation.Discount.HasValue && posCompensation.Discount.Value != 0;

                bool posToCorrectContainsDiscount = isCorrection && posToCorrect != null &&
                    posToCorrect.Discount.HasValue && posToCorrect.Discount.Value != 0;

                bool posContainsDiscount = pos.Discount.HasValue && pos.Discount.Value != 0;

                // A position qualifies when it, or either correction counterpart, has a non-zero
                // discount.
                if (posContainsDiscount || 
                    (!posContainsDiscount && posCompensationContainsDiscount) || 
                    (!posContainsDiscount && posToCorrectContainsDiscount))
                {
                    // Always writes the position's own discount. When only a counterpart carries a
                    // discount, the text is "0%". Examples: 7.5 gives "7.5%" and 10 gives "10%".
                    string percentDiscountValue = (pos.Discount.HasValue ? pos.Discount.Value : 0).ToString("0.##", CultureInfo.InvariantCulture);

                    fieldsWithPercentDiscountValue.Add(new DodatkowyOpisPolaV2
                    {
                        NrWiersza = counter.ToString(),
                        Klucz = "Rabat procentowy",
                        Wartosc = percentDiscountValue + "%"
                    });
                }
                counter++;
            }
            return fieldsWithPercentDiscountValue;
        }

        // Dodatkowe pola z naglowka i pozycji dokumentu który posiadają wartość
        private List<DodatkowyOpisPolaV2> GetOwnFieldsWithValuesFromDocument(SaleBaseDocument document)
        {
            // Collects custom field entries. Header fields come first without a row number;
            // position fields follow with NrWiersza set to the 1-based position index. Returns an
            // empty list for a null document.
            List<DodatkowyOpisPolaV2> fieldsWithValues = new List<DodatkowyOpisPolaV2>();
            if (document == null)
            {
                return fieldsWithValues;
            }
            foreach (var headerFiedKeyValue in document.GetCustomFieldsDefinitions(null))
            {
                // Read-only fields and symbols not enabled for sending are skipped. The enablement
                // check runs a database query each time, so it repeats once per symbol per
                // position.
                if (!headerFiedKeyValue.IsReadOnly && IsSymbolCanBeSendToKSef(headerFiedKeyValue.Symbol))
                {
                    // Values are converted with ToString. Null or blank values produce no entry.
                    string customFieldValue = document.GetCustomFieldValueBySymbol(headerFiedKeyValue.Symbol, true)?.ToString();
                    if (!string.IsNullOrWhiteSpace(customFieldValue))
                    {
                        fieldsWithValues.Add(new DodatkowyOpisPolaV2
                        {
                            Klucz = headerFiedKeyValue.Symbol,
                            Wartosc = customFieldValue
                        });
                    }
                }
            }
            var positions = document.DocumentPositions.GetItems<BasePosition>();
            IList<PrilaDex.Common.Metadata.API.DTO.CustomFieldDefinition> contractorCustomFieldDefinitionList = null;

            int i = 1;
            foreach (var pos in positions)
            {
                // Field definitions are read once from the first position and reused for every
                // position.
                if (contractorCustomFieldDefinitionList == null)
                {
                    contractorCustomFieldDefinitionList = pos.GetCustomFieldsDefinitions(null);
                }
                foreach (var posFiedKeyValue in contractorCustomFieldDefinitionList)
                {
                    if (!posFiedKeyValue.IsReadOnly && IsSymbolCanBeSendToKSef(posFiedKeyValue.Symbol))
                    {
                        string customFieldValue = pos.GetCustomFieldValueBySymbol(posFiedKeyValue.Symbol, true)?.ToString();
                        if (!string.IsNullOrWhiteSpace(customFieldValue))
                        {
                            fieldsWithValues.Add(new DodatkowyOpisPolaV2
                            {
                                NrWiersza = i.ToString(),
                                Klucz = posFiedKeyValue.Symbol,
                                Wartosc = customFieldValue
                            });
                        }
                    }
                }
                // Incremented for every position, including ones that produced no entry and set
                // elements. This differs from the counter used for discount rows.
                i++;
            }
            return fieldsWithValues;
        }
        /// <summary>
        /// Sprawdza czy dany symbol może być wysłany KSef
        /// </summary>
        private bool IsSymbolCanBeSendToKSef(string symbolKey)
        {
            // Opens a fresh context per call and disposes it afterwards. Returns true only when a
            // setting row matches the symbol, is marked for sending, and joins to an active
            // classification dimension.
            using (var context = tradeDbContextFactory.Create())
            {
                string sqlQuery = @"SELECT 1 FROM HM.KSefSettings_STClasificationDims setn INNER JOIN SSCommon.STClasificationDims cdims ON (setn.ClasificationDimsGuid = cdims.guid AND cdims.DimActive = 1 AND setn.SendToKsef = 1) WHERE setn.SymbolToKsef = {0} ";
                // The symbol is supplied as a query parameter through the {0} placeholder. With no
                // rows, FirstOrDefault gives 0, so the result is false.
                return context.Database.SqlQuery<int>(sqlQuery, symbolKey).FirstOrDefault() > 0;
            }
        }
    }
}
