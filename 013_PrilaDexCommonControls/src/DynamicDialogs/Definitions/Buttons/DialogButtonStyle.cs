namespace PrilaDex.Common.Controls.DynamicDialogs.Definitions.Buttons
{
    /// <summary>
    /// Pre-defined styles for dynamic dialog "buttons", they are defined on the dialog itself, used to position the buttons, change the behavior and style
    /// of the button
    /// </summary>
    public enum DialogButtonStyle
    {
        /// <summary>
        /// Style names only, with no explicit values, so underlying numbers follow declaration
        /// order: Tertiary is 0, Secondary 1, Primary 2. Reordering changes them.
        /// </summary>
        Tertiary,
        Secondary,
        Primary
    }
}
