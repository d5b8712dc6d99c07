using System;
using System.Windows;
using Symfonia.MF.Reports.Common.Navigation;

namespace Symfonia.MF.Reports.Interface.ILocator
{
    /// <summary>Builds the screens that modules add to the terminal.</summary>
    public interface IPmfViewRegistry
    {
        /// <summary>A screen of the given view bound to the given view model instance.</summary>
        NavigationDataTemplate CreateNavigationDataTemplate(Type control, object viewModel);

        /// <summary>A screen of the given view bound to a view model of the given type.</summary>
        NavigationDataTemplate CreateNavigationDataTemplate(Type control, Type viewModel);

        void SetDataContext(FrameworkElementFactory factory, object instance);

        NavigationDataTemplate GetNavigationDataTemplate(FrameworkElementFactory factory);
    }
}
