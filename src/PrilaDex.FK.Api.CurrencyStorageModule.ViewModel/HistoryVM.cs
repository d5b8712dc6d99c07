/*
 * Loads the currency storage history on a background worker and keeps, per user, which of its
 * columns are shown. The constructor reads the saved column settings under ParametersKey, and
 * SaveParameters writes them back under the same key. RefreshCommand runs LoadHistory, which is
 * disabled while ShowLoadingPanel is true. LoadHistory resolves the year, the storage config and
 * the date range on the calling thread and queries the flow of each account and currency on the
 * worker. When the worker finishes, it replaces RecordsCollection with the sorted result.
 * LoadHistory also stores the config it read in the shared CurrencyStorageDS.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Newtonsoft.Json;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Interfaces.Entities;
using PrilaDex.FK.Api.CurrencyStorageModule.Helpers;
using PrilaDex.FK.Api.CurrencyStorageModule.Model;
using PrilaDex.FK.Api.CurrencyStorageModule.Services;
using PrilaDex.FK.Api.Interfaces;
using PrilaDex.Users.Interfaces.Services;

namespace PrilaDex.FK.Api.CurrencyStorageModule.ViewModel
{
    /// <summary>
    /// The movement history of the currency storage: every delivery lot of each storage account and
    /// currency from the storage start date to the posting date, with the releases taken from it
    /// (ERPHelper.GetCurrencyFlow), and the shown columns, kept per user.
    /// </summary>
    public class HistoryVM : BasePropertyChanged
    {
        /// <summary>
        /// The same key is used for reading in the constructor and for writing in SaveParameters,
        /// so changing it drops every user's saved columns.
        /// </summary>
        private const string ParametersKey = "CurrencyStorageModule_HistoryParameters";

        private readonly IShowMessage showMessage;
        private readonly IDateProvider dateProvider;
        private readonly IFkEvidenceNumbers fkEvidenceNumbers;
        /// <summary>
        /// LoadHistory overwrites its StorageConfig with the config of the current year on each
        /// refresh.
        /// </summary>
        private readonly CurrencyStorageDS ds;
        private bool showLoadingPanel;
        private CurrencyFlowModel selectedRecord;

        public ICommonLayoutSettingsService commonLayoutSettingsService;
        public ILoginService loginService;

        public HistoryVM(IShowMessage showMessage, IDateProvider dateProvider, CurrencyStorageDS ds, ICommonLayoutSettingsService commonLayoutSettingsService,
            ILoginService loginService, IFkEvidenceNumbers fkEvidenceNumbers)
        {
            this.showMessage = showMessage;
            this.dateProvider = dateProvider;
            this.ds = ds;
            this.commonLayoutSettingsService = commonLayoutSettingsService;
            this.loginService = loginService;
            this.fkEvidenceNumbers = fkEvidenceNumbers;

            RecordsCollection = new ObservableCollection<CurrencyFlowModel>();
            // The command cannot be executed while a load runs, so two workers never fill the
            // collection at once.
            RefreshCommand = new DevExpress.Mvvm.DelegateCommand(LoadHistory, () => !ShowLoadingPanel);

            // When no setting is stored, or its value is null or empty, every column falls back to
            // the visible defaults of HistoryParameters.
            var value = commonLayoutSettingsService.ReadLayoutSetting("FKF", ParametersKey, true)?.Value;
            SelectedParameters = string.IsNullOrEmpty(value) ? new HistoryParameters() : JsonConvert.DeserializeObject<HistoryParameters>(value);
        }

        public ObservableCollection<CurrencyFlowModel> RecordsCollection { get; }

        public CurrencyFlowModel SelectedRecord
        {
            get { return selectedRecord; }
            set { if (value != selectedRecord) { selectedRecord = value; OnPropertyChanged(); } }
        }

        /// <summary>Which columns of the history are shown.</summary>
        public HistoryParameters SelectedParameters { get; }

        public DevExpress.Mvvm.DelegateCommand RefreshCommand { get; }

        public bool IsExpanded { get; set; }

        /// <summary>
        /// This is computed from the collection and is not raised by it, so LoadHistory raises it
        /// itself after refilling.
        /// </summary>
        public bool IsExportEnabled => RecordsCollection.Count > 0;

        public bool ShowLoadingPanel
        {
            get { return showLoadingPanel; }
            set { if (value != showLoadingPanel) { showLoadingPanel = value; OnPropertyChanged(); } }
        }

        /// <summary>Keeps the shown columns for the logged-on user.</summary>
        public void SaveParameters()
        {
            // Without a logged-on user there is no UserId for the setting, so nothing is saved.
            if (loginService.CurrentUser == null)
                return;

            // The parameters are stored as JSON with LastUsed set, in the same form the
            // constructor reads back.
            commonLayoutSettingsService.SaveLayoutSetting(new CommonUserSetting
            {
                App = "FKF",
                Irremovable = false,
                LastUsed = true,
                SettingKey = ParametersKey,
                SettingName = "DefaultView",
                UserId = loginService.CurrentUser.Id,
                Value = JsonConvert.SerializeObject(SelectedParameters)
            });
        }

        private void LoadHistory()
        {
            int yearId = dateProvider.GetCurrentYearId();
            var yearInfo = DbHelper.GetYearInfo(yearId);
            var config = ERPHelper.GetWarehouseStorageConfig(yearInfo.Id);
            ds.StorageConfig = config;
            // The range runs from the storage start date to the posting date, and the posting date
            // is cut to the year end when it lies after it.
            DateTime dateFrom = config.StorageStartDate;
            DateTime dateTo = dateProvider.GetCurrentPostingDate();
            if (dateTo > yearInfo.End) dateTo = yearInfo.End;

            // The worker fills this plain list and the collection is only filled in the completion
            // handler, so the bound collection is never changed from the worker thread.
            var records = new List<CurrencyFlowModel>();
            var worker = new BackgroundWorker();
            worker.DoWork += (s, e) =>
            {
                var currencies = DbHelper.GetCurrenciesFromTable();
                // One query is made per account and currency pair; for example, 3 storage accounts
                // and 4 currencies give 12 calls, and their results are appended in that order.
                foreach (var account in config.StorageAccounts)
                    foreach (var currency in currencies)
                        records.AddRange(ERPHelper.GetCurrencyFlow(config, fkEvidenceNumbers, yearId, account, currency, dateFrom, dateTo, out _));
            };
            worker.RunWorkerCompleted += (s, e) =>
            {
                // The panel is hidden before the error check, so the command becomes usable again
                // after a failure too.
                ShowLoadingPanel = false;
                if (e.Error != null)
                {
                    // On an error, the previously loaded records stay in the collection.
                    showMessage.ShowError(e.Error.Message, this);
                    return;
                }

                RecordsCollection.Clear();
                // Records are sorted by account number, then by currency, then by delivery date; a
                // record with no Account or Delivery gets a null key, which sorts first.
                foreach (var record in records.OrderBy(r => r.Account?.Account).ThenBy(r => r.Currency).ThenBy(r => r.Delivery?.Date))
                    RecordsCollection.Add(record);
                OnPropertyChanged(nameof(IsExportEnabled));
            };

            // The flag is set before the worker starts, which disables RefreshCommand for the
            // duration of the load.
            ShowLoadingPanel = true;
            worker.RunWorkerAsync();
        }
    }

    /// <summary>The columns of the currency history the user shows.</summary>
    public class HistoryParameters
    {
        public bool TypeVisible { get; set; } = true;
        public bool BalanceSideVisible { get; set; } = true;
        public bool YearVisible { get; set; } = true;
        public bool PeriodVisible { get; set; } = true;
        public bool OppositeAccountVisible { get; set; } = true;
        public bool DocumentNameVisible { get; set; } = true;
        public bool DocumentEvNumberVisible { get; set; } = true;
        public bool PositionDocNumberVisible { get; set; } = true;
        public bool RecordDescriptionVisible { get; set; } = true;
        public bool DateVisible { get; set; } = true;
        public bool RateVisible { get; set; } = true;
        public bool AmountVisible { get; set; } = true;
        public bool BalanceLeftVisible { get; set; } = true;
        public bool AmountPLNVisible { get; set; } = true;
        public bool IsSettledPLNVisible { get; set; } = true;
    }
}
