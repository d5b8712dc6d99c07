namespace PrilaDex.Common.Business.Interfaces.Dictionaries.Services
{
    /// <summary>
    /// Serwis aktualizuje słowniki powiązane z Polskim Podziałem Administracyjnym (TERYT).
    /// </summary>
    public interface IPolishAdministrativeDivisionService
    {
        /// <summary>
        /// Aktualizuje słowniki powiązane z Polskim Podziałem Administracyjnym (TERYT).
        /// </summary>
        void Update();
    }
}
