/*
 * Lets callers raise a change notification that reaches every subscriber of
 * ChargingInterestChanged, with this service as sender and empty event arguments.
 */
using PrilaDex.Common.Business.Interfaces.ChargingInterest;
using System;

namespace PrilaDex.Common.Business.ApplicationLayer.Server.ChargingInterest.Services
{
    public class ChargingInterestChangeService : IChargingInterestChangeService
    {
        public event EventHandler ChargingInterestChanged;

        public void FireChargingInterestChangeEvent()
        {
            ChargingInterestChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
