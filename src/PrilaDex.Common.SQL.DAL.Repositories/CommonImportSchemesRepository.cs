/*
 * Stores and reads users' import schemes with plain ADO.NET, each call on its own connection built
 * from ConnectionStringSupplier.ConnectionString at that moment. Every public method builds its
 * command through Command, which puts the table-creating batch first and binds user, scheme type
 * and, when given, scheme name. Reads go through Read, which turns rows into CommonImportSchemes.
 * A scheme is addressed by user id, scheme type and scheme name together.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using PrilaDex.Common.Interfaces.Entities;
using PrilaDex.Common.SQL.DAL;

namespace PrilaDex.Common.SQL.DAL.Repositories
{
    /// <summary>
    /// The users' import schemes in the table dbo.CommonImportSchemes of the open company database
    /// (Id, UserId, SchemeType, SchemeName, Xml), through the connection the program's settings give; the table is created
    /// at first use.
    /// </summary>
    public class CommonImportSchemesRepository : ICommonImportSchemesRepository
    {
        private const string Columns = "[Id], [UserId], [SchemeType], [SchemeName], [Xml]";
        /// <summary>
        /// Runs ahead of every statement (see Command), so the first call on a database creates the
        /// table and later calls find it and skip the CREATE.
        /// </summary>
        private const string Create = "IF OBJECT_ID('dbo.CommonImportSchemes') IS NULL CREATE TABLE [dbo].[CommonImportSchemes] ([Id] int IDENTITY PRIMARY KEY, " +
            "[UserId] int NOT NULL, [SchemeType] smallint NOT NULL, [SchemeName] nvarchar(255) NOT NULL, [Xml] nvarchar(max) NULL); ";

        public IList<CommonImportSchemes> GetAllImportScheme(int userId, short schemeType)
        {
            // Returns an empty list when the user has no scheme of that type; the null name leaves
            // @schemeName unbound, which this query does not use.
            return Read("SELECT " + Columns + " FROM [dbo].[CommonImportSchemes] WHERE [UserId] = @userId AND [SchemeType] = @schemeType ORDER BY [SchemeName]",
                userId, schemeType, null);
        }

        public CommonImportSchemes LoadImportScheme(int userId, short schemeType, string schemeName)
        {
            var found = Read("SELECT TOP 1 " + Columns + " FROM [dbo].[CommonImportSchemes] WHERE [UserId] = @userId AND [SchemeType] = @schemeType AND [SchemeName] = @schemeName",
                userId, schemeType, schemeName);
            // Null when no row matches the user, type and name.
            return found.Count > 0 ? found[0] : null;
        }

        public void SaveImportScheme(CommonImportSchemes importScheme)
        {
            // An upsert in one batch: @@ROWCOUNT reads the UPDATE just before it, so the INSERT
            // runs only when no row had that name, and a second save under the same name replaces
            // the Xml.
            const string sql =
                "UPDATE [dbo].[CommonImportSchemes] SET [Xml] = @xml WHERE [UserId] = @userId AND [SchemeType] = @schemeType AND [SchemeName] = @schemeName; " +
                "IF @@ROWCOUNT = 0 INSERT INTO [dbo].[CommonImportSchemes] ([UserId], [SchemeType], [SchemeName], [Xml]) VALUES (@userId, @schemeType, @schemeName, @xml);";
            using (var connection = new SqlConnection(ConnectionStringSupplier.ConnectionString))
            using (var command = Command(connection, sql, importScheme.UserId, importScheme.SchemeType, importScheme.SchemeName))
            {
                // Size -1 maps to nvarchar(max); a null Xml is sent as DBNull because a parameter
                // whose Value is null is not sent at all.
                command.Parameters.Add("@xml", SqlDbType.NVarChar, -1).Value = (object)importScheme.Xml ?? System.DBNull.Value;
                connection.Open();
                command.ExecuteNonQuery();
            }
        }

        public void DeleteScheme(int userId, short schemeType, string schemeName)
        {
            using (var connection = new SqlConnection(ConnectionStringSupplier.ConnectionString))
            using (var command = Command(connection, "DELETE FROM [dbo].[CommonImportSchemes] WHERE [UserId] = @userId AND [SchemeType] = @schemeType AND [SchemeName] = @schemeName",
                userId, schemeType, schemeName))
            {
                connection.Open();
                command.ExecuteNonQuery();
            }
        }

        private static IList<CommonImportSchemes> Read(string sql, int userId, short schemeType, string schemeName)
        {
            var schemes = new List<CommonImportSchemes>();
            using (var connection = new SqlConnection(ConnectionStringSupplier.ConnectionString))
            using (var command = Command(connection, sql, userId, schemeType, schemeName))
            {
                connection.Open();
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // Ordinals 0 to 4 follow the order in Columns, so changing that constant
                        // means changing these reads too.
                        schemes.Add(new CommonImportSchemes
                        {
                            Id = reader.GetInt32(0),
                            UserId = reader.GetInt32(1),
                            SchemeType = reader.GetInt16(2),
                            SchemeName = reader.IsDBNull(3) ? null : reader.GetString(3),
                            Xml = reader.IsDBNull(4) ? null : reader.GetString(4),
                        });
                    }
                }
            }

            return schemes;
        }

        private static SqlCommand Command(SqlConnection connection, string sql, int userId, short schemeType, string schemeName)
        {
            // The caller owns and disposes the command; the connection is only attached here, not
            // opened.
            var command = new SqlCommand(Create + sql, connection);
            command.Parameters.Add("@userId", SqlDbType.Int).Value = userId;
            command.Parameters.Add("@schemeType", SqlDbType.SmallInt).Value = schemeType;
            // Only GetAllImportScheme passes null; the other statements use @schemeName, so a null
            // name there leaves it undeclared and the batch fails.
            if (schemeName != null)
            {
                command.Parameters.Add("@schemeName", SqlDbType.NVarChar, 255).Value = schemeName;
            }

            return command;
        }
    }
}
