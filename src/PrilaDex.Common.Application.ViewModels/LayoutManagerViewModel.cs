using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using PrilaDex.App.Interfaces;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Interfaces.Entities;
using PrilaDex.Common.Wpf.ViewModel;

namespace PrilaDex.Common.Application.ViewModels
{
    /// <summary>
    /// The named column layouts of one grid (the layout manager above a card index): lists the
    /// layouts saved under the grid's layout key, restores the chosen one on the grid, saves a new
    /// one, removes one, and keeps the chosen layout up to date when the view closes. The view hands
    /// in how to read and restore the grid's layout (GetCurrentGridLayout, RestoreGridLayout).
    /// </summary>
    public class LayoutManagerViewModel : ViewModelBase, IClosingFrame
    {
        private readonly ILayoutSettingsService layoutSettingsService;
        private readonly IShowMessage showMessage;
        private string settingKey;
        private string selectedGridLayout;
        private bool showFilterRow;
        private bool isFilterToggleSwitchVisible = true;

        public LayoutManagerViewModel(ILayoutSettingsService layoutSettingsService, IShowMessage showMessage)
        {
            this.layoutSettingsService = layoutSettingsService;
            this.showMessage = showMessage;
        }

        /// <summary>Raised with whether the grid shows its filter row.</summary>
        public event Action<bool> FilterRowParameterChanged;

        /// <summary>The saved layouts of the grid, by SettingName.</summary>
        public ObservableCollection<CommonUserSetting> GridLayouts { get; } = new ObservableCollection<CommonUserSetting>();

        /// <summary>The name of the chosen layout; choosing one restores it on the grid.</summary>
        public string SelectedGridLayout
        {
            get => selectedGridLayout;
            set
            {
                if (selectedGridLayout == value)
                {
                    return;
                }

                selectedGridLayout = value;
                OnPropertyChanged();

                if (settingKey != null)
                {
                    layoutSettingsService.SaveSettings(SelectionKey, value ?? string.Empty);
                }

                RefreshSelectedGridLayout();
            }
        }

        public bool ShowFilterRow
        {
            get => showFilterRow;
            set
            {
                showFilterRow = value;
                OnPropertyChanged();
                FilterRowParameterChanged?.Invoke(value);
            }
        }

        /// <summary>Whether the view offers the filter row switch; lists without a filter row hide it.</summary>
        public bool IsFilterToggleSwitchVisible
        {
            get => isFilterToggleSwitchVisible;
            set
            {
                isFilterToggleSwitchVisible = value;
                OnPropertyChanged();
            }
        }

        /// <summary>The grid's layout as it was when a layout was last restored (set by the view).</summary>
        public string RestoredLayout { get; set; }

        public Func<string> GetCurrentGridLayout { get; set; }

        public Func<bool> DoesLayoutsAreEqual { get; set; }

        public Action<string> RestoreGridLayout { get; set; }

        /// <summary>Reads the layouts saved under <paramref name="layoutTypeName"/> and restores the one chosen last.</summary>
        public void InitializeGridControlLayouts(string layoutTypeName)
        {
            settingKey = layoutTypeName;
            LoadGridLayouts();

            layoutSettingsService.ReadSettings(SelectionKey, out string lastSelected);
            selectedGridLayout = GridLayouts.Any(l => l.SettingName == lastSelected) ? lastSelected : null;
            OnPropertyChanged(nameof(SelectedGridLayout));
            RefreshSelectedGridLayout();
        }

        /// <summary>Restores the chosen layout on the grid again.</summary>
        public void RefreshSelectedGridLayout()
        {
            var layout = ReadLayout(selectedGridLayout);
            if (layout != null)
            {
                RestoreGridLayout?.Invoke(layout);
            }
        }

        /// <summary>Shows the dialog that names a new layout (its view model saves it through <see cref="AddGridLayout"/>).</summary>
        public void AddGridLayoutQuestion(FrameworkElement saveGridLayoutView)
        {
            var window = new Window
            {
                Content = saveGridLayoutView,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                ResizeMode = ResizeMode.NoResize,
                Owner = System.Windows.Application.Current?.MainWindow
            };
            window.ShowDialog();
        }

        /// <summary>Saves <paramref name="layout"/> under <paramref name="layoutName"/> and chooses it.</summary>
        public void AddGridLayout(string layoutName, string layout)
        {
            if (string.IsNullOrWhiteSpace(layoutName) || settingKey == null)
            {
                return;
            }

            SaveLayout(layoutName, layout);
            LoadGridLayouts();
            selectedGridLayout = layoutName;
            OnPropertyChanged(nameof(SelectedGridLayout));
            layoutSettingsService.SaveSettings(SelectionKey, layoutName);
            RestoredLayout = null;
        }

        /// <summary>Removes the chosen layout once the user agrees.</summary>
        public void RemoveGridLayoutRequest()
        {
            if (selectedGridLayout == null || settingKey == null)
            {
                return;
            }

            if (showMessage.ShowQuestion($"Czy usunąć układ \"{selectedGridLayout}\"?") != MessageResult.Yes)
            {
                return;
            }

            layoutSettingsService.RemoveLayoutSettings(settingKey, selectedGridLayout);
            LoadGridLayouts();
            SelectedGridLayout = null;
        }

        /// <summary>Saves the grid's present layout into the chosen layout when the view closes.</summary>
        public void UpdateLayoutOnClosing()
        {
            var layout = GetCurrentGridLayout?.Invoke();
            if (selectedGridLayout != null && layout != null && settingKey != null)
            {
                SaveLayout(selectedGridLayout, layout);
            }
        }

        public void ClosingFrame()
        {
            FilterRowParameterChanged = null;
        }

        /// <summary>The setting that keeps the name of the layout chosen last.</summary>
        private string SelectionKey => settingKey + "_Selected";

        private void LoadGridLayouts()
        {
            GridLayouts.Clear();
            foreach (var name in layoutSettingsService.GetLayoutSettings(settingKey) ?? Enumerable.Empty<string>())
            {
                GridLayouts.Add(new CommonUserSetting { SettingKey = settingKey, SettingName = name });
            }
        }

        private string ReadLayout(string layoutName)
        {
            if (layoutName == null || settingKey == null)
            {
                return null;
            }

            layoutSettingsService.ReadLayoutSettings(settingKey, layoutName, out MemoryStream stream);
            if (stream == null)
            {
                return null;
            }

            using (stream)
            {
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        private void SaveLayout(string layoutName, string layout)
        {
            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(layout ?? string.Empty)))
            {
                layoutSettingsService.SaveLayoutSettings(settingKey, layoutName, stream);
            }
        }
    }
}
