using Symfonia.Common.DAL;

namespace PrilaDex.Common.Business.Interfaces.Contractors.Repositiories
{
    /// <summary>
    /// The notes of the common contractors of the company database, one a contractor: SSCommon.STContractorNotes, created
    /// when missing (no file of the first commit names the store). An empty note is no note.
    /// </summary>
    public class ContractorsNotesRepository : IContractorsNotesRepository
    {
        public bool HasNote(int elementId) => !string.IsNullOrEmpty(GetElementNote(elementId));

        public string GetElementNote(int elementId)
        {
            Ensure();
            return DALSql.Scalar("SELECT Note FROM SSCommon.STContractorNotes WHERE ContractorId = @p0", elementId) as string;
        }

        public void SaveElementNote(int elementId, string note)
        {
            Ensure();
            DALSql.Execute("DELETE FROM SSCommon.STContractorNotes WHERE ContractorId = @p0;" +
                "IF LEN(@p1) > 0 INSERT INTO SSCommon.STContractorNotes (ContractorId, Note) VALUES (@p0, @p1)", elementId, note ?? string.Empty);
        }

        private static void Ensure() => DALSql.Ensure(typeof(ContractorsNotesRepository).FullName,
            "IF SCHEMA_ID('SSCommon') IS NULL EXEC('CREATE SCHEMA SSCommon');" +
            "IF OBJECT_ID('SSCommon.STContractorNotes') IS NULL CREATE TABLE SSCommon.STContractorNotes (ContractorId int PRIMARY KEY, Note nvarchar(max) NOT NULL)");
    }
}
