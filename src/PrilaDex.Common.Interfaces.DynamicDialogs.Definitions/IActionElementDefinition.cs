namespace PrilaDex.Common.Interfaces.DynamicDialogs.Definitions
{
    /// <summary>
    /// An element of a dynamic dialog that acts (a button ...) and tells when its state changes.
    /// </summary>
    public interface IActionElementDefinition : IDialogElementDefinition, IActionStateChanged
    {
    }
}
