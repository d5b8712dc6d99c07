/*
 * Bit flags choosing the taxpayer status-check services; values combine, e.g. VAT | KAS = 5.
 */
namespace PrilaDex.Common.Business.Interfaces.Settings.Enums
{
    using System;
    using System.ComponentModel;

    [Flags]
    public enum TaxPayerCheckStatusServiceType
    {
        /// <summary>
        /// Zero means no service is selected.
        /// </summary>
        [Description("Brak")]
        None = 0,

        [Description("Serwis VAT MF")]
        VAT = 1,

        [Description("Serwis VAT UE")]
        VIES = 2,

        [Description("Krajowa Administracja Skarbowa")]
        KAS = 4,
    }
}
