namespace PrilaDex.Common.Controls.DynamicDialogs.ViewModels
{
    /// <summary>
    /// Dialog content whose buttons return a value of TResult (bool? for questions and progress,
    /// IDialogButton for built dialogs); the content itself is that of the base.
    /// </summary>
    public class DialogDefinitionViewModel<TResult> : DialogDefinitionViewModel
    {
    }
}
