using PrilaDex.Common.Controls.DynamicDialogs.Common;
using PrilaDex.Common.Interfaces.DynamicDialogs;
using PrilaDex.Common.Interfaces.DynamicDialogs.Definitions;
using PrilaDex.Navigation.Interfaces;

namespace PrilaDex.Common.Controls.DynamicDialogs
{
    /// <summary>
    /// The program's dynamic dialogs: a builder that collects a dialog step by step, and the
    /// DynamicDialog that shows the collected view model through the shell's navigator.
    /// </summary>
    public class DynamicDialogProvider : IDynamicDialogProvider
    {
        private readonly IShellNavigator2 shellNavigator;

        public DynamicDialogProvider(IShellNavigator2 shellNavigator)
        {
            this.shellNavigator = shellNavigator;
        }

        public IDynamicDialogBuilder CreateBuilder() => new DynamicDialogBuilder(this);

        public IDynamicDialog<IDialogButton> CreateDialog(IDialogDefinitionViewModel viewModel) => new DynamicDialog(viewModel, shellNavigator);
    }

    /// <summary>A dynamic dialog closes with the button pressed (the builder's buttons).</summary>
    internal partial class DynamicDialog : IDynamicDialog<IDialogButton>
    {
    }
}
