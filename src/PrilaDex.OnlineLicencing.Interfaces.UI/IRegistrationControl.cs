namespace PrilaDex.OnlineLicencing.Interfaces.UI
{
    /// <summary>
    /// The control that registers a licence; the host registers it, and it is shown in a dialog.
    /// </summary>
    public interface IRegistrationControl
    {
    }
}
