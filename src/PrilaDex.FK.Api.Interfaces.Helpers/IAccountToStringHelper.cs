namespace PrilaDex.FK.Api.Interfaces.Helpers
{
    /// <summary>Builds the full account number from its synthetic part and analytic positions.</summary>
    public interface IAccountToStringHelper
    {
        string AccountToString(string synthetic, string position1, string position2, string position3, string position4, string position5);
    }
}
