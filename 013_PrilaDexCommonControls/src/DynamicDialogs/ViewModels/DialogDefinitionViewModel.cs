/*
 * A bindable view model holding the dialog's title, message, summary panel and two action panels,
 * plus an expander flag. Every setter goes through SetValue, which stores the value and raises
 * PropertyChanged with the property's name only when the value changes. Swapping a whole
 * collection raises a notification here, but adding or removing items relies on the
 * ObservableCollection's own events.
 */
using PrilaDex.Common.Interfaces.DynamicDialogs;
using PrilaDex.Common.Interfaces.DynamicDialogs.Definitions;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace PrilaDex.Common.Controls.DynamicDialogs.ViewModels
{
    public class DialogDefinitionViewModel : IDialogDefinitionViewModel, INotifyPropertyChanged
    {
        private string title;
        public string Title
        {
            get => this.title;
            set => SetValue(value, ref this.title);
        }

        private IMessageElementDefinition messagePanel;
        public IMessageElementDefinition MessagePanel 
        {
            get => this.messagePanel;
            set => SetValue(value, ref this.messagePanel);
        }

        private ObservableCollection<IDialogElementDefinition> summaryPanel;
        public ObservableCollection<IDialogElementDefinition> SummaryPanel 
        {
            get => this.summaryPanel;
            set => SetValue(value, ref this.summaryPanel);
        }

        private ObservableCollection<IActionElementDefinition> actionsPanel;
        public ObservableCollection<IActionElementDefinition> ActionsPanel
        {
            get => this.actionsPanel;
            set => SetValue(value, ref this.actionsPanel);
        }

        private ObservableCollection<IActionElementDefinition> dynamicActionsPanel;
        public ObservableCollection<IActionElementDefinition> DynamicActionsPanel
        {
            get => this.dynamicActionsPanel;
            set => SetValue(value, ref this.dynamicActionsPanel);
        }

        private bool isExpanderVisible;

        public bool IsExpanderVisible
        {
            get => this.isExpanderVisible;
            set => SetValue(value, ref isExpanderVisible);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Lets outside code raise a notification for any name, for example after changing state
        /// that does not pass through a setter.
        /// </summary>
        public void RaisePropertyChanged(String propertyName)
        {
            OnPropertyChanged(propertyName);
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected void SetValue<T>(T newValue, ref T backingField, [CallerMemberName] string propertyName = null)
        {
            // Object.Equals treats two nulls as equal and uses the type's Equals otherwise, so
            // setting Title to "A" twice raises only one notification.
            if (Object.Equals(newValue, backingField))
            {
                return;
            }

            backingField = newValue;

            // propertyName is filled in by CallerMemberName from the calling setter, so Title's
            // setter reports "Title".
            this.OnPropertyChanged(propertyName);
        }
    }
}
