/*
 * Collects a new grid layout name in a dialog and hands it to the parent LayoutDropDownViewModel
 * through SetNewLayoutName before closing. SetParent must be called and CloseDialog assigned
 * before the save command runs.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Prism.Commands;
using Prism.Events;
using PrilaDex.Common.Wpf.ViewModel;
using PrilaDex.Handel.BusinessLayer.Entities.Documents;

namespace PrilaDex.Handel.ApplicationLayer.ViewModels
{
    public class SaveGridLayoutViewModel : ViewModelBase
    {
        private string gridLayoutName;
        private ICommand saveCommand;

        public Action<bool> CloseDialog;
        private const int MaxLayoutNameLength = 20;

        public SaveGridLayoutViewModel(IEventAggregator eventAggregator)
        {
            this.saveCommand = new DelegateCommand(Save, CanSave);
        }

        public void SetParent(LayoutDropDownViewModel parent)
        {
            Parent = parent;
        }

        public LayoutDropDownViewModel Parent { get; private set; }

        /// <summary>
        /// Example: an empty name, a whitespace-only name or a 21-character name disables saving; a
        /// non-blank name of 1 to 20 characters enables it.
        /// </summary>
        private bool CanSave()
        {
            if (string.IsNullOrWhiteSpace(GridLayoutName) || GridLayoutName.Length > MaxLayoutNameLength)
            {
                return false;
            }

            return true;
        }

        private void Save()
        {
            Parent.SetNewLayoutName(GridLayoutName);
            CloseDialog(true);
        }

        public ICommand SaveCommand
        {
            get
            {
                return this.saveCommand;
            }
        }

        public string GridLayoutName
        {
            get
            {
                return this.gridLayoutName;
            }

            set
            {
                if (this.gridLayoutName != value)
                {
                    // The save command's availability is re-evaluated on each change, so the
                    // button follows whether the name is valid.
                    this.gridLayoutName = value;
                    OnPropertyChanged(nameof(GridLayoutName));
                    ((DelegateCommand)SaveCommand).RaiseCanExecuteChanged();
                }

                this.gridLayoutName = value;
            }
        }
    }
}
