using System;
using System.Windows;
using PrilaDex.Reports.Services.Services.Navigation;

namespace Symfonia.MF.Reports.Common.Navigation
{
    /// <summary>
    /// The template of a terminal screen that remembers the screen it was opened from, so that the
    /// return command can go back to it, unless the screen decides itself where going back leads.
    /// </summary>
    public class NavigationDataTemplate : DataTemplate
    {
        public NavigationDataTemplate PreviousTemplate { get; set; }

        /// <summary>Gives the screen to go back to (it is handed the previous screen); when set, it decides.</summary>
        public Func<object, NavigationDataTemplate> BackFunction { get; set; }

        /// <summary>The screen to go back to; a screen opened from nowhere (the login screen) has none.</summary>
        public NavigationDataTemplate NavigateBack() =>
            BackFunction != null ? BackFunction(PreviousTemplate) : PreviousTemplate ?? throw new LoginViewException();
    }
}
