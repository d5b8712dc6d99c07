using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using Symfonia.MF.Reports.Common.Navigation;

namespace Symfonia.MF.Reports.Interface.IViewModel
{
    /// <summary>The selection screen: the items it offers, how it lays them out and the item chosen.</summary>
    public interface ISelectionViewModel
    {
        DataTemplate ButtonTemplate { get; set; }

        int Columns { get; set; }

        int Rows { get; set; }

        /// <summary>Index of the first column, which can use its own template.</summary>
        int FirstColumn { get; set; }

        DataTemplate FirstColumnControlTemplate { get; set; }

        IEnumerable<object> ItemsSource { get; set; }

        /// <summary>Gives the screen to go back to, from the chosen item.</summary>
        Func<object, NavigationDataTemplate> ReturnFunc { get; set; }

        /// <summary>The chosen item, once the worker picks one.</summary>
        object Result { get; set; }

        /// <summary>Whether the screen still waits for a choice.</summary>
        bool IsActive { get; set; }

        ICommand LoadedCommand { get; }
    }
}
