/*
 * Edits one company bank account. Fields of BankAccount are copied into editable properties,
 * checked by attributes backed by this class's predicate and error methods, and on Save written
 * back and added or modified through the bank info service. When the account number changes it is
 * reformatted, and bank name, account name and SWIFT/BIC are filled from FBankingInfos lookups.
 * Fields are filled only where empty or still equal to the value derived from the previous number.
 * Existing accounts and active currencies are loaded lazily and cached.
 */
using DevExpress.Mvvm.DataAnnotations;
using PrilaDex.Common.Styles.Generic.Services;
using PrilaDex.Company.ApplicationLayer.Properties;
using System;
using System.Linq;
using System.Windows;
using PrilaDex.Common.Tools;
using System.ComponentModel;
using PrilaDex.Administration.Interfaces.Services;
using PrilaDex.Administration.Interfaces;
using PrilaDex.Common.Interfaces;
using System.Collections.Generic;
using PrilaDex.Administration.Interfaces.Fi.ViewModels;
using DevExpress.Xpf.Core;
using PrilaDex.Common.Settings;
using PrilaDex.Common.Classes;
using PrilaDex.Company.Interfaces.Services;
using PrilaDex.Database.Interfaces;
using PrilaDex.Database.Interfaces.Exceptions;
using Symfonia.Common.DAL;
using PrilaDex.Company.Interfaces.DTO;
using System.ComponentModel.DataAnnotations;
using PrilaDex.Company.ApplicationLayer.Validation;
using DevExpress.Mvvm.POCO;
using Symfonia.Common.DAL.Daos;
using PrilaDex.Company.Interfaces.Repositories;
using Symfonia.Common;
using PrilaDex.Company.Interfaces;
using Symfonia.Common.Subjects.BankingInfos;

namespace PrilaDex.Company.ApplicationLayer.ViewModel
{
    /// <summary>
    /// Through the DevExpress POCO proxy, OnBankAccountChanged and OnAccountNoChanged run when the
    /// matching virtual properties change, and validation attributes feed IDataErrorInfo.
    /// </summary>
    [POCOViewModel(ImplementIDataErrorInfo = true)]
    public class BankAccountViewModel
    {
        #region fields
        
        private readonly ICompanyBankInfoService _companyBankInfoService;
        private readonly ICurrencyRepository _currencyRepository;
        private readonly IViewProvider _viewProvider;
        /// <summary>
        /// Filled on the first duplicate check and not reloaded afterwards, so duplicates are
        /// checked against the accounts as they were at that moment.
        /// </summary>
        private IEnumerable<BankAccount> _bankAccounts;
        private IList<Currency> _currencies;

        #endregion

        #region events
        public event EventHandler Saved;
        #endregion

        #region constructors
        public BankAccountViewModel(
            ICompanyBankInfoService companyBankInfoService,
            ICurrencyRepository currencyRepository,
            IViewProvider viewProvider)
        {
            _companyBankInfoService = companyBankInfoService ?? throw new ArgumentNullException(nameof(companyBankInfoService));
            _currencyRepository = currencyRepository ?? throw new ArgumentNullException(nameof(currencyRepository));
            // Unlike the other two dependencies this one is not null-checked; only AddCurrency
            // uses it.
            _viewProvider = viewProvider;

            _bankAccounts = null;
        }
        #endregion

        #region properties
        
        public string HeaderInfo
        {
            get
            {
                return Properties.Resources.BankAccountWindowHeader;
            }
        }

        public virtual BankAccount BankAccount { get; set; }

        [Required(ErrorMessage = "Nazwa rachunku bankowego nie może być pusty!")]
        [ValidationWithPredicateMethod(nameof(IsntAccountNameDuplicated), ErrorMessage = "Rachunek bankowy o podanej nazwie już istnieje!")]
        public virtual string AccountName { get; set; }

        /// <summary>
        /// Save blocks only an empty number; any other error here, a duplicate included, just
        /// triggers the confirmation question in CanIgnoreWarnings.
        /// </summary>
        [Required(ErrorMessage = "Numer rachunku bankowego nie może być pusty!")]
        [ValidationWithPredicateMethod(nameof(IsntAccountNoDuplicated), ErrorMessage = "Rachunek bankowy o podanym numerze już istnieje!")]
        [ValidationWithDynamicErrorMethod(nameof(GetAccountNoFormatError))]
        public virtual string AccountNo { get; set; }

        public virtual string BankName { get; set; }

        [ValidationWithPredicateMethod(nameof(IsSwift_BicValid), ErrorMessage = "Kod SWIFT/BIC jest niepoprawny!")]
        [ValidationWithPredicateMethod(nameof(IsSwift_BicCountryCodeValid), ErrorMessage = "Kod kraju w numerze rachunku jest różny od kodu kraju w SWIFT/BIC!")]
        public virtual string Swift_Bic { get; set; }

        /// <summary>
        /// Errors when the account is a VAT account and this currency is not the PLN shortcut;
        /// IsVatAccount carries the same rule, so the error shows on both fields.
        /// </summary>
        [ValidationWithDynamicErrorMethod(nameof(GetCurrencyRelativeVatAccountErrorByCurrency))]
        public virtual string Currency { get; set; }

        public virtual bool IsActive { get; set; }

        [ValidationWithPredicateMethod(nameof(CanSetVATAccount), ErrorMessage = "Rachunek jest wybrany w danych firmy jako domyślny i nie może być rachunkiem VAT.")]
        [ValidationWithDynamicErrorMethod(nameof(GetCurrencyRelativeVatAccountErrorByVatAccount))]
        public virtual bool IsVatAccount { get; set; }

        /// <summary>
        /// Only active currencies are kept; if the repository returns null the cache stays null and
        /// the next read queries it again.
        /// </summary>
        public IList<Currency> Currencies
        {
            get
            {
                if (_currencies == null)
                    _currencies = _currencyRepository
                        .GetAllCurrencies()?
                        .Where(c => c.IsActive)
                        .ToList();

                return _currencies;
            }
        }
        #endregion
        
        #region methods
        /// <summary>
        /// Errors on name, currency or VAT flag, or an empty number, show the first error and stop.
        /// Number or SWIFT/BIC errors only ask the user. Saved is raised in finally even if the
        /// service throws, but not when BankAccount is null or the user answers No.
        /// </summary>
        public void Save()
        {
            if ((this.HasError(x => x.AccountName))
                || string.IsNullOrWhiteSpace(AccountNo)
                || (this.HasError(x => x.Currency))
                || (this.HasError(x => x.IsVatAccount)))
            {
                MessageBox.Show(this.GetFirstErrorText(),
                    Properties.Resources.FillFormErrorMssg,
                    MessageBoxButton.OK,
                    MessageBoxImage.Hand);
                return;
            }

            if (BankAccount != null
                && CanIgnoreWarnings())
            {
                try
                {
                    BankAccount.AccountName = AccountName;
                    // The number is stored without decoration, and Id > 0 selects modify over add.
                    BankAccount.AccountNo = FBankingInfos.UndecorateAccountNo(AccountNo);
                    BankAccount.Currency = Currency;
                    BankAccount.BankName = BankName;
                    BankAccount.Swift_Bic = Swift_Bic;
                    BankAccount.IsActive = IsActive;
                    BankAccount.IsVatAccount = IsVatAccount;
                    // A null description is saved as an empty string.
                    BankAccount.Description = BankAccount.Description ?? string.Empty;

                    if (BankAccount.Id > 0)
                        _companyBankInfoService.ModifyCompanyBankAccount(BankAccount);
                    else
                        _companyBankInfoService.AddCompanyBankAccount(BankAccount);
                }
                finally
                {
                    Saved?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Returns true without asking when neither the account number nor SWIFT/BIC has an error.
        /// </summary>
        private bool CanIgnoreWarnings()
        {
            var result = true;
            if (this.HasError(x => x.AccountNo) || this.HasError(x => x.Swift_Bic))
                if (MessageBoxResult.No == MessageBox.Show(Properties.Resources.TheBankAccountDetailsMayBeIncorrectQuestion,
                     Properties.Resources.DataCorrectnessValidationLabel, 
                    MessageBoxButton.YesNo, MessageBoxImage.Question))
                    result = false;

            return result;
        }
        public bool CanSave()
        {
            return true;
        }

        /// <summary>
        /// With a null BankAccount, text fields become null and both flags false.
        /// </summary>
        protected void OnBankAccountChanged()
        {
            AccountName = BankAccount?.AccountName;
            AccountNo = BankAccount?.AccountNo;
            Currency = BankAccount?.Currency;
            BankName = BankAccount?.BankName;
            Swift_Bic = BankAccount?.Swift_Bic;
            IsActive = BankAccount?.IsActive ?? false;
            IsVatAccount = BankAccount?.IsVatAccount ?? false;

            OnAccountNoChanged();
        }

        /// <summary>
        /// Swift_Bic is re-raised so its country-code check is evaluated again against the new
        /// number.
        /// </summary>
        protected void OnAccountNoChanged()
        {
            UnDecorateAndDecorateAccountNo();
            this.RaisePropertyChanged(x => x.Swift_Bic);
        }

        private IEnumerable<BankAccount> GetCompanyBankAccounts() =>
            _bankAccounts ?? (_bankAccounts = _companyBankInfoService.GetCompanyBankAccounts() ?? Enumerable.Empty<BankAccount>());

        /// <summary>
        /// The account being edited is excluded by Id; the typed name is trimmed but compared
        /// case-sensitively with stored names that are not trimmed.
        /// </summary>
        public bool IsntAccountNameDuplicated(string accountName)
        {
            return !GetCompanyBankAccounts()
                .Any(ba => (ba.Id != (BankAccount?.Id ?? 0))
                    && string.Equals(ba.AccountName, accountName?.Trim()));
        }

        public bool IsSwift_BicValid(string swift_Bic)
        {
            return string.IsNullOrWhiteSpace(swift_Bic) || FBankingInfos.ValidateSwiftBicCode(swift_Bic).Success;
        }

        /// <summary>
        /// Both sides pass through RemoveIBANCountryCode, so a number entered with a country code
        /// counts as equal to the same stored number after that function strips it.
        /// </summary>
        public bool IsntAccountNoDuplicated(string accountNoValue)
        {
            var accountNo = FBankingInfos.RemoveIBANCountryCode(accountNoValue);

            return !GetCompanyBankAccounts()
                .Any(ba => (ba.Id != (BankAccount?.Id ?? 0))
                    && (accountNo?.Equals(FBankingInfos.RemoveIBANCountryCode(ba.AccountNo))) == true);
        }

        /// <summary>
        /// Numbers with an IBAN country code are validated as IBAN, the rest as NRB; returns null
        /// when valid, else all user messages joined by new lines.
        /// </summary>
        public string GetAccountNoFormatError(string accountNoValue)
        {
            string errorMessage = null;
            var accountNo = FBankingInfos.UndecorateAccountNo(accountNoValue);

            var operationResult = FBankingInfos.HasIBANCountryCode(accountNo)
                ? FBankingInfos.ValidateAccountIsIBAN(accountNo)
                : FBankingInfos.ValidateAccountIsNRB(accountNo);

            if (operationResult?.Error == true)
                errorMessage = string.Join(Environment.NewLine, operationResult.GetUsersInfos());

            return errorMessage;
        }

        /// <summary>
        /// Fails only when SWIFT/BIC yields a country code, the account number has an IBAN country
        /// code, and the number does not start with it. Example: "DE" from SWIFT/BIC and a number
        /// starting "PL" gives an error.
        /// </summary>
        public bool IsSwift_BicCountryCodeValid(string swift_Bic)
        {
            if (!string.IsNullOrWhiteSpace(Swift_Bic))
            {
                string swiftBicCountryCode = FBankingInfos.GetCountryCodeFromSwiftBicCode(swift_Bic);

                if(swiftBicCountryCode != null
                    && FBankingInfos.HasIBANCountryCode(AccountNo)
                    && !AccountNo.StartsWith(swiftBicCountryCode, StringComparison.OrdinalIgnoreCase))
                        return false;
            }

            return true;
        }

        public string GetCurrencyRelativeVatAccountErrorByCurrency(string currency)
        {
            return GetCurrencyRelativeVatAccountError(currency, IsVatAccount);
        }

        public string GetCurrencyRelativeVatAccountErrorByVatAccount(bool isVatAccount)
        {
            return GetCurrencyRelativeVatAccountError(Currency, isVatAccount);
        }

        private string GetCurrencyRelativeVatAccountError(string currency, bool isVatAccount)
        {
            if (isVatAccount && currency != FBankingInfos.PlnShorcut)
                return string.Format(Properties.Resources.InvalidCurrencyRelativeVatAccountFormatErrorMessage, FBankingInfos.PlnShorcut);

            return null;
        }

        /// <summary>
        /// Runs only when the typed number differs from BankAccount.AccountNo. The decorated form
        /// is shown in AccountNo and the typed form stored in BankAccount, which becomes the base
        /// for the next comparison.
        /// </summary>
        private void UnDecorateAndDecorateAccountNo()
        {
            if (BankAccount != null)
            {
                var prevAccountNo = BankAccount.AccountNo;

                if (!string.IsNullOrWhiteSpace(AccountNo))
                {
                    var accountNo = AccountNo;
                    var decoratedAccountNo = FBankingInfos.DecorateAccountNo(accountNo);

                    if (!string.Equals(prevAccountNo, accountNo))
                    {
                        AccountNo = decoratedAccountNo;
                        BankAccount.AccountNo = accountNo;

                        var prevBankName = GetBankName(prevAccountNo);

                        var bankName = GetBankName(BankAccount.AccountNo);

                        // A user-entered name is kept; only an empty value or one still equal to
                        // the previous derived name is replaced. Example: "Bank A" becomes "Bank
                        // B", "Salary" stays.
                        if (!string.IsNullOrEmpty(bankName))
                        {
                            if (!string.Equals(AccountName, bankName)
                                && (string.IsNullOrWhiteSpace(AccountName)
                                        || string.Equals(AccountName.Trim(), prevBankName)))
                                AccountName = bankName;

                            if (!string.Equals(BankName, bankName)
                                && (string.IsNullOrWhiteSpace(BankName)
                                        || string.Equals(BankName.Trim(), prevBankName)))
                                BankName = bankName;
                        }

                        var prevSwiftBic = GetSwiftBic(prevAccountNo);

                        var swiftBic = GetSwiftBic(BankAccount.AccountNo);

                        if (!string.IsNullOrEmpty(swiftBic)
                             && !string.Equals(Swift_Bic, swiftBic)
                                && (string.IsNullOrWhiteSpace(Swift_Bic)
                                      || string.Equals(Swift_Bic.Trim(), prevSwiftBic)))
                            Swift_Bic = swiftBic;

                    }
                }
            }
        }

        /// <summary>
        /// Returns null for a blank number; otherwise whatever the lookup writes to its out value
        /// after undecorating.
        /// </summary>
        private string GetSwiftBic(string accountNo)
        {
            if (string.IsNullOrWhiteSpace(accountNo))
                return null;

            accountNo = FBankingInfos.UndecorateAccountNo(accountNo);

            FBankingInfos.GetSwiftBicFromAccountNo(accountNo, out string swiftBic);

            return swiftBic;
        }

        private string GetBankName(string accountNo)
        {
            if (string.IsNullOrWhiteSpace(accountNo))
                return null;

            accountNo = FBankingInfos.UndecorateAccountNo(accountNo);

            FBankingInfos.GetBankNameFromAccountNo(accountNo, out string bankName);

            return bankName;
        }

        /// <summary>
        /// The cache is dropped and Currencies re-raised so bindings reload it. A returned currency
        /// is selected; otherwise Currency is cleared when no active currency code matches it,
        /// ignoring case.
        /// </summary>
        public void AddCurrency()
        {
            var currency = _viewProvider.AddCurrency();
            _currencies = null;

            this.RaisePropertyChanged(x => x.Currencies);

            if (currency != null)
                Currency = currency?.Code;
            else if (!_currencies.Any(c => string.Equals(c.Code, Currency, StringComparison.CurrentCultureIgnoreCase)))
                Currency = null;
        }

        public bool CanAddCurrency()
        {
            return true;
        }

        /// <summary>
        /// Blocks only a default account flagged as VAT; reads the property, not the argument, and
        /// requires BankAccount to be set.
        /// </summary>
        public bool CanSetVATAccount(bool isVatAccount)
        {
            return !BankAccount.IsDefault || !IsVatAccount;
        }

        #endregion
    }
}
