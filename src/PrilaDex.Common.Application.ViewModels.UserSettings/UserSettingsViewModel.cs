using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using PrilaDex.Common.Interfaces.Attributes.UserSettings;
using PrilaDex.Common.Interfaces.UserSettings;
using PrilaDex.Common.Wpf.ViewModel;

namespace PrilaDex.Common.Application.ViewModels.UserSettings
{
    /// <summary>
    /// The user settings screen: the root category, the sections of the chosen category (the
    /// properties marked with SectionAttribute, in the order of their ids) and saving the edited values.
    /// </summary>
    public class UserSettingsViewModel : ViewModelBase
    {
        private readonly Category rootCategory;
        private readonly IUserSettingsService userSettingsService;
        private readonly List<SectionViewModel> editedSections = new List<SectionViewModel>();
        private IList<SectionViewModel> sections;

        public UserSettingsViewModel(Category rootCategory, IUserSettingsService userSettingsService)
        {
            this.rootCategory = rootCategory;
            this.userSettingsService = userSettingsService;
            ShowCategory(rootCategory);
        }

        public IList<SectionViewModel> Sections
        {
            get { return sections; }
            private set
            {
                sections = value;
                OnPropertyChanged();
            }
        }

        public void OnCategorySelectionChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (e.NewValue is Category category)
            {
                ShowCategory(category);
            }
        }

        /// <summary>Writes the edited values of all the sections shown into the settings and stores them.</summary>
        public void SaveSettings()
        {
            foreach (var setting in editedSections.SelectMany(s => s.Items))
            {
                setting.Apply();
            }

            userSettingsService.SaveSettings(rootCategory);
        }

        private void ShowCategory(Category category)
        {
            Sections = category.GetType().GetProperties()
                .Select(p => new { Property = p, Attribute = p.GetCustomAttribute<SectionAttribute>(true) })
                .Where(x => x.Attribute != null && x.Property.GetValue(category) is Section)
                .OrderBy(x => x.Attribute.Id)
                .Select(x => new SectionViewModel(x.Attribute.Name, (Section)x.Property.GetValue(category)))
                .ToList();
            editedSections.AddRange(Sections);
        }
    }
}
