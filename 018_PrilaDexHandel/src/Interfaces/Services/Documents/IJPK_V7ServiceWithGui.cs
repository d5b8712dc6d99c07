namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    /// <summary>
    /// Works on JPK_V7 attribute lists written as one string, with items separated by ", ", for
    /// example "B_SPV, K_17".
    /// </summary>
    public interface IJPK_V7ServiceWithGui
    {
        /// <summary>
        /// Metoda wykrywania atrybutów w JPK_V7
        /// </summary>
        /// <param name="currentAttributes">Lista atrybutów JPK_V7 występujących w dokumencie np.: "B_SPV, K_17"</param>
        /// <param name="chosenAttributes">Lista wybranych przez operatora atrybutów</param>
        /// <returns>Item1 - czy środek płatności JPK_V7 wymaga uzupełnienia atrybutów; Item2 - czy operator wybrał wymagane atrybuty</returns>
        (bool success, string message) ChooseAttributes(string currentAttributes, out string chosenAttributes);
        /// <summary>
        /// Funkcja sprawdzająca czy lista atrybutów JPK_V7 rozdzielona ", " zawiera konkretny atrybut
        /// </summary>
        /// <param name="attributes">Lista atrybutów</param>
        /// <param name="attributeToCheck">Sprawdzany atrybut</param>
        /// <returns>Item1 - czy sprawdzany atrybut znajduje się w liście atrybutów</returns>
        bool ContainsAttribute(string attributes, string attributeToCheck);
    }
}
