namespace PrilaDex.Common.Business.Interfaces.Settings.Repositories
{
    using PrilaDex.Common.Business.Interfaces.Settings.Enums;

    /// <summary>
    /// Repozytorium obsługujące ustawienia podatnika w systemie (<see cref="Lorvomex.Configuration.Administrator"/>
    /// (Konfiguracja Firmy Plus).
    /// </summary>
    public interface ITaxPayerSettingsRepository
    {
        /// <summary>
        /// Określa jakiego typu usługi statusów podatników są obsługiwane.
        /// </summary>
        TaxPayerCheckStatusServiceType TaxPayerCheckStatusServices { get; }

        /// <summary>
        /// Określa jakiego typu usługi danych podatników są obsługiwane.
        /// </summary>
        TaxPayerDataProviderServiceType TaxPayerDataProviderServices { get; }
    }
}
