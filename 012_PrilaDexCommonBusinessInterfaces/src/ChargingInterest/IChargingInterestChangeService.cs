using System;

namespace PrilaDex.Common.Business.Interfaces.ChargingInterest
{
    /// <summary>
    /// Serwis informuje o zmianie ustawień odsetek.
    /// </summary>
    public interface IChargingInterestChangeService
    {
        /// <summary>
        /// Raised when interest settings change, so holders of cached settings can reload.
        /// </summary>
        event EventHandler ChargingInterestChanged;
        void FireChargingInterestChangeEvent();
    }
}
