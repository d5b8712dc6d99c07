/*
 * Defines the CopyAddress operation-name string constant.
 */
namespace PrilaDex.Common.Business.ApplicationLayer.Server.Contractors.Const
{
    public class ContractorOperations
    {
        public const string CopyAddress = "CopyAddress";
    }
}
