namespace PrilaDex.Common.Interfaces.DynamicDialogs.Definitions
{
    /// <summary>
    /// The message element of a dynamic dialog.
    /// </summary>
    public interface IMessageElementDefinition : IDialogElementDefinition
    {
    }
}
