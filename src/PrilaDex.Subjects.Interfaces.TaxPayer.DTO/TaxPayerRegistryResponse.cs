using System;

namespace PrilaDex.Subjects.Interfaces.TaxPayer.DTO
{
    /// <summary>
    /// The answer of a registry query: the data found, or no data with the error code and message
    /// of the failure; ValidAt is the day the registry answered for.
    /// </summary>
    public class TaxPayerRegistryResponse<T>
    {
        public T ResultData { get; set; }

        public string ErrorCode { get; set; }

        public string ErrorMessage { get; set; }

        public DateTime? ValidAt { get; set; }
    }
}
