/*
 * Same properties as ContractorsShort, with nothing added or overridden.
 */
namespace PrilaDex.Handel.Core.Interfaces.DTO.Contractors
{
    public class ContractorsShortWithoutGUK : ContractorsShort
    {
    }
}
