/*
 * Flag values that name interest settings, each with a Polish Description text.
 */
using System;
using System.ComponentModel;



namespace PrilaDex.Common.Business.Interfaces.Settings.Enums
{
    [Flags]
    public enum ChargingInterestSettings
    {
        /// <summary>
        /// Its value is 0, so HasFlag with this member returns true for every value.
        /// </summary>
        [Description("TypOdsetek")]
        InterestRateType = 0,

        [Description("StopaDziennie")]
        InterestRate     = 1,

        [Description("TerminPlatnosci")]
        PaymentDate = 2,
    }
}
