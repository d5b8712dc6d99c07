/*
 * Declares a registry through which module code adds buttons to the main view and the top bar, and
 * builds and shows navigation templates that pair a control type with a view model.
 */
using System;
using Symfonia.MF.Reports.Common.Navigation;
using Symfonia.MF.Reports.Models.Utils;
using PrilaDex.Reports.Services.Interfaces.Navigation;

namespace PrilaDex.Reports.Services.Interfaces.Api.Navigator
{
    public interface IPmfViewRegistry
    {
        INavigationService NavigationService { get; }

        void AddMainViewButton(ButtonDescription buttonDescription);

        NavigationDataTemplate CreateNavigationDataTemplate(Type control, object viewModel);

        /// <summary>
        /// Unlike the overload above, this one takes the view model as a Type rather than as an
        /// instance.
        /// </summary>
        NavigationDataTemplate CreateNavigationDataTemplate(Type control, Type viewModel);

        ButtonDescription ExtraButtonOnTopBar { get; set; }

        void ShowView(NavigationDataTemplate navigationDataTemplate);
    }
}
