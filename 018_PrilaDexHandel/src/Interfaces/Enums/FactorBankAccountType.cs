/*
 * Selects whose bank account applies: the contractor's (0) or the factor's (1).
 */
namespace PrilaDex.Handel.Interfaces.Enums
{
    public enum FactorBankAccountType
    {
        Contractor = 0,
        Factor = 1
    }
}
