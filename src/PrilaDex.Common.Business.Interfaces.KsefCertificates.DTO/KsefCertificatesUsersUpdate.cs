/*
 * Declares an empty class with no members, so instances carry no data.
 */
namespace PrilaDex.Common.Business.Interfaces.KsefCertificates.DTO
{
    public class KsefCertificatesUsersUpdate
    {
    }
}
