namespace PrilaDex.Handel.Interfaces.Providers
{
    /// <summary>
    /// Provider do uprawnień do pozycji dokementu
    /// </summary>
    public interface IDocumentPositionPermissionsProvider
    {
        /// <summary>
        /// Uprawnienie do negocjowania cen i rabatów na pozycjach
        /// </summary>
        bool CanNegotiatePricesAndDiscounts { get; }

        /// <summary>
        /// Uprawnienie do negocjowania cen dla wyselekcjonowanych artykułów
        /// </summary>
        bool CanNegotiatePricesForSelectedProducts { get; }

        /// <summary>
        /// Uprawnienie do negocjowania cen dla wyselekcjonowanych kontraktowników
        /// </summary>
        bool CanNegotiatePricesForSelectedContractors { get; }
        
        /// <summary>
        /// Uprawnienie do otwierania okna metryki (Karta artykułu).
        /// </summary>
        bool CanOpenProductsCardIndex { get; }

        /// <summary>
        /// Ponownie wczytuje uprawnienia użytkownika do operacji
        /// </summary>
        void RefreshPermissions();
    }
}
