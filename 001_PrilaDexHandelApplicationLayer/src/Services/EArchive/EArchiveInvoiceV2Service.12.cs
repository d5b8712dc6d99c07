/*
 * Builds the payment and footer sections of an e-invoice from a trade document. GetPayment derives
 * paid and partially-paid flags from the gross and to-pay totals, then reuses the document's
 * payment records for the payment date and the partial-payment list. For sale documents it appends
 * bank accounts in a fixed order: setting-driven accounts, per-document additional accounts,
 * factor accounts, discount, an "other payment" description, and due dates. Purchase documents add
 * only the contractor's bank account, and only when the payment registry is not an active cash
 * register. GetFooter pairs company registry data with text footers chosen by a bit-flag setting;
 * each footer is truncated and rewritten by a regex.
 */
using PrilaDex.Company.Interfaces.DTO;
using PrilaDex.Handel.ApplicationLayer.Interfaces.EArchive;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using Symfonia.PL.Common.eArchive.API.Tools;
using Symfonia.PL.Common.eArchive.DTO;
using static Symfonia.PL.Common.eArchive.DTO.PlatnoscV2;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using PurchaseDocument = PrilaDex.Handel.Interfaces.Metadata.DTO.PurchaseDocument;
using SaleDocument = PrilaDex.Handel.Interfaces.Metadata.DTO.SaleDocument;

namespace PrilaDex.Handel.ApplicationLayer.Services.EArchive
{
    public partial class EArchiveInvoiceV2Service : IEArchiveInvoiceService
    {
        /// <summary>
        /// A discount counts as present when it has an amount and that amount is non-zero or has
        /// terms. For example, amount 0 with terms "7 days" counts, but amount 0 with no terms does
        /// not.
        /// </summary>
        private bool IsSkontoPresent(KsefAdditionalInfoEntity header)
        {
            if (header == null)
            {
                return false;
            }

            // A null DiscountAmount always means no discount, even when DiscountTerms is filled.
            if (!header.DiscountAmount.HasValue || (header.DiscountAmount.Value == 0 && string.IsNullOrEmpty(header.DiscountTerms)))
            {
                return false;
            }

            return true;
        }

        private TSkontoV2 GetSkontoData(KsefAdditionalInfoEntity header)
        {
            // Returns null rather than an empty object, so GetPayment leaves Skonto unset.
            if (header == null || !IsSkontoPresent(header))
            {
                return null;
            }

            var skonto = new TSkontoV2();
            if (!string.IsNullOrEmpty(header.DiscountTerms))
            {
                skonto.WarunkiSkonta = header.DiscountTerms;
            }
            if (header.DiscountAmount.HasValue)
            {
                // ToString uses the current culture, so a comma separator is swapped for a dot.
                // For example, 12.5 formats as "12,50" under Polish culture and is sent as
                // "12.50".
                skonto.WysokoscSkonta = header.DiscountAmount.Value.ToString("0.00").Replace(",", ".");
            }

            return skonto;
        }

        /// <summary>
        /// Metoda mapuje numer dodatkowego rachunku bankowego do wartości oczekiwanej przez Ksef.
        /// </summary>
        private int? GetToKSefBankOwnAccountTypeNumber(int bankOwnAccount) =>
            bankOwnAccount switch
            {
                1 => 0,
                2 => 1,
                3 => 2,
                _ => null,
            };

        /// <summary>
        /// Returns null for a zero-gross document, so such documents have no payment section at
        /// all.
        /// </summary>
        private PlatnoscV2 GetPayment(TradeBaseDocument tradeBaseDocument)
        {
            if (tradeBaseDocument.ValueGross.Value == 0)
            {
                return null;
            }

            // Paid means nothing is left to pay. The gross check repeats the guard above, so in
            // practice only ToPay decides it.
            var isPaid = tradeBaseDocument.ToPay.Value == 0 && tradeBaseDocument.ValueGross.Value != 0;
            // With gross 100: ToPay 0 means paid, ToPay 40 means partially paid, and ToPay 100
            // means neither.
            var isPartialPaid = tradeBaseDocument.ToPay.Value != 0 && tradeBaseDocument.ToPay.Value != tradeBaseDocument.ValueGross.Value;

            var paymentForm = GetKsefPaymentForm(tradeBaseDocument.PaymentFormClientId.Value);

            // An active registry of the cash-register type suppresses the bank accounts that come
            // from settings (for sales) and from the contractor (for purchases).
            var payRegistryEntity = cashRegistryRepository.GetRegisterById(tradeBaseDocument.PayRegistryId.Value);

            var cashRegistersIsActive = payRegistryEntity != null && payRegistryEntity.Active &&
                                        (payRegistryEntity.RegistryType == (int)CashRegistryEnum.CashRegister);

            // One list serves two purposes: its latest date becomes the payment date when the
            // document is paid, and it is attached whole when the document is partially paid.
            var partialPayments = GetPayments(tradeBaseDocument);

            var result = new PlatnoscV2
            {
                Zaplacono = isPaid,
                DataZaplaty = isPaid ? GetLastPaymentDate(partialPayments) : null,
                FormaPlatnosci = paymentForm?.ToString(),
                ZnacznikZaplatyCzesciowej = isPartialPaid,
            };

            if (isPartialPaid)
            {
                result.ZaplataCzesciowa = partialPayments;
            }

            if (tradeBaseDocument is SaleDocument)
            {
                if (!cashRegistersIsActive)
                {
                    // This may return null (custom field missing or empty), so the
                    // additional-accounts block below creates the list when needed.
                    result.RachunekBankowy = GetBankAccountsByKsefSettings(tradeBaseDocument);
                }

                // Per-document additional accounts are appended after any setting-driven accounts
                // and are always formatted as domestic account numbers.
                var additionalInfoBankAccounts = _ksefAdditionalInfoBankAccountRepository.GetAdditionalInfoBankAccountsByDocumentId(tradeBaseDocument.Id.Value, false);
                if (additionalInfoBankAccounts != null && additionalInfoBankAccounts.Any())
                {
                    if (result.RachunekBankowy == null)
                    {
                        result.RachunekBankowy = new List<TRachunekBankowyV2>();
                    }

                    foreach (var additionalInfoBankAccount in additionalInfoBankAccounts)
                    {
                        result.RachunekBankowy.Add(new TRachunekBankowyV2
                        {
                            NrRBPL = KsefContractFormater.FormatAccountNumber(true, additionalInfoBankAccount.BankAccountNumber),
                            SWIFT = additionalInfoBankAccount.SWIFT_BIC,
                            RachunekWlasnyBanku = GetToKSefBankOwnAccountTypeNumber(additionalInfoBankAccount.BankOwnAccount),
                            NazwaBanku = additionalInfoBankAccount.BankName,
                            OpisRachunku = additionalInfoBankAccount.BankAccountDescription,
                        });
                    }
                }

                // Factor accounts go to a separate list but are built exactly like the additional
                // accounts above.
                var additionalInfoFactorBankAccounts = _ksefAdditionalInfoBankAccountRepository.GetAdditionalInfoFactorBankAccountsByDocumentId(tradeBaseDocument.Id.Value);
                if (additionalInfoFactorBankAccounts != null && additionalInfoFactorBankAccounts.Any())
                {
                    if (result.RachunekBankowyFaktora == null)
                    {
                        result.RachunekBankowyFaktora = new List<TRachunekBankowyV2>();
                    }

                    foreach (var additionalInfoFactorBankAccount in additionalInfoFactorBankAccounts)
                    {
                        result.RachunekBankowyFaktora.Add(new TRachunekBankowyV2
                        {
                            NrRBPL = KsefContractFormater.FormatAccountNumber(true, additionalInfoFactorBankAccount.BankAccountNumber),
                            SWIFT = additionalInfoFactorBankAccount.SWIFT_BIC,
                            RachunekWlasnyBanku = GetToKSefBankOwnAccountTypeNumber(additionalInfoFactorBankAccount.BankOwnAccount),
                            NazwaBanku = additionalInfoFactorBankAccount.BankName,
                            OpisRachunku = additionalInfoFactorBankAccount.BankAccountDescription,
                        });
                    }
                }

                var additionalInfo = _ksefAdditionalInfoRepository.GetAdditionalInfoByDocumentId(tradeBaseDocument.Id.Value);
                if (additionalInfo != null)
                {
                    // GetSkontoData also accepts null, but the outer check keeps additionalInfo
                    // usable later in the other-payment branch.
                    var skonto = GetSkontoData(additionalInfo);
                    if (skonto != null)
                    {
                        result.Skonto = skonto;
                    }
                }

                // A null form means either no form was set on the document or its KSeF type is not
                // defined in the target enum (see GetKsefPaymentForm).
                if (!paymentForm.HasValue)
                {
                    result.PlatnoscInna = true;
                    if (!string.IsNullOrEmpty(additionalInfo?.OtherPaymentDescription))
                    {
                        result.OpisPlatnosci = additionalInfo.OtherPaymentDescription;
                    }
                    else
                    {
                        result.OpisPlatnosci = "Płatność inna"; //opis obowiązkowy w przypadku znacznika PlatnoscInna
                    }
                }

                // Explicit due entries replace the document deadline entirely. Each entry copies
                // only the date and description that are filled.
                var additionalInfoPaymentDue = _ksefAdditionalInfPaymentDueRepository.GetKsefAdditionalInfoPaymentDueByDocumentId(tradeBaseDocument.Id.Value);
                if (additionalInfoPaymentDue != null && additionalInfoPaymentDue.Any())
                {
                    if (result.TerminPlatnosci == null)
                    {
                        result.TerminPlatnosci = new List<TTerminPlatnosciV2>();
                    }
                    foreach (var infoPaymentDue in additionalInfoPaymentDue)
                    {
                        TTerminPlatnosciV2 ksefPayment = new TTerminPlatnosciV2();

                        if (infoPaymentDue.PaymentDueDate != null)
                        {
                            ksefPayment.TerminPlatnosci = (DateTime)infoPaymentDue.PaymentDueDate;
                        }
                        if (!string.IsNullOrEmpty(infoPaymentDue.PaymentDueDateDescription))
                        {
                            ksefPayment.TerminPlatnosciOpis = infoPaymentDue.PaymentDueDateDescription;
                        }

                        result.TerminPlatnosci.Add(ksefPayment);
                    }
                }
                else
                {
                    result.TerminPlatnosci = new List<TTerminPlatnosciV2>()
                    {
                        new TTerminPlatnosciV2
                        {
                            // A missing deadline becomes default(DateTime), because
                            // GetValueOrDefault never yields null.
                            TerminPlatnosci = tradeBaseDocument.PaymentDeadline.Value.GetValueOrDefault(),
                            TerminPlatnosciOpis = "",
                        },
                    };
                }

            }
            else
            {
                // Any document that is not a sale reaches here, but only a PurchaseDocument adds
                // anything. Every other type returns the result without a bank account.
                if (!cashRegistersIsActive)
                {
                    if (tradeBaseDocument is PurchaseDocument purchaseDocument)
                    {
                        // Each early return below still sends the payment flags, form and dates.
                        // Only the bank account is left out.
                        if (!purchaseDocument.ContractorId.Value.HasValue)
                        {
                            return result;
                        }

                        // A BankAccountId equal to its default value is treated as no selected
                        // account.
                        if (purchaseDocument.BankAccountId.Value == default)
                        {
                            return result;
                        }

                        var bankAccountData = _contractorBankAccountRepository.GetBankAccountDetails(purchaseDocument.ContractorId.Value.Value, purchaseDocument.BankAccountId.Value);
                        if (bankAccountData == null)
                        {
                            return result;
                        }

                        if (result.RachunekBankowy == null)
                        {
                            result.RachunekBankowy = new List<TRachunekBankowyV2>();
                        }

                        // The SWIFT/BIC code decides the target field: a domestic code gets a
                        // formatted NrRBPL, while a foreign one gets the raw number in NrRBZagr
                        // together with SWIFT.
                        var isDomesticBank = KsefContractFormater.IsDomesticBank(bankAccountData.SwiftBicNumber);
                        if (isDomesticBank)
                        {
                            result.RachunekBankowy.Add(new TRachunekBankowyV2
                            {
                                NrRBPL = KsefContractFormater.FormatAccountNumber(isDomesticBank, bankAccountData.AccountNo),
                                NazwaBanku = bankAccountData?.BankName,
                            });
                        }
                        else
                        {
                            result.RachunekBankowy.Add(new TRachunekBankowyV2
                            {
                                NrRBZagr = bankAccountData.AccountNo,
                                SWIFT = bankAccountData.SwiftBicNumber,
                                NazwaBanku = bankAccountData?.BankName,

                            });
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Maps the client payment-form id to the KSeF enum through the form's Typplksef value. A
        /// null id, a missing type or an undefined enum value all yield null.
        /// </summary>
        private FormaPlatnosci? GetKsefPaymentForm(int? paymentFormId)
        {
            FormaPlatnosci? ksefPaymentform = null;

            if (paymentFormId.HasValue)
            {
                var paymentForm = paymentFormsRepository.GetByKlient(paymentFormId.Value);

                if (paymentForm.Typplksef.HasValue)
                {
                    // The defined-value check stops an arbitrary integer from being cast into an
                    // enum value that the schema does not know.
                    if (Enum.IsDefined(typeof(Symfonia.PL.Common.eArchive.DTO.FormaPlatnosci), paymentForm.Typplksef))
                    {
                        ksefPaymentform = (Symfonia.PL.Common.eArchive.DTO.FormaPlatnosci)(int)paymentForm.Typplksef.Value;
                    }
                }
            }

            return ksefPaymentform;
        }

        /// <summary>
        /// Copies every payment record's date and amount in source order. The list is empty when
        /// there are no payments, never null.
        /// </summary>
        private List<TZaplataCzesciowaV2> GetPayments(TradeBaseDocument tradeBaseDocument)
        {
            var result = new List<TZaplataCzesciowaV2>();

            var partialPayments = tradeBaseDocument.Payments.GetItems<PaymentLight>(PaymentLight.Props);
            foreach (var partialPayment in partialPayments)
            {
                var partialPaymentResult = new TZaplataCzesciowaV2
                {
                    Data = partialPayment.Date,
                    Kwota = partialPayment.Amount,
                };

                result.Add(partialPaymentResult);
            }

            return result;
        }

        /// <summary>
        /// The bank-account setting selects the source. Custom-field mode may return null,
        /// cash-register mode returns the registry accounts, and any other selector returns an
        /// empty list.
        /// </summary>
        private List<TRachunekBankowyV2> GetBankAccountsByKsefSettings(TradeBaseDocument tradeBaseDocument)
        {
            var result = new List<TRachunekBankowyV2>();

            var additionalSetting = _ksefAdditionalSettingsRepository.GetBySettingType(KsefAdditionalSettingsEnum.BankAccount);

            if (additionalSetting.SettingSelector == (int)KsefAdditionalSettingsSelectorEnum.FromPaymentsForCustomField)
            {
                // Only a writable custom-field definition whose Id matches SettingUserValue is
                // used.
                var bankAccountNumberCustomField = tradeBaseDocument.GetCustomFieldsDefinitions().FirstOrDefault(d => d.Id == additionalSetting.SettingUserValue && !d.IsReadOnly);
                if (bankAccountNumberCustomField == null)
                {
                    //if custom field not found then return null and use normal way
                    return null;
                }

                // The field value is read by the definition's Symbol, not its Id.
                var bankAccount = tradeBaseDocument.GetCustomFieldValueBySymbol(bankAccountNumberCustomField.Symbol)?.ToString(); //bank account number ->  NrRBPL
                var bankName = string.Empty;

                // The bank name comes from an optional second field (SettingUserValue2). If that
                // field is missing, the name stays an empty string.
                var bankNameCustomField = tradeBaseDocument.GetCustomFieldsDefinitions().FirstOrDefault(d => d.Id == additionalSetting.SettingUserValue2 && !d.IsReadOnly);
                if (bankNameCustomField != null)
                {
                    bankName = tradeBaseDocument.GetCustomFieldValueBySymbol(bankNameCustomField.Symbol)?.ToString(); //bank account name -> NazwaBanku
                }

                // An empty account value produces null, not an empty list, so the caller falls
                // back to the additional accounts.
                if (string.IsNullOrEmpty(bankAccount))
                {
                    return null;
                }

                // A per-document record, when present, adds a trimmed description and an
                // own-account type to the custom-field account.
                var accountEntity = _ksefAdditionalInfoBankAccountRepository.GetAdditionalInfoBankAccountForDocumentCustomField(tradeBaseDocument.Id.Value);
                if (accountEntity != null)
                {
                    var result1 = new TRachunekBankowyV2
                    {
                        /*Usuwanie wszystkich białych znaków z pola Numer konta bankowego, ponieważ nawet ogłoszony przez Ministerstwo Finansów schemat RB (XSD version="2-1E")
                        zawiera zabezpieczenie dotyczące Walidacja numeru rachunku - [2.3-BUS-RB-PL-R260] w zakresie "\d{26}" (weryfikacja formatu). */
                        NrRBPL = Regex.Replace(bankAccount, @"\s+", ""),
                        NazwaBanku = bankName,
                        OpisRachunku = GetTrimmedNumber(accountEntity.BankAccountDescription),
                    };

                    // Zero is skipped explicitly; the mapping would also give null for 0, for
                    // example 2 maps to 1 but 0 maps to nothing.
                    if (accountEntity.BankOwnAccount != 0)
                    {
                        result1.RachunekWlasnyBanku = GetToKSefBankOwnAccountTypeNumber(accountEntity.BankOwnAccount);
                    }

                    result.Add(result1);
                }
                else
                {
                    result.Add(
                                new TRachunekBankowyV2
                                {
                                    /*Usuwanie wszystkich białych znaków z pola Numer konta bankowego, ponieważ nawet ogłoszony przez Ministerstwo Finansów schemat RB (XSD version="2-1E")
                                    zawiera zabezpieczenie dotyczące Walidacja numeru rachunku - [2.3-BUS-RB-PL-R260] w zakresie "\d{26}" (weryfikacja formatu). */
                                    NrRBPL = Regex.Replace(bankAccount, @"\s+", ""),
                                    NazwaBanku = bankName,
                                    OpisRachunku = "",
                                }
                            );
                }
            }
            else if (additionalSetting.SettingSelector == (int)KsefAdditionalSettingsSelectorEnum.FromCashRegisters)
            {
                // Accounts come from the document's payment registry, and each is formatted as a
                // domestic number with its SWIFT and own-account type mapped.
                var additionalInfoBankAccounts = _ksefAdditionalInfoBankAccountRepository.GetAdditionalInfoBankAccountsFromPayRegistry(tradeBaseDocument.Id.Value);
                if (additionalInfoBankAccounts != null && additionalInfoBankAccounts.Any())
                {
                    foreach (var additionalInfoBankAccount in additionalInfoBankAccounts)
                    {
                        result.Add(new TRachunekBankowyV2
                        {
                            NrRBPL = KsefContractFormater.FormatAccountNumber(true, additionalInfoBankAccount.BankAccountNumber),
                            SWIFT = additionalInfoBankAccount.SWIFT_BIC,
                            RachunekWlasnyBanku = GetToKSefBankOwnAccountTypeNumber(additionalInfoBankAccount.BankOwnAccount),
                            NazwaBanku = additionalInfoBankAccount.BankName,
                            OpisRachunku = additionalInfoBankAccount.BankAccountDescription,
                        });
                    }
                }
            }

            return result;
        }

        private DateTime? GetLastPaymentDate(List<TZaplataCzesciowaV2> payments)
        {
            if (payments != null && payments.Count > 0)
            {
                // The latest date wins. For example, records dated the 3rd and the 10th give the
                // 10th.
                return payments.Select(x => x.Data).Max();
            }

            return null;
        }

        private string GetNoteFromDocument(int documentId, Handel.Interfaces.Enums.Tables table)
        {
            return _notesRepository.GetElementTextNote(documentId, table);
        }

        /// <summary>
        /// Metoda pobiera opis z dokumentu sprzedaży
        /// </summary>
        private string GetDocumentDescriptionFromSaleDocument(TradeBaseDocument tradeBaseDocument)
        {
            // A non-correction document uses its description. A sale correction uses its
            // correction cause instead. Any other correction yields an empty string, which the
            // caller then skips.
            if (!tradeBaseDocument.IsCorrection.Value)
            {
                return tradeBaseDocument.Description.Value;
            }

            if (tradeBaseDocument is SaleDocument sale)
            {
                return sale.CorrectionCause.Value;
            }

            return string.Empty;
        }

        /// <summary>
        /// Returns null when the setting is missing or set to None, and otherwise a possibly empty
        /// list of texts in a fixed order.
        /// </summary>
        private List<string> GetDocumentTextFooters(TradeBaseDocument tradeBaseDocument)
        {
            //1. Pobieramy info czy chcemy dane (opis, notatka, custom field) skopiować do przypisu
            var eInvoiceTextFooterSettingQuery = _ksefAdditionalSettingsRepository.GetBySettingType(KsefAdditionalSettingsEnum.EInvoiceTextFooter);
            // A missing setting row is treated the same as None.
            var setting = eInvoiceTextFooterSettingQuery?.SettingSelector ?? (int)KsefAdditionalSettingsTextFooterSelectorEnum.None;

            if (setting == (int)KsefAdditionalSettingsTextFooterSelectorEnum.None)
            {
                return null;
            }

            var result = new List<string>();
            //2. Jeżeli tak to przepisujemy do przypisu i kolejność wypełniania przypisu jest następująca: CustomField -> Info o wystawionej korekcie -> Opis albo jeżeli nie jest wypełniona korekta -> CustomField -> Opis -> Notatka
            var currentValue = setting;
            // The setting is a bit-flag combination, so each source is tested on its own. For
            // example, CustomField|Notes yields the custom-field value followed by the note.
            if ((setting & (int)KsefAdditionalSettingsTextFooterSelectorEnum.CustomField) == (int)KsefAdditionalSettingsTextFooterSelectorEnum.CustomField)
            {
                // Empty custom-field values are not added, so the list holds only non-empty texts
                // from this source.
                if (eInvoiceTextFooterSettingQuery?.SettingUserValue != null)
                {
                    //Pobieramy wartość z custom field
                    var bankAccountNumberCustomField = tradeBaseDocument.GetCustomFieldsDefinitions().FirstOrDefault(d => d.Id == eInvoiceTextFooterSettingQuery.SettingUserValue && !d.IsReadOnly);

                    if (bankAccountNumberCustomField != null)
                    {
                        var customFieldValue = tradeBaseDocument.GetCustomFieldValueBySymbol(bankAccountNumberCustomField.Symbol)?.ToString();

                        if (!string.IsNullOrEmpty(customFieldValue))
                        {
                            result.Add(customFieldValue);
                        }
                    }
                }
            }

            // Under the DocumentDescription flag, the setting's own custom text is added first and
            // the document description second.
            if ((currentValue & (int)KsefAdditionalSettingsTextFooterSelectorEnum.DocumentDescription) == (int)KsefAdditionalSettingsTextFooterSelectorEnum.DocumentDescription)
            {
                if (!string.IsNullOrEmpty(eInvoiceTextFooterSettingQuery?.CustomStringUserValue))
                {
                    result.Add(eInvoiceTextFooterSettingQuery.CustomStringUserValue);
                }
            }

            if ((currentValue & (int)KsefAdditionalSettingsTextFooterSelectorEnum.DocumentDescription) == (int)KsefAdditionalSettingsTextFooterSelectorEnum.DocumentDescription)
            {
                var documentDescription = GetDocumentDescriptionFromSaleDocument(tradeBaseDocument);
                if (!string.IsNullOrEmpty(documentDescription))
                {
                    result.Add(documentDescription);
                }
            }

            if ((currentValue & (int)KsefAdditionalSettingsTextFooterSelectorEnum.Notes) == (int)KsefAdditionalSettingsTextFooterSelectorEnum.Notes)
            {
                // The note is looked up by document id and the document's table.
                var note = GetNoteFromDocument(tradeBaseDocument.Id.Value, tradeBaseDocument.GetDocumentTable());

                if (!string.IsNullOrEmpty(note))
                {
                    result.Add(note);
                }
            }

            return result;
        }

        /// <summary>
        /// The registry entry is always present. Text footers are added only for sale documents.
        /// </summary>
        private StopkaV2 GetFooter(CompanyData companyData, TradeBaseDocument tradeBaseDocument)
        {
            // Each footer text is cut to at most 3500 characters. For example, a 4000-character
            // note keeps its first 3500.
            int footerInfoLimit = 3500;

            var result = new StopkaV2
            {
                Rejestry = new List<StopkaRejestrV2>() //Tutaj mamy informacje o firmie
                {
                    new StopkaRejestrV2
                    {
                        // BDO is filled only when the work parameters allow printing it; otherwise
                        // it is an empty string.
                        PelnaNazwa=companyData.Name,
                        BDO = workParametersRepository.CanPrintBDORegistrationNumber() ? companyData.Bdo : string.Empty,
                        KRS=companyData.Krs,
                        REGON=companyData.Regon
                    }
                }
            };

            if (tradeBaseDocument is SaleDocument)
            {
                var textFooters = GetDocumentTextFooters(tradeBaseDocument);
                // The list can be null or contain only empty strings, so both cases add nothing.
                if (textFooters != null && textFooters.Any(x => !string.IsNullOrEmpty(x)))
                {
                    foreach (var footer in textFooters)
                    {
                        if (!string.IsNullOrEmpty(footer))
                        {
                            string footerText = footer.Substring(0, footer.Length > footerInfoLimit ? footerInfoLimit : footer.Length);
                            // Matches a closing parenthesis followed by optional whitespace and an
                            // opening parenthesis, such as ") (".
                            string pattern = @"\)(\s*)\(";
                            // The match check avoids a rewrite when the pattern does not occur.
                            // Replace alone would leave the text unchanged in that case.
                            if (IsFooterHasInvalidCharacters(footerText, pattern))
                            {
                                footerText = ReplaceFooterInvalidCharacters(footerText, pattern);
                            }
                            result.Informacje.Add(footerText);
                        }
                    }
                };
            }
            return result;
        }

        /// <summary>
        /// Null or empty text is reported as having no match without running the regex.
        /// </summary>
        private bool IsFooterHasInvalidCharacters(string footerText, string pattern)
        {
            if (string.IsNullOrEmpty(footerText))
                return false;

            Regex regex = new Regex(pattern);
            return regex.IsMatch(footerText);
        }

        private string ReplaceFooterInvalidCharacters(string input, string pattern)
        {
            if (string.IsNullOrEmpty(input))
                return input;

            // Replaces only the closing parenthesis with "}" and keeps the whitespace captured in
            // group 1 and the following "(". For example, "(A) (B)" becomes "(A} (B)" and "x)(y"
            // becomes "x}(y".
            return Regex.Replace(input, pattern, match =>
            {
                return $"}}{match.Groups[1].Value}(";
            });
        }
    }
}
