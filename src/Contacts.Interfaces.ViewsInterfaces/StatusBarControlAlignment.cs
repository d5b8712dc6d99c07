namespace Contacts.Interfaces.ViewsInterfaces
{
    /// <summary>
    /// The side of the status bar a control is added on.
    /// </summary>
    public enum StatusBarControlAlignment
    {
        Left,
        Right
    }
}
