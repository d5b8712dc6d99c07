namespace PrilaDex
{
    /// <summary>
    /// Picks which element field keys the combo box dictionary.
    /// </summary>
    public enum ComboBoxElementKey
    {
        Title,
        Shortcut
    }
}
