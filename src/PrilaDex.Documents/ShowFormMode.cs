namespace PrilaDex.Documents
{
    /// <summary>How a list item opened from a document control is shown: in a dialog or in a window of its own.</summary>
    public enum ShowFormMode
    {
        Modal,
        Modeless
    }
}
