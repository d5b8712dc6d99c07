namespace PrilaDex.DocumentsSystem.Services
{
    /// <summary>
    /// Opcje funkcji GetSign.
    /// </summary>
    public enum GetSignOptions
    {
        /// <summary>
        /// Nie używa UI.
        /// Jeśli wydziedziczony ustalił DefaultId odpowiednio do stanu GetSign.ValueUtilName
        /// to zwraca wynik wywołania z GetSign.Load(id), w przeciwnym wypadku zwraca Nothing (Null). 
        /// </summary>
        NoUI = 1,

        /// <summary>
        /// Korzysta z UI gdy dziedzic nie ustawił DefaultId odpowiednio do stanu GetSign.ValueUtilName.
        /// </summary>
        ChooseWhenNoDefault = 2,

        /// <summary>
        /// Korzysta z UI gdy dziedzic ustawił DefaultId odpowiednio do stanu GetSign.ValueUtilName
        /// ale liczba wszystkich rekordów jest różna od 1.
        /// </summary>
        ChooseWhenCountNotEq1 = 3,

        /// <summary>
        /// Zawsze korzysta z UI.
        /// </summary>
        AlwaysUI = 4
    }
}
