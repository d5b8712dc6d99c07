using System.Data;
using System.Data.SqlClient;

namespace PrilaDex.Reports.Model.DataLayer
{
    /// <summary>Rights of the programs' users kept in SSCommon.</summary>
    public static class UserService
    {
        /// <summary>
        /// Gives the user every contractor right group (the elements of the kind
        /// DEBA7687-E550-4CBC-9FE9-8175984F1AD4) it does not hold yet, as 020's CheckPmfUserPermissions does.
        /// </summary>
        public static void AddUserRightToGUK(int userId, SqlConnection sqlConnection)
        {
            const string sql = @"MERGE [SSCommon].[STUserRightsGroups] as target
USING (SELECT [STElements].[ElementId] FROM [SSCommon].[STElementKinds] RIGHT OUTER JOIN
[SSCommon].[STElements] ON [SSCommon].[STElementKinds].[ElementKindId] = [STElements].[ElementKindId]
WHERE ([STElementKinds].[Guid] = N'DEBA7687-E550-4CBC-9FE9-8175984F1AD4')) as source
ON target.UserId = @userId AND target.ContractorRightGroup = source.ElementId
WHEN NOT MATCHED THEN
INSERT ([UserId], [ContractorRightGroup])
VALUES (@userId, source.ElementId);";

            bool opened = sqlConnection.State != ConnectionState.Open;
            if (opened)
            {
                sqlConnection.Open();
            }

            try
            {
                using (var command = new SqlCommand(sql, sqlConnection))
                {
                    command.Parameters.AddWithValue("@userId", userId);
                    command.ExecuteNonQuery();
                }
            }
            finally
            {
                if (opened)
                {
                    sqlConnection.Close();
                }
            }
        }
    }
}
