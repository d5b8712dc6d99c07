using System.Windows.Controls;
using Contacts.Interfaces.Commands;

namespace Contacts.ViewLayer.Calandar
{
    /// <summary>
    /// The activity search filter dialog: the settings it edits; accepting it marks them accepted.
    /// </summary>
    public class SearchActivitiesView : UserControl
    {
        private SearchFormSettingsArgs settings;

        public SearchActivitiesView()
        {
            var accept = new Button { Content = "OK" };
            accept.Click += (s, e) => Accept();
            Content = accept;
        }

        public void SetFileterAction(SearchFormSettingsArgs settings)
        {
            this.settings = settings;
        }

        public void Accept()
        {
            if (settings != null)
                settings.FormIsAccepted = true;
        }
    }
}
