using System.Linq;
using PrilaDex.FK.Api.Interfaces.Helpers;

namespace PrilaDex.FK.Api.DAL.Repositories
{
    /// <summary>The full account number: the synthetic part and the analytic positions that are set, joined by '-' ("201-2-15").</summary>
    public class AccountToStringHelper : IAccountToStringHelper
    {
        public string AccountToString(string synthetic, string position1, string position2, string position3, string position4, string position5) =>
            string.Join("-", new[] { synthetic, position1, position2, position3, position4, position5 }.Where(p => !string.IsNullOrWhiteSpace(p)).Select(p => p.Trim()));
    }
}
