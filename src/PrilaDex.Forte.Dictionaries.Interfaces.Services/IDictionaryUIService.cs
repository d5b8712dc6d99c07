using System;

namespace PrilaDex.Forte.Dictionaries.Interfaces.Services
{
    /// <summary>
    /// Dictionary dialogs of the shell.
    /// </summary>
    public interface IDictionaryUIService
    {
        /// <summary>
        /// Lets the user pick several elements of the dictionary; selectedElements holds the
        /// chosen shortcuts, comma separated, before and after the dialog.
        /// </summary>
        void ShowDictionaryElementsMultiSelectDialog(Guid dictionaryGuid, ref string selectedElements, string title, string filter, bool deselectionAllowed, bool onlyAppend);
    }
}
