using System;
using System.Collections.Generic;
using PrilaDex.Administration.BusinessLayer.Models;
using PrilaDex.Common.Styles.Generic.Services;
using PrilaDex.Common.Styles.Generic.ViewModels;

namespace PrilaDex.Administration.ApplicationLayer.ViewModels
{
    /// <summary>
    /// Page of the add-company wizard that connects existing databases: the databases of the chosen
    /// server are listed, one is picked and joined as a company.
    /// </summary>
    public class DatabaseNamesViewModel : WizardPageViewModel
    {
        private List<string> databaseNames = new List<string>();
        private string selectedDatabase;

        public DatabaseNamesViewModel(ISageMessageBoxService sageMessageBoxService, AddCompanyData data)
            : base(sageMessageBoxService, false)
        {
            Model = data;
            NextButtonText = Properties.Resources.SetCompany;
        }

        private AddCompanyData Model { get; }

        public override string Title => Properties.Resources.Database;

        public List<string> DatabaseNames
        {
            get => databaseNames;
            private set => SetProperty(ref databaseNames, value, nameof(DatabaseNames));
        }

        public string SelectedDatabase
        {
            get => selectedDatabase;
            set => SetProperty(ref selectedDatabase, value, nameof(SelectedDatabase));
        }

        public override bool CanGoNext => base.CanGoNext && !string.IsNullOrEmpty(SelectedDatabase);

        /// <summary>Lists the databases of the server chosen on the server page.</summary>
        protected override void Initialize()
        {
            base.Initialize();
            var server = Model.DServerDataModel;
            DatabaseNames = DBAdministrator.GetDatabaseNames(server.ServerName, server.UserName, server.UserPassword, server.LoggingChecked) ?? new List<string>();
            if (!string.IsNullOrEmpty(server.DatabaseName) && DatabaseNames.Contains(server.DatabaseName))
            {
                SelectedDatabase = server.DatabaseName;
            }
        }

        protected override void Save()
        {
            base.Save();
            Model.DServerDataModel.DatabaseName = SelectedDatabase;
        }

        /// <summary>Joins the chosen database as a company; the outcome goes to the summary.</summary>
        protected override void NextBackgroundOperation(ref Func<bool> func, Action<string> setProgress)
        {
            Save();
            setProgress(Properties.Resources.CompanyCreateMessage);
            func = () =>
            {
                Model.DCompanySummaryModel.IsOK = CompanyCreatorService.Add(Model);
                return true;
            };
        }
    }
}
