using System;
using System.Collections.Generic;

namespace PrilaDex.Puchatek.AppClient
{
    /// <summary>
    /// What the portal knows of a contractor (by NIP): its portal identifier, whether its account is confirmed and
    /// it has a valid agreement, the periods of its agreements and of the black lists between it and the account.
    /// </summary>
    public class ContractorResponse
    {
        public string NIP { get; set; }
        public Guid? ID { get; set; }
        public bool IsConfirmedAccount { get; set; }
        public bool HasValidContract { get; set; }
        public List<Contract> ContractPeriods { get; set; } = new List<Contract>();
        public List<BlackListPeriod> BlackListedByMePeriods { get; set; }
        public List<BlackListPeriod> BlackListedByHimPeriods { get; set; }
    }
}
