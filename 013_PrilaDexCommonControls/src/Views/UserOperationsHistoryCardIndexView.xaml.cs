/*
 * Hosts a card index of user operations history and rewrites its grid search filter so that dashes
 * in search words are ignored for the CnCode column. The constructor hides the layout manager's
 * filter toggle, hands the card index control to the base view and initializes the control with
 * the side-bar data templates. Once loaded, the view subscribes to the grid's substitute-filter
 * event. Disposing detaches that handler and the Loaded handler before the base class disposes.
 */
using DevExpress.Data;
using DevExpress.Xpf.Grid;
using PrilaDex.App.Interfaces;
using PrilaDex.Common.Application.ViewModels;
using PrilaDex.Common.Application.ViewModels.CardIndex;
using PrilaDex.Common.Globalization;
using PrilaDex.Common.Interfaces;
using System;
using System.Windows;
using Unity;

namespace PrilaDex.Common.Controls.Views
{
    /// <summary>
    /// Interaction logic for UserOperationsHistoryCardIndexView.xaml
    /// </summary>
    public partial class UserOperationsHistoryCardIndexView : CardIndexView
    {
        public UserOperationsHistoryCardIndexView(UserOperationsHistoryCardIndexViewModel viewModel, LayoutManagerViewModel layoutManagerViewModel, ISettingsService settingsService, ICardIndexIdentifiersRepository identifiersRepository, ICommonLayoutSettingsService layoutSettingsService, IShellNavigator shellNavigator, IShowMessage showMessageService, [OptionalDependency] ISearchColumnFilter searchColumnFilter, ResourceDictionary additionalResourceDictionary) : base(viewModel)
        {
            InitializeComponent();
            layoutManagerViewModel.IsFilterToggleSwitchVisible = false;
            this.Initialize(CardIndexControl, showMessageService);
            CardIndexControl.Initialize(viewModel, layoutManagerViewModel, settingsService, identifiersRepository, layoutSettingsService, shellNavigator,
                new ResourceDictionary()
                {
                    Source = new Uri("pack://application:,,,/PrilaDex;component/DataTemplates/SideBarsDataTemplates.xaml")
                },
                showMessageService, searchColumnFilter: searchColumnFilter);
            this.Loaded += OnLoaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            CardIndexControl.GridSubstituteFilter += CardIndexControl_GridSubstituteFilter;
        }

        private void CardIndexControl_GridSubstituteFilter(object sender, SubstituteFilterEventArgs e)
        {
            if (e.Filter == null)
                return;

            // The search text comes from the grid's table view; a blank search leaves the filter
            // as the grid built it.
            var searchString = (((sender as CardIndexGridControl).View as TableView)).SearchString;
            if (string.IsNullOrWhiteSpace(searchString))
                return;
            
            string filterString = e.Filter.ToString();

            // Each space-separated word has its CnCode condition rewritten as text: searching
            // 12-34 turns Contains([CnCode], '12-34') into Contains([CnCode], '1234'). Words
            // without dashes, and empty words from repeated spaces, replace a string with itself.
            foreach (var word in searchString.Split(' '))
            {
                var wordWithoutDash = word.Replace("-", string.Empty);
                filterString = filterString.Replace($"Contains([CnCode], '{word}')",
                                                    $"Contains([CnCode], '{wordWithoutDash}')");
            }
            
            // The edited text is parsed back into criteria; conditions on other columns keep their
            // original form.
            e.Filter = DevExpress.Data.Filtering.CriteriaOperator.Parse(filterString);
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing)
                {
                    this.CardIndexControl.GridSubstituteFilter -= this.CardIndexControl_GridSubstituteFilter;
                    this.Loaded -= this.OnLoaded;
                }
                base.Dispose(disposing);
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
