/*
 * The view model that a dynamic dialog is built from (IDynamicDialogProvider.CreateDialog takes
 * it): a title, a message panel, collections of summary and action elements, and an expander flag.
 * It raises change notices by property name.
 */
using PrilaDex.Common.Interfaces.DynamicDialogs.Definitions;
using PrilaDex.Common.Interfaces.DynamicDialogs;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System;

namespace PrilaDex.Common.Interfaces.DynamicDialogs.Definitions
{
    public interface IDialogDefinitionViewModel
    {
        string Title { get; set; }
        IMessageElementDefinition MessagePanel { get; set; }
        ObservableCollection<IDialogElementDefinition> SummaryPanel { get; set; }
        ObservableCollection<IActionElementDefinition> ActionsPanel { get; set; }
        ObservableCollection<IActionElementDefinition> DynamicActionsPanel { get; set; }
        bool IsExpanderVisible { get; set; }
        event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Public, so code that changes a property can announce it by its name.
        /// </summary>
        void RaisePropertyChanged(String propertyName);
    }
}
