namespace PrilaDex
{
    /// <summary>
    /// Picks which element field keys the combo box dictionary.
    /// </summary>
    public enum ComboBoxElementKey
    {
        Title,
        Shortcut,
        // The documents list (005) keys dictionary elements by identifier and shows their titles.
        Identifier = Title
    }
}
