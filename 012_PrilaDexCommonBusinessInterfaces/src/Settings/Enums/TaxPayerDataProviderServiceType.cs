/*
 * Bit flags choosing the taxpayer data provider services; GUS | KAS = 3 selects both.
 */
namespace PrilaDex.Common.Business.Interfaces.Settings.Enums
{
    using System;
    using System.ComponentModel;

    [Flags]
    public enum TaxPayerDataProviderServiceType
    {
        /// <summary>
        /// Zero means no provider is selected.
        /// </summary>
        [Description("Brak")]
        None = 0,

        [Description("Główny Urząd Statystyczny")]
        GUS = 1,

        [Description("Krajowa Administracja Skarbowa")]
        KAS = 2,
    }
}
