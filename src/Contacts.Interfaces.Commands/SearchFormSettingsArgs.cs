namespace Contacts.Interfaces.Commands
{
    /// <summary>
    /// Parameter of the activity search: the field the search is fixed to (e.g. "Contacts",
    /// "SchedulerUser") with its object, and whether the user accepted the search form.
    /// </summary>
    public class SearchFormSettingsArgs
    {
        public string HardwiredSearchField { get; set; }

        public object HardwiredObject { get; set; }

        public bool FormIsAccepted { get; set; }
    }
}
