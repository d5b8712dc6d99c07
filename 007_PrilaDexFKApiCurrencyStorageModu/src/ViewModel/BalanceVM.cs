/*
 * Backs a view that shows the per-currency balances of one selected storage account on a chosen
 * date. The constructor loads the year info and storage configuration, fills Accounts from the
 * configured storage accounts and clamps the initial date into the allowed range. Changing
 * SelectedAccount or SelectedDate clears the shown balances and starts LoadBalance. LoadBalance
 * reads the balances on a BackgroundWorker and then flags currencies whose balance side
 * contradicts the account's configured side. ShowDocument opens the source document of the
 * selected delivery through the navigator.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using PrilaDex.Common.Interfaces;
using PrilaDex.FK.Api.BusinessLayer.DTO;
using PrilaDex.FK.Api.CurrencyStorageModule.Helpers;
using PrilaDex.FK.Api.CurrencyStorageModule.Model;
using PrilaDex.FK.Api.CurrencyStorageModule.Services;
using PrilaDex.FK.Api.CurrencyStorageModule.View;
using PrilaDex.FK.Api.DAL;
using PrilaDex.FK.Api.Interfaces;
using PrilaDex.FK.Api.ViewLayer.Interfaces.Services;
using PrilaDex.Users.Interfaces.Services;
using Prism.Commands;
using Prism.Events;
using PrilaDex.FK.Api.CurrencyStorageModule.Enums;
using PrilaDex.Navigation.Interfaces;
using AccountSide = PrilaDex.FK.Api.Interfaces.Constants.AccountSide;

namespace PrilaDex.FK.Api.CurrencyStorageModule.ViewModel
{
    public class BalanceVM : BasePropertyChanged
    {
        private bool showLoadingPanel;
        public bool ShowLoadingPanel
        {
            get { return showLoadingPanel; }
            // Also raises IsUIEnabled, because that property is derived from this flag and has no
            // setter of its own.
            set { if(value != showLoadingPanel) { showLoadingPanel = value; OnPropertyChanged(); OnPropertyChanged(nameof(IsUIEnabled)); } }
        }

        public bool IsUIEnabled { get { return !ShowLoadingPanel; } }

        private AccountModel selectedAccount;
        public AccountModel SelectedAccount
        {
            get { return selectedAccount; }
            // Selecting an account empties the previous balances at once and starts a reload; the
            // null-conditional covers the case where CurrencyBalance has not been created yet.
            set { if(value != selectedAccount) { selectedAccount = value; OnPropertyChanged(); CurrencyBalance?.Clear(); LoadBalance(); } }
        }

        private BatchModel selectedDelivery;
        public BatchModel SelectedDelivery
        {
            get { return selectedDelivery; }
            set { if(value != selectedDelivery) { selectedDelivery = value; OnPropertyChanged(); } }
        }

        public bool IsRefreshEnabled { get { return SelectedAccount != null; } }

        /// <summary>
        /// With no collection the lifted comparison yields false, so export stays disabled.
        /// </summary>
        public bool IsExportEnabled { get { return CurrencyBalance?.Count > 0; } }

        private DateTime selectedDate;

        public ObservableCollection<AccountModel> Accounts { get; set; }
        public ObservableCollection<CurrencyBalanceModel> CurrencyBalance { get; set; }

        public DateTime SelectedDate
        {
            get { return selectedDate; }
            set
            {
                if(value != selectedDate)
                {
                    // A date outside the range is rejected with an error and not stored, so no
                    // reload happens. The range runs from one day before StorageStartDate to the
                    // end of the accounting year.
                    if(value < currentYearBegin || value > currentYearEnd)
                    {
                        string message = "Data wykracza poza zakres roku obrachunkowego.\nDaty muszą mieścić się w zakresie od "+ currentYearBegin.ToString("yyyy-MM-dd") + " do " + currentYearEnd.ToString("yyyy-MM-dd");
                        showMessage.ShowError(message, this);
                        return;
                    }
                    selectedDate = value;
                    OnPropertyChanged();
                    CurrencyBalance?.Clear();
                    LoadBalance();
                }
            }
        }
        public DevExpress.Mvvm.DelegateCommand RefreshCommand { get; set; }
        public DelegateCommand ShowDocumentCommand { get; set; }

        private BackgroundWorker balanceBW;
        private YearInfoModel currentYearInfo;
        private DateTime currentYearBegin;
        private DateTime currentYearEnd;

        private readonly IShowMessage showMessage;
        private readonly IDateProvider dateProvider;
        private readonly IITGService itgService;
        private readonly IFkNavigator fkNavigator;
        private readonly IFkEvidenceNumbers fkEvidenceNumbers;
        private CurrencyStorageDS ds;

        public ICommonLayoutSettingsService commonLayoutSettingsService;
        public ILoginService loginService;

        public BalanceVM(IShowMessage showMessage, IDateProvider dateProvider, CurrencyStorageDS ds, IITGService itgService, ICommonLayoutSettingsService commonLayoutSettingsService, ILoginService loginService, IFkEvidenceNumbers fkEvidenceNumbers, IFkNavigator fkNavigator)
        {
            this.showMessage = showMessage;
            this.dateProvider = dateProvider;
            this.itgService = itgService;
            this.fkNavigator = fkNavigator;
            this.commonLayoutSettingsService = commonLayoutSettingsService;
            this.loginService = loginService;
            this.fkEvidenceNumbers = fkEvidenceNumbers;
            this.ds = ds;

            // The can-execute check follows IsRefreshEnabled, so refresh needs a selected account.
            RefreshCommand = new DevExpress.Mvvm.DelegateCommand(LoadBalance, () => IsRefreshEnabled);
            ShowDocumentCommand = new DelegateCommand(ShowDocument);

            balanceBW = new BackgroundWorker();

            ShowLoadingPanel = false;

            Accounts = new ObservableCollection<AccountModel>();

            currentYearInfo = DbHelper.GetYearInfo(dateProvider.GetCurrentYearId());
            // The configuration is reloaded for the year id from the year info and replaces the
            // one the data service loaded in its own constructor. The date range below and
            // LoadAccounts both read it, so it must be set first.
            ds.StorageConfig = ERPHelper.GetWarehouseStorageConfig(currentYearInfo.Id);
            currentYearBegin = ds.StorageConfig.StorageStartDate.AddDays(-1);
            currentYearEnd = currentYearInfo.End;
            LoadAccounts();

            // The posting date is used when it falls inside the range; otherwise it is clamped to
            // the nearer end, so a date before currentYearBegin becomes currentYearBegin and a
            // later one becomes currentYearEnd. No account is selected yet, so setting the date
            // loads no balance.
            DateTime currentPostingDate = dateProvider.GetCurrentPostingDate();
            if(currentPostingDate >= currentYearBegin && currentPostingDate <= currentYearEnd)
            {
                SelectedDate = currentPostingDate;
            }
            else
            {
                SelectedDate = currentPostingDate < currentYearBegin ? currentYearBegin : currentYearEnd;
            }

            CurrencyBalance = new ObservableCollection<CurrencyBalanceModel>();
        }

        private void ShowDocument()
        {
            if(SelectedDelivery != null)
            {
                // A document id of 0 marks an entry with no document, such as an opening balance
                // (BO) or OR entry, which cannot be opened.
                if(SelectedDelivery.DocumentId == 0)
                {
                    showMessage.ShowMessage("Nie można wyświetlić dokumentu dla zapisu z BO lub OR", null);
                    return;
                }

                fkNavigator.OpenDocument(dateProvider.GetCurrentYearId(), SelectedDelivery.DocumentSource, SelectedDelivery.DocumentId, SelectedDelivery.PositionId);
                
            }
        }

        private void LoadBalance()
        {
            if(SelectedAccount != null && SelectedDate != null)
            {
                List<CurrencyBalanceModel> balance = new();

                // A new worker is created for each load, so a reload started while another is
                // running does not reuse the busy worker; every completion writes to the same
                // CurrencyBalance.
                balanceBW = new BackgroundWorker();
                balanceBW.DoWork += (s, e) =>
                {
                    // Runs off the UI thread and reads SelectedAccount and SelectedDate when it
                    // starts, not when the load was requested.
                    balance = ERPHelper.GetCurrencyBalance(ds.StorageConfig, fkEvidenceNumbers, dateProvider.GetCurrentYearId(), SelectedAccount, SelectedDate, null);
                };
                // Runs on the thread that started the worker, which lets it change the bound
                // collection and flags.
                balanceBW.RunWorkerCompleted += (s, e) =>
                {
                    List<string> side_conflicts = new();
                    // The account is looked up by its Account value in StorageAccounts, the same
                    // list LoadAccounts copied into Accounts.
                    var accountSide = ds.StorageConfig.StorageAccounts.First(x => x.Account == SelectedAccount.Account).CorrectBalanceSide;
                    CurrencyBalance.Clear();
                    foreach(var r in balance)
                    {
                        //strona salda nie zgadza się ze stroną konta w ustawieniach
                        if((r.BalanceSide == AccountSide.Debit && accountSide == CorrectBalanceSide.Credit) || (r.BalanceSide == AccountSide.Credit && accountSide == CorrectBalanceSide.Debit))
                        {
                            side_conflicts.Add(r.Currency);
                            foreach(var cb in r.Deliveries)
                                ((BatchModel)cb).Error = true;
                        }
                        CurrencyBalance.Add(r);
                    }

                    // The loading panel is hidden before any warning is shown.
                    ShowLoadingPanel = false;

                    if(side_conflicts.Any())
                    {
                        // Appending "y" for a single currency gives "waluty", while several give
                        // "walut", followed by the comma-separated currency codes.
                        string message = "Strona salda walut" + (side_conflicts.Count < 2 ? "y" : "") + " " + String.Join(", ", side_conflicts) + " na wybrany dzień jest niezgodna ze stroną konta wskazaną w oknie Magazyn walut - ustawienia.";
                        showMessage.ShowWarning(message, this);
                    }
                };

                ShowLoadingPanel = true;
                balanceBW.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Copies the configured storage accounts into the bound collection, replacing its previous
        /// contents.
        /// </summary>
        private void LoadAccounts()
        {
            Accounts.Clear();
            foreach(var account in ds.StorageConfig.StorageAccounts)
            {
                Accounts.Add(account);
            }
        }
    }

  
}
