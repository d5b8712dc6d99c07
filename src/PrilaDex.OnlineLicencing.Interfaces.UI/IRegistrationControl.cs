namespace PrilaDex.OnlineLicencing.Interfaces.UI
{
    /// <summary>
    /// The view in which the user registers the programme's licence; the container hands it out
    /// and the caller shows it as a dialog.
    /// </summary>
    public interface IRegistrationControl
    {
    }
}
