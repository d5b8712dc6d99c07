using System.Collections.Generic;

namespace PrilaDex.FK.Api.BusinessLayer.Entities
{
    /// <summary>The non-tax accounts setting of a year as saved: account numbers and kinds.</summary>
    public class NonTaxAccountsSettings
    {
        public List<NonTaxAccountDTO> Accounts { get; set; }
    }
}
