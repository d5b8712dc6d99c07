using PrilaDex.Common.Controls.DynamicDialogs.Common;
using PrilaDex.Common.Interfaces.DynamicDialogs.Definitions;

namespace PrilaDex.Common.Interfaces.DynamicDialogs
{
    /// <summary>
    /// Makes dynamic dialogs: a builder that collects a dialog step by step, and the dialog shown
    /// for a collected view model (closing with the button pressed).
    /// </summary>
    public interface IDynamicDialogProvider
    {
        IDynamicDialogBuilder CreateBuilder();

        IDynamicDialog<IDialogButton> CreateDialog(IDialogDefinitionViewModel viewModel);
    }
}
