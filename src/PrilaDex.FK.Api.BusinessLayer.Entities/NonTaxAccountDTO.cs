namespace PrilaDex.FK.Api.BusinessLayer.Entities
{
    /// <summary>An account set as non-tax (costs or profits), with its balances and the result of its check.</summary>
    public class NonTaxAccountDTO
    {
        private const char LevelSeparator = '-';

        public string Account { get; set; }
        public NonTaxAccountsTypes Kind { get; set; }
        public decimal DebitBalance { get; set; }
        public decimal CreditBalance { get; set; }
        public AccountValidationFlag ValidationFlag { get; set; }

        /// <summary>True when the other account is an analytic account below this one.</summary>
        public bool ExistsChildAccount(string otherAccount)
        {
            return !string.IsNullOrEmpty(Account) && otherAccount != null
                && otherAccount.StartsWith(Account + LevelSeparator);
        }

        /// <summary>True when the other account is a higher-level account of this one.</summary>
        public bool ExistsParentAccount(string otherAccount)
        {
            return !string.IsNullOrEmpty(otherAccount) && Account != null
                && Account.StartsWith(otherAccount + LevelSeparator);
        }
    }
}
