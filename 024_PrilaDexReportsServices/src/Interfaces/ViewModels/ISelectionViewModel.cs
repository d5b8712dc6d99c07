/*
 * Declares the view model of a generic selection grid: the items to show, the button and
 * first-column templates, the grid size, the selected result, and a function that turns chosen
 * objects into the view to go to next.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using PrilaDex.Reports.Common.AsyncCommand;
using Symfonia.MF.Reports.Common.Navigation;

namespace PrilaDex.Reports.Services.Interfaces.ViewModels
{
    public interface ISelectionViewModel
    {
        DataTemplate ButtonTemplate { get; set; }
        int Columns { get; set; }
        int FirstColumn { get; set; }
        int Rows { get; set; }
        DataTemplate FirstColumnControlTemplate { get; set; }
        IEnumerable<object> ItemsSource { get; set; }
        /// <summary>
        /// Maps the list of chosen objects to the navigation template of the next view.
        /// </summary>
        Func<List<object>, NavigationDataTemplate> ReturnFunc { get; set; }
        object Result { get; set; }
        bool IsActive { get; set; }
        ICommand ItemSelectedCommand { get; set; }
        /// <summary>
        /// Get-only, unlike ItemSelectedCommand above.
        /// </summary>
        AwaitableCommand LoadedCommand { get; }
    }
}
