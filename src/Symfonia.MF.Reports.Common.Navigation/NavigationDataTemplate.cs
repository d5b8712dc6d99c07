using System.Windows;
using PrilaDex.Reports.Services.Services.Navigation;

namespace Symfonia.MF.Reports.Common.Navigation
{
    /// <summary>
    /// The template of a terminal screen that remembers the screen it was opened from, so that the
    /// return command can go back to it.
    /// </summary>
    public class NavigationDataTemplate : DataTemplate
    {
        public NavigationDataTemplate PreviousTemplate { get; set; }

        /// <summary>The screen to go back to; a screen opened from nowhere (the login screen) has none.</summary>
        public NavigationDataTemplate NavigateBack() => PreviousTemplate ?? throw new LoginViewException();
    }
}
