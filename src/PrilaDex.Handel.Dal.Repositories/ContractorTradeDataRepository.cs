using System;
using PrilaDex.Common.Metadata.API.Repositories;
using Symfonia.Common.DAL;

namespace PrilaDex.Handel.Dal.Repositories
{
    /// <summary>
    /// The contractor form's checks against the company database: the contractors (SSCommon.STContractors, their Id FK the
    /// "idFK" attribute of the contractor's element, as ContractorMap reads it) and the documents (HM.DK and HM.MG by khid, as 017 maps them). A
    /// contractor is compared with the others only: its own id is left out. A blank number or code is never a duplicate.
    /// </summary>
    public class ContractorTradeDataRepository : IContractorTradeDataRepository
    {
        private static bool Exists(string where, params object[] args) =>
            Convert.ToInt32(DALSql.Scalar("SELECT CASE WHEN EXISTS (" + where + ") THEN 1 ELSE 0 END", args)) == 1;

        public bool IsContractorReferencedInDocuments(int contractorId) =>
            Exists("SELECT 1 FROM HM.DK WHERE khid = @p0 UNION ALL SELECT 1 FROM HM.MG WHERE khid = @p0", contractorId);

        public bool IsContractorNipDuplicated(string nip, int contractorId) =>
            !string.IsNullOrWhiteSpace(nip) && Exists("SELECT 1 FROM SSCommon.STContractors WHERE NIP = @p0 AND Id <> @p1", nip, contractorId);

        public bool IsContractorShortcutDuplicated(int contractorId, string shortcut) =>
            !string.IsNullOrWhiteSpace(shortcut) && Exists("SELECT 1 FROM SSCommon.STContractors WHERE Shortcut = @p0 AND Id <> @p1", shortcut, contractorId);

        /// <summary>Among the contractors of the kind (the element of the contractor kinds dictionary).</summary>
        public bool IsContractorIdFkDuplicated(string idFk, int contractorId, int contractorKindId) =>
            Exists("SELECT 1 FROM SSCommon.STContractors c JOIN SSCommon.STElements e ON e.Guid = c.Guid " +
                   "JOIN SSCommon.STExAttributes a ON a.OwnerType = 'E' AND a.OwnerId = e.ElementId AND a.Name = 'idFK' " +
                   "WHERE a.Value = @p0 AND c.Id <> @p1 AND c.RodzajKhId = @p2", idFk, contractorId, contractorKindId);
    }
}
