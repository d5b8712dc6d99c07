namespace PrilaDex.Forte.Dictionaries.Interfaces.Consts
{
    /// <summary>
    /// Shortcuts of the dictionaries that the trade services look up by shortcut.
    /// </summary>
    public static class DictionaryIdentifiers
    {
        /// <summary>The dictionary of tax-report (JPK_V7) attributes.</summary>
        public const string Attribute = nameof(Attribute);
    }
}
