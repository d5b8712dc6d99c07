/*
 * Carries four decimal totals for a contractor: receivables, liabilities, payments and
 * withdrawals. The class is marked [Serializable].
 */
using System;

namespace PrilaDex.Handel.Interfaces.DBO.Documents
{
    [Serializable]
    public class GetContractorSettlementsResult
    {
        public decimal Receivables { get; set; }

        public decimal Liabilities { get; set; }

        public decimal Payments { get; set; }

        public decimal Withdrawals { get; set; }
    }
}
