/*
 * Opens modal dialogs for choosing a currency, a new company data range and a bank account. Each
 * view is resolved from the Unity container and shown through the shell navigator. Each method
 * returns the chosen object only when the dialog result is true, and null otherwise. A chosen bank
 * account is first validated together with the company's existing accounts; if it passes, it is
 * appended to the company's list, and if not, the validation messages appear in a message box.
 */
using PrilaDex.App.Interfaces;
using PrilaDex.App.Interfaces.Enums;
using PrilaDex.Company.ApplicationLayer.ViewModel;
using PrilaDex.Company.Interfaces;
using PrilaDex.Company.Interfaces.DTO;
using PrilaDex.Company.ViewLayer.Controls;
using PrilaDex.Company.ViewLayer.Properties;
using Symfonia.Common.Defs;
using Symfonia.Common.Subjects.BankingInfos;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Unity;


namespace PrilaDex.Company.ViewLayer
{
    public class ViewProvider : IViewProvider
    {
        private IUnityContainer container;

        private IShellNavigator navigator;

        public ViewProvider(IUnityContainer container, IShellNavigator navigator)
        {
            this.container = container;
            this.navigator = navigator;
        }

        /// <summary>
        /// GetValueOrDefault treats a null dialog result as false, so only an explicit true returns
        /// the view model's CurrencyToUse.
        /// </summary>
        public Currency AddCurrency()
        {
            CurrencyManagementView currencyView = container.Resolve<CurrencyManagementView>();

            bool? result = navigator.ShowDialog(currencyView, Properties.Resources.CurrenciesDialogHeader);

            if (result.GetValueOrDefault())
            {
                return currencyView.ViewModel.CurrencyToUse;
            }

            return null;
        }

        public CompanyData GetNewRange()
        {
            CompanyAddRangeView companyAddRange = container.Resolve<CompanyAddRangeView>();

            bool? result = navigator.ShowDialog(companyAddRange, Properties.Resources.AddRangeDialogHeader);

            if (result.GetValueOrDefault())
            {
                // The range comes from the view's DataContext, which must be a
                // CompanyAddRangeViewModel; with any other DataContext the as-cast gives null and
                // reading CompanyData throws.
                return (companyAddRange.DataContext as CompanyAddRangeViewModel).CompanyData;
            }

            return null;
        }

        /// <summary>
        /// When an account is selected and passes validation, it is added to
        /// companyData.BankAccounts before being returned, so companyData must be non-null in that
        /// case. A non-true dialog result, no selection or failed validation returns null and
        /// leaves the list unchanged.
        /// </summary>
        public BankAccount ShowBankAccounts(CompanyData companyData)
        {
            BankAccountSelectionView selectionView = container.Resolve<BankAccountSelectionView>();

            if (navigator.ShowDialog(selectionView, Properties.Resources.BankAccountSelectionViewTitle).GetValueOrDefault())
            {
                BankAccount selectedAccount = selectionView.SelectedBankAccount;
                if (selectedAccount is not null && CanUseSelectedBankAccount(companyData.BankAccounts, selectedAccount))
                {
                    companyData.BankAccounts.Add(selectedAccount);
                }
                else
                {
                    selectedAccount = null;
                }
                return selectedAccount;
            }
            return null;
        }

        /// <summary>
        /// Returns false for a null candidate. Otherwise the candidate is converted and placed
        /// first, followed by every existing account, and all of them are validated as one banking
        /// info. For example, two existing accounts produce an array of three.
        /// </summary>
        private bool CanUseSelectedBankAccount(IList<BankAccount> bankAccounts, BankAccount selectedBankAccount)
        {
            bool result = false;
            if (selectedBankAccount is not null)
            {
                result = true;

                List<IAccount> accounts = new List<IAccount>()
                {
                    GetAccount(selectedBankAccount)
                };

                if (bankAccounts is not null && bankAccounts.Any())
                {
                    accounts.AddRange(bankAccounts.Select(ba => GetAccount(ba)));
                }

                // GetErrors is given the ObjectValidationException type, so the check fails only
                // on errors returned for that filter. A null result or an empty array leaves
                // result true.
                var validationResult = new CResult(FBankingInfos.ValidateBankingInfo(new CBankingInfo("", accounts.ToArray())))
                    .GetErrors(true, typeof(ObjectValidationException));

                if (validationResult?.Length > 0)
                {
                    result = false;

                    // All messages go into a single modal box, one per line, before false is
                    // returned.
                    MessageBox.Show(string.Join(System.Environment.NewLine, validationResult.Select(ex => ex.Message).ToArray()), Properties.Resources.DataValidationLabel, MessageBoxButton.OK, MessageBoxImage.Hand);
                }
            }

            return result;
        }

        /// <summary>
        /// Copies the DTO into a CAccount: the account name, bank name and number go to the
        /// constructor, and currency, active, description, electronic, SWIFT/BIC and VAT flags are
        /// set as properties.
        /// </summary>
        private IAccount GetAccount(BankAccount bankAccount)
        {
            return new CAccount(bankAccount.AccountName, bankAccount.BankName, bankAccount.AccountNo)
            {
                Currency = bankAccount.Currency,
                Active = bankAccount.IsActive,
                Description = bankAccount.Description,
                Electronic = bankAccount.IsElectronic,
                SWIFT_BIC = bankAccount.Swift_Bic,
                VatAccount = bankAccount.IsVatAccount
            };
        }
    }
}
