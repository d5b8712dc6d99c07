/*
 * Shows the outcome of the add-company wizard on its last page by reading straight through to the
 * summary model in the shared wizard data, which an earlier page's background step fills in. The
 * page is left only by closing it: going back and cancelling are turned off.
 */
using System.Collections.ObjectModel;
using PrilaDex.Administration.Interfaces.Models;
using PrilaDex.Common.Styles.Generic.Services;
using PrilaDex.Common.Styles.Generic.ViewModels;

namespace PrilaDex.Administration.ApplicationLayer.ViewModels
{
    /// <summary>The last page of the add-company wizard: whether the company was added, its data and the error log.</summary>
    public class CompanySummaryViewModel : WizardPageViewModel
    {
        public CompanySummaryViewModel(ISageMessageBoxService sageMessageBoxService, IAddCompanyData data)
            : base(sageMessageBoxService, false)
        {
            Model = data;
            BackButtonVisibility = false;
        }

        private IAddCompanyData Model { get; }

        public override string Title => "Podsumowanie";

        public bool IsOK => Model.DCompanySummaryModel.IsOK;

        public ObservableCollection<ISummaryNode> CompanyDataSummary => Model.DCompanySummaryModel.CompanyDataSummary;

        public string LogText => Model.DCompanySummaryModel.LogText;

        public override bool CanGoBack => false;

        public override bool CanCancel => false;

        public override bool? CanClose => true;

        protected override void Initialize()
        {
            base.Initialize();
            // IsOK, CompanyDataSummary and LogText are computed from Model and have no notifying
            // setters. Without these calls a bound view would keep whatever it read before the
            // creating step wrote the summary model.
            RaisePropertyChanged(nameof(IsOK));
            RaisePropertyChanged(nameof(CompanyDataSummary));
            RaisePropertyChanged(nameof(LogText));
        }
    }
}
