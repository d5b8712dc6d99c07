/*
 * Builds the footer and transaction-condition parts of a V3 KSeF invoice (FakturaV3) from a trade
 * document, company data and stored KSeF additional settings. GetFooter fills the company register
 * entry and adds text footers, taking them from GetDocumentTextFooters for sale documents or from
 * GetOwnInvoicingDocumentTextFooters for purchase documents. Each footer text is cut to a maximum
 * length and has the ")(" pattern rewritten. SetForeginOrdersForTransactionConditions reads a
 * settings selector and appends order numbers and dates from the document's own fields, from
 * related foreign orders, or from those orders' custom fields. The remaining helpers turn carrier
 * and transport-order fields into PodmiotV3 and AdresV3 objects and map transport kinds, returning
 * null whenever the source data is missing.
 */
using AutoMapper;
using PrilaDex.Common.eArchive.ApplicationLayer.Interfaces;
using PrilaDex.Common.Metadata.API;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Enums;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Common.Scripting;
using PrilaDex.Common.UserSession.Interfaces.DTOs;
using PrilaDex.Company.Interfaces.DTO;
using PrilaDex.Handel.ApplicationLayer.Interfaces.Documents;
using PrilaDex.Handel.ApplicationLayer.Interfaces.EArchive;
using PrilaDex.Handel.ApplicationLayer.MapperProfiles.EArchive.V3;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.BusinessLayer.Helpers;
using PrilaDex.Handel.BusinessLayer.Scripting;
using PrilaDex.Handel.ExceptionCodes.ReusedLocalizableExceptions;
using PrilaDex.Handel.Interfaces.DBO.Documents;
using PrilaDex.Handel.Interfaces.DTO.Additionals;
using PrilaDex.Handel.Interfaces.DTO.Attachments;
using PrilaDex.Handel.Interfaces.DTO.VatRegister;
using PrilaDex.Handel.Interfaces.Helpers;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Enums;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.Interfaces.Repositories.Attachments;
using PrilaDex.Handel.Interfaces.Repositories.VatRegister;
using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;
using PrilaDex.Handel.Interfaces.Scripting;
using PrilaDex.Handel.Interfaces.Scripting.KsefValidation.Models;
using PrilaDex.Handel.Interfaces.Services.Attachments;
using PrilaDex.Handel.Interfaces.Services.eArchive;
using PrilaDex.Handel.Interfaces.Services.KSeF;
using PrilaDex.Handel.Interfaces.Services.KSeF.V3.KSEF;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Navigation.Interfaces;
using PrilaDex.Subjects.Interfaces.DTOs;
using Symfonia.Business.Cloud.Tools.Logging.API;
using Symfonia.PL.Common.eArchive.DTO;
using Symfonia.PL.Common.eArchive.DTO.Enums;
using Symfonia.PL.Common.eArchive.DTO.FA3;
using Symfonia.Tools.Utilities.Context;
using Symfonia.Tools.Utilities.Helpers;
using Symfonia.Tools.Utilities.Settings;
using Symfonia.Tools.Utilities.XmlSerialization.API.Exceptions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using OtherTransactionConditionsEntity = PrilaDex.Handel.BusinessLayer.Entities.KsefAdditionalInfoTransportOrdersEntity;
using TransportOrder = PrilaDex.Handel.BusinessLayer.Entities.KsefAdditionalInfoTransportOrdersEntity;
using PrilaDex.Handel.Interfaces.Services.ARM;
using PrilaDex.Handel.ExceptionCodes.ReusedLocalizableExceptions.KSeF;
using PrilaDex.Handel.Interfaces.DTO.KSeF.V3.KSEF.OtherTransactionConditions;
using PrilaDex.Handel.Interfaces.DTO.KSeF.V3.KSEF.TransportOrders;
using PrilaDex.Handel.Interfaces.DTO.KSeF.V3.KSEF.Consignee;
using PrilaDex.Handel.Interfaces.DTO.KSeF.V3.KSEF.Carrier;
using PrilaDex.Handel.Interfaces.DTO.KSeF.V3.KSEF.EmptyActivity;
using PrilaDex.Handel.Interfaces.Services.KSeF.V3.KSEF.Carrier;
using PrilaDex.Handel.Interfaces.Services.KSeF.V3.KSEF.EmptyActivity;
using PrilaDex.Handel.Interfaces.Services.KSeF.V3.KSEF.OtherTransactionConditions;
using PrilaDex.Handel.Interfaces.Services.KSeF.V3.KSEF.TransportOrders;
using PrilaDex.Handel.Interfaces.Services.KSeF.V3.KSEF.UnloadingTransactionConditions;
using PrilaDex.Handel.Interfaces.Services.KSeF.V3.KSEF.ProforminvoiceNumber;
using PrilaDex.Handel.Interfaces.DTO.KSeF.V3.KSEF.ProformInvoiceNumber;
using PurchaseDocument = PrilaDex.Handel.Interfaces.Metadata.DTO.PurchaseDocument;
using SaleDocument = PrilaDex.Handel.Interfaces.Metadata.DTO.SaleDocument;

namespace PrilaDex.Handel.ApplicationLayer.Services.EArchive
{
    public partial class EArchiveInvoiceV3Service : IEArchiveInvoiceService
    {
        /// <summary>
        /// Returns the footer texts for a purchase (own-invoicing) document. It returns null when
        /// the setting is absent or its selector is 0, and otherwise a list that may be empty.
        /// Entries are added in a fixed order: note, description, custom field value, custom
        /// string. Empty or null sources add nothing.
        /// </summary>
        private List<string> GetOwnInvoicingDocumentTextFooters(TradeBaseDocument tradeBaseDocument)
        {
            KsefAdditionalSetting additionalSetting = _ksefAdditionalSettingsRepository.GetBySettingType(KsefAdditionalSettingsEnum.OwnInvoicingDocumentSelectedFooters);
            // A missing setting is treated as selector 0. The selector is a bit set; for example,
            // 5 (binary 101) enables the note (bit 1) and the custom field (bit 4), but not the
            // description (bit 2) or the custom string (bit 8).
            byte num = (byte)(additionalSetting?.SettingSelector ?? 0);
            if (num == 0)
            {
                return null;
            }
            List<string> list = new List<string>();
            byte b = num;
            // Bit 1: the document note, read by document id and table.
            if ((b & 1u) == 1)
            {
                string noteFromDocument = GetNoteFromDocument(tradeBaseDocument.Id.Value, tradeBaseDocument.GetDocumentTable());
                if (!string.IsNullOrEmpty(noteFromDocument))
                {
                    list.Add(noteFromDocument);
                }
            }
            // Bit 2: the document description, used only for non-correction documents.
            // IsCorrection.Value is read directly, so it must have a value.
            if (!(tradeBaseDocument.IsCorrection.Value) && (b & 2u) == 2)
            {
                string ownInvoicingDocumentDescription = GetDocumentDescriptionFromSaleDocument(tradeBaseDocument);
                if (!string.IsNullOrEmpty(ownInvoicingDocumentDescription))
                {
                    list.Add(ownInvoicingDocumentDescription);
                }
            }
            // Bit 4: the value of the custom field whose definition id equals SettingUserValue.
            // This part is skipped when SettingUserValue has no value.
            if ((b & 4u) == 4 && additionalSetting?.SettingUserValue.HasValue == true)
            {
                // Only writable (non-read-only) field definitions qualify. If no writable
                // definition has that id, nothing is added.
                CustomFieldDefinition customFieldDefinition = ((MetadataDTOWrapper)tradeBaseDocument).GetCustomFieldsDefinitions().FirstOrDefault((CustomFieldDefinition d) => d.Id == additionalSetting.SettingUserValue && !d.IsReadOnly);
                if (customFieldDefinition != null)
                {
                    string text = ((MetadataDTOWrapper)tradeBaseDocument).GetCustomFieldValueBySymbol(customFieldDefinition.Symbol)?.ToString();
                    if (!string.IsNullOrEmpty(text))
                    {
                        list.Add(text);
                    }
                }
            }
            // Bit 8: the free-text value stored on the setting itself.
            if ((b & 8u) == 8 && !string.IsNullOrEmpty(additionalSetting?.CustomStringUserValue))
            {
                list.Add(additionalSetting.CustomStringUserValue);
            }
            return list;
        }

        /// <summary>
        /// Builds the invoice footer. It has one register entry for the company, plus the
        /// information lines for sale or purchase documents. Any other document type gets only the
        /// register entry.
        /// </summary>
        private StopkaV3 GetFooter(CompanyData companyData, TradeBaseDocument tradeBaseDocument)
        {
            // Footer texts longer than this are cut to their first 3500 characters. For example, a
            // 4000-character note keeps characters 0 to 3499.
            int maxFooterLength = 3500;

            StopkaV3 stopkaV = new StopkaV3
            {
                Rejestry = new List<StopkaRejestrV3>
        {
            new StopkaRejestrV3
            {
                // BDO is filled only when the work parameter allows printing it, and is an empty
                // string otherwise. KRS and REGON are copied as they are.
                PelnaNazwa = companyData.Name,
                BDO = (workParametersRepository.CanPrintBDORegistrationNumber() ? companyData.Bdo : string.Empty),
                KRS = companyData.Krs,
                REGON = companyData.Regon
            }
        }
            };
            // Sale documents take their texts from GetDocumentTextFooters. Purchase documents use
            // the settings-driven own-invoicing footers below.
            if (tradeBaseDocument is SaleDocument)
            {
                List<string> documentTextFooters = this.GetDocumentTextFooters(tradeBaseDocument);
                // The loop runs only when at least one text is non-empty. Null or empty entries
                // are still skipped one by one inside the loop.
                if (documentTextFooters != null && documentTextFooters.Any(x => !string.IsNullOrEmpty(x)))
                {
                    foreach (string text in documentTextFooters)
                    {
                        if (!string.IsNullOrEmpty(text))
                        {
                            // Truncation happens before the pattern rewrite. The rewrite swaps one
                            // character for one character, so the 3500 limit still holds
                            // afterwards.
                            string substr = text.Substring(0, text.Length > maxFooterLength ? maxFooterLength : text.Length);
                            // Matches a closing parenthesis, any whitespace (captured as group 1),
                            // then an opening parenthesis, such as ")(" or ") (".
                            string pattern = "\\)(\\s*)\\(";
                            bool flag = this.IsFooterHasInvalidCharacters(substr, pattern);
                            if (flag)
                            {
                                // The ")" of each match is replaced by "}", and the whitespace and
                                // "(" are kept. For example, "A) (B" becomes "A} (B".
                                substr = this.ReplaceFooterInvalidCharacters(substr, pattern);
                            }
                            stopkaV.Informacje.Add(substr);
                        }
                    }
                }
            }
            else if (tradeBaseDocument is PurchaseDocument)
            {
                // Same truncation and rewrite steps as the sale branch, but the texts come from
                // the own-invoicing settings. That method returns null when the selector is 0, so
                // no lines are added in that case.
                List<string> documentTextFooters2 = this.GetOwnInvoicingDocumentTextFooters(tradeBaseDocument);
                if (documentTextFooters2 != null && documentTextFooters2.Any((string x) => !string.IsNullOrEmpty(x)))
                {
                    foreach (string text3 in documentTextFooters2)
                    {
                        if (!string.IsNullOrEmpty(text3))
                        {
                            string substr2 = text3.Substring(0, text3.Length > maxFooterLength ? maxFooterLength : text3.Length);
                            string pattern2 = "\\)(\\s*)\\(";
                            bool flag2 = this.IsFooterHasInvalidCharacters(substr2, pattern2);
                            if (flag2)
                            {
                                substr2 = this.ReplaceFooterInvalidCharacters(substr2, pattern2);
                            }
                            stopkaV.Informacje.Add(substr2);
                        }
                    }
                }
            }
            return stopkaV;
        }

        /// <summary>
        /// Returns false for null or empty text, and otherwise whether the pattern occurs anywhere
        /// in it. A new Regex is built on every call.
        /// </summary>
        private bool IsFooterHasInvalidCharacters(string footerText, string pattern)
        {
            if (string.IsNullOrEmpty(footerText))
            {
                return false;
            }
            Regex regex = new Regex(pattern);
            return regex.IsMatch(footerText);
        }

        /// <summary>
        /// Null or empty input is returned unchanged. Otherwise every match is rewritten through
        /// the match evaluator, which keeps group 1 (the whitespace) between the new "}" and "(".
        /// </summary>
        private string ReplaceFooterInvalidCharacters(string input, string pattern)
        {
            if (string.IsNullOrEmpty(input))
            {
                return input;
            }
            return Regex.Replace(input, pattern, (Match m) => "}" + m.Groups[1].Value + "(");
        }

        /// <summary>
        /// Appends one order entry for each related foreign order: the trimmed order number and its
        /// date. Entries already in Zamowienia are kept, and the new ones are added after them.
        /// </summary>
        private void SetForeginOrdersDataForTransactionConditionsFromRelatedForeginOrders(FakturaV3 invoice, TradeBaseDocument tradeBaseDocument)
        {
            // The list comes back already ordered from the service, and the call passes 100 as its
            // second argument. The result is used without a null check here.
            List<KsefRelatedForeginOrder> list = _ksefRelatedDocumentsOwnFieldsService.GetOrderedZOListFromRelatedDocuments(tradeBaseDocument, 100);
            // WarunkiTransakcji and Zamowienia are created only when there is at least one order.
            // An empty list leaves the invoice untouched.
            if (list.Any())
            {
                if (invoice.WarunkiTransakcji == null)
                {
                    invoice.WarunkiTransakcji = new WarunkiTransakcjiV3();
                }
                foreach (KsefRelatedForeginOrder item in list)
                {
                    if (invoice.WarunkiTransakcji.Zamowienia == null)
                    {
                        invoice.WarunkiTransakcji.Zamowienia = new List<WarunkiTransakcjiV3.ZamowieniaV3>();
                    }
                    // The number goes through GetTrimmedNumber before it is stored as
                    // NrZamowienia.
                    string trimmedNumber = GetTrimmedNumber(item.Number);
                    invoice.WarunkiTransakcji.Zamowienia.Add(new WarunkiTransakcjiV3.ZamowieniaV3
                    {
                        NrZamowienia = trimmedNumber,
                        DataZamowienia = item.Date
                    });
                }
            }
        }

        /// <summary>
        /// Like the related-orders variant, but the number and date come from custom field values
        /// on those orders. The two field ids are passed to the service.
        /// </summary>
        private void SetForeginOrdersDataForTransactionConditionsFromForeginOrderFields(FakturaV3 invoice, TradeBaseDocument tradeBaseDocument, int? customField1, int? customField2)
        {
            List<KsefRelatedForeginOrder> list = _ksefRelatedDocumentsOwnFieldsService.GetOrderedZOListFromRelatedDocuments(tradeBaseDocument, 100);
            if (list != null && list.Any())
            {
                // Only the ids of the related orders are passed on to fetch their custom field
                // values.
                List<int> ForeginOrderNumbers = list.Select((KsefRelatedForeginOrder x) => x.Id).ToList();
                // The invoice is changed only if at least one value row comes back. If related
                // orders exist but have no values, the invoice stays unchanged.
                List<ForeginOrderCustomFieldsValuesDBO> foreginOrders = _ksefRelatedDocumentsOwnFieldsService.GetForeginOrderDocumentCustomFieldsValues(ForeginOrderNumbers, customField1, customField2);
                if (foreginOrders.Any())
                {
                    if (invoice.WarunkiTransakcji == null)
                    {
                        invoice.WarunkiTransakcji = new WarunkiTransakcjiV3();
                    }
                    foreach (ForeginOrderCustomFieldsValuesDBO item in foreginOrders)
                    {
                        if (invoice.WarunkiTransakcji.Zamowienia == null)
                        {
                            invoice.WarunkiTransakcji.Zamowienia = new List<WarunkiTransakcjiV3.ZamowieniaV3>();
                        }
                        // The Dim1 value becomes the trimmed order number. The date comes from
                        // GetFixedDim2DateTime on the same row.
                        string trimmedNumber = GetTrimmedNumber(item.Dim1Value);
                        invoice.WarunkiTransakcji.Zamowienia.Add(new WarunkiTransakcjiV3.ZamowieniaV3
                        {
                            NrZamowienia = trimmedNumber,
                            DataZamowienia = item.GetFixedDim2DateTime()
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Adds at most one order entry, read from the document's own custom fields. The fields are
        /// chosen by the number-field id and the date-field id. A null invoice or document, or both
        /// values being empty, leaves the invoice unchanged.
        /// </summary>
        private void SetForeginOrdersDataForTransactionConditionsFromDocumentFields(FakturaV3 invoice, TradeBaseDocument tradeBaseDocument, int? ownFieldOrderNumberId, int? ownFieldOrderDateId)
        {
            if (invoice == null || tradeBaseDocument == null)
            {
                return;
            }
            string text = null;
            // A missing id, an unknown id, a read-only field or an empty value all leave the
            // number as null. The date lookup below follows the same rules.
            if (ownFieldOrderNumberId.HasValue)
            {
                CustomFieldDefinition customFieldDefinition = ((MetadataDTOWrapper)tradeBaseDocument).GetCustomFieldsDefinitions().FirstOrDefault((CustomFieldDefinition d) => d.Id == ownFieldOrderNumberId.Value && !d.IsReadOnly);
                if (customFieldDefinition != null)
                {
                    string text2 = ((MetadataDTOWrapper)tradeBaseDocument).GetCustomFieldValueBySymbol(customFieldDefinition.Symbol)?.ToString();
                    if (!string.IsNullOrEmpty(text2))
                    {
                        text = text2;
                    }
                }
            }
            string text3 = null;
            if (ownFieldOrderDateId.HasValue)
            {
                CustomFieldDefinition customFieldDefinition2 = ((MetadataDTOWrapper)tradeBaseDocument).GetCustomFieldsDefinitions().FirstOrDefault((CustomFieldDefinition d) => d.Id == ownFieldOrderDateId.Value && !d.IsReadOnly);
                if (customFieldDefinition2 != null)
                {
                    string text4 = ((MetadataDTOWrapper)tradeBaseDocument).GetCustomFieldValueBySymbol(customFieldDefinition2.Symbol)?.ToString();
                    if (!string.IsNullOrEmpty(text4))
                    {
                        text3 = text4;
                    }
                }
            }
            // An entry is created when either value is present. So an order may carry only a
            // number or only a date.
            if (!string.IsNullOrEmpty(text) || !string.IsNullOrEmpty(text3))
            {
                WarunkiTransakcjiV3.ZamowieniaV3 zamowieniaV = new WarunkiTransakcjiV3.ZamowieniaV3();
                if (!string.IsNullOrEmpty(text))
                {
                    zamowieniaV.NrZamowienia = GetTrimmedNumber(text);
                }
                DateTime result2;
                // The date text is parsed with DateTime.TryParse, which uses the current culture.
                // If parsing fails, DataZamowienia is left unset, but the entry is still added
                // when a number exists.
                if (!string.IsNullOrEmpty(text3) && DateTime.TryParse(text3, out result2))
                {
                    // Only the date part is kept. For example, 2024-03-05 14:30 is stored as
                    // midnight of that day.
                    zamowieniaV.DataZamowienia = new DateTime(result2.Year, result2.Month, result2.Day);
                }
                if (invoice.WarunkiTransakcji == null)
                {
                    invoice.WarunkiTransakcji = new WarunkiTransakcjiV3();
                }
                if (invoice.WarunkiTransakcji.Zamowienia == null)
                {
                    invoice.WarunkiTransakcji.Zamowienia = new List<WarunkiTransakcjiV3.ZamowieniaV3>();
                }
                invoice.WarunkiTransakcji.Zamowienia.Add(zamowieniaV);
            }
        }

        /// <summary>
        /// Chooses the order source from the ForeginOrdersForRelatedDocuments setting.
        /// SettingUserValue and SettingUserValue2 act as the two field ids in the field-based
        /// modes.
        /// </summary>
        private void SetForeginOrdersForTransactionConditions(FakturaV3 invoice, TradeBaseDocument tradeBaseDocument)
        {
            KsefAdditionalSetting additionalSetting = _ksefAdditionalSettingsRepository.GetBySettingType(KsefAdditionalSettingsEnum.ForeginOrdersForRelatedDocuments);
            // A missing setting gives selector 0. Any value that matches none of the three cases
            // writes no orders.
            switch ((KsefAdditionalSettingsForeginOrdersRelatedDocumentsEnum)(additionalSetting?.SettingSelector ?? 0))
            {
                case KsefAdditionalSettingsForeginOrdersRelatedDocumentsEnum.CustomFields:
                    SetForeginOrdersDataForTransactionConditionsFromDocumentFields(invoice: invoice, tradeBaseDocument: tradeBaseDocument, ownFieldOrderNumberId: additionalSetting?.SettingUserValue, ownFieldOrderDateId: additionalSetting?.SettingUserValue2);
                    break;
                case KsefAdditionalSettingsForeginOrdersRelatedDocumentsEnum.RelatedDocuments:
                    SetForeginOrdersDataForTransactionConditionsFromRelatedForeginOrders(invoice, tradeBaseDocument);
                    break;
                case KsefAdditionalSettingsForeginOrdersRelatedDocumentsEnum.RelatedDocumentsWithOwnFields:
                    SetForeginOrdersDataForTransactionConditionsFromForeginOrderFields(invoice, tradeBaseDocument, additionalSetting?.SettingUserValue, additionalSetting?.SettingUserValue2);
                    break;
            }
        }

        /// <summary>
        /// A carrier counts as present if it has a name, a NIP, a VAT-EU number, another tax id, or
        /// a country code. An address counts only when both the country code and the address text
        /// are set.
        /// </summary>
        private bool IsCarrierPresent(OtherTransactionConditionsEntity carrier)
        {
            if (carrier == null)
            {
                return false;
            }
            return !IsAddressNotSet(carrier.CarrierCountryCode, carrier.CarrierAddress) ||
                   !string.IsNullOrEmpty(carrier.CarrierName) ||
                   !string.IsNullOrEmpty(carrier.CarrierNip) ||
                   !string.IsNullOrEmpty(carrier.CarrierVatEuNumber) ||
                   !string.IsNullOrEmpty(carrier.CarrierOtherTaxIdentifier) ||
                   !string.IsNullOrEmpty(carrier.CarrierCountryCode);
        }

        /// <summary>
        /// Returns null when no carrier data is present. Otherwise it returns a party with the
        /// name, identifiers chosen by tax identifier type, and the address when one is complete.
        /// </summary>
        private PodmiotV3 GetCarrierData(OtherTransactionConditionsEntity carrier)
        {
            if (!IsCarrierPresent(carrier))
            {
                return null;
            }

            PodmiotV3 podmiot = new PodmiotV3();
            PodmiotV3Base.TDaneIdentyfikacyjneV3 daneIdentyfikacyjne = new PodmiotV3Base.TDaneIdentyfikacyjneV3();

            if (!string.IsNullOrEmpty(carrier.CarrierName))
            {
                daneIdentyfikacyjne.PelnaNazwa = carrier.CarrierName;
            }

            // CarrierTaxIdentifierType.Value is read directly, so it must have a value. Only the
            // identifier that matches the type is written; for example, a PL type fills NIP and
            // ignores the VAT-EU and other-id fields.
            if (carrier.CarrierTaxIdentifierType.Value == (int)KsefTaxIdentificationType.PL)
            {
                if (!string.IsNullOrEmpty(carrier.CarrierNip))
                {
                    daneIdentyfikacyjne.NIP = carrier.CarrierNip;
                }
            }
            else if (carrier.CarrierTaxIdentifierType.Value == (int)KsefTaxIdentificationType.UE)
            {
                if (!string.IsNullOrEmpty(carrier.CarrierVatEuNumber))
                {
                    daneIdentyfikacyjne.NrVatUe = carrier.CarrierVatEuNumber;
                }

                if (!string.IsNullOrEmpty(carrier.CarrierCountryCode))
                {
                    daneIdentyfikacyjne.KodUe = carrier.CarrierCountryCode;
                }
            }
            else if (carrier.CarrierTaxIdentifierType.Value == (int)KsefTaxIdentificationType.Other)
            {
                if (!string.IsNullOrEmpty(carrier.CarrierOtherTaxIdentifier))
                {
                    // The other tax identifier is normalized with KsefOtherTaxIdHelper before it
                    // is stored as NrId. The country code goes to KodKraju here, while the UE
                    // branch stores it in KodUe.
                    daneIdentyfikacyjne.NrId = KsefOtherTaxIdHelper.NormalizeNrIdV3(carrier.CarrierOtherTaxIdentifier);
                }

                if (!string.IsNullOrEmpty(carrier.CarrierCountryCode))
                {
                    daneIdentyfikacyjne.KodKraju = carrier.CarrierCountryCode;
                }
            }
            else if (carrier.CarrierTaxIdentifierType.Value == (int)KsefTaxIdentificationType.NoTaxIdentifier)
            {
                // With no tax identifier, BrakId is set to true regardless of the other identifier
                // fields. A type that matches none of the four branches leaves only the name, if
                // any.
                daneIdentyfikacyjne.BrakId = true;
            }

            // The address is attached only when GetCarrierAddress finds both the CarrierCountry
            // and CarrierAddress fields set.
            AdresV3 adres = GetCarrierAddress(carrier);
            if (adres != null)
            {
                podmiot.Adres = adres;
            }

            podmiot.DaneIdentyfikacyjne = daneIdentyfikacyjne;
            return podmiot;
        }

        /// <summary>
        /// True when either part is null or empty. A half-filled address is treated as no address
        /// at all, and the builders below return null for it.
        /// </summary>
        private bool IsAddressNotSet(string countryCode, string address)
        {
            return string.IsNullOrEmpty(countryCode) ||
                   string.IsNullOrEmpty(address);
        }

        private AdresV3 GetIntermediateAddress(TransportOrder additionalInfo)
        {
            if (additionalInfo == null)
            {
                return null;
            }

            if (IsAddressNotSet(additionalInfo.IntermediateAddressCountry, additionalInfo.IntermediateAddressLine1))
            {
                return null;
            }

            AdresV3 address = new AdresV3();

            if (!string.IsNullOrEmpty(additionalInfo.IntermediateAddressCountry))
            {
                address.KodKraju = additionalInfo.IntermediateAddressCountry;
            }

            if (!string.IsNullOrEmpty(additionalInfo.IntermediateAddressLine1))
            {
                address.AdresL1 = additionalInfo.IntermediateAddressLine1;
            }

            if (!string.IsNullOrEmpty(additionalInfo.IntermediateAddressGLN))
            {
                address.GLN = additionalInfo.IntermediateAddressGLN;
            }
            return address;
        }

        private AdresV3 GetDeliveryAddress(TransportOrder additionalInfo)
        {
            if (additionalInfo == null)
            {
                return null;
            }

            if (IsAddressNotSet(additionalInfo.DeliveryAddressCountry, additionalInfo.DeliveryAddressLine1))
            {
                return null;
            }

            AdresV3 address = new AdresV3();

            if (!string.IsNullOrEmpty(additionalInfo.DeliveryAddressCountry))
            {
                address.KodKraju = additionalInfo.DeliveryAddressCountry;
            }

            if (!string.IsNullOrEmpty(additionalInfo.DeliveryAddressLine1))
            {
                address.AdresL1 = additionalInfo.DeliveryAddressLine1;
            }

            if (!string.IsNullOrEmpty(additionalInfo.DeliveryAddressGLN))
            {
                address.GLN = additionalInfo.DeliveryAddressGLN;
            }
            return address;
        }

        private AdresV3 GetOriginAddress(TransportOrder additionalInfo)
        {
            if (additionalInfo == null)
            {
                return null;
            }

            if (IsAddressNotSet(additionalInfo.OriginAddressCountry, additionalInfo.OriginAddressLine1))
            {
                return null;
            }

            AdresV3 address = new AdresV3();

            if (!string.IsNullOrEmpty(additionalInfo.OriginAddressCountry))
            {
                address.KodKraju = additionalInfo.OriginAddressCountry;
            }

            if (!string.IsNullOrEmpty(additionalInfo.OriginAddressLine1))
            {
                address.AdresL1 = additionalInfo.OriginAddressLine1;
            }

            if (!string.IsNullOrEmpty(additionalInfo.OriginAddressGLN))
            {
                address.GLN = additionalInfo.OriginAddressGLN;
            }
            return address;
        }

        /// <summary>
        /// Builds the carrier address from CarrierCountry and CarrierAddress, with an optional GLN.
        /// The OtherTransactionConditionsEntity and TransportOrder aliases name the same entity
        /// type.
        /// </summary>
        private AdresV3 GetCarrierAddress(OtherTransactionConditionsEntity additionalInfo)
        {
            if (additionalInfo == null)
            {
                return null;
            }

            // This guard checks CarrierCountry. IsCarrierPresent reads CarrierCountryCode for its
            // own address check.
            if (IsAddressNotSet(additionalInfo.CarrierCountry, additionalInfo.CarrierAddress))
            {
                return null;
            }

            AdresV3 address = new AdresV3();

            if (!string.IsNullOrEmpty(additionalInfo.CarrierCountry))
            {
                address.KodKraju = additionalInfo.CarrierCountry;
            }

            if (!string.IsNullOrEmpty(additionalInfo.CarrierAddress))
            {
                address.AdresL1 = additionalInfo.CarrierAddress;
            }

            if (!string.IsNullOrEmpty(additionalInfo.CarrierGln))
            {
                address.GLN = additionalInfo.CarrierGln;
            }
            return address;
        }
        /// <summary>
        /// Maps the stored transport kind to the schema's RodzajTransportu items, for example
        /// Drogowy to Item1 and Stacjonarny to Item7.
        /// </summary>
        private RodzajTransportu? GetTransportKnind(KsefTransportV2RodzajTransportu kind)
        {
            switch (kind)
            {
                case KsefTransportV2RodzajTransportu.Drogowy:
                    return RodzajTransportu.Item1;
                case KsefTransportV2RodzajTransportu.Kolejowy:
                    return RodzajTransportu.Item2;
                case KsefTransportV2RodzajTransportu.Lotniczy:
                    return RodzajTransportu.Item3;
                case KsefTransportV2RodzajTransportu.MorskieILodowce:
                    return RodzajTransportu.Item4;
                case KsefTransportV2RodzajTransportu.Srodladowy:
                    return RodzajTransportu.Item5;
                case KsefTransportV2RodzajTransportu.Stacjonarny:
                    return RodzajTransportu.Item7;
                case KsefTransportV2RodzajTransportu.Inny:
                    return RodzajTransportu.Item8;
                // Any kind without a case gives null, so the caller gets no transport kind for it
                // rather than a default.
                default:
                    return null;
            }
        }
    }
}
