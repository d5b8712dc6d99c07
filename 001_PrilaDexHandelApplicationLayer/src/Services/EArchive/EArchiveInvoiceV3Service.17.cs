/*
 * Builds the payment section of a V3 structured e-invoice from a sale or purchase trade document,
 * and collects optional footer texts. GetPayment drives the flow. It turns the document's payments
 * into partial-payment entries through GetPayments and decides whether the document is fully or
 * partially paid. It then resolves the payment form through GetKsefPaymentForm and branches on
 * document type to attach bank accounts, factor accounts, discount, other-payment description and
 * due dates. The advance-invoice case found by SaleDocumentFullySettledWithAdvanceInvoices sends
 * both the paid status and the last payment date to saleDocumentRepository. GetDocumentTextFooters
 * reads a bitmask setting to decide which footer texts to gather.
 */
using PrilaDex.Handel.ApplicationLayer.Interfaces.EArchive;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Core.Interfaces.Repositories.Contractors;
using PrilaDex.Handel.Interfaces.Enums;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Models;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.Interfaces.Repositories.Sales;
using PrilaDex.Handel.Interfaces.Services.Contractors;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Handel.BusinessLayer.Entities;
using Symfonia.PL.Common.eArchive.API.Tools;
using Symfonia.PL.Common.eArchive.DTO;
using Symfonia.PL.Common.eArchive.DTO.FA3.PlatnoscToV3;
using Symfonia.PL.Common.eArchive.DTO.FA3.PlatnoscV3;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using PurchaseDocument = PrilaDex.Handel.Interfaces.Metadata.DTO.PurchaseDocument;
using SaleDocument = PrilaDex.Handel.Interfaces.Metadata.DTO.SaleDocument;

namespace PrilaDex.Handel.ApplicationLayer.Services.EArchive
{
    public partial class EArchiveInvoiceV3Service : IEArchiveInvoiceService
    {
        /// <summary>
        /// Requires a DiscountAmount, and then either a nonzero amount or non-empty DiscountTerms.
        /// For example, a null amount gives false whatever the terms say, amount 0 with empty terms
        /// gives false, and amount 0 with terms gives true.
        /// </summary>
        private bool IsSkontoPresent(KsefAdditionalInfoEntity header)
        {
            if (header == null)
            {
                return false;
            }

            if (!header.DiscountAmount.HasValue || (header.DiscountAmount.Value == 0 && string.IsNullOrEmpty(header.DiscountTerms)))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns null when there is no header or no discount, so GetPayment leaves Skonto unset;
        /// otherwise each field is filled only when its source value exists.
        /// </summary>
        private TSkontoV3 GetSkontoData(KsefAdditionalInfoEntity header)
        {
            if (header == null || !IsSkontoPresent(header))
            {
                return null;
            }

            var skonto = new TSkontoV3();
            if (!string.IsNullOrEmpty(header.DiscountTerms))
            {
                skonto.WarunkiSkonta = header.DiscountTerms;
            }

            if (header.DiscountAmount.HasValue)
            {
                // The two-decimal format follows the current culture, so a decimal comma is
                // swapped for a dot; for example, 12.5 under a comma culture becomes "12,50" and
                // then "12.50".
                skonto.WysokoscSkonta = header.DiscountAmount.Value.ToString("0.00").Replace(",", ".");
            }

            return skonto;
        }

        /// <summary>
        /// eFaktura 3.0: not full paid, contains sales document advance invoices, amounts to pay and gross are zero - full paid.
        /// </summary>
        private bool SaleDocumentFullySettledWithAdvanceInvoices(TradeBaseDocument tradeBaseDocument)
        {
            // Only a sale document with the advance-invoice flag set and both gross values exactly
            // zero qualifies; any other document type gives false because the cast yields null.
            SaleDocument saleDocument = tradeBaseDocument as SaleDocument;
            return saleDocument != null && saleDocument.ForeignOrderWithAdvanceInvoiceExists.Value && tradeBaseDocument.ValueGross.Value == 0 && tradeBaseDocument.ValueGrossPLN.Value == 0;
        }

        /// <summary>
        /// Produces one payment element per document; every path returns a non-null object, and
        /// early returns in the purchase branch keep whatever was filled up to that point.
        /// </summary>
        private TPlatnoscV3 GetPayment(TradeBaseDocument tradeBaseDocument, KsefAdditionalInfo additionalInfo)
        {
            List<TRachunekBankowyV3> bankAccount = null;
            ContractorBankAccountDetails bankAccountInfo = null;
            bool isSaleDocument = tradeBaseDocument is SaleDocument;
            // For corrections that point to a corrected document, bank data is loaded here, and
            // the later ?? expressions reuse it instead of querying again.
            if (tradeBaseDocument.IsCorrection.Value && tradeBaseDocument.CorrectedDocumentId.Value.HasValue)
            {
                if (isSaleDocument)
                {
                    bankAccount = this._contractorBankAccountService.GetBankAccountsByKsefSettings(tradeBaseDocument, true, false);
                }
                else
                {
                    PurchaseDocument doc = tradeBaseDocument as PurchaseDocument;
                    if (doc != null)
                    {
                        bankAccountInfo = this._contractorBankAccountRepository.GetBankAccountDetails(doc.ContractorId.Value.Value, doc.BankAccountId.Value);
                    }
                }
            }

            // The payment count feeds both paid-status rules and the choice between the two
            // payment shapes below.
            var payments = GetPayments(tradeBaseDocument);

            bool fullyPaid;

            if (SaleDocumentFullySettledWithAdvanceInvoices(tradeBaseDocument))
            {
                // For these documents the gross and amount to pay are zero, so the local rule
                // below would never report them as paid; the repository decides instead.
                fullyPaid = saleDocumentRepository.IsSaleDocumentFullPaid(tradeBaseDocument.Id.Value);
            }
            else
            {
                // Paid means at least one payment, nonzero gross and nothing left to pay. For
                // example, gross 100 with ToPay 0 and one payment gives true, while zero gross
                // never counts as paid here.
                fullyPaid = 0 < payments.Count && tradeBaseDocument.ValueGross.Value != 0 && tradeBaseDocument.ToPay.Value == 0;
            }
            
            // Partially paid also needs ToPay to differ from gross by more than 0.01. For example,
            // gross 100 with ToPay 40 differs by 60 and gives true, but ToPay 100 differs by 0 and
            // gives false even when payments exist.
            bool partiallyPaid = !fullyPaid && 0 < payments.Count && tradeBaseDocument.ValueGross.Value != 0 && tradeBaseDocument.ToPay.Value != 0 && 0.01M < Math.Abs(tradeBaseDocument.ToPay.Value - tradeBaseDocument.ValueGross.Value);

            // GetKsefPaymentForm always returns an object, so paymentForm is never null; its Type
            // is null when no form is set or it has no mapped type.
            KsefPaymentForm paymentForm = this.GetKsefPaymentForm(tradeBaseDocument.PaymentFormClientId.Value);
            CashRegistry cashRegistry = this.cashRegistryRepository.GetRegisterById(tradeBaseDocument.PayRegistryId.Value);
            // A registry counts only if it is found, active and of cash type; when it counts,
            // contractor bank accounts are left out in both branches.
            bool isCashRegistry = cashRegistry != null ? (cashRegistry.Active && cashRegistry.RegistryType == RegistryType.CashRegistry) : false;
            TPlatnoscV3 payment;
            // The partial-payment list shape is used when partially paid, or when fully paid
            // through more than one payment outside the advance-invoice case; the marker value is
            // chosen from partiallyPaid alone.
            if (partiallyPaid || (fullyPaid && 1 < payments.Count && !SaleDocumentFullySettledWithAdvanceInvoices(tradeBaseDocument)))
            {
                payment = new TPlatnoscV3
                {
                    ZnacznikZaplatyCzesciowej = partiallyPaid ? (ZnacznikZaplatyCzesciowej?)ZnacznikZaplatyCzesciowej.zaplacono : (ZnacznikZaplatyCzesciowej?)ZnacznikZaplatyCzesciowej.nieZaplacono,
                    ZaplataCzesciowa = payments,
                    FormaPlatnosci = paymentForm.Type?.ToString(),
                };
            }
            else
            {
                // The single-flag shape gets a payment date only when fully paid; the date comes
                // from GetLastPaymentDate, which covers the advance-invoice case as well.
                payment = new TPlatnoscV3
                {
                    Zaplacono = fullyPaid,
                    DataZaplaty = fullyPaid ? GetLastPaymentDate(tradeBaseDocument, payments) : null,
                    FormaPlatnosci = paymentForm.Type?.ToString(),
                };
            }

            if (isSaleDocument)
            {
                if (!isCashRegistry)
                {
                    // Reuses the list loaded for corrections when there is one, otherwise asks the
                    // service with the same arguments.
                    payment.RachunekBankowy = bankAccount ?? this._contractorBankAccountService.GetBankAccountsByKsefSettings(tradeBaseDocument, true, false);
                }

                #region For sale document checking if additional info bank account exists in source document

                // Bank accounts stored in the document's additional info are merged in. Numbers
                // are formatted and then stripped of all whitespace, and any account that
                // IsListContainsBankAccount already finds in the list is skipped, so duplicates
                // are not added.
                List<KsefAdditionalInfoBankAccountEntity> additionalInfoBankAccounts = _ksefAdditionalInfoBankAccountRepository.GetAdditionalInfoBankAccountsByDocumentId(tradeBaseDocument.Id.Value, true);

                if (additionalInfoBankAccounts != null && additionalInfoBankAccounts.Any())
                {
                    if (payment.RachunekBankowy == null)
                    {
                        payment.RachunekBankowy = new List<TRachunekBankowyV3>();
                    }

                    foreach (var item in additionalInfoBankAccounts)
                    {
                        var tRachunekBankowyToV3 = new TRachunekBankowyV3
                        {
                            NrRBPL = Regex.Replace(KsefContractFormater.FormatAccountNumber(false, item.BankAccountNumber), @"\s+", ""),
                            SWIFT = item.SWIFT_BIC,
                            RachunekWlasnyBanku = this._contractorBankAccountService.GetToKSefBankOwnAccountTypeNumber(item.BankOwnAccount),
                            NazwaBanku = item.BankName,
                            OpisRachunku = item.BankAccountDescription
                        };

                        if (!this._contractorBankAccountService.IsListContainsBankAccount(payment.RachunekBankowy, tRachunekBankowyToV3))
                        {
                            payment.RachunekBankowy.Add(tRachunekBankowyToV3);
                        }
                    }
                }

                #endregion

                #region Additional info bank accounts for 'RachunekBankowyFaktora' element

                // Factor accounts follow the same merge rules but go to RachunekBankowyFaktora,
                // which is created only when at least one such account exists.
                var additionalInfFactorBankAccounts = _ksefAdditionalInfoBankAccountRepository.GetAdditionalInfoFactorBankAccountsByDocumentId(tradeBaseDocument.Id.Value);

                if (additionalInfFactorBankAccounts != null && additionalInfFactorBankAccounts.Any())
                {
                    if (payment.RachunekBankowyFaktora == null)
                    {
                        payment.RachunekBankowyFaktora = new List<TRachunekBankowyV3>();
                    }

                    foreach (var item in additionalInfFactorBankAccounts)
                    {
                        var tRachunekBankowyToV3 = new TRachunekBankowyV3
                        {
                            NrRBPL = Regex.Replace(KsefContractFormater.FormatAccountNumber(false, item.BankAccountNumber), @"\s+", ""),
                            SWIFT = item.SWIFT_BIC,
                            RachunekWlasnyBanku = this._contractorBankAccountService.GetToKSefBankOwnAccountTypeNumber(item.BankOwnAccount),
                            NazwaBanku = item.BankName,
                            OpisRachunku = item.BankAccountDescription
                        };

                        if (!this._contractorBankAccountService.IsListContainsBankAccount(payment.RachunekBankowyFaktora, tRachunekBankowyToV3))
                        {
                            payment.RachunekBankowyFaktora.Add(tRachunekBankowyToV3);
                        }
                    }
                }
                #endregion

                // The entity can be null; it is read again below for OtherPaymentDescription,
                // which is why that access uses ?.
                var additionalInfoEntity = _ksefAdditionalInfoRepository.GetAdditionalInfoByDocumentId(tradeBaseDocument.Id.Value);
                if (additionalInfoEntity != null)
                {
                    TSkontoV3 skonto = GetSkontoData(additionalInfoEntity);
                    if (skonto != null)
                    {
                       payment.Skonto = skonto;
                    }
                }

                // When the payment form has no mapped type, PlatnoscInna is set. The description
                // falls back in order: the entity's OtherPaymentDescription, then the payment
                // form's Name, then a fixed text.
                if (!paymentForm.Type.HasValue)
                {
                    payment.PlatnoscInna = true;
                    if (!string.IsNullOrEmpty(additionalInfoEntity?.OtherPaymentDescription))
                    {
                        payment.OpisPlatnosci = additionalInfoEntity.OtherPaymentDescription;
                    }
                    else if (!string.IsNullOrEmpty(paymentForm.Name))
                    {
                        payment.OpisPlatnosci = paymentForm.Name;
                    }
                    else
                    {
                        payment.OpisPlatnosci = "Płatność inna";
                    }
                }

                // A due row adds an entry if it has a date, or a complete description with amount,
                // unit and start event all present; one entry can carry both, and rows with
                // neither are dropped.
                var kSefAdditionalInfPaymentDues = _ksefAdditionalInfPaymentDueRepository.GetKsefAdditionalInfoPaymentDueByDocumentId(tradeBaseDocument.Id.Value);

                var terminyPlatnosci = new List<TTerminPlatnosciV3>();
                if (kSefAdditionalInfPaymentDues != null && kSefAdditionalInfPaymentDues.Any())
                {
                    foreach (var item in kSefAdditionalInfPaymentDues)
                    {
                        var tTerminPlatnosciV3 = new TTerminPlatnosciV3();
                        var added = false;

                        if (item.PaymentDueDate != null)
                        {
                            tTerminPlatnosciV3.TerminPlatnosci = item.PaymentDueDate;
                            added = true;
                        }

                        if (item.Amount.HasValue && !string.IsNullOrEmpty(item.Unit) && !string.IsNullOrEmpty(item.PaymentDueDateDescription))
                        {
                            tTerminPlatnosciV3.TerminPlatnosciOpis = new TTerminPlatnosciOpis()
                            {
                                Ilosc = item.Amount.Value,
                                Jednostka = item.Unit,
                                ZdarzeniePoczatkowe = item.PaymentDueDateDescription
                            };
                            added = true;
                        }

                        if (added)
                        {
                            terminyPlatnosci.Add(tTerminPlatnosciV3);
                        }
                    }
                }

                // The document's own deadline is a fallback, used only when no due row produced an
                // entry.
                if (terminyPlatnosci.Count == 0 && tradeBaseDocument.PaymentDeadline.Value != null)
                {
                    var tTerminPlatnosciV3 = new TTerminPlatnosciV3 { TerminPlatnosci = tradeBaseDocument.PaymentDeadline.Value };
                    terminyPlatnosci.Add(tTerminPlatnosciV3);
                }

                // Assigns the collected list, or appends to an existing one so entries already
                // present are kept.
                if (terminyPlatnosci.Count > 0)
                {
                    if (payment.TerminPlatnosci == null)
                    {
                        payment.TerminPlatnosci = terminyPlatnosci;
                    }
                    else
                    {
                        payment.TerminPlatnosci.AddRange(terminyPlatnosci);
                    }
                }
            }
            else
            {
                // In the purchase branch the deadline is set before the early returns, so it
                // survives even when no bank account can be added.
                PurchaseDocument purchaseDocument = tradeBaseDocument as PurchaseDocument;
                if (purchaseDocument != null)
                {
                    if (purchaseDocument.PaymentDeadline.Value != null)
                    {
                        payment.TerminPlatnosci = new List<TTerminPlatnosciV3> { new TTerminPlatnosciV3 { TerminPlatnosci = purchaseDocument.PaymentDeadline.Value.Value } };
                    }

                    // The following checks stop before any account lookup: a cash registry, a
                    // missing contractor, BankAccountId 0, or no details found.
                    if (isCashRegistry)
                    {
                        return payment;
                    }

                    if (!purchaseDocument.ContractorId.Value.HasValue)
                    {
                        return payment;
                    }

                    if (purchaseDocument.BankAccountId.Value == 0)
                    {
                        return payment;
                    }

                    ContractorBankAccountDetails bankInfo = bankAccountInfo ?? this._contractorBankAccountRepository.GetBankAccountDetails(purchaseDocument.ContractorId.Value.Value, purchaseDocument.BankAccountId.Value);

                    if (bankInfo == null)
                    {
                        return payment;
                    }

                    if (payment.RachunekBankowy == null)
                    {
                        payment.RachunekBankowy = new List<TRachunekBankowyV3>();
                    }

                    // A domestic SWIFT/BIC yields a whitespace-free NrRBPL; any other code stores
                    // the raw number in NrRBZagr together with the SWIFT code.
                    if (KsefContractFormater.IsDomesticBank(bankInfo.SwiftBicNumber))
                    {
                        var tRachunekBankowyToV3 = new TRachunekBankowyV3
                        {
                            NrRBPL = Regex.Replace(KsefContractFormater.FormatAccountNumber(false, bankInfo.AccountNo), @"\s+", ""),
                            NazwaBanku = bankInfo?.BankName,
                        };

                        if (!this._contractorBankAccountService.IsListContainsBankAccount(payment.RachunekBankowy, tRachunekBankowyToV3))
                        {
                            payment.RachunekBankowy.Add(tRachunekBankowyToV3);
                        }
                    }
                    else
                    {
                        var tRachunekBankowyToV3 = new TRachunekBankowyV3
                        {
                            NrRBZagr = bankInfo.AccountNo,
                            SWIFT = bankInfo.SwiftBicNumber,
                            NazwaBanku = bankInfo?.BankName,
                        };

                        if (!this._contractorBankAccountService.IsListContainsBankAccount(payment.RachunekBankowy, tRachunekBankowyToV3))
                        {
                            payment.RachunekBankowy.Add(tRachunekBankowyToV3);
                        }
                    }
                }
            }

            return payment;
        }

        /// <summary>
        /// A null id gives an empty form. A stored type is cast to FormaPlatnosci only when it is
        /// defined in that enum; otherwise the form's Name is kept, which sends GetPayment down the
        /// other-payment path. For example, an undefined type value yields Name and a null Type.
        /// </summary>
        private KsefPaymentForm GetKsefPaymentForm(int? paymentFormId)
        {
            KsefPaymentForm result = new KsefPaymentForm();
            if (paymentFormId.HasValue)
            {
                PaymentForm paymentForm = this.paymentFormsRepository.GetByKlient(paymentFormId.Value);
                if (paymentForm.Typplksef.HasValue && Enum.IsDefined(typeof(FormaPlatnosci), paymentForm.Typplksef))
                {
                    result.Type = (FormaPlatnosci)paymentForm.Typplksef;
                }
                else
                {
                    result.Name = paymentForm.Name;
                }
            }

            return result;
        }

        /// <summary>
        /// Maps each PaymentLight to a date and amount entry in source order; with no payments the
        /// result is an empty list, never null.
        /// </summary>
        private List<TZaplataCzesciowaV3> GetPayments(TradeBaseDocument tradeBaseDocument)
        {
            List<TZaplataCzesciowaV3> payments = new List<TZaplataCzesciowaV3>();
            foreach (PaymentLight item in tradeBaseDocument.Payments.GetItems<PaymentLight>(PaymentLight.Props))
            {
                payments.Add(
                    new TZaplataCzesciowaV3 { Data = item.Date, Kwota = item.Amount }
                );
            }
            return payments;
        }

        /// <summary>
        /// Advance-invoice settled sales take the date from the repository; otherwise the latest
        /// payment date is returned, or null when there are no payments.
        /// </summary>
        private DateTime? GetLastPaymentDate(TradeBaseDocument tradeBaseDocument, List<TZaplataCzesciowaV3> payments)
        {
            if (SaleDocumentFullySettledWithAdvanceInvoices(tradeBaseDocument))
            {
                return saleDocumentRepository.GetSaleDocumentFullPaidLatestPaymentDate(tradeBaseDocument.Id.Value);
            }

            if (payments != null && 0 < payments.Count)
            {
                return payments.Select(x => x.Data).Max();
            }

            return null;
        }

        /// <summary>
        /// Fetches the text note stored for the given document id in the given table.
        /// </summary>
        private string GetNoteFromDocument(int documentId, Tables t)
        {
            return this._notesRepository.GetElementTextNote(documentId, t);
        }

        /// <summary>
        /// Non-corrections give their Description and sale corrections give CorrectionCause; other
        /// corrections get an empty string. GetDocumentTextFooters calls this only for
        /// non-corrections.
        /// </summary>
        private string GetDocumentDescriptionFromSaleDocument(TradeBaseDocument tradeBaseDocument)
        {
            if (!tradeBaseDocument.IsCorrection.Value)
            {
                return tradeBaseDocument.Description.Value;
            }

            SaleDocument sDocument = tradeBaseDocument as SaleDocument;
            if (sDocument != null)
            {
                return sDocument.CorrectionCause.Value;
            }

            return string.Empty;
        }

        /// <summary>
        /// Returns null, not an empty list, when the setting is missing or its selector is 0. Each
        /// flag is tested on its own, and texts are added in a fixed order: note, description,
        /// attribute, custom text. Empty values are skipped, so a non-zero selector can still
        /// produce an empty list.
        /// </summary>
        private List<string> GetDocumentTextFooters(TradeBaseDocument tradeBaseDocument)
        {
            var additionalSetting = _ksefAdditionalSettingsRepository.GetBySettingType(KsefAdditionalSettingsEnum.TextStopka);
            byte selector = (byte)(additionalSetting?.SettingSelector ?? 0);

            if (selector == 0)
            {
                return null;
            }

            List<string> listOfTextFotter = new List<string>();

            if ((selector & (byte)DocumentTextFotterOption.Note) == (byte)DocumentTextFotterOption.Note)
            {
                string note = this.GetNoteFromDocument(tradeBaseDocument.Id.Value, tradeBaseDocument.GetDocumentTable());
                if (!string.IsNullOrEmpty(note))
                {
                    listOfTextFotter.Add(note);
                }
            }

            // Corrections never contribute a description footer, even when the flag is set.
            if (!tradeBaseDocument.IsCorrection.Value && (selector & (byte)DocumentTextFotterOption.Description) == (byte)DocumentTextFotterOption.Description)
            {
                string documentDescription = this.GetDocumentDescriptionFromSaleDocument(tradeBaseDocument);
                if (!string.IsNullOrEmpty(documentDescription))
                {
                    listOfTextFotter.Add(documentDescription);
                }
            }

            if ((selector & (byte)DocumentTextFotterOption.Attribute) == (byte)DocumentTextFotterOption.Attribute && additionalSetting?.SettingUserValue != null)
            {
                // The definition must match the configured SettingUserValue id and must not be
                // read-only; its value is read by symbol and turned into text.
                var cfd = tradeBaseDocument.GetCustomFieldsDefinitions().FirstOrDefault(d => d.Id == additionalSetting.SettingUserValue && !d.IsReadOnly);

                if (cfd != null)
                {
                    string customFieldValue = tradeBaseDocument.GetCustomFieldValueBySymbol(cfd.Symbol)?.ToString();

                    if (!string.IsNullOrEmpty(customFieldValue))
                    {
                        listOfTextFotter.Add(customFieldValue);
                    }
                }
            }

            // The custom text comes straight from the setting and is added only when it is
            // non-empty.
            if ((selector & (byte)DocumentTextFotterOption.CustomText) == (byte)DocumentTextFotterOption.CustomText)
            {
                if (!string.IsNullOrEmpty(additionalSetting?.CustomStringUserValue))
                {
                    listOfTextFotter.Add(additionalSetting.CustomStringUserValue);
                }
            }

            return listOfTextFotter;
        }
    }
}
