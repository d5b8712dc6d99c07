using System.Collections.Generic;
using PrilaDex.FK.Api.Interfaces.DTO;
using PrilaDex.FK.Api.Interfaces.Repositories;
using Symfonia.Common.DAL;

namespace PrilaDex.FK.Api.DAL.Repositories
{
    /// <summary>
    /// The markers (FK.AMXTFK), one family for each value of "super", as their change notifications tell them apart:
    /// 110 contractors, 100 documents, 101 registers, 200 settlements (transactions).
    /// </summary>
    public class MarkerRepository : IMarkerRepository
    {
        public IEnumerable<MarkerDTO> ReadAllContractorMarkers() => Read(110);

        public IEnumerable<MarkerDTO> ReadAllDocumentMarkers() => Read(100);

        public IEnumerable<MarkerDTO> ReadAllRegisterMarkers() => Read(101);

        public IEnumerable<MarkerDTO> ReadAllSettlementMarkers() => Read(200);

        private static IEnumerable<MarkerDTO> Read(int family) => FkSql.Query("SELECT id, nazwa, aktywny FROM FK.AMXTFK WHERE super = @p0 ORDER BY id",
            r => new MarkerDTO { Id = r.Get<int>("id"), Name = r.Get<string>("nazwa"), Active = r.Get<bool>("aktywny") }, family);
    }
}
