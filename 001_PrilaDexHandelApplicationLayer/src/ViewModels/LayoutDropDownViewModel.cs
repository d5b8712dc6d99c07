/*
 * Manages the named column layouts of a positions grid. It loads their names from
 * ILayoutSettingsService, tracks the selected one, removes layouts and asks on close whether
 * changes should be saved. Comparing, saving and adding layouts are done by delegates the owning
 * view assigns, so those must be set before SaveDocumentPositionsGridLayout runs. A new layout
 * name reaches this class through SetNewLayoutName, which SaveGridLayoutViewModel calls.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using PrilaDex.App.Interfaces;
using PrilaDex.App.Interfaces.Commands;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Wpf.ViewModel;
using Unity;

namespace PrilaDex.Handel.ApplicationLayer.ViewModels
{
    public class LayoutDropDownViewModel : ViewModelBase
    {
        public readonly ILayoutSettingsService LayoutSettingsService;
        public readonly IShowMessage ShowMessageService;
        public readonly IUnityContainer Container;
        public readonly IShellNavigator ShellNavigator;

        private string selectedPositionsGridLayout;
        private string newGridLayoutName;

        public LayoutDropDownViewModel(ILayoutSettingsService layoutSettingsService,
            IShowMessage showMessageService,
            IUnityContainer container,
            IShellNavigator shellNavigator)
        {
            LayoutSettingsService = layoutSettingsService;
            ShowMessageService = showMessageService;
            Container = container;
            ShellNavigator = shellNavigator;
        }

        /// <summary>
        /// The layout with this name is treated as the base layout. It cannot be removed, and
        /// changes made to it are offered only as a new layout.
        /// </summary>
        public string DefaultLayoutName => "Podstawowy układ kolumn";

        /// <summary>
        /// Supplied by the owner. When it returns true, SaveDocumentPositionsGridLayout asks
        /// nothing and returns at once.
        /// </summary>
        public Func<bool> DoesLayoutStringsAreEqual { get; set; }

        public Action<string> SavePositionsGridLayout { get; set; }

        public Action AddPositionsGridLayout { get; set; }

        /// <summary>
        /// Replaces the collection with the layout names stored under positionsGridName and leaves
        /// the selection unchanged.
        /// </summary>
        public void InitializePositionsGridLayouts(string positionsGridName)
        {
            PositionsGridLayouts = new ObservableCollection<string>(LayoutSettingsService.GetLayoutSettings(positionsGridName));
        }

        public ObservableCollection<string> PositionsGridLayouts { get; set; }

        public string SelectedPositionsGridLayout
        {
            get { return selectedPositionsGridLayout; }
            set
            {
                if (selectedPositionsGridLayout != value)
                {
                    selectedPositionsGridLayout = value;
                    OnPropertyChanged(nameof(SelectedPositionsGridLayout));
                }
            }
        }

        public string PositionGridDocumentTypeName { get; set; }

        /// <summary>
        /// positionGridName identifies the grid in storage, while the layout that gets removed is
        /// the current selection.
        /// </summary>
        public void RemovePositionsGridLayout(string positionGridName)
        {
            if (string.Equals(SelectedPositionsGridLayout, DefaultLayoutName))
            {
                ShowMessageService.ShowError("Nie można usunąć podstawowego układu kolumn.");
                return;
            }

            if (ShowMessageService.ShowQuestion("Czy chcesz usunąć bieżący widok? Program ustawi domyślny widok kolumn.") == MessageResult.No)
            {
                return;
            }

            LayoutSettingsService.RemoveLayoutSettings(positionGridName, SelectedPositionsGridLayout);
            // Single throws unless exactly one entry equals the selection, so the list must hold
            // each name only once.
            PositionsGridLayouts.Remove(PositionsGridLayouts.Where(x => x.Equals(SelectedPositionsGridLayout)).Single());
            // The selection falls back to the default layout if it is still in the list, otherwise
            // to null.
            SelectedPositionsGridLayout = PositionsGridLayouts.Any(x => string.Equals(x, DefaultLayoutName)) ? DefaultLayoutName : null;
        }

        /// <summary>
        /// Every path returns true, and the user's answer only decides whether anything is saved.
        /// For the default layout a Yes calls AddPositionsGridLayout to create a new layout; for
        /// any other layout a Yes overwrites the selected one through SavePositionsGridLayout.
        /// </summary>
        public bool SaveDocumentPositionsGridLayout()
        {
            if (DoesLayoutStringsAreEqual())
            {
                return true;
            }

            if (string.Equals(SelectedPositionsGridLayout, DefaultLayoutName))
            {
                if (ShowMessageService.ShowQuestion("Czy przed zamknięciem okna chcesz zapisać zmiany w widoku kolumn jako nowy widok kolumn?") == MessageResult.No)
                {
                    return true;
                }

                AddPositionsGridLayout();
                return true;
            }

            if (ShowMessageService.ShowQuestion($"Układ kolumn został zmieniony. Czy chcesz zapisać zmiany jako: {SelectedPositionsGridLayout}?") == MessageResult.No)
            {
                return true;
            }

            SavePositionsGridLayout(SelectedPositionsGridLayout);
            return true;
        }

        public string NewGridLayoutName
        {
            get
            {
                return newGridLayoutName;
            }

            set
            {
                if (newGridLayoutName != value)
                {
                    newGridLayoutName = value;
                    OnPropertyChanged(nameof(NewGridLayoutName));
                }
            }
        }

        public void SetNewLayoutName(string layoutName)
        {
            NewGridLayoutName = layoutName;
        }
    }
}
