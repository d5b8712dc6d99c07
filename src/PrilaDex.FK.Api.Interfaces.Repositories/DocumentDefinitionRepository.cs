using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using PrilaDex.Common.SQL.DAL;
using PrilaDex.FK.Api.BusinessLayer.DTO;
using PrilaDex.FK.Api.BusinessLayer.Enums;

namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    /// <summary>
    /// The accounting documents' definitions (types) of each year in the FK database on the logged-on
    /// user's connection: FK.typyDokumentow (rokId, skrot, wzorzec, flagi, aktywny, prosty) and the
    /// types each user may use, FK.typyDokumentowUzytkownika (uzytkownikId, skrot).
    /// </summary>
    public class DocumentDefinitionRepository : IDocumentDefinitionRepository
    {
        private const string Columns = "SELECT skrot, wzorzec, flagi FROM FK.typyDokumentow WHERE rokId = @yearId";

        /// <summary>The year's definition of the shortcut and pattern; null when there is none.</summary>
        public DocumentDefinitionDTO ReadDocumentDefinition(short yearId, string shortcut, DocumentPattern pattern)
        {
            var found = Read(Columns + " AND skrot = @shortcut AND wzorzec = @pattern", r => ToDefinition(r),
                new SqlParameter("@yearId", yearId), new SqlParameter("@shortcut", (object)shortcut ?? DBNull.Value), new SqlParameter("@pattern", (int)pattern));
            return found.Count == 0 ? null : found[0];
        }

        /// <summary>The year's active simple (single-register) definitions, by shortcut.</summary>
        public IEnumerable<DocumentDefinitionDTO> ReadActiveSimpleDocumentDefinitions(short yearId) =>
            Read(Columns + " AND aktywny = 1 AND prosty = 1 ORDER BY skrot", r => ToDefinition(r), new SqlParameter("@yearId", yearId));

        /// <summary>The shortcuts of the document types the user may use.</summary>
        public IEnumerable<string> ReadDocumentDefinitionsForUser(int userId) =>
            Read("SELECT DISTINCT skrot FROM FK.typyDokumentowUzytkownika WHERE uzytkownikId = @userId", r => r.GetString(0), new SqlParameter("@userId", userId));

        private static DocumentDefinitionDTO ToDefinition(SqlDataReader r) => new DocumentDefinitionDTO
        {
            DocumentShortcut = r.GetString(0),
            Pattern = (DocumentPattern)Convert.ToInt32(r.GetValue(1)),
            Flags = Convert.ToInt32(r.GetValue(2)),
        };

        private static List<T> Read<T>(string sql, Func<SqlDataReader, T> read, params SqlParameter[] parameters)
        {
            var result = new List<T>();
            using (var connection = new SqlConnection(ConnectionStringSupplier.ConnectionString))
            using (var command = new SqlCommand(sql, connection))
            {
                command.Parameters.AddRange(parameters);
                connection.Open();
                using (var reader = command.ExecuteReader())
                    while (reader.Read())
                        result.Add(read(reader));
            }
            return result;
        }
    }
}
