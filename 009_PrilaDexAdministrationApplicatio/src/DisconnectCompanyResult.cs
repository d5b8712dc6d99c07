/*
 * Result whose Privilege starts as Revoked, so callers that never set it see Revoked.
 */
namespace PrilaDex.Administration.ApplicationLayer
{
    public class DisconnectCompanyResult
    {
        public DisconnectCompanyResult()
        {
            Privilege = DisconnectCompanyUserPrivilege.Revoked;
        }
        public DisconnectCompanyUserPrivilege Privilege { get; set; }
    }
}
