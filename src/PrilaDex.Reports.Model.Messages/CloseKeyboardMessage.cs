namespace PrilaDex.Reports.Model.Messages
{
    /// <summary>The message the on-screen keyboard is closed with (<c>IKeyboardServices.CloseKeyboard</c>); null closes it without one.</summary>
    public class CloseKeyboardMessage
    {
    }
}
