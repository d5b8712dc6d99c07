/*
 * Four static classes over the SQL Server tables of users' rights. FRoles keeps role membership in
 * STUserRoles, FEKOperations keeps the operations of element kinds in STOperations, FOPermissions
 * grants operations to users in STUserOperations, and FPermissions marks element kinds as secured
 * and answers access questions. Each class has a private Do helper that ensures the schema first
 * and turns an exception into an error of the returned IResult; most methods run through it. The
 * access checks and GetUserAllowedOperations ask FRoles.HasAdminRole first, and an administrator
 * passes every check.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Symfonia.Common.DAL;
using Symfonia.Common.Defs;

namespace Symfonia.Common.Users
{
    /// <summary>Roles of users; the administrators' role holds every right.</summary>
    public static class FRoles
    {
        /// <summary>The administrators' role.</summary>
        public static readonly IIdentifier AUID = new CIdentifier(new Guid("{5A1D7E10-0000-4000-8000-00000000A001}"));

        /// <summary>
        /// Runs the action after Schema.Ensure; an exception thrown by either becomes an error of
        /// the returned result, which is named after the class and the method.
        /// </summary>
        private static IResult Do(string name, Action action)
        {
            var result = new CResult("FRoles." + name);
            try { Schema.Ensure(); action(); }
            catch (Exception e) { result.Add(e); }
            return result;
        }

        public static IResult UserInRole(IIdentifier roleId, IIdentifier userId, out bool inRole)
        {
            // The lambda assigns a captured local because an out parameter cannot be used inside a
            // lambda; on error inRole stays false.
            bool found = false;
            var result = Do(nameof(UserInRole), () =>
                found = Convert.ToInt32(DALSql.Scalar("SELECT COUNT(*) FROM SSCommon.STUserRoles WHERE RoleGuid = @p0 AND UserId = @p1", roleId.GuidId, userId.IntId)) > 0);
            inRole = found;
            return result;
        }

        public static IResult HasAdminRole(IIdentifier userId, out bool isAdmin) => UserInRole(AUID, userId, out isAdmin);

        /// <summary>An error unless the logged user is an administrator.</summary>
        public static IResult HasAdminRole()
        {
            var result = new CResult("FRoles.HasAdminRole");
            if (result.Check(FLoginService.GetCurrentUserId(out IIdentifier userId)).Error) return result;
            if (result.Check(HasAdminRole(userId, out bool isAdmin)).Error) return result;
            if (!isAdmin) result.Add(new UnauthorizedAccessException("Operacja wymaga uprawnień administratora."));
            return result;
        }

        public static IResult AddUserToAdminRole(IIdentifier userId)
            => Do(nameof(AddUserToAdminRole), () =>
                DALSql.Execute("IF NOT EXISTS (SELECT 1 FROM SSCommon.STUserRoles WHERE RoleGuid = @p0 AND UserId = @p1) INSERT INTO SSCommon.STUserRoles (RoleGuid, UserId) VALUES (@p0, @p1)",
                    AUID.GuidId, userId.IntId));

        public static IResult RemoveUserFromRole(IIdentifier roleId, IIdentifier userId, IIdentifier[] keptOperations)
            => Do(nameof(RemoveUserFromRole), () =>
                DALSql.Execute("DELETE FROM SSCommon.STUserRoles WHERE RoleGuid = @p0 AND UserId = @p1", roleId.GuidId, userId.IntId));

        /// <summary>True when at most one enabled user holds the administrators' role.</summary>
        public static IResult IsLastUserAdminRole(out bool isLast)
        {
            bool last = false;
            // Counts the membership rows of enabled users only, and isLast is true for zero or one
            // of them. Example: two enabled administrators give 2, so isLast is false.
            var result = Do(nameof(IsLastUserAdminRole), () =>
                last = Convert.ToInt32(DALSql.Scalar("SELECT COUNT(*) FROM SSCommon.STUserRoles r JOIN SSCommon.STUsers u ON u.Id = r.UserId WHERE r.RoleGuid = @p0 AND u.Disabled = 0", AUID.GuidId)) <= 1);
            isLast = last;
            return result;
        }
    }

    /// <summary>Operations of element kinds, kept in SSCommon.STOperations.</summary>
    public static class FEKOperations
    {
        /// <summary>
        /// Ends with a space so that a WHERE clause can be appended; every query built on it
        /// selects these six columns in this order.
        /// </summary>
        private const string Select = "SELECT Id, Guid, Shortcut, Name, Description, ElementKindId FROM SSCommon.STOperations ";

        private static IResult Do(string name, Action action)
        {
            var result = new CResult("FEKOperations." + name);
            try { Schema.Ensure(); action(); }
            catch (Exception e) { result.Add(e); }
            return result;
        }

        /// <summary>The operation, or null when none has the identifier.</summary>
        public static IResult GetOperation(IIdentifier id, out IOperation operation)
        {
            IOperation found = null;
            // Looks the operation up by Guid when the identifier's Guid is not Guid.Empty,
            // otherwise by its int key; no match leaves null and adds no error.
            var result = Do(nameof(GetOperation), () => found = id.GuidId != Guid.Empty
                ? DALSql.Query(Select + "WHERE Guid = @p0", COperation.Read, id.GuidId).FirstOrDefault()
                : DALSql.Query(Select + "WHERE Id = @p0", COperation.Read, id.IntId).FirstOrDefault());
            operation = found;
            return result;
        }

        /// <summary>The operation, or null when none has the shortcut.</summary>
        public static IResult GetOperation(string shortcut, out IOperation operation)
        {
            IOperation found = null;
            var result = Do(nameof(GetOperation), () => found = DALSql.Query(Select + "WHERE Shortcut = @p0", COperation.Read, shortcut).FirstOrDefault());
            operation = found;
            return result;
        }

        /// <summary>The operations with the shortcuts (those that exist).</summary>
        public static IResult GetOperation(IEnumerable<string> shortcuts, out List<IOperation> operations)
        {
            DREnumerable<COperation> found;
            var result = GetOperationsByShortcuts(shortcuts, out found);
            // On error the list holds the operations read before the failure.
            operations = found == null ? new List<IOperation>() : found.Cast<IOperation>().ToList();
            return result;
        }

        public static IResult GetOperationsByShortcuts(IEnumerable<string> shortcuts, out DREnumerable<COperation> operations)
        {
            var list = new List<COperation>();
            var result = Do(nameof(GetOperationsByShortcuts), () =>
            {
                // Distinct keeps a shortcut that is repeated in the input from adding its
                // operations twice; every operation with the shortcut is added, not only the
                // first.
                foreach (string s in shortcuts.Distinct())
                    list.AddRange(DALSql.Query(Select + "WHERE Shortcut = @p0", COperation.Read, s));
            });
            operations = new DREnumerable<COperation>(list);
            return result;
        }

        public static IResult IsOperationDefined(string shortcut, IIdentifier elementKindId, out bool defined)
        {
            bool found = false;
            var result = Do(nameof(IsOperationDefined), () =>
                found = Convert.ToInt32(DALSql.Scalar("SELECT COUNT(*) FROM SSCommon.STOperations WHERE Shortcut = @p0 AND ElementKindId = @p1", shortcut, elementKindId.IntId)) > 0);
            defined = found;
            return result;
        }

        public static IResult AddOperation(IEnumerable<IOperation> operations, IIdentifier elementKindId)
            => Do(nameof(AddOperation), () =>
            {
                foreach (var o in operations)
                {
                    // Keeps a Guid the caller already gave, otherwise makes a new one; the same
                    // Guid goes into the table and into the written-back identifier.
                    Guid guid = o.Id != null && o.Id.GuidId != Guid.Empty ? o.Id.GuidId : Guid.NewGuid();
                    // The insert and SCOPE_IDENTITY run in one batch, so the new row's int key
                    // comes back from the same call.
                    object id = DALSql.Scalar("INSERT INTO SSCommon.STOperations (Guid, Shortcut, Name, Description, ElementKindId) VALUES (@p0, @p1, @p2, @p3, @p4); SELECT CAST(SCOPE_IDENTITY() AS int)",
                        guid, o.Shortcut, o.Name, o.Description, elementKindId.IntId);
                    // Only COperation instances get their new Id and element kind written back;
                    // other IOperation objects are inserted but left as they were.
                    if (o is COperation c) { c.Id = new CIdentifier(Convert.ToInt32(id), guid); c.ElementKindId = elementKindId; }
                }
            });

        public static IResult SaveOperation(IOperation operation)
            => Do(nameof(SaveOperation), () =>
                DALSql.Execute("UPDATE SSCommon.STOperations SET Shortcut = @p1, Name = @p2, Description = @p3 WHERE Id = @p0",
                    operation.Id.IntId, operation.Shortcut, operation.Name, operation.Description));

        public static IResult DeleteOperation(IEnumerable<IIdentifier> operationIds, IIdentifier elementKindId)
            => Do(nameof(DeleteOperation), () =>
            {
                foreach (var id in operationIds)
                    DALSql.Execute("DELETE FROM SSCommon.STUserOperations WHERE OperationId = @p0; DELETE FROM SSCommon.STOperations WHERE Id = @p0 AND ElementKindId = @p1",
                        id.IntId, elementKindId.IntId);
            });
    }

    /// <summary>Rights of users to operations: granted rows of SSCommon.STUserOperations, or the administrators' role.</summary>
    public static class FOPermissions
    {
        private static IResult Do(string name, Action action)
        {
            var result = new CResult("FOPermissions." + name);
            try { Schema.Ensure(); action(); }
            catch (Exception e) { result.Add(e); }
            return result;
        }

        /// <summary>True when the user may perform every one of the operations.</summary>
        public static IResult VerifyAccess(IIdentifier userId, out bool granted, params IIdentifier[] operations)
        {
            bool ok = false;
            var result = Do(nameof(VerifyAccess), () =>
            {
                // With no user, granted stays false and no error is added.
                if (userId == null) return;
                CResult.Verify(FRoles.HasAdminRole(userId, out bool admin));
                // An administrator passes without further queries. Otherwise All stops at the
                // first operation the user lacks, and an empty set of operations grants access. A
                // grant row matches an operation by its int key or by its Guid.
                ok = admin || operations.All(o => Convert.ToInt32(DALSql.Scalar(
                    "SELECT COUNT(*) FROM SSCommon.STUserOperations uo JOIN SSCommon.STOperations o ON o.Id = uo.OperationId " +
                    "WHERE uo.UserId = @p0 AND (o.Id = @p1 OR (o.Guid = @p2 AND @p2 <> '00000000-0000-0000-0000-000000000000'))",
                    userId.IntId, o.IntId, o.GuidId)) > 0);
            });
            granted = ok;
            return result;
        }

        /// <summary>Grants (or withdraws) the operations to the user.</summary>
        public static IResult GrantAccess(IIdentifier userId, IEnumerable<IOperation> operations, bool grant)
            => Do(nameof(GrantAccess), () =>
            {
                foreach (var o in operations)
                {
                    // Resolves each operation to its stored row, first by identifier and then by
                    // shortcut, so callers may pass only a shortcut; the grant row uses the stored
                    // int key.
                    CResult.Verify(FEKOperations.GetOperation(o.Id != null && !o.Id.IsEmpty ? o.Id : new CIdentifier(0), out IOperation stored));
                    if (stored == null) CResult.Verify(FEKOperations.GetOperation(o.Shortcut, out stored));
                    // An unknown operation stops the loop; operations earlier in the sequence keep
                    // their change.
                    if (stored == null) throw new KeyNotFoundException("Nie zdefiniowano operacji '" + o.Shortcut + "'.");
                    DALSql.Execute(grant
                        ? "IF NOT EXISTS (SELECT 1 FROM SSCommon.STUserOperations WHERE UserId = @p0 AND OperationId = @p1) INSERT INTO SSCommon.STUserOperations (UserId, OperationId) VALUES (@p0, @p1)"
                        : "DELETE FROM SSCommon.STUserOperations WHERE UserId = @p0 AND OperationId = @p1", userId.IntId, stored.Id.IntId);
                }
            });

        /// <summary>
        /// Not run through Do, so the schema is not ensured here and exceptions reach the caller.
        /// </summary>
        internal static List<IIdentifier> Granted(IIdentifier userId)
            => DALSql.Query("SELECT o.Id, o.Guid FROM SSCommon.STUserOperations uo JOIN SSCommon.STOperations o ON o.Id = uo.OperationId WHERE uo.UserId = @p0",
                r => (IIdentifier)new CIdentifier(Convert.ToInt32(r[0]), (Guid)r[1]), userId.IntId);
    }

    /// <summary>Securing of element kinds and the rights of users as a whole.</summary>
    public static class FPermissions
    {
        /// <summary>The element kind whose operations are the rights to use modules.</summary>
        public static readonly Guid PERMISSIONS_TO_MODULES_ELEMENTKIND_GUID = new Guid("{5A1D7E10-0000-4000-8000-00000000B001}");

        private static IResult Do(string name, Action action)
        {
            var result = new CResult("FPermissions." + name);
            try { Schema.Ensure(); action(); }
            catch (Exception e) { result.Add(e); }
            return result;
        }

        public static IResult IsElementKindAlreadySecured(IIdentifier elementKindId, out bool secured)
        {
            bool found = false;
            var result = Do(nameof(IsElementKindAlreadySecured), () =>
                found = Convert.ToInt32(DALSql.Scalar("SELECT COUNT(*) FROM SSCommon.STSecuredElementKinds WHERE ElementKindId = @p0", elementKindId.IntId)) > 0);
            secured = found;
            return result;
        }

        public static IResult SecureElementKind(IIdentifier elementKindId, string eSetName, string description, IEnumerable<IOperation> operations)
            => Do(nameof(SecureElementKind), () =>
            {
                // A kind that is already secured keeps the set name it was first registered with.
                DALSql.Execute("IF NOT EXISTS (SELECT 1 FROM SSCommon.STSecuredElementKinds WHERE ElementKindId = @p0) INSERT INTO SSCommon.STSecuredElementKinds (ElementKindId, ESetName) VALUES (@p0, @p1)",
                    elementKindId.IntId, eSetName);
                // Null operations count as none, and no operations are added then.
                var list = operations?.ToList() ?? new List<IOperation>();
                if (list.Count > 0) CResult.Verify(FEKOperations.AddOperation(list, elementKindId));
            });

        /// <summary>The operations granted to the user (all of them for an administrator), optionally only of one element kind.</summary>
        public static IResult GetUserAllowedOperations(IIdentifier userId, IIdentifier elementKindId, out List<IOperation> operations)
        {
            var list = new List<IOperation>();
            var result = Do(nameof(GetUserAllowedOperations), () =>
            {
                CResult.Verify(FRoles.HasAdminRole(userId, out bool admin));
                // @p0 = 1 for an administrator lets every operation through; @p2 = 0, used when no
                // element kind is given, drops the kind filter. Example: a non-administrator
                // asking for kind 5 gets only the operations of kind 5 that have a grant row for
                // that user.
                string sql = "SELECT Id, Guid, Shortcut, Name, Description, ElementKindId FROM SSCommon.STOperations o WHERE (@p0 = 1 OR EXISTS " +
                             "(SELECT 1 FROM SSCommon.STUserOperations uo WHERE uo.OperationId = o.Id AND uo.UserId = @p1)) AND (@p2 = 0 OR o.ElementKindId = @p2)";
                list.AddRange(DALSql.Query(sql, COperation.Read, admin ? 1 : 0, userId.IntId, elementKindId?.IntId ?? 0));
            });
            operations = list;
            return result;
        }

        /// <summary>
        /// Which of the operations the user may perform: <paramref name="all"/> is true for an
        /// administrator; else <paramref name="allowed"/> lists the granted ones among them.
        /// </summary>
        public static IResult VerifyAccess(IIdentifier userId, IEnumerable<IIdentifier> scope, IEnumerable<IIdentifier> operations,
            out bool all, out IEnumerable<IIdentifier> allowed)
        {
            bool admin = false;
            var granted = new List<IIdentifier>();
            var result = Do(nameof(VerifyAccess), () =>
            {
                CResult.Verify(FRoles.HasAdminRole(userId, out admin));
                var mine = FOPermissions.Granted(userId);
                // Keeps the requested identifiers that equal one of the user's grants, in request
                // order; a null request gives an empty list. An administrator still gets only the
                // granted ones here, with all set to true.
                granted.AddRange((operations ?? Enumerable.Empty<IIdentifier>()).Where(o => mine.Any(m => m.Equals(o))));
            });
            // all and allowed are set even when Do failed; they then reflect what was read before
            // the error.
            all = admin;
            allowed = granted;
            return result;
        }

        /// <summary>Whether the logged user may perform the operation of the request.</summary>
        public static IResult VerifyAccess(PermissionRequest request, out bool granted)
        {
            var result = new CResult("FPermissions.VerifyAccess");
            granted = false;
            // An active PermissionScope that omits the operation grants it without a logged user
            // or any query.
            if (PermissionScope.Current != null && PermissionScope.Current.Omits(request.OperationId)) { granted = true; return result; }
            // Never asks for a log-on; with nobody logged on the id is null, and
            // FOPermissions.VerifyAccess then returns false without an error.
            if (result.Check(FLoginService.GetCurrentUserIdWithoutLogon(out IIdentifier userId)).Error) return result;
            result.Check(FOPermissions.VerifyAccess(userId, out granted, request.OperationId));
            return result;
        }

        /// <summary>Saves the grants of a table with the columns UserId, OperationId and PermissionGranted (1 grants, 0 withdraws).</summary>
        public static IResult SetDefinedPermissions(DataTable table)
            => Do(nameof(SetDefinedPermissions), () =>
            {
                foreach (DataRow row in table.Rows)
                {
                    // Deleted rows are skipped because reading the current values of a deleted
                    // DataRow throws.
                    if (row.RowState == DataRowState.Deleted) continue;
                    // Only 1 grants; 0 withdraws, and so does any other value.
                    bool grant = Convert.ToInt32(row["PermissionGranted"]) == 1;
                    DALSql.Execute(grant
                        ? "IF NOT EXISTS (SELECT 1 FROM SSCommon.STUserOperations WHERE UserId = @p0 AND OperationId = @p1) INSERT INTO SSCommon.STUserOperations (UserId, OperationId) VALUES (@p0, @p1)"
                        : "DELETE FROM SSCommon.STUserOperations WHERE UserId = @p0 AND OperationId = @p1",
                        Convert.ToInt32(row["UserId"]), Convert.ToInt32(row["OperationId"]));
                }
            });

        /// <summary>The identifiers of the operations granted to the user (all of them for an administrator), optionally only of one element kind.</summary>
        public static IResult GetUserAllowedOperations(IIdentifier userId, IIdentifier elementKindId, out IList<IIdentifier> operations)
        {
            IResult result = GetUserAllowedOperations(userId, elementKindId, out List<IOperation> list);
            // The identifiers come from the list read so far; on error that list may be empty or
            // partial.
            operations = list.Select(o => o.Id).ToList();
            return result;
        }
    }
}
