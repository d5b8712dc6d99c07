/*
 * Props returns the same LocalProps array on every call, naming ReleaseStateLight's four scalar
 * fields; DocumentPositions is not listed.
 */
using System.Linq.Expressions;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    public partial class ReleaseStateLight
    {
        public static string[] Props => LocalProps;


        protected static readonly string[] LocalProps =
        {

            nameof(DocumentNumber),
            nameof(OperationDate),
            nameof(ContractorName),
            nameof(DocumentStatusDescription)

        };

    }
}
