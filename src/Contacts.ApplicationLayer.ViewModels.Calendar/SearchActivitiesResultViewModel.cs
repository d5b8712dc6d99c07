using System.Collections.ObjectModel;
using Contacts.BusinessLayer.Model;
using Contacts.Interfaces.Commands;

namespace Contacts.ApplicationLayer.ViewModels.Calendar
{
    /// <summary>
    /// View model of the activity search result list: the search settings and the activities found.
    /// </summary>
    public class SearchActivitiesResultViewModel
    {
        public string HeaderInfo { get; set; } = "Lista czynności";

        public SearchFormSettingsArgs SearchFormSettingsArgs { get; set; } = new SearchFormSettingsArgs();

        public ObservableCollection<SchedulerActivity> Activities { get; } = new ObservableCollection<SchedulerActivity>();
    }
}
