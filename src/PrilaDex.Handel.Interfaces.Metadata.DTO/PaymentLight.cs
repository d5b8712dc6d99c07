// Part of the trade metadata DTOs (PrilaDex.Handel.Interfaces.Metadata.DTO) that no part of the first
// commit holds: the plain-row form of a (partial) payment of a trade document.
using System;
using PrilaDex.Common.Metadata.API.Services;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    public class PaymentLight : LightDataRow
    {
        public DateTime Date { get; set; }

        public decimal Amount { get; set; }

        protected static readonly string[] LocalProps = new string[] { nameof(Date), nameof(Amount) };

        public static string[] Props => LocalProps;
    }
}
