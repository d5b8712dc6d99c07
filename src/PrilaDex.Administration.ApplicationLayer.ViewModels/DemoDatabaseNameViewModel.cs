/*
 * A wizard page that collects the name of a demo company's database, checks it as it is typed and
 * creates the company when Next is pressed. Initialize seeds DatabaseName from the shared wizard
 * data and Save writes it back. Check supplies both the error text shown beside the field and the
 * condition for CanGoNext. The background step records the creation outcome in the summary model
 * and builds the summary lines. Only on success does it send a RefreshCompanyList message through
 * the messenger.
 */
using System;
using System.Text.RegularExpressions;
using PrilaDex.Administration.BusinessLayer.Models;
using PrilaDex.Administration.Interfaces;
using PrilaDex.Common.Styles.Generic.Services;
using PrilaDex.Common.Styles.Generic.ViewModels;

namespace PrilaDex.Administration.ApplicationLayer.ViewModels
{
    /// <summary>
    /// Page of the add-company wizard that names the database of a demo company; Next creates it
    /// (ICreateCompany, as the licence page does for a new company; it refuses a database that exists) and records it
    /// in the summary.
    /// </summary>
    public class DemoDatabaseNameViewModel : WizardPageViewModel
    {
        private string databaseName;
        private string databaseNameError;
        private readonly ICreateCompany createCompany;

        public DemoDatabaseNameViewModel(ISageMessageBoxService sageMessageBoxService, AddCompanyData data, ICreateCompany createCompany)
            : base(sageMessageBoxService, false)
        {
            Model = data;
            this.createCompany = createCompany;
            NextButtonText = Properties.Resources.SetCompany;
        }

        private AddCompanyData Model { get; }

        public override string Title => Properties.Resources.DemoTitle;

        public string DatabaseName
        {
            get => databaseName;
            set
            {
                SetProperty(ref databaseName, value, nameof(DatabaseName));
                // The error is recomputed on every assignment, including the one made in
                // Initialize, so a seeded empty name shows the empty-name error at once.
                DatabaseNameError = Check(value);
            }
        }

        public string DatabaseNameError
        {
            get => databaseNameError;
            private set => SetProperty(ref databaseNameError, value, nameof(DatabaseNameError));
        }

        public override bool CanGoNext => base.CanGoNext && string.IsNullOrEmpty(Check(DatabaseName));

        /// <summary>The same rules as the server page: not empty, letters, digits and _ only, at most 128 characters.</summary>
        private static string Check(string name)
        {
            // The checks run in order and the first failure wins. "demo 1" fails the pattern
            // because of its space. A 130-letter name passes the pattern and then fails the length
            // check. "Demo_1" returns the empty string, meaning the name is valid.
            if (string.IsNullOrWhiteSpace(name)) return Properties.Resources.DatabaseNameEmpty;
            if (!Regex.IsMatch(name, @"^[A-Za-z0-9_]+$")) return Properties.Resources.DatabaseNameWrong;
            if (name.Length > 128) return Properties.Resources.DatabaseMaxLength;
            return string.Empty;
        }

        protected override void Initialize()
        {
            base.Initialize();
            DatabaseName = Model.DServerDataModel.DatabaseName;
        }

        protected override void Save()
        {
            base.Save();
            Model.DServerDataModel.DatabaseName = DatabaseName;
        }

        protected override void NextBackgroundOperation(ref Func<bool> func, Action<string> setProgress)
        {
            // Save runs before the func is built, so the creation below reads the entered name
            // from Model.
            Save();
            func = () =>
            {
                // The true argument selects the demo path, which creates only the database and
                // skips the company data and administrator steps. The func returns true whatever
                // happens; failure travels through IsOK and the log text.
                Model.DCompanySummaryModel.IsOK = createCompany.CompanyCreate(Model, true);
                CompanyCreatorService.SetSummary(Model);
                if (Model.DCompanySummaryModel.IsOK)
                    DevExpress.Mvvm.Messenger.Default.Send(new PrilaDex.Administration.Interfaces.Messages.RefreshCompanyList(Model));
                return true;
            };
        }
    }
}
