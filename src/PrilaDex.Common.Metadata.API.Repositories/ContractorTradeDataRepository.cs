using Symfonia.Common.DAL;

namespace PrilaDex.Common.Metadata.API.Repositories
{
    /// <summary>
    /// A contractor against the data of the company database: the trade documents (HM.DK, HM.MG: khid, as 017 maps
    /// them) and the other common contractors (SSCommon.STContractors; the FK id is the extended attribute idFK of the
    /// contractor's element, as the trade contractor map writes it).
    /// </summary>
    public class ContractorTradeDataRepository : IContractorTradeDataRepository
    {
        public bool IsContractorReferencedInDocuments(int contractorId) =>
            Any("SELECT TOP 1 1 FROM HM.DK WHERE khid = @p0 UNION ALL SELECT TOP 1 1 FROM HM.MG WHERE khid = @p0", contractorId);

        public bool IsContractorNipDuplicated(string nip, int contractorId) =>
            !string.IsNullOrEmpty(nip) && Any("SELECT TOP 1 1 FROM SSCommon.STContractors WHERE NIP = @p0 AND Id <> @p1", nip, contractorId);

        public bool IsContractorIdFkDuplicated(string idFk, int contractorId, int contractorKindId) =>
            Any("SELECT TOP 1 1 FROM SSCommon.STContractors c JOIN SSCommon.STElements e ON e.Guid = c.Guid " +
                "JOIN SSCommon.STExAttributes a ON a.OwnerType = 'E' AND a.OwnerId = e.ElementId AND a.Name = 'idFK' " +
                "WHERE a.Value = @p0 AND c.Id <> @p1 AND c.RodzajKhId = @p2", idFk, contractorId, contractorKindId);

        public bool IsContractorShortcutDuplicated(int contractorId, string shortcut) =>
            Any("SELECT TOP 1 1 FROM SSCommon.STContractors WHERE Shortcut = @p0 AND Id <> @p1", shortcut ?? string.Empty, contractorId);

        private static bool Any(string sql, params object[] args) => DALSql.Scalar(sql, args) != null;
    }
}
