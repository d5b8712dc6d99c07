using System;

namespace PrilaDex.Forte.Dictionaries.Interfaces.Services
{
    /// <summary>
    /// Stand-in for the shell's dictionary dialogs (WPF views of the host, not here): a request
    /// for a dialog says so.
    /// </summary>
    public class DictionaryUIService : IDictionaryUIService
    {
        public void ShowDictionaryElementsMultiSelectDialog(Guid dictionaryGuid, ref string selectedElements, string title, string filter, bool deselectionAllowed, bool onlyAppend)
            => throw new NotSupportedException("Okno wyboru elementów słownika należy do programu-gospodarza, którego tu nie ma.");
    }
}
