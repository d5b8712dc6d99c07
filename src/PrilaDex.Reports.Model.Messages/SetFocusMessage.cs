namespace PrilaDex.Reports.Model.Messages
{
    /// <summary>Sent when a new view is shown, so that the shell takes the keyboard focus back (where the scanner's codes arrive).</summary>
    public class SetFocusMessage
    {
    }
}
