/*
 * Answers whether the logged-in user has a DocumentTypePermissions row for a given document type.
 * One overload matches the type by code and the other by id. Each query opens its own
 * TradeDbContext and uses the current user's id, so a user must be logged in.
 */
using PrilaDex.Users.Interfaces.Services;
using System.Linq;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.Dal;
using PrilaDex.Handel.Interfaces.Repositories;

namespace PrilaDex.Handel.Dal.Repositories
{
    public class DocumentTypePermissionRepository : IDocumentTypePermissionRepository
    {
        private readonly ILoginService loginService;

        #region Constructors

        public DocumentTypePermissionRepository(ILoginService loginService)
        {
            this.loginService = loginService;
        }

        #endregion

        #region IDocumentTypePermissionRepository Members

        /// <summary>
        /// Matches on DocumentTypeCode. A code with no row for this user gives false.
        /// </summary>
        public bool HasPermission(string docTypeShortcut)
        {
            using (var ctx = new TradeDbContext())
            {
                return ctx.DocumentTypePermissions.Any(dtp => dtp.UserId == loginService.CurrentUser.Id &&
                                                              dtp.DocumentTypeCode == docTypeShortcut);
            }
        }

        /// <summary>
        /// Matches on DocumentTypeId instead of the code.
        /// </summary>
        public bool HasPermission(int docTypeId)
        {
            using (var ctx = new TradeDbContext())
            {
                return ctx.DocumentTypePermissions.Any(dtp => dtp.UserId == loginService.CurrentUser.Id &&
                                                              dtp.DocumentTypeId == docTypeId);
            }
        }

        #endregion
    }
}
