namespace PrilaDex.DocumentsSystem.UI
{
    /// <summary>
    /// Stan zaznaczenia w edytorze uprawnień użytkownika.
    /// </summary>
    public enum UserRightEditorState
    {
        /// <summary>
        /// Stan nieznany.
        /// </summary>
        unknown = 0,
        /// <summary>
        /// Wszystkie zaznaczone.
        /// </summary>
        allChecked = 1,
        /// <summary>
        /// Żadne niezaznaczone.
        /// </summary>
        noneChecked = 2,
        /// <summary>
        /// Zaznaczenie mieszane.
        /// </summary>
        mixed = 3,
    }
}
