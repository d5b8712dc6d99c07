using System.Windows.Controls;
using Contacts.ApplicationLayer.ViewModels.Calendar;
using Contacts.Interfaces.Commands;

namespace Contacts.ViewLayer.Calandar
{
    /// <summary>
    /// The list of the activities the activity search found.
    /// </summary>
    public class SearchActivitiesResultView : UserControl
    {
        public SearchActivitiesResultView(SearchActivitiesResultViewModel viewModel)
        {
            DataContext = viewModel;
            Content = new DataGrid { ItemsSource = viewModel.Activities, IsReadOnly = true };
        }

        /// <summary>Starts a search with the settings given (new settings when null); returns the settings it uses.</summary>
        public SearchFormSettingsArgs InitiateResult(SearchFormSettingsArgs settings)
        {
            var viewModel = (SearchActivitiesResultViewModel)DataContext;
            viewModel.SearchFormSettingsArgs = settings ?? new SearchFormSettingsArgs();
            return viewModel.SearchFormSettingsArgs;
        }
    }
}
