using System.Collections.Generic;
using PrilaDex.Common.Wpf.ViewModel;

namespace PrilaDex.Common.Application.ViewModels
{
    /// <summary>
    /// The dialog that names a grid's present layout and saves it through the layout manager.
    /// </summary>
    public class SaveGridLayoutSimpleViewModel : ViewModelBase
    {
        private string gridLayoutName;

        /// <summary>The names the grid's layouts already have.</summary>
        public List<string> LayoutNames { get; set; } = new List<string>();

        public string GridLayoutName
        {
            get => gridLayoutName;
            set
            {
                gridLayoutName = value;
                OnPropertyChanged();
            }
        }

        /// <summary>The grid's layout to save.</summary>
        public string GridLayout { get; set; }

        public LayoutManagerViewModel ParentViewModel { get; set; }

        /// <summary>Clears what the dialog held for the previous layout.</summary>
        public void ModelInitialize()
        {
            LayoutNames = new List<string>();
            GridLayoutName = null;
            GridLayout = null;
        }

        /// <summary>Saves the layout under the given name (a name in use is overwritten).</summary>
        public void SaveLayout()
        {
            ParentViewModel?.AddGridLayout(GridLayoutName?.Trim(), GridLayout);
        }
    }
}
